/*
 * Drawing context for one page. Width and Height are the fixed cell size in the printed table; the
 * brush, font and pen are created anew for each page.
 */
using System.Drawing;

namespace VelvoRo.Executeables.VelvoRoMainWindow_.DataPrinter
{
    public class PageFormattingProperties
    {
        public Graphics Graphics { get; set; }
        public DocumentToPrint PrintDocument { get; set; }
        public const int Width = 200;
        public const int Height = 30;

        public readonly SolidBrush SolidBrush = new SolidBrush(Color.Black);
        public readonly Font Font = new Font("Arial", 12);
        public readonly Pen Pen = new Pen(new SolidBrush(Color.Black));

    }
}
