/*
 * Reserves a block of consecutive integer numbers for a table field through an optimistic counter
 * row in SystemCounter. GetNextNumber opens one connection and passes a single command to every
 * helper. Each helper overwrites the command's CommandText and, through
 * SetTableWithFieldParameter, its parameters, so the helpers must run one after another. Each
 * attempt reads the counter, seeds it from MAX(field) when it is missing, then updates it only if
 * it still holds the value that was read. A change by another caller or an exception starts a new
 * attempt, up to 100 in all. GetConditionValues maps the conditions onto the SyCoCondition and
 * SyCoNCondition key columns.
 */
namespace SYRATO.Vb6Foundation.DatabaseFunctions_
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;

    using SYRATO.Vb6Foundation.DataContracts.GetNextNumbers;

    /// <summary>
    /// Stellt Methoden zur Ermittlung eindeutiger Zählerwerte bereit.
    /// </summary>
    public static class GetNextNumbers
    {
        /// <summary>
        /// Gibt einen neuen, eindeutigen Zählerbereich für die übergebene Tabelle und das übergebene Feld zurück.
        /// Der aktuelle Zählerwert wird in der Tabelle "SystemCounter" geführt. Fehlt dort der Eintrag, wird er mit dem maximalen Wert des Tabellenfelds angelegt.
        /// Der Zählerwert wird nur fortgeschrieben, wenn er sich zwischenzeitlich nicht geändert hat; andernfalls wird die Ermittlung bis zu 100-mal wiederholt.
        /// </summary>
        /// <exception cref="Exception">Für das Tabellenfeld "MainProcess.MaPrProcessId" darf diese Funktion nicht verwendet werden, oder es konnte kein neuer Zählerwert ermittelt werden.</exception>
        public static RangeBounds GetNextNumber(GetNextNumberParams getNextNumberParams)
        {
            if (getNextNumberParams is null)
            {
                throw new ArgumentNullException(nameof(getNextNumberParams));
            }

            var timeOutRuns = 0;
            Exception lastError = null;

            var adoConnection = new SqlConnection(getNextNumberParams.SqlConnectionString);
            // The statement text is filled in later by each helper; the two-second CommandTimeout
            // applies to every statement run through this command.
            var sqlCommand = new SqlCommand(@"", adoConnection)
            { CommandTimeout = 2 };

            // Builds the counter key once; it throws for an empty table or field name, or for the
            // forbidden field.
            var tableWithField = TableWithField(getNextNumberParams.Table, getNextNumberParams.Field);

            try
            {
                adoConnection.Open();

                do
                {
                    try
                    {
                        // A null result means no counter row exists; DBNull means the row holds
                        // NULL. Both cases seed the counter.
                        var currentNumber = CheckForSystemCounterRecord(sqlCommand, tableWithField, getNextNumberParams.Conditions);

                        if (currentNumber is null || currentNumber is DBNull)
                        {
                            currentNumber = GetMaxValueFromTable(sqlCommand, getNextNumberParams.Table, getNextNumberParams.Field, getNextNumberParams.Conditions);

                            // The counter is seeded with the current maximum itself, not that
                            // value plus one; the update below then advances it.
                            AddMaxValueToSystemCounter(sqlCommand, tableWithField, (int)currentNumber, getNextNumberParams.Conditions);
                        }

                        // Example: a counter of 41 with RangeSize 10 gives nextNumber 51 and the
                        // range 42..51. A counter value that is not an int makes the casts throw,
                        // and the attempt counts as failed.
                        var nextNumber = (int)currentNumber + getNextNumberParams.RangeSize;

                        // The WHERE clause includes the value just read, so if another caller
                        // moved the counter in between, 0 rows change and the loop tries again
                        // with a fresh read.
                        var recordsAffected = UpdateMaxValueInSystemCounter(sqlCommand, nextNumber, tableWithField, (int)currentNumber, getNextNumberParams.Conditions);

                        if (recordsAffected == 1)
                        {
                            // Returning here still runs both finally blocks, so the attempt is
                            // counted and the connection is closed.
                            return new RangeBounds(minimum: (int)currentNumber + 1, maximum: nextNumber);
                        }
                    }
                    catch (Exception exception)
                    {
                        // Only the last error is kept, as the cause when no number could be found.
                        lastError = exception;
                    }
                    finally
                    {
                        timeOutRuns++;
                    }
                }
                while (timeOutRuns < 100);
            }
            finally
            {
                // The connection is closed and disposed both on success and after the last failed
                // attempt.
                if (adoConnection.State != ConnectionState.Closed)
                {
                    adoConnection.Close();
                }

                adoConnection.Dispose();
            }

            // lastError stays null if every attempt ran without an exception but always found the
            // counter already changed.
            throw new Exception("Es konnte kein neuer Zählerwert ermittelt werden.", lastError);
        }

        /// <summary>
        /// Builds the counter key in lower case, e.g. "Orders" and "OrderId" give "orders.orderid".
        /// The forbidden-field check therefore ignores case. Keys are cut to 75 characters, so two
        /// long names that share their first 75 characters share one counter.
        /// </summary>
        internal static string TableWithField(string table, string field)
        {
            if (string.IsNullOrWhiteSpace(table))
            {
                throw new ArgumentNullException(nameof(table));
            }

            if (string.IsNullOrWhiteSpace(field))
            {
                throw new ArgumentNullException(nameof(field));
            }

            var tableWithField = (table + "." + field).ToLower();

            if (tableWithField == "mainprocess.maprprocessid")
            {
                throw new Exception("Diese Funktion darf für das Feld 'MaPrProcessId' nicht mehr verwendet werden.");
            }

            if (tableWithField.Length > 75)
            {
                tableWithField = tableWithField.Substring(0, 75);
            }

            return tableWithField;
        }

        internal static object CheckForSystemCounterRecord(IDbCommand sqlCommand, string tableWithField, IEnumerable<Condition> conditions = null)
        {
            if (sqlCommand is null)
            {
                throw new ArgumentNullException(nameof(sqlCommand));
            }

            if (string.IsNullOrWhiteSpace(tableWithField))
            {
                throw new ArgumentNullException(nameof(tableWithField));
            }

            int condition;
            string nCondition;
            GetConditionValues(conditions, out condition, out nCondition);

            SetTableWithFieldParameter(sqlCommand, tableWithField);
            // Only the key is passed as a parameter. condition is an int and nCondition is already
            // quoted and escaped by GetConditionValues. ExecuteScalar returns null when no row
            // matches.
            sqlCommand.CommandText = @"SELECT SyCoFieldValue FROM SystemCounter WHERE SyCoTableFieldName = @tableWithField AND SyCoCondition = " + condition + @" AND SyCoNCondition = " + nCondition;
            var currentNumber = sqlCommand.ExecuteScalar();
            return currentNumber;
        }

        internal static int GetMaxValueFromTable(IDbCommand sqlCommand, string table, string field, IEnumerable<Condition> conditions = null)
        {
            if (sqlCommand is null)
            {
                throw new ArgumentNullException(nameof(sqlCommand));
            }

            if (string.IsNullOrWhiteSpace(table))
            {
                throw new ArgumentNullException(nameof(table));
            }

            if (string.IsNullOrWhiteSpace(field))
            {
                throw new ArgumentNullException(nameof(field));
            }

            // Square brackets quote the names, and doubling ']' keeps each one a single
            // identifier; the maximum is cast to int.
            sqlCommand.CommandText = @"SELECT CAST(MAX([" + field.Replace("]", "]]") + "]) as int) FROM [" + table.Replace("]", "]]") + "]";

            if (conditions != null)
            {
                // Wegen Deferred Execution auf .ToList() achten:
                conditions = conditions.ToList();

                if (conditions.Any())
                {
                    // The conditions' ToString texts are sorted, joined with " and ", lowercased
                    // and placed into the query as they are.
                    sqlCommand.CommandText += @" WHERE " + GetConditionsOrderedDelimitedWithAnd(conditions);
                }
            }

            var currentNumber = sqlCommand.ExecuteScalar();

            if (currentNumber is null || currentNumber is DBNull)
            {
                return 0;
            }
            else
            {
                // A missing or negative maximum becomes 0, so the first range then starts at 1.
                return (int)currentNumber < 0 ? 0 : (int)currentNumber;
            }
        }

        internal static void AddMaxValueToSystemCounter(IDbCommand sqlCommand, string tableWithField, int currentNumber, IEnumerable<Condition> conditions = null)
        {
            if (sqlCommand is null)
            {
                throw new ArgumentNullException(nameof(sqlCommand));
            }

            if (string.IsNullOrWhiteSpace(tableWithField))
            {
                throw new ArgumentNullException(nameof(tableWithField));
            }

            int condition;
            string nCondition;
            GetConditionValues(conditions, out condition, out nCondition);

            SetTableWithFieldParameter(sqlCommand, tableWithField);
            // The counter row stores the current maximum; advancing it is left to
            // UpdateMaxValueInSystemCounter.
            sqlCommand.CommandText = @"INSERT INTO SystemCounter (SyCoTableFieldName, SyCoCondition, SyCoFieldValue, SyCoNCondition) VALUES (@tableWithField" +
                                     ", " + condition + ", " + currentNumber + ", " + nCondition + ")";

            sqlCommand.ExecuteNonQuery();
        }

        internal static int UpdateMaxValueInSystemCounter(IDbCommand sqlCommand, int nextNumber, string tableWithField, int currentNumber, IEnumerable<Condition> conditions = null)
        {
            if (sqlCommand is null)
            {
                throw new ArgumentNullException(nameof(sqlCommand));
            }

            if (string.IsNullOrWhiteSpace(tableWithField))
            {
                throw new ArgumentNullException(nameof(tableWithField));
            }

            int condition;
            string nCondition;
            GetConditionValues(conditions, out condition, out nCondition);

            SetTableWithFieldParameter(sqlCommand, tableWithField);
            // Acts as a compare-and-set: SyCoFieldValue must still equal currentNumber, so at most
            // the caller that read the current value gets 1 row affected.
            sqlCommand.CommandText = @"UPDATE SystemCounter SET SyCoFieldValue = " + nextNumber + " WHERE SyCoTableFieldName = @tableWithField" +
                                     " AND SyCoCondition = " + condition + " AND SyCoFieldValue = " + currentNumber + " AND SyCoNCondition = " + nCondition;

            var recordsAffected = sqlCommand.ExecuteNonQuery();
            return recordsAffected;
        }

        /// <summary>
        /// With no conditions, both columns get their defaults: 0 and an empty string. One
        /// condition puts its FieldValue into the integer column. Several go as text in the string
        /// column, with the integer set to 0.
        /// </summary>
        internal static void GetConditionValues(IEnumerable<Condition> conditions, out int condition, out string nCondition)
        {
            if (conditions != null)
            {
                // Wegen Deferred Execution auf .ToList() achten:
                var conditionsList = conditions.ToList();

                if (conditionsList.Count > 1)
                {
                    condition = 0;
                    // Example: conditions whose ToString texts are "b=2" and "a=1" give 'a=1;b=2';
                    // sorting makes the key independent of input order.
                    nCondition = "'" + GetConditionsOrderedDelimitedWithSemicolon(conditionsList).Replace("'", "''") + "'";
                }
                else if (conditionsList.Count == 1)
                {
                    condition = conditionsList.First().FieldValue;
                    nCondition = "''";
                }
                else
                {
                    condition = 0;
                    nCondition = "''";
                }
            }
            else
            {
                condition = 0;
                nCondition = "''";
            }
        }

        internal static string GetConditionsOrderedDelimitedWithAnd(IEnumerable<Condition> conditions)
        {
            if (conditions is null)
            {
                throw new ArgumentNullException(nameof(conditions));
            }

            // Aggregate without a seed throws on an empty sequence; GetMaxValueFromTable calls
            // this method only after Any() returns true.
            return conditions.Select(condition => condition.ToString()).OrderBy(condition => condition).Aggregate((first, next) => first + " and " + next).ToLower();
        }

        internal static string GetConditionsOrderedDelimitedWithSemicolon(IEnumerable<Condition> conditions)
        {
            if (conditions is null)
            {
                throw new ArgumentNullException(nameof(conditions));
            }

            return conditions.Select(condition => condition.ToString()).OrderBy(condition => condition).Aggregate((first, next) => first + ";" + next).ToLower();
        }

        private static void SetTableWithFieldParameter(IDbCommand sqlCommand, string tableWithField)
        {
            // Clearing removes the parameter left by the previous statement on the shared command,
            // so each statement carries exactly one @tableWithField.
            sqlCommand.Parameters.Clear();

            var parameter = sqlCommand.CreateParameter();
            parameter.ParameterName = "@tableWithField";
            parameter.DbType = DbType.String;
            parameter.Value = tableWithField;

            sqlCommand.Parameters.Add(parameter);
        }
    }
}
