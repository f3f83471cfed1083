/*
 * Covers the report jobs: the status mail, which SmtpClient writes into a pickup folder; turning
 * setup and installation data into one table per workstation; paging and previewing those tables;
 * and a task scheduler's concurrency limit. The mail tests read the written file back and decode
 * its Base64 body.
 */
using System;
using System.Data;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using VelvoRo.Components.ConfigurationManager_;
using VelvoRo.Components.DataAccess;
using VelvoRo.Components.FileDataAccess_;
using VelvoRo.Components.MailClient;
using VelvoRo.Components.UnitOfWork;
using VelvoRo.DataContracts.DataContracts_;
using VelvoRo.Executeables.VelvoRoMainWindow_.DataPrinter;
using VelvoRo.Executeables.VelvoRoMainWindow_.TaskScheduler;
using Xunit;

namespace VelvoRo.Tests
{
    [Collection("Database")]
    public class ReportTests
    {
        /// <summary>
        /// The pickup folder that the tests' App.config names for SmtpClient.
        /// </summary>
        private const string MailFolder = "/tmp/velvoro-tests/mail";

        /// <summary>
        /// Beyond data access and configuration, only the mail sender is supplied; the other
        /// collaborators stay null.
        /// </summary>
        private static UnitOfWork CreateUnitOfWork()
        {
            var configurationReader = new ConfigurationReader();
            var dataAccess = new DataAccess(new ContextFactory(configurationReader), configurationReader);
            return new UnitOfWork(dataAccess, null, null, null, configurationReader, null, new MailSender());
        }

        /// <summary>
        /// There is one status of each kind, so the mail must show the success, aborted and failed
        /// wording once each.
        /// </summary>
        private static readonly ApplicationWithDownloadStatus[] Statuses =
        {
            new ApplicationWithDownloadStatus { ApplicationName = "VCS", DownloadStatus = DownloadStatus.Success },
            new ApplicationWithDownloadStatus { ApplicationName = "EKS", DownloadStatus = DownloadStatus.Aborted },
            new ApplicationWithDownloadStatus { ApplicationName = "TIS", DownloadStatus = DownloadStatus.Failed }
        };

        /// <summary>
        /// Deleting and recreating the folder makes the file that a send writes the only one there.
        /// </summary>
        private static void EmptyMailFolder()
        {
            if (Directory.Exists(MailFolder))
                Directory.Delete(MailFolder, true);
            Directory.CreateDirectory(MailFolder);
        }

        [Fact]
        public void MailReportGoesToTheReceiversWithCompaniesAndEachStatus()
        {
            Database.Empty("vx_company");
            Database.Execute("INSERT INTO vx_company (company_id, company_name) VALUES (1, 'Autohaus Nord')");
            EmptyMailFolder();

            Assert.True(CreateUnitOfWork().SendMail(new[] { "admin@autohaus.example", "werkstatt@autohaus.example" }, "VelvoRo", Statuses));

            // The pickup file holds headers, then a blank line, then the Base64 body. Decoding as
            // UTF-8 keeps the umlauts in the German text.
            var mail = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(ReadBase64Body(File.ReadAllText(Directory.GetFiles(MailFolder).Single()))));
            Assert.StartsWith("VelvoRo meldet für Autohaus Nord", mail);
            Assert.Contains("VCS Download erfolgreich", mail);
            Assert.Contains("EKS Download abgebrochen", mail);
            Assert.Contains("TIS Download fehlgeschlagen", mail);
        }

        private static string ReadBase64Body(string mailFile)
        {
            Assert.Contains("admin@autohaus.example", mailFile);
            Assert.Contains("werkstatt@autohaus.example", mailFile);
            // Everything after the first blank line is the body, and the line breaks inside the
            // Base64 text are removed before decoding.
            var body = mailFile.Substring(mailFile.IndexOf("\r\n\r\n", StringComparison.Ordinal)).Trim();
            return string.Concat(body.Split('\r', '\n'));
        }

        [Fact]
        public void MalformedReceiverSendsNoMail()
        {
            EmptyMailFolder();

            // One unparsable receiver is expected to stop the whole mail, so no file appears even
            // for the valid address.
            CreateUnitOfWork().SendMail(new[] { "admin@autohaus.example", "kein Empfänger" }, "VelvoRo", Statuses);

            Assert.Empty(Directory.GetFiles(MailFolder));
        }

        private static readonly LocalSetupInfo[] LocalSetups =
        {
            new LocalSetupInfo { SetupName = "Update_VCS.exe", ApplicationName = "VCS", LocalSetupVersion = "2.0.0.0" },
            new LocalSetupInfo { SetupName = "Update_EKS.exe", ApplicationName = "EKS", LocalSetupVersion = "1.0.0.0" }
        };

        private static readonly InstalledApplicationDatasource[] Installed =
        {
            new InstalledApplicationDatasource { ComputerName = "PC2", ApplicationName = "VCS.EXE", VersionId = "2.0.0.0" },
            new InstalledApplicationDatasource { ComputerName = "PC1", ApplicationName = "VCS.EXE", VersionId = "1.9.0.0" },
            new InstalledApplicationDatasource { ComputerName = "PC1", ApplicationName = "EKS.EXE", VersionId = "1.0.0.0" },
            new InstalledApplicationDatasource { ComputerName = "PC3", ApplicationName = "VCS.EXE", VersionId = "" }
        };

        private static PrintDataConverter CreateConverter() => new PrintDataConverter(new Catalogue(), new FileDataAccess(null));

        [Fact]
        public void PrintDataHasOneTablePerWorkstationWithItsNewerSetups()
        {
            var tables = CreateConverter().ConvertDataForPrint(LocalSetups, Installed).ToList();

            Assert.Equal(new[] { "PC1", "PC3" }, tables.Select(table => (string)table.Rows[0]["WorkStation"]));
            Assert.All(tables, table => Assert.Equal(new object[] { "Update_VCS.exe", "Update vorhanden" }, table.Rows.Cast<DataRow>().Single().ItemArray.Skip(1)));
        }

        [Fact]
        public void DocumentHasOnePagePerWorkstationTable()
        {
            var controller = new PreviewPrintController();
            // PreviewPrintController records each page instead of sending it to a printer, so its
            // page list gives the page count.
            var document = new DocumentToPrint(CreateConverter().ConvertDataForPrint(LocalSetups, Installed).ToList()) { PrintController = controller };

            document.Print();

            Assert.Equal(2, controller.GetPreviewPageInfo().Length);

            // Printing from the preview runs the document a second time.
            document.Print();

            // A second Print must give the same two pages again, so the document has to reset its
            // page position between runs.
            Assert.Equal(2, controller.GetPreviewPageInfo().Length);
        }

        [Fact]
        public void PrinterOpensThePreviewWindow()
        {
            // Print is expected to show a non-modal preview dialog, which stays among the open
            // forms until the test closes it.
            new DataPrinter(CreateConverter()).Print(LocalSetups, Installed);

            var preview = Application.OpenForms.OfType<PrintPreviewDialog>().Single();
            Assert.True(preview.Visible);
            preview.Close();
        }

        [Fact]
        public void SchedulerNeverRunsMoreThanItsLimitAtOnce()
        {
            // Two tasks may run at a time, while eight tasks of 50 ms each queue behind that
            // limit.
            var scheduler = new LimitedConcurrencyLevelTaskScheduler(2);
            int running = 0, mostRunning = 0;

            var tasks = Enumerable.Range(0, 8).Select(_ => Task.Factory.StartNew(() =>
            {
                var now = Interlocked.Increment(ref running);
                InterlockedMaximum(ref mostRunning, now);
                Thread.Sleep(50);
                Interlocked.Decrement(ref running);
            }, CancellationToken.None, TaskCreationOptions.None, scheduler)).ToArray();
            Task.WaitAll(tasks);

            // The assertion is Equal rather than at most, so the limit must be reached as well as
            // kept.
            Assert.Equal(2, mostRunning);
        }

        /// <summary>
        /// This is a lock-free maximum: it rereads target and retries the compare-exchange until
        /// target already holds value or more, or this thread's write wins.
        /// </summary>
        private static void InterlockedMaximum(ref int target, int value)
        {
            int current;
            while ((current = target) < value && Interlocked.CompareExchange(ref target, value, current) != current)
            {
            }
        }
    }
}
