/*
 * Connects the plugin's commands to the AutoCAD user interface. Ribbon buttons route through
 * RibbonCommandHandler, which queues each button's command name in the active drawing. A
 * right-click extension on Civil 3D COGO points opens a point style dialog. MnuCommands is the
 * extension application whose Initialize and Terminate attach and detach the one context menu held
 * by its lazily created PointCtxMenu. The Resource class at the end loads bitmaps from the
 * assembly's embedded resources through one shared ResourceManager, using whatever culture has
 * been stored in Culture.
 */
using System;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.AutoCAD.Windows;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;
using Menu = Autodesk.AutoCAD.Windows.Menu;
using MenuItem = Autodesk.AutoCAD.Windows.MenuItem;
using Microsoft.VisualBasic;
using Autodesk.Civil.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace VelveLor
{
    // ------------------------------------------------------------
    // RIBBON
    // ------------------------------------------------------------

    public class RibbonCommandHandler : System.Windows.Input.ICommand
    {
        /// <summary>
        /// Required by ICommand; because CanExecute returns true for every parameter, the ribbon
        /// treats each button bound to this handler as enabled.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => true;

        /// <summary>
        /// Runs when a ribbon button bound to this handler is pressed; the ribbon passes the button
        /// itself as the parameter, and its CommandParameter carries the command name set by
        /// RibbonBuilder.Btn. Nothing happens if the parameter is not a RibbonButton, the command
        /// is null or empty, no drawing is active, or EnsureLicense returns false.
        /// </summary>
        public void Execute(object parameter)
        {
            if (parameter is Autodesk.Windows.RibbonButton btn)
            {
                if (btn.CommandParameter is string cmdNoArgs && !string.IsNullOrEmpty(cmdNoArgs))
                {
                    var doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
                    // The license check comes before updateToolUsage, so usage is recorded only
                    // for commands that are actually sent to the drawing.
                    if (doc != null && Helpers.ValidateLicense.EnsureLicense())
                    {
                        Helpers.ValidateLicense.updateToolUsage();
                        // The trailing newline acts as Enter so the command runs. The flags
                        // activate the document, skip wrap-up of an inactive one and suppress
                        // echo. The string is queued, so the command runs after this handler
                        // returns, in the document's own command context rather than inside the
                        // ribbon event.
                        doc.SendStringToExecute(cmdNoArgs + "\n", true, false, false);
                    }
                }
            }
        }

        /// <summary>
        /// Dispatches by calling the static command methods directly instead of queuing a command
        /// string, so it does not pass through EnsureLicense or updateToolUsage as Execute does. A
        /// null parameter throws NullReferenceException at the property access, and any other
        /// non-button type throws InvalidCastException at the cast.
        /// </summary>
        public void execute_option(object parameter)
        {
            var btn = (Autodesk.Windows.RibbonButton)parameter;

            if (btn.CommandParameter is string cmd)
            {
                // Matching is exact and case-sensitive, so each key must be spelled as in
                // RibbonBuilder's Btn calls; a non-string CommandParameter or a name with no case
                // falls through without any action.
                switch (cmd)
                {
                    case "GARDERA_POINTROTATOR":
                        Commands.GARDERA_PointRotator();
                        break;
                    case "GARDERA_PROFMINMAXDEPTH":
                        Commands.GARDERA_ProfileMinMaxDepth();
                        break;
                    case "GARDERA_LEVELRUN":
                        Commands.GARDERA_LevelRun();
                        break;
                    case "GARDERA_ALIGNSTADIR":
                        Commands.GARDERA_AlignByStationDirection();
                        break;
                    case "GARDERA_ALIGNGRIDLBLS":
                        Commands.GARDERA_AlignmentGridLabels();
                        break;
                    case "GARDERA_PLINETOPROFILE":
                        Commands.GARDERA_PlineToProfile();
                        break;
                    case "GARDERA_EDITTXTELEV":
                        Commands.GARDERA_EditTextElev();
                        break;
                    case "GARDERA_RENAMESTYLES":
                        Commands.GARDERA_RenameStyles();
                        break;
                    case "GARDERA_STAKEPOINTSRADIAL":
                        Commands.GARDERA_StakePointsRadial();
                        break;
                    case "GARDERA_STAKEPOINTSCONSEC":
                        Commands.GARDERA_StakePointsConsec();
                        break;
                    case "GARDERA_LBL2TXT":
                        Commands.GARDERA_ExportPointLabels();
                        break;
                    case "GARDERA_TXT2LBL":
                        Commands.GARDERA_ImportPointLabels();
                        break;
                    // Unlike most cases, the methods in this case and some later ones lack the
                    // GARDERA_ prefix.
                    case "GARDERA_LINEWORKPRO":
                        Commands.LineworkPro();
                        break;
                    case "GARDERA_CONVERTCONTOURELEVATIONS":
                        Commands.ConvertContourElevations();
                        break;
                    case "GARDERA_INSERTSYMBOLLEGEND":
                        Commands.InsertSymbolLegend();
                        break;
                    case "GARDERA_EDITMULTIPROFILEVIEWS":
                        Commands.EditMultipleProfileViews();
                        break;
                    case "GARDERA_EDITLEGEND":
                        Commands.GARDERA_EditLegend();
                        break;
                    case "GARDERA_TXTCIRC":
                        Commands.GARDERA_TxtCirc();
                        break;
                    case "GARDERA_EXPTBLK":
                        Commands.GARDERA_ExtractPtBlocksNew();
                        break;
                    case "GARDERA_INVERSEPOINTS":
                        Commands.GARDERA_InversePoints();
                        break;
                    case "GARDERA_STRUCTURESTOSURFACE":
                        Commands.GARDERA_StructuresToSurface();
                        break;
                    case "GARDERA_PROFILEFROMPIPENETWORK":
                        Commands.GARDERA_ProfileFromPipeNetwork();
                        break;
                    case "GARDERA_VPCOLOR":
                        Commands.GARDERA_ViewportColor();
                        break;
                    case "GARDERA_MARKSURFHILO":
                        Commands.GARDERA_MarkSurfaceHighLow();
                        break;
                    case "GARDERA_REMOVEFIGSEGMENT":
                        Commands.GARDERA_RemoveFigureSegment();
                        break;
                    case "GARDERA_FLATTENFIG":
                        Commands.GARDERA_FlattenFigures();
                        break;
                    case "GARDERA_PLANTSPACING":
                        Commands.GARDERA_CalcPlantSpacing();
                        break;
                    case "GARDERA_SELPLPNTS":
                        Commands.GARDERA_PlinePoints();
                        break;
                    case "GARDERA_ALIGNTXT":
                        Commands.GARDERA_AlignText();
                        break;
                    case "GARDERA_ALIGNBLK":
                        Commands.GARDERA_AlignBlocks();
                        break;
                    case "GARDERA_SPOTLABELS":
                        Commands.GARDERA_SpotLabels();
                        break;
                    case "GARDERA_ALIGNPTS":
                        Commands.GARDERA_AlignCivilPoints();
                        break;
                    case "GARDERA_ALIGNSPOTLBLS":
                        Commands.GARDERA_AlignSpotLabels();
                        break;
                    case "GARDERA_LINEBYPTDESC":
                        Commands.GARDERA_LineByPointDescription();
                        break;
                    case "GARDERA_TXTZ2BLK":
                        Commands.GARDERA_TextElevToBlock();
                        break;
                    case "GARDERA_MAKEVISIBLE":
                        Commands.GARDERA_MakeVisible();
                        break;
                    case "GARDERA_MAPCHECK":
                        Commands.GARDERA_MapCheck();
                        break;
                    case "GARDERA_PTTOSURFACE":
                        Commands.GARDERA_PointToSurface();
                        break;
                    case "GARDERA_LEGEND":
                        Commands.GARDERA_DrawLegend();
                        break;
                    case "GARDERA_ADJUSTPIPESLOPES":
                        Commands.GARDERA_AdjustPipeSlopes();
                        break;
                    case "GARDERA_SETCONTOURELEVATIONS":
                        Commands.GARDERA_SetContourElevations();
                        break;
                    case "GARDERA_LINEBYPTNAMES":
                        Commands.GARDERA_LineByPointName();
                        break;
                    case "GARDERA_LABELASSEMBLIES":
                        Commands.LabelAssemblies();
                        break;
                    case "GARDERA_SETPOINTSONSTRUCTURES":
                        Commands.SetPointsOnStructures();
                        break;
                    case "GARDERA_MERGECORRIDORS":
                        Commands.MergeCorridors();
                        break;
                }
            }
        }
    }

    // ------------------------------------------------------------
    // CONTEXT MENU
    // ------------------------------------------------------------

    public class MnuCommands : IExtensionApplication
    {
        /// <summary>
        /// Holds the single PointCtxMenu so that Terminate detaches the same ContextMenuExtension
        /// that Initialize attached; a second instance would register a separate extension that
        /// Terminate does not reach.
        /// </summary>
        static PointCtxMenu _instance;
        /// <summary>
        /// Created on first access, which is normally the Initialize call.
        /// </summary>
        public static PointCtxMenu Instance => _instance ?? (_instance = new PointCtxMenu());

        /// <summary>
        /// AutoCAD calls Initialize when the assembly loads and Terminate when it unloads, so the
        /// point menu is registered for the whole session.
        /// </summary>
        public void Initialize() => Instance.Attach();
        public void Terminate() => Instance.Detach();
    }

    public class PointCtxMenu
    {
        /// <summary>
        /// Replaced by each Attach call; Detach removes whichever extension Attach stored last.
        /// </summary>
        private ContextMenuExtension cme;

        public void Attach()
        {
            cme = new ContextMenuExtension();
            // This item is the extension's first entry, which PointContextMenu_Popup addresses as
            // MenuItems[0]; adding items before it would shift that index.
            var mi = new MenuItem("Make Point Group matching ...");
            cme.MenuItems.Add(mi);
            mi.Click += mi_Click;
            // Registering against the CogoPoint runtime class makes AutoCAD offer the menu only
            // when COGO points are right-clicked.
            Autodesk.AutoCAD.ApplicationServices.Application.AddObjectContextMenuExtension(RXObject.GetClass(typeof(CogoPoint)), cme);
            // The Popup handler runs each time the menu is about to open, so the item's enabled
            // state reflects the selection at that moment.
            cme.Popup += new EventHandler(PointContextMenu_Popup);
        }

        void mi_Click(object sender, EventArgs e)
        {
            // open your WinForms
            using FrmPointStyleLabelStyle frm = new FrmPointStyleLabelStyle();
            // ShowDialog is modal, so the handler returns, and the form is disposed, only after
            // the user closes it.
            frm.ShowDialog();
        }

        public void Detach()
        {
            Autodesk.AutoCAD.ApplicationServices.Application.RemoveObjectContextMenuExtension(RXObject.GetClass(typeof(CogoPoint)), cme);
        }

        /// <summary>
        /// Reads the pickfirst selection with SelectImplied and enables the item only when exactly
        /// one object is selected, e.g. one point gives enabled and three points give disabled. If
        /// the status is not OK, the item keeps the state set at the previous popup.
        /// </summary>
        private void PointContextMenu_Popup(object sender, EventArgs e)
        {
            PromptSelectionResult psr = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor.SelectImplied();

            if (psr.Status == PromptStatus.OK)
            {
                if (psr.Value.Count == 1)
                {
                    cme.MenuItems[0].Enabled = true;
                }
                else
                {
                    cme.MenuItems[0].Enabled = false;
                }
            }
        }
    }

    // ------------------------------------------------------------
    // LOCALIZATION RESOURCE
    // ------------------------------------------------------------

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resource
    {

        /// <summary>
        /// Shared by every bitmap property once ResourceManager creates it.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Null until Culture is assigned; a null culture makes ResourceManager look up resources
        /// for the current UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // Created on first use and then reused; resources are read from the
                // "VelveLor.Resource" manifest in this assembly.
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VelveLor.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Each bitmap property looks up its key through the shared manager and casts the result; a
        /// key missing from the resources makes GetObject return null, so the property yields null.
        /// This key keeps its hyphens, which the property name replaces with underscores.
        /// </summary>
        internal static System.Drawing.Bitmap AGL_No_Boundary { get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("AGL-No-Boundary", resourceCulture))); } }

        internal static System.Drawing.Bitmap CheckAll { get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("CheckAll", resourceCulture))); } }

        internal static System.Drawing.Bitmap MoveDown { get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("MoveDown", resourceCulture))); } }

        internal static System.Drawing.Bitmap MoveToBottom { get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("MoveToBottom", resourceCulture))); } }

        internal static System.Drawing.Bitmap MoveToTop { get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("MoveToTop", resourceCulture))); } }

        internal static System.Drawing.Bitmap MoveUp { get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("MoveUp", resourceCulture))); } }

        internal static System.Drawing.Bitmap UnCheckAll { get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("UnCheckAll", resourceCulture))); } }
    }
}
