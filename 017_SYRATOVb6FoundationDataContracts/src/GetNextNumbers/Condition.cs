/*
 * Pairs a required field name with an integer value. For example, company_id with 7 formats as
 * "company_id=7".
 */
using System;

namespace SYRATO.Vb6Foundation.DataContracts.GetNextNumbers {
    public class Condition {
        public Condition(string fieldName, int fieldValue) {
            // Blank names such as spaces also raise ArgumentNullException, not only null.
            if(string.IsNullOrWhiteSpace(fieldName)) {
                throw new ArgumentNullException("fieldName");
            }
            _fieldName = fieldName;
            _fieldValue = fieldValue;
        }

        private readonly string _fieldName;
        public string FieldName {
            get { return _fieldName; }
        }

        private readonly int _fieldValue;
        public int FieldValue {
            get { return _fieldValue; }
        }

        public override string ToString() {
            return _fieldName + @"=" + _fieldValue;
        }
    }
}
