/*
 * Drawing position that DocumentToPrint moves while laying out a page.
 */
namespace VelvoRo.Executeables.VelvoRoMainWindow_.DataPrinter
{
    public class PageFormattingCoordinates
    {
        public int XPosition { get; set; }
        public int YPosition { get; set; }
    }
}
