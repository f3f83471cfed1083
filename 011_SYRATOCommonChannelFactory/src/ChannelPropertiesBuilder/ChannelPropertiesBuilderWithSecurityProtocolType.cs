/*
 * Fourth stage: records the security protocol and leads only to the certificate stage.
 * ChannelCreator.CreateChannelWithCertificate copies it into ServicePointManager.SecurityProtocol,
 * which applies to the whole AppDomain.
 */
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.Security.Cryptography.X509Certificates;
using SYRATO.CommonChannelFactorySettings_;

namespace SYRATO.CommonChannelFactory_.ChannelPropertiesBuilder
{
    public class ChannelPropertiesBuilderWithSecurityProtocolType
    {
        internal readonly ChannelPropertiesBuilder _channelPropertiesBuilder;

        public ChannelPropertiesBuilderWithSecurityProtocolType(ChannelPropertiesBuilder channelPropertiesBuilder)
        {
            _channelPropertiesBuilder = channelPropertiesBuilder;
        }
        public ChannelPropertiesBuilderWithCertificate WithCertificate(X509Certificate2 certificate)
        {
            // This becomes ServerCertificate, the certificate that
            // PinnedServiceCertificateValidator compares each presented server certificate
            // against.
            _channelPropertiesBuilder._creatorActions.Add(channelProperties =>channelProperties.ServerCertificate = certificate);
            return new ChannelPropertiesBuilderWithCertificate(this._channelPropertiesBuilder);
        }
    }
}
