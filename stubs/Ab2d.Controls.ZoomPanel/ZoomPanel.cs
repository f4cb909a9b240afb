// Stand-in for Ab2d.Controls.ZoomPanel's ZoomPanel, written from the program's calls.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Ab2d.Controls
{
    // Fills its cell and shows its content, at least as large as the panel, under a zoom and pan
    // transform. Mouse input is left to the content; the program does the wheel zooming itself.
    public class ZoomPanel : ContentControl
    {
        public enum ZoomModeType
        {
            None,
            MouseWheel
        }

        private readonly MatrixTransform transform = new MatrixTransform();

        public ZoomPanel()
        {
            ClipToBounds = true;
            var presenter = new FrameworkElementFactory(typeof(ContentPresenter), "PART_Content");
            presenter.SetBinding(MinWidthProperty, new Binding(nameof(ActualWidth)) { RelativeSource = RelativeSource.TemplatedParent });
            presenter.SetBinding(MinHeightProperty, new Binding(nameof(ActualHeight)) { RelativeSource = RelativeSource.TemplatedParent });
            // A canvas lets the content keep its own size, so zooming out does not show it cut to the panel.
            var canvas = new FrameworkElementFactory(typeof(Canvas));
            canvas.SetValue(Panel.BackgroundProperty, Brushes.Transparent);
            canvas.AppendChild(presenter);
            Template = new ControlTemplate(typeof(ZoomPanel)) { VisualTree = canvas };
        }

        public ZoomModeType ZoomMode { get; set; } = ZoomModeType.MouseWheel;
        public double MouseWheelZoomFactor { get; set; } = 1.2;
        public bool IsZoomPositionPreserved { get; set; } = true;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            ((UIElement)GetTemplateChild("PART_Content")).RenderTransform = transform;
        }

        // Zooms so that the content under position (relative to the panel) stays there.
        public void ZoomAtMousePosition(double factor, Point position)
        {
            Matrix matrix = transform.Matrix;
            matrix.ScaleAt(factor, factor, position.X, position.Y);
            transform.Matrix = matrix;
        }

        public void ZoomForFactor(double factor)
        {
            ZoomAtMousePosition(factor, new Point(ActualWidth / 2, ActualHeight / 2));
        }

        public void Refresh()
        {
            UpdateLayout();
        }

        public void ResetNow()
        {
            transform.Matrix = Matrix.Identity;
        }
    }
}
