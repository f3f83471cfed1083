using System;

namespace SYRATO.Vb6Foundation.DataContracts.AppCompanyParameters 
{
	/// <summary>
    /// Ein Präfix-Eintrag der Tabelle vx_company_prefs ist ein Parameter, dessen Wert im Programm von Interesse ist und in Euro-Finanz-Datenbank hinterlegt ist.
	/// </summary>
	public class AppCompanyParameter
	{
        /// <summary>
        /// All values are stored as given, with no checks; a parameter may carry text, number and
        /// date together, and DateValue stays null when no date is known.
        /// </summary>
        public AppCompanyParameter(int applicationId, int parameterId, string textValue, double numericValue, DateTime? dateValue)
        {
            ApplicationId = applicationId;
            ParameterId = parameterId;
            TextValue = textValue;
            NumericValue = numericValue;
            DateValue = dateValue;
        }

        /// <summary>
        /// Parameterless constructor leaves every property at its default, so ApplicationId and
        /// ParameterId are 0 until set.
        /// </summary>
        public AppCompanyParameter(){}

        public int ApplicationId { get; set; }
        public int ParameterId { get; set; }
        public string TextValue { get; set; }
        public Double NumericValue { get; set; }
        public DateTime? DateValue { get; set; }

	}
}
