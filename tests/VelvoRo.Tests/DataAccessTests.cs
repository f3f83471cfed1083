/*
 * Runs the data access and unit-of-work layer against the shared test database. Each test empties
 * its tables, inserts rows through Database, builds a UnitOfWork over a fresh DataAccess, and
 * checks what the queries or deletes produce. The collection attribute ties these tests to the
 * Database fixture, so the registry connection is written before any of them runs and they do not
 * run in parallel with each other.
 */
using System;
using System.Linq;
using VelvoRo.Components.ConfigurationManager_;
using VelvoRo.Components.DataAccess;
using VelvoRo.Components.UnitOfWork;
using VelvoRo.Contexts.CylaDex_;
using Xunit;
using StaticContextFactory = VelvoRo.Factories.ContextFactory_.ContextFactory;

namespace VelvoRo.Tests
{
    [Collection("Database")]
    public class DataAccessTests
    {
        /// <summary>
        /// The DataAccess is handed out as well, so tests can call its own members beside the unit
        /// of work.
        /// </summary>
        private static UnitOfWork CreateUnitOfWork(out DataAccess dataAccess)
        {
            var configurationReader = new ConfigurationReader();
            dataAccess = new DataAccess(new ContextFactory(configurationReader), configurationReader);
            return new UnitOfWork(dataAccess, null, null, new Catalogue(), configurationReader, null, null);
        }

        private static void StoreAppLog(int recordId, int appId, string computer, DateTime? createDate, DateTime? changeDate, string version = "1.0.0.0")
        {
            Database.Execute("INSERT INTO AppLog (ApLAppID, ApLAppName, ApLComputerName, ApLCountRun, CreateDate, ChangeDate, RecordID, ApLVersion) VALUES (@p0, 'app', @p1, 1, @p2, @p3, @p4, @p5)",
                appId, computer, createDate, changeDate, recordId, version);
        }

        [Fact]
        public void InstalledApplicationsAreTheNewestRowPerComputerAndApplicationOfTheLastTwoYears()
        {
            Database.Empty("AppLog");
            var now = DateTime.Now;
            StoreAppLog(1, 9000, "PC1", now.AddYears(-1), now.AddMonths(-6), "1.0.0.0");
            StoreAppLog(2, 9000, "PC1", now.AddYears(-1), now.AddDays(-1), "2.0.0.0");
            StoreAppLog(3, 110000, "PC1", now.AddYears(-4), now.AddYears(-3));
            StoreAppLog(4, 9000, "PC2", now.AddMonths(-2), null, "1.5.0.0");
            StoreAppLog(5, 150000, "PC3", null, null);
            StoreAppLog(6, 4711, "PC4", now, now);

            var installed = CreateUnitOfWork(out _).GetInstalledApplicationInfos().OrderBy(x => x.ComputerName).ToList();

            Assert.Equal(new[] { "PC1", "PC2", "PC3" }, installed.Select(x => x.ComputerName));
            Assert.Equal(new[] { "2.0.0.0", "1.5.0.0", "1.0.0.0" }, installed.Select(x => x.VersionId));
            Assert.Equal(new[] { "VCS.EXE", "VCS.EXE", "JPS2.EXE" }, installed.Select(x => x.ApplicationName));
            // With no change date, the create date is reported instead, as a short date.
            Assert.Equal(now.AddMonths(-2).Date.ToString("d"), installed[1].ChangeDate);
            Assert.Equal(new DateTime(1990, 1, 1).ToString("d"), installed[2].ChangeDate);
        }

        [Fact]
        public void OsaIdAndCountryComeFromTheApplicationParameters()
        {
            Database.Empty("ApplicationParameters");
            var unitOfWork = CreateUnitOfWork(out var dataAccess);
            Assert.Null(unitOfWork.GetOsaId());
            Assert.Throws<NullReferenceException>(() => dataAccess.GetCurrentCountry());

            // Parameter 141 carries the OSA id as text and parameter 112 the country as a number,
            // both under application 1.
            Database.Execute("INSERT INTO ApplicationParameters (ApPaApplicationID, ApPaParameterID, ApPaTextValue, ApPaNumericValue, RecordID) VALUES (1, 141, '3f2504e0-4f89-11d3-9a0c-0305e82c3301', 0, 1), (1, 112, NULL, 8, 2)");

            Assert.Equal("3f2504e0-4f89-11d3-9a0c-0305e82c3301", unitOfWork.GetOsaId());
            Assert.Equal(8d, dataAccess.GetCurrentCountry());
        }

        [Fact]
        public void RemovingAComputerOrAnApplicationDeletesOnlyItsRows()
        {
            Database.Empty("AppLog");
            var now = DateTime.Now;
            StoreAppLog(1, 9000, "PC1", now, now);
            StoreAppLog(2, 110000, "PC1", now, now);
            StoreAppLog(3, 9000, "PC2", now, now);
            StoreAppLog(4, 110000, "PC2", now, now);
            var unitOfWork = CreateUnitOfWork(out _);

            unitOfWork.DeletePcsFromAppLog("PC1");
            // Deleting PC1 removes both of its rows and leaves PC2's two.
            Assert.Equal(2, Convert.ToInt32(Database.Scalar("SELECT COUNT(*) FROM AppLog")));

            unitOfWork.DeleteApplicationFromAppLog(110000);
            // Removing application 110000 then leaves only PC2's 9000 row, which is read back as
            // computer:app.
            Assert.Equal("PC2:9000", Database.Scalar("SELECT CONCAT(ApLComputerName, ':', ApLAppID) FROM AppLog"));
        }

        [Fact]
        public void CompanyNamesComeAsOneString()
        {
            Database.Empty("vx_company");
            Database.Execute("INSERT INTO vx_company (company_id, company_name) VALUES (1, 'Autohaus Nord'), (2, 'Autohaus Süd')");

            CreateUnitOfWork(out var dataAccess);

            Assert.Equal("Autohaus Nord, Autohaus Süd", dataAccess.GetCompanyNames());
        }

        [Fact]
        public void StaticContextFactoryReadsThroughTheRegistryConnection()
        {
            Database.Empty("AppLog");
            StoreAppLog(7, 9000, "PC7", null, null);

            // The static factory takes its connection from the registry value that Database's
            // constructor wrote. The non-tracking context has automatic change detection off, and
            // the tracking one has it on.
            using (var context = StaticContextFactory.CreateNonTrackingContext<CylaDex>())
            {
                Assert.False(context.Configuration.AutoDetectChangesEnabled);
                Assert.Equal("PC7", context.AppLogs.Single().ApLComputerName);
            }
            using (var context = StaticContextFactory.CreateTrackingContext<CylaDex>())
                Assert.True(context.Configuration.AutoDetectChangesEnabled);
        }
    }
}
