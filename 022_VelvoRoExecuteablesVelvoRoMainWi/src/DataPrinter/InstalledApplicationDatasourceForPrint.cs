/*
 * Installed-application record extended with the setup name the converter looked up for it.
 */
using VelvoRo.DataContracts.DataContracts_;

namespace VelvoRo.Executeables.VelvoRoMainWindow_.DataPrinter
{
    public class InstalledApplicationDatasourceForPrint : InstalledApplicationDatasource
    {
        public SetupWithAppName SetupWithAppName { get; set; }
    }
}
