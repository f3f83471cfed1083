/*
 * Checks the channel-factory helpers: the fluent properties builder must carry each binding,
 * address, credentials and protocol value it was given into the result of Build and make a new
 * object on each call. The credentials factories must fill either user name and password or the
 * certificate validation and revocation settings. The endpoint factory must assemble an address
 * from scheme, host, port and service name.
 */
using System;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using SYRATO.CommonChannelFactory_;
using SYRATO.CommonChannelFactory_.ChannelPropertiesBuilder;
using SYRATO.CommonChannelFactory_.CredentialsFactory;
using SYRATO.CommonChannelFactorySettings_;
using Xunit;

namespace VelvoRo.Tests
{
    public class ChannelFactoryTests
    {
        [Fact]
        public void BuilderChainSetsEveryStepAndBuildsFreshProperties()
        {
            var binding = new BasicHttpBinding();
            var address = new EndpointAddress("http://productsconfigservice.example/ProductsConfig.svc");
            var credentials = new ClientCredentials();
            var chain = ChannelPropertiesBuilder.CreateChannelPropertiesBuilder()
                .WithBinding(binding)
                .WithEndpointAddress(address)
                .WithClientCredentials(credentials)
                .WithSecurityProtocolType(SecurityProtocolType.Tls12)
                .WithCertificate(null);

            var first = chain.Build();

            Assert.Same(binding, first.Binding);
            Assert.Same(address, first.EndpointAddress);
            Assert.Same(credentials, first.Credentials);
            Assert.Equal(SecurityProtocolType.Tls12, first.SecurityProtocolType);
            // A second Build on the same chain must give a distinct object, so one configured
            // chain can build repeatedly without callers sharing a result.
            Assert.NotSame(first, chain.Build());
        }

        [Fact]
        public void CredentialsFactoriesFillNameAndPasswordOrCertificateSettings()
        {
            var byName = ClientCredentialsFactory.CreateClientCredentialsForNameAndPwd("admin", "secret");
            var byCertificate = ClientCredentialsFactory.CreateClientCredentialsCertificateAuthentication(
                new CertificateAuthenticationSettings { ValidationMode = X509CertificateValidationMode.PeerTrust, RevocationMode = X509RevocationMode.Online }, null);

            Assert.Equal("admin", byName.UserName.UserName);
            Assert.Equal("secret", byName.UserName.Password);
            Assert.Equal(X509CertificateValidationMode.PeerTrust, byCertificate.ServiceCertificate.Authentication.CertificateValidationMode);
            Assert.Equal(X509RevocationMode.Online, byCertificate.ServiceCertificate.Authentication.RevocationMode);
            // With null settings the certificate factory is expected to throw
            // NullReferenceException rather than an argument exception, and the test pins that
            // behaviour.
            Assert.Throws<NullReferenceException>(() => ClientCredentialsFactory.CreateClientCredentialsCertificateAuthentication(null, null));
        }

        [Fact]
        public void EndpointAddressIsBuiltFromUriSettings()
        {
            var address = EndpointAddressFactory.CreateEndpointAddress(new UriSettings { UriScheme = "https", Host = "services.example", Port = 8443, Servicename = "ProductsConfig.svc" });

            Assert.Equal(new Uri("https://services.example:8443/ProductsConfig.svc"), address.Uri);
        }
    }
}
