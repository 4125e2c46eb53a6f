/*
 * Exports Civil 3D COGO point label placements from the active drawing to a text file, one line
 * per point as number|labelX|labelY|labelRotation|markerRotation. The user sets the destination
 * through a save dialog and then chooses a scope with three radio buttons: every point, the points
 * of a point group listed when the form loads, or points picked in the drawing. Picked point
 * numbers are kept in a shared list. The pick handler fills it, each scope change clears it and
 * the export handler reads it, so a pick must come after switching to Selection. Each export opens
 * its own transaction, reads the points and closes the file before committing.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Civil.ApplicationServices;
using Autodesk.Civil.DatabaseServices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace VelveLor
{
    public class FrmExportPointLabelPositions : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox TxtFileName;
        private System.Windows.Forms.Button BtnBrowse;
        private System.Windows.Forms.ProgressBar ProgBar;
        private System.Windows.Forms.Button BtnExport;
        private System.Windows.Forms.Button BtnCancel;
        private System.Windows.Forms.RadioButton OptAllPoints;
        private System.Windows.Forms.RadioButton OptPointGroup;
        private System.Windows.Forms.RadioButton OptSelection;
        private System.Windows.Forms.ListBox LstPointGroups;
        private System.Windows.Forms.Button BtnPick;
        private System.Windows.Forms.Label LblSelectedPoints;
        private System.Windows.Forms.CheckBox ChkIgnore;

        /// <summary>
        /// Point numbers for Selection mode. Export sorts it ascending, so a pick of 12, 3, 7 is
        /// written as 3, 7, 12. The Point Group branch also reuses it to hold and sort that group's
        /// numbers.
        /// </summary>
        List<uint> lstPointsFinal = new List<uint>();

        public FrmExportPointLabelPositions()
        {
            // Creates and wires every control; the Load handler and all click handlers depend on
            // these instances.
            InitializeComponent();
        }

        private void BtnBrowse_Click(object sender, EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            // TxtFileName is read-only, so this dialog is the only way to fill it; an empty name
            // at Export means Browse was never completed with OK.
            dlg.Filter = "Text Documents(.txt)|*.txt";
            dlg.OverwritePrompt = true;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                TxtFileName.Text = dlg.FileName;
            }
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Checks the path, then runs the branch for the checked radio button; the buttons share
        /// the form and exclude one another, so one branch writes per click.
        /// </summary>
        private void BtnExport_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(TxtFileName.Text))
            {
                MessageBox.Show("Please select a path to export", "select path", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Reset and setup progress bar
            ProgBar.Minimum = 0;
            // Maximum is set inside each branch once its point count is known; resetting Value
            // here keeps a second export from starting at the previous run's full bar.
            ProgBar.Value = 0;

            // Sorting points
            lstPointsFinal.Sort();

            // Any exception from the Civil 3D calls or the file system below lands in the catch
            // and is shown in a message box instead of leaving the handler.
            try
            {
                // Getting active document
                Document adoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
                Database db = adoc.Database;
                CivilDocument cdoc = CivilApplication.ActiveDocument;

                if (OptAllPoints.Checked)
                {
                    using (Transaction trans = db.TransactionManager.StartTransaction())
                    {
                        // Open the file for writing
                        StreamWriter writer = new StreamWriter(TxtFileName.Text);
                        // The bar counts every point in the drawing, including those the ignore
                        // filter skips, because Value is advanced for each point visited.
                        ProgBar.Maximum = cdoc.CogoPoints.Count;

                        // Process all points
                        foreach (ObjectId id in cdoc.CogoPoints)
                        {
                            // This branch does no sorting, unlike the group and selection
                            // branches.
                            CogoPoint pt = id.GetObject(OpenMode.ForRead) as CogoPoint;
                            
                            if (ChkIgnore.Checked)
                            {
                                // A label counts as moved when its location differs from the
                                // point's location or its rotation is not zero. For example, an
                                // undragged label sitting on its point with rotation 0 is skipped,
                                // while the same label with rotation 0.5 is written.
                                if (pt.LabelLocation != pt.Location || pt.LabelRotation != 0.0)
                                {
                                    writer.WriteLine(pt.PointNumber + "|" + pt.LabelLocation.X + "|" +
                                        pt.LabelLocation.Y + "|" + pt.LabelRotation + "|" + pt.MarkerRotation);
                                }
                            }
                            
                            // With the checkbox cleared, every point is written; the checkbox
                            // affects only this branch, since the other two write every point they
                            // list.
                            if (!ChkIgnore.Checked)
                            {
                                writer.WriteLine(pt.PointNumber + "|" + pt.LabelLocation.X + "|" +
                                    pt.LabelLocation.Y + "|" + pt.LabelRotation + "|" + pt.MarkerRotation);
                            }
                            ProgBar.Value += 1;
                        }
                        // Closing flushes the written lines to the file before the commit; the
                        // points were only opened for read, so committing leaves the drawing
                        // unchanged.
                        writer.Close();
                        trans.Commit();
                    }
                }

                if (OptPointGroup.Checked)
                {
                    // SelectedIndex is -1 when no group is highlighted; that case shows a message
                    // and returns without the success message.
                    if (LstPointGroups.SelectedIndex >= 0)
                    {
                        // Open the transaction
                        using (Transaction trans = db.TransactionManager.StartTransaction())
                        {
                            // Open the file for writing
                            StreamWriter writer = new StreamWriter(TxtFileName.Text);

                            // Getting points from the selected point group
                            ObjectId idPointGroup = cdoc.PointGroups[LstPointGroups.Text];
                            // The group is found by the highlighted item's text, which Load filled
                            // with group names.
                            PointGroup pg = (PointGroup)trans.GetObject(idPointGroup, OpenMode.ForRead);
                            ProgBar.Maximum = pg.PointsCount;
                            uint[] pointNumbers = pg.GetPointNumbers();
                            // The shared list is reused to hold the group's numbers so they can be
                            // sorted, and it keeps them after the export.
                            lstPointsFinal.Clear();
                            for (int i = 0; i < pointNumbers.Length; i++)
                            {
                                lstPointsFinal.Add(pointNumbers[i]);
                            }
                            lstPointsFinal.Sort();

                            // Writing the points info to the file
                            foreach (uint point in lstPointsFinal)
                            {
                                // Each number is mapped back to its point object, so output
                                // follows point number: members 20, 4, 11 are written as 4, 11,
                                // 20.
                                ObjectId idPoint = cdoc.CogoPoints.GetPointByPointNumber(point);
                                CogoPoint pt = (CogoPoint)trans.GetObject(idPoint, OpenMode.ForRead);
                                writer.WriteLine(pt.PointNumber + "|" + pt.LabelLocation.X + "|" +
                                    pt.LabelLocation.Y + "|" + pt.LabelRotation + "|" + pt.MarkerRotation);
                                ProgBar.Value += 1;
                            }
                            writer.Close();
                            trans.Commit();
                        }
                    }
                    else
                    {
                        MessageBox.Show("Please select a Point Group");
                        return;
                    }
                }

                // Selection mode with nothing picked, including a pick cleared by a mode switch,
                // stops here before any file is created.
                if (OptSelection.Checked && lstPointsFinal.Count == 0)
                {
                    MessageBox.Show("Please select the points to export");
                    return;
                }
                if (OptSelection.Checked && lstPointsFinal.Count > 0)
                {
                    ProgBar.Maximum = lstPointsFinal.Count;

                    // Starting transaction
                    using (Transaction trans = db.TransactionManager.StartTransaction())
                    {
                        // Open the file for writing
                        StreamWriter writer = new StreamWriter(TxtFileName.Text);

                        // Writing the points info to the file
                        foreach (uint point in lstPointsFinal)
                        {
                            // Same line format as the other branches; the values are joined by
                            // string concatenation, so numbers use the current culture's
                            // formatting.
                            ObjectId idPoint = cdoc.CogoPoints.GetPointByPointNumber(point);
                            CogoPoint pt = (CogoPoint)trans.GetObject(idPoint, OpenMode.ForRead);
                            writer.WriteLine(pt.PointNumber + "|" + pt.LabelLocation.X + "|" +
                                pt.LabelLocation.Y + "|" + pt.LabelRotation + "|" + pt.MarkerRotation);
                            ProgBar.Value += 1;
                        }
                        writer.Close();
                        trans.Commit();
                    }
                }

                // Shown after whichever mode branch wrote the file. A missing group or pick returns
                // before it; errors skip it and reach the catch below.
                MessageBox.Show("The points have been successfully exported!", "Export Successful", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                // Reports any failure from the branches above, such as an unwritable path, and
                // leaves the form open for another attempt.
                MessageBox.Show("An error occurred while exporting the points:\n\n" + ex.Message, "Export Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// CheckedChanged fires both for the button being cleared and for the one being set, so
        /// each handler acts only when its own button becomes checked.
        /// </summary>
        private void OptAllPoints_CheckedChanged(object sender, EventArgs e)
        {
            if (OptAllPoints.Checked)
            {
                // Update UI state
                LstPointGroups.Enabled = false;
                BtnPick.Enabled = false;
                // All Points ignores any pick, so the count label is reset together with the list.
                LblSelectedPoints.Text = "0 Points selected";
                LblSelectedPoints.Enabled = false;
                
                // Reseting point list
                lstPointsFinal.Clear();
            }
        }

        /// <summary>
        /// Only the group list is enabled; a group must be highlighted before Export, or that
        /// branch stops with a message.
        /// </summary>
        private void OptPointGroup_CheckedChanged(object sender, EventArgs e)
        {
            if (OptPointGroup.Checked)
            {
                // Update UI state
                LstPointGroups.Enabled = true;
                BtnPick.Enabled = false;
                LblSelectedPoints.Text = "0 Points selected";
                LblSelectedPoints.Enabled = false;
                
                // Reseting point list
                lstPointsFinal.Clear();
            }
        }

        /// <summary>
        /// The list is cleared here too, so points picked in an earlier Selection session must be
        /// picked again.
        /// </summary>
        private void OptSelection_CheckedChanged(object sender, EventArgs e)
        {
            if (OptSelection.Checked)
            {
                // Update UI state
                LstPointGroups.Enabled = false;
                BtnPick.Enabled = true;
                LblSelectedPoints.Enabled = true;
                
                // Reseting point list
                lstPointsFinal.Clear();
            }
        }

        /// <summary>
        /// Fills the group list once, when the form opens; a group missing from this list cannot be
        /// exported.
        /// </summary>
        private void FrmExportPointLabelPositions_Load(object sender, EventArgs e)
        {
            // Getting active document
            Document adoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database db = adoc.Database;
            CivilDocument cdoc = CivilApplication.ActiveDocument;

            // Starting transaction
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                // Getting point groups
                foreach (ObjectId id in cdoc.PointGroups)
                {
                    PointGroup pg = (PointGroup)trans.GetObject(id, OpenMode.ForRead);
                    
                    // Groups reporting IsOutOfDate are not listed.
                    if (!pg.IsOutOfDate)
                    {
                        LstPointGroups.Items.Add(pg.Name);
                    }
                }
                trans.Commit();
            }
        }

        /// <summary>
        /// Prompts for COGO points in the drawing, stores their numbers for Selection mode and
        /// shows the resulting count in the label.
        /// </summary>
        private void BtnPick_Click(object sender, EventArgs e)
        {
            // Getting active document
            Document adoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database db = adoc.Database;
            Editor ed = adoc.Editor;

            // List for storing the points
            List<uint> lstPoints = new List<uint>();

            // Ask the user to select Civil 3D points
            using (EditorExtension.StartUserInteraction(ed, this))
            {
                // StartUserInteraction hands control to the editor for the prompt while this form
                // is open; its scope ends with this using block.
                PromptSelectionOptions options = new PromptSelectionOptions();
                options.MessageForAdding = "\nSelect Civil 3D Points";
                // With duplicates off, a point picked twice is counted once.
                options.AllowDuplicates = false;
                
                // Creating the filter - resulting selection set must contain only Civil 3D Points
                SelectionFilter filter = new SelectionFilter(new TypedValue[]
                    {
                        new TypedValue((int)DxfCode.Start, "AECC_COGO_POINT")
                    });
                
                // Getting the selection based on the filter
                PromptSelectionResult result = ed.GetSelection(options, filter);

                // If everything is OK, we proceed
                if (result.Status == PromptStatus.OK)
                {
                    // Reseting list of points
                    lstPointsFinal.Clear();

                    // Getting selection
                    SelectionSet selSet = result.Value;
                    using (Transaction trans = db.TransactionManager.StartTransaction())
                    {
                        // Only COGO points pass the selection filter, so each id is cast to
                        // CogoPoint and reduced to its point number.
                        foreach (ObjectId id in selSet.GetObjectIds())
                        {
                            // Getting Civil 3D point number
                            uint pointNumber = ((CogoPoint)trans.GetObject(id, OpenMode.ForRead)).PointNumber;

                            // Adding the point to the list
                            lstPoints.Add(pointNumber);
                        }
                        trans.Commit();
                    }
                }

                // lstPoints stays empty unless the prompt returned OK, and only then is the shared
                // list cleared. After a cancelled pick nothing is added, and the label repeats the
                // earlier count: five points picked, then a cancel, still shows 5.
                foreach (uint point in lstPoints)
                {
                    lstPointsFinal.Add(point);
                }

                LblSelectedPoints.Text = lstPointsFinal.Count.ToString() + " Points selected";
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components is released only when disposing from code and only if it exists;
            // base.Dispose then releases the form and its controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates, places and wires every control. All Points and the ignore checkbox start
        /// checked, and the group list and Pick button start disabled to match that default.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.TxtFileName = new System.Windows.Forms.TextBox();
            this.BtnBrowse = new System.Windows.Forms.Button();
            this.ProgBar = new System.Windows.Forms.ProgressBar();
            this.BtnExport = new System.Windows.Forms.Button();
            this.BtnCancel = new System.Windows.Forms.Button();
            this.OptAllPoints = new System.Windows.Forms.RadioButton();
            this.OptPointGroup = new System.Windows.Forms.RadioButton();
            this.OptSelection = new System.Windows.Forms.RadioButton();
            this.LstPointGroups = new System.Windows.Forms.ListBox();
            this.BtnPick = new System.Windows.Forms.Button();
            this.LblSelectedPoints = new System.Windows.Forms.Label();
            this.ChkIgnore = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 14);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(76, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "File name:";
            // 
            // TxtFileName
            // 
            this.TxtFileName.Location = new System.Drawing.Point(16, 39);
            this.TxtFileName.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.TxtFileName.Name = "TxtFileName";
            this.TxtFileName.ReadOnly = true;
            this.TxtFileName.Size = new System.Drawing.Size(537, 27);
            this.TxtFileName.TabIndex = 1;
            // 
            // BtnBrowse
            // 
            this.BtnBrowse.Location = new System.Drawing.Point(563, 35);
            this.BtnBrowse.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.BtnBrowse.Name = "BtnBrowse";
            this.BtnBrowse.Size = new System.Drawing.Size(100, 35);
            this.BtnBrowse.TabIndex = 2;
            this.BtnBrowse.Text = "Browse...";
            this.BtnBrowse.UseVisualStyleBackColor = true;
            this.BtnBrowse.Click += new System.EventHandler(this.BtnBrowse_Click);
            // 
            // ProgBar
            // 
            this.ProgBar.Location = new System.Drawing.Point(16, 325);
            this.ProgBar.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ProgBar.Name = "ProgBar";
            this.ProgBar.Size = new System.Drawing.Size(647, 35);
            this.ProgBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.ProgBar.TabIndex = 3;
            // 
            // BtnExport
            // 
            this.BtnExport.Location = new System.Drawing.Point(458, 378);
            this.BtnExport.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.BtnExport.Name = "BtnExport";
            this.BtnExport.Size = new System.Drawing.Size(100, 35);
            this.BtnExport.TabIndex = 4;
            this.BtnExport.Text = "Export";
            this.BtnExport.UseVisualStyleBackColor = true;
            this.BtnExport.Click += new System.EventHandler(this.BtnExport_Click);
            // 
            // BtnCancel
            // 
            this.BtnCancel.Location = new System.Drawing.Point(566, 378);
            this.BtnCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(100, 35);
            this.BtnCancel.TabIndex = 5;
            this.BtnCancel.Text = "Close";
            this.BtnCancel.UseVisualStyleBackColor = true;
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // OptAllPoints
            // 
            this.OptAllPoints.AutoSize = true;
            this.OptAllPoints.Checked = true;
            this.OptAllPoints.Location = new System.Drawing.Point(21, 100);
            this.OptAllPoints.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.OptAllPoints.Name = "OptAllPoints";
            this.OptAllPoints.Size = new System.Drawing.Size(91, 24);
            this.OptAllPoints.TabIndex = 6;
            this.OptAllPoints.TabStop = true;
            this.OptAllPoints.Text = "All Points";
            this.OptAllPoints.UseVisualStyleBackColor = true;
            this.OptAllPoints.CheckedChanged += new System.EventHandler(this.OptAllPoints_CheckedChanged);
            // 
            // OptPointGroup
            // 
            this.OptPointGroup.AutoSize = true;
            this.OptPointGroup.Location = new System.Drawing.Point(283, 100);
            this.OptPointGroup.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.OptPointGroup.Name = "OptPointGroup";
            this.OptPointGroup.Size = new System.Drawing.Size(108, 24);
            this.OptPointGroup.TabIndex = 7;
            this.OptPointGroup.Text = "Point Group";
            this.OptPointGroup.UseVisualStyleBackColor = true;
            this.OptPointGroup.CheckedChanged += new System.EventHandler(this.OptPointGroup_CheckedChanged);
            // 
            // OptSelection
            // 
            this.OptSelection.AutoSize = true;
            this.OptSelection.Location = new System.Drawing.Point(524, 100);
            this.OptSelection.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.OptSelection.Name = "OptSelection";
            this.OptSelection.Size = new System.Drawing.Size(91, 24);
            this.OptSelection.TabIndex = 8;
            this.OptSelection.Text = "Selection";
            this.OptSelection.UseVisualStyleBackColor = true;
            this.OptSelection.CheckedChanged += new System.EventHandler(this.OptSelection_CheckedChanged);
            // 
            // LstPointGroups
            // 
            this.LstPointGroups.Enabled = false;
            this.LstPointGroups.FormattingEnabled = true;
            this.LstPointGroups.Location = new System.Drawing.Point(208, 135);
            this.LstPointGroups.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.LstPointGroups.Name = "LstPointGroups";
            this.LstPointGroups.Size = new System.Drawing.Size(265, 164);
            this.LstPointGroups.TabIndex = 9;
            // 
            // BtnPick
            // 
            this.BtnPick.Enabled = false;
            this.BtnPick.Location = new System.Drawing.Point(524, 149);
            this.BtnPick.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.BtnPick.Name = "BtnPick";
            this.BtnPick.Size = new System.Drawing.Size(100, 35);
            this.BtnPick.TabIndex = 10;
            this.BtnPick.Text = "Pick >>";
            this.BtnPick.UseVisualStyleBackColor = true;
            this.BtnPick.Click += new System.EventHandler(this.BtnPick_Click);
            // 
            // LblSelectedPoints
            // 
            this.LblSelectedPoints.AutoSize = true;
            this.LblSelectedPoints.Enabled = false;
            this.LblSelectedPoints.Location = new System.Drawing.Point(527, 215);
            this.LblSelectedPoints.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.LblSelectedPoints.Name = "LblSelectedPoints";
            this.LblSelectedPoints.Size = new System.Drawing.Size(119, 20);
            this.LblSelectedPoints.TabIndex = 11;
            this.LblSelectedPoints.Text = "0 Points selected";
            // 
            // ChkIgnore
            // 
            this.ChkIgnore.AutoSize = true;
            this.ChkIgnore.Checked = true;
            this.ChkIgnore.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChkIgnore.Location = new System.Drawing.Point(12, 381);
            this.ChkIgnore.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ChkIgnore.Name = "ChkIgnore";
            this.ChkIgnore.Size = new System.Drawing.Size(304, 24);
            this.ChkIgnore.TabIndex = 12;
            this.ChkIgnore.Text = "Ignore Non-dragged/Non-rotated Labels";
            this.ChkIgnore.UseVisualStyleBackColor = true;
            // 
            // FrmExportPointLabelPositions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(679, 429);
            this.Controls.Add(this.ChkIgnore);
            this.Controls.Add(this.LblSelectedPoints);
            this.Controls.Add(this.BtnPick);
            this.Controls.Add(this.LstPointGroups);
            this.Controls.Add(this.OptSelection);
            this.Controls.Add(this.OptPointGroup);
            this.Controls.Add(this.OptAllPoints);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.BtnExport);
            this.Controls.Add(this.ProgBar);
            this.Controls.Add(this.BtnBrowse);
            this.Controls.Add(this.TxtFileName);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmExportPointLabelPositions";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Export Point Label Positions";
            this.Load += new System.EventHandler(this.FrmExportPointLabelPositions_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
