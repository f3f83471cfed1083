/*
 * Names a setup and an application with a version string; no version parsing or comparison happens
 * here.
 */
namespace VelvoRo.DataContracts.DataContracts_
{
    public class LocalSetupInfo
    {
        public string SetupName { get; set; }

        public string ApplicationName { get; set; }

        public string LocalSetupVersion { get; set; }
    }
}
