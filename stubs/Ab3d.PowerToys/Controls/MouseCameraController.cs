// Stand-in for Ab3d.PowerToys' MouseCameraController, written from the program's calls.
using System;
using System.Windows;
using System.Windows.Input;
using Ab3d.Cameras;

namespace Ab3d.Controls
{
    // Dragging on EventsSourceElement turns the camera's Heading and Attitude; the wheel changes its Distance.
    public class MouseCameraController : FrameworkElement
    {
        /// <summary>
        /// This stub's MouseConditions has only Disabled and LeftMouseButtonPressed, and the
        /// controller only rotates with the left button. In Ab3d.PowerToys the enum also covers the
        /// right and middle buttons and the Shift, Ctrl and Alt keys, and the controller can also
        /// move the camera under MoveCameraConditions.
        /// </summary>
        [Flags]
        public enum MouseConditions
        {
            Disabled = 0,
            LeftMouseButtonPressed = 1
        }

        public static readonly DependencyProperty TargetCameraProperty = DependencyProperty.Register(
            nameof(TargetCamera), typeof(TargetPositionCamera), typeof(MouseCameraController));
        public static readonly DependencyProperty EventsSourceElementProperty = DependencyProperty.Register(
            nameof(EventsSourceElement), typeof(UIElement), typeof(MouseCameraController), new PropertyMetadata(null, OnSourceChanged));
        public static readonly DependencyProperty RotateCameraConditionsProperty = DependencyProperty.Register(
            nameof(RotateCameraConditions), typeof(MouseConditions), typeof(MouseCameraController),
            new PropertyMetadata(MouseConditions.LeftMouseButtonPressed));

        private Point lastPosition;
        private bool isRotating;

        public TargetPositionCamera TargetCamera { get { return (TargetPositionCamera)GetValue(TargetCameraProperty); } set { SetValue(TargetCameraProperty, value); } }
        public UIElement EventsSourceElement { get { return (UIElement)GetValue(EventsSourceElementProperty); } set { SetValue(EventsSourceElementProperty, value); } }
        public MouseConditions RotateCameraConditions { get { return (MouseConditions)GetValue(RotateCameraConditionsProperty); } set { SetValue(RotateCameraConditionsProperty, value); } }

        private static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var self = (MouseCameraController)d;
            var oldElement = e.OldValue as UIElement;
            if (oldElement != null)
            {
                oldElement.MouseLeftButtonDown -= self.OnDown;
                oldElement.MouseMove -= self.OnMove;
                oldElement.MouseLeftButtonUp -= self.OnUp;
                oldElement.MouseWheel -= self.OnWheel;
            }
            var newElement = e.NewValue as UIElement;
            if (newElement != null)
            {
                newElement.MouseLeftButtonDown += self.OnDown;
                newElement.MouseMove += self.OnMove;
                newElement.MouseLeftButtonUp += self.OnUp;
                newElement.MouseWheel += self.OnWheel;
            }
        }

        private void OnDown(object sender, MouseButtonEventArgs e)
        {
            if ((RotateCameraConditions & MouseConditions.LeftMouseButtonPressed) == 0 || TargetCamera == null)
                return;
            var element = (UIElement)sender;
            lastPosition = e.GetPosition(element);
            isRotating = element.CaptureMouse();
        }

        private void OnMove(object sender, MouseEventArgs e)
        {
            if (!isRotating || TargetCamera == null)
                return;
            Point position = e.GetPosition((UIElement)sender);
            TargetCamera.Heading -= (position.X - lastPosition.X) * 0.5;
            TargetCamera.Attitude -= (position.Y - lastPosition.Y) * 0.5;
            lastPosition = position;
        }

        private void OnUp(object sender, MouseButtonEventArgs e)
        {
            if (!isRotating)
                return;
            isRotating = false;
            ((UIElement)sender).ReleaseMouseCapture();
        }

        private void OnWheel(object sender, MouseWheelEventArgs e)
        {
            if (TargetCamera != null)
                TargetCamera.Distance *= e.Delta > 0 ? 0.9 : 1 / 0.9;
        }
    }
}
