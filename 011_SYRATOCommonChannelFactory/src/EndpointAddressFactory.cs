using System;
using SYRATO.CommonChannelFactory_.ChannelPropertiesBuilder;
using System.ServiceModel;
using SYRATO.CommonChannelFactorySettings_;

namespace SYRATO.CommonChannelFactory_
{
    /// <summary>
    /// Creates endpoint addresses
    /// </summary>
    public static class EndpointAddressFactory
    {
        /// <summary>
        /// Creates endpoint address using uri pattern and returns it. 
        /// </summary>
        /// <param name="settings">Settings for the uri</param>
        /// <returns>Endpoint Address</returns>
        public static EndpointAddress CreateEndpointAddress(UriSettings settings)
        {
            // Servicename is used as the URI path; a Port of -1 makes UriBuilder use the scheme's
            // default port.
            var uriBuilder = new UriBuilder(settings.UriScheme, settings.Host, settings.Port, settings.Servicename);
            return new EndpointAddress(uriBuilder.Uri);
        }
    }
}
