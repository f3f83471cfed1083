namespace VelvoRo.DataContracts.DataContracts_
{
    using System;

    /// <summary>
    /// Links an application and its setup name to the address its setup is downloaded from.
    /// </summary>
    public class AppNameWithUri
    {
        public Uri DownloadUri { get; set; }

        public string ApplicationSetupName { get; set; }

        public int ApplicationId { get; set; }

        public string ApplicationName { get; set; }
    }
}
