// Stand-in of the host's API (Civil 3D): corridors. A corridor holds baselines (an alignment and its profile, or a
// feature line); a baseline holds regions (a station range built with an assembly); a region holds the targets
// of the subassemblies of its assembly. The stand-in keeps no corridor model (no sections are computed).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Civil.ApplicationServices;

namespace Autodesk.Civil.DatabaseServices
{
    [DxfName("AECC_CORRIDOR", "AeccDbCorridor")]
    public partial class Corridor : Entity
    {
        private List<Baseline> baselines = new List<Baseline>();

        internal Corridor() { }

        public string Name { get; set; } = "";
        public BaselineCollection Baselines => new BaselineCollection(this);
        internal List<Baseline> BaselineList => baselines;

        /// <summary>Rebuilds the corridor model from its baselines and regions (the stand-in has none to rebuild).</summary>
        public void Rebuild() { }

        protected internal override void OnSnapshot()
        {
            base.OnSnapshot();
            baselines = baselines.Select(b => b.Copy()).ToList();
        }

        protected internal override void SaveExtra(DwgFields fields)
        {
            base.SaveExtra(fields);
            fields.SetList("Baselines", baselines.Select(b => b.Save()));
        }

        protected internal override void LoadExtra(DwgFields fields)
        {
            base.LoadExtra(fields);
            baselines = fields.GetList<string>("Baselines").Select(s => Baseline.Load(s, ObjectId, fields.Database)).ToList();
        }
    }

    /// <summary>The baselines of a corridor.</summary>
    public partial class BaselineCollection : IEnumerable
    {
        private readonly Corridor owner;
        internal BaselineCollection(Corridor corridor) { owner = corridor; }

        /// <summary>A new baseline along the alignment and its profile.</summary>
        public Baseline Add(string baselineName, ObjectId alignmentId, ObjectId profileId)
        {
            Alignment a = CivilModel.Get<Alignment>(alignmentId, "alignment");
            Profile p = CivilModel.Get<Profile>(profileId, "profile");
            if (p.AlignmentId != alignmentId) throw new ArgumentException("The profile is not a profile of the alignment.");
            owner.AssertWriteEnabled();
            var b = new Baseline { corridorId = owner.ObjectId, Name = baselineName ?? "", alignmentId = alignmentId, profileId = profileId };
            owner.BaselineList.Add(b);
            return b;
        }

        /// <summary>Goes through the baselines the corridor has when the enumeration starts.</summary>
        public IEnumerator GetEnumerator() => owner.BaselineList.ToArray().GetEnumerator();
    }

    public partial class Baseline
    {
        /// <summary>The corridor (by id, so that a copy in a snapshot points at the live corridor).</summary>
        internal ObjectId corridorId;
        internal ObjectId alignmentId, profileId, featureLineId;
        internal List<BaselineRegion> regions = new List<BaselineRegion>();

        internal Baseline() { }

        public string Name { get; set; } = "";
        public ObjectId AlignmentId => alignmentId;
        public ObjectId ProfileId => profileId;

        /// <summary>Whether the baseline follows a feature line rather than an alignment.</summary>
        public bool IsFeatureLineBased() => !featureLineId.IsNull;

        public BaselineRegionCollection BaselineRegions => new BaselineRegionCollection(this);

        internal Baseline Copy()
        {
            var b = (Baseline)MemberwiseClone();
            b.regions = regions.Select(r => r.Copy()).ToList();
            return b;
        }

        internal string Save()
        {
            var items = new List<string> { Name, DwgFields.Format(alignmentId), DwgFields.Format(profileId), DwgFields.Format(featureLineId) };
            items.AddRange(regions.Select(r => r.Save()));
            return DwgFields.JoinList(items);
        }

        internal static Baseline Load(string text, ObjectId corridorId, Database db)
        {
            List<string> f = DwgFields.SplitList(text);
            var b = new Baseline
            {
                corridorId = corridorId,
                Name = f[0],
                alignmentId = DwgFields.Parse<ObjectId>(f[1], db),
                profileId = DwgFields.Parse<ObjectId>(f[2], db),
                featureLineId = DwgFields.Parse<ObjectId>(f[3], db),
            };
            b.regions = f.Skip(4).Select(s => BaselineRegion.Load(s, db)).ToList();
            return b;
        }
    }

    /// <summary>The regions of a baseline.</summary>
    public partial class BaselineRegionCollection : IEnumerable
    {
        private readonly Baseline owner;
        internal BaselineRegionCollection(Baseline baseline) { owner = baseline; }

        /// <summary>A new region from startStation to endStation built with the assembly (its targets not set).</summary>
        public BaselineRegion Add(string regionName, ObjectId assemblyId, double startStation, double endStation)
        {
            CivilModel.Get<Assembly>(assemblyId, "assembly");
            if (endStation < startStation) throw new ArgumentException("The region ends before it starts.");
            (owner.corridorId.Target as Corridor)?.AssertWriteEnabled();
            var r = new BaselineRegion { Name = regionName ?? "", assemblyId = assemblyId, StartStation = startStation, EndStation = endStation };
            owner.regions.Add(r);
            return r;
        }

        public IEnumerator GetEnumerator() => owner.regions.ToArray().GetEnumerator();
    }

    public partial class BaselineRegion
    {
        internal ObjectId assemblyId;
        /// <summary>Targets set with SetTargets; null while the region keeps its defaults.</summary>
        internal List<SubassemblyTargetInfo> targets;

        internal BaselineRegion() { }

        public string Name { get; set; } = "";
        public ObjectId AssemblyId => assemblyId;
        public double StartStation { get; set; }
        public double EndStation { get; set; }

        /// <summary>A copy of the region's targets: one item a subassembly of its assembly (no target objects by default).</summary>
        public SubassemblyTargetInfoCollection GetTargets()
        {
            var c = new SubassemblyTargetInfoCollection();
            if (targets != null)
            {
                foreach (var t in targets) c.items.Add(t.Copy());
                return c;
            }
            if (assemblyId.Target is Assembly asm)
            {
                foreach (AssemblyGroup g in asm.Groups)
                    foreach (ObjectId subId in g.GetSubassemblyIds())
                        if (subId.Target is Subassembly sub)
                            c.items.Add(new SubassemblyTargetInfo(g.Name, sub.Name, new List<ObjectId>()));
            }
            return c;
        }

        /// <summary>Takes the targets of the collection (a copy of them).</summary>
        public void SetTargets(SubassemblyTargetInfoCollection targetInfoCollection)
        {
            if (targetInfoCollection == null) throw new ArgumentNullException(nameof(targetInfoCollection));
            targets = targetInfoCollection.items.Select(t => t.Copy()).ToList();
        }

        internal BaselineRegion Copy()
        {
            var r = (BaselineRegion)MemberwiseClone();
            r.targets = targets?.Select(t => t.Copy()).ToList();
            return r;
        }

        internal string Save()
        {
            var items = new List<string> { Name, DwgFields.Format(assemblyId), DwgFields.Format(StartStation), DwgFields.Format(EndStation), targets == null ? "0" : "1" };
            if (targets != null) items.AddRange(targets.Select(t => t.Save()));
            return DwgFields.JoinList(items);
        }

        internal static BaselineRegion Load(string text, Database db)
        {
            List<string> f = DwgFields.SplitList(text);
            var r = new BaselineRegion
            {
                Name = f[0],
                assemblyId = DwgFields.Parse<ObjectId>(f[1], db),
                StartStation = DwgFields.Parse<double>(f[2], db),
                EndStation = DwgFields.Parse<double>(f[3], db),
            };
            if (f.Count > 4 && f[4] == "1") r.targets = f.Skip(5).Select(s => SubassemblyTargetInfo.Load(s, db)).ToList();
            return r;
        }
    }

    /// <summary>The targets of the subassemblies of a region.</summary>
    public partial class SubassemblyTargetInfoCollection : IEnumerable
    {
        internal readonly List<SubassemblyTargetInfo> items = new List<SubassemblyTargetInfo>();
        internal SubassemblyTargetInfoCollection() { }
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    /// <summary>The target objects of one subassembly of a region.</summary>
    public partial class SubassemblyTargetInfo
    {
        internal SubassemblyTargetInfo(string groupName, string subassemblyName, List<ObjectId> ids)
        {
            AssemblyGroupName = groupName;
            SubassemblyName = subassemblyName;
            TargetIds = new ObjectIdCollection(ids.ToArray());
        }

        public string AssemblyGroupName { get; }
        public string SubassemblyName { get; }
        public ObjectIdCollection TargetIds { get; set; }

        internal SubassemblyTargetInfo Copy()
            => new SubassemblyTargetInfo(AssemblyGroupName, SubassemblyName, (TargetIds ?? new ObjectIdCollection()).Cast<ObjectId>().ToList());

        internal string Save()
        {
            var items = new List<string> { AssemblyGroupName, SubassemblyName };
            items.AddRange((TargetIds ?? new ObjectIdCollection()).Cast<ObjectId>().Select(id => DwgFields.Format(id)));
            return DwgFields.JoinList(items);
        }

        internal static SubassemblyTargetInfo Load(string text, Database db)
        {
            List<string> f = DwgFields.SplitList(text);
            return new SubassemblyTargetInfo(f[0], f[1], f.Skip(2).Select(s => DwgFields.Parse<ObjectId>(s, db)).ToList());
        }
    }

    /// <summary>The corridors of a drawing.</summary>
    public partial class CorridorCollection : IEnumerable
    {
        private readonly Database db;
        internal CorridorCollection(Database database) { db = database; }

        public int Count => CivilModel.All<Corridor>(db).Count();

        /// <summary>A new corridor without baselines.</summary>
        public ObjectId Add(string corridorName)
        {
            if (string.IsNullOrEmpty(corridorName)) throw new ArgumentException("The corridor name is empty.");
            if (CivilModel.All<Corridor>(db).Any(c => string.Equals(c.Name, corridorName, StringComparison.OrdinalIgnoreCase)))
                throw new ArgumentException("A corridor named \"" + corridorName + "\" already exists.");
            return CivilModel.AddToModelSpace(db, new Corridor { Name = corridorName });
        }

        public IEnumerator GetEnumerator() => CivilModel.All<Corridor>(db).Select(c => c.ObjectId).ToList().GetEnumerator();
    }
}
