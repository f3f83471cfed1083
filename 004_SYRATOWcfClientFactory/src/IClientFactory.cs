/*
 * Contract for producing a Client<T> from channel properties; T must be a disposable
 * IServiceChannel.
 */
using SYRATO.CommonChannelFactorySettings_;
namespace SYRATO.WcfClientFactory
{
    public interface IClientFactory<T> where T : System.ServiceModel.IServiceChannel, System.IDisposable
    {
        Client<T> CreateClient(ChannelProperties channelProperties);
    }
}
