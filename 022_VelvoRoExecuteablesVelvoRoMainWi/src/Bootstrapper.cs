/*
 * Starts the Prism/Unity application: Prism's bootstrapper calls ConfigureServiceLocator and
 * ConfigureRegionAdapterMappings before CreateShell, and InitializeShell after it. By the time the
 * shell is built, every service interface is registered in the Unity container, and UniformGrid
 * can host regions. CreateShell attaches the Loupe logging setup and resolves MainWindow through
 * the container. InitializeShell binds views to named regions and shows the window. Each step logs
 * failures through Common.Logging before rethrowing, and a failure while creating the shell ends
 * the process.
 */
namespace VelvoRo.Executeables.VelvoRoMainWindow_
{
    #region

    using System;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls.Primitives;

    using AutoMapper;

    using Common.Logging;
    using IConfigurationReader = VelvoRo.DataContracts.OperationContracts_.IConfigurationReader;

    using CommonLoggingLoupeAdapter;

    using DataPrinter;

    using Gibraltar.Agent;

    using SYRATO.WcfClientFactory;

    using Unity;
    using Unity.Lifetime;

    using VelvoRo.Components.ConfigurationManager_;
    using VelvoRo.Components.DataAccess;
    using VelvoRo.Components.FileDataAccess_;
    using VelvoRo.Components.MailClient;
    using VelvoRo.Components.RegistryReader_;
    using VelvoRo.Components.UnitOfWork;
    using VelvoRo.Components.Validator_;
    using VelvoRo.Components.WebDataAccess;
    using VelvoRo.DataContracts.DataContracts_;
    using VelvoRo.DataContracts.OperationContracts_;
    using VelvoRo.Executeables.VelvoRoMainWindow_.Adapters;
    using VelvoRo.Libraries.Constants_;

    using Prism.Regions;
    using Prism.Unity;

    using TaskScheduler;

    #endregion

    /// <summary>
    ///     Used for bootstrapping in Prism
    /// </summary>
    public class Bootstrapper : UnityBootstrapper
    {
        #region Methods

        /// <summary>
        ///     Erstellt die Empfänger-Shell in der Benutzeroberfläche.
        /// </summary>
        /// <returns>
        ///     Die Shell in der Bootstrapper-Klasse.
        /// </returns>
        protected override DependencyObject CreateShell()
        {
            try
            {
                LogManager.Adapter = new LoupeFactoryAdapter();
                // The handler is attached before MainWindow is resolved, so Log_Initializing can
                // adjust the Loupe configuration when the agent starts.
                Log.Initializing += Log_Initializing;

                // Resolving MainWindow builds its whole dependency graph from the registrations
                // made in ConfigureServiceLocator. A failure in any constructor surfaces here as a
                // wrapped exception.
                var shell = this.Container.Resolve<MainWindow>();

                return shell;
            }
            catch (Exception exception)
            {
                var logger = LogManager.GetLogger<Bootstrapper>();
                logger.Error(m => m(exception.Message), exception);

                // A database connection failure shows up as a VelvoRoException two levels down;
                // only that case gets the user message.
                if (exception.InnerException?.InnerException?.GetType() == typeof(VelvoRoException))
                {
                    MessageBox.Show(
                        "Es ist ein Fehler bei der Verbindung zur Datenbank aufgetreten. Bitte stellen Sie sicher, dass VxS installiert ist und eine Vcs-Datenbank konfiguriert ist.");
                }

                // FailFast ends the process at once, without running finally blocks or later
                // handlers, so the shell is never returned.
                Environment.FailFast(exception.Message);

                // This line is never reached. It only gives the compiler an exit on this path,
                // since FailFast is not treated as non-returning.
                throw;
            }
        }

        /// <summary>
        ///     Configures the service locator.
        /// </summary>
        protected override void ConfigureServiceLocator()
        {
            base.ConfigureServiceLocator();

            // A map from OnlineSetupInfo to itself lets Mapper.Map create a new OnlineSetupInfo
            // filled from an existing one. Mapper.Initialize sets a static configuration, so it
            // must run only once per process.
            Mapper.Initialize(cfg => cfg.CreateMap<OnlineSetupInfo, OnlineSetupInfo>());

            // Logging
            LogManager.Adapter = new LoupeFactoryAdapter();

            // Connection Layer and Units of Work
            this.Container.RegisterType<IUnitOfWork, UnitOfWork>();
            // Registrations without a lifetime manager are transient: Unity builds a new instance
            // on every resolve.
            this.Container.RegisterType<IContextFactory, ContextFactory>();

            // MailClient
            this.Container.RegisterType<IMailSender, MailSender>();

            // Data Layer
            this.Container.RegisterType<IDataAccess, DataAccess>(new ContainerControlledLifetimeManager());
            // ContainerControlledLifetimeManager makes one shared instance per container. Every
            // consumer of IDataAccess, IFileDataAccess or IRegistryReader gets the same object.
            this.Container.RegisterType<IFileDataAccess, FileDataAccess>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<IRegistryReader, RegistryReader>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<IWebDataAccess, WebDataAccess>();

            // Validator
            this.Container.RegisterType<IUriStringValidator, UriStringValidator>();
            this.Container.RegisterType<ISolutionValidator, SolutionValidator>();

            // Configuration Manager
            this.Container.RegisterType<IConfigurationWriter, ConfigurationWriter>(
                new ContainerControlledLifetimeManager());
            // The reader and the writer are both singletons, so all resolves of each share one
            // instance.
            this.Container.RegisterType<IConfigurationReader, ConfigurationReader>(
                new ContainerControlledLifetimeManager());

            // Various
            this.Container.RegisterType<IProductsConfigServiceClient, ProductsConfigServiceClient>(
                new ContainerControlledLifetimeManager());
            // The class is written with its namespace because the imported namespace DataPrinter
            // has the same name as the class.
            this.Container.RegisterType<IDataPrinter, DataPrinter.DataPrinter>();
            this.Container.RegisterType<IPrintDataConverter, PrintDataConverter>(
                new ContainerControlledLifetimeManager());
            // The full name is needed because System.UriBuilder is also in scope through the
            // System import.
            this.Container.RegisterType<IUriBuilder, VelvoRo.Components.WebDataAccess.UriBuilder>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<IDownloadParameterLoader, DownloadParameterLoader>();

            // Own Task Scheduler
            this.Container.RegisterInstance(typeof(LimitedConcurrencyLevelTaskScheduler), new LimitedConcurrencyLevelTaskScheduler(
                    2), new ContainerControlledLifetimeManager());

            // This is an open generic registration: a request for IClientFactory<T> with any T is
            // served by ClientFactory<T>.
            this.Container.RegisterType(typeof(IClientFactory<>), typeof(ClientFactory<>));
        }

        /// <summary>
        ///     Initializes the shell.
        /// </summary>
        protected override void InitializeShell()
        {
            try
            {
                // Shell holds the object returned by CreateShell. The cast relies on MainWindow
                // being a Window.
                var mainWindow = (Window)this.Shell;
                var regionManager = this.Container.Resolve<IRegionManager>();

                // RegisterViewWithRegion delays creating each view until a region with that name
                // appears in the loaded shell.
                regionManager.RegisterViewWithRegion(RegionNames.DownloadElementViewRegion, typeof(Views.DownloadElementView));
                regionManager.RegisterViewWithRegion(RegionNames.DownloadNotificationViewRegion, typeof(Views.DownloadNotificationView));
                regionManager.RegisterViewWithRegion(RegionNames.SupportLoginViewRegion, typeof(Views.SyratoSupportLoginView));
                regionManager.RegisterViewWithRegion(RegionNames.EmailReceiverViewRegion, typeof(Views.EmailReceiverView));
                
                // The window becomes the application's main window before it is shown, so later
                // code using Application.Current.MainWindow finds it.
                Application.Current.MainWindow = mainWindow;
                Application.Current.MainWindow.Show();
            }
            catch (Exception exception)
            {
                var logger = LogManager.GetLogger<Bootstrapper>();
                logger.Error(m => m(exception.Message), exception);

                throw;
            }
        }

        /// <summary>
        ///     Configures the <see cref="T:Prism.Regions.RegionAdapterMappings" />.
        /// </summary>
        /// <returns>
        ///     A RegionAdapterMappingsObject.
        /// </returns>
        protected override RegionAdapterMappings ConfigureRegionAdapterMappings()
        {
            try
            {
                var mappings = base.ConfigureRegionAdapterMappings();
                // Without this mapping, a region declared on a UniformGrid fails when Prism
                // creates it. The adapter is resolved from the container so its dependencies are
                // injected.
                mappings.RegisterMapping(
                    typeof(UniformGrid),
                    this.Container.Resolve<UniformGridAdapter>());

                return mappings;
            }
            catch (Exception exception)
            {
                var logger = LogManager.GetLogger<Bootstrapper>();
                logger.Error(m => m(exception.Message), exception);

                throw;
            }
        }

        /// <summary>
        /// Runs when the Loupe agent initializes. It names the product and application, turns off
        /// the listed monitoring, and stamps the session with this executable's version.
        /// </summary>
        private static void Log_Initializing(
            object sender,
            LogInitializingEventArgs e)
        {
            // overrride automatic reporting of crashes and our application version since we're not an ASP.NET application.
            e.Configuration.Publisher.ProductName = "VelvoRo";
            e.Configuration.Publisher.ApplicationName = "VelvoRo";

            // turn off performance sampling since we care most about our errors.
            e.Configuration.Listener.EnableDiskPerformance = false;
            // Disk, memory, network, process and system performance sampling, as well as assembly
            // events, are all switched off, so the sessions hold mainly log messages.
            e.Configuration.Listener.EnableMemoryPerformance = false;
            e.Configuration.Listener.EnableNetworkPerformance = false;
            e.Configuration.Listener.EnableProcessPerformance = false;
            e.Configuration.Listener.EnableSystemPerformance = false;
            e.Configuration.Listener.EnableAssemblyEvents = false;

            // GetExecutingAssembly returns the assembly this code is compiled into, which is the
            // main executable, so the reported version is the application's own version.
            e.Configuration.Publisher.ApplicationVersion = Assembly.GetExecutingAssembly().GetName().Version;
        }

        #endregion
    }
}
