// Stand-in of the host's API (Civil 3D, Autodesk.Civil.DatabaseServices.Styles): parts lists of pipe networks.
// A parts list owns its part families (their OwnerId), and a family owns its part sizes.
using System;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Civil.ApplicationServices;

namespace Autodesk.Civil.DatabaseServices
{
    public enum DomainType { Pipe = 0, Structure = 1 }
}

namespace Autodesk.Civil.DatabaseServices.Styles
{
    [DxfName("AECC_PARTS_LIST")]
    public partial class PartsList : StyleBase
    {
        internal override string DefaultCollectionKey => "PartsListSet";

        /// <summary>The families of this list in the given domain.</summary>
        public ObjectIdCollection GetPartFamilyIdsByDomain(DomainType domain)
        {
            var ids = new ObjectIdCollection();
            foreach (var f in Families().Where(f => f.Domain == domain)) ids.Add(f.ObjectId);
            return ids;
        }

        /// <summary>The family with this name, or ObjectId.Null.</summary>
        public ObjectId this[string partFamilyName] =>
            Families().FirstOrDefault(f => string.Equals(f.Name, partFamilyName, StringComparison.OrdinalIgnoreCase))?.ObjectId ?? ObjectId.Null;

        /// <summary>Stand-in hook: adds a new family to this list.</summary>
        public ObjectId AddPartFamily(string name, DomainType domain, string partType)
        {
            var f = new PartFamily { Name = name, Description = name, Domain = domain, PartType = partType, OwnerId = ObjectId };
            return Database.AddDBObject(f);
        }

        private System.Collections.Generic.IEnumerable<PartFamily> Families() =>
            CivilStore.Objects<PartFamily>(Database).Where(f => f.OwnerId == ObjectId);
    }

    [DxfName("AECC_PART_FAMILY")]
    public partial class PartFamily : DBObject
    {
        public string Name { get; set; } = "";
        public string Description { get; set; } = "";
        public DomainType Domain { get; set; }
        /// <summary>Kind of part, e.g. "Pipe" or "Junction Structure".</summary>
        public string PartType { get; set; } = "";

        public int PartSizeCount => Sizes().Count();
        public ObjectId this[int index] => Sizes().ElementAt(index).ObjectId;

        /// <summary>The size with this name, or ObjectId.Null.</summary>
        public ObjectId this[string partSizeName] =>
            Sizes().FirstOrDefault(s => string.Equals(s.Name, partSizeName, StringComparison.OrdinalIgnoreCase))?.ObjectId ?? ObjectId.Null;

        /// <summary>Stand-in hook: adds a new size to this family.</summary>
        public ObjectId AddPartSize(string name, double innerDiameterOrWidth, double outerDiameterOrWidth)
        {
            var s = new PartSize { Name = name, Description = name, InnerDiameterOrWidth = innerDiameterOrWidth, OuterDiameterOrWidth = outerDiameterOrWidth, OwnerId = ObjectId };
            return Database.AddDBObject(s);
        }

        private System.Collections.Generic.IEnumerable<PartSize> Sizes() =>
            CivilStore.Objects<PartSize>(Database).Where(s => s.OwnerId == ObjectId);
    }

    /// <summary>One size of a part family.</summary>
    [DxfName("AECC_PART_SIZE")]
    public partial class PartSize : DBObject
    {
        public string Name { get; set; } = "";
        public string Description { get; set; } = "";
        public double InnerDiameterOrWidth { get; set; }
        public double OuterDiameterOrWidth { get; set; }
    }
}
