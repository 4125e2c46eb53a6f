// Stand-in of the host's API (Autodesk.Windows, the ribbon library of AutoCAD): the ribbon with its tabs,
// panels and buttons. Images and orientation are plain objects here (no WPF type in the stand-in).
// Stand-in hook: ComponentManager.Ribbon is settable (the host example sets it once its "window" is up).
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Autodesk.Windows
{
    /// <summary>The host's user-interface components.</summary>
    public static partial class ComponentManager
    {
        /// <summary>The ribbon; null until the host has created it (the stand-in host sets it).</summary>
        public static RibbonControl Ribbon { get; set; }
    }

    public enum RibbonItemSize
    {
        Standard = 0,
        Large = 1,
    }

    /// <summary>The ribbon: its tabs.</summary>
    public partial class RibbonControl
    {
        public RibbonTabCollection Tabs { get; } = new RibbonTabCollection();

        /// <summary>The tab with this Id, or null.</summary>
        public RibbonTab FindTab(string id)
        {
            foreach (RibbonTab tab in Tabs)
                if (tab.Id == id) return tab;
            return null;
        }
    }

    public partial class RibbonTabCollection : Collection<RibbonTab> { }

    /// <summary>A ribbon tab: its panels.</summary>
    public partial class RibbonTab
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public bool IsVisible { get; set; } = true;
        public bool IsActive { get; set; }
        public RibbonPanelCollection Panels { get; } = new RibbonPanelCollection();
    }

    public partial class RibbonPanelCollection : Collection<RibbonPanel> { }

    /// <summary>A panel of a tab; its content is its source.</summary>
    public partial class RibbonPanel
    {
        public RibbonPanelSource Source { get; set; }
    }

    /// <summary>The content of a panel: a title and items.</summary>
    public partial class RibbonPanelSource
    {
        public string Title { get; set; }
        public RibbonItemCollection Items { get; } = new RibbonItemCollection();
    }

    public partial class RibbonItemCollection : Collection<RibbonItem> { }

    /// <summary>An item of a ribbon panel.</summary>
    public partial class RibbonItem
    {
        public string Id { get; set; }
        public string Text { get; set; }
        public bool ShowText { get; set; }
        public RibbonItemSize Size { get; set; }
        /// <summary>The host's WPF orientation; a plain object in the stand-in.</summary>
        public object Orientation { get; set; }
        /// <summary>The host's WPF image; a plain object in the stand-in.</summary>
        public object Image { get; set; }
        /// <summary>The host's WPF image; a plain object in the stand-in.</summary>
        public object LargeImage { get; set; }
    }

    /// <summary>A ribbon item that runs a command: its handler gets Execute(item) when it is clicked.</summary>
    public partial class RibbonCommandItem : RibbonItem
    {
        public ICommand CommandHandler { get; set; }
        public object CommandParameter { get; set; }
    }

    public partial class RibbonButton : RibbonCommandItem { }
}
