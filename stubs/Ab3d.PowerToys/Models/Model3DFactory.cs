// Stand-in for Ab3d.PowerToys' Model3DFactory, written from the program's calls.
using System;
using System.Windows;
using System.Windows.Media.Media3D;
using Ab3d.Utilities;

namespace Ab3d.Models
{
    public static class Model3DFactory
    {
        // A closed cylinder standing on bottomCenter along +Y, textured on the side and on both caps.
        public static Model3D CreateCylinder(Point3D bottomCenter, double radius, double height, int segments, bool isSmooth, Material material)
        {
            var mesh = new MeshGeometry3D();
            var up = new Vector3D(0, height, 0);
            var bottomCap = new Point3D[segments];
            var topCap = new Point3D[segments];
            var capTexture = new Point[segments];
            for (int k = 0; k < segments; k++)
            {
                double a0 = 2 * Math.PI * k / segments, a1 = 2 * Math.PI * (k + 1) / segments, mid = (a0 + a1) / 2;
                Vector3D r0 = new Vector3D(Math.Cos(a0), 0, Math.Sin(a0)), r1 = new Vector3D(Math.Cos(a1), 0, Math.Sin(a1));
                Point3D b0 = bottomCenter + r0 * radius, b1 = bottomCenter + r1 * radius;
                Vector3D[] normals = isSmooth ? new[] { r0, r1, r1, r0 } : null;
                double u0 = (double)k / segments, u1 = (double)(k + 1) / segments;
                MeshUtils.AddFace(mesh, new[] { b0, b1, b1 + up, b0 + up }, new Vector3D(Math.Cos(mid), 0, Math.Sin(mid)), normals,
                    new[] { new Point(u0, 1), new Point(u1, 1), new Point(u1, 0), new Point(u0, 0) });
                bottomCap[k] = b0;
                topCap[k] = b0 + up;
                capTexture[k] = new Point(0.5 + 0.5 * r0.X, 0.5 + 0.5 * r0.Z);
            }
            MeshUtils.AddFace(mesh, bottomCap, new Vector3D(0, -1, 0), null, capTexture);
            MeshUtils.AddFace(mesh, topCap, new Vector3D(0, 1, 0), null, capTexture);
            return new GeometryModel3D(mesh, material);
        }
    }
}
