// Stand-in of the host's API (AutoCAD .NET, Autodesk.AutoCAD.Customization): a customization (.cuix) file
// with its menu group, ribbon tab sources, partial customization files and workspaces. Only what VelveLor
// calls (LOADCUIX, DEBUGCUI).
//
// File format of the stand-in (the plainest form it reads; see also /work/notes/CUIX-FORMAT.md): a UTF-8 XML
// file, not a zip:
//   <CustomizationSection MenuGroup="IXVEVEL">
//     <RibbonTab Id="RENRANIX_CIVIL_TOOLS_2027" Name="Civil Tools 2027" Text="Civil Tools 2027"> (children kept, not read)
//     <PartialCuiFile Path="/full/path/to/IXVEVEL.cuix"/>
//     <Workspace Name="Civil 3D"><RibbonTab Id="RENRANIX_CIVIL_TOOLS_2027" Show="true"/></Workspace>
//   </CustomizationSection>
// Every element is optional. Save() writes the file back, keeping what was read and writing the current list
// of partial files. The main file (MENUNAME + ".cuix") is created on first load when it does not exist.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.AutoCAD.Customization
{
    /// <summary>A customization file.</summary>
    public partial class CustomizationSection
    {
        private readonly XDocument document;

        /// <summary>Reads the customization file.</summary>
        public CustomizationSection(string fileName)
        {
            if (string.IsNullOrEmpty(fileName)) throw new ArgumentException("No customization file name", nameof(fileName));
            CUIFileName = Path.GetFullPath(fileName);
            if (!File.Exists(CUIFileName))
            {
                if (!IsMainFile(CUIFileName)) throw new FileNotFoundException("Customization file not found", CUIFileName);
                CreateMainFile(CUIFileName);
            }
            document = XDocument.Load(CUIFileName);
            XElement root = document.Root;
            if (root == null || root.Name.LocalName != "CustomizationSection")
                throw new InvalidDataException("Not a customization file: " + CUIFileName);

            var tabs = new List<RibbonTabSource>();
            foreach (XElement t in root.Elements("RibbonTab"))
            {
                string id = (string)t.Attribute("Id") ?? "";
                string name = (string)t.Attribute("Name") ?? id;
                string text = (string)t.Attribute("Text") ?? name;
                tabs.Add(new RibbonTabSource(id, name, text));
            }
            MenuGroup = new MenuGroup((string)root.Attribute("MenuGroup") ?? Path.GetFileNameWithoutExtension(CUIFileName),
                                      new RibbonRoot(new RibbonTabSourceCollection(tabs)));

            PartialCuiFiles = new PartialCuiFileCollection(root.Elements("PartialCuiFile")
                .Select(p => (string)p.Attribute("Path")).Where(p => !string.IsNullOrEmpty(p)));

            var workspaces = new List<Workspace>();
            foreach (XElement w in root.Elements("Workspace"))
            {
                var refs = w.Elements("RibbonTab")
                    .Select(r => new WSRibbonTabSourceReference((string)r.Attribute("Id") ?? "",
                                                                !string.Equals((string)r.Attribute("Show"), "false", StringComparison.OrdinalIgnoreCase)))
                    .ToList();
                workspaces.Add(new Workspace((string)w.Attribute("Name") ?? "", new WSRibbonRoot(new WSRibbonTabSourceReferenceCollection(refs))));
            }
            Workspaces = new WorkspaceCollection(workspaces);
        }

        /// <summary>Full path of the file.</summary>
        private string CUIFileName { get; }

        public MenuGroup MenuGroup { get; }

        /// <summary>The partial customization files this file loads.</summary>
        public PartialCuiFileCollection PartialCuiFiles { get; }

        public WorkspaceCollection Workspaces { get; }

        /// <summary>Writes the file back (with the current partial files).</summary>
        public bool Save()
        {
            XElement root = document.Root;
            root.Elements("PartialCuiFile").Remove();
            XElement after = root.Elements("RibbonTab").LastOrDefault();
            foreach (string path in PartialCuiFiles)
            {
                var e = new XElement("PartialCuiFile", new XAttribute("Path", path));
                if (after == null) root.AddFirst(e); else after.AddAfterSelf(e);
                after = e;
            }
            document.Save(CUIFileName);
            return true;
        }

        private static bool IsMainFile(string fullPath)
        {
            object menuName;
            try { menuName = Autodesk.AutoCAD.ApplicationServices.Core.Application.GetSystemVariable("MENUNAME"); }
            catch (ArgumentException) { return false; }
            if (!(menuName is string s) || s.Length == 0) return false;
            return string.Equals(Path.GetFullPath(s + ".cuix"), fullPath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The host's main customization file as it is first created: one workspace with the Home tab.</summary>
        private static void CreateMainFile(string fullPath)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
            new XDocument(
                new XDeclaration("1.0", "utf-8", null),
                new XElement("CustomizationSection", new XAttribute("MenuGroup", "ACAD"),
                    new XElement("RibbonTab", new XAttribute("Id", "ID_TabHome"), new XAttribute("Name", "Home"), new XAttribute("Text", "Home")),
                    new XElement("Workspace", new XAttribute("Name", "Civil 3D"),
                        new XElement("RibbonTab", new XAttribute("Id", "ID_TabHome")))))
                .Save(fullPath);
        }
    }

    /// <summary>The menu group of a customization file.</summary>
    public partial class MenuGroup
    {
        internal MenuGroup(string name, RibbonRoot ribbonRoot) { Name = name; RibbonRoot = ribbonRoot; }

        public string Name { get; }
        public RibbonRoot RibbonRoot { get; }
        public override string ToString() => Name;
    }

    /// <summary>The ribbon part of a menu group.</summary>
    public partial class RibbonRoot
    {
        internal RibbonRoot(RibbonTabSourceCollection tabs) { RibbonTabSources = tabs; }

        public RibbonTabSourceCollection RibbonTabSources { get; }
    }

    /// <summary>A ribbon tab defined in a customization file.</summary>
    public partial class RibbonTabSource
    {
        internal RibbonTabSource(string elementId, string name, string text) { ElementID = elementId; Name = name; Text = text; }

        public string ElementID { get; }
        public string Name { get; }
        public string Text { get; }
        public override string ToString() => Name;
    }

    public partial class RibbonTabSourceCollection : IEnumerable
    {
        private readonly List<RibbonTabSource> items;
        internal RibbonTabSourceCollection(IEnumerable<RibbonTabSource> tabs) { items = tabs.ToList(); }
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    /// <summary>The partial customization files a file loads (their paths).</summary>
    public partial class PartialCuiFileCollection : IEnumerable
    {
        private readonly List<string> items;
        internal PartialCuiFileCollection(IEnumerable<string> paths) { items = paths.ToList(); }
        public int Add(string fileName)
        {
            if (string.IsNullOrEmpty(fileName)) throw new ArgumentException("No file name", nameof(fileName));
            items.Add(fileName);
            return items.Count - 1;
        }
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    /// <summary>A workspace: which ribbon tabs it shows.</summary>
    public partial class Workspace
    {
        internal Workspace(string name, WSRibbonRoot ribbonRoot) { Name = name; WorkspaceRibbonRoot = ribbonRoot; }

        public string Name { get; }
        public WSRibbonRoot WorkspaceRibbonRoot { get; }
        public override string ToString() => Name;
    }

    public partial class WorkspaceCollection : IEnumerable
    {
        private readonly List<Workspace> items;
        internal WorkspaceCollection(IEnumerable<Workspace> workspaces) { items = workspaces.ToList(); }
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    /// <summary>The ribbon of a workspace: references to the tabs it shows.</summary>
    public partial class WSRibbonRoot
    {
        internal WSRibbonRoot(WSRibbonTabSourceReferenceCollection tabs) { WorkspaceTabs = tabs; }

        public WSRibbonTabSourceReferenceCollection WorkspaceTabs { get; }
    }

    /// <summary>A workspace's reference to a ribbon tab source (by its element id).</summary>
    public partial class WSRibbonTabSourceReference
    {
        internal WSRibbonTabSourceReference(string tabId, bool show) { TabId = tabId; Show = show; }

        public string TabId { get; }
        public bool Show { get; }
        public override string ToString() => TabId;
    }

    public partial class WSRibbonTabSourceReferenceCollection : IEnumerable
    {
        private readonly List<WSRibbonTabSourceReference> items;
        internal WSRibbonTabSourceReferenceCollection(IEnumerable<WSRibbonTabSourceReference> refs) { items = refs.ToList(); }
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}
