using System;
using System.ComponentModel.Composition.Hosting;
using System.Configuration;
using SimpleInjector;
using SYRATO.ModuleLoader_;
using SYRATO.PCSv2.ApiClient;
using SYRATO.PCSv2.OperationContracts;

namespace PCSv2ModuleLoader
{
    /// <summary>
    /// Does the module loader's part: finds the modules through MEF, lets them register into a
    /// SimpleInjector container, adds the configuration (appSetting PCS_ServerAddress) and calls
    /// the PCSv2 server through PCSv2Client.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var container = new Container();
            using (var catalog = new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "SYRATO.*.dll"))
            using (var composition = new CompositionContainer(catalog))
            {
                foreach (var module in composition.GetExportedValues<IModuleInit>())
                    module.Initialize(container);
            }
            container.RegisterInstance(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None));
            container.Register<IPCSv2Client, PCSv2Client>();

            var client = container.GetInstance<IPCSv2Client>();
            foreach (var product in client.GetProducts())
                Console.WriteLine($"Produkt {product.Id}: {product.Name}");
            foreach (var configuration in client.GetAppConfigurations())
                Console.WriteLine($"Konfiguration {configuration.AppId} {configuration.Version}: {configuration.Configuration}");
            Console.WriteLine("MailServer = " + client.GetCommonConfiguration("MailServer").Value);
        }
    }
}
