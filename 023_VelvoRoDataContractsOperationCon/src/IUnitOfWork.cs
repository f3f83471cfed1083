/*
 * Contract that bundles what the caller needs: installed, local and online setup infos, the OSA id
 * and the download path, version comparison, AppLog clean-up and the mailing of download statuses.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VelvoRo.DataContracts.DataContracts_;

namespace VelvoRo.DataContracts.OperationContracts_
{
    public interface IUnitOfWork
    {
        IEnumerable<InstalledApplicationDatasource> GetInstalledApplicationInfos();

        IEnumerable<LocalSetupInfo> GetLocalSetupInfos();

        IEnumerable<OnlineSetupInfo> GetOnlineSetupInfos();

        IEnumerable<OnlineSetupInfo> GetOnlineSetupInfosWithSupportLogin();

        string GetOsaId();

        bool OnlineVersionIsHigherThanLocal(string onlineSetupVersion, string localSetupVersion);

        /// <summary>
        /// The only asynchronous member here; its bool arrives through the Task.
        /// </summary>
        Task<bool> DownloadPathIsSelected();

        void DeletePcsFromAppLog(string pcNames);

        void DeleteApplicationFromAppLog(int applicationId);

        string GetDownloadPath();

        /// <summary>
        /// Unlike IMailSender.SendMail, this returns a bool and takes the download statuses instead
        /// of a finished body.
        /// </summary>
        bool SendMail(IEnumerable<string> recipients, string subject, ApplicationWithDownloadStatus[] applicationWithDownloadStatuses);
    }
}
