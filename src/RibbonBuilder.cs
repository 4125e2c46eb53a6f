/*
 * Builds the plugin's ribbon tab when the GARDERA_SHOWRIBBON command runs, first removing any tab
 * with the same id so repeated runs leave a single copy. Ensure assembles seven panels. Panel
 * wraps buttons in a titled panel source, Btn creates a button whose CommandParameter is the
 * command name and whose handler is a new RibbonCommandHandler, and AplicarImagen attaches an
 * optional bitmap. Images come from a Res folder beside the assembly's folder, found once per run
 * by ResourceFolder; when that folder or a file is missing, buttons show text only.
 */
using System;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Windows;

namespace VelveLor
{
    public static class RibbonBuilder
    {
        /// <summary>
        /// Used both to find the old tab for removal and as the new tab's Id, so the lookup and the
        /// new tab stay in step.
        /// </summary>
        private const string TabId = "RENRANIX_CIVIL_TOOLS_2027";

        [CommandMethod("GARDERA_SHOWRIBBON")]
        public static void Ensure()
        {
            RibbonControl ribbon = ComponentManager.Ribbon;
            // When the ribbon control does not exist yet, the command returns without building
            // anything.
            if (ribbon == null) return;

            RibbonTab existing = ribbon.FindTab(TabId);
            // Removing first makes the command rerunnable: each run rebuilds the tab from scratch
            // instead of adding a duplicate.
            if (existing != null) ribbon.Tabs.Remove(existing);

            RibbonTab tab = new RibbonTab
            {
                Title = "Civil Tools 2027",
                Id = TabId,
                IsVisible = true
            };

            // Resolved once and passed to every button; a null folder makes AplicarImagen skip
            // every image.
            string resDir = ResourceFolder();

            // Buttons given null for the image show text only. Several buttons share one file,
            // e.g. Rotate Points and Align Points both use GARDERA_ALIGN32.bmp.
            tab.Panels.Add(Panel("Points",
                Btn("Rotate Points", "GARDERA_POINTROTATOR", "GARDERA_ALIGN32.bmp", resDir),
                Btn("Align Points", "GARDERA_ALIGNPTS", "GARDERA_ALIGN32.bmp", resDir),
                Btn("Select by Polyline", "GARDERA_SELPLPNTS", "GARDERA_SELPLPNTS32.bmp", resDir),
                Btn("Radial Stakeout", "GARDERA_STAKEPOINTSRADIAL", "GARDERA_STAKEPOINTSRADIAL32.bmp", resDir),
                Btn("Consecutive Stakeout", "GARDERA_STAKEPOINTSCONSEC", "GARDERA_STAKEPOINTSCONSEC32.bmp", resDir),
                Btn("Extract Blocks", "GARDERA_EXPTBLK", "GARDERA_EXPTBLK32.bmp", resDir),
                Btn("Line by Description", "GARDERA_LINEBYPTDESC", "GARDERA_LINEBYDESC32.bmp", resDir),
                Btn("Line by Name", "GARDERA_LINEBYPTNAMES", "GARDERA_LINEBYNAME32.bmp", resDir),
                Btn("Point to Surface", "GARDERA_PTTOSURFACE", null, resDir),
                Btn("Inverse", "GARDERA_INVERSEPOINTS", null, resDir)));

            tab.Panels.Add(Panel("Text",
                Btn("Edit Elevation", "GARDERA_EDITTXTELEV", "GARDERA_EDITELEVTXT32.bmp", resDir),
                Btn("Align Text", "GARDERA_ALIGNTXT", "GARDERA_ALIGNTEXT32.bmp", resDir),
                Btn("Align Blocks", "GARDERA_ALIGNBLK", "GARDERA_ALIGNBLK32.bmp", resDir),
                Btn("Text to Block", "GARDERA_TXTZ2BLK", "GARDERA_TXTELEV2BLK32.bmp", resDir),
                Btn("Text Circles", "GARDERA_TXTCIRC", "GARDERA_TXTCIRCLES32.bmp", resDir),
                Btn("Export Labels", "GARDERA_LBL2TXT", "GARDERA_LBL2TXT32.bmp", resDir),
                Btn("Import Labels", "GARDERA_TXT2LBL", "GARDERA_TXT2LBL32.bmp", resDir),
                Btn("Spot Labels", "GARDERA_SPOTLABELS", "GARDERA_SPOTLABLES32.bmp", resDir),
                Btn("Align Spot Labels", "GARDERA_ALIGNSPOTLBLS", "GARDERA_ALIGNSPOTLBL32.bmp", resDir)));

            tab.Panels.Add(Panel("Profiles",
                Btn("Pline to Profile", "GARDERA_PLINETOPROFILE", "GARDERA_PLINETOPROFILE32.bmp", resDir),
                Btn("Station Direction", "GARDERA_ALIGNSTADIR", "GARDERA_ALIGNSTADIR32.bmp", resDir),
                Btn("Grid Labels", "GARDERA_ALIGNGRIDLBLS", "GARDERA_ALIGNMENTGRIDLBLS32.bmp", resDir),
                Btn("Min Max Depth", "GARDERA_PROFMINMAXDEPTH", "GARDERA_PROFMINMAXDEPTH32.bmp", resDir),
                Btn("Edit Profile Views", "GARDERA_EDITMULTIPROFILEVIEWS", null, resDir),
                Btn("Profile from Pipes", "GARDERA_PROFILEFROMPIPENETWORK", null, resDir)));

            tab.Panels.Add(Panel("Pipes",
                Btn("Interference", "GARDERA_PIPEINTERFE", null, resDir),
                Btn("Adjust Slopes", "GARDERA_ADJUSTPIPESLOPES", null, resDir),
                Btn("Import Export", "GARDERA_IMPEXPPIPES", null, resDir),
                Btn("Structures to Surface", "GARDERA_STRUCTURESTOSURFACE", null, resDir),
                Btn("Points on Structures", "GARDERA_SETPOINTSONSTRUCTURES", null, resDir)));

            tab.Panels.Add(Panel("Design",
                Btn("Mark High Low", "GARDERA_MARKSURFHILO", "GARDERA_MARKSURFHILO32.bmp", resDir),
                Btn("Set Contours", "GARDERA_SETCONTOURELEVATIONS", null, resDir),
                Btn("Convert Contours", "GARDERA_CONVERTCONTOURELEVATIONS", null, resDir),
                Btn("Label Assemblies", "GARDERA_LABELASSEMBLIES", null, resDir),
                Btn("Merge Corridors", "GARDERA_MERGECORRIDORS", null, resDir),
                Btn("Parking Islands", "GARDERA_PARKING_ISLANDS", null, resDir),
                Btn("Flatten Figures", "GARDERA_FLATTENFIG", "GARDERA_FLATTENFIG32.bmp", resDir),
                Btn("Remove Segment", "GARDERA_REMOVEFIGSEGMENT", null, resDir)));

            tab.Panels.Add(Panel("Drafting",
                Btn("Legend", "GARDERA_LEGEND", "GARDERA_LEGEND32.bmp", resDir),
                Btn("Edit Legend", "GARDERA_EDITLEGEND", "GARDERA_EDITLEGEND32.bmp", resDir),
                Btn("Symbol Legend", "GARDERA_INSERTSYMBOLLEGEND", null, resDir),
                Btn("Plant Spacing", "GARDERA_PLANTSPACING", "GARDERA_PLANTSPACING32.bmp", resDir),
                Btn("Level Run", "GARDERA_LEVELRUN", "GARDERA_LEVELRUN32.bmp", resDir),
                Btn("Linework", "GARDERA_LINEWORKPRO", "GARDERA_LINEWORK32.bmp", resDir),
                Btn("Map Check", "GARDERA_MAPCHECK", null, resDir),
                Btn("Rename Styles", "GARDERA_RENAMESTYLES", null, resDir),
                Btn("Viewport Color", "GARDERA_VPCOLOR", null, resDir),
                Btn("Make Visible", "GARDERA_MAKEVISIBLE", null, resDir)));

            // This button uses AboutCommandHandler instead of RibbonCommandHandler and carries no
            // CommandParameter.
            tab.Panels.Add(Panel("Info", BotonAcercaDe(resDir)));

            // The tab is added only after all panels are filled, then made active so it is in
            // front when the command finishes.
            ribbon.Tabs.Add(tab);
            tab.IsActive = true;
        }

        /// <summary>
        /// Builds the help button with the same size and layout as Btn, but clicks go to
        /// AboutCommandHandler and its Id is fixed rather than derived from a command name.
        /// </summary>
        private static RibbonButton BotonAcercaDe(string res)
        {
            RibbonButton b = new RibbonButton();

            b.Text = "?";
            b.ShowText = true;
            b.Size = RibbonItemSize.Standard;
            b.Orientation = Orientation.Vertical;
            b.Id = "RENRANIX_GARDERA_ABOUT";
            b.CommandHandler = new AboutCommandHandler();

            AplicarImagen(b, "GARDERA_ABOUT32.bmp", res);

            return b;
        }

        /// <summary>
        /// Adds the buttons to a new panel source in the order given, so argument order is the
        /// left-to-right order on the ribbon.
        /// </summary>
        private static RibbonPanel Panel(string title, params RibbonButton[] buttons)
        {
            RibbonPanelSource src = new RibbonPanelSource();
            src.Title = title;

            foreach (RibbonButton b in buttons)
                src.Items.Add(b);

            return new RibbonPanel { Source = src };
        }

        /// <summary>
        /// Each button gets its own handler instance. The Id is the prefix plus the command name,
        /// e.g. GARDERA_LEVELRUN gives RENRANIX_GARDERA_LEVELRUN, so Ids stay distinct only as long
        /// as command names do.
        /// </summary>
        private static RibbonButton Btn(string text, string command, string imageFile, string res)
        {
            RibbonButton b = new RibbonButton();

            b.Text = text;
            b.CommandParameter = command;
            b.CommandHandler = new RibbonCommandHandler();
            b.ShowText = true;
            b.Size = RibbonItemSize.Standard;
            b.Orientation = Orientation.Vertical;
            b.Id = "RENRANIX_" + command;

            AplicarImagen(b, imageFile, res);

            return b;
        }

        /// <summary>
        /// Returns without change when the file name or folder is null or empty or the file does
        /// not exist, leaving the button without an image. Otherwise the same bitmap fills both the
        /// large and the small image slot.
        /// </summary>
        private static void AplicarImagen(RibbonButton button, string imageFile, string res)
        {
            if (string.IsNullOrEmpty(imageFile) || string.IsNullOrEmpty(res))
                return;

            string p = Path.Combine(res, imageFile);
            if (!File.Exists(p))
                return;

            BitmapImage img = new BitmapImage();
            img.BeginInit();
            img.UriSource = new Uri(p);
            // OnLoad reads the whole file during EndInit, so the file is not held open afterward;
            // Freeze makes the image read-only so it can be shared across threads.
            img.CacheOption = BitmapCacheOption.OnLoad;
            img.EndInit();
            img.Freeze();

            button.LargeImage = img;
            button.Image = img;
        }

        /// <summary>
        /// Returns the full path of a Res folder that sits beside the assembly's folder, e.g. an
        /// assembly at C:\Plugin\Bin\Tools.dll resolves to C:\Plugin\Res. Returns null if the
        /// assembly location is empty (as for assemblies loaded from bytes), has no directory part,
        /// or the folder does not exist.
        /// </summary>
        private static string ResourceFolder()
        {
            string asmPath = typeof(RibbonBuilder).Assembly.Location;
            if (string.IsNullOrEmpty(asmPath)) return null;
            string bundle = Path.GetDirectoryName(asmPath);
            if (string.IsNullOrEmpty(bundle)) return null;
            string root = Path.GetFullPath(Path.Combine(bundle, "..", "Res"));
            return Directory.Exists(root) ? root : null;
        }
    }
}
