/*
 * Key passed to GetAppConfiguration, made of an app id and a version string.
 */
namespace SYRATO.PCSv2.SharedContracts
{
    public class AppIdAndVersion
    {
        public int AppId { get; set; }

        public string Version { get; set; }
    }
}
