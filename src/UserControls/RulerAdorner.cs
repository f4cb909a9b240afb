/*
 * Draws a square grid and two red horizontal guide lines over the adorned element. Grid spacing
 * comes from the shared VesselHeight value, and all lines are measured from the element's actual
 * size at each render.
 */
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows;

namespace ixrano.UserControls
{
    public class RulerAdorner : Adorner
    {
        FrameworkElement element;
        public RulerAdorner(UIElement el)
            : base(el)
        {
            // ActualWidth and ActualHeight are read through FrameworkElement, so the adorned
            // element is kept under that type.
            element = el as FrameworkElement;
        }

        protected override void OnRender(System.Windows.Media.DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            // Grid spacing is 400 / VesselHeight pixels, and horizontalLineCount and
            // verticalLineCount count the lines that fit. For example, VesselHeight 20 gives 20 px,
            // so a 300 px height gives 15 lines.
            double horizontalLineCount = element.ActualHeight / (400.0 / ixrano.Common.g.VesselHeight);
            double verticalLineCount = element.ActualWidth / (400.0 / ixrano.Common.g.VesselHeight);

            Pen pen = new Pen(Brushes.RoyalBlue, 0.5) { StartLineCap = PenLineCap.Triangle, EndLineCap = PenLineCap.Triangle };
            Pen goldenRatioPen = new Pen(Brushes.Red, 0.5) { StartLineCap = PenLineCap.Triangle, EndLineCap = PenLineCap.Triangle };

            double step = 0;
            // Vertical lines start one spacing from the left edge, and the int counter against a
            // fractional count rounds down, so 15.5 draws 15.
            for (int i = 1; i <= verticalLineCount; i++)
            {
                step += (400.0 / ixrano.Common.g.VesselHeight);
                drawingContext.DrawLine(pen, new Point(step, 0), new Point(step, element.ActualHeight));
            }

            // Horizontal lines are stepped up from the bottom edge, so any leftover part of a
            // spacing falls at the top.
            step = element.ActualHeight;
            for (int i = 1; i <= horizontalLineCount; i++)
            {
                step -= (400.0 / ixrano.Common.g.VesselHeight);
                drawingContext.DrawLine(pen, new Point(0, step), new Point(element.ActualWidth, step));
            }

            // The red lines sit at 0.618 and 0.382 of the height, so a 300 px height puts them at
            // y 185.4 and 114.6.
            drawingContext.DrawLine(goldenRatioPen, new Point(0, element.ActualHeight*0.618), new Point(element.ActualWidth, element.ActualHeight * 0.618));
            drawingContext.DrawLine(goldenRatioPen, new Point(0, element.ActualHeight * 0.382), new Point(element.ActualWidth, element.ActualHeight * 0.382));
        }


    }
}
