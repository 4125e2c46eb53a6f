// Stand-in of the host's API (Civil 3D): assemblies and subassemblies. An assembly is a model-space entity at a
// location, with groups of subassemblies (each group a name and the ids of its subassemblies, in order); a
// subassembly is a model-space entity with an origin. Groups are read from the drawing file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.Civil.DatabaseServices
{
    public enum AssemblyType { OtherAssembly = 0 }

    [DxfName("AECC_ASSEMBLY", "AeccDbAssembly")]
    public partial class Assembly : Entity
    {
        private List<AssemblyGroup> groups = new List<AssemblyGroup>();

        internal Assembly() { }

        public string Name { get; set; } = "";
        public Point3d Location { get; set; }

        /// <summary>The groups of subassemblies of the assembly.</summary>
        public AssemblyGroupCollection Groups => new AssemblyGroupCollection(groups.ToArray());

        protected internal override void OnSnapshot()
        {
            base.OnSnapshot();
            groups = groups.Select(g => new AssemblyGroup(g.Name, g.subassemblyIds)).ToList();
        }

        protected internal override void SaveExtra(DwgFields fields)
        {
            base.SaveExtra(fields);
            fields.SetList("Groups", groups.Select(g => DwgFields.JoinList(new[] { g.Name }.Concat(g.subassemblyIds.Select(id => DwgFields.Format(id))))));
        }

        protected internal override void LoadExtra(DwgFields fields)
        {
            base.LoadExtra(fields);
            groups = fields.GetList<string>("Groups").Select(s =>
            {
                List<string> f = DwgFields.SplitList(s);
                return new AssemblyGroup(f[0], f.Skip(1).Select(h => DwgFields.Parse<ObjectId>(h, fields.Database)));
            }).ToList();
        }
    }

    /// <summary>The groups of an assembly.</summary>
    public partial class AssemblyGroupCollection : IEnumerable
    {
        private readonly AssemblyGroup[] items;
        internal AssemblyGroupCollection(AssemblyGroup[] groups) { items = groups; }
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    /// <summary>A named group of subassemblies of an assembly.</summary>
    public partial class AssemblyGroup
    {
        internal readonly List<ObjectId> subassemblyIds;

        internal AssemblyGroup(string name, IEnumerable<ObjectId> ids)
        {
            Name = name;
            subassemblyIds = new List<ObjectId>(ids);
        }

        public string Name { get; }

        public ObjectIdCollection GetSubassemblyIds()
            => new ObjectIdCollection(subassemblyIds.Where(id => id.Target != null && !id.Target.IsErased).ToArray());
    }

    [DxfName("AECC_SUBASSEMBLY", "AeccDbSubassembly")]
    public partial class Subassembly : Entity
    {
        internal Subassembly() { }

        public string Name { get; set; } = "";
        public Point3d Origin { get; set; }
    }

    /// <summary>The assemblies of a drawing.</summary>
    public partial class AssemblyCollection : IEnumerable
    {
        private readonly Database db;
        internal AssemblyCollection(Database database) { db = database; }

        public int Count => CivilModel.All<Assembly>(db).Count();

        /// <summary>A new assembly, without subassemblies, at the location.</summary>
        public ObjectId Add(string assemblyName, AssemblyType assemblyType, Point3d location)
        {
            if (string.IsNullOrEmpty(assemblyName)) throw new ArgumentException("The assembly name is empty.");
            if (CivilModel.All<Assembly>(db).Any(a => string.Equals(a.Name, assemblyName, StringComparison.OrdinalIgnoreCase)))
                throw new ArgumentException("An assembly named \"" + assemblyName + "\" already exists.");
            return CivilModel.AddToModelSpace(db, new Assembly { Name = assemblyName, Location = location });
        }

        public IEnumerator GetEnumerator() => CivilModel.All<Assembly>(db).Select(a => a.ObjectId).ToList().GetEnumerator();
    }
}
