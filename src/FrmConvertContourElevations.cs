/*
 * Changes the elevation of selected AutoCAD polylines from one length unit to another. Each radio
 * button writes its conversion factor into the read-only scale box, and the Load handler does the
 * same for the default option. The selection button stores the chosen entity ids in idsPlines, and
 * OK later reads them back, so polylines must be selected before OK. OK multiplies each elevation
 * by the factor parsed from the scale box, optionally rounds it, and commits every change in one
 * transaction.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace VelveLor
{
    public partial class FrmConvertContourElevations : System.Windows.Forms.Form
    {
        public FrmConvertContourElevations()
        {
            InitializeComponent();
        }

        /// <summary>
        /// US survey foot and international foot factors differ only from the sixth significant
        /// digit onward.
        /// </summary>
        private double MetersToUSFeet = 3.2808333333333;
        private double USFeetToMeters = 0.30480060960122;
        private double MetersToInterFeet = 3.2808398950131;
        private double InterFeetToMeters = 0.3048;
        /// <summary>
        /// Starts empty so OK's Length check fails cleanly before any selection; a cancelled
        /// selection keeps the previous ids.
        /// </summary>
        ObjectId[] idsPlines = { };

        
        /// <summary>
        /// Does not test Checked, so it runs both when its button is checked and when it is
        /// unchecked.
        /// </summary>
        private void OptMetersToUSFeet_CheckedChanged(object sender, EventArgs e)
        {

            TxtScaleFactor.Text = MetersToUSFeet.ToString();
            LblUnits.Text = "US ft/m";

        }

        private void OptUSSurveyFeetToMeters_CheckedChanged(object sender, EventArgs e)
        {
            TxtScaleFactor.Text = USFeetToMeters.ToString();
            LblUnits.Text = "m/US ft";
        }

        private void OptMetersToInternationalFeet_CheckedChanged(object sender, EventArgs e)
        {
            TxtScaleFactor.Text = MetersToInterFeet.ToString();
            LblUnits.Text = "ft/m";
        }

        private void OptInternationalFeetToMeters_CheckedChanged(object sender, EventArgs e)
        {
            TxtScaleFactor.Text = InterFeetToMeters.ToString();
            LblUnits.Text = "m/ft";
        }

        /// <summary>
        /// Only collects ids for OK to use; no entity is modified here.
        /// </summary>
        private void BtnSelectPolylines_Click(object sender, EventArgs e)
        {
            Document doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            PromptSelectionOptions pOpt = new PromptSelectionOptions();
            pOpt.AllowDuplicates = false;
            // SingleOnly ends the prompt after one pick or one window, so a window can still
            // return many polylines.
            pOpt.SingleOnly = true;
            pOpt.MessageForAdding = "\nSelect Polylines";
            // DXF code 0 matches the entity type name, and the comma-separated list accepts either
            // type.
            TypedValue[] typValLWPolyline = { new TypedValue((int)DxfCode.Start, "LWPOLYLINE,POLYLINE") };
            SelectionFilter selFilter = new SelectionFilter(typValLWPolyline);
            PromptSelectionResult selRes = ed.GetSelection(pOpt, selFilter);
            if (selRes.Status == PromptStatus.OK)
            {
                // Start the transaction
                using (Autodesk.AutoCAD.DatabaseServices.Transaction tr = db.TransactionManager.StartTransaction())
                {
                    // Create an array with the selected polyline ID
                    idsPlines = selRes.Value.GetObjectIds();
                    // Change the text in the counter
                    LblPolylineCount.Text = Convert.ToString(idsPlines.Length) + " " + "Polylines selected.";
                    // Save the changes and dispose of the transaction
                    tr.Commit();
                }
            }
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }


        private void BtnOK_Click(object sender, EventArgs e)
        {
            Document doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            // Guards against running with no selection, which would otherwise commit an empty
            // transaction and close the dialog.
            if (idsPlines.Length == 0)
            {
                MessageBox.Show("No polylines selected");
                return;
            }

            // If any polyline throws, the transaction is disposed without Commit, so no elevation
            // in the batch is changed.
            try
            {
                
                // Start the transaction
                using (Autodesk.AutoCAD.DatabaseServices.Transaction tr = db.TransactionManager.StartTransaction())
                {
                    // Cycle through the array of polylines IDs 
                    foreach (ObjectId id in idsPlines)
                    {
                        // Create a variable to access the polyline; an old-style 2D polyline keeps
                        // its own Elevation, and any other POLYLINE fails the cast.
                        DBObject polyline = tr.GetObject(id, OpenMode.ForWrite);
                        Polyline2d polyline2d = polyline as Polyline2d;
                        // Lightweight polylines reach the Polyline cast; other objects make it
                        // throw InvalidCastException.
                        double elevation = polyline2d != null ? polyline2d.Elevation : ((Polyline)polyline).Elevation;
                        if (ChkRoundElevations.Checked == false)
                        {
                            // For example, 100 times 3.2808333333333 gives 328.08333333333.
                            elevation = elevation * Convert.ToDouble(TxtScaleFactor.Text);
                        }
                        else
                        {
                            // Math.Round here uses banker's rounding, so with 2 places 328.08333
                            // becomes 328.08, and an exact midpoint rounds to the even digit.
                            elevation = Math.Round(elevation * Convert.ToDouble(TxtScaleFactor.Text), Convert.ToInt32(CmbDecimalPlaces.Text));
                        }
                        if (polyline2d != null) polyline2d.Elevation = elevation; else ((Polyline)polyline).Elevation = elevation;

                    }
                    // Save the changes and dispose of the transaction
                    tr.Commit();
                }
                // Reached only after a successful commit; on error the dialog stays open.
                this.Close();
            }
            catch (System.Exception ex)
            {
                // A cast failure means the selection held something other than a Polyline or an
                // old-style 2D polyline: the filter also admits 3D polylines and meshes (POLYLINE).
                if (ex.GetType().FullName == "System.InvalidCastException")
                {
                    MessageBox.Show("The selected object is not a polyline. Please select a plyline", "information", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
                else
                {
                    MessageBox.Show("An error has ocurred selecting a polyline", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
        }

        /// <summary>
        /// The designer sets the default option as checked before its CheckedChanged handler is
        /// attached, so the initial factor is filled here. Index 0 selects "0", so the
        /// decimal-places text always parses as an integer.
        /// </summary>
        private void FrmConvertContourElevations_Load(object sender, EventArgs e)
        {
            TxtScaleFactor.Text = MetersToUSFeet.ToString();
            CmbDecimalPlaces.SelectedIndex = 0;
        }

    }
}
