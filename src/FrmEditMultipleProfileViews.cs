/*
 * Lets a user pick a Civil 3D alignment, see its profile views in a checked list, stage new
 * station ranges, elevation ranges and a style on the checked rows, and then write those staged
 * values to the drawing. Load fills the alignment and style combos, choosing an alignment fills
 * the list from the drawing, and double-clicking a row loads that view's current values into the
 * edit boxes. Apply Values copies the edit box values into the checked rows and marks them red. OK
 * reads the row text back and writes it to each checked view. The list rows are the only state
 * kept between Apply Values and OK, and each view is found again by alignment name and view name
 * through GetAlignmentByName and GetProfileViewByName.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Civil;
using Autodesk.Civil.ApplicationServices;
using Autodesk.Civil.DatabaseServices;
using Autodesk.Civil.DatabaseServices.Styles;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace VelveLor
{
    public partial class FrmEditMultipleProfileViews : Form
    {
        public FrmEditMultipleProfileViews()
        {
            // Builds the controls and wires their event handlers; no drawing data is read until
            // the Load handler runs.
            InitializeComponent();
        }

        /// <summary>
        /// Fills CmbAlignment with every alignment name and CmbProfileViewStyle with every profile
        /// view style name, reading both in one read-only transaction. Styles are loaded only
        /// inside the alignment check, so both combos depend on GetAlignmentIds returning a
        /// collection. Both combos are Sorted, so their items appear alphabetically rather than in
        /// drawing order.
        /// </summary>
        private void FrmEditMultipleProfileViews_Load(object sender, EventArgs e)
        {
            
            //Get the current document and database.
            Document doc = AcadApp.DocumentManager.CurrentDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            //Get the Civil 3D Object.
            CivilDocument civilDoc = CivilApplication.ActiveDocument;

            //Get the info of the alignments and profilesView
            ObjectIdCollection alignmentIds = civilDoc.GetAlignmentIds();

            // ToList takes the style ObjectIds up front; their names are read inside the
            // transaction below.
            List<ObjectId> profileViewsStylesIdList = civilDoc.Styles.ProfileViewStyles.ToList();

            // Verify if there is alignment on this drawing.
            if (alignmentIds != null)
            {
                using (Transaction ltr = db.TransactionManager.StartTransaction())
                {
                    foreach (ObjectId alignId in alignmentIds)
                    {
                        // Only the name goes into the combo. Later handlers turn the name back
                        // into an id with GetAlignmentByName, so two alignments sharing a name
                        // both resolve to the first match.
                        Alignment alignment = (Alignment)ltr.GetObject(alignId, OpenMode.ForRead);
                        // Add the alignments to the list
                        CmbAlignment.Items.Add(alignment.Name);
                    }

                    //Get the Profile View Styles

                    foreach (ObjectId styleId in profileViewsStylesIdList)
                    {
                        ProfileViewStyle style = (ProfileViewStyle)ltr.GetObject(styleId, OpenMode.ForRead);
                        CmbProfileViewStyle.Items.Add(style.Name);
                    }

                    ltr.Commit();
                }
            }
        }

        /// <summary>
        /// Rebuilds the list for the chosen alignment. Clearing first drops every row, including
        /// values staged by Apply Values for the previous alignment.
        /// </summary>
        private void CmbAlignment_SelectedIndexChanged(object sender, EventArgs e)
        {
            //Get the current document and database.
            Document doc = AcadApp.DocumentManager.CurrentDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            //Get the Civil 3D Object.
            CivilDocument civilDoc = CivilApplication.ActiveDocument;
            LstProfileViews.Items.Clear();
            // Get the alignment by name
            using (Transaction ltr = db.TransactionManager.StartTransaction())
            {
                // GetAlignmentByName starts its own transaction, which nests inside ltr.
                ObjectId alignId = GetAlignmentByName(CmbAlignment.Text);
                if (alignId != ObjectId.Null)
                {
                    // Get the alignment
                    Alignment alignment = (Alignment)ltr.GetObject(alignId, OpenMode.ForRead);
                    // Get the proviles view ids
                    ObjectIdCollection profIds = alignment.GetProfileViewIds();
                    foreach (ObjectId profId in profIds)
                    {
                        // Get the profile view
                        Autodesk.Civil.DatabaseServices.ProfileView profView = (Autodesk.Civil.DatabaseServices.ProfileView)ltr.GetObject(profId, OpenMode.ForRead);
                        // The column order here (name, start station, end station, min elevation,
                        // max elevation, style) sets SubItems indexes 1 to 5, which
                        // BtnApplyValues_Click and Btn_OK_Click both read. Stations keep full
                        // precision, while elevations are rounded to two decimals, so 101.237
                        // shows as 101.24.
                        ListViewItem item = new ListViewItem(profView.Name);
                        item.SubItems.Add(profView.StationStart.ToString());
                        item.SubItems.Add(profView.StationEnd.ToString());
                        item.SubItems.Add(Math.Round(profView.ElevationMin, 2).ToString());
                        item.SubItems.Add(Math.Round(profView.ElevationMax, 2).ToString());
                        item.SubItems.Add(profView.StyleName);

                        LstProfileViews.Items.Add(item);
                    }
                }
                LstProfileViews.Sort();
                ltr.Commit();
            }
        }

        /// <summary>
        /// Linear search over all alignments for the first one whose name equals the argument
        /// exactly, with case counted. Returns ObjectId.Null when no name matches.
        /// </summary>
        private ObjectId GetAlignmentByName(string strAlignmentName)
        {
            //Initialize the output parameter
            ObjectId alignId = ObjectId.Null;

            // Get the current document and database.
            Database db = AcadApp.DocumentManager.CurrentDocument.Database;

            CivilDocument civilDoc = CivilApplication.ActiveDocument;
            ObjectIdCollection alignmentIds = civilDoc.GetAlignmentIds();

            using (Transaction ltr = db.TransactionManager.StartTransaction())
            {
                // Get the alignment
                foreach (ObjectId alignmentId in alignmentIds)
                {
                    Alignment alignment = (Alignment)ltr.GetObject(alignmentId, OpenMode.ForRead);

                    // Verify if the name of the alignment match with the object in the drawing
                    if (strAlignmentName == alignment.Name)
                    {
                        alignId = alignmentId;
                        break;
                    }
                }
                ltr.Commit();
            }

            return alignId;
        }

        /// <summary>
        /// Resolves the alignment by name, then scans its profile views for the first one with
        /// exactly the given name. Returns ObjectId.Null when either name is not found. Only views
        /// under that alignment are searched, so a view with the same name under another alignment
        /// is never matched.
        /// </summary>
        private ObjectId GetProfileViewByName(string strAlignmentName, string strProfileViewName)
        {
            // initializr the output parameter
            ObjectId profId = ObjectId.Null;

            // Get the current document and database.
            Database db = AcadApp.DocumentManager.CurrentDocument.Database;
            //Get the Civil 3D Object.
            CivilDocument civilDoc = CivilApplication.ActiveDocument;

            // Get the alignment by name
            ObjectId alignId = GetAlignmentByName(strAlignmentName);

            if (alignId != ObjectId.Null)
            {
                using (Transaction ltr = db.TransactionManager.StartTransaction())
                {
                    //Get the alignment
                    Alignment alignment = (Alignment)ltr.GetObject(alignId, OpenMode.ForRead);
                    // Verify if the name of the alignment match with the object in the drawing
                    if (strAlignmentName == alignment.Name)
                    {
                        // Get the profile Views Ids
                        ObjectIdCollection profIds = alignment.GetProfileViewIds();

                        if (profIds != null)
                        {
                            foreach (ObjectId id in profIds)
                            {
                                // Get the ProfileView
                                Autodesk.Civil.DatabaseServices.ProfileView profView = (Autodesk.Civil.DatabaseServices.ProfileView)ltr.GetObject(id, OpenMode.ForRead);
                                if (profView.Name == strProfileViewName)
                                {
                                    profId = id;
                                    break;
                                }
                            }
                        }

                    }

                    ltr.Commit();
                }
            }
            return profId;
        }

        private void BtnExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Loads the double-clicked view's values from the drawing rather than from the row, so red
        /// values staged by Apply Values are not shown back in the boxes. HitTest leaves Item null
        /// when the click lands on empty space below the rows.
        /// </summary>
        private void LstProfileViews_MouseDoubleClick(object sender, MouseEventArgs e)
        {

            // Get the current document and database.
            Database db = AcadApp.DocumentManager.CurrentDocument.Database;

            //Get the Civil 3D Object.
            CivilDocument civilDoc = CivilApplication.ActiveDocument;


            var item = ((ListView)sender).HitTest(e.Location);

            if (item != null && item.Item != null)
            {
                string strProfileViewItem = item.Item.Text;

                ObjectId profViewId = GetProfileViewByName(CmbAlignment.Text, strProfileViewItem);
                if (profViewId != ObjectId.Null)
                {
                    //Get the Profile View Information
                    using (Transaction ltr = db.TransactionManager.StartTransaction())
                    {
                        Autodesk.Civil.DatabaseServices.ProfileView profView = (Autodesk.Civil.DatabaseServices.ProfileView)ltr.GetObject(profViewId, OpenMode.ForRead);
                        //Load ProfielView values in the corresponding text boxes
                        TxtStartStation.Text = profView.StationStart.ToString();
                        TxtEndStation.Text = profView.StationEnd.ToString();
                        TxtMinElevation.Text = Math.Round(profView.ElevationMin, 2).ToString();
                        TxtMaxElevation.Text = Math.Round(profView.ElevationMax, 2).ToString();
                        // The style combo is a DropDownList filled from the drawing's profile view
                        // styles, so this name selects one of those loaded items.
                        CmbProfileViewStyle.Text = profView.StyleName;
                        ltr.Commit();
                    }
                }
            }

        }

        /// <summary>
        /// Left justify is tied only to the start station box. Unchecking Start Station disables
        /// it, and Btn_OK_Click tests its Enabled state as well as Checked.
        /// </summary>
        private void ChkStartStation_CheckedChanged(object sender, EventArgs e)
        {
            if (ChkStartStation.Checked)
            {
                TxtStartStation.Enabled = true;
                ChkLeftJustify.Enabled = true;
            }
            else
            {
                TxtStartStation.Enabled = false;
                ChkLeftJustify.Enabled = false;
            }
        }

        /// <summary>
        /// These handlers only enable or disable their input. The Checked values themselves are
        /// read again in BtnApplyValues_Click and Btn_OK_Click.
        /// </summary>
        private void ChkEndStation_CheckedChanged(object sender, EventArgs e)
        {
            if (ChkEndStation.Checked)
            {
                TxtEndStation.Enabled = true;
            }
            else
            {
                TxtEndStation.Enabled = false;
            }
        }

        private void ChkMinElevation_CheckedChanged(object sender, EventArgs e)
        {
            if (ChkMinElevation.Checked)
            {
                TxtMinElevation.Enabled = true;
            }
            else
            {
                TxtMinElevation.Enabled = false;
            }
        }

        private void ChkMaxElevation_CheckedChanged(object sender, EventArgs e)
        {
            if (ChkMaxElevation.Checked)
            {
                TxtMaxElevation.Enabled = true;
            }
            else
            {
                TxtMaxElevation.Enabled = false;
            }
        }

        private void ChkProfileViewStyle_CheckedChanged(object sender, EventArgs e)
        {
            if (ChkProfileViewStyle.Checked)
            {
                CmbProfileViewStyle.Enabled = true;
            }
            else
            {
                CmbProfileViewStyle.Enabled = false;
            }
        }

        /// <summary>
        /// Copies the items to an array before clearing, so every row can be re-added in its
        /// original order. Unchecked rows go back unchanged. Each checked row is replaced by a new
        /// checked row whose cells come from the edit boxes where the matching check box is on, and
        /// from the old row otherwise.
        /// </summary>
        private void BtnApplyValues_Click(object sender, EventArgs e)
        {
            ListViewItem[] items = new ListViewItem[LstProfileViews.Items.Count];

            LstProfileViews.Items.CopyTo(items, 0);

            LstProfileViews.Items.Clear();

            foreach (ListViewItem item in items)
            {
                if (item.Checked && item != null)
                {
                    ListViewItem itm = new ListViewItem(item.Text);
                    itm.Checked = true;
                    // Without this, the row's ForeColor would apply to every cell and the red
                    // marking of changed cells would not show.
                    itm.UseItemStyleForSubItems = false;

                    //Start Station
                    if (ChkStartStation.Checked)
                    {
                        ListViewItem.ListViewSubItem subItem = new ListViewItem.ListViewSubItem();
                        // The box text is copied as typed. An empty box gives an empty cell, which
                        // Btn_OK_Click later fails to convert to a number.
                        subItem.Text = TxtStartStation.Text;
                        subItem.ForeColor = System.Drawing.Color.Red;
                        itm.SubItems.Add(subItem);
                    }
                    else
                    {
                        // Example: take a checked row with start 0 and end 500, with Start Station
                        // checked and 100 in its box, and End Station unchecked. The row becomes
                        // start 100 in red, with end 500 unchanged.
                        itm.SubItems.Add(item.SubItems[1].Text);
                    }

                    //End Station
                    if (ChkEndStation.Checked)
                    {
                        ListViewItem.ListViewSubItem subItem = new ListViewItem.ListViewSubItem();
                        subItem.Text = TxtEndStation.Text;
                        subItem.ForeColor = System.Drawing.Color.Red;
                        itm.SubItems.Add(subItem);
                    }
                    else
                    {
                        itm.SubItems.Add(item.SubItems[2].Text);
                    }

                    //Min Elevation
                    if (ChkMinElevation.Checked)
                    {
                        ListViewItem.ListViewSubItem subItem = new ListViewItem.ListViewSubItem();
                        subItem.Text = TxtMinElevation.Text;
                        subItem.ForeColor = System.Drawing.Color.Red;
                        itm.SubItems.Add(subItem);
                    }
                    else
                    {
                        itm.SubItems.Add(item.SubItems[3].Text);
                    }

                    //Max Elevation
                    if (ChkMaxElevation.Checked)
                    {
                        ListViewItem.ListViewSubItem subItem = new ListViewItem.ListViewSubItem();
                        subItem.Text = TxtMaxElevation.Text;
                        subItem.ForeColor = System.Drawing.Color.Red;
                        itm.SubItems.Add(subItem);
                    }
                    else
                    {
                        itm.SubItems.Add(item.SubItems[4].Text);
                    }

                    //Profile View Style 
                    if (ChkProfileViewStyle.Checked)
                    {
                        // A checked style box with no style selected keeps the row's old style,
                        // the same rule Btn_OK_Click applies.
                        if (CmbProfileViewStyle.SelectedIndex != -1)
                        {
                            ListViewItem.ListViewSubItem subItem = new ListViewItem.ListViewSubItem();
                            subItem.Text = CmbProfileViewStyle.Text;
                            subItem.ForeColor = System.Drawing.Color.Red;
                            itm.SubItems.Add(subItem);
                        }
                        else
                        {
                            itm.SubItems.Add(item.SubItems[5].Text);
                        }
                    }
                    else
                    {
                        itm.SubItems.Add(item.SubItems[5].Text);
                    }
                    // The new row takes the old row's place because rows are re-added in the
                    // snapshot's order.
                    LstProfileViews.Items.Add(itm);
                }
                else
                {
                    // Because the same item object is added back, an unchecked row keeps any red
                    // values from an earlier Apply Values.
                    LstProfileViews.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Writes the cell values of every checked row to the drawing in one transaction, whether
        /// or not Apply Values changed that row. Each row's view is found again by name under the
        /// alignment currently shown in CmbAlignment. A row whose name has no match is skipped
        /// without a message.
        /// </summary>
        private void Btn_OK_Click(object sender, EventArgs e)
        {
            // Get the current document and database.
            Database db = AcadApp.DocumentManager.CurrentDocument.Database;

            //Get the Civil 3D Object.
            CivilDocument civilDoc = CivilApplication.ActiveDocument;

            // Verify if there is profiles to modify in the listView
            if (LstProfileViews.Items.Count <= 0)
            {
                MessageBox.Show("There are not profiles to edit", "Edit profiles", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            try
            {
                using (Transaction ltr = db.TransactionManager.StartTransaction())
                {
                    foreach (ListViewItem itm in LstProfileViews.Items)
                    {
                        //Get the profile view id by name
                        if (itm.Checked)
                        {
                            ObjectId profId = GetProfileViewByName(CmbAlignment.Text, itm.Text);

                            if (profId != ObjectId.Null)
                            {
                                //Get the Profile view object
                                Autodesk.Civil.DatabaseServices.ProfileView profView = (Autodesk.Civil.DatabaseServices.ProfileView)ltr.GetObject(profId, OpenMode.ForWrite);
                                //Get the position of the ProfileView
                                Point3d profViewPosition = profView.Location;

                                //Update the ProfileViewInformation
                                if (ChkStartStation.Checked == true || ChkEndStation.Checked == true)
                                {
                                    profView.StationRangeMode = StationRangeType.UserSpecified;
                                    profView.StationStart = Convert.ToDouble(itm.SubItems[1].Text);
                                    profView.StationEnd = Convert.ToDouble(itm.SubItems[2].Text);
                                    //If LeftJustify is marked, try to Left Justify the ProfileView
                                    if (ChkLeftJustify.Checked == true && ChkLeftJustify.Enabled == true)
                                    {
                                        // The location was read before the station change and is
                                        // written back after it, so the view is set to the
                                        // position it had before the edit.
                                        profView.Location = profViewPosition;
                                    }
                                }

                                if (ChkMinElevation.Checked == true || ChkMaxElevation.Checked == true)
                                {
                                    profView.ElevationRangeMode = ElevationRangeType.UserSpecified;
                                    // Elevations in the row were rounded to two decimals when the
                                    // list was filled. So with either elevation box checked, a row
                                    // can go from 101.237 to 101.24 even if its elevations were
                                    // never edited.
                                    profView.ElevationMin = Convert.ToDouble(itm.SubItems[3].Text);
                                    profView.ElevationMax = Convert.ToDouble(itm.SubItems[4].Text);
                                }

                                // As in Apply Values, with no style picked the view keeps its own.
                                if (ChkProfileViewStyle.Checked == true && CmbProfileViewStyle.SelectedIndex != -1)
                                {
                                    // The style is looked up by name in the drawing's profile view
                                    // style collection, the same collection that filled the combo.
                                    ObjectId styleId = civilDoc.Styles.ProfileViewStyles[CmbProfileViewStyle.Text];
                                    profView.StyleId = styleId;
                                }
                            }
                        }
                    }
                    ltr.Commit();

                    // Shown once after the commit; it does not report how many rows were written
                    // or skipped.
                    MessageBox.Show("The changes were made successfully", "Edit profiles", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

            }
            catch (System.Exception ex)
            {
                // A value that cannot be written, such as a station that is not a number, ends
                // here; the transaction is not committed, so nothing is changed.
                MessageBox.Show("The changes could not be made: " + ex.Message, "Edit profiles", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Lets through control keys, digits, '-' and '.', and accepts '-' only while the box is
        /// empty, so a minus can only come first. For example, "-5" can be typed into an empty box,
        /// but after "5" a '-' is dropped. The check looks at each keystroke alone, so text such as
        /// "1.2.3" or pasted text can still reach the box; the conversion in Btn_OK_Click is where
        /// such a value fails.
        /// </summary>
        private void TxtStartStation_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!(Char.IsControl(e.KeyChar) || Char.IsDigit(e.KeyChar) || e.KeyChar == '-' || e.KeyChar == '.'))
            {
                e.Handled = true;
            }

            if (e.KeyChar == '-')
            {
                if (TxtStartStation.Text.Length > 0)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Same keystroke filter as TxtStartStation_KeyPress, applied to TxtEndStation.
        /// </summary>
        private void TxtEndStation_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!(Char.IsControl(e.KeyChar) || Char.IsDigit(e.KeyChar) || e.KeyChar == '-' || e.KeyChar == '.'))
            {
                e.Handled = true;
            }

            if (e.KeyChar == '-')
            {
                if (TxtEndStation.Text.Length > 0)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Same keystroke filter, applied to TxtMinElevation; a negative elevation is entered by
        /// typing '-' first.
        /// </summary>
        private void TxtMinElevation_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!(Char.IsControl(e.KeyChar) || Char.IsDigit(e.KeyChar) || e.KeyChar == '-' || e.KeyChar == '.'))
            {
                e.Handled = true;
            }

            if (e.KeyChar == '-')
            {
                if (TxtMinElevation.Text.Length > 0)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Same keystroke filter, applied to TxtMaxElevation.
        /// </summary>
        private void TxtMaxElevation_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!(Char.IsControl(e.KeyChar) || Char.IsDigit(e.KeyChar) || e.KeyChar == '-' || e.KeyChar == '.'))
            {
                e.Handled = true;
            }

            if (e.KeyChar == '-')
            {
                if (TxtMaxElevation.Text.Length > 0)
                {
                    e.Handled = true;
                }
            }
        }
    }
}
