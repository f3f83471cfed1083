/*
 * Registers the config reader and REST client with the SimpleInjector container; ApiRestClient
 * receives its IConfigAccess as ConfigAccess through the container.
 */
using System.ComponentModel.Composition;
using SYRATO.ModuleLoader_;
using SYRATO.PCSv2.OperationContracts;
using SimpleInjector;

namespace SYRATO.PCSv2.ApiRestClient_
{
    [Export(typeof(IModuleInit))]
    public class ModuleInit : IModuleInit
    {
        public void Initialize(Container container)
        {
            container.Register<IConfigAccess, ConfigAccess>();
            container.Register<IApiRestClient, ApiRestClient>();
        }
    }
}
