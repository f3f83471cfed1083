/*
 * Record of an application id on a named computer, with version text and nullable create and
 * change dates.
 */
namespace VelvoRo.DataContracts.DataContracts_
{
    using System;

    public class InstalledApplicationInfo
    {
        public int ApplicationId { get; set; }

        public string ComputerName { get; set; }

        public DateTime? ChangeDate { get; set; }

        public string VersionId { get; set; }

        public DateTime? CreateDate { get; set; }
    }
}
