// Stand-in of the host's API (AutoCAD .NET, Autodesk.AutoCAD.DatabaseServices): the members of Curve.
// Every member is virtual and works from the curve's pieces (GeomSegs), so a curve class only has to give its
// pieces; classes of other parts of the stand-in (alignments, feature lines...) may override any member.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public abstract partial class Curve
    {
        internal CurveSeg[] Segs()
        {
            CurveSeg[] s = GeomSegs();
            if (s == null || s.Length == 0) throw new InvalidOperationException(GetType().Name + " has no geometry.");
            return s;
        }

        /// <summary>The length of the curve's pieces; 0 when it has none.</summary>
        internal double SegsLength => GeomSegs()?.Sum(x => x.Length) ?? 0;

        public virtual Point3d StartPoint
        {
            get => Segs()[0].A;
            set => throw new NotSupportedException(GetType().Name + " cannot set its start point.");
        }

        public virtual Point3d EndPoint
        {
            get { var s = Segs(); return s[s.Length - 1].B; }
            set => throw new NotSupportedException(GetType().Name + " cannot set its end point.");
        }

        public virtual double StartParam => Segs()[0].P0;
        public virtual double EndParam { get { var s = Segs(); return s[s.Length - 1].P1; } }

        public virtual bool Closed
        {
            get => GeomClosed;
            set => throw new NotSupportedException(GetType().Name + " cannot be opened or closed.");
        }

        /// <summary>Area enclosed by the curve (closed as if by its chord), in its plane.</summary>
        public virtual double Area => Math.Abs(SignedArea(Segs()));

        internal static double SignedArea(CurveSeg[] segs)
        {
            // Plan area: shoelace over the pieces' chords plus the circular segments of arcs.
            double a = 0;
            Point3d first = segs[0].A, last = segs[segs.Length - 1].B;
            foreach (var s in segs)
            {
                a += (s.A.X * s.B.Y - s.B.X * s.A.Y) / 2;
                if (s.IsArc)
                {
                    double th = Math.Abs(s.Sweep);
                    double seg = s.R * s.R / 2 * (th - Math.Sin(th));
                    // Counter-clockwise in plan (normal and sweep agree with +Z) bulges to the right of the chord.
                    double sense = Math.Sign(s.Sweep) * Math.Sign(s.N.Z);
                    a += sense * seg;
                }
            }
            a += (last.X * first.Y - first.X * last.Y) / 2;
            return a;
        }

        private CurveSeg SegAtParam(double param, out double t)
        {
            var segs = Segs();
            double lo = segs[0].P0, hi = segs[segs.Length - 1].P1;
            double tol = 1e-9 * Math.Max(1.0, Math.Abs(hi - lo));
            if (param < lo - tol || param > hi + tol) throw new ArgumentOutOfRangeException(nameof(param), "The parameter is off the curve.");
            foreach (var s in segs)
            {
                if (param <= s.P1 + tol && param >= s.P0 - tol && (param < s.P1 || s == segs[segs.Length - 1]))
                {
                    t = Math.Max(0, Math.Min(1, s.LocalOf(param)));
                    return s;
                }
            }
            var e = segs[segs.Length - 1];
            t = 1;
            return e;
        }

        public virtual Point3d GetPointAtParameter(double value)
        {
            var s = SegAtParam(value, out double t);
            return s.At(t);
        }

        public virtual double GetParameterAtPoint(Point3d point)
        {
            double param = ClosestParam(point, false, out Point3d q);
            double tol = 1e-6 * Math.Max(1.0, Math.Abs(point.X) + Math.Abs(point.Y) + Math.Abs(point.Z));
            if (q.DistanceTo(point) > tol) throw new ArgumentException("The point is not on the curve.");
            return param;
        }

        public virtual double GetDistanceAtParameter(double value)
        {
            var segs = Segs();
            var s = SegAtParam(value, out double t);
            double d = 0;
            foreach (var x in segs)
            {
                if (x == s) return d + x.Length * t;
                d += x.Length;
            }
            return d;
        }

        public virtual double GetParameterAtDistance(double dist)
        {
            var segs = Segs();
            double total = segs.Sum(x => x.Length);
            double tol = 1e-9 * Math.Max(1.0, total);
            if (dist < -tol || dist > total + tol) throw new ArgumentOutOfRangeException(nameof(dist), "The distance is off the curve.");
            double d = 0;
            foreach (var x in segs)
            {
                double l = x.Length;
                if (dist <= d + l || x == segs[segs.Length - 1])
                {
                    double t = l == 0 ? 0 : Math.Max(0, Math.Min(1, (dist - d) / l));
                    return x.ParamOf(t);
                }
                d += l;
            }
            return segs[segs.Length - 1].P1;
        }

        public virtual Point3d GetPointAtDist(double value) => GetPointAtParameter(GetParameterAtDistance(value));

        /// <summary>Derivative of the point with respect to the parameter (the tangent, pointing forward).</summary>
        public virtual Vector3d GetFirstDerivative(double value)
        {
            var s = SegAtParam(value, out double t);
            Vector3d d = s.DerivT(t);
            return s.Span == 0 ? d : d / s.Span;
        }

        public virtual Vector3d GetFirstDerivative(Point3d point) => GetFirstDerivative(GetParameterAtPoint(point));

        internal double ClosestParam(Point3d point, bool extend, out Point3d closest)
        {
            var segs = Segs();
            bool ext = extend && !GeomClosed;
            double bestD = double.MaxValue, bestP = 0;
            closest = segs[0].A;
            for (int i = 0; i < segs.Length; i++)
            {
                double t = segs[i].Closest(point, ext && i == 0, ext && i == segs.Length - 1, out Point3d q);
                double d = q.DistanceTo(point);
                if (d < bestD - 1e-12) { bestD = d; bestP = segs[i].ParamOf(t); closest = q; }
            }
            return bestP;
        }

        public virtual Point3d GetClosestPointTo(Point3d givenPoint, bool extend)
        {
            ClosestParam(givenPoint, extend, out Point3d q);
            return q;
        }

        /// <summary>Closest point when distances are measured perpendicular to direction (the curve seen along it).</summary>
        public virtual Point3d GetClosestPointTo(Point3d givenPoint, Vector3d direction, bool extend)
        {
            var segs = Segs();
            bool ext = extend && !GeomClosed;
            Vector3d d = direction.GetNormal();
            double bestD = double.MaxValue;
            Point3d best = segs[0].A;
            for (int i = 0; i < segs.Length; i++)
            {
                segs[i].ClosestAlong(givenPoint, d, ext && i == 0, ext && i == segs.Length - 1, out Point3d q);
                Vector3d w = q - givenPoint;
                double dist = (w - d * w.DotProduct(d)).Length;
                if (dist < bestD - 1e-12) { bestD = dist; best = q; }
            }
            return best;
        }

        /// <summary>Splits the curve at the given points (each taken at its closest point on the curve).</summary>
        public virtual DBObjectCollection GetSplitCurves(Point3dCollection points)
        {
            var ps = new List<double>();
            foreach (Point3d p in points) ps.Add(ClosestParam(p, false, out _));
            return SplitAt(SplitParams(ps));
        }

        /// <summary>Sorted, distinct split parameters; for an open curve those at its ends are dropped.</summary>
        internal double[] SplitParams(IEnumerable<double> ps)
        {
            double lo = StartParam, hi = EndParam;
            double tol = 1e-9 * Math.Max(1.0, Math.Abs(hi - lo));
            var list = new List<double>();
            foreach (double p0 in ps.OrderBy(x => x))
            {
                double p = p0;
                if (GeomClosed && Math.Abs(p - hi) <= tol) p = lo;
                if (!GeomClosed && (p <= lo + tol || p >= hi - tol)) continue;
                if (list.Any(x => Math.Abs(x - p) <= tol)) continue;
                list.Add(p);
            }
            list.Sort();
            return list.ToArray();
        }

        /// <summary>The pieces between the sorted split parameters (for a closed curve, wrapping through its start).</summary>
        internal virtual DBObjectCollection SplitAt(double[] parameters)
        {
            throw new NotSupportedException(GetType().Name + " cannot be split.");
        }

        /// <summary>
        /// SplitAt for a curve whose parameter runs over its n vertices: the pieces between the split parameters,
        /// each made by sub(from, to) (to may pass the end of a closed curve and wrap).
        /// </summary>
        internal static DBObjectCollection SplitByVertexParams(int n, bool closed, double[] parameters, Func<double, double, DBObject> sub)
        {
            var res = new DBObjectCollection();
            if (n < 2) { res.Add(sub(0, 0)); return res; }
            if (!closed)
            {
                double prev = 0;
                foreach (double p in parameters) { res.Add(sub(prev, p)); prev = p; }
                res.Add(sub(prev, n - 1));
                return res;
            }
            if (parameters.Length == 0) { res.Add(sub(0, n)); return res; }
            for (int i = 0; i < parameters.Length; i++)
            {
                double a = parameters[i];
                double b = i + 1 < parameters.Length ? parameters[i + 1] : parameters[0] + n;
                res.Add(sub(a, b));
            }
            return res;
        }

        /// <summary>Parallel copies at the given distance: positive to the right of the direction of travel
        /// (outside for a counter-clockwise loop; a larger radius for arcs and circles).</summary>
        public virtual DBObjectCollection GetOffsetCurves(double offsetDist)
        {
            throw new NotSupportedException(GetType().Name + " cannot be offset.");
        }

        /// <summary>Start/end points and Closed are derived from the geometry: not written to the drawing file unless a curve kind stores them.</summary>
        protected internal override bool IsSavedProperty(string name)
            => name != "StartPoint" && name != "EndPoint" && name != "Closed" && base.IsSavedProperty(name);

        internal static double NormAngle(double a)
        {
            a %= 2 * Math.PI;
            if (a < 0) a += 2 * Math.PI;
            return a;
        }
    }
}
