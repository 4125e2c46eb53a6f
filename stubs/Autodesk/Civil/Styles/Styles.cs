// Stand-in of the host's API (Civil 3D, Autodesk.Civil.DatabaseServices.Styles): the drawing's styles.
// Each style is an object of the drawing; a style collection is the drawing's styles of one kind, in the
// order they were made. A new drawing gets a "Standard" style in each collection (see CivilDocument).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Civil.ApplicationServices;

namespace Autodesk.Civil
{
    /// <summary>How a point style sizes its marker (the host's names).</summary>
    public enum MarkerSizeType { UseDrawingScale = 0, UseFixedScale = 1, UseSizeInAbsoluteUnits = 2, UseSizeRelativeToScreen = 3 }

    public enum PointMarkerDisplayType { UsePointForMarker = 0, UseCustomMarker = 1, UseSymbolForMarker = 2 }

    public enum MarkerOrientationType { WorldCoordinateSystem = 0, ViewportOrthogonal = 1 }
}

namespace Autodesk.Civil.DatabaseServices.Styles
{
    /// <summary>Base of every style: a named object of the drawing.</summary>
    public abstract partial class StyleBase : DBObject
    {
        private string name = "";
        private string collectionKey;

        /// <summary>Key of the collection the style is in: by default the class name + "s" (e.g. PointStyles).</summary>
        internal string CollectionKey { get => collectionKey ?? DefaultCollectionKey; set => collectionKey = value; }
        internal virtual string DefaultCollectionKey => GetType().Name + "s";

        public string Name
        {
            get => name;
            set
            {
                if (string.IsNullOrWhiteSpace(value)) throw new ArgumentException("A style name cannot be empty.");
                if (Database != null && StyleCollectionBase.Find(Database, CollectionKey, value, this) != null)
                    throw new ArgumentException("A style named \"" + value + "\" already exists.");
                AssertWriteEnabled();
                name = value;
            }
        }

        public string Description { get; set; } = "";

        protected internal override void SaveExtra(DwgFields fields)
        {
            base.SaveExtra(fields);
            if (CollectionKey != DefaultCollectionKey) fields.Set("Collection", CollectionKey);
        }

        protected internal override void LoadExtra(DwgFields fields)
        {
            base.LoadExtra(fields);
            collectionKey = fields.Get<string>("Collection");
        }
    }

    /// <summary>Layer and colour of one component of a style as drawn.</summary>
    public sealed partial class DisplayStyle
    {
        /// <summary>
        /// Civil 3D's DisplayStyle also has linetype, lineweight, plot style and visibility, but
        /// this stub's carries only layer and colour. It keeps no state of its own: it reads and
        /// writes the owning point style's markerLayer and markerColor, so every DisplayStyle taken
        /// from the same point style shares those two values.
        /// </summary>
        private readonly PointStyle owner;
        internal DisplayStyle(PointStyle style) { owner = style; }
        public string Layer { get => owner.markerLayer; set { owner.AssertWriteEnabled(); owner.markerLayer = value ?? ""; } }
        public Color Color { get => owner.markerColor; set { owner.AssertWriteEnabled(); owner.markerColor = value; } }
    }

    [DxfName("AECC_POINT_STYLE")] public partial class PointStyle : StyleBase
    {
        public PointMarkerDisplayType MarkerType { get; set; } = PointMarkerDisplayType.UseCustomMarker;
        /// <summary>Name of the block drawn as the marker when MarkerType is UseSymbolForMarker.</summary>
        public string MarkerSymbolName { get; set; } = "";
        public MarkerSizeType SizeType { get; set; } = MarkerSizeType.UseDrawingScale;
        public double MarkerSize { get; set; } = 0.1;
        public Vector3d MarkerFixedScale { get; set; } = new Vector3d(1, 1, 1);
        public MarkerOrientationType Orientation { get; set; } = MarkerOrientationType.WorldCoordinateSystem;
        internal string markerLayer = "0";
        internal Color markerColor = Color.FromColorIndex(ColorMethod.ByBlock, 0);

        /// <summary>Layer and colour of the marker in plan.</summary>
        public DisplayStyle GetMarkerDisplayStylePlan() => new DisplayStyle(this);

        protected internal override void SaveExtra(DwgFields fields)
        {
            base.SaveExtra(fields);
            fields.Set("MarkerLayer", markerLayer);
            fields.Set("MarkerColor", markerColor);
        }

        protected internal override void LoadExtra(DwgFields fields)
        {
            base.LoadExtra(fields);
            if (fields.Has("MarkerLayer")) markerLayer = fields.Get<string>("MarkerLayer");
            if (fields.Has("MarkerColor")) markerColor = fields.Get<Color>("MarkerColor");
        }
    }

    /// <summary>A label style (of points unless it was made in another label style collection).</summary>
    [DxfName("AECC_LABEL_STYLE")] public partial class LabelStyle : StyleBase
    {
        internal override string DefaultCollectionKey => "PointLabelStyles";
    }
    [DxfName("AECC_MARKER_STYLE")] public partial class MarkerStyle : StyleBase { }
    [DxfName("AECC_ALIGNMENT_STYLE")] public partial class AlignmentStyle : StyleBase { }
    [DxfName("AECC_ALIGNMENT_LABEL_SET_STYLE")] public partial class AlignmentLabelSetStyle : StyleBase { }
    [DxfName("AECC_PROFILE_STYLE")] public partial class ProfileStyle : StyleBase { }
    [DxfName("AECC_PROFILE_LABEL_SET_STYLE")] public partial class ProfileLabelSetStyle : StyleBase { }
    [DxfName("AECC_PROFILE_VIEW_STYLE")] public partial class ProfileViewStyle : StyleBase { }
    [DxfName("AECC_PROFILE_VIEW_BAND_SET_STYLE")] public partial class ProfileViewBandSetStyle : StyleBase { }
    [DxfName("AECC_FEATURE_LINE_STYLE")] public partial class FeatureLineStyle : StyleBase { }

    /// <summary>The drawing's styles of one kind, as ObjectIds in the order they were made.</summary>
    public partial class StyleCollectionBase : IEnumerable<ObjectId>
    {
        internal readonly Database db;
        internal readonly string key;
        private readonly Func<StyleBase> create;

        internal StyleCollectionBase(Database database, string collectionKey, Func<StyleBase> factory)
        {
            db = database; key = collectionKey; create = factory;
        }

        internal static IEnumerable<StyleBase> All(Database db, string key) =>
            CivilStore.Objects<StyleBase>(db).Where(s => s.CollectionKey == key);

        internal static StyleBase Find(Database db, string key, string name, StyleBase except = null) =>
            All(db, key).FirstOrDefault(s => s != except && string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));

        public int Count => All(db, key).Count();

        public ObjectId this[int index] => All(db, key).ElementAt(index).ObjectId;

        /// <summary>The style with this name; throws when there is none.</summary>
        public ObjectId this[string name] =>
            (Find(db, key, name) ?? throw new ArgumentException("No style named \"" + name + "\".")).ObjectId;

        public bool Contains(string name) => Find(db, key, name) != null;

        /// <summary>Makes a new style with the default settings of its kind.</summary>
        public ObjectId Add(string name)
        {
            if (Contains(name)) throw new ArgumentException("A style named \"" + name + "\" already exists.");
            var style = create();
            style.CollectionKey = key;
            style.Name = name;
            return db.AddDBObject(style);
        }

        public ObjectIdCollection ToObjectIds()
        {
            var ids = new ObjectIdCollection();
            foreach (var id in this) ids.Add(id);
            return ids;
        }

        public IEnumerator<ObjectId> GetEnumerator() => All(db, key).Select(s => s.ObjectId).ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed partial class PointLabelStylesRoot
    {
        internal PointLabelStylesRoot(Database db) { LabelStyles = new StyleCollectionBase(db, "PointLabelStyles", () => new LabelStyle()); }
        public StyleCollectionBase LabelStyles { get; }
    }

    public sealed partial class SurfaceLabelStylesRoot
    {
        internal SurfaceLabelStylesRoot(Database db)
        {
            SpotElevationLabelStyles = new StyleCollectionBase(db, "SpotElevationLabelStyles", () => new LabelStyle());
            SlopeLabelStyles = new StyleCollectionBase(db, "SlopeLabelStyles", () => new LabelStyle());
        }
        public StyleCollectionBase SpotElevationLabelStyles { get; }
        public StyleCollectionBase SlopeLabelStyles { get; }
    }

    public sealed partial class LabelStylesRoot
    {
        internal LabelStylesRoot(Database db)
        {
            PointLabelStyles = new PointLabelStylesRoot(db);
            SurfaceLabelStyles = new SurfaceLabelStylesRoot(db);
        }
        public PointLabelStylesRoot PointLabelStyles { get; }
        public SurfaceLabelStylesRoot SurfaceLabelStyles { get; }
    }

    public sealed partial class LabelSetStylesRoot
    {
        internal LabelSetStylesRoot(Database db)
        {
            AlignmentLabelSetStyles = new StyleCollectionBase(db, "AlignmentLabelSetStyles", () => new AlignmentLabelSetStyle());
            ProfileLabelSetStyles = new StyleCollectionBase(db, "ProfileLabelSetStyles", () => new ProfileLabelSetStyle());
        }
        public StyleCollectionBase AlignmentLabelSetStyles { get; }
        public StyleCollectionBase ProfileLabelSetStyles { get; }
    }

    /// <summary>All the style collections of a drawing (CivilDocument.Styles).</summary>
    public sealed partial class StylesRoot
    {
        internal StylesRoot(Database db)
        {
            PointStyles = new StyleCollectionBase(db, "PointStyles", () => new PointStyle());
            MarkerStyles = new StyleCollectionBase(db, "MarkerStyles", () => new MarkerStyle());
            AlignmentStyles = new StyleCollectionBase(db, "AlignmentStyles", () => new AlignmentStyle());
            ProfileStyles = new StyleCollectionBase(db, "ProfileStyles", () => new ProfileStyle());
            ProfileViewStyles = new StyleCollectionBase(db, "ProfileViewStyles", () => new ProfileViewStyle());
            ProfileViewBandSetStyles = new StyleCollectionBase(db, "ProfileViewBandSetStyles", () => new ProfileViewBandSetStyle());
            FeatureLineStyles = new StyleCollectionBase(db, "FeatureLineStyles", () => new FeatureLineStyle());
            PartsListSet = new StyleCollectionBase(db, "PartsListSet", () => new PartsList());
            LabelStyles = new LabelStylesRoot(db);
            LabelSetStyles = new LabelSetStylesRoot(db);
        }

        public StyleCollectionBase PointStyles { get; }
        public StyleCollectionBase MarkerStyles { get; }
        public StyleCollectionBase AlignmentStyles { get; }
        public StyleCollectionBase ProfileStyles { get; }
        public StyleCollectionBase ProfileViewStyles { get; }
        public StyleCollectionBase ProfileViewBandSetStyles { get; }
        public StyleCollectionBase FeatureLineStyles { get; }
        public StyleCollectionBase PartsListSet { get; }
        public LabelStylesRoot LabelStyles { get; }
        public LabelSetStylesRoot LabelSetStyles { get; }

        /// <summary>Every collection, for making the new drawing's "Standard" styles.</summary>
        internal IEnumerable<StyleCollectionBase> Collections => new[]
        {
            PointStyles, MarkerStyles, AlignmentStyles, ProfileStyles, ProfileViewStyles, ProfileViewBandSetStyles,
            FeatureLineStyles, PartsListSet, LabelStyles.PointLabelStyles.LabelStyles,
            LabelStyles.SurfaceLabelStyles.SpotElevationLabelStyles, LabelStyles.SurfaceLabelStyles.SlopeLabelStyles,
            LabelSetStyles.AlignmentLabelSetStyles, LabelSetStyles.ProfileLabelSetStyles,
        };
    }
}
