/*
 * Pins how values become SQL literal text, and how a connection string with a Provider key is
 * reduced to the keys SqlClient uses, including the inputs each one refuses.
 */
using System;
using SYRATO.Vb6Foundation.DatabaseFunctions_;
using SYRATO.Vb6Foundation.DataContracts.AppLog;
using Xunit;

namespace VelvoRo.Tests
{
    public class DatabaseFunctionsTests
    {
        [Fact]
        public void ValuesBecomeSqlLiterals()
        {
            // Single quotes are doubled inside the quoted literal.
            Assert.Equal("'O''Brien'", "O'Brien".GetConvertValue2Sql());
            // A value with a time of day gets date and time in style 20, and a midnight value gets
            // only the date. DateTime.MinValue is raised to the lowest date SQL Server's DATETIME
            // accepts.
            Assert.Equal("CONVERT(DATETIME,'2026-03-17 08:05:09',20)", new DateTime(2026, 3, 17, 8, 5, 9).GetConvertValue2Sql());
            Assert.Equal("CONVERT(DATETIME,'2026-03-01',20)", new DateTime(2026, 3, 1).GetConvertValue2Sql());
            Assert.Equal("CONVERT(DATETIME,'1753-01-01',20)", DateTime.MinValue.GetConvertValue2Sql());
            Assert.Equal("1", true.GetConvertValue2Sql());
            Assert.Equal("2", ApplicationType.Vb6Dll.GetConvertValue2Sql());
            Assert.Equal("1.5", 1.5.GetConvertValue2Sql());
            Assert.Equal("NULL", DBNull.Value.GetConvertValue2Sql());
            // Null gives an empty string, DBNull gives NULL, and an unsupported type throws a
            // plain Exception.
            Assert.Equal("", ((object)null).GetConvertValue2Sql());
            Assert.Throws<Exception>(() => new object().GetConvertValue2Sql());
        }

        [Fact]
        public void AdoConnectionStringKeepsOnlyConnectionKeys()
        {
            // The Provider pair is dropped, and the password keeps its own "=" because each pair
            // splits only at its first "=".
            var converted = AdoConnectionStringFunctions.ConvertToAdoConnectionString("Provider=SQLOLEDB.1;Data Source=srv;Initial Catalog=VCS;User ID=sa;Password=a=b;");

            Assert.Equal("Data Source=srv;Initial Catalog=VCS;User ID=sa;Password=a=b", converted);
        }

        [Fact]
        public void AdoConnectionStringWithoutPairsIsRefused()
        {
            Assert.Throws<ArgumentException>(() => AdoConnectionStringFunctions.ConvertToAdoConnectionString(" "));
            Assert.Throws<ArgumentException>(() => AdoConnectionStringFunctions.ConvertToAdoConnectionString("Server=x"));
            Assert.Throws<ArgumentNullException>(() => AdoConnectionStringFunctions.ConvertToAdoConnectionString(null));
        }
    }
}
