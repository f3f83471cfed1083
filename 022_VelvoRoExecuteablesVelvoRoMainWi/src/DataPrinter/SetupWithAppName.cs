/*
 * Pairs an application name with the setup name used for joining.
 */
namespace VelvoRo.Executeables.VelvoRoMainWindow_.DataPrinter
{
    public class SetupWithAppName
    {
        public string Setup { get; set; }
        public string AppName { get; set; }
    }
}
