// Stand-in of the host's API (Civil 3D): the triangulation behind a TIN surface. A plain
// Delaunay triangulation (Bowyer-Watson) of the surface's points in plan, with linear
// interpolation of elevations inside each triangle.
using System;
using System.Collections.Generic;

namespace Autodesk.Civil.DatabaseServices
{
    internal sealed partial class TinMesh
    {
        internal readonly List<double[]> Points = new List<double[]>();   // {x, y, z}
        internal readonly List<int[]> Triangles = new List<int[]>();      // vertex indices, counter-clockwise

        /// <summary>Triangulates the points (points with the same plan position keep the last elevation given).</summary>
        internal static TinMesh Build(IEnumerable<double[]> source)
        {
            var mesh = new TinMesh();
            var byXY = new Dictionary<(double, double), int>();
            foreach (var p in source)
            {
                var key = (Math.Round(p[0], 8), Math.Round(p[1], 8));
                if (byXY.TryGetValue(key, out int at)) { mesh.Points[at] = new[] { p[0], p[1], p[2] }; continue; }
                byXY[key] = mesh.Points.Count;
                mesh.Points.Add(new[] { p[0], p[1], p[2] });
            }
            mesh.Triangulate();
            return mesh;
        }

        void Triangulate()
        {
            int n = Points.Count;
            if (n < 3) return;
            double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
            foreach (var p in Points)
            {
                minX = Math.Min(minX, p[0]); minY = Math.Min(minY, p[1]);
                maxX = Math.Max(maxX, p[0]); maxY = Math.Max(maxY, p[1]);
            }
            double d = Math.Max(maxX - minX, maxY - minY);
            if (d == 0) return;
            double mx = (minX + maxX) / 2, my = (minY + maxY) / 2;
            // Work on coordinates relative to the centre, with a super triangle far around them.
            var xs = new List<double>(); var ys = new List<double>();
            foreach (var p in Points) { xs.Add(p[0] - mx); ys.Add(p[1] - my); }
            xs.Add(-2000 * d); ys.Add(-1000 * d);
            xs.Add(2000 * d); ys.Add(-1000 * d);
            xs.Add(0); ys.Add(2000 * d);

            var tris = new List<Tri> { new Tri(n, n + 1, n + 2, xs, ys) };
            for (int i = 0; i < n; i++)
            {
                double px = xs[i], py = ys[i];
                var bad = new List<Tri>();
                foreach (var t in tris) if (t.InCircle(px, py)) bad.Add(t);
                // The hole's boundary: edges of the bad triangles not shared by two of them.
                var edges = new Dictionary<(int, int), int>();
                foreach (var t in bad)
                {
                    foreach (var e in new[] { (t.A, t.B), (t.B, t.C), (t.C, t.A) })
                    {
                        var k = e.Item1 < e.Item2 ? e : (e.Item2, e.Item1);
                        edges[k] = edges.TryGetValue(k, out int c) ? c + 1 : 1;
                    }
                }
                var badSet = new HashSet<Tri>(bad);
                tris.RemoveAll(badSet.Contains);
                foreach (var t in bad)
                {
                    foreach (var e in new[] { (t.A, t.B), (t.B, t.C), (t.C, t.A) })
                    {
                        var k = e.Item1 < e.Item2 ? e : (e.Item2, e.Item1);
                        if (edges[k] == 1)
                        {
                            tris.Add(new Tri(e.Item1, e.Item2, i, xs, ys));
                        }
                    }
                }
            }
            foreach (var t in tris)
            {
                if (t.A >= n || t.B >= n || t.C >= n) continue;
                Triangles.Add(new[] { t.A, t.B, t.C });
            }
        }

        /// <summary>Elevation at (x, y) by linear interpolation in the triangle that holds it; false outside the surface.</summary>
        internal bool TryElevationAt(double x, double y, out double z)
        {
            foreach (var t in Triangles)
            {
                var a = Points[t[0]]; var b = Points[t[1]]; var c = Points[t[2]];
                double det = (b[1] - c[1]) * (a[0] - c[0]) + (c[0] - b[0]) * (a[1] - c[1]);
                if (det == 0) continue;
                double l1 = ((b[1] - c[1]) * (x - c[0]) + (c[0] - b[0]) * (y - c[1])) / det;
                double l2 = ((c[1] - a[1]) * (x - c[0]) + (a[0] - c[0]) * (y - c[1])) / det;
                double l3 = 1 - l1 - l2;
                const double tol = -1e-9;
                if (l1 >= tol && l2 >= tol && l3 >= tol)
                {
                    z = l1 * a[2] + l2 * b[2] + l3 * c[2];
                    return true;
                }
            }
            z = 0;
            return false;
        }

        sealed partial class Tri
        {
            internal readonly int A, B, C;
            internal readonly double Area2, Cx, Cy, R2;

            internal Tri(int a, int b, int c, List<double> xs, List<double> ys)
            {
                double area2 = (xs[b] - xs[a]) * (ys[c] - ys[a]) - (ys[b] - ys[a]) * (xs[c] - xs[a]);
                if (area2 < 0) { int s = b; b = c; c = s; area2 = -area2; }
                A = a; B = b; C = c; Area2 = area2;
                double ax = xs[a], ay = ys[a], bx = xs[b], by = ys[b], cx = xs[c], cy = ys[c];
                double d = 2 * (ax * (by - cy) + bx * (cy - ay) + cx * (ay - by));
                if (d == 0) { Cx = Cy = 0; R2 = double.PositiveInfinity; return; }
                double a2 = ax * ax + ay * ay, b2 = bx * bx + by * by, c2 = cx * cx + cy * cy;
                Cx = (a2 * (by - cy) + b2 * (cy - ay) + c2 * (ay - by)) / d;
                Cy = (a2 * (cx - bx) + b2 * (ax - cx) + c2 * (bx - ax)) / d;
                R2 = (ax - Cx) * (ax - Cx) + (ay - Cy) * (ay - Cy);
            }

            internal bool InCircle(double x, double y) => (x - Cx) * (x - Cx) + (y - Cy) * (y - Cy) < R2 * (1 + 1e-12);
        }
    }
}
