/*
 * Exercises setup discovery through the program's own Unity container, which is built once and
 * shared by every test. It covers catalogue retrieval, download addresses by country and solution,
 * online versions read from published version files, download parameters from database and
 * registry, and local setups found by file version. The helpers publish version files, store a
 * German site's settings and compile tiny assemblies carrying a chosen file version.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.CSharp;
using Microsoft.Win32;
using Unity;
using VelvoRo.Components.UnitOfWork;
using VelvoRo.DataContracts.DataContracts_;
using VelvoRo.DataContracts.OperationContracts_;
using VelvoRo.Libraries.Constants_;
using Xunit;

namespace VelvoRo.Tests
{
    /// <summary>
    /// Online and local setups, through the Bootstrapper's container, the ProductsConfig stand-in
    /// and the update server stand-in, which serves the folder UpdateFolder.
    /// </summary>
    [Collection("Database")]
    public class SetupTests
    {
        private const string UpdateFolder = "/tmp/velvoro-tests/updates/VelvoRo";
        private const string OsaId = "3f2504e0-4f89-11d3-9a0c-0305e82c3301";
        /// <summary>
        /// Lazy builds the container when a test first needs it and hands the same one to all later
        /// tests.
        /// </summary>
        private static readonly Lazy<IUnityContainer> Container = new Lazy<IUnityContainer>(Program.CreateContainer);

        /// <summary>
        /// Every German update folder gets a Last and a Patch version of 0.0.0.0, except those given.
        /// </summary>
        private static void PublishGermanVersions(params (string folderAndSetup, string last, string patch)[] versions)
        {
            if (Directory.Exists(UpdateFolder))
                Directory.Delete(UpdateFolder, true);
            var catalogue = new Catalogue().SyratoProductsWithSetups.ProductInfos;
            foreach (var product in catalogue.Where(product => MainUrlParts.UrlAppFolderNamesGermany.ContainsKey(product.ApplicationId)))
            {
                // The key is the product's German folder followed by its setup name without the
                // extension, such as "EKS_Germany/Update_EKS".
                var folderAndSetup = MainUrlParts.UrlAppFolderNamesGermany[product.ApplicationId] + Path.GetFileNameWithoutExtension(product.ApplicationSetup);
                var version = versions.FirstOrDefault(v => v.folderAndSetup == folderAndSetup);
                WriteVersion("Last/", folderAndSetup, version.last ?? "0.0.0.0");
                WriteVersion("Patch/", folderAndSetup, version.patch ?? "0.0.0.0");
            }
        }

        private static void WriteVersion(string kind, string folderAndSetup, string version)
        {
            // The kind is inserted after the slash, so "EKS_Germany/Update_EKS" with "Last/"
            // becomes EKS_Germany/Last/Update_EKS.dat under the update folder.
            var file = Path.Combine(UpdateFolder, folderAndSetup.Replace("/", "/" + kind) + ".dat");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, version);
        }

        private static void StoreGermanSite(int variantId, int gcsId)
        {
            Database.Empty("ApplicationParameters");
            // Parameter 141 holds the OSA id and parameter 112 the country number 1, which the
            // tests expect to be read as Germany.
            Database.Execute("INSERT INTO ApplicationParameters (ApPaApplicationID, ApPaParameterID, ApPaTextValue, ApPaNumericValue, RecordID) VALUES (1, 141, @p0, 0, 1), (1, 112, NULL, 1, 2)", OsaId);
            using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\SYRATO\9000\Allgemein"))
            {
                // Both values are written as DWORDs; a later test overwrites UseVIS with a string.
                key.SetValue("UseVIS", variantId, RegistryValueKind.DWord);
                key.SetValue("GCS", gcsId, RegistryValueKind.DWord);
            }
        }

        [Fact]
        public void CatalogueArrivesFromTheProductsConfigService()
        {
            var catalogue = Container.Value.Resolve<IProductsConfigServiceClient>().SyratoProductsWithSetups;

            // The product-name lookup ignores case, so the lowercase name still finds the setup.
            Assert.Equal("Update_TCS Service Console.exe", catalogue.ProductsWithSetups["tcs service"]);
            Assert.Equal("eks.exe", catalogue.AppIdWithAppName[110000]);
            Assert.Equal(25, catalogue.ProductInfos.Count());
        }

        [Fact]
        public void AddressesFollowCountryAndSolutionAndLeaveOutUnknownFolders()
        {
            var uriBuilder = Container.Value.Resolve<IUriBuilder>();
            var osaId = Guid.Parse(OsaId);

            var german = uriBuilder.BuildUrisForSetupInfos(new DownloadUrlParameter { CurrentCountry = Country.Germany, OsaId = osaId, SolutionId = 1 }).ToList();
            var austrian = uriBuilder.BuildUrisForSetupInfos(new DownloadUrlParameter { CurrentCountry = Country.Austria, OsaId = osaId, SolutionId = 2 }).ToList();

            // Spaces in the setup name are percent-encoded, and the OSA id goes in as the cid
            // query value.
            Assert.Equal("http://de.updates.example/VelvoRo/TCSV2/Last/Update_TCS%20Service%20Console.dat?cid=" + OsaId,
                german.Single(uri => uri.ApplicationName == "TCS Service").DownloadUri.OriginalString);
            // Application 9000 is expected to get no German address, and 9900 no Austrian one,
            // while Austria uses a different host and folder.
            Assert.DoesNotContain(german, uri => uri.ApplicationId == 9000);
            Assert.Equal("http://download.updates.example/VelvoRo/Carat/Last/Update_VCS.dat?cid=" + OsaId,
                austrian.Single(uri => uri.ApplicationId == 9000).DownloadUri.OriginalString);
            Assert.DoesNotContain(austrian, uri => uri.ApplicationId == 9900);
            Assert.Equal(15, austrian.Count);
        }

        [Fact]
        public void OnlineSetupsTakeTheHigherPatchAndDropUnpublishedVersions()
        {
            PublishGermanVersions(("EKS_Germany/Update_EKS", "1.0.0.0", "1.0.1.0"), ("TIS/Update_TIS", "2.0.0.0", "1.9.0.0"));
            StoreGermanSite(1, 0);
            var unitOfWork = Container.Value.Resolve<IUnitOfWork>();

            var online = unitOfWork.GetOnlineSetupInfos().ToList();
            var support = unitOfWork.GetOnlineSetupInfosWithSupportLogin().ToList();

            Assert.Equal(new[] { "Update_EKS.exe", "Update_TIS.exe" }, online.Select(setup => setup.ApplicationSetupName));
            Assert.Equal("http://de.updates.example/VelvoRo/EKS_Germany/Patch/Update_EKS.dat?cid=" + OsaId, online[0].DownloadUri.OriginalString);
            Assert.Equal(("1.0.1.0", "2.0.0.0"), (online[0].OnlineSetupVersion, online[1].OnlineSetupVersion));
            // The support-login variant keeps the addresses but puts an empty Guid into cid.
            Assert.Equal("http://de.updates.example/VelvoRo/TIS/Last/Update_TIS.dat?cid=00000000-0000-0000-0000-000000000000", support[1].DownloadUri.OriginalString);
        }

        [Fact]
        public void DownloadParametersComeFromDatabaseRegistryAndValidator()
        {
            StoreGermanSite(5, 1);
            var loader = Container.Value.Resolve<IDownloadParameterLoader>();

            var parameter = loader.GetSettingsForDownloadUrl();

            // Country and OSA id come from the parameter rows and the variant from UseVIS. The
            // solution id is expected to equal the validator's state for this site.
            Assert.Equal((Country.Germany, Guid.Parse(OsaId), 5, (int)ValidationState.FukNotSupported),
                (parameter.CurrentCountry, parameter.OsaId, parameter.VariantId, parameter.SolutionId));
            using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\SYRATO\9000\Allgemein"))
                key.SetValue("UseVIS", "fünf");
            // A non-numeric UseVIS is expected to come back as -5.
            Assert.Equal(-5, loader.GetSettingsForDownloadUrl().VariantId);
        }

        [Fact]
        public void LocalSetupsOfTheChosenFolderCarryTheirFileVersions()
        {
            var folder = "/tmp/velvoro-tests/setups";
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
            CompileWithFileVersion(Path.Combine(folder, "Update_VCS.exe"), "2.1.0.0");
            CompileWithFileVersion(Path.Combine(folder, "SYRATO.MOW_Setup.exe"), "3.0.0.0");
            CompileWithFileVersion(Path.Combine(folder, "Notes.exe"), "1.0.0.0");
            File.WriteAllText(Path.Combine(folder, "Update_EKS.exe.download"), "");
            var unitOfWork = Container.Value.Resolve<IUnitOfWork>();
            RemoveStoredSettings();

            // Setting only DownloadPath is enough for the unit of work to scan this folder.
            Container.Value.Resolve<IConfigurationWriter>().SetSettings(new VelvoRoConfig { CommonSettings = new CommonSettingsConfigItem { DownloadPath = folder } });
            var local = unitOfWork.GetLocalSetupInfos().OrderBy(setup => setup.SetupName).ToList();

            // Traced: Update_VCS.exe loses its prefix and extension and becomes VCS, the MOW setup
            // keeps its base name, and Notes.exe and the .download file are expected to be left
            // out.
            Assert.Equal(new[] { "SYRATO.MOW_Setup:3.0.0.0", "VCS:2.1.0.0" }, local.Select(setup => setup.ApplicationName + ":" + setup.LocalSetupVersion));
            Assert.Equal(folder, unitOfWork.GetDownloadPath());
            Assert.True(unitOfWork.DownloadPathIsSelected().Result);
            Assert.True(unitOfWork.OnlineVersionIsHigherThanLocal("2.1.0.1", local[1].LocalSetupVersion));
        }

        /// <summary>
        /// Mono cannot replace a section that the configuration file already holds (Windows can), so
        /// the settings of an earlier run are taken out of the file first.
        /// </summary>
        private static void RemoveStoredSettings()
        {
            var configurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            var configuration = XDocument.Load(configurationFile);
            // Both the section element and its declaration, which carries the name as an
            // attribute, are removed.
            configuration.Descendants().Where(element => element.Name == "velvoRoSettings" || (string)element.Attribute("name") == "velvoRoSettings").Remove();
            configuration.Save(configurationFile);
        }

        private static void CompileWithFileVersion(string path, string version)
        {
            // The output is a library holding only the file-version attribute under an .exe name;
            // GenerateExecutable false means no Main method is needed.
            var result = new CSharpCodeProvider().CompileAssemblyFromSource(new CompilerParameters { OutputAssembly = path, GenerateExecutable = false },
                "[assembly: System.Reflection.AssemblyFileVersion(\"" + version + "\")]");
            Assert.Empty(result.Errors);
        }
    }
}
