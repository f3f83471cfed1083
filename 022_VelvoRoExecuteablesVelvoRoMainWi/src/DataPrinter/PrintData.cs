/*
 * One joined row of print data; only the workstation, program and UpdateNeeded reach the table.
 */
namespace VelvoRo.Executeables.VelvoRoMainWindow_.DataPrinter
{
    public class PrintData
    {
        public WorkstationWithProgram WorkstationWithProgram { get; set; }
        public string UpdateNeeded { get; set; }
        public string DoUpdate { get; set; }
    }
}
