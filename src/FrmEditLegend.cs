/*
 * Edits a three-column legend CSV (CATEGORY, NAME, DESCRIPTION) one row at a time. New... or
 * Open... builds dtLegend, the DataTable that every other handler reads and changes, and Open...
 * also fills it from the chosen file. The current row exists only as the 1-based number in
 * TxtRowNumber. The navigation, copy, delete and edit handlers parse that number to find the table
 * row, and LstLegend shows the row as three items in column order. Edits stay in memory until OK
 * rewrites the whole file at the path in TxtDBFfile; Cancel closes without writing.
 */
using System;
using System.IO;
using System.Data;
using System.Windows.Forms;

namespace VelveLor
{
    public partial class FrmEditLegend : Form
    {
        /// <summary>
        /// Public, so code outside the form can reach it. It is null until New... or Open... sets
        /// it, and the row handlers dereference it. The row buttons start disabled in the designer,
        /// so they can only be clicked after one of those two handlers has run.
        /// </summary>
        public DataTable dtLegend;

        public FrmEditLegend()
        {
            InitializeComponent();
        }
        private void BtnNewFile_Click(object sender, EventArgs e)
        {
            // Only a path is chosen here. Nothing is written to disk until OK, and the overwrite
            // prompt appears only when the chosen name already exists.
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.OverwritePrompt = true;
            saveFileDialog.Filter = "Legend File(*.csv)|*.csv";

            if (saveFileDialog.ShowDialog() == DialogResult.OK)       // Get the file directory
            {
                // A fresh empty table replaces any previous one, so unsaved changes to an earlier
                // file are dropped.
                dtLegend = new DataTable();                        // Info is read from the csv file to a datatable
                LstLegend.Items.Clear();
                TxtEdit.Clear();

                // The box is read-only and holds the path that BtnOK later writes to.
                TxtDBFfile.Text = saveFileDialog.FileName;           // Show database file name in the form

                // Create columns in the datatable
                DataColumn dCol;
                dCol = dtLegend.Columns.Add("CATEGORY");
                dCol.DataType = typeof(string);
                dCol = dtLegend.Columns.Add("NAME");
                dCol.DataType = typeof(string);
                dCol = dtLegend.Columns.Add("DESCRIPTION");
                dCol.DataType = typeof(string);
                LblRows.Text = dtLegend.Rows.Count.ToString();               // Show number of rows in Database

                // Row 0 stands for an empty table. Only New is enabled, because First, Next, Last,
                // Copy and Delete all index an existing row.
                TxtRowNumber.Text = "0";
                BtnNew.Enabled = true;
                BtnFirst.Enabled = false;
                BtnNext.Enabled = false;
                BtnLast.Enabled = false;
                BtnCopy.Enabled = false;
                BtnDelete.Enabled = false;
            }
        }
        private void BtnChange_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "Legend File(*.csv)|*.csv";

            if (openFileDialog.ShowDialog() == DialogResult.OK)       // Get the file directory
            {
                // The table is replaced only once a file is chosen, so cancelling the dialog keeps
                // the one being edited.
                dtLegend = new DataTable();                        // Info is read from the csv file to a datatable
                LstLegend.Items.Clear();
                TxtEdit.Clear();

                TxtDBFfile.Text = openFileDialog.FileName;           // Show database file name in the form

                // Create columns in the datatable
                DataColumn dCol;
                dCol = dtLegend.Columns.Add("CATEGORY");
                dCol.DataType = typeof(string);
                dCol = dtLegend.Columns.Add("NAME");
                dCol.DataType = typeof(string);
                dCol = dtLegend.Columns.Add("DESCRIPTION");
                dCol.DataType = typeof(string);

                // Read the data in the csv file to the datatable
                StreamReader srPol = new StreamReader(openFileDialog.FileName);
                // The first line is taken as the header and discarded. BtnOK writes a fixed
                // CATEGORY,NAME,DESCRIPTION header back, so the file's own header text is not
                // kept.
                srPol.ReadLine();
                while (!srPol.EndOfStream)
                {
                    string sRegLn = srPol.ReadLine();
                    // A line with fewer than three comma-separated fields (a blank one too) is
                    // skipped. Only the first three are kept and any further fields are dropped.
                    // Fields are not unquoted, so a value containing a comma moves the rest of the
                    // line into the next columns.
                    string[] sFileInfo = sRegLn.Split(',');
                    if (sFileInfo.Length < 3) continue;

                    // adding row
                    DataRow dr = dtLegend.NewRow();
                    // Values are stored as read, with no trimming, so spaces next to a comma stay
                    // part of the value.
                    dr[0] = sFileInfo[0];
                    dr[1] = sFileInfo[1];
                    dr[2] = sFileInfo[2];
                    dtLegend.Rows.Add(dr);
                }
                srPol.Close();
                LblRows.Text = dtLegend.Rows.Count.ToString();               // Show number of rows in Database

                // Show data in first row
                if (dtLegend.Rows.Count >= 1)
                {
                    // With no data rows, this block is skipped and the list stays empty.
                    TxtRowNumber.Text = "1";                             // Current row number

                    LstLegend.Items.Clear();
                    ListViewItem lvi = new ListViewItem("CATEGORY");
                    lvi.SubItems.Add(dtLegend.Rows[0][0].ToString());
                    LstLegend.Items.Add(lvi);
                    ListViewItem lvi2 = new ListViewItem("NAME");
                    lvi2.SubItems.Add(dtLegend.Rows[0][1].ToString());
                    LstLegend.Items.Add(lvi2);
                    ListViewItem lvi3 = new ListViewItem("DESCRIPTION");
                    lvi3.SubItems.Add(dtLegend.Rows[0][2].ToString());
                    LstLegend.Items.Add(lvi3);

                    // Previous and First are off because row 1 is already the one shown.
                    BtnNext.Enabled = true;
                    BtnPrevious.Enabled = false;
                    BtnFirst.Enabled = false;
                    BtnNew.Enabled = true;
                    BtnCopy.Enabled = true;
                    BtnDelete.Enabled= true;
                }
            }
        }
        private void BtnFirst_Click(object sender, EventArgs e)
        {
            // Needs at least one row, because Rows[0] is read directly.
            TxtRowNumber.Text = "1";

            LstLegend.Items.Clear();
            ListViewItem lvi = new ListViewItem("CATEGORY");
            lvi.SubItems.Add(dtLegend.Rows[0][0].ToString());
            LstLegend.Items.Add(lvi);
            ListViewItem lvi2 = new ListViewItem("NAME");
            lvi2.SubItems.Add(dtLegend.Rows[0][1].ToString());
            LstLegend.Items.Add(lvi2);
            ListViewItem lvi3 = new ListViewItem("DESCRIPTION");
            lvi3.SubItems.Add(dtLegend.Rows[0][2].ToString());
            LstLegend.Items.Add(lvi3);

            BtnNext.Enabled = true;
            BtnPrevious.Enabled = false;
            BtnFirst.Enabled = false;
            BtnLast.Enabled = true;
            TxtEdit.Clear();
        }   
        private void LstLegend_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The event also fires when items lose selection, and then SelectedItems is empty
                // and indexing it throws. The empty catch swallows that, and the count check below
                // clears the edit box instead.
                string sTemp = LstLegend.SelectedItems[0].SubItems[1].Text;
                // SubItems[1] is the value column; the item's own text is the column name.
                TxtEdit.Text = sTemp;
            }
            catch
            {

            }
            // Covers the deselect case, so TxtEdit never keeps a value from an item that is no
            // longer selected.
            if (LstLegend.SelectedItems.Count == 0)
            {
                TxtEdit.Clear();
            }
        }  
        private void BtnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        private void TxtRowNumber_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                int x;
                if (int.TryParse(TxtRowNumber.Text, out x))
                {
                    // TryParse has already shown the text is an int, so this conversion does not
                    // fail.
                    int iRowNum = Convert.ToInt32(TxtRowNumber.Text);

                    // Accepts 1 through Count. For 10 rows, 10 passes while 11 or 0 fails, and a
                    // failing number leaves the list as it was.
                    if (iRowNum < dtLegend.Rows.Count + 1 && iRowNum > 0)
                    {
                        LstLegend.Items.Clear();
                        ListViewItem lvi = new ListViewItem("CATEGORY");
                        lvi.SubItems.Add(dtLegend.Rows[iRowNum - 1][0].ToString());
                        LstLegend.Items.Add(lvi);
                        ListViewItem lvi2 = new ListViewItem("NAME");
                        lvi2.SubItems.Add(dtLegend.Rows[iRowNum - 1][1].ToString());
                        LstLegend.Items.Add(lvi2);
                        ListViewItem lvi3 = new ListViewItem("DESCRIPTION");
                        lvi3.SubItems.Add(dtLegend.Rows[iRowNum - 1][2].ToString());
                        LstLegend.Items.Add(lvi3);
                    }
                    TxtEdit.Clear();
                }
                else
                {
                    MessageBox.Show("Enter a valid row number.");
                }
            }
        }
        private void BtnNext_Click(object sender, EventArgs e)
        {
            // The current row is read back from the text box, so the number the box holds decides
            // which row comes next.
            int iRowNum = Convert.ToInt32(TxtRowNumber.Text);
            iRowNum++;

            TxtEdit.Clear();

            // Example: at row 4 of 5, iRowNum becomes 5 and passes 5 < 6, so index 4 is shown. At
            // row 5 of 5 it becomes 6 and fails, and Next and Last are switched off with the
            // display unchanged. These buttons therefore turn off only after a click past the end.
            if (iRowNum < dtLegend.Rows.Count + 1)
            {
                TxtRowNumber.Text = iRowNum.ToString();  // Current row number
                LstLegend.Items.Clear();

                ListViewItem lvi = new ListViewItem("CATEGORY");
                lvi.SubItems.Add(dtLegend.Rows[iRowNum - 1][0].ToString());
                LstLegend.Items.Add(lvi);

                ListViewItem lvi2 = new ListViewItem("NAME");
                lvi2.SubItems.Add(dtLegend.Rows[iRowNum - 1][1].ToString());
                LstLegend.Items.Add(lvi2);

                ListViewItem lvi3 = new ListViewItem("DESCRIPTION");
                lvi3.SubItems.Add(dtLegend.Rows[iRowNum - 1][2].ToString());
                LstLegend.Items.Add(lvi3);

                BtnPrevious.Enabled = true;
                BtnFirst.Enabled = true;
            }
            else
            {
                BtnNext.Enabled = false;
                BtnLast.Enabled = false;
            }
        }
        private void BtnPrevious_Click(object sender, EventArgs e)
        {
            int iRowNum = Convert.ToInt32(TxtRowNumber.Text);
            iRowNum--;
            TxtEdit.Clear();

            // Example: at row 1, iRowNum becomes 0 and fails iRowNum > 0, so Previous is switched
            // off and the display stays on row 1. The upper bound matters only when the box holds
            // a number past the end.
            if (iRowNum < dtLegend.Rows.Count + 1 && iRowNum > 0)
            {
                TxtRowNumber.Text = iRowNum.ToString();  // Current row number
                LstLegend.Items.Clear();

                ListViewItem lvi = new ListViewItem("CATEGORY");
                lvi.SubItems.Add(dtLegend.Rows[iRowNum - 1][0].ToString());
                LstLegend.Items.Add(lvi);

                ListViewItem lvi2 = new ListViewItem("NAME");
                lvi2.SubItems.Add(dtLegend.Rows[iRowNum - 1][1].ToString());
                LstLegend.Items.Add(lvi2);

                ListViewItem lvi3 = new ListViewItem("DESCRIPTION");
                lvi3.SubItems.Add(dtLegend.Rows[iRowNum - 1][2].ToString());
                LstLegend.Items.Add(lvi3);

                BtnNext.Enabled = true;
                BtnLast.Enabled = true;
            }
            else
            {
                BtnPrevious.Enabled = false;
            }
        }
        private void BtnLast_Click(object sender, EventArgs e)
        {
            // Count is the 1-based number of the last row, so index Count - 1 is shown. The table
            // must hold at least one row.
            int iRowNum = dtLegend.Rows.Count;
            TxtEdit.Clear();

            TxtRowNumber.Text = iRowNum.ToString();  // Current row number
            LstLegend.Items.Clear();

            ListViewItem lvi = new ListViewItem("CATEGORY");
            lvi.SubItems.Add(dtLegend.Rows[iRowNum - 1][0].ToString());
            LstLegend.Items.Add(lvi);

            ListViewItem lvi2 = new ListViewItem("NAME");
            lvi2.SubItems.Add(dtLegend.Rows[iRowNum - 1][1].ToString());
            LstLegend.Items.Add(lvi2);

            ListViewItem lvi3 = new ListViewItem("DESCRIPTION");
            lvi3.SubItems.Add(dtLegend.Rows[iRowNum - 1][2].ToString());
            LstLegend.Items.Add(lvi3);

            BtnNext.Enabled = false;
            BtnPrevious.Enabled = true;
            BtnLast.Enabled = false;
            BtnFirst.Enabled = true;
        }
        private void BtnOK_Click(object sender, EventArgs e)
        {
            // Write lines in opened csv file
            StreamWriter wrFile = new StreamWriter(TxtDBFfile.Text);
            wrFile.WriteLine("CATEGORY,NAME,DESCRIPTION");
            for (int i = 0; i < dtLegend.Rows.Count; i++)
            {
                wrFile.WriteLine(dtLegend.Rows[i][0].ToString() + "," + dtLegend.Rows[i][1].ToString() + "," + dtLegend.Rows[i][2].ToString());
            }
            wrFile.Close();
            // The form closes right after writing, so OK is the only save step.
            this.Close();
        }
        private void TxtEdit_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // The file separates its fields with bare commas, so a value may not hold one.
                if (TxtEdit.Text.Contains(","))
                {
                    MessageBox.Show("A value cannot contain a comma.");
                }
                else if (LstLegend.SelectedItems.Count == 1)
                {
                    // The list's item order (CATEGORY, NAME, DESCRIPTION) matches the table's
                    // column order, so the selected item index is used directly as the column
                    // index. Selecting NAME (index 1) on row 3 writes dtLegend.Rows[2][1].
                    int iRowNum = Convert.ToInt32(TxtRowNumber.Text);        // Current row value
                    int iColNum = LstLegend.SelectedIndices[0];
                    dtLegend.Rows[iRowNum - 1][iColNum] = TxtEdit.Text;
                    // The list item is updated in place along with the table, so the display
                    // matches without rebuilding the three items.
                    LstLegend.SelectedItems[0].SubItems[1].Text = TxtEdit.Text;
                    TxtEdit.Clear();
                }
                else
                {
                    MessageBox.Show("Select a column to edit.");
                }
            }
        }
        private void BtnNew_Click(object sender, EventArgs e)
        {
            // The count is taken before the row is added, so it is both the new row count and the
            // new row's 1-based number. With 4 rows, iCount is 5 and the new row lands at index 4.
            int iCount = dtLegend.Rows.Count + 1;
            LblRows.Text = iCount.ToString();  // Row count
            TxtRowNumber.Text = iCount.ToString();  // Current row number

            // adding row
            DataRow dr = dtLegend.NewRow();
            // The new row starts with three empty values, which are then filled one at a time
            // through TxtEdit.
            dr[0] = "";
            dr[1] = "";
            dr[2] = "";
            dtLegend.Rows.Add(dr);

            LstLegend.Items.Clear();
            ListViewItem lvi = new ListViewItem("CATEGORY");
            lvi.SubItems.Add(dtLegend.Rows[iCount - 1][0].ToString());
            LstLegend.Items.Add(lvi);

            ListViewItem lvi2 = new ListViewItem("NAME");
            lvi2.SubItems.Add(dtLegend.Rows[iCount - 1][1].ToString());
            LstLegend.Items.Add(lvi2);

            ListViewItem lvi3 = new ListViewItem("DESCRIPTION");
            lvi3.SubItems.Add(dtLegend.Rows[iCount - 1][2].ToString());
            LstLegend.Items.Add(lvi3);

            // The new row is the last one, so the view jumps to it and Next and Last are off.
            BtnNext.Enabled = false;
            BtnPrevious.Enabled = true;
            BtnLast.Enabled = false;
            BtnFirst.Enabled = true;
            TxtEdit.Clear();
        }
        private void BtnCopy_Click(object sender, EventArgs e)
        {
            int iCurrentRow = Convert.ToInt32(TxtRowNumber.Text);

            // adding row
            DataRow dr = dtLegend.NewRow();
            // The current row's values are copied as strings into a new row, which is appended at
            // the end and not next to its source.
            dr[0] = dtLegend.Rows[iCurrentRow - 1][0].ToString();
            dr[1] = dtLegend.Rows[iCurrentRow - 1][1].ToString();
            dr[2] = dtLegend.Rows[iCurrentRow - 1][2].ToString();

            dtLegend.Rows.Add(dr);

            // Example: copying row 2 of 4 adds row 5, and the boxes then show 5 of 5.
            int iCount = dtLegend.Rows.Count;
            LblRows.Text = iCount.ToString();  // Row count
            TxtRowNumber.Text = iCount.ToString();  // Current row number

            LstLegend.Items.Clear();
            ListViewItem lvi = new ListViewItem("CATEGORY");
            // The list is filled from the source row. At this point it holds the same values as
            // the copy, so what is shown matches the new current row.
            lvi.SubItems.Add(dtLegend.Rows[iCurrentRow - 1][0].ToString());
            LstLegend.Items.Add(lvi);

            ListViewItem lvi2 = new ListViewItem("NAME");
            lvi2.SubItems.Add(dtLegend.Rows[iCurrentRow - 1][1].ToString());
            LstLegend.Items.Add(lvi2);

            ListViewItem lvi3 = new ListViewItem("DESCRIPTION");
            lvi3.SubItems.Add(dtLegend.Rows[iCurrentRow - 1][2].ToString());
            LstLegend.Items.Add(lvi3);

            BtnNext.Enabled = false;
            BtnPrevious.Enabled = true;
            BtnLast.Enabled = false;
            BtnFirst.Enabled = true;
            TxtEdit.Clear();
        }
        private void BtnDelete_Click(object sender, EventArgs e)
        {
            int iCurrentRow = Convert.ToInt32(TxtRowNumber.Text);
            LstLegend.Items.Clear();

            // When only one row is left, it is not removed: its three values are blanked and it is
            // shown as row 1.
            if (dtLegend.Rows.Count == 1)
            {
                TxtRowNumber.Text = "1";
                LblRows.Text = "1";
                dtLegend.Rows[0][0] = "";
                dtLegend.Rows[0][1] = "";
                dtLegend.Rows[0][2] = "";
                ListViewItem lvi = new ListViewItem("CATEGORY");
                lvi.SubItems.Add("");
                LstLegend.Items.Add(lvi);
                ListViewItem lvi2 = new ListViewItem("NAME");
                lvi2.SubItems.Add("");
                LstLegend.Items.Add(lvi2);
                ListViewItem lvi3 = new ListViewItem("DESCRIPTION");
                lvi3.SubItems.Add("");
                LstLegend.Items.Add(lvi3);

                BtnNext.Enabled = true;
                BtnPrevious.Enabled = false;
                BtnFirst.Enabled = false;
                BtnLast.Enabled = true;
                TxtEdit.Clear();
            }
            else
            {
                // Example: with 5 rows and row 3 current, RemoveAt(2) leaves 4 rows and every
                // later row moves up by one. Index 1 (iCurrentRow - 2) is still the row that came
                // before the deleted one, and it becomes current as row 2.
                dtLegend.Rows.RemoveAt(iCurrentRow-1); //this will remove the row
                if (iCurrentRow > 1)
                {
                    TxtRowNumber.Text = (iCurrentRow-1).ToString();
                    LblRows.Text = dtLegend.Rows.Count.ToString();
                    ListViewItem lvi = new ListViewItem("CATEGORY");
                    lvi.SubItems.Add(dtLegend.Rows[iCurrentRow - 2][0].ToString());
                    LstLegend.Items.Add(lvi);

                    ListViewItem lvi2 = new ListViewItem("NAME");
                    lvi2.SubItems.Add(dtLegend.Rows[iCurrentRow - 2][1].ToString());
                    LstLegend.Items.Add(lvi2);

                    ListViewItem lvi3 = new ListViewItem("DESCRIPTION");
                    lvi3.SubItems.Add(dtLegend.Rows[iCurrentRow - 2][2].ToString());
                    LstLegend.Items.Add(lvi3);

                    // Button states follow the new position. A current row of 1 is the first row,
                    // a number equal to the remaining count is the last, and anything else lies in
                    // the middle.
                    if (iCurrentRow - 1 == 1)
                    {
                        BtnNext.Enabled = true;
                        BtnPrevious.Enabled = false;
                        BtnFirst.Enabled = false;
                        BtnLast.Enabled = true;
                        TxtEdit.Clear();
                    }
                    else if (iCurrentRow - 1 == dtLegend.Rows.Count)
                    {
                        BtnNext.Enabled = false;
                        BtnPrevious.Enabled = true;
                        BtnLast.Enabled = false;
                        BtnFirst.Enabled = true;
                        TxtEdit.Clear();
                    }
                    else
                    {
                        BtnNext.Enabled = true;
                        BtnPrevious.Enabled = true;
                        BtnLast.Enabled = true;
                        BtnFirst.Enabled = true;
                        TxtEdit.Clear();
                    }
                }
                else
                {
                    // Deleting row 1 shows the row that moved up into its place.
                    TxtRowNumber.Text = "1";
                    LblRows.Text = dtLegend.Rows.Count.ToString();
                    ListViewItem lvi = new ListViewItem("CATEGORY");
                    lvi.SubItems.Add(dtLegend.Rows[0][0].ToString());
                    LstLegend.Items.Add(lvi);

                    ListViewItem lvi2 = new ListViewItem("NAME");
                    lvi2.SubItems.Add(dtLegend.Rows[0][1].ToString());
                    LstLegend.Items.Add(lvi2);

                    ListViewItem lvi3 = new ListViewItem("DESCRIPTION");
                    lvi3.SubItems.Add(dtLegend.Rows[0][2].ToString());
                    LstLegend.Items.Add(lvi3);
                }
            }
        }
    }
}
