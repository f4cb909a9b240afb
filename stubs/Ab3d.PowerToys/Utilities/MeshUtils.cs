// Stand-in for Ab3d.PowerToys' MeshUtils, written from the program's calls.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Media3D;

namespace Ab3d.Utilities
{
    public static class MeshUtils
    {
        // One 2D point per position: x along planeHeight x planeNormal, y along planeHeight.
        public static List<Point> Project3DPointsTo2DPlane(Point3DCollection positions, Vector3D planeNormal, Vector3D planeHeight, out Rect rect)
        {
            Vector3D yAxis = planeHeight;
            yAxis.Normalize();
            Vector3D xAxis = Vector3D.CrossProduct(planeHeight, planeNormal);
            xAxis.Normalize();

            var points = new List<Point>(positions.Count);
            rect = Rect.Empty;
            foreach (Point3D p in positions)
            {
                var v = (Vector3D)p;
                var point = new Point(Vector3D.DotProduct(v, xAxis), Vector3D.DotProduct(v, yAxis));
                points.Add(point);
                rect.Union(point);
            }
            return points;
        }

        // Smooth per-position normals: the area-weighted sum of the normals of the triangles that use it.
        public static Vector3DCollection CalculateNormals(MeshGeometry3D mesh, bool flipNormal)
        {
            var sums = new Vector3D[mesh.Positions.Count];
            int count = mesh.TriangleIndices.Count > 0 ? mesh.TriangleIndices.Count : mesh.Positions.Count;
            for (int i = 0; i + 2 < count; i += 3)
            {
                int a = Index(mesh, i), b = Index(mesh, i + 1), c = Index(mesh, i + 2);
                Vector3D n = Vector3D.CrossProduct(mesh.Positions[b] - mesh.Positions[a], mesh.Positions[c] - mesh.Positions[a]);
                sums[a] += n;
                sums[b] += n;
                sums[c] += n;
            }

            var normals = new Vector3DCollection(sums.Length);
            foreach (Vector3D sum in sums)
            {
                Vector3D n = sum;
                n.Normalize();
                normals.Add(flipNormal ? -n : n);
            }
            return normals;
        }

        private static int Index(MeshGeometry3D mesh, int i)
        {
            return mesh.TriangleIndices.Count > 0 ? mesh.TriangleIndices[i] : i;
        }

        // Adds a convex polygon as a triangle fan whose triangles face along outward.
        internal static void AddFace(MeshGeometry3D mesh, Point3D[] points, Vector3D outward, Vector3D[] normals, Point[] textureCoordinates)
        {
            int start = mesh.Positions.Count;
            outward.Normalize();
            for (int i = 0; i < points.Length; i++)
            {
                mesh.Positions.Add(points[i]);
                mesh.Normals.Add(normals != null ? normals[i] : outward);
                if (textureCoordinates != null)
                    mesh.TextureCoordinates.Add(textureCoordinates[i]);
            }

            for (int i = 1; i + 1 < points.Length; i++)
            {
                int b = i, c = i + 1;
                if (Vector3D.DotProduct(Vector3D.CrossProduct(points[b] - points[0], points[c] - points[0]), outward) < 0)
                {
                    b = i + 1;
                    c = i;
                }
                mesh.TriangleIndices.Add(start);
                mesh.TriangleIndices.Add(start + b);
                mesh.TriangleIndices.Add(start + c);
            }
        }
    }
}
