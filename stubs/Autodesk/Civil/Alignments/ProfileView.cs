// Stand-in of the host's API (Civil 3D): profile views. A profile view is a grid in model space whose lower left
// corner (Location) is at its start station and lowest elevation; one drawing unit across is one unit of station,
// one unit up is 1/10 unit of elevation (the vertical exaggeration of the default profile view style).
// In automatic mode the stations follow the alignment and the elevations the alignment's profiles.
using System;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.Civil.DatabaseServices
{
    public enum StationRangeType { Automatic = 0, UserSpecified = 1 }

    public enum ElevationRangeType { Automatic = 0, UserSpecified = 1 }

    [DxfName("AECC_PROFILE_VIEW", "AeccDbGraphProfile")]
    public partial class ProfileView : Entity
    {
        internal const double VerticalExaggeration = 10.0;

        private ObjectId alignmentId, bandSetId;
        private double stationStart, stationEnd, elevationMin, elevationMax;

        internal ProfileView() { }

        public string Name { get; set; } = "";
        public ObjectId StyleId { get; set; }
        public string StyleName => CivilModel.StyleName(StyleId);
        public ObjectId AlignmentId => alignmentId;

        /// <summary>The lower left corner of the view (start station, lowest elevation).</summary>
        public Point3d Location { get; set; }

        public StationRangeType StationRangeMode { get; set; }
        public ElevationRangeType ElevationRangeMode { get; set; }

        public double StationStart
        {
            get => StationRangeMode == StationRangeType.Automatic ? AutoStations().Item1 : stationStart;
            set => stationStart = value;
        }

        public double StationEnd
        {
            get => StationRangeMode == StationRangeType.Automatic ? AutoStations().Item2 : stationEnd;
            set => stationEnd = value;
        }

        public double ElevationMin
        {
            get => ElevationRangeMode == ElevationRangeType.Automatic ? AutoElevations().Item1 : elevationMin;
            set => elevationMin = value;
        }

        public double ElevationMax
        {
            get => ElevationRangeMode == ElevationRangeType.Automatic ? AutoElevations().Item2 : elevationMax;
            set => elevationMax = value;
        }

        private Tuple<double, double> AutoStations()
        {
            if (alignmentId.Target is Alignment a && a.EntityList.Count > 0) return Tuple.Create(a.StartingStation, a.EndingStation);
            return Tuple.Create(stationStart, stationEnd);
        }

        /// <summary>Whole units around the elevations of the alignment's profiles.</summary>
        private Tuple<double, double> AutoElevations()
        {
            var elevations = (alignmentId.Target is Alignment a)
                ? a.GetProfileIds().Cast<ObjectId>().Select(id => id.Target).OfType<Profile>().SelectMany(p => p.PviList).Select(v => v.Elevation).ToList()
                : null;
            if (elevations == null || elevations.Count == 0) return Tuple.Create(elevationMin, elevationMax);
            double lo = Math.Floor(elevations.Min()), hi = Math.Ceiling(elevations.Max());
            if (hi <= lo) hi = lo + 1;
            return Tuple.Create(lo, hi);
        }



        /// <summary>A new profile view of the alignment with its lower left corner at the point.</summary>
        public static ObjectId Create(ObjectId alignmentId, Point3d insertPosition)
            => Create(alignmentId, insertPosition, null, ObjectId.Null, ObjectId.Null);

        /// <summary>A new profile view with a name, band set and style.</summary>
        public static ObjectId Create(ObjectId alignmentId, Point3d insertPosition, string profileViewName, ObjectId bandSetId, ObjectId profileViewStyleId)
        {
            Alignment alignment = CivilModel.Get<Alignment>(alignmentId, "alignment");
            Database db = alignmentId.Database;
            var existing = CivilModel.All<ProfileView>(db).Select(v => v.Name).ToList();
            string name;
            if (string.IsNullOrEmpty(profileViewName))
            {
                int n = 1;
                while (existing.Contains("PV - (" + n + ")", StringComparer.OrdinalIgnoreCase)) n++;
                name = "PV - (" + n + ")";
            }
            else
            {
                if (existing.Contains(profileViewName, StringComparer.OrdinalIgnoreCase))
                    throw new ArgumentException("A profile view named \"" + profileViewName + "\" already exists.");
                name = profileViewName;
            }
            if (profileViewStyleId.IsNull)
            {
                var styles = Autodesk.Civil.ApplicationServices.CivilDocument.GetCivilDocument(db).Styles.ProfileViewStyles;
                if (styles.Count > 0) profileViewStyleId = styles[0];
            }
            var pv = new ProfileView { Name = name, StyleId = profileViewStyleId, Location = insertPosition };
            pv.alignmentId = alignmentId;
            pv.bandSetId = bandSetId;
            var st = pv.AutoStations();
            pv.stationStart = st.Item1; pv.stationEnd = st.Item2;
            pv.elevationMin = 0; pv.elevationMax = 10;
            var el = pv.AutoElevations();
            pv.elevationMin = el.Item1; pv.elevationMax = el.Item2;
            return CivilModel.AddToModelSpace(db, pv);
        }

        protected internal override void SaveExtra(DwgFields fields)
        {
            base.SaveExtra(fields);
            fields.Set("AlignmentId", alignmentId);
            fields.Set("BandSetId", bandSetId);
        }

        protected internal override void LoadExtra(DwgFields fields)
        {
            base.LoadExtra(fields);
            alignmentId = fields.Get<ObjectId>("AlignmentId");
            bandSetId = fields.Get<ObjectId>("BandSetId");
        }
    }
}
