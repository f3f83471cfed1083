using System.Security.Cryptography.X509Certificates;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using SYRATO.CommonChannelFactorySettings_;

namespace SYRATO.CommonChannelFactory_.CredentialsFactory
{
    public static class ClientCredentialsFactory
    {
        /// <summary>
        /// Creates client credentials using certificate authentication.
        /// </summary>
        /// <param name="authenticationSettings">Certificate authentication settings.</param>
        /// <param name="certificate">Certificate to be used for authentication.</param>
        /// <returns>Client credentials containing valid configured certificate data.</returns>
        public static ClientCredentials CreateClientCredentialsCertificateAuthentication(CertificateAuthenticationSettings authenticationSettings, X509Certificate2 certificate)
        {
            // The certificate and the validation and revocation modes come from separate
            // arguments; authenticationSettings must not be null, or reading ValidationMode
            // throws.
            var clientCredentials = ClientCredentialsFluentExtensions.
                CreateClientCredentials().
                WithClientCertificate(certificate).
                WithCertificateValidationMode(authenticationSettings.ValidationMode).
                WithRevocationMode(authenticationSettings.RevocationMode).
                Build();
            return clientCredentials;
        }

        /// <summary>
        /// Creates client credentials using user name and password authentication.
        /// </summary>
        /// <param name="username">User name to be used for authentication.</param>
        /// <param name="password">Password to be used for authentication.</param>
        /// <returns>Client credentials containing valid configured user name and password.</returns>
        public static ClientCredentials CreateClientCredentialsForNameAndPwd(string username, string password)
        {
            // Sets only the user name and password; service certificate authentication keeps the
            // ClientCredentials defaults.
            var clientCredentials = ClientCredentialsFluentExtensions.
                CreateClientCredentials().
                WithUserName(username).
                WithUserPassword(password).
                Build();
            return clientCredentials;
        }
    }
}
