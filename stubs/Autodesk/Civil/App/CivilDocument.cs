// Stand-in of the host's API (Civil 3D, Autodesk.Civil.ApplicationServices): the Civil document of a drawing.
// Civil data lives in the drawing as objects (points, groups, styles, the settings object); the collections read
// them from the drawing. The first time a drawing is used as a Civil document it gets what a new Civil drawing
// has: the settings object, a "Standard" style in each style collection, the "_All Points" point group and a
// "Standard" parts list.
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Civil.DatabaseServices;
using Autodesk.Civil.DatabaseServices.Styles;
using Autodesk.Civil.Settings;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public partial class Database
    {
        /// <summary>The Civil document of this drawing, made on first use (see CivilDocument.GetCivilDocument).</summary>
        internal Autodesk.Civil.ApplicationServices.CivilDocument civilDocument;
    }
}

namespace Autodesk.Civil.ApplicationServices
{
    public static partial class CivilApplication
    {
        /// <summary>The Civil document of the active drawing.</summary>
        public static CivilDocument ActiveDocument =>
            CivilDocument.GetCivilDocument(Application.DocumentManager.MdiActiveDocument?.Database);
    }

    public sealed partial class CivilDocument
    {
        internal readonly Database db;

        private CivilDocument(Database database)
        {
            db = database;
            CogoPoints = new CogoPointCollection(db);
            PointGroups = new PointGroupCollection(db);
            Styles = new StylesRoot(db);
        }

        public static CivilDocument GetCivilDocument(Database db)
        {
            if (db == null) return null;
            if (db.civilDocument == null) db.civilDocument = new CivilDocument(db);
            db.civilDocument.EnsureDefaults();
            return db.civilDocument;
        }

        public CogoPointCollection CogoPoints { get; }
        public PointGroupCollection PointGroups { get; }
        public StylesRoot Styles { get; }
        public SettingsRoot Settings => CivilStore.Objects<SettingsRoot>(db).First();

        public ObjectIdCollection GetAllPointIds() => CivilStore.Ids(CivilStore.Objects<CogoPoint>(db));

        public ObjectIdCollection GetAlignmentIds() => CivilStore.Ids(CivilStore.Objects<Alignment>(db));

        /// <summary>Gives a drawing that has no Civil settings object what a new Civil drawing has.</summary>
        private void EnsureDefaults()
        {
            if (db.objects.Values.Any(o => o is SettingsRoot && !o.IsEffectivelyErased())) return;
            long first = db.nextHandle;
            db.AddDBObject(new SettingsRoot());
            foreach (StyleCollectionBase c in Styles.Collections)
                if (!c.Contains("Standard")) c.Add("Standard");
            if (!PointGroups.Contains(PointGroup.AllPointsName))
                db.AddDBObject(new PointGroup
                {
                    Name = PointGroup.AllPointsName,
                    PointStyleId = Styles.PointStyles["Standard"],
                    PointLabelStyleId = Styles.LabelStyles.PointLabelStyles.LabelStyles["Standard"],
                });
            var list = (PartsList)Styles.PartsListSet[0].Target;
            if (list.GetPartFamilyIdsByDomain(DomainType.Pipe).Count == 0)
            {
                var pipes = (PartFamily)list.AddPartFamily("Concrete Pipe", DomainType.Pipe, "Pipe").Target;
                foreach (int mm in new[] { 300, 375, 450, 600, 750, 900 })
                    pipes.AddPartSize(mm + " mm Concrete Pipe", mm / 1000.0, mm * 1.2 / 1000.0);
                var structures = (PartFamily)list.AddPartFamily("Concentric Cylindrical Structure", DomainType.Structure, "Junction Structure").Target;
                structures.AddPartSize("1200 mm Concentric Cylindrical Structure", 1.2, 1.5);
                var nulls = (PartFamily)list.AddPartFamily("Null Structure", DomainType.Structure, "Junction Structure").Target;
                nulls.AddPartSize("Null Structure", 0, 0);
            }
            // These are the new drawing's own objects: no open transaction undoes them.
            foreach (Transaction t in db.transactions) t.created.RemoveWhere(o => o.ObjectId.handle >= first);
        }
    }

    /// <summary>Stand-in helper: reads the Civil objects of a drawing.</summary>
    internal static partial class CivilStore
    {
        /// <summary>The drawing's live (not erased) objects of type T, in the order they were made.</summary>
        internal static IEnumerable<T> Objects<T>(Database db) where T : DBObject =>
            db == null ? Enumerable.Empty<T>()
                       : db.objects.OrderBy(kv => kv.Key).Select(kv => kv.Value).OfType<T>().Where(o => !o.IsEffectivelyErased());

        internal static ObjectIdCollection Ids(IEnumerable<DBObject> objects)
        {
            var ids = new ObjectIdCollection();
            foreach (DBObject o in objects) ids.Add(o.ObjectId);
            return ids;
        }
    }
}
