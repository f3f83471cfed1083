/*
 * Contract for turning local setup information and installed application data sources into a
 * sequence of DataTables for printing.
 */
using System.Collections.Generic;
using System.Data;
using VelvoRo.DataContracts.DataContracts_;

namespace VelvoRo.Executeables.VelvoRoMainWindow_.DataPrinter
{
    public interface IPrintDataConverter
    {
        IEnumerable<DataTable> ConvertDataForPrint(IEnumerable<LocalSetupInfo> localSetupInfos, IEnumerable<InstalledApplicationDatasource> installedApplicationDatasources);
    }
}
