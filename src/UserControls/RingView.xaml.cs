/*
 * Builds the Ring View PDF. CreateDoc groups g.PieSlices by row, and DrawRing paints each row as a
 * ring of equal wedges filled by SpeciesBrush. SavePage renders each ring to a PNG in Images/PDF,
 * and each picture read back through Helper becomes one centred image per letter page. Old files
 * in Images/PDF are deleted first, because the pages are read back from that folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ixrano.Common;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Context = DataAccess.Context;
using Point = System.Windows.Point;

namespace ixrano.UserControls
{
    /// <summary>
    /// The Ring View document: every row of the painted bowl drawn as a ring of its segments.
    /// </summary>
    public partial class RingView : UserControl
    {
        // The side of a page picture, in pixels.
        private const double PicturePixels = 600;

        public RingView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Draws one numbered page picture per row into Images/PDF from g.PieSlices (filled by
        /// BowlView as it draws), reads them back in page order, writes them into
        /// "Ring View.pdf" in the document folder and opens it.
        /// </summary>
        public void CreateDoc()
        {
            string pdfFolder = Context.GetLocationPath.LocationPath + "\\Images\\PDF\\";
            // Images\PDF must already exist, since Directory.GetFiles throws
            // DirectoryNotFoundException for a missing folder.
            foreach (string old in Directory.GetFiles(pdfFolder))
            {
                File.Delete(old);
            }

            // The row is the text of RowSeg before its first space, and text there that is not a
            // number makes Convert.ToInt32 throw. GroupBy keeps each row's slices in their
            // g.PieSlices order, which sets the wedge order.
            var rows = g.PieSlices.Select(s => new { Row = Convert.ToInt32(s.RowSeg.Split(' ')[0]), s.SpeciesIndex })
                .GroupBy(s => s.Row).OrderBy(r => r.Key).ToList();
            // With no slices, no PDF is written, but the old pages are already deleted.
            if (rows.Count == 0)
            {
                return;
            }
            // Files are numbered by page, not by row, so a skipped row leaves no gap. For example,
            // rows 0 and 2 give 1.png labelled Row 1 and 2.png labelled Row 3.
            for (int page = 0; page < rows.Count; page++)
            {
                int[] species = rows[page].Select(s => s.SpeciesIndex).ToArray();
                // The key is the 0-based g.Rows index; the page shows it 1-based, as Paint's
                // rulers and the cut list do.
                SavePage(DrawRing(rows[page].Key + 1, species), pdfFolder + (page + 1) + ".png");
            }

            string fileName = Context.GetDocumentFolderPath.LocationPath + "\\Ring View.pdf";
            var doc = new Document(PageSize.Letter);
            PdfWriter.GetInstance(doc, new FileStream(fileName, FileMode.Create));
            doc.Open();
            foreach (System.Drawing.Image picture in Helper.GetImagesForPDF(Helper.GetImagesFromPDFFolder()))
            {
                using (var stream = new MemoryStream())
                {
                    picture.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                    picture.Dispose();
                    var img = iTextSharp.text.Image.GetInstance(stream.ToArray());
                    img.Alignment = Element.ALIGN_CENTER;
                    // At 72 points to the inch, the picture fits within the letter page less one
                    // inch in width and height, keeping its aspect ratio.
                    img.ScaleToFit(doc.PageSize.Width - 72, doc.PageSize.Height - 72);
                    doc.Add(img);
                }
                doc.NewPage();
            }
            doc.Close();

            DocumentPath.Text = fileName;
            Process.Start(new ProcessStartInfo(fileName) { UseShellExecute = true });
        }

        /// <summary>
        /// One ring: a wedge per segment, filled with its species picture, and the row number.
        /// </summary>
        private static DrawingVisual DrawRing(int row, int[] species)
        {
            var visual = new DrawingVisual();
            using (DrawingContext dc = visual.RenderOpen())
            {
                dc.DrawRectangle(Brushes.White, null, new Rect(0, 0, PicturePixels, PicturePixels));
                var center = new Point(PicturePixels / 2, PicturePixels / 2);
                // The radii are 45% and 30% of the 600-pixel side, so 270 and 180 pixels. With 12
                // segments, step is π/6, which is 30° per wedge.
                double outside = PicturePixels * 0.45, inside = PicturePixels * 0.3, step = 2 * Math.PI / species.Length;
                for (int seg = 0; seg < species.Length; seg++)
                {
                    // Angles start at the right and grow clockwise on screen, because WPF's y axis
                    // points down. Each wedge follows the outer arc, runs in along a radius, and
                    // returns along the inner arc.
                    var figure = new PathFigure { StartPoint = OnCircle(center, outside, seg * step), IsClosed = true };
                    // isLargeArc is false, which fits wedges of half the circle or less, as with
                    // two or more segments in a row.
                    figure.Segments.Add(new ArcSegment(OnCircle(center, outside, (seg + 1) * step), new Size(outside, outside), 0, false, SweepDirection.Clockwise, true));
                    figure.Segments.Add(new LineSegment(OnCircle(center, inside, (seg + 1) * step), true));
                    figure.Segments.Add(new ArcSegment(OnCircle(center, inside, seg * step), new Size(inside, inside), 0, false, SweepDirection.Counterclockwise, true));
                    // ImageBrush stretches the species picture over each wedge's bounding box by
                    // default.
                    dc.DrawGeometry(SpeciesBrush(species[seg]), new Pen(Brushes.Black, 1), new PathGeometry(new[] { figure }));
                }
                var text = new FormattedText("Row " + row, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Segoe UI"), 28, Brushes.Black, 1.0);
                dc.DrawText(text, new Point(center.X - text.Width / 2, center.Y - text.Height / 2));
            }
            return visual;
        }

        private static Point OnCircle(Point center, double radius, double angle)
        {
            return new Point(center.X + radius * Math.Cos(angle), center.Y + radius * Math.Sin(angle));
        }

        private static Brush SpeciesBrush(int index)
        {
            string folder = Context.GetDocumentFolderPath.LocationPath + "\\Species\\";
            // An index outside g.CurrentPalette, or a file that is not there, falls back to
            // notfound.jpg.
            string file = index >= 0 && index < g.CurrentPalette.Length ? folder + g.CurrentPalette[index] : null;
            if (file == null || !File.Exists(file))
            {
                file = folder + "notfound.jpg";
            }
            return new ImageBrush(new BitmapImage(new Uri(file, UriKind.Absolute)));
        }

        private static void SavePage(Visual visual, string fileName)
        {
            // At 96 DPI one device-independent unit is one pixel, so the 600-unit drawing exactly
            // fills the bitmap.
            var bitmap = new RenderTargetBitmap((int)PicturePixels, (int)PicturePixels, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using (var stream = new FileStream(fileName, FileMode.Create))
            {
                encoder.Save(stream);
            }
        }
    }
}
