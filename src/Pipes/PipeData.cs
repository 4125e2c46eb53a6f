/*
 * Plain data holders: PipeData is a copy of one pipe's identity, network and geometry taken inside
 * a transaction, and InterferenceResult holds the closest-approach outcome for one pipe pair.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace VelveLor.Pipes
{
    // Data structure for pipe information
    public class PipeData
    {
        public ObjectId ObjectId { get; set; }
        public ObjectId NetworkId { get; set; }
        public string NetworkName { get; set; }
        public string PipeName { get; set; }
        public Point3d StartPoint { get; set; }
        public Point3d EndPoint { get; set; }
        public double Diameter { get; set; }
        /// <summary>
        /// When this is zero or negative, the collision test uses Diameter for the radius instead.
        /// </summary>
        public double OuterDiameter { get; set; }
        public double Length { get; set; }
        public double StartElevation { get; set; }
        public double EndElevation { get; set; }
    }

    // Interference result
    public class InterferenceResult
    {
        public bool HasInterference { get; set; }
        /// <summary>
        /// Distance between the two centerline segments, not between the pipe surfaces.
        /// </summary>
        public double Distance { get; set; }
        public Point3d ClosestPoint1 { get; set; }
        public Point3d ClosestPoint2 { get; set; }
    }
}
