// Stand-in for Ab3d.PowerToys' CameraChangedRoutedEventArgs, written from the program's calls (only the type is used).
using System.Windows;

namespace Ab3d.Common.Cameras
{
    public class CameraChangedRoutedEventArgs : RoutedEventArgs
    {
    }
}
