// Stand-in of the host's API (Civil 3D): sites, the Civil objects that group alignments and feature lines.
using System;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Civil.ApplicationServices;

namespace Autodesk.Civil.DatabaseServices
{
    [DxfName("AECC_SITE", "AeccDbSite")]
    public partial class Site : DBObject
    {
        internal Site() { }

        public string Name { get; set; } = "";

        /// <summary>A new site of that name (names are unique in a drawing).</summary>
        public static ObjectId Create(CivilDocument document, string name)
        {
            Database db = CivilModel.DatabaseOf(document);
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("The site name is empty.");
            if (CivilModel.All<Site>(db).Any(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)))
                throw new ArgumentException("A site named \"" + name + "\" already exists.");
            return CivilModel.AddObject(db, new Site { Name = name });
        }
    }
}
