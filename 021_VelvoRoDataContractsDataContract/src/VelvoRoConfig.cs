/*
 * Configuration section that exposes the commonSetting element through the base-class indexer.
 */
namespace VelvoRo.DataContracts.DataContracts_
{
    using System.Configuration;

    public class VelvoRoConfig : ConfigurationSection
    {
        [ConfigurationProperty("commonSetting")]
        public CommonSettingsConfigItem CommonSettings
        {
            // The as cast yields null instead of throwing if the stored value isn't a
            // CommonSettingsConfigItem.
            get { return this["commonSetting"] as CommonSettingsConfigItem; }
            set { this["commonSetting"] = value; }
        }
    }
}
