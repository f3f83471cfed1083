/*
 * Loads the product configuration from a remote WCF service once, when the client is built, and
 * exposes it through SyratoProductsWithSetups. GetSyratoProductsWithSetups makes the call and
 * deserializes the reply, and CreateSyratoProductsWithSetups copies the product-to-setup map into
 * a case-insensitive dictionary. UriBuilder later reads ProductInfos from this property.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading.Tasks;
using System.Xml.Linq;
using ChannelPropertiesBuilder = SYRATO.CommonChannelFactory_.ChannelPropertiesBuilder;
using SYRATO.CommonChannelFactorySettings_;
using SYRATO.WcfClientFactory;
using SYRATO.DHSerializer_;
using Unity;
using VelvoRo.DataContracts.DataContracts_;
using VelvoRo.DataContracts.OperationContracts_;

namespace VelvoRo.Components.WebDataAccess
{
  public class ProductsConfigServiceClient : IProductsConfigServiceClient
  {
    private readonly IUnityContainer _unityContainer;
    public SYRATOProductsWithSetups SyratoProductsWithSetups { get; set; }

    public ProductsConfigServiceClient(IUnityContainer unityContainer)
    {
      _unityContainer = unityContainer;
      // Blocking on the task means that constructing this class performs the network call. A
      // failure surfaces here wrapped in an AggregateException, and no instance is created.
      SyratoProductsWithSetups = CreateSyratoProductsWithSetups().Result;
    }

    private async Task<SYRATOProductsWithSetups> CreateSyratoProductsWithSetups()
    {
      var syratoProducts = await GetSyratoProductsWithSetups();
      var syratoProcutsWithSetup = new SYRATOProductsWithSetups
      {
        ProductsWithSetups = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase),
        AppIdWithAppName = syratoProducts.AppIdWithAppName
      };
      // Add throws if two received keys differ only in letter case, because the comparer treats
      // them as duplicates; a null ProductsWithSetups also throws here.
      foreach (var productWithSetup in syratoProducts.ProductsWithSetups) syratoProcutsWithSetup.ProductsWithSetups.Add(productWithSetup.Key, productWithSetup.Value);
      syratoProcutsWithSetup.ProductInfos = syratoProducts.ProductInfos;
      return syratoProcutsWithSetup;
    }

    private Task<SYRATOProductsWithSetups> GetSyratoProductsWithSetups()
    {
      var binding = new BasicHttpBinding() {UseDefaultWebProxy = false};
      var channelProperties =
        ChannelPropertiesBuilder.ChannelPropertiesBuilder.CreateChannelPropertiesBuilder()
          .WithBinding(binding)
          .WithEndpointAddress(new EndpointAddress("http://productsconfigservice.example/ProductsConfig.svc"))
          .WithClientCredentials(new ClientCredentials())
          .Build();
      var wcfClient = _unityContainer.Resolve<IClientFactory<IProductsConfig>>().CreateClient(channelProperties);
      // ExecuteServiceMethod hands a client public key to the callback, which sends it with the
      // fixed "VelvoRo" argument to GetConfigWithDH; the reply is parsed as XML.
      var receivedProductsSerialized = DHSerializer.ExecuteServiceMethod(clientPublicKey => wcfClient.Execute(channel => channel.GetConfigWithDH(clientPublicKey, "VelvoRo")));
      // Only the root's first child node is kept and turned back into a string; a root with no
      // children makes FirstNode null and throws.
      var productsWitespacesRemoved = XDocument.Parse(receivedProductsSerialized).Root.FirstNode.ToString();
      var syratoProducts = DataContractSerialization.DeSerialize<SYRATOProductsWithSetups>(productsWitespacesRemoved);
      // Shallow copy: the dictionary and ProductInfos are the same instances as in the
      // deserialized object.
      var syratoProcutsWithSetup = new SYRATOProductsWithSetups {AppIdWithAppName = syratoProducts.AppIdWithAppName, ProductsWithSetups = syratoProducts.ProductsWithSetups, ProductInfos = syratoProducts.ProductInfos};

      return Task.FromResult(syratoProcutsWithSetup);
    }
  }
}
