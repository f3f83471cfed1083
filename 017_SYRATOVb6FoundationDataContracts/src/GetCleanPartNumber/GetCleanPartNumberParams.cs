using System.Collections.Generic;

namespace SYRATO.Vb6Foundation.DataContracts.GetCleanPartNumber
{
    /// <summary>
    /// Entferne aus NumberString die Substrings, die in StringsToEliminate enthalten sind
    /// und gib das Ergebnis zurück.
    /// </summary>
    public class GetCleanPartNumberParams
    {
        /// <summary>
        /// Neither argument is checked, so null part numbers or a null removal list are passed on
        /// as given.
        /// </summary>
        public GetCleanPartNumberParams(string numberString, IEnumerable<string> stringsToEliminate)
        {
            _numberString = numberString;
            // The sequence is held by reference; changes made by the caller stay visible.
            _stringsToEliminate = stringsToEliminate;
        }

        private readonly string _numberString;

        public string NumberString
        {
            get { return _numberString; }
        }

        private readonly IEnumerable<string> _stringsToEliminate;

        public IEnumerable<string> StringsToEliminate
        {
            get { return _stringsToEliminate; }
        }
    }
}
