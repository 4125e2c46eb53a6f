// Stand-in of the host's API (Civil 3D): the members of CivilDocument for surfaces, pipe networks, sites,
// corridors and assemblies (the class itself and its other members are in Civil/App/CivilDocument.cs).
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Civil.DatabaseServices;

namespace Autodesk.Civil.ApplicationServices
{
    public sealed partial class CivilDocument
    {
        public ObjectIdCollection GetSurfaceIds() => CivilModel.Ids(CivilModel.All<Surface>(db));

        public ObjectIdCollection GetPipeNetworkIds() => CivilModel.Ids(CivilModel.All<Network>(db));

        public ObjectIdCollection GetSiteIds() => CivilModel.Ids(CivilModel.All<Site>(db));

        public CorridorCollection CorridorCollection => new CorridorCollection(db);

        public AssemblyCollection AssemblyCollection => new AssemblyCollection(db);
    }
}
