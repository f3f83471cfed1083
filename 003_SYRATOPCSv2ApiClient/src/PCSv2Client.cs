/*
 * Forwards each configuration, product, connection-type and permission lookup to the injected REST
 * client as one request, named by an operation string and typed by the generic argument.
 * Parameterless lookups send a newly generated Guid as the payload, while keyed lookups send the
 * key they were given. No state is held beyond the shared client, and there is no caching, so each
 * call issues its own request.
 */
using System;
using System.Collections.Generic;
using SYRATO.PCSv2.OperationContracts;
using SYRATO.PCSv2.SharedContracts;

namespace SYRATO.PCSv2.ApiClient
{
    public class PCSv2Client : IPCSv2Client
    {
        private readonly IApiRestClient _apiRestClient;

        /// <summary>
        /// The client is stored without a null check, so a null here only surfaces when the first
        /// lookup runs.
        /// </summary>
        public PCSv2Client(IApiRestClient apiRestClient)
        {
            _apiRestClient = apiRestClient;
        }

        public IEnumerable<AppConfiguration> GetAppConfigurations()
        {
            // A fresh Guid is sent on every call, so two identical list requests never carry the
            // same payload.
            return _apiRestClient.SendRequest<IEnumerable<AppConfiguration>>("GetAppConfigurations", Guid.NewGuid());
        }

        public AppConfiguration GetAppConfiguration(AppIdAndVersion appIdAndVersion)
        {
            // The AppIdAndVersion object is passed through unchanged as the request payload.
            return _apiRestClient.SendRequest<AppConfiguration>("GetAppConfiguration", appIdAndVersion);
        }

        public IEnumerable<CommonConfiguration> GetCommonConfigurations()
        {
            return _apiRestClient.SendRequest<IEnumerable<CommonConfiguration>>("GetCommonConfigurations", Guid.NewGuid());
        }

        public CommonConfiguration GetCommonConfiguration(string name)
        {
            // The name is sent as given, including null or empty values.
            return _apiRestClient.SendRequest<CommonConfiguration>("GetCommonConfiguration", name);
        }

        public IEnumerable<Product> GetProducts()
        {
            return _apiRestClient.SendRequest<IEnumerable<Product>>("GetProducts", Guid.NewGuid());
        }

        public IEnumerable<ConnectionType> GetConnectionTypes()
        {
            return _apiRestClient.SendRequest<IEnumerable<ConnectionType>>("GetConnectionTypes", Guid.NewGuid());
        }

        public IEnumerable<Permission> GetPermissions()
        {
            return _apiRestClient.SendRequest<IEnumerable<Permission>>("GetPermissions", Guid.NewGuid());
        } 
    }
}
