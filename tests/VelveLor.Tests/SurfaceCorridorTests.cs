/*
 * Runs the C9 to C15 commands on drawings built entity by entity with Add and Pline, or opened by
 * Open from a tab-separated text description. Prompts are answered with object handles from H, and
 * forms are driven through Cad.OnDialog handlers. Afterwards Read reopens the objects to check
 * elevations, texts, leaders, baselines, figure points and feature lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Civil.ApplicationServices;
using Autodesk.Civil.DatabaseServices;
using Xunit;
using AcApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace VelveLor.Tests
{
    /// <summary>Section C jobs C9-C15: contours, assemblies, corridors, survey figures, parking islands.</summary>
    public class SurfaceCorridorTests
    {
        /// <summary>Opens a drawing written in the stand-in's text format ('|' stands for TAB), licence on.</summary>
        private static Document Open(params string[] lines)
        {
            // Every '|' in the lines becomes a tab, and the licence is switched on so licensed
            // commands run.
            string path = Path.Combine(Path.GetTempPath(), "velvelor-c2-" + Guid.NewGuid() + ".dwg");
            File.WriteAllText(path, string.Join("\n", lines).Replace('|', '\t'));
            GlobalVariables.LicenseValid = true;
            return AcApp.DocumentManager.Open(path, false);
        }

        /// <summary>
        /// A handle string is what a selection prompt accepts here; several handles separated by
        /// spaces select several objects in one answer.
        /// </summary>
        private static string H(ObjectId id) => id.Handle.ToString();

        /// <summary>
        /// Each entity is committed in its own transaction, so it is in model space before the
        /// command runs.
        /// </summary>
        private static ObjectId Add(Database db, Entity e)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite);
                ObjectId id = ms.AppendEntity(e);
                tr.AddNewlyCreatedDBObject(e, true);
                tr.Commit();
                return id;
            }
        }

        private static Polyline Pline(double elevation, bool closed, params double[] xy)
        {
            var pl = new Polyline { Elevation = elevation, Closed = closed };
            // Takes the numbers in x,y pairs, vertex i/2 for each: (0,1,10,1) gives vertices (0,1)
            // and (10,1) at the given elevation.
            for (int i = 0; i < xy.Length; i += 2) pl.AddVertexAt(i / 2, new Point2d(xy[i], xy[i + 1]), 0, 0, 0);
            return pl;
        }

        /// <summary>Reads objects (model space when no ids are given) in a transaction.</summary>
        private static List<T> Read<T>(Database db, params ObjectId[] ids) where T : DBObject
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // OfType drops objects of other types, and with ids the results follow the order
                // of the ids.
                IEnumerable<ObjectId> all = ids.Length > 0 ? ids
                    : ((BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForRead)).Cast<ObjectId>();
                return all.Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<T>().ToList();
            }
        }

        [Fact]
        public void C9_SetContourElevationsStepsFromStartInPickOrderAcrossSelections()
        {
            Database db = Cad.NewDrawing().Database;
            ObjectId[] ids = Enumerable.Range(0, 4).Select(i => Add(db, Pline(0, false, 0, i, 10, i))).ToArray();

            // Start 100, step -2: the first selection numbers ids 2, 0, 3 as 100, 98, 96, the
            // second numbers id 1 as 94, and the empty answer ends the command, giving 98, 94,
            // 100, 96 in id order.
            Cad.Run(Commands.GARDERA_SetContourElevations, "100", "-2", H(ids[2]) + " " + H(ids[0]) + " " + H(ids[3]), H(ids[1]), "");

            Assert.Equal(new[] { 98.0, 94, 100, 96 }, Read<Polyline>(db, ids).Select(p => p.Elevation));
        }

        [Fact]
        public void C10_ConvertContourElevationsScalesAndRoundsSelectedPolylines()
        {
            Database db = Cad.NewDrawing().Database;
            // c is left out of the selection and keeps 7.
            ObjectId a = Add(db, Pline(100, false, 0, 0, 5, 0)), b = Add(db, Pline(33.3333, false, 0, 1, 5, 1)), c = Add(db, Pline(7, false, 0, 2, 5, 2));
            ObjectId old = Add(db, new Polyline2d { Elevation = 50 });
            Cad.OnDialog<FrmConvertContourElevations>(f =>
            {
                Cad.Find<RadioButton>(f, "OptInternationalFeetToMeters").Checked = true;
                Cad.Click(f, "BtnSelectPolylines");
                Cad.Find<CheckBox>(f, "ChkRoundElevations").Checked = true;
                Cad.Find<ComboBox>(f, "CmbDecimalPlaces").SelectedIndex = 2;
                Cad.Click(f, "BtnOK");
            });

            Cad.Run(Commands.ConvertContourElevations, H(a) + " " + H(old) + " " + H(b));

            // Feet to metres multiplies by 0.3048: 100 gives 30.48, 33.3333 gives 10.1599… rounded
            // to two places (index 2 here) as 10.16, and the old-style polyline's 50 gives 15.24.
            Assert.Equal(new[] { 30.48, 10.16, 7 }, Read<Polyline>(db, a, b, c).Select(p => p.Elevation));
            Assert.Equal(15.24, Read<Polyline2d>(db, old)[0].Elevation);
        }

        [Fact]
        public void C10_ConvertContourElevationsRefusesEmptySelectionAndUndoesOnA3dPolyline()
        {
            Database db = Cad.NewDrawing().Database;
            ObjectId a = Add(db, Pline(100, false, 0, 0, 5, 0));
            ObjectId p3 = Add(db, new Polyline3d(Poly3dType.SimplePoly, new Point3dCollection { new Point3d(0, 0, 1), new Point3d(1, 1, 1) }, false));
            Cad.OnDialog<FrmConvertContourElevations>(f =>
            {
                // OK before any selection must be refused; after the selection includes the 3D
                // polyline, OK reports it and the form is then cancelled.
                Cad.Click(f, "BtnOK");
                Cad.Click(f, "BtnSelectPolylines");
                Cad.Click(f, "BtnOK");
                Cad.Click(f, "BtnCancel");
            });

            Cad.Run(Commands.ConvertContourElevations, H(a) + " " + H(p3));

            Assert.Equal(new[] { "No polylines selected", "The selected object is not a polyline. Please select a plyline" }, Cad.Messages);
            // The first polyline keeps 100, so nothing from the failed run stays changed.
            Assert.Equal(100, Read<Polyline>(db, a)[0].Elevation);
        }

        [Fact]
        public void C11_LabelAssembliesWritesNamesAndLeadersOutwardFromCentreline()
        {
            Database db = Open(
                @"Assembly|1A|Name=Road|Location=100,50,0|Groups=Main\\;2A\\;2B\\;;",
                "Subassembly|2A|Name=LaneL|Origin=90,50,0",
                "Subassembly|2B|Name=LaneR|Origin=110,50,0",
                "Assembly|3A|Name=Ramp|Location=200,30,0").Database;

            // "Yes" answers the leader prompt; Ramp has no groups, so it gets only its name text.
            Cad.Run(Commands.LabelAssemblies, "1A 3A", "Yes");

            var texts = Read<DBText>(db).Select(t => t.TextString + "@" + t.AlignmentPoint.X + "," + t.AlignmentPoint.Y + " " + t.Justify);
            // Each name sits 4 units below the assembly location: 100,50 gives 100,46.
            Assert.Equal(new[] { "Road@100,46 BottomCenter", "Ramp@200,26 BottomCenter" }, texts);
            var leaders = Read<MLeader>(db).Select(l => l.MText).Select(m => m.Text + "@" + m.Location.X + "," + m.Location.Y + " " + m.Attachment);
            // LaneL lies left of the centreline at 90, so its leader goes to 82 and attaches
            // BottomRight; LaneR at 110 goes to 113 and attaches BottomLeft.
            Assert.Equal(new[] { "[Main] LaneL@82,52 BottomRight", "[Main] LaneR@113,52 BottomLeft" }, leaders);
        }

        [Fact]
        public void C12_MergeCorridorsMergesMatchingBaselinesAndAddsEachOtherOnce()
        {
            Database db = Open(@"Assembly|1A|Name=AS|Location=0,0,0|Groups=Main\\;2A\\;;", "Subassembly|2A|Name=Lane|Origin=5,0,0").Database;
            CivilDocument civ = CivilApplication.ActiveDocument;
            var al = new ObjectId[3];
            // 0x1A is the handle of the assembly in the opened text drawing.
            ObjectId main, other, asm = new ObjectId(db, 0x1A);
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                ObjectId[] pr = new ObjectId[3];
                for (int i = 0; i < 3; i++)
                {
                    al[i] = Alignment.Create(civ, "A" + i, ObjectId.Null, ObjectId.Null, ObjectId.Null, ObjectId.Null);
                    pr[i] = Profile.CreateByLayout("P" + i, al[i], ObjectId.Null, ObjectId.Null, ObjectId.Null);
                }
                main = civ.CorridorCollection.Add("Main");
                other = civ.CorridorCollection.Add("Other");
                BaselineCollection mb = ((Corridor)tr.GetObject(main, OpenMode.ForWrite)).Baselines, ob = ((Corridor)tr.GetObject(other, OpenMode.ForWrite)).Baselines;
                mb.Add("B0", al[0], pr[0]).BaselineRegions.Add("R0", asm, 0, 100);
                mb.Add("B1", al[1], pr[1]).BaselineRegions.Add("R1", asm, 0, 50);
                // T0 uses the same alignment as B0, so its region should join B0, while T2 on the
                // third alignment has no match in Main.
                BaselineRegion targeted = ob.Add("T0", al[0], pr[0]).BaselineRegions.Add("RT0", asm, 100, 200);
                SubassemblyTargetInfoCollection targets = targeted.GetTargets();
                // Targets point at the third alignment so the test can check they are copied with
                // the region.
                foreach (SubassemblyTargetInfo t in targets) t.TargetIds = new ObjectIdCollection(new[] { al[2] });
                targeted.SetTargets(targets);
                ob.Add("T2", al[2], pr[2]).BaselineRegions.Add("RT2", asm, 0, 80);
                tr.Commit();
            }

            Cad.Run(Commands.MergeCorridors, H(main), H(other));

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                List<Baseline> merged = ((Corridor)tr.GetObject(main, OpenMode.ForRead)).Baselines.Cast<Baseline>().ToList();
                // RT0 is appended to B0 after R0, and T2 becomes a new baseline, each once.
                Assert.Equal(new[] { "B0:R0,RT0", "B1:R1", "T2:RT2" },
                    merged.Select(b => b.Name + ":" + string.Join(",", b.BaselineRegions.Cast<BaselineRegion>().Select(r => r.Name))));
                BaselineRegion copied = merged[0].BaselineRegions.Cast<BaselineRegion>().Last();
                Assert.Equal(new[] { 100.0, 200 }, new[] { copied.StartStation, copied.EndStation });
                Assert.Equal(al[2], copied.GetTargets().Cast<SubassemblyTargetInfo>().Single().TargetIds[0]);
                // The source corridor keeps both of its baselines.
                Assert.Equal(2, ((Corridor)tr.GetObject(other, OpenMode.ForRead)).Baselines.Cast<Baseline>().Count());
            }
        }

        private static string Ends(Polyline3d p) => p.Layer + ":" + p.StartPoint + "-" + p.EndPoint;

        [Fact]
        public void C13_RemoveFigSegmentSplitsFigureAtPickedSegment()
        {
            Database db = Open("SurveyFigure|A|Name=F1|Layer=FIG|Points=0,0,1;10,0,2;20,0,3;30,0,4;").Database;

            // The point 15,1 lies nearest the 10-20 segment, so the figure is split there.
            Cad.Run(Commands.GARDERA_RemoveFigureSegment, "A 15,1");

            Assert.True(new ObjectId(db, 0xA).IsErased);
            // The original figure is erased and two 3D polylines on its layer remain; the part
            // after the gap comes first in model space.
            Assert.Equal(new[] { "FIG:(20,0,3)-(30,0,4)", "FIG:(0,0,1)-(10,0,2)" }, Read<Polyline3d>(db).Select(Ends));
        }

        [Fact]
        public void C13_RemoveFigSegmentLeavesNothingOfAFirstOrLastSegment()
        {
            Database db = Open("SurveyFigure|B|Name=F2|Layer=FIG|Points=0,0,1;10,0,2;20,0,3;",
                "SurveyFigure|C|Name=F3|Layer=FIG|Points=0,50,1;10,50,2;20,50,3;").Database;

            // 4,0 falls on B's first segment and 16,50 on C's last, so only one piece survives
            // from each figure.
            Cad.Run(Commands.GARDERA_RemoveFigureSegment, "B 4,0");
            Cad.Run(Commands.GARDERA_RemoveFigureSegment, "C 16,50");

            Assert.Equal(new[] { "FIG:(10,0,2)-(20,0,3)", "FIG:(0,50,1)-(10,50,2)" }, Read<Polyline3d>(db).Select(Ends));
        }

        [Fact]
        public void C14_FlattenFiguresSetsEveryPiOfSelectedFiguresToZero()
        {
            Database db = Open("SurveyFigure|A|Name=F1|Points=0,0,5;10,0,6;10,10,7;",
                "SurveyFigure|B|Name=F2|Points=0,5,3;5,5,-2;",
                "SurveyFigure|C|Name=F3|Points=0,9,4;1,9,4;").Database;

            // Only A and B are selected, so C keeps its elevation of 4.
            Cad.Run(Commands.GARDERA_FlattenFigures, "A B");

            var pts = Read<SurveyFigure>(db, new ObjectId(db, 0xA), new ObjectId(db, 0xB), new ObjectId(db, 0xC))
                .Select(f => string.Join(" ", f.GetPoints(FeatureLinePointType.PIPoint).Cast<Point3d>()));
            Assert.Equal(new[] { "(0,0,0) (10,0,0) (10,10,0)", "(0,5,0) (5,5,0)", "(0,9,4) (1,9,4)" }, pts);
        }

        private static Document ParkingDrawing(out ObjectId boundary)
        {
            // EG is flat at 50; FG rises along x as z = 100 + 0.1x, so (100,0) is 110. The
            // boundary is a 20-unit square centred on 50,50.
            Document doc = Open("TinSurface|10|Name=EG|Points=0,0,50;100,0,50;100,100,50;0,100,50;",
                "TinSurface|20|Name=FG|Points=0,0,100;100,0,110;100,100,110;0,100,100;");
            boundary = Add(doc.Database, Pline(0, true, 40, 40, 60, 40, 60, 60, 40, 60));
            return doc;
        }

        [Fact]
        public void C15_ParkingIslandsDrapesCurbLinesOnChosenSurfaceAndAddsBreaklines()
        {
            Database db = ParkingDrawing(out ObjectId boundary).Database;
            Cad.OnDialog<FrmParkingIslands>(f =>
            {
                // Index 1 picks FG, which the output confirms.
                Cad.Find<ComboBox>(f, "CmbSurface").SelectedIndex = 1;
                string[] values = { "TxtGutterOffset=1.5", "TxtGutterVertical=-0.1", "TxtGutterLayer=GUT", "TxtCurbFaceOffset=0.5",
                    "TxtCurbFaceVertical=0.5", "TxtCurbFaceLayer=CURB", "TxtBackOfCurbOffset=0.5", "TxtBackOfCurbVertical=0", "TxtBackOfCurbLayer=TOP" };
                foreach (string v in values) Cad.Find<TextBox>(f, v.Split('=')[0]).Text = v.Split('=')[1];
                Cad.Click(f, "BtnOK");
            });

            string output = Cad.Run(Commands.GARDERA_Parking_Islands, H(boundary));

            Assert.Contains("Surface: FG", output);
            // Offsets and verticals build on each other: the gutter at 1.5 and -0.1, the curb face
            // at 1.5+0.5 = 2 and -0.1+0.5 = 0.4, the back of curb at 2.5 and 0.4+0.
            var offsets = new Dictionary<string, double[]> { { "C-PARK-EDGE", new[] { 0, 0.0 } }, { "GUT", new[] { 1.5, -0.1 } }, { "CURB", new[] { 2, 0.4 } }, { "TOP", new[] { 2.5, 0.4 } } };
            List<FeatureLine> lines = Read<FeatureLine>(db);
            Assert.Equal(offsets.Keys, lines.Select(l => l.Layer));
            var surfaces = Read<TinSurface>(db, new ObjectId(db, 0x10), new ObjectId(db, 0x20));
            foreach (FeatureLine line in lines)
            {
                double[] o = offsets[line.Layer];
                foreach (Point3d p in line.GetPoints(FeatureLinePointType.PIPoint))
                {
                    // Each PI is a corner offset outward from the square, so its x lies o from 40
                    // or 60 and ||x-50|-10| equals o.
                    Assert.Equal(o[0], Math.Abs(Math.Abs(p.X - 50) - 10), 6);
                    Assert.Equal(100 + 0.1 * p.X + o[1], p.Z, 6);
                    // The lines were added as breaklines to FG, so FG now passes through them
                    // while EG stays at 50.
                    Assert.Equal(p.Z, surfaces[1].FindElevationAtXY(p.X, p.Y), 6);
                    Assert.Equal(50, surfaces[0].FindElevationAtXY(p.X, p.Y), 6);
                }
            }
        }

        [Fact]
        public void C15_ParkingIslandsLeavesOutVerticesOffTheSurface()
        {
            Database db = ParkingDrawing(out _).Database;
            // A triangle with its vertex at 120,50 lies outside FG, which spans x 0 to 100.
            ObjectId boundary = Add(db, Pline(0, true, 60, 40, 120, 50, 60, 60));
            var config = new VelveLor.Parking.ParkingIslandsConfig { SurfaceId = new ObjectId(db, 0x20) };

            // Calls the processor directly with only SurfaceId set, skipping the dialog.
            string output = Cad.Run(() => new VelveLor.Parking.ParkingIslandsProcessor().CreateIsland(db, config, boundary));

            Assert.Contains("Warning: No surface elevation at 120,50; the vertex is left out of the C-PARK-EDGE line", output);
            List<FeatureLine> lines = Read<FeatureLine>(db);
            Assert.Equal(4, lines.Count);
            // Every remaining PI lies on the surface: x below 100 and z above 99.
            Assert.All(lines.SelectMany(l => l.GetPoints(FeatureLinePointType.PIPoint).Cast<Point3d>()), p => Assert.True(p.X < 100 && p.Z > 99, p.ToString()));
        }

        [Fact]
        public void C15_ParkingIslandsDialogRefusesBadNumberAndCancelCreatesNothing()
        {
            Database db = ParkingDrawing(out ObjectId boundary).Database;
            Cad.OnDialog<FrmParkingIslands>(f =>
            {
                // "half" is not a number, so OK must be refused and the form stay open for the
                // Cancel that follows.
                Cad.Find<TextBox>(f, "TxtCurbFaceVertical").Text = "half";
                Cad.Click(f, "BtnOK");
                Cad.Click(f, "BtnCancel");
            });

            string output = Cad.Run(Commands.GARDERA_Parking_Islands, H(boundary));

            Assert.Equal(new[] { "Offsets and vertical distances must be numbers" }, Cad.Messages);
            // Cancel ends the command with no feature lines created.
            Assert.Contains("Command cancelled.", output);
            Assert.Empty(Read<FeatureLine>(db));
        }
    }
}
