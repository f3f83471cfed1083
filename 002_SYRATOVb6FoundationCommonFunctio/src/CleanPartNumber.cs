namespace SYRATO.Vb6Foundation.CommonFunctions_
{
    using System;
    using System.Linq;

    /// <summary>
    /// Bereinigt Strings von ungültigen Zeichen
    /// </summary>
    public class CleanPartNumber
    {
        /// <summary>
        /// Bereinigt Strings von ungültigen Zeichen
        /// </summary>
        /// <param name="getCleanPartNumberParams">NumberString: zu bereinigendes Objekt, StringsToEliminate: zu bereinigende Zeichen</param>
        /// <returns>bereinigte Nummer</returns>
        public static string GetCleanPartNumber(DataContracts.GetCleanPartNumber.GetCleanPartNumberParams getCleanPartNumberParams)
        {
            if (getCleanPartNumberParams == null)
            {
                throw new ArgumentNullException("getCleanPartNumberParams");
            }


            // Null, empty or whitespace-only input yields an empty string rather than an error.
            if (string.IsNullOrWhiteSpace(getCleanPartNumberParams.NumberString))
            {
                return string.Empty;
            }

            // Without a removal list, only upper-casing and space removal apply.
            if (getCleanPartNumberParams.StringsToEliminate == null)
            {
                return getCleanPartNumberParams.NumberString.ToUpper().Replace(" ", "");
            }

            // Removals run in list order on the original casing, so they match case-sensitively;
            // e.g. "ab-c d" with {"-"} becomes "ABCD".
            return getCleanPartNumberParams.StringsToEliminate.Aggregate(getCleanPartNumberParams.NumberString, (current, stringToEliminate) => current.Replace(stringToEliminate, string.Empty)).ToUpper().Replace(" ", "");
        }
    }
}
