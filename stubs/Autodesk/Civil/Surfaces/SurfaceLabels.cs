// Stand-in of the host's API (Civil 3D): surface labels in model space. A spot elevation label stands at a point
// of its surface (Location holds the surface elevation there as Z); a slope label spans two points of it. Both
// need their points on the surface.
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Civil.ApplicationServices;

namespace Autodesk.Civil.DatabaseServices
{
    [DxfName("AECC_SURFACE_ELEVATION_LABEL", "AeccDbSurfaceElevationLabel")]
    public partial class SurfaceElevationLabel : Entity
    {
        private ObjectId featureId, markerStyleId;

        internal SurfaceElevationLabel() { }

        public ObjectId FeatureId => featureId;
        public ObjectId StyleId { get; set; }
        public Point3d Location { get; set; }
        public double RotationAngle { get; set; }

        /// <summary>A spot elevation label of the surface at the point, with the default style.</summary>
        public static ObjectId Create(ObjectId surfaceId, Point2d location) => Create(surfaceId, location, ObjectId.Null, ObjectId.Null);

        /// <summary>A spot elevation label of the surface at the point, with a label style and a marker style.</summary>
        public static ObjectId Create(ObjectId surfaceId, Point2d location, ObjectId labelStyleId, ObjectId markerStyleId)
        {
            Surface surface = CivilModel.Get<Surface>(surfaceId, "surface");
            double z = surface.FindElevationAtXY(location.X, location.Y);
            Database db = surfaceId.Database;
            if (labelStyleId.IsNull)
            {
                var styles = CivilDocument.GetCivilDocument(db).Styles.LabelStyles.SurfaceLabelStyles.SpotElevationLabelStyles;
                if (styles.Count > 0) labelStyleId = styles[0];
            }
            var label = new SurfaceElevationLabel { StyleId = labelStyleId, Location = new Point3d(location.X, location.Y, z) };
            label.featureId = surfaceId;
            label.markerStyleId = markerStyleId;
            return CivilModel.AddToModelSpace(db, label);
        }

        protected internal override void SaveExtra(DwgFields fields)
        {
            base.SaveExtra(fields);
            fields.Set("FeatureId", featureId);
            fields.Set("MarkerStyleId", markerStyleId);
        }

        protected internal override void LoadExtra(DwgFields fields)
        {
            base.LoadExtra(fields);
            featureId = fields.Get<ObjectId>("FeatureId");
            markerStyleId = fields.Get<ObjectId>("MarkerStyleId");
        }
    }

    [DxfName("AECC_SURFACE_SLOPE_LABEL", "AeccDbSurfaceSlopeLabel")]
    public partial class SurfaceSlopeLabel : Entity
    {
        private ObjectId featureId;
        private Point3d point1, point2;

        internal SurfaceSlopeLabel() { }

        public ObjectId FeatureId => featureId;
        public ObjectId StyleId { get; set; }

        /// <summary>A two-point slope label of the surface between the points, with a label style.</summary>
        public static ObjectId Create(ObjectId surfaceId, Point2d point1, Point2d point2, ObjectId labelStyleId)
        {
            Surface surface = CivilModel.Get<Surface>(surfaceId, "surface");
            double z1 = surface.FindElevationAtXY(point1.X, point1.Y);
            double z2 = surface.FindElevationAtXY(point2.X, point2.Y);
            var label = new SurfaceSlopeLabel { StyleId = labelStyleId };
            label.featureId = surfaceId;
            label.point1 = new Point3d(point1.X, point1.Y, z1);
            label.point2 = new Point3d(point2.X, point2.Y, z2);
            return CivilModel.AddToModelSpace(surfaceId.Database, label);
        }

        protected internal override void SaveExtra(DwgFields fields)
        {
            base.SaveExtra(fields);
            fields.Set("FeatureId", featureId);
            fields.Set("Point1", point1);
            fields.Set("Point2", point2);
        }

        protected internal override void LoadExtra(DwgFields fields)
        {
            base.LoadExtra(fields);
            featureId = fields.Get<ObjectId>("FeatureId");
            point1 = fields.Get<Point3d>("Point1");
            point2 = fields.Get<Point3d>("Point2");
        }
    }
}
