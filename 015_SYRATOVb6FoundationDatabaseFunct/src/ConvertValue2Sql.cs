/*
 * Turns one .NET value into the text of a SQL literal. It tests the value's runtime type in a
 * fixed order, and any type not listed throws. Strings are quoted with their apostrophes doubled,
 * booleans become 0 or 1, and dates become a CONVERT(DATETIME, ..., 20) expression. Numbers are
 * formatted with the invariant culture, so the decimal separator is always a dot.
 */
namespace SYRATO.Vb6Foundation.DatabaseFunctions_
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Stellt Methoden zur Konvertierung von Werten in SQL-Ausdrucks-Formate bereit.
    /// </summary>
    public static class ConvertValue2Sql
    {
        /// <summary>
        /// Konvertiert den übergebenen Wert in ein SQL-Ausdrucks-Format.
        /// </summary>
        /// <param name="value">Der zu konvertierende Wert.</param>
        /// <returns>Die eingabeparameterabhängige Ausgabe im SQL-Ausdrucks-Format.</returns>
        /// <exception cref="Exception">Der Wert kann nicht in einen gleichwertigen SQL-Ausdruck konvertiert werden.</exception>
        public  static string GetConvertValue2Sql(this object value)
        {
            // A null reference yields an empty string, not the SQL keyword NULL; only DBNull.Value
            // produces NULL.
            if (value is null)
            {
                return "";
            }
            else if (value is string)
            {
                var result = (string)value;
                // Doubling each apostrophe keeps the value inside one literal, e.g. O'Neil becomes
                // 'O''Neil'.
                result = result.Replace("'", "''");
                return "'" + result + "'";
            }
            else if (value is bool)
            {
                var result = (bool)value;
                return !result ? "0" : "1";
            }
            else if (value is DateTime)
            {
                var result = (DateTime)value;
                
                // Earlier dates are raised to 1753-01-01, the lowest value SQL Server's datetime
                // type accepts; e.g. DateTime.MinValue gives CONVERT(DATETIME,'1753-01-01',20).
                if (result < new DateTime(1753, 1, 1))
                {
                    result = new DateTime(1753, 1, 1);
                }
                
                // Milliseconds are not checked, so a time of 00:00:00.500 counts as midnight and
                // gets the date-only form.
                if (result.Hour != 0 || result.Minute != 0 || result.Second != 0)
                {
                    // The backslashes keep '-' and ':' literal in any culture; style 20 reads the
                    // text as yyyy-mm-dd hh:mi:ss.
                    return "CONVERT(DATETIME,'" + result.ToString("yyyy\\-MM\\-dd") + " " + result.ToString("HH\\:mm\\:ss") + "',20)";
                }
                else
                {
                    return "CONVERT(DATETIME,'" + result.ToString("yyyy\\-MM\\-dd") + "',20)";
                }
            }
            else if (value is short)
            {
                var result = (short)value;
                return result.ToString(CultureInfo.InvariantCulture);
            }
            else if (value is int)
            {
                var result = (int)value;
                return result.ToString(CultureInfo.InvariantCulture);
            }
            else if (value.GetType().IsEnum)
            {
                // Convert.ToInt32 gives the enum's numeric value; an enum backed by a wider type
                // whose value exceeds the int range throws OverflowException.
                var result = Convert.ToInt32(value);
                return result.ToString(CultureInfo.InvariantCulture);
            }
            else if (value is decimal)
            {
                var result = (decimal)value;
                return result.ToString(CultureInfo.InvariantCulture);
            }
            else if (value is double)
            {
                var result = (double)value;
                // Very large or very small values come out in exponent form, such as 1E-05.
                return result.ToString(CultureInfo.InvariantCulture);
            }
            else if (value is float)
            {
                var result = (float)value;
                return result.ToString(CultureInfo.InvariantCulture);
            }
            else if (value is byte)
            {
                var result = (byte)value;
                return result.ToString(CultureInfo.InvariantCulture);
            }
            else if (value is Guid)
            {
                var result = (Guid)value;
                // Guid.ToString() uses the hyphenated 32-digit form, which is then wrapped in
                // quotes.
                return "'" + result.ToString() + "'";
            }
            else if (value is DBNull)
            {
                return "NULL";
            }

            // Types with no branch above, for example long, char or byte arrays, end here.
            throw new Exception("The value can not be converted to an equal SQL-expression.");
        }
    }
}
