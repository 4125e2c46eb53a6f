/*
 * Lets the user pick Civil 3D points in the active drawing, then adds a typed angle to their
 * marker rotation, label rotation or both. The select button fills idsPoints, which stays on the
 * form between clicks. OK reads it, checks the input, converts degrees to radians and changes
 * every picked point in a single transaction before closing the dialog.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using System;
using System.Windows.Forms;

namespace VelveLor
{
    /// <summary>
    /// Dialog that turns the markers and/or labels of picked Civil 3D points by an angle typed in
    /// degrees (counter-clockwise positive), added to each point's current rotation.
    /// </summary>
    public partial class FrmPointRotatorPro : System.Windows.Forms.Form
    {
        /// <summary>
        /// Empty until a selection succeeds, so OK refuses to run before points are picked; a later
        /// pick replaces the array rather than adding to it.
        /// </summary>
        ObjectId[] idsPoints = { };

        public FrmPointRotatorPro()
        {
            InitializeComponent();
        }

        private void BtnSelectPoints_Click(object sender, EventArgs e)
        {
            Document adoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Editor ed = adoc.Editor;

            // The dialog hides while the points are picked in the drawing.
            using (EditorExtension.StartUserInteraction(ed, this))
            {
                PromptSelectionOptions options = new PromptSelectionOptions();
                options.MessageForAdding = "\nSelect Civil 3D Points";
                options.AllowDuplicates = false;
                // Matching the DXF start code to AECC_COGO_POINT keeps other objects out of the
                // selection, which the CogoPoint cast in OK relies on.
                SelectionFilter filter = new SelectionFilter(new TypedValue[]
                    {
                        new TypedValue((int)DxfCode.Start, "AECC_COGO_POINT")
                    });
                PromptSelectionResult result = ed.GetSelection(options, filter);

                // A cancelled pick keeps the earlier selection.
                if (result.Status == PromptStatus.OK)
                {
                    idsPoints = result.Value.GetObjectIds();
                }
            }
            // Runs after a cancelled pick too, showing the count that was kept.
            LblSelectedPoints.Text = idsPoints.Length.ToString() + " Points selected";
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            if (idsPoints.Length == 0)
            {
                MessageBox.Show("No points selected");
                return;
            }
            if (!double.TryParse(TxtAngle.Text, out double degrees))
            {
                MessageBox.Show("Please enter the rotation angle in degrees");
                return;
            }
            if (!ChkRotateMarkers.Checked && !ChkRotateLabels.Checked)
            {
                MessageBox.Show("Please choose markers, labels or both");
                return;
            }

            Document adoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database db = adoc.Database;
            // Rotations are stored in radians: 90 degrees gives π/2 ≈ 1.5708, so a marker at 0.5
            // becomes about 2.0708.
            double angle = degrees * Math.PI / 180.0;

            // If any open or cast throws, the transaction is disposed without Commit and no point
            // keeps its change.
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                foreach (ObjectId id in idsPoints)
                {
                    Autodesk.Civil.DatabaseServices.CogoPoint pt =
                        (Autodesk.Civil.DatabaseServices.CogoPoint)trans.GetObject(id, OpenMode.ForWrite);
                    if (ChkRotateMarkers.Checked) { pt.MarkerRotation = pt.MarkerRotation + angle; }
                    if (ChkRotateLabels.Checked) { pt.LabelRotation = pt.LabelRotation + angle; }
                }
                trans.Commit();
            }
            adoc.Editor.WriteMessage("\n" + idsPoints.Length + " points rotated by " + degrees + " degrees.");
            this.Close();
        }
    }
}
