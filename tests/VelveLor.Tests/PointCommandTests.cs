/*
 * Tests for the point commands: each test builds a fresh drawing with COGO points and sometimes
 * polylines, styles or pipe network structures, runs one command with its prompt answers given in
 * order, and then checks the text output, the new entities or the changed point properties.
 * AddPoint, Get and H are shared helpers. AddPoint fixes a point's number and name before a
 * command sees it. H turns an object into its handle text, which is the answer given wherever a
 * command asks for an object to be picked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Civil;
using Autodesk.Civil.ApplicationServices;
using Autodesk.Civil.DatabaseServices;
using Autodesk.Civil.DatabaseServices.Styles;
using Autodesk.Civil.Settings;
using Xunit;

namespace VelveLor.Tests
{
    public class PointCommandTests
    {
        /// <summary>
        /// Adds the point, then reopens it for write in the same transaction so the number and name
        /// given here replace whatever the add assigned; the committed object is returned so
        /// callers can read its handle or properties.
        /// </summary>
        private static CogoPoint AddPoint(Database db, uint number, double x, double y, double z, string desc = "", string name = "")
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                ObjectId id = CivilApplication.ActiveDocument.CogoPoints.Add(new Point3d(x, y, z), desc, false);
                var p = (CogoPoint)tr.GetObject(id, OpenMode.ForWrite);
                p.PointNumber = number;
                p.PointName = name;
                tr.Commit();
                return p;
            }
        }

        /// <summary>
        /// Opens an object read-only in a short transaction, for reading values such as vertex
        /// positions or structure names after a command has run.
        /// </summary>
        private static T Get<T>(ObjectId id) where T : DBObject
        {
            using (Transaction tr = id.Database.TransactionManager.StartTransaction())
                return (T)tr.GetObject(id, OpenMode.ForRead);
        }

        private static string H(DBObject o) => o.ObjectId.Handle.ToString();

        [Fact]
        public void P1_InversePointsWalksChainAndRange()
        {
            Database db = Cad.NewDrawing().Database;
            AddPoint(db, 1, 0, 0, 0);
            AddPoint(db, 2, 3, 4, 0);
            AddPoint(db, 3, 3, 0, 0);
            AddPoint(db, 4, -1, -3, 0);

            // Answers: inverse 1 to 2, then the unknown point 9, then two malformed ranges, then
            // the range 3-4, which the assertions expect to continue the chain from point 2
            // through 3 to 4.
            string output = Cad.Run(Commands.GARDERA_InversePoints, "1", "2", "9", "Range", "x", "Range", "4x", "Range", "3-4");

            // From (0,0) to (3,4): dx 3, dy 4, distance 5, bearing atan(3/4) = 36.8699°, which is
            // 36°52'12" east of north.
            Assert.Contains("Inverse from Point 1 to Point 2\nDistance: 5.000 Bearing: N 36°52'12\" E", output);
            Assert.Contains("Point not found.", output);
            // Each of "x" and "4x" must give its own message, so the text splits into three
            // pieces.
            Assert.Equal(2, output.Split(new[] { "Range not valid." }, StringSplitOptions.None).Length - 1);
            Assert.Contains("Inverse from Point 2 to Point 3\nDistance: 4.000 Bearing: S 00°00'00\"", output);
            // From (3,0) to (-1,-3): dx -4, dy -3, distance 5, bearing atan(4/3) = 53.1301° west
            // of south, 53°07'48".
            Assert.Contains("Inverse from Point 3 to Point 4\nDistance: 5.000 Bearing: S 53°07'48\" W", output);
        }

        [Fact]
        public void P2_LineByPointNamesDrawsChainThroughNameRange()
        {
            Database db = Cad.NewDrawing().Database;
            // The names are chosen so that no point is named P3 and Q3 comes last, which tests a
            // name range with a gap followed by a listed name.
            AddPoint(db, 1, 0, 0, 1, name: "P1");
            AddPoint(db, 2, 10, 0, 2, name: "P2");
            AddPoint(db, 3, 10, 10, 3, name: "P4");
            AddPoint(db, 4, 0, 10, 4, name: "Q3");

            // "P1-P4" takes P1, P2 and P4, and ",Q3" appends Q3, so three lines join four points
            // in that order, each keeping its end elevations.
            Cad.Run(Commands.GARDERA_LineByPointName, "P1-P4,Q3");

            var lines = Cad.ModelSpace<Line>(db).Select(l => (l.StartPoint, l.EndPoint)).ToList();
            Assert.Equal(new[]
            {
                (new Point3d(0, 0, 1), new Point3d(10, 0, 2)),
                (new Point3d(10, 0, 2), new Point3d(10, 10, 3)),
                (new Point3d(10, 10, 3), new Point3d(0, 10, 4)),
            }, lines);
        }

        [Fact]
        public void P3_LineByPointDescriptionWalksStraightestPath()
        {
            Database db = Cad.NewDrawing().Database;
            CogoPoint start = AddPoint(db, 1, 0, 0, 1, "EP");
            AddPoint(db, 2, 10, 0, 2, "EP");
            AddPoint(db, 3, 20, 0, 3, "EP");
            AddPoint(db, 4, 10, 5, 4, "EP");   // nearer to 2 than 3 is, but a 90° turn: passed over
            AddPoint(db, 5, 40, 0, 5, "EP");
            // Its description differs from the start's, so it must not be joined in.
            AddPoint(db, 6, 1, 1, 0, "TREE");

            // Answers: pick the start point, accept the default description choice, draw in 3d,
            // answer Yes, use a 45° turn limit, and search all points.
            Cad.Run(Commands.GARDERA_LineByPointDescription, H(start), "", "3d", "Yes", "45", "All");

            Polyline3d pl = Assert.Single(Cad.ModelSpace<Polyline3d>(db));
            var vertices = pl.Cast<ObjectId>().Select(id => Get<PolylineVertex3d>(id).Position).ToArray();
            // Point 4 is left out because, heading east from (10,0), reaching it needs a 90° turn,
            // which is past the 45° limit. The path then carries on through (20,0) to (40,0).
            Assert.Equal(new[] { new Point3d(0, 0, 1), new Point3d(10, 0, 2), new Point3d(20, 0, 3), new Point3d(40, 0, 5) }, vertices);
        }

        [Fact]
        public void P3_LineByPointDescriptionDraws2dThroughSelectionAndRefusesEmptyDescription()
        {
            Database db = Cad.NewDrawing().Database;
            CogoPoint start = AddPoint(db, 1, 0, 0, 1, "EP");
            CogoPoint a = AddPoint(db, 2, 10, 0, 2, "EP");
            CogoPoint b = AddPoint(db, 3, 5, 5, 3, "EP");
            CogoPoint c = AddPoint(db, 4, 1, 0, 3, "EP");     // not selected
            CogoPoint blank = AddPoint(db, 5, 7, 7, 0);

            // Only a, b and blank are offered; c shares the description but is not selected, and
            // blank has no description, so neither may join the line.
            Cad.Run(Commands.GARDERA_LineByPointDescription, H(start), "RawDescription", "2d", "No", "Selection", H(a) + " " + H(b) + " " + H(blank));
            // Starting from the point with no description must be refused.
            string output = Cad.Run(Commands.GARDERA_LineByPointDescription, H(blank), "");

            Polyline pl = Assert.Single(Cad.ModelSpace<Polyline>(db));
            // The 2d polyline drops elevations and visits (5,5), which is 7.07 from the start,
            // before (10,0), which is 10 from it.
            Assert.Equal(new[] { new Point2d(0, 0), new Point2d(5, 5), new Point2d(10, 0) },
                Enumerable.Range(0, pl.NumberOfVertices).Select(pl.GetPoint2dAt).ToArray());
            Assert.Contains("Please select a COGO Point with a full description.", output);
        }

        [Fact]
        public void P4_SpotLabelsWriteElevationTextsAtPoints()
        {
            Database db = Cad.NewDrawing().Database;
            // The 1:50 annotation scale is what scales the text height to the 5.0 asserted below.
            db.Cannoscale = (AnnotationScale)db.ObjectContextManager.GetContextCollection("ACDB_ANNOTATIONSCALES").GetContext("1:50");
            CogoPoint p1 = AddPoint(db, 1, 100, 200, 12.345);
            CogoPoint p2 = AddPoint(db, 2, 50, 60, 7.25);

            // Both points are picked, followed by the answers to the later prompts, with 0.1 as
            // the last one.
            Cad.Run(Commands.GARDERA_SpotLabels, H(p1) + " " + H(p2), "1", "", "0.1");

            var texts = Cad.ModelSpace<DBText>(db);
            // 12.345 becomes "12.3" and 7.25 becomes "7.3", so a value exactly halfway is expected
            // to round up.
            Assert.Equal(new[] { "12.3", "7.3" }, texts.Select(t => t.TextString).ToArray());
            Assert.All(texts, t => Assert.Equal(5.0, t.Height, 9));
            // "12.3": 2 digits left of the point, 1 right: shifted left by 1/4 of 4 chars * 0.55 * 5.
            Assert.Equal(new Point3d(100 - 2.75, 200, 12.345), texts[0].AlignmentPoint);
            // "7.3" has one digit left of the point and is expected to stay exactly at the point.
            Assert.Equal(new Point3d(50, 60, 7.25), texts[1].AlignmentPoint);
        }

        [Fact]
        public void P5_AlignPointsRotatesMarkersAndLabelsToPolyline()
        {
            Database db = Cad.NewDrawing().Database;
            CogoPoint p1 = AddPoint(db, 1, 5, 3, 0);
            CogoPoint p2 = AddPoint(db, 2, 3, -4, 0);
            var pl = new Polyline();
            pl.AddVertexAt(0, new Point2d(0, 0), 0, 0, 0);
            pl.AddVertexAt(1, new Point2d(10, 5), 0, 0, 0);
            // Point p1 at (5,3) is nearest the first segment (0.45 away against 2.12), and p2 at
            // (3,-4) is nearest the second (1.41 away against 4.92).
            pl.AddVertexAt(2, new Point2d(0, -5), 0, 0, 0);   // heads south-west (225°): turned upright by 180°
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                ((BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite)).AppendEntity(pl);
                tr.Commit();
            }

            // Answers: pick both points, pick the polyline, accept the default at the next prompt,
            // then Yes.
            Cad.Run(Commands.GARDERA_AlignCivilPoints, H(p1) + " " + H(p2), H(pl), "", "Yes");

            // The first segment runs at atan(0.5) = 26.57°, which is already upright. The expected
            // angle lies half a turn from it, for both the marker and the label.
            Assert.Equal(Math.Atan(0.5) - Math.PI, p1.MarkerRotation, 9);
            Assert.Equal(Math.Atan(0.5) - Math.PI, p1.LabelRotation, 9);
            // The second segment's upright angle is 45°. The expected 225° lies half a turn from
            // that, as it does for p1.
            Assert.Equal(5 * Math.PI / 4, p2.MarkerRotation, 9);
            Assert.Equal(5 * Math.PI / 4, p2.LabelRotation, 9);
        }

        [Fact]
        public void P6_ExtractPointBlocksInsertsMarkersAtComputedScaleAndLabels()
        {
            Database db = Cad.NewDrawing().Database;
            var civ = CivilApplication.ActiveDocument;
            ObjectId drawingScaleId, fixedScaleId, annotativeId, customId;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForWrite);
                // MK is a plain block with a circle; AMK is an annotative one. They let the test
                // check that marker scaling differs between the two.
                var mk = new BlockTableRecord { Name = "MK" };
                bt.Add(mk);
                mk.AppendEntity(new Circle(Point3d.Origin, Vector3d.ZAxis, 0.5));
                var amk = new BlockTableRecord { Name = "AMK", Annotative = AnnotativeStates.True };
                bt.Add(amk);
                amk.AppendEntity(new Circle(Point3d.Origin, Vector3d.ZAxis, 2));
                drawingScaleId = civ.Styles.PointStyles.Add("ByDrawingScale");
                var s1 = (PointStyle)tr.GetObject(drawingScaleId, OpenMode.ForWrite);
                s1.MarkerType = PointMarkerDisplayType.UseSymbolForMarker;
                s1.MarkerSymbolName = "MK";
                s1.MarkerSize = 0.1;
                fixedScaleId = civ.Styles.PointStyles.Add("ByFixedScale");
                var s2 = (PointStyle)tr.GetObject(fixedScaleId, OpenMode.ForWrite);
                s2.MarkerType = PointMarkerDisplayType.UseSymbolForMarker;
                s2.MarkerSymbolName = "MK";
                s2.SizeType = MarkerSizeType.UseFixedScale;
                s2.MarkerFixedScale = new Vector3d(2, 3, 1);
                annotativeId = civ.Styles.PointStyles.Add("Annotative");
                var s3 = (PointStyle)tr.GetObject(annotativeId, OpenMode.ForWrite);
                s3.MarkerType = PointMarkerDisplayType.UseSymbolForMarker;
                s3.MarkerSymbolName = "AMK";
                // This style keeps its default marker type, so it has no block to extract; point 4
                // uses it to draw the refusal message.
                customId = civ.Styles.PointStyles.Add("Custom");
                tr.Commit();
            }
            CogoPoint p1 = AddPoint(db, 1, 10, 20, 5, "MH");
            CogoPoint p2 = AddPoint(db, 2, 30, 40, 6, "TREE");
            CogoPoint p3 = AddPoint(db, 3, 50, 60, 7);
            CogoPoint p4 = AddPoint(db, 4, 70, 80, 8);
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var w1 = (CogoPoint)tr.GetObject(p1.ObjectId, OpenMode.ForWrite);
                // ScaleXY 50 with marker size 0.1 gives the 5 units of marker size asserted below.
                // The rotation 0.5 must be carried over to the block reference.
                w1.StyleId = drawingScaleId; w1.ScaleXY = 50; w1.MarkerRotation = 0.5;
                ((CogoPoint)tr.GetObject(p2.ObjectId, OpenMode.ForWrite)).StyleId = fixedScaleId;
                ((CogoPoint)tr.GetObject(p3.ObjectId, OpenMode.ForWrite)).StyleId = annotativeId;
                ((CogoPoint)tr.GetObject(p4.ObjectId, OpenMode.ForWrite)).StyleId = customId;
                tr.Commit();
            }

            // Markers for all four points, then labels for p1, then markers for p1 again after
            // switching to metres. The metre run adds the fourth reference.
            string output = Cad.Run(Commands.GARDERA_ExtractPtBlocksNew, "Markers", H(p1) + " " + H(p2) + " " + H(p3) + " " + H(p4));
            Cad.Run(Commands.GARDERA_ExtractPtBlocksNew, "Labels", H(p1));
            civ.Settings.DrawingSettings.UnitZoneSettings.DrawingUnits = DrawingUnitType.Meters;
            Cad.Run(Commands.GARDERA_ExtractPtBlocksNew, "Markers", H(p1));

            // A plain block at drawing scale is sized from the marker size (5 inches, then 5 mm) and its height (1);
            // an annotative one keeps the computed scale.
            var refs = Cad.ModelSpace<BlockReference>(db);
            Assert.Equal(4, refs.Count);
            Assert.Equal(new Point3d(10, 20, 5), refs[0].Position);
            // 5 inches in a drawing with foot units is 5/12.
            Assert.Equal(5.0 / 12, refs[0].ScaleFactors.X, 9);
            Assert.Equal(0.5, refs[0].Rotation);
            Assert.Equal(new Point3d(30, 40, 6), refs[1].Position);
            Assert.Equal(new Scale3d(2, 3, 1), refs[1].ScaleFactors);
            Assert.Equal(new Scale3d(0.1, 0.1, 1), refs[2].ScaleFactors);
            // The same 5 units read as millimetres in a metre drawing give 0.005.
            Assert.Equal(0.005, refs[3].ScaleFactors.Y, 9);
            Assert.Contains("Point 4 has a custom marker, which is no block: its marker is not extracted.", output);
            // The labels run adds one MText holding the description, placed at the point itself.
            MText label = Assert.Single(Cad.ModelSpace<MText>(db));
            Assert.Contains("MH", label.Contents);
            Assert.Equal(new Point3d(10, 20, 5), label.Location);
        }

        [Fact]
        public void P7_SelectPointsNearPolylineSetsImpliedSelection()
        {
            Document doc = Cad.NewDrawing();
            Database db = doc.Database;
            var pl = new Polyline();
            pl.AddVertexAt(0, new Point2d(0, 0), 0, 0, 0);
            pl.AddVertexAt(1, new Point2d(10, 0), 0, 0, 0);
            pl.AddVertexAt(2, new Point2d(10, 10), 0, 0, 0);
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                ((BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite)).AppendEntity(pl);
                tr.Commit();
            }
            // A drawing without COGO points: none is selected.
            Cad.Run(Commands.GARDERA_PlinePoints, H(pl), "2");
            // With nothing selected, SelectImplied reports Error rather than an empty set.
            Assert.Equal(PromptStatus.Error, doc.Editor.SelectImplied().Status);
            CogoPoint near = AddPoint(db, 1, 5, 1, 9);
            // (12,5) is exactly 2 from the vertical segment x = 10, so a distance equal to the
            // tolerance still counts; (5,-3) is 3 away and is left out.
            CogoPoint atEdge = AddPoint(db, 2, 12, 5, 0);
            AddPoint(db, 3, 5, -3, 0);

            Cad.Run(Commands.GARDERA_PlinePoints, H(pl), "2");

            // The order in the selection is the points' creation order.
            Assert.Equal(new[] { near.ObjectId, atEdge.ObjectId }, doc.Editor.SelectImplied().Value.GetObjectIds());
        }

        [Fact]
        public void P8_SetPointsOnStructuresNumbersFromStartSkippingUsedAndNull()
        {
            Database db = Cad.NewDrawing().Database;
            var civ = CivilApplication.ActiveDocument;
            // Point 5 already exists, so 5 is a used number to be refused as a start.
            AddPoint(db, 5, 0, 0, 0);
            ObjectId s1 = ObjectId.Null, s2 = ObjectId.Null, sNull = ObjectId.Null;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                ObjectId listId = civ.Styles.PartsListSet.Add("P8 Parts");
                var list = (PartsList)tr.GetObject(listId, OpenMode.ForWrite);
                var mh = (PartFamily)tr.GetObject(list.AddPartFamily("Concrete Manhole", DomainType.Structure, "Junction Structure"), OpenMode.ForWrite);
                ObjectId mhSize = mh.AddPartSize("1200", 1.2, 1.4);
                var nul = (PartFamily)tr.GetObject(list.AddPartFamily("Null Structure", DomainType.Structure, "Null Structure"), OpenMode.ForWrite);
                ObjectId nulSize = nul.AddPartSize("Null", 0, 0);
                string name = "Storm";
                var net = (Network)tr.GetObject(Network.Create(civ, ref name), OpenMode.ForWrite);
                net.AddStructure(mh.ObjectId, mhSize, new Point3d(1, 2, 3), 0, ref s1, false);
                // The null structure sits between the two manholes and must be skipped without
                // using up a number.
                net.AddStructure(nul.ObjectId, nulSize, new Point3d(4, 5, 6), 0, ref sNull, false);
                net.AddStructure(mh.ObjectId, mhSize, new Point3d(7, 8, 9), 0, ref s2, false);
                tr.Commit();
            }

            // Answers: ALL structures, the used start number 5, then 4, then an empty answer to
            // end.
            Cad.Run(Commands.SetPointsOnStructures, "ALL", "5", "4", "");

            Assert.Contains("Please start with an unused number.", Cad.Messages);
            var points = Cad.ModelSpace<CogoPoint>(db).Where(p => p.PointNumber != 5).OrderBy(p => p.PointNumber).ToList();
            // s1 gets 4; 5 is taken, so s2 gets 6; the next free number is then 7.
            Assert.Equal(new uint[] { 4, 6 }, points.Select(p => p.PointNumber).ToArray());
            Assert.Equal(new[] { new Point3d(1, 2, 3), new Point3d(7, 8, 9) }, points.Select(p => p.Location).ToArray());
            // Each new point's raw description is its structure's name.
            Assert.Equal(new[] { Get<Structure>(s1).Name, Get<Structure>(s2).Name }, points.Select(p => p.RawDescription).ToArray());
            Assert.Equal(7u, civ.Settings.GetSettings<SettingsCmdCreatePoints>().PointIdentity.NextPointNumber.Value);

            // Cancelling the number prompt ends the command: no number is written, no point is added.
            Cad.Run(Commands.SetPointsOnStructures, "ALL", "ESC", "8", "");
            Assert.Equal(3, Cad.ModelSpace<CogoPoint>(db).Count);
            Assert.Equal(7u, civ.Settings.GetSettings<SettingsCmdCreatePoints>().PointIdentity.NextPointNumber.Value);
        }
    }
}
