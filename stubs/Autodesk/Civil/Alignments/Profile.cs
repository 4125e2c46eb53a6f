// Stand-in of the host's API (Civil 3D): profiles of an alignment. A layout profile is a chain of straight
// tangents between its PVIs (station, elevation); its elevation at a station is read off that chain.
// A profile is owned by its alignment (not by model space), so it goes when the alignment is erased.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.Civil.DatabaseServices
{
    public enum ProfileType { EG = 0, FixedProfile = 1 }

    [DxfName("AECC_PROFILE", "AeccDbVAlignment")]
    public partial class Profile : Entity
    {
        private List<ProfilePVI> pvis = new List<ProfilePVI>();
        private ObjectId alignmentId, labelSetId;
        private ProfileType profileType = ProfileType.FixedProfile;

        internal Profile() { }

        public string Name { get; set; } = "";
        public ObjectId StyleId { get; set; }
        public ObjectId AlignmentId => alignmentId;
        public ProfileType ProfileType => profileType;

        /// <summary>The profile's PVIs, in station order.</summary>
        public ProfilePVICollection PVIs => new ProfilePVICollection(this);

        internal List<ProfilePVI> PviList => pvis;

        public double StartingStation => pvis.Count == 0 ? throw new InvalidOperationException("The profile has no PVIs.") : pvis[0].Station;
        public double EndingStation => pvis.Count == 0 ? throw new InvalidOperationException("The profile has no PVIs.") : pvis[pvis.Count - 1].Station;

        /// <summary>Elevation at a station, on the tangent between the PVIs around it; throws off the profile.</summary>
        public double ElevationAt(double station)
        {
            if (pvis.Count == 0) throw new InvalidOperationException("The profile has no PVIs.");
            double lo = pvis[0].Station, hi = pvis[pvis.Count - 1].Station;
            double tol = 1e-9 * Math.Max(1.0, Math.Abs(hi - lo));
            if (station < lo - tol || station > hi + tol) throw new ArgumentOutOfRangeException(nameof(station), "The station is off the profile.");
            if (pvis.Count == 1) return pvis[0].Elevation;
            for (int i = 0; i + 1 < pvis.Count; i++)
            {
                ProfilePVI a = pvis[i], b = pvis[i + 1];
                if (station <= b.Station || i + 2 == pvis.Count)
                {
                    double span = b.Station - a.Station;
                    double t = span == 0 ? 0 : Math.Max(0, Math.Min(1, (station - a.Station) / span));
                    return a.Elevation + (b.Elevation - a.Elevation) * t;
                }
            }
            return pvis[pvis.Count - 1].Elevation;
        }

        internal ProfilePVI AddPvi(double station, double elevation)
        {
            double tol = 1e-9 * Math.Max(1.0, Math.Abs(station));
            if (pvis.Any(p => Math.Abs(p.Station - station) <= tol))
                throw new ArgumentException("The profile already has a PVI at station " + station.ToString(CultureInfo.InvariantCulture) + ".");
            AssertWriteEnabled();
            var pvi = new ProfilePVI(station, elevation);
            int at = pvis.FindIndex(p => p.Station > station);
            if (at < 0) pvis.Add(pvi); else pvis.Insert(at, pvi);
            return pvi;
        }

        /// <summary>A new layout profile of the alignment, without PVIs.</summary>
        public static ObjectId CreateByLayout(string profileName, ObjectId alignmentId, ObjectId layerId, ObjectId styleId, ObjectId labelSetId)
        {
            Alignment alignment = CivilModel.Get<Alignment>(alignmentId, "alignment");
            Database db = alignmentId.Database;
            if (string.IsNullOrEmpty(profileName)) throw new ArgumentException("The profile name is empty.");
            foreach (ObjectId id in alignment.GetProfileIds())
                if (string.Equals(((Profile)id.Target).Name, profileName, StringComparison.OrdinalIgnoreCase))
                    throw new ArgumentException("The alignment already has a profile named \"" + profileName + "\".");
            var p = new Profile { Name = profileName, StyleId = styleId };
            p.alignmentId = alignmentId;
            p.labelSetId = labelSetId;
            p.profileType = ProfileType.FixedProfile;
            p.LayerId = layerId.IsNull ? db.Clayer : layerId;
            // The alignment owns its profiles: erasing it erases them.
            p.OwnerId = alignmentId;
            return db.AddDBObject(p);
        }

        protected internal override void OnSnapshot()
        {
            base.OnSnapshot();
            pvis = new List<ProfilePVI>(pvis);
        }

        protected internal override void SaveExtra(DwgFields fields)
        {
            base.SaveExtra(fields);
            fields.Set("AlignmentId", alignmentId);
            fields.Set("LabelSetId", labelSetId);
            fields.Set("ProfileType", profileType);
            fields.SetList("PVIs", pvis.Select(p => AlignmentEntity.F(p.Station) + " " + AlignmentEntity.F(p.Elevation)));
        }

        protected internal override void LoadExtra(DwgFields fields)
        {
            base.LoadExtra(fields);
            alignmentId = fields.Get<ObjectId>("AlignmentId");
            labelSetId = fields.Get<ObjectId>("LabelSetId");
            profileType = fields.Get("ProfileType", ProfileType.FixedProfile);
            pvis = fields.GetList<string>("PVIs").Select(s =>
            {
                string[] f = s.Split(' ');
                return new ProfilePVI(double.Parse(f[0], CultureInfo.InvariantCulture), double.Parse(f[1], CultureInfo.InvariantCulture));
            }).OrderBy(p => p.Station).ToList();
        }
    }

    /// <summary>A point of vertical intersection: a station and its elevation.</summary>
    public partial class ProfilePVI
    {
        internal ProfilePVI(double station, double elevation) { Station = station; Elevation = elevation; }
        public double Station { get; }
        public double Elevation { get; }
    }

    /// <summary>The PVIs of a profile, in station order.</summary>
    public partial class ProfilePVICollection : IEnumerable
    {
        private readonly Profile owner;
        internal ProfilePVICollection(Profile profile) { owner = profile; }

        /// <summary>Adds a PVI at a station (one PVI a station).</summary>
        public ProfilePVI AddPVI(double station, double elevation) => owner.AddPvi(station, elevation);

        public IEnumerator GetEnumerator() => owner.PviList.ToArray().GetEnumerator();
    }
}
