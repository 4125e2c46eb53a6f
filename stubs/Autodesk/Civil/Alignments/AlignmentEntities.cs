// Stand-in of the host's API (Civil 3D): the horizontal entities of an alignment (fixed lines and
// fixed arcs) and their plain plan geometry, which the alignment's stations and offsets are built on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.Civil.DatabaseServices
{
    /// <summary>One horizontal entity of an alignment, measured along its own length from 0.</summary>
    public abstract partial class AlignmentEntity
    {
        internal abstract double Length { get; }
        internal abstract Point2d StartPoint { get; }
        internal abstract Point2d EndPoint { get; }

        /// <summary>Point at distance s from the entity's start (s may run past the ends for lines).</summary>
        internal abstract Point2d PointAt(double s);
        /// <summary>Unit tangent (direction of travel) at distance s.</summary>
        internal abstract Vector2d TangentAt(double s);
        /// <summary>Distance along the entity of the foot of the perpendicular from p, unclamped.</summary>
        internal abstract double Project(Point2d p);

        /// <summary>The entity as one field of the drawing file: "L x0 y0 x1 y1" or "A cx cy r startAngle sweep".</summary>
        internal abstract string Save();

        internal static AlignmentEntity Load(string text)
        {
            string[] f = text.Split(' ');
            double D(int i) => double.Parse(f[i], CultureInfo.InvariantCulture);
            if (f[0] == "L") return new AlignmentLine(new Point2d(D(1), D(2)), new Point2d(D(3), D(4)));
            if (f[0] == "A") return new AlignmentArc(new Point2d(D(1), D(2)), D(3), D(4), D(5));
            throw new FormatException("Unknown alignment entity: " + text);
        }

        internal static string F(double v) => v.ToString("R", CultureInfo.InvariantCulture);
    }

    /// <summary>A straight alignment entity.</summary>
    public partial class AlignmentLine : AlignmentEntity
    {
        internal Point2d start, end;
        internal AlignmentLine(Point2d startPoint, Point2d endPoint) { start = startPoint; end = endPoint; }

        internal override double Length => start.GetDistanceTo(end);
        internal override Point2d StartPoint => start;
        internal override Point2d EndPoint => end;

        internal Vector2d Dir
        {
            get
            {
                double len = Length;
                return len == 0 ? new Vector2d(1, 0) : new Vector2d((end.X - start.X) / len, (end.Y - start.Y) / len);
            }
        }

        internal override Point2d PointAt(double s) { var d = Dir; return new Point2d(start.X + d.X * s, start.Y + d.Y * s); }
        internal override Vector2d TangentAt(double s) => Dir;
        internal override double Project(Point2d p) { var d = Dir; return (p.X - start.X) * d.X + (p.Y - start.Y) * d.Y; }

        internal override string Save() => "L " + F(start.X) + " " + F(start.Y) + " " + F(end.X) + " " + F(end.Y);
    }

    /// <summary>A circular alignment entity: centre, radius, start angle and signed sweep (positive counter-clockwise).</summary>
    public partial class AlignmentArc : AlignmentEntity
    {
        internal Point2d center;
        internal double radius, startAngle, sweep;

        internal AlignmentArc(Point2d centerPoint, double arcRadius, double startAng, double sweepAngle)
        {
            center = centerPoint; radius = arcRadius; startAngle = startAng; sweep = sweepAngle;
        }

        /// <summary>Arc through three points, in the order start, middle, end.</summary>
        internal static AlignmentArc ThroughPoints(Point2d a, Point2d b, Point2d c)
        {
            double d = 2 * (a.X * (b.Y - c.Y) + b.X * (c.Y - a.Y) + c.X * (a.Y - b.Y));
            if (Math.Abs(d) < 1e-12) throw new ArgumentException("The three points of the curve are in a line.");
            double a2 = a.X * a.X + a.Y * a.Y, b2 = b.X * b.X + b.Y * b.Y, c2 = c.X * c.X + c.Y * c.Y;
            double ux = (a2 * (b.Y - c.Y) + b2 * (c.Y - a.Y) + c2 * (a.Y - b.Y)) / d;
            double uy = (a2 * (c.X - b.X) + b2 * (a.X - c.X) + c2 * (b.X - a.X)) / d;
            var ctr = new Point2d(ux, uy);
            double r = ctr.GetDistanceTo(a);
            double a0 = Math.Atan2(a.Y - uy, a.X - ux);
            double a1 = Math.Atan2(c.Y - uy, c.X - ux);
            bool ccw = (b.X - a.X) * (c.Y - b.Y) - (b.Y - a.Y) * (c.X - b.X) > 0;
            double sw = ccw ? Norm(a1 - a0) : -Norm(a0 - a1);
            if (sw == 0) sw = ccw ? 2 * Math.PI : -2 * Math.PI;
            return new AlignmentArc(ctr, r, a0, sw);
        }

        /// <summary>The arc of a polyline segment from a to b with a bulge (positive counter-clockwise).</summary>
        internal static AlignmentArc FromBulge(Point2d a, Point2d b, double bulge)
        {
            double sweep = 4 * Math.Atan(bulge);
            double len = a.GetDistanceTo(b);
            double r = len * (1 + bulge * bulge) / (4 * Math.Abs(bulge));
            // The centre lies on the chord's perpendicular, left of the chord for a counter-clockwise arc.
            double h = (1 - bulge * bulge) / (2 * bulge) * len / 2;
            double lx = -(b.Y - a.Y) / len, ly = (b.X - a.X) / len;
            var c = new Point2d((a.X + b.X) / 2 + lx * h, (a.Y + b.Y) / 2 + ly * h);
            return new AlignmentArc(c, r, Math.Atan2(a.Y - c.Y, a.X - c.X), sweep);
        }

        internal static double Norm(double a)
        {
            a %= 2 * Math.PI;
            if (a < 0) a += 2 * Math.PI;
            return a;
        }

        internal override double Length => radius * Math.Abs(sweep);
        internal override Point2d StartPoint => PointAt(0);
        internal override Point2d EndPoint => PointAt(Length);

        internal double AngleAt(double s) => startAngle + Math.Sign(sweep) * s / radius;

        internal override Point2d PointAt(double s)
        {
            double a = AngleAt(s);
            return new Point2d(center.X + radius * Math.Cos(a), center.Y + radius * Math.Sin(a));
        }

        internal override Vector2d TangentAt(double s)
        {
            double a = AngleAt(s);
            return sweep >= 0 ? new Vector2d(-Math.Sin(a), Math.Cos(a)) : new Vector2d(Math.Sin(a), -Math.Cos(a));
        }

        internal override double Project(Point2d p)
        {
            double a = Math.Atan2(p.Y - center.Y, p.X - center.X);
            // Angle travelled from the start, in the arc's own direction, in [0, 2pi).
            double t = sweep >= 0 ? Norm(a - startAngle) : Norm(startAngle - a);
            double span = Math.Abs(sweep);
            if (t <= span) return t * radius;
            // Beyond the arc: report the nearer end as a position before the start or after the end.
            double before = 2 * Math.PI - t, after = t - span;
            return before < after ? -before * radius : (span + after) * radius;
        }

        internal override string Save() => "A " + F(center.X) + " " + F(center.Y) + " " + F(radius) + " " + F(startAngle) + " " + F(sweep);
    }

    /// <summary>The entities of an alignment, in the order of its stations.</summary>
    public partial class AlignmentEntityCollection : IEnumerable
    {
        /// <summary>Adds a fixed line from startPoint to endPoint at the end of the alignment (plan only).</summary>
        public AlignmentLine AddFixedLine(Point3d startPoint, Point3d endPoint)
        {
            var line = new AlignmentLine(new Point2d(startPoint.X, startPoint.Y), new Point2d(endPoint.X, endPoint.Y));
            owner.AddEntity(line);
            return line;
        }


        public IEnumerator GetEnumerator() => owner.EntityList.ToArray().GetEnumerator();
    }
}
