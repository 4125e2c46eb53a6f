// Stand-in of the host's API (AutoCAD .NET, Autodesk.AutoCAD.Geometry): a list of 3D points.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.Geometry
{
    public partial class Point3dCollection : IList, IEnumerable<Point3d>
    {
        private readonly List<Point3d> items = new List<Point3d>();

        public Point3dCollection() { }
        public Point3dCollection(Point3d[] points) { items.AddRange(points); }

        public int Count => items.Count;
        public Point3d this[int index] { get => items[index]; set => items[index] = value; }
        public int Add(Point3d value) { items.Add(value); return items.Count - 1; }
        public void Insert(int index, Point3d value) => items.Insert(index, value);
        public void Remove(Point3d value) => items.Remove(value);
        public void RemoveAt(int index) => items.RemoveAt(index);
        public bool Contains(Point3d value) => items.Contains(value);
        public int IndexOf(Point3d value) => items.IndexOf(value);
        public void Clear() => items.Clear();
        public void CopyTo(Point3d[] array, int index) => items.CopyTo(array, index);
        public IEnumerator<Point3d> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();

        object IList.this[int index] { get => items[index]; set => items[index] = (Point3d)value; }
        bool IList.IsReadOnly => false;
        bool IList.IsFixedSize => false;
        int IList.Add(object value) => Add((Point3d)value);
        bool IList.Contains(object value) => value is Point3d p && items.Contains(p);
        int IList.IndexOf(object value) => value is Point3d p ? items.IndexOf(p) : -1;
        void IList.Insert(int index, object value) => items.Insert(index, (Point3d)value);
        void IList.Remove(object value) { if (value is Point3d p) items.Remove(p); }
        object ICollection.SyncRoot => this;
        bool ICollection.IsSynchronized => false;
        void ICollection.CopyTo(System.Array array, int index) => ((ICollection)items).CopyTo(array, index);
    }
}
