// Stand-in of the host's API (AutoCAD): collections, dictionaries, typed values, extents and annotation scales.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>A list of objects (most often new ones that are in no drawing yet).</summary>
    public partial class DBObjectCollection : Collection<DBObject>
    {
        public DBObjectCollection() { }
    }

    /// <summary>A list of object ids.</summary>
    public partial class ObjectIdCollection : Collection<ObjectId>
    {
        public ObjectIdCollection() { }

        public ObjectIdCollection(ObjectId[] ids)
        {
            if (ids != null) foreach (ObjectId id in ids) Add(id);
        }
    }

    /// <summary>A DXF group code and its value (selection filters, extended data).</summary>
    public partial struct TypedValue
    {
        public TypedValue(int typeCode, object value) { TypeCode = (short)typeCode; Value = value; }
        public TypedValue(int typeCode) : this(typeCode, null) { }
        public short TypeCode { get; }
        public object Value { get; }
        public override string ToString() => "(" + TypeCode + "," + Value + ")";
    }

    /// <summary>DXF group codes.</summary>
    public enum DxfCode
    {
        /// <summary>
        /// Only these few group codes are defined in this stub, while AutoCAD's DxfCode enum has
        /// many more members.
        /// </summary>
        Operator = -4,
        Start = 0,
        Text = 1,
        BlockName = 2,
        Handle = 5,
        LinetypeName = 6,
        TextStyleName = 7,
        LayerName = 8,
        XCoordinate = 10,
        Color = 62,
    }

    /// <summary>A named-object dictionary: keys (case does not matter) to owned objects.</summary>
    [DxfName("DICTIONARY", "AcDbDictionary")]
    public partial class DBDictionary : DBObject, IEnumerable<DBDictionaryEntry>
    {
        private List<KeyValuePair<string, ObjectId>> entries = new List<KeyValuePair<string, ObjectId>>();

        private int IndexOf(string key) => entries.FindIndex(e => string.Equals(e.Key, key, StringComparison.OrdinalIgnoreCase) && e.Value.Target != null && !e.Value.Target.IsErased);

        public int Count => entries.Count(e => e.Value.Target != null && !e.Value.Target.IsErased);

        public bool Contains(string entryName) => entryName != null && IndexOf(entryName) >= 0;

        public bool Contains(ObjectId id) => entries.Any(e => e.Value == id && id.Target != null && !id.Target.IsErased);

        /// <summary>Id of the entry; throws when there is none.</summary>
        public ObjectId GetAt(string entryName)
        {
            int i = entryName == null ? -1 : IndexOf(entryName);
            // A missing key gives an ArgumentException in this stub, unlike AutoCAD, which throws
            // an Autodesk.AutoCAD.Runtime.Exception with status eKeyNotFound.
            if (i < 0) throw new ArgumentException("eKeyNotFound: " + entryName);
            return entries[i].Value;
        }

        /// <summary>Adds (or replaces) the entry; the object goes into the drawing and is owned by the dictionary.</summary>
        public ObjectId SetAt(string searchKey, DBObject newValue)
        {
            if (string.IsNullOrEmpty(searchKey)) throw new ArgumentException("eInvalidKey");
            if (newValue == null) throw new ArgumentNullException(nameof(newValue));
            Database db = Database ?? throw new InvalidOperationException("eNotInDatabase: the dictionary is not in a drawing");
            AssertWriteEnabled();
            ObjectId id = db.AddDBObject(newValue);
            newValue.OwnerId = ObjectId;
            int i = IndexOf(searchKey);
            if (i >= 0) entries[i] = new KeyValuePair<string, ObjectId>(searchKey, id);
            else entries.Add(new KeyValuePair<string, ObjectId>(searchKey, id));
            return id;
        }

        /// <summary>Takes the entry out of the dictionary (the object stays in the drawing, without owner).</summary>
        public ObjectId Remove(string key)
        {
            int i = key == null ? -1 : IndexOf(key);
            if (i < 0) throw new ArgumentException("eKeyNotFound: " + key);
            AssertWriteEnabled();
            ObjectId id = entries[i].Value;
            entries.RemoveAt(i);
            return id;
        }

        public IEnumerator<DBDictionaryEntry> GetEnumerator()
            => entries.Where(e => e.Value.Target != null && !e.Value.Target.IsErased)
                      .Select(e => new DBDictionaryEntry(e.Key, e.Value)).ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        protected internal override void OnSnapshot()
        {
            base.OnSnapshot();
            entries = new List<KeyValuePair<string, ObjectId>>(entries);
        }

        protected internal override void SaveExtra(DwgFields fields)
        {
            base.SaveExtra(fields);
            var keys = new List<string>();
            var ids = new List<ObjectId>();
            foreach (var e in entries)
            {
                if (e.Value.Target == null || e.Value.Target.IsEffectivelyErased()) continue;
                keys.Add(e.Key);
                ids.Add(e.Value);
            }
            fields.SetList("Keys", keys);
            fields.SetList("Values", ids);
        }

        protected internal override void LoadExtra(DwgFields fields)
        {
            base.LoadExtra(fields);
            List<string> keys = fields.GetList<string>("Keys");
            List<ObjectId> ids = fields.GetList<ObjectId>("Values");
            entries = new List<KeyValuePair<string, ObjectId>>();
            for (int i = 0; i < keys.Count && i < ids.Count; i++) entries.Add(new KeyValuePair<string, ObjectId>(keys[i], ids[i]));
        }
    }

    public partial struct DBDictionaryEntry
    {
        public DBDictionaryEntry(string key, ObjectId value) { Key = key; Value = value; }
        public string Key { get; }
        public ObjectId Value { get; }
    }

    /// <summary>A table style (in the ACAD_TABLESTYLE dictionary).</summary>
    [DxfName("TABLESTYLE", "AcDbTableStyle")]
    public partial class TableStyle : DBObject
    {
        /// <summary>
        /// This stub keeps only a name and the two suppression flags, while AutoCAD's TableStyle
        /// also holds text heights, text styles, colors, borders and margins for each row type.
        /// </summary>
        private string name = "";
        private bool titleSuppressed, headerSuppressed;

        public string Name
        {
            get => name;
            set { AssertWriteEnabled(); name = value ?? ""; }
        }

        public bool IsTitleSuppressed
        {
            get => titleSuppressed;
            set { AssertWriteEnabled(); titleSuppressed = value; }
        }

        public bool IsHeaderSuppressed
        {
            get => headerSuppressed;
            set { AssertWriteEnabled(); headerSuppressed = value; }
        }

        /// <summary>Text height of the cells (title and header use it too).</summary>
        internal const double DefaultTextHeight = 0.18;

        /// <summary>Space between a cell's text and its border.</summary>
        internal const double DefaultMargin = 0.06;

        public override string ToString() => name;
    }

    /// <summary>An axis-aligned box.</summary>
    public partial struct Extents3d
    {
        private Point3d min, max;
        private bool set;

        public Extents3d(Point3d min, Point3d max)
        {
            this.min = new Point3d(Math.Min(min.X, max.X), Math.Min(min.Y, max.Y), Math.Min(min.Z, max.Z));
            this.max = new Point3d(Math.Max(min.X, max.X), Math.Max(min.Y, max.Y), Math.Max(min.Z, max.Z));
            set = true;
        }

        public Point3d MinPoint => min;
        public Point3d MaxPoint => max;

        /// <summary>Grows the box to hold the point.</summary>
        public void AddPoint(Point3d point)
        {
            if (!set) { min = max = point; set = true; return; }
            min = new Point3d(Math.Min(min.X, point.X), Math.Min(min.Y, point.Y), Math.Min(min.Z, point.Z));
            max = new Point3d(Math.Max(max.X, point.X), Math.Max(max.Y, point.Y), Math.Max(max.Z, point.Z));
        }

        /// <summary>Grows the box to hold the other box.</summary>
        public void AddExtents(Extents3d src)
        {
            if (!src.set) return;
            AddPoint(src.min);
            AddPoint(src.max);
        }

        /// <summary>The box around the transformed corners.</summary>
        public void TransformBy(Matrix3d mat)
        {
            if (!set) return;
            Point3d a = min, b = max;
            set = false;
            foreach (double x in new[] { a.X, b.X })
                foreach (double y in new[] { a.Y, b.Y })
                    foreach (double z in new[] { a.Z, b.Z })
                        AddPoint(new Point3d(x, y, z).TransformBy(mat));
        }

        public override string ToString() => "(" + min + "," + max + ")";
    }

    /// <summary>A context of an object (the stand-in has annotation scales only).</summary>
    public abstract partial class ObjectContext
    {
        public abstract string Name { get; }
    }

    /// <summary>An annotation scale: paper units to drawing units, e.g. 1:50.</summary>
    public partial class AnnotationScale : ObjectContext
    {
        private readonly string name;

        public AnnotationScale(string name, double paperUnits, double drawingUnits)
        {
            this.name = name;
            PaperUnits = paperUnits;
            DrawingUnits = drawingUnits;
        }

        public override string Name => name;
        public double PaperUnits { get; }
        public double DrawingUnits { get; }

        /// <summary>Paper units per drawing unit (1:50 gives 0.02).</summary>
        public double Scale => PaperUnits / DrawingUnits;

        public override string ToString() => name;
    }

    /// <summary>The named context collections of a drawing.</summary>
    public partial class ObjectContextManager
    {
        internal readonly ObjectContextCollection Scales;

        internal ObjectContextManager(Database db)
        {
            Scales = new ObjectContextCollection("ACDB_ANNOTATIONSCALES");
            // Every drawing gets this same fixed list of scales in this stub, while in AutoCAD the
            // scale list is stored in each drawing and can be changed.
            foreach (int d in new[] { 1, 2, 4, 5, 8, 10, 16, 20, 25, 30, 40, 50, 100, 200, 250, 500, 1000, 2000, 5000 })
                Scales.Add(new AnnotationScale("1:" + d, 1, d));
            foreach (int p in new[] { 2, 4, 8, 10, 100 })
                Scales.Add(new AnnotationScale(p + ":1", p, 1));
            foreach (int ft in new[] { 10, 20, 30, 40, 50, 60, 100, 200 })
                Scales.Add(new AnnotationScale("1\" = " + ft + "'", 1, ft));
        }

        public ObjectContextCollection GetContextCollection(string collectionName)
            => collectionName == Scales.Name ? Scales : null;
    }

    /// <summary>The contexts of one kind (annotation scales) by name.</summary>
    public partial class ObjectContextCollection : IEnumerable<ObjectContext>
    {
        private readonly List<ObjectContext> contexts = new List<ObjectContext>();

        internal ObjectContextCollection(string name) { Name = name; }

        public string Name { get; }

        public ObjectContext GetContext(string name) => contexts.FirstOrDefault(c => c.Name == name);

        /// <summary>
        /// Adding is internal in this stub, while AutoCAD lets callers add scales through the
        /// public AddContext.
        /// </summary>
        internal void Add(ObjectContext context) => contexts.Add(context);

        public IEnumerator<ObjectContext> GetEnumerator() => contexts.ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
