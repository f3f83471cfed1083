using System;
using System.ServiceModel;

namespace VelvoRo.DataContracts.OperationContracts_
{
    /// <summary>
    /// WCF contract of the ProductsConfig service; the client's public key goes out, the catalogue
    /// comes back encrypted for it.
    /// </summary>
    [ServiceContract]
    public interface IProductsConfig : IServiceChannel, IDisposable
    {
        [OperationContract]
        string GetConfigWithDH(string clientPublicKey, string applicationName);
    }
}
