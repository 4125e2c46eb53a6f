// Stand-in of the host's API (AutoCAD .NET, Autodesk.AutoCAD.DatabaseServices): the old-style 2D polyline
// (POLYLINE), with only its elevation; the stand-in keeps none of its vertices.
namespace Autodesk.AutoCAD.DatabaseServices
{
    public partial class Polyline2d : Curve
    {
        private double elevation;

        public double Elevation { get => elevation; set { AssertWriteEnabled(); elevation = value; } }
    }
}
