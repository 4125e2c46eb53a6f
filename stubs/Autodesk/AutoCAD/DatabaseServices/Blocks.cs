// Stand-in of the host's API (AutoCAD): block references with their attributes, points and viewports.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>An insert of a block definition: position, rotation, scale and its attributes.</summary>
    [DxfName("INSERT", "AcDbBlockReference")]
    public partial class BlockReference : Entity
    {
        private Point3d position = Point3d.Origin;
        private double rotation;
        private Scale3d scaleFactors = new Scale3d(1, 1, 1);
        private Vector3d normal = Vector3d.ZAxis;
        private ObjectId blockTableRecord;
        private AttributeCollection attributes;

        public BlockReference() { attributes = new AttributeCollection(this); }

        public BlockReference(Point3d position, ObjectId blockTableRecord) : this()
        {
            this.position = position;
            this.blockTableRecord = blockTableRecord;
        }

        public Point3d Position
        {
            get => position;
            set { AssertWriteEnabled(); position = value; }
        }

        public double Rotation
        {
            get => rotation;
            set { AssertWriteEnabled(); rotation = value; }
        }

        public Scale3d ScaleFactors
        {
            get => scaleFactors;
            set { AssertWriteEnabled(); scaleFactors = value; }
        }

        public Vector3d Normal
        {
            get => normal;
            set { AssertWriteEnabled(); normal = value; }
        }

        /// <summary>The block definition inserted.</summary>
        public ObjectId BlockTableRecord
        {
            get => blockTableRecord;
            set { AssertWriteEnabled(); blockTableRecord = value; }
        }

        /// <summary>The block's name.</summary>
        public string Name => blockTableRecord.Target is BlockTableRecord btr ? btr.Name : "";

        /// <summary>The anonymous definition of a dynamic block; the stand-in has none.</summary>
        public ObjectId AnonymousBlockTableRecord => ObjectId.Null;

        public AttributeCollection AttributeCollection
        {
            get { attributes.owner = this; return attributes; }
        }

        /// <summary>Block coordinates to drawing coordinates: base point, scale, rotation, position.</summary>
        public Matrix3d BlockTransform
        {
            // This stub leaves Normal out of the transform, unlike AutoCAD, whose BlockTransform
            // also maps the block into the reference's object coordinate system given by its
            // normal.
            get
            {
                Point3d origin = blockTableRecord.Target is BlockTableRecord btr ? btr.Origin : Point3d.Origin;
                var scale = new Matrix3d(new double[]
                {
                    scaleFactors.X, 0, 0, 0,
                    0, scaleFactors.Y, 0, 0,
                    0, 0, scaleFactors.Z, 0,
                    0, 0, 0, 1,
                });
                return Matrix3d.Displacement(position - Point3d.Origin)
                    * Matrix3d.Rotation(rotation, Vector3d.ZAxis, Point3d.Origin)
                    * scale
                    * Matrix3d.Displacement(Point3d.Origin - origin);
            }
        }

        public override void TransformBy(Matrix3d transform)
        {
            AssertWriteEnabled();
            // Normal is never changed here, unlike AutoCAD, where transforming a block reference
            // by a matrix that tilts its plane also turns its normal; this stub measures the new
            // rotation only in the XY plane.
            Vector3d x = new Vector3d(Math.Cos(rotation), Math.Sin(rotation), 0).TransformBy(transform);
            Vector3d y = new Vector3d(-Math.Sin(rotation), Math.Cos(rotation), 0).TransformBy(transform);
            Vector3d z = Vector3d.ZAxis.TransformBy(transform);
            double ySign = x.X * y.Y - x.Y * y.X < 0 ? -1 : 1;
            position = position.TransformBy(transform);
            rotation = TextMetrics.NormalizeAngle(Math.Atan2(x.Y, x.X));
            scaleFactors = new Scale3d(scaleFactors.X * x.Length, scaleFactors.Y * y.Length * ySign, scaleFactors.Z * z.Length);
            foreach (ObjectId id in attributes)
                if (id.Target is AttributeReference att) att.TransformBy(transform);
        }

        /// <summary>
        /// The box of the block's entities (attribute definitions left out) placed by the block transform, and of
        /// the visible attributes. Each entity's box is transformed corner by corner.
        /// </summary>
        public override Extents3d GeometricExtents
        {
            get
            {
                var ext = new Extents3d();
                bool any = false;
                if (blockTableRecord.Target is BlockTableRecord btr)
                {
                    Matrix3d xf = BlockTransform;
                    foreach (ObjectId id in btr)
                    {
                        if (!(id.Target is Entity ent) || ent is AttributeDefinition || !ent.Visible) continue;
                        Extents3d e;
                        try { e = ent.GeometricExtents; }
                        catch (System.Exception) { continue; }
                        e.TransformBy(xf);
                        ext.AddExtents(e);
                        any = true;
                    }
                }
                foreach (ObjectId id in attributes)
                {
                    if (id.Target is AttributeReference att && !att.IsErased && !att.Invisible)
                    {
                        ext.AddExtents(att.GeometricExtents);
                        any = true;
                    }
                }
                if (!any) throw new InvalidOperationException("eInvalidExtents: the block has no geometry");
                return ext;
            }
        }

        /// <summary>Copies of the block's entities placed by the block transform.</summary>
        public override void Explode(DBObjectCollection entitySet)
        {
            if (entitySet == null) throw new ArgumentNullException(nameof(entitySet));
            if (!(blockTableRecord.Target is BlockTableRecord btr)) throw new InvalidOperationException("eInvalidInput: no block definition");
            Matrix3d xf = BlockTransform;
            foreach (ObjectId id in btr)
            {
                if (!(id.Target is Entity ent)) continue;
                var copy = (Entity)ent.Clone();
                copy.TransformBy(xf);
                entitySet.Add(copy);
            }
        }

        protected internal override void OnSnapshot()
        {
            base.OnSnapshot();
            attributes = attributes.CopyFor(this);
        }

        protected internal override void SaveExtra(DwgFields fields)
        {
            base.SaveExtra(fields);
            attributes.Save(fields);
        }

        protected internal override void LoadExtra(DwgFields fields)
        {
            base.LoadExtra(fields);
            attributes = new AttributeCollection(this);
            attributes.Load(fields);
        }
    }

    /// <summary>The attributes of a block reference (ids of AttributeReferences it owns).</summary>
    public partial class AttributeCollection : IEnumerable<ObjectId>
    {
        internal BlockReference owner;
        private List<ObjectId> ids = new List<ObjectId>();

        internal AttributeCollection(BlockReference owner) { this.owner = owner; }

        /// <summary>Adds the attribute to the block reference (and to its drawing); returns its id.</summary>
        public ObjectId AppendAttribute(AttributeReference attributeReference)
        {
            if (attributeReference == null) throw new ArgumentNullException(nameof(attributeReference));
            Database db = owner.Database ?? throw new InvalidOperationException("eNotInDatabase: append the block reference first");
            owner.AssertWriteEnabled();
            ObjectId id = db.AddDBObject(attributeReference);
            attributeReference.OwnerId = owner.ObjectId;
            attributeReference.ApplyDatabaseDefaults(db, false);
            if (!ids.Contains(id)) ids.Add(id);
            return id;
        }

        public int Count => Live().Count();

        public ObjectId this[int index] => Live().ElementAt(index);

        private IEnumerable<ObjectId> Live() => ids.Where(id => id.Target != null && !id.Target.IsErased);

        public IEnumerator<ObjectId> GetEnumerator() => Live().ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal AttributeCollection CopyFor(BlockReference newOwner) => new AttributeCollection(newOwner) { ids = new List<ObjectId>(ids) };

        internal void Save(DwgFields fields)
        {
            List<ObjectId> live = ids.Where(id => id.Target != null && !id.Target.IsEffectivelyErased()).ToList();
            if (live.Count > 0) fields.SetList("Attributes", live);
        }

        internal void Load(DwgFields fields) => ids = fields.GetList<ObjectId>("Attributes");
    }

    /// <summary>A point entity.</summary>
    [DxfName("POINT", "AcDbPoint")]
    public partial class DBPoint : Entity
    {
        private Point3d position = Point3d.Origin;

        public DBPoint() { }

        public DBPoint(Point3d position) { this.position = position; }

        public Point3d Position
        {
            get => position;
            set { AssertWriteEnabled(); position = value; }
        }

        public override void TransformBy(Matrix3d transform)
        {
            AssertWriteEnabled();
            position = position.TransformBy(transform);
        }

        public override Extents3d GeometricExtents => new Extents3d(position, position);
    }

    /// <summary>A paper space viewport (the stand-in draws no layouts; it only has an id).</summary>
    [DxfName("VIEWPORT", "AcDbViewport")]
    public partial class Viewport : Entity
    {
        public Viewport() { }
    }
}
