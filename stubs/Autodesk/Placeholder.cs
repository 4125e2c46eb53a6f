// Stand-in of the host's API: namespaces that the add-in imports but whose types it never calls. A namespace
// exists for another assembly only through a type in it, so each holds one empty internal type.
namespace Autodesk.Aec.DatabaseServices { internal static class NamespaceMarker { } }
namespace Autodesk.AutoCAD { internal static class NamespaceMarker { } }
namespace Autodesk.AutoCAD.DatabaseServices.Filters { internal static class NamespaceMarker { } }
namespace Autodesk.AutoCAD.Interop { internal static class NamespaceMarker { } }
namespace Autodesk.AutoCAD.Interop.Common { internal static class NamespaceMarker { } }
