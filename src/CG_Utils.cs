/*
 * Builds and annotates survey points in the drawing and reports on line traverses.
 * AddPointToDrawing is the main path: it reads the factor from GetDrawingScale, makes sure the
 * COGO_POINT block definition is present through PointBlockDefExists, which creates the POINT_NUM,
 * POINT_ELEV and POINT_DESC layers through ValidateLayerExists, then inserts a block reference,
 * fills its attributes and puts it on a layer found or made by GetLayer. Each method except
 * GetDrawingScale opens its own transaction, so calls made while a caller's transaction is open
 * run nested inside it. ClosureReport is separate: it sums latitudes and departures of given lines
 * and reports a closure ratio.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Windows;
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Autodesk.AutoCAD.Colors;

namespace VelveLor
{
    class CG_Utils
    {
        /// <summary>
        /// Makes sure a layer with this name exists, creating it with the given ACI color when
        /// missing, and returns the name unchanged so a caller can assign it straight to an
        /// entity's Layer property. An existing layer keeps its own color, because the record built
        /// with the requested color is only added when Has finds no layer of that name.
        /// </summary>
        public static string ValidateLayerExists(string layername, short color)
        {
            Document acDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database acCurDb = acDoc.Database;
            Editor ed = acDoc.Editor;

            using (Transaction acTrans = acDoc.TransactionManager.StartTransaction())
            {
                LayerTable lt;
                // Opened for write up front because Add may be needed below; the check and the add
                // happen in one transaction, which commits even when nothing changed.
                lt = (LayerTable)acTrans.GetObject(acCurDb.LayerTableId, OpenMode.ForWrite);
                LayerTableRecord layer = new LayerTableRecord();


                layer.Name = layername;
                layer.Color = Color.FromColorIndex(ColorMethod.ByAci, color);

                if (!lt.Has(layer.Name))
                {
                    ed.WriteMessage("\nCreating layer " + layername + "...");
                    lt.Add(layer);
                    acTrans.AddNewlyCreatedDBObject(layer, true);
                }

                acTrans.Commit();
                return layername;
            }


        }

        /// <summary>
        /// Returns true when COGO_POINT already exists or was created here; false if anything
        /// threw, after writing the cause.
        /// </summary>
        public static bool PointBlockDefExists()
        {
            bool bRetValue = false;
            Document acDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database acCurDb = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;
            Editor ed = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;
            try
            {
                using (Transaction acTrans = acDoc.TransactionManager.StartTransaction())
                {
                    // A COGO_POINT block that already exists is used as is, whatever its contents;
                    // only a missing definition is built below.
                    if (!((BlockTable)acTrans.GetObject(acCurDb.BlockTableId, OpenMode.ForRead)).Has("COGO_POINT"))
                    {
                        //Make the block definition
                        ed.WriteMessage("\nCreating COGO_POINT block definition...");
                        // The point sits at the block origin, so the insertion point of each
                        // reference is where the point node lands.
                        DBPoint acPoint = new DBPoint(new Point3d(0, 0, 0));
                        acPoint.SetDatabaseDefaults();

                        // Three attributes sit left of the node and three LBL attributes right of
                        // it, on rows at Y 0.1, -0.05 and -0.2, so with text 0.1 high the rows are
                        // 0.15 apart in block units.
                        AttributeDefinition attNum = new AttributeDefinition(new Point3d(-0.1, 0.1, 0), "", "NUM", "Point Number", acCurDb.Textstyle);
                        AttributeDefinition attElev = new AttributeDefinition(new Point3d(-0.1, -0.05, 0), "", "ELEV", "Point Elevation", acCurDb.Textstyle);
                        AttributeDefinition attDesc = new AttributeDefinition(new Point3d(-0.1, -0.2, 0), "", "DESC", "Point Description", acCurDb.Textstyle);

                        AttributeDefinition attNumLbl = new AttributeDefinition(new Point3d(0.1, 0.1, 0), "", "NUMLBL", "Point Number Data", acCurDb.Textstyle);
                        AttributeDefinition attElevLbl = new AttributeDefinition(new Point3d(0.1, -0.05, 0), "", "ELEVLBL", "Point Elevation Data", acCurDb.Textstyle);
                        AttributeDefinition attDescLbl = new AttributeDefinition(new Point3d(0.1, -0.2, 0), "", "DESCLBL", "Point Description Data", acCurDb.Textstyle);

                        // Each call checks the layer in its own transaction and yields the name;
                        // the second call for the same layer, as for the LBL attributes, just
                        // finds it present.
                        attNum.Layer = ValidateLayerExists("POINT_NUM", 2);
                        attElev.Layer = ValidateLayerExists("POINT_ELEV", 4);
                        attDesc.Layer = ValidateLayerExists("POINT_DESC", 3);

                        attNumLbl.Layer = ValidateLayerExists("POINT_NUM", 2);
                        attElevLbl.Layer = ValidateLayerExists("POINT_ELEV", 4);
                        attDescLbl.Layer = ValidateLayerExists("POINT_DESC", 3);

                        attNum.Height = 0.1;
                        attElev.Height = 0.1;
                        attDesc.Height = 0.1;
                        attNumLbl.Height = 0.1;
                        attElevLbl.Height = 0.1;
                        attDescLbl.Height = 0.1;

                        // Only the three value attributes are hidden; the LBL attributes stay
                        // visible.
                        attNum.Invisible = true;
                        attElev.Invisible = true;
                        attDesc.Invisible = true;

                        // Right-justified text anchors at AlignmentPoint rather than Position, so
                        // the alignment point is set to the chosen position and AdjustAlignment
                        // then recomputes Position from it, putting the text's right edge at X
                        // -0.1.
                        attNum.Justify = AttachmentPoint.BaseRight;
                        attElev.Justify = AttachmentPoint.BaseRight;
                        attDesc.Justify = AttachmentPoint.BaseRight;

                        attNum.AlignmentPoint = attNum.Position;
                        attElev.AlignmentPoint = attElev.Position;
                        attDesc.AlignmentPoint = attDesc.Position;

                        // AdjustAlignment measures text against the working database, so acCurDb
                        // is made the working database for the three calls and the earlier one is
                        // put back afterwards.
                        Database tempDb = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;
                        Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase = acCurDb;
                        attNum.AdjustAlignment(acCurDb);
                        attElev.AdjustAlignment(acCurDb);
                        attDesc.AdjustAlignment(acCurDb);
                        Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase = tempDb;

                        // The block table is fetched again for write only on this path, since
                        // adding a record needs write access while the check above needed only
                        // read.
                        BlockTable acBlkTbl = (BlockTable)acTrans.GetObject(acCurDb.BlockTableId, OpenMode.ForWrite);
                        BlockTableRecord acBlkDef = new BlockTableRecord();
                        acBlkDef.Name = "COGO_POINT";
                        // The new record is added and registered with the transaction before its
                        // entities are appended; each appended entity is then registered too, so
                        // it is kept when the transaction commits.
                        acBlkTbl.Add(acBlkDef);
                        acTrans.AddNewlyCreatedDBObject(acBlkDef, true);

                        //append the entities to the block definition
                        acBlkDef.AppendEntity(acPoint);
                        acBlkDef.AppendEntity(attNum);
                        acBlkDef.AppendEntity(attElev);
                        acBlkDef.AppendEntity(attDesc);
                        acBlkDef.AppendEntity(attNumLbl);
                        acBlkDef.AppendEntity(attElevLbl);
                        acBlkDef.AppendEntity(attDescLbl);
                        acTrans.AddNewlyCreatedDBObject(acPoint, true);
                        acTrans.AddNewlyCreatedDBObject(attNum, true);
                        acTrans.AddNewlyCreatedDBObject(attElev, true);
                        acTrans.AddNewlyCreatedDBObject(attDesc, true);
                        acTrans.AddNewlyCreatedDBObject(attNumLbl, true);
                        acTrans.AddNewlyCreatedDBObject(attElevLbl, true);
                        acTrans.AddNewlyCreatedDBObject(attDescLbl, true);
                    }

                    acTrans.Commit();
                    bRetValue = true;
                }
            }
            catch (Exception ex)
            {
                // Leaving the using block through the exception disposes the transaction without
                // Commit, so no block definition is added.
                ed.WriteMessage("\nError creating COGO_POINT block definition: " + ex.Message);
                bRetValue = false;
            }

            return bRetValue;
        }

        public static double GetDrawingScale()
        {
            // Ratio of drawing units to paper units of the current annotation scale; for 1:50, 50
            // / 1 gives 50, so the 0.1-high attribute text of an inserted point shows 5 units
            // high.
            AnnotationScale curAnnoScale = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database.Cannoscale;
            return curAnnoScale.DrawingUnits / curAnnoScale.PaperUnits;
        }

        public static ObjectId GetLayer(string strLayerName)
        {
            ObjectId objId = ObjectId.Null;
            Document acDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database acCurDb = acDoc.Database;

            // An empty name returns the current layer without opening a transaction or creating
            // anything.
            if (strLayerName == string.Empty || strLayerName == "")
            {
                objId = acCurDb.Clayer;
                return objId;
            }

            using (Transaction acTrans = acDoc.TransactionManager.StartTransaction())
            {
                LayerTable acLyrTbl;
                acLyrTbl = (LayerTable)acTrans.GetObject(acCurDb.LayerTableId, OpenMode.ForWrite);

                // Names are compared ignoring case, and the loop does not stop at a hit, so the id
                // kept is that of the last matching record.
                foreach (ObjectId items in acLyrTbl)
                {
                    if (string.Equals(((LayerTableRecord)acTrans.GetObject(items, OpenMode.ForRead)).Name, strLayerName, StringComparison.OrdinalIgnoreCase))
                    {
                        objId = items;
                    }
                }

                // With no match, a layer with default properties is created under the name as
                // given, and its new id is returned.
                if (objId == ObjectId.Null)
                {
                    LayerTableRecord acLyrTblRec = new LayerTableRecord();
                    acLyrTblRec.Name = strLayerName;
                    objId = acLyrTbl.Add(acLyrTblRec);
                    acTrans.AddNewlyCreatedDBObject(acLyrTblRec, true);
                }

                acTrans.Commit();
            }

            return objId;
        }

        public static void AddPointToDrawing(int iPointNumber, double X, double Y, double Z, string strDesc, string strLayerName)
        {
            Document acDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database acCurDb = acDoc.Database;
            Editor acEd = acDoc.Editor;
            Autodesk.AutoCAD.DatabaseServices.TransactionManager tm = acCurDb.TransactionManager;

            // Read before the transaction starts; the factor scales X and Y of the reference while
            // Z stays 1.
            double dScale = GetDrawingScale();

            string sNumText = "";
            string sElevText = "";
            string sDescText = "";

            sNumText = iPointNumber.ToString();
            // Two decimals with group separators from the current culture, e.g. Z = 1234.567 gives
            // "1,234.57" under an English culture.
            sElevText = string.Format("{0:N2}", Z);
            sDescText = strDesc;

            try
            {
                using (Transaction acTrans = tm.StartTransaction())
                {
                    // Its result is not checked; if the block is still missing, the COGO_POINT
                    // lookup below throws, and the catch reports and rethrows.
                    PointBlockDefExists();


                    BlockTable acBlkTbl;
                    acBlkTbl = (BlockTable)acTrans.GetObject(acCurDb.BlockTableId, OpenMode.ForRead);
                    ObjectId blkId = acBlkTbl["COGO_POINT"];

                    BlockTableRecord acBlkTblRec;
                    acBlkTblRec = (BlockTableRecord)acTrans.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite);

                    // The reference goes at (X, Y, 0); Z appears only as the ELEV and ELEVLBL
                    // text, not as insertion height.
                    BlockReference acBlkRef = new BlockReference(new Point3d(X, Y, 0), blkId);

                    acBlkRef.ScaleFactors = new Scale3d(dScale, dScale, 1);

                    acBlkTblRec.AppendEntity(acBlkRef);
                    acTrans.AddNewlyCreatedDBObject(acBlkRef, true);

                    // An empty name skips the layer assignment; any other name goes through
                    // GetLayer, which runs a nested transaction and may create the layer.
                    if (strLayerName != "")
                        acBlkRef.SetLayerId(GetLayer(strLayerName), true);

                    // Attribute references are built from the definition's attribute definitions,
                    // and SetAttributeFromBlock with the reference's BlockTransform places each
                    // one by the insertion point and scale factors.
                    foreach (ObjectId id in (BlockTableRecord)acTrans.GetObject(blkId, OpenMode.ForRead))
                    {
                        Entity ent = (Entity)acTrans.GetObject(id, OpenMode.ForRead);
                        if (ent is AttributeDefinition)
                        {
                            AttributeDefinition ad = (AttributeDefinition)ent;
                            AttributeReference attRef = new AttributeReference();
                            attRef.SetAttributeFromBlock(ad, acBlkRef.BlockTransform);

                            // Each value goes both to its hidden attribute and to its LBL twin, so
                            // NUM and NUMLBL hold the same text, and likewise for the others; a
                            // tag outside these six keeps the definition's default text.
                            switch (attRef.Tag.ToString())
                            {
                                case "NUM":
                                    attRef.TextString = iPointNumber.ToString();
                                    break;
                                case "ELEV":
                                    attRef.TextString = string.Format("{0:N2}", Z);
                                    break;
                                case "DESC":
                                    attRef.TextString = strDesc;
                                    break;
                                case "NUMLBL":
                                    attRef.TextString = sNumText;
                                    break;
                                case "ELEVLBL":
                                    attRef.TextString = sElevText;
                                    break;
                                case "DESCLBL":
                                    attRef.TextString = sDescText;
                                    break;
                            }

                            // Each attribute is appended to the reference's collection and
                            // registered with the transaction so it is saved with the reference.
                            acBlkRef.AttributeCollection.AppendAttribute(attRef);
                            acTrans.AddNewlyCreatedDBObject(attRef, true);
                        }

                    }

                    acTrans.Commit();
                }
            }
            catch (Exception ex)
            {
                // Any failure leaves no partial block, since the transaction is never committed.
                // The caller is told by the exception thrown on.
                acEd.WriteMessage("\nError creating point block: " + ex.Message);
                throw;
            }

        }

        /// <summary>
        /// Lists latitude and departure for each Line in ents, in list order, then reports their
        /// sums and the relative error of closure; dArea comes from the caller and is only
        /// displayed.
        /// </summary>
        public static void ClosureReport(System.Collections.Generic.List<Entity> ents, double dArea)
        {
            Document acDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database db = acDoc.Database;
            Editor acEd = acDoc.Editor;
            Point3d ptStart = new Point3d(0, 0, 0);
            Point3d ptEnd = new Point3d(0, 0, 0);
            double dTotalLat = 0.0; double dTotalDep = 0.0; double dPerimeter = 0.0;


            using (Transaction acTrans = db.TransactionManager.StartTransaction())
            {
                acEd.WriteMessage("\n====================================");
                acEd.WriteMessage("\nLatitude  Departure");
                acEd.WriteMessage("\n====================================");
                for (int i = 0; i < ents.Count; i++)
                {
                    // Only entities whose DXF class name is LINE are counted; others are skipped
                    // silently but still take their index.
                    if (Autodesk.AutoCAD.Runtime.RXObject.GetClass(ents[i].GetType()).DxfName.ToUpper() == "LINE")
                    {

                        Line theLine = (Line)ents[i];

                        // The traverse start comes from ents[0] and the end from the last entity,
                        // only when those are lines; otherwise the point stays at the origin.
                        if (i == 0) { ptStart = theLine.StartPoint; }
                        if (i == ents.Count - 1) { ptEnd = theLine.EndPoint; }

                        // Latitude = L·sin θ (north) and departure = L·cos θ (east), with θ measured
                        // from the X axis. For L = 100 at θ = 30°, that gives 50.0000 and 86.6025.
                        dTotalLat += System.Math.Sin(theLine.Angle) * theLine.Length;
                        dTotalDep += System.Math.Cos(theLine.Angle) * theLine.Length;
                        dPerimeter += theLine.Length;

                        acEd.WriteMessage("\n" +
                            (System.Math.Sin(theLine.Angle) * theLine.Length).ToString("N4") +
                            "  " +
                            (System.Math.Cos(theLine.Angle) * theLine.Length).ToString("N4"));
                    }
                }

                // Closing gap in plan, ignoring Z. The ratio is perimeter over gap: a perimeter of
                // 1000 with a 0.05 gap gives 20000, shown as 1:20000; a zero gap gives positive
                // infinity under double division.
                double dDistance = System.Math.Sqrt(System.Math.Pow((ptEnd.X - ptStart.X), 2) + System.Math.Pow((ptEnd.Y - ptStart.Y), 2));
                double dErrorClose = (dPerimeter / dDistance);

                acEd.WriteMessage("\n====================================");
                acEd.WriteMessage("\nSum " +
                    dTotalLat.ToString("N4") +
                    "  " +
                    dTotalDep.ToString("N4"));
                // The ratio is written with the default ToString, unrounded, unlike the N4 sums.
                acEd.WriteMessage("\nRelative Error of Closure 1:" + dErrorClose.ToString());
                acEd.WriteMessage("\n====================================");

                acTrans.Commit();

                // Shown after the transaction commits, with the area rounded to two decimals; the
                // call blocks until the box is closed.
                System.Windows.Forms.MessageBox.Show(
                    "\nArea: " + dArea.ToString("N2") + "\nRelative Error of Closure 1:" + dErrorClose.ToString());

            }
        }
    }
}
