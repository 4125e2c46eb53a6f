/*
 * Describes one polyline vertex: an id, a 2D position, a bulge and segment widths.
 */
using Autodesk.AutoCAD.Geometry;

namespace VelveLor
{
    internal class PolylinePoint
    {
        public int ID { get; set; }
        public Point2d Vertex { get; set; }
        public double Bulge { get; set; }
        public double StartWidth { get; set; }
        public double EndWidth { get; set; }
        /// <summary>
        /// Widths start at zero; a bulge of 0 gives a straight segment.
        /// </summary>
        public PolylinePoint(int ID, Point2d pt, double Bulge)
        {
            this.ID = ID;
            Vertex = pt;
            this.Bulge = Bulge;
            StartWidth = 0;
            EndWidth = 0;
        }
    }
}
