/*
 * Holds a certificate validation mode and a revocation mode as plain settable properties, with no
 * checks.
 */
using System.IdentityModel.Selectors;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel.Security;

namespace SYRATO.CommonChannelFactorySettings_
{
    public class CertificateAuthenticationSettings
    {
        public X509CertificateValidationMode ValidationMode { get; set; }
        public X509RevocationMode RevocationMode { get; set; }

    }
}
