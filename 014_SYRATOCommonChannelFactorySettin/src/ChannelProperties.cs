/*
 * Groups what a WCF client channel is built from: a binding, an endpoint address, client
 * credentials, a server certificate and a System.Net security protocol type, all as plain settable
 * properties.
 */
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;

namespace SYRATO.CommonChannelFactorySettings_
{
    public class ChannelProperties
    {
        public Binding Binding { get; set; }

        public EndpointAddress EndpointAddress { get; set; }

        public ClientCredentials Credentials { get; set; }

        public X509Certificate2 ServerCertificate { get; set; }

        public SecurityProtocolType SecurityProtocolType { get; set; }
    }
}
