// Stand-in for Ab3d.PowerToys' BezierCurve: the program only names the type.
namespace Ab3d.Utilities
{
    public class BezierCurve
    {
    }
}
