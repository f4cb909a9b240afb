// Stand-in for Ab3d.PowerToys' LatheSection: one point of a lathe profile.
namespace Ab3d.Meshes
{
    public struct LatheSection
    {
        public double Offset { get; set; }
        public double Radius { get; set; }
        public bool IsSharpEdge { get; set; }

        public LatheSection(double offset, double radius, bool isSharpEdge)
        {
            Offset = offset;
            Radius = radius;
            IsSharpEdge = isSharpEdge;
        }
    }
}
