namespace VelveLor
{
    partial class FrmTextToCircles
    {/// <summary>
     /// Required designer variable.
     /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            label1 = new System.Windows.Forms.Label();
            TxtFileName = new System.Windows.Forms.TextBox();
            BtnBrowse = new System.Windows.Forms.Button();
            DgvPreview = new System.Windows.Forms.DataGridView();
            groupBox1 = new System.Windows.Forms.GroupBox();
            BtnImport = new System.Windows.Forms.Button();
            BtnCancel = new System.Windows.Forms.Button();
            label2 = new System.Windows.Forms.Label();
            ColPoint = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ColNorthing = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ColEasting = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ColElevation = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ColDiameter = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ColDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)DgvPreview).BeginInit();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(16, 26);
            label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(65, 20);
            label1.TabIndex = 0;
            label1.Text = "Path file:";
            // 
            // TxtFileName
            // 
            TxtFileName.Location = new System.Drawing.Point(91, 22);
            TxtFileName.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            TxtFileName.Name = "TxtFileName";
            TxtFileName.ReadOnly = true;
            TxtFileName.Size = new System.Drawing.Size(637, 27);
            TxtFileName.TabIndex = 1;
            // 
            // BtnBrowse
            // 
            BtnBrowse.Location = new System.Drawing.Point(737, 18);
            BtnBrowse.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            BtnBrowse.Name = "BtnBrowse";
            BtnBrowse.Size = new System.Drawing.Size(100, 35);
            BtnBrowse.TabIndex = 2;
            BtnBrowse.Text = "Browse...";
            BtnBrowse.UseVisualStyleBackColor = true;
            BtnBrowse.Click += BtnBrowse_Click;
            // 
            // DgvPreview
            // 
            DgvPreview.AllowUserToAddRows = false;
            DgvPreview.AllowUserToDeleteRows = false;
            DgvPreview.AllowUserToResizeRows = false;
            DgvPreview.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DgvPreview.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { ColPoint, ColNorthing, ColEasting, ColElevation, ColDiameter, ColDescription });
            DgvPreview.Location = new System.Drawing.Point(20, 45);
            DgvPreview.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            DgvPreview.Name = "DgvPreview";
            DgvPreview.ReadOnly = true;
            DgvPreview.RowHeadersVisible = false;
            DgvPreview.RowHeadersWidth = 51;
            DgvPreview.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            DgvPreview.Size = new System.Drawing.Size(780, 292);
            DgvPreview.TabIndex = 3;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(DgvPreview);
            groupBox1.Location = new System.Drawing.Point(16, 78);
            groupBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            groupBox1.Size = new System.Drawing.Size(821, 369);
            groupBox1.TabIndex = 4;
            groupBox1.TabStop = false;
            groupBox1.Text = "Preview";
            // 
            // BtnImport
            // 
            BtnImport.Location = new System.Drawing.Point(629, 478);
            BtnImport.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            BtnImport.Name = "BtnImport";
            BtnImport.Size = new System.Drawing.Size(100, 35);
            BtnImport.TabIndex = 5;
            BtnImport.Text = "Import";
            BtnImport.UseVisualStyleBackColor = true;
            BtnImport.Click += BtnImport_Click;
            // 
            // BtnCancel
            // 
            BtnCancel.Location = new System.Drawing.Point(737, 478);
            BtnCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            BtnCancel.Name = "BtnCancel";
            BtnCancel.Size = new System.Drawing.Size(100, 35);
            BtnCancel.TabIndex = 6;
            BtnCancel.Text = "Cancel";
            BtnCancel.UseVisualStyleBackColor = true;
            BtnCancel.Click += BtnCancel_Click;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(16, 53);
            label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(173, 20);
            label2.TabIndex = 7;
            label2.Text = "Allowed delimiters , | ; # ";
            // 
            // ColPoint
            // 
            ColPoint.HeaderText = "Point";
            ColPoint.MinimumWidth = 6;
            ColPoint.Name = "ColPoint";
            ColPoint.ReadOnly = true;
            ColPoint.Width = 125;
            // 
            // ColNorthing
            // 
            ColNorthing.HeaderText = "Northing";
            ColNorthing.MinimumWidth = 6;
            ColNorthing.Name = "ColNorthing";
            ColNorthing.ReadOnly = true;
            ColNorthing.Width = 125;
            // 
            // ColEasting
            // 
            ColEasting.HeaderText = "Easting";
            ColEasting.MinimumWidth = 6;
            ColEasting.Name = "ColEasting";
            ColEasting.ReadOnly = true;
            ColEasting.Width = 125;
            // 
            // ColElevation
            // 
            ColElevation.HeaderText = "Elevation";
            ColElevation.MinimumWidth = 6;
            ColElevation.Name = "ColElevation";
            ColElevation.ReadOnly = true;
            ColElevation.Width = 125;
            // 
            // ColDiameter
            // 
            ColDiameter.HeaderText = "Diameter";
            ColDiameter.MinimumWidth = 6;
            ColDiameter.Name = "ColDiameter";
            ColDiameter.ReadOnly = true;
            ColDiameter.Width = 125;
            // 
            // ColDescription
            // 
            ColDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            ColDescription.HeaderText = "Description";
            ColDescription.MinimumWidth = 6;
            ColDescription.Name = "ColDescription";
            ColDescription.ReadOnly = true;
            // 
            // FrmTextToCircles
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(853, 535);
            Controls.Add(label2);
            Controls.Add(BtnCancel);
            Controls.Add(BtnImport);
            Controls.Add(groupBox1);
            Controls.Add(BtnBrowse);
            Controls.Add(TxtFileName);
            Controls.Add(label1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmTextToCircles";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Draw Circles from deliminted file";
            ((System.ComponentModel.ISupportInitialize)DgvPreview).EndInit();
            groupBox1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox TxtFileName;
        private System.Windows.Forms.Button BtnBrowse;
        private System.Windows.Forms.DataGridView DgvPreview;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button BtnImport;
        private System.Windows.Forms.Button BtnCancel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColPoint;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColNorthing;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColEasting;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColElevation;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColDiameter;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColDescription;
    }
}
