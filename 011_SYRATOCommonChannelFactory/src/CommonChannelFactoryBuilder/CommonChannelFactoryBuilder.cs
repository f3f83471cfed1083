/*
 * Creates a ChannelFactory for contract T from the binding, address and credentials in
 * ChannelProperties, without opening it; ChannelCreator.CreateChannel opens channels from it.
 */
using System;
using System.ServiceModel;
using SYRATO;
using SYRATO.CommonChannelFactorySettings_;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using SYRATO.CommonChannelFactory_;

namespace SYRATO.CommonChannelFactory_.CommonChannelFactoryBuilder
{
    public static class CommonChannelFactoryBuilder
    {
        internal static ChannelFactory<T> GetChannelFactory<T>(ChannelProperties channelProperties) where T : IServiceChannel, IDisposable
        {
            var channelFactory = new ChannelFactory<T>(channelProperties.Binding, channelProperties.EndpointAddress);
            channelFactory.Endpoint.Contract = ContractDescription.GetContract(typeof(T));
            // Endpoint behaviors are keyed by type and reject a second ClientCredentials, so any
            // existing one is removed before the caller's is added.
            channelFactory.Endpoint.Behaviors.RemoveAll<ClientCredentials>();
            channelFactory.Endpoint.Behaviors.Add(channelProperties.Credentials);
            return channelFactory;
        }
    }
}
