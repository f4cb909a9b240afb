// Stand-in for Ab2d.Controls.ZoomPanel's ZoomController, written from the program's calls.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Ab2d.Controls
{
    // Zoom in, zoom out and reset buttons for the nearest ZoomPanel in the surrounding visual tree.
    public class ZoomController : StackPanel
    {
        public ZoomController()
        {
            Orientation = Orientation.Horizontal;
            AddButton("+", p => p.ZoomForFactor(p.MouseWheelZoomFactor));
            AddButton("\u2212", p => p.ZoomForFactor(1 / p.MouseWheelZoomFactor));
            AddButton("Reset", p => p.ResetNow());
        }

        private void AddButton(string text, Action<ZoomPanel> action)
        {
            var button = new Button { Content = text, MinWidth = 26, Margin = new Thickness(1) };
            button.Click += (s, e) =>
            {
                for (DependencyObject parent = VisualTreeHelper.GetParent(this); parent != null; parent = VisualTreeHelper.GetParent(parent))
                {
                    ZoomPanel panel = Find(parent);
                    if (panel != null)
                    {
                        action(panel);
                        return;
                    }
                }
            };
            Children.Add(button);
        }

        private static ZoomPanel Find(DependencyObject element)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(element, i);
                ZoomPanel panel = child as ZoomPanel ?? Find(child);
                if (panel != null)
                    return panel;
            }
            return null;
        }
    }
}
