using System;
using System.ServiceModel;
using System.Net;
using SYRATO.CommonChannelFactory_.CommonChannelFactoryBuilder;
using SYRATO.CommonChannelFactorySettings_;
using SYRATO.CommonChannelFactory_.Validators;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

namespace SYRATO.CommonChannelFactory_
{
    /// <summary>
    /// Creates and opens a channel of contract T from built ChannelProperties.
    /// </summary>
    public static class ChannelCreator<T> where T : IServiceChannel, IDisposable
    {
        public static T CreateChannelWithCertificate(ChannelProperties channelProperties)
        {
            // Replaces the process-wide callback, so it also applies to every other HTTPS call in
            // the process; the last caller wins.
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) =>
                                    CustomServiceCertificateValidator.ValidateCertificates(certificate, channelProperties.ServerCertificate);
            ServicePointManager.SecurityProtocol = channelProperties.SecurityProtocolType;

            return CreateChannel(channelProperties);
        }

        public static T CreateChannel(ChannelProperties channelProperties)
        {
            ChannelFactory<T> channelFactory = CommonChannelFactoryBuilder.CommonChannelFactoryBuilder.GetChannelFactory<T>(channelProperties);

            // The factory is not closed or kept here; only the channel is returned.
            var channel = channelFactory.CreateChannel();

            try
            {
                // Open failures are swallowed, so callers must check the result for null instead
                // of catching an exception.
                channel.Open();
                return channel;
            }
            catch
            {
                return default(T);
            }
        }
    }
}
