// Stand-in of the host's API (Civil 3D): small internal helpers shared by the alignment, surface, pipe,
// corridor and survey parts of the stand-in (putting new Civil entities into model space, style names).
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Civil.ApplicationServices;
using Autodesk.Civil.DatabaseServices.Styles;

namespace Autodesk.Civil.DatabaseServices
{
    internal static partial class CivilModel
    {
        /// <summary>Appends a new Civil entity to the drawing's model space (in the open transaction, if any).</summary>
        internal static ObjectId AddToModelSpace(Database db, Entity entity)
        {
            if (db == null) throw new ArgumentException("eNoDatabase");
            if (!(db.ModelSpaceId.Target is BlockTableRecord ms)) throw new InvalidOperationException("eNoModelSpace");
            return ms.AppendEntity(entity);
        }

        /// <summary>Stores a new Civil object that is not an entity (networks, sites).</summary>
        internal static ObjectId AddObject(Database db, DBObject obj)
        {
            if (db == null) throw new ArgumentException("eNoDatabase");
            return db.AddDBObject(obj);
        }

        internal static Database DatabaseOf(CivilDocument doc)
            => doc?.db ?? throw new ArgumentNullException(nameof(doc));

        /// <summary>The drawing of an id, which must point at an object of type T.</summary>
        internal static T Get<T>(ObjectId id, string what) where T : DBObject
        {
            if (id.IsNull) throw new ArgumentException("eNullObjectId: " + what);
            if (!(id.Target is T obj) || obj.IsErased) throw new ArgumentException("eInvalidObjectId: not a " + what);
            return obj;
        }

        internal static string StyleName(ObjectId styleId) => (styleId.Target as StyleBase)?.Name ?? "";

        /// <summary>The drawing's live objects of type T, in the order they were made.</summary>
        internal static IEnumerable<T> All<T>(Database db) where T : DBObject => CivilStore.Objects<T>(db);

        internal static ObjectIdCollection Ids(IEnumerable<DBObject> objects) => CivilStore.Ids(objects);

        /// <summary>A name not yet used by the objects given: the name itself, else "name (n)".</summary>
        internal static string UniqueName(string name, IEnumerable<string> used)
        {
            var set = new HashSet<string>(used.Where(n => n != null), StringComparer.OrdinalIgnoreCase);
            if (!set.Contains(name)) return name;
            for (int i = 1; ; i++)
            {
                string candidate = name + " (" + i + ")";
                if (!set.Contains(candidate)) return candidate;
            }
        }
    }
}
