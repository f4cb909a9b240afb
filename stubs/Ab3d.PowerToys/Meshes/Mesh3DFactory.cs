// Stand-in for Ab3d.PowerToys' Mesh3DFactory and ExtrudeTextureCoordinatesGenerationType, written from the program's calls.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Media3D;
using Ab3d.Utilities;

namespace Ab3d.Meshes
{
    public enum ExtrudeTextureCoordinatesGenerationType
    {
        Cylindrical,
        PlanarHorizontal
    }

    public static class Mesh3DFactory
    {
        // Extrudes the 2D outline (shape x on extrudeVector x shapeYVector, shape y on shapeYVector)
        // from modelOffset along extrudeVector. Faces are flat shaded; the callers replace the texture
        // coordinates, so none are generated.
        public static MeshGeometry3D CreateExtrudedMeshGeometry(IList<Point> positions, bool isSmooth, Vector3D modelOffset,
            Vector3D extrudeVector, Vector3D shapeYVector, ExtrudeTextureCoordinatesGenerationType textureCoordinatesGenerationType)
        {
            Vector3D yAxis = shapeYVector;
            yAxis.Normalize();
            Vector3D xAxis = Vector3D.CrossProduct(extrudeVector, shapeYVector);
            xAxis.Normalize();

            int n = positions.Count;
            var bottom = new Point3D[n];
            var top = new Point3D[n];
            double area = 0;
            for (int i = 0; i < n; i++)
            {
                Point p = positions[i], q = positions[(i + 1) % n];
                bottom[i] = (Point3D)modelOffset + xAxis * p.X + yAxis * p.Y;
                top[i] = bottom[i] + extrudeVector;
                area += p.X * q.Y - q.X * p.Y;
            }

            var mesh = new MeshGeometry3D();
            for (int i = 0; i < n; i++)
            {
                int j = (i + 1) % n;
                Vector d = positions[j] - positions[i];
                // For a counter-clockwise outline (positive area) the outward edge normal is (dy, -dx).
                Vector3D outward = (xAxis * d.Y - yAxis * d.X) * (area >= 0 ? 1 : -1);
                MeshUtils.AddFace(mesh, new[] { bottom[i], bottom[j], top[j], top[i] }, outward, null, null);
            }
            MeshUtils.AddFace(mesh, bottom, -extrudeVector, null, null);
            MeshUtils.AddFace(mesh, top, extrudeVector, null, null);
            return mesh;
        }
    }
}
