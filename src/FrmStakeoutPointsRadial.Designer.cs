namespace VelveLor
{
    partial class FrmStakeoutPointsRadial
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.TxtSetupPoint = new System.Windows.Forms.TextBox();
            this.TxtBacksightPoint = new System.Windows.Forms.TextBox();
            this.LstPointGroups = new System.Windows.Forms.CheckedListBox();
            this.OptBacksightPoint = new System.Windows.Forms.RadioButton();
            this.OptAzimuth = new System.Windows.Forms.RadioButton();
            this.TxtAzimuth = new System.Windows.Forms.TextBox();
            this.DgvPreview = new System.Windows.Forms.DataGridView();
            this.ColNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColAngle = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColDistance = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColNorthing = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColEasting = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColElevation = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label2 = new System.Windows.Forms.Label();
            this.BtnOK = new System.Windows.Forms.Button();
            this.BtnCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.BtnPickAzimuth = new System.Windows.Forms.Button();
            this.BtnPickSetup = new System.Windows.Forms.Button();
            this.BtnPickBacksight = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.BtnPickPoints = new System.Windows.Forms.Button();
            this.TxtPointRange = new System.Windows.Forms.TextBox();
            this.OptPointRange = new System.Windows.Forms.RadioButton();
            this.OptPointGroups = new System.Windows.Forms.RadioButton();
            this.BtnPreview = new System.Windows.Forms.Button();
            this.OptSaveTextFile = new System.Windows.Forms.RadioButton();
            this.OptDrawTable = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.OptDEC = new System.Windows.Forms.RadioButton();
            this.OptDMS = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.DgvPreview)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(28, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Setup Point:";
            // 
            // TxtSetupPoint
            // 
            this.TxtSetupPoint.Location = new System.Drawing.Point(30, 37);
            this.TxtSetupPoint.Name = "TxtSetupPoint";
            this.TxtSetupPoint.Size = new System.Drawing.Size(74, 20);
            this.TxtSetupPoint.TabIndex = 1;
            this.TxtSetupPoint.TextChanged += new System.EventHandler(this.TxtSetupPoint_TextChanged);
            this.TxtSetupPoint.Leave += new System.EventHandler(this.TxtSetupPoint_Leave);
            // 
            // TxtBacksightPoint
            // 
            this.TxtBacksightPoint.Location = new System.Drawing.Point(30, 84);
            this.TxtBacksightPoint.Name = "TxtBacksightPoint";
            this.TxtBacksightPoint.Size = new System.Drawing.Size(74, 20);
            this.TxtBacksightPoint.TabIndex = 3;
            this.TxtBacksightPoint.TextChanged += new System.EventHandler(this.TxtBacksightPoint_TextChanged);
            this.TxtBacksightPoint.Leave += new System.EventHandler(this.TxtBacksightPoint_Leave);
            // 
            // LstPointGroups
            // 
            this.LstPointGroups.CheckOnClick = true;
            this.LstPointGroups.FormattingEnabled = true;
            this.LstPointGroups.Location = new System.Drawing.Point(28, 37);
            this.LstPointGroups.Name = "LstPointGroups";
            this.LstPointGroups.Size = new System.Drawing.Size(232, 64);
            this.LstPointGroups.TabIndex = 4;
            this.LstPointGroups.MouseUp += new System.Windows.Forms.MouseEventHandler(this.LstPointGroups_MouseUp);
            // 
            // OptBacksightPoint
            // 
            this.OptBacksightPoint.AutoSize = true;
            this.OptBacksightPoint.Checked = true;
            this.OptBacksightPoint.Location = new System.Drawing.Point(10, 64);
            this.OptBacksightPoint.Name = "OptBacksightPoint";
            this.OptBacksightPoint.Size = new System.Drawing.Size(99, 17);
            this.OptBacksightPoint.TabIndex = 6;
            this.OptBacksightPoint.TabStop = true;
            this.OptBacksightPoint.Text = "Backsight Point";
            this.OptBacksightPoint.UseVisualStyleBackColor = true;
            this.OptBacksightPoint.CheckedChanged += new System.EventHandler(this.OptBacksightPoint_CheckedChanged);
            // 
            // OptAzimuth
            // 
            this.OptAzimuth.AutoSize = true;
            this.OptAzimuth.Location = new System.Drawing.Point(10, 110);
            this.OptAzimuth.Name = "OptAzimuth";
            this.OptAzimuth.Size = new System.Drawing.Size(112, 17);
            this.OptAzimuth.TabIndex = 7;
            this.OptAzimuth.Text = "Backsight Azimuth";
            this.OptAzimuth.UseVisualStyleBackColor = true;
            this.OptAzimuth.CheckedChanged += new System.EventHandler(this.OptAzimuth_CheckedChanged);
            // 
            // TxtAzimuth
            // 
            this.TxtAzimuth.Enabled = false;
            this.TxtAzimuth.Location = new System.Drawing.Point(30, 133);
            this.TxtAzimuth.Name = "TxtAzimuth";
            this.TxtAzimuth.Size = new System.Drawing.Size(74, 20);
            this.TxtAzimuth.TabIndex = 8;
            this.TxtAzimuth.TextChanged += new System.EventHandler(this.TxtAzimuth_TextChanged);
            this.TxtAzimuth.Leave += new System.EventHandler(this.TxtAzimuth_Leave);
            // 
            // DgvPreview
            // 
            this.DgvPreview.AllowUserToAddRows = false;
            this.DgvPreview.AllowUserToDeleteRows = false;
            this.DgvPreview.AllowUserToResizeRows = false;
            this.DgvPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DgvPreview.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DgvPreview.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColNumber,
            this.ColAngle,
            this.ColDistance,
            this.ColNorthing,
            this.ColEasting,
            this.ColElevation,
            this.ColDescription});
            this.DgvPreview.Location = new System.Drawing.Point(12, 204);
            this.DgvPreview.Name = "DgvPreview";
            this.DgvPreview.ReadOnly = true;
            this.DgvPreview.RowHeadersVisible = false;
            this.DgvPreview.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DgvPreview.Size = new System.Drawing.Size(618, 178);
            this.DgvPreview.TabIndex = 9;
            // 
            // ColNumber
            // 
            this.ColNumber.HeaderText = "Number";
            this.ColNumber.Name = "ColNumber";
            this.ColNumber.ReadOnly = true;
            this.ColNumber.Width = 60;
            // 
            // ColAngle
            // 
            this.ColAngle.HeaderText = "Angle Right";
            this.ColAngle.Name = "ColAngle";
            this.ColAngle.ReadOnly = true;
            // 
            // ColDistance
            // 
            this.ColDistance.HeaderText = "Distance";
            this.ColDistance.Name = "ColDistance";
            this.ColDistance.ReadOnly = true;
            this.ColDistance.Width = 75;
            // 
            // ColNorthing
            // 
            this.ColNorthing.HeaderText = "Northing";
            this.ColNorthing.Name = "ColNorthing";
            this.ColNorthing.ReadOnly = true;
            // 
            // ColEasting
            // 
            this.ColEasting.HeaderText = "Easting";
            this.ColEasting.Name = "ColEasting";
            this.ColEasting.ReadOnly = true;
            // 
            // ColElevation
            // 
            this.ColElevation.HeaderText = "Elevation";
            this.ColElevation.Name = "ColElevation";
            this.ColElevation.ReadOnly = true;
            this.ColElevation.Width = 80;
            // 
            // ColDescription
            // 
            this.ColDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColDescription.HeaderText = "Description";
            this.ColDescription.Name = "ColDescription";
            this.ColDescription.ReadOnly = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 186);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(83, 13);
            this.label2.TabIndex = 10;
            this.label2.Text = "Output Preview:";
            // 
            // BtnOK
            // 
            this.BtnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnOK.Location = new System.Drawing.Point(474, 388);
            this.BtnOK.Name = "BtnOK";
            this.BtnOK.Size = new System.Drawing.Size(75, 23);
            this.BtnOK.TabIndex = 11;
            this.BtnOK.Text = "OK";
            this.BtnOK.UseVisualStyleBackColor = true;
            this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
            // 
            // BtnCancel
            // 
            this.BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnCancel.Location = new System.Drawing.Point(555, 388);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(75, 23);
            this.BtnCancel.TabIndex = 12;
            this.BtnCancel.Text = "Cancel";
            this.BtnCancel.UseVisualStyleBackColor = true;
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.BtnPickAzimuth);
            this.groupBox1.Controls.Add(this.BtnPickSetup);
            this.groupBox1.Controls.Add(this.BtnPickBacksight);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.OptBacksightPoint);
            this.groupBox1.Controls.Add(this.TxtBacksightPoint);
            this.groupBox1.Controls.Add(this.TxtSetupPoint);
            this.groupBox1.Controls.Add(this.OptAzimuth);
            this.groupBox1.Controls.Add(this.TxtAzimuth);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(152, 167);
            this.groupBox1.TabIndex = 13;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Setup";
            // 
            // BtnPickAzimuth
            // 
            this.BtnPickAzimuth.Enabled = false;
            this.BtnPickAzimuth.Location = new System.Drawing.Point(109, 131);
            this.BtnPickAzimuth.Name = "BtnPickAzimuth";
            this.BtnPickAzimuth.Size = new System.Drawing.Size(33, 23);
            this.BtnPickAzimuth.TabIndex = 10;
            this.BtnPickAzimuth.Text = "...";
            this.BtnPickAzimuth.UseVisualStyleBackColor = true;
            this.BtnPickAzimuth.Click += new System.EventHandler(this.BtnPickAzimuth_Click);
            // 
            // BtnPickSetup
            // 
            this.BtnPickSetup.Location = new System.Drawing.Point(110, 35);
            this.BtnPickSetup.Name = "BtnPickSetup";
            this.BtnPickSetup.Size = new System.Drawing.Size(33, 23);
            this.BtnPickSetup.TabIndex = 2;
            this.BtnPickSetup.Text = "...";
            this.BtnPickSetup.UseVisualStyleBackColor = true;
            this.BtnPickSetup.Click += new System.EventHandler(this.BtnPickSetup_Click);
            // 
            // BtnPickBacksight
            // 
            this.BtnPickBacksight.Location = new System.Drawing.Point(110, 82);
            this.BtnPickBacksight.Name = "BtnPickBacksight";
            this.BtnPickBacksight.Size = new System.Drawing.Size(33, 23);
            this.BtnPickBacksight.TabIndex = 9;
            this.BtnPickBacksight.Text = "...";
            this.BtnPickBacksight.UseVisualStyleBackColor = true;
            this.BtnPickBacksight.Click += new System.EventHandler(this.BtnPickBacksight_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.BtnPickPoints);
            this.groupBox3.Controls.Add(this.TxtPointRange);
            this.groupBox3.Controls.Add(this.OptPointRange);
            this.groupBox3.Controls.Add(this.OptPointGroups);
            this.groupBox3.Controls.Add(this.LstPointGroups);
            this.groupBox3.Location = new System.Drawing.Point(170, 12);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(344, 167);
            this.groupBox3.TabIndex = 15;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Stake Points";
            // 
            // BtnPickPoints
            // 
            this.BtnPickPoints.Enabled = false;
            this.BtnPickPoints.Location = new System.Drawing.Point(301, 130);
            this.BtnPickPoints.Name = "BtnPickPoints";
            this.BtnPickPoints.Size = new System.Drawing.Size(33, 23);
            this.BtnPickPoints.TabIndex = 11;
            this.BtnPickPoints.Text = "...";
            this.BtnPickPoints.UseVisualStyleBackColor = true;
            this.BtnPickPoints.Click += new System.EventHandler(this.BtnPickPoints_Click);
            // 
            // TxtPointRange
            // 
            this.TxtPointRange.Enabled = false;
            this.TxtPointRange.Location = new System.Drawing.Point(28, 132);
            this.TxtPointRange.Name = "TxtPointRange";
            this.TxtPointRange.Size = new System.Drawing.Size(267, 20);
            this.TxtPointRange.TabIndex = 9;
            this.TxtPointRange.TextChanged += new System.EventHandler(this.TxtPointRange_TextChanged);
            // 
            // OptPointRange
            // 
            this.OptPointRange.AutoSize = true;
            this.OptPointRange.Location = new System.Drawing.Point(8, 109);
            this.OptPointRange.Name = "OptPointRange";
            this.OptPointRange.Size = new System.Drawing.Size(84, 17);
            this.OptPointRange.TabIndex = 8;
            this.OptPointRange.Text = "Point Range";
            this.OptPointRange.UseVisualStyleBackColor = true;
            this.OptPointRange.CheckedChanged += new System.EventHandler(this.OptPointRange_CheckedChanged);
            // 
            // OptPointGroups
            // 
            this.OptPointGroups.AutoSize = true;
            this.OptPointGroups.Checked = true;
            this.OptPointGroups.Location = new System.Drawing.Point(8, 17);
            this.OptPointGroups.Name = "OptPointGroups";
            this.OptPointGroups.Size = new System.Drawing.Size(86, 17);
            this.OptPointGroups.TabIndex = 7;
            this.OptPointGroups.TabStop = true;
            this.OptPointGroups.Text = "Point Groups";
            this.OptPointGroups.UseVisualStyleBackColor = true;
            this.OptPointGroups.CheckedChanged += new System.EventHandler(this.OptPointGroups_CheckedChanged);
            // 
            // BtnPreview
            // 
            this.BtnPreview.Location = new System.Drawing.Point(520, 156);
            this.BtnPreview.Name = "BtnPreview";
            this.BtnPreview.Size = new System.Drawing.Size(110, 23);
            this.BtnPreview.TabIndex = 16;
            this.BtnPreview.Text = "Preview";
            this.BtnPreview.UseVisualStyleBackColor = true;
            this.BtnPreview.Click += new System.EventHandler(this.BtnPreview_Click);
            // 
            // OptSaveTextFile
            // 
            this.OptSaveTextFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.OptSaveTextFile.AutoSize = true;
            this.OptSaveTextFile.Checked = true;
            this.OptSaveTextFile.Location = new System.Drawing.Point(12, 391);
            this.OptSaveTextFile.Name = "OptSaveTextFile";
            this.OptSaveTextFile.Size = new System.Drawing.Size(93, 17);
            this.OptSaveTextFile.TabIndex = 17;
            this.OptSaveTextFile.TabStop = true;
            this.OptSaveTextFile.Text = "Save Text File";
            this.OptSaveTextFile.UseVisualStyleBackColor = true;
            // 
            // OptDrawTable
            // 
            this.OptDrawTable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.OptDrawTable.AutoSize = true;
            this.OptDrawTable.Location = new System.Drawing.Point(111, 391);
            this.OptDrawTable.Name = "OptDrawTable";
            this.OptDrawTable.Size = new System.Drawing.Size(133, 17);
            this.OptDrawTable.TabIndex = 18;
            this.OptDrawTable.Text = "Draw Table in Drawing";
            this.OptDrawTable.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.OptDEC);
            this.groupBox2.Controls.Add(this.OptDMS);
            this.groupBox2.Location = new System.Drawing.Point(520, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(108, 126);
            this.groupBox2.TabIndex = 19;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Angle Units";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(24, 88);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(58, 13);
            this.label4.TabIndex = 3;
            this.label4.Text = "DD.DDDD";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(22, 40);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(58, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "DD.MMSS";
            // 
            // OptDEC
            // 
            this.OptDEC.AutoSize = true;
            this.OptDEC.Location = new System.Drawing.Point(6, 64);
            this.OptDEC.Name = "OptDEC";
            this.OptDEC.Size = new System.Drawing.Size(63, 17);
            this.OptDEC.TabIndex = 1;
            this.OptDEC.Text = "Decimal";
            this.OptDEC.UseVisualStyleBackColor = true;
            this.OptDEC.CheckedChanged += new System.EventHandler(this.OptDEC_CheckedChanged);
            // 
            // OptDMS
            // 
            this.OptDMS.AutoSize = true;
            this.OptDMS.Checked = true;
            this.OptDMS.Location = new System.Drawing.Point(6, 19);
            this.OptDMS.Name = "OptDMS";
            this.OptDMS.Size = new System.Drawing.Size(49, 17);
            this.OptDMS.TabIndex = 0;
            this.OptDMS.TabStop = true;
            this.OptDMS.Text = "DMS";
            this.OptDMS.UseVisualStyleBackColor = true;
            this.OptDMS.CheckedChanged += new System.EventHandler(this.OptDMS_CheckedChanged);
            // 
            // FrmStakeoutPointsRadial
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(642, 423);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.OptDrawTable);
            this.Controls.Add(this.OptSaveTextFile);
            this.Controls.Add(this.BtnPreview);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.BtnOK);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.DgvPreview);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(650, 450);
            this.Name = "FrmStakeoutPointsRadial";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Stakeout Points - Radial";
            this.Load += new System.EventHandler(this.FrmStakeoutPoints_Load);
            ((System.ComponentModel.ISupportInitialize)(this.DgvPreview)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox TxtSetupPoint;
        private System.Windows.Forms.TextBox TxtBacksightPoint;
        private System.Windows.Forms.CheckedListBox LstPointGroups;
        private System.Windows.Forms.RadioButton OptBacksightPoint;
        private System.Windows.Forms.RadioButton OptAzimuth;
        private System.Windows.Forms.TextBox TxtAzimuth;
        private System.Windows.Forms.DataGridView DgvPreview;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button BtnOK;
        private System.Windows.Forms.Button BtnCancel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TextBox TxtPointRange;
        private System.Windows.Forms.RadioButton OptPointRange;
        private System.Windows.Forms.RadioButton OptPointGroups;
        private System.Windows.Forms.Button BtnPickSetup;
        private System.Windows.Forms.Button BtnPickAzimuth;
        private System.Windows.Forms.Button BtnPickBacksight;
        private System.Windows.Forms.Button BtnPickPoints;
        private System.Windows.Forms.Button BtnPreview;
        private System.Windows.Forms.RadioButton OptSaveTextFile;
        private System.Windows.Forms.RadioButton OptDrawTable;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColNumber;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColAngle;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColDistance;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColNorthing;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColEasting;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColElevation;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColDescription;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.RadioButton OptDEC;
        private System.Windows.Forms.RadioButton OptDMS;
    }
}
