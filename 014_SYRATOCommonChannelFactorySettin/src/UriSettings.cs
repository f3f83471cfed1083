/*
 * Holds scheme, host, port and service name settings; nothing here validates or combines them.
 */
namespace SYRATO.CommonChannelFactorySettings_
{
    public class UriSettings
    {
        public string UriScheme { get; set; }

        public int Port { get; set; }

        public string Host { get; set; }

        public string Servicename { get; set; }
    }
}
