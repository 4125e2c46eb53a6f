/*
 * Builds a two-column legend table in the active drawing's model space from choices made in this
 * dialog. On load it fills two checked lists with Civil 3D point style names and named block
 * names, and two combo boxes with table styles and annotation scales. The user ticks and reorders
 * entries, edits the title and header texts, and types or picks an insertion point. On OK the
 * table gets one row per ticked point style, showing its marker block and description, then one
 * row per ticked block, showing the block and its name. It is then scaled about its insertion
 * point by the chosen scale's drawing units. The order of items in each list is the order of the
 * rows, so the move buttons decide the layout of the legend.
 */
using System;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.Civil.ApplicationServices;
using System.Windows.Forms;
using Autodesk.Civil.DatabaseServices;
using Autodesk.Civil.DatabaseServices.Styles;
using System.Collections.Generic;
using System.Xml.Serialization;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace VelveLor
{
    public partial class FrmInsertSymbolLegend: System.Windows.Forms.Form
    {
        /// <summary>
        /// Only creates and wires the controls; the lists stay empty until the Load handler reads
        /// the drawing.
        /// </summary>
        public FrmInsertSymbolLegend()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the lists from the drawing: its point styles, its named blocks (no layouts, no
        /// anonymous blocks), its table styles and annotation scales, the current ones chosen.
        /// </summary>
        private void FrmInsertSymbolLegend_Load(object sender, EventArgs e)
        {
            // The lists reflect the drawing that is active when the form loads; OK later reopens
            // the active drawing and matches entries by name.
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            CivilDocument civDoc = CivilApplication.ActiveDocument;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // Names are added in the style collection's order, which becomes the starting row
                // order until the user moves them.
                foreach (ObjectId ptStyleId in civDoc.Styles.PointStyles)
                {
                    LstPointStyles.Items.Add(((PointStyle)tr.GetObject(ptStyleId, OpenMode.ForRead)).Name);
                }

                BlockTable blockTable = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                foreach (ObjectId btrId in blockTable)
                {
                    BlockTableRecord btr = (BlockTableRecord)tr.GetObject(btrId, OpenMode.ForRead);
                    // Layout records (model and paper space) and anonymous records are skipped, so
                    // only blocks a user can name are offered.
                    if (btr.IsLayout == false && btr.IsAnonymous == false)
                    {
                        LstBlocks.Items.Add(btr.Name);
                    }
                }

                DBDictionary tableStyles = (DBDictionary)tr.GetObject(db.TableStyleDictionaryId, OpenMode.ForRead);
                foreach (DBDictionaryEntry tableStyle in tableStyles)
                {
                    CmbTableStyle.Items.Add(tableStyle.Key);
                    // Selection is matched on the style's id, not its name; when nothing matches,
                    // SelectedIndex stays -1, the combo text stays empty and GetTableStyleByName
                    // falls back to the current style.
                    if (tableStyle.Value == db.Tablestyle)
                    {
                        CmbTableStyle.SelectedIndex = CmbTableStyle.Items.Count - 1;
                    }
                }

                // The current scale is matched by name; if none matches, no entry is selected and
                // OK keeps a scale factor of 1.
                foreach (AnnotationScale acAnnoScale in db.ObjectContextManager.GetContextCollection("ACDB_ANNOTATIONSCALES"))
                {
                    CmbAnnotationScale.Items.Add(acAnnoScale.Name);
                    if (acAnnoScale.Name == db.Cannoscale.Name)
                    {
                        CmbAnnotationScale.SelectedIndex = CmbAnnotationScale.Items.Count - 1;
                    }
                }

                // Nothing was changed, so committing only ends the read-only transaction.
                tr.Commit();
            }
        }

        /// <summary>
        /// The id of the named table style; the drawing's current table style when none has that
        /// name.
        /// </summary>
        private ObjectId GetTableStyleByName(string styleName)
        {
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            ObjectId tableStyleId = db.Tablestyle;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                DBDictionary tableStyles = (DBDictionary)tr.GetObject(db.TableStyleDictionaryId, OpenMode.ForRead);
                // Checking first keeps a missing or empty name from reaching GetAt and leaves the
                // current style as the result.
                if (tableStyles.Contains(styleName))
                {
                    tableStyleId = tableStyles.GetAt(styleName);
                }
                tr.Commit();
            }
            return tableStyleId;
        }

        private void ChkCivil3dPoints_CheckedChanged(object sender, EventArgs e)
        {
            // Disabling the group greys out the list and its six buttons together.
            this.GrpCivil3dPoints.Enabled = ChkCivil3dPoints.Checked;
        }

        private void ChkAutoCADBlocks_CheckedChanged(object sender, EventArgs e)
        {
            // Same as for points: the block list and its buttons are enabled only while the box is
            // ticked.
            this.GrpAutoCADBlocks.Enabled = ChkAutoCADBlocks.Checked;
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            Document acDoc = Application.DocumentManager.MdiActiveDocument;
            Database db = acDoc.Database;
            Editor ed = acDoc.Editor;
            CivilDocument civDoc = CivilApplication.ActiveDocument;

            // Only the point style list is checked for an empty selection; on any failed check the
            // method returns and the dialog stays open.
            if (ChkCivil3dPoints.Checked == true && LstPointStyles.CheckedItems.Count == 0)
            {
                MessageBox.Show("Please select at least one Point Style.");
                return;
            }
            double dInsertionX, dInsertionY;
            // Both boxes are parsed with the current culture; an empty box fails the parse and
            // stops the command.
            if (!double.TryParse(TxtInsertionX.Text, out dInsertionX) || !double.TryParse(TxtInsertionY.Text, out dInsertionY))
            {
                MessageBox.Show("Please enter the insertion point.");
                return;
            }

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable blockTable = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                // Model space is opened for write because the finished table is appended to it.
                BlockTableRecord model = (BlockTableRecord)tr.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                
                //Create a new schedule table in memory
                Table acTable = new Table();

                //Set the table style
                acTable.TableStyle = GetTableStyleByName(CmbTableStyle.Text);

                // Row count is one per checked style and ticked block, plus one for the title and
                // one for the header unless the table style suppresses them. With 3 styles and
                // neither suppressed, that gives 5 rows.
                int imaxRows = LstPointStyles.CheckedItems.Count + (ChkAutoCADBlocks.Checked ? LstBlocks.CheckedItems.Count : 0);
                if (acTable.IsTitleSuppressed == false)
                {
                    imaxRows++;
                }
                if (acTable.IsHeaderSuppressed == false)
                {
                    imaxRows++;
                }

                double annoScale = 1;
                // The first scale whose name equals the combo text supplies its drawing units;
                // with no match the factor stays 1 and the table keeps its unscaled size.
                foreach (AnnotationScale acAnnoScale in db.ObjectContextManager.GetContextCollection("ACDB_ANNOTATIONSCALES"))
                {
                    if (CmbAnnotationScale.Text == acAnnoScale.Name)
                    {
                        annoScale = acAnnoScale.DrawingUnits;
                    }
                }

                //Set row and column count
                acTable.SetSize(imaxRows, 2);

                //Set title header
                acTable.Cells[0, 0].TextString = TxtTableTitle.Text;
                // Text heights are 0.1 here and grow with the table by the chosen scale, so a scale
                // with 50 drawing units gives text 5 units high.
                acTable.Cells[0, 0].TextHeight = 0.1;

                //Set column headers
                acTable.Cells[1, 0].TextString = TxtSymbolHeader.Text;
                acTable.Cells[1, 0].Alignment = CellAlignment.MiddleCenter;
                acTable.Cells[1, 0].TextHeight = 0.1;

                acTable.Cells[1, 1].TextString = TxtDescriptionHeader.Text;
                acTable.Cells[1, 1].Alignment = CellAlignment.MiddleCenter;
                acTable.Cells[1, 1].TextHeight = 0.1;

                //Iterate through point styles		
                List<PointStyle> pointStyles = new List<PointStyle>();
                // All point style objects are opened once up front, then matched by name for each
                // checked entry, so rows follow the checked list order and not the collection's
                // order.
                foreach (ObjectId ptStyle in civDoc.Styles.PointStyles.ToObjectIds())
                {
                    PointStyle civPointStyle = (PointStyle)tr.GetObject(ptStyle, OpenMode.ForRead);
                    pointStyles.Add(civPointStyle);
                }

                // Data rows start at index 2, after the title row 0 and the header row 1.
                int i = 2;
                for (int j = 0; j < LstPointStyles.CheckedItems.Count; j++)
                {
                    string styleName = LstPointStyles.CheckedItems[j].ToString();
                    foreach (PointStyle ptStyle in pointStyles)
                    {
                        // Every style whose name equals the checked entry gets a row, so a
                        // duplicated name yields more rows than were counted.
                        if (ptStyle.Name == styleName)
                        {
                            try
                            {
                                //only inset if we need to
                                if (i >= acTable.Rows.Count)
                                {
                                    // Adds one row of height 1 at index i when the rows sized
                                    // earlier are used up, as happens with duplicate names.
                                    acTable.InsertRows(i, 1, 1);
                                }

                                // Auto-scale is turned off for the symbol cell before its block is
                                // assigned.
                                acTable.SetAutoScale(i, 0, false);

                                //insert a block into the "symbol" column
                                acTable.Cells[i, 0].BlockTableRecordId = blockTable[ptStyle.MarkerSymbolName];
                                acTable.Cells[i, 0].Alignment = CellAlignment.MiddleCenter;

                                //set the description of the point style and fix the text height
                                acTable.Cells[i, 1].TextString = ptStyle.Description;
                                acTable.Cells[i, 1].TextHeight = 0.1;
                                acTable.Cells[i, 1].Alignment = CellAlignment.MiddleLeft;

                                i++;
                            }
                            catch (System.Exception ex)
                            {
                                // When the marker name is not in the block table, the indexer
                                // throws; the message goes to the command line and i is not
                                // advanced, so the next style reuses this row.
                                ed.WriteMessage("\n" + ex.Message);
                            }
                        }
                    }
                }

                // The ticked blocks follow, in their list order, a row each: the block in the
                // symbol column and its name as the description.
                for (int j = 0; ChkAutoCADBlocks.Checked && j < LstBlocks.CheckedItems.Count; j++)
                {
                    // The checked item text is used both to find the block and as its description
                    // text.
                    string blockName = LstBlocks.CheckedItems[j].ToString();
                    try
                    {
                        if (i >= acTable.Rows.Count)
                        {
                            acTable.InsertRows(i, 1, 1);
                        }
                        acTable.SetAutoScale(i, 0, false);
                        acTable.Cells[i, 0].BlockTableRecordId = blockTable[blockName];
                        acTable.Cells[i, 0].Alignment = CellAlignment.MiddleCenter;
                        acTable.Cells[i, 1].TextString = blockName;
                        acTable.Cells[i, 1].TextHeight = 0.1;
                        acTable.Cells[i, 1].Alignment = CellAlignment.MiddleLeft;
                        i++;
                    }
                    catch (System.Exception ex)
                    {
                        // As for point styles, a missing block only logs its message, and its row
                        // is reused by the next entry.
                        ed.WriteMessage("\n" + ex.Message);
                    }
                }
                // Rows sized above for rows that failed would stay blank at the end, so they are removed.
                if (i < acTable.Rows.Count)
                {
                    // With 5 rows sized and one entry failing, i ends at 4 and one trailing row is
                    // deleted.
                    acTable.DeleteRows(i, acTable.Rows.Count - i);
                }

                //Position the table
                acTable.Position = new Point3d(dInsertionX, dInsertionY, 0);
                // Scaling about the table's own position keeps the insertion point fixed while
                // everything else grows by the factor.
                acTable.TransformBy(Matrix3d.Scaling(annoScale, acTable.Position));

                // The table is appended first and then registered with the transaction; if
                // anything throws before Commit, disposing the transaction discards it.
                model.AppendEntity(acTable);
                tr.AddNewlyCreatedDBObject(acTable, true);

                tr.Commit();
            }

            // The dialog closes only after the table is committed; the early returns above keep it
            // open for correction.
            this.Close();
        }

        private void BtnCheckAllStyles_Click(object sender, EventArgs e)
        {
            // Ticks every entry in turn; the four check and uncheck handlers differ only in the
            // list and the state.
            for(int i = 0; i < LstPointStyles.Items.Count; i++)
            {
                LstPointStyles.SetItemChecked(i, true);
            }
        }

        private void BtnUncheckAllStyles_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < LstPointStyles.Items.Count; i++)
            {
                LstPointStyles.SetItemChecked(i, false);
            }
        }

        private void BtnCheckAllBlocks_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < LstBlocks.Items.Count; i++)
            {
                LstBlocks.SetItemChecked(i, true);
            }
        }

        private void BtnUncheckAllBlocks_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < LstBlocks.Items.Count; i++)
            {
                LstBlocks.SetItemChecked(i, false);
            }
        }

        /// <summary>
        /// Direction is an offset, not a unit step: the item moves from SelectedIndex to
        /// SelectedIndex + direction, and the call does nothing when no item is selected or the
        /// target falls outside the list.
        /// </summary>
        public void MoveItem(CheckedListBox lstBox, int direction)
        {
            // Checking selected item
            if (lstBox.SelectedItem == null || lstBox.SelectedIndex < 0)
                return; // No selected item - nothing to do

            // Calculate new index using move direction
            int newIndex = lstBox.SelectedIndex + direction;

            // Checking bounds of the range
            if (newIndex < 0 || newIndex >= lstBox.Items.Count)
                return; // Index out of range - nothing to do

            // The check state is read before removal because the reinserted item comes back
            // unchecked and would otherwise lose its tick.
            bool wasChecked = lstBox.GetItemChecked(lstBox.SelectedIndex);
            object selected = lstBox.SelectedItem;

            // Removing removable element
            lstBox.Items.Remove(selected);
            // Insert it in new position
            lstBox.Items.Insert(newIndex, selected);
            // Restore selection
            lstBox.SetItemChecked(newIndex, wasChecked);
            // Reselecting the moved item lets repeated clicks keep moving the same entry.
            lstBox.SetSelected(newIndex, true);
        }

        private void BtnMoveToTopStyles_Click(object sender, EventArgs e)
        {
            // An offset of minus the index always lands on 0; with nothing selected, MoveItem
            // returns because SelectedItem is null.
            MoveItem(LstPointStyles, -LstPointStyles.SelectedIndex);
        }

        private void BtnMoveUpStyles_Click(object sender, EventArgs e)
        {
            MoveItem(LstPointStyles, -1);
        }

        private void BtnMoveDownStyles_Click(object sender, EventArgs e)
        {
            MoveItem(LstPointStyles, 1);
        }

        private void BtnMoveToBottomStyles_Click(object sender, EventArgs e)
        {
            // Lands on the last index: with 6 items and index 2 selected, the offset is 3 and the
            // item moves to index 5.
            MoveItem(LstPointStyles, (LstPointStyles.Items.Count - LstPointStyles.SelectedIndex - 1));
        }

        private void BtnMoveToTopBlocks_Click(object sender, EventArgs e)
        {
            // Same offset as for point styles, so the selected block lands at index 0.
            MoveItem(LstBlocks, -LstBlocks.SelectedIndex);
        }

        private void BtnMoveUpBlocks_Click(object sender, EventArgs e)
        {
            MoveItem(LstBlocks, -1);
        }

        private void BtnMoveDownBlocks_Click(object sender, EventArgs e)
        {
            MoveItem(LstBlocks, 1);
        }

        private void BtnMoveToBottomBlocks_Click(object sender, EventArgs e)
        {
            // Same offset rule as for point styles, so the selected block lands on the last index.
            MoveItem(LstBlocks, (LstBlocks.Items.Count - LstBlocks.SelectedIndex - 1));
        }


        private void BtnPickInsertionPoint_Click(object sender, EventArgs e)
        {
            Document acDoc = Application.DocumentManager.MdiActiveDocument;
            Database db = acDoc.Database;
            Editor ed = acDoc.Editor;

            // The interaction scope hides the modal dialog so the user can pick in the drawing,
            // and brings it back when disposed.
            using (EditorUserInteraction editIn = ed.StartUserInteraction(this))
            {
                PromptPointOptions promPoint = new PromptPointOptions("\nPick Schedule Insertion Point");
                // With AllowNone, pressing Enter returns None; any result other than OK returns
                // early and leaves both boxes unchanged.
                promPoint.AllowNone = true;
                PromptPointResult resPoint = ed.GetPoint(promPoint);

                if (resPoint.Status != Autodesk.AutoCAD.EditorInput.PromptStatus.OK || resPoint.Status == Autodesk.AutoCAD.EditorInput.PromptStatus.None)
                {
                    return;
                }

                // Only X and Y are kept, the table is placed at Z 0; ToString uses the current
                // culture, which matches the TryParse in the OK handler.
                TxtInsertionX.Text = resPoint.Value.X.ToString();
                TxtInsertionY.Text = resPoint.Value.Y.ToString();
            }
        }

        private void TxtInsertionX_KeyPress(object sender, KeyPressEventArgs e)
        {
            //allow numeric, control chars and hyphen
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && e.KeyChar != '-')
            {
                // Marking the key handled discards it, so only digits, control keys such as
                // Backspace, and hyphens reach the box.
                e.Handled = true;
            }

            //disallow more than one hyphen
            if (e.KeyChar == '-' && TxtInsertionX.Text.Length > 0)
            {
                // A hyphen is kept only when the box is empty, so it can only be the first
                // character typed.
                e.Handled = true;
            }
        }

        private void TxtInsertionY_KeyPress(object sender, KeyPressEventArgs e)
        {
            //allow numeric, control chars and hyphen
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && e.KeyChar != '-')
            {
                // Same filter as the X box: digits, control keys and hyphens pass, anything else
                // is discarded.
                e.Handled = true;
            }

            //disallow more than one hyphen
            if (e.KeyChar == '-' && TxtInsertionY.Text.Length > 0)
            {
                // As for X, a hyphen is accepted only while the box is empty.
                e.Handled = true;
            }
        }

        private void BtnLoadLegendConfig_Click(object sender, EventArgs e)
        {

        }

        private void BtnSaveLegendConfig_Click(object sender, EventArgs e)
        {

        }
    }
}
