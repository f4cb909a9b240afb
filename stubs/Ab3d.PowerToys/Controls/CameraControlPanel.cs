// Stand-in for Ab3d.PowerToys' CameraControlPanel, written from the program's calls.
using System;
using System.Windows;
using System.Windows.Controls;
using Ab3d.Cameras;

namespace Ab3d.Controls
{
    // A row of buttons that turn and zoom TargetCamera.
    public class CameraControlPanel : StackPanel
    {
        public static readonly DependencyProperty TargetCameraProperty = DependencyProperty.Register(
            nameof(TargetCamera), typeof(TargetPositionCamera), typeof(CameraControlPanel));

        public CameraControlPanel()
        {
            Orientation = Orientation.Horizontal;
            AddButton("\u25C4", c => c.Heading -= 15);
            AddButton("\u25BA", c => c.Heading += 15);
            AddButton("\u25B2", c => c.Attitude -= 15);
            AddButton("\u25BC", c => c.Attitude += 15);
            AddButton("+", c => c.Distance *= 0.8);
            AddButton("\u2212", c => c.Distance /= 0.8);
        }

        public TargetPositionCamera TargetCamera { get { return (TargetPositionCamera)GetValue(TargetCameraProperty); } set { SetValue(TargetCameraProperty, value); } }

        private void AddButton(string text, Action<TargetPositionCamera> action)
        {
            var button = new Button { Content = text, Width = 26, Height = 26, Margin = new Thickness(1) };
            button.Click += (s, e) => { if (TargetCamera != null) action(TargetCamera); };
            Children.Add(button);
        }
    }
}
