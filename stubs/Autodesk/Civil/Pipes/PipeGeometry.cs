// Stand-in of the host's API (Civil 3D): the geometry of a pipe as the drawing sees it (its extents): the straight
// centre line from its start to its end.
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.Civil.DatabaseServices
{
    public partial class Pipe
    {
        internal override CurveSeg[] GeomSegs() => new[] { CurveSeg.Line(StartPoint, EndPoint, 0, Length3D) };
    }
}
