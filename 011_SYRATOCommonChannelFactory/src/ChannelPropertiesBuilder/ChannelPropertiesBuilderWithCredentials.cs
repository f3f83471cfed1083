/*
 * Stage reached after client credentials, with two ways on. Build can run now, so
 * SecurityProtocolType and ServerCertificate are not set by this builder. Otherwise a security
 * protocol type is recorded and the chain continues toward the certificate stage.
 */
using System.ServiceModel;
using System.Net;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.Security.Cryptography.X509Certificates;
using SYRATO.CommonChannelFactorySettings_;

namespace SYRATO.CommonChannelFactory_.ChannelPropertiesBuilder
{
    public class ChannelPropertiesBuilderWithCredentials
    {
        internal readonly ChannelPropertiesBuilder _channelPropertiesBuilder;

        public ChannelPropertiesBuilderWithCredentials(ChannelPropertiesBuilder channelPropertiesBuilder)
        {
            _channelPropertiesBuilder = channelPropertiesBuilder;
        }

        /// <summary>
        /// Same replay as the certificate stage's Build; if the chain was followed from the start,
        /// the list now holds binding, address and credentials.
        /// </summary>
        public ChannelProperties Build()
        {
            var channelProperties = new ChannelProperties();
            _channelPropertiesBuilder._creatorActions.ForEach(action => action(channelProperties));
            return channelProperties;
        }

        public ChannelPropertiesBuilderWithSecurityProtocolType WithSecurityProtocolType(SecurityProtocolType securityProtocolType)
        {
            _channelPropertiesBuilder._creatorActions.Add(channelProperties => channelProperties.SecurityProtocolType = securityProtocolType);
            return new ChannelPropertiesBuilderWithSecurityProtocolType(this._channelPropertiesBuilder);
        }
    }
}
