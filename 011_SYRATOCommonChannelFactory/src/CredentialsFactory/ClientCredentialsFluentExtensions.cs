/*
 * Builds a ClientCredentials object from recorded steps: each With method appends an assignment to
 * a private list and returns the same instance, so steps chain in any order and may repeat. Build
 * replays the list on a new ClientCredentials, so repeated Build calls give separate objects with
 * the same settings. ClientCredentialsFactory uses it for certificate and user-name credentials.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Selectors;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel.Description;
using System.ServiceModel.Security;

namespace SYRATO.CommonChannelFactory_.CredentialsFactory
{
    public class ClientCredentialsFluentExtensions
    {
        private readonly List<Action<ClientCredentials>> _creatorActions;
        public static ClientCredentialsFluentExtensions CreateClientCredentials()
        {
            return new ClientCredentialsFluentExtensions();
        }

        private ClientCredentialsFluentExtensions()
        {
            _creatorActions = new List<Action<ClientCredentials>>();
        }

        public ClientCredentialsFluentExtensions WithClientCertificate(X509Certificate2 clientCertificate)
        {
            // This is the certificate the client presents to the service, not the one it expects
            // from the service.
            _creatorActions.Add(clientCredentials => clientCredentials.ClientCertificate.Certificate = clientCertificate);
            return this;
        }

        public ClientCredentialsFluentExtensions WithUserName(string username)
        {
            _creatorActions.Add(clientCredentials => clientCredentials.UserName.UserName = username);
            return this;
        }

        public ClientCredentialsFluentExtensions WithUserPassword(string password)
        {
            // User name and password are separate steps on the same UserName credential; either
            // may be left out.
            _creatorActions.Add(clientCredentials => clientCredentials.UserName.Password = password);
            return this;
        }


        public ClientCredentialsFluentExtensions WithCertificateValidationMode(X509CertificateValidationMode validationMode)
        {
            // Applies to validation done by ClientCredentials; the HTTPS pinning in ChannelCreator
            // sets SslCertificateAuthentication, which is separate from this.
            _creatorActions.Add(clientCredentials => clientCredentials.ServiceCertificate.Authentication.CertificateValidationMode = validationMode);
            return this;
        }

        public ClientCredentialsFluentExtensions WithCustomCertificateValidator(X509CertificateValidator validator)
        {
            // WCF consults this validator only when the validation mode is Custom.
            _creatorActions.Add(clientCredentials => clientCredentials.ServiceCertificate.Authentication.CustomCertificateValidator = validator);
            return this;
        }

        public ClientCredentialsFluentExtensions WithRevocationMode(X509RevocationMode revocationMode)
        {
            _creatorActions.Add(clientCredentials => clientCredentials.ServiceCertificate.Authentication.RevocationMode = revocationMode);
            return this;
        }

        public ClientCredentials Build()
        {
            var clientCredentials = new ClientCredentials();
            // Actions run in recording order; for example, WithRevocationMode(NoCheck) followed by
            // WithRevocationMode(Online) leaves Online.
            _creatorActions.ForEach(action => action.Invoke(clientCredentials));
            return clientCredentials;
        }
    }
}
