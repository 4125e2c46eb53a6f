/*
 * Collects the parking-island settings into Config and hands them back through the dialog result.
 * On load the surface combo and surfaceIds are filled side by side with the drawing's TIN
 * surfaces, and the text boxes and check boxes are set from Config. OK checks the selection, the
 * six numbers and the three layers in turn, and writes Config only when all pass; otherwise it
 * shows a message and leaves the dialog open.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Civil.ApplicationServices;
using Autodesk.Civil.DatabaseServices;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VelveLor.Parking;

namespace VelveLor
{
    /// <summary>
    /// Dialog that fills a ParkingIslandsConfig for GARDERA_PARKING_ISLANDS: the TIN surface, the
    /// gutter, curb face and back of curb sections (each offset and vertical distance relative to
    /// the section before it, and its layer), and the two options. The command reads Config after
    /// the dialog closes with OK.
    /// </summary>
    public partial class FrmParkingIslands : System.Windows.Forms.Form
    {
        /// <summary>
        /// Cancel never touches this, so after Cancel it still holds the defaults the boxes were
        /// filled from.
        /// </summary>
        public ParkingIslandsConfig Config { get; private set; } = new ParkingIslandsConfig();

        // TIN surface ids in the order of the combo's names.
        List<ObjectId> surfaceIds = new List<ObjectId>();

        public FrmParkingIslands()
        {
            InitializeComponent();
        }

        private void FrmParkingIslands_Load(object sender, EventArgs e)
        {
            Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            CivilDocument civilDoc = CivilApplication.ActiveDocument;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // Only TIN surfaces are offered, as the island's breaklines go into a TIN surface.
                foreach (ObjectId objId in civilDoc.GetSurfaceIds())
                {
                    // The `as` cast gives null for a surface of any other type, so that surface is
                    // skipped.
                    TinSurface surf = tr.GetObject(objId, OpenMode.ForRead) as TinSurface;
                    if (surf == null) continue;
                    // The id and the name are added together so that combo index i always matches
                    // surfaceIds[i], which BtnOK_Click relies on.
                    surfaceIds.Add(objId);
                    CmbSurface.Items.Add(surf.Name);
                }
                tr.Commit();
            }
            // With no TIN surface in the drawing, the combo stays at index -1, which OK then
            // rejects.
            if (CmbSurface.Items.Count > 0) { CmbSurface.SelectedIndex = 0; }

            // The boxes start from the configuration's defaults.
            TxtGutterOffset.Text = Config.Gutter.Offset.ToString();
            // ToString uses the current culture, as TryParse in BtnOK_Click does, so the defaults
            // read back unchanged.
            TxtGutterVertical.Text = Config.Gutter.VerticalDistance.ToString();
            TxtGutterLayer.Text = Config.Gutter.LayerName;
            TxtCurbFaceOffset.Text = Config.CurbFace.Offset.ToString();
            TxtCurbFaceVertical.Text = Config.CurbFace.VerticalDistance.ToString();
            TxtCurbFaceLayer.Text = Config.CurbFace.LayerName;
            TxtBackOfCurbOffset.Text = Config.BackOfCurb.Offset.ToString();
            TxtBackOfCurbVertical.Text = Config.BackOfCurb.VerticalDistance.ToString();
            TxtBackOfCurbLayer.Text = Config.BackOfCurb.LayerName;
            ChkAddCurbToSurface.Checked = Config.AddCurbToSurface;
            ChkCreateEdgeOfPavement.Checked = Config.CreateEdgeOfPavement;
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            if (CmbSurface.SelectedIndex < 0)
            {
                MessageBox.Show("Please select a TIN surface");
                return;
            }
            // The checks stop at the first box that is not a number, such as an empty box or
            // "abc". Reaching the code below means all six values were parsed.
            if (!double.TryParse(TxtGutterOffset.Text, out double gutterOffset) ||
                !double.TryParse(TxtGutterVertical.Text, out double gutterVertical) ||
                !double.TryParse(TxtCurbFaceOffset.Text, out double curbFaceOffset) ||
                !double.TryParse(TxtCurbFaceVertical.Text, out double curbFaceVertical) ||
                !double.TryParse(TxtBackOfCurbOffset.Text, out double backOffset) ||
                !double.TryParse(TxtBackOfCurbVertical.Text, out double backVertical))
            {
                MessageBox.Show("Offsets and vertical distances must be numbers");
                return;
            }
            // Trimming makes a name of only spaces count as empty, and the trimmed names are the
            // ones stored in Config.
            if (TxtGutterLayer.Text.Trim().Length == 0 || TxtCurbFaceLayer.Text.Trim().Length == 0 || TxtBackOfCurbLayer.Text.Trim().Length == 0)
            {
                MessageBox.Show("Please enter a layer for each section");
                return;
            }

            // SelectedIndex is known to be 0 or more here, and it is the same index into the
            // parallel id list.
            Config.SurfaceId = surfaceIds[CmbSurface.SelectedIndex];
            Config.SurfaceName = CmbSurface.Text;
            Config.Gutter = new CurbSectionConfig(gutterOffset, gutterVertical, TxtGutterLayer.Text.Trim());
            Config.CurbFace = new CurbSectionConfig(curbFaceOffset, curbFaceVertical, TxtCurbFaceLayer.Text.Trim());
            Config.BackOfCurb = new CurbSectionConfig(backOffset, backVertical, TxtBackOfCurbLayer.Text.Trim());
            Config.AddCurbToSurface = ChkAddCurbToSurface.Checked;
            Config.CreateEdgeOfPavement = ChkCreateEdgeOfPavement.Checked;

            // ShowDialog returns this result, which tells the caller that Config is filled.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
