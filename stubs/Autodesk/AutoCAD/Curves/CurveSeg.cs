// Stand-in of the host's API (AutoCAD .NET): internal geometry of the stand-in's curves. Every curve is a chain of
// pieces (straight segments and circular arcs); each piece covers a range of the curve's parameter, linear in length.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    internal sealed class CurveSeg
    {
        public bool IsArc;
        public Point3d A, B;          // start and end
        public Point3d C;             // arc: center
        public double R;              // arc: radius
        public Vector3d U, V, N;      // arc: unit vector center->start, N x U, normal
        public double Sweep;          // arc: signed sweep about N
        public double P0, P1;         // curve parameters at A and B

        internal const double Eps = 1e-9;

        public static CurveSeg Line(Point3d a, Point3d b, double p0, double p1) =>
            new CurveSeg { IsArc = false, A = a, B = b, P0 = p0, P1 = p1 };

        /// <summary>Arc from center, radius, normal, the unit vector to its start and its signed sweep.</summary>
        public static CurveSeg Arc(Point3d c, double r, Vector3d n, Vector3d u, double sweep, double p0, double p1)
        {
            var s = new CurveSeg { IsArc = true, C = c, R = r, N = n.GetNormal(), P0 = p0, P1 = p1, Sweep = sweep };
            s.U = u.GetNormal();
            s.V = s.N.CrossProduct(s.U);
            s.A = s.At(0);
            s.B = s.At(1);
            return s;
        }

        /// <summary>The arc of a polyline segment from a to b with a bulge, in the plane of normal n.</summary>
        public static CurveSeg Bulge(Point3d a, Point3d b, double bulge, Vector3d n, double p0, double p1)
        {
            Vector3d chord = b - a;
            double len = chord.Length;
            if (bulge == 0 || len < 1e-14) return Line(a, b, p0, p1);
            Vector3d left = n.CrossProduct(chord).GetNormal();
            double h = (1 - bulge * bulge) / (2 * bulge) * len / 2;
            Point3d c = a + chord * 0.5 + left * h;
            double r = len * (1 + bulge * bulge) / (4 * Math.Abs(bulge));
            var s = Arc(c, r, n, a - c, 4 * Math.Atan(bulge), p0, p1);
            s.A = a; s.B = b;
            return s;
        }

        public double Length => IsArc ? R * Math.Abs(Sweep) : A.DistanceTo(B);
        public double Span => P1 - P0;

        public Point3d At(double t)
        {
            if (!IsArc) return A + (B - A) * t;
            double a = Sweep * t;
            return C + U * (R * Math.Cos(a)) + V * (R * Math.Sin(a));
        }

        /// <summary>Derivative of the point with respect to the local parameter t (0..1).</summary>
        public Vector3d DerivT(double t)
        {
            if (!IsArc) return B - A;
            double a = Sweep * t;
            return (U * (-Math.Sin(a)) + V * Math.Cos(a)) * (R * Sweep);
        }

        public double LocalOf(double param) => Span == 0 ? 0 : (param - P0) / Span;
        public double ParamOf(double t) => P0 + t * Span;

        /// <summary>Local parameter (possibly outside 0..1) of a point on the arc's circle, 0..2pi/|sweep| going forward.</summary>
        private double ArcT(Point3d p)
        {
            Vector3d w = p - C;
            double x = w.DotProduct(U), y = w.DotProduct(V);
            if (Math.Abs(x) < 1e-300 && Math.Abs(y) < 1e-300) return 0;
            double a = Math.Atan2(y, x) * Math.Sign(Sweep);
            if (a < 0) a += 2 * Math.PI;
            return a / Math.Abs(Sweep);
        }

        /// <summary>Whether local parameter t is on the piece, allowing extension before its start / after its end.</summary>
        public bool Accepts(ref double t, bool before, bool after)
        {
            const double tol = Eps;
            if (IsArc)
            {
                // t in [0, 2pi/|sweep|): beyond the end the circle continues; near the full turn it is before the start.
                double full = 2 * Math.PI / Math.Abs(Sweep);
                if (t <= 1 + tol) { if (t > 1) t = 1; return true; }
                if (t >= full - tol) { t = 0; return true; }
                if (before || after)
                {
                    if (after && (!before || t - 1 <= full - t)) return true;
                    t -= full;
                    return true;
                }
                return false;
            }
            if (t < -tol) return before;
            if (t > 1 + tol) return after;
            t = Math.Max(0, Math.Min(1, t));
            return true;
        }

        /// <summary>Closest point of the piece to p (optionally extended); returns the local parameter.</summary>
        public double Closest(Point3d p, bool before, bool after, out Point3d q)
        {
            double t;
            if (!IsArc)
            {
                Vector3d d = B - A;
                double l2 = d.LengthSqrd;
                t = l2 == 0 ? 0 : (p - A).DotProduct(d) / l2;
                if (t < 0 && !before) t = 0;
                if (t > 1 && !after) t = 1;
                q = At(t);
                return t;
            }
            t = ArcT(p);
            if (!Accepts(ref t, before, after))
            {
                Point3d pa = A, pb = B;
                t = p.DistanceTo(pa) <= p.DistanceTo(pb) ? 0 : 1;
            }
            q = At(t);
            return t;
        }

        /// <summary>Closest point of the piece to p when distances are measured perpendicular to dir (projection along dir).</summary>
        public double ClosestAlong(Point3d p, Vector3d dir, bool before, bool after, out Point3d q)
        {
            Vector3d d = dir.GetNormal();
            Vector3d Proj(Vector3d v) => v - d * v.DotProduct(d);
            if (!IsArc)
            {
                Vector3d e = Proj(B - A);
                double l2 = e.LengthSqrd;
                double t = l2 < 1e-24 ? 0 : Proj(p - A).DotProduct(e) / l2;
                if (t < 0 && !before) t = 0;
                if (t > 1 && !after) t = 1;
                q = At(t);
                return t;
            }
            if (N.IsParallelTo(d)) return Closest(p, before, after, out q);
            // Tilted arc: sample and refine.
            double best = 0, bestD = double.MaxValue;
            const int n = 256;
            for (int i = 0; i <= n; i++)
            {
                double t = (double)i / n;
                double dd = Proj(At(t) - p).Length;
                if (dd < bestD) { bestD = dd; best = t; }
            }
            double lo = Math.Max(0, best - 1.0 / n), hi = Math.Min(1, best + 1.0 / n);
            for (int k = 0; k < 60; k++)
            {
                double m1 = lo + (hi - lo) / 3, m2 = hi - (hi - lo) / 3;
                if (Proj(At(m1) - p).Length < Proj(At(m2) - p).Length) hi = m2; else lo = m1;
            }
            best = (lo + hi) / 2;
            q = At(best);
            return best;
        }

        /// <summary>Extreme points for the bounding box.</summary>
        public IEnumerable<Point3d> BoxPoints()
        {
            yield return A;
            yield return B;
            if (!IsArc) yield break;
            for (int k = 0; k < 3; k++)
            {
                double uk = k == 0 ? U.X : k == 1 ? U.Y : U.Z;
                double vk = k == 0 ? V.X : k == 1 ? V.Y : V.Z;
                if (Math.Abs(uk) < 1e-15 && Math.Abs(vk) < 1e-15) continue;
                double a0 = Math.Atan2(vk, uk);
                foreach (double a in new[] { a0, a0 + Math.PI })
                {
                    Point3d pt = C + U * (R * Math.Cos(a)) + V * (R * Math.Sin(a));
                    double t = ArcT(pt);
                    if (t <= 1) yield return pt;
                }
            }
        }

        // ----- intersections in the XY plane (the curves of the callers lie in planes parallel to it) -----

        /// <summary>Intersections of two pieces in plan. Returns pairs of local parameters (t on this, u on other).</summary>
        public static List<(double t, double u)> Intersect(CurveSeg s1, CurveSeg s2)
        {
            var res = new List<(double, double)>();
            if (!s1.IsArc && !s2.IsArc)
            {
                double x1 = s1.A.X, y1 = s1.A.Y, dx1 = s1.B.X - x1, dy1 = s1.B.Y - y1;
                double x2 = s2.A.X, y2 = s2.A.Y, dx2 = s2.B.X - x2, dy2 = s2.B.Y - y2;
                double den = dx1 * dy2 - dy1 * dx2;
                double l1 = Math.Sqrt(dx1 * dx1 + dy1 * dy1), l2 = Math.Sqrt(dx2 * dx2 + dy2 * dy2);
                if (l1 == 0 || l2 == 0 || Math.Abs(den) <= 1e-12 * l1 * l2) return res;
                double ex = x2 - x1, ey = y2 - y1;
                double t = (ex * dy2 - ey * dx2) / den;
                double u = (ex * dy1 - ey * dx1) / den;
                res.Add((t, u));
                return res;
            }
            if (s1.IsArc && s2.IsArc)
            {
                foreach (var p in CircleCircle(s1.C, s1.R, s2.C, s2.R))
                    res.Add((s1.ArcT(Lift(p, s1)), s2.ArcT(Lift(p, s2))));
                return res;
            }
            bool swap = s1.IsArc;
            CurveSeg ln = swap ? s2 : s1, arc = swap ? s1 : s2;
            double ax = ln.A.X, ay = ln.A.Y, dx = ln.B.X - ax, dy = ln.B.Y - ay;
            double fx = ax - arc.C.X, fy = ay - arc.C.Y;
            double qa = dx * dx + dy * dy;
            if (qa == 0) return res;
            double qb = 2 * (fx * dx + fy * dy), qc = fx * fx + fy * fy - arc.R * arc.R;
            double disc = qb * qb - 4 * qa * qc;
            double scale = Math.Max(qb * qb, Math.Abs(4 * qa * qc));
            var ts = new List<double>();
            if (disc < -1e-12 * scale) return res;
            if (disc <= 1e-12 * scale) ts.Add(-qb / (2 * qa));
            else
            {
                double sq = Math.Sqrt(disc);
                ts.Add((-qb - sq) / (2 * qa));
                ts.Add((-qb + sq) / (2 * qa));
            }
            foreach (double tl in ts)
            {
                var p = new Point3d(ax + tl * dx, ay + tl * dy, 0);
                double ta = arc.ArcT(Lift(p, arc));
                res.Add(swap ? (ta, tl) : (tl, ta));
            }
            return res;
        }

        private static Point3d Lift(Point3d p, CurveSeg arc) => new Point3d(p.X, p.Y, arc.C.Z);

        private static IEnumerable<Point3d> CircleCircle(Point3d c1, double r1, Point3d c2, double r2)
        {
            double dx = c2.X - c1.X, dy = c2.Y - c1.Y;
            double d = Math.Sqrt(dx * dx + dy * dy);
            double tol = 1e-10 * Math.Max(1.0, r1 + r2);
            if (d < tol) yield break;                       // concentric
            if (d > r1 + r2 + tol || d < Math.Abs(r1 - r2) - tol) yield break;
            double a = (r1 * r1 - r2 * r2 + d * d) / (2 * d);
            double h2 = r1 * r1 - a * a;
            double h = h2 > 0 ? Math.Sqrt(h2) : 0;
            double mx = c1.X + a * dx / d, my = c1.Y + a * dy / d;
            if (h <= tol) { yield return new Point3d(mx, my, 0); yield break; }
            yield return new Point3d(mx + h * dy / d, my - h * dx / d, 0);
            yield return new Point3d(mx - h * dy / d, my + h * dx / d, 0);
        }
    }
}
