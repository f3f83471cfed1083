/*
 * Contract for printing local setup information together with installed application data sources.
 */
using System.Collections.Generic;
using VelvoRo.DataContracts.DataContracts_;

namespace VelvoRo.Executeables.VelvoRoMainWindow_.DataPrinter
{
    public interface IDataPrinter
    {
        void Print(IEnumerable<LocalSetupInfo> localSetupInfos, IEnumerable<InstalledApplicationDatasource> applicationDatasources);
    }
}
