using Unity;
using VelvoRo.Executeables.VelvoRoMainWindow_;

namespace VelvoRo.Tests
{
    /// <summary>
    /// The program's own container: the Bootstrapper's registrations, without a shell.
    /// </summary>
    public class Program : Bootstrapper
    {
        public static IUnityContainer CreateContainer()
        {
            var program = new Program { Container = new UnityContainer() };
            program.ConfigureContainer();
            program.ConfigureServiceLocator();
            return program.Container;
        }
    }
}
