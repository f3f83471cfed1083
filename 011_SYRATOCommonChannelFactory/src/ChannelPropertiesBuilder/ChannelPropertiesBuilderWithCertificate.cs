/*
 * Final stage, reached after the server certificate is recorded, that only builds.
 */
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.Security.Cryptography.X509Certificates;
using SYRATO.CommonChannelFactorySettings_;

namespace SYRATO.CommonChannelFactory_.ChannelPropertiesBuilder
{
    public class ChannelPropertiesBuilderWithCertificate
    {
        internal readonly ChannelPropertiesBuilder _channelPropertiesBuilder;

        public ChannelPropertiesBuilderWithCertificate(ChannelPropertiesBuilder channelPropertiesBuilder)
        {
            _channelPropertiesBuilder = channelPropertiesBuilder;
        }

        public ChannelProperties Build()
        {
            var channelProperties = new ChannelProperties();
            // Every Build starts from a new ChannelProperties, and actions run in recording order,
            // so a property recorded twice keeps the later value.
            _channelPropertiesBuilder._creatorActions.ForEach(action => action(channelProperties));
            return channelProperties;
        }
    }
}
