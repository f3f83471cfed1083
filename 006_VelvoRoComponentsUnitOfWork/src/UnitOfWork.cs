/*
 * Coordinates the data sources behind the application: installed-application records from the
 * database, local setup files, the online setup service, configuration settings and mail sending.
 * Installed-application records pass through a filter that drops stale entries, then a reduction
 * to the newest entry per computer and application, then a conversion that attaches display names
 * from the products config service. Online setup queries first build their request through
 * IDownloadParameterLoader. Most other public methods hand the call straight to a single
 * collaborator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using VelvoRo.DataContracts.DataContracts_;
using VelvoRo.DataContracts.OperationContracts_;

namespace VelvoRo.Components.UnitOfWork
{
    public class UnitOfWork : IUnitOfWork
    {
        private readonly IDataAccess _dataAccess;
        private readonly IFileDataAccess _fileDataAccess;
        private readonly IWebDataAccess _webDataAccess;
        private readonly IProductsConfigServiceClient _productsConfigServiceClient;
        private readonly IConfigurationReader _configurationReader;
        private readonly IDownloadParameterLoader _downloadParameterLoader;
        private readonly IMailSender _mailSender;

        public UnitOfWork(IDataAccess dataAccess, IFileDataAccess fileDataAccess, IWebDataAccess webDataAccess,
            IProductsConfigServiceClient productsConfigServiceClient, IConfigurationReader configurationReader, IDownloadParameterLoader downloadParameterLoader,
            IMailSender mailSender)
        {
            _dataAccess = dataAccess;
            _fileDataAccess = fileDataAccess;
            _webDataAccess = webDataAccess;
            _productsConfigServiceClient = productsConfigServiceClient;
            _configurationReader = configurationReader;
            _downloadParameterLoader = downloadParameterLoader;
            _mailSender = mailSender;
        }

        /// <summary>
        /// Materialises the records with ToList before filtering, then returns at most one display
        /// item per computer/application pair that has activity within the last two years or has no
        /// dates at all.
        /// </summary>
        public IEnumerable<InstalledApplicationDatasource> GetInstalledApplicationInfos()
        {
            var installedApplicationInfos = _dataAccess.GetIntalledApplicationInfos();

            var relevantApplicationInfos = GetRelevantApplicationInfos(installedApplicationInfos.ToList());
            var installedApplicationcollection = GetInstalledApplicationDatasource(relevantApplicationInfos);

            return installedApplicationcollection;
        }

        public IEnumerable<LocalSetupInfo> GetLocalSetupInfos()
        {
            var localSetupInfos = _fileDataAccess.GetProductInfo();
            return localSetupInfos;
        }

        /// <summary>
        /// An item whose conversion throws is left out, so one bad record does not discard the rest
        /// of the list.
        /// </summary>
        private IEnumerable<InstalledApplicationDatasource> GetInstalledApplicationDatasource(IEnumerable<InstalledApplicationInfo> relevantApplicationInfos)
        {
            var installedApplicationDatasources = new List<InstalledApplicationDatasource>();
            foreach (var installedApplicationInfo in relevantApplicationInfos)
            {
                try
                {
                    var installedApplicationDatasource = CreateInstalledApplicationDatasource(installedApplicationInfo);
                    installedApplicationDatasources.Add(installedApplicationDatasource);
                }
                catch
                {
                    //ignored
                }
            }
            return installedApplicationDatasources;
        }

        private InstalledApplicationDatasource CreateInstalledApplicationDatasource(InstalledApplicationInfo installedApplicationInfo)
        {
            // The display name is looked up in the products config service's id-to-name map by
            // ApplicationId and upper-cased.
            var applicationName = _productsConfigServiceClient.SyratoProductsWithSetups.AppIdWithAppName[installedApplicationInfo.ApplicationId];
            var changeDateString = GetDateTime(installedApplicationInfo);
            var installedApplicationDatasource = new InstalledApplicationDatasource
            {
                ApplicationName = applicationName.ToUpper(),
                ChangeDate = changeDateString,
                ComputerName = installedApplicationInfo.ComputerName,
                VersionId = installedApplicationInfo.VersionId,
                ApplicationId = installedApplicationInfo.ApplicationId
            };

            return installedApplicationDatasource;
        }

        /// <summary>
        /// Returns only the date part of ChangeDate, formatted with the current culture's short
        /// date pattern "d", or an empty string when ChangeDate is null.
        /// </summary>
        private static string GetDateTime(InstalledApplicationInfo installedApplicationInfo)
        {
            var postPonedBy = installedApplicationInfo.ChangeDate?.Date.ToString("d");

            postPonedBy = postPonedBy ?? string.Empty;
            return postPonedBy;
        }

        /// <summary>
        /// Groups by computer name plus application id and keeps the entry with the latest
        /// ChangeDate in each group. For example, two records of application 5 on PC A, changed
        /// three months and one month ago, collapse to the one changed one month ago; the same
        /// application on PC B stays a separate entry.
        /// </summary>
        private IEnumerable<InstalledApplicationInfo> GetRelevantApplicationInfos(IEnumerable<InstalledApplicationInfo> installedApplicationInfos)
        {
            var recentlyUsedApplicationInfos = GetRecentlyUsedApplicationInfos(installedApplicationInfos);
            var uniqueInstalledApplicationsPerPc = recentlyUsedApplicationInfos
                .GroupBy(recentlyUsedApplicationInfo => new { recentlyUsedApplicationInfo.ComputerName, recentlyUsedApplicationInfo.ApplicationId },
                    (nameWithId, group) => new { nameWithId.ComputerName, nameWithId.ApplicationId, group });
            var relevantApplicationInfos = uniqueInstalledApplicationsPerPc
                .Select(group => group.group.OrderByDescending(recentlyUsedApplicationInfo => recentlyUsedApplicationInfo.ChangeDate).First())
                .ToList();
            return relevantApplicationInfos;
        }

        /// <summary>
        /// Filters against a cutoff two years before the current local time and fills ChangeDate
        /// where possible, so the later newest-entry selection has a value to sort on.
        /// </summary>
        private IEnumerable<InstalledApplicationInfo> GetRecentlyUsedApplicationInfos(IEnumerable<InstalledApplicationInfo> installedApplicationInfos)
        {
            var recentlyUsedApplicationInfos = new List<InstalledApplicationInfo>();
            var dateTwoYearsBack = DateTime.Now.AddYears(-2);
            foreach (var installedApplicationInfo in installedApplicationInfos)
            {
                // Records with neither date are always kept and given a fixed early ChangeDate.
                // They pass the cutoff, but lose to any dated record of the same computer and
                // application when the newest one is picked.
                if (installedApplicationInfo.ChangeDate == null && installedApplicationInfo.CreateDate == null)
                {
                    recentlyUsedApplicationInfos.Add(new InstalledApplicationInfo
                    {
                        ApplicationId = installedApplicationInfo.ApplicationId,
                        ChangeDate = new DateTime(1990,1,1),
                        ComputerName = installedApplicationInfo.ComputerName,
                        VersionId = installedApplicationInfo.VersionId
                    });
                }
                else if (installedApplicationInfo.ChangeDate == null)
                {
                    // A record with only a CreateDate counts as recent if it was created after the
                    // cutoff. It is copied with CreateDate moved into ChangeDate, and the copy
                    // leaves CreateDate unset.
                    if (installedApplicationInfo.CreateDate != null &&
                        installedApplicationInfo.CreateDate.Value > dateTwoYearsBack)
                    {
                        recentlyUsedApplicationInfos.Add(new InstalledApplicationInfo
                        {
                            ApplicationId = installedApplicationInfo.ApplicationId,
                            ChangeDate = installedApplicationInfo.CreateDate,
                            ComputerName = installedApplicationInfo.ComputerName,
                            VersionId = installedApplicationInfo.VersionId
                        });
                    }
                }
                else if (installedApplicationInfo.ChangeDate.Value > dateTwoYearsBack)
                {
                    // When ChangeDate is set, it decides on its own. A record changed before the
                    // cutoff is dropped even if its CreateDate is recent, while a recent one is
                    // added as the same object rather than a copy.
                    recentlyUsedApplicationInfos.Add(installedApplicationInfo);
                }
            }

            return recentlyUsedApplicationInfos;
        }

        public IEnumerable<OnlineSetupInfo> GetOnlineSetupInfos()
        {
            // The parameter loader reads the database, registry and validator again on each call
            // before the web layer is asked for the latest online setups.
            var downloadUrlParameter = _downloadParameterLoader.GetSettingsForDownloadUrl();
            var onlineSetupInfos = _webDataAccess.GetLatestOnlineSetupInfos(downloadUrlParameter);
            return onlineSetupInfos;
        }

        public string GetOsaId()
        {
            return _dataAccess.GetOsaId();
        }

        public bool OnlineVersionIsHigherThanLocal(string onlineSetupVersion, string localSetupVersion)
        {
            // Argument order matters: the online version is passed first, so true means the online
            // version is the higher one.
            return _fileDataAccess.FirstVersionIsHigherThanSecond(onlineSetupVersion, localSetupVersion);
        }

        /// <summary>
        /// Reads CommonSettings on a thread pool thread via Task.Run and returns true only when
        /// DownloadPath has non-whitespace content. isSelected is written inside the lambda and
        /// read after the await.
        /// </summary>
        public async Task<bool> DownloadPathIsSelected()
        {
            bool isSelected = false;
            var cancellationTokenSource = new CancellationTokenSource();
            CancellationToken cancellationToken = cancellationTokenSource.Token;

            await Task.Run(() =>
            {
                var commonSettings = _configurationReader.CommonSettings;

                string downloadPath = commonSettings.DownloadPath;
                isSelected = !string.IsNullOrWhiteSpace(downloadPath);
            }, cancellationToken);

            cancellationTokenSource.Cancel();
            return isSelected;
        }

        public IEnumerable<OnlineSetupInfo> GetOnlineSetupInfosWithSupportLogin()
        {
            // Same request as GetOnlineSetupInfos, except that the OsaId set by the parameter
            // loader is overwritten with a fixed GUID constant before the web call.
            var downloadUrlParameter = _downloadParameterLoader.GetSettingsForDownloadUrl();
            //Osa-GUID festlegen:
            downloadUrlParameter.OsaId = new Guid("00000000-0000-0000-0000-000000000000");
            var onlineSetupInfos = _webDataAccess.GetLatestOnlineSetupInfos(downloadUrlParameter);
            return onlineSetupInfos;
        }

        public void DeletePcsFromAppLog(string pcNames)
        {
            // Removes app log entries whose ApLComputerName equals the passed string; the filter
            // is handed to the data access as a predicate.
            _dataAccess.DeleteEntityFromAppLog(x => x.ApLComputerName.Equals(pcNames));
        }

        public void DeleteApplicationFromAppLog(int applicationId)
        {
            // Removes app log entries for the given application id regardless of computer name.
            _dataAccess.DeleteEntityFromAppLog(x => x.ApLAppId == applicationId);
        }

        public string GetDownloadPath()
        {
            // Synchronous counterpart to DownloadPathIsSelected that returns DownloadPath as
            // configured, without checking whether it is blank.
            var commonSettings = _configurationReader.CommonSettings;

            var setupPath = commonSettings.DownloadPath;
            return setupPath;
        }

        public bool SendMail(IEnumerable<string> recipients, string subject, ApplicationWithDownloadStatus[] applicationWithDownloadStatuses)
        {
            // Any exception from loading company names, building the body or sending is caught and
            // reported as false, so callers see only success or failure with no error detail.
            try
            {
                var companyNames = _dataAccess.GetCompanyNames();
                var messageBody = CreateMailBody(companyNames, applicationWithDownloadStatuses);
                _mailSender.SendMail(recipients, subject, messageBody);
                return true;
            }
            catch
            {
                return false;
            }
        }

        private string CreateMailBody(string companyNames, ApplicationWithDownloadStatus[] applicationWithDownloadStatuses)
        {
            // The body is a header line naming the companies, then a blank line, then one line per
            // application with its name, the word Download and a German status word. Statuses
            // other than Success, Aborted and Failed map to the fallback word.
            var mailBodyBuilder = new StringBuilder();
            mailBodyBuilder.AppendLine($"VelvoRo meldet für {companyNames}");
            mailBodyBuilder.AppendLine();
            foreach (var applicationWithDownloadStatus in applicationWithDownloadStatuses)
            {
                mailBodyBuilder.Append($"{applicationWithDownloadStatus.ApplicationName} Download ");
                var downloadStatus = applicationWithDownloadStatus.DownloadStatus;
                var downloadStatusString =
                    downloadStatus == DownloadStatus.Success ? "erfolgreich" :
                    downloadStatus == DownloadStatus.Aborted ? "abgebrochen" :
                    downloadStatus == DownloadStatus.Failed ? "fehlgeschlagen" :
                    "unbekannt";
                mailBodyBuilder.AppendLine($"{downloadStatusString}");
            }

            return mailBodyBuilder.ToString();
        }
    }
}
