/*
 * Reads a delimited text file of points and draws one circle in model space for each data row.
 * Browse shows the rows in the preview grid, and Import rereads the file named in the path box.
 * Both treat the first line only as a header, from which DetectDelimiter picks the separator.
 * Import adds every circle in one transaction, committed only after all rows have parsed.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace VelveLor
{
    public partial class FrmTextToCircles : System.Windows.Forms.Form
    {

        public FrmTextToCircles()
        {
            InitializeComponent();
        }

        private void BtnBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "CSV Files|*.csv|Text Files|*.txt|All Files|*.*";

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                TxtFileName.Text = openFileDialog.FileName;
                // Clearing first keeps rows from an earlier file out of the preview, even when the
                // new file turns out to have a blank header.
                DgvPreview.Rows.Clear();
                using (StreamReader reader = new StreamReader(openFileDialog.FileName))
                {
                    // The header is consumed here and never shown; each later non-blank line is
                    // split and added as one grid row.
                    string line = reader.ReadLine();
                    if (string.IsNullOrWhiteSpace(line)) return;

                    // Detect most likely delimiter
                    char delimiter = DetectDelimiter(line);

                    while (!reader.EndOfStream)
                    {
                        string lineValue = reader.ReadLine();
                        if (string.IsNullOrWhiteSpace(lineValue)) continue;
                        string[] values = lineValue.Split(delimiter);
                        DgvPreview.Rows.Add(values);
                    }
                }
            }
        }
        /// <summary>
        /// Counts each candidate, including space, in the header and picks the highest count;
        /// OrderByDescending keeps ties in list order, so a header with none of them yields ','.
        /// Example: "Pt;N;E,Z" has two ';' and one ',', giving ';'.
        /// </summary>
        private char DetectDelimiter(string line)
        {
            char[] possibleDelimiters = new[] { ',', '|', ';', '#', ' ' };
            return possibleDelimiters.OrderByDescending(d => line.Count(c => c == d)).FirstOrDefault();
        }
        private void BtnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        private void BtnImport_Click(object sender, EventArgs e)
        {
            try
            {
                // An empty or missing path draws nothing and keeps the form open.
                if (TxtFileName.Text.Length > 0 && new FileInfo(TxtFileName.Text).Exists)
                {
                    // Locking the active document lets the form write to its database.
                    Autodesk.AutoCAD.ApplicationServices.Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
                    Autodesk.AutoCAD.DatabaseServices.Database db = doc.Database;
                    using (Autodesk.AutoCAD.ApplicationServices.DocumentLock dl = doc.LockDocument())
                    using (Autodesk.AutoCAD.DatabaseServices.Transaction trans = db.TransactionManager.StartTransaction())
                    {

                        BlockTable bt = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead);
                        BlockTableRecord btr = (BlockTableRecord)trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);

                        // The reader is disposed with this block, also on an exception or the
                        // empty-header return.
                        using StreamReader reader = new StreamReader(TxtFileName.Text);
                        string line = reader.ReadLine();
                        // Returning here disposes the reader, the lock and the uncommitted transaction, so
                        // nothing is drawn, and no message is shown.
                        if (string.IsNullOrWhiteSpace(line)) return;

                        // Detect most likely delimiter
                        char delimiter = DetectDelimiter(line);

                        while (!reader.EndOfStream)
                        {
                            string lineValue = reader.ReadLine();
                            if (string.IsNullOrWhiteSpace(lineValue)) continue;
                            string[] values = lineValue.Split(delimiter);
                            double nor = Convert.ToDouble(values[1]);
                            double east = Convert.ToDouble(values[2]);
                            double rad = Convert.ToDouble(values[4]) / 2;
                            // Easting becomes X and northing Y, with Z fixed at 0. Example: a
                            // diameter of 2.5 gives radius 1.25.
                            Circle acCirc = new Circle(new Point3d(east, nor, 0), Vector3d.ZAxis, rad);

                            // AppendEntity puts the circle in model space, and
                            // AddNewlyCreatedDBObject hands it to the transaction so that Commit
                            // keeps it.
                            btr.AppendEntity(acCirc);
                            trans.AddNewlyCreatedDBObject(acCirc, true);
                        }
                        reader.Close();
                        // Commit runs only after every row is drawn, so the import is all or
                        // nothing.
                        trans.Commit();
                    }
                }
                else
                {
                    MessageBox.Show("Choose an existing file to import", "draw circles", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // The form closes before the success message appears.
                this.Close();
                MessageBox.Show("The circles has been drawing successfully", "draw circles", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception)
            {
                MessageBox.Show("An error has occurred drawing circles", "draw circles", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
