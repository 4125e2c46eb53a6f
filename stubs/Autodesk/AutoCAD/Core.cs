// Stand-in of the host's API (AutoCAD): the drawing's object model core, only what VelveLor calls.
// Every stand-in type is partial so that each part of the stand-in can add the members its callers use.
using System;
using System.Collections.Generic;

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
    public partial class DBObject : IDisposable
    {
        public ObjectId ObjectId { get; internal set; }
        public ObjectId OwnerId { get; set; }
        public Database Database => ObjectId.Database;
        public Handle Handle => ObjectId.Handle;
        public void Dispose() { }
    }

    public partial class Entity : DBObject { }

    public abstract partial class Curve : Entity { }

    /// <summary>The drawing: objects by handle.</summary>
    public partial class Database : IDisposable
    {
        internal readonly Dictionary<long, DBObject> objects = new Dictionary<long, DBObject>();
        internal long nextHandle = 1;

        internal DBObject Lookup(long handle) => objects.TryGetValue(handle, out var o) ? o : null;

        /// <summary>Stores a new object in this drawing and gives it its id (stand-in helper).</summary>
        public ObjectId AddDBObject(DBObject obj)
        {
            if (!obj.ObjectId.IsNull) return obj.ObjectId;
            var id = new ObjectId(this, nextHandle++);
            obj.ObjectId = id;
            objects[id.handle] = obj;
            return id;
        }

        public void Dispose() { }
    }
}
