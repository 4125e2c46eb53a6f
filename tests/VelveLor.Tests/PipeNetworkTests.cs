/*
 * Tests for the pipe-network commands: clash finding, export and import, slope adjustment, and
 * setting structure rims to a surface. Each test builds a fresh drawing with networks made through
 * the Civil API. It then queues handlers with Cad.OnDialog, Cad.OnFileDialog or OnForm, and only
 * then calls Cad.Run, so the handlers are waiting when the command opens its forms. Afterwards it
 * checks the command output, Cad.Messages, the entities left in model space and any written file.
 * The private helpers reach controls either by Name or, for forms whose buttons have none, through
 * their private fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Civil.ApplicationServices;
using Autodesk.Civil.DatabaseServices;
using Autodesk.Civil.DatabaseServices.Styles;
using Xunit;
using Application = System.Windows.Forms.Application;

namespace VelveLor.Tests
{
    public class PipeNetworkTests
    {
        // ------------------------------------------------ helpers ------------------------------------------------

        /// <summary>A network of straight pipes: (name, size name, start, end); its parts list is the drawing's first.</summary>
        private static ObjectId AddNetwork(Database db, string name, params (string Name, string Size, Point3d A, Point3d B)[] pipes)
        {
            CivilDocument civ = CivilApplication.ActiveDocument;
            ObjectId netId = Network.Create(civ, ref name);
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // The network is opened for write so pipes can be added to it; with no pipes given
                // it is committed empty, as the import test does for "Other".
                var net = (Network)tr.GetObject(netId, OpenMode.ForWrite);
                foreach (var p in pipes)
                {
                    // The parts list is read inside the loop, and the first pipe-domain family is
                    // used for every pipe, so each size name passed in must exist in that family
                    // or the indexer on the next lines fails.
                    var list = (PartsList)tr.GetObject(net.PartsListId, OpenMode.ForRead);
                    ObjectId famId = list.GetPartFamilyIdsByDomain(DomainType.Pipe)[0];
                    var fam = (PartFamily)tr.GetObject(famId, OpenMode.ForRead);
                    ObjectId pipeId = ObjectId.Null;
                    // AddLinePipe returns the new pipe through pipeId; the name can only be set
                    // after that, on a second write-open of the pipe.
                    net.AddLinePipe(famId, fam[p.Size], new LineSegment3d(p.A, p.B), ref pipeId, false);
                    ((Pipe)tr.GetObject(pipeId, OpenMode.ForWrite)).Name = p.Name;
                }
                tr.Commit();
            }
            return netId;
        }

        /// <summary>
        /// Single throws when no pipe or several pipes carry the name, so the lookup also checks
        /// that import did not duplicate a pipe.
        /// </summary>
        private static Pipe PipeNamed(Database db, string name) => Cad.ModelSpace<Pipe>(db).Single(p => p.Name == name);

        /// <summary>
        /// Pre-order walk: each child comes before its own descendants, which lets plain forms
        /// built without field names be searched by control type and text.
        /// </summary>
        private static IEnumerable<Control> Descendants(Control c)
            => c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(Descendants(k)));

        /// <summary>Clicks a button of a form that gives its buttons no Name.</summary>
        private static void ClickField(Form form, string field) => Field<Button>(form, field).PerformClick();

        /// <summary>
        /// Type.GetField returns null for a missing field, so a wrong field name fails here with a
        /// NullReferenceException, and a wrong T fails at the cast.
        /// </summary>
        private static T Field<T>(Form form, string field) => (T)form.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        /// <summary>
        /// A "N"-format GUID gives each call its own file name, so tests and theory cases never
        /// share an export file.
        /// </summary>
        private static string TempFile(string ext) => Path.Combine(Path.GetTempPath(), "velvelor-n-" + Guid.NewGuid().ToString("N") + "." + ext);

        // ------------------------------------------------ N1 ------------------------------------------------

        /// <summary>Answers the interference dialog: all networks, clearance 0.5, Find Collisions.</summary>
        private static void FindCollisionsOfAllNetworks() => Cad.OnDialog<FrmPipeInterference>(f =>
        {
            Cad.Click(f, "btn_selectAll");
            Cad.Find<TextBox>(f, "txt_ClearanceDistance").Text = "0.5";
            Cad.Click(f, "btn_execute");
        });

        /// <summary>The results grid's rows, each as the given cells joined by "/", joined by ";".</summary>
        private static string ResultRows(Form f, params int[] cells) => string.Join(";", Field<DataGridView>(f, "dgv_results").Rows
            .Cast<DataGridViewRow>().Select(r => string.Join("/", cells.Select(c => r.Cells[c].Value))));

        [Fact]
        public void N1_PipeInterferenceFindsClashesDrawsMarkersTableAndCsv()
        {
            Database db = Cad.NewDrawing().Database;
            // Storm main at z 10 (300 mm: outer 0.36); Sewer pipes cross it 0.6 and 0.1 above (450 mm: outer 0.54).
            AddNetwork(db, "Storm", ("S1", "300 mm Concrete Pipe", new Point3d(0, 0, 10), new Point3d(20, 0, 10)),
                                    ("S2", "300 mm Concrete Pipe", new Point3d(0, 50, 10), new Point3d(20, 50, 10)));
            // With outer radii 0.18 and 0.27, the pipes need 0.45 between axes to touch. W2's 0.1
            // overlaps S1 (Critical), while W1's 0.6 clears the pipes but falls inside 0.45 plus
            // the 0.5 clearance (High).
            AddNetwork(db, "Sewer", ("W1", "450 mm Concrete Pipe", new Point3d(10, -10, 10.6), new Point3d(10, 10, 10.6)),
                                    ("W2", "450 mm Concrete Pipe", new Point3d(15, -10, 10.1), new Point3d(15, 10, 10.1)));
            string csv = TempFile("csv");
            string grid = null;
            // The interference form opens first and the results form second; both handlers must be
            // queued before Cad.Run starts the command.
            FindCollisionsOfAllNetworks();
            Cad.OnDialog<FrmPipeInterferenceResults>(f =>
            {
                // Columns 2, 5 and 9 hold the two pipe names and the severity, as the assertion
                // below reads them.
                grid = ResultRows(f, 2, 5, 9);
                // The table is drawn before the markers, and its position is taken from the
                // extents of the pipes; the markers lie inside those extents anyway.
                ClickField(f, "btn_createTable");
                ClickField(f, "btn_drawMarkers");
                // The path is queued for the save dialog that the export button opens.
                Cad.OnFileDialog(csv);
                ClickField(f, "btn_export");
                ClickField(f, "btn_close");
            });
            string output = Cad.Run(Commands.GARDERA_PipeInterference, "");

            // Four pipes are analysed, but S2 at y 50 lies 40 from the sewer pipes, which span y
            // -10 to 10, so only two clashes remain.
            Assert.Contains("Found 4 pipes to analyze", output);
            Assert.Contains("Detected 2 interference(s)", output);
            Assert.Equal("S1/W2/Critical;S1/W1/High", grid);
            // Markers at the closest points on the Storm main, red for critical, yellow for high.
            List<Circle> markers = Cad.ModelSpace<Circle>(db);
            // The table's left edge follows from the pipes' largest X, 20, plus 10, which is 30;
            // its top follows from S2's Y of 50.
            Assert.Equal(new[] { "15,0,10 1", "10,0,10 2" }, markers.OrderByDescending(c => c.Center.X)
                .Select(c => $"{c.Center.X:0.###},{c.Center.Y:0.###},{c.Center.Z:0.###} {c.ColorIndex}"));
            // The marker radius is 0.75 of the pair's summed outer radii: 0.45 × 0.75 = 0.3375.
            Assert.All(markers, c => Assert.Equal(0.45 * 0.75, c.Radius, 6));
            List<string> texts = Cad.ModelSpace<DBText>(db).Select(t => t.TextString).ToList();
            Assert.Contains("Pipe Interference Table", texts);
            // Enter: the table's top left corner is 10 right of the drawing's extents (the pipes), at their top.
            Assert.Equal(new Point3d(30 + 27, 50 - 1.8, 0), Cad.ModelSpace<DBText>(db).Single(t => t.TextString == "Pipe Interference Table").AlignmentPoint);
            // These are the amounts by which each pair falls short of 0.45 + 0.5: 0.95 − 0.1 =
            // 0.85 and 0.95 − 0.6 = 0.35.
            Assert.Contains("0.85", texts);
            Assert.Contains("0.35", texts);
            Assert.Contains("Markers drawn for 2 interference(s).", Cad.Messages);
            Assert.Contains("Table created with 2 row(s).", Cad.Messages);
            // lines[0] is the header, so the clashes start at index 1, in the same Critical-first
            // order as the grid.
            string[] lines = File.ReadAllLines(csv);
            Assert.Equal("1,Storm,S1,10.00,Sewer,W2,10.10,0.100,0.850,Critical", lines[1]);
            Assert.Equal("2,Storm,S1,10.00,Sewer,W1,10.60,0.600,0.350,High", lines[2]);
            File.Delete(csv);
        }

        [Fact]
        public void N1_ParallelPipesAndNearestPointsAtAPipeEndAreFound()
        {
            Database db = Cad.NewDrawing().Database;
            // S1 and WA run side by side 0.6 apart; S2 and WB come nearest (about 0.352) by S2's end.
            AddNetwork(db, "Storm", ("S1", "300 mm Concrete Pipe", new Point3d(0, 0, 10), new Point3d(20, 0, 10)),
                                    ("S2", "300 mm Concrete Pipe", new Point3d(19, 4, 10), new Point3d(10, 16, 10)));
            // Both networks use 300 mm pipes, so touching needs 0.36 and the full limit with
            // clearance is 0.86. The 0.6 gap between S1 and WA gives 0.86 − 0.6 = 0.26.
            ObjectId waterId = AddNetwork(db, "Water", ("WA", "300 mm Concrete Pipe", new Point3d(5, 0.6, 10), new Point3d(15, 0.6, 10)),
                                                       ("WB", "300 mm Concrete Pipe", new Point3d(8, 19, 10), new Point3d(11, 14, 10.5)));
            string grid = null;
            FindCollisionsOfAllNetworks();
            Cad.OnDialog<FrmPipeInterferenceResults>(f =>
            {
                // Cells 7 and 8 add the centre distance and the shortfall to the names and
                // severity.
                grid = ResultRows(f, 2, 5, 7, 8, 9);
                ClickField(f, "btn_close");
            });
            string output = Cad.Run(Commands.GARDERA_PipeInterference, "");

            Assert.Contains("Detected 2 interference(s)", output);
            // 0.352 is under 0.36, so the S2/WB pair overlaps (Critical), with 0.86 − 0.352 =
            // 0.508.
            Assert.Equal("S2/WB/0.352/0.508/Critical;S1/WA/0.600/0.260/High", grid);

            // One network read alone: its clash table gives each pipe's lower end elevation.
            var doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            // Only the Water pipes are read, so the clash search below pairs WA with WB alone.
            List<VelveLor.Pipes.PipeData> water = VelveLor.Pipes.PipeCollisionService.GetAllPipesOfNetwork(CivilApplication.ActiveDocument, db, doc.Editor, waterId);
            // WA and WB come about 13.4 apart, at WB's raised end, so they are only paired because
            // 20 is passed as the second argument. The table goes at (100, 0, 0), away from the
            // pipes.
            VelveLor.Pipes.PipeCollisionService.DrawInterferenceTable(VelveLor.Pipes.PipeCollisionService.FindPipeCollisions(water, 20, true, doc.Editor), db, doc.Editor, new Point3d(100, 0, 0));
            List<string> texts = Cad.ModelSpace<DBText>(db).Select(t => t.TextString).ToList();
            // WA lies flat at 10, and WB's lower end is also at 10 even though it rises to 10.5,
            // so both labels read 10.00.
            Assert.Contains("Top 10.00", texts);
            Assert.Contains("Bottom 10.00", texts);
        }

        // ------------------------------------------------ N2 ------------------------------------------------

        /// <summary>The family's description is not its name: the file must carry the name import looks up.</summary>
        private static void DescribeConcretePipe(Database db)
        {
            // The edit goes to the first parts list in the drawing's set, and it must be committed
            // before networks are made or exported.
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var list = (PartsList)tr.GetObject(CivilApplication.ActiveDocument.Styles.PartsListSet[0], OpenMode.ForRead);
                ((PartFamily)tr.GetObject(list["Concrete Pipe"], OpenMode.ForWrite)).Description = "Reinforced concrete, circular";
                tr.Commit();
            }
        }

        /// <summary>Exports the Storm network of a drawing and imports the file onto another drawing.</summary>
        [Theory]
        [InlineData("rdo_Excel", "xlsx")]
        [InlineData("rdo_TXT", "txt")]
        public void N2_ExportedFileImportsBackOntoADrawing(string fileType, string ext)
        {
            string file = TempFile(ext);
            Database a = Cad.NewDrawing().Database;
            // The description is set before the network exists, so the export sees a family whose
            // description differs from its name.
            DescribeConcretePipe(a);
            AddNetwork(a, "Storm", ("P1", "450 mm Concrete Pipe", new Point3d(0, 0, 10), new Point3d(30, 40, 9.5)),
                                   ("P2", "600 mm Concrete Pipe", new Point3d(30, 40, 9.5), new Point3d(60, 40, 9.2)));
            Cad.OnDialog<FrmImpExpPipes>(f =>
            {
                Cad.Find<RadioButton>(f, fileType).Checked = true;
                Cad.OnFileDialog(file);
                Cad.Click(f, "btn_Export");
                Cad.Click(f, "btn_Close");
            });
            Cad.Run(Commands.GARDERA_ImpExpPipes);
            Assert.Contains(Cad.Messages, m => m.StartsWith("Export completed.") && m.Contains("2 pipe(s) exported"));
            // The catalogue sheet's first data row must give the family by name, not by
            // description.
            if (ext == "xlsx")
                using (var wb = new ClosedXML.Excel.XLWorkbook(file))
                    Assert.Equal("Concrete Pipe|300 mm Concrete Pipe", wb.Worksheet("Catalogo_Partes").Cell(2, 1).GetString() + "|" + wb.Worksheet("Catalogo_Partes").Cell(2, 2).GetString());

            // The other drawing: a first network with its own parts list, then Storm holding an older P1.
            Database b = Cad.NewDrawing().Database;
            CivilDocument civ = CivilApplication.ActiveDocument;
            DescribeConcretePipe(b);
            // The second drawing gets a PVC list, so the first network in it need not use the list
            // that holds Concrete Pipe.
            ObjectId pvcList = civ.Styles.PartsListSet.Add("PVC");
            using (Transaction tr = b.TransactionManager.StartTransaction())
            {
                var list = (PartsList)tr.GetObject(pvcList, OpenMode.ForWrite);
                ((PartFamily)tr.GetObject(list.AddPartFamily("PVC Pipe", DomainType.Pipe, "Pipe"), OpenMode.ForWrite)).AddPartSize("200 mm PVC", 0.2, 0.22);
                tr.Commit();
            }
            // "Other" is created empty and then switched to the PVC list; it stays without pipes,
            // which the final count relies on.
            ObjectId other = AddNetwork(b, "Other");
            using (Transaction tr = b.TransactionManager.StartTransaction())
            {
                ((Network)tr.GetObject(other, OpenMode.ForWrite)).PartsListId = pvcList;
                tr.Commit();
            }
            // P1 already exists with other coordinates, so import must update it by name rather
            // than add a second P1.
            AddNetwork(b, "Storm", ("P1", "450 mm Concrete Pipe", new Point3d(5, 5, 12), new Point3d(35, 45, 11)));
            List<string> families = null;
            Cad.OnDialog<FrmImpExpPipes>(f =>
            {
                Cad.Find<RadioButton>(f, fileType).Checked = true;
                Cad.OnFileDialog(file);
                // Browse loads the file queued above, which fills the network and part combo boxes
                // used next.
                Cad.Click(f, "btn_Browse");
                Cad.Find<ComboBox>(f, "cmb_Network").SelectedItem = "Storm";
                ComboBox fam = Cad.Find<ComboBox>(f, "cmb_PartFamily");
                families = fam.Items.Cast<object>().Select(o => o.ToString()).ToList();
                // The first family and size become the default part for rows without one. P2 names
                // its own part in the file, so it must not take this default.
                fam.SelectedIndex = 0;
                Cad.Find<ComboBox>(f, "cmb_PartSize").SelectedIndex = 0;
                Cad.Click(f, "btn_Import");
                Cad.Click(f, "btn_Close");
            });
            string output = Cad.Run(Commands.GARDERA_ImpExpPipes);

            // Only Storm's family, shown by its description, is offered; the PVC family of the
            // other list is absent.
            Assert.Equal(new[] { "Reinforced concrete, circular" }, families);
            Assert.DoesNotContain(Cad.Messages, m => m.Contains("were not found"));
            Assert.Contains("Import completed: 1 updated, 1 created, 0 not found.", output);
            Pipe p1 = PipeNamed(b, "P1"), p2 = PipeNamed(b, "P2");
            // The file's coordinates replace the old ones (5,5,12)-(35,45,11) of P1.
            Assert.Equal(new Point3d(0, 0, 10), p1.StartPoint);
            Assert.Equal(new Point3d(30, 40, 9.5), p1.EndPoint);
            Assert.Equal(new Point3d(30, 40, 9.5), p2.StartPoint);
            Assert.Equal(new Point3d(60, 40, 9.2), p2.EndPoint);
            // P2 is made of the family and size in the file, not of the default part (300 mm).
            Assert.Equal("Concrete Pipe", p2.PartFamilyName);
            Assert.Equal("600 mm Concrete Pipe", p2.PartSizeName);
            // The 600 mm size's outer diameter shows that the part really came from the file's
            // size name.
            Assert.Equal(0.72, p2.OuterDiameterOrWidth, 6);
            // Two pipes in all: P1 was updated in place, and the empty "Other" network gained
            // none.
            Assert.Equal(2, Cad.ModelSpace<Pipe>(b).Count);
            File.Delete(file);
        }

        /// <summary>
        /// A drawing with no network: import asks a name for a new one and a part for pipes the file gives none;
        /// a row with a bad coordinate is reported and skipped.
        /// </summary>
        [Fact]
        public void N2_ImportWithoutNetworkCreatesOneAndSkipsBadRows()
        {
            string file = TempFile("txt");
            // Each row carries a handle-like first field, the name, the description "new" and six
            // start and end coordinates, then empty fields. Q2 adds two more fields holding family
            // and size name.
            string Row(string name, string xyz, string part) => "X|" + name + "|new|" + xyz + new string('|', 33) + part;
            File.WriteAllLines(file, new[]
            {
                string.Join("|", VelveLor.Pipes.PipeImportExportRecord.Headers),
                Row("Q1", "0|0|5|10|0|4.9", ""),
                Row("Q2", "10|0|4.9|10|20|4.5", "|Concrete Pipe|750 mm Concrete Pipe"),
                Row("Q3", "abc|0|5|10|0|4.9", ""),
            });
            Database db = Cad.NewDrawing().Database;
            // Both plain forms open during Cad.Run, so their handlers are queued on
            // Application.Idle beforehand.
            OnForm("New Pipe Network", d =>
            {
                // The name is padded with spaces; the assertion below expects it trimmed to "Storm
                // 2".
                Descendants(d).OfType<TextBox>().Single().Text = " Storm 2 ";
                Descendants(d).OfType<Button>().Single(b => b.Text == "Create").PerformClick();
            });
            OnForm("Select Part for New Pipes", d =>
            {
                ComboBox[] combos = Descendants(d).OfType<ComboBox>().ToArray();
                combos[0].SelectedIndex = 0;
                // Size index 2 of the first family is the one Q1 must end up with, 450 mm, as
                // asserted below.
                combos[1].SelectedIndex = 2;
                Descendants(d).OfType<Button>().Single(b => b.Text == "OK").PerformClick();
            });
            Cad.OnDialog<FrmImpExpPipes>(f =>
            {
                Cad.Find<RadioButton>(f, "rdo_TXT").Checked = true;
                Cad.OnFileDialog(file);
                Cad.Click(f, "btn_Browse");
                Cad.Click(f, "btn_Import");
                Cad.Click(f, "btn_Close");
            });
            string output = Cad.Run(Commands.GARDERA_ImpExpPipes);

            Assert.Contains(Cad.Messages, m => m.Contains("Line 4: invalid 'StartX': 'abc'."));
            // Q3 is skipped, so only Q1 and Q2 are created.
            Assert.Contains("Import completed: 0 updated, 2 created, 0 not found.", output);
            Assert.Equal(new[] { "Storm 2" }, Cad.ModelSpace<Pipe>(db).Select(p => p.NetworkName).Distinct());
            Assert.Equal("450 mm Concrete Pipe", PipeNamed(db, "Q1").PartSizeName);
            Assert.Equal(new Point3d(10, 0, 4.9), PipeNamed(db, "Q1").EndPoint);
            Assert.Equal("750 mm Concrete Pipe", PipeNamed(db, "Q2").PartSizeName);
            Assert.Equal("new", PipeNamed(db, "Q2").Description);
            File.Delete(file);
        }

        /// <summary>When a plain form with this title opens, drive it once.</summary>
        private static void OnForm(string title, Action<Form> drive)
        {
            // The handler starts as null so the lambda can refer to itself when it unsubscribes.
            EventHandler handler = null;
            handler = (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Text == title);
                if (form == null) return;
                // The handler unsubscribes before driving the form, so idle events raised while
                // the form is being driven cannot drive it a second time.
                Application.Idle -= handler;
                drive(form);
            };
            Application.Idle += handler;
        }

        // ------------------------------------------------ N3 ------------------------------------------------

        [Fact]
        public void N3_AdjustPipeSlopesHoldsStartOrEnd()
        {
            Database db = Cad.NewDrawing().Database;
            // A runs 50 long (a 30-40-50 triangle) and B runs 20 long, which the elevation checks
            // below rely on.
            AddNetwork(db, "Storm", ("A", "300 mm Concrete Pipe", new Point3d(0, 0, 10), new Point3d(30, 40, 10)),
                                    ("B", "300 mm Concrete Pipe", new Point3d(30, 40, 9), new Point3d(30, 60, 8)));
            // The handles are taken once, and both runs select the same two pipes by typing them
            // at the prompt.
            string handles = string.Join(" ", Cad.ModelSpace<Pipe>(db).Select(p => p.ObjectId.Handle.ToString()));

            // The second pass starts from the elevations left by the first.
            foreach (bool holdStart in new[] { true, false })
            {
                string label = null;
                Cad.OnDialog<FrmAdjustPipeSlopes>(f =>
                {
                    label = Cad.Find<Label>(f, "LblPipeCount").Text;
                    // A non-numeric slope must be rejected with a message while the form stays
                    // open for the second entry.
                    Cad.Find<TextBox>(f, "TxtSlope").Text = "steep";
                    Cad.Click(f, "BtnOK");
                    Cad.Find<TextBox>(f, "TxtSlope").Text = holdStart ? "-2" : "1.5";
                    Cad.Find<RadioButton>(f, holdStart ? "OptHoldStart" : "OptHoldEnd").Checked = true;
                    Cad.Click(f, "BtnOK");
                });
                string output = Cad.Run(Commands.GARDERA_AdjustPipeSlopes, handles);
                Assert.Equal("2 pipes selected", label);
                // The whole list is compared, so each run's messages must hold only this one
                // complaint.
                Assert.Equal(new[] { "Please enter the slope in percent" }, Cad.Messages);
                Assert.Contains("2 pipes set to " + (holdStart ? -2 : 1.5) + "% slope, holding the " + (holdStart ? "start." : "end."), output);
            }

            // Hold start, -2 %: A ends 1 below its start (50 long), B 0.4 below (20 long); then hold end, +1.5 %.
            Pipe a = PipeNamed(db, "A"), b = PipeNamed(db, "B");
            // Hold start at −2 %: A ends at 10 − 0.02 × 50 = 9 and B ends at 9 − 0.02 × 20 = 8.6.
            // Holding the end at +1.5 % then keeps those ends.
            Assert.Equal(9.0, a.EndPoint.Z, 9);
            // 1.5 % over A's 50 puts the start 0.75 below the held end: 9 − 0.75 = 8.25. B's start
            // is 8.6 − 0.015 × 20 = 8.3.
            Assert.Equal(9.0 - 0.75, a.StartPoint.Z, 9);
            Assert.Equal(8.6, b.EndPoint.Z, 9);
            Assert.Equal(8.6 - 0.3, b.StartPoint.Z, 9);
            // Slope is read as a fraction, and it is positive when the end is higher than the
            // start.
            Assert.Equal(0.015, b.Slope, 9);
        }

        // ------------------------------------------------ N4 ------------------------------------------------

        [Fact]
        public void N4_StructuresToSurfaceSetsRimsToSurface()
        {
            Database db = Cad.NewDrawing().Database;
            // All five vertices lie on one plane, the interior point included, so the TIN gives
            // the plane's exact height anywhere inside the square.
            ObjectId surfaceId = TinSurface.Create(db, "EG");
            string name = "Storm";
            ObjectId netId = Network.Create(CivilApplication.ActiveDocument, ref name);
            var ids = new List<ObjectId>();
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // A plane: z = 100 + 0.1 x + 0.05 y.
                var surface = (TinSurface)tr.GetObject(surfaceId, OpenMode.ForWrite);
                var pts = new Point3dCollection();
                foreach (var p in new[] { new Point2d(0, 0), new Point2d(100, 0), new Point2d(100, 100), new Point2d(0, 100), new Point2d(50, 40) })
                    pts.Add(new Point3d(p.X, p.Y, 100 + 0.1 * p.X + 0.05 * p.Y));
                surface.AddVertices(pts);
                var net = (Network)tr.GetObject(netId, OpenMode.ForWrite);
                // The network's reference surface is set so the command has a surface to read rim
                // heights from.
                net.ReferenceSurfaceId = surfaceId;
                var list = (PartsList)tr.GetObject(net.PartsListId, OpenMode.ForRead);
                var fam = (PartFamily)tr.GetObject(list["Concentric Cylindrical Structure"], OpenMode.ForRead);
                foreach (var at in new[] { new Point3d(20, 30, 95), new Point3d(70, 10, 96) })
                {
                    ObjectId id = ObjectId.Null;
                    // The structures are placed at z 95 and 96, below the surface, so any rim left
                    // unchanged would fail the check.
                    net.AddStructure(fam.ObjectId, fam[0], at, 0, ref id, false);
                    var s = (Structure)tr.GetObject(id, OpenMode.ForWrite);
                    // A nonzero adjustment makes it visible when the command resets the offset to
                    // 0.
                    s.SurfaceAdjustmentValue = 0.25;
                    ids.Add(id);
                }
                tr.Commit();
            }

            // The selection also takes the surface; only the structures are kept.
            Cad.Run(Commands.GARDERA_StructuresToSurface, string.Join(" ", ids.Append(surfaceId).Select(i => i.Handle.ToString())));

            var structures = Cad.ModelSpace<Structure>(db);
            // At (20, 30) the plane gives 100 + 2 + 1.5 = 103.5; at (70, 10) it gives 100 + 7 +
            // 0.5 = 107.5. Rounding absorbs floating-point noise.
            Assert.Equal(new[] { 103.5, 107.5 }, structures.Select(s => Math.Round(s.RimElevation, 9)));
            // The rims sit exactly on the surface because the 0.25 adjustment was cleared.
            Assert.All(structures, s => Assert.Equal(0, s.SurfaceAdjustmentValue));
        }
    }
}
