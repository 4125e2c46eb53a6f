// Stand-in of the host's API (Civil 3D, Autodesk.Civil.DatabaseServices): point groups and their queries.
// A group keeps the point numbers its query gave at its last Update(); it is out of date when the query would now
// give others. "_All Points" holds every point, always. Group order (the collection's order) is priority order:
// the newest group first, "_All Points" last.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Civil.ApplicationServices;

namespace Autodesk.Civil.DatabaseServices
{
    [DxfName("AECC_POINT_GROUP", "AeccDbPointGroup")]
    public partial class PointGroup : DBObject
    {
        internal const string AllPointsName = "_All Points";
        private uint[] numbers = new uint[0];
        private StandardPointGroupQuery query = new StandardPointGroupQuery();

        public string Name { get; set; } = "";
        /// <summary>Style of the group's points whose own style is not set; ObjectId.Null for none.</summary>
        public ObjectId PointStyleId { get; set; }
        public ObjectId PointLabelStyleId { get; set; }

        internal bool IsAllPoints => Name == AllPointsName;

        /// <summary>The numbers of the points the query selects now.</summary>
        private uint[] Compute()
        {
            var points = CivilStore.Objects<CogoPoint>(Database);
            if (!IsAllPoints) points = points.Where(query.Matches);
            return points.Select(p => p.PointNumber).OrderBy(n => n).ToArray();
        }

        public uint[] GetPointNumbers() => IsAllPoints ? Compute() : (uint[])numbers.Clone();
        public int PointsCount => GetPointNumbers().Length;
        public bool ContainsPoint(uint pointNumber) => GetPointNumbers().Contains(pointNumber);
        public bool IsOutOfDate => !IsAllPoints && !Compute().SequenceEqual(numbers);

        public void Update()
        {
            AssertWriteEnabled();
            numbers = Compute();
        }

        public void SetQuery(PointGroupQuery query)
        {
            if (!(query is StandardPointGroupQuery q)) throw new ArgumentException("Only a StandardPointGroupQuery is supported.");
            AssertWriteEnabled();
            this.query = q.Copy();
        }

        protected internal override void SaveExtra(DwgFields fields)
        {
            base.SaveExtra(fields);
            if (numbers.Length > 0) fields.SetList("Numbers", numbers.ToList());
            foreach (var kv in query.Fields()) if (kv.Value != "") fields.Set(kv.Key, kv.Value);
        }

        protected internal override void LoadExtra(DwgFields fields)
        {
            base.LoadExtra(fields);
            numbers = fields.GetList<uint>("Numbers").ToArray();
            query = new StandardPointGroupQuery();
            foreach (string key in query.Fields().Keys.ToList())
                if (fields.Has(key)) query.SetField(key, fields.Get<string>(key));
        }
    }

    public abstract partial class PointGroupQuery { }

    /// <summary>
    /// Selects points by number ranges ("1-10,15"), names and descriptions (comma-separated patterns with * and ?,
    /// case-insensitive, matched against the whole text). A point is in when it meets any Include and no Exclude.
    /// </summary>
    public partial class StandardPointGroupQuery : PointGroupQuery
    {
        public string IncludeNumbers { get; set; } = "";
        public string ExcludeNumbers { get; set; } = "";
        public string IncludeNames { get; set; } = "";
        public string ExcludeNames { get; set; } = "";
        public string IncludeRawDescriptions { get; set; } = "";
        public string ExcludeRawDescriptions { get; set; } = "";
        public string IncludeFullDescriptions { get; set; } = "";
        public string ExcludeFullDescriptions { get; set; } = "";

        internal StandardPointGroupQuery Copy() => (StandardPointGroupQuery)MemberwiseClone();

        internal Dictionary<string, string> Fields() => new Dictionary<string, string>
        {
            { "IncludeNumbers", IncludeNumbers }, { "ExcludeNumbers", ExcludeNumbers },
            { "IncludeNames", IncludeNames }, { "ExcludeNames", ExcludeNames },
            { "IncludeRawDescriptions", IncludeRawDescriptions }, { "ExcludeRawDescriptions", ExcludeRawDescriptions },
            { "IncludeFullDescriptions", IncludeFullDescriptions }, { "ExcludeFullDescriptions", ExcludeFullDescriptions },
        };

        internal void SetField(string key, string value) => GetType().GetProperty(key).SetValue(this, value ?? "");

        internal bool Matches(CogoPoint p) =>
            (InNumbers(IncludeNumbers, p.PointNumber) || Like(IncludeNames, p.PointName) ||
             Like(IncludeRawDescriptions, p.RawDescription) || Like(IncludeFullDescriptions, p.FullDescription)) &&
            !(InNumbers(ExcludeNumbers, p.PointNumber) || Like(ExcludeNames, p.PointName) ||
              Like(ExcludeRawDescriptions, p.RawDescription) || Like(ExcludeFullDescriptions, p.FullDescription));

        private static IEnumerable<string> Parts(string list) =>
            (list ?? "").Split(',').Select(s => s.Trim()).Where(s => s.Length > 0);

        private static bool InNumbers(string list, uint n)
        {
            foreach (string part in Parts(list))
            {
                if (part == "*") return true;
                string[] ends = part.Split('-');
                if (ends.Length == 1 && uint.TryParse(ends[0], out uint single) && single == n) return true;
                if (ends.Length == 2 && uint.TryParse(ends[0].Trim(), out uint lo) && uint.TryParse(ends[1].Trim(), out uint hi) && lo <= n && n <= hi) return true;
            }
            return false;
        }

        private static bool Like(string list, string text) =>
            Parts(list).Any(pattern => Regex.IsMatch(text ?? "",
                "^" + Regex.Escape(pattern).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase));
    }

    /// <summary>The drawing's point groups (CivilDocument.PointGroups), as ObjectIds in priority order.</summary>
    public sealed partial class PointGroupCollection : IEnumerable<ObjectId>
    {
        private readonly Database db;
        internal PointGroupCollection(Database database) { db = database; }

        internal static IEnumerable<PointGroup> Ordered(Database db) =>
            CivilStore.Objects<PointGroup>(db).Reverse().OrderBy(g => g.IsAllPoints);

        private PointGroup Find(string name) =>
            Ordered(db).FirstOrDefault(g => string.Equals(g.Name, name, StringComparison.OrdinalIgnoreCase));

        public int Count => Ordered(db).Count();

        /// <summary>The group with this name; throws when there is none.</summary>
        public ObjectId this[string name] =>
            (Find(name) ?? throw new ArgumentException("No point group named \"" + name + "\".")).ObjectId;

        public bool Contains(string name) => Find(name) != null;

        /// <summary>Makes a new, empty group (give it a query, then Update it).</summary>
        public ObjectId Add(string name)
        {
            if (string.IsNullOrWhiteSpace(name) || Contains(name)) throw new ArgumentException("Invalid or used point group name: " + name);
            return db.AddDBObject(new PointGroup { Name = name });
        }

        public IEnumerator<ObjectId> GetEnumerator() => Ordered(db).Select(g => g.ObjectId).ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
