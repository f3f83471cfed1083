using System.Linq;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace SYRATO.CertificateCaValidation_
{
    public static class CertificateValidationCallbacks
    {
        private const string SyratoServicesCaName = "SYRATO Services CA";

        /// <summary>
        /// Accepts a certificate without policy errors, or one whose only fault is that its chain
        /// ends in the SYRATO services CA, which the machine does not trust by itself.
        /// </summary>
        public static bool IsRemoteCertificateIssuedByTrustedCaOrSyratoServicesCa(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            if (sslPolicyErrors == SslPolicyErrors.None)
                return true;

            if (sslPolicyErrors != SslPolicyErrors.RemoteCertificateChainErrors || chain == null || chain.ChainElements.Count == 0)
                return false;

            var rootCertificate = chain.ChainElements[chain.ChainElements.Count - 1].Certificate;
            return chain.ChainStatus.All(status => status.Status == X509ChainStatusFlags.UntrustedRoot)
                   && rootCertificate.GetNameInfo(X509NameType.SimpleName, false) == SyratoServicesCaName;
        }
    }
}
