// Stand-in of the host's API (Civil 3D): surfaces and the TIN surface. A TIN surface keeps its points and its
// breaklines (3D point chains) and triangulates them all (Delaunay in plan, see TinMesh); its elevation at a
// point in plan is read off the triangle that holds it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.Civil.DatabaseServices
{
    public abstract partial class Surface : Entity
    {
        public string Name { get; set; } = "";
        public ObjectId StyleId { get; set; }

        /// <summary>Elevation of the surface at a point in plan; throws where there is no surface.</summary>
        public abstract double FindElevationAtXY(double x, double y);
    }

    [DxfName("AECC_TIN_SURFACE", "AeccDbSurfaceTin")]
    public partial class TinSurface : Surface
    {
        private List<Point3d> points = new List<Point3d>();
        private List<List<Point3d>> breaklines = new List<List<Point3d>>();
        private TinMesh mesh;

        internal TinSurface() { }

        /// <summary>A new empty TIN surface in model space.</summary>
        public static ObjectId Create(Database database, string surfaceName)
        {
            if (string.IsNullOrEmpty(surfaceName)) throw new ArgumentException("The surface name is empty.");
            if (CivilModel.All<Surface>(database).Any(s => string.Equals(s.Name, surfaceName, StringComparison.OrdinalIgnoreCase)))
                throw new ArgumentException("A surface named \"" + surfaceName + "\" already exists.");
            return CivilModel.AddToModelSpace(database, new TinSurface { Name = surfaceName });
        }

        public void AddVertices(Point3dCollection points)
        {
            if (points == null) throw new ArgumentNullException(nameof(points));
            AssertWriteEnabled();
            foreach (Point3d p in points) this.points.Add(p);
            mesh = null;
        }

        public void AddVertex(Point3d location)
        {
            AssertWriteEnabled();
            points.Add(location);
            mesh = null;
        }

        internal void AddBreakline(List<Point3d> chain)
        {
            AssertWriteEnabled();
            breaklines.Add(chain);
            mesh = null;
        }

        /// <summary>Triangulates the surface's points and breaklines again.</summary>
        public void Rebuild()
        {
            mesh = null;
            Mesh();
        }

        internal TinMesh Mesh()
        {
            if (mesh == null)
                mesh = TinMesh.Build(points.Concat(breaklines.SelectMany(b => b)).Select(p => new[] { p.X, p.Y, p.Z }));
            return mesh;
        }

        public override double FindElevationAtXY(double x, double y)
        {
            if (!Mesh().TryElevationAt(x, y, out double z))
                throw new ArgumentException("The point (" + x + "," + y + ") is not on the surface \"" + Name + "\".");
            return z;
        }

        public TinSurfaceTriangleCollection Triangles => new TinSurfaceTriangleCollection(Mesh());

        public SurfaceDefinitionBreaklines BreaklinesDefinition => new SurfaceDefinitionBreaklines(this);

        // ------------------------------------------------ stand-in ------------------------------------------------

        protected internal override void OnSnapshot()
        {
            base.OnSnapshot();
            points = new List<Point3d>(points);
            breaklines = breaklines.Select(b => new List<Point3d>(b)).ToList();
        }

        protected internal override void SaveExtra(DwgFields fields)
        {
            base.SaveExtra(fields);
            fields.SetList("Points", points);
            fields.SetList("Breaklines", breaklines.Select(b => DwgFields.JoinList(b.Select(p => DwgFields.Format(p)))));
        }

        protected internal override void LoadExtra(DwgFields fields)
        {
            base.LoadExtra(fields);
            points = fields.GetList<Point3d>("Points");
            breaklines = fields.GetList<string>("Breaklines")
                .Select(s => DwgFields.SplitList(s).Select(x => DwgFields.Parse<Point3d>(x, fields.Database)).ToList()).ToList();
            mesh = null;
        }
    }

    /// <summary>The breaklines of a TIN surface.</summary>
    public partial class SurfaceDefinitionBreaklines
    {
        private readonly TinSurface owner;
        internal SurfaceDefinitionBreaklines(TinSurface surface) { owner = surface; }

        /// <summary>
        /// Adds the feature lines (or survey figures) as standard breaklines: their points, with points added between
        /// them at most maximumDistance apart, elevations along each segment taken on the straight line.
        /// </summary>
        public void AddStandardBreaklines(ObjectIdCollection entities, double midOrdinateDistance, double maximumDistance,
            double weedingDistance, double weedingAngle)
        {
            // This stub ignores midOrdinateDistance, weedingDistance and weedingAngle and uses
            // only maximumDistance. Civil 3D uses the first to tessellate arcs and the weeding
            // values to drop vertices that are too close or too nearly straight.
            if (entities == null) throw new ArgumentNullException(nameof(entities));
            var chains = new List<List<Point3d>>();
            foreach (ObjectId id in entities)
            {
                // Only feature lines that are not erased are accepted here, and any other entity
                // throws. Civil 3D also takes polylines and 3D polylines as standard breaklines.
                if (!(id.Target is FeatureLine fl) || fl.IsErased) throw new ArgumentException("Breaklines must be feature lines: " + id);
                List<Point3d> pts = fl.PointList;
                if (pts.Count < 2) throw new ArgumentException("A breakline needs two points.");
                var chain = new List<Point3d> { pts[0] };
                for (int i = 1; i < pts.Count; i++)
                {
                    Point3d a = pts[i - 1], b = pts[i];
                    double plan = Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y));
                    int n = maximumDistance > 0 ? (int)Math.Ceiling(plan / maximumDistance - 1e-9) : 1;
                    for (int k = 1; k < n; k++)
                    {
                        double t = (double)k / n;
                        chain.Add(new Point3d(a.X + (b.X - a.X) * t, a.Y + (b.Y - a.Y) * t, a.Z + (b.Z - a.Z) * t));
                    }
                    chain.Add(b);
                }
                chains.Add(chain);
            }
            foreach (var chain in chains) owner.AddBreakline(chain);
        }
    }

    /// <summary>The triangles of a TIN surface.</summary>
    public partial class TinSurfaceTriangleCollection : IEnumerable
    {
        private readonly List<TinSurfaceTriangle> items = new List<TinSurfaceTriangle>();

        internal TinSurfaceTriangleCollection(TinMesh mesh)
        {
            foreach (int[] t in mesh.Triangles)
                items.Add(new TinSurfaceTriangle(Vertex(mesh, t[0]), Vertex(mesh, t[1]), Vertex(mesh, t[2])));
        }

        private static TinSurfaceVertex Vertex(TinMesh mesh, int i)
            => new TinSurfaceVertex(new Point3d(mesh.Points[i][0], mesh.Points[i][1], mesh.Points[i][2]));

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public partial class TinSurfaceTriangle
    {
        internal TinSurfaceTriangle(TinSurfaceVertex v1, TinSurfaceVertex v2, TinSurfaceVertex v3) { Vertex1 = v1; Vertex2 = v2; Vertex3 = v3; }
        public TinSurfaceVertex Vertex1 { get; }
        public TinSurfaceVertex Vertex2 { get; }
        public TinSurfaceVertex Vertex3 { get; }
    }

    public partial class TinSurfaceVertex
    {
        internal TinSurfaceVertex(Point3d location) { Location = location; }
        public Point3d Location { get; }
    }
}
