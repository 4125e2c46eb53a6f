using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Civil.ApplicationServices;
using Autodesk.Civil.DatabaseServices;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace VelveLor
{
    /// <summary>
    /// Dialog that reads a file written by FrmExportPointLabelPositions
    /// (number|labelX|labelY|labelRotation|markerRotation) and puts each label location, label
    /// rotation and marker rotation back on the Civil 3D point with that number.
    /// </summary>
    public partial class FrmImportPointLabelPositions : System.Windows.Forms.Form
    {
        public FrmImportPointLabelPositions()
        {
            InitializeComponent();
        }

        private void BtnBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Text Documents(.txt)|*.txt|All Files|*.*";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                TxtFileName.Text = dlg.FileName;
            }
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void BtnImport_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(TxtFileName.Text) || !File.Exists(TxtFileName.Text))
            {
                MessageBox.Show("Please select a file to import", "select file", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            int updated = 0;
            int missing = 0;
            try
            {
                Document adoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
                Database db = adoc.Database;
                CivilDocument cdoc = CivilApplication.ActiveDocument;

                using (Transaction trans = db.TransactionManager.StartTransaction())
                {
                    // The drawing's points by number, so a number in the file that no point has
                    // is skipped and counted instead of stopping the import.
                    Dictionary<uint, ObjectId> pointsByNumber = new Dictionary<uint, ObjectId>();
                    foreach (ObjectId id in cdoc.CogoPoints)
                    {
                        CogoPoint pt = (CogoPoint)trans.GetObject(id, OpenMode.ForRead);
                        pointsByNumber[pt.PointNumber] = id;
                    }

                    // The export writes the numbers with the current culture, so they are read
                    // back the same way. A malformed line throws and nothing is committed.
                    foreach (string line in File.ReadAllLines(TxtFileName.Text))
                    {
                        if (string.IsNullOrWhiteSpace(line)) continue;
                        string[] values = line.Split('|');
                        uint number = Convert.ToUInt32(values[0].Trim());
                        if (!pointsByNumber.TryGetValue(number, out ObjectId idPoint))
                        {
                            missing++;
                            continue;
                        }

                        CogoPoint pt = (CogoPoint)trans.GetObject(idPoint, OpenMode.ForWrite);
                        // The file holds X and Y only; the label keeps its elevation.
                        pt.LabelLocation = new Point3d(Convert.ToDouble(values[1]), Convert.ToDouble(values[2]), pt.LabelLocation.Z);
                        pt.LabelRotation = Convert.ToDouble(values[3]);
                        pt.MarkerRotation = Convert.ToDouble(values[4]);
                        updated++;
                    }
                    trans.Commit();
                }

                // The count goes to the command line and the dialog closes, as the job is done.
                adoc.Editor.WriteMessage("\n" + updated + " point labels imported, " + missing + " point numbers not found in the drawing.");
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred while importing the points:\n\n" + ex.Message, "Import Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
