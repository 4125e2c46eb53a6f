/*
 * Draws a station and offset grid along a chosen Civil 3D alignment and labels surface elevations
 * where its lines cross, with optional slope labels along each cross line. Load fills the
 * drop-down lists with names of alignments, surfaces and styles, and the drawing code later finds
 * each object again by matching those names. Picking a polyline boundary measures its vertices
 * against the selected alignment and stores a station range and the widest offset in fields, which
 * IsBoundary hands to NoBoundary as a station window. OK hides the form, runs NoBoundary directly
 * or through IsBoundary, and closes. NoBoundary does all drawing in one transaction: offset curves
 * and the centerline, then cross lines, then spot labels at their crossings, then slope labels.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using acApp = Autodesk.AutoCAD.ApplicationServices.Application;

namespace VelveLor
{
    public partial class FrmAlignmentGridLabels : Form
    {
        /// <summary>
        /// Polyline picked by BtnPickBoundary_Click. It stays null until a pick succeeds, and
        /// IsBoundary stops with a message while it is null. A later cancelled pick leaves the
        /// earlier polyline in place.
        /// </summary>
        Autodesk.AutoCAD.DatabaseServices.Polyline plBoundary;
        /// <summary>
        /// Widest absolute offset and station range of the boundary. BtnPickBoundary_Click writes
        /// them only when the selected alignment is found by name. IsBoundary passes the two
        /// stations to NoBoundary as the window for cross lines. Choosing another alignment
        /// afterwards does not recompute them, so they keep the values from the last pick.
        /// </summary>
        double dMaxOffset=9999,dStationHigh=9999,dStationLow=-9999;
        public FrmAlignmentGridLabels()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Fills the five drop-down lists with names. Every list is sorted, so its order is
        /// alphabetical rather than drawing order. Later code finds each object again by comparing
        /// names with the list's text, not by index. When two objects share a name, those lookups
        /// stop at the first match in drawing order.
        /// </summary>
        private void FrmAlignmentGridLabels_Load(object sender, EventArgs e)
        {
            Autodesk.AutoCAD.ApplicationServices.Document doc =
                Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Autodesk.AutoCAD.DatabaseServices.Database db = doc.Database;
            Autodesk.AutoCAD.EditorInput.Editor ed = doc.Editor;

            Autodesk.Civil.ApplicationServices.CivilDocument civilDoc =
                Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument;

            // The transaction only reads names and is never committed. Disposing it at the end of
            // the block discards it, which changes nothing here.
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                //Alingmants
                ObjectIdCollection alignIds = civilDoc.GetAlignmentIds();
                foreach (ObjectId objId in alignIds)
                {
                    Autodesk.Civil.DatabaseServices.Alignment align =
                        (Autodesk.Civil.DatabaseServices.Alignment)tr.GetObject(objId, OpenMode.ForRead);
                    CmbAlignments.Items.Add(align.Name);
                }

                //Surfaces
                ObjectIdCollection surfaceIds = civilDoc.GetSurfaceIds();
                foreach (ObjectId objId in surfaceIds)
                {
                    Autodesk.Civil.DatabaseServices.Surface surf =
                        (Autodesk.Civil.DatabaseServices.Surface)tr.GetObject(objId, OpenMode.ForRead);
                    CmbSurface.Items.Add(surf.Name);
                }

                foreach (ObjectId objId in civilDoc.Styles.LabelStyles.SurfaceLabelStyles.SpotElevationLabelStyles)
                {
                    Autodesk.Civil.DatabaseServices.Styles.LabelStyle ls =
                        (Autodesk.Civil.DatabaseServices.Styles.LabelStyle)tr.GetObject(objId, OpenMode.ForRead);
                    CmbLabelStyle.Items.Add(ls.Name);
                }

                foreach (ObjectId objId in civilDoc.Styles.MarkerStyles)
                {
                    Autodesk.Civil.DatabaseServices.Styles.MarkerStyle mk =
                        (Autodesk.Civil.DatabaseServices.Styles.MarkerStyle)tr.GetObject(objId, OpenMode.ForRead);
                    CmbMarkerStyle.Items.Add(mk.Name);
                }

                foreach (ObjectId objId in civilDoc.Styles.LabelStyles.SurfaceLabelStyles.SlopeLabelStyles)
                {
                    Autodesk.Civil.DatabaseServices.Styles.LabelStyle mk =
                        (Autodesk.Civil.DatabaseServices.Styles.LabelStyle)tr.GetObject(objId, OpenMode.ForRead);
                    CmbSlopeLabels.Items.Add(mk.Name);
                }
            }
        }

        /// <summary>
        /// In boundary mode the swath and the number of offset lines come from the pick, so those
        /// two boxes are disabled while it is on and re-enabled when it is off. Their text is still
        /// read at OK in both modes.
        /// </summary>
        private void ChkUsePolylineBoundary_CheckedChanged(object sender, EventArgs e)
        {
            if (ChkUsePolylineBoundary.Checked == true)
            {
                // The pick measures stations against the selected alignment, so the button stays
                // disabled until one is chosen. CmbAlignments_SelectedIndexChanged enables it
                // later.
                if (this.CmbAlignments.SelectedIndex >= 0) { 
                BtnPickBoundary.Enabled = true;
                }
                TxtNumOffsetGridLines.Enabled = false;
                TxtSectionGridLinesSwath.Enabled = false;
            }
            else { 
                BtnPickBoundary.Enabled = false;
                TxtNumOffsetGridLines.Enabled = true;
                TxtSectionGridLinesSwath.Enabled = true;
            }
            
        }

        private void TxtOffsetGridLines_Enter(object sender, EventArgs e)
        {

        }

        private void TxtSectionalGridLines_Enter(object sender, EventArgs e)
        {

        }

        private void TxtNumOffsetGridLines_Enter(object sender, EventArgs e)
        {

        }

        private void TxtSectionGridLinesSwath_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Runs one of the two drawing paths and then closes the dialog in every case. When a check
        /// in NoBoundary or IsBoundary fails, its message is shown and the dialog still closes with
        /// nothing drawn.
        /// </summary>
        private void BtnOK_Click(object sender, EventArgs e)
        {
            this.Hide();
            if (!this.ChkUsePolylineBoundary.Checked)
            {
                NoBoundary();
            }
            else
            {
                IsBoundary();
            }
            this.Close();
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Lets the user pick one lightweight polyline and measures each of its vertices against
        /// the alignment named in CmbAlignments. The results fill the station range and widest
        /// offset fields, and they prefill the swath and offset-count boxes.
        /// </summary>
        private void BtnPickBoundary_Click(object sender, EventArgs e)
        {
            Autodesk.AutoCAD.ApplicationServices.Document doc =
                Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Autodesk.AutoCAD.DatabaseServices.Database db = doc.Database;
            Autodesk.AutoCAD.EditorInput.Editor ed = doc.Editor;

            Autodesk.Civil.ApplicationServices.CivilDocument civilDoc =
                Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument;
            // The form is hidden so the user can pick in the drawing. It is shown again after the prompt,
            // whatever its outcome.
            this.Hide();

            // Takes one object at a time, filtered by DXF name to lightweight polylines. The .NET
            // Polyline class represents that entity, which is why the cast below holds.
            PromptSelectionOptions pso = new PromptSelectionOptions();
            pso.MessageForAdding = "\nSelect Polyline";
            pso.AllowDuplicates = false;
            pso.SingleOnly = true;

            SelectionFilter filter = new SelectionFilter(
                new[]
                {
                    new TypedValue((int)DxfCode.Start, "LWPOLYLINE")
                }
                );

            PromptSelectionResult pSelResultPolyline = ed.GetSelection(pso, filter);

            this.Show();

            // A cancelled prompt or an empty selection ends here and leaves plBoundary, the fields
            // and the boxes as they were.
            if (pSelResultPolyline.Status == PromptStatus.OK)
            {
                if (pSelResultPolyline.Value.Count > 0)
                {
                    using (Transaction tr = db.TransactionManager.StartTransaction())
                    {
                        // Kept in the field after this transaction ends. IsBoundary only tests it
                        // for null.
                        plBoundary = (Autodesk.AutoCAD.DatabaseServices.Polyline)tr.GetObject(pSelResultPolyline.Value[0].ObjectId,
                            OpenMode.ForRead);

                        double dStation = 0;
                        double dOffset = 0;
                        // Sentinels, so the first vertex sets both the low and the high station.
                        // These locals shadow the fields and are copied back to them below.
                        double dStationLow = 1e300;
                        double dStationHigh = -1e300;
                        double dMaxOffset = 0;

                        //calculate maximum offset from the poly
                        //calculate high and low stations from the poly
                        ObjectIdCollection alignIds = civilDoc.GetAlignmentIds();
                        // Only the first alignment whose name equals the list text is measured. If
                        // none matches, the loop ends without touching the fields or the boxes.
                        foreach (ObjectId objId in alignIds)
                        {
                            Autodesk.Civil.DatabaseServices.Alignment align =
                                (Autodesk.Civil.DatabaseServices.Alignment)tr.GetObject(objId, OpenMode.ForRead);
                            if (align.Name == this.CmbAlignments.Text)
                            {
                                // Only the vertices are measured, so the range and the widest
                                // offset come from the corner points and not from the segments
                                // between them.
                                for (int i1 = 0, j1 = plBoundary.NumberOfVertices; i1 < j1; i1++)
                                {
                                    Autodesk.AutoCAD.Geometry.Point2d pt2d = plBoundary.GetPoint2dAt(i1);
                                    // StationOffset returns the station and the signed offset of
                                    // the vertex, and the absolute value treats left and right
                                    // alike. Example: vertices at stations 120, 180 and 260 with
                                    // offsets -30, 20 and 37.5 give low 120, high 260 and widest
                                    // offset 37.5.
                                    align.StationOffset(pt2d.X, pt2d.Y, ref dStation, ref dOffset);
                                    if (Math.Abs(dOffset) > dMaxOffset)
                                    {
                                        dMaxOffset = Math.Abs(dOffset);
                                    }
                                    if (dStation < dStationLow)
                                    {
                                        dStationLow = dStation;
                                    }
                                    if (dStation > dStationHigh)
                                    {
                                        dStationHigh = dStation;
                                    }
                                }
                                this.dStationLow = dStationLow;
                                this.dStationHigh = dStationHigh;
                                this.dMaxOffset = dMaxOffset;
                                // The swath spans the widest offset on both sides, so 37.5 gives
                                // 75.
                                TxtSectionGridLinesSwath.Text = (dMaxOffset * 2).ToString();
                                // This counts whole spacings that fit inside the widest offset.
                                // With offset 37.5 and spacing 12 it is 3.125, truncated to 3
                                // lines per side. With no spacing entered yet the count is left
                                // for IsBoundary to work out at OK.
                                if (double.TryParse(TxtOffsetGridLinesSpacing.Text, out double dOffsetSpacing))
                                    TxtNumOffsetGridLines.Text = Math.Truncate(dMaxOffset / dOffsetSpacing).ToString();
                                break;
                            }
                        }
                        // Only reads were made, so committing changes nothing in the drawing.
                        tr.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// The "Use Polyline Boundary" run: the normal grid, with the swath and the number of
        /// offset lines taken from the boundary's widest offset and the cross lines kept to its
        /// station range.
        /// </summary>
        public void IsBoundary()
        {
            // A pick is required. Without one no grid is drawn.
            if (plBoundary == null)
            {
                MessageBox.Show("Please pick a Polyline Boundary.");
                return;
            }
            // Recomputed as in BtnPickBoundary_Click, in case the offset spacing changed after the pick.
            if (double.TryParse(TxtOffsetGridLinesSpacing.Text, out double dOffsetSpacing) && dOffsetSpacing > 0)
            {
                TxtSectionGridLinesSwath.Text = (dMaxOffset * 2).ToString();
                TxtNumOffsetGridLines.Text = Math.Truncate(dMaxOffset / dOffsetSpacing).ToString();
            }
            // The stored stations become the window for cross lines. With low 120 and high 260,
            // the offset curves still run the whole alignment, but cross lines appear only between
            // those stations.
            NoBoundary(dStationLow, dStationHigh);
        }

        /// <summary>
        /// Draws the grid and its labels. Cross lines fall at the alignment's starting station plus
        /// whole sectional spacings, and only from dStationFrom up to dStationTo.
        /// </summary>
        public void NoBoundary(double dStationFrom = double.MinValue, double dStationTo = double.MaxValue)
        {
            // Each check shows one message and returns before any transaction starts, so a failed
            // check leaves the drawing unchanged. The checks run in form order, so only the first
            // problem is reported.
            if (this.CmbAlignments.SelectedIndex < 0)
            {
                MessageBox.Show("Please select an Alignment.");
                return;
            }
            if (this.CmbSurface.SelectedIndex < 0)
            {
                MessageBox.Show("Please select a Surface.");
                return;
            }
            if (this.CmbLabelStyle.SelectedIndex < 0)
            {
                MessageBox.Show("Please select a Spot Label Style.");
                return;
            }
            if (this.CmbMarkerStyle.SelectedIndex < 0)
            {
                MessageBox.Show("Please select a Marker Style.");
                return;
            }

            double dOffsetSpacing = 0;
            // These checks only confirm that each box parses, and that the sectional spacing the
            // cross lines step by is above zero. The parsed value is thrown away, and the text is
            // converted again with Convert where it is used.
            if (double.TryParse(TxtOffsetGridLinesSpacing.Text, out dOffsetSpacing) == false)
            {
                MessageBox.Show("Enter a positive number for Offset Grid Lines Spacing.");
                return;
            }

            dOffsetSpacing = 0;
            if (double.TryParse(TxtSectionalGridLinesSpacing.Text, out dOffsetSpacing) == false || dOffsetSpacing <= 0)
            {
                MessageBox.Show("Enter a positive number for Sectional Grid Lines Spacing.");
                return;
            }

            dOffsetSpacing = 0;
            if (double.TryParse(TxtSectionGridLinesSwath.Text, out dOffsetSpacing) == false)
            {
                MessageBox.Show("Enter a positive number for Sectional Grid Lines Swath Width.");
                return;
            }

            int iNumOffsets = 0;
            // A whole number is required, so text such as 5.5 fails here. Zero or a negative count
            // passes and yields only the centerline curve and no slope labels.
            if (int.TryParse(TxtNumOffsetGridLines.Text, out iNumOffsets) == false)
            {
                MessageBox.Show("Enter a positive whole number for Number of Offset Grid Lines on Each Side.");
                return;
            }

            // A slope style is required only when slope labels are asked for.
            if (this.ChkSlopeLabels.Checked && this.CmbSlopeLabels.SelectedIndex<0)
            {
                MessageBox.Show("Please select a Slope Label Style.");
                return;
            }

            Autodesk.AutoCAD.ApplicationServices.Document doc =
                Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Autodesk.AutoCAD.DatabaseServices.Database db = doc.Database;
            Autodesk.AutoCAD.EditorInput.Editor ed = doc.Editor;

            Autodesk.Civil.ApplicationServices.CivilDocument civilDoc =
                Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument;

            // The longitudinal curves (offsets, then the centerline) and the cross lines collected
            // here feed both label passes below.
            ObjectIdCollection alignmentObjIds = new ObjectIdCollection();
            ObjectIdCollection sectionalObjIds = new ObjectIdCollection();

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // The drawing is changed from a form event, so the document is locked for the
                // whole transaction. The lock is released when the block ends, after the commit or
                // on an error.
                using Autodesk.AutoCAD.ApplicationServices.DocumentLock docLock = doc.LockDocument();
                // Model space is opened for write because every curve and line is appended there.
                BlockTable bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord btr =
                    tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                // The offset count, spacing and half swath are read once here and reused for the
                // slope labels.
                iNumOffsets = Convert.ToInt32(TxtNumOffsetGridLines.Text);
                double dOffset = Convert.ToDouble(TxtOffsetGridLinesSpacing.Text);
                // The absolute value makes a negative swath in the box give the same width as a
                // positive one. Example: 200 gives a half swath of 100.
                double dHalfSwath = Math.Abs(Convert.ToDouble(TxtSectionGridLinesSwath.Text)) / 2;

                foreach (ObjectId objId in civilDoc.GetAlignmentIds())
                {
                    Autodesk.Civil.DatabaseServices.Alignment align =
                        (Autodesk.Civil.DatabaseServices.Alignment)tr.GetObject(objId, OpenMode.ForRead);

                    // Only the first alignment whose name equals the list text is drawn, and the
                    // loop breaks after it.
                    if (align.Name == this.CmbAlignments.Text)
                    {
                        //create offset alignments
                        Curve crv = align.BaseCurve;
                        // Offsets fall at whole multiples of the spacing. With spacing 12 and 5
                        // lines they are 12, 24, 36, 48 and 60 on each side, which makes 11 curves
                        // with the centerline.
                        for (int i1 = 1; i1 <= iNumOffsets; i1++)
                        {
                            //create right alignments
                            try
                            {
                                // Any exception in this block is swallowed. A failed offset is
                                // then absent from the grid and from the intersection labels, and
                                // the loop goes on.
                                align.GetOffsetCurves(i1 * dOffset);
                                // A temporary offset alignment is made with the parent's style.
                                // Its base curve is appended to model space and recorded, and then
                                // the alignment itself is erased.
                                ObjectId objOffsetalignment = Autodesk.Civil.DatabaseServices.Alignment.CreateOffsetAlignment("right-" + i1.ToString(),
                                    objId, i1 * dOffset, align.StyleId);
                                Autodesk.Civil.DatabaseServices.Alignment alignOffset =
                                    (Autodesk.Civil.DatabaseServices.Alignment)tr.GetObject(objOffsetalignment, OpenMode.ForWrite);
                                Curve offsetCurve = alignOffset.BaseCurve;
                                btr.AppendEntity(offsetCurve);
                                tr.AddNewlyCreatedDBObject(offsetCurve, true);
                                alignmentObjIds.Add(offsetCurve.ObjectId);
                                alignOffset.Erase();
                            }
                            catch (Exception ex)
                            {
                            }
                            //create left alignments
                            try
                            {
                                // Same steps as the right side, with a negative offset and a left-
                                // name.
                                align.GetOffsetCurves(-i1 * dOffset);
                                ObjectId objOffsetalignment = Autodesk.Civil.DatabaseServices.Alignment.CreateOffsetAlignment("left-" + i1.ToString(),
                                    objId, -i1 * dOffset, align.StyleId);
                                Autodesk.Civil.DatabaseServices.Alignment alignOffset =
                                    (Autodesk.Civil.DatabaseServices.Alignment)tr.GetObject(objOffsetalignment, OpenMode.ForWrite);
                                Curve offsetCurve = alignOffset.BaseCurve;
                                btr.AppendEntity(offsetCurve);
                                tr.AddNewlyCreatedDBObject(offsetCurve, true);
                                alignmentObjIds.Add(offsetCurve.ObjectId);
                                alignOffset.Erase();
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                        // The centerline curve goes in last, so alignmentObjIds ends with it and
                        // it takes part in the labels.
                        btr.AppendEntity(crv);
                        tr.AddNewlyCreatedDBObject(crv, true);
                        alignmentObjIds.Add(crv.ObjectId);

                        //create sectional lines
                        double dStation = align.StartingStation;
                        // Steps up the start-plus-spacing ladder until the window opens. Example:
                        // start 0, spacing 25 and window from 120 step through 0, 25, …, 100 to
                        // 125, so the first cross line is at 125. With the default lower bound
                        // this loop does not run.
                        while (dStation < dStationFrom)
                            dStation += Convert.ToDouble(TxtSectionalGridLinesSpacing.Text);
                        // The alignment's ending station is excluded and the window's upper
                        // station is included. Continuing the example with the window up to 260
                        // and the end at 1000, lines fall at 125 through 250, six in all, because
                        // 275 passes 260.
                        while (dStation < align.EndingStation && dStation <= dStationTo)
                        {
                            double dEasting = 0;
                            double dNorthing = 0;
                            // Both boxes are read again on every pass, and their text was already
                            // checked to parse.
                            double dSectionalLineSpacing = Convert.ToDouble(TxtSectionalGridLinesSpacing.Text);
                            double dSectionSwathWidth = Convert.ToDouble(TxtSectionGridLinesSwath.Text);
                            // Offset zero gives the centerline point at this station.
                            align.PointLocation(dStation, 0, ref dEasting, ref dNorthing);
                            Autodesk.AutoCAD.Geometry.Point3d pt3dLocation = new Autodesk.AutoCAD.Geometry.Point3d(dEasting, dNorthing, 0);
                            // The first derivative at that point gives the direction of travel,
                            // and its angle orients the cross line.
                            Autodesk.AutoCAD.Geometry.Vector3d vector3d = align.GetFirstDerivative(pt3dLocation);
                            double dTangentAngle = Math.Atan2(vector3d.Y, vector3d.X);
                            // A quarter turn added points left of the direction of travel and a
                            // quarter turn subtracted points right, each half the swath away.
                            // Example: heading east with swath 200, the line runs from 100 north
                            // to 100 south of the centerline, so it starts on the left.
                            Autodesk.AutoCAD.Geometry.Point3d ptSectionalLineLeftStart = PolarPoint(pt3dLocation, dTangentAngle + Math.PI / 2, Math.Abs(dSectionSwathWidth / 2));
                            Autodesk.AutoCAD.Geometry.Point3d ptSectionalLineRightEnd = PolarPoint(pt3dLocation, dTangentAngle - Math.PI / 2, Math.Abs(dSectionSwathWidth / 2));
                            Line line = new Line(ptSectionalLineLeftStart, ptSectionalLineRightEnd);
                            btr.AppendEntity(line);
                            tr.AddNewlyCreatedDBObject(line, true);
                            sectionalObjIds.Add(line.ObjectId);
                            // The spacing is added after drawing, so the first line is the station
                            // found above.
                            dStation += dSectionalLineSpacing;
                        }
                        break;
                    }
                }

                //labels
                ObjectId surfaceObjId = ObjectId.Null;
                // Looked up by name, and the first match wins. If no surface matches the text,
                // surfaceObjId stays Null.
                foreach (ObjectId objId in civilDoc.GetSurfaceIds())
                {
                    Autodesk.Civil.DatabaseServices.Surface surf =
                        (Autodesk.Civil.DatabaseServices.Surface)tr.GetObject(objId, OpenMode.ForRead);
                    if (surf.Name == this.CmbSurface.Text)
                    {
                        surfaceObjId = objId;
                        break;
                    }
                }

                // The style ids stay Null when no name matches, and they are passed on as they
                // are.
                ObjectId labelStyleId = ObjectId.Null;
                foreach (ObjectId objId in civilDoc.Styles.LabelStyles.SurfaceLabelStyles.SpotElevationLabelStyles)
                {
                    Autodesk.Civil.DatabaseServices.Styles.LabelStyle ls =
                        (Autodesk.Civil.DatabaseServices.Styles.LabelStyle)tr.GetObject(objId, OpenMode.ForRead);
                    if (ls.Name == this.CmbLabelStyle.Text)
                    {
                        labelStyleId = objId;
                        break;
                    }
                }

                ObjectId markerStyleId = ObjectId.Null;
                foreach (ObjectId objId in civilDoc.Styles.MarkerStyles)
                {
                    Autodesk.Civil.DatabaseServices.Styles.MarkerStyle ms =
                        (Autodesk.Civil.DatabaseServices.Styles.MarkerStyle)tr.GetObject(objId, OpenMode.ForRead);
                    if (ms.Name == this.CmbMarkerStyle.Text)
                    {
                        markerStyleId = objId;
                        break;
                    }
                }
                Autodesk.Civil.DatabaseServices.Surface surface =
                    ((Autodesk.Civil.DatabaseServices.Surface)tr.GetObject(surfaceObjId, OpenMode.ForRead));

                // Every cross line is tested against every longitudinal curve. Example: 6 cross
                // lines and 11 curves make 66 intersection tests.
                for (int i1 = 0; i1 < sectionalObjIds.Count; i1++)
                {
                    for (int j1 = 0; j1 < alignmentObjIds.Count; j1++)
                    {
                        Line line = (Line)tr.GetObject(sectionalObjIds[i1], OpenMode.ForRead);
                        Autodesk.AutoCAD.DatabaseServices.Polyline pl = (Autodesk.AutoCAD.DatabaseServices.Polyline)tr.GetObject(alignmentObjIds[j1],
                            OpenMode.ForRead);
                        Point3dCollection pt3dCol = new Point3dCollection();
                        IntPtr intPtr1 = new IntPtr(0);
                        IntPtr intPtr2 = new IntPtr(0);
                        // OnBothOperands keeps only points that lie on both the finite line and
                        // the curve. A curve beyond half the swath is never reached, so on a
                        // straight stretch with swath 100 the offsets at 60 get no labels.
                        line.IntersectWith(pl, Intersect.OnBothOperands, pt3dCol, intPtr1, intPtr2);
                        if (pt3dCol.Count > 0)
                        {
                            foreach (Point3d pt3d in pt3dCol)
                            {
                                try
                                {
                                    // Places a spot elevation label at each crossing with the
                                    // chosen label style and marker. A failure at one point is
                                    // swallowed and the remaining points still get labels.
                                    Autodesk.Civil.DatabaseServices.SurfaceElevationLabel.Create(surfaceObjId, 
                                        new Point2d(pt3d.X, pt3d.Y), labelStyleId, markerStyleId);
                                }
                                catch (Exception ex)
                                {
                                }
                            }
                        }
                    }
                }

                //Add Slope Labels
                ObjectId slopeLabelStyleObjId = ObjectId.Null;
                // Looked up even when slope labels are off, and the id stays Null when nothing
                // matches.
                foreach (ObjectId objId in civilDoc.Styles.LabelStyles.SurfaceLabelStyles.SlopeLabelStyles)
                {
                    Autodesk.Civil.DatabaseServices.Styles.LabelStyle ls =
                        (Autodesk.Civil.DatabaseServices.Styles.LabelStyle)tr.GetObject(objId, OpenMode.ForRead);
                    if (ls.Name == this.CmbSlopeLabels.Text)
                    {
                        slopeLabelStyleObjId = objId;
                        break;
                    }
                }

                if (this.ChkSlopeLabels.Checked)
                {
                    foreach (ObjectId objId in civilDoc.GetAlignmentIds())
                    {
                        Autodesk.Civil.DatabaseServices.Alignment align =
                            (Autodesk.Civil.DatabaseServices.Alignment)tr.GetObject(objId, OpenMode.ForRead);

                        // The same first-match alignment as above. sectionalObjIds holds only that
                        // alignment's cross lines.
                        if (align.Name == this.CmbAlignments.Text)
                        {
                            foreach (ObjectId objSectionalLineId in sectionalObjIds)
                            {
                                Line ln = (Line)tr.GetObject(objSectionalLineId, OpenMode.ForRead);
                                // Each cross line was built symmetrically, so its midpoint is the
                                // centerline point at that station.
                                Point3d pt3dLineMidPoint = ln.GetPointAtDist(ln.Length / 2);
                                // Two cursors, one for each side, both start at the centerline
                                // point.
                                Point2d ln2dPt1 = new Point2d(pt3dLineMidPoint.X, pt3dLineMidPoint.Y);
                                Point2d ln2dPt2 = new Point2d(pt3dLineMidPoint.X, pt3dLineMidPoint.Y);
                                // Slope labels chain outward along the cross line in steps of the
                                // offset spacing, each from the previous point to the next one.
                                // With spacing 12 the left side gets mid→12, then 12→24, and so
                                // on. The right side does the same. The chains stop
                                // at the ends of the cross line, half the swath from the midpoint.
                                for (int i1 = 1; i1 <= iNumOffsets && Math.Abs(dOffset) * i1 <= dHalfSwath; i1++)
                                {
                                    // The distance is measured from the start of the line. Half
                                    // the length minus the offset moves left of the midpoint, and
                                    // plus the offset moves right.
                                    Point3d ptLeft = (ln.GetPointAtDist(ln.Length / 2 - dOffset * i1));
                                    Point2d ln2dPtLeft = new Point2d(ptLeft.X, ptLeft.Y);
                                    try
                                    {
                                        // A slope label from the previous left point to this one,
                                        // on the chosen surface, and any failure is swallowed.
                                        // Loop bound example: half swath 100, spacing 12 and 10
                                        // lines stop after 8 steps, because 96 fits and 108 does
                                        // not. With 5 lines, all 5 steps run.
                                        Autodesk.Civil.DatabaseServices.SurfaceSlopeLabel.Create(surfaceObjId, ln2dPt1,
                                            ln2dPtLeft, slopeLabelStyleObjId);
                                    }
                                    catch (Exception ex) 
                                    { 
                                    }
                                    // The next left label starts where this one ended.
                                    ln2dPt1 = ln2dPtLeft;

                                    Point3d ptRight = ln.GetPointAtDist(ln.Length / 2 + dOffset * i1);
                                    Point2d ln2dPtRight = new Point2d(ptRight.X, ptRight.Y);
                                    try
                                    {
                                        Autodesk.Civil.DatabaseServices.SurfaceSlopeLabel.Create(surfaceObjId, ln2dPt2,
                                            ln2dPtRight, slopeLabelStyleObjId);
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                    ln2dPt2 = ln2dPtRight;
                                }
                            }
                        }
                    }
                }
                // Everything appended above is kept only when this commit runs. An exception that
                // escapes the swallowed blocks leaves the transaction uncommitted when it is
                // disposed, and that discards all of it.
                tr.Commit();
            }
        }

        /// <summary>
        /// Moves a point by the given distance along the angle in the XY plane and keeps its Z.
        /// Example: base (10, 20, 5), angle π/2 and distance 100 give about (10, 120, 5). A
        /// negative distance moves the other way.
        /// </summary>
        public static Point3d PolarPoint (Point3d BasePoint, double angle, double distance)
        {
            // angle is in radians
            // polar point in relation to xy-plane
            double dx = distance * Math.Cos(angle);
            double dy = distance * Math.Sin(angle);
            return new Point3d(BasePoint.X + dx, BasePoint.Y + dy, BasePoint.Z);
        }

        /// <summary>
        /// Completes the rule from ChkUsePolylineBoundary_CheckedChanged: once an alignment is
        /// chosen in boundary mode, the pick button is enabled. It does not clear the earlier pick
        /// or its stored stations.
        /// </summary>
        private void CmbAlignments_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.ChkUsePolylineBoundary.Checked == true)
            {
                BtnPickBoundary.Enabled = true;
            }
        }

        /// <summary>
        /// The slope style list can be used only while slope labels are asked for. NoBoundary
        /// checks its selection only in that case.
        /// </summary>
        private void ChkSlopeLabels_CheckedChanged(object sender, EventArgs e)
        {
            this.CmbSlopeLabels.Enabled = this.ChkSlopeLabels.Checked;
        }

        /// <summary>
        /// Pairs a point with an offset value through plain get and set properties.
        /// </summary>
        private struct OffsetPoint
        {
            private Point3d _pt3d;
            private double _dOffset;

            public Point3d pt3d
            {
                get { return _pt3d; }
                set { _pt3d = value; }
            }

            public double dOffset
            {
                get { return _dOffset; }
                set { _dOffset = value; }
            }
        }
    }
}
