// Stand-in of the host's API (AutoCAD): the drawing's object model core, only what VelveLor calls.
// Every stand-in type is partial so that each part of the stand-in can add the members its callers use.
//
// ===================================== Contract for every part of the stand-in =====================================
// A drawing (Database) holds DBObjects by handle. Database.AddDBObject(obj) stores a new object and gives it its
// ObjectId; BlockTableRecord.AppendEntity, SymbolTable.Add, DBDictionary.SetAt, AttributeCollection.AppendAttribute
// call it. An ObjectId is (database, handle); id.Target (internal) is the live object.
//
// 1. Transactions and undo (Transaction.Abort, Dispose without Commit).
//    * An object added to a drawing while a transaction is open is "new" in it: abort removes it from the drawing.
//    * The first time a transaction opens an object for write (GetObject ForWrite, UpgradeOpen, or any call of
//      DBObject.AssertWriteEnabled()), it takes a snapshot: MemberwiseClone() of the object, then OnSnapshot() is
//      called ON THE CLONE. Abort copies every field of the snapshot back into the live object (the live instance
//      stays the same, only its fields are restored).
//    * So a subclass that keeps MUTABLE state in reference-type fields (List<>, arrays, Dictionary<>, nested
//      mutable objects) must override OnSnapshot and replace those fields on the clone by copies:
//          protected internal override void OnSnapshot() { base.OnSnapshot(); vertices = new List<Vertex>(vertices); }
//      (such fields must not be readonly). Immutable values (strings, structs, ObjectIds) need nothing.
//      DBObject.Clone() uses the same hook (MemberwiseClone + OnSnapshot, then the clone is not in any drawing).
//    * Methods that change an object's structure without the caller opening it for write should call
//      AssertWriteEnabled() first (AppendEntity, SymbolTable.Add and Erase do), so the change is undone on abort.
//    * Nested transactions: an inner commit hands its snapshots and new objects to the outer transaction; an inner
//      abort undoes only its own changes. OpenCloseTransaction is a Transaction that is not stacked.
//
// 2. Class names for selection filters and RXClass (id.ObjectClass.DxfName / .Name, RXObject.GetClass(type)).
//    A DBObject subclass states its DXF name and its runtime class name with an attribute:
//          [Autodesk.AutoCAD.Runtime.DxfName("AECC_COGO_POINT", "AeccDbCogoPoint")] public partial class CogoPoint ...
//    (put it on ONE partial declaration). Without the attribute a built-in table (RXClass.KnownNames, keyed by the
//    full type name: LINE, LWPOLYLINE, POLYLINE, ARC, CIRCLE, AECC_* ...) is used, else the DXF name is the type
//    name in upper case and the class name "AcDb"/"AeccDb" + type name. RXClass instances are cached, one per type.
//
// 3. The drawing file (Database.ReadDwgFile / SaveAs; the format is described in DatabaseServices/DrawingFile.cs).
//    One object a line: type name, handle (hex), then key=value fields. By default the fields are the object's
//    public read/write instance properties of simple types (string, numbers, bool, enums, Point3d, Point2d,
//    Vector3d, Vector2d, Scale3d, ObjectId (as handle), Color (ACI index or r,g,b)), found by reflection.
//    A subclass adds what reflection cannot see (vertex lists, surface points, geometry, memberships ...):
//          protected internal override void SaveExtra(DwgFields fields) { base.SaveExtra(fields); fields.SetList("Vertices", ...); }
//          protected internal override void LoadExtra(DwgFields fields) { base.LoadExtra(fields); ... fields.GetList<Point3d>("Vertices") ... }
//          protected internal override bool IsSavedProperty(string name) => name != "Length" && base.IsSavedProperty(name);
//    On reading, every object is first made with its parameterless constructor (it may be non-public) and gets its
//    handle; then LoadExtra runs for all objects; then the simple properties are set, in file order. So LoadExtra
//    may read any field of the line (fields.Get<T>(...)) but must not rely on the properties being set already.
//    Types are found by name in this assembly (simple name when unique, else full name).
// ====================================================================================================================
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>Base of the host's runtime objects.</summary>
    public abstract partial class RXObject : IDisposable
    {
        /// <summary>The runtime class of the given managed type (one instance per type).</summary>
        public static RXClass GetClass(Type type) => RXClass.For(type);

        public RXClass GetRXClass() => RXClass.For(GetType());

        public virtual object Clone() => MemberwiseClone();

        public void Dispose() { }
    }

    /// <summary>A runtime class: its name (e.g. AcDbText) and DXF name (e.g. TEXT).</summary>
    public sealed partial class RXClass
    {
        private static readonly Dictionary<Type, RXClass> cache = new Dictionary<Type, RXClass>();

        /// <summary>Names of classes whose declaration carries no DxfName attribute: full type name → (DXF name, class name).</summary>
        internal static readonly Dictionary<string, string[]> KnownNames = new Dictionary<string, string[]>
        {
            { "Autodesk.AutoCAD.DatabaseServices.Line", new[] { "LINE", "AcDbLine" } },
            { "Autodesk.AutoCAD.DatabaseServices.Arc", new[] { "ARC", "AcDbArc" } },
            { "Autodesk.AutoCAD.DatabaseServices.Circle", new[] { "CIRCLE", "AcDbCircle" } },
            { "Autodesk.AutoCAD.DatabaseServices.Polyline", new[] { "LWPOLYLINE", "AcDbPolyline" } },
            { "Autodesk.AutoCAD.DatabaseServices.Polyline2d", new[] { "POLYLINE", "AcDb2dPolyline" } },
            { "Autodesk.AutoCAD.DatabaseServices.Polyline3d", new[] { "POLYLINE", "AcDb3dPolyline" } },
            { "Autodesk.AutoCAD.DatabaseServices.Vertex2d", new[] { "VERTEX", "AcDb2dVertex" } },
            { "Autodesk.AutoCAD.DatabaseServices.PolylineVertex3d", new[] { "VERTEX", "AcDb3dPolylineVertex" } },
            { "Autodesk.AutoCAD.DatabaseServices.Ellipse", new[] { "ELLIPSE", "AcDbEllipse" } },
            { "Autodesk.AutoCAD.DatabaseServices.Spline", new[] { "SPLINE", "AcDbSpline" } },
            { "Autodesk.Civil.DatabaseServices.CogoPoint", new[] { "AECC_COGO_POINT", "AeccDbCogoPoint" } },
            { "Autodesk.Civil.DatabaseServices.PointGroup", new[] { "AECC_POINT_GROUP", "AeccDbPointGroup" } },
            { "Autodesk.Civil.DatabaseServices.Alignment", new[] { "AECC_ALIGNMENT", "AeccDbAlignment" } },
            { "Autodesk.Civil.DatabaseServices.Profile", new[] { "AECC_PROFILE", "AeccDbVAlignment" } },
            { "Autodesk.Civil.DatabaseServices.ProfileView", new[] { "AECC_PROFILE_VIEW", "AeccDbGraphProfile" } },
            { "Autodesk.Civil.DatabaseServices.TinSurface", new[] { "AECC_TIN_SURFACE", "AeccDbSurfaceTin" } },
            { "Autodesk.Civil.DatabaseServices.FeatureLine", new[] { "AECC_FEATURE_LINE", "AeccDbFeatureLine" } },
            { "Autodesk.Civil.DatabaseServices.SurveyFigure", new[] { "AECC_SVFIGURE", "AeccDbSurveyFigure" } },
            { "Autodesk.Civil.DatabaseServices.Pipe", new[] { "AECC_PIPE", "AeccDbPipe" } },
            { "Autodesk.Civil.DatabaseServices.Structure", new[] { "AECC_STRUCTURE", "AeccDbStructure" } },
            { "Autodesk.Civil.DatabaseServices.Network", new[] { "AECC_PIPE_NETWORK", "AeccDbPipeNetwork" } },
            { "Autodesk.Civil.DatabaseServices.SurfaceElevationLabel", new[] { "AECC_SURFACE_ELEVATION_LABEL", "AeccDbSurfaceElevationLabel" } },
            { "Autodesk.Civil.DatabaseServices.Assembly", new[] { "AECC_ASSEMBLY", "AeccDbAssembly" } },
            { "Autodesk.Civil.DatabaseServices.Subassembly", new[] { "AECC_SUBASSEMBLY", "AeccDbSubassembly" } },
            { "Autodesk.Civil.DatabaseServices.Corridor", new[] { "AECC_CORRIDOR", "AeccDbCorridor" } },
            { "Autodesk.Civil.DatabaseServices.Site", new[] { "AECC_SITE", "AeccDbSite" } },
        };

        private RXClass(Type type)
        {
            ManagedType = type;
            var attr = (DxfNameAttribute)Attribute.GetCustomAttribute(type, typeof(DxfNameAttribute), false);
            if (attr != null)
            {
                DxfName = attr.DxfName;
                Name = attr.ClassName ?? DefaultClassName(type);
            }
            else if (type.FullName != null && KnownNames.TryGetValue(type.FullName, out string[] names))
            {
                DxfName = names[0];
                Name = names[1];
            }
            else
            {
                DxfName = type.Name.ToUpperInvariant();
                Name = DefaultClassName(type);
            }
        }

        private static string DefaultClassName(Type type)
            => ((type.Namespace ?? "").StartsWith("Autodesk.Civil", StringComparison.Ordinal) ? "AeccDb" : "AcDb") + type.Name;

        internal static RXClass For(Type type)
        {
            if (type == null) throw new ArgumentNullException(nameof(type));
            lock (cache)
            {
                if (!cache.TryGetValue(type, out RXClass c)) cache[type] = c = new RXClass(type);
                return c;
            }
        }

        /// <summary>The managed type this class stands for (stand-in helper).</summary>
        internal Type ManagedType { get; }

        /// <summary>Runtime class name, e.g. AcDbText, AeccDbCogoPoint.</summary>
        public string Name { get; }

        /// <summary>DXF name, e.g. TEXT, AECC_COGO_POINT.</summary>
        public string DxfName { get; }


        public override string ToString() => Name;
    }

    /// <summary>
    /// Stand-in helper: states the DXF name (and runtime class name) of a DBObject subclass, see Core.cs point 2.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class DxfNameAttribute : Attribute
    {
        public DxfNameAttribute(string dxfName, string className = null) { DxfName = dxfName; ClassName = className; }
        public string DxfName { get; }
        public string ClassName { get; }
    }
}

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum OpenMode { ForRead = 0, ForWrite = 1, ForNotify = 2 }

    /// <summary>Identifies an object of a drawing: its database and its handle.</summary>
    public partial struct ObjectId : IEquatable<ObjectId>
    {
        internal readonly Database db;
        internal readonly long handle;
        public ObjectId(Database database, long handleValue) { db = database; handle = handleValue; }
        public static readonly ObjectId Null = default;
        public bool IsNull => db == null || handle == 0;
        public Database Database => db;
        public Handle Handle => new Handle(handle);
        /// <summary>The live object, or null when there is none.</summary>
        internal DBObject Target => db?.Lookup(handle);
        /// <summary>True when the object exists (erased or not).</summary>
        public bool IsValid => Target != null;
        /// <summary>True when the object is erased, or gone (its creation was undone).</summary>
        public bool IsErased => !IsNull && (Target == null || Target.IsErased);
        /// <summary>The runtime class of the object, null when there is no object.</summary>
        public RXClass ObjectClass => Target == null ? null : RXClass.For(Target.GetType());

        /// <summary>Opens the object in the drawing's top transaction.</summary>
        public DBObject GetObject(OpenMode mode) => GetObject(mode, false);

        public DBObject GetObject(OpenMode mode, bool openErased)
        {
            if (db == null) throw new InvalidOperationException("eNullObjectId");
            Transaction top = db.TransactionManager.TopTransaction;
            if (top == null) throw new InvalidOperationException("eNoActiveTransactions");
            return top.GetObject(this, mode, openErased);
        }

        public bool Equals(ObjectId other) => db == other.db && handle == other.handle;
        public override bool Equals(object obj) => obj is ObjectId o && Equals(o);
        public override int GetHashCode() => handle.GetHashCode();
        public static bool operator ==(ObjectId a, ObjectId b) => a.Equals(b);
        public static bool operator !=(ObjectId a, ObjectId b) => !a.Equals(b);
        public override string ToString() => "(" + handle + ")";
    }

    public partial struct Handle
    {
        public Handle(long value) { Value = value; }
        public long Value { get; }
        public override string ToString() => Value.ToString("X");
    }

    /// <summary>Base of every object stored in a drawing.</summary>
    public partial class DBObject : RXObject
    {
        private ObjectId objectId;
        private bool erased;
        internal bool writeEnabled;
        private List<string> contexts = new List<string>();

        public ObjectId ObjectId { get => objectId; internal set => objectId = value; }
        public ObjectId OwnerId { get; set; }
        public Database Database => ObjectId.Database;
        public Handle Handle => ObjectId.Handle;

        public bool IsErased => erased;


        /// <summary>Marks the object changed in the drawing's top transaction: it is snapshot there once (Core.cs point 1).</summary>
        public void AssertWriteEnabled()
        {
            Database db = ObjectId.Database;
            if (db == null || ObjectId.Target != this) return;
            db.TransactionManager.TopTransaction?.Snapshot(this);
        }

        public void UpgradeOpen()
        {
            if (writeEnabled) return;
            AssertWriteEnabled();
            writeEnabled = true;
        }

        public void DowngradeOpen() { writeEnabled = false; }

        public void Erase() => Erase(true);

        public void Erase(bool erasing)
        {
            if (erased == erasing) return;
            AssertWriteEnabled();
            erased = erasing;
        }

        /// <summary>Adds an annotation scale (object context) to the object.</summary>
        public void AddContext(ObjectContext context)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            AssertWriteEnabled();
            if (!contexts.Contains(context.Name)) contexts.Add(context.Name);
        }

        /// <summary>A copy that is in no drawing (MemberwiseClone + OnSnapshot).</summary>
        public override object Clone()
        {
            DBObject copy = TakeSnapshot();
            copy.objectId = ObjectId.Null;
            copy.OwnerId = ObjectId.Null;
            copy.erased = false;
            copy.writeEnabled = false;
            return copy;
        }

        // ---------------------------------------- hooks for subclasses ----------------------------------------

        /// <summary>Called on a fresh MemberwiseClone (snapshot or Clone): replace mutable reference fields by copies.</summary>
        protected internal virtual void OnSnapshot()
        {
            contexts = new List<string>(contexts);
        }

        /// <summary>Adds to the drawing file the data that the simple properties do not carry (Core.cs point 3).</summary>
        protected internal virtual void SaveExtra(DwgFields fields)
        {
            if (contexts.Count > 0) fields.SetList("Contexts", contexts);
        }

        /// <summary>Reads back what SaveExtra wrote; runs before the simple properties are set.</summary>
        protected internal virtual void LoadExtra(DwgFields fields)
        {
            if (fields.Has("Contexts")) contexts = fields.GetList<string>("Contexts");
        }

        /// <summary>Whether a public read/write simple property is written to the drawing file (default: yes).</summary>
        protected internal virtual bool IsSavedProperty(string name) => true;

        // ---------------------------------------- internals ----------------------------------------

        internal DBObject TakeSnapshot()
        {
            var copy = (DBObject)MemberwiseClone();
            copy.OnSnapshot();
            return copy;
        }

        /// <summary>Copies every field of the snapshot back into this object.</summary>
        internal void RestoreFrom(DBObject snapshot)
        {
            for (Type t = GetType(); t != null && t != typeof(RXObject) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(this, f.GetValue(snapshot));
                }
            }
        }

        /// <summary>Erased, or owned (directly or not) by an object that is erased or gone.</summary>
        internal bool IsEffectivelyErased()
        {
            DBObject o = this;
            for (int depth = 0; o != null && depth < 64; depth++)
            {
                if (o.erased) return true;
                if (o.OwnerId.IsNull) return false;
                DBObject owner = o.OwnerId.Target;
                if (owner == null) return true;
                o = owner;
            }
            return false;
        }
    }

    /// <summary>An object with graphics: layer, colour, visibility.</summary>
    public partial class Entity : DBObject
    {
        private ObjectId layerId;
        private Color color = Color.FromColorIndex(ColorMethod.ByLayer, 256);
        private bool visible = true;

        /// <summary>Name of the entity's layer; setting it looks the layer up in the drawing (or the working one).</summary>
        public string Layer
        {
            get
            {
                if (layerId.Target is LayerTableRecord ltr) return ltr.Name;
                return "0";
            }
            set
            {
                Database db = Database ?? HostApplicationServices.WorkingDatabase;
                if (db == null) throw new InvalidOperationException("eNoDatabase");
                ObjectId id = db.FindLayer(value);
                if (id.IsNull) throw new ArgumentException("eKeyNotFound: layer " + value);
                LayerId = id;
            }
        }

        public ObjectId LayerId
        {
            get => layerId;
            set { AssertWriteEnabled(); layerId = value; }
        }

        public void SetLayerId(ObjectId newValue, bool allowHidden) => LayerId = newValue;

        public Color Color
        {
            get => color;
            set { AssertWriteEnabled(); color = value ?? Color.FromColorIndex(ColorMethod.ByLayer, 256); }
        }

        /// <summary>ACI colour number: 0 ByBlock, 256 ByLayer, 1-255 a colour.</summary>
        public int ColorIndex
        {
            get => color.ColorIndex;
            set => Color = Color.FromColorIndex(value == 256 ? ColorMethod.ByLayer : value == 0 ? ColorMethod.ByBlock : ColorMethod.ByAci, (short)value);
        }

        public bool Visible
        {
            get => visible;
            set { AssertWriteEnabled(); visible = value; }
        }

        /// <summary>The block table record that owns the entity.</summary>
        public ObjectId BlockId => OwnerId;

        /// <summary>Current layer, colour ByLayer and the subclass's defaults of the working drawing.</summary>
        public void SetDatabaseDefaults() => SetDatabaseDefaults(HostApplicationServices.WorkingDatabase ?? Database);

        public void SetDatabaseDefaults(Database db)
        {
            if (db == null) return;
            layerId = db.Clayer;
            color = Color.FromColorIndex(ColorMethod.ByLayer, 256);
            ApplyDatabaseDefaults(db, true);
        }

        /// <summary>Explodes the entity into new entities that are in no drawing.</summary>
        public virtual void Explode(DBObjectCollection entitySet)
        {
            throw new InvalidOperationException("eNotApplicable: " + GetType().Name + " cannot be exploded");
        }

        /// <summary>
        /// Sets the subclass's own database defaults (text style ...): all of them when <paramref name="all"/>,
        /// else only the unset ones (when the entity is appended to a block).
        /// </summary>
        internal virtual void ApplyDatabaseDefaults(Database db, bool all)
        {
            if (layerId.IsNull) layerId = db.Clayer;
        }

        protected internal override bool IsSavedProperty(string name)
            => name != "LayerId" && name != "ColorIndex" && base.IsSavedProperty(name);
    }

    public abstract partial class Curve : Entity { }

    /// <summary>The host's services; the stand-in sets the working drawing.</summary>
    public abstract partial class HostApplicationServices
    {
        private static Database workingDatabase;

        public static Database WorkingDatabase
        {
            get => workingDatabase;
            set => workingDatabase = value;
        }
    }

    /// <summary>The drawing: objects by handle, its tables and settings.</summary>
    public partial class Database : IDisposable
    {
        internal readonly Dictionary<long, DBObject> objects = new Dictionary<long, DBObject>();
        internal long nextHandle = 1;
        internal readonly List<Transaction> transactions = new List<Transaction>();
        private TransactionManager transactionManager;

        public Database() : this(true, false) { }

        /// <summary>A drawing; with <paramref name="buildDefaultDrawing"/> it has the default tables and objects.</summary>
        public Database(bool buildDefaultDrawing, bool noDocument)
        {
            ObjectContextManager = new ObjectContextManager(this);
            if (buildDefaultDrawing) EnsureDefaults();
            if (HostApplicationServices.WorkingDatabase == null && !noDocument) HostApplicationServices.WorkingDatabase = this;
        }

        internal DBObject Lookup(long handle) => objects.TryGetValue(handle, out var o) ? o : null;

        /// <summary>Stores a new object in this drawing and gives it its id (stand-in helper).</summary>
        public ObjectId AddDBObject(DBObject obj)
        {
            if (obj == null) throw new ArgumentNullException(nameof(obj));
            if (!obj.ObjectId.IsNull)
            {
                if (obj.ObjectId.Database != this) throw new InvalidOperationException("eWrongDatabase");
                return obj.ObjectId;
            }
            var id = new ObjectId(this, nextHandle++);
            obj.ObjectId = id;
            objects[id.handle] = obj;
            TransactionManager.TopTransaction?.created.Add(obj);
            return id;
        }

        public TransactionManager TransactionManager => transactionManager ?? (transactionManager = new TransactionManager(this));

        public void Dispose() { }
    }

    /// <summary>Opens objects of one drawing; its stack of open transactions belongs to the drawing.</summary>
    public partial class TransactionManager
    {
        internal readonly Database db;

        protected internal TransactionManager(Database database) { db = database; }

        public virtual Transaction StartTransaction()
        {
            var tr = new Transaction(this, true);
            db.transactions.Add(tr);
            return tr;
        }

        public virtual OpenCloseTransaction StartOpenCloseTransaction() => new OpenCloseTransaction(this);

        /// <summary>The innermost open transaction, or null.</summary>
        public Transaction TopTransaction => db.transactions.Count == 0 ? null : db.transactions[db.transactions.Count - 1];


        public DBObject GetObject(ObjectId id, OpenMode mode) => GetObject(id, mode, false);

        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased)
        {
            Transaction top = TopTransaction;
            if (top == null) throw new InvalidOperationException("eNoActiveTransactions");
            return top.GetObject(id, mode, openErased);
        }

        public void AddNewlyCreatedDBObject(DBObject obj, bool add)
        {
            Transaction top = TopTransaction;
            if (top == null) throw new InvalidOperationException("eNoActiveTransactions");
            top.AddNewlyCreatedDBObject(obj, add);
        }
    }

    /// <summary>A unit of change: commit keeps it, abort (or dispose without commit) undoes it.</summary>
    public partial class Transaction : IDisposable
    {
        private readonly TransactionManager manager;
        private readonly bool stacked;
        internal readonly Dictionary<DBObject, DBObject> snapshots = new Dictionary<DBObject, DBObject>();
        internal readonly HashSet<DBObject> created = new HashSet<DBObject>();
        internal readonly HashSet<DBObject> opened = new HashSet<DBObject>();
        private bool ended;

        internal Transaction(TransactionManager manager, bool stacked)
        {
            this.manager = manager;
            this.stacked = stacked;
        }

        public TransactionManager TransactionManager => manager;

        public virtual DBObject GetObject(ObjectId id, OpenMode mode) => GetObject(id, mode, false, false);

        public virtual DBObject GetObject(ObjectId id, OpenMode mode, bool openErased) => GetObject(id, mode, openErased, false);

        public virtual DBObject GetObject(ObjectId id, OpenMode mode, bool openErased, bool forceOpenOnLockedLayer)
        {
            if (ended) throw new InvalidOperationException("eNotTopTransaction: the transaction has ended");
            if (id.IsNull) throw new ArgumentException("eNullObjectId");
            DBObject obj = id.Target;
            if (obj == null) throw new ArgumentException("eInvalidObjectId: " + id);
            // An object erased while open in this transaction (or an enclosing one) is still handed back.
            if (obj.IsErased && !openErased && !opened.Contains(obj) && !manager.db.transactions.Any(t => t.opened.Contains(obj)))
                throw new InvalidOperationException("eWasErased: " + id);
            opened.Add(obj);
            if (mode == OpenMode.ForWrite)
            {
                Snapshot(obj);
                obj.writeEnabled = true;
            }
            return obj;
        }

        /// <summary>Registers an object that was added to the drawing in this transaction (it is removed on abort).</summary>
        public virtual void AddNewlyCreatedDBObject(DBObject obj, bool add)
        {
            if (obj == null) throw new ArgumentNullException(nameof(obj));
            if (obj.ObjectId.IsNull) throw new InvalidOperationException("eNotInDatabase: append the object to its owner first");
            if (!add) { created.Remove(obj); return; }
            foreach (Transaction t in manager.db.transactions)
                if (t != this) t.created.Remove(obj);
            created.Add(obj);
            opened.Add(obj);
            obj.writeEnabled = true;
        }

        public virtual void Commit()
        {
            if (ended) throw new InvalidOperationException("eNoActiveTransactions: the transaction has ended");
            CheckTop();
            ended = true;
            Transaction parent = Pop();
            if (parent != null)
            {
                foreach (var kv in snapshots)
                    if (!parent.snapshots.ContainsKey(kv.Key) && !parent.created.Contains(kv.Key)) parent.snapshots[kv.Key] = kv.Value;
                foreach (DBObject o in created) parent.created.Add(o);
                foreach (DBObject o in opened) parent.opened.Add(o);
            }
            else
            {
                Close();
            }
        }

        public virtual void Abort()
        {
            if (ended) return;
            if (stacked)
            {
                // Inner transactions still open end with this one.
                List<Transaction> stack = manager.db.transactions;
                while (stack.Count > 0 && stack[stack.Count - 1] != this && stack.Contains(this))
                    stack[stack.Count - 1].Abort();
            }
            ended = true;
            foreach (var kv in snapshots) kv.Key.RestoreFrom(kv.Value);
            foreach (DBObject o in created)
            {
                Database db = o.ObjectId.Database;
                if (db != null && db.Lookup(o.ObjectId.handle) == o) db.objects.Remove(o.ObjectId.handle);
            }
            Transaction parent = Pop();
            if (parent != null)
            {
                foreach (DBObject o in opened) parent.opened.Add(o);
            }
            else
            {
                Close();
            }
        }

        public void Dispose()
        {
            if (!ended) Abort();
        }

        /// <summary>Takes the object's snapshot in this transaction, once (Core.cs point 1).</summary>
        internal void Snapshot(DBObject obj)
        {
            opened.Add(obj);
            if (created.Contains(obj) || snapshots.ContainsKey(obj)) return;
            snapshots[obj] = obj.TakeSnapshot();
        }

        private void CheckTop()
        {
            if (stacked && manager.TopTransaction != this)
                throw new InvalidOperationException("eNotTopTransaction: an inner transaction is still open");
        }

        private Transaction Pop()
        {
            if (!stacked) return null;
            List<Transaction> stack = manager.db.transactions;
            stack.Remove(this);
            return stack.Count == 0 ? null : stack[stack.Count - 1];
        }

        /// <summary>The outermost transaction ended: the objects it opened are closed.</summary>
        private void Close()
        {
            foreach (DBObject o in opened) o.writeEnabled = false;
            snapshots.Clear();
            created.Clear();
            opened.Clear();
        }
    }

    /// <summary>A transaction outside the drawing's stack (objects are opened and closed one by one).</summary>
    public partial class OpenCloseTransaction : Transaction
    {
        internal OpenCloseTransaction(TransactionManager manager) : base(manager, false) { }
    }
}
