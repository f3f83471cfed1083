using System;
using System.ServiceModel;
using System.Net;
using SYRATO.CommonChannelFactory_.CommonChannelFactoryBuilder;
using SYRATO.CommonChannelFactorySettings_;
using SYRATO.CommonChannelFactory_.Validators;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.ServiceModel.Security;

namespace SYRATO.CommonChannelFactory_
{
    /// <summary>
    /// Creates and opens a channel of contract T from built ChannelProperties.
    /// </summary>
    public static class ChannelCreator<T> where T : IServiceChannel, IDisposable
    {
        public static T CreateChannelWithCertificate(ChannelProperties channelProperties)
        {
            // The expected certificate is checked for the HTTPS connections of this channel's
            // factory only, so other channels and HTTPS calls in the process keep their own checks.
            channelProperties.Credentials.ServiceCertificate.SslCertificateAuthentication = new X509ServiceCertificateAuthentication
                                    {CertificateValidationMode = X509CertificateValidationMode.Custom, CustomCertificateValidator = new PinnedServiceCertificateValidator(channelProperties.ServerCertificate)};
            ServicePointManager.SecurityProtocol = channelProperties.SecurityProtocolType;

            return CreateChannel(channelProperties);
        }

        public static T CreateChannel(ChannelProperties channelProperties)
        {
            ChannelFactory<T> channelFactory = CommonChannelFactoryBuilder.CommonChannelFactoryBuilder.GetChannelFactory<T>(channelProperties);

            // The factory is not kept here; it is released when its channel is closed or aborted.
            var channel = channelFactory.CreateChannel();
            channel.Closed += (sender, args) => channelFactory.Abort();

            try
            {
                // An open failure reaches the caller with its cause.
                channel.Open();
                return channel;
            }
            catch
            {
                channel.Abort();
                throw;
            }
        }
    }
}
