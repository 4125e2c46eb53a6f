// Stand-in of the host's API (AutoCAD): the drawing's tables, default objects and settings.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public partial class Database
    {
        private ObjectId blockTableId, layerTableId, textStyleTableId, linetypeTableId, namedObjectsDictionaryId;
        private ObjectId clayer, textstyle, tablestyle;
        private AnnotationScale cannoscale;

        public ObjectId BlockTableId => blockTableId;
        public ObjectId LayerTableId => layerTableId;

        /// <summary>The ACAD_TABLESTYLE dictionary of the named objects dictionary.</summary>
        public ObjectId TableStyleDictionaryId => DictionaryEntry(namedObjectsDictionaryId, "ACAD_TABLESTYLE");

        /// <summary>The space new entities go to: model space (the stand-in has no layout switching).</summary>
        public ObjectId CurrentSpaceId => ModelSpaceId;

        internal ObjectId ModelSpaceId => blockTableId.Target is BlockTable bt && bt.Has(BlockTableRecord.ModelSpace) ? bt[BlockTableRecord.ModelSpace] : ObjectId.Null;

        /// <summary>Current layer.</summary>
        public ObjectId Clayer
        {
            get => clayer;
            set => clayer = value;
        }

        /// <summary>Current text style.</summary>
        public ObjectId Textstyle
        {
            get => textstyle;
            set => textstyle = value;
        }

        /// <summary>Current table style.</summary>
        public ObjectId Tablestyle
        {
            get => tablestyle;
            set => tablestyle = value;
        }

        /// <summary>Current annotation scale.</summary>
        public AnnotationScale Cannoscale
        {
            get => cannoscale ?? (cannoscale = ObjectContextManager.Scales.GetContext("1:1") as AnnotationScale);
            set => cannoscale = value ?? throw new ArgumentNullException(nameof(value));
        }

        public ObjectContextManager ObjectContextManager { get; }

        /// <summary>The file the drawing was read from or last saved to.</summary>
        public string Filename { get; internal set; } = "";

        /// <summary>Id of the layer of that name (case does not matter), or Null.</summary>
        internal ObjectId FindLayer(string name)
        {
            if (layerTableId.Target is LayerTable lt && name != null && lt.Has(name)) return lt[name];
            return ObjectId.Null;
        }

        private static ObjectId DictionaryEntry(ObjectId dictionaryId, string key)
        {
            if (dictionaryId.Target is DBDictionary d && d.Contains(key)) return d.GetAt(key);
            return ObjectId.Null;
        }

        /// <summary>
        /// Makes the parts of a drawing that are missing: block, layer, text style and linetype tables, model and
        /// paper space, layer 0, text style Standard, linetypes ByBlock/ByLayer/Continuous, the named objects
        /// dictionary with its table style dictionary and table style Standard; and the current settings.
        /// </summary>
        internal void EnsureDefaults()
        {
            DBObject Find(Type t) => objects.Values.Where(o => !o.IsErased).OrderBy(o => o.ObjectId.handle).FirstOrDefault(o => o.GetType() == t);

            blockTableId = (Find(typeof(BlockTable)) ?? Made(new BlockTable())).ObjectId;
            layerTableId = (Find(typeof(LayerTable)) ?? Made(new LayerTable())).ObjectId;
            textStyleTableId = (Find(typeof(TextStyleTable)) ?? Made(new TextStyleTable())).ObjectId;
            linetypeTableId = (Find(typeof(LinetypeTable)) ?? Made(new LinetypeTable())).ObjectId;

            DBObject nod = objects.Values.Where(o => o is DBDictionary && !o.IsErased && o.OwnerId.IsNull).OrderBy(o => o.ObjectId.handle).FirstOrDefault()
                ?? Made(new DBDictionary());
            namedObjectsDictionaryId = nod.ObjectId;
            var nodDict = (DBDictionary)nod;
            if (!nodDict.Contains("ACAD_TABLESTYLE")) nodDict.SetAt("ACAD_TABLESTYLE", new DBDictionary());
            var tableStyles = (DBDictionary)nodDict.GetAt("ACAD_TABLESTYLE").Target;
            if (!tableStyles.Contains("Standard")) tableStyles.SetAt("Standard", new TableStyle { Name = "Standard" });

            var bt = (BlockTable)blockTableId.Target;
            if (!bt.Has(BlockTableRecord.ModelSpace)) bt.Add(new BlockTableRecord { Name = BlockTableRecord.ModelSpace });
            if (!bt.Has(BlockTableRecord.PaperSpace)) bt.Add(new BlockTableRecord { Name = BlockTableRecord.PaperSpace });

            var lt = (LayerTable)layerTableId.Target;
            if (!lt.Has("0")) lt.Add(new LayerTableRecord { Name = "0" });

            var st = (TextStyleTable)textStyleTableId.Target;
            if (!st.Has("Standard")) st.Add(new TextStyleTableRecord { Name = "Standard" });

            var ltt = (LinetypeTable)linetypeTableId.Target;
            foreach (string name in new[] { "ByBlock", "ByLayer", "Continuous" })
                if (!ltt.Has(name)) ltt.Add(new LinetypeTableRecord { Name = name });

            if (!(clayer.Target is LayerTableRecord) || clayer.Target.IsErased) clayer = lt["0"];
            if (!(textstyle.Target is TextStyleTableRecord) || textstyle.Target.IsErased) textstyle = st["Standard"];
            if (!(tablestyle.Target is TableStyle) || tablestyle.Target.IsErased) tablestyle = tableStyles.GetAt("Standard");
        }

        private DBObject Made(DBObject obj)
        {
            AddDBObject(obj);
            return obj;
        }
    }

    /// <summary>Shortcuts to a drawing's standard objects.</summary>
    public static partial class SymbolUtilityServices
    {
        public static ObjectId GetBlockModelSpaceId(Database db) => db.ModelSpaceId;
    }
}
