// Part of the SQL Server stand-in: turns the few T-SQL forms that this program, SqlClient and
// Entity Framework send into what MariaDB (sql_mode MSSQL, which reads [brackets]) understands.
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    public static class SqlTranslator
    {
        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline;

        public static string Translate(string sql)
        {
            sql = Regex.Replace(sql, @"\[dbo\]\.|\bdbo\.", "", Options);
            sql = Regex.Replace(sql, @"CONVERT\s*\(\s*DATETIME\s*,\s*('[^']*')\s*,\s*20\s*\)", "CAST($1 AS DATETIME)", Options);
            sql = Regex.Replace(sql, @"\bisnull\s*\(", "IFNULL(", Options);
            sql = Regex.Replace(sql, @"\bas\s+int\s*\)", "AS SIGNED)", Options);
            sql = Regex.Replace(sql, @"serverproperty\s*\(\s*'EngineEdition'\s*\)", "3", Options);
            sql = Regex.Replace(sql, @"STRING_AGG\s*\(\s*(.+?)\s*,\s*('[^']*')\s*\)", "GROUP_CONCAT($1 SEPARATOR $2)", Options);
            sql = Regex.Replace(sql, @"^(\s*)DELETE\s+(?!FROM\b)", "$1DELETE FROM ", Options);
            // TOP at the head of the statement becomes a LIMIT at its end.
            var top = Regex.Match(sql, @"^(\s*SELECT\s+)TOP\s*\(?\s*(\d+)\s*\)?\s*", Options);
            if (top.Success)
                sql = top.Groups[1].Value + sql.Substring(top.Length).TrimEnd().TrimEnd(';') + " LIMIT " + top.Groups[2].Value;
            return sql;
        }
    }
}
