// Stand-in of the host's API (Civil 3D, Autodesk.Civil.DatabaseServices): COGO points and the drawing's point
// collection. A COGO point is an entity of model space with a unique number; its marker and label follow its
// point style and label (the point's own style, else the style of the first point group that holds it).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Civil.ApplicationServices;
using Autodesk.Civil.DatabaseServices.Styles;
using Entity = Autodesk.AutoCAD.DatabaseServices.Entity;

namespace Autodesk.Civil.DatabaseServices
{
    [DxfName("AECC_COGO_POINT", "AeccDbCogoPoint")]
    public partial class CogoPoint : Entity
    {
        private uint pointNumber;
        private Point3d? labelLocation;

        public uint PointNumber
        {
            get => pointNumber;
            set
            {
                if (value == pointNumber) return;
                if (value == 0) throw new ArgumentException("A point number must be 1 or more.");
                if (Database != null && CogoPointCollection.Find(Database, value) != null)
                    throw new ArgumentException("Point number " + value + " is already used.");
                AssertWriteEnabled();
                pointNumber = value;
            }
        }

        public string PointName { get; set; } = "";
        public double Easting { get; set; }
        public double Northing { get; set; }
        public double Elevation { get; set; }
        public Point3d Location => new Point3d(Easting, Northing, Elevation);

        public string RawDescription { get; set; } = "";
        /// <summary>The description after description keys; the stand-in has none, so it is the raw description.</summary>
        public string FullDescription => RawDescription;

        /// <summary>The point's own style; ObjectId.Null means the style of its point group.</summary>
        public ObjectId StyleId { get; set; }
        public ObjectId LabelStyleId { get; set; }

        /// <summary>Where the label is: at the point unless it was moved.</summary>
        public Point3d LabelLocation
        {
            get => labelLocation ?? Location;
            set { AssertWriteEnabled(); labelLocation = value; }
        }

        public double LabelRotation { get; set; }
        public double MarkerRotation { get; set; }
        /// <summary>Scale of the point's marker and label (drawing units per style unit).</summary>
        public double ScaleXY { get; set; } = 1.0;

        /// <summary>The first point group, in the drawing's group order, that holds the point.</summary>
        public ObjectId PrimaryPointGroupId => Groups().FirstOrDefault()?.ObjectId ?? ObjectId.Null;

        private IEnumerable<PointGroup> Groups() => PointGroupCollection.Ordered(Database).Where(g => g.ContainsPoint(pointNumber));

        internal PointStyle EffectivePointStyle()
        {
            ObjectId id = StyleId;
            if (id.IsNull) id = Groups().Select(g => g.PointStyleId).FirstOrDefault(s => !s.IsNull);
            return id.Target as PointStyle;
        }

        /// <summary>The marker (the style's block, else a point) and the label as MText, in no drawing.</summary>
        public override void Explode(DBObjectCollection entitySet)
        {
            PointStyle style = EffectivePointStyle();
            Entity marker = null;
            if (style != null && style.MarkerType == PointMarkerDisplayType.UseSymbolForMarker && Database != null)
            {
                var bt = (BlockTable)Database.BlockTableId.Target;
                if (bt.Has(style.MarkerSymbolName))
                    marker = new BlockReference(Location, bt[style.MarkerSymbolName]) { Rotation = MarkerRotation };
            }
            entitySet.Add(marker ?? new DBPoint(Location));
            var label = new MText
            {
                Location = LabelLocation,
                Rotation = LabelRotation,
                TextHeight = 0.1 * ScaleXY,
                Contents = PointNumber + "\\P" + Elevation.ToString("0.00", CultureInfo.InvariantCulture) + "\\P" + FullDescription,
            };
            entitySet.Add(label);
        }

        protected internal override void SaveExtra(DwgFields fields)
        {
            base.SaveExtra(fields);
            if (labelLocation.HasValue) fields.Set("LabelLocation", labelLocation.Value);
        }

        protected internal override void LoadExtra(DwgFields fields)
        {
            base.LoadExtra(fields);
            labelLocation = fields.Has("LabelLocation") ? fields.Get<Point3d>("LabelLocation") : (Point3d?)null;
        }

        protected internal override bool IsSavedProperty(string name) => name != "LabelLocation" && base.IsSavedProperty(name);
    }

    /// <summary>The drawing's COGO points (CivilDocument.CogoPoints), as ObjectIds.</summary>
    public sealed partial class CogoPointCollection : IEnumerable<ObjectId>
    {
        private readonly Database db;
        internal CogoPointCollection(Database database) { db = database; }

        internal static CogoPoint Find(Database db, uint number) =>
            CivilStore.Objects<CogoPoint>(db).FirstOrDefault(p => p.PointNumber == number);

        public int Count => CivilStore.Objects<CogoPoint>(db).Count();

        public ObjectId Add(Point3d location, bool useNextPointNumSetting) => Add(location, "", useNextPointNumSetting);

        public ObjectId Add(Point3d location, string description, bool useNextPointNumSetting) =>
            Add(location, description, useNextPointNumSetting, false, false);

        /// <summary>
        /// Makes a point in model space. With <paramref name="useNextPointNumSetting"/> it takes the first free number
        /// from the create-points setting on (and the setting moves past it), else the first free number from 1.
        /// The stand-in has no description keys, so the two last flags change nothing.
        /// </summary>
        public ObjectId Add(Point3d location, string description, bool useNextPointNumSetting, bool useDescriptionKey, bool createPointGroupsFromDescriptionKey)
        {
            var settings = CivilDocument.GetCivilDocument(db).Settings;
            var used = new HashSet<uint>(CivilStore.Objects<CogoPoint>(db).Select(p => p.PointNumber));
            uint number = useNextPointNumSetting ? Math.Max(1u, settings.nextPointNumber) : 1u;
            while (used.Contains(number)) number++;
            var point = new CogoPoint { Easting = location.X, Northing = location.Y, Elevation = location.Z, RawDescription = description ?? "" };
            point.PointNumber = number;
            var modelSpace = (BlockTableRecord)SymbolUtilityServices.GetBlockModelSpaceId(db).Target;
            ObjectId id = modelSpace.AppendEntity(point);
            if (useNextPointNumSetting) { settings.AssertWriteEnabled(); settings.nextPointNumber = number + 1; }
            return id;
        }

        /// <summary>The point with this number; throws when there is none.</summary>
        public ObjectId GetPointByPointNumber(uint pointNumber) =>
            (Find(db, pointNumber) ?? throw new ArgumentException("No point numbered " + pointNumber + ".")).ObjectId;

        public bool Contains(uint pointNumber) => Find(db, pointNumber) != null;

        public IEnumerator<ObjectId> GetEnumerator() =>
            CivilStore.Objects<CogoPoint>(db).Select(p => p.ObjectId).ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
