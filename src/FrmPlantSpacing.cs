/*
 * Lays out plants as touching circles inside a polyline in the active AutoCAD drawing, then labels
 * the result with the count that survives. The pick and Enter-key handlers fill the shared state:
 * the static polyline id, the base point and the row angle in degrees. They also refresh the
 * preview, while the load and block-selection handlers fill the combo boxes with blocks and their
 * attribute tags. BtnDraw_Click reads that state and the typed values in one transaction and
 * builds an oversized triangular grid of circles at the origin. It moves one circle near the
 * grid's middle onto the point of a half-spacing offset that lies closest to the base point, and
 * rotates the grid about that point. It then erases circles outside the extents, circles touching
 * the boundary and circles that fail a ray parity test. The remaining count is written into an
 * MText or a block's attributes inside nested transactions, and the form closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;
using Autodesk.AutoCAD.DatabaseServices.Filters;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace VelveLor
{
    public partial class FrmPlantSpacing : Form
    {
        /// <summary>
        /// Static, so the chosen polyline outlives the form and is shown again when the form is
        /// next opened in the same session; while it is ObjectId.Null, PreviewBorder draws nothing.
        /// </summary>
        public static ObjectId oID = ObjectId.Null;
        /// <summary>
        /// World point set by BasePoint_Click; BtnDraw_Click snaps the grid to the boundary point
        /// nearest it and inserts the label here. Until a point is picked it stays at the origin.
        /// </summary>
        public Point3d ptUserBase = new Point3d();
        /// <summary>
        /// Row angle in degrees, written by the angle pick (converted from radians), by Enter in
        /// TxtAngle and again by the parse in BtnDraw_Click.
        /// </summary>
        public double dAngle = 0.0;

        public FrmPlantSpacing()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The preview runs first so a polyline kept in the static oID from an earlier opening
        /// shows at once; then the block list is filled.
        /// </summary>
        private void FrmPlantSpacing_Load(object sender, EventArgs e)
        {
            PreviewBorder();

            // add block to combobox
            Database objDB = Application.DocumentManager.MdiActiveDocument.Database;
            // Comparing each entity id's ObjectClass with this class counts attribute definitions
            // without opening the entities.
            RXClass objRxClass = RXObject.GetClass(typeof(AttributeDefinition));
            using (Transaction tr = objDB.TransactionManager.StartTransaction())
            {
                BlockTable lt = (BlockTable)tr.GetObject(objDB.BlockTableId, OpenMode.ForRead);
                foreach (ObjectId idBTR in lt)
                {
                    int iAttCount = 0;
                    BlockTableRecord btr = (BlockTableRecord)tr.GetObject(idBTR, OpenMode.ForRead);
                    // Only named, live blocks that carry attribute definitions are scanned; erased
                    // and anonymous block records are passed over.
                    if (btr.HasAttributeDefinitions)
                        if (btr.IsErased == false)
                            if (btr.IsAnonymous == false)
                            {
                                foreach (ObjectId id in btr)
                                {
                                    // check if the entities are AttDef
                                    if (id.ObjectClass == objRxClass)
                                    {
                                        iAttCount++;
                                    }
                                }
                                // add blocks contains has 2 or more AttDef
                                if (iAttCount >= 2)
                                {
                                    // Two tags are needed because the form fills two combo boxes
                                    // from this block's tags, one for the plant name and one for
                                    // the quantity.
                                    CmbBlockName.Items.Add(btr.Name);
                                }
                            }
                }

                tr.Commit();
            }
        }

        /// <summary>
        /// Shows the polyline's area, length and layer, and draws its outline in the preview,
        /// fitted inside a 10 pixel margin with Y up; a picked base point is marked with a cross.
        /// </summary>
        private void PreviewBorder()
        {
            // No polyline chosen yet: leave the text boxes and picture box as they are.
            if (oID.IsNull)
                return;

            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                Polyline pLine = (Polyline)tr.GetObject(oID, OpenMode.ForRead);
                TxtPlineArea.Text = string.Format("{0:N2}", pLine.Area);
                TxtPlineLength.Text = string.Format("{0:N2}", pLine.Length);
                TxtPlineLayer.Text = pLine.Layer;

                Extents3d ext = pLine.GeometricExtents;
                // Pixels per drawing unit that fit the larger extent inside a 10 px margin on
                // every side. For example, in the 510x390 box a 100x50 extent gives min(490/100,
                // 370/50) = 4.9. The 1e-9 floor keeps a zero-width or zero-height extent from
                // dividing by zero.
                double dScale = Math.Min((picBox.Width - 20) / Math.Max(ext.MaxPoint.X - ext.MinPoint.X, 1e-9),
                                         (picBox.Height - 20) / Math.Max(ext.MaxPoint.Y - ext.MinPoint.Y, 1e-9));
                // Shifts the extents' minimum corner to the bottom-left margin and flips Y, since
                // screen Y grows downward while drawing Y grows upward.
                Func<Point3d, PointF> toPixel = pt => new PointF((float)(10 + (pt.X - ext.MinPoint.X) * dScale),
                                                                (float)(picBox.Height - 10 - (pt.Y - ext.MinPoint.Y) * dScale));

                // The outline is sampled about once a pixel along the curve, so arc segments show
                // as arcs and corners are off by less than a pixel.
                int iSamples = (int)Math.Min(10000, Math.Max(2, pLine.Length * dScale));
                // One more point than samples so both ends are included; for a closed polyline the
                // last point coincides with the first and closes the drawn outline. A length of
                // 100 at scale 4.9 gives 490 samples and 491 points.
                PointF[] outline = new PointF[iSamples + 1];
                // Math.Min keeps the last distance from exceeding Length through rounding, which
                // GetPointAtDist would reject.
                for (int i = 0; i <= iSamples; i++)
                    outline[i] = toPixel(pLine.GetPointAtDist(Math.Min(pLine.Length, pLine.Length * i / iSamples)));

                Bitmap bmp = new Bitmap(picBox.Width, picBox.Height);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    g.DrawLines(Pens.Black, outline);
                    // TxtBasePoint is read-only and filled only by BasePoint_Click, so an empty
                    // box means no base point was picked and no cross is drawn.
                    if (TxtBasePoint.Text != "")
                    {
                        PointF ptBase = toPixel(ptUserBase);
                        g.DrawLine(Pens.Red, ptBase.X - 5, ptBase.Y, ptBase.X + 5, ptBase.Y);
                        g.DrawLine(Pens.Red, ptBase.X, ptBase.Y - 5, ptBase.X, ptBase.Y + 5);
                    }
                }
                // Each call builds a new bitmap, so the previous one is disposed to release its
                // GDI handle; on the first call Image is null and the ?. skips it.
                picBox.Image?.Dispose();
                picBox.Image = bmp;

                tr.Commit();
            }
        }

        /// <summary>
        /// Closes without touching the drawing; any chosen polyline stays in the static oID.
        /// </summary>
        private void BtnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void BtnDraw_Click(object sender, EventArgs e)
        {
            // Block labels need a block and both attribute tags chosen; MText labels need none of
            // them.
            if (OptBlockAttribute.Checked == true)
                if (CmbBlockName.SelectedIndex <= -1
                    || CmbAttPlantName.SelectedIndex <= -1
                    || CmbPlantQuantity.SelectedIndex <= -1)
                {
                    MessageBox.Show("Please select a Block and Attributes.");
                    return;
                }
            

            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            // pline_offset is the planting boundary: the buffer offset when a buffer is given,
            // otherwise the selected polyline itself.
            Polyline pLine, pline_offset = null;

            double bufferDistance;
            double plantDiameter;

            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                // open objects    
                BlockTable blockTable = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead);
                // Model space is opened for write because every helper curve and circle below is
                // appended to it.
                BlockTableRecord blockRecord = (BlockTableRecord)trans.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite);

                plantDiameter = 0.0;
               
                // The selected polyline is only read; its extents size the grid and its small
                // offset trims circles later.
                pLine = (Polyline)trans.GetObject(oID, OpenMode.ForRead);

                // The typed row angle is read here too, whether or not Enter was pressed in its
                // box. If a box fails to parse, or the spacing is not above 0 (the offsets and the
                // grid size need it), nothing is drawn and the form stays open.
                if (double.TryParse(TxtBufferDistance.Text, out bufferDistance) && double.TryParse(TxtPlantDiameter.Text, out plantDiameter)
                    && plantDiameter > 0 && double.TryParse(TxtAngle.Text, out dAngle))
                {
                    // 1. create outer buffer
                    if (bufferDistance != 0)
                    {
                        // Every offset result is added to the drawing, and the last Polyline among
                        // them becomes the boundary.
                        foreach (Entity ent in pLine.GetOffsetCurves(bufferDistance))
                        {
                            blockRecord.AppendEntity(ent);
                            trans.AddNewlyCreatedDBObject(ent, true);
                            if (ent.GetType().Name == "Polyline")
                            {
                                pline_offset = (Polyline)(trans.GetObject(ent.ObjectId, OpenMode.ForRead));
                            }
                        }
                    }
                    else
                        pline_offset = (Polyline)trans.GetObject(oID, OpenMode.ForRead);
                }
                else
                {
                    // Returning here leaves the transaction uncommitted; nothing has been appended
                    // yet, and disposing the transaction aborts it.
                    MessageBox.Show("Please enter a valid Spacing, Buffer Distance and Row Angle.");
                    return;
                }

                Polyline pOffsetInner = null;
                Polyline pOffsetOuter = null;
                Polyline pLineClosest = null;

                // // 2. Create inner pline and find closest point to userbase
                foreach (Entity ent in pline_offset.GetOffsetCurves(-plantDiameter / 2.0))
                {
                    if (ent.GetType().Name == "Polyline")
                    {
                        blockRecord.AppendEntity(ent);
                        trans.AddNewlyCreatedDBObject(ent, true);
                        pOffsetInner = (Polyline)(trans.GetObject(ent.ObjectId, OpenMode.ForRead));
                        // Of the two half-spacing offsets, the one shorter than the boundary is
                        // kept as the line of circle centres one radius from the edge; the other
                        // is erased. For example, on a 100x50 rectangle with spacing 4, the 96x46
                        // offset is 284 long against 300.
                        if (pOffsetInner.Length < pline_offset.Length)
                            pLineClosest = (Polyline)trans.GetObject(pOffsetInner.ObjectId, OpenMode.ForRead);
                        else
                            pOffsetInner.Erase(true);
                    }
                }

                // // 3. Create outer pline
                foreach (Entity ent in pline_offset.GetOffsetCurves(plantDiameter / 2.0))
                {
                    if (ent.GetType().Name == "Polyline")
                    {
                        blockRecord.AppendEntity(ent);
                        trans.AddNewlyCreatedDBObject(ent, true);
                        pOffsetOuter = (Polyline)(trans.GetObject(ent.ObjectId, OpenMode.ForRead));
                        // This pass can replace the curve chosen above whenever its own offset is
                        // the shorter one.
                        if (pOffsetOuter.Length < pline_offset.Length)
                            pLineClosest = (Polyline)trans.GetObject(pOffsetOuter.ObjectId, OpenMode.ForRead);
                        else
                            pOffsetOuter.Erase(true);
                    }
                }

                // 4. Find closest point to userbasepoint
                Point3d ptClosestOnPline = pLineClosest.GetClosestPointTo(ptUserBase, false);

                // 5. Delete closest pline
                pLineClosest.Erase(true);

                // 6. Circle in rows
                Extents3d eExtent = pLine.GeometricExtents;
                // The grid is sized from the original polyline's extents, not from the buffer
                // boundary.
                double dYExtent = eExtent.MaxPoint.Y - eExtent.MinPoint.Y;
                double dXExtent = eExtent.MaxPoint.X - eExtent.MinPoint.X;
                // Three times the number of whole spacings across each extent, so the grid still
                // covers the shape after it is moved and rotated. Example: extents 100x50 at
                // spacing 4 give 75 columns and 12*3 = 36 rows. An extent smaller than one spacing
                // gives 0 and no circles.
                int iPointsInY = (int)Math.Truncate(dYExtent / plantDiameter) * 3;
                int iPointsInX = (int) Math.Truncate(dXExtent / plantDiameter) * 3;

                // The grid is built from the origin and moved into place afterwards.
                double startY = 0.0;
                double startX = startY;
                double dYStep = 0;

                double dX = 0.0;
                double dRowShift = 0.0;
                double dVertY = 0.0;

                // Centre of the anchor circle; it stays at the origin if the loops make no circle.
                Point3d ptCenter = Point3d.Origin;
                // Latches once so that only the first circle past both halfway marks becomes the
                // anchor.
                bool bExtentRow = false;


                // Ids of all circles, walked again by the move and by every erase pass.
                ObjectIdCollection entColl = new ObjectIdCollection();

                // Counts up once per circle and down once per erase, so after the passes it equals
                // the circles left in the drawing.
                int iTreeCount = 0;

                for (int iRowNo = 0; iRowNo < iPointsInY; iRowNo++)
                {

                    // Odd rows shift by half a spacing (cos 60° = 0.5) and rows are spacing*sin
                    // 60° apart. Each centre is therefore one spacing from its six neighbours, and
                    // circles of that diameter touch. At spacing 4 the shift is 2 and the row
                    // pitch is about 3.464.
                    dRowShift = plantDiameter * Math.Cos(60.0 * Math.PI / 180.0);
                    if (iRowNo % 2 == 0)
                        dRowShift = 0.0;

                    startX = dRowShift;
                    // Row height is the row number times the triangular row pitch above startY.
                    dYStep = startY + (iRowNo) * plantDiameter * Math.Sin(60.0 * Math.PI / 180.0) ;

                    for (int iColInRow = 0; iColInRow < iPointsInX; iColInRow++)
                    {
                        dX = startX + (iColInRow) * plantDiameter;
                        dVertY = dYStep;

                        // Radius is half the spacing, so adjacent circles touch without overlap.
                        Circle cir = new Circle(new Point3d(dX, dVertY, 0.0), Vector3d.ZAxis.Negate(), plantDiameter / 2.0);

                        blockRecord.AppendEntity(cir);
                        trans.AddNewlyCreatedDBObject(cir, true);

                        entColl.Add(cir.ObjectId);

                        iTreeCount++;

                        //set Closest vert Circle, use floor because of decimal 
                        if ((iColInRow > iPointsInX/2) && (iRowNo > iPointsInY / 2) && bExtentRow == false)
                        {
                            // With 36 rows and 75 columns, integer halves are 18 and 37, so the
                            // anchor is the circle at row 19, column 38, near the grid's middle.
                            bExtentRow = true;

                            ptCenter = cir.Center;
                        }
                    }
                }

                // Move all to closest corner point
                Matrix3d XMove = Matrix3d.Displacement(ptCenter.GetVectorTo(ptClosestOnPline));
                // The pivot is the snap point, so the anchor circle stays on it while the rows
                // turn; degrees are converted to radians about +Z.
                Matrix3d XRotation = Matrix3d.Rotation(dAngle * Math.PI / 180.0, Vector3d.ZAxis, ptClosestOnPline);
               
                foreach (ObjectId entId in entColl)
                {
                    Entity circle = (Entity)trans.GetObject(entId, OpenMode.ForWrite);
                    // Moving before rotating matters: the rotation pivots on the target point,
                    // which the anchor reaches only after the displacement.
                    circle.TransformBy(XMove);
                    circle.TransformBy(XRotation);
                }

                // Erase point outside extents  - start
                foreach (ObjectId entId in entColl)
                {
                    Entity ent = (Entity)trans.GetObject(entId, OpenMode.ForRead);

                    if (ent.IsErased)
                        continue;

                    ent.UpgradeOpen();

                    // A circle whose extents lie wholly past any one side of the polyline's
                    // extents is erased; each test ends with continue, so a circle is counted down
                    // once.
                    Extents3d eExtentCir = ent.GeometricExtents;
                    if (eExtentCir.MinPoint.X > eExtent.MaxPoint.X)
                    {
                        ent.Erase(true);
                        iTreeCount--;
                        continue;
                    }


                    if (eExtentCir.MinPoint.Y > eExtent.MaxPoint.Y)
                    {
                        ent.Erase(true);
                        iTreeCount--;
                        continue;
                    }


                    if (eExtentCir.MaxPoint.X < eExtent.MinPoint.X)
                    {
                        ent.Erase(true);
                        iTreeCount--;
                        continue;
                    }


                    if (eExtentCir.MaxPoint.Y < eExtent.MinPoint.Y)
                    {
                        ent.Erase(true);
                        iTreeCount--;
                        continue;
                    }

                }
                // erase points outside extents -end

                #region Erase all near boundary

                double dDistance = 0.01;
                // The sign of the tiny 0.01 offset follows the buffer: -0.01 for a positive
                // buffer, +0.01 for a zero or negative one.
                if (bufferDistance > 0)
                    dDistance = -0.01;

                // The offset is added to the drawing so it can be intersected, and it is erased
                // after the pass below.
                DBObjectCollection entCollection = pLine.GetOffsetCurves(dDistance);
                Polyline plIn = null;

                // get smaller pline
                foreach (Entity entOutputList in entCollection)
                {
                    blockRecord.AppendEntity(entOutputList);
                    trans.AddNewlyCreatedDBObject(entOutputList, true);

                    if (entOutputList.GetType().Name == "Polyline")
                    {
                        plIn = (Polyline)(trans.GetObject(entOutputList.ObjectId, OpenMode.ForRead));
                    }
                }

                // get intersecting and delete
                foreach (ObjectId entId in entColl)
                {
                    Entity circle = (Entity)trans.GetObject(entId, OpenMode.ForRead);
                    if (circle.IsErased == false)
                    {
                        Point3dCollection py3coll = new Point3dCollection();
                        // OnBothOperands counts only true contact points between the offset
                        // polyline and the circle.
                        plIn.IntersectWith(circle, Intersect.OnBothOperands, py3coll, IntPtr.Zero, IntPtr.Zero);

                        // With a buffer, any contact erases the circle. With no buffer, two or
                        // more points are needed, so a circle meeting the curve at a single
                        // tangent point is kept.
                        if ((bufferDistance != 0) && (py3coll.Count >= 1) ||
                           (bufferDistance == 0) && (py3coll.Count >= 2))
                        {
                            circle.UpgradeOpen();
                            circle.Erase(true);
                            iTreeCount--;
                            continue;
                        }
                    }
                }
                // The helper offset is removed once the pass is done.
                plIn.Erase(true);

             

                if (bufferDistance != 0)
                {
                    // Second trim against a 0.01 offset of the buffer boundary, run only when that
                    // boundary differs from the polyline.
                    DBObjectCollection entCollection2 = pline_offset.GetOffsetCurves(dDistance);
                    Polyline plIn2 = null;

                    foreach (Entity ent2 in entCollection2)
                    {
                        blockRecord.AppendEntity(ent2);
                        trans.AddNewlyCreatedDBObject(ent2, true);

                        if (ent2.GetType().Name == "Polyline")
                        {
                            plIn2 = (Polyline)(trans.GetObject(ent2.ObjectId, OpenMode.ForRead));
                        }
                    }


                    // get intersecting and delete
                    foreach (ObjectId entId in entColl)
                    {
                        Entity circle = (Entity)trans.GetObject(entId, OpenMode.ForRead);

                        if (circle.IsErased == false)
                        {
                            Point3dCollection py3coll = new Point3dCollection();
                            // Here a circle is erased when more than one intersection point is
                            // found.
                            plIn2.IntersectWith(circle, Intersect.ExtendBoth, py3coll, IntPtr.Zero, IntPtr.Zero);

                            if ((py3coll.Count > 1) && (circle.IsErased == false))
                            {
                                circle.UpgradeOpen();
                                circle.Erase(true);
                                iTreeCount--;
                                continue;
                            }
                        }
                    }
                    plIn2.Erase(true);
                }


                // Remove once more that did not intersect bp
                foreach (ObjectId entId in entColl)
                {
                    Circle ent = (Circle)trans.GetObject(entId, OpenMode.ForRead);

                    if (ent.IsErased == true)
                        continue;

                    // The far end lies beyond the boundary's extents, so it is outside the
                    // boundary wherever the drawing is, and the parity test holds.
                    Line ray = new Line(ent.Center, pline_offset.GeometricExtents.MaxPoint + new Vector3d(101.0, 103.0, 0.0));
                    Point3dCollection py3coll = new Point3dCollection();
                  
                  

                    // The ray is never added to the drawing; its far end is offset by (101, 103)
                    // beyond the boundary's maximum corner. OnBothOperands limits the count to
                    // crossings along the ray segment itself.
                    pline_offset.IntersectWith(ray, Intersect.OnBothOperands, py3coll, IntPtr.Zero, IntPtr.Zero);

                    // Even-odd rule: an odd crossing count puts the centre inside the boundary.
                    // Zero or an even count means it lies outside, and the circle is erased.
                    if(py3coll.Count == 0 || py3coll.Count % 2 == 0)
                    {
                        ent.UpgradeOpen();
                        ent.Erase(true);
                        iTreeCount--;
                        continue;
                    }
                }


                // 10, Erase buffer pline
                if (bufferDistance != 0)
                {
                    // The buffer boundary is a helper and is erased; with a zero buffer it is the
                    // user's polyline and stays.
                    pline_offset.Erase(true);
                }
                #endregion

                // insert text or block to hold tree count
                if (OptBlockAttribute.Checked == true)
                    InsertBlock(CmbBlockName.Text,
                                ptUserBase,
                                iTreeCount,                                
                                TxtPlantName.Text);
                else
                    InsertText(ptUserBase,
                                iTreeCount,
                                TxtPlantName.Text);

                // InsertBlock and InsertText start their own transactions inside this one; their
                // changes become permanent together with this commit.
                trans.Commit();
            }
            // Reached only after a successful draw; the validation returns above keep the form
            // open.
            Close();
        }

        // Text
        private void InsertText(Point3d ptUserBase, int iTreeCount, string strPlantName)
        {
            // get drawing
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            RXClass objRXClass = RXObject.GetClass(typeof(AttributeDefinition));
            using (Transaction objTrans = db.TransactionManager.StartTransaction())
            {
                // open objects    
                BlockTable lt = (BlockTable)objTrans.GetObject(db.BlockTableId, OpenMode.ForRead);
                BlockTableRecord modelSpaceBTR = (BlockTableRecord)objTrans.GetObject(lt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);

                // create text with plant name and count
                MText mText = new MText();
                // Takes layer, text style and height from the drawing's current settings.
                mText.SetDatabaseDefaults();
                // The plant name and the count are separated by a newline character.
                mText.Contents = strPlantName + "\n" + iTreeCount;
                mText.Location = ptUserBase;

                modelSpaceBTR.AppendEntity(mText);
                objTrans.AddNewlyCreatedDBObject(mText, true);

                objTrans.Commit();
            }
        }

        private void BasePoint_Click(object sender, EventArgs e)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            // Hides the modal form while the user picks in the drawing and restores it when the
            // scope ends.
            using (EditorExtension.StartUserInteraction(ed, this))
            {
                PromptPointOptions pto = new PromptPointOptions("\nPick Base Point");
                PromptPointResult ptRes = ed.GetPoint(pto);

                if (ptRes.Status == PromptStatus.OK)
                {
                    // A cancelled pick leaves the previous base point and text unchanged.
                    ptUserBase = ptRes.Value;
                    // This text is what PreviewBorder checks before drawing the red cross.
                    TxtBasePoint.Text = string.Format("{0:N2},{1:N2}", ptUserBase.X, ptUserBase.Y);

                    PreviewBorder();
                }
            }
        }

        private void BtnSelectPolyline_Click(object sender, EventArgs e)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;

            using (EditorExtension.StartUserInteraction(ed, this))
            {
                PromptEntityOptions peo = new PromptEntityOptions("\nSelect Polyline to be planted");
                peo.SetRejectMessage("\nObject must be a LWPOLYLINE.");
                // The exact-match flag restricts the pick to lightweight Polyline entities; other
                // curve types get the reject message.
                peo.AddAllowedClass(typeof(Polyline), true);
                PromptEntityResult per = ed.GetEntity(peo);

                if (per.Status == PromptStatus.OK)
                {
                    // Stored in the static field so the choice persists across openings of the
                    // form.
                    oID = per.ObjectId;
                
                    PreviewBorder();
                }
            }
        }

        private void BtnPickAngle_Click(object sender, EventArgs e)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;

            using (EditorExtension.StartUserInteraction(ed, this))
            {
                PromptAngleOptions pao = new PromptAngleOptions("\nPick Row Angle");
                PromptDoubleResult pdr = ed.GetAngle(pao);

                if (pdr.Status == PromptStatus.OK)
                {
                    // GetAngle returns radians; for example π/6 becomes 30 and shows as "30.0000".
                    dAngle = pdr.Value * 180.0 / Math.PI;
                    TxtAngle.Text = string.Format("{0:N4}", dAngle);

                    PreviewBorder();
                }
            }
        }

        private void TxtPlantDiameter_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                if (double.TryParse(TxtPlantDiameter.Text, out double d))
                {
                    PreviewBorder();

                    // The value is only checked here; BtnDraw_Click parses it again and also
                    // requires it to be above 0.
                    TxtBufferDistance.Focus();
                    return;
                }
                else
                    MessageBox.Show("Please enter a valid Spacing.");
        }

        private void TxtBufferDistance_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                if (double.TryParse(TxtBufferDistance.Text, out var d))
                {
                    PreviewBorder();

                    TxtAngle.Focus();
                    return;
                }
                else
                    MessageBox.Show("Please enter a valid Buffer Distance.");
        }

        private void TxtAngle_KeyDown(object sender, KeyEventArgs e)
        {
            // TryParse writes dAngle directly, so a failed parse leaves it at 0 until a valid
            // angle is entered.
            if (e.KeyCode == Keys.Enter)
                if (double.TryParse(TxtAngle.Text, out dAngle))
                {
                    PreviewBorder();
                    // Focus stays on the angle box, the last field in the Enter chain of spacing,
                    // buffer and angle.
                    TxtAngle.Focus();
                    return;
                }
                else
                    MessageBox.Show("Please enter a valid Row Angle.");

        }

        //-----BLOCK REFERENCE
        private BlockReference InsertBlock(string strBlockName, Point3d insPt, int iQty, string strPlantName)
        {
            Document oDoc = Application.DocumentManager.MdiActiveDocument;
            Database db = oDoc.Database;
            Editor ed = oDoc.Editor;

            BlockReference objInsert = null;

            // Any exception is caught and ignored. The inner transaction is then disposed
            // uncommitted, so no block is added, while BtnDraw_Click still commits the circles.
            try
            {
                using (Transaction trans = db.TransactionManager.StartTransaction())
                {
                    BlockTable curBlockTbl = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead);

                    // Looks up the name passed in; when it is absent, only a message is written to
                    // the command line and null is returned.
                    if (curBlockTbl.Has(strBlockName))
                    {
                        ObjectId blkDefID = curBlockTbl[strBlockName];
                        BlockTableRecord curSpaceBlockTblRec = (BlockTableRecord)trans.GetObject(curBlockTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite);

                        // The reference is placed at the base point at unit scale and takes its
                        // definition's geometry.
                        objInsert = new BlockReference(insPt, blkDefID);
                        objInsert.ScaleFactors = new Scale3d(1, 1, 1);

                        curSpaceBlockTblRec.AppendEntity(objInsert);
                        trans.AddNewlyCreatedDBObject(objInsert, true);

                        BlockTableRecord blkDef = (BlockTableRecord)trans.GetObject(blkDefID, OpenMode.ForRead);

                        foreach (ObjectId objID in blkDef)
                        {
                            Entity entity = (Entity)trans.GetObject(objID, OpenMode.ForRead);

                            if (entity is AttributeDefinition attdef)
                            {
                                var attref = new AttributeReference();
                                // Copies the definition's tag, text and placement, transformed by
                                // the new reference's block transform.
                                attref.SetAttributeFromBlock(attdef, objInsert.BlockTransform);

                                if (attref.Tag.ToString() == CmbAttPlantName.Text)
                                    attref.TextString = strPlantName;
                                // Tags match by exact text against the combo selections; other
                                // tags keep their default values. If both combos name the same
                                // tag, the quantity is written last and wins.
                                if (attref.Tag.ToString() == CmbPlantQuantity.Text)
                                    attref.TextString = iQty.ToString();

                                objInsert.AttributeCollection.AppendAttribute(attref);
                                trans.AddNewlyCreatedDBObject(attref, true);
                            }
                        }

                        trans.Commit();
                    }
                    else
                    {
                        // The message names the block from the combo, which is the same name
                        // BtnDraw_Click passes in.
                        ed.WriteMessage("\nBlock " + CmbBlockName.Text + " not found");
                    }
                }
            }
            catch
            {

            }

            return objInsert;
        }

        //----REGION  - LABEL  - start
        private void OptBlockAttribute_CheckedChanged(object sender, EventArgs e)
        {
            // Enables the block and tag choices when the block option becomes checked; the paired
            // handler below disables them.
            if (OptBlockAttribute.Checked == true)
            {
                CmbBlockName.Enabled = true;
                CmbAttPlantName.Enabled = true;
                CmbPlantQuantity.Enabled = true;
            }
        }

        /// <summary>
        /// Each radio handler acts only for the button that became checked, so the uncheck event of
        /// the other does nothing.
        /// </summary>
        private void OptMTEXT_CheckedChanged(object sender, EventArgs e)
        {
            if (OptMTEXT.Checked == true)
            {
                CmbBlockName.Enabled = false;
                CmbAttPlantName.Enabled = false;
                CmbPlantQuantity.Enabled = false;
            }
        }

        private void CmbBlockName_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Both tag lists are cleared first, so a change of block always forces new tag
            // choices, which BtnDraw_Click checks.
            CmbAttPlantName.Items.Clear();
            CmbPlantQuantity.Items.Clear();

            // add block attribute to combobox
            Database objDB = Application.DocumentManager.MdiActiveDocument.Database;
            RXClass objRxClass = RXObject.GetClass(typeof(AttributeDefinition));
            using (Transaction tr = objDB.TransactionManager.StartTransaction())
            {
                BlockTable lt = (BlockTable)tr.GetObject(objDB.BlockTableId, OpenMode.ForRead);

                // The name comes from the list filled at load, so this lookup normally succeeds.
                if (lt.Has(CmbBlockName.Text))
                {
                    BlockTableRecord btr = (BlockTableRecord)tr.GetObject(lt[CmbBlockName.Text], OpenMode.ForRead);

                    foreach (ObjectId id in btr)
                    {
                        // check if the entities are AttDef
                        if (id.ObjectClass == objRxClass)
                        {
                            AttributeDefinition attDef = (AttributeDefinition)tr.GetObject(id, OpenMode.ForRead);
                            // Both combos receive the same tags in definition order, letting the
                            // user assign any tag to either role.
                            CmbAttPlantName.Items.Add(attDef.Tag.ToString());
                            CmbPlantQuantity.Items.Add(attDef.Tag.ToString());
                        }
                    }
                }
                tr.Commit();
            }
        }

        //----END LABEL

        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only when it exists; InitializeComponent here
            // never creates it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.BtnSelectPolyline = new System.Windows.Forms.Button();
            this.TxtPlineLayer = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.TxtPlineLength = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.TxtPlineArea = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.picBox = new System.Windows.Forms.PictureBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.BasePoint = new System.Windows.Forms.Button();
            this.TxtBasePoint = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.BtnPickAngle = new System.Windows.Forms.Button();
            this.TxtAngle = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.TxtBufferDistance = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.TxtPlantDiameter = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.BtnDraw = new System.Windows.Forms.Button();
            this.BtnCancel = new System.Windows.Forms.Button();
            this.TxtPlantName = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.OptMTEXT = new System.Windows.Forms.RadioButton();
            this.OptBlockAttribute = new System.Windows.Forms.RadioButton();
            this.CmbBlockName = new System.Windows.Forms.ComboBox();
            this.CmbAttPlantName = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.CmbPlantQuantity = new System.Windows.Forms.ComboBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBox)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.BtnSelectPolyline);
            this.groupBox1.Controls.Add(this.TxtPlineLayer);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.TxtPlineLength);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.TxtPlineArea);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(265, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(257, 127);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Polyline Information";
            // 
            // BtnSelectPolyline
            // 
            this.BtnSelectPolyline.Location = new System.Drawing.Point(113, 95);
            this.BtnSelectPolyline.Name = "BtnSelectPolyline";
            this.BtnSelectPolyline.Size = new System.Drawing.Size(138, 23);
            this.BtnSelectPolyline.TabIndex = 6;
            this.BtnSelectPolyline.Text = "Change Polyline >";
            this.BtnSelectPolyline.UseVisualStyleBackColor = true;
            this.BtnSelectPolyline.Click += new System.EventHandler(this.BtnSelectPolyline_Click);
            // 
            // TxtPlineLayer
            // 
            this.TxtPlineLayer.Location = new System.Drawing.Point(113, 69);
            this.TxtPlineLayer.Name = "TxtPlineLayer";
            this.TxtPlineLayer.ReadOnly = true;
            this.TxtPlineLayer.Size = new System.Drawing.Size(138, 20);
            this.TxtPlineLayer.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 72);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(40, 15);
            this.label3.TabIndex = 4;
            this.label3.Text = "Layer:";
            // 
            // TxtPlineLength
            // 
            this.TxtPlineLength.Location = new System.Drawing.Point(165, 43);
            this.TxtPlineLength.Name = "TxtPlineLength";
            this.TxtPlineLength.ReadOnly = true;
            this.TxtPlineLength.Size = new System.Drawing.Size(86, 20);
            this.TxtPlineLength.TabIndex = 3;
            this.TxtPlineLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 46);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(48, 15);
            this.label2.TabIndex = 2;
            this.label2.Text = "Length:";
            // 
            // TxtPlineArea
            // 
            this.TxtPlineArea.Location = new System.Drawing.Point(165, 17);
            this.TxtPlineArea.Name = "TxtPlineArea";
            this.TxtPlineArea.ReadOnly = true;
            this.TxtPlineArea.Size = new System.Drawing.Size(86, 20);
            this.TxtPlineArea.TabIndex = 1;
            this.TxtPlineArea.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "Area:";
            // 
            // picBox
            // 
            this.picBox.BackColor = System.Drawing.Color.White;
            this.picBox.Location = new System.Drawing.Point(12, 171);
            this.picBox.Name = "picBox";
            this.picBox.Size = new System.Drawing.Size(510, 390);
            this.picBox.TabIndex = 6;
            this.picBox.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.BasePoint);
            this.groupBox2.Controls.Add(this.TxtBasePoint);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.BtnPickAngle);
            this.groupBox2.Controls.Add(this.TxtAngle);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.TxtBufferDistance);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.TxtPlantDiameter);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Location = new System.Drawing.Point(12, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(247, 127);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Plant Layout";
            // 
            // BasePoint
            // 
            this.BasePoint.Location = new System.Drawing.Point(93, 93);
            this.BasePoint.Name = "BasePoint";
            this.BasePoint.Size = new System.Drawing.Size(56, 23);
            this.BasePoint.TabIndex = 10;
            this.BasePoint.Text = "Pick >";
            this.BasePoint.UseVisualStyleBackColor = true;
            this.BasePoint.Click += new System.EventHandler(this.BasePoint_Click);
            // 
            // TxtBasePoint
            // 
            this.TxtBasePoint.Location = new System.Drawing.Point(155, 95);
            this.TxtBasePoint.Name = "TxtBasePoint";
            this.TxtBasePoint.ReadOnly = true;
            this.TxtBasePoint.Size = new System.Drawing.Size(86, 20);
            this.TxtBasePoint.TabIndex = 11;
            this.TxtBasePoint.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(6, 98);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(69, 15);
            this.label7.TabIndex = 9;
            this.label7.Text = "Base Point:";
            // 
            // BtnPickAngle
            // 
            this.BtnPickAngle.Location = new System.Drawing.Point(93, 67);
            this.BtnPickAngle.Name = "BtnPickAngle";
            this.BtnPickAngle.Size = new System.Drawing.Size(56, 23);
            this.BtnPickAngle.TabIndex = 7;
            this.BtnPickAngle.Text = "Pick >";
            this.BtnPickAngle.UseVisualStyleBackColor = true;
            this.BtnPickAngle.Click += new System.EventHandler(this.BtnPickAngle_Click);
            // 
            // TxtAngle
            // 
            this.TxtAngle.Location = new System.Drawing.Point(155, 69);
            this.TxtAngle.Name = "TxtAngle";
            this.TxtAngle.Size = new System.Drawing.Size(86, 20);
            this.TxtAngle.TabIndex = 8;
            this.TxtAngle.Text = "0.0";
            this.TxtAngle.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TxtAngle.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtAngle_KeyDown);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 72);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(69, 15);
            this.label6.TabIndex = 6;
            this.label6.Text = "Row Angle:";
            // 
            // TxtBufferDistance
            // 
            this.TxtBufferDistance.Location = new System.Drawing.Point(155, 43);
            this.TxtBufferDistance.Name = "TxtBufferDistance";
            this.TxtBufferDistance.Size = new System.Drawing.Size(86, 20);
            this.TxtBufferDistance.TabIndex = 5;
            this.TxtBufferDistance.Text = "0.0";
            this.TxtBufferDistance.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TxtBufferDistance.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtBufferDistance_KeyDown);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 46);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(93, 15);
            this.label5.TabIndex = 4;
            this.label5.Text = "Buffer Distance:";
            // 
            // TxtPlantDiameter
            // 
            this.TxtPlantDiameter.Location = new System.Drawing.Point(155, 17);
            this.TxtPlantDiameter.Name = "TxtPlantDiameter";
            this.TxtPlantDiameter.Size = new System.Drawing.Size(86, 20);
            this.TxtPlantDiameter.TabIndex = 3;
            this.TxtPlantDiameter.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TxtPlantDiameter.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtPlantDiameter_KeyDown);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 20);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(55, 15);
            this.label4.TabIndex = 2;
            this.label4.Text = "Spacing:";
            // 
            // BtnDraw
            // 
            this.BtnDraw.Location = new System.Drawing.Point(447, 567);
            this.BtnDraw.Name = "BtnDraw";
            this.BtnDraw.Size = new System.Drawing.Size(75, 23);
            this.BtnDraw.TabIndex = 7;
            this.BtnDraw.Text = "Draw";
            this.BtnDraw.UseVisualStyleBackColor = true;
            this.BtnDraw.Click += new System.EventHandler(this.BtnDraw_Click);
            // 
            // BtnCancel
            // 
            this.BtnCancel.Location = new System.Drawing.Point(447, 596);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(75, 23);
            this.BtnCancel.TabIndex = 8;
            this.BtnCancel.Text = "Cancel";
            this.BtnCancel.UseVisualStyleBackColor = true;
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // TxtPlantName
            // 
            this.TxtPlantName.Location = new System.Drawing.Point(105, 145);
            this.TxtPlantName.Name = "TxtPlantName";
            this.TxtPlantName.Size = new System.Drawing.Size(148, 20);
            this.TxtPlantName.TabIndex = 2;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(18, 148);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(73, 15);
            this.label8.TabIndex = 9;
            this.label8.Text = "Plant name:";
            // 
            // OptMTEXT
            // 
            this.OptMTEXT.AutoSize = true;
            this.OptMTEXT.Checked = true;
            this.OptMTEXT.Location = new System.Drawing.Point(20, 570);
            this.OptMTEXT.Name = "OptMTEXT";
            this.OptMTEXT.Size = new System.Drawing.Size(103, 19);
            this.OptMTEXT.TabIndex = 3;
            this.OptMTEXT.TabStop = true;
            this.OptMTEXT.Text = "MTEXT Label";
            this.OptMTEXT.UseVisualStyleBackColor = true;
            this.OptMTEXT.CheckedChanged += new System.EventHandler(this.OptMTEXT_CheckedChanged);
            // 
            // OptBlockAttribute
            // 
            this.OptBlockAttribute.AutoSize = true;
            this.OptBlockAttribute.Location = new System.Drawing.Point(136, 570);
            this.OptBlockAttribute.Name = "OptBlockAttribute";
            this.OptBlockAttribute.Size = new System.Drawing.Size(58, 19);
            this.OptBlockAttribute.TabIndex = 4;
            this.OptBlockAttribute.Text = "Block";
            this.OptBlockAttribute.UseVisualStyleBackColor = true;
            this.OptBlockAttribute.CheckedChanged += new System.EventHandler(this.OptBlockAttribute_CheckedChanged);
            // 
            // CmbBlockName
            // 
            this.CmbBlockName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbBlockName.Enabled = false;
            this.CmbBlockName.FormattingEnabled = true;
            this.CmbBlockName.Location = new System.Drawing.Point(203, 569);
            this.CmbBlockName.Name = "CmbBlockName";
            this.CmbBlockName.Size = new System.Drawing.Size(180, 21);
            this.CmbBlockName.TabIndex = 5;
            this.CmbBlockName.SelectedIndexChanged += new System.EventHandler(this.CmbBlockName_SelectedIndexChanged);
            // 
            // CmbAttPlantName
            // 
            this.CmbAttPlantName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbAttPlantName.Enabled = false;
            this.CmbAttPlantName.FormattingEnabled = true;
            this.CmbAttPlantName.Location = new System.Drawing.Point(116, 598);
            this.CmbAttPlantName.Name = "CmbAttPlantName";
            this.CmbAttPlantName.Size = new System.Drawing.Size(78, 21);
            this.CmbAttPlantName.TabIndex = 6;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(18, 601);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(89, 15);
            this.label9.TabIndex = 12;
            this.label9.Text = "Plant name att:";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(200, 601);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(99, 15);
            this.label10.TabIndex = 14;
            this.label10.Text = "Plant quantity att:";
            // 
            // CmbPlantQuantity
            // 
            this.CmbPlantQuantity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbPlantQuantity.Enabled = false;
            this.CmbPlantQuantity.FormattingEnabled = true;
            this.CmbPlantQuantity.Location = new System.Drawing.Point(305, 598);
            this.CmbPlantQuantity.Name = "CmbPlantQuantity";
            this.CmbPlantQuantity.Size = new System.Drawing.Size(78, 21);
            this.CmbPlantQuantity.TabIndex = 13;
            // 
            // FrmPlantSpacing
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(534, 631);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.CmbPlantQuantity);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.CmbAttPlantName);
            this.Controls.Add(this.CmbBlockName);
            this.Controls.Add(this.OptBlockAttribute);
            this.Controls.Add(this.OptMTEXT);
            this.Controls.Add(this.TxtPlantName);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.BtnDraw);
            this.Controls.Add(this.picBox);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmPlantSpacing";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Plant Spacing";
            this.Load += new System.EventHandler(this.FrmPlantSpacing_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBox)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Form Designer Variables
        /// <summary>
        /// Stays null because InitializeComponent adds no components to a container.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox TxtPlineLayer;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox TxtPlineLength;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox TxtPlineArea;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox TxtBufferDistance;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox TxtPlantDiameter;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox TxtAngle;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button BtnPickAngle;
        /// <summary>
        /// PreviewBorder sizes its bitmap from this box, 510x390, when it redraws the preview.
        /// </summary>
        private System.Windows.Forms.PictureBox picBox;
        private System.Windows.Forms.Button BtnDraw;
        private System.Windows.Forms.Button BtnCancel;
        private System.Windows.Forms.Button BtnSelectPolyline;
        private System.Windows.Forms.Button BasePoint;
        /// <summary>
        /// Read-only, so only BasePoint_Click sets it, which makes its emptiness a reliable "no
        /// base point" flag.
        /// </summary>
        private System.Windows.Forms.TextBox TxtBasePoint;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox TxtPlantName;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.RadioButton OptMTEXT;
        private System.Windows.Forms.RadioButton OptBlockAttribute;
        /// <summary>
        /// DropDownList style keeps Text equal to one of the listed block names that InsertBlock
        /// looks up.
        /// </summary>
        private System.Windows.Forms.ComboBox CmbBlockName;
        private System.Windows.Forms.ComboBox CmbAttPlantName;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.ComboBox CmbPlantQuantity;
        #endregion
    }
}
