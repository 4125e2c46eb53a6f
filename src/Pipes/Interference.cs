/*
 * Plain data for one clash between two pipes: its point, distance, required clearance, clearance
 * violation and severity label, all freely settable.
 */
using Autodesk.AutoCAD.Geometry;

namespace VelveLor.Pipes
{
    public class Interference
    {
        public PipeData Pipe1 { get; set; }
        public PipeData Pipe2 { get; set; }
        public Point3d InterferencePoint { get; set; }
        public double Distance { get; set; }
        public double RequiredClearance { get; set; }
        public double ClearanceViolation { get; set; }
        public string Severity { get; set; }
    }
}
