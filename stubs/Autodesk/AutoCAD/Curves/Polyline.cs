// Stand-in of the host's API (AutoCAD .NET, Autodesk.AutoCAD.DatabaseServices): the lightweight polyline
// (LWPOLYLINE) with bulged segments, in a plane parallel to XY at its elevation. Parameter i is vertex i,
// fractional along a segment (linear in length).
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum SegmentType
    {
        Line = 0,
        Arc = 1,
        Coincident = 2,
        Point = 3,
        Empty = 4
    }

    public partial class Polyline : Curve
    {
        private struct Vtx
        {
            public Point2d P;
            public double Bulge, StartWidth, EndWidth;
        }

        // Replaced, never changed in place, so that a shallow copy of the object keeps its own vertices.
        private Vtx[] v = new Vtx[0];
        private bool closed;
        private double elevation;

        public Polyline() { }
        public Polyline(int vertices) { }

        public int NumberOfVertices => v.Length;
        public override bool Closed { get => closed; set { AssertWriteEnabled(); closed = value; } }
        public double Elevation { get => elevation; set { AssertWriteEnabled(); elevation = value; } }
        /// <summary>
        /// The normal is fixed at the Z axis and cannot be set in this stub, unlike AutoCAD, where
        /// a polyline's Normal can be read and set and its plane may face any direction.
        /// </summary>
        public Vector3d Normal => Vector3d.ZAxis;

        public void AddVertexAt(int index, Point2d pt, double bulge, double startWidth, double endWidth)
        {
            if (index < 0 || index > v.Length) throw new ArgumentOutOfRangeException(nameof(index));
            AssertWriteEnabled();
            var list = new List<Vtx>(v);
            list.Insert(index, new Vtx { P = pt, Bulge = bulge, StartWidth = startWidth, EndWidth = endWidth });
            v = list.ToArray();
        }


        private void Check(int index)
        {
            if (index < 0 || index >= v.Length) throw new ArgumentOutOfRangeException(nameof(index));
        }

        private void Set(int index, Func<Vtx, Vtx> change)
        {
            Check(index);
            AssertWriteEnabled();
            var copy = (Vtx[])v.Clone();
            copy[index] = change(copy[index]);
            v = copy;
        }

        public Point2d GetPoint2dAt(int index) { Check(index); return v[index].P; }
        public Point3d GetPoint3dAt(int index) { Check(index); return new Point3d(v[index].P.X, v[index].P.Y, elevation); }
        public double GetBulgeAt(int index) { Check(index); return v[index].Bulge; }

        private int SegmentCount => v.Length < 2 ? (v.Length == 1 ? 1 : 0) : (closed ? v.Length : v.Length - 1);

        public double Length => SegsLength;

        internal override bool GeomClosed => closed;

        protected internal override bool IsSavedProperty(string name) => name == "Closed" || base.IsSavedProperty(name);

        /// <summary>Drawing file: Vertices (x,y list), Bulges, and StartWidths/EndWidths when a width is set.</summary>
        protected internal override void SaveExtra(DwgFields fields)
        {
            base.SaveExtra(fields);
            fields.SetList("Vertices", Array.ConvertAll(v, x => x.P));
            fields.SetList("Bulges", Array.ConvertAll(v, x => x.Bulge));
            if (Array.Exists(v, x => x.StartWidth != 0 || x.EndWidth != 0))
            {
                fields.SetList("StartWidths", Array.ConvertAll(v, x => x.StartWidth));
                fields.SetList("EndWidths", Array.ConvertAll(v, x => x.EndWidth));
            }
        }

        protected internal override void LoadExtra(DwgFields fields)
        {
            base.LoadExtra(fields);
            if (!fields.Has("Vertices")) return;
            List<Point2d> pts = fields.GetList<Point2d>("Vertices");
            List<double> bulges = fields.Has("Bulges") ? fields.GetList<double>("Bulges") : new List<double>();
            List<double> sw = fields.Has("StartWidths") ? fields.GetList<double>("StartWidths") : new List<double>();
            List<double> ew = fields.Has("EndWidths") ? fields.GetList<double>("EndWidths") : new List<double>();
            var list = new Vtx[pts.Count];
            for (int i = 0; i < pts.Count; i++)
                list[i] = new Vtx
                {
                    P = pts[i],
                    Bulge = i < bulges.Count ? bulges[i] : 0,
                    StartWidth = i < sw.Count ? sw[i] : 0,
                    EndWidth = i < ew.Count ? ew[i] : 0
                };
            v = list;
        }

        internal override CurveSeg[] GeomSegs()
        {
            if (v.Length == 0) return null;
            if (v.Length == 1) { var p = GetPoint3dAt(0); return new[] { CurveSeg.Line(p, p, 0, 0) }; }
            int n = SegmentCount;
            var segs = new CurveSeg[n];
            for (int i = 0; i < n; i++)
                segs[i] = CurveSeg.Bulge(GetPoint3dAt(i), GetPoint3dAt((i + 1) % v.Length), v[i].Bulge, Vector3d.ZAxis, i, i + 1);
            return segs;
        }

        public override double Area => v.Length < 2 ? 0 : Math.Abs(SignedArea(GeomSegs()));

        public SegmentType GetSegmentType(int index)
        {
            Check(index);
            if (v.Length == 1) return SegmentType.Point;
            if (!closed && index == v.Length - 1) return SegmentType.Empty;
            Point2d a = v[index].P, b = v[(index + 1) % v.Length].P;
            if (a.GetDistanceTo(b) < 1e-12) return SegmentType.Coincident;
            return v[index].Bulge == 0 ? SegmentType.Line : SegmentType.Arc;
        }



        private CurveSeg ArcSeg(int index)
        {
            if (GetSegmentType(index) != SegmentType.Arc) throw new InvalidOperationException("Segment " + index + " is not an arc.");
            return CurveSeg.Bulge(GetPoint3dAt(index), GetPoint3dAt((index + 1) % v.Length), v[index].Bulge, Vector3d.ZAxis, index, index + 1);
        }



        /// <summary>
        /// The stub keeps the polyline in a plane parallel to XY. It flattens each transformed
        /// vertex onto XY and takes the Z of the first transformed vertex as the new elevation. In
        /// AutoCAD, a transform that tilts the plane changes the polyline's Normal instead.
        /// </summary>
        public override void TransformBy(Matrix3d transform)
        {
            AssertWriteEnabled();
            bool mirror = transform[0, 0] * transform[1, 1] - transform[0, 1] * transform[1, 0] < 0;
            var copy = new Vtx[v.Length];
            double elev = new Point3d(0, 0, elevation).TransformBy(transform).Z;
            for (int i = 0; i < v.Length; i++)
            {
                Point3d p = GetPoint3dAt(i).TransformBy(transform);
                if (i == 0) elev = p.Z;
                copy[i] = v[i];
                copy[i].P = new Point2d(p.X, p.Y);
                if (mirror) copy[i].Bulge = -copy[i].Bulge;
            }
            v = copy;
            elevation = elev;
        }

        /// <summary>The segments as new lines and arcs (in no drawing) with the polyline's layer, colour and visibility.</summary>
        public override void Explode(DBObjectCollection entitySet)
        {
            if (entitySet == null) throw new ArgumentNullException(nameof(entitySet));
            if (v.Length < 2) return;
            foreach (var s in GeomSegs())
            {
                Entity e;
                if (!s.IsArc) e = new Line(s.A, s.B);
                else
                {
                    double a0 = Math.Atan2(s.A.Y - s.C.Y, s.A.X - s.C.X), a1 = Math.Atan2(s.B.Y - s.C.Y, s.B.X - s.C.X);
                    e = s.Sweep > 0 ? new Arc(s.C, s.R, a0, a1) : new Arc(s.C, s.R, a1, a0);
                }
                e.LayerId = LayerId;
                e.Color = Color;
                e.Visible = Visible;
                entitySet.Add(e);
            }
        }

        // ----- split -----

        internal override DBObjectCollection SplitAt(double[] parameters)
            => SplitByVertexParams(v.Length, closed, parameters, Sub);

        /// <summary>The open polyline from parameter a to b (b may pass the end of a closed polyline and wrap).</summary>
        private Polyline Sub(double a, double b)
        {
            int n = v.Length;
            var list = new List<Vtx>();
            double p = a;
            const double tol = 1e-9;
            while (p < b - tol)
            {
                int i = (int)Math.Floor(p + tol);
                double segEnd = Math.Min(i + 1, b);
                double frac = segEnd - p;
                var src = v[i % n];
                double bulge = src.Bulge == 0 ? 0 : Math.Tan(Math.Atan(src.Bulge) * frac);
                double w0 = src.StartWidth + (src.EndWidth - src.StartWidth) * (p - i);
                double w1 = src.StartWidth + (src.EndWidth - src.StartWidth) * (segEnd - i);
                list.Add(new Vtx { P = Pt2(p), Bulge = bulge, StartWidth = w0, EndWidth = w1 });
                p = segEnd;
            }
            list.Add(new Vtx { P = Pt2(b) });
            var pl = (Polyline)Clone();
            pl.v = list.ToArray();
            pl.closed = false;
            return pl;
        }

        private Point2d Pt2(double param)
        {
            int n = v.Length;
            if (closed && param >= n) param -= n;
            Point3d q = GetPointAtParameter(Math.Min(param, EndParam));
            return new Point2d(q.X, q.Y);
        }

        // ----- offset -----

        private sealed class OffSeg
        {
            public bool Arc;
            public Point2d A, B, C;       // offset ends, arc center
            public double R, Sweep;       // arc radius (offset) and original signed sweep
            public Vector2d Dir;          // line: original direction
            public double Sw, Ew;
        }

        /// <summary>
        /// The parallel polyline at offsetDist, to the right of the direction of travel when positive (outside of a
        /// counter-clockwise loop). Offset segments are joined at their intersections; segments that vanish are dropped.
        /// </summary>
        public override DBObjectCollection GetOffsetCurves(double offsetDist)
        {
            var res = new DBObjectCollection();
            if (v.Length < 2) return res;
            var segs = new List<OffSeg>();
            var all = GeomSegs();
            for (int i = 0; i < all.Length; i++)
            {
                var s = all[i];
                var src = v[i];
                if (s.A.DistanceTo(s.B) < 1e-12 && !s.IsArc) continue;
                Point2d a = new Point2d(s.A.X, s.A.Y), b = new Point2d(s.B.X, s.B.Y);
                if (!s.IsArc)
                {
                    Vector2d d = (b - a).GetNormal();
                    Vector2d right = new Vector2d(d.Y, -d.X) * offsetDist;
                    segs.Add(new OffSeg { A = a + right, B = b + right, Dir = b - a, Sw = src.StartWidth, Ew = src.EndWidth });
                }
                else
                {
                    Point2d c = new Point2d(s.C.X, s.C.Y);
                    double r = s.Sweep > 0 ? s.R + offsetDist : s.R - offsetDist;
                    if (r <= 1e-9 * Math.Max(1.0, s.R)) continue;
                    double k = r / s.R;
                    segs.Add(new OffSeg { Arc = true, C = c, R = r, Sweep = s.Sweep, A = c + (a - c) * k, B = c + (b - c) * k, Sw = src.StartWidth, Ew = src.EndWidth });
                }
            }
            if (segs.Count == 0) return res;

            double need = Math.Abs(offsetDist) * (1 - 1e-7) - 1e-9;

            // Join, drop vanished pieces, join again until stable.
            var original = new List<OffSeg>();
            foreach (var s in segs) original.Add(new OffSeg { Arc = s.Arc, A = s.A, B = s.B, C = s.C, R = s.R, Sweep = s.Sweep, Dir = s.Dir, Sw = s.Sw, Ew = s.Ew });
            List<OffSeg> cur = null;
            var alive = new List<OffSeg>(original);
            for (int round = 0; round <= original.Count; round++)
            {
                cur = new List<OffSeg>();
                foreach (var s in alive) cur.Add(new OffSeg { Arc = s.Arc, A = s.A, B = s.B, C = s.C, R = s.R, Sweep = s.Sweep, Dir = s.Dir, Sw = s.Sw, Ew = s.Ew });
                int m = cur.Count;
                int joins = closed ? m : m - 1;
                for (int j = 0; j < joins && m > 1; j++) Join(cur[j], cur[(j + 1) % m]);
                // A piece that turned round, or whose middle comes nearer than the distance, has vanished.
                int drop = -1;
                double worst = need;
                for (int j = 0; j < m && drop < 0; j++)
                {
                    var s = cur[j];
                    if (!s.Arc && (s.B - s.A).DotProduct(s.Dir) < 0) drop = j;
                    else if (s.Arc && NewSweep(s) - Math.Abs(s.Sweep) > Math.PI) drop = j;
                }
                for (int j = 0; j < m && drop < 0 && m > 1; j++)
                {
                    Point2d mid = MidOf(cur[j]);
                    ClosestParam(new Point3d(mid.X, mid.Y, elevation), false, out Point3d c);
                    double dist = mid.GetDistanceTo(new Point2d(c.X, c.Y));
                    if (dist < worst) { worst = dist; drop = -2 - j; }
                }
                if (drop <= -2) drop = -2 - drop;
                if (drop < 0) break;
                alive.RemoveAt(drop);
                if (alive.Count == 0) break;
            }
            if (cur == null || cur.Count == 0 || alive.Count == 0) return res;

            cur.RemoveAll(x => cur.Count > 1 && x.A.GetDistanceTo(x.B) <= 1e-9 * Math.Max(1.0, Math.Abs(x.A.X) + Math.Abs(x.A.Y)));
            var verts = new List<Vtx>();
            for (int j = 0; j < cur.Count; j++)
            {
                var s = cur[j];
                double bulge = s.Arc ? Math.Sign(s.Sweep) * Math.Tan(NewSweep(s) / 4) : 0;
                verts.Add(new Vtx { P = s.A, Bulge = bulge, StartWidth = s.Sw, EndWidth = s.Ew });
                bool last = j == cur.Count - 1;
                Point2d next = last ? (closed ? cur[0].A : s.B) : cur[j + 1].A;
                if (last && !closed) verts.Add(new Vtx { P = s.B });
                else if (s.B.GetDistanceTo(next) > 1e-9) verts.Add(new Vtx { P = s.B });
            }
            var pl = (Polyline)Clone();
            pl.v = verts.ToArray();
            // Every point of a true offset is at least the offset distance away from this polyline; a piece that comes
            // nearer is a collapsed or crossing part, and then there is no offset curve.
            foreach (var s in pl.GeomSegs())
                foreach (double t in new[] { 0, 0.25, 0.5, 0.75, 1 })
                {
                    Point3d q = s.At(t);
                    ClosestParam(q, false, out Point3d c);
                    // When any part of the result collapses or crosses, this stub gives back no
                    // curve at all. AutoCAD instead trims such parts and can return several
                    // separate offset curves.
                    if (new Point2d(q.X, q.Y).GetDistanceTo(new Point2d(c.X, c.Y)) < need) return res;
                }
            res.Add(pl);
            return res;
        }

        private static Point2d MidOf(OffSeg s)
        {
            if (!s.Arc) return new Point2d((s.A.X + s.B.X) / 2, (s.A.Y + s.B.Y) / 2);
            double a0 = Math.Atan2(s.A.Y - s.C.Y, s.A.X - s.C.X) + Math.Sign(s.Sweep) * NewSweep(s) / 2;
            return new Point2d(s.C.X + s.R * Math.Cos(a0), s.C.Y + s.R * Math.Sin(a0));
        }

        private static double NewSweep(OffSeg s)
        {
            double a0 = Math.Atan2(s.A.Y - s.C.Y, s.A.X - s.C.X), a1 = Math.Atan2(s.B.Y - s.C.Y, s.B.X - s.C.X);
            double d = NormAngle(s.Sweep > 0 ? a1 - a0 : a0 - a1);
            if (d < 1e-12 && Math.Abs(s.Sweep) > Math.PI) d = 2 * Math.PI;
            return d;
        }

        /// <summary>Moves the end of s and the start of t to the intersection of their extensions nearest their joint.</summary>
        private static void Join(OffSeg s, OffSeg t)
        {
            if (s.B.GetDistanceTo(t.A) <= 1e-9 * Math.Max(1.0, Math.Abs(s.B.X) + Math.Abs(s.B.Y)))
            {
                t.A = s.B;
                return;
            }
            Point2d refPt = new Point2d((s.B.X + t.A.X) / 2, (s.B.Y + t.A.Y) / 2);
            Point2d? best = null;
            double bestD = double.MaxValue;
            foreach (var p in Cross(s, t))
            {
                double d = p.GetDistanceTo(refPt);
                if (d < bestD) { bestD = d; best = p; }
            }
            if (best.HasValue) { s.B = best.Value; t.A = best.Value; }
        }

        private static IEnumerable<Point2d> Cross(OffSeg s, OffSeg t)
        {
            if (!s.Arc && !t.Arc)
            {
                Vector2d d1 = s.B - s.A, d2 = t.B - t.A;
                double den = d1.X * d2.Y - d1.Y * d2.X;
                if (Math.Abs(den) <= 1e-12 * d1.Length * d2.Length) yield break;
                Vector2d e = t.A - s.A;
                double u = (e.X * d2.Y - e.Y * d2.X) / den;
                yield return s.A + d1 * u;
                yield break;
            }
            if (s.Arc && t.Arc)
            {
                double dx = t.C.X - s.C.X, dy = t.C.Y - s.C.Y, d = Math.Sqrt(dx * dx + dy * dy);
                if (d < 1e-12) yield break;
                double a = (s.R * s.R - t.R * t.R + d * d) / (2 * d);
                double h2 = s.R * s.R - a * a;
                if (h2 < -1e-9 * s.R * s.R) yield break;
                double h = h2 > 0 ? Math.Sqrt(h2) : 0;
                double mx = s.C.X + a * dx / d, my = s.C.Y + a * dy / d;
                yield return new Point2d(mx + h * dy / d, my - h * dx / d);
                yield return new Point2d(mx - h * dy / d, my + h * dx / d);
                yield break;
            }
            OffSeg ln = s.Arc ? t : s, arc = s.Arc ? s : t;
            Vector2d dl = ln.B - ln.A, f = ln.A - arc.C;
            double qa = dl.DotProduct(dl), qb = 2 * f.DotProduct(dl), qc = f.DotProduct(f) - arc.R * arc.R;
            double disc = qb * qb - 4 * qa * qc;
            if (qa == 0 || disc < -1e-9 * Math.Max(qb * qb, 1e-300)) yield break;
            double sq = disc > 0 ? Math.Sqrt(disc) : 0;
            yield return ln.A + dl * ((-qb - sq) / (2 * qa));
            yield return ln.A + dl * ((-qb + sq) / (2 * qa));
        }
    }
}
