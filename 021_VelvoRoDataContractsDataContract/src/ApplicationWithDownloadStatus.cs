/*
 * Pairs an application name with a download outcome, which reads Undefined (0) until it is set.
 */
namespace VelvoRo.DataContracts.DataContracts_
{
    public class ApplicationWithDownloadStatus
    {
        public string ApplicationName { get; set; }

        public DownloadStatus DownloadStatus { get; set; }
    }
}
