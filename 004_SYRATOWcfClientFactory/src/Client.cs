using System;
using System.ServiceModel;
using SYRATO.CommonChannelFactorySettings_;
using SYRATO.CommonChannelFactory_;

namespace SYRATO.WcfClientFactory
{
    /// <summary>
    /// Klient Wcf
    /// </summary>
    public class Client<T> where T : IServiceChannel ,IDisposable
    {
        private readonly ChannelProperties _channelProperties;
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="channelProperties">Właściwości kanału</param>
        internal Client(ChannelProperties channelProperties)
        {
            _channelProperties = channelProperties;
        }
        /// <summary>
        /// Wykonanie metody serwisu
        /// </summary>
        /// <param name="action">Akcja do wykonania na serwisie</param>
        /// <exception cref="WcfClientFactoryException">Wyjątek zwracany w przypadku wystąpienia błędu podczas wywoływania akcji na serwisie </exception>
        public void Execute(Action<T> action)
        {
            // The channel is created with the server certificate only when one is configured;
            // otherwise the plain creation path is used.
            using (var channel = _channelProperties.ServerCertificate == null ? 
                ChannelCreator<T>.CreateChannel(_channelProperties) :
                ChannelCreator<T>.CreateChannelWithCertificate(_channelProperties))
            {
                try
                {
                    // A null channel or null action skips the call without raising an error.
                    if (channel != null && action!=null)
                        action(channel);
                }
                catch (Exception ex)
                {
                    // Every failure inside the action, including service faults, is rethrown
                    // wrapped, with the service type name filled into the message and the original
                    // kept as the inner exception.
                    throw new WcfClientFactoryException("Fehler beim Aufruf des Service {0}",ex,typeof(T).Name);
                }
                finally
                {
                    // Closing happens here, before the using block disposes the channel, so a
                    // faulted channel is aborted rather than closed.
                    CloseChannel(channel);
                }
            }
        }

        /// <summary>
        /// Wykonanie metody serwisu
        /// </summary>
        /// <param name="action">Akcja do wykonania na serwisie</param>
        /// <exception cref="WcfClientFactoryException">Wyjątek zwracany w przypadku wystąpienia błędu podczas wywoływania akcji na serwisie </exception>
        public TU Execute<TU>(Func<T, TU> action)
        {
            using (var channel = _channelProperties.ServerCertificate == null ?
                ChannelCreator<T>.CreateChannel(_channelProperties) :
                ChannelCreator<T>.CreateChannelWithCertificate(_channelProperties))
            {
                try
                {
                    // A null channel or null action returns the default of TU, so a null result
                    // does not prove the service was called.
                    return channel!= null && action!=null ? action(channel) : default(TU);
                }
                catch (Exception ex)
                {
                    throw new WcfClientFactoryException("Fehler beim Aufruf des Service {0}",ex,typeof(T).Name);
                }
                finally
                {
                    CloseChannel(channel);
                }
            }
        }

        /// <summary>
        /// Zamkniecie kanału
        /// </summary>
        /// <param name="channel">Kanał</param>
        private void CloseChannel<TU>(TU channel)
        {
            if (channel == null)
                return;
            try
            {
                // Closing a faulted channel throws, so a faulted channel is aborted instead.
                if ((channel as ICommunicationObject).State == CommunicationState.Faulted)
                    (channel as ICommunicationObject).Abort();
                else
                    (channel as ICommunicationObject).Close();

            }
            catch (Exception)
            {
                (channel as ICommunicationObject).Abort();
            }
            finally
            {
                // This clears only the local copy and has no effect on the caller's variable.
                channel = default(TU);
            }
        }
    }
}
