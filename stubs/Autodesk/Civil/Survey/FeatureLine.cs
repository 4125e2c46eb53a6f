// Stand-in of the host's API (Civil 3D): feature lines and survey figures. A feature line is a 3D chain of points
// (all of them PIs) in model space; it is a curve (every Curve member works on its straight segments, parameter i
// at point i) and its own COM object (IAeccLandFeatureLine). A survey figure is a feature line of the survey data.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AECC.Interop.Land;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.Civil.DatabaseServices
{
    public enum FeatureLinePointType { PIPoint = 0, ElevationPoint = 1, AllPoints = 2 }

    [DxfName("AECC_FEATURE_LINE", "AeccDbFeatureLine")]
    public partial class FeatureLine : Curve, IAeccLandFeatureLine
    {
        private List<Point3d> pts = new List<Point3d>();
        private ObjectId siteId;

        internal FeatureLine() { }

        public string Name { get; set; } = "";
        public ObjectId StyleId { get; set; }

        internal List<Point3d> PointList => pts;

        /// <summary>A new feature line through the vertices of a 3D polyline, polyline or line, in the site.</summary>
        public static ObjectId Create(string featureLineName, ObjectId entityId, ObjectId siteId)
        {
            if (entityId.IsNull || entityId.Target == null || entityId.Target.IsErased) throw new ArgumentException("eInvalidObjectId: " + entityId);
            var fl = new FeatureLine { Name = featureLineName ?? "" };
            fl.siteId = siteId;
            fl.pts = PointsOf(entityId.Target);
            if (fl.pts.Count < 2) throw new ArgumentException("A feature line needs two points.");
            var source = (Entity)entityId.Target;
            fl.LayerId = source.LayerId;
            return CivilModel.AddToModelSpace(entityId.Database, fl);
        }

        internal static List<Point3d> PointsOf(DBObject source)
        {
            switch (source)
            {
                case Polyline3d p3: return p3.LiveVertices().ConvertAll(v => v.Position);
                case Polyline pl:
                    var list = new List<Point3d>();
                    for (int i = 0; i < pl.NumberOfVertices; i++) list.Add(pl.GetPoint3dAt(i));
                    if (pl.Closed && list.Count > 1) list.Add(list[0]);
                    return list;
                case Line ln: return new List<Point3d> { ln.StartPoint, ln.EndPoint };
                default: throw new ArgumentException("A feature line is made from a 3D polyline, a polyline or a line.");
            }
        }

        /// <summary>The points of the kind asked (every point of the stand-in's feature lines is a PI).</summary>
        public Point3dCollection GetPoints(FeatureLinePointType pointType)
        {
            var c = new Point3dCollection();
            if (pointType != FeatureLinePointType.ElevationPoint) foreach (Point3d p in pts) c.Add(p);
            return c;
        }

        /// <summary>A new 3D polyline (not in the drawing) through the feature line's points.</summary>
        public Curve BaseCurve
        {
            get
            {
                var c = new Point3dCollection();
                foreach (Point3d p in pts) c.Add(p);
                var poly = new Polyline3d(Poly3dType.SimplePoly, c, false);
                if (!LayerId.IsNull) poly.LayerId = LayerId;
                return poly;
            }
        }

        internal override CurveSeg[] GeomSegs()
        {
            if (pts.Count == 0) return null;
            if (pts.Count == 1) return new[] { CurveSeg.Line(pts[0], pts[0], 0, 0) };
            var segs = new CurveSeg[pts.Count - 1];
            for (int i = 0; i + 1 < pts.Count; i++) segs[i] = CurveSeg.Line(pts[i], pts[i + 1], i, i + 1);
            return segs;
        }

        // ------------------------------------------------ COM ------------------------------------------------

        object IAeccLandFeatureLine.GetPoints(AeccLandFeatureLinePointType type)
        {
            var flat = new List<double>();
            if (type != AeccLandFeatureLinePointType.aeccLandFeatureLinePointElevation)
                foreach (Point3d p in pts) { flat.Add(p.X); flat.Add(p.Y); flat.Add(p.Z); }
            return flat.ToArray();
        }

        void IAeccLandFeatureLine.SetPointElevation(object point)
        {
            if (!(point is double[] a) || a.Length < 3) throw new ArgumentException("The point must be an array of x, y, z.");
            double tol = 1e-8 * Math.Max(1.0, Math.Abs(a[0]) + Math.Abs(a[1]));
            bool found = false;
            for (int i = 0; i < pts.Count; i++)
            {
                if (Math.Abs(pts[i].X - a[0]) <= tol && Math.Abs(pts[i].Y - a[1]) <= tol)
                {
                    if (!found) AssertWriteEnabled();
                    found = true;
                    pts[i] = new Point3d(pts[i].X, pts[i].Y, a[2]);
                }
            }
            if (!found) throw new ArgumentException("The feature line has no point at (" + a[0] + "," + a[1] + ").");
        }

        // ------------------------------------------------ stand-in ------------------------------------------------

        protected internal override void OnSnapshot()
        {
            base.OnSnapshot();
            pts = new List<Point3d>(pts);
        }

        protected internal override bool IsSavedProperty(string name)
            => name != "StartPoint" && name != "EndPoint" && name != "Closed" && base.IsSavedProperty(name);

        protected internal override void SaveExtra(DwgFields fields)
        {
            base.SaveExtra(fields);
            fields.Set("SiteId", siteId);
            fields.SetList("Points", pts);
        }

        protected internal override void LoadExtra(DwgFields fields)
        {
            base.LoadExtra(fields);
            siteId = fields.Get<ObjectId>("SiteId");
            pts = fields.GetList<Point3d>("Points");
        }
    }

    /// <summary>A figure of the survey data: a feature line made by the survey (read from the drawing).</summary>
    [DxfName("AECC_SVFIGURE", "AeccDbSurveyFigure")]
    public partial class SurveyFigure : FeatureLine
    {
        internal SurveyFigure() { }
    }
}
