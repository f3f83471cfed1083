/*
 * Data object that pairs an app id and a version with its configuration text.
 */
namespace SYRATO.PCSv2.SharedContracts
{
    public class AppConfiguration
    {
        public int AppId { get; set; }

        public string Version { get; set; }

        public string Configuration { get; set; }
    }
}
