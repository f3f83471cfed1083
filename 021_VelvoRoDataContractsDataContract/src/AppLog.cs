/*
 * Run-log record for an application on one computer, with a run counter, version text and audit
 * fields.
 */
namespace VelvoRo.DataContracts.DataContracts_
{
    using System;

    public class AppLog
    {
        public int ApLAppId { get; set; }

        public string ApLAppName { get; set; }

        public string ApLComputerName { get; set; }

        public string ApLComputerIp { get; set; }

        public int ApLCountRun { get; set; }

        /// <summary>
        /// Both audit dates are nullable, so an unset date stays null rather than
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? CreateDate { get; set; }

        public string CreateBy { get; set; }

        public DateTime? ChangeDate { get; set; }

        public string ChangeBy { get; set; }

        public int RecordId { get; set; }

        public string ApLVersion { get; set; }
    }
}
