/*
 * Shifts the first number in TEXT and MTEXT labels of the active AutoCAD drawing by a difference
 * the user types. Find Text runs ScanDrawing, which fills the public ids array and adds one grid
 * row per entity (text, blank processed cell, X, Y, Z). PreviewTextChanges then fills the
 * processed column, and editing the difference runs the preview again. Process writes the
 * processed column back to the entities in ids, so it depends on row i having been built from
 * ids[i]. With AutoZoom checked, entering a row or switching AutoZoom on sets the view around that
 * row's entity.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace VelveLor
{
    /// <summary>
    /// Windows Forms dialog whose grid rows and ids array together describe the scanned texts.
    /// Scan, preview and write-back must run in that order.
    /// </summary>
    public class FrmEditTextElevation : Form
    {
        /// <summary>
        /// Filled by ScanDrawing in selection order, and indexed by grid row in Process and both
        /// zoom handlers. It is null before a scan and after a scan that selects nothing.
        /// </summary>
        public ObjectId[] ids;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Column 0 holds the original text, column 1 the processed text, and columns 2 to 4 the
        /// insertion point. Only column 1 is written back.
        /// </summary>
        private DataGridView DgvText;
        private ToolStrip toolStrip1;
        private ToolStripButton BtnFindText;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripLabel LblDifference;
        /// <summary>
        /// The difference added to each label's number. It is parsed on every change, and an empty
        /// or partial entry such as "-" counts as invalid.
        /// </summary>
        private ToolStripTextBox TxtElevationChange;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton BtnProcessText;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton BtnAutoZoom;
        private DataGridViewTextBoxColumn ColOriginal;
        private DataGridViewTextBoxColumn ColNew;
        private DataGridViewTextBoxColumn ColX;
        private DataGridViewTextBoxColumn ColY;
        private DataGridViewTextBoxColumn ColZ;
        /// <summary>
        /// A drop-down list, so its Text is always one of the two strings that ScanDrawing compares
        /// against.
        /// </summary>
        private ToolStripComboBox CmbScanType;

        public FrmEditTextElevation()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Al cargar el formulario
        /// </summary>
        private void FrmEditTextElevation_Load(object sender, EventArgs e)
        {
            // Selects the "All Text" item. Without this, Text would be empty and ScanDrawing would
            // match neither branch, so it would find nothing.
            CmbScanType.Text = "All Text";
        }
        /// <summary>
        /// Boton para escanear dibujo
        /// </summary>
        private void BtnFindText_Click(object sender, EventArgs e)
        {
            // The scan must come first: the preview only fills column 1 of rows that already
            // exist.
            ScanDrawing();
            PreviewTextChanges();
        }
        /// <summary>
        /// Al cambiar el valor de diferencia
        /// </summary>
        private void TxtElevationChange_TextChanged(object sender, EventArgs e)
        {
            // Runs on every keystroke, so the processed column and the Process button always
            // follow the current entry.
            PreviewTextChanges();

        }
        /// <summary>
        /// Vista previa de cambios
        /// </summary>
        private void PreviewTextChanges()
        {
            //Se convierte la diferencia a double
            double Diferencia = 0;
            // The difference is parsed with the current culture, while the label numbers below are
            // parsed with the invariant culture.
            if (double.TryParse(TxtElevationChange.Text, out  Diferencia))
            {
                TxtElevationChange.BackColor = System.Drawing.Color.LightGreen;
                // Process is enabled only while the difference parses. The designer sets it
                // disabled at start.
                BtnProcessText.Enabled = true;
                //Patron para extraer numeros de un string
                // A minus sign is part of the number unless it follows a letter or digit, as in
                // "C-12".
                Regex rx = new Regex(@"(?:(?<!\w)-)?\d+\.?\d*");
                //Se recorren los textos encontrados
                foreach (DataGridViewRow item in DgvText.Rows)
                {
                    //Texto original
                    string originalText = item.Cells[0].Value.ToString();
                    //Texto procesado
                    string newText = originalText;
                    // Only the first match in the text is used. In "P1 EL 12.50" the 1 is changed
                    // and the 12.50 is left as it is.
                    double numeroConvertido = 0;
                    Match match = rx.Match(originalText);
                    if (match.Success)
                    {
                        string numeroEncontrado = match.Value;
                        // This starting value is always overwritten in one of the two branches
                        // below.
                        int decimales = 2;
                        //Si el elemento encontrado no tiene decimales, se redondea a 0 decimales
                        if (!numeroEncontrado.Contains("."))
                        {
                            // Whole numbers stay whole. For "C-12" the minus follows a letter, so
                            // the match is "12", and a difference of 5 gives "C-17". Math.Round
                            // rounds halves to even, so 12 with a difference of 0.5 gives 12.5,
                            // which becomes "12".
                            decimales = 0;
                            // The match holds only digits here, read as a double so that a long
                            // digit run still parses.
                            numeroConvertido = double.Parse(numeroEncontrado, CultureInfo.InvariantCulture);
                            //Redondea
                            numeroConvertido = Math.Round(numeroConvertido + Diferencia, decimales);
                            //Añade decimales segun redondeo 
                            newText = string.Format(CultureInfo.InvariantCulture, "{0:F" + decimales.ToString() + "}", numeroConvertido);
                        }
                        else
                        {
                            // The number keeps as many decimal places as the label had. "12."
                            // splits into "12" and "", which means 0 places, so it is written back
                            // without a point.
                            decimales = numeroEncontrado.Split('.')[1].Length;
                            // The label's number has a decimal point whatever the culture, and it
                            // is written back the same way, with no group separator: 1234.5 stays
                            // "1234.5".
                            numeroConvertido = double.Parse(numeroEncontrado, CultureInfo.InvariantCulture);
                            // Example: "EL 12.50" with a difference of 1.3 gives 13.8, which is
                            // rounded to 2 places and formatted as "13.80", giving "EL 13.80".
                            numeroConvertido = Math.Round(numeroConvertido + Diferencia, decimales);
                            newText = string.Format(CultureInfo.InvariantCulture, "{0:F" + decimales.ToString() + "}", numeroConvertido);
                        }
                        //Se modifica el texto de la celda (only the matched number, not its other occurrences)
                        originalText = rx.Replace(originalText, newText, 1);
                        // The first match is replaced, and it is the same match that was read
                        // above.
                        item.Cells[1].Value = originalText;
                    }
                    else
                    {
                        // A text with no number is copied unchanged, so Process writes back the
                        // same text for it.
                        item.Cells[1].Value = originalText;
                    }
                }
            }
            else
            {
                // An invalid difference turns the box to the same colour the designer gives it at
                // start and blanks every processed cell.
                TxtElevationChange.BackColor = System.Drawing.Color.Thistle;
                BtnProcessText.Enabled = false;
                foreach (DataGridViewRow item in DgvText.Rows)
                {
                    item.Cells[1].Value = "";
                }
            }
        }
        /// <summary>
        /// Escanear dibujo
        /// </summary>
        private void ScanDrawing()
        {
            // ScanDrawing works on whichever document is active when Find Text is pressed.
            Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            // Both are cleared first, so a cancelled or empty selection leaves no rows and a null
            // ids, and Process then shows its message.
            DgvText.Rows.Clear();
            ids = null;
            if (CmbScanType.Text == "All Text")
            {

                using (Transaction tr = db.TransactionManager.StartTransaction())
                {

                    // Lock the document
                    DocumentLock acLckDoc = doc.LockDocument();
                    // Matches DXF type names, so only DBText and MText objects are selected and
                    // each one adds exactly one row, in the same order as ids.
                    SelectionFilter filter = new SelectionFilter(new TypedValue[] { new TypedValue((int)DxfCode.Start, "TEXT,MTEXT") });


                    // Selects every matching object without prompting. Any status other than OK,
                    // such as nothing found, leaves the grid empty.
                    PromptSelectionResult selectionResult = ed.SelectAll(filter);
                    if (selectionResult.Status == Autodesk.AutoCAD.EditorInput.PromptStatus.OK)
                    {
                        // ids is set before any row is added, so a RowEnter raised while the rows
                        // are being filled can already index it.
                        ids = selectionResult.Value.GetObjectIds();
                        //Se recorren los textos
                        foreach (ObjectId id in ids)
                        {
                            string originalText = "";
                            // The branch is chosen by the runtime class name of the object behind
                            // the id.
                            switch (id.ObjectClass.Name)
                            {
                                case "AcDbText":
                                    DBText dBTextEntity = (DBText)tr.GetObject(id, OpenMode.ForWrite);
                                    originalText = dBTextEntity.TextString;
                                    // The coordinates are formatted with the current culture and
                                    // are shown only. Nothing reads them back.
                                    DgvText.Rows.Add(new object[] { originalText, "", dBTextEntity.Position.X.ToString(), dBTextEntity.Position.Y.ToString(), dBTextEntity.Position.Z.ToString() });
                                    break;
                                case "AcDbMText":
                                    MText MTextEntity = (MText)tr.GetObject(id, OpenMode.ForWrite);
                                    // Text returns the MText contents without formatting codes.
                                    // The write-back replaces this plain text inside Contents, so
                                    // the formatting codes around it stay.
                                    originalText = MTextEntity.Text;
                                    DgvText.Rows.Add(new object[] { originalText, "", MTextEntity.Location.X.ToString(), MTextEntity.Location.Y.ToString(), MTextEntity.Location.Z.ToString() });
                                    break;
                                default:
                                    break;
                            }
                        }
                    }

                    // Desbloquear documento
                    acLckDoc.Dispose();
                }
            }
            else if (CmbScanType.Text == "Select Text")
            {
                // Start a transaction
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {

                    // Lock the document
                    DocumentLock acLckDoc = doc.LockDocument();
                    //Selector
                    SelectionFilter filter = new SelectionFilter(new TypedValue[] { new TypedValue((int)DxfCode.Start, "TEXT,MTEXT") });
                    // Setup Selection Options
                    PromptSelectionOptions selectionOps = new PromptSelectionOptions
                    {
                        MessageForAdding = "\nSelect Text or MText objects"
                    };
                    // Generamos el conjunto de selección
                    PromptSelectionResult selectionResult = ed.GetSelection(filter);
                    // GetSelection prompts at the command line, and pressing Escape returns a
                    // status other than OK, which leaves ids null.
                    if (selectionResult.Status == Autodesk.AutoCAD.EditorInput.PromptStatus.OK)
                    {
                        ids = selectionResult.Value.GetObjectIds();
                        //Se recorren los textos
                        foreach (ObjectId id in ids)
                        {
                            string originalText = "";

                            switch (id.ObjectClass.Name)
                            {
                                case "AcDbText":
                                    DBText dBTextEntity = (DBText)tr.GetObject(id, OpenMode.ForWrite);
                                    originalText = dBTextEntity.TextString;
                                    DgvText.Rows.Add(new object[] { originalText, "", dBTextEntity.Position.X.ToString(), dBTextEntity.Position.Y.ToString(), dBTextEntity.Position.Z.ToString() });
                                    break;
                                case "AcDbMText":
                                    MText MTextEntity = (MText)tr.GetObject(id, OpenMode.ForWrite);
                                    originalText = MTextEntity.Text;
                                    DgvText.Rows.Add(new object[] { originalText, "", MTextEntity.Location.X.ToString(), MTextEntity.Location.Y.ToString(), MTextEntity.Location.Z.ToString() });
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    // Desbloquear documento
                    acLckDoc.Dispose();
                }
            }

        }

        /// <summary>
        /// Procesar textos
        /// </summary>
        private void BtnProcessText_Click(object sender, EventArgs e)
        {
            // The button can already be enabled by a valid difference typed before any scan, so
            // this check stops the loop below from reading a null ids.
            if ((ids == null || ids.Length == 0))
            {
                MessageBox.Show("There aren't text elevations", "text elevations", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Get the current document and database
            Document acDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database acCurDb = acDoc.Database;
            Editor ed = acDoc.Editor;

            // Start a transaction
            using (Transaction tr = acCurDb.TransactionManager.StartTransaction())
            {

                // Lock the document
                DocumentLock acLckDoc = acDoc.LockDocument();
                // Every id is written, including those whose processed text equals the original.
                for (int i = 0; i < ids.Length; i++)
                {

                    switch (ids[i].ObjectClass.Name)
                    {
                        case "AcDbText":
                            DBText dBTextEntity = (DBText)tr.GetObject(ids[i], OpenMode.ForWrite);
                            // Relies on row i matching ids[i]. The grid does not allow users to
                            // add, delete or sort rows (its columns are not sortable), so that
                            // match still holds here.
                            dBTextEntity.TextString = DgvText.Rows[i].Cells[1].Value.ToString();
                            break;
                        case "AcDbMText":
                            MText MTextEntity = (MText)tr.GetObject(ids[i], OpenMode.ForWrite);
                            // The grid holds the text without formatting codes. Its last place in
                            // the contents (codes come before the text they format) is replaced,
                            // so the codes stay; a text split by codes is written plain, and only
                            // when it changed.
                            string sPlain = DgvText.Rows[i].Cells[0].Value.ToString(), sNew = DgvText.Rows[i].Cells[1].Value.ToString();
                            // Example: with Contents "{\C1;EL 12.50}", plain text "EL 12.50" and
                            // new text "EL 13.80", the match is found at offset 5 and Contents
                            // becomes "{\C1;EL 13.80}".
                            int iAt = MTextEntity.Contents.LastIndexOf(sPlain, StringComparison.Ordinal);
                            if (iAt >= 0) MTextEntity.Contents = MTextEntity.Contents.Remove(iAt, sPlain.Length).Insert(iAt, sNew);
                            else if (sNew != sPlain) MTextEntity.Contents = sNew;
                            break;
                        default:
                            break;
                    }
                }
                // Commit the changes
                tr.Commit();
                // The screen is redrawn after the commit so that it shows the new text. The grid
                // is not scanned again, so its Original column still holds the text as it was
                // before this run.
                ed.UpdateScreen();
                // Desbloquear documento
                acLckDoc.Dispose();
            }
        }
        /// <summary>
        /// Al pasar por una fila del datagridview
        /// </summary>
        private void DgvText_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // RowEnter fires whenever a row becomes current, by mouse or keyboard, and only zooms
            // while AutoZoom is checked.
            if (BtnAutoZoom.Checked == true)
            {
                Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
                Database db = doc.Database;
                Editor ed = doc.Editor;
                // Se inicia transaccion
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    // enfocar objeto seleccionado
                    using (ViewTableRecord vr = ed.GetCurrentView())
                    {
                        // ajustar vista para ver objeto
                        Matrix3d ucs = Matrix3d.Rotation(-vr.ViewTwist, vr.ViewDirection, vr.Target) * Matrix3d.Displacement(vr.Target - Point3d.Origin) * Matrix3d.PlaneToWorld(vr.ViewDirection);
                        // Before inversion, the matrix maps view (display) coordinates to world
                        // coordinates: it rotates the plane of the view direction to world, moves
                        // it to the target and undoes the twist. The inverse maps the entity's
                        // world extents into view coordinates.
                        ucs = ucs.Inverse();
                        // e.RowIndex is used directly as an index into ids because row i was built
                        // from ids[i].
                        Entity viewEne = (Entity)tr.GetObject(ids[e.RowIndex], OpenMode.ForRead);
                        Extents3d extentes = viewEne.GeometricExtents;
                        extentes.TransformBy(ucs);
                        // The view is 1.5 times the entity's size. Extents of 10 by 2 give a view
                        // 15 wide and 3 high, so the text fills two thirds of each side.
                        vr.Width = (extentes.MaxPoint.X - extentes.MinPoint.X) * 1.5;
                        vr.Height = (extentes.MaxPoint.Y - extentes.MinPoint.Y) * 1.5;
                        // The midpoint of the extents is in view coordinates, which is the space
                        // the view record's CenterPoint is given in.
                        vr.CenterPoint = new Point2d((extentes.MaxPoint.X + extentes.MinPoint.X) / 2.0, (extentes.MaxPoint.Y + extentes.MinPoint.Y) / 2.0);

                        // Commit only closes the transaction. The zoom itself comes from this
                        // call.
                        ed.SetCurrentView(vr);
                        tr.Commit();
                    }
                }
            }
        }
        /// <summary>
        /// Al activar/desactivar el auto zoom
        /// </summary>
        private void BtnAutoZoom_Click(object sender, EventArgs e)
        {
            // CheckOnClick toggles Checked before Click is raised, so this zooms when AutoZoom has
            // just been switched on and a row is selected.
            if (BtnAutoZoom.Checked && DgvText.SelectedRows.Count > 0)
            {

                Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
                Database db = doc.Database;
                Editor ed = doc.Editor;
                // Se inicia transaccion
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    // enfocar objeto seleccionado
                    using (ViewTableRecord vr = ed.GetCurrentView())
                    {
                        // ajustar vista para ver objeto
                        Matrix3d ucs = Matrix3d.Rotation(-vr.ViewTwist, vr.ViewDirection, vr.Target) * Matrix3d.Displacement(vr.Target - Point3d.Origin) * Matrix3d.PlaneToWorld(vr.ViewDirection);
                        ucs = ucs.Inverse();
                        // The grid selects full rows, so the first selected row's index matches
                        // its id.
                        Entity viewEne = (Entity)tr.GetObject(ids[DgvText.SelectedRows[0].Index], OpenMode.ForRead);
                        Extents3d extentes = viewEne.GeometricExtents;
                        extentes.TransformBy(ucs);
                        vr.Width = (extentes.MaxPoint.X - extentes.MinPoint.X) * 1.5;
                        vr.Height = (extentes.MaxPoint.Y - extentes.MinPoint.Y) * 1.5;
                        vr.CenterPoint = new Point2d((extentes.MaxPoint.X + extentes.MinPoint.X) / 2.0, (extentes.MaxPoint.Y + extentes.MinPoint.Y) / 2.0);

                        ed.SetCurrentView(vr);
                        tr.Commit();
                    }
                }
            }
        }
        /// <summary>
        /// Releases the designer's component container together with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {



            if ((disposing) && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);

        }
        /// <summary>
        /// Designer setup. The grid is read-only, rows cannot be added or deleted and the columns
        /// cannot be sorted, which keeps row i matched to ids[i]. The scan type is a fixed
        /// drop-down list, and Process starts disabled.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmEditTextElevation));
            DgvText = new DataGridView();
            ColOriginal = new DataGridViewTextBoxColumn();
            ColNew = new DataGridViewTextBoxColumn();
            ColX = new DataGridViewTextBoxColumn();
            ColY = new DataGridViewTextBoxColumn();
            ColZ = new DataGridViewTextBoxColumn();
            toolStrip1 = new ToolStrip();
            CmbScanType = new ToolStripComboBox();
            toolStripSeparator2 = new ToolStripSeparator();
            BtnFindText = new ToolStripButton();
            LblDifference = new ToolStripLabel();
            TxtElevationChange = new ToolStripTextBox();
            toolStripSeparator3 = new ToolStripSeparator();
            BtnProcessText = new ToolStripButton();
            toolStripSeparator1 = new ToolStripSeparator();
            BtnAutoZoom = new ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)DgvText).BeginInit();
            toolStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // DgvText
            // 
            DgvText.AllowUserToAddRows = false;
            DgvText.AllowUserToDeleteRows = false;
            DgvText.AllowUserToResizeRows = false;
            DgvText.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            DgvText.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DgvText.Columns.AddRange(new DataGridViewColumn[] { ColOriginal, ColNew, ColX, ColY, ColZ });
            DgvText.Location = new System.Drawing.Point(15, 44);
            DgvText.Margin = new Padding(3, 2, 3, 2);
            DgvText.Name = "DgvText";
            DgvText.ReadOnly = true;
            DgvText.RowHeadersVisible = false;
            DgvText.RowTemplate.Height = 24;
            DgvText.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            DgvText.Size = new System.Drawing.Size(543, 298);
            DgvText.TabIndex = 0;
            DgvText.RowEnter += DgvText_RowEnter;
            // 
            // ColOriginal
            // 
            ColOriginal.HeaderText = "Original Text";
            ColOriginal.Name = "ColOriginal";
            ColOriginal.ReadOnly = true;
            ColOriginal.SortMode = DataGridViewColumnSortMode.NotSortable;
            ColOriginal.Width = 150;
            // 
            // ColNew
            // 
            ColNew.HeaderText = "Processed Text";
            ColNew.Name = "ColNew";
            ColNew.ReadOnly = true;
            ColNew.SortMode = DataGridViewColumnSortMode.NotSortable;
            ColNew.Width = 150;
            // 
            // ColX
            // 
            ColX.HeaderText = "X";
            ColX.Name = "ColX";
            ColX.ReadOnly = true;
            ColX.SortMode = DataGridViewColumnSortMode.NotSortable;
            ColX.Width = 75;
            // 
            // ColY
            // 
            ColY.HeaderText = "Y";
            ColY.Name = "ColY";
            ColY.ReadOnly = true;
            ColY.SortMode = DataGridViewColumnSortMode.NotSortable;
            ColY.Width = 75;
            // 
            // ColZ
            // 
            ColZ.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            ColZ.HeaderText = "Z";
            ColZ.Name = "ColZ";
            ColZ.ReadOnly = true;
            ColZ.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // toolStrip1
            // 
            toolStrip1.Items.AddRange(new ToolStripItem[] { CmbScanType, BtnFindText, toolStripSeparator2, LblDifference, TxtElevationChange, toolStripSeparator3, BtnProcessText, toolStripSeparator1, BtnAutoZoom });
            toolStrip1.Location = new System.Drawing.Point(0, 0);
            toolStrip1.Name = "toolStrip1";
            toolStrip1.Size = new System.Drawing.Size(572, 28);
            toolStrip1.TabIndex = 1;
            toolStrip1.Text = "toolStrip1";
            // 
            // CmbScanType
            // 
            CmbScanType.DropDownStyle = ComboBoxStyle.DropDownList;
            CmbScanType.Items.AddRange(new object[] { "All Text", "Select Text" });
            CmbScanType.Name = "CmbScanType";
            CmbScanType.Size = new System.Drawing.Size(100, 28);
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new System.Drawing.Size(6, 28);
            // 
            // BtnFindText
            // 
            BtnFindText.Image = (System.Drawing.Image)resources.GetObject("BtnFindText.Image");
            BtnFindText.ImageTransparentColor = System.Drawing.Color.Magenta;
            BtnFindText.Name = "BtnFindText";
            BtnFindText.Size = new System.Drawing.Size(89, 25);
            BtnFindText.Text = "Find Text";
            BtnFindText.ToolTipText = "Scan";
            BtnFindText.Click += BtnFindText_Click;
            // 
            // LblDifference
            // 
            LblDifference.Name = "LblDifference";
            LblDifference.Size = new System.Drawing.Size(81, 25);
            LblDifference.Text = "Difference:";
            // 
            // TxtElevationChange
            // 
            TxtElevationChange.BackColor = System.Drawing.Color.Thistle;
            TxtElevationChange.Name = "TxtElevationChange";
            TxtElevationChange.Size = new System.Drawing.Size(70, 28);
            TxtElevationChange.TextBoxTextAlign = HorizontalAlignment.Right;
            TxtElevationChange.TextChanged += TxtElevationChange_TextChanged;
            // 
            // toolStripSeparator3
            // 
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new System.Drawing.Size(6, 28);
            // 
            // BtnProcessText
            // 
            BtnProcessText.Enabled = false;
            BtnProcessText.Image = (System.Drawing.Image)resources.GetObject("BtnProcessText.Image");
            BtnProcessText.ImageTransparentColor = System.Drawing.Color.Magenta;
            BtnProcessText.Name = "BtnProcessText";
            BtnProcessText.Size = new System.Drawing.Size(78, 25);
            BtnProcessText.Text = "Process";
            BtnProcessText.ToolTipText = "Process";
            BtnProcessText.Click += BtnProcessText_Click;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new System.Drawing.Size(6, 28);
            // 
            // BtnAutoZoom
            // 
            BtnAutoZoom.CheckOnClick = true;
            BtnAutoZoom.Image = (System.Drawing.Image)resources.GetObject("BtnAutoZoom.Image");
            BtnAutoZoom.ImageTransparentColor = System.Drawing.Color.Magenta;
            BtnAutoZoom.Name = "BtnAutoZoom";
            BtnAutoZoom.Size = new System.Drawing.Size(101, 25);
            BtnAutoZoom.Text = "AutoZoom";
            BtnAutoZoom.Click += BtnAutoZoom_Click;
            // 
            // FrmEditTextElevation
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(572, 355);
            Controls.Add(DgvText);
            Controls.Add(toolStrip1);
            Margin = new Padding(3, 2, 3, 2);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(590, 400);
            Name = "FrmEditTextElevation";
            ShowInTaskbar = false;
            Text = "Edit Text Elevation";
            Load += FrmEditTextElevation_Load;
            ((System.ComponentModel.ISupportInitialize)DgvText).EndInit();
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }
    }
}
