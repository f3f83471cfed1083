/*
 * Adds host name, host IP and version to the application data. The base constructor's checks and
 * 50-character name cut run first, while these three values stay unchecked and settable.
 */
namespace SYRATO.Vb6Foundation.DataContracts.AppLog
{
    public class WriteAppLogParams : AppLogParams {
        public WriteAppLogParams(string sqlConnectionString, int applicationId, string appName, ApplicationType applicationType, string hostName, string hostIp, string version) : base(sqlConnectionString, applicationId, appName, applicationType) {
            HostName = hostName;
            HostIp = hostIp;
            Version = version;
        }

        public string HostName { get; set; }
        public string HostIp { get; set; }
        public string Version { get; set; }
    }
}
