// Stand-in of the host's API (AutoCAD .NET, Autodesk.AutoCAD.Geometry): line segments and circular arcs
// (geometry objects, not drawing entities), written from how VelveLor and this stand-in call them.
using System;

namespace Autodesk.AutoCAD.Geometry
{
    public partial class LineSegment2d
    {
        public LineSegment2d(Point2d point1, Point2d point2) { StartPoint = point1; EndPoint = point2; }
        public Point2d StartPoint { get; }
        public Point2d EndPoint { get; }
        public double Length => StartPoint.GetDistanceTo(EndPoint);
        public Point2d MidPoint => new Point2d((StartPoint.X + EndPoint.X) / 2, (StartPoint.Y + EndPoint.Y) / 2);
        /// <summary>Unit vector from the start to the end.</summary>
        public Vector2d Direction => (EndPoint - StartPoint).GetNormal();
    }

    public partial class LineSegment3d
    {
        public LineSegment3d(Point3d point1, Point3d point2) { StartPoint = point1; EndPoint = point2; }
        public Point3d StartPoint { get; }
        public Point3d EndPoint { get; }
        public double Length => StartPoint.DistanceTo(EndPoint);
        public Point3d MidPoint => StartPoint + (EndPoint - StartPoint) * 0.5;
        /// <summary>Unit vector from the start to the end.</summary>
        public Vector3d Direction => (EndPoint - StartPoint).GetNormal();
    }

    /// <summary>
    /// A circular arc in the plane. Its parameter is the angle (radians) measured from the reference vector in the
    /// arc's sense (counter-clockwise, or clockwise when IsClockWise); the arc runs from StartAngle to EndAngle.
    /// </summary>
    public partial class CircularArc2d
    {
        private readonly double refAngle;

        public CircularArc2d(Point2d center, double radius, double startAngle, double endAngle, Vector2d referenceVector, bool isClockWise)
        {
            if (radius <= 0) throw new ArgumentException("The radius must be positive.");
            Center = center; Radius = radius; StartAngle = startAngle; EndAngle = endAngle;
            IsClockWise = isClockWise;
            refAngle = referenceVector.Angle;
        }

        /// <summary>The arc from startPoint through point to endPoint.</summary>
        public CircularArc2d(Point2d startPoint, Point2d point, Point2d endPoint)
        {
            double ax = startPoint.X, ay = startPoint.Y, bx = point.X, by = point.Y, cx = endPoint.X, cy = endPoint.Y;
            double d = 2 * (ax * (by - cy) + bx * (cy - ay) + cx * (ay - by));
            double scale = Math.Max(1.0, Math.Max(startPoint.GetDistanceTo(point), point.GetDistanceTo(endPoint)));
            if (Math.Abs(d) <= 1e-12 * scale * scale) throw new ArgumentException("The three points are on one line.");
            double a2 = ax * ax + ay * ay, b2 = bx * bx + by * by, c2 = cx * cx + cy * cy;
            double ux = (a2 * (by - cy) + b2 * (cy - ay) + c2 * (ay - by)) / d;
            double uy = (a2 * (cx - bx) + b2 * (ax - cx) + c2 * (bx - ax)) / d;
            Center = new Point2d(ux, uy);
            Radius = Center.GetDistanceTo(startPoint);
            // d > 0: the points turn counter-clockwise (start -> point -> end).
            IsClockWise = d < 0;
            refAngle = (startPoint - Center).Angle;
            StartAngle = 0;
            EndAngle = AngleFromRef(endPoint);
        }

        public Point2d Center { get; }
        public double Radius { get; }
        public double StartAngle { get; }
        public double EndAngle { get; }
        public bool IsClockWise { get; }
        public Vector2d ReferenceVector => new Vector2d(Math.Cos(refAngle), Math.Sin(refAngle));
        public Point2d StartPoint => EvaluatePoint(StartAngle);
        public Point2d EndPoint => EvaluatePoint(EndAngle);

        private double AngleFromRef(Point2d p)
        {
            double a = (p - Center).Angle - refAngle;
            if (IsClockWise) a = -a;
            a %= 2 * Math.PI;
            if (a < 0) a += 2 * Math.PI;
            return a;
        }

        public Point2d EvaluatePoint(double param)
        {
            double a = refAngle + (IsClockWise ? -param : param);
            return new Point2d(Center.X + Radius * Math.Cos(a), Center.Y + Radius * Math.Sin(a));
        }

        /// <summary>Parameter (angle from the reference vector in the arc's sense) of a point on the arc.</summary>
        public double GetParameterOf(Point2d point)
        {
            double a = AngleFromRef(point);
            // Points just before the start (rounding) belong to the start.
            if (a > EndAngle && 2 * Math.PI - a < 1e-9) a -= 2 * Math.PI;
            return a;
        }

        public double GetLength(double fromParameter, double toParameter) => Radius * Math.Abs(toParameter - fromParameter);
    }

    /// <summary>A circular arc in space: center, normal, radius, angles from the reference vector counter-clockwise about the normal.</summary>
    public partial class CircularArc3d
    {
        public CircularArc3d(Point3d center, Vector3d normal, Vector3d referenceVector, double radius, double startAngle, double endAngle)
        {
            Center = center; Normal = normal.GetNormal(); Radius = radius; StartAngle = startAngle; EndAngle = endAngle;
            ReferenceVector = (referenceVector - Normal * referenceVector.DotProduct(Normal)).GetNormal();
        }
        public Point3d Center { get; }
        public Vector3d Normal { get; }
        public Vector3d ReferenceVector { get; }
        public double Radius { get; }
        public double StartAngle { get; }
        public double EndAngle { get; }
        public Point3d EvaluatePoint(double param)
        {
            Vector3d v = Normal.CrossProduct(ReferenceVector);
            return Center + ReferenceVector * (Radius * Math.Cos(param)) + v * (Radius * Math.Sin(param));
        }
        public Point3d StartPoint => EvaluatePoint(StartAngle);
        public Point3d EndPoint => EvaluatePoint(EndAngle);
        public double GetLength(double fromParameter, double toParameter) => Radius * Math.Abs(toParameter - fromParameter);
    }
}
