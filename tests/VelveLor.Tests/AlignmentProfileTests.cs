using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Civil;
using Autodesk.Civil.ApplicationServices;
using Autodesk.Civil.DatabaseServices;
using Autodesk.Civil.DatabaseServices.Styles;
using Xunit;
using Application = System.Windows.Forms.Application;

namespace VelveLor.Tests
{
    /// <summary>
    /// The strings after the command in Cad.Run answer its prompts in turn, as the refused first
    /// picks in C3 and C6 show.
    /// </summary>
    public class AlignmentProfileTests
    {
        /// <summary>
        /// Appends to model space and commits in its own transaction, so the entity has an id and a
        /// handle before any command runs.
        /// </summary>
        private static ObjectId Add(Database db, Entity ent)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite);
                ObjectId id = ms.AppendEntity(ent);
                tr.AddNewlyCreatedDBObject(ent, true);
                tr.Commit();
                return id;
            }
        }

        /// <summary>
        /// The handle text is what the tests type at selection prompts.
        /// </summary>
        private static string H(ObjectId id) => id.Handle.ToString();

        private static T Get<T>(ObjectId id) where T : DBObject
        {
            using (Transaction tr = id.Database.TransactionManager.StartTransaction())
                return (T)tr.GetObject(id, OpenMode.ForRead);
        }

        /// <summary>An alignment through the given plan points, stationed from 0.</summary>
        private static ObjectId NewAlignment(string name, params double[] xy)
        {
            ObjectId id = Alignment.Create(CivilApplication.ActiveDocument, name, ObjectId.Null, ObjectId.Null, ObjectId.Null, ObjectId.Null);
            var a = Get<Alignment>(id);
            // Values come in x, y pairs, and each pair after the first ends a fixed line from the
            // previous point. So (0,0, 100,0, 100,100) gives two lines and a length of 200. A
            // trailing odd value is ignored.
            for (int i = 2; i + 1 < xy.Length; i += 2)
                a.Entities.AddFixedLine(new Point3d(xy[i - 2], xy[i - 1], 0), new Point3d(xy[i], xy[i + 1], 0));
            return id;
        }

        private static ObjectId NewProfile(ObjectId alignmentId, string name, params double[] pvis)
        {
            ObjectId id = Profile.CreateByLayout(name, alignmentId, ObjectId.Null, ObjectId.Null, ObjectId.Null);
            var p = Get<Profile>(id);
            // Values are station, elevation pairs in order, and a trailing odd value is ignored.
            for (int i = 0; i + 1 < pvis.Length; i += 2) p.PVIs.AddPVI(pvis[i], pvis[i + 1]);
            return id;
        }

        /// <summary>A TIN surface of the points (x, y, z triples).</summary>
        private static ObjectId NewSurface(Database db, string name, params double[] xyz)
        {
            ObjectId id = TinSurface.Create(db, name);
            var pts = new Point3dCollection();
            // Values are taken in x, y, z triples; one or two left over are dropped.
            for (int i = 0; i + 2 < xyz.Length; i += 3) pts.Add(new Point3d(xyz[i], xyz[i + 1], xyz[i + 2]));
            Get<TinSurface>(id).AddVertices(pts);
            return id;
        }

        /// <summary>A plane z = 100 + 0.1x + 0.05y over x -50..150, y -50..50.</summary>
        private static ObjectId PlaneSurface(Database db)
        {
            // There are four corners only, and z is linear in x and y. So either diagonal of the
            // rectangle gives the same elevations inside, e.g. at (50, 10) z = 100 + 5 + 0.5 =
            // 105.5.
            var xyz = new System.Collections.Generic.List<double>();
            foreach (double x in new[] { -50.0, 150.0 })
                foreach (double y in new[] { -50.0, 50.0 })
                    xyz.AddRange(new[] { x, y, 100 + 0.1 * x + 0.05 * y });
            return NewSurface(db, "EG", xyz.ToArray());
        }

        private static T[] All<T>(Database db) where T : DBObject
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForRead);
                return ms.Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<T>().ToArray();
            }
        }

        [Fact]
        public void C1_AlignByStationDirectionTurnsTextsBlocksAndPointsToTheAlignment()
        {
            Database db = Cad.NewDrawing().Database;
            NewAlignment("Other", 0, 50, 10, 50);
            NewAlignment("Road", 0, 0, 100, 0, 100, 100);
            ObjectId block;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForWrite);
                var btr = new BlockTableRecord { Name = "TREE" };
                block = bt.Add(btr);
                tr.AddNewlyCreatedDBObject(btr, true);
                tr.Commit();
            }
            // At (105, 50), and for the point at (95, 80), the nearest line is the second, heading
            // +y (π/2). The block at (50, -3) lies beside the first, heading +x (0). The text at
            // (-20, 0) falls before station 0 and keeps its rotation of 1.
            ObjectId text = Add(db, new DBText { Position = new Point3d(105, 50, 0), TextString = "A", Rotation = 1 });
            ObjectId blk = Add(db, new BlockReference(new Point3d(50, -3, 0), block) { Rotation = 1 });
            ObjectId pt = CivilApplication.ActiveDocument.CogoPoints.Add(new Point3d(95, 80, 0), false);
            ObjectId beyond = Add(db, new DBText { Position = new Point3d(-20, 0, 0), TextString = "B", Rotation = 1 });

            Cad.OnDialog<FrmAlignmentByStationDirection>(f =>
            {
                // Index 1 is "Road", since it comes after "Other" both in creation order and by
                // name.
                Cad.Find<ComboBox>(f, "CmbAlignment").SelectedIndex = 1;
                Cad.Click(f, "BtnSelectObjects");
                Cad.Click(f, "BtnOK");
            });
            // All four handles go in one selection reply.
            string output = Cad.Run(Commands.GARDERA_AlignByStationDirection, string.Join(" ", H(text), H(blk), H(pt), H(beyond)));

            Assert.Contains("3 objects turned to the alignment direction, 1 beyond", output);
            Assert.Equal(Math.PI / 2, Get<DBText>(text).Rotation, 9);
            // Only the rotation changes; the position is kept.
            Assert.Equal(new Point3d(105, 50, 0), Get<DBText>(text).Position);
            Assert.Equal(0, Get<BlockReference>(blk).Rotation, 9);
            Assert.Equal(Math.PI / 2, Get<CogoPoint>(pt).MarkerRotation, 9);
            Assert.Equal(Math.PI / 2, Get<CogoPoint>(pt).LabelRotation, 9);
            Assert.Equal(1, Get<DBText>(beyond).Rotation, 9);
        }

        [Fact]
        public void C2_AlignmentGridLabelsWithPolylineBoundaryKeepsGridToBoundary()
        {
            Database db = Cad.NewDrawing().Database;
            NewAlignment("CL", 0, 0, 100, 0);
            ObjectId surface = PlaneSurface(db);
            var pl = new Polyline();
            double[] corners = { 30, -15, 75, -15, 75, 15, 30, 15 };
            for (int i = 0; i < 4; i++) pl.AddVertexAt(i, new Point2d(corners[2 * i], corners[2 * i + 1]), 0, 0, 0);
            pl.Closed = true;
            ObjectId boundary = Add(db, pl);

            Cad.Run(() =>
            {
                Commands.GARDERA_AlignmentGridLabels();
                var f = Application.OpenForms.OfType<FrmAlignmentGridLabels>().Single();
                foreach (string c in new[] { "CmbAlignments", "CmbSurface", "CmbLabelStyle", "CmbMarkerStyle" })
                    Cad.Find<ComboBox>(f, c).SelectedIndex = 0;
                // The boundary is picked twice, one handle each: first with the offset spacing
                // empty, then with 10.
                Cad.Find<TextBox>(f, "TxtOffsetGridLinesSpacing").Text = "";
                Cad.Find<TextBox>(f, "TxtSectionalGridLinesSpacing").Text = "25";
                Cad.Find<CheckBox>(f, "ChkUsePolylineBoundary").Checked = true;
                Cad.Click(f, "BtnPickBoundary");
                Cad.Find<TextBox>(f, "TxtOffsetGridLinesSpacing").Text = "10";
                Cad.Click(f, "BtnPickBoundary");
                // The swath of 30 is the boundary's width across the alignment, -15..15. One
                // offset line fits each side, as 15 / 10 rounds down to 1.
                Assert.Equal("30", Cad.Find<TextBox>(f, "TxtSectionGridLinesSwath").Text);
                Assert.Equal("1", Cad.Find<TextBox>(f, "TxtNumOffsetGridLines").Text);
                Cad.Click(f, "BtnOK");
                Cad.Pump();
            }, H(boundary), H(boundary));

            // Cross lines at the grid stations 50 and 75 within 30..75, labels where they meet the
            // centreline and the offset lines at ±10.
            var labels = All<SurfaceElevationLabel>(db).Select(l => l.Location)
                .Select(p => Math.Round(p.X, 6) + "," + Math.Round(p.Y, 6) + "," + Math.Round(p.Z, 6)).OrderBy(s => s, StringComparer.Ordinal).ToArray();
            // Elevations follow the plane: at station 50, offset -10, z = 100 + 5 - 0.5 = 104.5.
            // Station 25 lies before the boundary's 30, while 75 sits on its edge and is kept.
            Assert.Equal(new[] { "50,-10,104.5", "50,0,105", "50,10,105.5", "75,-10,107", "75,0,107.5", "75,10,108" }, labels);
            // One cross line per grid station.
            Assert.Equal(2, All<Line>(db).Length);
            Assert.True(All<SurfaceElevationLabel>(db).All(l => l.FeatureId == surface));
        }

        [Fact]
        public void C2_AlignmentGridLabelsRefusesZeroSectionalSpacingAndKeepsSlopeLabelsOnTheSwath()
        {
            Database db = Cad.NewDrawing().Database;
            NewAlignment("CL", 0, 0, 100, 0);
            PlaneSurface(db);
            void Grid(string sectionalSpacing) => Cad.Run(() =>
            {
                Commands.GARDERA_AlignmentGridLabels();
                var f = Application.OpenForms.OfType<FrmAlignmentGridLabels>().Single();
                foreach (string c in new[] { "CmbAlignments", "CmbSurface", "CmbLabelStyle", "CmbMarkerStyle" })
                    Cad.Find<ComboBox>(f, c).SelectedIndex = 0;
                // Each entry is "control=value", split on the '='.
                string[] values = { "TxtSectionalGridLinesSpacing=" + sectionalSpacing, "TxtSectionGridLinesSwath=30", "TxtOffsetGridLinesSpacing=10", "TxtNumOffsetGridLines=3" };
                foreach (string v in values) Cad.Find<TextBox>(f, v.Split('=')[0]).Text = v.Split('=')[1];
                Cad.Find<CheckBox>(f, "ChkSlopeLabels").Checked = true;
                Cad.Find<ComboBox>(f, "CmbSlopeLabels").SelectedIndex = 0;
                Cad.Click(f, "BtnOK");
                Cad.Pump();
            });

            // A zero spacing is refused with one message and draws nothing.
            Grid("0");
            Assert.Equal(new[] { "Enter a positive number for Sectional Grid Lines Spacing." }, Cad.Messages);
            Assert.Empty(All<Line>(db));

            // Cross lines at 0, 40 and 80, each 30 wide: spot labels at 0 and ±10, slope labels
            // from the centre to ±10 only, as the offsets at ±20 and ±30 lie beyond the line.
            Grid("40");
            // Stations 0, 40 and 80 fit on the 100-long alignment. Three stations times three spot
            // labels gives 9, and times two slope labels gives 6.
            Assert.Equal(3, All<Line>(db).Length);
            Assert.Equal(9, All<SurfaceElevationLabel>(db).Length);
            Assert.Equal(6, All<SurfaceSlopeLabel>(db).Length);
        }

        [Fact]
        public void C3_PlineToProfileMakesAlignmentProfileAndNamedStyledProfileView()
        {
            Database db = Cad.NewDrawing().Database;
            var styles = CivilApplication.ActiveDocument.Styles;
            ObjectId fullGrid = styles.ProfileViewStyles.Add("Full Grid");
            styles.ProfileViewBandSetStyles.Add("_No Bands");
            // Plan lengths are 5 (a 3-4-5 triangle) and 6, so the alignment is 11 long. The PVIs
            // fall at stations 0, 5 and 11 with the vertex elevations.
            var pts = new Point3dCollection { new Point3d(0, 0, 10), new Point3d(3, 4, 12), new Point3d(3, 10, 11) };
            ObjectId poly = Add(db, new Polyline3d(Poly3dType.SimplePoly, pts, false));
            ObjectId old = Add(db, new Polyline2d());
            var viewLayer = new LayerTableRecord { Name = "C-PROF-VIEW" };
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                ((LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForWrite)).Add(viewLayer);
                tr.AddNewlyCreatedDBObject(viewLayer, true);
                tr.Commit();
            }
            CivilApplication.ActiveDocument.Settings.DrawingSettings.ObjectLayerSettings
                .GetObjectLayerSetting(Autodesk.Civil.Settings.SettingsObjectLayerType.ProfileView).LayerId = viewLayer.ObjectId;

            Cad.OnDialog<FrmPlineToProfile>(f =>
            {
                Cad.Find<TextBox>(f, "TxtAlignmentName").Text = "AL1";
                Cad.Find<TextBox>(f, "TxtProfileName").Text = "PR1";
                Cad.Find<TextBox>(f, "TxtProfileViewName").Text = "PV1";
                foreach (string c in new[] { "CmbAlignmentStyle", "CmbAlignmentLabelSet", "CmbProfileStyle", "CmbProfileLabelSet" })
                    Cad.Find<ComboBox>(f, c).SelectedIndex = 0;
                // The first reply is the 2D polyline, refused with "Please select a 3DPOLY.", and
                // the second is the 3D polyline.
                Cad.Click(f, "BtnSelectPolyline");
                Cad.Click(f, "BtnSelectPolyline");
                // 11.00 is the plan length; the 3D length is longer, as the vertices rise and
                // fall.
                Assert.Equal("11.00", Cad.Find<Label>(f, "LblLength").Text);
                Cad.Click(f, "BtnOK");
            });
            // "200,0" is the point picked for the profile view's location.
            Cad.Run(Commands.GARDERA_PlineToProfile, H(old), H(poly), "200,0");

            Assert.Equal(new[] { "Please select a 3DPOLY." }, Cad.Messages);

            Alignment al = CivilApplication.ActiveDocument.GetAlignmentIds().Cast<ObjectId>().Select(Get<Alignment>).Single();
            Assert.Equal("AL1", al.Name);
            Assert.Equal(11, al.Length, 9);
            Profile pr = Get<Profile>(al.GetProfileIds()[0]);
            Assert.Equal("PR1", pr.Name);
            Assert.Equal(new[] { "0 10", "5 12", "11 11" }, pr.PVIs.Cast<ProfilePVI>().Select(v => v.Station + " " + v.Elevation));
            ProfileView pv = Get<ProfileView>(al.GetProfileViewIds()[0]);
            Assert.Equal("PV1", pv.Name);
            Assert.Equal(fullGrid, pv.StyleId);
            // The view takes the layer set for profile views in the drawing's object layer
            // settings.
            Assert.Equal("C-PROF-VIEW", pv.Layer);
            Assert.Equal(new Point3d(200, 0, 0), pv.Location);
        }

        [Fact]
        public void C4_EditMultipleProfileViewsSetsRangesAndStyleOfTickedViews()
        {
            Database db = Cad.NewDrawing().Database;
            ObjectId al = NewAlignment("CL", 0, 0, 100, 0);
            NewProfile(al, "FG", 0, 100, 100, 104);
            ObjectId wide = CivilApplication.ActiveDocument.Styles.ProfileViewStyles.Add("Wide");
            ObjectId pv1 = ProfileView.Create(al, new Point3d(0, -100, 0), "PV1", ObjectId.Null, ObjectId.Null);
            ObjectId pv2 = ProfileView.Create(al, new Point3d(0, -200, 0), "PV2", ObjectId.Null, ObjectId.Null);
            ObjectId pv3 = ProfileView.Create(al, new Point3d(0, -300, 0), "PV3", ObjectId.Null, ObjectId.Null);

            Cad.OnDialog<FrmEditMultipleProfileViews>(f =>
            {
                Cad.Find<ComboBox>(f, "CmbAlignment").SelectedIndex = 0;
                var list = Cad.Find<ListView>(f, "LstProfileViews");
                Assert.Equal(new[] { "PV1", "PV2", "PV3" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
                // Only PV1 and PV2 are ticked, so PV3 must keep its ranges and style.
                list.Items[0].Checked = list.Items[1].Checked = true;
                // With these cleared, end station and minimum elevation keep the views' own
                // values. These are 100 and 100, from the profile's stations 0..100 and elevations
                // 100..104.
                Cad.Find<CheckBox>(f, "ChkEndStation").Checked = Cad.Find<CheckBox>(f, "ChkMinElevation").Checked = false;
                // The empty start station makes the first apply fail, which gives the first
                // message.
                Cad.Find<TextBox>(f, "TxtStartStation").Text = "";
                Cad.Find<TextBox>(f, "TxtMaxElevation").Text = "110";
                Cad.Click(f, "BtnApplyValues");
                Cad.Click(f, "Btn_OK");
                Cad.Find<TextBox>(f, "TxtStartStation").Text = "20";
                Cad.Click(f, "BtnApplyValues");
                Cad.Click(f, "Btn_OK");
                Assert.NotEqual(wide, Get<ProfileView>(pv1).StyleId);
                Cad.Find<ComboBox>(f, "CmbProfileViewStyle").SelectedItem = "Wide";
                Cad.Click(f, "BtnApplyValues");
                Cad.Click(f, "Btn_OK");
                Cad.Click(f, "BtnExit");
            });
            Cad.Run(Commands.EditMultipleProfileViews);

            // An empty station is refused with nothing changed; with no style picked the views keep theirs.
            Assert.StartsWith("The changes could not be made", Cad.Messages[0]);
            Assert.Equal(new[] { "The changes were made successfully", "The changes were made successfully" }, Cad.Messages.Skip(1));
            foreach (ObjectId id in new[] { pv1, pv2 })
            {
                ProfileView pv = Get<ProfileView>(id);
                // Start 20 and maximum 110 come from the dialog; end 100 and minimum 100 were
                // kept.
                Assert.Equal(new[] { 20.0, 100, 100, 110 }, new[] { pv.StationStart, pv.StationEnd, pv.ElevationMin, pv.ElevationMax });
                Assert.Equal(wide, pv.StyleId);
            }
            ProfileView untouched = Get<ProfileView>(pv3);
            Assert.Equal(new[] { 0.0, 104 }, new[] { untouched.StationStart, untouched.ElevationMax });
            Assert.NotEqual(wide, untouched.StyleId);
        }

        [Fact]
        public void C5_ProfileMinMaxDepthFindsLeastAndGreatestDifferenceWithStations()
        {
            Cad.NewDrawing();
            ObjectId al = NewAlignment("CL", 0, 0, 100, 0);
            NewProfile(al, "EG", 0, 100, 50, 110, 100, 100);
            NewProfile(al, "FG", 10, 101, 90, 105);
            string[] result = null;

            Cad.OnDialog<FrmProfileMinMaxDiff>(f =>
            {
                Cad.Find<ComboBox>(f, "CmbAlignments").SelectedIndex = 0;
                // Index 0 is EG and 1 is FG, in creation and name order alike.
                Cad.Find<ComboBox>(f, "CmbProfile1").SelectedIndex = 0;
                Cad.Find<ComboBox>(f, "CmbProfile2").SelectedIndex = 1;
                result = new[] { "TxtMinElevation", "TxtMinStation", "TxtMaxElevation", "TxtMaxStation" }
                    .Select(n => Cad.Find<TextBox>(f, n).Text).ToArray();
                Cad.Click(f, "BtnExit");
            });
            // Only stations both profiles share, 10..90, count, and the difference is ranked by
            // size. At 90, EG - FG = 102 - 105 = -3, which is reported neither as minimum nor
            // maximum. At 78, EG = 110 - 28/50 × 10 = 104.4 and FG = 101 + 68/80 × 4 = 104.4.
            Cad.Run(Commands.GARDERA_ProfileMinMaxDepth);

            // EG - FG is 1 at station 10, rises to 7 at 50 and crosses 0 at 78.
            Assert.Equal(new[] { "0.00", "0+78.00", "7.00", "0+50.00" }, result);
        }

        [Fact]
        public void C6_ProfileFromPipeNetworkDrawsEveryNetworksPartsInPickedView()
        {
            Database db = Cad.NewDrawing().Database;
            CivilDocument civ = CivilApplication.ActiveDocument;
            ObjectId al = NewAlignment("CL", 0, 0, 100, 0);
            ObjectId other = ProfileView.Create(al, new Point3d(0, -100, 0));
            ObjectId pv = ProfileView.Create(al, new Point3d(0, -200, 0));
            var parts = Get<PartsList>(civ.Styles.PartsListSet[0]);
            ObjectId pipeFam = parts.AddPartFamily("Concrete Pipe", DomainType.Pipe, "Pipe");
            ObjectId pipeSize = Get<PartFamily>(pipeFam).AddPartSize("300", 0.3, 0.36);
            ObjectId strFam = parts.AddPartFamily("Manhole", DomainType.Structure, "Junction Structure");
            ObjectId strSize = Get<PartFamily>(strFam).AddPartSize("1200", 1.2, 1.4);
            var ids = new System.Collections.Generic.List<ObjectId>();
            foreach (string name in new[] { "Storm", "Sewer" })
            {
                string n = name;
                // Network.Create takes the name by ref, so each turn of the loop passes its own
                // copy.
                Network net = Get<Network>(Network.Create(civ, ref n));
                ObjectId id = ObjectId.Null;
                // Each network gets two manholes and a pipe, giving six part ids in all.
                net.AddStructure(strFam, strSize, new Point3d(10, 0, 100), 0, ref id, false); ids.Add(id);
                net.AddStructure(strFam, strSize, new Point3d(60, 0, 99), 0, ref id, false); ids.Add(id);
                net.AddLinePipe(pipeFam, pipeSize, new LineSegment3d(new Point3d(10, 0, 98), new Point3d(60, 0, 97)), ref id, false); ids.Add(id);
            }

            // The first reply, a structure, is refused at the profile view prompt. The second
            // picks pv, not the other view.
            string output = Cad.Run(Commands.GARDERA_ProfileFromPipeNetwork, H(ids[0]), H(pv));

            Assert.Contains("Select Profile View", output);
            Assert.Contains("Object must be a Profile View", output);
            // Every part of both networks shows in pv only.
            Assert.All(ids, id => Assert.Equal(new[] { pv }, Get<Part>(id).GetProfileViewsDisplayingMe().Cast<ObjectId>()));
        }

        [Fact]
        public void C7_AlignSpotLabelsTurnsLabelsToPolylineAtEachLabel()
        {
            Database db = Cad.NewDrawing().Database;
            ObjectId surface = PlaneSurface(db);
            // (50, 5) is nearest the first segment, (0,0)-(100,0), angle 0. (140, 30) is nearest
            // the second, (100,0)-(150,50), angle π/4.
            ObjectId l1 = SurfaceElevationLabel.Create(surface, new Point2d(50, 5));
            ObjectId l2 = SurfaceElevationLabel.Create(surface, new Point2d(140, 30));
            var pl = new Polyline();
            pl.AddVertexAt(0, new Point2d(0, 0), 0, 0, 0);
            pl.AddVertexAt(1, new Point2d(100, 0), 0, 0, 0);
            pl.AddVertexAt(2, new Point2d(150, 50), 0, 0, 0);
            ObjectId curve = Add(db, pl);

            // "No" declines reversing the labels, unlike "Yes" in the next test.
            Cad.Run(Commands.GARDERA_AlignSpotLabels, H(l1) + " " + H(l2), H(curve), "No");

            Assert.Equal(0, Get<SurfaceElevationLabel>(l1).RotationAngle, 9);
            Assert.Equal(Math.PI / 4, Get<SurfaceElevationLabel>(l2).RotationAngle, 9);
        }

        [Fact]
        public void C7_AlignSpotLabelsToLineKeepsAngleUnderHalfTurnAndReverses()
        {
            Database db = Cad.NewDrawing().Database;
            ObjectId surface = PlaneSurface(db);
            ObjectId label = SurfaceElevationLabel.Create(surface, new Point2d(50, 5));
            // Drawn right to left: its angle is 180°+45°, read as 45°, then reversed by 180°.
            ObjectId line = Add(db, new Line(new Point3d(100, 50, 0), new Point3d(50, 0, 0)));

            Cad.Run(Commands.GARDERA_AlignSpotLabels, H(label), H(line), "Yes");

            Assert.Equal(Math.PI / 4 - Math.PI, Get<SurfaceElevationLabel>(label).RotationAngle, 9);
        }

        [Fact]
        public void C8_MarkSurfaceHighLowLabelsExtremesOfSurfaceBelowZero()
        {
            Database db = Cad.NewDrawing().Database;
            // All five elevations are negative, so the high point must come out at -1. (5, 5, -4)
            // lies inside and is neither extreme.
            ObjectId surface = NewSurface(db, "Pit", 0, 0, -5, 10, 0, -8, 10, 10, -1, 0, 10, -3, 5, 5, -4);

            string output = Cad.Run(Commands.GARDERA_MarkSurfaceHighLow, H(surface));

            Assert.Contains("Low Point X,Y found at: 10,0", output);
            Assert.Contains("Low Point Elevation: -8", output);
            Assert.Contains("High Point X,Y found at: 10,10", output);
            Assert.Contains("High Point Elevation: -1", output);
            // The labels sit on the two extreme vertices, with their elevations as z.
            Assert.Equal(new[] { "10,0,-8", "10,10,-1" }, All<SurfaceElevationLabel>(db)
                .Select(l => l.Location.X + "," + l.Location.Y + "," + l.Location.Z).OrderBy(s => s));
        }
    }
}
