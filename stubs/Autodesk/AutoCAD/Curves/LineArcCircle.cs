// Stand-in of the host's API (AutoCAD .NET, Autodesk.AutoCAD.DatabaseServices): the LINE, ARC and CIRCLE entities
// with real geometry. Parameters: a line runs from 0 to its length, an arc from its start angle to its end angle
// (radians, counter-clockwise about its normal in its object coordinate system), a circle from 0 to 2pi.
using System;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public partial class Line : Curve
    {
        private Point3d start, end;
        private Vector3d normal = Vector3d.ZAxis;

        public Line() { }
        public Line(Point3d pointer1, Point3d pointer2) { start = pointer1; end = pointer2; }

        public override Point3d StartPoint { get => start; set { AssertWriteEnabled(); start = value; } }
        public override Point3d EndPoint { get => end; set { AssertWriteEnabled(); end = value; } }
        public Vector3d Normal { get => normal; set { AssertWriteEnabled(); normal = value.GetNormal(); } }
        public double Length => start.DistanceTo(end);
        public Vector3d Delta => end - start;

        /// <summary>Angle of the line from the X axis of its plane, counter-clockwise, 0..2pi.</summary>
        public double Angle
        {
            get
            {
                Matrix3d.ArbitraryAxis(normal, out Vector3d ax, out Vector3d ay, out _);
                Vector3d d = Delta;
                return NormAngle(Math.Atan2(d.DotProduct(ay), d.DotProduct(ax)));
            }
        }

        internal override CurveSeg[] GeomSegs() => new[] { CurveSeg.Line(start, end, 0, Length) };

        protected internal override bool IsSavedProperty(string name)
            => name == "StartPoint" || name == "EndPoint" || base.IsSavedProperty(name);

        public override void TransformBy(Matrix3d transform)
        {
            AssertWriteEnabled();
            start = start.TransformBy(transform);
            end = end.TransformBy(transform);
            Vector3d n = normal.TransformBy(transform);
            if (!n.IsZeroLength()) normal = n.GetNormal();
        }

        internal override DBObjectCollection SplitAt(double[] parameters)
        {
            var res = new DBObjectCollection();
            double prev = 0, len = Length;
            foreach (double p in parameters) { res.Add(Piece(prev, p)); prev = p; }
            res.Add(Piece(prev, len));
            return res;
        }

        private Line Piece(double from, double to)
        {
            var l = (Line)Clone();
            l.start = GetPointAtParameter(from);
            l.end = GetPointAtParameter(to);
            return l;
        }

        public override DBObjectCollection GetOffsetCurves(double offsetDist)
        {
            Vector3d right = Delta.CrossProduct(normal);
            if (right.IsZeroLength()) throw new InvalidOperationException("The line has no offset direction.");
            Vector3d off = right.GetNormal() * offsetDist;
            var l = (Line)Clone();
            l.start = start + off;
            l.end = end + off;
            var res = new DBObjectCollection();
            res.Add(l);
            return res;
        }
    }

    public partial class Arc : Curve
    {
        private Point3d center;
        private double radius, startAngle, endAngle;
        private Vector3d normal = Vector3d.ZAxis;

        public Arc() { }
        public Arc(Point3d center, double radius, double startAngle, double endAngle)
            : this(center, Vector3d.ZAxis, radius, startAngle, endAngle) { }
        public Arc(Point3d center, Vector3d normal, double radius, double startAngle, double endAngle)
        {
            this.center = center; this.normal = normal.GetNormal(); this.radius = radius;
            this.startAngle = NormAngle(startAngle); this.endAngle = NormAngle(endAngle);
        }

        public Point3d Center { get => center; set { AssertWriteEnabled(); center = value; } }
        public double Radius
        {
            get => radius;
            set { if (value <= 0) throw new ArgumentOutOfRangeException(nameof(value)); AssertWriteEnabled(); radius = value; }
        }
        public double StartAngle { get => startAngle; set { AssertWriteEnabled(); startAngle = NormAngle(value); } }
        public double EndAngle { get => endAngle; set { AssertWriteEnabled(); endAngle = NormAngle(value); } }
        public Vector3d Normal { get => normal; set { AssertWriteEnabled(); normal = value.GetNormal(); } }
        public double TotalAngle
        {
            get
            {
                double t = NormAngle(endAngle - startAngle);
                return t == 0 ? 2 * Math.PI : t;
            }
        }
        public double Length => radius * TotalAngle;

        internal override CurveSeg[] GeomSegs()
        {
            Matrix3d.ArbitraryAxis(normal, out Vector3d ax, out Vector3d ay, out _);
            Vector3d u = ax * Math.Cos(startAngle) + ay * Math.Sin(startAngle);
            return new[] { CurveSeg.Arc(center, radius, normal, u, TotalAngle, startAngle, startAngle + TotalAngle) };
        }

        public override void TransformBy(Matrix3d transform)
        {
            AssertWriteEnabled();
            Point3d ps = StartPoint, pe = EndPoint;
            TransformCircle(transform, ref center, ref radius, ref normal);
            startAngle = AngleInPlane(ps.TransformBy(transform) - center, normal);
            endAngle = AngleInPlane(pe.TransformBy(transform) - center, normal);
        }

        /// <summary>Moves a circle (center, radius, normal) by a similarity transform; the normal keeps the sense of travel.</summary>
        internal static void TransformCircle(Matrix3d m, ref Point3d center, ref double radius, ref Vector3d normal)
        {
            Matrix3d.ArbitraryAxis(normal, out Vector3d ax, out Vector3d ay, out _);
            Vector3d lu = ax.TransformBy(m), lv = ay.TransformBy(m);
            Vector3d n = lu.CrossProduct(lv);
            if (n.IsZeroLength()) throw new InvalidOperationException("The transform flattens the curve.");
            center = center.TransformBy(m);
            radius *= lu.Length;
            normal = n.GetNormal();
        }

        internal static double AngleInPlane(Vector3d v, Vector3d normal)
        {
            Matrix3d.ArbitraryAxis(normal, out Vector3d ax, out Vector3d ay, out _);
            return NormAngle(Math.Atan2(v.DotProduct(ay), v.DotProduct(ax)));
        }

        internal override DBObjectCollection SplitAt(double[] parameters)
        {
            var res = new DBObjectCollection();
            double prev = startAngle;
            foreach (double p in parameters) { res.Add(Piece(prev, p)); prev = p; }
            res.Add(Piece(prev, startAngle + TotalAngle));
            return res;
        }

        private Arc Piece(double from, double to)
        {
            var a = (Arc)Clone();
            a.startAngle = NormAngle(from);
            a.endAngle = NormAngle(to);
            return a;
        }

        public override DBObjectCollection GetOffsetCurves(double offsetDist)
        {
            var res = new DBObjectCollection();
            if (radius + offsetDist <= 0) return res;
            var a = (Arc)Clone();
            a.radius = radius + offsetDist;
            res.Add(a);
            return res;
        }
    }

    public partial class Circle : Curve
    {
        private Point3d center;
        private double radius;
        private Vector3d normal = Vector3d.ZAxis;

        public Circle() { }
        public Circle(Point3d center, Vector3d normal, double radius)
        {
            this.center = center; this.normal = normal.GetNormal(); this.radius = radius;
        }

        public Point3d Center { get => center; set { AssertWriteEnabled(); center = value; } }
        public double Radius
        {
            get => radius;
            set { if (value <= 0) throw new ArgumentOutOfRangeException(nameof(value)); AssertWriteEnabled(); radius = value; }
        }
        public double Diameter { get => 2 * radius; set => Radius = value / 2; }
        public Vector3d Normal { get => normal; set { AssertWriteEnabled(); normal = value.GetNormal(); } }

        internal override CurveSeg[] GeomSegs()
        {
            Matrix3d.ArbitraryAxis(normal, out Vector3d ax, out _, out _);
            return new[] { CurveSeg.Arc(center, radius, normal, ax, 2 * Math.PI, 0, 2 * Math.PI) };
        }
        internal override bool GeomClosed => true;
        public override bool Closed { get => true; set => throw new NotSupportedException("A circle is always closed."); }
        public override double Area => Math.PI * radius * radius;

        protected internal override bool IsSavedProperty(string name) => name != "Diameter" && base.IsSavedProperty(name);

        public override void TransformBy(Matrix3d transform)
        {
            AssertWriteEnabled();
            Arc.TransformCircle(transform, ref center, ref radius, ref normal);
        }

        /// <summary>k points give k arcs, the last one wrapping through angle 0; one point alone gives nothing.</summary>
        internal override DBObjectCollection SplitAt(double[] parameters)
        {
            var res = new DBObjectCollection();
            if (parameters.Length < 2) return res;
            for (int i = 0; i < parameters.Length; i++)
            {
                double a = parameters[i], b = i + 1 < parameters.Length ? parameters[i + 1] : parameters[0];
                var arc = new Arc(center, normal, radius, a, b);
                res.Add(arc);
            }
            return res;
        }

        public override DBObjectCollection GetOffsetCurves(double offsetDist)
        {
            var res = new DBObjectCollection();
            if (radius + offsetDist <= 0) return res;
            var c = (Circle)Clone();
            c.radius = radius + offsetDist;
            res.Add(c);
            return res;
        }
    }
}
