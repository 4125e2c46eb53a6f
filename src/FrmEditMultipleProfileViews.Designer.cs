namespace VelveLor
{
    partial class FrmEditMultipleProfileViews
    {
        /// <summary>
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
            this.label1 = new System.Windows.Forms.Label();
            this.CmbAlignment = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.LstProfileViews = new System.Windows.Forms.ListView();
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader3 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader4 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader5 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader6 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.BtnExit = new System.Windows.Forms.Button();
            this.TxtStartStation = new System.Windows.Forms.TextBox();
            this.TxtEndStation = new System.Windows.Forms.TextBox();
            this.TxtMaxElevation = new System.Windows.Forms.TextBox();
            this.TxtMinElevation = new System.Windows.Forms.TextBox();
            this.CmbProfileViewStyle = new System.Windows.Forms.ComboBox();
            this.ChkLeftJustify = new System.Windows.Forms.CheckBox();
            this.ChkStartStation = new System.Windows.Forms.CheckBox();
            this.ChkEndStation = new System.Windows.Forms.CheckBox();
            this.ChkMinElevation = new System.Windows.Forms.CheckBox();
            this.ChkMaxElevation = new System.Windows.Forms.CheckBox();
            this.BtnApplyValues = new System.Windows.Forms.Button();
            this.ChkProfileViewStyle = new System.Windows.Forms.CheckBox();
            this.Btn_OK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(81, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "Alignment:";
            // 
            // CmbAlignment
            // 
            this.CmbAlignment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbAlignment.FormattingEnabled = true;
            this.CmbAlignment.Location = new System.Drawing.Point(12, 37);
            this.CmbAlignment.Name = "CmbAlignment";
            this.CmbAlignment.Size = new System.Drawing.Size(400, 28);
            this.CmbAlignment.Sorted = true;
            this.CmbAlignment.TabIndex = 1;
            this.CmbAlignment.SelectedIndexChanged += new System.EventHandler(this.CmbAlignment_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 75);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(453, 20);
            this.label2.TabIndex = 3;
            this.label2.Text = "Profile Views:  * Double-click an item to load its values on the right.";
            // 
            // LstProfileViews
            // 
            this.LstProfileViews.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LstProfileViews.CheckBoxes = true;
            this.LstProfileViews.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader6});
            this.LstProfileViews.FullRowSelect = true;
            this.LstProfileViews.Location = new System.Drawing.Point(12, 107);
            this.LstProfileViews.MultiSelect = false;
            this.LstProfileViews.Name = "LstProfileViews";
            this.LstProfileViews.Size = new System.Drawing.Size(1020, 239);
            this.LstProfileViews.TabIndex = 4;
            this.LstProfileViews.UseCompatibleStateImageBehavior = false;
            this.LstProfileViews.View = System.Windows.Forms.View.Details;
            this.LstProfileViews.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.LstProfileViews_MouseDoubleClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Name";
            this.columnHeader1.Width = 200;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Start Station";
            this.columnHeader2.Width = 150;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "End Station";
            this.columnHeader3.Width = 150;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Min. Elev.";
            this.columnHeader4.Width = 150;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Max. Elev.";
            this.columnHeader5.Width = 150;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Profile View Style";
            this.columnHeader6.Width = 200;
            // 
            // BtnExit
            // 
            this.BtnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnExit.Location = new System.Drawing.Point(1178, 362);
            this.BtnExit.Name = "BtnExit";
            this.BtnExit.Size = new System.Drawing.Size(129, 29);
            this.BtnExit.TabIndex = 6;
            this.BtnExit.Text = "Exit";
            this.BtnExit.UseVisualStyleBackColor = true;
            this.BtnExit.Click += new System.EventHandler(this.BtnExit_Click);
            // 
            // TxtStartStation
            // 
            this.TxtStartStation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtStartStation.Location = new System.Drawing.Point(1044, 107);
            this.TxtStartStation.Name = "TxtStartStation";
            this.TxtStartStation.Size = new System.Drawing.Size(127, 27);
            this.TxtStartStation.TabIndex = 8;
            this.TxtStartStation.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtStartStation_KeyPress);
            // 
            // TxtEndStation
            // 
            this.TxtEndStation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtEndStation.Location = new System.Drawing.Point(1178, 107);
            this.TxtEndStation.Name = "TxtEndStation";
            this.TxtEndStation.Size = new System.Drawing.Size(127, 27);
            this.TxtEndStation.TabIndex = 10;
            this.TxtEndStation.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtEndStation_KeyPress);
            // 
            // TxtMaxElevation
            // 
            this.TxtMaxElevation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtMaxElevation.Location = new System.Drawing.Point(1178, 172);
            this.TxtMaxElevation.Name = "TxtMaxElevation";
            this.TxtMaxElevation.Size = new System.Drawing.Size(127, 27);
            this.TxtMaxElevation.TabIndex = 14;
            this.TxtMaxElevation.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtMaxElevation_KeyPress);
            // 
            // TxtMinElevation
            // 
            this.TxtMinElevation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtMinElevation.Location = new System.Drawing.Point(1044, 172);
            this.TxtMinElevation.Name = "TxtMinElevation";
            this.TxtMinElevation.Size = new System.Drawing.Size(127, 27);
            this.TxtMinElevation.TabIndex = 12;
            this.TxtMinElevation.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtMinElevation_KeyPress);
            // 
            // CmbProfileViewStyle
            // 
            this.CmbProfileViewStyle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CmbProfileViewStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbProfileViewStyle.FormattingEnabled = true;
            this.CmbProfileViewStyle.Location = new System.Drawing.Point(1044, 238);
            this.CmbProfileViewStyle.Name = "CmbProfileViewStyle";
            this.CmbProfileViewStyle.Size = new System.Drawing.Size(261, 28);
            this.CmbProfileViewStyle.Sorted = true;
            this.CmbProfileViewStyle.TabIndex = 16;
            // 
            // ChkLeftJustify
            // 
            this.ChkLeftJustify.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ChkLeftJustify.AutoSize = true;
            this.ChkLeftJustify.Location = new System.Drawing.Point(1044, 276);
            this.ChkLeftJustify.Name = "ChkLeftJustify";
            this.ChkLeftJustify.Size = new System.Drawing.Size(235, 24);
            this.ChkLeftJustify.TabIndex = 17;
            this.ChkLeftJustify.Text = "Left justify after station change";
            this.ChkLeftJustify.UseVisualStyleBackColor = true;
            // 
            // ChkStartStation
            // 
            this.ChkStartStation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChkStartStation.AutoSize = true;
            this.ChkStartStation.Checked = true;
            this.ChkStartStation.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChkStartStation.Location = new System.Drawing.Point(1044, 78);
            this.ChkStartStation.Name = "ChkStartStation";
            this.ChkStartStation.Size = new System.Drawing.Size(116, 24);
            this.ChkStartStation.TabIndex = 18;
            this.ChkStartStation.Text = "Start Station:";
            this.ChkStartStation.UseVisualStyleBackColor = true;
            this.ChkStartStation.CheckedChanged += new System.EventHandler(this.ChkStartStation_CheckedChanged);
            // 
            // ChkEndStation
            // 
            this.ChkEndStation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChkEndStation.AutoSize = true;
            this.ChkEndStation.Checked = true;
            this.ChkEndStation.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChkEndStation.Location = new System.Drawing.Point(1178, 78);
            this.ChkEndStation.Name = "ChkEndStation";
            this.ChkEndStation.Size = new System.Drawing.Size(110, 24);
            this.ChkEndStation.TabIndex = 19;
            this.ChkEndStation.Text = "End Station:";
            this.ChkEndStation.UseVisualStyleBackColor = true;
            this.ChkEndStation.CheckedChanged += new System.EventHandler(this.ChkEndStation_CheckedChanged);
            // 
            // ChkMinElevation
            // 
            this.ChkMinElevation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChkMinElevation.AutoSize = true;
            this.ChkMinElevation.Checked = true;
            this.ChkMinElevation.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChkMinElevation.Location = new System.Drawing.Point(1044, 142);
            this.ChkMinElevation.Name = "ChkMinElevation";
            this.ChkMinElevation.Size = new System.Drawing.Size(127, 24);
            this.ChkMinElevation.TabIndex = 20;
            this.ChkMinElevation.Text = "Min. Elevation:";
            this.ChkMinElevation.UseVisualStyleBackColor = true;
            this.ChkMinElevation.CheckedChanged += new System.EventHandler(this.ChkMinElevation_CheckedChanged);
            // 
            // ChkMaxElevation
            // 
            this.ChkMaxElevation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChkMaxElevation.AutoSize = true;
            this.ChkMaxElevation.Checked = true;
            this.ChkMaxElevation.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChkMaxElevation.Location = new System.Drawing.Point(1177, 142);
            this.ChkMaxElevation.Name = "ChkMaxElevation";
            this.ChkMaxElevation.Size = new System.Drawing.Size(130, 24);
            this.ChkMaxElevation.TabIndex = 21;
            this.ChkMaxElevation.Text = "Max. Elevation:";
            this.ChkMaxElevation.UseVisualStyleBackColor = true;
            this.ChkMaxElevation.CheckedChanged += new System.EventHandler(this.ChkMaxElevation_CheckedChanged);
            // 
            // BtnApplyValues
            // 
            this.BtnApplyValues.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnApplyValues.Location = new System.Drawing.Point(1044, 316);
            this.BtnApplyValues.Name = "BtnApplyValues";
            this.BtnApplyValues.Size = new System.Drawing.Size(261, 29);
            this.BtnApplyValues.TabIndex = 22;
            this.BtnApplyValues.Text = "Apply Values";
            this.BtnApplyValues.UseVisualStyleBackColor = true;
            this.BtnApplyValues.Click += new System.EventHandler(this.BtnApplyValues_Click);
            // 
            // ChkProfileViewStyle
            // 
            this.ChkProfileViewStyle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChkProfileViewStyle.AutoSize = true;
            this.ChkProfileViewStyle.Checked = true;
            this.ChkProfileViewStyle.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChkProfileViewStyle.Location = new System.Drawing.Point(1044, 208);
            this.ChkProfileViewStyle.Name = "ChkProfileViewStyle";
            this.ChkProfileViewStyle.Size = new System.Drawing.Size(149, 24);
            this.ChkProfileViewStyle.TabIndex = 23;
            this.ChkProfileViewStyle.Text = "Profile View Style:";
            this.ChkProfileViewStyle.UseVisualStyleBackColor = true;
            this.ChkProfileViewStyle.CheckedChanged += new System.EventHandler(this.ChkProfileViewStyle_CheckedChanged);
            // 
            // Btn_OK
            // 
            this.Btn_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Btn_OK.Location = new System.Drawing.Point(1044, 362);
            this.Btn_OK.Name = "Btn_OK";
            this.Btn_OK.Size = new System.Drawing.Size(129, 29);
            this.Btn_OK.TabIndex = 24;
            this.Btn_OK.Text = "OK";
            this.Btn_OK.UseVisualStyleBackColor = true;
            this.Btn_OK.Click += new System.EventHandler(this.Btn_OK_Click);
            // 
            // FrmEditMultipleProfileViews
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1317, 403);
            this.Controls.Add(this.Btn_OK);
            this.Controls.Add(this.ChkProfileViewStyle);
            this.Controls.Add(this.BtnApplyValues);
            this.Controls.Add(this.ChkMaxElevation);
            this.Controls.Add(this.ChkMinElevation);
            this.Controls.Add(this.ChkEndStation);
            this.Controls.Add(this.ChkStartStation);
            this.Controls.Add(this.ChkLeftJustify);
            this.Controls.Add(this.CmbProfileViewStyle);
            this.Controls.Add(this.TxtMaxElevation);
            this.Controls.Add(this.TxtMinElevation);
            this.Controls.Add(this.TxtEndStation);
            this.Controls.Add(this.TxtStartStation);
            this.Controls.Add(this.BtnExit);
            this.Controls.Add(this.LstProfileViews);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.CmbAlignment);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(1335, 450);
            this.Name = "FrmEditMultipleProfileViews";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit Multiple Profile Views";
            this.Load += new System.EventHandler(this.FrmEditMultipleProfileViews_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox CmbAlignment;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ListView LstProfileViews;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.Button BtnOK;
        private System.Windows.Forms.Button BtnExit;
        private System.Windows.Forms.TextBox TxtStartStation;
        private System.Windows.Forms.TextBox TxtEndStation;
        private System.Windows.Forms.TextBox TxtMaxElevation;
        private System.Windows.Forms.TextBox TxtMinElevation;
        private System.Windows.Forms.ComboBox CmbProfileViewStyle;
        private System.Windows.Forms.CheckBox ChkLeftJustify;
        private System.Windows.Forms.CheckBox ChkStartStation;
        private System.Windows.Forms.CheckBox ChkEndStation;
        private System.Windows.Forms.CheckBox ChkMinElevation;
        private System.Windows.Forms.CheckBox ChkMaxElevation;
        private System.Windows.Forms.Button BtnApplyValues;
        private System.Windows.Forms.CheckBox ChkProfileViewStyle;
        private System.Windows.Forms.Button Btn_OK;
    }
}
