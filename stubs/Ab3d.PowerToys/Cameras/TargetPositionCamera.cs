// Stand-in for Ab3d.PowerToys' TargetPositionCamera, written from the program's calls.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace Ab3d.Cameras
{
    // Drives the PerspectiveCamera of TargetViewport3D and adds a light that follows the camera.
    public class TargetPositionCamera : FrameworkElement
    {
        public static readonly DependencyProperty HeadingProperty = Register(nameof(Heading), typeof(double), 0.0);
        public static readonly DependencyProperty AttitudeProperty = Register(nameof(Attitude), typeof(double), 0.0);
        public static readonly DependencyProperty BankProperty = Register(nameof(Bank), typeof(double), 0.0);
        public static readonly DependencyProperty DistanceProperty = Register(nameof(Distance), typeof(double), 10.0);
        public static readonly DependencyProperty TargetPositionProperty = Register(nameof(TargetPosition), typeof(Point3D), new Point3D());
        public static readonly DependencyProperty TargetViewport3DProperty = Register(nameof(TargetViewport3D), typeof(Viewport3D), null);

        private readonly PerspectiveCamera camera = new PerspectiveCamera();
        private readonly DirectionalLight light = new DirectionalLight(Color.FromRgb(200, 200, 200), new Vector3D(0, 0, -1));
        /// <summary>
        /// In this stub the ambient and directional lights are always added to TargetViewport3D. In
        /// Ab3d.PowerToys the camera adds its light according to ShowCameraLight, which by default
        /// does so only when the scene has no lights of its own.
        /// </summary>
        private readonly ModelVisual3D lights = new ModelVisual3D();

        public TargetPositionCamera()
        {
            var group = new Model3DGroup();
            group.Children.Add(new AmbientLight(Color.FromRgb(90, 90, 90)));
            group.Children.Add(light);
            lights.Content = group;
            Refresh();
        }

        public double Heading { get { return (double)GetValue(HeadingProperty); } set { SetValue(HeadingProperty, value); } }
        public double Attitude { get { return (double)GetValue(AttitudeProperty); } set { SetValue(AttitudeProperty, value); } }
        public double Bank { get { return (double)GetValue(BankProperty); } set { SetValue(BankProperty, value); } }
        public double Distance { get { return (double)GetValue(DistanceProperty); } set { SetValue(DistanceProperty, value); } }
        public Point3D TargetPosition { get { return (Point3D)GetValue(TargetPositionProperty); } set { SetValue(TargetPositionProperty, value); } }
        public Viewport3D TargetViewport3D { get { return (Viewport3D)GetValue(TargetViewport3DProperty); } set { SetValue(TargetViewport3DProperty, value); } }

        private static DependencyProperty Register(string name, System.Type type, object defaultValue)
        {
            return DependencyProperty.Register(name, type, typeof(TargetPositionCamera), new PropertyMetadata(defaultValue, OnChanged));
        }

        private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var self = (TargetPositionCamera)d;
            if (e.Property == TargetViewport3DProperty)
            {
                if (e.OldValue != null)
                    ((Viewport3D)e.OldValue).Children.Remove(self.lights);
                if (e.NewValue != null)
                    ((Viewport3D)e.NewValue).Children.Add(self.lights);
            }
            self.Refresh();
        }

        // Looks at TargetPosition from Distance: Bank rolls, Attitude turns up or down, Heading turns about +Y.
        public void Refresh()
        {
            var rotation = new Matrix3D();
            rotation.Rotate(new Quaternion(new Vector3D(0, 0, 1), Bank));
            rotation.Rotate(new Quaternion(new Vector3D(1, 0, 0), Attitude));
            rotation.Rotate(new Quaternion(new Vector3D(0, 1, 0), Heading));
            Vector3D look = rotation.Transform(new Vector3D(0, 0, -1));

            camera.Position = TargetPosition - look * Distance;
            camera.LookDirection = look * Distance;
            camera.UpDirection = rotation.Transform(new Vector3D(0, 1, 0));
            light.Direction = look;

            Viewport3D viewport = TargetViewport3D;
            if (viewport != null && viewport.Camera != camera)
                viewport.Camera = camera;
        }
    }
}
