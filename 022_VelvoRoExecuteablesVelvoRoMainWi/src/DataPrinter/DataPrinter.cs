/*
 * Shows a print preview of update recommendations: the converter turns setup and installation data
 * into one table per workstation, and DocumentToPrint draws them.
 */
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Windows.Forms;
using VelvoRo.DataContracts.DataContracts_;

namespace VelvoRo.Executeables.VelvoRoMainWindow_.DataPrinter
{
    public class DataPrinter : IDataPrinter
    {
        private readonly IPrintDataConverter _printDataConverter;

        public DataPrinter(IPrintDataConverter printDataConverter)
        {
            _printDataConverter = printDataConverter;
        }

        public void Print(IEnumerable<LocalSetupInfo> localSetupInfos, IEnumerable<InstalledApplicationDatasource> applicationDatasources)
        {
            var printObject = _printDataConverter.ConvertDataForPrint(localSetupInfos, applicationDatasources);
            var printDocument = new DocumentToPrint(printObject);
            var printPreviewDialog = new PrintPreviewDialog() { Document = printDocument };
            // Show opens the preview without blocking. Printing from it restarts the pages, which
            // DocumentToPrint's BeginPrint handler allows.
            printPreviewDialog.Show();
        }
    }
}
