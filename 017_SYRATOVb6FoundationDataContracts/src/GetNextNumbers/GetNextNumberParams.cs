using System;
using System.Collections.Generic;

namespace SYRATO.Vb6Foundation.DataContracts.GetNextNumbers {
    /// <summary>
    /// Immutable request for reserving the next sequential numbers of one field in one table.
    /// </summary>
    public class GetNextNumberParams {
        private readonly string _sqlConnectionString;
        private readonly string _table;
        private readonly string _field;
        private readonly int _rangeSize;
        private readonly IEnumerable<Condition> _conditions;

        /// <summary>
        /// sqlConnectionString: Connection-String für Datenbankanbindung. Beispiel: "Data Source=&lt;Server&gt;;Initial Catalog=&lt;Datenbank&gt;;User ID=&lt;Benutzer&gt;;Password=&lt;Passwort&gt;".
        /// table:               Tabellenname zum Vergeben der nächsten laufenden Nummern, Beispiel: "vx_company".
        /// field:               Fieldname zum Vergeben der nächsten laufenden Nummern, Beispiel: "company_id".
        /// conditions:          Optional auflisten von Tabellenfeldname und -feldwert als Bedingungsliste zum Vergeben von laufenden Nummern (mit AND verknüpft),
        ///                      Beispiel: "Address_id='00001'".     
        /// rangeSize:           Optional Angabe der Anzahl unmittelbar aufeinanderfolgender nächster laufender Nummern, Default-Wert=1.
        /// </summary>
        public GetNextNumberParams(string sqlConnectionString, string table, string field, IEnumerable<Condition> conditions = null, int rangeSize = 1) {

            // Only null is rejected for connection, table and field; empty strings pass.
            if(sqlConnectionString == null) {
                throw new ArgumentNullException("sqlConnectionString");
            }
            if(table == null) {
                throw new ArgumentNullException("table");
            }
            if(field == null) {
                throw new ArgumentNullException("field");
            }

            _sqlConnectionString = sqlConnectionString;
            _table = table;
            _field = field;
            // RangeSize is not checked, so zero or negative counts reach the reservation logic
            // unchanged.
            _rangeSize = rangeSize;
            // Null conditions are allowed and mean numbering without any restriction; several
            // conditions are joined with AND.
            _conditions = conditions;
        }

        public string SqlConnectionString {
            get { return _sqlConnectionString; }
        }

        public string Table {
            get { return _table; }
        }

        public string Field {
            get { return _field; }
        }

        /// <summary>
        /// Anzahl der unmittelbar aufeinanderfolgenden nächsten laufenden Nummern ist im Default auf 1 gesetzt.
        /// </summary>
        public int RangeSize {
            get { return _rangeSize; }
        }

        public IEnumerable<Condition> Conditions {
            get { return _conditions; }
        }
    }
}
