/*
 * Setup entry with a version string, a download Uri and an application id; IsSelected starts as
 * false.
 */
namespace VelvoRo.DataContracts.DataContracts_
{
    using System;
    using VelvoRo.DataContracts.DataContracts_;

    public class OnlineSetupInfo
    {
        public string ApplicationSetupName { get; set; }

        public string OnlineSetupVersion { get; set; }

        public bool IsSelected { get; set; }

        public int ApplicationId { get; set; }

        public Uri DownloadUri { get; set; }

        /// <summary>
        /// Installed is free text, not a flag, so callers set and compare its value themselves.
        /// </summary>
        public string Installed { get; set; }

        public string AppName { get; set; }
    }
}
