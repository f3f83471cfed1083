/*
 * Turns local setup information and installed-application records into one DataTable per
 * workstation, listing only setups that have a newer local version.
 * GetInstalledApplicationDataSourcesForPrint maps each installed application name to its setup
 * name. JoinToPrintDatas pairs those with local setups by case-insensitive setup name and keeps
 * only rows that need an update. GetItemsForPrint sorts them, and
 * BuildDataTableListForConvertedData splits them into tables. The queries in between are lazy, so
 * the join, version comparison and any parse error run when BuildDataTableListForConvertedData
 * enumerates them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VelvoRo.DataContracts.DataContracts_;
using VelvoRo.DataContracts.OperationContracts_;

namespace VelvoRo.Executeables.VelvoRoMainWindow_.DataPrinter
{
    public class PrintDataConverter : IPrintDataConverter
    {
        private readonly IProductsConfigServiceClient _productsConfigServiceClient;
        private readonly IFileDataAccess _fileDataAccess;

        public PrintDataConverter(IProductsConfigServiceClient productsConfigServiceClient,
            IFileDataAccess fileDataAccess)
        {
            _productsConfigServiceClient = productsConfigServiceClient;
            _fileDataAccess = fileDataAccess;
        }

        /// <summary>
        /// Returns tables with the columns WorkStation, SetupName and Update, in that order; with
        /// no matching records the list is empty.
        /// </summary>
        public IEnumerable<DataTable> ConvertDataForPrint(
            IEnumerable<LocalSetupInfo> localSetupInfos,
            IEnumerable<InstalledApplicationDatasource> installedApplicationDatasources)
        {
            var printItems = GetItemsForPrint(localSetupInfos, installedApplicationDatasources);

            var printObject = BuildDataTableListForConvertedData(printItems);

            return printObject;
        }

        private IEnumerable<DataTable> BuildDataTableListForConvertedData(IEnumerable<PrintData> printItems)
        {
            // GroupBy keeps groups in the order their keys first appear and items in source order,
            // so the sorted input yields tables ordered by workstation name. Every group holds at
            // least one item, so every table has at least one row.
            var groupedPrintItems = printItems.GroupBy(x => x.WorkstationWithProgram.Workstation, (k, v) => new {k, v});
            var allGroupsAsDataTableList = new List<DataTable>();
            foreach (var printItemGroup in groupedPrintItems)
            {
                var dataTableWithPrintItems = CreateNewDataTable();
                printItemGroup.v.ToList().
                    ForEach(
                        x => dataTableWithPrintItems.Rows.Add(x.WorkstationWithProgram.Workstation, x.WorkstationWithProgram.Programm, x.UpdateNeeded));
                allGroupsAsDataTableList.Add(dataTableWithPrintItems);
            }
            return allGroupsAsDataTableList;
        }

        private DataTable CreateNewDataTable()
        {
            var printTable = new DataTable();
            // DocumentToPrint reads the WorkStation column by name for its heading and skips
            // column 0 when drawing cells.
            printTable.Columns.Add("WorkStation");
            printTable.Columns.Add("SetupName");
            printTable.Columns.Add("Update");
            return printTable;
        }

        private IEnumerable<PrintData> GetItemsForPrint(IEnumerable<LocalSetupInfo> localSetupInfos,
            IEnumerable<InstalledApplicationDatasource> installedApplicationDatasources)
        {
            var joinedPrintDatas = JoinToPrintDatas(localSetupInfos, installedApplicationDatasources);
            // The workstation key is what makes the later GroupBy yield tables in name order; the
            // second key orders rows within a workstation by their UpdateNeeded text, descending.
            var printItems = from printData in joinedPrintDatas
                orderby printData.WorkstationWithProgram.Workstation,
                    printData.UpdateNeeded descending
                select printData;
            return printItems;
        }

        private IEnumerable<PrintData> JoinToPrintDatas(IEnumerable<LocalSetupInfo> localSetupInfos,
            IEnumerable<InstalledApplicationDatasource> installedApplicationDatasources)
        {
            installedApplicationDatasources = installedApplicationDatasources.ToList();

            IEnumerable<InstalledApplicationDatasourceForPrint> installedAppDataForPrint =
                GetInstalledApplicationDataSourcesForPrint(installedApplicationDatasources);

            // Inner join: a local setup with no installed match, or an installed entry with no
            // local setup, yields no row. A setup installed on several workstations yields one row
            // for each. Both names are lowered first, so "SetupX" matches "setupx".
            var printDatas = (from localSetupInfo
                in localSetupInfos
                join installedApplicationDatasourceForPrint in installedAppDataForPrint on
                    localSetupInfo.SetupName.ToLower() equals
                        installedApplicationDatasourceForPrint.SetupWithAppName.Setup.ToLower()
                select new PrintData
                {
                    WorkstationWithProgram = new WorkstationWithProgram
                    {
                        Programm = installedApplicationDatasourceForPrint.SetupWithAppName.Setup,
                        Workstation = installedApplicationDatasourceForPrint.ComputerName
                    },

                    UpdateNeeded = HasHigherVersion(localSetupInfo.LocalSetupVersion,
                        installedApplicationDatasourceForPrint.VersionId) ? "Update vorhanden" :  "-",

                    DoUpdate = "[ ]"
                }).Distinct();
            // Only rows whose version comparison found a newer local setup survive; rows marked
            // "-" are dropped here.
            var printDatasWithNecessaryUpdates = printDatas.Where(x => x.UpdateNeeded == "Update vorhanden");
            return printDatasWithNecessaryUpdates;
        }

        private IEnumerable<InstalledApplicationDatasourceForPrint> GetInstalledApplicationDataSourcesForPrint(
            IEnumerable<InstalledApplicationDatasource> installedApplicationDatasources)
        {
            var applicationDatasourcesForPrint = new List<InstalledApplicationDatasourceForPrint>();
            foreach (var installedApplicationDatasource in installedApplicationDatasources)
            {
                // The extension is stripped before the lookup, so the lookup key and both name
                // fields hold the name without its extension.
                var appNameWithoutExtension =
                    _fileDataAccess.DeleteExtension(installedApplicationDatasource.ApplicationName);
                try
                {
                    // If building this entry throws for any reason, including the setup lookup,
                    // the catch leaves the record out, so it never reaches the join.
                    var applicationDatasourceForPrint = new InstalledApplicationDatasourceForPrint
                    {
                        ApplicationName = appNameWithoutExtension,
                        ChangeDate = installedApplicationDatasource.ChangeDate,
                        SetupWithAppName = new SetupWithAppName
                        {
                            AppName = appNameWithoutExtension,
                            Setup = _productsConfigServiceClient.SyratoProductsWithSetups.ProductsWithSetups[appNameWithoutExtension]
                        },
                        ComputerName = installedApplicationDatasource.ComputerName,
                        VersionId = installedApplicationDatasource.VersionId
                    };
                    applicationDatasourcesForPrint.Add(applicationDatasourceForPrint);
                }
                catch (Exception)
                {
                }
               
            }
            return applicationDatasourcesForPrint;
        }

        /// <summary>
        /// Compares the versions part by part. For example, "2.10.0" against "2.9.5" is true
        /// because 10 &gt; 9. A part the installed version lacks counts as 0, so "1.2.1" against
        /// "1.2" is true. An empty installed version is checked first and always counts as needing
        /// an update.
        /// </summary>
        private bool HasHigherVersion(string lokalSetupVersion, string versionId)
        {
            if (String.IsNullOrWhiteSpace(versionId))
            {
                return true;
            }
            // Reached only when an installed version exists; a missing local version never counts
            // as newer.
            if (String.IsNullOrWhiteSpace(lokalSetupVersion))
            {
                return false;
            }
            var lokalSetupVersionAsList = ConvertVersionStringToIntList(lokalSetupVersion);
            var versionIdAsList = ConvertVersionStringToIntList(versionId);

            // The loop walks only the local parts, so extra installed parts are never compared:
            // "1.2" against "1.2.1" finishes with equal parts and returns false, as does "3.0"
            // against "3.0".
            for (int i = 0; i < lokalSetupVersionAsList.Count; i++)
            {
                if (lokalSetupVersionAsList.ElementAt(i) > versionIdAsList.ElementAtOrDefault(i))
                {
                    return true;
                }
                if (lokalSetupVersionAsList.ElementAt(i) < versionIdAsList.ElementAtOrDefault(i))
                {
                    return false;
                }
            }
            return false;
        }

        private static List<int> ConvertVersionStringToIntList(string versionString)
        {
            List<int> intListe;
            try
            {
                // Each dot-separated part is trimmed and parsed, so " 2 . 5" gives [2, 5], while
                // "2.5b" or an empty part as in "2..5" throws FormatException.
                intListe =
              versionString.Split('.').Select(x => x.Trim()).Select(int.Parse).ToList();
            }
            catch (Exception ex)
            {
                // The exception is written to the console and rethrown, so a single version that
                // cannot be parsed ends the whole conversion.
                Console.WriteLine(ex);
                throw;
            }
            return intListe;
        }
    }
}
