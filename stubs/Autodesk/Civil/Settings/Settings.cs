// Stand-in of the host's API (Civil 3D, Autodesk.Civil.Settings): the drawing's Civil settings. The values live
// in one object of the drawing (SettingsRoot, made with the Civil document); the other settings classes are views
// of it.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Civil.DatabaseServices;

namespace Autodesk.Civil
{
    public enum DrawingUnitType { Feet = 1, Meters = 2 }
}

namespace Autodesk.Civil.Settings
{
    public enum SettingsObjectLayerType { Align = 0, Profile = 1, ProfileView = 2 }

    [DxfName("AECC_SETTINGS", "AeccDbSettingsRoot")]
    public sealed partial class SettingsRoot : DBObject
    {
        internal DrawingUnitType drawingUnits = DrawingUnitType.Feet;
        internal uint nextPointNumber = 1;
        /// <summary>Layer name of each object type (all "0" in a new drawing); replaced, never changed in place.</summary>
        internal string[] objectLayers = { "0", "0", "0" };

        public SettingsDrawing DrawingSettings => new SettingsDrawing(this);

        /// <summary>The settings of a command (only SettingsCmdCreatePoints in the stand-in).</summary>
        public T GetSettings<T>() where T : class
        {
            if (typeof(T) == typeof(SettingsCmdCreatePoints)) return (T)(object)new SettingsCmdCreatePoints(this);
            throw new NotSupportedException("The stand-in has no settings of type " + typeof(T).Name);
        }

        protected internal override void SaveExtra(DwgFields fields)
        {
            base.SaveExtra(fields);
            fields.Set("DrawingUnits", drawingUnits);
            fields.Set("NextPointNumber", nextPointNumber);
            fields.SetList("ObjectLayers", objectLayers.ToList());
        }

        protected internal override void LoadExtra(DwgFields fields)
        {
            base.LoadExtra(fields);
            if (fields.Has("DrawingUnits")) drawingUnits = fields.Get<DrawingUnitType>("DrawingUnits");
            if (fields.Has("NextPointNumber")) nextPointNumber = fields.Get<uint>("NextPointNumber");
            if (fields.Has("ObjectLayers")) objectLayers = fields.GetList<string>("ObjectLayers").ToArray();
        }
    }

    public sealed partial class SettingsDrawing
    {
        private readonly SettingsRoot root;
        internal SettingsDrawing(SettingsRoot settings) { root = settings; }
        public SettingsUnitZone UnitZoneSettings => new SettingsUnitZone(root);
        public SettingsObjectLayers ObjectLayerSettings => new SettingsObjectLayers(root);
    }

    public sealed partial class SettingsUnitZone
    {
        private readonly SettingsRoot root;
        internal SettingsUnitZone(SettingsRoot settings) { root = settings; }

        public DrawingUnitType DrawingUnits
        {
            get => root.drawingUnits;
            set { root.AssertWriteEnabled(); root.drawingUnits = value; }
        }
    }

    public sealed partial class SettingsObjectLayers
    {
        private readonly SettingsRoot root;
        internal SettingsObjectLayers(SettingsRoot settings) { root = settings; }
        public SettingsObjectLayer GetObjectLayerSetting(SettingsObjectLayerType settingsType) => new SettingsObjectLayer(root, settingsType);
    }

    /// <summary>The layer new objects of one type go on.</summary>
    public sealed partial class SettingsObjectLayer
    {
        private readonly SettingsRoot root;
        private readonly int index;
        internal SettingsObjectLayer(SettingsRoot settings, SettingsObjectLayerType type) { root = settings; index = (int)type; }

        /// <summary>The layer (ObjectId.Null when the drawing has no layer of that name).</summary>
        public ObjectId LayerId
        {
            get => root.Database.FindLayer(root.objectLayers[index]);
            set
            {
                var layer = value.Target as LayerTableRecord ?? throw new ArgumentException("Not a layer.");
                root.AssertWriteEnabled();
                var names = (string[])root.objectLayers.Clone();
                names[index] = layer.Name;
                root.objectLayers = names;
            }
        }
    }

    public sealed partial class SettingsCmdCreatePoints
    {
        internal SettingsCmdCreatePoints(SettingsRoot settings) { PointIdentity = new SettingsPointIdentity(settings); }
        public SettingsPointIdentity PointIdentity { get; }

        public sealed partial class SettingsPointIdentity
        {
            internal SettingsPointIdentity(SettingsRoot settings) { NextPointNumber = new PropertyUInt32(settings); }
            /// <summary>The number the next point takes; setting a number a point already has throws.</summary>
            public PropertyUInt32 NextPointNumber { get; }
        }
    }

    /// <summary>A settings value (here the next point number).</summary>
    public sealed partial class PropertyUInt32
    {
        private readonly SettingsRoot root;
        internal PropertyUInt32(SettingsRoot settings) { root = settings; }

        public uint Value
        {
            get => root.nextPointNumber;
            set
            {
                if (value == 0 || CogoPointCollection.Find(root.Database, value) != null)
                    throw new ArgumentException("Point number " + value + " is already used.");
                root.AssertWriteEnabled();
                root.nextPointNumber = value;
            }
        }
    }
}
