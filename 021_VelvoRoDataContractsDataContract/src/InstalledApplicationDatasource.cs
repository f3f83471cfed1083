/*
 * Record of an application on a computer with ApplicationName added and ChangeDate held as a
 * string, unlike InstalledApplicationInfo; no date format is fixed here.
 */
namespace VelvoRo.DataContracts.DataContracts_
{
    using System;

    public class InstalledApplicationDatasource
    {
        public string ApplicationName { get; set; }

        public int ApplicationId { get; set; }

        public string ComputerName { get; set; }

        public string ChangeDate { get; set; }

        public string VersionId { get; set; }
    }
}
