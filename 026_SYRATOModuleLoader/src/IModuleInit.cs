using SimpleInjector;

namespace SYRATO.ModuleLoader_
{
    /// <summary>
    /// Entry point of a plug-in module: the module loader finds it through MEF and lets it register
    /// its types into the loader's container.
    /// </summary>
    public interface IModuleInit
    {
        void Initialize(Container container);
    }
}
