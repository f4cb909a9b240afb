// Stand-in for Telerik UI for WPF's PrintExtensions and PrintAndExportExtensions, written from the program's calls.
using System.Collections.Generic;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Telerik.Windows.Controls;

namespace Telerik.Windows.Printing
{
    public static class PrintExtensions
    {
        public enum ZoomType
        {
            // The columns are split over two pages side by side.
            TwoWide
        }

        public static void Print(this RadGridView grid, bool showDialog, PageOrientation orientation, ZoomType zoom)
        {
            PrintDialog dialog = new PrintDialog();
            dialog.PrintTicket.PageOrientation = orientation;
            if (showDialog && dialog.ShowDialog() != true)
            {
                return;
            }
            FlowDocument document = GridDocument.Build(grid, zoom == ZoomType.TwoWide ? 2 : 1);
            document.PageWidth = dialog.PrintableAreaWidth;
            document.PageHeight = dialog.PrintableAreaHeight;
            dialog.PrintDocument(((IDocumentPaginatorSource)document).DocumentPaginator, "Grid");
        }
    }

    public static class PrintAndExportExtensions
    {
        // Shows the grid's document page by page in a window, from where it can also be printed.
        public static void PrintPreview(RadGridView grid)
        {
            FlowDocumentReader reader = new FlowDocumentReader { ViewingMode = FlowDocumentReaderViewingMode.Page, Document = GridDocument.Build(grid, 1) };
            Window window = new Window { Title = "Print Preview", Width = 900, Height = 700, Content = reader, Owner = Window.GetWindow(grid) };
            window.Show();
        }
    }

    // A document of the grid's visible bound columns and its rows, the columns split into the given number of parts.
    internal static class GridDocument
    {
        public static FlowDocument Build(RadGridView grid, int parts)
        {
            List<GridViewDataColumn> columns = grid.ExportColumns();
            FlowDocument document = new FlowDocument { ColumnWidth = double.MaxValue, FontSize = 10, PagePadding = new Thickness(40) };
            int perPart = (columns.Count + parts - 1) / parts;
            for (int part = 0; part < parts && part * perPart < columns.Count; part++)
            {
                List<GridViewDataColumn> slice = columns.Skip(part * perPart).Take(perPart).ToList();
                Table table = new Table { CellSpacing = 0, BreakPageBefore = part > 0 };
                TableRowGroup rows = new TableRowGroup();
                table.RowGroups.Add(rows);
                rows.Rows.Add(Row(slice.Select(c => RadGridView.HeaderText(c)), FontWeights.Bold));
                foreach (object item in grid.Items)
                {
                    rows.Rows.Add(Row(slice.Select(c => string.Format("{0}", RadGridView.CellValue(item, c))), FontWeights.Normal));
                }
                document.Blocks.Add(table);
            }
            return document;
        }

        private static TableRow Row(IEnumerable<string> texts, FontWeight weight)
        {
            TableRow row = new TableRow { FontWeight = weight };
            foreach (string text in texts)
            {
                row.Cells.Add(new TableCell(new Paragraph(new Run(text))) { BorderBrush = System.Windows.Media.Brushes.Gray, BorderThickness = new Thickness(0.5), Padding = new Thickness(2) });
            }
            return row;
        }
    }
}
