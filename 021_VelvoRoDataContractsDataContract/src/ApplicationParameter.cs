/*
 * Holds one parameter value for an application as a number, a date or text, beside audit fields.
 */
namespace VelvoRo.DataContracts.DataContracts_
{
    using System;

    public class ApplicationParameter
    {
        /// <summary>
        /// Both audit names start as empty strings, not null, while ApPaTextValue and every date
        /// start as null.
        /// </summary>
        public ApplicationParameter()
        {
            this.ApPaApplicationId = 0;
            this.ApPaParameterId = 0;
            this.ApPaNumericValue = 0;
            this.CreateBy = "";
            this.ChangeBy = "";
            this.RecordId = 0;
        }

        public int ApPaApplicationId { get; set; }

        public int ApPaParameterId { get; set; }

        /// <summary>
        /// A new instance reads 0 here, so an unset number can't be told apart from a stored zero.
        /// </summary>
        public double ApPaNumericValue { get; set; }

        public DateTime? ApPaDateValue { get; set; }

        public DateTime? CreateDate { get; set; }

        public string CreateBy { get; set; }

        public DateTime? ChangeDate { get; set; }

        public string ChangeBy { get; set; }

        public int RecordId { get; set; }

        public string ApPaTextValue { get; set; }
    }
}
