using System;

namespace SYRATO.Vb6Foundation.DataContracts.AppParameters 
{
	/// <summary>
    /// Ein Parameter-Eintrag der Tabelle vx_app_param ist ein Parameter, dessen Wert im Programm von Interesse ist und in Euro-Finanz-Datenbank hinterlegt ist.
	/// </summary>
	public class AppParameter
	{

        /// <summary>
        /// Parameterless constructor leaves all properties at their defaults, ApplicationId and
        /// ParameterId being 0.
        /// </summary>
        public AppParameter() { }

        /// <summary>
        /// Stores the given values unchecked; DateValue may be null when the entry has no date.
        /// </summary>
        public AppParameter(int applicationId, int parameterId, string textValue, Double numericValue, DateTime? dateValue) {

            this.ApplicationId = applicationId;
            this.ParameterId = parameterId;
            this.TextValue = textValue;
            this.NumericValue = numericValue;
            this.DateValue = dateValue;
        }



        public int ApplicationId { get; set; }
        public int ParameterId { get; set; }
        public string TextValue { get; set; }
        public Double NumericValue { get; set; }
        public DateTime? DateValue { get; set; }

	}
}
