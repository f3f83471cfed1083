/*
 * Third stage: records the ClientCredentials and moves on to the credentials stage, the first that
 * can Build. CommonChannelFactoryBuilder later adds these credentials to the factory endpoint as
 * its ClientCredentials behavior.
 */
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.Security.Cryptography.X509Certificates;
using SYRATO.CommonChannelFactorySettings_;

namespace SYRATO.CommonChannelFactory_.ChannelPropertiesBuilder
{
    public class ChannelPropertiesBuilderWithEndpointAdress
    {
        internal readonly ChannelPropertiesBuilder _channelPropertiesBuilder;

        public ChannelPropertiesBuilderWithEndpointAdress(ChannelPropertiesBuilder channelPropertiesBuilder)
        {
            _channelPropertiesBuilder = channelPropertiesBuilder;
        }
        public ChannelPropertiesBuilderWithCredentials WithClientCredentials(ClientCredentials clientCredentials)
        {
            // The lambda only captures the reference; nothing is read from the credentials until
            // Build runs.
            _channelPropertiesBuilder._creatorActions.Add(channelProperties => channelProperties.Credentials = clientCredentials);

            return new ChannelPropertiesBuilderWithCredentials(this._channelPropertiesBuilder);
        }
    }
}
