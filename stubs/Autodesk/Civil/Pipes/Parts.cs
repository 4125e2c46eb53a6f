// Stand-in of the host's API (Civil 3D): the parts of a pipe network. A part names its network, its part family
// and size (from the network's parts list), its reference surface and alignment, and the profile views it is
// drawn in. A pipe is straight from StartPoint to EndPoint (centre line); a structure stands at its Position.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Civil.DatabaseServices.Styles;

namespace Autodesk.Civil.DatabaseServices
{
    /// <summary>
    /// Models the parts of a pipe network: each part records its network, part family, size name,
    /// reference surface and alignment, and the profile views that display it. SetPart accepts a
    /// family only of the requested domain and a size only if that family owns it; a pipe then
    /// copies its inner and outer diameters from the size. A pipe's lengths, bearing, slope and
    /// flow direction are all computed from its StartPoint and EndPoint, which are centre-line
    /// points. Cover values subtract the pipe's outside top from the reference surface elevation,
    /// and MinimumCover and MaximumCover sample eleven evenly spaced points along the pipe,
    /// skipping any where the surface lookup throws. Station and offset come from the reference
    /// alignment, and a missing or erased surface or alignment raises InvalidOperationException.
    /// SwapPart moves both ends vertically by half the change in inner diameter, so that the invert
    /// or crown stays put: going from 0.3 to 0.5 while holding the invert raises the pipe by 0.1.
    /// </summary>
    public enum PipeSubEntityType { Straight = 0, Curved = 1 }

    public enum SweptShapeType { Circular = 0 }

    public enum FlowDirectionMethodType { BySlope = 0, StartToEnd = 1, EndToStart = 2, Bidirectional = 3 }

    public enum FlowDirectionType { StartToEnd = 0, EndToStart = 1, Bidirectional = 2 }

    public enum HoldOnResizeType { Invert = 0, Crown = 1, Centerline = 2 }

    public abstract partial class Part : Entity
    {
        internal ObjectId networkId, partFamilyId;
        private string partSizeName = "", partDescription = "";
        private List<ObjectId> profileViewIds = new List<ObjectId>();

        public string Name { get; set; } = "";
        public string Description { get; set; } = "";
        public ObjectId StyleId { get; set; }
        public ObjectId NetworkId => networkId;
        public string NetworkName => (networkId.Target as Network)?.Name ?? "";
        public ObjectId PartFamilyId => partFamilyId;
        public string PartFamilyName => (partFamilyId.Target as PartFamily)?.Name ?? "";
        public string PartSizeName => partSizeName;
        /// <summary>Description of the part's family, e.g. "Null Structure".</summary>
        public string PartDescription => partDescription;
        public ObjectId RefSurfaceId { get; set; }
        public ObjectId RefAlignmentId { get; set; }

        /// <summary>Takes the family and size: the part's name of size, description and dimensions.</summary>
        internal virtual void SetPart(ObjectId familyId, ObjectId sizeId, DomainType domain)
        {
            PartFamily family = CivilModel.Get<PartFamily>(familyId, "part family");
            PartSize size = CivilModel.Get<PartSize>(sizeId, "part size");
            if (family.Domain != domain) throw new ArgumentException("The part family \"" + family.Name + "\" is not a " + domain + " family.");
            if (size.OwnerId != familyId) throw new ArgumentException("The part size \"" + size.Name + "\" is not a size of \"" + family.Name + "\".");
            partFamilyId = familyId;
            partSizeName = size.Name;
            partDescription = family.Description;
        }

        /// <summary>Draws the part in the profile view too.</summary>
        public void AddToProfileView(ObjectId profileViewId)
        {
            CivilModel.Get<ProfileView>(profileViewId, "profile view");
            if (profileViewIds.Contains(profileViewId)) return;
            AssertWriteEnabled();
            profileViewIds.Add(profileViewId);
        }

        public ObjectIdCollection GetProfileViewsDisplayingMe()
            => new ObjectIdCollection(profileViewIds.Where(id => id.Target != null && !id.Target.IsErased).ToArray());

        /// <summary>Surface elevation under a plan point, on the part's reference surface.</summary>
        internal double SurfaceElevation(double x, double y)
        {
            if (!(RefSurfaceId.Target is Surface s) || s.IsErased) throw new InvalidOperationException("The part has no reference surface.");
            return s.FindElevationAtXY(x, y);
        }

        protected internal override void OnSnapshot()
        {
            base.OnSnapshot();
            profileViewIds = new List<ObjectId>(profileViewIds);
        }

        protected internal override void SaveExtra(DwgFields fields)
        {
            base.SaveExtra(fields);
            fields.Set("NetworkId", networkId);
            fields.Set("PartFamilyId", partFamilyId);
            fields.Set("PartSizeName", partSizeName);
            fields.Set("PartDescription", partDescription);
            fields.SetList("ProfileViewIds", profileViewIds);
        }

        protected internal override void LoadExtra(DwgFields fields)
        {
            base.LoadExtra(fields);
            networkId = fields.Get<ObjectId>("NetworkId");
            partFamilyId = fields.Get<ObjectId>("PartFamilyId");
            partSizeName = fields.Get("PartSizeName", "");
            partDescription = fields.Get("PartDescription", "");
            profileViewIds = fields.GetList<ObjectId>("ProfileViewIds");
        }
    }

    [DxfName("AECC_PIPE", "AeccDbPipe")]
    public partial class Pipe : Part
    {
        private ObjectId startStructureId, endStructureId;
        private double innerDiameter, outerDiameter;

        internal Pipe() { }

        public Point3d StartPoint { get; set; }
        public Point3d EndPoint { get; set; }
        public ObjectId StartStructureId => startStructureId;
        public ObjectId EndStructureId => endStructureId;

        public PipeSubEntityType SubEntityType => PipeSubEntityType.Straight;
        public double Radius => throw new InvalidOperationException("A straight pipe has no radius.");
        public SweptShapeType CrossSectionalShape => SweptShapeType.Circular;

        public double InnerDiameterOrWidth => innerDiameter;
        public double OuterDiameterOrWidth => outerDiameter;
        public double InnerHeight => InnerDiameterOrWidth;
        public double OuterHeight => OuterDiameterOrWidth;

        public double Length2D => Plan(StartPoint, EndPoint);
        public double Length3D => StartPoint.DistanceTo(EndPoint);

        /// <summary>Plan length between the centres of the connected structures (a free end counts as it is).</summary>
        public double Length2DCenterToCenter => Plan(CenterAtStart, CenterAtEnd);
        public double Length3DCenterToCenter => Length2D == 0 ? Length3D : Length3D * Length2DCenterToCenter / Length2D;
        /// <summary>The pipe's ends are at the inside faces of its structures.</summary>
        public double Length2DToInsideEdge => Length2D;
        public double Length3DToInsideEdge => Length3D;

        private Point3d CenterAtStart => startStructureId.Target is Structure s && !s.IsErased ? s.Position : StartPoint;
        private Point3d CenterAtEnd => endStructureId.Target is Structure s && !s.IsErased ? s.Position : EndPoint;

        private static double Plan(Point3d a, Point3d b) => Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y));

        /// <summary>Direction in plan from start to end, counter-clockwise from the X axis (radians, 0..2pi).</summary>
        public double Bearing
        {
            get
            {
                double a = Math.Atan2(EndPoint.Y - StartPoint.Y, EndPoint.X - StartPoint.X);
                return a < 0 ? a + 2 * Math.PI : a;
            }
        }

        /// <summary>Rise over plan length from start to end (negative downhill); setting it keeps the start.</summary>
        public double Slope
        {
            get
            {
                double l = Length2D;
                if (l == 0) throw new InvalidOperationException("A vertical pipe has no slope.");
                return (EndPoint.Z - StartPoint.Z) / l;
            }
            set => EndPoint = new Point3d(EndPoint.X, EndPoint.Y, StartPoint.Z + value * Length2D);
        }

        /// <summary>Depth of the surface above the outside top of the pipe at its start.</summary>
        public double CoverOfStartPoint => SurfaceElevation(StartPoint.X, StartPoint.Y) - (StartPoint.Z + OuterHeight / 2);
        public double CoverOfEndpoint => SurfaceElevation(EndPoint.X, EndPoint.Y) - (EndPoint.Z + OuterHeight / 2);
        public double MinimumCover => Covers().Min();
        public double MaximumCover => Covers().Max();

        /// <summary>Cover at the ends and at tenths of the pipe, where the surface is.</summary>
        private List<double> Covers()
        {
            var list = new List<double>();
            for (int i = 0; i <= 10; i++)
            {
                double t = i / 10.0;
                double x = StartPoint.X + (EndPoint.X - StartPoint.X) * t, y = StartPoint.Y + (EndPoint.Y - StartPoint.Y) * t;
                double z = StartPoint.Z + (EndPoint.Z - StartPoint.Z) * t;
                double ground;
                try { ground = SurfaceElevation(x, y); }
                catch (ArgumentException) { continue; }
                list.Add(ground - (z + OuterHeight / 2));
            }
            if (list.Count == 0) throw new InvalidOperationException("The pipe is not over its reference surface.");
            return list;
        }

        public double FlowRate { get; set; }
        public FlowDirectionMethodType FlowDirectionMethod { get; set; }

        /// <summary>From the method: by slope the flow runs downhill (both ways on a level pipe).</summary>
        public FlowDirectionType FlowDirection
        {
            get
            {
                switch (FlowDirectionMethod)
                {
                    case FlowDirectionMethodType.StartToEnd: return FlowDirectionType.StartToEnd;
                    case FlowDirectionMethodType.EndToStart: return FlowDirectionType.EndToStart;
                    case FlowDirectionMethodType.Bidirectional: return FlowDirectionType.Bidirectional;
                    default:
                        return EndPoint.Z < StartPoint.Z ? FlowDirectionType.StartToEnd
                             : EndPoint.Z > StartPoint.Z ? FlowDirectionType.EndToStart : FlowDirectionType.Bidirectional;
                }
            }
        }

        public double JunctionLoss { get; set; }
        public double EnergyGradeLineDown { get; set; }
        public double EnergyGradeLineUp { get; set; }
        public double HydraulicGradeLineDown { get; set; }
        public double HydraulicGradeLineUp { get; set; }
        public int ReturnPeriod { get; set; }
        public HoldOnResizeType HoldOnResizeType { get; set; }

        /// <summary>Station of the start on the reference alignment.</summary>
        public double StartStation => StationOffset(StartPoint).Item1;
        public double EndStation => StationOffset(EndPoint).Item1;
        public double StartOffset => StationOffset(StartPoint).Item2;
        public double EndOffset => StationOffset(EndPoint).Item2;

        private Tuple<double, double> StationOffset(Point3d p)
        {
            if (!(RefAlignmentId.Target is Alignment a) || a.IsErased) throw new InvalidOperationException("The pipe has no reference alignment.");
            double station = 0, offset = 0;
            a.StationOffset(p.X, p.Y, ref station, ref offset);
            return Tuple.Create(station, offset);
        }

        internal override void SetPart(ObjectId familyId, ObjectId sizeId, DomainType domain)
        {
            base.SetPart(familyId, sizeId, domain);
            var size = (PartSize)sizeId.Target;
            innerDiameter = size.InnerDiameterOrWidth;
            outerDiameter = size.OuterDiameterOrWidth;
        }

        /// <summary>Another family and size for the pipe; the invert, crown or centre line stays where it is.</summary>
        public void SwapPart(ObjectId partFamilyId, ObjectId partSizeId)
        {
            AssertWriteEnabled();
            double oldInner = InnerDiameterOrWidth;
            SetPart(partFamilyId, partSizeId, DomainType.Pipe);
            double shift = HoldOnResizeType == HoldOnResizeType.Invert ? (InnerDiameterOrWidth - oldInner) / 2
                         : HoldOnResizeType == HoldOnResizeType.Crown ? -(InnerDiameterOrWidth - oldInner) / 2 : 0;
            var up = new Vector3d(0, 0, shift);
            StartPoint += up;
            EndPoint += up;
        }

        protected internal override bool IsSavedProperty(string name)
            => name != "Slope" && base.IsSavedProperty(name);

        protected internal override void SaveExtra(DwgFields fields)
        {
            base.SaveExtra(fields);
            fields.Set("StartStructureId", startStructureId);
            fields.Set("EndStructureId", endStructureId);
            fields.Set("InnerDiameterOrWidth", innerDiameter);
            fields.Set("OuterDiameterOrWidth", outerDiameter);
        }

        protected internal override void LoadExtra(DwgFields fields)
        {
            base.LoadExtra(fields);
            startStructureId = fields.Get<ObjectId>("StartStructureId");
            endStructureId = fields.Get<ObjectId>("EndStructureId");
            innerDiameter = fields.Get<double>("InnerDiameterOrWidth");
            outerDiameter = fields.Get<double>("OuterDiameterOrWidth");
        }
    }

    [DxfName("AECC_STRUCTURE", "AeccDbStructure")]
    public partial class Structure : Part
    {
        internal Structure() { }

        /// <summary>Insertion point of the structure.</summary>
        public Point3d Position { get; set; }
        public Point3d Location => Position;
        public double RimElevation { get; set; }
        public double SumpElevation { get; set; }
        /// <summary>Added to the surface elevation to give the rim.</summary>
        public double SurfaceAdjustmentValue { get; set; }

        /// <summary>Elevation of the reference surface at the insertion point.</summary>
        public double SurfaceElevationAtInsertionPoint => SurfaceElevation(Position.X, Position.Y);
    }
}
