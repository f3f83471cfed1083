/*
 * Integration tests that run the Vb6Foundation database helpers against a live database through
 * the shared Database test helper, plus one test that uses the Windows registry. Each database
 * test first empties the tables it touches and seeds rows with SQL. It then calls a helper and
 * checks the result, either through the returned objects or by reading rows back with scalar
 * queries. The parameter tests follow one pattern: GetList loads rows, GetFirstOrDefault queries a
 * single row, and GetFirstOrDefaultFromList searches an already loaded list without going to the
 * database.
 */
using System;
using System.Linq;
using Microsoft.Win32;
using SYRATO.Vb6Foundation.DatabaseFunctions_;
using SYRATO.Vb6Foundation.DataContracts;
using SYRATO.Vb6Foundation.DataContracts.AppLog;
using SYRATO.Vb6Foundation.DataContracts.GetNextNumbers;
using Xunit;
using AppLog = SYRATO.Vb6Foundation.DatabaseFunctions_.AppLog;
using CompanyParameters = SYRATO.Vb6Foundation.DataContracts.AppCompanyParameters;
using UserParameters = SYRATO.Vb6Foundation.DataContracts.AppUserParameters;
using ApplicationParameters = SYRATO.Vb6Foundation.DataContracts.AppParameters;

namespace VelvoRo.Tests
{
    /// <summary>
    /// xUnit never runs test classes of the same collection in parallel, so tests that share these
    /// tables do not interfere with each other.
    /// </summary>
    [Collection("Database")]
    public class Vb6DatabaseFunctionsTests
    {
        /// <summary>
        /// Every helper call in this class gets this same connection string.
        /// </summary>
        private const string Connection = Database.ConnectionString;

        [Fact]
        public void AppLogCountsRunsWithinTheMonthAndADllOnceADay()
        {
            Database.Empty("AppLog", "SystemCounter");
            // The row belongs to another application and has RecordID 41, so new AppLog rows must
            // be numbered after 41 and kept separate from it.
            Database.Execute("INSERT INTO AppLog (ApLAppID, ApLAppName, ApLComputerName, ApLCountRun, RecordID) VALUES (1, 'other', 'PC9', 5, 41)");

            AppLog.WriteAppLog(new AppLogParams(Connection, 9000, "VCS", ApplicationType.Application));
            AppLog.WriteAppLog(new AppLogParams(Connection, 9000, "VCS", ApplicationType.Application));
            AppLog.WriteAppLog(new AppLogParams(Connection, 9500, "Helper.dll", ApplicationType.Vb6Dll));
            AppLog.WriteAppLog(new AppLogParams(Connection, 9500, "Helper.dll", ApplicationType.Vb6Dll));

            // Two runs of the same application leave one row whose count is 2, and its RecordID is
            // 42, the seeded maximum 41 plus 1.
            Assert.Equal("42:9000:2", Database.Scalar("SELECT CONCAT(RecordID, ':', ApLAppID, ':', ApLCountRun) FROM AppLog WHERE ApLAppName = 'VCS'"));
            // The DLL gets RecordID 43, and its count stays at 1 after two writes, as the test
            // name expects for a DLL counted once a day.
            Assert.Equal("43:1", Database.Scalar("SELECT CONCAT(RecordID, ':', ApLCountRun) FROM AppLog WHERE ApLAppName = 'Helper.dll'"));
            Assert.Throws<ArgumentNullException>(() => AppLog.WriteAppLog(null));
        }

        [Fact]
        public void NextNumbersStartAtTheTableMaximumAndGoOnInTheSystemCounter()
        {
            Database.Empty("AppLog", "SystemCounter");
            // The seed rows have maxima 20 for the whole table and 10 for ApLAppID 7, which the
            // three calls below build on.
            Database.Execute("INSERT INTO AppLog (ApLAppID, ApLAppName, ApLCountRun, RecordID) VALUES (7, 'a', 1, 10), (8, 'b', 1, 20)");

            var first = GetNextNumbers.GetNextNumber(new GetNextNumberParams(Connection, "AppLog", "RecordID"));
            var range = GetNextNumbers.GetNextNumber(new GetNextNumberParams(Connection, "AppLog", "RecordID", rangeSize: 5));
            var conditioned = GetNextNumbers.GetNextNumber(new GetNextNumberParams(Connection, "AppLog", "RecordID", new[] { new Condition("ApLAppID", 7) }));

            // The first number is the table maximum 20 plus 1. The range of five then continues at
            // 22..26, and the conditioned call takes the maximum of the ApLAppID 7 rows, 10, plus
            // 1.
            Assert.Equal((21, 21), (first.Minimum, first.Maximum));
            Assert.Equal((22, 26), (range.Minimum, range.Maximum));
            Assert.Equal((11, 11), (conditioned.Minimum, conditioned.Maximum));
            // The unconditioned counter row keeps the last number handed out, 26, so later calls
            // go on from there.
            Assert.Equal(26, Convert.ToInt32(Database.Scalar("SELECT SyCoFieldValue FROM SystemCounter WHERE SyCoTableFieldName = 'applog.recordid' AND SyCoCondition = 0")));
            // Assert.Throws checks the exact type, so this call must throw a plain Exception, not
            // a subclass.
            Assert.Throws<Exception>(() => GetNextNumbers.GetNextNumber(new GetNextNumberParams(Connection, "MainProcess", "MaPrProcessId")));
        }

        [Fact]
        public void AppParametersAreListedFoundAndPickedFromAList()
        {
            Database.Empty("ApplicationParameters");
            // The date is bound to @p0. Row 1 carries only text, and row 2 carries a number and a
            // date.
            Database.Execute("INSERT INTO ApplicationParameters (ApPaApplicationID, ApPaParameterID, ApPaTextValue, ApPaNumericValue, ApPaDateValue, RecordID) VALUES (1, 141, 'osa', 0, NULL, 1), (1, 112, NULL, 8.5, @p0, 2)", new DateTime(2026, 1, 2, 3, 4, 5));
            var appParameters = new AppParameters();

            var list = appParameters.GetList(Connection).ToList();
            var country = appParameters.GetFirstOrDefault(new ApplicationParameters.GetFirstOrDefaultParams(Connection, 1, 112));

            Assert.Equal(2, list.Count);
            // DateValue is nullable, hence .Value.
            Assert.Equal((8.5, new DateTime(2026, 1, 2, 3, 4, 5)), (country.NumericValue, country.DateValue.Value));
            // A parameter id with no row gives null instead of an exception.
            Assert.Null(appParameters.GetFirstOrDefault(new ApplicationParameters.GetFirstOrDefaultParams(Connection, 1, 999)));
            Assert.Equal("osa", appParameters.GetFirstOrDefaultFromList(new ApplicationParameters.GetFirstOrDefaultFromListParams(1, 141, list)).TextValue);
            // A blank connection string must give ArgumentNullException, while an empty one gives
            // ArgumentException and a null list gives ArgumentException, each as the exact type.
            Assert.Throws<ArgumentNullException>(() => appParameters.GetList(" "));
            Assert.Throws<ArgumentException>(() => appParameters.GetFirstOrDefault(new ApplicationParameters.GetFirstOrDefaultParams("", 1, 1)));
            Assert.Throws<ArgumentException>(() => appParameters.GetFirstOrDefaultFromList(new ApplicationParameters.GetFirstOrDefaultFromListParams(1, 1, null)));
        }

        [Fact]
        public void CompanyParametersAreReadForOneCompanyAndAddress()
        {
            Database.Empty("ApplicationParaComp");
            // The second row repeats parameter 5 for address 2, so reading by address can be told
            // apart. The third row has no text, only a number.
            Database.Execute("INSERT INTO ApplicationParaComp (APaCCompanyId, APaCAddrID, APaCApplicationID, APaCParameterID, APaCTextValue, APaCNumericValue) VALUES (1, 1, 9000, 5, 'eins', 1), (1, 2, 9000, 5, 'andere Adresse', 2), (1, 1, 9000, 6, NULL, 3)");
            var companyParameters = new AppCompanyParameters();

            var list = companyParameters.GetList(new GetListParams(Connection, 1, 1)).ToList();
            var found = companyParameters.GetFirstOrDefault(new CompanyParameters.GetFirstOrDefaultParams(Connection, 1, 2, 9000, 5));

            // The address 2 row must not appear in this list. The ids are sorted because the list
            // order is not fixed.
            Assert.Equal(new[] { 5, 6 }, list.Select(x => x.ParameterId).OrderBy(x => x));
            Assert.Equal("andere Adresse", found.TextValue);
            // Found in the loaded list: parameter 6 is the row that has NULL text and numeric
            // value 3.
            Assert.Equal(3, companyParameters.GetFirstOrDefaultFromList(new CompanyParameters.GetFirstOrDefaultFromListParams(9000, 6, list)).NumericValue);
            Assert.Throws<ArgumentNullException>(() => companyParameters.GetList(null));
            Assert.Throws<ArgumentException>(() => companyParameters.GetList(new GetListParams(" ", 1, 1)));
            Assert.Throws<ArgumentException>(() => companyParameters.GetFirstOrDefaultFromList(new CompanyParameters.GetFirstOrDefaultFromListParams(1, 1, null)));
        }

        [Fact]
        public void UserParametersAreReadForOneCompanyAndUser()
        {
            Database.Empty("UserSpecParameters");
            // Two users share the same parameter with different values, so filtering by user can
            // be checked.
            Database.Execute("INSERT INTO UserSpecParameters (UsPaCompanyID, UsPaUserID, UsPaApplicationID, UsPaParameterID, UsPaTextValue, UsPaNumericValue) VALUES (1, 7, 9000, 1, 'blau', 0), (1, 8, 9000, 1, 'rot', 0)");
            var userParameters = new AppUserParameters();

            var list = userParameters.GetList(new GetUserListParams(Connection, 1, 7)).ToList();

            // Single fails if user 8's row also came back.
            Assert.Equal("blau", list.Single().TextValue);
            Assert.Equal("rot", userParameters.GetFirstOrDefault(new UserParameters.GetFirstOrDefaultUserParams(Connection, 1, 8, 9000, 1)).TextValue);
            // Parameter 2 is not in the list, which gives null.
            Assert.Null(userParameters.GetFirstOrDefaultFromList(new UserParameters.GetFirstOrDefaultFromListUserParams(9000, 2, list)));
            Assert.Throws<ArgumentNullException>(() => userParameters.GetFirstOrDefault(null));
        }

        [Fact]
        public void ConnectionStringIsReadFromCurrentUserBeforeLocalMachine()
        {
            // On a 64-bit system the machine key is written under Wow6432Node, the 32-bit view of
            // the registry.
            var localMachineKey = (Environment.Is64BitOperatingSystem ? @"SOFTWARE\Wow6432Node" : "SOFTWARE") + @"\SYRATO\Defaults\SYRATO DBConnect\App9100";
            using (var key = Registry.LocalMachine.CreateSubKey(localMachineKey))
                key.SetValue("ConnectStringADO", "Provider=SQLOLEDB.1;Data Source=machine;Initial Catalog=VCS");
            // Passing false means no exception is thrown if the user key does not exist, so the
            // machine value is the only source here.
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\SYRATO\SYRATO DBConnect\App9100", false);

            // The Provider= part of the stored ADO string is removed from the value that comes
            // back.
            Assert.Equal("Data Source=machine;Initial Catalog=VCS", ReadConnectionStringFromRegistry.GetConnectionStringFromApplicationId(9100));

            using (var key = Registry.CurrentUser.CreateSubKey(@"Software\SYRATO\SYRATO DBConnect\App9100"))
                key.SetValue("ConnectStringADO", "Provider=SQLOLEDB.1;Data Source=user;Initial Catalog=VCS");

            // Once a user key exists, its value takes precedence over the machine value.
            Assert.Equal("Data Source=user;Initial Catalog=VCS", ReadConnectionStringFromRegistry.GetConnectionStringFromApplicationId(9100));
            // An application id with no key must give null.
            Assert.Null(ReadConnectionStringFromRegistry.GetConnectionStringFromApplicationId(9101));
        }
    }
}
