// Stand-in for Ab3d.PowerToys' Constants, written from the program's calls.
using System.Windows.Media.Media3D;

namespace Ab3d.Common
{
    public static class Constants
    {
        public static readonly Vector3D UpVector = new Vector3D(0, 1, 0);
    }
}
