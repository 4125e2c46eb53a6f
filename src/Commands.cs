/*
 * Registers the commands of a Civil 3D plug-in as static methods marked with CommandMethod, and
 * the host calls each one when its name is typed. Every command except LOADCUIX and DEBUGCUI first
 * checks GlobalVariables.LicenseValid and stops with a message box when it is false. Many commands
 * only open a form, modal or modeless, and leave the work to it. The rest prompt in the Editor,
 * open the objects they change in one database transaction, and commit it, so the edits of one run
 * land together or, when an exception escapes, not at all. The only state passed between calls is
 * static fields set on form classes before the forms open, such as FrmAdjustPipeSlopes.idPipes and
 * FrmPlantSpacing.oID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Linq;
using System.Data;
using System.IO;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Customization;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.ApplicationServices;

using Autodesk.Civil;
using Autodesk.Civil.ApplicationServices;
using Autodesk.Civil.DatabaseServices;
using Autodesk.Civil.DatabaseServices.Styles;
using Autodesk.Civil.Settings;
using Autodesk.AECC.Interop.Land;
using VelveLor.Pipes;
using Entity = Autodesk.AutoCAD.DatabaseServices.Entity;


namespace VelveLor
{
    public static class Commands
    {
        // ---------------- OTHER TOOLS ---------------- //
        [CommandMethod("LOADCUIX")]
        public static void LoadCuix()
        {
            // The Editor is used only for messages here. The customization work below reads and
            // writes CUIX files and the MENUNAME system variable, not the drawing database.
            Editor ed = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;

            // CuixPaths.Resolve gives the path of the CUIX to add as a partial. When no file
            // exists there, the command prints that path and stops before any customization
            // section is opened, so a bad path leaves the main CUIX untouched.
            string cuixFile = CuixPaths.Resolve();

            if (!System.IO.File.Exists(cuixFile))
            {
                ed.WriteMessage("\nCUIX file not found: " + cuixFile);
                return;
            }

            try
            {
                // Get the main CUI name (e.g. "acad" for standard AutoCAD)
                string mainCUI = (string)Autodesk.AutoCAD.ApplicationServices.Core.Application.GetSystemVariable("MENUNAME");
                // MENUNAME holds the main menu name without an extension, so ".cuix" is appended.
                // The result is a bare file name, not a full path, and CustomizationSection is
                // given it as it is.
                string mainCUIFile = mainCUI + ".cuix";

                ed.WriteMessage("\nMain CUI: " + mainCUIFile);
                ed.WriteMessage("\nLoading: " + cuixFile);

                // Open main CUI as writable
                CustomizationSection cs = new CustomizationSection(mainCUIFile);

                // Check if partial CUIX is already loaded
                bool alreadyLoaded = false;
                // Both sides of the comparison go through GetFullPath and ToLowerInvariant. A
                // partial entry that differs only in letter case, or that is stored relative to
                // the current directory, therefore still counts as the same file, and the CUIX is
                // not listed twice.
                string cuixFull = System.IO.Path.GetFullPath(cuixFile).ToLowerInvariant();

                // The scan stops at the first match. With no partials listed, the flag stays false
                // and the file is added.
                foreach (string partialFile in cs.PartialCuiFiles)
                {
                    if (System.IO.Path.GetFullPath(partialFile).ToLowerInvariant() == cuixFull)
                    {
                        alreadyLoaded = true;
                        break;
                    }
                }

                // Only the not-yet-listed case writes anything. A repeated run finds the entry and
                // only prints a message, so running LOADCUIX again is harmless to the partial
                // list.
                if (!alreadyLoaded)
                {
                    // Add CUIX as partial customization file
                    cs.PartialCuiFiles.Add(cuixFile);
                    // Save writes the main customization file with the new partial entry. Without
                    // it, the added entry would exist only on the in-memory section object, and
                    // setting MENUNAME below would reload the file as it was on disk.
                    cs.Save();
                    ed.WriteMessage("\nPartial CUIX added successfully!");

                    // Reload the main CUI to force ribbon refresh
                    Autodesk.AutoCAD.ApplicationServices.Core.Application.SetSystemVariable("MENUNAME", mainCUI);

                    ed.WriteMessage("\nRibbon should now display the new tab.");
                }
                else
                {
                    ed.WriteMessage("\nCUIX file is already loaded as partial customization.");
                }
            }
            catch (System.Exception ex)
            {
                // Any exception from opening, saving or reloading is written to the command line
                // with its stack trace, and the command then returns normally. Nothing is undone,
                // so a failure after Save leaves the partial entry in the main file.
                ed.WriteMessage("\nError: " + ex.Message);
                ed.WriteMessage("\nStack: " + ex.StackTrace);
            }
        }


        /// <summary>
        /// Runs the pipe interference check in three steps: the selection form gathers pipe data
        /// and settings, PipeCollisionService searches it, and a results form lists what was found.
        /// Each step runs only when the one before it gives a usable result.
        /// </summary>
        [CommandMethod("GARDERA_PIPEINTERFE", CommandFlags.Modal)]
        public static void GARDERA_PipeInterference()
        {
            Autodesk.AutoCAD.ApplicationServices.Document acDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Editor ed = acDoc.Editor;
            Database acCurDb = acDoc.Database;
            CivilDocument civDoc = CivilApplication.ActiveDocument;

            try
            {
                // ------------ CHECK LICENSE -------------- //
                if (!GlobalVariables.LicenseValid)
                {
                    // The check comes before the form is created, so with an invalid license only
                    // this box appears and nothing is written to the command line.
                    System.Windows.Forms.MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                
                FrmPipeInterference frm = new FrmPipeInterference();

                // Any result other than OK, such as closing the form with its title-bar button,
                // ends the command before the pipe list is read, so nothing is analyzed.
                if (Autodesk.AutoCAD.ApplicationServices.Application.ShowModalDialog(frm) != DialogResult.OK)
                {
                    ed.WriteMessage("\nOperation cancelled by user.\n");
                    return;
                }
                // The form fills lst_pipesData while it is open, and the command reads it only
                // after the form returns OK. The form instance stays reachable here, so its
                // properties can still be read after ShowModalDialog returns.
                List<PipeData> lst_pipesData = frm.lst_pipesData;


                // An empty list ends the command with a message, so FindPipeCollisions is never
                // called with zero pipes.
                if (lst_pipesData.Count == 0)
                {
                    ed.WriteMessage("\nNo pipe networks selected to analyze.\n");
                    return;
                }

                ed.WriteMessage($"\nFound {lst_pipesData.Count} pipes to analyze.\n");


                // The clearance is read from the form as entered and passed on as it is. No range
                // check happens here, so a zero clearance reaches the search unchanged.
                double clearance = frm.ClearanceDistance;

                ed.WriteMessage("\nClearance distance " + clearance.ToString() + "\n");

                bool checkSameNetwork = frm.CheckSameNetwork;

                // The search gets the pipe data, the clearance, the flag for pairs within one
                // network, and the Editor, so it can write progress to the command line itself.
                // Its returned list decides the rest of the command: its count is reported, and
                // the results form opens only when the list is non-empty.
                List<Interference> Interferences = PipeCollisionService.FindPipeCollisions(
                    lst_pipesData,
                    clearance,
                    checkSameNetwork,
                    ed
                );

                ed.WriteMessage($"\nDetected {Interferences.Count} interference(s).\n");

                if (Interferences.Count > 0)
                {
                    // The results form gets the database and Editor along with the interferences,
                    // so it can work with the drawing after the search. It opens modally, and the
                    // completion message below prints only after it closes.
                    FrmPipeInterferenceResults results = new FrmPipeInterferenceResults(Interferences, acCurDb, ed);
                    Autodesk.AutoCAD.ApplicationServices.Application.ShowModalDialog(results);
                }
                else
                {
                    ed.WriteMessage("\nNo interferences detected. All pipes have adequate clearance.\n");
                }

                ed.WriteMessage("\n=== Pipe Interference Detection Completed ===\n");
            }
            catch (System.Exception ex)
            {
                // Errors from either form or from the search are caught here and written to the
                // command line with their stack trace. The exception does not reach the host.
                ed.WriteMessage($"\nError: {ex.Message}\n{ex.StackTrace}");
            }
        }

        /// <summary>
        /// Builds a parking island from a boundary the user picks and settings from
        /// FrmParkingIslands. The form runs first, and the boundary is picked only after it returns
        /// OK.
        /// </summary>
        [CommandMethod("GARDERA_PARKING_ISLANDS", CommandFlags.Modal)]
        public static void GARDERA_Parking_Islands()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            Document acDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Editor acEd = acDoc.Editor;
            try
            {
                FrmParkingIslands frm = new FrmParkingIslands();
                // ShowModalDialog blocks until the form closes. Anything but OK prints "Command
                // cancelled." and returns before the boundary prompt.
                var dialogResult = Autodesk.AutoCAD.ApplicationServices.Application.ShowModalDialog(frm);
                if (dialogResult != DialogResult.OK) { acEd.WriteMessage("\nCommand cancelled."); return; }

                // Get the configuration directly from the dialog
                var config = frm.Config;

                // Select the boundary object.
                var boundaryId = VelveLor.Helpers.Helper.SelectIslandBoundary(acEd);
                // SelectIslandBoundary gives ObjectId.Null when no boundary comes back, and then
                // nothing is built.
                if (boundaryId == ObjectId.Null) { acEd.WriteMessage("\nNo boundary selected."); return; }

                // Create the island using the configuration.
                var processor = new VelveLor.Parking.ParkingIslandsProcessor();
                // CreateIsland gets the database, the settings taken from the form, and the
                // boundary id. The success messages below run only when it returns without
                // throwing.
                processor.CreateIsland(acDoc.Database, config, boundaryId);
                acEd.WriteMessage("\n**** Parking island created successfully! ****");
                // The lines that follow echo the surface name and the three layer names from the
                // configuration object. They are not values read back from the drawing.
                acEd.WriteMessage("\nSurface: " + config.SurfaceName);
                acEd.WriteMessage("\nGutter layer: " + config.Gutter.LayerName);
                acEd.WriteMessage("\nCurb face layer: " + config.CurbFace.LayerName);
                acEd.WriteMessage("\nBack of curb layer: " + config.BackOfCurb.LayerName);

            }
            catch (System.Exception)
            {
                // The exception is rethrown unchanged, so it reaches the host exactly as it would
                // without the try block.
                throw;
            }
        }

        /// <summary>
        /// Opens FrmPointRotatorPro modally once the license check passes. The command hands the
        /// form nothing and reads nothing back, so all of the tool's work happens inside the form.
        /// </summary>
        [CommandMethod("GARDERA_POINTROTATOR", CommandFlags.Modal)]
        public static void GARDERA_PointRotator()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                System.Windows.Forms.MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // A new form instance is created on every run, so no state carries over from a
            // previous use through this call.
            Autodesk.AutoCAD.ApplicationServices.Application.ShowModalDialog(new FrmPointRotatorPro());
        }

        /// <summary>
        /// Opens FrmProfileMinMaxDiff modally. Like the other form-only commands, the only logic
        /// here is the license gate.
        /// </summary>
        [CommandMethod("GARDERA_PROFMINMAXDEPTH", CommandFlags.Modal)]
        public static void GARDERA_ProfileMinMaxDepth()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                System.Windows.Forms.MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // ShowModalDialog returns only when the form closes, so the command ends together with
            // the form.
            Autodesk.AutoCAD.ApplicationServices.Application.ShowModalDialog(new FrmProfileMinMaxDiff());
        }

        /// <summary>
        /// Opens FrmCarlsonLevelRunConvert modally after the license check. No document, database
        /// or Editor is passed, so the form gets whatever it needs on its own.
        /// </summary>
        [CommandMethod("GARDERA_LEVELRUN", CommandFlags.Modal)]
        public static void GARDERA_LevelRun()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                System.Windows.Forms.MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            Autodesk.AutoCAD.ApplicationServices.Application.ShowModalDialog(new FrmCarlsonLevelRunConvert());
        }


        /// <summary>
        /// Opens FrmAlignmentByStationDirection modally once the license check passes.
        /// </summary>
        [CommandMethod("GARDERA_ALIGNSTADIR", CommandFlags.Modal)]
        public static void GARDERA_AlignByStationDirection()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The form is created fresh and shown modally. The command ends when it closes, and no
            // result is read from it.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.ShowModalDialog(new FrmAlignmentByStationDirection());
        }

        /// <summary>
        /// Opens FrmAlignmentGridLabels modelessly. Unlike the modal commands, this one returns
        /// while the form is still on screen.
        /// </summary>
        [CommandMethod("GARDERA_ALIGNGRIDLBLS", CommandFlags.Modal)]
        public static void GARDERA_AlignmentGridLabels()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // ShowModelessDialog returns as soon as the form is shown, so the command finishes at
            // once. Anything the form later does to the drawing happens outside this command,
            // while the user can keep working in the editor.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.ShowModelessDialog(new FrmAlignmentGridLabels());

        }

        /// <summary>
        /// Opens FrmPlineToProfile modally after the license check.
        /// </summary>
        [CommandMethod("GARDERA_PLINETOPROFILE")]
        public static void GARDERA_PlineToProfile()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The command passes nothing and reads nothing back. All prompting and drawing belong
            // to the form, and a new form is made on each run.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.ShowModalDialog(new FrmPlineToProfile());
        }

        /// <summary>
        /// Opens FrmEditTextElevation modelessly, so the form stays open after the command has
        /// ended.
        /// </summary>
        [CommandMethod("GARDERA_EDITTXTELEV", CommandFlags.Modal)]
        public static void GARDERA_EditTextElev()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // A fresh form is shown on each run. Running the command twice leaves two forms open,
            // since nothing here looks for one that is already shown.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.ShowModelessDialog(new FrmEditTextElevation());
        }

        /// <summary>
        /// Opens FrmRenameStyles modelessly after the license check.
        /// </summary>
        [CommandMethod("GARDERA_RENAMESTYLES", CommandFlags.Modal)]
        public static void GARDERA_RenameStyles()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The command returns right after showing the form. The form's work runs later, in
            // response to the user, outside this call.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.ShowModelessDialog(new FrmRenameStyles());
        }

        /// <summary>
        /// Opens FrmStakeoutPointsRadial modally. The license check is the only gate.
        /// </summary>
        [CommandMethod("GARDERA_STAKEPOINTSRADIAL", CommandFlags.Modal)]
        public static void GARDERA_StakePointsRadial()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The form blocks the command until it is closed, and nothing is read from it
            // afterward.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.ShowModalDialog(new FrmStakeoutPointsRadial());
        }

        /// <summary>
        /// Opens FrmStakeoutPointsConsec modally after the license check.
        /// </summary>
        [CommandMethod("GARDERA_STAKEPOINTSCONSEC", CommandFlags.Modal)]
        public static void GARDERA_StakePointsConsec()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // A new form is created each time, so settings kept only in form fields start over on
            // each run.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.ShowModalDialog(new FrmStakeoutPointsConsec());
        }

        /// <summary>
        /// Opens FrmExportPointLabelPositions modally. The command only gates on the license, and
        /// the form does the export.
        /// </summary>
        [CommandMethod("GARDERA_LBL2TXT", CommandFlags.Modal)]
        public static void GARDERA_ExportPointLabels()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // ShowModalDialog blocks until the form closes, and the command then simply ends.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.ShowModalDialog(new FrmExportPointLabelPositions());
        }

        /// <summary>
        /// Opens FrmImportPointLabelPositions modally after the license check.
        /// </summary>
        [CommandMethod("GARDERA_TXT2LBL", CommandFlags.Modal)]
        public static void GARDERA_ImportPointLabels()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The command passes no document or selection to the form, so the form finds its own
            // inputs.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.ShowModalDialog(new FrmImportPointLabelPositions());
        }

        /// <summary>
        /// Opens FrmImportPoints modally after the license check, although the method is named
        /// LineworkPro.
        /// </summary>
        [CommandMethod("GARDERA_LINEWORKPRO", CommandFlags.Modal)]
        public static void LineworkPro()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The form is shown modally and the command ends when it closes.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.ShowModalDialog(new FrmImportPoints());
        }

        // ------------- NEW TOOLS ------------- //
        [CommandMethod("GARDERA_CONVERTCONTOURELEVATIONS")]
        public static void ConvertContourElevations()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Opens FrmConvertContourElevations modally once the license check above has passed.
            // The command passes nothing to the form and reads nothing back.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.ShowModalDialog(new FrmConvertContourElevations());
        }

        /// <summary>
        /// Opens FrmInsertSymbolLegend modally after the license check.
        /// </summary>
        [CommandMethod("GARDERA_INSERTSYMBOLLEGEND")]
        public static void InsertSymbolLegend()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // A new form instance is shown each time, and the command ends when it closes.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.ShowModalDialog(new FrmInsertSymbolLegend());
        }

        /// <summary>
        /// Opens FrmEditMultipleProfileViews modally after the license check.
        /// </summary>
        [CommandMethod("GARDERA_EDITMULTIPROFILEVIEWS")]
        public static void EditMultipleProfileViews()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // All profile view edits are made by the form. The command only opens it and waits.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.ShowModalDialog(new FrmEditMultipleProfileViews());
        }

        // ------------- ORIGINAL TOOLS ------------- //

        [CommandMethod("GARDERA_EDITLEGEND")]
        public static void GARDERA_EditLegend()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            
            // FrmEditLegend is shown modelessly once the license check has passed, so the command
            // returns while the form stays open.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.ShowModelessDialog(new FrmEditLegend());
        }

        /// <summary>
        /// Opens FrmTextToCircles modelessly after the license check.
        /// </summary>
        [CommandMethod("GARDERA_TXTCIRC", CommandFlags.Modal)]
        public static void GARDERA_TxtCirc()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The command ends as soon as the form is shown. Later work from the form happens
            // outside this command.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.ShowModelessDialog(new FrmTextToCircles());
        }



        /// <summary>
        /// Reports the distance and bearing from a start point to each next point the user types,
        /// or to each point of a typed range. The walk is chained: each target becomes the source
        /// for the next inverse.
        /// </summary>
        [CommandMethod("GARDERA_INVERSEPOINTS", CommandFlags.Modal)]
        public static void GARDERA_InversePoints()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The range must be digits, with commas or hyphens allowed only between two digits,
            // for example "10-15,20". The pattern is anchored, so the whole reply must fit it.
            Regex reIs = new Regex(@"^((\d\,(?=\d))|(\d\-(?=\d))|\d)+$");
            CivilDocument civDoc = CivilApplication.ActiveDocument;
            Autodesk.AutoCAD.ApplicationServices.Document adDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database adCurDb = adDoc.Database;
            Editor edAD = adDoc.Editor;
            // The points GetPointByNumber reads stay open in this enclosing transaction while they are used.
            using Transaction trPoints = adCurDb.TransactionManager.StartTransaction();

            // Zero and negative numbers are refused at the prompt and Enter alone is not accepted,
            // so Convert.ToUInt32 below always gets a positive int.
            PromptIntegerOptions pIntOpt1 = new PromptIntegerOptions("\nStart point") { AllowNegative = false, AllowZero = false, AllowNone = false };
            PromptIntegerResult pIntRes1 = edAD.GetInteger(pIntOpt1);

            if (pIntRes1.Status == PromptStatus.OK)
            {
                // GetPointByNumber returns null when no point has that number. A null start prints
                // "Point not found." and ends the command without any prompt for a next point.
                CogoPoint sourcePoint = VelveLor.Helpers.Helper.GetPointByNumber(Convert.ToUInt32(pIntRes1.Value));
                if (sourcePoint != null)
                {
                    bool loopAgain = true;
                    // The loop runs until the Next point prompt, or the range prompt that follows
                    // the Range keyword, ends with a status other than OK or Keyword, for example
                    // when it is cancelled. An invalid range or a missing point does not end it.
                    while (loopAgain)
                    {
                        PromptIntegerOptions pIntOpt2 = new PromptIntegerOptions("\nNext point") { AllowNegative = false, AllowZero = false, AllowNone = false };
                        // With this keyword, typing Range returns PromptStatus.Keyword instead of
                        // a number, and the code switches to the range branch below.
                        pIntOpt2.Keywords.Add("Range");
                        PromptIntegerResult pIntRes2 = edAD.GetInteger(pIntOpt2);
                        if (pIntRes2.Status == PromptStatus.OK)
                        {
                            CogoPoint targetPoint = VelveLor.Helpers.Helper.GetPointByNumber(Convert.ToUInt32(pIntRes2.Value));
                            if (targetPoint != null)
                            {
                                string bearing = VelveLor.Helpers.Helper.GetBearingFromPoints(sourcePoint, targetPoint);
                                double distance = VelveLor.Helpers.Helper.GetDistance2D(sourcePoint, targetPoint);
                                // Each inverse prints the two point numbers, then the 2D distance
                                // to three decimals and the bearing text from
                                // GetBearingFromPoints. A missing target prints "Point not found."
                                // instead and leaves the source unchanged, so the next number is
                                // measured from the same point.
                                edAD.WriteMessage("Inverse from Point " + sourcePoint.PointNumber.ToString() + " to Point " + targetPoint.PointNumber.ToString());
                                edAD.WriteMessage("\nDistance: " + string.Format("{0:0.000}", distance) + " Bearing: " + bearing);
                                edAD.WriteMessage("\n");
                                // Moving the source to the target is what chains the output. With
                                // start 1, entering 3 and then 7 reports 1 to 3 and then 3 to 7,
                                // not 1 to 7.
                                sourcePoint = targetPoint;
                            }
                            else { edAD.WriteMessage("\nPoint not found."); }
                        }
                        else if (pIntRes2.Status == PromptStatus.Keyword)
                        {
                            // Spaces are not allowed in the reply, so the space bar ends the entry
                            // just as Enter does.
                            PromptStringOptions pStrOpt = new PromptStringOptions("\nEnter point range") { AllowSpaces = false };
                            PromptResult pStrRes = edAD.GetString(pStrOpt);
                            if (pStrRes.Status == PromptStatus.OK)
                            {
                                // A reply that fails the pattern prints "Range not valid." and
                                // returns to the Next point prompt. The loop and the current
                                // source stay as they were.
                                if (!(reIs.IsMatch(pStrRes.StringResult))) { edAD.WriteMessage("\nRange not valid."); }
                                else
                                {
                                    ArrayList pointList = new ArrayList();
                                    // Commas split the reply into parts, and a part with a hyphen
                                    // is a closed range. For "10-12,20" the parts are "10-12" and
                                    // "20", so the list becomes 10, 11, 12, 20, and four inverses
                                    // are walked in that order from the current source.
                                    string[] rangeParts = pStrRes.StringResult.Split(new char[] { ',' });
                                    for (int p = 0; p < rangeParts.GetLength(0); p++)
                                    {
                                        if (rangeParts[p].Contains("-"))
                                        {
                                            string[] rangeValues = rangeParts[p].Split(new char[] { '-' });
                                            uint rangeStart = Convert.ToUInt32(rangeValues[0]);
                                            uint rangeEnd = Convert.ToUInt32(rangeValues[1]);
                                            // The pattern allows only one hyphen between digits,
                                            // so rangeValues holds two numbers. A reversed part
                                            // such as 15-10 adds nothing, because the loop start
                                            // already exceeds the end. Overlapping parts add the
                                            // same number twice.
                                            for (uint k = rangeStart; k <= rangeEnd; k++) { pointList.Add(k); }
                                        }
                                        else { pointList.Add(Convert.ToUInt32(rangeParts[p])); }
                                    }
                                    // Each listed number that has a point is inversed from the
                                    // current source and then becomes the source. Numbers without
                                    // a point are skipped without a message, unlike the
                                    // single-number branch, and the chain continues from the last
                                    // point found.
                                    for (int p = 0; p < pointList.Count; p++)
                                    {
                                        CogoPoint targetPoint = VelveLor.Helpers.Helper.GetPointByNumber((uint)pointList[p]);
                                        if (targetPoint != null)
                                        {
                                            string bearing = VelveLor.Helpers.Helper.GetBearingFromPoints(sourcePoint, targetPoint);
                                            double distance = VelveLor.Helpers.Helper.GetDistance2D(sourcePoint, targetPoint);
                                            edAD.WriteMessage("Inverse from Point " + sourcePoint.PointNumber.ToString() + " to Point " + targetPoint.PointNumber.ToString());
                                            edAD.WriteMessage("\nDistance: " + string.Format("{0:0.000}", distance) + " Bearing: " + bearing);
                                            edAD.WriteMessage("\n\n");
                                            sourcePoint = targetPoint;
                                        }
                                    }
                                }
                            }
                            else { loopAgain = false; }
                        }
                        else { loopAgain = false; }
                    }
                }
                else { edAD.WriteMessage("\nPoint not found."); }
            }
        }

        /// <summary>
        /// Sets each selected structure's rim to the surface elevation at its insertion point after
        /// clearing the surface adjustment. The selection keeps structures only.
        /// </summary>
        [CommandMethod("GARDERA_STRUCTURESTOSURFACE")]
        public static void GARDERA_StructuresToSurface()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            Document adDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database adCurDb = adDoc.Database;
            Editor edAD = adDoc.Editor;
            CivilDocument civDoc = CivilApplication.ActiveDocument;

            PromptSelectionOptions pSelOpt = new PromptSelectionOptions();
            pSelOpt.MessageForAdding = "\nSelect structures";
            SelectionFilter selFilter = new SelectionFilter(new TypedValue[] { new TypedValue((int)DxfCode.Start, "AECC_STRUCTURE") });
            PromptSelectionResult pSelRes = edAD.GetSelection(pSelOpt, selFilter);

            // Only an OK selection opens a transaction. On any other status the drawing is not
            // touched.
            if (pSelRes.Status == PromptStatus.OK)
            {
                using (Transaction dbTran = adCurDb.TransactionManager.StartTransaction())
                {
                    foreach (ObjectId strId in pSelRes.Value.GetObjectIds())
                    {
                        Structure str = (Structure)dbTran.GetObject(strId, OpenMode.ForWrite);
                        // Both writes happen on the same structure, opened for write, in this
                        // order. The structures of the selection are committed together after the
                        // loop, so one that throws leaves none of them changed.
                        str.SurfaceAdjustmentValue = 0;
                        str.RimElevation = str.SurfaceElevationAtInsertionPoint;
                    }
                    dbTran.Commit();
                }
            }
        }

        /// <summary>
        /// Adds every pipe and structure of every pipe network in the drawing to one profile view
        /// the user picks. There is no filtering by network or location.
        /// </summary>
        [CommandMethod("GARDERA_PROFILEFROMPIPENETWORK")]
        public static void GARDERA_ProfileFromPipeNetwork()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            Document adDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database adCurDb = adDoc.Database;
            Editor edAD = adDoc.Editor;
            CivilDocument civDoc = CivilApplication.ActiveDocument;

            // Selection for target Profile View
            PromptEntityOptions pEntOpt = new PromptEntityOptions("\nSelect Profile View");
            pEntOpt.SetRejectMessage("\nObject must be a Profile View.");
            // SetRejectMessage has to be called before AddAllowedClass in this Editor API. With
            // the exact-match flag true, only the ProfileView class itself is accepted, and other
            // picks show the reject text and ask again.
            pEntOpt.AddAllowedClass(typeof(ProfileView), true);
            PromptEntityResult pEntRes = edAD.GetEntity(pEntOpt);

            if (pEntRes.Status == PromptStatus.OK)
            {
                using (Transaction tr = adCurDb.TransactionManager.StartTransaction())
                {
                    ProfileView targetPV = (ProfileView)tr.GetObject(pEntRes.ObjectId, OpenMode.ForWrite);
                    // Every pipe and structure of every pipe network in the drawing is drawn into
                    // the picked profile view.
                    foreach (ObjectId networkId in civDoc.GetPipeNetworkIds())
                    {
                        // Networks are only read. Each pipe and structure is opened for write for
                        // its AddToProfileView call, which takes the view's ObjectId.
                        Network network = (Network)tr.GetObject(networkId, OpenMode.ForRead);
                        foreach (ObjectId pipeId in network.GetPipeIds())
                            ((Pipe)tr.GetObject(pipeId, OpenMode.ForWrite)).AddToProfileView(targetPV.ObjectId);
                        foreach (ObjectId structureId in network.GetStructureIds())
                            ((Structure)tr.GetObject(structureId, OpenMode.ForWrite)).AddToProfileView(targetPV.ObjectId);
                    }
                    // One commit covers all networks. Parts added to the view therefore appear
                    // together, and if any call throws, none of them are kept.
                    tr.Commit();
                }
            }
        }

        /// <summary>
        /// Sets Visible to true on every entity in model space, including those already visible.
        /// Paper space and block definitions are not walked.
        /// </summary>
        [CommandMethod("GARDERA_MAKEVISIBLE", CommandFlags.Modal)]
        public static void GARDERA_MakeVisible()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            Document adDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database adCurDb = adDoc.Database;
            Editor edAD = adDoc.Editor;
            using (Transaction dbTran = adCurDb.TransactionManager.StartTransaction())
            {
                // Iterating the model space record yields the ObjectId of each entity in it. Each
                // is opened for write, since setting Visible changes it.
                BlockTable bt = (BlockTable)dbTran.GetObject(adCurDb.BlockTableId, OpenMode.ForWrite);
                BlockTableRecord btr = (BlockTableRecord)dbTran.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                foreach (ObjectId id in btr)
                {
                    Entity ent = (Entity)dbTran.GetObject(id, OpenMode.ForWrite);
                    ent.Visible = true;
                }
                dbTran.Commit();
            }
        }

        /// <summary>
        /// Runs a closure report on one lightweight polyline, feeding it the polyline's segments
        /// and enclosed area.
        /// </summary>
        [CommandMethod("GARDERA_MAPCHECK", CommandFlags.Modal)]
        public static void GARDERA_MapCheck()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            Document adDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Editor edAD = adDoc.Editor;
            Database adCurDb = adDoc.Database;

            // SingleOnly ends the selection after the first pick, so Value[0] below is the one
            // polyline chosen.
            PromptSelectionOptions pSelOpt = new PromptSelectionOptions()
            {
                MessageForAdding = "\nSelect 2D Polyline",
                SingleOnly = true
            };
            // LWPOLYLINE is the DXF name of the lightweight Polyline class, so the cast below
            // always matches what the filter lets through.
            TypedValue[] typedValues = new TypedValue[] { new TypedValue((int)DxfCode.Start, "LWPOLYLINE") };
            SelectionFilter selectionFilter = new SelectionFilter(typedValues);
            PromptSelectionResult pSelRes = edAD.GetSelection(pSelOpt, selectionFilter);
            if (pSelRes.Status == PromptStatus.OK)
            {
                using (Transaction dbTran = adCurDb.TransactionManager.StartTransaction())
                {
                    // The polyline's segments, in vertex order, as the lines and arcs it explodes
                    // into (in memory only), and its area go to the closure report.
                    Polyline pLine = (Polyline)dbTran.GetObject(pSelRes.Value[0].ObjectId, OpenMode.ForRead);
                    DBObjectCollection segments = new DBObjectCollection();
                    pLine.Explode(segments);
                    // Cast to Entity holds for the line and arc pieces a lightweight polyline
                    // explodes into. Area is taken from the polyline itself, not from the pieces.
                    CG_Utils.ClosureReport(segments.Cast<Entity>().ToList(), pLine.Area);
                    // The drawing is not changed. The polyline was opened only for read, and the
                    // exploded pieces were never added to the database.
                    dbTran.Commit();
                }
            }
        }

        /// <summary>
        /// Adds picked points as vertices of a TIN surface, one pick at a time, until the point
        /// prompt ends.
        /// </summary>
        [CommandMethod("GARDERA_PTTOSURFACE", CommandFlags.Modal)]
        public static void GARDERA_PointToSurface()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            Document adDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Editor edAD = adDoc.Editor;
            Database adCurDb = adDoc.Database;
            CivilDocument civDoc = CivilApplication.ActiveDocument;

            ObjectId surfId = ObjectId.Null;

            PromptEntityOptions pEntOpt1 = new PromptEntityOptions("\nSelect Surface");
            // Only the TinSurface class itself is accepted, so other surface types cannot be
            // picked.
            pEntOpt1.AddAllowedClass(typeof(TinSurface), true);
            PromptEntityResult pEntRes1 = edAD.GetEntity(pEntOpt1);
            if (pEntRes1.Status == PromptStatus.OK)
            {
                surfId = pEntRes1.ObjectId;
                using (Transaction dbTran = adCurDb.TransactionManager.StartTransaction())
                {
                    // The surface stays open for write for the whole loop, so every pick is added
                    // to the same object within one transaction.
                    TinSurface tinSurf = (TinSurface)dbTran.GetObject(surfId, OpenMode.ForWrite);
                    edAD.WriteMessage("\nSurface \"" + tinSurf.Name + "\" selected...");

                    bool stillAdding = true;

                    // The loop ends on the first pick prompt that does not return OK, such as Esc
                    // or Enter. All vertices added so far are then committed together.
                    while (stillAdding)
                    {
                        PromptPointOptions prPtOpt = new PromptPointOptions("\nSelect Point");
                        PromptPointResult prPtRes = edAD.GetPoint(prPtOpt);
                        if (prPtRes.Status == PromptStatus.OK)
                        {
                            // The new vertex takes X, Y and Z from the pick itself, so its
                            // elevation is the Z of the picked point, not a value read from the
                            // surface.
                            Point3d newPoint = new Point3d(prPtRes.Value.X, prPtRes.Value.Y, prPtRes.Value.Z);
                            tinSurf.AddVertex(newPoint);
                            // Rebuild runs after each vertex, so the surface is rebuilt before the
                            // next pick rather than once at the end.
                            tinSurf.Rebuild();
                        }
                        else { stillAdding = false; }
                    }

                    dbTran.Commit();

                }
            }
        }

        /// <summary>
        /// Turns COGO points into plain drawing objects: symbol markers become block references,
        /// and labels become the entities ExplodePoint returns. The choice of what to extract comes
        /// from one keyword prompt.
        /// </summary>
        [CommandMethod("GARDERA_EXPTBLK", CommandFlags.Modal)]
        public static void GARDERA_ExtractPtBlocksNew()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            Document adDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database adCurDb = adDoc.Database;
            Editor edAD = adDoc.Editor;
            CivilDocument civDoc = CivilApplication.ActiveDocument;
            // The current annotation scale is read once and passed to InsertBlock for every
            // marker.
            AnnotationScale annoScale = adCurDb.Cannoscale;
            bool addMarkers = false;
            bool addLabels = false;
            bool addBoth = false;

            PromptKeywordOptions prKeyOpt = new PromptKeywordOptions("\nExtract");
            prKeyOpt.AppendKeywordsToMessage = true;
            prKeyOpt.Keywords.Add("Markers"); prKeyOpt.Keywords.Add("Labels"); prKeyOpt.Keywords.Add("Both");
            // Only one flag is set, the one matching the keyword. A cancelled prompt matches none,
            // so the point selection still runs, but both branches below are skipped and nothing
            // is extracted.
            PromptResult prKeyRes = edAD.GetKeywords(prKeyOpt);
            if (prKeyRes.StringResult == "Markers") { addMarkers = true; edAD.WriteMessage("\nMarkers selected..."); }
            if (prKeyRes.StringResult == "Labels") { addLabels = true; }
            if (prKeyRes.StringResult == "Both") { addBoth = true; edAD.WriteMessage("\nMarkers and Labels selected..."); }

            PromptSelectionOptions pSelOpt = new PromptSelectionOptions();
            pSelOpt.MessageForAdding = "\nSelect Civil 3D Point Objects";
            TypedValue[] typVal = new TypedValue[1];
            typVal.SetValue(new TypedValue((int)DxfCode.Start, "AECC_COGO_POINT"), 0);
            SelectionFilter selFilter = new SelectionFilter(typVal);
            PromptSelectionResult pSelRes = edAD.GetSelection(pSelOpt, selFilter);
            if (pSelRes.Status == PromptStatus.OK)
            {
                using (Transaction dbTran = adCurDb.TransactionManager.StartTransaction())
                {
                    foreach (ObjectId objId in pSelRes.Value.GetObjectIds())
                    {
                        double rotationAngle = 0;
                        Point3d offsetPoint = new Point3d(0, 0, 0);
                        // The runtime class name is checked before the CogoPoint cast. The same
                        // object is opened for write here and for read on the next line, in the
                        // same transaction.
                        if (dbTran.GetObject(objId, OpenMode.ForWrite).GetRXClass().Name == "AeccDbCogoPoint")
                        {
                            CogoPoint cogoPoint = (CogoPoint)dbTran.GetObject(objId, OpenMode.ForRead);
                            if (addMarkers | addBoth)
                            {
                                double constantScale = cogoPoint.ScaleXY; // Constant AutoCAD to Civil 3D Scale
                                // A null StyleId means the point takes its style from its primary
                                // point group. If that group has no style either, pointStyle stays
                                // null and the marker step is skipped for this point.
                                ObjectId pointStyleId = cogoPoint.StyleId;
                                PointStyle pointStyle = null;

                                if (pointStyleId == ObjectId.Null)
                                {
                                    PointGroup pointGroup = (PointGroup)dbTran.GetObject(cogoPoint.PrimaryPointGroupId, OpenMode.ForRead);
                                    if (pointGroup.PointStyleId != ObjectId.Null) { pointStyle = (PointStyle)dbTran.GetObject(pointGroup.PointStyleId, OpenMode.ForRead); }
                                }
                                else { pointStyle = (PointStyle)dbTran.GetObject(cogoPoint.StyleId, OpenMode.ForRead); }
                                if (!(pointStyle == null))
                                {
                                    // Only a symbol marker has a block behind it, found by
                                    // MarkerSymbolName, so this is the only branch that inserts
                                    // anything.
                                    if (pointStyle.MarkerType == PointMarkerDisplayType.UseSymbolForMarker)
                                    {
                                        string blockName = pointStyle.MarkerSymbolName;
                                        offsetPoint = cogoPoint.Location;
                                        rotationAngle = cogoPoint.MarkerRotation;
                                        // Viewport-orthogonal markers follow the current view
                                        // twist instead of the point's own marker rotation.
                                        if (pointStyle.Orientation == MarkerOrientationType.ViewportOrthogonal) { rotationAngle = adDoc.GetCurrentView().ViewTwist; }
                                        DisplayStyle displayStyle = pointStyle.GetMarkerDisplayStylePlan();
                                        Scale3d scale = new Scale3d(1, 1, 1);
                                        if (pointStyle.SizeType == MarkerSizeType.UseDrawingScale)
                                        {
                                            // For example, a marker size of 0.1 with ScaleXY 50
                                            // gives 5 in X and Y, while Z stays at 1: the scale of
                                            // an annotative block, else the marker size InsertBlock
                                            // scales a plain block to.
                                            double blockSize = pointStyle.MarkerSize * constantScale;
                                            scale = new Scale3d(blockSize, blockSize, 1);
                                        }
                                        else if (pointStyle.SizeType == MarkerSizeType.UseSizeInAbsoluteUnits) { scale = new Scale3d(pointStyle.MarkerSize * constantScale, pointStyle.MarkerSize * constantScale, 1); }
                                        else if (pointStyle.SizeType == MarkerSizeType.UseFixedScale) { scale = new Scale3d(pointStyle.MarkerFixedScale.X * constantScale, pointStyle.MarkerFixedScale.Y * constantScale, 1); }
                                        // The plan display style and the size type go along with
                                        // the scale. A size type not handled by the three branches
                                        // above keeps the scale at 1, 1, 1.
                                        Helpers.Helper.InsertBlock(blockName, offsetPoint, rotationAngle, scale,
                                               displayStyle, pointStyle.SizeType, annoScale);
                                    }
                                    else if (pointStyle.MarkerType == PointMarkerDisplayType.UseCustomMarker)
                                    {
                                        // In this branch nothing is inserted, but offsetPoint and
                                        // rotationAngle are still set. They are the pivot and
                                        // angle the label branch below rotates exploded parts by.
                                        offsetPoint = cogoPoint.Location;
                                        rotationAngle = cogoPoint.MarkerRotation;
                                        if (pointStyle.Orientation == MarkerOrientationType.ViewportOrthogonal)
                                        {
                                            rotationAngle = adDoc.GetCurrentView().ViewTwist;
                                        }
                                        Scale3d scale = new Scale3d(1, 1, 1);
                                        if (pointStyle.SizeType == MarkerSizeType.UseDrawingScale)
                                        {
                                            double markerSize = pointStyle.MarkerSize * constantScale;
                                            scale = new Scale3d(markerSize, markerSize, 1);
                                        }
                                        else if (pointStyle.SizeType == MarkerSizeType.UseSizeInAbsoluteUnits) { scale = new Scale3d(pointStyle.MarkerSize * constantScale, pointStyle.MarkerSize * constantScale, 1); }
                                        else if (pointStyle.SizeType == MarkerSizeType.UseFixedScale) { scale = new Scale3d(pointStyle.MarkerFixedScale.X * constantScale, pointStyle.MarkerFixedScale.Y * constantScale, 1); }
                                        // A custom marker is drawn by the style and has no block to insert.
                                        edAD.WriteMessage("\nPoint " + cogoPoint.PointNumber + " has a custom marker, which is no block: its marker is not extracted.");
                                    }
                                }
                            }
                            // With Labels alone, the marker branch is skipped, so rotationAngle
                            // stays 0 and offsetPoint stays at the origin, and the rotation
                            // applied below changes nothing. With Both, the parts turn by the
                            // marker angle about the point location, for example a marker rotation
                            // of 0.5 rad turns the non-text parts by 0.5 rad about the point.
                            if (addLabels | addBoth)
                            {
                                // Add the exploded point objects to Model Space.
                                BlockTable bt = (BlockTable)dbTran.GetObject(adCurDb.BlockTableId, OpenMode.ForWrite);
                                BlockTableRecord btr = (BlockTableRecord)dbTran.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);

                                // ExplodePoint returns objects that are not yet in the database.
                                // Each is appended to model space and registered with the
                                // transaction, so the commit keeps it.
                                foreach (DBObject dbObject in Helpers.Helper.ExplodePoint(cogoPoint))
                                {
                                    // The test is on the exact runtime type. MText parts are
                                    // appended unchanged, and every other part is first rotated by
                                    // rotationAngle about offsetPoint.
                                    if (dbObject.GetType() == typeof(MText))
                                    {
                                        MText mText = (MText)dbObject;
                                        btr.AppendEntity(mText);
                                        dbTran.AddNewlyCreatedDBObject(mText, true);
                                    }
                                    else
                                    {
                                        ((Entity)dbObject).TransformBy(Matrix3d.Rotation(rotationAngle, Vector3d.ZAxis, offsetPoint));
                                        btr.AppendEntity((Entity)dbObject);
                                        dbTran.AddNewlyCreatedDBObject((Entity)dbObject, true);
                                    }
                                }
                            }
                        }
                    }
                    // One commit covers every selected point. An exception anywhere leaves none of
                    // the extracted objects in the drawing.
                    dbTran.Commit();
                }
            }
        }

        /// <summary>
        /// Draws a legend from a CSV of CATEGORY, NAME and DESCRIPTION rows. A row is drawn only
        /// when a block of that name is referenced somewhere in the drawing, and each drawn row
        /// gets the block symbol plus its description text.
        /// </summary>
        [CommandMethod("GARDERA_LEGEND")]
        public static void GARDERA_DrawLegend()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            System.Windows.Forms.OpenFileDialog ofDialog = new System.Windows.Forms.OpenFileDialog();
            ofDialog.Filter = "Legend File(*.csv)|*.csv";
            if (ofDialog.ShowDialog() == DialogResult.OK)
            {
                // The rows go into a DataTable so they can be filtered by category and sorted by
                // name with Select below.
                DataTable dataTable = new DataTable();
                dataTable.Columns.Add("CATEGORY").DataType = typeof(string);
                dataTable.Columns.Add("NAME").DataType = typeof(string);
                dataTable.Columns.Add("DESCRIPTION").DataType = typeof(string);
                using (StreamReader sReader = new StreamReader(ofDialog.FileName))
                {
                    // The first line is read and dropped as a header, whatever it holds.
                    sReader.ReadLine();
                    char[] splitChar = new char[] { ',' };
                    while (!sReader.EndOfStream)
                    {
                        // Each line is split at every comma. Only the first three fields are used,
                        // and a line with fewer than three fields is skipped.
                        string[] tagArr = sReader.ReadLine().Split(splitChar);
                        if (tagArr.Length < 3) { continue; }
                        dataTable.Rows.Add(tagArr[0], tagArr[1], tagArr[2]);
                    }

                    Document adDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
                    Database adCurDb = adDoc.Database;
                    Editor edAD = adDoc.Editor;
                    PromptPointResult pPtRes1 = edAD.GetPoint("\nLegend Insertion Point");
                    if (pPtRes1.Status == PromptStatus.OK)
                    {
                        PromptDoubleOptions pDblOpt = new PromptDoubleOptions("\nScale");
                        PromptDoubleResult pDblRes = edAD.GetDouble(pDblOpt);
                        if (pDblRes.Status == PromptStatus.OK)
                        {
                            // One value sets the symbol scale, the text offset, the text height
                            // and the row spacing. With a scale of 2, the text starts 2 units
                            // right of the symbol, is 0.2 high, and each row moves down 1.
                            Scale3d scaleBlock = new Scale3d(pDblRes.Value, pDblRes.Value, 1);
                            Point3d pt1 = pPtRes1.Value; // Place New Symbol
                            Point3d pt2 = new Point3d(pt1.X + pDblRes.Value, pt1.Y, 0); // Place Description Text

                            TypedValue[] typVal = new TypedValue[] { new TypedValue((int)DxfCode.Start, "INSERT") };
                            SelectionFilter selFilter = new SelectionFilter(typVal);
                            // SelectAll with the INSERT filter collects every block reference in
                            // the drawing. If there are none, the status is not OK and no legend
                            // is drawn, even when the CSV has rows.
                            PromptSelectionResult pSelRes = edAD.SelectAll(selFilter);
                            if (pSelRes.Status == PromptStatus.OK)
                            {
                                using (Transaction dbTran = adCurDb.TransactionManager.StartTransaction())
                                {
                                    BlockTable bt = (BlockTable)dbTran.GetObject(adCurDb.BlockTableId, OpenMode.ForRead);
                                    ObjectId[] selIds = pSelRes.Value.GetObjectIds();
                                    // New entities go to the current space, which may be model
                                    // space or a layout.
                                    BlockTableRecord btrCurSpace = (BlockTableRecord)dbTran.GetObject(adCurDb.CurrentSpaceId, OpenMode.ForWrite);
                                    List<string> lstBlocks = new List<string>();
                                    foreach (ObjectId objId in selIds)
                                    {
                                        BlockReference refBlk = (BlockReference)dbTran.GetObject(objId, OpenMode.ForRead);
                                        BlockTableRecord btr = (BlockTableRecord)dbTran.GetObject(refBlk.BlockTableRecord, OpenMode.ForRead);
                                        lstBlocks.Add(btr.Name);
                                    }
                                    // Distinct names are the block definitions actually
                                    // referenced. Matching CSV NAME values against them decides
                                    // which rows appear.
                                    IEnumerable<string> lstBlksDistinct = lstBlocks.Distinct();


                                    // The CONTROL rows are drawn first, sorted by NAME. All other
                                    // categories follow, also sorted by NAME, so controls head the
                                    // legend.
                                    DataRow[] dataRows1 = dataTable.Select("[CATEGORY] = 'CONTROL'", "NAME ASC");
                                    for (int i = 0; i < dataRows1.Length; i++)
                                    {
                                        foreach (string blkName in lstBlksDistinct)
                                        {
                                            // The match is exact and case-sensitive. The break
                                            // ends the block search at the first match, so each
                                            // CSV row draws at most one symbol and one text.
                                            if (dataRows1[i][1].ToString() == blkName)
                                            {
                                                ObjectId blkId = ObjectId.Null;
                                                blkId = bt[blkName];
                                                using (BlockReference blkRef = new BlockReference(pt1, blkId))
                                                {
                                                    blkRef.ScaleFactors = scaleBlock;
                                                    btrCurSpace.AppendEntity(blkRef); dbTran.AddNewlyCreatedDBObject(blkRef, true);
                                                }

                                                // Place Text
                                                DBText dbText = new DBText();
                                                dbText.SetDatabaseDefaults();
                                                dbText.TextString = dataRows1[i][2].ToString();
                                                // MiddleLeft justification places the text by
                                                // AlignmentPoint, so each description starts at pt2
                                                // and is centered vertically on its row.
                                                dbText.Justify = AttachmentPoint.MiddleLeft;
                                                dbText.AlignmentPoint = pt2;
                                                dbText.Height = 0.1 * pDblRes.Value;
                                                btrCurSpace.AppendEntity(dbText);
                                                dbTran.AddNewlyCreatedDBObject(dbText, true);

                                                // Both points move down by half the scale only after
                                                // a drawn row, so CSV rows without a matching block
                                                // leave no gap.
                                                pt1 = new Point3d(pt1.X, pt1.Y - (pDblRes.Value / 2), 0);
                                                pt2 = new Point3d(pt2.X, pt2.Y - (pDblRes.Value / 2), 0);
                                                break;
                                            }
                                        }
                                    }

                                    // Place Non Controls
                                    DataRow[] dataRows2 = dataTable.Select("[CATEGORY] <> 'CONTROL'", "NAME ASC");
                                    for (int i = 0; i < dataRows2.Length; i++)
                                    {
                                        foreach (string blkName in lstBlksDistinct)
                                        {
                                            if (dataRows2[i][1].ToString() == blkName)
                                            {
                                                ObjectId blkId = ObjectId.Null;
                                                blkId = bt[blkName];
                                                using (BlockReference blkRef = new BlockReference(pt1, blkId))
                                                {
                                                    blkRef.ScaleFactors = scaleBlock;
                                                    btrCurSpace.AppendEntity(blkRef); dbTran.AddNewlyCreatedDBObject(blkRef, true);
                                                }

                                                // Place Text
                                                DBText dbText = new DBText();
                                                dbText.SetDatabaseDefaults();
                                                dbText.TextString = dataRows2[i][2].ToString();
                                                dbText.Justify = AttachmentPoint.MiddleLeft;
                                                dbText.AlignmentPoint = pt2;
                                                dbText.Height = 0.1 * pDblRes.Value;
                                                btrCurSpace.AppendEntity(dbText);
                                                dbTran.AddNewlyCreatedDBObject(dbText, true);

                                                pt1 = new Point3d(pt1.X, pt1.Y - (pDblRes.Value / 2), 0);
                                                pt2 = new Point3d(pt2.X, pt2.Y - (pDblRes.Value / 2), 0);
                                                break;
                                            }
                                        }
                                    }
                                    // The symbols and texts of all rows are committed together.
                                    dbTran.Commit();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lets the user select pipes and hands their ids to FrmAdjustPipeSlopes, which opens
        /// modally. The slope changes themselves are made in the form.
        /// </summary>
        [CommandMethod("GARDERA_ADJUSTPIPESLOPES", CommandFlags.Modal)]
        public static void GARDERA_AdjustPipeSlopes()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            Document adDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Editor edAD = adDoc.Editor;
            TypedValue[] tVal = new TypedValue[] { new TypedValue((int)DxfCode.Start, "AECC_PIPE") };
            SelectionFilter selFilter = new SelectionFilter(tVal);
            PromptSelectionOptions pSelOpt = new PromptSelectionOptions();
            pSelOpt.MessageForAdding = "\nSelect Civil 3D Pipe Objects";
            PromptSelectionResult psRes = edAD.GetSelection(pSelOpt, selFilter);
            if (psRes.Status == PromptStatus.OK)
            {
                FrmAdjustPipeSlopes frm = new FrmAdjustPipeSlopes();
                // The ids go through a static field on the form class, which is set before the
                // form is shown. The value stays there after the command ends.
                FrmAdjustPipeSlopes.idPipes = psRes.Value.GetObjectIds();
                Autodesk.AutoCAD.ApplicationServices.Application.ShowModalDialog(frm);
            }
        }

        /// <summary>
        /// Assigns rising elevations to contour polylines in the order they are selected. One start
        /// elevation and one interval carry across any number of selection rounds.
        /// </summary>
        [CommandMethod("GARDERA_SETCONTOURELEVATIONS")]
        public static void GARDERA_SetContourElevations()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            Document adDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database adCurDb = adDoc.Database;
            Editor edAD = adDoc.Editor;
            double lastElevation = 0.0;
            double nextElevation = 0.0;
            double increment = 0.0;
            bool stillChoosing = true;

            // One transaction spans every prompt and round, so all elevations are committed
            // together when the user ends the loop. Cancelling the first prompts commits an empty
            // transaction.
            using (Transaction dbTran = adCurDb.TransactionManager.StartTransaction())
            {
                PromptDoubleOptions pDbOpts1 = new PromptDoubleOptions("\nEnter start elevation");
                pDbOpts1.AllowNone = false;
                PromptDoubleResult pDbRes1 = edAD.GetDouble(pDbOpts1);
                if (pDbRes1.Status == PromptStatus.OK)
                {
                    lastElevation = pDbRes1.Value;
                    PromptDoubleOptions pDbOpts2 = new PromptDoubleOptions("\nEnter interval");
                    pDbOpts2.AllowNone = false;
                    PromptDoubleResult pDbRes2 = edAD.GetDouble(pDbOpts2);
                    if (pDbRes2.Status == PromptStatus.OK)
                    {
                        increment = pDbRes2.Value;
                        TypedValue[] typedValues = new TypedValue[] { new TypedValue((int)DxfCode.Start, "LWPOLYLINE") };
                        SelectionFilter selFilter = new SelectionFilter(typedValues);
                        PromptSelectionOptions pSelOpt = new PromptSelectionOptions();
                        pSelOpt.MessageForAdding = "\nSelect contour polylines";
                        // Each round first prints the elevation the next selected polyline will
                        // get.
                        while (stillChoosing)
                        {
                            edAD.WriteMessage("\nCurrent elevation: " + lastElevation.ToString());
                            PromptSelectionResult pSelRes = edAD.GetSelection(pSelOpt, selFilter);
                            if (pSelRes.Status == PromptStatus.OK)
                            {
                                nextElevation = lastElevation;
                                ObjectId[] objIds = pSelRes.Value.GetObjectIds();
                                // Polylines in one round get consecutive elevations in
                                // selection-set order. For start 100, interval 2 and three
                                // polylines, they get 100, 102 and 104, and the next round starts
                                // at 106. A negative interval steps downward in the same way.
                                for (int i = 0; i < pSelRes.Value.Count; i++)
                                {
                                    Polyline pl = (Polyline)dbTran.GetObject(objIds[i], OpenMode.ForWrite);
                                    pl.Elevation = nextElevation;
                                    nextElevation = nextElevation + increment;
                                }
                                lastElevation = nextElevation;
                            }
                            else { stillChoosing = false; }
                        }
                    }
                }
                dbTran.Commit();
            }
        }

        /// <summary>
        /// Draws separate Line entities joining COGO points in the order given by a typed range of
        /// point numbers.
        /// </summary>
        [CommandMethod("GARDERA_LINEBYPTNAMES", CommandFlags.Modal)]
        public static void GARDERA_LineByPointName()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            Document adDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database adCurDb = adDoc.Database;
            Editor edAD = adDoc.Editor;
            CivilDocument civDoc = CivilApplication.ActiveDocument;

            PromptStringOptions pStrOp = new PromptStringOptions("\nEnter Point Name range:");
            pStrOp.AllowSpaces = false;
            PromptResult prRes = edAD.GetString(pStrOp);
            if (prRes.Status == PromptStatus.OK)
            {
                // GetPointsFromRange turns the typed text into the list of point numbers to join,
                // in order.
                ArrayList lstOfRange = Helpers.Helper.GetPointsFromRange(prRes.StringResult);
                CogoPoint previousPoint = null;

                using (Transaction dbTran = adCurDb.TransactionManager.StartTransaction())
                {
                    for (int i = 0; i < lstOfRange.Count; i++)
                    {
                        // Each number is looked up in turn, and each lookup result is opened as a
                        // CogoPoint.
                        ObjectId objId = civDoc.CogoPoints.GetPointByPointNumber(Convert.ToUInt32(lstOfRange[i]));
                        CogoPoint cogoPoint = (CogoPoint)dbTran.GetObject(objId, OpenMode.ForRead);
                        // previousPoint is null for the first point, so no line starts there.
                        // After that, each found point gets a line from the last found point, so
                        // four numbers give three lines.
                        if (cogoPoint != null && previousPoint != null)
                        {
                            Line line = new Line(previousPoint.Location, cogoPoint.Location);
                            BlockTable bt = (BlockTable)dbTran.GetObject(adCurDb.BlockTableId, OpenMode.ForWrite);
                            BlockTableRecord btr = (BlockTableRecord)dbTran.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                            btr.AppendEntity(line);
                            dbTran.AddNewlyCreatedDBObject(line, true);
                        }
                        if (cogoPoint != null) { previousPoint = cogoPoint; }
                    }
                    dbTran.Commit();
                }
            }
        }

        /// <summary>
        /// Writes each selected assembly's name as text below it. Optionally, it adds a multileader
        /// for every subassembly, naming its group and the subassembly.
        /// </summary>
        [CommandMethod("GARDERA_LABELASSEMBLIES")]
        public static void LabelAssemblies()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            Document adDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database adCurDb = adDoc.Database;
            Editor edAD = adDoc.Editor;
            CivilDocument civDoc = CivilApplication.ActiveDocument;

            PromptSelectionOptions pSelOp = new PromptSelectionOptions();
            SelectionFilter selFilter = new SelectionFilter(new TypedValue[] { new TypedValue((int)DxfCode.Start, "AECC_ASSEMBLY") });
            PromptSelectionResult pSelRes = edAD.GetSelection(pSelOp, selFilter);

            if (pSelRes.Status == PromptStatus.OK && pSelRes.Value.Count > 0)
            {
                PromptKeywordOptions pKeyOpt = new PromptKeywordOptions("\nLabel Subassemblies?");
                pKeyOpt.Keywords.Add("Yes");
                pKeyOpt.Keywords.Add("No");
                // Pressing Enter takes the default No, so only the assembly names are drawn.
                pKeyOpt.Keywords.Default = "No";
                PromptResult pKeyRes = edAD.GetKeywords(pKeyOpt);

                if (pKeyRes.Status == PromptStatus.OK)
                {
                    using (Transaction dbTran = adCurDb.TransactionManager.StartTransaction())
                    {
                        BlockTable bt = (BlockTable)dbTran.GetObject(adCurDb.BlockTableId, OpenMode.ForRead);
                        BlockTableRecord btr = (BlockTableRecord)dbTran.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                        foreach (ObjectId objId in pSelRes.Value.GetObjectIds())
                        {
                            Autodesk.Civil.DatabaseServices.Assembly asmb = (Autodesk.Civil.DatabaseServices.Assembly)dbTran.GetObject(objId, OpenMode.ForRead);
                            string sDesc = asmb.Name;
                            DBText txt = new DBText();
                            //Set default properties
                            //(e.g. Color, Layer, and Linetype)
                            txt.SetDatabaseDefaults(adCurDb);
                            txt.Justify = AttachmentPoint.BottomCenter;
                            // With BottomCenter justification, AlignmentPoint places the text, and
                            // Position is set to the same point. The name sits 4 units below the
                            // assembly location and 1 unit high, so an assembly at (100, 50) gets
                            // text based at (100, 46).
                            txt.AlignmentPoint = new Point3d(asmb.Location.X, asmb.Location.Y - 4, 0);
                            txt.Position = new Point3d(asmb.Location.X, asmb.Location.Y - 4, 0);
                            txt.TextString = sDesc;
                            txt.Height = 1;

                            btr.AppendEntity(txt);
                            dbTran.AddNewlyCreatedDBObject(txt, true);

                            if (pKeyRes.StringResult == "Yes")
                            {
                                // Every subassembly of every group gets its own leader, and the
                                // text reads "[group] name".
                                foreach (AssemblyGroup assemblyGroup in asmb.Groups)
                                {
                                    foreach (ObjectId subAsmId in assemblyGroup.GetSubassemblyIds())
                                    {
                                        Subassembly subAsm = (Subassembly)dbTran.GetObject(subAsmId, OpenMode.ForRead);
                                        MLeader mLeader = new MLeader();
                                        mLeader.SetDatabaseDefaults(adCurDb);
                                        mLeader.ContentType = ContentType.MTextContent;
                                        MText mText = new MText();
                                        mText.SetDatabaseDefaults(adCurDb);
                                        mText.SetContentsRtf("[" + assemblyGroup.Name + "] " + subAsm.Name);
                                        // Subassemblies level with or right of the assembly
                                        // location get text 3 units right and 2 up, anchored at
                                        // its bottom left. Those to the left get text 8 units left
                                        // and 2 up, anchored at its bottom right. For an assembly
                                        // at X 100 and a subassembly origin at (110, 52), the text
                                        // sits at (113, 54).
                                        if (asmb.Location.X <= subAsm.Origin.X)
                                        {
                                            mText.Attachment = AttachmentPoint.BottomLeft;
                                            mText.Location = new Point3d(subAsm.Origin.X + 3, subAsm.Origin.Y + 2, 0);
                                        }
                                        else
                                        {
                                            mText.Attachment = AttachmentPoint.BottomRight;
                                            mText.Location = new Point3d(subAsm.Origin.X - 8, subAsm.Origin.Y + 2, 0);
                                        }
                                        mLeader.MText = mText;

                                        //Set leader point(s) using the subassembly's point
                                        mLeader.AddLeaderLine(subAsm.Origin);

                                        //Add the new object to the block table record and the transaction
                                        btr.AppendEntity(mLeader);
                                        dbTran.AddNewlyCreatedDBObject(mLeader, true);
                                    }
                                }
                            }
                        }
                        dbTran.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Creates a COGO point at each selected structure, with the structure's name as its
        /// description, numbering the points upward from a starting number the user chooses.
        /// </summary>
        [CommandMethod("GARDERA_SETPOINTSONSTRUCTURES")]
        public static void SetPointsOnStructures()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            Document adDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database adCurDb = adDoc.Database;
            Editor edAD = adDoc.Editor;
            CivilDocument civDoc = CivilApplication.ActiveDocument;
            // The create-points settings hold the next point number. The numbering loops below
            // rely on civDoc.CogoPoints.Add taking its number from NextPointNumber, which they set
            // before each Add.
            SettingsCmdCreatePoints spts = civDoc.Settings.GetSettings<SettingsCmdCreatePoints>();

            // The current next number is offered as the default for the starting-number prompt.
            int StartPointNumber = (int)spts.PointIdentity.NextPointNumber.Value;

            PromptSelectionOptions pSelOpt = new PromptSelectionOptions();
            SelectionFilter selFilter = new SelectionFilter(new TypedValue[] { new TypedValue((int)DxfCode.Start, "AECC_STRUCTURE") });
            PromptSelectionResult pSelRes = edAD.GetSelection(pSelOpt, selFilter);
            if (pSelRes.Status == PromptStatus.OK && pSelRes.Value.Count > 0)
            {
                PromptIntegerOptions prInt = new PromptIntegerOptions("\nStarting point number");
                prInt.AllowNegative = false;
                prInt.AllowZero = false;
                prInt.AllowNone = true;
                prInt.DefaultValue = StartPointNumber;

                bool validRange = false;
                // The prompt repeats until the settings accept the entered number. A number they
                // refuse shows a message box and asks again.
                while (!validRange)
                {
                    PromptIntegerResult prIntRes1 = edAD.GetInteger(prInt);
                    // Writing NextPointNumber throws when the number is not usable, and the user
                    // is asked again. A cancelled prompt ends the command with nothing written.
                    if (prIntRes1.Status != PromptStatus.OK) return;
                    // Writing the typed number into the settings is the check itself: if the write
                    // throws, validRange stays false.
                    try { spts.PointIdentity.NextPointNumber.Value = (uint)prIntRes1.Value; validRange = true; }
                    catch { MessageBox.Show("Please start with an unused number."); }

                    if (validRange && prIntRes1.Status == PromptStatus.OK && prIntRes1.Status != PromptStatus.None)
                    {
                        PromptKeywordOptions prKeyOpt = new PromptKeywordOptions("\nSkip Null Structures?");
                        prKeyOpt.Keywords.Add("Yes");
                        prKeyOpt.Keywords.Add("No");
                        // Pressing Enter takes Yes, which skips structures whose part description
                        // is exactly "Null Structure".
                        prKeyOpt.Keywords.Default = "Yes";
                        PromptResult prKeyRes1 = edAD.GetKeywords(prKeyOpt);
                        if (prKeyRes1.Status == PromptStatus.OK)
                        {
                            using (Transaction dbTran = adCurDb.TransactionManager.StartTransaction())
                            {
                                foreach (ObjectId objId in pSelRes.Value.GetObjectIds())
                                {
                                    Structure str = (Structure)dbTran.GetObject(objId, OpenMode.ForRead);
                                    // Any other structure always gets a point. A "Null Structure"
                                    // gets one only when the answer was No, and both branches run
                                    // the same numbering loop.
                                    if (str.PartDescription != "Null Structure")
                                    {
                                        // The loop tries at most up to number 999999. Each number
                                        // that cannot be set or added is passed over for the next
                                        // one, and after a success the next number moves to one
                                        // past the number actually assigned (when that number is
                                        // used already, the write is refused and the point is not
                                        // added a second time).
                                        for (uint k = spts.PointIdentity.NextPointNumber.Value; k < 1000000; k++)
                                        {
                                            // The number is set first, then the point is added at
                                            // the structure's location with its name as the
                                            // description. The point's actual number is then read
                                            // back, and the next number is set one past it. A
                                            // throw anywhere in the outer try moves on to k + 1.
                                            try { spts.PointIdentity.NextPointNumber.Value = k; ObjectId idCogo = civDoc.CogoPoints.Add(str.Location, str.Name, true);
                                                CogoPoint cogoPt = (CogoPoint)dbTran.GetObject(idCogo, OpenMode.ForRead);
                                                try { spts.PointIdentity.NextPointNumber.Value = cogoPt.PointNumber + 1; } catch { } break; }
                                            catch { }
                                        }
                                    }
                                    else if (prKeyRes1.StringResult == "No")
                                    {
                                        for (uint k = spts.PointIdentity.NextPointNumber.Value; k < 1000000; k++)
                                        {
                                            try { spts.PointIdentity.NextPointNumber.Value = k; ObjectId idCogo = civDoc.CogoPoints.Add(str.Location, str.Name, true);
                                                CogoPoint cogoPt = (CogoPoint)dbTran.GetObject(idCogo, OpenMode.ForRead);
                                                try { spts.PointIdentity.NextPointNumber.Value = cogoPt.PointNumber + 1; } catch { } break; }
                                            catch { }
                                        }
                                    }
                                }

                                // One commit covers the points of all structures.
                                dbTran.Commit();
                            }
                        }

                    }

                }
            }
        }

        /// <summary>
        /// Merges one corridor into another by copying its baselines, regions and subassembly
        /// targets into the main corridor and then rebuilding the main corridor. The second
        /// corridor is read and left as it is.
        /// </summary>
        [CommandMethod("GARDERA_MERGECORRIDORS")]
        public static void MergeCorridors()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            Document adDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database adCurDb = adDoc.Database;
            Editor edAD = adDoc.Editor; CivilDocument civDoc = CivilApplication.ActiveDocument;

            ObjectId idBaseMain = ObjectId.Null;
            ObjectId idTempMain = ObjectId.Null;

            PromptEntityOptions pEntOpt = new PromptEntityOptions("\nSelect Main Corridor");
            pEntOpt.SetRejectMessage("\nObject must be a Corridor.");
            pEntOpt.AddAllowedClass(typeof(Corridor), true);
            pEntOpt.AllowNone = true;
            PromptEntityResult pEntRes = edAD.GetEntity(pEntOpt);
            // Enter is allowed by AllowNone and returns None, which ends the command, as does a
            // cancel. Only an OK pick continues.
            if (pEntRes.Status == PromptStatus.OK && pEntRes.Status != PromptStatus.None)
            {
                idBaseMain = pEntRes.ObjectId;
                PromptEntityOptions pEntOpt2 = new PromptEntityOptions("\nSelect Corridor to be merged");
                pEntOpt2.SetRejectMessage("\nObject must be a Corridor.");
                pEntOpt2.AddAllowedClass(typeof(Corridor), true);
                pEntOpt2.AllowNone = true;
                PromptEntityResult pEntRes2 = edAD.GetEntity(pEntOpt2);

                if (pEntRes2.Status == PromptStatus.OK && pEntRes2.Status != PromptStatus.None)
                {
                    idTempMain = pEntRes2.ObjectId;
                    // Picking the same corridor twice ends the command silently.
                    if (idBaseMain != idTempMain)
                    {
                        using (Transaction dbTran = adCurDb.TransactionManager.StartTransaction())
                        {
                            // Both corridors are opened for write, but only the main one gains
                            // baselines or regions here.
                            Corridor baseMainCorridor = (Corridor)dbTran.GetObject(idBaseMain, OpenMode.ForWrite);
                            Corridor tempMainCorridor = (Corridor)dbTran.GetObject(idTempMain, OpenMode.ForWrite);
                            BaselineCollection baselinesBase = baseMainCorridor.Baselines;
                            BaselineCollection baselinesTemp = tempMainCorridor.Baselines;
                            foreach (Baseline baseTemp in baselinesTemp)
                            {
                                    // Two baselines count as the same only when neither follows a
                                    // feature line and both use the same alignment. In that case
                                    // regions are added to the first such base baseline instead of
                                    // creating a new one; otherwise the baseline is added once.
                                    Baseline baseBaseline = baselinesBase.Cast<Baseline>().FirstOrDefault(b => !b.IsFeatureLineBased() && !baseTemp.IsFeatureLineBased() && b.AlignmentId == baseTemp.AlignmentId);
                                    bool sameBaseline = baseBaseline != null;
                                    if (!sameBaseline)
                                    {
                                        // A baseline with no match in the main corridor is added
                                        // with the same name, alignment and profile.
                                        Baseline newBaseline = baselinesBase.Add(baseTemp.Name, baseTemp.AlignmentId, baseTemp.ProfileId);
                                        foreach (BaselineRegion baseTempRegion in baseTemp.BaselineRegions)
                                        {
                                            // Each region is recreated with the same name,
                                            // assembly and station range. Its targets start out as
                                            // the new region's own and are overwritten by matching
                                            // entries below.
                                            BaselineRegion baseBaselineRegion = newBaseline.BaselineRegions.Add(baseTempRegion.Name, baseTempRegion.AssemblyId, baseTempRegion.StartStation, baseTempRegion.EndStation);
                                            SubassemblyTargetInfoCollection newTargetCollection = baseBaselineRegion.GetTargets();
                                            foreach (SubassemblyTargetInfo tsubInfo in baseTempRegion.GetTargets())
                                            {
                                                // Targets are matched on assembly group name plus
                                                // subassembly name. A target in the new region with
                                                // no such match keeps what it had.
                                                foreach (SubassemblyTargetInfo nSubInfo in newTargetCollection)
                                                {
                                                    if (tsubInfo.AssemblyGroupName == nSubInfo.AssemblyGroupName && tsubInfo.SubassemblyName == nSubInfo.SubassemblyName) { nSubInfo.TargetIds = tsubInfo.TargetIds; }
                                                }
                                            }
                                            // SetTargets applies the edited collection to the new
                                            // region.
                                            baseBaselineRegion.SetTargets(newTargetCollection);
                                        }
                                    }
                                    else
                                    {
                                        foreach (BaselineRegion baseTempRegion in baseTemp.BaselineRegions)
                                        {
                                            // The matching baseline in the main corridor receives
                                            // the regions with the same copy and target rules as
                                            // the branch above, and no new baseline is added.
                                            BaselineRegion baseBaselineRegion = baseBaseline.BaselineRegions.Add(baseTempRegion.Name, baseTempRegion.AssemblyId, baseTempRegion.StartStation, baseTempRegion.EndStation);
                                            SubassemblyTargetInfoCollection newTargetCollection = baseBaselineRegion.GetTargets();
                                            foreach (SubassemblyTargetInfo tsubInfo in baseTempRegion.GetTargets())
                                            {
                                                foreach (SubassemblyTargetInfo nSubInfo in newTargetCollection)
                                                {
                                                    if (tsubInfo.AssemblyGroupName == nSubInfo.AssemblyGroupName && tsubInfo.SubassemblyName == nSubInfo.SubassemblyName) { nSubInfo.TargetIds = tsubInfo.TargetIds; }
                                                }
                                            }
                                            baseBaselineRegion.SetTargets(newTargetCollection);
                                        }
                                    }
                            }

                            //rebuild base corridor
                            baseMainCorridor.Rebuild();
                            // The rebuild comes before the commit, so the committed corridor
                            // already reflects the new baselines and regions.
                            dbTran.Commit();
                        }
                    }
                }


            }
        }

        /// <summary>
        /// Changes the color of the layer of a picked nested object. With a viewport id available,
        /// the change is a layer override for that viewport; otherwise the layer's own color
        /// changes.
        /// </summary>
        [CommandMethod("GARDERA_VPCOLOR")]
        public static void GARDERA_ViewportColor()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            Document adDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database adCurDb = adDoc.Database;
            Editor edAD = adDoc.Editor;

            PromptNestedEntityOptions pNestEntOp = new PromptNestedEntityOptions("\nSelect nested object");
            // A nested pick can reach an entity inside a block reference, and the layer changed is
            // that entity's own layer, not the block reference's.
            PromptNestedEntityResult pNestEntRes = edAD.GetNestedEntity(pNestEntOp);
            if (pNestEntRes.Status == PromptStatus.OK)
            {
                Autodesk.AutoCAD.Windows.ColorDialog colDlg = new Autodesk.AutoCAD.Windows.ColorDialog();
                if (colDlg.ShowDialog() == DialogResult.OK)
                {
                    Autodesk.AutoCAD.Colors.Color color = colDlg.Color;
                    using (Transaction dbTran = adCurDb.TransactionManager.StartTransaction())
                    {
                        Entity ent = (Entity)dbTran.GetObject(pNestEntRes.ObjectId, OpenMode.ForWrite);
                        // The Viewport cast below requires that this id name a Viewport entity.
                        // The override is then set only for that viewport's layer properties.
                        ObjectId vpId = edAD.CurrentViewportObjectId;
                        if (vpId != ObjectId.Null)
                        {
                            Viewport vp = (Viewport)dbTran.GetObject(vpId, OpenMode.ForWrite);
                            LayerTableRecord lyr = (LayerTableRecord)dbTran.GetObject(ent.LayerId, OpenMode.ForWrite);
                            LayerViewportProperties vpOverrides = lyr.GetViewportOverrides(vp.ObjectId);
                            vpOverrides.Color = color;
                        }
                        else
                        {
                            ((LayerTableRecord)dbTran.GetObject(ent.LayerId, OpenMode.ForWrite)).Color = color;
                        }
                        dbTran.Commit();
                    }
                    // Regen redraws the display after the commit, so the new color shows at once.
                    edAD.Regen();
                }
            }
        }

        /// <summary>
        /// Finds the lowest and highest triangle vertices of a TIN surface, prints their
        /// coordinates, and places a surface elevation label at each.
        /// </summary>
        [CommandMethod("GARDERA_MARKSURFHILO")]
        public static void GARDERA_MarkSurfaceHighLow()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            Document adDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database adCurDb = adDoc.Database;
            Editor edAD = adDoc.Editor;

            // The searches start beyond any elevation, so only a surface without triangles
            // reports that no low or high point was found.
            double elevLow = double.MaxValue;
            Point3d pointLow = new Point3d(0, 0, 0);
            double elevHigh = double.MinValue; // high pt z
            Point3d pointHigh = new Point3d(0, 0, 0); // high pt point3d

            PromptEntityOptions pEntOpt = new PromptEntityOptions("\nSelect TIN Surface");
            pEntOpt.SetRejectMessage("\nObject must be an AECC_TIN_SURFACE");
            pEntOpt.AddAllowedClass(typeof(TinSurface), true);
            PromptEntityResult pEntRes = edAD.GetEntity(pEntOpt);

            if (pEntRes.Status == PromptStatus.OK)
            {
                using (Transaction dbTran = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                {
                    BlockTable bT = (BlockTable)dbTran.GetObject(adCurDb.BlockTableId, OpenMode.ForWrite);
                    BlockTableRecord bTR = (BlockTableRecord)dbTran.GetObject(bT[BlockTableRecord.ModelSpace], OpenMode.ForWrite);

                    TinSurface tinSurf = (TinSurface)dbTran.GetObject(pEntRes.ObjectId, OpenMode.ForRead);
                    TinSurfaceTriangleCollection tinSurfColl = tinSurf.Triangles;

                    // All three vertices of every triangle are compared. Shared vertices are
                    // checked more than once, which cannot change the minimum. Strict less-than
                    // keeps the first vertex reached among equal lows.
                    foreach (TinSurfaceTriangle tinSurfTriangle in tinSurfColl)
                    {
                        if (tinSurfTriangle.Vertex1.Location.Z < elevLow) { elevLow = tinSurfTriangle.Vertex1.Location.Z; pointLow = tinSurfTriangle.Vertex1.Location; }
                        if (tinSurfTriangle.Vertex2.Location.Z < elevLow) { elevLow = tinSurfTriangle.Vertex2.Location.Z; pointLow = tinSurfTriangle.Vertex2.Location; }
                        if (tinSurfTriangle.Vertex3.Location.Z < elevLow) { elevLow = tinSurfTriangle.Vertex3.Location.Z; pointLow = tinSurfTriangle.Vertex3.Location; }
                    }
                    if (elevLow == double.MaxValue) { edAD.WriteMessage("\nLow Point not found."); }
                    else
                    {
                        edAD.WriteMessage("\nLow Point X,Y found at: " + pointLow.X.ToString() + "," + pointLow.Y.ToString());
                        edAD.WriteMessage("\nLow Point Elevation: " + pointLow.Z.ToString());

                        // The label is created on the picked surface at the low point's X and Y.
                        SurfaceElevationLabel.Create(pEntRes.ObjectId, new Point2d(pointLow.X, pointLow.Y));
                    }

                    // A second pass over the same triangles finds the high point the same way,
                    // using greater-than.
                    foreach (TinSurfaceTriangle tinSurfTriangle in tinSurfColl)
                    {
                        if (tinSurfTriangle.Vertex1.Location.Z > elevHigh) { elevHigh = tinSurfTriangle.Vertex1.Location.Z; pointHigh = tinSurfTriangle.Vertex1.Location; }
                        if (tinSurfTriangle.Vertex2.Location.Z > elevHigh) { elevHigh = tinSurfTriangle.Vertex2.Location.Z; pointHigh = tinSurfTriangle.Vertex2.Location; }
                        if (tinSurfTriangle.Vertex3.Location.Z > elevHigh) { elevHigh = tinSurfTriangle.Vertex3.Location.Z; pointHigh = tinSurfTriangle.Vertex3.Location; }
                    }
                    if (elevHigh == double.MinValue) { edAD.WriteMessage("\nHigh Point not found."); }
                    else
                    {
                        edAD.WriteMessage("\nHigh Point X,Y found at: " + pointHigh.X.ToString() + "," + pointHigh.Y.ToString());
                        edAD.WriteMessage("\nHigh Point Elevation: " + pointHigh.Z.ToString());

                        SurfaceElevationLabel.Create(pEntRes.ObjectId, new Point2d(pointHigh.X, pointHigh.Y));
                    }

                    dbTran.Commit();
                }
            }

        }

        /// <summary>
        /// Removes the picked segment of a survey figure. The figure's base curve is split at the
        /// pick, the split vertex is dropped from each piece, the pieces become 3D polylines, and
        /// the figure is erased.
        /// </summary>
        [CommandMethod("GARDERA_REMOVEFIGSEGMENT")]
        public static void GARDERA_RemoveFigureSegment()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            Document adDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database adCurDb = adDoc.Database;
            Editor edAD = adDoc.Editor;

            PromptEntityOptions pEntOpt = new PromptEntityOptions("\nSelect Survey Figure");
            pEntOpt.SetRejectMessage("\nPlease select a Survey Figure");
            pEntOpt.AddAllowedClass(typeof(SurveyFigure), true);
            PromptEntityResult pEntRes = edAD.GetEntity(pEntOpt);

            if (pEntRes.Status == PromptStatus.OK)
            {
                using (Transaction dbTran = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                {
                    BlockTable bT = (BlockTable)dbTran.GetObject(adCurDb.BlockTableId, OpenMode.ForWrite);
                    BlockTableRecord bTR = (BlockTableRecord)dbTran.GetObject(bT[BlockTableRecord.ModelSpace], OpenMode.ForWrite);

                    SurveyFigure sFig = (SurveyFigure)dbTran.GetObject(pEntRes.ObjectId, OpenMode.ForWrite);
                    ObjectId oIdLayer = sFig.LayerId;

                    // The pick is projected onto the figure along Z, so a pick slightly off the
                    // line still gives a point on it. The false flag keeps the result within the
                    // figure's ends.
                    Point3d offsetPoint = sFig.GetClosestPointTo(pEntRes.PickedPoint, Vector3d.ZAxis, false);

                    Point3dCollection point3dCol = new Point3dCollection { offsetPoint };
                    // The code takes dbCol[0] as the piece before the split and dbCol[1] as the
                    // piece after it. For a figure A, B, C, D picked at P between B and C, the
                    // pieces run A, B, P and P, C, D.
                    DBObjectCollection dbCol = sFig.BaseCurve.GetSplitCurves(point3dCol);

                    Polyline3d poly0 = (Polyline3d)dbCol[1];
                    bTR.AppendEntity(poly0);
                    dbTran.AddNewlyCreatedDBObject(poly0, true);
                    ObjectIdCollection pvIdColl0 = new ObjectIdCollection();
                    // Vertex ids are collected only after the polyline is in the database and the
                    // transaction, since they are read from the new object.
                    foreach (ObjectId v0 in poly0)
                    {
                        pvIdColl0.Add(v0);
                    }
                    // The vertex at the split is removed when more than two vertices would
                    // remain; a piece of two vertices lies wholly on the picked segment and is
                    // erased.
                    if (pvIdColl0.Count > 2)
                    {
                        // On the piece after the split, the first vertex is the split point.
                        // Erasing it makes the piece start at the next vertex, so P, C, D becomes
                        // C, D. A pick between A and B leaves A, P, which has two vertices and is
                        // erased.
                        PolylineVertex3d pvx0 = (PolylineVertex3d)dbTran.GetObject(pvIdColl0[0], OpenMode.ForWrite);
                        pvx0.Erase();
                        // Only a kept piece moves to the figure's layer. The erased one needs
                        // none.
                        poly0.LayerId = oIdLayer;
                    }
                    else { poly0.Erase(); }

                    Polyline3d poly1 = (Polyline3d)dbCol[0];
                    bTR.AppendEntity(poly1);
                    dbTran.AddNewlyCreatedDBObject(poly1, true);
                    ObjectIdCollection pvIdColl1 = new ObjectIdCollection();
                    foreach (ObjectId v1 in poly1)
                    {
                        pvIdColl1.Add(v1);
                    }
                    if (pvIdColl1.Count > 2)
                    {
                        // On the piece before the split, the split point is the last vertex.
                        // Erasing it ends the piece at the vertex before the picked segment, so A,
                        // B, P becomes A, B.
                        PolylineVertex3d pvx1 = (PolylineVertex3d)dbTran.GetObject(pvIdColl1[pvIdColl1.Count - 1], OpenMode.ForWrite);
                        pvx1.Erase();
                        poly1.LayerId = oIdLayer;
                    }
                    else { poly1.Erase(); }
                    // The figure itself is erased, and what stays behind is plain 3D polylines,
                    // not survey figures.
                    sFig.Erase();
                    dbTran.Commit();
                }
            }
        }

        /// <summary>
        /// Sets the elevation of every PI of the selected survey figures to zero through their COM
        /// feature-line interface.
        /// </summary>
        [CommandMethod("GARDERA_FLATTENFIG")]
        public static void GARDERA_FlattenFigures()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            Document adDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database adCurDb = adDoc.Database;
            Editor edAD = adDoc.Editor;

            PromptSelectionOptions pSelOpt = new PromptSelectionOptions();
            TypedValue[] filterList = new TypedValue[] { new TypedValue((int)DxfCode.Start, "AECC_SVFIGURE") };
            SelectionFilter selFilter = new SelectionFilter(filterList);
            PromptSelectionResult pSelRes = edAD.GetSelection(pSelOpt, selFilter);
            if (pSelRes.Status == PromptStatus.OK)
            {
                using (Transaction dbTran = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                {
                    foreach (SelectedObject selObj in pSelRes.Value)
                    {
                        SurveyFigure sFig = (SurveyFigure)dbTran.GetObject(selObj.ObjectId, OpenMode.ForRead);
                        // The managed figure is opened only for read. The elevation changes go
                        // through the COM object it exposes.
                        IAeccLandFeatureLine acLdFtLn = (IAeccLandFeatureLine)sFig.AcadObject;
                        double[] tempPoints = (double[])acLdFtLn.GetPoints(AeccLandFeatureLinePointType.aeccLandFeatureLinePointPI);
                        int startPos = 0;

                        // The array holds X, Y, Z triples, so point i starts at index 3i. For six
                        // values, i runs 0 and 1 and reads indices 0 to 2 and then 3 to 5.
                        for (int i = 0; i <= tempPoints.Length / 3 - 1; i++)
                        {
                            startPos = 3 * i;
                            double zVal = 0;
                            double[] newPoint = new double[3] { tempPoints[startPos], tempPoints[startPos + 1], zVal };
                            // Each PI keeps its X and Y and gets Z 0. Only PI points are
                            // requested, so no other point type of the figure is read here.
                            acLdFtLn.SetPointElevation(newPoint);
                        }

                    }
                    dbTran.Commit();
                }
            }
        }

        /// <summary>
        /// Lets the user pick one lightweight polyline and hands its id to FrmPlantSpacing, which
        /// opens modally.
        /// </summary>
        [CommandMethod("GARDERA_PLANTSPACING", CommandFlags.Modal)]
        public static void GARDERA_CalcPlantSpacing()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            Document adDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Editor edAD = adDoc.Editor;
            PromptEntityOptions pEntOpt = new PromptEntityOptions("\nSelect Polyline to be planted");
            pEntOpt.SetRejectMessage("\nObject must be a LWPOLYLINE.");
            pEntOpt.AddAllowedClass(typeof(Polyline), true);
            PromptEntityResult pEntRes = edAD.GetEntity(pEntOpt);
            if (pEntRes.Status == PromptStatus.OK)
            {
                // The id is stored in a static field on the form class before the form is created,
                // and it remains set after the command ends.
                FrmPlantSpacing.oID = pEntRes.ObjectId;
                Autodesk.AutoCAD.ApplicationServices.Core.Application.ShowModalDialog(new FrmPlantSpacing());
            }
        }

        /// <summary>
        /// Selects, as the pickfirst set, every COGO point lying within a buffer distance of one
        /// polyline in plan.
        /// </summary>
        [CommandMethod("GARDERA_SELPLPNTS", CommandFlags.Modal)]
        public static void GARDERA_PlinePoints()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            Document adDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database adCurDb = adDoc.Database;
            Editor edAD = adDoc.Editor;

            PromptSelectionOptions pSelOpt = new PromptSelectionOptions()
            {
                MessageForAdding = "\nSelect 2D Polyline",
                SingleOnly = true
            };
            TypedValue[] typedVals = new TypedValue[] { new TypedValue((int)DxfCode.Start, "LWPOLYLINE") };
            SelectionFilter selFilter = new SelectionFilter(typedVals);
            PromptSelectionResult pSelRes = edAD.GetSelection(pSelOpt, selFilter);
            if (pSelRes.Status == PromptStatus.OK)
            {
                SelectionSet ss = pSelRes.Value;

                PromptDoubleOptions pDblOpt = new PromptDoubleOptions("\nEnter buffer distance");
                // The default buffer is 0, which keeps only points that lie exactly on the
                // polyline in plan.
                pDblOpt.DefaultValue = 0;
                PromptDoubleResult pDblRes = edAD.GetDouble(pDblOpt);

                if (pDblRes.Status == PromptStatus.OK)
                {
                    double bufferDist = pDblRes.Value;

                    SelectionFilter selFilter1 = new SelectionFilter(new TypedValue[] { new TypedValue((int)DxfCode.Start, "AECC_COGO_POINT") });
                    // SelectAll collects every COGO point in the drawing, not only the visible
                    // ones. Value is null when there are none, and then none is selected.
                    SelectionSet ss1 = edAD.SelectAll(selFilter1).Value;
                    ObjectIdCollection oIdCol = new ObjectIdCollection();
                    using (Transaction dbTran = adCurDb.TransactionManager.StartTransaction())
                    {
                        Polyline pl = (Polyline)dbTran.GetObject(ss[0].ObjectId, OpenMode.ForRead);

                        for (int i = 0; ss1 != null && i < ss1.Count; i++)
                        {
                            CogoPoint cPoint = (CogoPoint)dbTran.GetObject(ss1[i].ObjectId, OpenMode.ForWrite);
                            // The point is dropped to Z 0, its nearest point on the polyline is
                            // found without extension, and only X and Y enter the distance. A
                            // point at (3, 4) whose nearest polyline point is (0, 0) is 5 away, so
                            // it is kept for any buffer of 5 or more.
                            Point3d tmpPt1 = new Point3d(cPoint.Location.X, cPoint.Location.Y, 0);
                            Point3d tmpPt2 = pl.GetClosestPointTo(tmpPt1, false);
                            double dist = Math.Sqrt(((tmpPt1.X - tmpPt2.X) * (tmpPt1.X - tmpPt2.X)) + ((tmpPt1.Y - tmpPt2.Y) * (tmpPt1.Y - tmpPt2.Y)));
                            if (dist <= bufferDist) { oIdCol.Add(ss1[i].ObjectId); }
                        }
                        dbTran.Commit();
                    }

                    ObjectId[] pointIds = new ObjectId[oIdCol.Count];
                    for (int i = 0; i < oIdCol.Count; i++) { pointIds[i] = oIdCol[i]; }
                    // The matching points become the implied selection, so a command started next
                    // acts on them.
                    edAD.SetImpliedSelection(pointIds);
                }
            }
        }

        /// <summary>
        /// Rotates each selected single-line text to follow a picked line, arc, polyline or
        /// alignment. Readable angles are kept, and the user can then flip all the texts by 180
        /// degrees.
        /// </summary>
        [CommandMethod("GARDERA_ALIGNTXT", CommandFlags.Modal)] // Aligns Drawing Text with Corresponding Drawing Entity
        public static void GARDERA_AlignText()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            Document adDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database adCurDb = adDoc.Database;
            Editor edAD = adDoc.Editor;

            double rotationAngle = 0;
            Point3d lblPosition = new Point3d(0, 0, 0);

            PromptSelectionOptions pSelOpt = new PromptSelectionOptions();
            pSelOpt.MessageForAdding = "\nSelect TEXT Objects";
            pSelOpt.AllowDuplicates = false;
            SelectionFilter selFilter = new SelectionFilter(new TypedValue[] { new TypedValue((int)DxfCode.Start, "TEXT") });
            PromptSelectionResult pSelRes = edAD.GetSelection(pSelOpt, selFilter);
            if (pSelRes.Status == PromptStatus.OK)
            {
                if (pSelRes.Value.Count > 0)
                {
                    PromptEntityOptions pEntOpt1 = new PromptEntityOptions("Select LINE, ARC, LWPOLYLINE or ALIGNMENT");
                    pEntOpt1.SetRejectMessage("Object must be a LINE, ARC, LWPOLYLINE or ALIGNMENT.");
                    pEntOpt1.AddAllowedClass(typeof(Line), true);
                    pEntOpt1.AddAllowedClass(typeof(Arc), true);
                    pEntOpt1.AddAllowedClass(typeof(Polyline), true);
                    pEntOpt1.AddAllowedClass(typeof(Alignment), true);
                    PromptEntityResult pEntRes1 = edAD.GetEntity(pEntOpt1);
                    if (pEntRes1.Status == PromptStatus.OK)
                    {
                        using (Transaction dbTran = adCurDb.TransactionManager.StartTransaction())
                        {
                            foreach (SelectedObject selObj in pSelRes.Value)
                            {
                                DBText dbText = (DBText)dbTran.GetObject(selObj.ObjectId, OpenMode.ForWrite);
                                // Text whose alignment point has X and Y both 0 is treated as
                                // placed by Position. Any other text uses its alignment point as
                                // the anchor for the tangent lookup and for the rotation.
                                if (dbText.AlignmentPoint.X != 0 || dbText.AlignmentPoint.Y != 0)
                                {
                                    lblPosition = new Point3d(dbText.AlignmentPoint.X, dbText.AlignmentPoint.Y, dbText.AlignmentPoint.Z);
                                }
                                else { lblPosition = new Point3d(dbText.Position.X, dbText.Position.Y, dbText.Position.Z); }

                                // The angle depends on the picked object's DXF class. A LINE gives
                                // one angle for every text, while curves give the tangent nearest
                                // each text.
                                if (pEntRes1.ObjectId.ObjectClass.DxfName == "LINE")
                                {
                                    Line ln = (Line)dbTran.GetObject(pEntRes1.ObjectId, OpenMode.ForRead);
                                    rotationAngle = ln.Angle;
                                    // Line.Angle runs from 0 to 2π. An angle past π is turned back
                                    // by π so the text does not read upside down, so a line at 200
                                    // degrees gives 20 degrees.
                                    if (rotationAngle > Math.PI) { rotationAngle = rotationAngle - Math.PI; }
                                }
                                else if (pEntRes1.ObjectId.ObjectClass.DxfName == "LWPOLYLINE")
                                {
                                    Autodesk.AutoCAD.DatabaseServices.Polyline pl = (Autodesk.AutoCAD.DatabaseServices.Polyline)dbTran.GetObject(pEntRes1.ObjectId, OpenMode.ForRead);
                                    Point3d tmpPoint = new Point3d();
                                    // The true flag extends the polyline while finding the nearest
                                    // point, so text beyond an end takes the direction of the end
                                    // segment.
                                    tmpPoint = pl.GetClosestPointTo(lblPosition, true);
                                    Vector3d vTemp = pl.GetFirstDerivative(tmpPoint);
                                    Vector3d vX = Vector3d.XAxis;
                                    Vector3d vZ = Vector3d.ZAxis;
                                    // Measuring from the tangent to +X about −Z gives the
                                    // tangent's direction counterclockwise from +X, in the range 0
                                    // to 2π. A tangent along +Y gives π/2.
                                    rotationAngle = vTemp.GetAngleTo(vX, vZ.Negate());

                                    // Angles strictly between 90 and 270 degrees are turned by 180
                                    // so the text reads left to right. A tangent at 120 degrees
                                    // gives 300.
                                    if ((rotationAngle > (Math.PI / 2)) & (rotationAngle < (3 * Math.PI / 2))) { rotationAngle = rotationAngle + Math.PI; }
                                }
                                else if (pEntRes1.ObjectId.ObjectClass.DxfName == "ARC")
                                {
                                    Arc arc = (Arc)dbTran.GetObject(pEntRes1.ObjectId, OpenMode.ForRead);
                                    Point3d tmpPoint = arc.GetClosestPointTo(lblPosition, false);
                                    Vector3d vTemp = arc.GetFirstDerivative(tmpPoint);
                                    Vector3d vX = Vector3d.XAxis;
                                    Vector3d vZ = Vector3d.ZAxis;
                                    rotationAngle = vTemp.GetAngleTo(vX, vZ.Negate());

                                    if ((rotationAngle > (Math.PI / 2)) & (rotationAngle < (3 * Math.PI / 2))) { rotationAngle = rotationAngle + Math.PI; }
                                }
                                else if (pEntRes1.ObjectId.ObjectClass.DxfName == "AECC_ALIGNMENT")
                                {
                                    Alignment aln = (Alignment)dbTran.GetObject(pEntRes1.ObjectId, OpenMode.ForRead);
                                    Point3d tmpPoint = new Point3d();
                                    tmpPoint = aln.GetClosestPointTo(lblPosition, true);
                                    Vector3d vTemp = aln.GetFirstDerivative(tmpPoint);
                                    Vector3d vX = Vector3d.XAxis;
                                    Vector3d vZ = Vector3d.ZAxis;
                                    rotationAngle = vTemp.GetAngleTo(vX, vZ.Negate());

                                    if ((rotationAngle > (Math.PI / 2)) & (rotationAngle < (3 * Math.PI / 2))) { rotationAngle = rotationAngle + Math.PI; }
                                }
                                Matrix3d mtx;

                                // The text turns by the difference from its current rotation,
                                // about the same anchor used above, so it ends at the target
                                // angle. Text at 10 degrees aimed at 30 turns by 20.
                                if (dbText.AlignmentPoint.X == 0 && dbText.AlignmentPoint.Y == 0) { mtx = Matrix3d.Rotation(rotationAngle - dbText.Rotation, Vector3d.ZAxis, dbText.Position); }
                                else
                                { mtx = Matrix3d.Rotation(rotationAngle - dbText.Rotation, Vector3d.ZAxis, dbText.AlignmentPoint); }

                                dbText.TransformBy(mtx);
                            }

                            dbTran.Commit();

                        }
                        // The reverse prompt runs after the first transaction has committed.
                        // Answering No or cancelling keeps the alignment already done.
                        PromptKeywordOptions pKeyOpt = new PromptKeywordOptions("Reverse Label Directions?");
                        pKeyOpt.Keywords.Add("Yes");
                        pKeyOpt.Keywords.Add("No");
                        pKeyOpt.Keywords.Default = "No";
                        PromptResult pKeyRes = edAD.GetKeywords(pKeyOpt);
                        if (pKeyRes.Status == PromptStatus.OK && pKeyRes.StringResult == "Yes")
                        {
                            using (Transaction dbTran = adCurDb.TransactionManager.StartTransaction())
                            {
                                foreach (SelectedObject selObj in pSelRes.Value)
                                {
                                    DBText dbText = (DBText)dbTran.GetObject(selObj.ObjectId, OpenMode.ForWrite);
                                    Point3d lblPosition1;
                                    if (dbText.AlignmentPoint.X == 0 && dbText.AlignmentPoint.Y == 0) { lblPosition1 = dbText.Position; }
                                    else
                                    { lblPosition1 = dbText.AlignmentPoint; }
                                    // Each text turns half a turn about its own anchor, so the
                                    // whole selection flips together.
                                    Matrix3d mtx = Matrix3d.Rotation(Math.PI, Vector3d.ZAxis, lblPosition1);
                                    dbText.TransformBy(mtx);
                                }
                                dbTran.Commit();
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Works like GARDERA_ALIGNTXT but for block references, rotating each block about its
        /// insertion point.
        /// </summary>
        [CommandMethod("GARDERA_ALIGNBLK", CommandFlags.Modal)]

        public static void GARDERA_AlignBlocks() // Aligns Blocks with Corresponding Drawing Entity
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            Document adDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database adCurDb = adDoc.Database;
            Editor edAD = adDoc.Editor;

            double rotationAngle = 0;

            PromptSelectionOptions pSelOpt = new PromptSelectionOptions();
            pSelOpt.MessageForAdding = "\nSelect Blocks";
            pSelOpt.AllowDuplicates = false;
            SelectionFilter selFilter = new SelectionFilter(new TypedValue[] { new TypedValue((int)DxfCode.Start, "INSERT") });
            PromptSelectionResult pSelRes = edAD.GetSelection(pSelOpt, selFilter);
            if (pSelRes.Status == PromptStatus.OK)
            {
                if (pSelRes.Value.Count > 0)
                {
                    PromptEntityOptions pEntOpt1 = new PromptEntityOptions("Select LINE, LWPOLYLINE or ALIGNMENT");
                    pEntOpt1.SetRejectMessage("Object must be a LINE, LWPOLYLINE or ALIGNMENT.");
                    pEntOpt1.AddAllowedClass(typeof(Line), true);
                    pEntOpt1.AddAllowedClass(typeof(Autodesk.AutoCAD.DatabaseServices.Polyline), true);
                    pEntOpt1.AddAllowedClass(typeof(Alignment), true);
                    PromptEntityResult pEntRes1 = edAD.GetEntity(pEntOpt1);
                    if (pEntRes1.Status == PromptStatus.OK)
                    {
                        using (Transaction dbTran = adCurDb.TransactionManager.StartTransaction())
                        {
                            foreach (SelectedObject selObj in pSelRes.Value)
                            {
                                Autodesk.AutoCAD.DatabaseServices.BlockReference blkRef = (Autodesk.AutoCAD.DatabaseServices.BlockReference)dbTran.GetObject(selObj.ObjectId, OpenMode.ForWrite);
                                // The tangent is looked up nearest the insertion point. Unlike the
                                // text command, ARC is not offered here.
                                Point3d lblPosition = blkRef.Position;

                                if (pEntRes1.ObjectId.ObjectClass.DxfName == "LINE")
                                {
                                    Line ln = (Line)dbTran.GetObject(pEntRes1.ObjectId, OpenMode.ForRead);
                                    rotationAngle = ln.Angle;
                                    if (rotationAngle > Math.PI) { rotationAngle = rotationAngle - Math.PI; }
                                }
                                else if (pEntRes1.ObjectId.ObjectClass.DxfName == "LWPOLYLINE")
                                {
                                    Autodesk.AutoCAD.DatabaseServices.Polyline pl = (Autodesk.AutoCAD.DatabaseServices.Polyline)dbTran.GetObject(pEntRes1.ObjectId, OpenMode.ForRead);
                                    Point3d tmpPoint = new Point3d();
                                    tmpPoint = pl.GetClosestPointTo(lblPosition, true);
                                    Vector3d vTemp = pl.GetFirstDerivative(tmpPoint);
                                    Vector3d vX = Vector3d.XAxis;
                                    Vector3d vZ = Vector3d.ZAxis;
                                    rotationAngle = vTemp.GetAngleTo(vX, vZ.Negate());

                                    if ((rotationAngle > (Math.PI / 2)) & (rotationAngle < (3 * Math.PI / 2))) { rotationAngle = rotationAngle + Math.PI; }
                                }
                                else if (pEntRes1.ObjectId.ObjectClass.DxfName == "AECC_ALIGNMENT")
                                {
                                    Alignment aln = (Alignment)dbTran.GetObject(pEntRes1.ObjectId, OpenMode.ForRead);
                                    Point3d tmpPoint = new Point3d();
                                    tmpPoint = aln.GetClosestPointTo(lblPosition, true);
                                    Vector3d vTemp = aln.GetFirstDerivative(tmpPoint);

                                    Vector3d vX = Vector3d.XAxis;
                                    Vector3d vZ = Vector3d.ZAxis;
                                    rotationAngle = vTemp.GetAngleTo(vX, vZ.Negate());

                                    if ((rotationAngle > (Math.PI / 2)) & (rotationAngle < (3 * Math.PI / 2))) { rotationAngle = rotationAngle + Math.PI; }
                                }
                                // The block turns by the difference from its current rotation
                                // about its insertion point. A block at 0.2 rad aimed at 0.5 turns
                                // by 0.3.
                                Matrix3d mtx = Matrix3d.Rotation(rotationAngle - blkRef.Rotation, Vector3d.ZAxis, blkRef.Position);
                                blkRef.TransformBy(mtx);
                            }

                            dbTran.Commit();

                        }
                        PromptKeywordOptions pKeyOpt = new PromptKeywordOptions("Reverse Block Rotations?");
                        pKeyOpt.Keywords.Add("Yes");
                        pKeyOpt.Keywords.Add("No");
                        pKeyOpt.Keywords.Default = "No";
                        PromptResult pKeyRes = edAD.GetKeywords(pKeyOpt);
                        // Yes flips every selected block by π about its insertion point, in a
                        // transaction of its own.
                        if (pKeyRes.Status == PromptStatus.OK && pKeyRes.StringResult == "Yes")
                        {
                            using (Transaction dbTran = adCurDb.TransactionManager.StartTransaction())
                            {
                                foreach (SelectedObject selObj in pSelRes.Value)
                                {
                                    Autodesk.AutoCAD.DatabaseServices.BlockReference blkRef = (Autodesk.AutoCAD.DatabaseServices.BlockReference)dbTran.GetObject(selObj.ObjectId, OpenMode.ForWrite);
                                    Point3d lblPosition = blkRef.Position;
                                    Matrix3d mtx = Matrix3d.Rotation(Math.PI, Vector3d.ZAxis, lblPosition);
                                    blkRef.TransformBy(mtx);
                                }
                                dbTran.Commit();
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Places a single-line text of each selected point's elevation at the point. The text is
        /// sized from a paper height and the annotation scale and shifted sideways using the digit
        /// counts on either side of the decimal point.
        /// </summary>
        [CommandMethod("GARDERA_SPOTLABELS", CommandFlags.Modal)]
        public static void GARDERA_SpotLabels()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            Document adDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database adCurDb = adDoc.Database;
            Editor edAD = adDoc.Editor;
            // The reciprocal of the annotation scale turns a paper height into drawing units. At a
            // scale of 0.02, a paper height of 0.08 becomes 4.
            double constScale = 1 / adCurDb.Cannoscale.Scale;

            PromptSelectionOptions pSelOpt = new PromptSelectionOptions();
            pSelOpt.MessageForAdding = "\nSelect COGO Points";
            pSelOpt.AllowDuplicates = false;
            SelectionFilter selFilter = new SelectionFilter(new TypedValue[] { new TypedValue((int)DxfCode.Start, "AECC_COGO_POINT") });
            PromptSelectionResult pSelRes = edAD.GetSelection(pSelOpt, selFilter);
            if (pSelRes.Status == PromptStatus.OK && pSelRes.Value.Count > 0)
            {
                PromptKeywordOptions pKeyOpt = new PromptKeywordOptions("\nPrecision");
                pKeyOpt.Keywords.Add("0"); pKeyOpt.Keywords.Add("1"); pKeyOpt.Keywords.Add("2"); pKeyOpt.Keywords.Add("3");
                pKeyOpt.Keywords.Default = "2";
                PromptResult pKeyRes = edAD.GetKeywords(pKeyOpt);

                if (pKeyRes.Status == PromptStatus.OK)
                {
                    // The chosen keyword becomes the digit count of a fixed-point format. Choosing
                    // 2 gives {0:F2}, so 123.456 prints as 123.46.
                    string formatter = "{0:F" + pKeyRes.StringResult + "}";

                    PromptStringOptions pStrOpt = new PromptStringOptions("\nEnter suffix or . for none");
                    pStrOpt.DefaultValue = ".";
                    pStrOpt.AllowSpaces = true;
                    PromptResult pStrOptRes = edAD.GetString(pStrOpt);

                    if (pStrOptRes.Status == PromptStatus.OK)
                    {
                        string strLabel = "";
                        // A single period means no suffix. Any other reply is appended after the
                        // number exactly as typed, spaces included.
                        if (pStrOptRes.StringResult != "."){strLabel = pStrOptRes.StringResult;}

                        PromptDoubleOptions prDblOpt1 = new PromptDoubleOptions("\nEnter paper text height");
                        prDblOpt1.AllowNegative = false;
                        prDblOpt1.AllowZero = false;
                        prDblOpt1.DefaultValue = 0.08;
                        PromptDoubleResult pDblRes1 = edAD.GetDouble(prDblOpt1);

                        if (pDblRes1.Status == PromptStatus.OK)
                        {
                            using (Transaction dbTran = adCurDb.TransactionManager.StartTransaction())
                            {
                                BlockTable bt = (BlockTable)dbTran.GetObject(adCurDb.BlockTableId, OpenMode.ForRead);
                                BlockTableRecord btr = (BlockTableRecord)dbTran.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);

                                char[] splitter = new char[] { '.' };

                                foreach (SelectedObject selObj in pSelRes.Value)
                                {
                                    CogoPoint cogoPoint = (CogoPoint)dbTran.GetObject(selObj.ObjectId, OpenMode.ForWrite);
                                    DBText dbText = new DBText();
                                    dbText.SetDatabaseDefaults();
                                    string sLabel = string.Format(formatter, cogoPoint.Elevation); // true elevation as double
                                    sLabel = sLabel + strLabel;
                                    dbText.TextString = sLabel;

                                    // BaseCenter justification places the text by its alignment
                                    // point, centered in X on that point.
                                    dbText.Justify = AttachmentPoint.BaseCenter;
                                    dbText.Height = pDblRes1.Value * constScale;

                                    // Only the characters before and after the first period are
                                    // counted, and a suffix counts toward the right side. One
                                    // character is taken as 0.55 times the text height wide.
                                    string[] splitExisting = sLabel.Split(splitter);                                
                                    int endLeft = splitExisting[0].Length;
                                    int endRight = splitExisting.Length > 1 ? splitExisting[1].Length : 0;
                                    double strLength = pDblRes1.Value * 0.55 * constScale * sLabel.Length;
                                    // The shift is the difference of the two counts as a share of
                                    // the estimated width. For "123.46" at height 0.08 and
                                    // reciprocal scale 1, the width is 0.08 × 0.55 × 6 = 0.264,
                                    // the share is 1 of 6, so the text moves 0.044 left, toward
                                    // the longer integer side.
                                    double charJustification = (Convert.ToDouble(Math.Abs(endRight - endLeft)) / sLabel.Length) * strLength;
                                    double adjPositionX = cogoPoint.Easting;

                                    if (endRight > endLeft) {adjPositionX = adjPositionX + charJustification;}
                                    if (endRight < endLeft) { adjPositionX = adjPositionX - charJustification; }
                                    // The text sits at the point's elevation, so it lies at the
                                    // point in 3D.
                                    dbText.AlignmentPoint = new Point3d((adjPositionX), cogoPoint.Northing, cogoPoint.Elevation);

                                    btr.AppendEntity(dbText);
                                    dbTran.AddNewlyCreatedDBObject(dbText, true);
                                }

                                dbTran.Commit();

                            }
                        }
                    }
                }
            }
        }
                            
        /// <summary>
        /// Rotates the labels, and optionally the markers, of selected COGO points to follow a
        /// picked line, polyline or arc. The user can then reverse all of them by π.
        /// </summary>
        [CommandMethod("GARDERA_ALIGNPTS", CommandFlags.Modal)]
        public static void GARDERA_AlignCivilPoints()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            Document adDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database adCurDb = adDoc.Database;
            Editor edAD = adDoc.Editor;

            double rotationAngle = 0.0;

            PromptSelectionOptions pSelOpt = new PromptSelectionOptions();
            pSelOpt.MessageForAdding = "\nSelect COGO Points";
            pSelOpt.AllowDuplicates = false;
            SelectionFilter selFilter = new SelectionFilter(new TypedValue[] { new TypedValue((int)DxfCode.Start, "AECC_COGO_POINT") });
            PromptSelectionResult pSelRes = edAD.GetSelection(pSelOpt, selFilter);

            if (pSelRes.Status == PromptStatus.OK && pSelRes.Value.Count > 0)
            {
                PromptEntityOptions pEntOpt1 = new PromptEntityOptions("Select LINE, LWPOLYLINE or ARC");
                pEntOpt1.SetRejectMessage("Object must be a LINE, LWPOLYLINE or ARC.");
                pEntOpt1.AddAllowedClass(typeof(Line), true);
                pEntOpt1.AddAllowedClass(typeof(Autodesk.AutoCAD.DatabaseServices.Polyline), true);
                pEntOpt1.AddAllowedClass(typeof(Autodesk.AutoCAD.DatabaseServices.Arc), true);
                PromptEntityResult pEntRes1 = edAD.GetEntity(pEntOpt1);
                if (pEntRes1.Status == PromptStatus.OK)
                {
                    bool rotatePointMarker = true;

                    PromptKeywordOptions pKeyOpt = new PromptKeywordOptions("\nRotate Point Marker?");
                    pKeyOpt.Keywords.Add("Yes");
                    pKeyOpt.Keywords.Add("No");
                    pKeyOpt.Keywords.Default = "Yes";
                    PromptResult pKeyRes = edAD.GetKeywords(pKeyOpt);
                    // Only an explicit No turns marker rotation off. Yes, Enter on the default, or
                    // a cancelled prompt keep it on.
                    if (pKeyRes.StringResult == "No") { rotatePointMarker = false; }

                    using (Transaction dbTran = adCurDb.TransactionManager.StartTransaction())
                    {
                        foreach (SelectedObject selObj in pSelRes.Value)
                        {
                            CogoPoint cogoPt = (CogoPoint)dbTran.GetObject(selObj.ObjectId, OpenMode.ForWrite);
                            Point3d pointLocation = new Point3d(cogoPt.Easting, cogoPt.Northing, cogoPt.Elevation);

                            if (pEntRes1.ObjectId.ObjectClass.DxfName == "LINE")
                            {
                                Line ln = (Line)dbTran.GetObject(pEntRes1.ObjectId, OpenMode.ForRead);
                                rotationAngle = ln.Angle;
                                if (rotationAngle > Math.PI) { rotationAngle = rotationAngle - Math.PI; }
                            }
                            else if (pEntRes1.ObjectId.ObjectClass.DxfName == "LWPOLYLINE")
                            {
                                Autodesk.AutoCAD.DatabaseServices.Polyline pl = (Autodesk.AutoCAD.DatabaseServices.Polyline)dbTran.GetObject(pEntRes1.ObjectId, OpenMode.ForRead);
                                Point3d tmpPoint = new Point3d();
                                // Here the nearest point is found without extending the polyline,
                                // unlike the text and block commands.
                                tmpPoint = pl.GetClosestPointTo(pointLocation, false);
                                Vector3d vTemp = pl.GetFirstDerivative(tmpPoint);
                                Vector3d vX = Vector3d.XAxis;
                                Vector3d vZ = Vector3d.ZAxis;
                                rotationAngle = vTemp.GetAngleTo(vX, vZ.Negate());


                                if ((rotationAngle > (Math.PI / 2)) & (rotationAngle < (3 * Math.PI / 2))) { rotationAngle = rotationAngle + Math.PI; }

                            }
                            else if (pEntRes1.ObjectId.ObjectClass.DxfName == "ARC")
                            {
                                Autodesk.AutoCAD.DatabaseServices.Arc arc = (Autodesk.AutoCAD.DatabaseServices.Arc)dbTran.GetObject(pEntRes1.ObjectId, OpenMode.ForRead);
                                Point3d tmpPoint = arc.GetClosestPointTo(pointLocation, false);
                                Vector3d vTemp = arc.GetFirstDerivative(tmpPoint);
                                Vector3d vX = Vector3d.XAxis;
                                Vector3d vZ = Vector3d.ZAxis;
                                rotationAngle = vTemp.GetAngleTo(vX, vZ.Negate());

                                if ((rotationAngle > (Math.PI / 2)) & (rotationAngle < (3 * Math.PI / 2))) { rotationAngle = rotationAngle + Math.PI; }
                            }
                            else if (pEntRes1.ObjectId.ObjectClass.DxfName == "POLYLINE")
                            {
                                Autodesk.AutoCAD.DatabaseServices.Polyline3d pl = (Autodesk.AutoCAD.DatabaseServices.Polyline3d)dbTran.GetObject(pEntRes1.ObjectId, OpenMode.ForRead);
                                Point3d tmpPoint = new Point3d();
                                tmpPoint = pl.GetClosestPointTo(pointLocation, true);
                                Vector3d vTemp = pl.GetFirstDerivative(tmpPoint);
                                Vector3d vX = Vector3d.XAxis;
                                Vector3d vZ = Vector3d.ZAxis;
                                rotationAngle = vTemp.GetAngleTo(vX, vZ);

                                if ((rotationAngle > (Math.PI / 2)) & (rotationAngle < (3 * Math.PI / 2))) { rotationAngle = rotationAngle + Math.PI; }
                            }

                            // With marker rotation off, the marker is reset to 0 rather than left
                            // as it was. The label always takes the computed angle.
                            if (rotatePointMarker) { cogoPt.MarkerRotation = rotationAngle; }
                            else { cogoPt.MarkerRotation = 0.0; }
                            cogoPt.LabelRotation = rotationAngle;

                        }

                        dbTran.Commit();

                    }
                    PromptKeywordOptions pKeyOpt2 = new PromptKeywordOptions("Reverse Label Directions?");
                    pKeyOpt2.Keywords.Add("Yes");
                    pKeyOpt2.Keywords.Add("No");
                    pKeyOpt2.Keywords.Default = "No";
                    PromptResult pKeyRes2 = edAD.GetKeywords(pKeyOpt2);
                    // Yes subtracts π from the label rotation of each point, and from the marker
                    // rotation when markers were rotated.
                    if (pKeyRes2.Status == PromptStatus.OK && pKeyRes2.StringResult == "Yes")
                    {
                        using (Transaction dbTran = adCurDb.TransactionManager.StartTransaction())
                        {
                            foreach (SelectedObject selObj in pSelRes.Value)
                            {

                                CogoPoint cogoPt = (CogoPoint)dbTran.GetObject(selObj.ObjectId, OpenMode.ForWrite);
                                // A marker left at 0 by the No answer is set to 0 again, so only
                                // labels turn.
                                if (rotatePointMarker) { cogoPt.MarkerRotation = cogoPt.MarkerRotation - Math.PI; }
                                else { cogoPt.MarkerRotation = 0.0; }
                                cogoPt.LabelRotation = cogoPt.LabelRotation - Math.PI;

                            }
                            dbTran.Commit();
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Rotates selected surface spot elevation labels to follow a picked line, polyline or
        /// alignment. The user can then reverse all of them by π.
        /// </summary>
        [CommandMethod("GARDERA_ALIGNSPOTLBLS", CommandFlags.Modal)]
        public static void GARDERA_AlignSpotLabels()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            Document adDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database adCurDb = adDoc.Database;
            Editor edAD = adDoc.Editor;

            double rotationAngle = 0.0;
            PromptSelectionOptions pSelOpt = new PromptSelectionOptions();
            pSelOpt.MessageForAdding = "\nSelect Spot Labels";
            pSelOpt.AllowDuplicates = false;
            SelectionFilter selFilter1 = new SelectionFilter(new TypedValue[] { new TypedValue((int)DxfCode.Start, "AECC_SURFACE_ELEVATION_LABEL") });
            PromptSelectionResult pSelRes = edAD.GetSelection(pSelOpt, selFilter1);
            if (pSelRes.Status == PromptStatus.OK && pSelRes.Value.Count > 0)
            {
                PromptEntityOptions pEntOpt1 = new PromptEntityOptions("Select LINE, LWPOLYLINE or ALIGNMENT");
                pEntOpt1.SetRejectMessage("Object must be a LINE, LWPOLYLINE or ALIGNMENT.");
                pEntOpt1.AddAllowedClass(typeof(Line), true);
                pEntOpt1.AddAllowedClass(typeof(Autodesk.AutoCAD.DatabaseServices.Polyline), true);
                pEntOpt1.AddAllowedClass(typeof(Autodesk.Civil.DatabaseServices.Alignment), true);
                PromptEntityResult pEntRes1 = edAD.GetEntity(pEntOpt1);
                if (pEntRes1.Status == PromptStatus.OK)
                {
                    using (Transaction dbTran = adCurDb.TransactionManager.StartTransaction())
                    {
                        foreach (SelectedObject selObj in pSelRes.Value)
                        {
                            SurfaceElevationLabel spotLbl = (SurfaceElevationLabel)dbTran.GetObject(selObj.ObjectId, OpenMode.ForWrite);
                            // The label location is dropped to Z 0 before the nearest point on the
                            // guide object is found.
                            Point3d pointLocation = new Point3d(spotLbl.Location.X, spotLbl.Location.Y, 0);

                            if (pEntRes1.ObjectId.ObjectClass.DxfName == "LINE")
                            {
                                Line ln = (Line)dbTran.GetObject(pEntRes1.ObjectId, OpenMode.ForRead);
                                rotationAngle = ln.Angle;
                                if (rotationAngle > Math.PI) { rotationAngle = rotationAngle - Math.PI; }
                            }
                            else if (pEntRes1.ObjectId.ObjectClass.DxfName == "LWPOLYLINE")
                            {
                                Autodesk.AutoCAD.DatabaseServices.Polyline pl = (Autodesk.AutoCAD.DatabaseServices.Polyline)dbTran.GetObject(pEntRes1.ObjectId, OpenMode.ForRead);
                                Point3d tmpPoint = new Point3d();
                                tmpPoint = pl.GetClosestPointTo(pointLocation, false);
                                Vector3d vTemp = pl.GetFirstDerivative(tmpPoint);
                                Vector3d vX = Vector3d.XAxis;
                                Vector3d vZ = Vector3d.ZAxis;
                                rotationAngle = vTemp.GetAngleTo(vX, vZ.Negate());

                                if ((rotationAngle > (Math.PI / 2)) & (rotationAngle < (3 * Math.PI / 2))) { rotationAngle = rotationAngle + Math.PI; }
                            }
                            else if (pEntRes1.ObjectId.ObjectClass.DxfName == "AECC_ALIGNMENT")
                            {
                                Alignment aln = (Alignment)dbTran.GetObject(pEntRes1.ObjectId, OpenMode.ForRead);

                                Point3d tmpPoint = new Point3d();
                                tmpPoint = aln.GetClosestPointTo(pointLocation, true);
                                Vector3d vTemp = aln.GetFirstDerivative(tmpPoint);
                                Vector3d vX = Vector3d.XAxis;
                                Vector3d vZ = Vector3d.ZAxis;
                                rotationAngle = vTemp.GetAngleTo(vX, vZ.Negate());

                                if ((rotationAngle > (Math.PI / 2)) & (rotationAngle < (3 * Math.PI / 2))) { rotationAngle = rotationAngle + Math.PI; }
                            }
                            else if (pEntRes1.ObjectId.ObjectClass.DxfName == "POLYLINE")
                            {
                                Autodesk.AutoCAD.DatabaseServices.Polyline3d pl = (Autodesk.AutoCAD.DatabaseServices.Polyline3d)dbTran.GetObject(pEntRes1.ObjectId, OpenMode.ForRead);
                                Point3d tmpPoint = new Point3d();
                                tmpPoint = pl.GetClosestPointTo(pointLocation, true);
                                Vector3d vTemp = pl.GetFirstDerivative(tmpPoint);
                                Vector3d vX = Vector3d.XAxis;
                                Vector3d vZ = Vector3d.ZAxis;
                                rotationAngle = vTemp.GetAngleTo(vX, vZ);

                                if ((rotationAngle > (Math.PI / 2)) & (rotationAngle < (3 * Math.PI / 2))) { rotationAngle = rotationAngle + Math.PI; }
                            }

                            // Each label gets the angle computed for its own location. With a
                            // LINE, every label gets the same angle.
                            spotLbl.RotationAngle = rotationAngle;

                        }

                        dbTran.Commit();
                    }
                    PromptKeywordOptions pKeyOpt = new PromptKeywordOptions("Reverse Label Directions?");
                    pKeyOpt.Keywords.Add("Yes");
                    pKeyOpt.Keywords.Add("No");
                    pKeyOpt.Keywords.Default = "No";
                    PromptResult pKeyRes = edAD.GetKeywords(pKeyOpt);
                    // Yes subtracts π from each label's angle in a separate transaction. No or a
                    // cancel keeps the alignment already committed.
                    if (pKeyRes.Status == PromptStatus.OK && pKeyRes.StringResult == "Yes")
                    {
                        using (Transaction dbTran = adCurDb.TransactionManager.StartTransaction())
                        {
                            foreach (SelectedObject selObj in pSelRes.Value)
                            {

                                SurfaceElevationLabel spotLbl = (SurfaceElevationLabel)dbTran.GetObject(selObj.ObjectId, OpenMode.ForWrite);

                                spotLbl.RotationAngle = spotLbl.RotationAngle - Math.PI;

                            }
                            dbTran.Commit();
                        }

                    }
                }

            }
        }

        /// <summary>
        /// Joins COGO points that share the start point's description into one polyline, walking
        /// from the start to the nearest remaining match each step. An optional turn limit favors a
        /// straight path.
        /// </summary>
        [CommandMethod("GARDERA_LINEBYPTDESC", CommandFlags.Modal)]
        public static void GARDERA_LineByPointDescription()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            Document adDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database adCurDb = adDoc.Database;
            Editor edAD = adDoc.Editor;
            CivilDocument civDoc = CivilApplication.ActiveDocument;

            PromptSelectionOptions pSelOpt = new PromptSelectionOptions();
            pSelOpt.MessageForAdding = "\nSelect Starting COGO Point";
            pSelOpt.AllowDuplicates = false;
            pSelOpt.SingleOnly = true;
            SelectionFilter selFilter = new SelectionFilter(new TypedValue[] { new TypedValue((int)DxfCode.Start, "AECC_COGO_POINT") });
            PromptSelectionResult pSelRes = edAD.GetSelection(pSelOpt, selFilter);
            if (pSelRes.Status == PromptStatus.OK && pSelRes.Value.Count > 0)
            {
                using (Transaction dbTran = adCurDb.TransactionManager.StartTransaction())
                {
                    BlockTable bt = (BlockTable)dbTran.GetObject(adCurDb.BlockTableId, OpenMode.ForRead);
                    BlockTableRecord btr = (BlockTableRecord)dbTran.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                    CogoPoint startPoint = (CogoPoint)dbTran.GetObject(pSelRes.Value[0].ObjectId, OpenMode.ForRead);

                    PromptKeywordOptions pKeyOptMatch = new PromptKeywordOptions("\nMatch by:");
                    pKeyOptMatch.Keywords.Add("FullDescription");
                    pKeyOptMatch.Keywords.Add("RawDescription");
                    pKeyOptMatch.Keywords.Default = "FullDescription";
                    PromptResult pKeyResMatch = edAD.GetKeywords(pKeyOptMatch);
                    if (pKeyResMatch.Status != PromptStatus.OK)
                    {
                        // The transaction is committed and the command ends. Nothing has been
                        // changed yet, so the commit only closes the transaction.
                        dbTran.Commit();
                        return;
                    }

                    bool useRawDescription = pKeyResMatch.StringResult == "RawDescription";
                    // Every candidate must equal this description exactly, as full or raw
                    // description by the choice above, with letter case significant.
                    string matchDescription = useRawDescription ? startPoint.RawDescription : startPoint.FullDescription;
                    string descriptionType = useRawDescription ? "Raw Description" : "Full Description";
                    // An empty description would match every undescribed point, so the command
                    // stops and asks for a point that has one.
                    if (matchDescription.Length == 0)
                    {
                        edAD.WriteMessage("\n" + descriptionType + ": *none*");
                        edAD.WriteMessage("\nPlease select a COGO Point with a " + descriptionType.ToLower() + ".");
                        dbTran.Commit();
                        return;
                    }
                    edAD.WriteMessage("\n" + descriptionType + ": " + matchDescription);

                    bool draw3d = false;
                    PromptKeywordOptions pKeyOptGeom = new PromptKeywordOptions("\nLine Geometry:");
                    pKeyOptGeom.Keywords.Add("2d");
                    pKeyOptGeom.Keywords.Add("3d");
                    pKeyOptGeom.Keywords.Default = "2d";
                    PromptResult pKeyResGeom = edAD.GetKeywords(pKeyOptGeom);
                    if (pKeyResGeom.Status == PromptStatus.OK)
                    {
                        if (pKeyResGeom.StringResult == "2d") { draw3d = false; }
                        else { draw3d = true; }

                        bool straightestPath = false;
                        // π is the limit when the straight-path option is off. The deflection test
                        // below also requires straightestPath, so the limit then has no effect.
                        double maxDeflection = Math.PI;
                        PromptKeywordOptions pKeyOptPath = new PromptKeywordOptions("\nConnect Straightest Path?");
                        pKeyOptPath.Keywords.Add("Yes");
                        pKeyOptPath.Keywords.Add("No");
                        pKeyOptPath.Keywords.Default = "No";
                        PromptResult pKeyResPath = edAD.GetKeywords(pKeyOptPath);
                        if (pKeyResPath.Status == PromptStatus.OK)
                        {
                            if (pKeyResPath.StringResult == "Yes")
                            {
                                straightestPath = true;
                                PromptDoubleOptions pDblOpt = new PromptDoubleOptions("\nMaximum Deflection Angle");
                                pDblOpt.AllowNegative = false;
                                pDblOpt.DefaultValue = 45;
                                PromptDoubleResult pDblRes = edAD.GetDouble(pDblOpt);
                                if (pDblRes.Status == PromptStatus.OK)
                                {
                                    // The answer is in degrees and is converted to radians, so the
                                    // default of 45 becomes π/4, about 0.785.
                                    maxDeflection = pDblRes.Value * Math.PI / 180;
                                }
                                else
                                {
                                    dbTran.Commit();
                                    return;
                                }
                            }

                            PromptKeywordOptions pKeyOptSource = new PromptKeywordOptions("\nSource Points");
                            pKeyOptSource.Keywords.Add("All");
                            pKeyOptSource.Keywords.Add("Selection");
                            pKeyOptSource.Keywords.Default = "All";
                            PromptResult pKeyResSource = edAD.GetKeywords(pKeyOptSource);
                            if (pKeyResSource.Status == PromptStatus.OK)
                            {
                                ObjectIdCollection candidateIds = new ObjectIdCollection();
                                if (pKeyResSource.StringResult == "Selection")
                                {
                                    PromptSelectionOptions pSelOpt2 = new PromptSelectionOptions();
                                    pSelOpt2.MessageForAdding = "\nSelect COGO Points";
                                    pSelOpt2.AllowDuplicates = false;
                                    SelectionFilter selFilter2 = new SelectionFilter(new TypedValue[] { new TypedValue((int)DxfCode.Start, "AECC_COGO_POINT") });
                                    PromptSelectionResult pSelRes2 = edAD.GetSelection(pSelOpt2, selFilter2);
                                    if (pSelRes2.Status == PromptStatus.OK && pSelRes2.Value.Count > 0)
                                    {
                                        foreach (ObjectId objId in pSelRes2.Value.GetObjectIds())
                                        {
                                            CogoPoint cogoPoint = (CogoPoint)dbTran.GetObject(objId, OpenMode.ForRead);
                                            // The start point is excluded by its number, so it
                                            // cannot be visited again.
                                            if ((useRawDescription ? cogoPoint.RawDescription : cogoPoint.FullDescription) == matchDescription && cogoPoint.PointNumber != startPoint.PointNumber)
                                            {
                                                candidateIds.Add(objId);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // The All choice walks every COGO point in the drawing, not
                                    // only the visible ones.
                                    foreach (ObjectId objId in civDoc.CogoPoints)
                                    {
                                        CogoPoint cogoPoint = (CogoPoint)dbTran.GetObject(objId, OpenMode.ForRead);
                                        if ((useRawDescription ? cogoPoint.RawDescription : cogoPoint.FullDescription) == matchDescription && cogoPoint.PointNumber != startPoint.PointNumber)
                                        {
                                            candidateIds.Add(objId);
                                        }
                                    }
                                }

                                Point3d currentPoint = startPoint.Location;
                                Point3d nextPoint = new Point3d(0, 0, 0);
                                double lastAngle = 0;
                                bool firstSegment = true;
                                List<Point3d> pathPoints = new List<Point3d>();
                                pathPoints.Add(startPoint.Location);

                                // Walk to the nearest remaining point until all candidates are used
                                while (candidateIds.Count != 0)
                                {
                                    // 1e11 serves as the first minimum, so a candidate farther
                                    // away than that is never taken.
                                    double minDistance = 1e11;
                                    double distance = 0;
                                    double angle = 0;
                                    int index = 0;
                                    bool rejected = true;
                                    for (int j = 0; j < candidateIds.Count; j++)
                                    {
                                        Point3d testPoint = ((CogoPoint)dbTran.GetObject(candidateIds[j], OpenMode.ForRead)).Location;
                                        distance = Helpers.Helper.Get2dDistance(currentPoint, testPoint);
                                        // Atan2 gives the heading from the current point to the
                                        // candidate, in the range −π to π. The same measure is
                                        // used for lastAngle below.
                                        angle = Math.Atan2(testPoint.Y - currentPoint.Y, testPoint.X - currentPoint.X);
                                        if (distance < minDistance)
                                        {
                                            // A candidate that turns more than the maximum
                                            // deflection from the last heading is passed over; it
                                            // is taken out (round rejected) only when no candidate
                                            // of the round is accepted. The deflection check is
                                            // skipped on the first segment.
                                            if ((Math.Abs(angle - lastAngle) > maxDeflection & straightestPath) && !firstSegment)
                                            {
                                                // Among rejected candidates, the index follows each
                                                // one nearer than the running minimum, until some
                                                // candidate of the round is accepted.
                                                if (rejected) { index = j; }
                                            }
                                            else
                                            {
                                                minDistance = distance;
                                                nextPoint = testPoint;
                                                index = j;
                                                rejected = false;
                                            }
                                        }
                                    }
                                    // A candidate is removed in every round: the accepted one, else
                                    // a rejected one, so the loop always ends. A rejected point
                                    // that is removed is never revisited.
                                    candidateIds.RemoveAt(index);
                                    // Only an accepted candidate extends the path and sets the new
                                    // heading. After a round with only rejected candidates, the
                                    // walk stays at the same point.
                                    if (!rejected)
                                    {
                                        lastAngle = Math.Atan2(nextPoint.Y - currentPoint.Y, nextPoint.X - currentPoint.X);
                                        pathPoints.Add(nextPoint);
                                        currentPoint = nextPoint;
                                    }
                                    firstSegment = false;
                                }

                                // A path holding only the start point draws nothing.
                                if (pathPoints.Count >= 2)
                                {
                                    if (draw3d)
                                    {
                                        Point3dCollection pointColl = new Point3dCollection();
                                        foreach (Point3d pathPoint in pathPoints)
                                        {
                                            pointColl.Add(pathPoint);
                                        }
                                        // The 3D polyline keeps each point's elevation and is left
                                        // open.
                                        Polyline3d poly3d = new Polyline3d(Poly3dType.SimplePoly, pointColl, false);
                                        btr.AppendEntity(poly3d);
                                        dbTran.AddNewlyCreatedDBObject(poly3d, true);
                                    }
                                    else
                                    {
                                        // The 2D polyline keeps X and Y only, with zero bulge and
                                        // zero widths, at the default elevation of 0.
                                        Polyline pl = new Polyline(pathPoints.Count);
                                        for (int j = 0; j < pathPoints.Count; j++)
                                        {
                                            pl.AddVertexAt(j, new Point2d(pathPoints[j].X, pathPoints[j].Y), 0, 0, 0);
                                        }
                                        btr.AppendEntity(pl);
                                        dbTran.AddNewlyCreatedDBObject(pl, true);
                                    }
                                }
                            }
                        }
                    }
                    dbTran.Commit();
                }
            }
        }

        /// <summary>
        /// Moves a block reference vertically so its insertion point's Z equals the number written
        /// in a picked text or mtext. The command repeats in pairs of picks.
        /// </summary>
        [CommandMethod("GARDERA_TXTZ2BLK", CommandFlags.Modal)]
        public static void GARDERA_TextElevToBlock()
        {
            // ------------ CHECK LICENSE -------------- //
            if (!GlobalVariables.LicenseValid)
            {
                MessageBox.Show("Your license is invalid or expired, please activate the tools with a new license", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            Document adDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Editor edAD = adDoc.Editor;
            Database adCurDb = adDoc.Database;
            bool stillSelecting = true;

            // Pairs of picks repeat until either selection ends with a status other than OK. Each
            // pair is applied and committed in its own transaction.
            while (stillSelecting)
            {
                PromptSelectionOptions pSelOptText = new PromptSelectionOptions();
                pSelOptText.MessageForAdding = "\nSelect Text or Mtext Object";
                pSelOptText.SingleOnly = true;
                // The start filter lists both types, separated by a comma, so either single-line
                // text or mtext can be picked.
                SelectionFilter selFilterText = new SelectionFilter(new TypedValue[] { new TypedValue((int)DxfCode.Start, "TEXT,MTEXT") });
                PromptSelectionResult pSelResText = edAD.GetSelection(pSelOptText, selFilterText);
                if (pSelResText.Status != PromptStatus.OK || pSelResText.Value == null) { stillSelecting = false; }
                else
                {
                    PromptSelectionOptions pSelOptBlock = new PromptSelectionOptions();
                    pSelOptBlock.MessageForAdding = "\nSelect Block";
                    pSelOptBlock.SingleOnly = true;
                    SelectionFilter selFilterBlock = new SelectionFilter(new TypedValue[] { new TypedValue((int)DxfCode.Start, "INSERT") });
                    PromptSelectionResult pSelResBlock = edAD.GetSelection(pSelOptBlock, selFilterBlock);
                    if (pSelResBlock.Status != PromptStatus.OK || pSelResBlock.Value == null) { stillSelecting = false; }
                    else
                    {
                        using (Transaction dbTran = adCurDb.TransactionManager.StartTransaction())
                        {
                            string textValue = "";
                            foreach (ObjectId objId in pSelResText.Value.GetObjectIds())
                            {
                                // The runtime class name picks the property. For mtext, Text gives
                                // the contents without formatting codes.
                                switch (objId.ObjectClass.Name)
                                {
                                    case "AcDbText":
                                        textValue = ((DBText)dbTran.GetObject(objId, OpenMode.ForWrite)).TextString;
                                        break;
                                    case "AcDbMText":
                                        textValue = ((MText)dbTran.GetObject(objId, OpenMode.ForWrite)).Text;
                                        break;
                                }
                            }
                            // double.Parse uses the current culture and throws on text that is not
                            // a plain number, such as "12.5 ft". The exception ends the command,
                            // and that pair's transaction is not committed.
                            double newElevation = double.Parse(textValue);
                            ObjectId[] blockIds = pSelResBlock.Value.GetObjectIds();
                            BlockReference blkRef = (BlockReference)dbTran.GetObject(blockIds[0], OpenMode.ForWrite);
                            // Only Z changes. A block at Z 10 and a text of 12.5 give an upward
                            // displacement of 2.5.
                            Matrix3d mtx = Matrix3d.Displacement(new Vector3d(0, 0, newElevation - blkRef.Position.Z));
                            edAD.WriteMessage("\nOld Elev: " + blkRef.Position.Z.ToString() + " New Elevation: " + newElevation.ToString());
                            blkRef.TransformBy(mtx);
                            dbTran.Commit();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Prints, by reflection, the type and public property values of the ribbon objects in two
        /// CUIX files. It covers the tab sources of the CUIX from CuixPaths.Resolve, then the
        /// ribbon root and first tab of the first workspace of the main CUIX.
        /// </summary>
        [CommandMethod("DEBUGCUI")]
        public static void DebugCui()
        {
            Editor ed = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;
            CustomizationSection partialCs = new CustomizationSection(CuixPaths.Resolve());

            ed.WriteMessage("\n=== TABS en IXVEVEL.cuix ===");
            foreach (object tabSource in partialCs.MenuGroup.RibbonRoot.RibbonTabSources)
            {
                ed.WriteMessage("\nTab type: " + tabSource.GetType().FullName);
                foreach (PropertyInfo prop in tabSource.GetType().GetProperties())
                {
                    // A property whose getter throws is skipped, so one failure does not stop the
                    // listing.
                    try { ed.WriteMessage($"\n  {prop.Name} = {prop.GetValue(tabSource)}"); }
                    catch { }
                }
            }

            CustomizationSection mainCs = new CustomizationSection((string)Autodesk.AutoCAD.ApplicationServices.Core.Application.GetSystemVariable("MENUNAME") + ".cuix");

            ed.WriteMessage("\n\n=== WSRibbonRoot properties ===");
            // Only the first workspace is listed. The loop breaks after it, or before it when the
            // item is not a Workspace.
            foreach (object item in mainCs.Workspaces)
            {
                Autodesk.AutoCAD.Customization.Workspace workspace = item as Autodesk.AutoCAD.Customization.Workspace;
                if (workspace == null) { break; }
                WSRibbonRoot ribbonRoot = workspace.WorkspaceRibbonRoot;
                ed.WriteMessage("\nWSRibbonRoot type: " + ribbonRoot.GetType().FullName);
                foreach (PropertyInfo prop in ribbonRoot.GetType().GetProperties())
                {
                    try { ed.WriteMessage($"\n  {prop.Name} = {prop.GetValue(ribbonRoot)}"); }
                    catch { }
                }
                break;
            }

            ed.WriteMessage("\n\n=== WorkspaceTab properties ===");
            // Only the first tab of the first workspace is printed. The returns end the command
            // there.
            foreach (object item in mainCs.Workspaces)
            {
                Autodesk.AutoCAD.Customization.Workspace workspace = item as Autodesk.AutoCAD.Customization.Workspace;
                if (workspace == null) { return; }
                foreach (object tab in workspace.WorkspaceRibbonRoot.WorkspaceTabs)
                {
                    ed.WriteMessage("\nTab type: " + tab.GetType().FullName);
                    foreach (PropertyInfo prop in tab.GetType().GetProperties())
                    {
                        try { ed.WriteMessage($"\n  {prop.Name} = {prop.GetValue(tab)}"); }
                        catch { }
                    }
                    return;
                }
                return;
            }
        }

        /// <summary>
        /// Opens FrmImpExpPipes modally with the Civil document, database and Editor, and logs to
        /// the command line before and after the form.
        /// </summary>
        [CommandMethod("GARDERA_IMPEXPPIPES", CommandFlags.Modal)]
        public static void GARDERA_ImpExpPipes()
        {
            Document adDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Editor edAD = adDoc.Editor;
            Database adCurDb = adDoc.Database;
            CivilDocument civDoc = CivilApplication.ActiveDocument;

            try
            {
                // ------------ CHECK LICENSE -------------- //
                if (!GlobalVariables.LicenseValid)
                {
                    MessageBox.Show("Your license is invalid or expired. Please activate the tools with a valid license.", "License Required", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                edAD.WriteMessage("\nGARDERA_IMPEXPPIPES: Opening Import/Export Pipe Network Data dialog...\n");
                // The form receives its document, database and Editor through its constructor
                // instead of static fields, and the closing message prints only after it returns.
                Autodesk.AutoCAD.ApplicationServices.Application.ShowModalDialog(new FrmImpExpPipes(civDoc, adCurDb, edAD));
                edAD.WriteMessage("\nGARDERA_IMPEXPPIPES: Dialog closed.\n");
            }
            catch (System.Exception ex)
            {
                // An error is shown twice, with its stack trace on the command line and its
                // message in a box, and the command then ends normally.
                edAD.WriteMessage($"\nGARDERA_IMPEXPPIPES Error: {ex.Message}\n{ex.StackTrace}\n");
                MessageBox.Show("An unexpected error occurred:\n\n" + ex.Message, "GARDERA_IMPEXPPIPES Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
