namespace VelveLor
{
    partial class FrmInsertSymbolLegend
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
            this.ChkCivil3dPoints = new System.Windows.Forms.CheckBox();
            this.LstPointStyles = new System.Windows.Forms.CheckedListBox();
            this.GrpCivil3dPoints = new System.Windows.Forms.GroupBox();
            this.BtnUncheckAllStyles = new System.Windows.Forms.Button();
            this.BtnCheckAllStyles = new System.Windows.Forms.Button();
            this.BtnMoveToBottomStyles = new System.Windows.Forms.Button();
            this.BtnMoveDownStyles = new System.Windows.Forms.Button();
            this.BtnMoveUpStyles = new System.Windows.Forms.Button();
            this.BtnMoveToTopStyles = new System.Windows.Forms.Button();
            this.GrpAutoCADBlocks = new System.Windows.Forms.GroupBox();
            this.BtnUncheckAllBlocks = new System.Windows.Forms.Button();
            this.BtnCheckAllBlocks = new System.Windows.Forms.Button();
            this.BtnMoveToBottomBlocks = new System.Windows.Forms.Button();
            this.BtnMoveDownBlocks = new System.Windows.Forms.Button();
            this.BtnMoveUpBlocks = new System.Windows.Forms.Button();
            this.BtnMoveToTopBlocks = new System.Windows.Forms.Button();
            this.LstBlocks = new System.Windows.Forms.CheckedListBox();
            this.ChkAutoCADBlocks = new System.Windows.Forms.CheckBox();
            this.TxtTableTitle = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.TxtSymbolHeader = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.TxtDescriptionHeader = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.CmbTableStyle = new System.Windows.Forms.ComboBox();
            this.BtnOK = new System.Windows.Forms.Button();
            this.BtnCancel = new System.Windows.Forms.Button();
            this.BtnSaveLegendConfig = new System.Windows.Forms.Button();
            this.BtnLoadLegendConfig = new System.Windows.Forms.Button();
            this.TxtInsertionX = new System.Windows.Forms.TextBox();
            this.TxtInsertionY = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.BtnPickInsertionPoint = new System.Windows.Forms.Button();
            this.CmbAnnotationScale = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.GrpCivil3dPoints.SuspendLayout();
            this.GrpAutoCADBlocks.SuspendLayout();
            this.SuspendLayout();
            // 
            // ChkCivil3dPoints
            // 
            this.ChkCivil3dPoints.AutoSize = true;
            this.ChkCivil3dPoints.Checked = true;
            this.ChkCivil3dPoints.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChkCivil3dPoints.Location = new System.Drawing.Point(11, 12);
            this.ChkCivil3dPoints.Name = "ChkCivil3dPoints";
            this.ChkCivil3dPoints.Size = new System.Drawing.Size(125, 24);
            this.ChkCivil3dPoints.TabIndex = 0;
            this.ChkCivil3dPoints.Text = "Civil 3D Points";
            this.ChkCivil3dPoints.UseVisualStyleBackColor = true;
            this.ChkCivil3dPoints.CheckedChanged += new System.EventHandler(this.ChkCivil3dPoints_CheckedChanged);
            // 
            // LstPointStyles
            // 
            this.LstPointStyles.FormattingEnabled = true;
            this.LstPointStyles.Location = new System.Drawing.Point(15, 56);
            this.LstPointStyles.Name = "LstPointStyles";
            this.LstPointStyles.Size = new System.Drawing.Size(298, 422);
            this.LstPointStyles.TabIndex = 1;
            // 
            // GrpCivil3dPoints
            // 
            this.GrpCivil3dPoints.Controls.Add(this.BtnUncheckAllStyles);
            this.GrpCivil3dPoints.Controls.Add(this.BtnCheckAllStyles);
            this.GrpCivil3dPoints.Controls.Add(this.BtnMoveToBottomStyles);
            this.GrpCivil3dPoints.Controls.Add(this.BtnMoveDownStyles);
            this.GrpCivil3dPoints.Controls.Add(this.BtnMoveUpStyles);
            this.GrpCivil3dPoints.Controls.Add(this.BtnMoveToTopStyles);
            this.GrpCivil3dPoints.Controls.Add(this.LstPointStyles);
            this.GrpCivil3dPoints.Location = new System.Drawing.Point(11, 28);
            this.GrpCivil3dPoints.Name = "GrpCivil3dPoints";
            this.GrpCivil3dPoints.Size = new System.Drawing.Size(365, 515);
            this.GrpCivil3dPoints.TabIndex = 2;
            this.GrpCivil3dPoints.TabStop = false;
            // 
            // BtnUncheckAllStyles
            // 
            this.BtnUncheckAllStyles.BackgroundImage = Resource.UnCheckAll;
            this.BtnUncheckAllStyles.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.BtnUncheckAllStyles.Location = new System.Drawing.Point(51, 19);
            this.BtnUncheckAllStyles.Name = "BtnUncheckAllStyles";
            this.BtnUncheckAllStyles.Size = new System.Drawing.Size(30, 29);
            this.BtnUncheckAllStyles.TabIndex = 20;
            this.BtnUncheckAllStyles.UseVisualStyleBackColor = true;
            this.BtnUncheckAllStyles.Click += new System.EventHandler(this.BtnUncheckAllStyles_Click);
            // 
            // BtnCheckAllStyles
            // 
            this.BtnCheckAllStyles.BackgroundImage = Resource.CheckAll;
            this.BtnCheckAllStyles.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.BtnCheckAllStyles.Location = new System.Drawing.Point(15, 19);
            this.BtnCheckAllStyles.Name = "BtnCheckAllStyles";
            this.BtnCheckAllStyles.Size = new System.Drawing.Size(30, 29);
            this.BtnCheckAllStyles.TabIndex = 19;
            this.BtnCheckAllStyles.UseVisualStyleBackColor = true;
            this.BtnCheckAllStyles.Click += new System.EventHandler(this.BtnCheckAllStyles_Click);
            // 
            // BtnMoveToBottomStyles
            // 
            this.BtnMoveToBottomStyles.BackgroundImage = Resource.MoveToBottom;
            this.BtnMoveToBottomStyles.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.BtnMoveToBottomStyles.Location = new System.Drawing.Point(322, 164);
            this.BtnMoveToBottomStyles.Name = "BtnMoveToBottomStyles";
            this.BtnMoveToBottomStyles.Size = new System.Drawing.Size(30, 29);
            this.BtnMoveToBottomStyles.TabIndex = 18;
            this.BtnMoveToBottomStyles.UseVisualStyleBackColor = true;
            this.BtnMoveToBottomStyles.Click += new System.EventHandler(this.BtnMoveToBottomStyles_Click);
            // 
            // BtnMoveDownStyles
            // 
            this.BtnMoveDownStyles.BackgroundImage = Resource.MoveDown;
            this.BtnMoveDownStyles.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.BtnMoveDownStyles.Location = new System.Drawing.Point(322, 128);
            this.BtnMoveDownStyles.Name = "BtnMoveDownStyles";
            this.BtnMoveDownStyles.Size = new System.Drawing.Size(30, 29);
            this.BtnMoveDownStyles.TabIndex = 17;
            this.BtnMoveDownStyles.UseVisualStyleBackColor = true;
            this.BtnMoveDownStyles.Click += new System.EventHandler(this.BtnMoveDownStyles_Click);
            // 
            // BtnMoveUpStyles
            // 
            this.BtnMoveUpStyles.BackgroundImage = Resource.MoveUp;
            this.BtnMoveUpStyles.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.BtnMoveUpStyles.Location = new System.Drawing.Point(322, 92);
            this.BtnMoveUpStyles.Name = "BtnMoveUpStyles";
            this.BtnMoveUpStyles.Size = new System.Drawing.Size(30, 29);
            this.BtnMoveUpStyles.TabIndex = 16;
            this.BtnMoveUpStyles.UseVisualStyleBackColor = true;
            this.BtnMoveUpStyles.Click += new System.EventHandler(this.BtnMoveUpStyles_Click);
            // 
            // BtnMoveToTopStyles
            // 
            this.BtnMoveToTopStyles.BackgroundImage = Resource.MoveToTop;
            this.BtnMoveToTopStyles.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.BtnMoveToTopStyles.Location = new System.Drawing.Point(322, 56);
            this.BtnMoveToTopStyles.Name = "BtnMoveToTopStyles";
            this.BtnMoveToTopStyles.Size = new System.Drawing.Size(30, 29);
            this.BtnMoveToTopStyles.TabIndex = 15;
            this.BtnMoveToTopStyles.UseVisualStyleBackColor = true;
            this.BtnMoveToTopStyles.Click += new System.EventHandler(this.BtnMoveToTopStyles_Click);
            // 
            // GrpAutoCADBlocks
            // 
            this.GrpAutoCADBlocks.Controls.Add(this.BtnUncheckAllBlocks);
            this.GrpAutoCADBlocks.Controls.Add(this.BtnCheckAllBlocks);
            this.GrpAutoCADBlocks.Controls.Add(this.BtnMoveToBottomBlocks);
            this.GrpAutoCADBlocks.Controls.Add(this.BtnMoveDownBlocks);
            this.GrpAutoCADBlocks.Controls.Add(this.BtnMoveUpBlocks);
            this.GrpAutoCADBlocks.Controls.Add(this.BtnMoveToTopBlocks);
            this.GrpAutoCADBlocks.Controls.Add(this.LstBlocks);
            this.GrpAutoCADBlocks.Location = new System.Drawing.Point(393, 28);
            this.GrpAutoCADBlocks.Name = "GrpAutoCADBlocks";
            this.GrpAutoCADBlocks.Size = new System.Drawing.Size(365, 515);
            this.GrpAutoCADBlocks.TabIndex = 3;
            this.GrpAutoCADBlocks.TabStop = false;
            // 
            // BtnUncheckAllBlocks
            // 
            this.BtnUncheckAllBlocks.BackgroundImage = Resource.UnCheckAll;
            this.BtnUncheckAllBlocks.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.BtnUncheckAllBlocks.Location = new System.Drawing.Point(51, 19);
            this.BtnUncheckAllBlocks.Name = "BtnUncheckAllBlocks";
            this.BtnUncheckAllBlocks.Size = new System.Drawing.Size(30, 29);
            this.BtnUncheckAllBlocks.TabIndex = 24;
            this.BtnUncheckAllBlocks.UseVisualStyleBackColor = true;
            this.BtnUncheckAllBlocks.Click += new System.EventHandler(this.BtnUncheckAllBlocks_Click);
            // 
            // BtnCheckAllBlocks
            // 
            this.BtnCheckAllBlocks.BackgroundImage = Resource.CheckAll;
            this.BtnCheckAllBlocks.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.BtnCheckAllBlocks.Location = new System.Drawing.Point(15, 19);
            this.BtnCheckAllBlocks.Name = "BtnCheckAllBlocks";
            this.BtnCheckAllBlocks.Size = new System.Drawing.Size(30, 29);
            this.BtnCheckAllBlocks.TabIndex = 23;
            this.BtnCheckAllBlocks.UseVisualStyleBackColor = true;
            this.BtnCheckAllBlocks.Click += new System.EventHandler(this.BtnCheckAllBlocks_Click);
            // 
            // BtnMoveToBottomBlocks
            // 
            this.BtnMoveToBottomBlocks.BackgroundImage = Resource.MoveToBottom;
            this.BtnMoveToBottomBlocks.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.BtnMoveToBottomBlocks.Location = new System.Drawing.Point(322, 164);
            this.BtnMoveToBottomBlocks.Name = "BtnMoveToBottomBlocks";
            this.BtnMoveToBottomBlocks.Size = new System.Drawing.Size(30, 29);
            this.BtnMoveToBottomBlocks.TabIndex = 22;
            this.BtnMoveToBottomBlocks.UseVisualStyleBackColor = true;
            this.BtnMoveToBottomBlocks.Click += new System.EventHandler(this.BtnMoveToBottomBlocks_Click);
            // 
            // BtnMoveDownBlocks
            // 
            this.BtnMoveDownBlocks.BackgroundImage = Resource.MoveDown;
            this.BtnMoveDownBlocks.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.BtnMoveDownBlocks.Location = new System.Drawing.Point(322, 128);
            this.BtnMoveDownBlocks.Name = "BtnMoveDownBlocks";
            this.BtnMoveDownBlocks.Size = new System.Drawing.Size(30, 29);
            this.BtnMoveDownBlocks.TabIndex = 21;
            this.BtnMoveDownBlocks.UseVisualStyleBackColor = true;
            this.BtnMoveDownBlocks.Click += new System.EventHandler(this.BtnMoveDownBlocks_Click);
            // 
            // BtnMoveUpBlocks
            // 
            this.BtnMoveUpBlocks.BackgroundImage = Resource.MoveUp;
            this.BtnMoveUpBlocks.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.BtnMoveUpBlocks.Location = new System.Drawing.Point(322, 92);
            this.BtnMoveUpBlocks.Name = "BtnMoveUpBlocks";
            this.BtnMoveUpBlocks.Size = new System.Drawing.Size(30, 29);
            this.BtnMoveUpBlocks.TabIndex = 20;
            this.BtnMoveUpBlocks.UseVisualStyleBackColor = true;
            this.BtnMoveUpBlocks.Click += new System.EventHandler(this.BtnMoveUpBlocks_Click);
            // 
            // BtnMoveToTopBlocks
            // 
            this.BtnMoveToTopBlocks.BackgroundImage = Resource.MoveToTop;
            this.BtnMoveToTopBlocks.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.BtnMoveToTopBlocks.Location = new System.Drawing.Point(322, 56);
            this.BtnMoveToTopBlocks.Name = "BtnMoveToTopBlocks";
            this.BtnMoveToTopBlocks.Size = new System.Drawing.Size(30, 29);
            this.BtnMoveToTopBlocks.TabIndex = 19;
            this.BtnMoveToTopBlocks.UseVisualStyleBackColor = true;
            this.BtnMoveToTopBlocks.Click += new System.EventHandler(this.BtnMoveToTopBlocks_Click);
            // 
            // LstBlocks
            // 
            this.LstBlocks.FormattingEnabled = true;
            this.LstBlocks.Location = new System.Drawing.Point(15, 56);
            this.LstBlocks.Name = "LstBlocks";
            this.LstBlocks.Size = new System.Drawing.Size(298, 422);
            this.LstBlocks.TabIndex = 1;
            // 
            // ChkAutoCADBlocks
            // 
            this.ChkAutoCADBlocks.AutoSize = true;
            this.ChkAutoCADBlocks.Checked = true;
            this.ChkAutoCADBlocks.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChkAutoCADBlocks.Location = new System.Drawing.Point(393, 12);
            this.ChkAutoCADBlocks.Name = "ChkAutoCADBlocks";
            this.ChkAutoCADBlocks.Size = new System.Drawing.Size(139, 24);
            this.ChkAutoCADBlocks.TabIndex = 0;
            this.ChkAutoCADBlocks.Text = "AutoCAD Blocks";
            this.ChkAutoCADBlocks.UseVisualStyleBackColor = true;
            this.ChkAutoCADBlocks.CheckedChanged += new System.EventHandler(this.ChkAutoCADBlocks_CheckedChanged);
            // 
            // TxtTableTitle
            // 
            this.TxtTableTitle.Location = new System.Drawing.Point(777, 107);
            this.TxtTableTitle.Name = "TxtTableTitle";
            this.TxtTableTitle.Size = new System.Drawing.Size(342, 27);
            this.TxtTableTitle.TabIndex = 5;
            this.TxtTableTitle.Text = "SYMBOL LEGEND";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(774, 80);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 20);
            this.label1.TabIndex = 6;
            this.label1.Text = "Table Title:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(774, 143);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(146, 20);
            this.label2.TabIndex = 8;
            this.label2.Text = "Symbol Header Text:";
            // 
            // TxtSymbolHeader
            // 
            this.TxtSymbolHeader.Location = new System.Drawing.Point(777, 169);
            this.TxtSymbolHeader.Name = "TxtSymbolHeader";
            this.TxtSymbolHeader.Size = new System.Drawing.Size(342, 27);
            this.TxtSymbolHeader.TabIndex = 7;
            this.TxtSymbolHeader.Text = "SYMBOL";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(774, 205);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(172, 20);
            this.label3.TabIndex = 10;
            this.label3.Text = "Description Header Text:";
            // 
            // TxtDescriptionHeader
            // 
            this.TxtDescriptionHeader.Location = new System.Drawing.Point(777, 232);
            this.TxtDescriptionHeader.Name = "TxtDescriptionHeader";
            this.TxtDescriptionHeader.Size = new System.Drawing.Size(342, 27);
            this.TxtDescriptionHeader.TabIndex = 9;
            this.TxtDescriptionHeader.Text = "DESCRIPTION";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(774, 16);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(83, 20);
            this.label4.TabIndex = 11;
            this.label4.Text = "Table Style:";
            // 
            // CmbTableStyle
            // 
            this.CmbTableStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbTableStyle.FormattingEnabled = true;
            this.CmbTableStyle.Location = new System.Drawing.Point(777, 43);
            this.CmbTableStyle.Name = "CmbTableStyle";
            this.CmbTableStyle.Size = new System.Drawing.Size(342, 28);
            this.CmbTableStyle.TabIndex = 12;
            // 
            // BtnOK
            // 
            this.BtnOK.Location = new System.Drawing.Point(925, 514);
            this.BtnOK.Name = "BtnOK";
            this.BtnOK.Size = new System.Drawing.Size(94, 29);
            this.BtnOK.TabIndex = 13;
            this.BtnOK.Text = "OK";
            this.BtnOK.UseVisualStyleBackColor = true;
            this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
            // 
            // BtnCancel
            // 
            this.BtnCancel.Location = new System.Drawing.Point(1025, 514);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(94, 29);
            this.BtnCancel.TabIndex = 14;
            this.BtnCancel.Text = "Cancel";
            this.BtnCancel.UseVisualStyleBackColor = true;
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // BtnSaveLegendConfig
            // 
            this.BtnSaveLegendConfig.Location = new System.Drawing.Point(777, 462);
            this.BtnSaveLegendConfig.Name = "BtnSaveLegendConfig";
            this.BtnSaveLegendConfig.Size = new System.Drawing.Size(160, 29);
            this.BtnSaveLegendConfig.TabIndex = 15;
            this.BtnSaveLegendConfig.Text = "Save...";
            this.BtnSaveLegendConfig.UseVisualStyleBackColor = true;
            this.BtnSaveLegendConfig.Visible = false;
            this.BtnSaveLegendConfig.Click += new System.EventHandler(this.BtnSaveLegendConfig_Click);
            // 
            // BtnLoadLegendConfig
            // 
            this.BtnLoadLegendConfig.Location = new System.Drawing.Point(959, 462);
            this.BtnLoadLegendConfig.Name = "BtnLoadLegendConfig";
            this.BtnLoadLegendConfig.Size = new System.Drawing.Size(160, 29);
            this.BtnLoadLegendConfig.TabIndex = 16;
            this.BtnLoadLegendConfig.Text = "Load...";
            this.BtnLoadLegendConfig.UseVisualStyleBackColor = true;
            this.BtnLoadLegendConfig.Visible = false;
            this.BtnLoadLegendConfig.Click += new System.EventHandler(this.BtnLoadLegendConfig_Click);
            // 
            // TxtInsertionX
            // 
            this.TxtInsertionX.Location = new System.Drawing.Point(809, 336);
            this.TxtInsertionX.Name = "TxtInsertionX";
            this.TxtInsertionX.Size = new System.Drawing.Size(137, 27);
            this.TxtInsertionX.TabIndex = 17;
            this.TxtInsertionX.Text = "0";
            this.TxtInsertionX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.TxtInsertionX.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtInsertionX_KeyPress);
            // 
            // TxtInsertionY
            // 
            this.TxtInsertionY.Location = new System.Drawing.Point(982, 336);
            this.TxtInsertionY.Name = "TxtInsertionY";
            this.TxtInsertionY.Size = new System.Drawing.Size(137, 27);
            this.TxtInsertionY.TabIndex = 19;
            this.TxtInsertionY.Text = "0";
            this.TxtInsertionY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.TxtInsertionY.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtInsertionY_KeyPress);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(777, 339);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(21, 20);
            this.label6.TabIndex = 21;
            this.label6.Text = "X:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(952, 339);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(20, 20);
            this.label7.TabIndex = 22;
            this.label7.Text = "Y:";
            // 
            // BtnPickInsertionPoint
            // 
            this.BtnPickInsertionPoint.Location = new System.Drawing.Point(777, 292);
            this.BtnPickInsertionPoint.Name = "BtnPickInsertionPoint";
            this.BtnPickInsertionPoint.Size = new System.Drawing.Size(342, 29);
            this.BtnPickInsertionPoint.TabIndex = 24;
            this.BtnPickInsertionPoint.Text = "Pick Insertion Point >>";
            this.BtnPickInsertionPoint.UseVisualStyleBackColor = true;
            this.BtnPickInsertionPoint.Click += new System.EventHandler(this.BtnPickInsertionPoint_Click);
            // 
            // CmbAnnotationScale
            // 
            this.CmbAnnotationScale.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbAnnotationScale.FormattingEnabled = true;
            this.CmbAnnotationScale.Location = new System.Drawing.Point(777, 411);
            this.CmbAnnotationScale.Name = "CmbAnnotationScale";
            this.CmbAnnotationScale.Size = new System.Drawing.Size(342, 28);
            this.CmbAnnotationScale.TabIndex = 26;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(774, 384);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(134, 20);
            this.label5.TabIndex = 25;
            this.label5.Text = "ModelSpace Scale:";
            // 
            // FrmInsertSymbolLegend
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1131, 555);
            this.Controls.Add(this.CmbAnnotationScale);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.BtnPickInsertionPoint);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.TxtInsertionY);
            this.Controls.Add(this.TxtInsertionX);
            this.Controls.Add(this.BtnLoadLegendConfig);
            this.Controls.Add(this.BtnSaveLegendConfig);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.ChkAutoCADBlocks);
            this.Controls.Add(this.ChkCivil3dPoints);
            this.Controls.Add(this.BtnOK);
            this.Controls.Add(this.CmbTableStyle);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.TxtDescriptionHeader);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.TxtSymbolHeader);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.TxtTableTitle);
            this.Controls.Add(this.GrpAutoCADBlocks);
            this.Controls.Add(this.GrpCivil3dPoints);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmInsertSymbolLegend";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Insert Symbol Legend";
            this.Load += new System.EventHandler(this.FrmInsertSymbolLegend_Load);
            this.GrpCivil3dPoints.ResumeLayout(false);
            this.GrpAutoCADBlocks.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckBox ChkCivil3dPoints;
        private System.Windows.Forms.CheckedListBox LstPointStyles;
        private System.Windows.Forms.GroupBox GrpCivil3dPoints;
        private System.Windows.Forms.GroupBox GrpAutoCADBlocks;
        private System.Windows.Forms.CheckedListBox LstBlocks;
        private System.Windows.Forms.CheckBox ChkAutoCADBlocks;
        private System.Windows.Forms.TextBox TxtTableTitle;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox TxtSymbolHeader;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox TxtDescriptionHeader;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox CmbTableStyle;
        private System.Windows.Forms.Button BtnOK;
        private System.Windows.Forms.Button BtnCancel;
        private System.Windows.Forms.Button BtnMoveToTopStyles;
        private System.Windows.Forms.Button BtnMoveToBottomStyles;
        private System.Windows.Forms.Button BtnMoveDownStyles;
        private System.Windows.Forms.Button BtnMoveUpStyles;
        private System.Windows.Forms.Button BtnMoveToBottomBlocks;
        private System.Windows.Forms.Button BtnMoveDownBlocks;
        private System.Windows.Forms.Button BtnMoveUpBlocks;
        private System.Windows.Forms.Button BtnMoveToTopBlocks;
        private System.Windows.Forms.Button BtnSaveLegendConfig;
        private System.Windows.Forms.Button BtnLoadLegendConfig;
        private System.Windows.Forms.Button BtnUncheckAllStyles;
        private System.Windows.Forms.Button BtnCheckAllStyles;
        private System.Windows.Forms.Button BtnUncheckAllBlocks;
        private System.Windows.Forms.Button BtnCheckAllBlocks;
        private System.Windows.Forms.TextBox TxtInsertionX;
        private System.Windows.Forms.TextBox TxtInsertionY;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button BtnPickInsertionPoint;
        private System.Windows.Forms.ComboBox CmbAnnotationScale;
        private System.Windows.Forms.Label label5;
    }
}
