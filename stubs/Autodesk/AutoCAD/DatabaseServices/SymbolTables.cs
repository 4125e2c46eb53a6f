// Stand-in of the host's API (AutoCAD): symbol tables (blocks, layers, text styles, linetypes) and their records.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>A table of named records; names are compared without regard to case.</summary>
    public abstract partial class SymbolTable : DBObject, IEnumerable<ObjectId>
    {
        private List<ObjectId> records = new List<ObjectId>();

        private IEnumerable<SymbolTableRecord> Live()
        {
            foreach (ObjectId id in records)
                if (id.Target is SymbolTableRecord r && !r.IsErased) yield return r;
        }

        public bool Has(string key) => key != null && Live().Any(r => string.Equals(r.Name, key, StringComparison.OrdinalIgnoreCase));

        public bool Has(ObjectId id) => records.Contains(id) && id.Target != null && !id.Target.IsErased;

        /// <summary>Id of the record of that name; throws when there is none.</summary>
        public ObjectId this[string key]
        {
            get
            {
                SymbolTableRecord r = Live().FirstOrDefault(x => string.Equals(x.Name, key, StringComparison.OrdinalIgnoreCase));
                // A missing name gives an ArgumentException in this stub, unlike AutoCAD, which
                // throws an Autodesk.AutoCAD.Runtime.Exception with status eKeyNotFound.
                if (r == null) throw new ArgumentException("eKeyNotFound: " + key);
                return r.ObjectId;
            }
        }

        /// <summary>Adds the record to the table (and to the drawing); the name must be new.</summary>
        public ObjectId Add(SymbolTableRecord value)
        {
            // Bad input here raises ArgumentException, ArgumentNullException or
            // InvalidOperationException, while AutoCAD throws Autodesk.AutoCAD.Runtime.Exception
            // with the matching status, such as eDuplicateRecordName.
            if (value == null) throw new ArgumentNullException(nameof(value));
            if (!AcceptsRecord(value)) throw new ArgumentException("eWrongObjectType: " + value.GetType().Name);
            if (string.IsNullOrEmpty(value.Name)) throw new ArgumentException("eInvalidInput: the record has no name");
            if (Has(value.Name)) throw new ArgumentException("eDuplicateRecordName: " + value.Name);
            Database db = Database ?? throw new InvalidOperationException("eNotInDatabase: the table is not in a drawing");
            AssertWriteEnabled();
            ObjectId id = db.AddDBObject(value);
            value.OwnerId = ObjectId;
            records.Add(id);
            return id;
        }

        public IEnumerator<ObjectId> GetEnumerator() => Live().Select(r => r.ObjectId).ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal abstract bool AcceptsRecord(SymbolTableRecord record);

        /// <summary>Takes a record that names this table as owner but is not listed (drawing file).</summary>
        internal void Adopt(SymbolTableRecord record)
        {
            if (!records.Contains(record.ObjectId)) records.Add(record.ObjectId);
            record.OwnerId = ObjectId;
        }

        protected internal override void OnSnapshot()
        {
            base.OnSnapshot();
            records = new List<ObjectId>(records);
        }

        protected internal override void SaveExtra(DwgFields fields)
        {
            base.SaveExtra(fields);
            fields.SetList("Records", records.Where(id => id.Target != null && !id.Target.IsEffectivelyErased()));
        }

        protected internal override void LoadExtra(DwgFields fields)
        {
            base.LoadExtra(fields);
            records = fields.GetList<ObjectId>("Records");
        }
    }

    /// <summary>A named record of a symbol table.</summary>
    public abstract partial class SymbolTableRecord : DBObject
    {
        private string name = "";

        public string Name
        {
            get => name;
            set
            {
                if (string.Equals(name, value, StringComparison.Ordinal)) return;
                if (OwnerId.Target is SymbolTable table && value != null && !string.Equals(name, value, StringComparison.OrdinalIgnoreCase) && table.Has(value))
                    throw new ArgumentException("eDuplicateRecordName: " + value);
                AssertWriteEnabled();
                name = value ?? "";
            }
        }

        public override string ToString() => name;
    }

    [DxfName("TABLE", "AcDbBlockTable")]
    public partial class BlockTable : SymbolTable
    {
        internal override bool AcceptsRecord(SymbolTableRecord record) => record is BlockTableRecord;
    }

    /// <summary>A block definition (or model/paper space): an ordered list of entities.</summary>
    [DxfName("BLOCK_RECORD", "AcDbBlockTableRecord")]
    public partial class BlockTableRecord : SymbolTableRecord, IEnumerable<ObjectId>
    {
        public const string ModelSpace = "*Model_Space";
        public const string PaperSpace = "*Paper_Space";

        private List<ObjectId> entities = new List<ObjectId>();
        private Point3d origin = Point3d.Origin;
        private AnnotativeStates annotative = AnnotativeStates.False;

        /// <summary>Appends the entity to this block (and to the drawing); returns its id.</summary>
        public ObjectId AppendEntity(Entity entity)
        {
            if (entity == null) throw new ArgumentNullException(nameof(entity));
            Database db = Database ?? throw new InvalidOperationException("eNotInDatabase: the block is not in a drawing");
            if (!entity.OwnerId.IsNull && entity.OwnerId != ObjectId && entity.OwnerId.Target != null && !entity.OwnerId.Target.IsErased)
                throw new InvalidOperationException("eAlreadyInDb: the entity belongs to another owner");
            AssertWriteEnabled();
            ObjectId id = db.AddDBObject(entity);
            entity.OwnerId = ObjectId;
            entity.ApplyDatabaseDefaults(db, false);
            if (!entities.Contains(id)) entities.Add(id);
            return id;
        }

        /// <summary>Ids of the entities, in order, erased ones left out.</summary>
        public IEnumerator<ObjectId> GetEnumerator()
            => entities.Where(id => id.Target != null && !id.Target.IsErased).ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public bool HasAttributeDefinitions => this.Any(id => id.Target is AttributeDefinition);

        /// <summary>Model space or a paper space layout.</summary>
        public bool IsLayout => string.Equals(Name, ModelSpace, StringComparison.OrdinalIgnoreCase)
            || Name.StartsWith(PaperSpace, StringComparison.OrdinalIgnoreCase);

        /// <summary>An unnamed block (name beginning with '*', not a layout).</summary>
        public bool IsAnonymous => Name.StartsWith("*", StringComparison.Ordinal) && !IsLayout;

        public Point3d Origin
        {
            get => origin;
            set { AssertWriteEnabled(); origin = value; }
        }

        public AnnotativeStates Annotative
        {
            get => annotative;
            set { AssertWriteEnabled(); annotative = value; }
        }

        /// <summary>Takes an entity that names this block as owner but is not listed (drawing file).</summary>
        internal void Adopt(Entity entity)
        {
            if (!entities.Contains(entity.ObjectId)) entities.Add(entity.ObjectId);
            entity.OwnerId = ObjectId;
            entity.ApplyDatabaseDefaults(Database, false);
        }

        protected internal override void OnSnapshot()
        {
            base.OnSnapshot();
            entities = new List<ObjectId>(entities);
        }

        protected internal override void SaveExtra(DwgFields fields)
        {
            base.SaveExtra(fields);
            fields.SetList("Entities", entities.Where(id => id.Target != null && !id.Target.IsEffectivelyErased()));
        }

        protected internal override void LoadExtra(DwgFields fields)
        {
            base.LoadExtra(fields);
            entities = fields.GetList<ObjectId>("Entities");
        }
    }

    public enum AnnotativeStates { NotApplicable = 0, False = 1, True = 2 }

    [DxfName("TABLE", "AcDbLayerTable")]
    public partial class LayerTable : SymbolTable
    {
        internal override bool AcceptsRecord(SymbolTableRecord record) => record is LayerTableRecord;
    }

    [DxfName("LAYER", "AcDbLayerTableRecord")]
    public partial class LayerTableRecord : SymbolTableRecord
    {
        private Color color = Color.FromColorIndex(ColorMethod.ByAci, 7);
        private Dictionary<long, LayerViewportProperties> viewportOverrides = new Dictionary<long, LayerViewportProperties>();

        public Color Color
        {
            get => color;
            set { AssertWriteEnabled(); color = value ?? Color.FromColorIndex(ColorMethod.ByAci, 7); }
        }

        /// <summary>The layer's overrides in a paper space viewport (made on first use).</summary>
        public LayerViewportProperties GetViewportOverrides(ObjectId viewportId)
        {
            if (viewportId.IsNull) throw new ArgumentException("eNullObjectId");
            if (!viewportOverrides.TryGetValue(viewportId.handle, out LayerViewportProperties p))
            {
                AssertWriteEnabled();
                viewportOverrides[viewportId.handle] = p = new LayerViewportProperties(this, color);
            }
            p.layer = this;
            return p;
        }

        protected internal override void OnSnapshot()
        {
            base.OnSnapshot();
            var copy = new Dictionary<long, LayerViewportProperties>();
            foreach (var kv in viewportOverrides) copy[kv.Key] = new LayerViewportProperties(this, kv.Value.Color);
            viewportOverrides = copy;
        }

        protected internal override void SaveExtra(DwgFields fields)
        {
            base.SaveExtra(fields);
            if (viewportOverrides.Count > 0)
                fields.SetList("ViewportColors", viewportOverrides.Select(kv => kv.Key.ToString("X") + "=" + DwgFields.Format(kv.Value.Color)));
        }

        protected internal override void LoadExtra(DwgFields fields)
        {
            base.LoadExtra(fields);
            viewportOverrides = new Dictionary<long, LayerViewportProperties>();
            foreach (string item in fields.GetList<string>("ViewportColors"))
            {
                int eq = item.IndexOf('=');
                viewportOverrides[Convert.ToInt64(item.Substring(0, eq), 16)] =
                    new LayerViewportProperties(this, DwgFields.Parse<Color>(item.Substring(eq + 1), fields.Database));
            }
        }
    }

    /// <summary>A layer's properties overridden in one viewport.</summary>
    public partial class LayerViewportProperties
    {
        internal LayerTableRecord layer;
        /// <summary>
        /// Only the color override is kept in this stub, while AutoCAD's LayerViewportProperties
        /// also covers linetype, lineweight, plot style and transparency.
        /// </summary>
        private Color color;

        internal LayerViewportProperties(LayerTableRecord layer, Color color) { this.layer = layer; this.color = color; }

        public Color Color
        {
            get => color;
            set { layer.AssertWriteEnabled(); color = value; }
        }
    }

    [DxfName("TABLE", "AcDbTextStyleTable")]
    public partial class TextStyleTable : SymbolTable
    {
        internal override bool AcceptsRecord(SymbolTableRecord record) => record is TextStyleTableRecord;
    }

    [DxfName("STYLE", "AcDbTextStyleTableRecord")]
    public partial class TextStyleTableRecord : SymbolTableRecord { }

    [DxfName("TABLE", "AcDbLinetypeTable")]
    public partial class LinetypeTable : SymbolTable
    {
        internal override bool AcceptsRecord(SymbolTableRecord record) => record is LinetypeTableRecord;
    }

    [DxfName("LTYPE", "AcDbLinetypeTableRecord")]
    public partial class LinetypeTableRecord : SymbolTableRecord { }

    /// <summary>A view: what the editor shows (centre, size, direction, twist).</summary>
    [DxfName("VIEW", "AcDbViewTableRecord")]
    public partial class ViewTableRecord : SymbolTableRecord
    {
        public Point2d CenterPoint { get; set; }
        public double Height { get; set; } = 1.0;
        public double Width { get; set; } = 1.0;
        public Point3d Target { get; set; } = Point3d.Origin;
        public Vector3d ViewDirection { get; set; } = Vector3d.ZAxis;
        public double ViewTwist { get; set; }
    }
}
