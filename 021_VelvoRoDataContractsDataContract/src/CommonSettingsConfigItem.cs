namespace VelvoRo.DataContracts.DataContracts_
{
    using System.Configuration;

    /// <summary>
    /// Configuration element read from the "commonSetting" element of the VelvoRo section.
    /// </summary>
    public class CommonSettingsConfigItem : ConfigurationElement
    {
        [ConfigurationProperty("downloadPath")]
        public string DownloadPath
        {
            // Null when the attribute is absent, because of the "as string" cast.
            get { return this["downloadPath"] as string; }
            set { this["downloadPath"] = value; }
        }
    }
}
