// Stand-in for Ab3d.PowerToys' ReaderObj and its GetName extension, written from the program's calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Media.Media3D;

namespace Ab3d
{
    // Reads the vertices, faces and named groups (o / g) of an .obj file; materials and texture
    // coordinates are not read, every part gets the default material.
    public class ReaderObj
    {
        public bool IgnoreErrors { get; set; }
        public List<string> Errors { get; private set; } = new List<string>();
        public Dictionary<string, Model3D> NamedObjects { get; private set; } = new Dictionary<string, Model3D>();

        /// <summary>
        /// texturesPath is ignored in this stub. In Ab3d.PowerToys it is the folder where the
        /// reader looks for the texture files the model refers to.
        /// </summary>
        public Model3D ReadModel3D(string fileName, string texturesPath, Material defaultMaterial)
        {
            Errors = new List<string>();
            NamedObjects = new Dictionary<string, Model3D>();
            var vertices = new List<Point3D>();
            var root = new Model3DGroup();
            MeshGeometry3D mesh = null;
            string name = null;
            int lineNumber = 0;

            foreach (string line in File.ReadLines(fileName))
            {
                lineNumber++;
                string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0)
                    continue;
                try
                {
                    // Normal lines (vn) are skipped too, so no mesh here takes normals from the
                    // file and WPF computes them. The Ab3d.PowerToys reader uses the file's
                    // normals when it has them.
                    if (parts[0] == "v")
                    {
                        vertices.Add(new Point3D(Number(parts[1]), Number(parts[2]), Number(parts[3])));
                    }
                    else if (parts[0] == "o" || parts[0] == "g")
                    {
                        mesh = null;
                        name = parts.Length > 1 ? string.Join(" ", parts, 1, parts.Length - 1) : null;
                    }
                    else if (parts[0] == "f")
                    {
                        var face = new List<Point3D>();
                        for (int i = 1; i < parts.Length; i++)
                        {
                            int index = int.Parse(parts[i].Split('/')[0], CultureInfo.InvariantCulture);
                            face.Add(vertices[index < 0 ? vertices.Count + index : index - 1]);
                        }

                        if (mesh == null)
                        {
                            mesh = new MeshGeometry3D();
                            var model = new GeometryModel3D(mesh, defaultMaterial);
                            root.Children.Add(model);
                            if (name != null)
                            {
                                model.SetName(name);
                                NamedObjects[name] = model;
                            }
                        }

                        int first = mesh.Positions.Count;
                        foreach (Point3D p in face)
                            mesh.Positions.Add(p);
                        for (int i = 2; i < face.Count; i++)
                        {
                            mesh.TriangleIndices.Add(first);
                            mesh.TriangleIndices.Add(first + i - 1);
                            mesh.TriangleIndices.Add(first + i);
                        }
                    }
                }
                catch (Exception ex) when (IgnoreErrors)
                {
                    Errors.Add("Line " + lineNumber + ": " + ex.Message);
                }
            }
            return root;
        }

        private static double Number(string text)
        {
            return double.Parse(text, CultureInfo.InvariantCulture);
        }
    }

    public static class Model3DExtensions
    {
        private static readonly ConditionalWeakTable<Model3D, string> names = new ConditionalWeakTable<Model3D, string>();

        public static string GetName(this Model3D model)
        {
            string name;
            return names.TryGetValue(model, out name) ? name : null;
        }

        internal static void SetName(this Model3D model, string name)
        {
            names.AddOrUpdate(model, name);
        }
    }
}
