/*
 * Draws a list of DataTables as a print document, one table per page. For each page,
 * printDocument_PrintPage resets the vertical position. It then draws a heading with the
 * workstation name, the date and an image, a rule line, and the table as a grid of fixed-size
 * cells. Page is the index of the current table and is shared with DrawPageHead. Coordinates
 * carries the drawing position between the header, cell and row helpers, which each move it
 * forward.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using VelvoRo.Executeables.VelvoRoMainWindow_.Properties;

namespace VelvoRo.Executeables.VelvoRoMainWindow_.DataPrinter
{
    public class DocumentToPrint : PrintDocument
    {
        private IEnumerable<DataTable> PrintData { get; set; }
        private PageFormattingCoordinates Coordinates { get; set; }

        private int Page { get; set; }

        public DocumentToPrint(IEnumerable<DataTable> printData)
        {
            if (printData == null)
                throw new ArgumentNullException("printData");

            // An X of 125 is the left edge of every cell row; SetCoordinates returns to it after
            // each row.
            Coordinates = new PageFormattingCoordinates {XPosition = 125, YPosition = 40};

            PrintPage += printDocument_PrintPage;
            // Every print run, the preview's and the printer's, starts again at the first table.
            BeginPrint += (sender, args) => Page = 0;
            this.PrintData = printData;
            Page = 0;
        }

        public void printDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Y is reset for each page so drawing does not continue from where the previous page
            // ended.
            Coordinates.YPosition = 40;

            Bitmap image = Resources.SYRATO_logo;

            var pageFormattingProperties = new PageFormattingProperties
            {
                Graphics = e.Graphics,
                PrintDocument = (DocumentToPrint) sender
            };

            // Must run before CreatePrintTableView: it moves Y below the image and rule line, and
            // it reads the table at the current Page before Page is advanced.
            DrawPageHead(pageFormattingProperties, image, e);

            Coordinates.YPosition += 30;

            // Each table is drawn whole on this one page; its rows are not split across pages.
            // With no tables at all, ElementAt(0) throws.
            CreatePrintTableView(PrintData.ElementAt(Page), pageFormattingProperties);

            // Requests another page while tables remain: with three tables, pages 0 and 1 set true
            // and page 2 sets false. Page is advanced afterwards so the next call draws the next
            // table.
            e.HasMorePages = Page < PrintData.Count() - 1;
            Page++;
        }

        private void DrawPageHead(PageFormattingProperties pageFormattingProperties, Image image, PrintPageEventArgs e)
        {
            // Rows[0] is the first data row; the converter gives every table at least one row, and
            // all its rows share one workstation.
            pageFormattingProperties.Graphics.DrawString("Empfohlene Updates für " + PrintData.ElementAt(Page).Rows[0].Field<string>("WorkStation"), 
                new Font("Arial", 16, FontStyle.Bold | FontStyle.Underline), pageFormattingProperties.SolidBrush, e.MarginBounds.Left, e.MarginBounds.Top);

            pageFormattingProperties.Graphics.DrawString("Stand " + DateTime.Now.ToShortDateString(),
                new Font("Arial", 14), pageFormattingProperties.SolidBrush,
                e.MarginBounds.Left, e.MarginBounds.Top + image.Height - 20);
            pageFormattingProperties.Graphics.DrawImage(image, e.MarginBounds.Right - image.Width,
                e.MarginBounds.Top);

            // Y starts at 40, so with an image 80 high the rule line sits at 220, the header cells
            // at 250 and the first data row at 280.
            Coordinates.YPosition += image.Height + 100;

            var point1 = new Point(50, Coordinates.YPosition);
            var point2 = new Point(e.PageBounds.Width - 50, Coordinates.YPosition);

            pageFormattingProperties.Graphics.DrawLine(Pens.Black, point1, point2);
        }

        private void CreatePrintTableView(DataTable dataTable, PageFormattingProperties pageFormattingProperties)
        {

            // Columns start at index 1, so WorkStation, already in the heading, is left out and
            // only SetupName and Update are drawn, spanning x 125 to 525.
            Enumerable.Range(1, dataTable.Columns.Count - 1).ToList().ForEach(column => WriteTableHeaderLine(pageFormattingProperties, column, dataTable));
            SetCoordinates();
            Enumerable.Range(0, dataTable.Rows.Count).ToList().ForEach(row =>
            {
                Enumerable.Range(1, dataTable.Columns.Count - 1).ToList().ForEach(column =>
                {
                    var rowAndColumn = new KeyValuePair<int, int>(row, column);
                    WriteTableEntry(pageFormattingProperties, rowAndColumn, dataTable);
                });
                SetCoordinates();
            });
        }

        /// <summary>
        /// Returns to the left edge and moves down one cell height, 30, for the next row.
        /// </summary>
        private void SetCoordinates()
        {
            Coordinates.XPosition = 125;
            Coordinates.YPosition += 30;
        }



        private void WriteTableEntry(PageFormattingProperties pageFormattingProperties, KeyValuePair<int, int> rowAndColumn, DataTable dataTable)
        {
            pageFormattingProperties.Graphics.DrawRectangle(pageFormattingProperties.Pen, Coordinates.XPosition, Coordinates.YPosition, PageFormattingProperties.Width, PageFormattingProperties.Height);

            var stringSize = pageFormattingProperties.Graphics.MeasureString(
                dataTable.Rows[rowAndColumn.Key][rowAndColumn.Value].ToString(), pageFormattingProperties.Font);

            // Centers the text in the 200-wide cell: a string 80 wide starts 60 in. Text wider
            // than the cell gets a negative offset and spills past both borders.
            var centerStart = (PageFormattingProperties.Width - stringSize.Width)/2;

            pageFormattingProperties.Graphics.DrawString(dataTable.Rows[rowAndColumn.Key][rowAndColumn.Value].ToString(),
                pageFormattingProperties.Font,
                pageFormattingProperties.SolidBrush, 
                Coordinates.XPosition + centerStart,
                Coordinates.YPosition + 5);

            // Moves right one cell width so the next column's cell adjoins this one.
            Coordinates.XPosition = Coordinates.XPosition + PageFormattingProperties.Width;
        }

        private void WriteTableHeaderLine(PageFormattingProperties pageFormattingProperties, int column, DataTable dataTable)

        {
            pageFormattingProperties.Graphics.DrawRectangle(pageFormattingProperties.Pen, Coordinates.XPosition, Coordinates.YPosition, PageFormattingProperties.Width, PageFormattingProperties.Height);

            var stringSize = pageFormattingProperties.Graphics.MeasureString(
                dataTable.Columns[column].ColumnName, pageFormattingProperties.Font);

            // Same centering as WriteTableEntry, applied to the column name.
            var centerStart = (PageFormattingProperties.Width - stringSize.Width) / 2;

            pageFormattingProperties.Graphics.DrawString(dataTable.Columns[column].ColumnName,
                pageFormattingProperties.Font,
                pageFormattingProperties.SolidBrush,
                Coordinates.XPosition + centerStart,
                Coordinates.YPosition + 5);

            Coordinates.XPosition = Coordinates.XPosition + PageFormattingProperties.Width;
        }

      
    }
}
