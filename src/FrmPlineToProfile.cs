/*
 * Turns a picked AutoCAD 3D polyline into a Civil 3D alignment, a layout profile and a profile
 * view. On load the dialog fills its six sorted combo boxes with style and label-set names from
 * the active Civil document and preselects common defaults when they exist. Picking a polyline
 * stores it and shows its vertex count and plan length. OK runs the three Check helpers in order;
 * they fill the layer and style-id fields that creation then reads, so they must succeed first.
 * Creation builds the alignment from fixed lines between consecutive vertices and the profile from
 * one PVI per vertex, then places a profile view at a picked point, or erases the new alignment if
 * that pick is cancelled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Geometry;

using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using Civil = Autodesk.Civil.ApplicationServices;
using Dbx = Autodesk.Civil.DatabaseServices;
using Sty = Autodesk.Civil.DatabaseServices.Styles;
using Set = Autodesk.Civil.Settings;

namespace VelveLor
{
    public partial class FrmPlineToProfile : Form
    {
        //GET VALUES
        Set.SettingsObjectLayer oAlignLayer;
        /// <summary>
        /// These layer settings and the style ids below stay at their defaults until
        /// CheckAlignment, CheckProfile and CheckProfileView fill them. They are read only in
        /// BtnOK_Click, after all three checks have passed.
        /// </summary>
        Set.SettingsObjectLayer oProfileLayer;
        Set.SettingsObjectLayer oProfileViewLayer;

        /// <summary>
        /// Each id is found by the name shown in its combo box, so it always matches the user's
        /// current choice at the moment OK is pressed.
        /// </summary>
        ObjectId idAlignmentStyle;
        ObjectId idProfileStyle;
        ObjectId idProfileViewStyle;
        ObjectId idAlignmentLabelSet;
        ObjectId idProfileLabelSet;
        ObjectId idProfileViewBandSet;

        /// <summary>
        /// Set only by a successful pick and null before that. BtnOK_Click does not test this
        /// field; it relies on LblVertices to tell whether a pick happened.
        /// </summary>
        Polyline3d pline3d;
        public FrmPlineToProfile()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads every style record through one transaction and adds its name to the matching
        /// combo. Because the combos are sorted, the names appear alphabetically and not in drawing
        /// order.
        /// </summary>
        private void FrmPlineToProfile_Load(object sender, EventArgs e)
        {

            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                Civil.CivilDocument civilDoc = Civil.CivilApplication.ActiveDocument;

                foreach (ObjectId oid in civilDoc.Styles.AlignmentStyles)
                {
                    Sty.AlignmentStyle style = tr.GetObject(oid, OpenMode.ForRead) as Sty.AlignmentStyle;
                    CmbAlignmentStyle.Items.Add(style.Name);
                }

                foreach (ObjectId oid in civilDoc.Styles.LabelSetStyles.AlignmentLabelSetStyles)
                {
                    Sty.AlignmentLabelSetStyle style = tr.GetObject(oid, OpenMode.ForRead) as Sty.AlignmentLabelSetStyle;
                    CmbAlignmentLabelSet.Items.Add(style.Name);
                }

                foreach (ObjectId oid in civilDoc.Styles.ProfileStyles)
                {
                    Sty.ProfileStyle style = tr.GetObject(oid, OpenMode.ForRead) as Sty.ProfileStyle;
                    CmbProfileStyle.Items.Add(style.Name);
                }

                foreach (ObjectId oid in civilDoc.Styles.LabelSetStyles.ProfileLabelSetStyles)
                {
                    Sty.ProfileLabelSetStyle style = tr.GetObject(oid, OpenMode.ForRead) as Sty.ProfileLabelSetStyle;
                    CmbProfileLabelSet.Items.Add(style.Name);
                }

                foreach (ObjectId oid in civilDoc.Styles.ProfileViewStyles)
                {
                    Sty.ProfileViewStyle style = tr.GetObject(oid, OpenMode.ForRead) as Sty.ProfileViewStyle;
                    CmbProfileViewStyle.Items.Add(style.Name);
                }

                foreach (ObjectId oid in civilDoc.Styles.ProfileViewBandSetStyles)
                {
                    Sty.ProfileViewBandSetStyle style = tr.GetObject(oid, OpenMode.ForRead) as Sty.ProfileViewBandSetStyle;
                    CmbProfileViewBandSet.Items.Add(style.Name);
                }

                // A default is selected only if a style of exactly that name exists. Otherwise the
                // combo has no selection, its Text is empty, and the later lookup by that empty
                // name fails inside the check helper, which reports a settings error.
                if(CmbAlignmentStyle.Items.Contains("Basic"))
                {
                    CmbAlignmentStyle.Text = "Basic";
                }

                if (CmbAlignmentLabelSet.Items.Contains("_No Labels"))
                {
                    CmbAlignmentLabelSet.Text = "_No Labels";
                }

                if (CmbProfileStyle.Items.Contains("Basic"))
                {
                    CmbProfileStyle.Text = "Basic";
                }

                if (CmbProfileLabelSet.Items.Contains("Complete Label Set"))
                {
                    CmbProfileLabelSet.Text = "Complete Label Set";
                }

                if (CmbProfileViewStyle.Items.Contains("Full Grid"))
                {
                    CmbProfileViewStyle.Text = "Full Grid";
                }

                if (CmbProfileViewBandSet.Items.Contains("_No Bands"))
                {
                    CmbProfileViewBandSet.Text = "_No Bands";
                }

                // Nothing was modified, so committing only ends the read-only transaction.
                tr.Commit();
            }
        }

        private void BtnSelectPolyline_Click(object sender, EventArgs e)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            // SingleOnly ends the prompt after one pick, and the DXF start-type filter offers only
            // POLYLINE entities for selection.
            PromptSelectionOptions op = new PromptSelectionOptions();
            op.MessageForAdding = "\nSelect 3D Polyline";
            op.AllowDuplicates = false;
            op.SingleOnly = true;

            SelectionFilter filter = new SelectionFilter
                (new TypedValue[] { new TypedValue((int)DxfCode.Start, "POLYLINE")});

            PromptSelectionResult sr = ed.GetSelection(op, filter);

            // If the prompt is cancelled or picks nothing, the earlier polyline and both labels
            // stay as they were.
            if (sr.Status == PromptStatus.OK && sr.Value.Count > 0)
            {
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    // The POLYLINE filter also admits old-style 2D polylines and polyface meshes;
                    // those are refused and an earlier pick stays.
                    Polyline3d picked = tr.GetObject(sr.Value[0].ObjectId, OpenMode.ForRead) as Polyline3d;
                    if (picked == null)
                    {
                        MessageBox.Show("Please select a 3DPOLY.");
                        return;
                    }
                    pline3d = picked;

                    // Sums the plan distance between consecutive vertices. For example, vertices
                    // (0,0,5), (3,4,7) and (3,10,2) give segments of 5 and 6, so the labels show 3
                    // vertices and a length of 11.00.
                    double length2D = 0;
                    int v = 0;
                    Point3d lastPt = Point3d.Origin;

                    foreach (ObjectId v3dId in pline3d)
                    {
                        // v counts vertices from 1. The first vertex only seeds lastPt, because
                        // there is no earlier point to measure from.
                        v++;

                        PolylineVertex3d pline3dVert = (PolylineVertex3d)tr.GetObject(v3dId, OpenMode.ForRead);

                        if(v > 1)
                        {
                            Point2d p1 = new Point2d(pline3dVert.Position.X, pline3dVert.Position.Y);

                            // Only X and Y enter the distance, so changes in elevation never add
                            // to the length.
                            double dx = Math.Pow((p1.Y - lastPt.Y), 2) + System.Math.Pow((p1.X - lastPt.X), 2);
                            dx = Math.Sqrt(dx);

                            length2D += dx;
                        }

                        lastPt = new Point3d(pline3dVert.Position.X, pline3dVert.Position.Y, pline3dVert.Position.Z);
                    }

                    // This label is also the "polyline picked" flag that BtnOK_Click tests against
                    // "0".
                    LblVertices.Text = v.ToString();
                    LblLength.Text = length2D.ToString("0.00");

                    tr.Commit();
                }
            }
        }

        /// <summary>
        /// Closes without creating anything. The fields filled by earlier checks are simply
        /// discarded.
        /// </summary>
        private void BtnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            // The label reads "0" when no pick has happened yet. It also reads "0" if the picked
            // polyline had no vertices.
            if(LblVertices.Text == "0")
            {
                MessageBox.Show("Please select a 3DPOLY.");
                return;
            }

            // The checks run in this order and stop at the first failure. That failure shows a
            // message and leaves the dialog open so the user can correct the input.
            if(CheckAlignment() == false)
            {
                return;
            }

            if(CheckProfile() == false)
            {
                return;
            }

            if (CheckProfileView() == false)
            {
                return;
            }

            Civil.CivilDocument civilDoc = Civil.CivilApplication.ActiveDocument;

            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // The pick's transaction has ended, so the polyline is opened again in this one.
                pline3d = (Polyline3d)tr.GetObject(pline3d.ObjectId, OpenMode.ForRead);

                // Lists the names of existing alignments on the command line. This is
                // informational only and does not affect what is created.
                ObjectIdCollection alignmentIds = civilDoc.GetAlignmentIds();

                foreach (ObjectId alignmentId in alignmentIds)
                {
                    Dbx.Alignment alignment = tr.GetObject(alignmentId, OpenMode.ForRead) as Dbx.Alignment;
                    ed.WriteMessage("\nExisting Alignment: " + alignment.Name);
                }

                
                
                ObjectId idAlignment;
                // The alignment is created with ObjectId.Null for the site argument. It uses the
                // layer, style and label set that CheckAlignment resolved.
                idAlignment = Dbx.Alignment.Create
                    (civilDoc, TxtAlignmentName.Text, ObjectId.Null, oAlignLayer.LayerId, idAlignmentStyle, idAlignmentLabelSet);

                Dbx.Alignment newAlignment = tr.GetObject(idAlignment, OpenMode.ForWrite) as Dbx.Alignment;

                //ADD TANGENT MILLIONS TIMES TO CREATE A FIXEDLINE
                //DO NOT BE PROUD OF THIS APPROACH...
                int v = 0;
                Point3d lastPt = Point3d.Origin;

                // Adds one fixed line for each pair of consecutive vertices, so n vertices give
                // n-1 tangents. The full 3D positions are passed to AddFixedLine.
                foreach (ObjectId v3dId in pline3d)
                {
                    PolylineVertex3d pline3dVert = (PolylineVertex3d)tr.GetObject(v3dId, OpenMode.ForRead);

                    // On the first vertex v is still 0, so no line is added and the vertex only
                    // becomes the start point of the next line.
                    if (v > 0)
                    {
                        newAlignment.Entities.AddFixedLine(lastPt, pline3dVert.Position);
                    }

                    lastPt = pline3dVert.Position;

                    v++;
                }

                ObjectId profileId = ObjectId.Null;
                // Creates an empty layout profile on the new alignment. The loop below fills it
                // with PVIs.
                profileId = Dbx.Profile.CreateByLayout(TxtProfileName.Text, idAlignment, oProfileLayer.LayerId, idProfileStyle, idProfileLabelSet);
                Dbx.Profile profile = tr.GetObject(profileId, OpenMode.ForWrite) as Dbx.Profile;

                // Reuses the counters from the alignment loop, so they must be reset here before
                // the next pass.
                v = 0;
                lastPt = Point3d.Origin;
                double length2D = 0;

                // Adds a PVI for every vertex, including the first. Each PVI sits at the running
                // plan distance with the vertex elevation. With the three vertices (0,0,5),
                // (3,4,7) and (3,10,2), the PVIs are (0,5), (5,7) and (11,2).
                foreach (ObjectId v3dId in pline3d)
                {
                    PolylineVertex3d pline3dVert = (PolylineVertex3d)tr.GetObject(v3dId, OpenMode.ForRead);

                    if (v > 0)
                    {
                        Point2d p1 = new Point2d(pline3dVert.Position.X, pline3dVert.Position.Y);

                        double dx = Math.Pow((p1.Y - lastPt.Y), 2) + System.Math.Pow((p1.X - lastPt.X), 2);
                        dx = Math.Sqrt(dx);

                        length2D += dx;
                    }

                    //Seguro no hacer la resta de longitud es la distancia 2d.
                    profile.PVIs.AddPVI
                        (length2D, pline3dVert.Position.Z);

                    lastPt = pline3dVert.Position;
                    v++;
                }

                // Hides the dialog so the user can pick a point in the drawing. The form is closed
                // at the end in either branch.
                this.Hide();

                // The transaction is still open during this prompt, so the alignment and profile
                // stay uncommitted until one of the branches below commits.
                PromptPointResult ppr = ed.GetPoint("\nProfile View Insertion Point (lower left)");

                if(ppr.Status == PromptStatus.OK)
                {
                    // Places the view for the new alignment with its lower-left corner at the
                    // picked point. The view is then moved onto the profile-view layer from
                    // CheckProfileView.
                    ObjectId idProfileView = Dbx.ProfileView.Create
                        (idAlignment, ppr.Value, TxtProfileViewName.Text, idProfileViewBandSet, idProfileViewStyle);
                    ((Dbx.ProfileView)tr.GetObject(idProfileView, OpenMode.ForWrite)).LayerId = oProfileViewLayer.LayerId;
                    tr.Commit();
                }
                else
                {
                    // A cancelled point pick erases the new alignment. The commit then keeps that
                    // erase.
                    newAlignment.Erase();
                    tr.Commit();
                }
                
            }
            this.Close();
        }

        //Helpers
        private bool CheckAlignment()
        {
            // An empty alignment name is rejected before any lookups are attempted.
            if (TxtAlignmentName.TextLength == 0)
            {
                MessageBox.Show("Please check your Alignment settings.");
                return false;
            }

            try
            {
                Document doc = Application.DocumentManager.MdiActiveDocument;
                Database db = doc.Database;

                Civil.CivilDocument civilDoc = Civil.CivilApplication.ActiveDocument;
                // Looking up the styles by combo text fails for an empty or unknown name. That
                // failure ends in the catch below, which reports it.
                oAlignLayer = civilDoc.Settings.DrawingSettings.ObjectLayerSettings.GetObjectLayerSetting(Set.SettingsObjectLayerType.Align);
                idAlignmentStyle = civilDoc.Styles.AlignmentStyles[CmbAlignmentStyle.Text];
                idAlignmentLabelSet = civilDoc.Styles.LabelSetStyles.AlignmentLabelSetStyles[CmbAlignmentLabelSet.Text];

                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    // Walks every alignment and, for each one, its profiles and profile views.
                    // Names are compared after ToUpper, so "Road A" and "ROAD a" count as
                    // duplicates. The profile and profile-view names are checked only against
                    // those attached to alignments.
                    ObjectIdCollection alignmentIds = civilDoc.GetAlignmentIds();

                    for(int i = 0; i < alignmentIds.Count; i++)
                    {
                        Dbx.Alignment alignment = tr.GetObject(alignmentIds[i], OpenMode.ForRead) as Dbx.Alignment;

                        ObjectIdCollection profiles = alignment.GetProfileIds();
                        ObjectIdCollection profileViews = alignment.GetProfileViewIds();

                        //Check Alignment Name.
                        if(alignment.Name.ToUpper() == TxtAlignmentName.Text.ToUpper())
                        {
                            MessageBox.Show("Duplicate Alignment Name.");
                            return false;
                        }

                        //Check Profile Name.
                        for(int j = 0; j < profiles.Count; j++)
                        {
                            Dbx.Profile profile = tr.GetObject(profiles[j], OpenMode.ForRead) as Dbx.Profile;

                            if(profile.Name.ToUpper() == TxtProfileName.Text.ToUpper())
                            {
                                MessageBox.Show("Duplicate Profile Name.");
                                return false;
                            }
                        }

                        //Check Profile View Name.
                        for(int j=0; j < profileViews.Count; j++)
                        {
                            Dbx.ProfileView profileView = tr.GetObject(profileViews[j], OpenMode.ForRead) as Dbx.ProfileView;

                            if(profileView.Name.ToUpper() == TxtProfileViewName.Text.ToUpper())
                            {
                                MessageBox.Show("Duplicate Profile View Name.");
                                return false;
                            }
                        }
                    }

                }


            }
            catch (Exception ex)
            {
                // Any exception, including a failed style lookup, is shown with its message. The
                // check then returns false.
                MessageBox.Show("Please check your Alignment settings. " + ex.Message);
                return false;
            }

            return true;
        }
        /// <summary>
        /// Checks only for an empty name and resolves the profile styles. Profile name clashes were
        /// already tested in CheckAlignment.
        /// </summary>
        private bool CheckProfile()
        {
            if(TxtProfileName.TextLength == 0)
            {
                MessageBox.Show("Please check your Profile settings.");
                return false;
            }

            try
            {
                Civil.CivilDocument civilDoc = Civil.CivilApplication.ActiveDocument;
                oProfileLayer = civilDoc.Settings.DrawingSettings.ObjectLayerSettings.GetObjectLayerSetting(Set.SettingsObjectLayerType.Profile);
                idProfileStyle = civilDoc.Styles.ProfileStyles[CmbProfileStyle.Text];
                idProfileLabelSet = civilDoc.Styles.LabelSetStyles.ProfileLabelSetStyles[CmbProfileLabelSet.Text];
            }
            catch
            {
                // Unlike CheckAlignment, this catch does not show the exception's message.
                MessageBox.Show("Please check your Profile settings.");
                return false;
            }

            return true;
        }
        private bool CheckProfileView()
        {
            // An empty view name is rejected here. Its uniqueness against existing views was
            // already tested in CheckAlignment.
            if (TxtProfileViewName.TextLength == 0)
            {
                MessageBox.Show("Please check your Profile View settings.");
                return false;
            }

            try
            {
                Civil.CivilDocument civilDoc = Civil.CivilApplication.ActiveDocument;
                // The style and band set found here go to ProfileView.Create in BtnOK_Click with the
                // view's name, and the view is then put on the layer setting's layer.
                oProfileViewLayer = civilDoc.Settings.DrawingSettings.ObjectLayerSettings.GetObjectLayerSetting(Set.SettingsObjectLayerType.ProfileView);
                idProfileViewStyle = civilDoc.Styles.ProfileViewStyles[CmbProfileViewStyle.Text];
                idProfileViewBandSet = civilDoc.Styles.ProfileViewBandSetStyles[CmbProfileViewBandSet.Text];
            }
            catch
            {
                MessageBox.Show("Please check your Profile View settings.");
                return false;
            }

            return true;
        }
        

        
    }
}
