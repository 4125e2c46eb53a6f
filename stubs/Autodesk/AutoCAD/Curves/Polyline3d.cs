// Stand-in of the host's API (AutoCAD .NET, Autodesk.AutoCAD.DatabaseServices): the 3D polyline (POLYLINE) whose
// vertices are objects of their own (PolylineVertex3d, VERTEX) with ids in the drawing. Straight segments;
// parameter i is vertex i, fractional along a segment. Enumerating the polyline gives the ids of its vertices
// that are not erased.
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum Poly3dType
    {
        SimplePoly = 0,
        QuadSplinePoly = 1,
        CubicSplinePoly = 2
    }

    public partial class PolylineVertex3d : Entity
    {
        private Point3d position;

        public PolylineVertex3d() { }
        public PolylineVertex3d(Point3d point) { position = point; }

        public Point3d Position { get => position; set { AssertWriteEnabled(); position = value; } }

        public override void TransformBy(Matrix3d transform) => Position = position.TransformBy(transform);
    }

    public partial class Polyline3d : Curve, IEnumerable
    {
        // Replaced, never changed in place, so that a shallow copy of the object keeps its own list.
        private PolylineVertex3d[] verts = new PolylineVertex3d[0];
        private bool closed;

        public Polyline3d() { }

        public Polyline3d(Poly3dType type, Point3dCollection vertices, bool closed)
        {
            PolyType = type;
            this.closed = closed;
            var list = new List<PolylineVertex3d>();
            foreach (Point3d p in vertices) list.Add(new PolylineVertex3d(p));
            verts = list.ToArray();
        }

        public Poly3dType PolyType { get; set; }
        public override bool Closed { get => closed; set { AssertWriteEnabled(); closed = value; } }

        /// <summary>Adds a vertex at the end; a polyline in a drawing gives the vertex its id there.</summary>
        public ObjectId AppendVertex(PolylineVertex3d vertexToAppend)
        {
            if (vertexToAppend == null) throw new ArgumentNullException(nameof(vertexToAppend));
            AssertWriteEnabled();
            var list = new List<PolylineVertex3d>(verts) { vertexToAppend };
            verts = list.ToArray();
            Own(vertexToAppend);
            return vertexToAppend.ObjectId;
        }

        private void Own(PolylineVertex3d vx)
        {
            Database db = ObjectId.IsNull ? null : ObjectId.Database;
            if (db == null) return;
            if (vx.ObjectId.IsNull) db.AddDBObject(vx);
            vx.OwnerId = ObjectId;
        }

        /// <summary>The vertices as they are now in the drawing (a vertex with an id is looked up by it), erased ones left out.</summary>
        internal List<PolylineVertex3d> LiveVertices()
        {
            var res = new List<PolylineVertex3d>();
            foreach (var vx in verts)
            {
                var live = vx.ObjectId.IsNull ? vx : vx.ObjectId.Target as PolylineVertex3d;
                if (live == null || live.IsErased) continue;
                res.Add(live);
            }
            return res;
        }

        public IEnumerator GetEnumerator()
        {
            var ids = new List<ObjectId>();
            foreach (var vx in verts) Own(vx);
            foreach (var vx in LiveVertices()) ids.Add(vx.ObjectId);
            return ids.GetEnumerator();
        }

        public double Length => SegsLength;

        internal override bool GeomClosed => closed;

        protected internal override bool IsSavedProperty(string name) => name == "Closed" || base.IsSavedProperty(name);

        /// <summary>Appended to a block: the vertices become objects of the drawing, owned by the polyline.</summary>
        internal override void ApplyDatabaseDefaults(Database db, bool all)
        {
            base.ApplyDatabaseDefaults(db, all);
            foreach (var vx in verts) Own(vx);
        }

        /// <summary>Drawing file: Vertices, the handles of the vertex objects (each is a PolylineVertex3d line of its own).
        /// A hand-written drawing may give Points (x,y,z list) instead.</summary>
        protected internal override void SaveExtra(DwgFields fields)
        {
            base.SaveExtra(fields);
            var ids = new List<ObjectId>();
            foreach (var vx in verts) if (!vx.ObjectId.IsNull) ids.Add(vx.ObjectId);
            fields.SetList("Vertices", ids);
        }

        protected internal override void LoadExtra(DwgFields fields)
        {
            base.LoadExtra(fields);
            var list = new List<PolylineVertex3d>();
            if (fields.Has("Vertices"))
            {
                foreach (ObjectId id in fields.GetList<ObjectId>("Vertices"))
                    if (id.Target is PolylineVertex3d vx) list.Add(vx);
            }
            else if (fields.Has("Points"))
            {
                foreach (Point3d p in fields.GetList<Point3d>("Points")) list.Add(new PolylineVertex3d(p));
            }
            verts = list.ToArray();
        }

        internal override CurveSeg[] GeomSegs()
        {
            var pts = LiveVertices().ConvertAll(x => x.Position);
            if (pts.Count == 0) return null;
            if (pts.Count == 1) return new[] { CurveSeg.Line(pts[0], pts[0], 0, 0) };
            int n = closed ? pts.Count : pts.Count - 1;
            var segs = new CurveSeg[n];
            for (int i = 0; i < n; i++) segs[i] = CurveSeg.Line(pts[i], pts[(i + 1) % pts.Count], i, i + 1);
            return segs;
        }

        public override void TransformBy(Matrix3d transform)
        {
            foreach (var vx in LiveVertices()) vx.Position = vx.Position.TransformBy(transform);
        }

        internal override DBObjectCollection SplitAt(double[] parameters)
            => SplitByVertexParams(LiveVertices().Count, closed, parameters, Sub);

        /// <summary>The open 3D polyline from parameter a to b (b may pass the end of a closed polyline and wrap), with new vertices.</summary>
        private Polyline3d Sub(double a, double b)
        {
            int n = LiveVertices().Count;
            var pts = new List<PolylineVertex3d>();
            const double tol = 1e-9;
            pts.Add(new PolylineVertex3d(At(a, n)));
            for (int i = (int)Math.Floor(a + tol) + 1; i < b - tol; i++) pts.Add(new PolylineVertex3d(At(i, n)));
            if (b - a > tol || pts.Count == 0) pts.Add(new PolylineVertex3d(At(b, n)));
            var pl = (Polyline3d)Clone();
            pl.verts = pts.ToArray();
            pl.closed = false;
            return pl;
        }

        private Point3d At(double param, int n)
        {
            if (closed && param >= n) param -= n;
            return GetPointAtParameter(Math.Min(param, EndParam));
        }

        public override DBObjectCollection GetOffsetCurves(double offsetDist)
        {
            throw new InvalidOperationException("A 3D polyline cannot be offset.");
        }
    }
}
