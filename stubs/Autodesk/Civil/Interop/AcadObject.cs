// Stand-in of the host's API (AutoCAD .NET): DBObject.AcadObject, the object's COM face. In the stand-in an object
// is its own COM object (a feature line is an IAeccLandFeatureLine).
namespace Autodesk.AutoCAD.DatabaseServices
{
    public partial class DBObject
    {
        public object AcadObject => this;
    }
}
