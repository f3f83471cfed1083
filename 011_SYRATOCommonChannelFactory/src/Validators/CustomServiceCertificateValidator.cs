/*
 * Checks a server certificate against one expected certificate. ValidateCertificates accepts only
 * a certificate equal to the expected one and throws otherwise. PinnedServiceCertificateValidator
 * wraps it as the WCF validator that ChannelCreator installs for HTTPS.
 */
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System;

namespace SYRATO.CommonChannelFactory_.Validators
{
    internal static class CustomServiceCertificateValidator
    {
        public static bool ValidateCertificates(X509Certificate remoteCertificate, X509Certificate2 localCertificate)
        {
            if (remoteCertificate == null)
            {
                throw new ArgumentNullException("remoteCertificate");
            }

            if (localCertificate == null)
            {
                throw new ArgumentNullException("localCertificate");
            }

            // X509Certificate.Equals compares issuer and serial number.
            if (localCertificate.Equals(remoteCertificate))
            {
                return true;
            }

            // The method never returns false; a mismatch is reported only by this exception, which
            // makes WCF fail the validation.
            throw new System.IdentityModel.Tokens.SecurityTokenValidationException("Falsches Zertifikat!");
        }
    }

    /// <summary>
    /// Checks the certificate of one channel's HTTPS server against the expected one.
    /// </summary>
    internal class PinnedServiceCertificateValidator : System.IdentityModel.Selectors.X509CertificateValidator
    {
        private readonly X509Certificate2 _serverCertificate;

        public PinnedServiceCertificateValidator(X509Certificate2 serverCertificate)
        {
            _serverCertificate = serverCertificate;
        }

        public override void Validate(X509Certificate2 certificate)
        {
            // The result is ignored because every rejection arrives as an exception.
            CustomServiceCertificateValidator.ValidateCertificates(certificate, _serverCertificate);
        }
    }
}
