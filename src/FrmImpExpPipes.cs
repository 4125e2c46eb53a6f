/*
 * Moves pipe data between a Civil 3D pipe network in the open drawing and an Excel workbook or a
 * delimited text file, through a Windows Forms dialog. On load it lists the drawing's pipe
 * networks by name and keeps a name-to-id map, which import, export and the default-part combos
 * all use to find a network. Browsing a file parses it with PipeFileService into _importRecords
 * and shows up to 10 rows in the grid. Import later applies that same in-memory list, so a file
 * must be browsed or just exported before Import has records. Import targets the selected network
 * with the default part from the combos, or, when no network is selected, creates one and asks for
 * a part in a small modal dialog; part names in the file are first checked against the network's
 * parts list. Export reads the network's pipes, writes the chosen format and then reloads the
 * written file into the preview.
 */
using System;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.Civil.ApplicationServices;
using Autodesk.Civil.DatabaseServices;
using Autodesk.Civil.DatabaseServices.Styles;

using VelveLor.Pipes;

using Label = System.Windows.Forms.Label;

namespace VelveLor
{
    /// <summary>
    /// Civil 3D — Import / Export Pipe Network Data
    /// </summary>
    public class FrmImpExpPipes : Form
    {
        /// <summary>
        /// The caller supplies these and the constructor rejects null; every database read below
        /// opens its own short transaction on _db instead of holding one open across user actions.
        /// </summary>
        private readonly CivilDocument _civilDoc;
        private readonly Database _db;
        private readonly Editor _ed;

        private System.ComponentModel.IContainer components = null;
        private GroupBox grp_FileConfig;
        private Label lbl_FileType;
        /// <summary>
        /// Together with rdo_CSV and rdo_TXT, these radio buttons decide the parser, the dialog
        /// filters and the default extension. Excel is checked in the designer, so it is the
        /// starting format.
        /// </summary>
        private RadioButton rdo_Excel;
        private RadioButton rdo_CSV;
        private RadioButton rdo_TXT;
        private Label lbl_FilePath;
        private TextBox txt_FilePath;
        private Button btn_Browse;
        private GroupBox grp_Network;
        private Label lbl_Network;
        /// <summary>
        /// Items are the keys of _networks as plain strings, so the selected item's ToString is the
        /// lookup key for the network id.
        /// </summary>
        private ComboBox cmb_Network;
        private GroupBox grp_Preview;
        private DataGridView dgv_Preview;
        private Label lbl_Status;
        private Button btn_Import;
        private Button btn_Export;
        private Button btn_Close;
        /// <summary>
        /// The grid is filled by position, so this column order has to follow the field order of
        /// PipeImportExportRecord.ToStringArray for values to land under the right header.
        /// </summary>
        private DataGridViewTextBoxColumn col_NetworkName;
        private DataGridViewTextBoxColumn col_PipeName;
        private DataGridViewTextBoxColumn col_Description;
        private DataGridViewTextBoxColumn col_StartX;
        private DataGridViewTextBoxColumn col_StartY;
        private DataGridViewTextBoxColumn col_StartElevation;
        private DataGridViewTextBoxColumn col_EndX;
        private DataGridViewTextBoxColumn col_EndY;
        private DataGridViewTextBoxColumn col_EndElevation;
        private DataGridViewTextBoxColumn col_Bearing;
        private DataGridViewTextBoxColumn col_SubEntityType;
        private DataGridViewTextBoxColumn col_CrossSectionalShape;
        private DataGridViewTextBoxColumn col_InnerDiamOrWidth;
        private DataGridViewTextBoxColumn col_OuterDiamOrWidth;
        private DataGridViewTextBoxColumn col_InnerHeight;
        private DataGridViewTextBoxColumn col_OuterHeight;
        private DataGridViewTextBoxColumn col_Radius;
        private DataGridViewTextBoxColumn col_Length2D;
        private DataGridViewTextBoxColumn col_Length3D;
        private DataGridViewTextBoxColumn col_Length2DCC;
        private DataGridViewTextBoxColumn col_Length3DCC;
        private DataGridViewTextBoxColumn col_Length2DIE;
        private DataGridViewTextBoxColumn col_Length3DIE;
        private DataGridViewTextBoxColumn col_Slope;
        private DataGridViewTextBoxColumn col_CoverStart;
        private DataGridViewTextBoxColumn col_CoverEnd;
        private DataGridViewTextBoxColumn col_MinCover;
        private DataGridViewTextBoxColumn col_MaxCover;
        private DataGridViewTextBoxColumn col_FlowRate;
        private DataGridViewTextBoxColumn col_FlowDirection;
        private DataGridViewTextBoxColumn col_FlowDirectionMethod;
        private DataGridViewTextBoxColumn col_JunctionLoss;
        private DataGridViewTextBoxColumn col_EGLDown;
        private DataGridViewTextBoxColumn col_EGLUp;
        private DataGridViewTextBoxColumn col_HGLDown;
        private DataGridViewTextBoxColumn col_HGLUp;
        private DataGridViewTextBoxColumn col_ReturnPeriod;
        private DataGridViewTextBoxColumn col_HoldOnResizeType;
        private DataGridViewTextBoxColumn col_StartStation;
        private DataGridViewTextBoxColumn col_EndStation;
        private DataGridViewTextBoxColumn col_StartOffset;
        private DataGridViewTextBoxColumn col_EndOffset;
        private DataGridViewTextBoxColumn col_PartFamilyName;
        private DataGridViewTextBoxColumn col_PartSizeName;
        private GroupBox grp_DefaultPart;
        private Label lbl_PartFamilyLbl;
        /// <summary>
        /// The family combo holds PartFamilyItem entries and the size combo holds PartSizeItem
        /// entries. The ids of the selected entries are what an import into an existing network
        /// passes on as the default part.
        /// </summary>
        private ComboBox cmb_PartFamily;
        private Label lbl_PartSizeLbl;
        private ComboBox cmb_PartSize;

        /// <summary>
        /// Maps network name to ObjectId with the default case-sensitive comparer. When two
        /// networks share a name, LoadNetworks keeps only the first one it meets.
        /// </summary>
        private readonly Dictionary<string, ObjectId> _networks = new();
        /// <summary>
        /// Replaced on each successful file load and emptied by ClearPreview. Import reads it as it
        /// stands and does not parse the file again.
        /// </summary>
        private List<PipeImportExportRecord> _importRecords = new();

        /// <summary>
        /// The three collaborators are checked before InitializeComponent runs, so no handler wired
        /// there can see a null document, database or editor.
        /// </summary>
        public FrmImpExpPipes(CivilDocument civilDoc, Database db, Editor ed)
        {
            _civilDoc = civilDoc ?? throw new ArgumentNullException(nameof(civilDoc));
            _db = db ?? throw new ArgumentNullException(nameof(db));
            _ed = ed ?? throw new ArgumentNullException(nameof(ed));
            InitializeComponent();
        }

        /// <summary>
        /// The network list is filled on Load rather than in the constructor, so the form and its
        /// combos exist before the first database read.
        /// </summary>
        private void FrmImpExpPipes_Load(object sender, EventArgs e)
        {
            LoadNetworks();
        }

        /// <summary>
        /// Rebuilds the network combo and the name map from scratch. It runs on load and again
        /// after a new network is created. If reading fails part-way, the error is shown, and any
        /// networks already added are still selected and usable.
        /// </summary>
        private void LoadNetworks()
        {
            cmb_Network.Items.Clear();
            _networks.Clear();

            try
            {
                using (var tr = _db.TransactionManager.StartTransaction())
                {
                    // Each id is opened and cast to Network; ids that do not yield a Network are
                    // skipped silently.
                    var networkIds = _civilDoc.GetPipeNetworkIds();
                    foreach (ObjectId id in networkIds)
                    {
                        var network = tr.GetObject(id, OpenMode.ForRead) as Network;
                        if (network != null && !_networks.ContainsKey(network.Name))
                        {
                            _networks[network.Name] = id;
                            cmb_Network.Items.Add(network.Name);
                        }
                    }
                    tr.Commit();
                }
            }
            catch (Exception ex)
            {
                ShowError("Error loading pipe networks:\n" + ex.Message);
            }

            // Export needs a selected network, so it is enabled only when at least one was found.
            // Setting SelectedIndex raises SelectedIndexChanged, which refills the part combos.
            if (cmb_Network.Items.Count > 0)
            {
                cmb_Network.SelectedIndex = 0;
                btn_Export.Enabled = true;
                UpdateStatus("Ready. Select a file type, then browse to import or export pipe data.");
            }
            else
            {
                btn_Export.Enabled = false;
                UpdateStatus("No pipe networks in this drawing. Browse a file and use Import to create one.");
            }

            // Called again directly so the part combos are cleared or refreshed even when the list
            // is empty and no index was set above.
            PopulateDefaultPartCombos();
        }

        /// <summary>
        /// TXT is the fallback when neither Excel nor CSV is checked.
        /// </summary>
        private PipeFileType GetCurrentFileType()
        {
            if (rdo_Excel.Checked) return PipeFileType.Excel;
            if (rdo_CSV.Checked) return PipeFileType.CSV;
            return PipeFileType.TXT;
        }

        /// <summary>
        /// Each format gets a single-entry filter, so the open dialog offers only the extension
        /// that matches the selected parser.
        /// </summary>
        private string GetImportFilter()
        {
            return GetCurrentFileType() switch
            {
                PipeFileType.Excel => "Excel Files (*.xlsx)|*.xlsx",
                PipeFileType.CSV => "CSV Files (*.csv)|*.csv",
                _ => "Text Files (*.txt)|*.txt"
            };
        }

        /// <summary>
        /// Export reuses the import filter, so saving offers the same single extension.
        /// </summary>
        private string GetExportFilter() => GetImportFilter();

        /// <summary>
        /// SaveFileDialog appends this extension when the user types a name without one.
        /// </summary>
        private string GetDefaultExtension()
        {
            return GetCurrentFileType() switch
            {
                PipeFileType.Excel => "xlsx",
                PipeFileType.CSV => "csv",
                _ => "txt"
            };
        }

        /// <summary>
        /// CheckedChanged fires both for the button losing its check and for the one gaining it.
        /// The guard lets only the newly checked button reset the form, so a switch clears once.
        /// Clearing the records means Import reports no records until a file is browsed again with
        /// the new type.
        /// </summary>
        private void rdo_FileType_CheckedChanged(object sender, EventArgs e)
        {
            if (sender is RadioButton rb && !rb.Checked) return;
            txt_FilePath.Text = string.Empty;
            ClearPreview();
            UpdateStatus("File type changed. Please browse to select a file.");
        }

        private void btn_Browse_Click(object sender, EventArgs e)
        {
            using var dlg = new OpenFileDialog
            {
                Title = "Select Import File",
                Filter = GetImportFilter(),
                Multiselect = false
            };
            if (dlg.ShowDialog() != DialogResult.OK) return;
            txt_FilePath.Text = dlg.FileName;
            // The preview is loaded straight after the path is set, so the path box and
            // _importRecords describe the same file.
            LoadPreviewFromFile(dlg.FileName);
        }

        /// <summary>
        /// Clears the grid and records, parses the file with the parser chosen by the radio
        /// buttons, and keeps every parsed record. Rows that fail to parse come back as error
        /// strings rather than exceptions and are only reported. Example: 13 bad rows show the
        /// first 10 plus "...and 3 more row(s) skipped".
        /// </summary>
        private void LoadPreviewFromFile(string filePath)
        {
            ClearPreview();
            _importRecords.Clear();
            UpdateStatus("Loading file...");

            // A missing file returns with the records already cleared, so a stale list cannot be
            // imported.
            if (!File.Exists(filePath)) { UpdateStatus("Error: file not found."); return; }

            try
            {
                // The parser is chosen by the selected radio button, not by the file's extension.
                // CSV and TXT share the delimited reader.
                var (records, errors) =
                    GetCurrentFileType() == PipeFileType.Excel
                        ? PipeFileService.ImportFromExcel(filePath)
                        : PipeFileService.ImportFromDelimited(filePath);

                _importRecords = records;

                // Only the first 10 records are shown, matching the group title, while
                // _importRecords keeps every parsed row for the import.
                // The grid has columns up to PartSizeName; the record's later fields are not shown.
                foreach (var rec in _importRecords.Take(10))
                    dgv_Preview.Rows.Add(rec.ToStringArray().Take(dgv_Preview.Columns.Count).ToArray());

                // Example: 250 parsed records and 4 bad rows give "Total records in file: 250   |
                // Parse warnings: 4"; with no bad rows the second part is omitted.
                string status = $"Total records in file: {_importRecords.Count}" +
                                (errors.Count > 0 ? $"   |   Parse warnings: {errors.Count}" : string.Empty);
                UpdateStatus(status);

                if (errors.Count > 0)
                {
                    var sample = string.Join(Environment.NewLine, errors.Take(10));
                    if (errors.Count > 10) sample += $"\n\n...and {errors.Count - 10} more row(s) skipped.";
                    MessageBox.Show("Some rows could not be parsed and were skipped:\n\n" + sample,
                        "Parse Warnings", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                // ClearPreview also empties _importRecords, so records assigned before the
                // exception cannot reach Import.
                ClearPreview();
                UpdateStatus("Error loading file.");
                ShowError("Failed to load the file:\n\n" + ex.Message);
            }
        }

        /// <summary>
        /// Empties both the grid and the record list. Callers rely on this so that the preview and
        /// the data Import would apply never disagree.
        /// </summary>
        private void ClearPreview()
        {
            dgv_Preview.Rows.Clear();
            _importRecords.Clear();
        }

        /// <summary>
        /// Checks run in a fixed order: a path is set, the file exists, a network is resolved or
        /// created, a default part is chosen, records are loaded, part names are validated, and the
        /// user confirms. The first check that fails returns without touching the drawing.
        /// </summary>
        private void btn_Import_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txt_FilePath.Text))
            {
                MessageBox.Show("Please select a file to import using the Browse button.",
                    "No File Selected", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Only existence is checked here; the records come from the earlier parse held in
            // _importRecords.
            if (!File.Exists(txt_FilePath.Text))
            {
                ShowError($"File not found:\n{txt_FilePath.Text}");
                return;
            }

            // These stay ObjectId.Null when no part can be chosen, and the import is still called
            // with them.
            ObjectId networkId = ObjectId.Null;
            ObjectId partFamilyId = ObjectId.Null;
            ObjectId partSizeId = ObjectId.Null;

            // No network selected — create a new one with a selected part
            if (cmb_Network.SelectedItem == null)
            {
                // Returns the trimmed name, or null when the user cancels or leaves the box blank.
                string newName = PromptNetworkName();
                if (newName == null) return;

                try
                {
                    // The name is passed by ref. The value it holds after the call is the one
                    // selected in the reloaded combo and looked up in the map.
                    Network.Create(_civilDoc, ref newName);
                    // Rebuilding the list makes the new network appear. Selecting it by name then
                    // fires the combo's change event, which refills the default-part combos.
                    LoadNetworks();
                    cmb_Network.SelectedItem = newName;
                }
                catch (Exception ex)
                {
                    ShowError($"Could not create network '{newName}':\n{ex.Message}");
                    return;
                }

                if (!_networks.TryGetValue(newName, out networkId))
                {
                    ShowError("Failed to locate the newly created network. Please try again.");
                    return;
                }

                // Null means the user cancelled the part dialog; the network created above remains
                // in the drawing. A pair of Null ids, returned when the parts list has no pipe
                // families, is not null and lets the import go on.
                var partSelection = PromptPartSelection(networkId);
                if (partSelection == null) return;

                partFamilyId = partSelection.Value.Fam;
                partSizeId = partSelection.Value.Size;
            }
            else
            {
                string selectedName = cmb_Network.SelectedItem.ToString()!;
                if (!_networks.TryGetValue(selectedName, out networkId))
                {
                    ShowError($"Network '{selectedName}' was not found in the drawing.");
                    return;
                }

                // Existing network — require part selection so new pipes can be created
                if (cmb_PartFamily.Items.Count > 0 && (cmb_PartFamily.SelectedItem == null || cmb_PartSize.SelectedItem == null))
                {
                    // Shown only when the parts list offers pipe families and one of the two
                    // combos is still unselected. With an empty family list this check is skipped.
                    MessageBox.Show(
                        "Please select a Part Family and Part Size in the 'Default Part' section.\n" +
                        "These are used to create pipes that don't already exist in the network.",
                        "Part Selection Required", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Both ids fall back to ObjectId.Null when the parts list has no pipe families.
                partFamilyId = (cmb_PartFamily.SelectedItem as PartFamilyItem)?.Id ?? ObjectId.Null;
                partSizeId = (cmb_PartSize.SelectedItem as PartSizeItem)?.Id ?? ObjectId.Null;
            }

            if (_importRecords.Count == 0)
            {
                MessageBox.Show("No records loaded. Please browse and select a valid data file first.",
                    "No Records", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // False means unknown part names were found and the user declined to proceed.
            if (!ValidatePartsInRecords(_importRecords, networkId)) return;

            // In the new-network branch, the selected item was set to the created name, so this
            // matches the network being imported into.
            string netName = cmb_Network.SelectedItem?.ToString() ?? string.Empty;
            var confirm = MessageBox.Show(
                $"Import {_importRecords.Count} pipe record(s) into network '{netName}'?\n\n" +
                "Matched pipes will be updated. Missing pipes will be created using the selected part.\n\n" +
                "This action cannot be undone automatically. Proceed?",
                "Confirm Import", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (confirm != DialogResult.Yes) return;

            try
            {
                // Both buttons are disabled while the apply runs on the UI thread; the finally
                // block restores them and the cursor whatever the outcome.
                Cursor = Cursors.WaitCursor;
                btn_Import.Enabled = false;
                btn_Export.Enabled = false;

                // Returns counts of updated, created and not-found pipes, plus a list of per-pipe
                // warning strings.
                var (updated, created, notFound, warnings) =
                    PipeFileService.ApplyImportToNetwork(
                        _importRecords, _db, _civilDoc, networkId, _ed, partFamilyId, partSizeId);

                _ed.WriteMessage(
                    $"\nGARDERA_IMPEXPPIPES Import completed: {updated} updated, {created} created, {notFound} not found.\n");

                string summary =
                    $"Import completed.\n\n" +
                    $"  ✓  Updated : {updated} pipe(s)\n" +
                    $"  +  Created : {created} pipe(s)\n" +
                    $"  ✗  Not found: {notFound} pipe(s)";

                // Up to 15 warnings are appended. Example: 20 warnings show 15 plus "...and 5
                // more."
                if (warnings.Count > 0)
                {
                    string warningSample = string.Join(Environment.NewLine, warnings.Take(15));
                    if (warnings.Count > 15) warningSample += $"\n...and {warnings.Count - 15} more.";
                    summary += "\n\nDetails:\n" + warningSample;
                }

                UpdateStatus($"Import done — {updated} updated, {created} created, {notFound} not found.");
                // The icon switches to a warning whenever any warning was reported, even if every
                // pipe was updated.
                MessageBox.Show(summary, "Import Result", MessageBoxButtons.OK,
                    warnings.Count == 0 ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                ShowError("Import failed:\n\n" + ex.Message);
                _ed.WriteMessage("\nGARDERA_IMPEXPPIPES Import error: " + ex.Message + "\n");
            }
            finally
            {
                Cursor = Cursors.Default;
                btn_Import.Enabled = true;
                btn_Export.Enabled = true;
            }
        }

        /// <summary>
        /// Resolves the selected network, asks for a target path, reads the network's pipes and
        /// writes them in the selected format. The written file is then reloaded into the preview.
        /// </summary>
        private void btn_Export_Click(object sender, EventArgs e)
        {
            if (cmb_Network.SelectedItem == null)
            {
                MessageBox.Show("Please select a pipe network to export.",
                    "No Network Selected", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            string networkName = cmb_Network.SelectedItem.ToString()!;
            if (!_networks.TryGetValue(networkName, out ObjectId networkId))
            {
                ShowError($"Network '{networkName}' was not found in the drawing.");
                return;
            }

            // The suggested name is "Pipes_", the sanitized network name, "_" and today's date as
            // yyyyMMdd. OverwritePrompt makes the dialog confirm before replacing an existing
            // file.
            using var dlg = new SaveFileDialog
            {
                Title = "Export Pipes to File",
                Filter = GetExportFilter(),
                DefaultExt = GetDefaultExtension(),
                FileName = $"Pipes_{SanitizeFilename(networkName)}_{DateTime.Now:yyyyMMdd}",
                OverwritePrompt = true
            };
            if (dlg.ShowDialog() != DialogResult.OK) return;

            try
            {
                Cursor = Cursors.WaitCursor;
                btn_Import.Enabled = false;
                btn_Export.Enabled = false;
                UpdateStatus("Exporting...");

                var records = PipeFileService.ReadPipesFromNetwork(_db, networkId);

                // The return still runs the finally block, so the buttons and cursor are restored
                // and no empty file is written.
                if (records.Count == 0)
                {
                    MessageBox.Show($"No pipes found in network '{networkName}'.",
                        "No Pipes", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    UpdateStatus($"No pipes found in '{networkName}'.");
                    return;
                }

                // The Excel writer also receives the database and network id; the delimited writer
                // gets only the records.
                if (GetCurrentFileType() == PipeFileType.Excel)
                    PipeFileService.ExportToExcel(records, dlg.FileName, _db, networkId);
                else
                    PipeFileService.ExportToDelimited(records, dlg.FileName);

                // Reading the written file back through the same parser fills the grid and
                // _importRecords. The preview then shows what an import of this file would see.
                txt_FilePath.Text = dlg.FileName;
                LoadPreviewFromFile(dlg.FileName);

                _ed.WriteMessage(
                    $"\nGARDERA_IMPEXPPIPES Export: {records.Count} pipes exported to '{dlg.FileName}'.\n");
                MessageBox.Show(
                    $"Export completed.\n\n" +
                    $"  ✓  {records.Count} pipe(s) exported to:\n{dlg.FileName}",
                    "Export Complete", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                ShowError("Export failed:\n\n" + ex.Message);
                _ed.WriteMessage("\nGARDERA_IMPEXPPIPES Export error: " + ex.Message + "\n");
            }
            finally
            {
                Cursor = Cursors.Default;
                btn_Import.Enabled = true;
                btn_Export.Enabled = true;
            }
        }

        private void btn_Close_Click(object sender, EventArgs e) => Close();

        /// <summary>
        /// Refresh repaints the label at once, because the long import and export steps run on the
        /// UI thread and would otherwise show the new text only when they finish.
        /// </summary>
        private void UpdateStatus(string message) { lbl_Status.Text = message; lbl_Status.Refresh(); }

        private static void ShowError(string message)
            => MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

        /// <summary>
        /// Each character in Path.GetInvalidFileNameChars becomes an underscore, e.g. "Storm:North"
        /// becomes "Storm_North".
        /// </summary>
        private static string SanitizeFilename(string name)
        {
            foreach (char c in Path.GetInvalidFileNameChars()) name = name.Replace(c, '_');
            return name;
        }

        /// <summary>
        /// ToString returns Name, so the combo shows the label while the item carries the id used
        /// later.
        /// </summary>
        private sealed record PartFamilyItem(string Name, ObjectId Id)
        {
            public override string ToString() => Name;
        }

        private sealed record PartSizeItem(string Name, ObjectId Id)
        {
            public override string ToString() => Name;
        }

        /// <summary>
        /// Clears both part combos and fills the family combo with the pipe-domain families of the
        /// selected network's parts list. Sizes are filled only when a family is picked. Any
        /// exception is swallowed and leaves the combos empty, which makes Import skip its part
        /// check and pass Null ids.
        /// </summary>
        private void PopulateDefaultPartCombos()
        {
            cmb_PartFamily.Items.Clear();
            cmb_PartSize.Items.Clear();

            if (cmb_Network.SelectedItem == null) return;
            if (!_networks.TryGetValue(cmb_Network.SelectedItem.ToString()!, out ObjectId networkId)) return;

            try
            {
                using (var tr = _db.TransactionManager.StartTransaction())
                {
                    var network = tr.GetObject(networkId, OpenMode.ForRead) as Network;
                    // A network without a parts list returns with empty combos; the transaction is
                    // committed before each early return.
                    if (network == null || network.PartsListId.IsNull) { tr.Commit(); return; }

                    var partsList = tr.GetObject(network.PartsListId, OpenMode.ForRead) as PartsList;
                    if (partsList == null) { tr.Commit(); return; }

                    foreach (ObjectId famId in partsList.GetPartFamilyIdsByDomain(DomainType.Pipe))
                    {
                        var family = tr.GetObject(famId, OpenMode.ForRead) as PartFamily;
                        if (family == null) continue;
                        // Families are labelled by Description here, while ValidatePartsInRecords
                        // matches file values against the family Name.
                        cmb_PartFamily.Items.Add(new PartFamilyItem(family.Description, famId));
                    }

                    tr.Commit();
                }
            }
            catch { }
        }

        /// <summary>
        /// Refills the size combo for the chosen family, one entry per index up to PartSizeCount. A
        /// failure anywhere leaves the combo partly filled or empty with no message.
        /// </summary>
        private void cmb_PartFamily_SelectedIndexChanged(object sender, EventArgs e)
        {
            cmb_PartSize.Items.Clear();
            if (cmb_PartFamily.SelectedItem is not PartFamilyItem fam) return;

            try
            {
                using var tr = _db.TransactionManager.StartTransaction();
                var family = tr.GetObject(fam.Id, OpenMode.ForRead) as PartFamily;
                if (family == null) { tr.Commit(); return; }

                for (int i = 0; i < family.PartSizeCount; i++)
                {
                    ObjectId szId = family[i];
                    string szName = string.Empty;
                    try
                    {
                        // Read the size name dynamically, trying several properties in turn
                        dynamic szData = tr.GetObject(szId, OpenMode.ForRead);
                        // Each property is read through dynamic binding in its own try, because a
                        // member that does not exist throws at run time. The first non-empty value
                        // among PartData.PartSizeName, PartSizeName, Name and Description wins.
                        try { szName = szData.PartData?.PartSizeName?.ToString() ?? string.Empty; }
                        catch {}
                        if (string.IsNullOrEmpty(szName))
                            try { szName = szData.PartSizeName?.ToString() ?? string.Empty; }
                            catch {}
                        if (string.IsNullOrEmpty(szName))
                            try { szName = szData.Name?.ToString() ?? string.Empty; }
                            catch {}
                        if (string.IsNullOrEmpty(szName))
                            try { szName = szData.Description?.ToString() ?? string.Empty; }
                            catch {}
                    }
                    catch {}
                    // When no property gave a name, a 1-based label is used, e.g. index 0 becomes
                    // "Size 1".
                    if (string.IsNullOrEmpty(szName)) szName = $"Size {i + 1}";

                    cmb_PartSize.Items.Add(new PartSizeItem(szName, szId));
                }

                tr.Commit();
            }
            catch { }
        }

        /// <summary>
        /// Builds a modal family/size picker in code for a newly created network. It returns null
        /// on cancel, a pair of Null ids when the parts list yields no pipe families (the dialog is
        /// not shown), and otherwise the chosen ids.
        /// </summary>
        private (ObjectId Fam, ObjectId Size)? PromptPartSelection(ObjectId networkId)
        {
            // Pre-load families from the parts list before showing the dialog.
            var families = new List<PartFamilyItem>();
            string partListError = string.Empty;

            try
            {
                using var tr = _db.TransactionManager.StartTransaction();
                var network = tr.GetObject(networkId, OpenMode.ForRead) as Network;
                if (network != null)
                {
                    ObjectId plId = network.PartsListId;
                    if (!plId.IsNull)
                    {
                        var partsList = tr.GetObject(network.PartsListId, OpenMode.ForRead) as PartsList;
                        if (partsList != null)
                        {
                            foreach (ObjectId famId in partsList.GetPartFamilyIdsByDomain(DomainType.Pipe))
                            {
                                var fam = tr.GetObject(famId, OpenMode.ForRead) as PartFamily;
                                if (fam != null)
                                    families.Add(new PartFamilyItem(fam.Description, famId));
                            }
                        }
                    }
                }
                tr.Commit();
            }
            catch (Exception ex)
            {
                // The message is kept and shown after the transaction is disposed, and the method
                // carries on with whatever families were read.
                partListError = ex.Message;
            }

            if (!string.IsNullOrEmpty(partListError))
            {
                MessageBox.Show($"Could not read PartsList:\n{partListError}", "Part List Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // With no families there is nothing to pick, so the dialog is skipped and the caller
            // receives Null ids rather than null.
            if (families.Count == 0)
                return (ObjectId.Null, ObjectId.Null);

            using var dlg = new Form();
            dlg.Text = "Select Part for New Pipes";
            dlg.ClientSize = new System.Drawing.Size(460, 148);
            dlg.StartPosition = FormStartPosition.CenterParent;
            dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
            dlg.MaximizeBox = dlg.MinimizeBox = false;

            var lblFam = new Label { Text = "Part Family:", AutoSize = true, Location = new System.Drawing.Point(12, 18) };
            var cmbFam = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(110, 14), Width = 330, TabIndex = 0 };

            var lblSz = new Label { Text = "Part Size:", AutoSize = true, Location = new System.Drawing.Point(12, 58) };
            var cmbSize = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(110, 54), Width = 330, TabIndex = 1 };

            // OK starts disabled and is enabled only by the size combo's handler once both a
            // family and a size are selected.
            var btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(260, 106), Width = 85, TabIndex = 2, Enabled = false };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(355, 106), Width = 85, TabIndex = 3 };

            foreach (var fam in families)
                cmbFam.Items.Add(fam);

            // Choosing a family clears the sizes and disables OK until a size is picked again.
            // Sizes are read in a fresh transaction with the same property fallback as the main
            // form, except that null size ids are skipped here.
            cmbFam.SelectedIndexChanged += (sender2, e2) =>
            {
                cmbSize.Items.Clear();
                btnOk.Enabled = false;

                if (cmbFam.SelectedItem is not PartFamilyItem fam) return;

                try
                {
                    using var tr2 = _db.TransactionManager.StartTransaction();
                    var pf = tr2.GetObject(fam.Id, OpenMode.ForRead) as PartFamily;
                    // Nothing was modified, so aborting the read-only transaction loses nothing.
                    if (pf == null) { tr2.Abort(); return; }

                    int count = pf.PartSizeCount;
                    for (int i = 0; i < count; i++)
                    {
                        ObjectId szId = pf[i];
                        if (szId.IsNull) continue;

                        string szName = string.Empty;
                        // Read the size name dynamically, trying several properties in turn
                        try
                        {
                            dynamic szData = tr2.GetObject(szId, OpenMode.ForRead);
                            try { szName = szData.PartData?.PartSizeName?.ToString() ?? string.Empty; }
                            catch {}
                            if (string.IsNullOrEmpty(szName))
                                try { szName = szData.PartSizeName?.ToString() ?? string.Empty; }
                                catch {}
                            if (string.IsNullOrEmpty(szName))
                                try { szName = szData.Name?.ToString() ?? string.Empty; }
                                catch {}
                            if (string.IsNullOrEmpty(szName))
                                try { szName = szData.Description?.ToString() ?? string.Empty; }
                                catch {}
                        }
                        catch {}
                        if (string.IsNullOrEmpty(szName)) szName = $"Size {i + 1}";

                        cmbSize.Items.Add(new PartSizeItem(szName, szId));
                    }

                    tr2.Commit();
                    // The warning depends on PartSizeCount, so a family whose size ids are all
                    // null gives an empty list without this message.
                    if (count == 0)
                    {
                        MessageBox.Show(
                            "No sizes are configured for this Part Family in the network's Parts List.\n\n" +
                            "Open the Parts List editor in Civil 3D and add sizes to this family, then retry.",
                            "No Sizes Available", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error loading part sizes:\n" + ex.Message, "Part Size Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            };

            // Re-checks both combos because the family handler clears the sizes whenever the
            // family changes.
            cmbSize.SelectedIndexChanged += (sender3, e3) =>
                btnOk.Enabled = cmbFam.SelectedItem != null && cmbSize.SelectedItem != null;

            dlg.Controls.AddRange(new Control[] { lblFam, cmbFam, lblSz, cmbSize, btnOk, btnCancel });
            dlg.AcceptButton = btnOk;
            dlg.CancelButton = btnCancel;

            if (dlg.ShowDialog(this) != DialogResult.OK) return null;

            var selFam = cmbFam.SelectedItem as PartFamilyItem;
            var selSize = cmbSize.SelectedItem as PartSizeItem;
            // Guards against an OK result without both selections, returning null just like a
            // cancel.
            if (selFam == null || selSize == null) return null;

            return (selFam.Id, selSize.Id);
        }

        /// <summary>
        /// Collects "FamilyName|SizeName" keys from the network's pipe families (case-insensitive)
        /// and compares each record's pair against them. Returns true when no record names a part,
        /// when reading the parts list throws, or when every pair matches; otherwise lists up to 10
        /// unknown pairs and returns whether the user chose Yes.
        /// </summary>
        private bool ValidatePartsInRecords(List<PipeImportExportRecord> records, ObjectId networkId)
        {
            var unknownCombos = new HashSet<string>();
            var validCombos = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            // A record counts when it names either a family or a size. A record with only a
            // family, e.g. "Concrete", forms the key "Concrete|" and matches only a size whose
            // resolved name is empty.
            var withParts = records.Where(r => !string.IsNullOrWhiteSpace(r.PartFamilyName) ||
                                               !string.IsNullOrWhiteSpace(r.PartSizeName)).ToList();
            if (withParts.Count == 0) return true;

            try
            {
                using var tr = _db.TransactionManager.StartTransaction();
                var network = tr.GetObject(networkId, OpenMode.ForRead) as Network;
                if (network != null)
                {
                    ObjectId plId = network.PartsListId;
                    if (!plId.IsNull)
                    {
                        var partsList = tr.GetObject(network.PartsListId, OpenMode.ForRead) as PartsList;
                        if (partsList != null)
                        {
                            foreach (ObjectId famId in partsList.GetPartFamilyIdsByDomain(DomainType.Pipe))
                            {
                                var fam = tr.GetObject(famId, OpenMode.ForRead) as PartFamily;
                                if (fam == null) continue;
                                // Family Name is used for matching, not the Description shown in
                                // the combos.
                                string famName = fam.Name ?? string.Empty;

                                for (int i = 0; i < fam.PartSizeCount; i++)
                                {
                                    ObjectId szId = fam[i];
                                    if (szId.IsNull) continue;
                                    try
                                    {
                                        // Read the size name dynamically, trying several properties in turn
                                        dynamic szData = tr.GetObject(szId, OpenMode.ForRead);
                                        string szName = string.Empty;
                                        try { szName = szData.PartData?.PartSizeName?.ToString() ?? string.Empty; }
                                        catch {}
                                        if (string.IsNullOrEmpty(szName))
                                            try { szName = szData.PartSizeName?.ToString() ?? string.Empty; }
                                            catch {}
                                        if (string.IsNullOrEmpty(szName))
                                            try { szName = szData.Name?.ToString() ?? string.Empty; }
                                            catch {}
                                        if (string.IsNullOrEmpty(szName))
                                            try { szName = szData.Description?.ToString() ?? string.Empty; }
                                            catch {}
                                        // Example: family "Concrete" with size "300 mm" adds
                                        // "Concrete|300 mm". A size whose name cannot be resolved
                                        // adds the family name followed by an empty size.
                                        validCombos.Add(famName + "|" + szName);
                                    }
                                    catch {}
                                }
                            }
                        }
                    }
                }
                tr.Commit();
            }
            catch { return true; }

            foreach (var rec in withParts)
            {
                // A null name concatenates as empty, so the record key has the same shape as the
                // parts-list keys.
                string combo = rec.PartFamilyName + "|" + rec.PartSizeName;
                if (!validCombos.Contains(combo))
                {
                    if (!string.IsNullOrWhiteSpace(rec.PartFamilyName) || !string.IsNullOrWhiteSpace(rec.PartSizeName))
                        unknownCombos.Add(combo);
                }
            }

            // Every named pair matched, so no prompt is shown.
            if (unknownCombos.Count == 0) return true;

            // Each key is split back at the separator into its family and size for display.
            string sample = string.Join("\n", unknownCombos.Take(10).Select(k =>
            {
                var parts = k.Split('|');
                return $"  Family: \"{parts[0]}\"  /  Size: \"{parts[1]}\"";
            }));
            // Example: 14 unknown pairs show 10 followed by "...and 4 more."
            if (unknownCombos.Count > 10) sample += $"\n  ...and {unknownCombos.Count - 10} more.";

            var result = MessageBox.Show(
                "The following PartFamily/PartSize combinations were not found in the network's Parts List:\n\n" +
                sample +
                "\n\nPipes with unknown parts will use the selected default part (if set) or be skipped.\n\nProceed with the import anyway?",
                "Unknown Part Combinations", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            return result == DialogResult.Yes;
        }

        /// <summary>
        /// Shows a small modal name prompt owned by this form. It returns the trimmed text, or null
        /// on Cancel or when the text is blank or whitespace only.
        /// </summary>
        private string PromptNetworkName()
        {
            using var dlg = new Form();
            dlg.Text = "New Pipe Network";
            dlg.ClientSize = new Size(360, 110);
            dlg.StartPosition = FormStartPosition.CenterParent;
            dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
            dlg.MaximizeBox = dlg.MinimizeBox = false;

            var lbl = new Label { Text = "Enter a name for the new pipe network:", AutoSize = true, Location = new Point(12, 14) };
            var txt = new TextBox { Location = new Point(12, 36), Width = 330, TabIndex = 0 };
            var bok = new Button { Text = "Create", DialogResult = DialogResult.OK, Location = new Point(162, 70), Width = 85 };
            var bcan = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(257, 70), Width = 85 };

            dlg.Controls.AddRange(new Control[] { lbl, txt, bok, bcan });
            dlg.AcceptButton = bok;
            dlg.CancelButton = bcan;

            return dlg.ShowDialog(this) == DialogResult.OK && !string.IsNullOrWhiteSpace(txt.Text)
                ? txt.Text.Trim() : null;
        }

        /// <summary>
        /// Releases the designer container when one was assigned, then lets the Form base class
        /// dispose its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out every control and wires the handlers. The 44 grid columns are
        /// read-only, and the last one fills the remaining width. rdo_Excel is checked before its
        /// CheckedChanged handler is attached, so no reset runs during construction. The network
        /// combo's change event is wired to PopulateDefaultPartCombos, and the family combo's
        /// change event refills the sizes.
        /// </summary>
        private void InitializeComponent()
        {
            col_NetworkName = new DataGridViewTextBoxColumn();
            col_PipeName = new DataGridViewTextBoxColumn();
            col_Description = new DataGridViewTextBoxColumn();
            col_StartX = new DataGridViewTextBoxColumn();
            col_StartY = new DataGridViewTextBoxColumn();
            col_StartElevation = new DataGridViewTextBoxColumn();
            col_EndX = new DataGridViewTextBoxColumn();
            col_EndY = new DataGridViewTextBoxColumn();
            col_EndElevation = new DataGridViewTextBoxColumn();
            col_Bearing = new DataGridViewTextBoxColumn();
            col_SubEntityType = new DataGridViewTextBoxColumn();
            col_CrossSectionalShape = new DataGridViewTextBoxColumn();
            col_InnerDiamOrWidth = new DataGridViewTextBoxColumn();
            col_OuterDiamOrWidth = new DataGridViewTextBoxColumn();
            col_InnerHeight = new DataGridViewTextBoxColumn();
            col_OuterHeight = new DataGridViewTextBoxColumn();
            col_Radius = new DataGridViewTextBoxColumn();
            col_Length2D = new DataGridViewTextBoxColumn();
            col_Length3D = new DataGridViewTextBoxColumn();
            col_Length2DCC = new DataGridViewTextBoxColumn();
            col_Length3DCC = new DataGridViewTextBoxColumn();
            col_Length2DIE = new DataGridViewTextBoxColumn();
            col_Length3DIE = new DataGridViewTextBoxColumn();
            col_Slope = new DataGridViewTextBoxColumn();
            col_CoverStart = new DataGridViewTextBoxColumn();
            col_CoverEnd = new DataGridViewTextBoxColumn();
            col_MinCover = new DataGridViewTextBoxColumn();
            col_MaxCover = new DataGridViewTextBoxColumn();
            col_FlowRate = new DataGridViewTextBoxColumn();
            col_FlowDirection = new DataGridViewTextBoxColumn();
            col_FlowDirectionMethod = new DataGridViewTextBoxColumn();
            col_JunctionLoss = new DataGridViewTextBoxColumn();
            col_EGLDown = new DataGridViewTextBoxColumn();
            col_EGLUp = new DataGridViewTextBoxColumn();
            col_HGLDown = new DataGridViewTextBoxColumn();
            col_HGLUp = new DataGridViewTextBoxColumn();
            col_ReturnPeriod = new DataGridViewTextBoxColumn();
            col_HoldOnResizeType = new DataGridViewTextBoxColumn();
            col_StartStation = new DataGridViewTextBoxColumn();
            col_EndStation = new DataGridViewTextBoxColumn();
            col_StartOffset = new DataGridViewTextBoxColumn();
            col_EndOffset = new DataGridViewTextBoxColumn();
            col_PartFamilyName = new DataGridViewTextBoxColumn();
            col_PartSizeName = new DataGridViewTextBoxColumn();
            grp_DefaultPart = new GroupBox();
            lbl_PartFamilyLbl = new Label();
            cmb_PartFamily = new ComboBox();
            lbl_PartSizeLbl = new Label();
            cmb_PartSize = new ComboBox();
            grp_FileConfig = new GroupBox();
            lbl_FileType = new Label();
            rdo_Excel = new RadioButton();
            rdo_CSV = new RadioButton();
            rdo_TXT = new RadioButton();
            lbl_FilePath = new Label();
            txt_FilePath = new TextBox();
            btn_Browse = new Button();
            grp_Network = new GroupBox();
            lbl_Network = new Label();
            cmb_Network = new ComboBox();
            grp_Preview = new GroupBox();
            dgv_Preview = new DataGridView();
            lbl_Status = new Label();
            btn_Import = new Button();
            btn_Export = new Button();
            btn_Close = new Button();
            ((System.ComponentModel.ISupportInitialize)dgv_Preview).BeginInit();
            grp_FileConfig.SuspendLayout();
            grp_Network.SuspendLayout();
            grp_DefaultPart.SuspendLayout();
            grp_Preview.SuspendLayout();
            SuspendLayout();
            //
            // col_NetworkName
            //
            col_NetworkName.HeaderText = "NetworkName";
            col_NetworkName.Name = "col_NetworkName";
            col_NetworkName.ReadOnly = true;
            col_NetworkName.Width = 100;
            //
            // col_PipeName
            //
            col_PipeName.HeaderText = "PipeName";
            col_PipeName.Name = "col_PipeName";
            col_PipeName.ReadOnly = true;
            col_PipeName.Width = 80;
            //
            // col_Description
            //
            col_Description.HeaderText = "Description";
            col_Description.Name = "col_Description";
            col_Description.ReadOnly = true;
            col_Description.Width = 100;
            //
            // col_StartX
            //
            col_StartX.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            col_StartX.HeaderText = "StartX";
            col_StartX.Name = "col_StartX";
            col_StartX.ReadOnly = true;
            col_StartX.Width = 85;
            //
            // col_StartY
            //
            col_StartY.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            col_StartY.HeaderText = "StartY";
            col_StartY.Name = "col_StartY";
            col_StartY.ReadOnly = true;
            col_StartY.Width = 85;
            //
            // col_StartElevation
            //
            col_StartElevation.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            col_StartElevation.HeaderText = "StartElevation";
            col_StartElevation.Name = "col_StartElevation";
            col_StartElevation.ReadOnly = true;
            col_StartElevation.Width = 90;
            //
            // col_EndX
            //
            col_EndX.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            col_EndX.HeaderText = "EndX";
            col_EndX.Name = "col_EndX";
            col_EndX.ReadOnly = true;
            col_EndX.Width = 85;
            //
            // col_EndY
            //
            col_EndY.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            col_EndY.HeaderText = "EndY";
            col_EndY.Name = "col_EndY";
            col_EndY.ReadOnly = true;
            col_EndY.Width = 85;
            //
            // col_EndElevation
            //
            col_EndElevation.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            col_EndElevation.HeaderText = "EndElevation";
            col_EndElevation.Name = "col_EndElevation";
            col_EndElevation.ReadOnly = true;
            col_EndElevation.Width = 90;
            //
            // col_Bearing
            //
            col_Bearing.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            col_Bearing.HeaderText = "Bearing";
            col_Bearing.Name = "col_Bearing";
            col_Bearing.ReadOnly = true;
            col_Bearing.Width = 70;
            //
            // col_SubEntityType
            //
            col_SubEntityType.HeaderText = "SubEntityType";
            col_SubEntityType.Name = "col_SubEntityType";
            col_SubEntityType.ReadOnly = true;
            col_SubEntityType.Width = 90;
            //
            // col_CrossSectionalShape
            //
            col_CrossSectionalShape.HeaderText = "CrossSectionalShape";
            col_CrossSectionalShape.Name = "col_CrossSectionalShape";
            col_CrossSectionalShape.ReadOnly = true;
            col_CrossSectionalShape.Width = 110;
            //
            // col_InnerDiamOrWidth
            //
            col_InnerDiamOrWidth.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            col_InnerDiamOrWidth.HeaderText = "InnerDiamOrWidth";
            col_InnerDiamOrWidth.Name = "col_InnerDiamOrWidth";
            col_InnerDiamOrWidth.ReadOnly = true;
            col_InnerDiamOrWidth.Width = 90;
            //
            // col_OuterDiamOrWidth
            //
            col_OuterDiamOrWidth.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            col_OuterDiamOrWidth.HeaderText = "OuterDiamOrWidth";
            col_OuterDiamOrWidth.Name = "col_OuterDiamOrWidth";
            col_OuterDiamOrWidth.ReadOnly = true;
            col_OuterDiamOrWidth.Width = 90;
            //
            // col_InnerHeight
            //
            col_InnerHeight.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            col_InnerHeight.HeaderText = "InnerHeight";
            col_InnerHeight.Name = "col_InnerHeight";
            col_InnerHeight.ReadOnly = true;
            col_InnerHeight.Width = 78;
            //
            // col_OuterHeight
            //
            col_OuterHeight.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            col_OuterHeight.HeaderText = "OuterHeight";
            col_OuterHeight.Name = "col_OuterHeight";
            col_OuterHeight.ReadOnly = true;
            col_OuterHeight.Width = 78;
            //
            // col_Radius
            //
            col_Radius.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            col_Radius.HeaderText = "Radius";
            col_Radius.Name = "col_Radius";
            col_Radius.ReadOnly = true;
            col_Radius.Width = 65;
            //
            // col_Length2D
            //
            col_Length2D.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            col_Length2D.HeaderText = "Length2D";
            col_Length2D.Name = "col_Length2D";
            col_Length2D.ReadOnly = true;
            col_Length2D.Width = 75;
            //
            // col_Length3D
            //
            col_Length3D.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            col_Length3D.HeaderText = "Length3D";
            col_Length3D.Name = "col_Length3D";
            col_Length3D.ReadOnly = true;
            col_Length3D.Width = 75;
            //
            // col_Length2DCC
            //
            col_Length2DCC.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            col_Length2DCC.HeaderText = "Length2DCtC";
            col_Length2DCC.Name = "col_Length2DCC";
            col_Length2DCC.ReadOnly = true;
            col_Length2DCC.Width = 85;
            //
            // col_Length3DCC
            //
            col_Length3DCC.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            col_Length3DCC.HeaderText = "Length3DCtC";
            col_Length3DCC.Name = "col_Length3DCC";
            col_Length3DCC.ReadOnly = true;
            col_Length3DCC.Width = 85;
            //
            // col_Length2DIE
            //
            col_Length2DIE.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            col_Length2DIE.HeaderText = "Length2DInsEdge";
            col_Length2DIE.Name = "col_Length2DIE";
            col_Length2DIE.ReadOnly = true;
            col_Length2DIE.Width = 90;
            //
            // col_Length3DIE
            //
            col_Length3DIE.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            col_Length3DIE.HeaderText = "Length3DInsEdge";
            col_Length3DIE.Name = "col_Length3DIE";
            col_Length3DIE.ReadOnly = true;
            col_Length3DIE.Width = 90;
            //
            // col_Slope
            //
            col_Slope.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            col_Slope.HeaderText = "Slope";
            col_Slope.Name = "col_Slope";
            col_Slope.ReadOnly = true;
            col_Slope.Width = 65;
            //
            // col_CoverStart
            //
            col_CoverStart.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            col_CoverStart.HeaderText = "CoverStart";
            col_CoverStart.Name = "col_CoverStart";
            col_CoverStart.ReadOnly = true;
            col_CoverStart.Width = 78;
            //
            // col_CoverEnd
            //
            col_CoverEnd.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            col_CoverEnd.HeaderText = "CoverEnd";
            col_CoverEnd.Name = "col_CoverEnd";
            col_CoverEnd.ReadOnly = true;
            col_CoverEnd.Width = 78;
            //
            // col_MinCover
            //
            col_MinCover.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            col_MinCover.HeaderText = "MinCover";
            col_MinCover.Name = "col_MinCover";
            col_MinCover.ReadOnly = true;
            col_MinCover.Width = 72;
            //
            // col_MaxCover
            //
            col_MaxCover.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            col_MaxCover.HeaderText = "MaxCover";
            col_MaxCover.Name = "col_MaxCover";
            col_MaxCover.ReadOnly = true;
            col_MaxCover.Width = 72;
            //
            // col_FlowRate
            //
            col_FlowRate.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            col_FlowRate.HeaderText = "FlowRate";
            col_FlowRate.Name = "col_FlowRate";
            col_FlowRate.ReadOnly = true;
            col_FlowRate.Width = 72;
            //
            // col_FlowDirection
            //
            col_FlowDirection.HeaderText = "FlowDirection";
            col_FlowDirection.Name = "col_FlowDirection";
            col_FlowDirection.ReadOnly = true;
            col_FlowDirection.Width = 88;
            //
            // col_FlowDirectionMethod
            //
            col_FlowDirectionMethod.HeaderText = "FlowDirMethod";
            col_FlowDirectionMethod.Name = "col_FlowDirectionMethod";
            col_FlowDirectionMethod.ReadOnly = true;
            col_FlowDirectionMethod.Width = 90;
            //
            // col_JunctionLoss
            //
            col_JunctionLoss.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            col_JunctionLoss.HeaderText = "JunctionLoss";
            col_JunctionLoss.Name = "col_JunctionLoss";
            col_JunctionLoss.ReadOnly = true;
            col_JunctionLoss.Width = 82;
            //
            // col_EGLDown
            //
            col_EGLDown.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            col_EGLDown.HeaderText = "EGLDown";
            col_EGLDown.Name = "col_EGLDown";
            col_EGLDown.ReadOnly = true;
            col_EGLDown.Width = 72;
            //
            // col_EGLUp
            //
            col_EGLUp.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            col_EGLUp.HeaderText = "EGLUp";
            col_EGLUp.Name = "col_EGLUp";
            col_EGLUp.ReadOnly = true;
            col_EGLUp.Width = 72;
            //
            // col_HGLDown
            //
            col_HGLDown.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            col_HGLDown.HeaderText = "HGLDown";
            col_HGLDown.Name = "col_HGLDown";
            col_HGLDown.ReadOnly = true;
            col_HGLDown.Width = 72;
            //
            // col_HGLUp
            //
            col_HGLUp.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            col_HGLUp.HeaderText = "HGLUp";
            col_HGLUp.Name = "col_HGLUp";
            col_HGLUp.ReadOnly = true;
            col_HGLUp.Width = 72;
            //
            // col_ReturnPeriod
            //
            col_ReturnPeriod.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            col_ReturnPeriod.HeaderText = "ReturnPeriod";
            col_ReturnPeriod.Name = "col_ReturnPeriod";
            col_ReturnPeriod.ReadOnly = true;
            col_ReturnPeriod.Width = 78;
            //
            // col_HoldOnResizeType
            //
            col_HoldOnResizeType.HeaderText = "HoldOnResize";
            col_HoldOnResizeType.Name = "col_HoldOnResizeType";
            col_HoldOnResizeType.ReadOnly = true;
            col_HoldOnResizeType.Width = 85;
            //
            // col_StartStation
            //
            col_StartStation.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            col_StartStation.HeaderText = "StartStation";
            col_StartStation.Name = "col_StartStation";
            col_StartStation.ReadOnly = true;
            col_StartStation.Width = 82;
            //
            // col_EndStation
            //
            col_EndStation.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            col_EndStation.HeaderText = "EndStation";
            col_EndStation.Name = "col_EndStation";
            col_EndStation.ReadOnly = true;
            col_EndStation.Width = 82;
            //
            // col_StartOffset
            //
            col_StartOffset.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            col_StartOffset.HeaderText = "StartOffset";
            col_StartOffset.Name = "col_StartOffset";
            col_StartOffset.ReadOnly = true;
            col_StartOffset.Width = 80;
            //
            // col_EndOffset
            //
            col_EndOffset.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            col_EndOffset.HeaderText = "EndOffset";
            col_EndOffset.Name = "col_EndOffset";
            col_EndOffset.ReadOnly = true;
            col_EndOffset.Width = 80;
            //
            // col_PartFamilyName
            //
            col_PartFamilyName.HeaderText = "PartFamilyName";
            col_PartFamilyName.Name = "col_PartFamilyName";
            col_PartFamilyName.ReadOnly = true;
            col_PartFamilyName.Width = 110;
            //
            // col_PartSizeName
            //
            col_PartSizeName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            col_PartSizeName.HeaderText = "PartSizeName";
            col_PartSizeName.MinimumWidth = 90;
            col_PartSizeName.Name = "col_PartSizeName";
            col_PartSizeName.ReadOnly = true;
            //
            // grp_FileConfig
            //
            grp_FileConfig.Controls.Add(btn_Browse);
            grp_FileConfig.Controls.Add(txt_FilePath);
            grp_FileConfig.Controls.Add(lbl_FilePath);
            grp_FileConfig.Controls.Add(rdo_TXT);
            grp_FileConfig.Controls.Add(rdo_CSV);
            grp_FileConfig.Controls.Add(rdo_Excel);
            grp_FileConfig.Controls.Add(lbl_FileType);
            grp_FileConfig.Location = new Point(12, 12);
            grp_FileConfig.Name = "grp_FileConfig";
            grp_FileConfig.Size = new Size(922, 95);
            grp_FileConfig.TabIndex = 0;
            grp_FileConfig.TabStop = false;
            grp_FileConfig.Text = "File Configuration";
            //
            // lbl_FileType
            //
            lbl_FileType.AutoSize = true;
            lbl_FileType.Location = new Point(10, 25);
            lbl_FileType.Name = "lbl_FileType";
            lbl_FileType.TabIndex = 0;
            lbl_FileType.Text = "File Type:";
            //
            // rdo_Excel
            //
            rdo_Excel.AutoSize = true;
            rdo_Excel.Checked = true;
            rdo_Excel.Location = new Point(90, 23);
            rdo_Excel.Name = "rdo_Excel";
            rdo_Excel.Size = new Size(115, 24);
            rdo_Excel.TabIndex = 1;
            rdo_Excel.TabStop = true;
            rdo_Excel.Text = "Excel (.xlsx)";
            rdo_Excel.UseVisualStyleBackColor = true;
            rdo_Excel.CheckedChanged += rdo_FileType_CheckedChanged;
            //
            // rdo_CSV
            //
            rdo_CSV.AutoSize = true;
            rdo_CSV.Location = new Point(225, 23);
            rdo_CSV.Name = "rdo_CSV";
            rdo_CSV.Size = new Size(115, 24);
            rdo_CSV.TabIndex = 2;
            rdo_CSV.Text = "CSV (pipe |)";
            rdo_CSV.UseVisualStyleBackColor = true;
            rdo_CSV.CheckedChanged += rdo_FileType_CheckedChanged;
            //
            // rdo_TXT
            //
            rdo_TXT.AutoSize = true;
            rdo_TXT.Location = new Point(360, 23);
            rdo_TXT.Name = "rdo_TXT";
            rdo_TXT.Size = new Size(115, 24);
            rdo_TXT.TabIndex = 3;
            rdo_TXT.Text = "TXT (pipe |)";
            rdo_TXT.UseVisualStyleBackColor = true;
            rdo_TXT.CheckedChanged += rdo_FileType_CheckedChanged;
            //
            // lbl_FilePath
            //
            lbl_FilePath.AutoSize = true;
            lbl_FilePath.Location = new Point(10, 58);
            lbl_FilePath.Name = "lbl_FilePath";
            lbl_FilePath.TabIndex = 4;
            lbl_FilePath.Text = "File Path:";
            //
            // txt_FilePath
            //
            txt_FilePath.BackColor = SystemColors.Window;
            txt_FilePath.Location = new Point(90, 55);
            txt_FilePath.Name = "txt_FilePath";
            txt_FilePath.ReadOnly = true;
            txt_FilePath.Size = new Size(718, 27);
            txt_FilePath.TabIndex = 5;
            //
            // btn_Browse
            //
            btn_Browse.Location = new Point(818, 54);
            btn_Browse.Name = "btn_Browse";
            btn_Browse.Size = new Size(95, 29);
            btn_Browse.TabIndex = 6;
            btn_Browse.Text = "Browse...";
            btn_Browse.UseVisualStyleBackColor = true;
            btn_Browse.Click += btn_Browse_Click;
            //
            // grp_Network
            //
            grp_Network.Controls.Add(cmb_Network);
            grp_Network.Controls.Add(lbl_Network);
            grp_Network.Location = new Point(12, 115);
            grp_Network.Name = "grp_Network";
            grp_Network.Size = new Size(922, 55);
            grp_Network.TabIndex = 1;
            grp_Network.TabStop = false;
            grp_Network.Text = "Network Selection";
            //
            // lbl_Network
            //
            lbl_Network.AutoSize = true;
            lbl_Network.Location = new Point(10, 22);
            lbl_Network.Name = "lbl_Network";
            lbl_Network.TabIndex = 0;
            lbl_Network.Text = "Network:";
            //
            // cmb_Network
            //
            cmb_Network.DropDownStyle = ComboBoxStyle.DropDownList;
            cmb_Network.FormattingEnabled = true;
            cmb_Network.Location = new Point(90, 18);
            cmb_Network.Name = "cmb_Network";
            cmb_Network.Size = new Size(520, 28);
            cmb_Network.TabIndex = 1;
            cmb_Network.SelectedIndexChanged += (s, e) => PopulateDefaultPartCombos();
            //
            // grp_DefaultPart
            //
            grp_DefaultPart.Controls.Add(cmb_PartSize);
            grp_DefaultPart.Controls.Add(lbl_PartSizeLbl);
            grp_DefaultPart.Controls.Add(cmb_PartFamily);
            grp_DefaultPart.Controls.Add(lbl_PartFamilyLbl);
            grp_DefaultPart.Location = new Point(12, 178);
            grp_DefaultPart.Name = "grp_DefaultPart";
            grp_DefaultPart.Size = new Size(922, 60);
            grp_DefaultPart.TabIndex = 3;
            grp_DefaultPart.TabStop = false;
            grp_DefaultPart.Text = "Default Part (for new pipes)";
            //
            // lbl_PartFamilyLbl
            //
            lbl_PartFamilyLbl.AutoSize = true;
            lbl_PartFamilyLbl.Location = new Point(10, 22);
            lbl_PartFamilyLbl.Name = "lbl_PartFamilyLbl";
            lbl_PartFamilyLbl.TabIndex = 0;
            lbl_PartFamilyLbl.Text = "Part Family:";
            //
            // cmb_PartFamily
            //
            cmb_PartFamily.DropDownStyle = ComboBoxStyle.DropDownList;
            cmb_PartFamily.FormattingEnabled = true;
            cmb_PartFamily.Location = new Point(100, 18);
            cmb_PartFamily.Name = "cmb_PartFamily";
            cmb_PartFamily.Size = new Size(280, 28);
            cmb_PartFamily.TabIndex = 1;
            cmb_PartFamily.SelectedIndexChanged += cmb_PartFamily_SelectedIndexChanged;
            //
            // lbl_PartSizeLbl
            //
            lbl_PartSizeLbl.AutoSize = true;
            lbl_PartSizeLbl.Location = new Point(395, 22);
            lbl_PartSizeLbl.Name = "lbl_PartSizeLbl";
            lbl_PartSizeLbl.TabIndex = 2;
            lbl_PartSizeLbl.Text = "Part Size:";
            //
            // cmb_PartSize
            //
            cmb_PartSize.DropDownStyle = ComboBoxStyle.DropDownList;
            cmb_PartSize.FormattingEnabled = true;
            cmb_PartSize.Location = new Point(470, 18);
            cmb_PartSize.Name = "cmb_PartSize";
            cmb_PartSize.Size = new Size(440, 28);
            cmb_PartSize.TabIndex = 3;
            //
            // grp_Preview
            //
            grp_Preview.Controls.Add(lbl_Status);
            grp_Preview.Controls.Add(dgv_Preview);
            grp_Preview.Location = new Point(12, 246);
            grp_Preview.Name = "grp_Preview";
            grp_Preview.Size = new Size(922, 362);
            grp_Preview.TabIndex = 2;
            grp_Preview.TabStop = false;
            grp_Preview.Text = "Preview — First 10 Records";
            //
            // dgv_Preview
            //
            dgv_Preview.AllowUserToAddRows = false;
            dgv_Preview.AllowUserToDeleteRows = false;
            dgv_Preview.AllowUserToResizeRows = false;
            dgv_Preview.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
            dgv_Preview.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgv_Preview.Columns.AddRange(new DataGridViewColumn[]
            {
                col_NetworkName, col_PipeName, col_Description, col_StartX, col_StartY, col_StartElevation,
                col_EndX, col_EndY, col_EndElevation, col_Bearing, col_SubEntityType, col_CrossSectionalShape,
                col_InnerDiamOrWidth, col_OuterDiamOrWidth, col_InnerHeight, col_OuterHeight, col_Radius,
                col_Length2D, col_Length3D, col_Length2DCC, col_Length3DCC, col_Length2DIE, col_Length3DIE,
                col_Slope, col_CoverStart, col_CoverEnd, col_MinCover, col_MaxCover, col_FlowRate,
                col_FlowDirection, col_FlowDirectionMethod, col_JunctionLoss, col_EGLDown, col_EGLUp,
                col_HGLDown, col_HGLUp, col_ReturnPeriod, col_HoldOnResizeType, col_StartStation,
                col_EndStation, col_StartOffset, col_EndOffset, col_PartFamilyName, col_PartSizeName
            });
            dgv_Preview.Location = new Point(10, 22);
            dgv_Preview.Name = "dgv_Preview";
            dgv_Preview.ReadOnly = true;
            dgv_Preview.RowHeadersVisible = false;
            dgv_Preview.ScrollBars = ScrollBars.Both;
            dgv_Preview.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgv_Preview.Size = new Size(902, 310);
            dgv_Preview.TabIndex = 0;
            //
            // lbl_Status
            //
            lbl_Status.AutoSize = false;
            lbl_Status.ForeColor = Color.DimGray;
            lbl_Status.Location = new Point(10, 336);
            lbl_Status.Name = "lbl_Status";
            lbl_Status.Size = new Size(902, 18);
            lbl_Status.TabIndex = 1;
            lbl_Status.Text = "Ready.";
            //
            // btn_Import
            //
            btn_Import.Location = new Point(12, 620);
            btn_Import.Name = "btn_Import";
            btn_Import.Size = new Size(195, 35);
            btn_Import.TabIndex = 10;
            btn_Import.Text = "Import to Drawing";
            btn_Import.UseVisualStyleBackColor = true;
            btn_Import.Click += btn_Import_Click;
            //
            // btn_Export
            //
            btn_Export.Location = new Point(217, 620);
            btn_Export.Name = "btn_Export";
            btn_Export.Size = new Size(195, 35);
            btn_Export.TabIndex = 11;
            btn_Export.Text = "Export from Drawing";
            btn_Export.UseVisualStyleBackColor = true;
            btn_Export.Click += btn_Export_Click;
            //
            // btn_Close
            //
            btn_Close.Location = new Point(422, 620);
            btn_Close.Name = "btn_Close";
            btn_Close.Size = new Size(110, 35);
            btn_Close.TabIndex = 12;
            btn_Close.Text = "Close";
            btn_Close.UseVisualStyleBackColor = true;
            btn_Close.Click += btn_Close_Click;
            //
            // FrmImpExpPipes
            //
            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(950, 670);
            Controls.Add(btn_Close);
            Controls.Add(btn_Export);
            Controls.Add(btn_Import);
            Controls.Add(grp_Preview);
            Controls.Add(grp_DefaultPart);
            Controls.Add(grp_Network);
            Controls.Add(grp_FileConfig);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmImpExpPipes";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Import / Export Pipe Network Data";
            Load += FrmImpExpPipes_Load;
            ((System.ComponentModel.ISupportInitialize)dgv_Preview).EndInit();
            grp_FileConfig.ResumeLayout(false);
            grp_FileConfig.PerformLayout();
            grp_Network.ResumeLayout(false);
            grp_Network.PerformLayout();
            grp_DefaultPart.ResumeLayout(false);
            grp_DefaultPart.PerformLayout();
            grp_Preview.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
