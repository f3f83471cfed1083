/*
 * Second stage of the ChannelProperties chain: it records the endpoint address into the root
 * builder's action list. It then hands that same builder to the endpoint-address stage, which
 * offers only client credentials next.
 */
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.Security.Cryptography.X509Certificates;
using SYRATO.CommonChannelFactorySettings_;

namespace SYRATO.CommonChannelFactory_.ChannelPropertiesBuilder
{
    public class ChannelPropertiesBuilderWithBinding
    {
        internal readonly ChannelPropertiesBuilder _channelPropertiesBuilder;

        public ChannelPropertiesBuilderWithBinding(ChannelPropertiesBuilder channelPropertiesBuilder)
        {
            _channelPropertiesBuilder = channelPropertiesBuilder;
        }
        public ChannelPropertiesBuilderWithEndpointAdress WithEndpointAddress(EndpointAddress endpointAddress)
        {
            // The assignment does not run here; it runs when a later stage's Build replays the
            // list.
            _channelPropertiesBuilder._creatorActions.Add(channelProperties => channelProperties.EndpointAddress = endpointAddress);

            return new ChannelPropertiesBuilderWithEndpointAdress(this._channelPropertiesBuilder);
        }
    }
}
