// Stand-in of the host's API (Civil 3D): the horizontal alignment. A chain of fixed lines and arcs in plan,
// stationed from StartingStation along its length; offsets are positive to the right of the direction of travel.
// It is a curve (every Curve member works on its lines and arcs) and a model-space entity.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Civil.ApplicationServices;

namespace Autodesk.Civil.DatabaseServices
{
    [DxfName("AECC_ALIGNMENT", "AeccDbAlignment")]
    public partial class Alignment : Curve
    {
        private List<AlignmentEntity> ents = new List<AlignmentEntity>();
        private double startingStation;
        private ObjectId siteId, labelSetId;

        internal Alignment() { }

        public string Name { get; set; } = "";
        public ObjectId StyleId { get; set; }
        public ObjectId SiteId => siteId;

        /// <summary>The lines and arcs of the alignment, in station order.</summary>
        public AlignmentEntityCollection Entities => new AlignmentEntityCollection(this);

        internal List<AlignmentEntity> EntityList => ents;

        internal void AddEntity(AlignmentEntity e)
        {
            AssertWriteEnabled();
            ents.Add(e);
        }

        public double Length => ents.Sum(e => e.Length);
        public double StartingStation => startingStation;
        public double EndingStation => startingStation + Length;

        // ------------------------------------------------ creation ------------------------------------------------

        /// <summary>A new, empty alignment in model space.</summary>
        public static ObjectId Create(CivilDocument document, string alignmentName, ObjectId siteId, ObjectId layerId,
            ObjectId styleId, ObjectId labelSetId)
        {
            Database db = CivilModel.DatabaseOf(document);
            CheckNewName(db, alignmentName);
            var a = new Alignment { Name = alignmentName, StyleId = styleId };
            a.siteId = siteId;
            a.labelSetId = labelSetId;
            if (!layerId.IsNull) a.LayerId = layerId;
            return CivilModel.AddToModelSpace(db, a);
        }

        /// <summary>A new alignment parallel to the parent at the given offset (positive to the right).</summary>
        public static ObjectId CreateOffsetAlignment(string alignmentName, ObjectId parentAlignmentId, double offset, ObjectId styleId)
        {
            Alignment parent = CivilModel.Get<Alignment>(parentAlignmentId, "alignment");
            Database db = parentAlignmentId.Database;
            CheckNewName(db, alignmentName);
            if (parent.ents.Count == 0) throw new InvalidOperationException("The parent alignment has no entities.");
            var a = new Alignment { Name = alignmentName, StyleId = styleId };
            a.siteId = parent.siteId;
            a.labelSetId = parent.labelSetId;
            a.startingStation = parent.startingStation;
            a.LayerId = parent.LayerId;
            // Here the offset is a one-time copy of the parent's offset polyline into fixed lines
            // and arcs, so the new alignment does not follow later edits to the parent. In Civil
            // 3D, an offset alignment stays linked to its parent and updates with it.
            DBObjectCollection curves = parent.BaseCurve.GetOffsetCurves(offset);
            if (curves.Count == 0 || !(curves[0] is Polyline pl)) throw new InvalidOperationException("The alignment cannot be offset by " + offset + ".");
            for (int i = 0; i + 1 < pl.NumberOfVertices; i++)
            {
                Point2d p = pl.GetPoint2dAt(i), q = pl.GetPoint2dAt(i + 1);
                double bulge = pl.GetBulgeAt(i);
                if (bulge == 0) a.ents.Add(new AlignmentLine(p, q));
                else a.ents.Add(AlignmentArc.FromBulge(p, q, bulge));
            }
            return CivilModel.AddToModelSpace(db, a);
        }

        private static void CheckNewName(Database db, string name)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("The alignment name is empty.");
            if (CivilModel.All<Alignment>(db).Any(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase)))
                throw new ArgumentException("An alignment named \"" + name + "\" already exists.");
        }

        // --------------------------------------------- stations, offsets ---------------------------------------------

        /// <summary>Station and offset (right positive) of a point in plan; throws for a point beyond the ends.</summary>
        public void StationOffset(double easting, double northing, ref double station, ref double offset)
        {
            if (ents.Count == 0) throw new InvalidOperationException("The alignment has no entities.");
            var p = new Point2d(easting, northing);
            double bestD = double.MaxValue, bestS = 0, bestRaw = 0, bestCum = 0;
            int best = -1;
            double cum = 0;
            for (int i = 0; i < ents.Count; i++)
            {
                AlignmentEntity e = ents[i];
                double len = e.Length;
                double raw = e.Project(p);
                double s = Math.Max(0, Math.Min(len, raw));
                double d = e.PointAt(s).GetDistanceTo(p);
                if (d < bestD - 1e-12) { bestD = d; bestS = s; bestRaw = raw; bestCum = cum; best = i; }
                cum += len;
            }
            double tol = 1e-9 * Math.Max(1.0, cum);
            AlignmentEntity be = ents[best];
            if ((best == 0 && bestRaw < -tol) || (best == ents.Count - 1 && bestRaw > be.Length + tol))
                throw new ArgumentException("The point is beyond the ends of the alignment.");
            Point2d foot = be.PointAt(bestS);
            Vector2d t = be.TangentAt(bestS);
            Vector2d v = p - foot;
            double cross = t.X * v.Y - t.Y * v.X;
            station = startingStation + bestCum + bestS;
            offset = cross > 0 ? -bestD : bestD;
        }

        /// <summary>Plan point at a station and an offset (right positive); throws for a station off the alignment.</summary>
        public void PointLocation(double station, double offset, ref double easting, ref double northing)
        {
            AlignmentEntity e = EntityAt(station - startingStation, out double s);
            Point2d pt = e.PointAt(s);
            Vector2d t = e.TangentAt(s);
            easting = pt.X + t.Y * offset;
            northing = pt.Y - t.X * offset;
        }

        /// <summary>The entity at a distance along the alignment and the distance along that entity.</summary>
        internal AlignmentEntity EntityAt(double dist, out double local)
        {
            if (ents.Count == 0) throw new InvalidOperationException("The alignment has no entities.");
            double total = Length;
            double tol = 1e-9 * Math.Max(1.0, total);
            if (dist < -tol || dist > total + tol) throw new ArgumentOutOfRangeException(nameof(dist), "The station is off the alignment.");
            double cum = 0;
            for (int i = 0; i < ents.Count; i++)
            {
                double len = ents[i].Length;
                if (dist <= cum + len || i == ents.Count - 1)
                {
                    local = Math.Max(0, Math.Min(len, dist - cum));
                    return ents[i];
                }
                cum += len;
            }
            local = 0;
            return ents[0];
        }

        // ------------------------------------------------ curve ------------------------------------------------

        /// <summary>A new polyline (not in the drawing) that follows the alignment's lines and arcs.</summary>
        public Curve BaseCurve
        {
            get
            {
                if (ents.Count == 0) throw new InvalidOperationException("The alignment has no entities.");
                var pl = new Polyline();
                for (int i = 0; i < ents.Count; i++)
                {
                    AlignmentEntity e = ents[i];
                    double bulge = e is AlignmentArc arc ? Math.Tan(arc.sweep / 4) : 0;
                    pl.AddVertexAt(i, e.StartPoint, bulge, 0, 0);
                }
                pl.AddVertexAt(ents.Count, ents[ents.Count - 1].EndPoint, 0, 0, 0);
                if (!LayerId.IsNull) pl.LayerId = LayerId;
                return pl;
            }
        }

        public override DBObjectCollection GetOffsetCurves(double offsetDist) => BaseCurve.GetOffsetCurves(offsetDist);

        /// <summary>The alignment's pieces for the Curve members; the parameter is the distance from the start.</summary>
        internal override CurveSeg[] GeomSegs()
        {
            if (ents.Count == 0) return null;
            var segs = new CurveSeg[ents.Count];
            double cum = 0;
            for (int i = 0; i < ents.Count; i++)
            {
                AlignmentEntity e = ents[i];
                double len = e.Length;
                if (e is AlignmentArc arc)
                {
                    var c = new Point3d(arc.center.X, arc.center.Y, 0);
                    Point2d s = arc.StartPoint;
                    segs[i] = CurveSeg.Arc(c, arc.radius, Vector3d.ZAxis, new Vector3d(s.X - c.X, s.Y - c.Y, 0), arc.sweep, cum, cum + len);
                }
                else
                {
                    segs[i] = CurveSeg.Line(new Point3d(e.StartPoint.X, e.StartPoint.Y, 0), new Point3d(e.EndPoint.X, e.EndPoint.Y, 0), cum, cum + len);
                }
                cum += len;
            }
            return segs;
        }

        // ------------------------------------------ profiles, profile views ------------------------------------------

        public ObjectIdCollection GetProfileIds()
            => CivilModel.Ids(CivilModel.All<Profile>(Database).Where(p => p.AlignmentId == ObjectId));

        public ObjectIdCollection GetProfileViewIds()
            => CivilModel.Ids(CivilModel.All<ProfileView>(Database).Where(p => p.AlignmentId == ObjectId));

        // ------------------------------------------------ stand-in ------------------------------------------------

        protected internal override void OnSnapshot()
        {
            base.OnSnapshot();
            ents = new List<AlignmentEntity>(ents);
        }

        protected internal override bool IsSavedProperty(string name)
            => name != "StartPoint" && name != "EndPoint" && name != "Closed" && base.IsSavedProperty(name);

        protected internal override void SaveExtra(DwgFields fields)
        {
            base.SaveExtra(fields);
            fields.Set("StartingStation", startingStation);
            fields.Set("SiteId", siteId);
            fields.Set("LabelSetId", labelSetId);
            fields.SetList("Entities", ents.Select(e => e.Save()));
        }

        protected internal override void LoadExtra(DwgFields fields)
        {
            base.LoadExtra(fields);
            if (fields.Has("StartingStation")) startingStation = fields.Get<double>("StartingStation");
            if (fields.Has("SiteId")) siteId = fields.Get<ObjectId>("SiteId");
            if (fields.Has("LabelSetId")) labelSetId = fields.Get<ObjectId>("LabelSetId");
            if (fields.Has("Entities")) ents = fields.GetList<string>("Entities").Select(AlignmentEntity.Load).ToList();
        }
    }

    public partial class AlignmentEntityCollection
    {
        private readonly Alignment owner;
        internal AlignmentEntityCollection(Alignment alignment) { owner = alignment; }
    }
}
