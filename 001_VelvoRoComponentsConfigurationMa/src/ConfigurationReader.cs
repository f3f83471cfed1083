/*
 * Reads the application's settings from the executable's configuration file into a CommonSettings
 * object when constructed. It also supplies a connection string that is looked up through the
 * registry helper on first use and then cached.
 */
using System.Configuration;
using VelvoRo.DataContracts.DataContracts_;
using VelvoRo.DataContracts.OperationContracts_;
using SYRATO.Vb6Foundation.DatabaseFunctions_;

namespace VelvoRo.Components.ConfigurationManager_
{
    public class ConfigurationReader : IConfigurationReader
    {
        string _connectionString;

        public ConfigurationReader()
        {
            Initialize();
        }

        /// <summary>
        /// Calling this again replaces CommonSettings with a new instance, so callers holding the
        /// old object keep the old values.
        /// </summary>
        public void Initialize()
        {
            CommonSettings = new CommonSettings();
            var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            var settingsConfig = config.GetSection("velvoRoSettings") as VelvoRoConfig;
            // Without a velvoRoSettings section of that type, DownloadPath keeps the default from
            // a fresh CommonSettings.
            if (null != settingsConfig)
                CommonSettings.DownloadPath = settingsConfig.CommonSettings.DownloadPath;

        }
        #region Implementation of IConfigurationReader

        public CommonSettings CommonSettings { get; set; }

        public string ConnectionString
        {
            get
            {
                // A null, empty or whitespace-only cached value counts as unset, so the lookup for
                // application id 9000 repeats until it returns non-blank text. The assignment both
                // stores and returns the result.
                return !string.IsNullOrWhiteSpace(_connectionString) 
                    ? _connectionString 
                    : _connectionString = ReadConnectionStringFromRegistry.GetConnectionStringFromApplicationId(9000);
            }
        } 

        #endregion
    }
}
