using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Civil.DatabaseServices;
using System;
using System.Windows.Forms;

namespace VelveLor
{
    /// <summary>
    /// Dialog that sets the pipes picked by GARDERA_ADJUSTPIPESLOPES to one slope, keeping either
    /// each pipe's start or its end where it is and moving the other end up or down. The slope is
    /// in percent, rise from start to end over the pipe's horizontal length, so a negative value
    /// falls from start to end.
    /// </summary>
    public partial class FrmAdjustPipeSlopes : System.Windows.Forms.Form
    {
        /// <summary>
        /// The pipes to adjust. The command sets this after creating the dialog and before showing
        /// it.
        /// </summary>
        public static ObjectId[] idPipes = { };

        public FrmAdjustPipeSlopes()
        {
            InitializeComponent();
        }

        private void FrmAdjustPipeSlopes_Load(object sender, EventArgs e)
        {
            LblPipeCount.Text = (idPipes == null ? 0 : idPipes.Length) + " pipes selected";
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            if (idPipes == null || idPipes.Length == 0)
            {
                MessageBox.Show("No pipes selected");
                return;
            }
            if (!double.TryParse(TxtSlope.Text, out double slopePercent))
            {
                MessageBox.Show("Please enter the slope in percent");
                return;
            }

            Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            double slope = slopePercent / 100.0;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                foreach (ObjectId id in idPipes)
                {
                    Pipe pipe = (Pipe)tr.GetObject(id, OpenMode.ForWrite);
                    Point3d startPt = pipe.StartPoint;
                    Point3d endPt = pipe.EndPoint;
                    double length2d = Math.Sqrt((endPt.X - startPt.X) * (endPt.X - startPt.X) + (endPt.Y - startPt.Y) * (endPt.Y - startPt.Y));

                    if (OptHoldStart.Checked)
                    {
                        pipe.EndPoint = new Point3d(endPt.X, endPt.Y, startPt.Z + slope * length2d);
                    }
                    else
                    {
                        pipe.StartPoint = new Point3d(startPt.X, startPt.Y, endPt.Z - slope * length2d);
                    }
                }
                tr.Commit();
            }
            doc.Editor.WriteMessage("\n" + idPipes.Length + " pipes set to " + slopePercent + "% slope, holding the " +
                (OptHoldStart.Checked ? "start." : "end."));
            this.Close();
        }
    }
}
