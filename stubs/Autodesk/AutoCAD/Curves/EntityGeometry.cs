// Stand-in of the host's API (AutoCAD .NET, Autodesk.AutoCAD.DatabaseServices): the geometric members of Entity
// (TransformBy, GeometricExtents, IntersectWith) and the Intersect enum.
// Entity's other members belong to the database part of this stand-in.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum Intersect
    {
        OnBothOperands = 0,
        ExtendThis = 1,
        ExtendArgument = 2,
        ExtendBoth = 3
    }

    public partial class Entity
    {
        /// <summary>Moves, rotates, scales or mirrors the entity. Entity kinds with geometry override it.</summary>
        public virtual void TransformBy(Matrix3d transform)
        {
            throw new NotSupportedException(GetType().Name + " cannot be transformed.");
        }

        /// <summary>Bounding box in world coordinates; throws when the entity has no extents.</summary>
        public virtual Extents3d GeometricExtents
        {
            get
            {
                CurveSeg[] segs = GeomSegs();
                if (segs == null || segs.Length == 0) throw new InvalidOperationException(GetType().Name + " has no extents.");
                var ext = new Extents3d();
                foreach (var s in segs)
                    foreach (var p in s.BoxPoints()) ext.AddPoint(p);
                return ext;
            }
        }

        /// <summary>
        /// Adds to points the intersections of this entity with the other one, found in plan (XY); the Z of each point is
        /// that of this entity there. Extending a curve extends its first and last pieces (a line to infinity, an arc to its circle).
        /// </summary>
        public virtual void IntersectWith(Entity entityPointer, Intersect intersectType, Point3dCollection points,
            IntPtr thisGraphicSystemMarker, IntPtr otherGraphicSystemMarker)
        {
            if (entityPointer == null) throw new ArgumentNullException(nameof(entityPointer));
            if (points == null) throw new ArgumentNullException(nameof(points));
            CurveSeg[] s1 = GeomSegs(), s2 = entityPointer.GeomSegs();
            if (s1 == null || s2 == null) return;
            bool ext1 = (intersectType == Intersect.ExtendThis || intersectType == Intersect.ExtendBoth) && !GeomClosed;
            bool ext2 = (intersectType == Intersect.ExtendArgument || intersectType == Intersect.ExtendBoth) && !entityPointer.GeomClosed;
            var found = new List<Point3d>();
            for (int i = 0; i < s1.Length; i++)
            {
                for (int j = 0; j < s2.Length; j++)
                {
                    foreach (var (t0, u0) in CurveSeg.Intersect(s1[i], s2[j]))
                    {
                        double t = t0, u = u0;
                        if (!s1[i].Accepts(ref t, ext1 && i == 0, ext1 && i == s1.Length - 1)) continue;
                        if (!s2[j].Accepts(ref u, ext2 && j == 0, ext2 && j == s2.Length - 1)) continue;
                        Point3d p = s1[i].At(t);
                        bool dup = false;
                        foreach (var q in found)
                        {
                            double tol = 1e-8 * Math.Max(1.0, Math.Abs(p.X) + Math.Abs(p.Y));
                            if (Math.Abs(q.X - p.X) <= tol && Math.Abs(q.Y - p.Y) <= tol) { dup = true; break; }
                        }
                        if (!dup) found.Add(p);
                    }
                }
            }
            foreach (var p in found) points.Add(p);
        }

        /// <summary>The entity's geometry as pieces (null when it has none). Curves override it; a curve defined
        /// elsewhere in the stand-in gets every Curve member by overriding this.</summary>
        internal virtual CurveSeg[] GeomSegs() => null;

        /// <summary>Whether the geometry is a closed loop (closed curves are never extended).</summary>
        internal virtual bool GeomClosed => false;
    }
}
