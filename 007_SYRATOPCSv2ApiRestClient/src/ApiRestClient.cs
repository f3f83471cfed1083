/*
 * Sends JSON POST requests to a server API whose address comes from app settings. ApiRestClient
 * builds one RestClient from IConfigAccess.ServerAddress when it is constructed, so the address is
 * fixed for the client's lifetime. Each call serializes the payload, posts it to /Api/{method}
 * with a bcrypt AuthKey header, and throws on any status other than 200. ConfigAccess resolves the
 * address once, falls back to a built-in default, and caches the result.
 */
using System;
using System.Net;
using SYRATO.CertificateCaValidation_;
using SYRATO.PCSv2.OperationContracts;
using Newtonsoft.Json;
using RestSharp;
using BC = BCrypt.Net.BCrypt;

namespace SYRATO.PCSv2.ApiRestClient_
{
    public class ApiRestClient : IApiRestClient
    {
        /// <summary>
        /// Prepended to the JSON body before hashing in CreateRequest.
        /// </summary>
        private const string Salt = "YOUR_AUTH_SALT";

        private readonly RestClient _client;

        public ApiRestClient(IConfigAccess configAccess)
        {
            // The callback set here decides which server certificates this client accepts.
            _client = new RestClient(configAccess.ServerAddress)
                      {RemoteCertificateValidationCallback = CertificateValidationCallbacks.IsRemoteCertificateIssuedByTrustedCaOrSyratoServicesCa};
        }

        /// <summary>
        /// Deserializes the body of a 200 response as TResult; any other status throws with the
        /// status description as the message, and the response body is dropped.
        /// </summary>
        public TResult SendRequest<TResult>(string requestMethod, object objectToSerialize)
        {
            var request = CreateRequest(requestMethod, objectToSerialize);

            IRestResponse response = _client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new Exception(response.StatusDescription);
            }

            return JsonConvert.DeserializeObject<TResult>(response.Content);
        }

        /// <summary>
        /// Same check as the generic overload, but the response body is ignored.
        /// </summary>
        public void SendRequest(string requestMethod, object objectToSerialize)
        {
            var request = CreateRequest(requestMethod, objectToSerialize);

            IRestResponse response = _client.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new Exception(response.StatusDescription);
            }
        }

        /// <summary>
        /// The hashed input and the sent body come from the same postData string, so they always
        /// match. For example, {"Id":1} is hashed as the salt constant followed by {"Id":1}.
        /// HashPassword picks a new random salt at work factor 4 on every call, so identical bodies
        /// get different AuthKey values.
        /// </summary>
        private static RestRequest CreateRequest(string requestMethod, object objectToSerialize)
        {
            var request = new RestRequest($"/Api/{requestMethod}", Method.POST);

            string postData = JsonConvert.SerializeObject(objectToSerialize);

            request.AddHeader("AuthKey", BC.HashPassword(Salt + postData, 4));
            request.AddParameter("application/json", postData, ParameterType.RequestBody);
            return request;
        }
    }

    public class ConfigAccess : IConfigAccess
    {
        private readonly Common.Logging.ILog _log;
        private readonly System.Configuration.Configuration _configuration;
        private Uri _serverAddress;

        public ConfigAccess(System.Configuration.Configuration configuration)
        {
            _configuration = configuration;
            _log = Common.Logging.LogManager.GetLogger<ConfigAccess>();
        }

        /// <summary>
        /// The first result, configured or default, is stored in _serverAddress, and later reads
        /// return it without reading configuration again.
        /// </summary>
        public Uri ServerAddress
        {
            get
            {
                if (_serverAddress != null)
                {
                    return _serverAddress;
                }

                var defaultServerAddress = new Uri("https://api.service.example/");

                var serverAddress = string.Empty;
                try
                {
                    // A missing key yields null and a blank value yields an empty string; both
                    // lead to the default address.
                    serverAddress = TryGetAppSetting(_configuration, "PCS_ServerAddress");
                    if (!string.IsNullOrEmpty(serverAddress))
                    {
                        _log.Info(m => m($"Die konfigurierte Serveradresse wird verwendet.\n{serverAddress}"));
                        // A value that is not an absolute URI, such as server01, makes new Uri
                        // throw, and the catch then caches the default.
                        return _serverAddress = new Uri(serverAddress);
                    }

                    _log.Info(m => m($"Die Standardserveradresse wird verwendet.\n{defaultServerAddress}"));
                    return  _serverAddress = defaultServerAddress;
                }
                catch(Exception ex)
                {
                    _log.Error(m => m($"Die konfigurierte Serveradresse konnte nicht verwendet werden.\n{serverAddress}"), ex);
                    _log.Info(m => m($"Die Standardserveradresse wird verwendet.\n{defaultServerAddress}"));
                    return  _serverAddress = defaultServerAddress;
                }
            }
        }

        /// <summary>
        /// Turns any failure into null, including a missing key, where the indexer returns null and
        /// .Value throws.
        /// </summary>
        private static string TryGetAppSetting(System.Configuration.Configuration configuration, string node)
        {
            try
            {
                return configuration.AppSettings.Settings[node].Value;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
