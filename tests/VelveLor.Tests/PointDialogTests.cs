/*
 * Tests for the dialog-driven point commands. Each test registers a handler that works a form's
 * controls by name (clicks, text, radio buttons, file dialog answers) before the command is run
 * with the answers for any picks the form asks for. The results are then read from the messages,
 * the output text, written report files, new entities, or the live points returned by Point and
 * Open. TempFile gives each test its own file in the temp folder so tests do not share report or
 * import files. ImportPoints bundles the import dialog steps used by several linework tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;
using Autodesk.Civil.ApplicationServices;
using Autodesk.Civil.DatabaseServices;
using Xunit;
using Application = System.Windows.Forms.Application;
using MenuItem = Autodesk.AutoCAD.Windows.MenuItem;

namespace VelveLor.Tests
{
    public class PointDialogTests
    {
        /// <summary>
        /// Adds a point at easting e and northing n and returns it opened, so later asserts read
        /// its current values.
        /// </summary>
        private static CogoPoint Point(double e, double n, double z, string desc)
        {
            return Open<CogoPoint>(CivilApplication.ActiveDocument.CogoPoints.Add(new Point3d(e, n, z), desc, true));
        }

        /// <summary>The live object (the stand-in's objects stay live after their transaction).</summary>
        private static T Open<T>(ObjectId id) where T : DBObject
        {
            using (Transaction tr = id.Database.TransactionManager.StartTransaction())
            {
                var o = (T)tr.GetObject(id, OpenMode.ForWrite);
                tr.Commit();
                return o;
            }
        }

        private static string H(DBObject o) => o.ObjectId.Handle.ToString();

        /// <summary>
        /// The GUID keeps file names unique between tests and runs, so a file left from an earlier
        /// run cannot be read by mistake.
        /// </summary>
        private static string TempFile(string name) => Path.Combine(Path.GetTempPath(), "velvelor-p2-" + Guid.NewGuid() + "-" + name);

        /// <summary>Clicks OK of a stakeout dialog whose text report is opened with the shell afterwards.</summary>
        private static void ClickOkOpeningReport(Form form)
        {
            // The report is written, then handed to the desktop's opener (Process.Start with the shell),
            // which this machine does not have.
            try { Cad.Click(form, "BtnOK"); }
            catch (System.ComponentModel.Win32Exception) { form.Close(); }
        }

        [Fact]
        public void P9_PointToSurfaceAddsEachPickedPoint()
        {
            Document doc = Cad.NewDrawing();
            ObjectId surfaceId = TinSurface.Create(doc.Database, "EG");
            var surface = Open<TinSurface>(surfaceId);
            surface.AddVertices(new Point3dCollection(new[] { new Point3d(0, 0, 0), new Point3d(100, 0, 0), new Point3d(0, 100, 0) }));
            // (60,60) lies outside the first triangle (x + y = 120 > 100), so the surface has no
            // elevation there yet.
            Assert.Throws<ArgumentException>(() => surface.FindElevationAtXY(60, 60));

            // Pick the surface, add two points, then give an empty answer to stop adding.
            string output = Cad.Run(Commands.GARDERA_PointToSurface, H(surface), "150,150,60", "-50,-50,-30", "");

            Assert.Contains("Surface \"EG\" selected", output);
            // With (150,150,60) added, (60,60) lies 20 of the 200 units from the edge x + y = 100
            // (z 0) toward x + y = 300 (z 60): 0.1 × 60 = 6.
            Assert.Equal(6, surface.FindElevationAtXY(60, 60), 9);
            // (-20,-25) falls in the triangle with (0,0,0), (100,0,0) and (-50,-50,-30). That
            // plane is z = 0.6·y, giving -15.
            Assert.Equal(-15, surface.FindElevationAtXY(-20, -25), 9);
        }

        [Fact]
        public void P10_StakeoutRadialPreviewsAndDrawsTable()
        {
            Document doc = Cad.NewDrawing();
            CogoPoint setup = Point(1000, 1000, 100, "STN"), back = Point(1000, 1100, 101, "BS");
            Point(1100, 1000, 102.5, "IP"); Point(900, 1000, 99, "MH"); Point(1100, 1100, 98, "TREE");
            Cad.OnDialog<FrmStakeoutPointsRadial>(f =>
            {
                Cad.Click(f, "BtnPickSetup");
                Cad.Click(f, "BtnPickBacksight");
                Cad.Find<RadioButton>(f, "OptPointRange").Checked = true;
                // The first preview has an empty range and gives the first message; "3-6" gives
                // the second; "3-5" succeeds.
                Cad.Click(f, "BtnPreview");
                Cad.Find<TextBox>(f, "TxtPointRange").Text = "3-6";
                Cad.Click(f, "BtnPreview");
                Cad.Find<TextBox>(f, "TxtPointRange").Text = "3-5";
                Cad.Click(f, "BtnPreview");
                Cad.Find<RadioButton>(f, "OptDrawTable").Checked = true;
                Cad.Click(f, "BtnOK");
            });

            // The answers feed the setup pick, the backsight pick and the table's insertion point,
            // in that order.
            Cad.Run(Commands.GARDERA_StakePointsRadial, H(setup), H(back), "0,0");

            Assert.Equal(new[] { "Please enter a valid Point Range.", "Point 6 does not exist." }, Cad.Messages);
            Table table = Cad.ModelSpace<Table>(doc.Database).Single();
            Assert.Equal("Stakeout Report - Setup : 1 Backsight : 2", table.Cells[0, 0].TextString);
            string[] Row(int r) => Enumerable.Range(0, 7).Select(c => table.Cells[r, c].TextString).ToArray();
            // The backsight is due north of the setup, so the point 100 east reads as 90° at
            // distance 100. Northing (Y) comes before easting (X).
            Assert.Equal(new[] { "3", "90.0000", "100.000", "1,000.0000", "1,100.0000", "102.50", "IP" }, Row(2));
            Assert.Equal(new[] { "4", "270.0000", "100.000" }, Row(3).Take(3));
            // Point 5 at (1100,1100) is northeast: 45° and √(100² + 100²) = 141.421.
            Assert.Equal(new[] { "5", "45.0000", "141.421" }, Row(4).Take(3));
        }

        [Fact]
        public void P10_PickedBacksightAzimuthIsWrittenInTheChosenDmsUnits()
        {
            Cad.NewDrawing();
            CogoPoint setup = Point(0, 0, 0, "STN");
            Point(100, 0, 0, "IP");
            string azimuth = null, angle = null;
            Cad.OnDialog<FrmStakeoutPointsRadial>(f =>
            {
                Cad.Click(f, "BtnPickSetup");
                // The backsight is typed as point 2, due east at azimuth 90°.
                Cad.Find<TextBox>(f, "TxtBacksightPoint").Text = "2";
                Cad.Find<RadioButton>(f, "OptAzimuth").Checked = true;
                Cad.Click(f, "BtnPickAzimuth");
                // Picking the setup again in azimuth mode keeps the azimuth, not the one to point 2.
                Cad.Click(f, "BtnPickSetup");
                azimuth = Cad.Find<TextBox>(f, "TxtAzimuth").Text;
                Cad.Find<RadioButton>(f, "OptPointRange").Checked = true;
                Cad.Find<TextBox>(f, "TxtPointRange").Text = "2";
                Cad.Click(f, "BtnPreview");
                // The preview angle is point 2's azimuth less the backsight azimuth: 90 − 45.5 =
                // 44.5°, 44°30'00" or "44.3000".
                angle = (string)Cad.Find<DataGridView>(f, "DgvPreview").Rows[0].Cells[1].Value;
                Cad.Click(f, "BtnCancel");
            });

            // 44.5 degrees from the X axis is the azimuth 45.5 degrees, 45°30'00" in DD.MMSS.
            Cad.Run(Commands.GARDERA_StakePointsRadial, H(setup), "44.5", H(setup));

            Assert.Equal("45.3000", azimuth);
            Assert.Equal("44.3000", angle);
        }

        [Fact]
        public void P11_StakeoutConsecutiveReportHeadsEveryColumn()
        {
            Cad.NewDrawing();
            Point(0, 0, 10, "A"); Point(0, 100, 11, "B"); Point(100, 100, 12, "C"); Point(100, 200, 13, "D");
            string file = TempFile("consec.txt");
            Cad.OnDialog<FrmStakeoutPointsConsec>(f =>
            {
                Cad.Find<RadioButton>(f, "OptPointRange").Checked = true;
                // The four ranges give an invalid-range message, a too-few-points message, a
                // missing point 5 message, and then a preview of 1-4.
                foreach (string range in new[] { "", "1", "1-5", "1-4" })
                {
                    Cad.Find<TextBox>(f, "TxtPointRange").Text = range;
                    Cad.Click(f, "BtnPreview");
                }
                Cad.OnFileDialog(file);
                ClickOkOpeningReport(f);
            });

            Cad.Run(Commands.GARDERA_StakePointsConsec);

            Assert.Equal(new[] { "Please enter a valid Point Range.", "Please select at least two points.", "Point 5 does not exist." }, Cad.Messages);
            string[] lines = File.ReadAllLines(file);
            // The header is on the sixth line of the report; the lines before it are not checked.
            string[] header = lines[5].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(new[] { "BS", "Point", "Angle-Right", "Distance", "FS", "Northing", "Easting", "Elevation", "Description" }, header);
            // At point 2 the backsight to 1 is south (azimuth 180) and the foresight to 3 is east
            // (90), so the angle right is 90 − 180 + 360 = 270. At 3, from west (270) to north
            // (360) is 90. The first row uses point 1 as its own backsight.
            Assert.Equal(new[]
            {
                "1 1 0.0000 100.000 2 0.0000 0.0000 10.00 A",
                "1 2 270.0000 100.000 3 100.0000 0.0000 11.00 B",
                "2 3 90.0000 100.000 4 100.0000 100.0000 12.00 C",
            }, lines.Skip(6));
        }

        [Fact]
        public void P12_P13_LabelPositionsExportedAndImportedBack()
        {
            Cad.NewDrawing();
            CogoPoint p1 = Point(10, 20, 1, "A"), p2 = Point(30, 40, 2, "B"), p3 = Point(50, 60, 3, "C");
            // Only p1's label is moved and turned, and p3's label and marker are turned, so p2
            // keeps default values.
            p1.LabelLocation = new Point3d(12.5, 21.25, 1);
            p1.LabelRotation = 0.5;
            p3.LabelRotation = 0.75;
            p3.MarkerRotation = 1.25;
            string file = TempFile("labels.txt");
            Cad.OnDialog<FrmExportPointLabelPositions>(f =>
            {
                Cad.OnFileDialog(file);
                Cad.Click(f, "BtnBrowse");
                // The first export writes the file with the default options; the next two are made
                // to fail and must write nothing.
                Cad.Click(f, "BtnExport");
                // With no group chosen, or no point picked, nothing is exported.
                Cad.Find<RadioButton>(f, "OptPointGroup").Checked = true;
                Cad.Click(f, "BtnExport");
                Cad.Find<RadioButton>(f, "OptSelection").Checked = true;
                Cad.Click(f, "BtnExport");
                Cad.Click(f, "BtnCancel");
            });

            Cad.Run(Commands.GARDERA_ExportPointLabels);

            // By default only labels that were dragged or turned are written.
            Assert.Equal(new[] { "1|12.5|21.25|0.5|0", "3|50|60|0.75|1.25" }, File.ReadAllLines(file));
            Assert.Equal(new[] { "The points have been successfully exported!", "Please select a Point Group", "Please select the points to export" }, Cad.Messages);

            p1.LabelLocation = new Point3d(90, 90, 1);
            p1.LabelRotation = p3.LabelRotation = p3.MarkerRotation = 0;
            p2.LabelLocation = new Point3d(7, 7, 2);
            // Point 9 does not exist; its row must be counted as not found rather than stop the
            // import.
            File.AppendAllText(file, "9|1|2|0|0" + Environment.NewLine);
            Cad.OnDialog<FrmImportPointLabelPositions>(f =>
            {
                Cad.OnFileDialog(file);
                Cad.Click(f, "BtnBrowse");
                Cad.Click(f, "BtnImport");
            });

            string output = Cad.Run(Commands.GARDERA_ImportPointLabels);

            Assert.Contains("2 point labels imported, 1 point numbers not found", output);
            Assert.Equal(new Point3d(12.5, 21.25, 1), p1.LabelLocation);
            Assert.Equal(0.5, p1.LabelRotation);
            Assert.Equal(new[] { 0.75, 1.25 }, new[] { p3.LabelRotation, p3.MarkerRotation });
            // p2 has no row in the file, so its moved label must stay where it was put.
            Assert.Equal(new Point3d(7, 7, 2), p2.LabelLocation);
        }

        /// <summary>
        /// The callback runs after the file is chosen and before the format index is set, so
        /// options it sets are in place before the format is applied and OK is clicked.
        /// </summary>
        private static void ImportPoints(string text, Action<Form> beforeFormat, int format)
        {
            string file = TempFile("points.txt");
            File.WriteAllText(file, text);
            Cad.OnDialog<FrmImportPoints>(f =>
            {
                Cad.OnFileDialog(file);
                Cad.Click(f, "BtnBrowse");
                beforeFormat(f);
                Cad.Find<ComboBox>(f, "CmbFileFormat").SelectedIndex = format;
                Cad.Click(f, "BtnOK");
            });
            Cad.Run(Commands.LineworkPro);
        }

        [Fact]
        public void P14_LineworkProImportsCogoPointsAndDrawsCodedLinework()
        {
            Document doc = Cad.NewDrawing();

            // Format 0 reads number, northing, easting, elevation, description: "3,10,20,10.5"
            // puts point 3 at X 20, Y 10.
            ImportPoints("1,0,0,10,EP B\n2,0,10,10,EP BC\n3,10,20,10.5,EP\n4,0,30,10,EP E\n5,50,50,12,TREE\n", f => { }, 0);

            Assert.Contains("The points have been imported successfully", Cad.Messages);
            var points = Cad.ModelSpace<CogoPoint>(doc.Database);
            Assert.Equal(new uint[] { 1, 2, 3, 4, 5 }, points.Select(p => p.PointNumber));
            Assert.Equal(new Point3d(20, 10, 10.5), points[2].Location);
            Assert.Equal("TREE", points[4].RawDescription);
            // B starts the figure, BC makes the next point an arc's middle point, E ends it; TREE draws nothing.
            Polyline figure = Cad.ModelSpace<Polyline>(doc.Database).Single();
            // The arc's middle point (20,10) is not a vertex: only (0,0), (10,0) and (30,0) are.
            Assert.Equal(3, figure.NumberOfVertices);
            Assert.Equal(new Point2d(10, 0), figure.GetPoint2dAt(1));
            // A bulge of -1 is a clockwise half circle from (10,0) over (20,10) to (30,0). Its
            // radius is 10, so the length is 10 for the line plus 10π for the arc.
            Assert.Equal(-1, figure.GetBulgeAt(1), 9);
            Assert.Equal(new Point2d(30, 0), figure.GetPoint2dAt(2));
            Assert.Equal(10 + 10 * Math.PI, figure.Length, 6);
        }

        [Fact]
        public void P14_LineworkProNumbersUnnumberedRowsAndInsertsPointBlocks()
        {
            Document doc = Cad.NewDrawing();

            // Format 3 reads easting, northing, elevation and description, with a header line on
            // top.
            ImportPoints("E,N,Z,DESC\n500,600,7.25,HYD\n510,620,8,MH\n", f =>
            {
                Cad.Find<RadioButton>(f, "OptPointBlocks").Checked = true;
                Cad.Find<TextBox>(f, "TxtStartingPointNumber").Text = "100";
            }, 3);

            Assert.Empty(Cad.ModelSpace<CogoPoint>(doc.Database));
            var blocks = Cad.ModelSpace<BlockReference>(doc.Database);
            // The blocks are placed at Z 0; the elevation appears only in the ELEVLBL attribute.
            Assert.Equal(new[] { new Point3d(500, 600, 0), new Point3d(510, 620, 0) }, blocks.Select(b => b.Position));
            Assert.All(blocks, b => Assert.Equal("COGO_POINT", b.Name));
            Assert.All(blocks, b => Assert.Equal("COGO_POINTS", b.Layer));
            // The numbering counts every line of the file from the starting number, the header line too.
            var attributes = blocks[0].AttributeCollection.Cast<ObjectId>().Select(id => Open<AttributeReference>(id)).ToDictionary(a => a.Tag, a => a.TextString);
            // The header line takes number 100, so the first data row is 101.
            Assert.Equal(new[] { "101", "7.25", "HYD" }, new[] { attributes["NUMLBL"], attributes["ELEVLBL"], attributes["DESCLBL"] });
            Assert.Equal("102", Open<AttributeReference>(blocks[1].AttributeCollection.Cast<ObjectId>().First()).TextString);
        }

        [Fact]
        public void P14_LineworkProRetriesAfterAFailedImportWithTheFileReread()
        {
            Document doc = Cad.NewDrawing();
            string empty = TempFile("empty.txt"), file = TempFile("spaced.txt");
            File.WriteAllText(empty, "");
            // Space-delimited, descriptions with their codes; the curve's three points are on one line.
            File.WriteAllText(file, "0 0 10 EP B\n0 10 10 EP BC\n0 20 10 EP\n0 30 10 EP E\n");
            Cad.OnDialog<FrmImportPoints>(f =>
            {
                Cad.OnFileDialog(empty);
                // The empty file is browsed first, then replaced by the real one, so only the last
                // chosen file may be read.
                Cad.Click(f, "BtnBrowse");
                Cad.OnFileDialog(file);
                Cad.Click(f, "BtnBrowse");
                Cad.Find<ComboBox>(f, "CmbFileFormat").SelectedIndex = 2;
                Cad.Click(f, "BtnOK");
                // The file is mended while the dialog stays open, and a new starting number re-reads it.
                File.WriteAllText(file, "0 0 10 EP B\n0 10 10 EP BC\n10 20 10 EP\n0 30 10 EP E\n");
                Cad.Find<TextBox>(f, "TxtStartingPointNumber").Text = "100";
                Cad.Click(f, "BtnOK");
                f.Close();
            });

            Cad.Run(Commands.LineworkPro);

            Assert.Equal(new[] { "An error has occurred imported the points", "The points have been imported successfully" }, Cad.Messages);
            var points = Cad.ModelSpace<CogoPoint>(doc.Database);
            // The retry numbers from the new start, 100, for the four rows, since this file has no
            // header line.
            Assert.Equal(new uint[] { 100, 101, 102, 103 }, points.Select(p => p.PointNumber));
            Assert.Equal("EP B", points[0].RawDescription);
            Polyline figure = Cad.ModelSpace<Polyline>(doc.Database).Single();
            Assert.Equal(3, figure.NumberOfVertices);
            Assert.Equal(10 + 10 * Math.PI, figure.Length, 6);
        }

        [Fact]
        public void P15_PointRotatorTurnsTheMarkersOfChosenPoints()
        {
            Cad.NewDrawing();
            CogoPoint p1 = Point(0, 0, 0, "A"), p2 = Point(10, 0, 0, "B"), p3 = Point(20, 0, 0, "C");
            p2.MarkerRotation = Math.PI / 2;
            Cad.OnDialog<FrmPointRotatorPro>(f =>
            {
                // The points picked here are the two handles given to the run below, so p3 must
                // stay untouched.
                Cad.Click(f, "BtnSelectPoints");
                Cad.Find<TextBox>(f, "TxtAngle").Text = "30";
                Cad.Find<CheckBox>(f, "ChkRotateLabels").Checked = false;
                Cad.Click(f, "BtnOK");
            });

            string output = Cad.Run(Commands.GARDERA_PointRotator, H(p1) + " " + H(p2));

            Assert.Contains("2 points rotated by 30 degrees", output);
            Assert.Equal(Math.PI / 6, p1.MarkerRotation, 12);
            // The 30° is added to the existing rotation: π/2 + π/6 = 2π/3.
            Assert.Equal(Math.PI * 2 / 3, p2.MarkerRotation, 12);
            // With label rotation unchecked, labels keep 0.
            Assert.Equal(new double[] { 0, 0, 0 }, new[] { p1.LabelRotation, p2.LabelRotation, p3.MarkerRotation });
        }

        [Fact]
        public void P16_MakePointGroupMatchingFromThePointContextMenu()
        {
            Document doc = Cad.NewDrawing();
            CivilDocument civil = CivilApplication.ActiveDocument;
            // Points are numbered in creation order: p1 is 1 (TREE), p3 is 2 (POLE), and the
            // unnamed point is 3 (TREE).
            CogoPoint p1 = Point(0, 0, 0, "TREE"), p3 = Point(9, 9, 0, "POLE");
            Point(5, 5, 0, "TREE");
            ObjectId treeStyle = civil.Styles.PointStyles.Add("Tree");
            civil.Styles.LabelStyles.PointLabelStyles.LabelStyles.Add("Elevation Only");
            // The host loads the add-in once per process; another test may have done it already.
            RXClass pointClass = RXObject.GetClass(typeof(CogoPoint));
            if (!Autodesk.AutoCAD.ApplicationServices.Application.GetObjectContextMenuExtensions(pointClass).Any())
                new MnuCommands().Initialize();
            // The last extension is taken because it is the one this add-in added most recently.
            ContextMenuExtension menu = Autodesk.AutoCAD.ApplicationServices.Application.GetObjectContextMenuExtensions(pointClass).Last();
            MenuItem item = menu.MenuItems[0];

            doc.Editor.SetImpliedSelection(new[] { p1.ObjectId, p3.ObjectId });
            menu.RaisePopup();
            // Two points with different descriptions must leave the menu item disabled.
            Assert.False(item.Enabled);

            doc.Editor.SetImpliedSelection(new[] { p1.ObjectId });
            Cad.OnDialog<FrmPointStyleLabelStyle>(f =>
            {
                Cad.Find<ComboBox>(f, "CmbPointStyle").SelectedItem = "Tree";
                Cad.Click(f, "BtnOK");
            });
            // The popup is raised again with only a TREE point selected, which enables the item
            // before it is clicked.
            Cad.Run(() => { menu.RaisePopup(); item.PerformClick(); });

            PointGroup group = Open<PointGroup>(civil.PointGroups["TREE"]);
            // The group is named after the description and matches both TREE points, 1 and 3, not
            // only the selected one.
            Assert.Equal(new uint[] { 1, 3 }, group.GetPointNumbers());
            Assert.Equal(treeStyle, group.PointStyleId);
            // Only a point style was chosen in the dialog, so no label style is set even though
            // one exists.
            Assert.True(group.PointLabelStyleId.IsNull);
        }
    }
}
