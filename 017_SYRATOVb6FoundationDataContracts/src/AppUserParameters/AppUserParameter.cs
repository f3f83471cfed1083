using System;

namespace SYRATO.Vb6Foundation.DataContracts.AppUserParameters {

	/// <summary>
	/// Ein Parameter-Eintrag der Tabelle vx_user_prefs ist ein Parameter, dessen Wert im Programm von Interesse ist und in Euro-Finanz-Datenbank hinterlegt ist.
	/// </summary>
    public class AppUserParameter {
        /// <summary>
        /// Values are stored unchecked; a user parameter may have no date, so DateValue is
        /// nullable.
        /// </summary>
        public AppUserParameter(int applicationId, int parameterId, string textValue, double numericValue, DateTime? dateValue) {

			ApplicationId = applicationId;
			ParameterId = parameterId;
			TextValue = textValue;
			NumericValue = numericValue;
			DateValue = dateValue;
        }

		/// <summary>
		/// Parameterless constructor leaves ApplicationId and ParameterId at 0 until set.
		/// </summary>
		public AppUserParameter() {
        }

		public int ApplicationId { get; set; }
		public int ParameterId { get; set; }
		public string TextValue { get; set; }
		public double NumericValue { get; set; }
		public DateTime? DateValue { get; set; }

    }
}
