/*
 * Builds a new Client<T> per call, storing the given channel properties; no channel opens until
 * Execute runs.
 */
using System.ServiceModel;
using SYRATO.CommonChannelFactorySettings_;

namespace SYRATO.WcfClientFactory
{
    public class ClientFactory<T> : IClientFactory<T> where T :IServiceChannel, System.IDisposable
    {
        public Client<T> CreateClient(ChannelProperties channelProperties)
        {
            return new Client<T>(channelProperties);
        }
    }
}
