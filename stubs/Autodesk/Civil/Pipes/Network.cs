// Stand-in of the host's API (Civil 3D): pipe networks. A network is a named object of the drawing with a parts
// list and a reference surface and alignment; its pipes and structures are model-space entities that name it.
using System;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Civil.ApplicationServices;
using Autodesk.Civil.DatabaseServices.Styles;

namespace Autodesk.Civil.DatabaseServices
{
    [DxfName("AECC_PIPE_NETWORK", "AeccDbPipeNetwork")]
    public partial class Network : DBObject
    {
        internal Network() { }

        public string Name { get; set; } = "";
        public ObjectId PartsListId { get; set; }
        public ObjectId ReferenceSurfaceId { get; set; }
        public ObjectId ReferenceAlignmentId { get; set; }

        /// <summary>A new network; a name in use gets " (n)" added, and the name used is handed back.</summary>
        public static ObjectId Create(CivilDocument civilDocument, ref string networkName)
        {
            Database db = CivilModel.DatabaseOf(civilDocument);
            if (string.IsNullOrEmpty(networkName)) networkName = "Network";
            networkName = CivilModel.UniqueName(networkName, CivilModel.All<Network>(db).Select(n => n.Name));
            var net = new Network { Name = networkName };
            var lists = civilDocument.Styles.PartsListSet;
            if (lists.Count > 0) net.PartsListId = lists[0];
            return CivilModel.AddObject(db, net);
        }

        public ObjectIdCollection GetPipeIds()
            => CivilModel.Ids(CivilModel.All<Pipe>(Database).Where(p => p.NetworkId == ObjectId));

        public ObjectIdCollection GetStructureIds()
            => CivilModel.Ids(CivilModel.All<Structure>(Database).Where(s => s.NetworkId == ObjectId));

        /// <summary>A new straight pipe of the family and size along the line (its ends at the line's ends).</summary>
        public void AddLinePipe(ObjectId partFamilyId, ObjectId partSizeId, LineSegment3d line, ref ObjectId newPipeId, bool applyRules)
        {
            if (line == null) throw new ArgumentNullException(nameof(line));
            var pipe = new Pipe { StartPoint = line.StartPoint, EndPoint = line.EndPoint };
            pipe.Name = NextName("Pipe", CivilModel.All<Pipe>(Database).Where(p => p.NetworkId == ObjectId).Select(p => p.Name));
            newPipeId = AddPart(pipe, partFamilyId, partSizeId, DomainType.Pipe);
        }

        /// <summary>A new structure of the family and size at the location (its rim and sump at the location's Z).</summary>
        public void AddStructure(ObjectId partFamilyId, ObjectId partSizeId, Point3d location, double rotation, ref ObjectId newStructureId, bool applyRules)
        {
            var str = new Structure { Position = location, RimElevation = location.Z, SumpElevation = location.Z };
            str.Name = NextName("Structure", CivilModel.All<Structure>(Database).Where(s => s.NetworkId == ObjectId).Select(s => s.Name));
            newStructureId = AddPart(str, partFamilyId, partSizeId, DomainType.Structure);
        }

        private ObjectId AddPart(Part part, ObjectId partFamilyId, ObjectId partSizeId, DomainType domain)
        {
            part.SetPart(partFamilyId, partSizeId, domain);
            part.networkId = ObjectId;
            part.RefSurfaceId = ReferenceSurfaceId;
            part.RefAlignmentId = ReferenceAlignmentId;
            return CivilModel.AddToModelSpace(Database, part);
        }

        private static string NextName(string kind, System.Collections.Generic.IEnumerable<string> used)
        {
            var set = new System.Collections.Generic.HashSet<string>(used, StringComparer.OrdinalIgnoreCase);
            for (int i = 1; ; i++)
            {
                string name = kind + " - (" + i + ")";
                if (!set.Contains(name)) return name;
            }
        }
    }
}
