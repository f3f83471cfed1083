/*
 * Carries the result of one download run to DownloadElementViewFinished subscribers: the Guid also
 * sent with the start signal, the application name, and in Success a DownloadStatus, which the
 * view model sets to Failed, Aborted or Success.
 */
using VelvoRo.DataContracts.DataContracts_;

namespace VelvoRo.Executeables.VelvoRoMainWindow_.ViewModels
{
    public class DownloadFinishedEventArgs
    {
        public DownloadFinishedEventArgs(
            System.Guid taskId, string applicationName, DownloadStatus success)
        {
            TaskId = taskId;
            ApplicationName = applicationName;
            Success = success;
        }

        public System.Guid TaskId
        {
            get;
            set;
        }

        public string ApplicationName
        {
            get;
            set;
        }

        public DownloadStatus Success { get; set; }
    }
}
