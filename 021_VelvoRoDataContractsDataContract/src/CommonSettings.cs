/*
 * Plain holder of a download path with no configuration binding, unlike CommonSettingsConfigItem.
 */
namespace VelvoRo.DataContracts.DataContracts_
{
    public class CommonSettings
    {
        public string DownloadPath { get; set; }
    }
}
