/*
 * Builds the PCSv2 client the way a module loader would. MEF finds the single module initializer
 * in the client assembly, which registers its services into a SimpleInjector container, and the
 * test adds a configuration whose server address points at the local test server. Each test then
 * resolves the client, the REST client or ConfigAccess and checks the returned data, the raised
 * error or the chosen address.
 */
using System;
using System.ComponentModel.Composition.Hosting;
using System.Configuration;
using System.IO;
using System.Linq;
using SimpleInjector;
using SYRATO.ModuleLoader_;
using SYRATO.PCSv2.ApiClient;
using SYRATO.PCSv2.ApiRestClient_;
using SYRATO.PCSv2.OperationContracts;
using SYRATO.PCSv2.SharedContracts;
using Xunit;

namespace VelvoRo.Tests
{
    /// <summary>
    /// PCSv2Client joined as a module loader joins it, against the PCSv2 stand-in started with
    /// stubs/PCSv2Server/pcsv2-data.json on 127.0.0.1:5080.
    /// </summary>
    public class PCSv2Tests
    {
        private static Configuration CreateConfiguration(string serverAddress)
        {
            // A unique temporary file per call keeps the tests' configurations apart. Leaving the
            // setting out writes an empty appSettings section.
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".config");
            File.WriteAllText(file, "<configuration><appSettings>" + (serverAddress == null ? "" : "<add key=\"PCS_ServerAddress\" value=\"" + serverAddress + "\" />") + "</appSettings></configuration>");
            return ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = file }, ConfigurationUserLevel.None);
        }

        private static Container CreateContainer()
        {
            var container = new Container();
            // Single fails if the assembly exports none or several initializers, and the
            // composition container is disposed once Initialize has run.
            using (var composition = new CompositionContainer(new AssemblyCatalog(typeof(ModuleInit).Assembly)))
                composition.GetExportedValues<IModuleInit>().Single().Initialize(container);
            container.RegisterInstance(CreateConfiguration("http://127.0.0.1:5080/"));
            // SimpleInjector locks the container on its first resolve, so every registration has
            // to come before GetInstance.
            container.Register<IPCSv2Client, PCSv2Client>();
            return container;
        }

        [Fact]
        public void EveryCallReturnsTheServersData()
        {
            var client = CreateContainer().GetInstance<IPCSv2Client>();

            Assert.Equal(new[] { 9000, 110000 }, client.GetAppConfigurations().Select(configuration => configuration.AppId));
            Assert.Equal("<Config Archiv=\"EKS\" />", client.GetAppConfiguration(new AppIdAndVersion { AppId = 110000, Version = "1.0.1.0" }).Configuration);
            // A version the server doesn't know gives null, not an exception.
            Assert.Null(client.GetAppConfiguration(new AppIdAndVersion { AppId = 110000, Version = "9.9" }));
            Assert.Equal(new[] { "MailServer", "UpdateIntervall" }, client.GetCommonConfigurations().Select(configuration => configuration.Name));
            Assert.Equal("7", client.GetCommonConfiguration("UpdateIntervall").Value);
            Assert.Equal(new[] { "VCS", "EKS" }, client.GetProducts().Select(product => product.Name));
            Assert.Equal(new[] { "VPN", "Direkt" }, client.GetConnectionTypes().Select(connectionType => connectionType.Name));
            Assert.Equal("Download", client.GetPermissions().Single().Name);
        }

        [Fact]
        public void AnswerOtherThanOkThrowsItsStatusDescription()
        {
            var apiRestClient = CreateContainer().GetInstance<IApiRestClient>();

            // A non-OK answer is expected to surface as a plain Exception whose message is the
            // HTTP status description.
            Assert.Equal("Not Found", Assert.Throws<Exception>(() => apiRestClient.SendRequest("GetInvoices", 1)).Message);
        }

        [Fact]
        public void ServerAddressComesFromTheSettingOrTheDefault()
        {
            Assert.Equal(new Uri("http://127.0.0.1:5080/"), new ConfigAccess(CreateConfiguration("http://127.0.0.1:5080/")).ServerAddress);
            // A missing or unparsable setting falls back to the default address.
            Assert.Equal(new Uri("https://api.service.example/"), new ConfigAccess(CreateConfiguration(null)).ServerAddress);
            Assert.Equal(new Uri("https://api.service.example/"), new ConfigAccess(CreateConfiguration("kein uri")).ServerAddress);
        }
    }
}
