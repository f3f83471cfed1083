// Stand-in for Prism.Unity's UnityBootstrapper, written from part 022's Bootstrapper: Run builds
// the container, the service locator, the region adapter mappings and the shell, then initializes
// the shell, in that order.
using System.Windows;
using Prism.Regions;
using Unity;
using Unity.Lifetime;

namespace Prism.Unity
{
    public abstract class UnityBootstrapper
    {
        public IUnityContainer Container { get; protected set; }

        public DependencyObject Shell { get; protected set; }

        public void Run()
        {
            Container = new UnityContainer();
            ConfigureContainer();
            ConfigureServiceLocator();
            ConfigureRegionAdapterMappings();
            Shell = CreateShell();
            if (Shell != null)
                InitializeShell();
        }

        protected virtual void ConfigureContainer()
        {
            Container.RegisterInstance(Container);
            Container.RegisterType<IRegionBehaviorFactory, RegionBehaviorFactory>(new ContainerControlledLifetimeManager());
            Container.RegisterType<IRegionManager, RegionManager>(new ContainerControlledLifetimeManager());
            Container.RegisterType<RegionAdapterMappings>(new ContainerControlledLifetimeManager());
        }

        /// <summary>
        /// Nothing in this program asks a service locator: the container itself resolves every
        /// type, so there is nothing to set up here.
        /// </summary>
        protected virtual void ConfigureServiceLocator()
        {
        }

        protected virtual RegionAdapterMappings ConfigureRegionAdapterMappings()
        {
            return Container.Resolve<RegionAdapterMappings>();
        }

        protected abstract DependencyObject CreateShell();

        protected virtual void InitializeShell()
        {
        }
    }
}
