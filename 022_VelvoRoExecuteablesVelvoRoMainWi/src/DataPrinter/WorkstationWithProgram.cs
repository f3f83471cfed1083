/*
 * Workstation and program name, the grouping key and table columns.
 */
namespace VelvoRo.Executeables.VelvoRoMainWindow_.DataPrinter
{
    public class WorkstationWithProgram
    {
        public string Workstation { get; set; }
        public string Programm { get; set; }
    }
}
