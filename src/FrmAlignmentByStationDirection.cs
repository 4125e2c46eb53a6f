using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Civil.ApplicationServices;
using Autodesk.Civil.DatabaseServices;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Entity = Autodesk.AutoCAD.DatabaseServices.Entity;

namespace VelveLor
{
    /// <summary>
    /// Dialog that turns picked texts, blocks and Civil 3D points to the direction of a chosen
    /// alignment at each object's own station: the object's station comes from
    /// Alignment.StationOffset, and the rotation is the alignment's tangent at that station.
    /// </summary>
    public partial class FrmAlignmentByStationDirection : System.Windows.Forms.Form
    {
        // Alignment ids in the order of the combo's names, so two alignments with the same name
        // stay apart.
        List<ObjectId> alignIds = new List<ObjectId>();
        ObjectId[] idsObjects = { };

        public FrmAlignmentByStationDirection()
        {
            InitializeComponent();
        }

        private void FrmAlignmentByStationDirection_Load(object sender, EventArgs e)
        {
            Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            CivilDocument civilDoc = CivilApplication.ActiveDocument;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                foreach (ObjectId objId in civilDoc.GetAlignmentIds())
                {
                    Alignment align = (Alignment)tr.GetObject(objId, OpenMode.ForRead);
                    alignIds.Add(objId);
                    CmbAlignment.Items.Add(align.Name);
                }
                tr.Commit();
            }
            if (CmbAlignment.Items.Count > 0) { CmbAlignment.SelectedIndex = 0; }
        }

        private void BtnSelectObjects_Click(object sender, EventArgs e)
        {
            Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;

            // The dialog hides while the objects are picked in the drawing.
            using (EditorExtension.StartUserInteraction(ed, this))
            {
                PromptSelectionOptions pOpt = new PromptSelectionOptions();
                pOpt.MessageForAdding = "\nSelect Texts, Blocks or Civil 3D Points";
                pOpt.AllowDuplicates = false;
                SelectionFilter selFilter = new SelectionFilter(new TypedValue[]
                    {
                        new TypedValue((int)DxfCode.Start, "TEXT,INSERT,AECC_COGO_POINT")
                    });
                PromptSelectionResult selRes = ed.GetSelection(pOpt, selFilter);
                // A cancelled pick keeps the earlier selection.
                if (selRes.Status == PromptStatus.OK)
                {
                    idsObjects = selRes.Value.GetObjectIds();
                }
            }
            LblSelectedObjects.Text = idsObjects.Length.ToString() + " objects selected";
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            if (CmbAlignment.SelectedIndex < 0)
            {
                MessageBox.Show("Please select an alignment");
                return;
            }
            if (idsObjects.Length == 0)
            {
                MessageBox.Show("No objects selected");
                return;
            }

            Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            int turned = 0;
            int skipped = 0;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                Alignment align = (Alignment)tr.GetObject(alignIds[CmbAlignment.SelectedIndex], OpenMode.ForRead);
                foreach (ObjectId id in idsObjects)
                {
                    Entity ent = (Entity)tr.GetObject(id, OpenMode.ForWrite);

                    // The point whose station is taken: a text's alignment point (its position
                    // when left justified, as the alignment point is then 0,0), a block's
                    // insertion point, a Civil 3D point's location.
                    Point3d location;
                    if (ent is DBText dbText)
                    {
                        location = (dbText.AlignmentPoint.X != 0 || dbText.AlignmentPoint.Y != 0) ? dbText.AlignmentPoint : dbText.Position;
                    }
                    else if (ent is BlockReference blkRef)
                    {
                        location = blkRef.Position;
                    }
                    else if (ent is CogoPoint cogoPt)
                    {
                        location = cogoPt.Location;
                    }
                    else
                    {
                        continue;
                    }

                    double dStation = 0;
                    double dOffset = 0;
                    double dEasting = 0;
                    double dNorthing = 0;
                    try
                    {
                        // StationOffset throws for a point beyond the alignment's ends; such an
                        // object is left as it is and counted.
                        align.StationOffset(location.X, location.Y, ref dStation, ref dOffset);
                        align.PointLocation(dStation, 0, ref dEasting, ref dNorthing);
                    }
                    catch (System.Exception)
                    {
                        skipped++;
                        continue;
                    }
                    // Direction of travel at the station, as an angle from the +X axis.
                    Vector3d vTangent = align.GetFirstDerivative(new Point3d(dEasting, dNorthing, 0));
                    double rotationAngle = Math.Atan2(vTangent.Y, vTangent.X);

                    if (ent is DBText txt)
                    {
                        txt.TransformBy(Matrix3d.Rotation(rotationAngle - txt.Rotation, Vector3d.ZAxis, location));
                    }
                    else if (ent is BlockReference blk)
                    {
                        blk.TransformBy(Matrix3d.Rotation(rotationAngle - blk.Rotation, Vector3d.ZAxis, location));
                    }
                    else if (ent is CogoPoint pt)
                    {
                        pt.MarkerRotation = rotationAngle;
                        pt.LabelRotation = rotationAngle;
                    }
                    turned++;
                }
                tr.Commit();
            }
            doc.Editor.WriteMessage("\n" + turned + " objects turned to the alignment direction" +
                (skipped > 0 ? ", " + skipped + " beyond the alignment left as they were." : "."));
            this.Close();
        }
    }
}
