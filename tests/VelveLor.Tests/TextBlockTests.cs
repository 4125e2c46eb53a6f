/*
 * These xUnit tests cover the text, block and drafting commands. Each test starts from a fresh
 * drawing from Cad.NewDrawing and seeds it with entities through the Add, DefineBlock and Text
 * helpers. It then runs a command through Cad.Run with the handles and keywords it is fed, and
 * asserts on the entities' rotation, position, elevation or contents. Form-based commands are
 * driven from inside a Cad.Run callback: controls are looked up by name, and the protected event
 * handlers a user would trigger are invoked through reflection. Temporary files and a stubbed file
 * dialog (Cad.OnFileDialog) stand in for user-chosen input files.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Civil.ApplicationServices;
using Xunit;
using Alignment = Autodesk.Civil.DatabaseServices.Alignment;
using Application = System.Windows.Forms.Application;

namespace VelveLor.Tests
{
    /// <summary>Section T: text, blocks and drafting.</summary>
    public class TextBlockTests
    {
        /// <summary>
        /// Passed to xUnit's Assert.Equal for doubles, which rounds both values to this many
        /// decimal places before comparing them.
        /// </summary>
        private const int Precision = 6;

        // ------------------------------------------------------------------ helpers

        private static string Add(Database db, Entity e)
        {
            // Appends the entity to model space in its own committed transaction. The test keeps
            // the same object and reads its properties after the command has run.
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite);
                ms.AppendEntity(e);
                tr.AddNewlyCreatedDBObject(e, true);
                tr.Commit();
            }
            // Commands are fed entity selections as handle strings, so the handle (its hex text)
            // is returned instead of the ObjectId.
            return e.Handle.ToString();
        }

        /// <summary>
        /// Creates a named block definition whose only geometry is a circle of radius 0.5 at its
        /// origin, and returns its id for BlockReference construction.
        /// </summary>
        private static ObjectId DefineBlock(Database db, string name)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForWrite);
                var btr = new BlockTableRecord { Name = name };
                ObjectId id = bt.Add(btr);
                tr.AddNewlyCreatedDBObject(btr, true);
                var c = new Circle(Point3d.Origin, Vector3d.ZAxis, 0.5);
                btr.AppendEntity(c);
                tr.AddNewlyCreatedDBObject(c, true);
                tr.Commit();
                return id;
            }
        }

        /// <summary>
        /// Height 1 with default left justification, so Position is the text's anchor unless a test
        /// changes Justify.
        /// </summary>
        private static DBText Text(string s, double x, double y)
            => new DBText { TextString = s, Position = new Point3d(x, y, 0), Height = 1 };

        /// <summary>
        /// Reads a private instance field by reflection; GetField returns null for an unknown name,
        /// so a typo surfaces as a NullReferenceException.
        /// </summary>
        private static object Field(object o, Type t, string name)
            => t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        private static string TempFile(string name, params string[] lines)
        {
            // Each call makes a new GUID-named folder under the temp path, so files from different
            // tests never collide.
            string path = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "velvelor-t-" + Guid.NewGuid())).FullName, name);
            // With no lines the file is not created at all, which lets a test hand a command a
            // path that does not exist yet.
            if (lines.Length > 0) File.WriteAllLines(path, lines);
            return path;
        }

        /// <summary>
        /// Calls the protected Control.OnKeyUp with Enter, so handlers for Enter run without a real
        /// keyboard message.
        /// </summary>
        private static void KeyEnter(Control c)
            => typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { new KeyEventArgs(Keys.Enter) });

        /// <summary>
        /// Searches the form's toolStrip1 including nested drop-downs and takes the first match; an
        /// unknown name throws from the [0] index.
        /// </summary>
        private static T Item<T>(Form form, string name) where T : ToolStripItem
            => (T)Cad.Find<ToolStrip>(form, "toolStrip1").Items.Find(name, true)[0];

        // ------------------------------------------------------------------ T1 GARDERA_ALIGNTXT

        [Fact]
        public void T1_AlignTextTurnsTextsToLineFoldedToReadUpward()
        {
            Database db = Cad.NewDrawing().Database;
            DBText left = Text("A", 5, 1);
            left.Rotation = 1;
            DBText mid = Text("BB", 0, 0);
            mid.Justify = AttachmentPoint.MiddleCenter;
            mid.AlignmentPoint = new Point3d(20, 3, 0);
            string hLeft = Add(db, left), hMid = Add(db, mid);
            string hLine = Add(db, new Line(new Point3d(40, 20, 0), Point3d.Origin)); // 206.57° folds to 26.57°

            // Both texts are passed in one space-separated selection, then the line, then an empty
            // answer to keep the default (not reversed) direction.
            Cad.Run(Commands.GARDERA_AlignText, hLeft + " " + hMid, hLine, "");

            // The left text started at rotation 1, so this checks that the old angle is replaced,
            // not added to.
            Assert.Equal(Math.Atan(0.5), left.Rotation, Precision);
            Assert.Equal(Math.Atan(0.5), mid.Rotation, Precision);
            // Texts turn about their own anchor: Position for the left-justified text,
            // AlignmentPoint for the middle-centred one, so neither anchor moves.
            Assert.Equal(new Point3d(5, 1, 0), left.Position);
            Assert.True(mid.AlignmentPoint.IsEqualTo(new Point3d(20, 3, 0)));
        }

        [Fact]
        public void T1_AlignTextOnArcTurnsUprightThenReverses()
        {
            Database db = Cad.NewDrawing().Database;
            DBText t = Text("A", 0, 12);
            string h = Add(db, t);
            // The text at (0,12) lies above the arc's top point (0,10).
            string hArc = Add(db, new Arc(Point3d.Origin, 10, 0, Math.PI)); // tangent at the top points west (180°)

            Cad.Run(Commands.GARDERA_AlignText, h, hArc, "");
            // Sine and cosine are checked instead of the angle so that both 0 and 2π count as the
            // upright result.
            Assert.Equal(0, Math.Sin(t.Rotation), Precision);
            Assert.Equal(1, Math.Cos(t.Rotation), Precision);

            // Answering "Yes" reverses the direction, giving 0 + π.
            Cad.Run(Commands.GARDERA_AlignText, h, hArc, "Yes");
            Assert.Equal(Math.PI, t.Rotation, Precision);
            Assert.Equal(new Point3d(0, 12, 0), t.Position);
        }

        // ------------------------------------------------------------------ T2 GARDERA_ALIGNBLK

        [Fact]
        public void T2_AlignBlocksTurnsBlocksToPolylineSegments()
        {
            Database db = Cad.NewDrawing().Database;
            ObjectId blk = DefineBlock(db, "TREE");
            var b1 = new BlockReference(new Point3d(5, 1, 0), blk);
            // b2 starts rotated 0.3 so the test shows the new angle replaces the old one.
            var b2 = new BlockReference(new Point3d(11, 5, 0), blk) { Rotation = 0.3 };
            string h1 = Add(db, b1), h2 = Add(db, b2);
            var pl = new Polyline();
            pl.AddVertexAt(0, new Point2d(0, 0), 0, 0, 0);
            pl.AddVertexAt(1, new Point2d(10, 0), 0, 0, 0);
            pl.AddVertexAt(2, new Point2d(0, 10), 0, 0, 0); // second segment heads 135°: turned upright to 315°
            string hPl = Add(db, pl);

            // Each block takes the angle of the nearest segment. b1 at (5,1) is 1 unit from the
            // first segment. b2 at (11,5) is 5.10 from the first segment's end (10,0), but only
            // 6/√2 ≈ 4.24 from the second segment at (8,2), so it takes the second.
            Cad.Run(Commands.GARDERA_AlignBlocks, h1 + " " + h2, hPl, "");

            Assert.Equal(0, Math.Sin(b1.Rotation), Precision);
            Assert.Equal(1.75 * Math.PI, b2.Rotation, Precision);
            Assert.Equal(new Point3d(11, 5, 0), b2.Position);
        }

        [Fact]
        public void T2_AlignBlocksOnAlignmentThenReverses()
        {
            Database db = Cad.NewDrawing().Database;
            ObjectId blk = DefineBlock(db, "SIGN");
            var b = new BlockReference(new Point3d(3, 4, 0), blk);
            string h = Add(db, b);
            ObjectId alId;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // Creates an alignment named "Main" on the current layer, with null site and style
                // ids.
                alId = Alignment.Create(CivilApplication.ActiveDocument, "Main", ObjectId.Null, db.Clayer, ObjectId.Null, ObjectId.Null);
                var al = (Alignment)tr.GetObject(alId, OpenMode.ForWrite);
                // A single fixed line from the origin to (10,10) heads 45°.
                al.Entities.AddFixedLine(new Point3d(0, 0, 0), new Point3d(10, 10, 0));
                tr.Commit();
            }

            // The alignment is picked by handle like any other entity, and "Yes" reverses its 45°
            // heading to 225°, i.e. 1.25π.
            Cad.Run(Commands.GARDERA_AlignBlocks, h, alId.Handle.ToString(), "Yes");

            Assert.Equal(1.25 * Math.PI, b.Rotation, Precision);
            Assert.True(b.Position.IsEqualTo(new Point3d(3, 4, 0)));
        }

        // ------------------------------------------------------------------ T3 GARDERA_TXTZ2BLK

        [Fact]
        public void T3_TextElevationToBlockMovesEachBlockToItsTextUntilCancelled()
        {
            Database db = Cad.NewDrawing().Database;
            ObjectId blk = DefineBlock(db, "SPOT");
            var b1 = new BlockReference(new Point3d(1, 2, 0), blk);
            var b2 = new BlockReference(new Point3d(3, 4, 50), blk);
            string hb1 = Add(db, b1), hb2 = Add(db, b2);
            string ht = Add(db, Text("105.25", 1, 2));
            // The MText carries a height format code; only the visible number 98.5 must be read as
            // the elevation.
            string hm = Add(db, new MText { Contents = "{\\H0.5x;98.5}", Location = new Point3d(3, 4, 0) });

            // Texts and blocks are picked in alternating pairs (text, then its block), and "ESC"
            // ends the loop.
            string output = Cad.Run(Commands.GARDERA_TextElevToBlock, ht, hb1, hm, hb2, "ESC");

            // Only Z changes: b1 goes from 0 to 105.25 and b2 from 50 to 98.5, while X and Y stay
            // as they were.
            Assert.Equal(new Point3d(1, 2, 105.25), b1.Position);
            Assert.Equal(new Point3d(3, 4, 98.5), b2.Position);
            Assert.Contains("Old Elev: 50 New Elevation: 98.5", output);
        }

        // ------------------------------------------------------------------ T4 GARDERA_EDITTXTELEV

        [Fact]
        public void T4_EditTextElevationPreviewsAndWritesShiftedNumbers()
        {
            Database db = Cad.NewDrawing().Database;
            // The samples cover a prefixed number with trailing zeros, a plain integer, text with
            // no number, a negative value, two numbers in one string, and 12345678901, which
            // exceeds int.MaxValue.
            DBText t1 = Text("EL 105.250", 1, 2), t2 = Text("98", 3, 4), t3 = Text("BM", 5, 6), t4 = Text("1234.5", 1, 1),
                t5 = Text("-5.5", 2, 1), t6 = Text("5 TO 105", 3, 1), t7 = Text("PT 12345678901", 4, 1);
            var m = new MText { Contents = "{\\fArial|b1;12.5 m}", Location = new Point3d(7, 8, 0) };
            var m2 = new MText { Contents = "{\\C1;BM}", Location = new Point3d(9, 8, 0) };
            foreach (Entity e in new Entity[] { t1, t2, t3, m, t4, t5, t6, t7, m2 }) Add(db, e);
            string[] preview = null;
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // In de-DE a comma is the decimal separator, so running under it checks that "105.250"
            // and "12.5" are still read and written with a point.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");

            try
            {
                Cad.Run(() =>
                {
                    Commands.GARDERA_EditTextElev();
                    FrmEditTextElevation form = Application.OpenForms.OfType<FrmEditTextElevation>().Single();
                    Item<ToolStripButton>(form, "BtnFindText").PerformClick();
                    var grid = Cad.Find<DataGridView>(form, "DgvText");
                    // A left click on the header of column 0 (row index -1 means the header row);
                    // the preview below must still list rows in the order the entities were added.
                    typeof(DataGridView).GetMethod("OnColumnHeaderMouseClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid,
                        new object[] { new DataGridViewCellMouseEventArgs(0, -1, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)) });
                    // The preview is read right after the change is typed, so new values are
                    // computed as the text changes, before any button is pressed.
                    Item<ToolStripTextBox>(form, "TxtElevationChange").Text = "2";
                    preview = grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + ">" + r.Cells[1].Value).ToArray();
                    Item<ToolStripButton>(form, "BtnProcessText").PerformClick();
                    form.Close();
                });
            }
            finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }

            // Only the first number in a string shifts ("5 TO 105" becomes "7 TO 105") and
            // decimals keep their width ("105.250" becomes "107.250"). The digit inside the MText
            // codes \fArial|b1 and \C1 is left untouched.
            Assert.Equal(new[] { "EL 105.250>EL 107.250", "98>100", "BM>BM", "12.5 m>14.5 m", "1234.5>1236.5", "-5.5>-3.5",
                "5 TO 105>7 TO 105", "PT 12345678901>PT 12345678903", "BM>BM" }, preview);
            // t3 and the MText rows are checked separately: BM text is never rewritten, and MText
            // keeps its format codes.
            Assert.Equal(new[] { "EL 107.250", "100", "1236.5", "-3.5", "7 TO 105", "PT 12345678903" },
                new[] { t1, t2, t4, t5, t6, t7 }.Select(t => t.TextString));
            Assert.Equal("{\\fArial|b1;14.5 m}", m.Contents);
            Assert.Equal("{\\C1;BM}", m2.Contents);
        }

        [Fact]
        public void T4_EditTextElevationSelectedTextsBadDifferenceBlocksProcessAndAutoZoom()
        {
            var doc = Cad.NewDrawing();
            Database db = doc.Database;
            DBText t1 = Text("10.5", 1, 2), t2 = Text("20", 30, 40);
            Add(db, t1);
            string h2 = Add(db, t2);

            Cad.Run(() =>
            {
                Commands.GARDERA_EditTextElev();
                FrmEditTextElevation form = Application.OpenForms.OfType<FrmEditTextElevation>().Single();
                // In "Select Text" mode only the selected entity, handed in as h2 below, is
                // scanned, so t1 is never listed.
                Item<ToolStripComboBox>(form, "CmbScanType").Text = "Select Text";
                Item<ToolStripButton>(form, "BtnFindText").PerformClick();
                var grid = Cad.Find<DataGridView>(form, "DgvText");
                Assert.Equal(1, grid.Rows.Count);
                Assert.Equal("20", grid.Rows[0].Cells[0].Value);

                var diff = Item<ToolStripTextBox>(form, "TxtElevationChange");
                diff.Text = "1";
                Assert.Equal("21", grid.Rows[0].Cells[1].Value);
                // A non-numeric change blanks the new-value column and disables processing, so no
                // text can be written from it.
                diff.Text = "x";
                Assert.Equal("", grid.Rows[0].Cells[1].Value);
                Assert.False(Item<ToolStripButton>(form, "BtnProcessText").Enabled);

                grid.Rows[0].Selected = true;
                // The auto zoom acts on the selected grid row's text.
                Item<ToolStripButton>(form, "BtnAutoZoom").PerformClick();
                form.Close();
            }, h2);

            // The text is unchanged because processing was never run.
            Assert.Equal("20", t2.TextString);
            Extents3d ext = t2.GeometricExtents;
            ViewTableRecord view = doc.Editor.GetCurrentView();
            // The view is centred on the text's extents and made 1.5 times the text's width.
            Assert.Equal((ext.MinPoint.X + ext.MaxPoint.X) / 2, view.CenterPoint.X, Precision);
            Assert.Equal((ext.MaxPoint.X - ext.MinPoint.X) * 1.5, view.Width, Precision);
        }

        // ------------------------------------------------------------------ T5 GARDERA_TXTCIRC

        private static string RunTextToCircles(string file, Action<FrmTextToCircles> check = null)
        {
            // Opens the form and makes the next file dialog return the given file. Browse loads
            // it, the optional check runs while the preview is shown, and then Import draws. The
            // form is closed only if Import did not already dispose it.
            return Cad.Run(() =>
            {
                Commands.GARDERA_TxtCirc();
                FrmTextToCircles form = Application.OpenForms.OfType<FrmTextToCircles>().Single();
                Cad.OnFileDialog(file);
                Cad.Click(form, "BtnBrowse");
                check?.Invoke(form);
                Cad.Click(form, "BtnImport");
                if (!form.IsDisposed) form.Close();
            });
        }

        [Fact]
        public void T5_TextToCirclesDrawsCircleOfHalfTheDiameterAtEachPoint()
        {
            Database db = Cad.NewDrawing().Database;
            // A pipe-delimited file with a header and an empty line between the two data rows,
            // which must be skipped.
            string file = TempFile("trees.txt", "PNT|N|E|Z|DIA|DESC", "1|1000|500|10|2.5|OAK", "", "2|1010|505|11|4|PINE");
            string header = null;

            RunTextToCircles(file, form => header = Cad.Find<DataGridView>(form, "DgvPreview").Columns[4].HeaderText);

            // Column 4 is shown as "Diameter" even though the file's own header reads DIA.
            Assert.Equal("Diameter", header);
            Circle[] circles = Cad.ModelSpace<Entity>(db).OfType<Circle>().ToArray();
            Assert.Equal(2, circles.Length);
            // N is used as Y and E as X, so N 1000, E 500 gives centre (500,1000). The Z column
            // does not reach the centre.
            Assert.Equal(new Point3d(500, 1000, 0), circles[0].Center);
            // Radius is half the diameter: 2.5 gives 1.25, and 4 gives 2.
            Assert.Equal(1.25, circles[0].Radius, Precision);
            Assert.Equal(new Point3d(505, 1010, 0), circles[1].Center);
            Assert.Equal(2, circles[1].Radius, Precision);
            Assert.Contains("The circles has been drawing successfully", Cad.Messages);
        }

        [Fact]
        public void T5_TextToCirclesBadRowDrawsNothing()
        {
            Database db = Cad.NewDrawing().Database;
            // The second data row has only four of the six fields.
            string file = TempFile("bad.csv", "PNT,N,E,Z,DIA,DESC", "1,1000,500,10,2.5,OAK", "2,1010,505,11");

            RunTextToCircles(file);

            // The valid first row is not drawn either, so one bad row stops the whole import.
            Assert.Empty(Cad.ModelSpace<Entity>(db).OfType<Circle>());
            Assert.Contains("An error has occurred drawing circles", Cad.Messages);
        }

        // ------------------------------------------------------------------ T6 GARDERA_LEGEND

        [Fact]
        public void T6_LegendPlacesControlRowsFirstThenOthersByNameForInsertedBlocks()
        {
            Database db = Cad.NewDrawing().Database;
            foreach (string name in new[] { "MH", "BM", "CB", "XX" })
            {
                ObjectId id = DefineBlock(db, name);
                Add(db, new BlockReference(new Point3d(0, 0, 0), id));
                if (name == "MH") Add(db, new BlockReference(new Point3d(9, 9, 0), id));
            }
            DefineBlock(db, "TREE");
            // The CSV lists TREE, which is defined but never inserted, leaves out XX, which is
            // inserted, and ends with a line too short to hold three fields.
            string csv = TempFile("legend.csv", "CATEGORY,NAME,DESCRIPTION", "UTIL,MH,Manhole", "CONTROL,BM,Benchmark",
                "UTIL,CB,Catch basin", "PLANT,TREE,Tree", "short line");
            // Counting first lets the test isolate the legend's entities, assuming ModelSpace
            // returns entities in the order they were appended.
            int before = Cad.ModelSpace<Entity>(db).Count;

            Cad.OnFileDialog(csv);
            // The legend is placed at (100,200) with scale 4.
            Cad.Run(Commands.GARDERA_DrawLegend, "100,200", "4");

            Entity[] added = Cad.ModelSpace<Entity>(db).Skip(before).ToArray();
            // Rows alternate block then text. The CONTROL row (BM) comes first, then CB and MH by
            // name; MH appears once despite two inserts, and TREE, XX and the short line give no
            // rows.
            Assert.Equal(new[] { "BM", "Benchmark", "CB", "Catch basin", "MH", "Manhole" },
                added.Select(e => e is BlockReference b ? b.Name : ((DBText)e).TextString));
            for (int row = 0; row < 3; row++)
            {
                var b = (BlockReference)added[2 * row];
                var t = (DBText)added[2 * row + 1];
                // With scale 4, rows fall 2 units apart, the label sits 4 units right of its
                // block, and the text is 0.4 high.
                Assert.Equal(new Point3d(100, 200 - 2 * row, 0), b.Position);
                Assert.Equal(new Scale3d(4, 4, 1), b.ScaleFactors);
                Assert.True(t.AlignmentPoint.IsEqualTo(new Point3d(104, 200 - 2 * row, 0)));
                Assert.Equal(AttachmentPoint.MiddleLeft, t.Justify);
                Assert.Equal(0.4, t.Height, Precision);
            }
        }

        // ------------------------------------------------------------------ T7 GARDERA_EDITLEGEND

        private static void EditValue(FrmEditLegend form, int column, string value)
        {
            var list = Cad.Find<ListView>(form, "LstLegend");
            // The list shows one record's fields as items, one per column, so selecting the item
            // whose index equals the column picks that field.
            foreach (ListViewItem i in list.Items) i.Selected = i.Index == column;
            var edit = Cad.Find<TextBox>(form, "TxtEdit");
            edit.Text = value;
            // Enter commits the typed value into the selected field.
            KeyEnter(edit);
        }

        private static void RunEditLegend(Action<FrmEditLegend> drive)
        {
            Cad.Run(() =>
            {
                Commands.GARDERA_EditLegend();
                FrmEditLegend form = Application.OpenForms.OfType<FrmEditLegend>().Single();
                // The finally clause closes the form even if an assertion inside drive fails, so a
                // later OpenForms Single call finds only its own form.
                try { drive(form); Cad.Click(form, "BtnOK"); }
                finally { if (!form.IsDisposed) form.Close(); }
            });
        }

        [Fact]
        public void T7_EditLegendNewFileThenOpenedRowsEditedCopiedAddedAndSaved()
        {
            Cad.NewDrawing();
            // No lines are given, so the path names a file that does not exist yet, for the
            // new-file button to create.
            string csv = TempFile("legend.csv");

            RunEditLegend(form =>
            {
                Cad.OnFileDialog(csv);
                Cad.Click(form, "BtnNewFile");
                Cad.Click(form, "BtnNew");
                EditValue(form, 0, "CONTROL");
                EditValue(form, 1, "BM");
                EditValue(form, 2, "Benchmark");
                Cad.Click(form, "BtnNew");
                // Only NAME is set on the second row, so CATEGORY and DESCRIPTION are saved as
                // empty fields.
                EditValue(form, 1, "MH");
            });
            Assert.Equal(new[] { "CATEGORY,NAME,DESCRIPTION", "CONTROL,BM,Benchmark", ",MH," }, File.ReadAllLines(csv));

            RunEditLegend(form =>
            {
                Cad.OnFileDialog(csv);
                Cad.Click(form, "BtnChange");
                // Moves from the first record (BM) to the second (MH) before editing it.
                Cad.Click(form, "BtnNext");
                EditValue(form, 0, "UTIL");
                // The copy keeps the edited category UTIL, and only its NAME is then changed to
                // MH2.
                Cad.Click(form, "BtnCopy");
                EditValue(form, 1, "MH2");
                Cad.Click(form, "BtnNew");
                EditValue(form, 0, "PLANT");
                // This value contains a comma and is rejected with a message, so the PLANT row
                // keeps an empty description.
                EditValue(form, 2, "Tree, small");
                // A cancelled dialog on Change must keep the current file and its four unsaved
                // rows.
                Cad.OnFileDialog(null);
                Cad.Click(form, "BtnChange");
                Cad.Click(form, "BtnFirst");
                Assert.Equal("BM", Cad.Find<ListView>(form, "LstLegend").Items[1].SubItems[1].Text);
                Assert.Equal("4", Cad.Find<Label>(form, "LblRows").Text);
                // Exactly one message is expected, the comma rejection.
                Assert.Equal(new[] { "A value cannot contain a comma." }, Cad.Messages);
            });
            Assert.Equal(new[] { "CATEGORY,NAME,DESCRIPTION", "CONTROL,BM,Benchmark", "UTIL,MH,", "UTIL,MH2,", "PLANT,," },
                File.ReadAllLines(csv));
        }

        [Fact]
        public void T7_EditLegendDeleteWithTwoRowsKeepsTheOtherAndTheOnlyRowIsBlanked()
        {
            Cad.NewDrawing();
            string csv = TempFile("legend.csv", "CATEGORY,NAME,DESCRIPTION", "UTIL,MH,Manhole", "CONTROL,BM,Benchmark");
            string[] shown = null;

            RunEditLegend(form =>
            {
                Cad.OnFileDialog(csv);
                Cad.Click(form, "BtnChange");
                // With two rows, deleting the shown first row (UTIL, MH) leaves CONTROL, BM shown.
                Cad.Click(form, "BtnDelete");
                shown = Cad.Find<ListView>(form, "LstLegend").Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray();
            });
            Assert.Equal(new[] { "CONTROL", "BM", "Benchmark" }, shown);
            Assert.Equal(new[] { "CATEGORY,NAME,DESCRIPTION", "CONTROL,BM,Benchmark" }, File.ReadAllLines(csv));

            RunEditLegend(form =>
            {
                Cad.OnFileDialog(csv);
                Cad.Click(form, "BtnChange");
                // Deleting the only remaining row blanks its fields instead of removing it, so the
                // file keeps one empty ",," record.
                Cad.Click(form, "BtnDelete");
            });
            Assert.Equal(new[] { "CATEGORY,NAME,DESCRIPTION", ",," }, File.ReadAllLines(csv));
        }
    }
}
