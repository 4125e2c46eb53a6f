/*
 * Shows pipe interferences in an AutoCAD-hosted WinForms window and lets the user filter them by
 * severity, draw markers, insert a table or export a CSV file. The constructor keeps the full list
 * and a filtered copy. Summary labels always count the full list, while the grid and all three
 * action buttons use only the filtered list, so whatever the user has filtered is what gets drawn
 * or exported. Drawing and table work are passed to PipeCollisionService along with the stored
 * Database and Editor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

using VelveLor.Pipes;

namespace VelveLor
{
    public class FrmPipeInterferenceResults : Form
    {
        // ── State ──────────────────────────────────────────────────────────
        private readonly List<Interference> _all;
        /// <summary>
        /// Starts as a copy of _all and is replaced, never edited in place, on each filter change;
        /// every button handler reads it.
        /// </summary>
        private          List<Interference> _filtered;
        private readonly Database           _db;
        private readonly Editor             _ed;

        // ── Constructor ────────────────────────────────────────────────────
        public FrmPipeInterferenceResults(
            List<Interference> interferences,
            Database           db,
            Editor             ed)
        {
            // Only the list is null-checked; db and ed are stored as given and first used when the
            // marker or table buttons are clicked.
            _all     = interferences ?? throw new ArgumentNullException(nameof(interferences));
            _db      = db;
            _ed      = ed;
            _filtered = new List<Interference>(_all);

            // Must run before the two Populate calls, because they write to labels and the grid
            // that only exist once this has created them.
            InitializeComponent();
            PopulateSummary();
            PopulateGrid(_filtered);
        }

        // ── Summary labels ─────────────────────────────────────────────────
        private void PopulateSummary()
        {
            // Counts come from _all, so they stay fixed when the filter changes. Matching is exact
            // and case-sensitive, so any other severity string is counted only in Total.
            int critical = _all.Count(i => i.Severity == "Critical");
            int high     = _all.Count(i => i.Severity == "High");
            int medium   = _all.Count(i => i.Severity == "Medium");

            lbl_critical.Text = $"Critical: {critical}";
            lbl_high    .Text = $"High: {high}";
            lbl_medium  .Text = $"Medium: {medium}";
            lbl_total   .Text = $"Total: {_all.Count}";
        }

        // ── Grid ───────────────────────────────────────────────────────────
        private void PopulateGrid(List<Interference> list)
        {
            // Clearing first keeps repeated calls from piling up rows, and the numbering restarts
            // at 1 for each filter.
            dgv_results.Rows.Clear();
            int no = 1;
            // OrderByDescending is a stable sort, so equal severities keep their list order:
            // Medium, Critical, High, Critical becomes Critical, Critical (in original order),
            // High, Medium.
            foreach (var item in list.OrderByDescending(i => SeverityOrder(i.Severity)))
            {
                // Each pipe shows the lower of its two end elevations, e.g. start 12.40 and end
                // 11.85 display as "11.85"; invariant culture keeps a dot as the decimal
                // separator.
                double elev1min = Math.Min(item.Pipe1.StartElevation, item.Pipe1.EndElevation);
                double elev2min = Math.Min(item.Pipe2.StartElevation, item.Pipe2.EndElevation);

                int row = dgv_results.Rows.Add(
                    no++,
                    item.Pipe1.NetworkName,
                    item.Pipe1.PipeName,
                    elev1min.ToString("F2", CultureInfo.InvariantCulture),
                    item.Pipe2.NetworkName,
                    item.Pipe2.PipeName,
                    elev2min.ToString("F2", CultureInfo.InvariantCulture),
                    item.Distance         .ToString("F3", CultureInfo.InvariantCulture),
                    item.ClearanceViolation.ToString("F3", CultureInfo.InvariantCulture),
                    item.Severity
                );

                // Color row by severity
                Color rowColor = item.Severity switch
                {
                    "Critical" => Color.FromArgb(255, 200, 200),
                    "High"     => Color.FromArgb(255, 245, 180),
                    _          => Color.FromArgb(200, 240, 200),
                };
                // The switch's default case colours Medium and any unrecognised severity green.
                dgv_results.Rows[row].DefaultCellStyle.BackColor = rowColor;
            }
        }

        /// <summary>
        /// Used only for sorting; unknown strings rank 0 and so sort after Medium.
        /// </summary>
        private static int SeverityOrder(string s) => s switch
        {
            "Critical" => 3,
            "High"     => 2,
            "Medium"   => 1,
            _          => 0,
        };

        // ── Filter ─────────────────────────────────────────────────────────
        private void cmb_filter_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo items are the exact severity strings, which is why plain equality filters
            // correctly; a null selection is treated as "All".
            string sel = cmb_filter.SelectedItem?.ToString() ?? "All";
            _filtered  = sel == "All"
                ? new List<Interference>(_all)
                : _all.Where(i => i.Severity == sel).ToList();
            // lbl_showing stays empty until the first filter change, since this is the only place
            // that sets it.
            PopulateGrid(_filtered);

            // Update summary row count
            lbl_showing.Text = $"Showing {_filtered.Count} of {_all.Count}";
        }

        // ── Draw markers in DWG ────────────────────────────────────────────
        private void btn_drawMarkers_Click(object sender, EventArgs e)
        {
            if (_filtered.Count == 0) { ShowInfo("No interferences to mark."); return; }
            try
            {
                // Markers are drawn for the filtered items only, not for every interference found.
                PipeCollisionService.DisplayResults(_filtered, _db, _ed);
                ShowInfo($"Markers drawn for {_filtered.Count} interference(s).");
            }
            catch (System.Exception ex) { ShowError("Error drawing markers:\n" + ex.Message); }
        }

        // ── Create Table ───────────────────────────────────────────────────
        private void btn_createTable_Click(object sender, EventArgs e)
        {
            if (_filtered.Count == 0) { ShowInfo("No interferences to show in a table."); return; }
            try
            {
                // Minimising lets the user pick a point in the drawing; the window is restored on
                // success and again in the catch block. Enter, Esc or any other non-OK status
                // falls back to the service's default insertion point.
                WindowState = FormWindowState.Minimized;   // expose AutoCAD
                var ppo = new PromptPointOptions("\nSelect insertion point for table (or press Enter for auto): ");
                ppo.AllowNone = true;
                PromptPointResult ppr = _ed.GetPoint(ppo);
                Point3d insertPt = ppr.Status == PromptStatus.OK
                    ? ppr.Value
                    : PipeCollisionService.GetDefaultInsertionPoint(_db);

                PipeCollisionService.DrawInterferenceTable(_filtered, _db, _ed, insertPt);
                WindowState = FormWindowState.Normal;
                ShowInfo($"Table created with {_filtered.Count} row(s).");
            }
            catch (System.Exception ex)
            {
                WindowState = FormWindowState.Normal;
                ShowError("Error creating table:\n" + ex.Message);
            }
        }

        // ── Export CSV ─────────────────────────────────────────────────────
        private void btn_export_Click(object sender, EventArgs e)
        {
            if (_filtered.Count == 0) { ShowInfo("No interferences to export."); return; }

            // The suggested file name appends the current date in yyyyMMdd form.
            using var sfd = new SaveFileDialog
            {
                Title           = "Export Interference Report",
                Filter          = "CSV Files (*.csv)|*.csv",
                DefaultExt      = "csv",
                FileName        = $"PipeInterferences_{DateTime.Now:yyyyMMdd}",
            };
            // Cancelling the dialog returns before any file is opened.
            if (sfd.ShowDialog() != DialogResult.OK) return;

            try
            {
                // Passing false for append means an existing file is overwritten, not extended.
                using var sw = new StreamWriter(sfd.FileName, false, System.Text.Encoding.UTF8);
                // The header order matches the grid columns and the fields written below.
                sw.WriteLine("No.,Network 1,Pipe 1,Elev. 1,Network 2,Pipe 2,Elev. 2,Centerline Dist.,Violation,Severity");

                int no = 1;
                // Uses the same ordering, numbering and number formats as PopulateGrid, so CSV row
                // N matches grid row N.
                foreach (var item in _filtered.OrderByDescending(i => SeverityOrder(i.Severity)))
                {
                    double elev1 = Math.Min(item.Pipe1.StartElevation, item.Pipe1.EndElevation);
                    double elev2 = Math.Min(item.Pipe2.StartElevation, item.Pipe2.EndElevation);
                    sw.WriteLine(string.Join(",",
                        no++,
                        Quoted(item.Pipe1.NetworkName),
                        Quoted(item.Pipe1.PipeName),
                        elev1.ToString("F2", CultureInfo.InvariantCulture),
                        Quoted(item.Pipe2.NetworkName),
                        Quoted(item.Pipe2.PipeName),
                        elev2.ToString("F2", CultureInfo.InvariantCulture),
                        item.Distance         .ToString("F3", CultureInfo.InvariantCulture),
                        item.ClearanceViolation.ToString("F3", CultureInfo.InvariantCulture),
                        Quoted(item.Severity)));
                }

                ShowInfo($"Exported {_filtered.Count} record(s) to:\n{sfd.FileName}");
            }
            catch (System.Exception ex) { ShowError("Export failed:\n" + ex.Message); }
        }

        /// <summary>
        /// Wraps a value in quotes only when it contains a comma, doubling any inner quotes first:
        /// A,"B" becomes "A,""B""".
        /// </summary>
        private static string Quoted(string s) =>
            s.Contains(',') ? $"\"{s.Replace("\"", "\"\"")}\"" : s;

        // ── Close ──────────────────────────────────────────────────────────
        private void btn_close_Click(object sender, EventArgs e) => Close();

        // ── Helpers ────────────────────────────────────────────────────────
        private static void ShowInfo(string msg)  => MessageBox.Show(msg, "Information",  MessageBoxButtons.OK, MessageBoxIcon.Information);
        /// <summary>
        /// Boxes are shown without an owner window, using fixed captions and icons.
        /// </summary>
        private static void ShowError(string msg) => MessageBox.Show(msg, "Error",        MessageBoxButtons.OK, MessageBoxIcon.Error);

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            // Releases designer components, then lets Form dispose the controls it holds.
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// cmb_filter's SelectedIndex is set to 0 before its change handler is attached, so
        /// building the form does not trigger a filter pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnl_summary   = new Panel();
            this.lbl_critical  = new Label();
            this.lbl_high      = new Label();
            this.lbl_medium    = new Label();
            this.lbl_total     = new Label();
            this.lbl_filterLbl = new Label();
            this.cmb_filter    = new ComboBox();
            this.lbl_showing   = new Label();
            this.dgv_results   = new DataGridView();
            this.col_No        = new DataGridViewTextBoxColumn();
            this.col_Net1      = new DataGridViewTextBoxColumn();
            this.col_Pipe1     = new DataGridViewTextBoxColumn();
            this.col_Elev1     = new DataGridViewTextBoxColumn();
            this.col_Net2      = new DataGridViewTextBoxColumn();
            this.col_Pipe2     = new DataGridViewTextBoxColumn();
            this.col_Elev2     = new DataGridViewTextBoxColumn();
            this.col_Dist      = new DataGridViewTextBoxColumn();
            this.col_Viol      = new DataGridViewTextBoxColumn();
            this.col_Severity  = new DataGridViewTextBoxColumn();
            this.pnl_buttons   = new Panel();
            this.btn_drawMarkers = new Button();
            this.btn_createTable = new Button();
            this.btn_export      = new Button();
            this.btn_close       = new Button();
            this.pnl_summary.SuspendLayout();
            this.pnl_buttons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_results)).BeginInit();
            this.SuspendLayout();

            // ── Summary panel ──
            this.pnl_summary.BackColor = Color.FromArgb(45, 45, 48);
            this.pnl_summary.Dock  = DockStyle.Top;
            this.pnl_summary.Height = 56;
            this.pnl_summary.Controls.AddRange(new Control[] {
                lbl_critical, lbl_high, lbl_medium, lbl_total,
                lbl_filterLbl, cmb_filter, lbl_showing });

            this.lbl_critical.AutoSize  = false;
            this.lbl_critical.Size      = new Size(110, 28);
            this.lbl_critical.Location  = new Point(12, 14);
            this.lbl_critical.Font      = new Font("Segoe UI", 9.5f, FontStyle.Bold);
            this.lbl_critical.ForeColor = Color.FromArgb(255, 110, 110);
            this.lbl_critical.Text      = "Critical: 0";

            this.lbl_high.AutoSize  = false;
            this.lbl_high.Size      = new Size(90, 28);
            this.lbl_high.Location  = new Point(128, 14);
            this.lbl_high.Font      = new Font("Segoe UI", 9.5f, FontStyle.Bold);
            this.lbl_high.ForeColor = Color.FromArgb(255, 215, 0);
            this.lbl_high.Text      = "High: 0";

            this.lbl_medium.AutoSize  = false;
            this.lbl_medium.Size      = new Size(105, 28);
            this.lbl_medium.Location  = new Point(224, 14);
            this.lbl_medium.Font      = new Font("Segoe UI", 9.5f, FontStyle.Bold);
            this.lbl_medium.ForeColor = Color.FromArgb(80, 210, 80);
            this.lbl_medium.Text      = "Medium: 0";

            this.lbl_total.AutoSize  = false;
            this.lbl_total.Size      = new Size(80, 28);
            this.lbl_total.Location  = new Point(335, 14);
            this.lbl_total.Font      = new Font("Segoe UI", 9.5f, FontStyle.Regular);
            this.lbl_total.ForeColor = Color.White;
            this.lbl_total.Text      = "Total: 0";

            this.lbl_filterLbl.AutoSize  = true;
            this.lbl_filterLbl.Location  = new Point(450, 18);
            this.lbl_filterLbl.Font      = new Font("Segoe UI", 9f);
            this.lbl_filterLbl.ForeColor = Color.White;
            this.lbl_filterLbl.Text      = "Filter:";

            this.cmb_filter.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmb_filter.Location = new Point(498, 14);
            this.cmb_filter.Size     = new Size(110, 26);
            this.cmb_filter.TabIndex = 0;
            this.cmb_filter.Items.AddRange(new object[] { "All", "Critical", "High", "Medium" });
            this.cmb_filter.SelectedIndex = 0;
            this.cmb_filter.SelectedIndexChanged += cmb_filter_SelectedIndexChanged;

            this.lbl_showing.AutoSize  = false;
            this.lbl_showing.Size      = new Size(120, 28);
            this.lbl_showing.Location  = new Point(618, 14);
            this.lbl_showing.Font      = new Font("Segoe UI", 9f);
            this.lbl_showing.ForeColor = Color.LightGray;
            this.lbl_showing.Text      = string.Empty;

            // ── DataGridView ──
            this.dgv_results.AllowUserToAddRows    = false;
            this.dgv_results.AllowUserToDeleteRows = false;
            this.dgv_results.ReadOnly              = true;
            this.dgv_results.Dock                  = DockStyle.Fill;
            this.dgv_results.SelectionMode         = DataGridViewSelectionMode.FullRowSelect;
            this.dgv_results.RowHeadersWidth       = 25;
            this.dgv_results.AutoSizeColumnsMode   = DataGridViewAutoSizeColumnsMode.Fill;
            this.dgv_results.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.col_No.Name       = "col_No";       this.col_No.HeaderText       = "No.";              this.col_No.Width    = 40;
            this.col_Net1.Name     = "col_Net1";     this.col_Net1.HeaderText     = "Network 1";
            this.col_Pipe1.Name    = "col_Pipe1";    this.col_Pipe1.HeaderText    = "Pipe 1";
            this.col_Elev1.Name    = "col_Elev1";    this.col_Elev1.HeaderText    = "Elev. 1";
            this.col_Net2.Name     = "col_Net2";     this.col_Net2.HeaderText     = "Network 2";
            this.col_Pipe2.Name    = "col_Pipe2";    this.col_Pipe2.HeaderText    = "Pipe 2";
            this.col_Elev2.Name    = "col_Elev2";    this.col_Elev2.HeaderText    = "Elev. 2";
            this.col_Dist.Name     = "col_Dist";     this.col_Dist.HeaderText     = "Centerline Dist.";
            this.col_Viol.Name     = "col_Viol";     this.col_Viol.HeaderText     = "Violation";
            this.col_Severity.Name = "col_Severity"; this.col_Severity.HeaderText = "Severity";
            this.dgv_results.Columns.AddRange(new DataGridViewColumn[] {
                col_No, col_Net1, col_Pipe1, col_Elev1,
                col_Net2, col_Pipe2, col_Elev2,
                col_Dist, col_Viol, col_Severity });

            // ── Buttons panel ──
            this.pnl_buttons.Dock   = DockStyle.Bottom;
            this.pnl_buttons.Height = 50;
            this.pnl_buttons.Controls.AddRange(new Control[] {
                btn_drawMarkers, btn_createTable, btn_export, btn_close });

            this.btn_drawMarkers.Text     = "Draw Markers";
            this.btn_drawMarkers.Size     = new Size(130, 30);
            this.btn_drawMarkers.Location = new Point(12, 10);
            this.btn_drawMarkers.TabIndex = 1;
            this.btn_drawMarkers.UseVisualStyleBackColor = true;
            this.btn_drawMarkers.Click   += btn_drawMarkers_Click;

            this.btn_createTable.Text     = "Create Table";
            this.btn_createTable.Size     = new Size(130, 30);
            this.btn_createTable.Location = new Point(150, 10);
            this.btn_createTable.TabIndex = 2;
            this.btn_createTable.UseVisualStyleBackColor = true;
            this.btn_createTable.Click   += btn_createTable_Click;

            this.btn_export.Text     = "Export CSV";
            this.btn_export.Size     = new Size(110, 30);
            this.btn_export.Location = new Point(288, 10);
            this.btn_export.TabIndex = 3;
            this.btn_export.UseVisualStyleBackColor = true;
            this.btn_export.Click   += btn_export_Click;

            this.btn_close.Text     = "Close";
            this.btn_close.Size     = new Size(90, 30);
            this.btn_close.Location = new Point(406, 10);
            this.btn_close.TabIndex = 4;
            this.btn_close.UseVisualStyleBackColor = true;
            this.btn_close.Click   += btn_close_Click;

            // ── Form ──
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode       = AutoScaleMode.Font;
            this.ClientSize          = new Size(900, 560);
            this.MinimumSize         = new Size(700, 400);
            this.StartPosition       = FormStartPosition.CenterScreen;
            this.MaximizeBox         = true;
            this.MinimizeBox         = true;
            this.Name                = "FrmPipeInterferenceResults";
            this.Text                = "Pipe Interference Results";
            this.Controls.Add(this.dgv_results);
            this.Controls.Add(this.pnl_summary);
            this.Controls.Add(this.pnl_buttons);
            this.pnl_summary.ResumeLayout(false);
            this.pnl_summary.PerformLayout();
            this.pnl_buttons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_results)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        // ── Control declarations ───────────────────────────────────────────
        private Panel        pnl_summary;
        /// <summary>
        /// Text set here at start-up is overwritten by PopulateSummary straight after construction.
        /// </summary>
        private Label        lbl_critical, lbl_high, lbl_medium, lbl_total;
        private Label        lbl_filterLbl, lbl_showing;
        private ComboBox     cmb_filter;
        /// <summary>
        /// Columns are added in the same order as the values passed to Rows.Add in PopulateGrid,
        /// and that order has to stay matched.
        /// </summary>
        private DataGridView dgv_results;
        private DataGridViewTextBoxColumn
            col_No, col_Net1, col_Pipe1, col_Elev1,
            col_Net2, col_Pipe2, col_Elev2, col_Dist, col_Viol, col_Severity;
        private Panel  pnl_buttons;
        /// <summary>
        /// Each button's Click is wired in InitializeComponent to the handler with the matching
        /// name.
        /// </summary>
        private Button btn_drawMarkers, btn_createTable, btn_export, btn_close;
    }
}
