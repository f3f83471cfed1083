/*
 * Saves a VelvoRoConfig into the executable's configuration file as the velvoRoSettings section,
 * replacing any existing one.
 */
using VelvoRo.DataContracts.DataContracts_;
using VelvoRo.DataContracts.OperationContracts_;
using System;
using System.Configuration;


namespace VelvoRo.Components.ConfigurationManager_
{
    public class ConfigurationWriter : IConfigurationWriter
    {
        #region Implementation of IConfigurationWriter

        /// <summary>
        /// Write/upgrade setting for velvoro
        /// </summary>
        /// <param name="settingsConfig">Contains velvoRo's settings/configuration options</param>
        public void SetSettings(VelvoRoConfig settingsConfig)
        {
            if (null == settingsConfig)
                throw new ArgumentNullException("settingsConfig");

            
            var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

            // The existing section is removed first because adding a section under a name already
            // in the collection throws.
            if (null != config.Sections.Get("velvoRoSettings"))
            {
                config.Sections.Remove("velvoRoSettings");
            }

            config.Sections.Add("velvoRoSettings",settingsConfig);
            // Modified mode writes only properties that differ from their inherited values.
            config.Save(ConfigurationSaveMode.Modified);
        }

        #endregion
    }
}
