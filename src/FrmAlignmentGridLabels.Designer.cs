namespace VelveLor
{
    partial class FrmAlignmentGridLabels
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
            this.CmbAlignments = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.TxtOffsetGridLinesSpacing = new System.Windows.Forms.TextBox();
            this.TxtSectionalGridLinesSpacing = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.ChkUsePolylineBoundary = new System.Windows.Forms.CheckBox();
            this.TxtNumOffsetGridLines = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.TxtSectionGridLinesSwath = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.BtnPickBoundary = new System.Windows.Forms.Button();
            this.CmbSurface = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.CmbLabelStyle = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.BtnOK = new System.Windows.Forms.Button();
            this.BtnCancel = new System.Windows.Forms.Button();
            this.CmbMarkerStyle = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.PicPreview = new System.Windows.Forms.PictureBox();
            this.ChkSlopeLabels = new System.Windows.Forms.CheckBox();
            this.CmbSlopeLabels = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.PicPreview)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(81, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "Alignment:";
            // 
            // CmbAlignments
            // 
            this.CmbAlignments.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbAlignments.FormattingEnabled = true;
            this.CmbAlignments.Location = new System.Drawing.Point(12, 37);
            this.CmbAlignments.Name = "CmbAlignments";
            this.CmbAlignments.Size = new System.Drawing.Size(300, 28);
            this.CmbAlignments.Sorted = true;
            this.CmbAlignments.TabIndex = 1;
            this.CmbAlignments.SelectedIndexChanged += new System.EventHandler(this.CmbAlignments_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 77);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(178, 20);
            this.label2.TabIndex = 2;
            this.label2.Text = "Offset Grid Lines Spacing:";
            // 
            // TxtOffsetGridLinesSpacing
            // 
            this.TxtOffsetGridLinesSpacing.Location = new System.Drawing.Point(212, 102);
            this.TxtOffsetGridLinesSpacing.Name = "TxtOffsetGridLinesSpacing";
            this.TxtOffsetGridLinesSpacing.Size = new System.Drawing.Size(100, 27);
            this.TxtOffsetGridLinesSpacing.TabIndex = 3;
            this.TxtOffsetGridLinesSpacing.Text = "12";
            this.TxtOffsetGridLinesSpacing.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.TxtOffsetGridLinesSpacing.Enter += new System.EventHandler(this.TxtOffsetGridLines_Enter);
            // 
            // TxtSectionalGridLinesSpacing
            // 
            this.TxtSectionalGridLinesSpacing.Location = new System.Drawing.Point(212, 163);
            this.TxtSectionalGridLinesSpacing.Name = "TxtSectionalGridLinesSpacing";
            this.TxtSectionalGridLinesSpacing.Size = new System.Drawing.Size(100, 27);
            this.TxtSectionalGridLinesSpacing.TabIndex = 5;
            this.TxtSectionalGridLinesSpacing.Text = "25";
            this.TxtSectionalGridLinesSpacing.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.TxtSectionalGridLinesSpacing.Enter += new System.EventHandler(this.TxtSectionalGridLines_Enter);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 138);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(199, 20);
            this.label3.TabIndex = 4;
            this.label3.Text = "Sectional Grid Lines Spacing:";
            // 
            // ChkUsePolylineBoundary
            // 
            this.ChkUsePolylineBoundary.AutoSize = true;
            this.ChkUsePolylineBoundary.Location = new System.Drawing.Point(15, 229);
            this.ChkUsePolylineBoundary.Name = "ChkUsePolylineBoundary";
            this.ChkUsePolylineBoundary.Size = new System.Drawing.Size(177, 24);
            this.ChkUsePolylineBoundary.TabIndex = 6;
            this.ChkUsePolylineBoundary.Text = "Use Polyline Boundary";
            this.ChkUsePolylineBoundary.UseVisualStyleBackColor = true;
            this.ChkUsePolylineBoundary.CheckedChanged += new System.EventHandler(this.ChkUsePolylineBoundary_CheckedChanged);
            // 
            // TxtNumOffsetGridLines
            // 
            this.TxtNumOffsetGridLines.Location = new System.Drawing.Point(212, 291);
            this.TxtNumOffsetGridLines.Name = "TxtNumOffsetGridLines";
            this.TxtNumOffsetGridLines.Size = new System.Drawing.Size(100, 27);
            this.TxtNumOffsetGridLines.TabIndex = 8;
            this.TxtNumOffsetGridLines.Text = "5";
            this.TxtNumOffsetGridLines.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.TxtNumOffsetGridLines.Enter += new System.EventHandler(this.TxtNumOffsetGridLines_Enter);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 266);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(286, 20);
            this.label4.TabIndex = 7;
            this.label4.Text = "Number of Offset Grid Lines on Each Side:";
            // 
            // TxtSectionGridLinesSwath
            // 
            this.TxtSectionGridLinesSwath.Location = new System.Drawing.Point(212, 354);
            this.TxtSectionGridLinesSwath.Name = "TxtSectionGridLinesSwath";
            this.TxtSectionGridLinesSwath.Size = new System.Drawing.Size(100, 27);
            this.TxtSectionGridLinesSwath.TabIndex = 10;
            this.TxtSectionGridLinesSwath.Text = "200";
            this.TxtSectionGridLinesSwath.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.TxtSectionGridLinesSwath.Enter += new System.EventHandler(this.TxtSectionGridLinesSwath_Enter);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 329);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(230, 20);
            this.label5.TabIndex = 9;
            this.label5.Text = "Sectional Grid Lines Swath Width:";
            // 
            // BtnPickBoundary
            // 
            this.BtnPickBoundary.Enabled = false;
            this.BtnPickBoundary.Location = new System.Drawing.Point(212, 226);
            this.BtnPickBoundary.Name = "BtnPickBoundary";
            this.BtnPickBoundary.Size = new System.Drawing.Size(100, 31);
            this.BtnPickBoundary.TabIndex = 7;
            this.BtnPickBoundary.Text = "Pick >>";
            this.BtnPickBoundary.UseVisualStyleBackColor = true;
            this.BtnPickBoundary.Click += new System.EventHandler(this.BtnPickBoundary_Click);
            // 
            // CmbSurface
            // 
            this.CmbSurface.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbSurface.FormattingEnabled = true;
            this.CmbSurface.Location = new System.Drawing.Point(15, 417);
            this.CmbSurface.Name = "CmbSurface";
            this.CmbSurface.Size = new System.Drawing.Size(300, 28);
            this.CmbSurface.Sorted = true;
            this.CmbSurface.TabIndex = 13;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(15, 392);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(119, 20);
            this.label6.TabIndex = 12;
            this.label6.Text = "Surface to Label:";
            // 
            // CmbLabelStyle
            // 
            this.CmbLabelStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbLabelStyle.FormattingEnabled = true;
            this.CmbLabelStyle.Location = new System.Drawing.Point(15, 483);
            this.CmbLabelStyle.Name = "CmbLabelStyle";
            this.CmbLabelStyle.Size = new System.Drawing.Size(300, 28);
            this.CmbLabelStyle.Sorted = true;
            this.CmbLabelStyle.TabIndex = 15;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(15, 457);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(172, 20);
            this.label7.TabIndex = 14;
            this.label7.Text = "Surface Spot Label Style:";
            // 
            // BtnOK
            // 
            this.BtnOK.Location = new System.Drawing.Point(500, 660);
            this.BtnOK.Name = "BtnOK";
            this.BtnOK.Size = new System.Drawing.Size(75, 31);
            this.BtnOK.TabIndex = 17;
            this.BtnOK.Text = "OK";
            this.BtnOK.UseVisualStyleBackColor = true;
            this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
            // 
            // BtnCancel
            // 
            this.BtnCancel.Location = new System.Drawing.Point(581, 660);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(75, 31);
            this.BtnCancel.TabIndex = 18;
            this.BtnCancel.Text = "Cancel";
            this.BtnCancel.UseVisualStyleBackColor = true;
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // CmbMarkerStyle
            // 
            this.CmbMarkerStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbMarkerStyle.FormattingEnabled = true;
            this.CmbMarkerStyle.Location = new System.Drawing.Point(15, 548);
            this.CmbMarkerStyle.Name = "CmbMarkerStyle";
            this.CmbMarkerStyle.Size = new System.Drawing.Size(300, 28);
            this.CmbMarkerStyle.Sorted = true;
            this.CmbMarkerStyle.TabIndex = 16;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(15, 523);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(94, 20);
            this.label8.TabIndex = 19;
            this.label8.Text = "Marker Style:";
            // 
            // PicPreview
            // 
            this.PicPreview.BackColor = System.Drawing.Color.White;
            this.PicPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.PicPreview.Location = new System.Drawing.Point(344, 37);
            this.PicPreview.Name = "PicPreview";
            this.PicPreview.Size = new System.Drawing.Size(311, 539);
            this.PicPreview.TabIndex = 16;
            this.PicPreview.TabStop = false;
            // 
            // ChkSlopeLabels
            // 
            this.ChkSlopeLabels.AutoSize = true;
            this.ChkSlopeLabels.Location = new System.Drawing.Point(15, 592);
            this.ChkSlopeLabels.Name = "ChkSlopeLabels";
            this.ChkSlopeLabels.Size = new System.Drawing.Size(147, 24);
            this.ChkSlopeLabels.TabIndex = 20;
            this.ChkSlopeLabels.Text = "Add Slope Labels";
            this.ChkSlopeLabels.UseVisualStyleBackColor = true;
            this.ChkSlopeLabels.CheckedChanged += new System.EventHandler(this.ChkSlopeLabels_CheckedChanged);
            // 
            // CmbSlopeLabels
            // 
            this.CmbSlopeLabels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbSlopeLabels.Enabled = false;
            this.CmbSlopeLabels.FormattingEnabled = true;
            this.CmbSlopeLabels.Location = new System.Drawing.Point(15, 625);
            this.CmbSlopeLabels.Name = "CmbSlopeLabels";
            this.CmbSlopeLabels.Size = new System.Drawing.Size(300, 28);
            this.CmbSlopeLabels.Sorted = true;
            this.CmbSlopeLabels.TabIndex = 21;
            // 
            // FrmAlignmentGridLabels
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(667, 708);
            this.Controls.Add(this.CmbSlopeLabels);
            this.Controls.Add(this.ChkSlopeLabels);
            this.Controls.Add(this.CmbMarkerStyle);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.BtnOK);
            this.Controls.Add(this.PicPreview);
            this.Controls.Add(this.CmbLabelStyle);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.CmbSurface);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.BtnPickBoundary);
            this.Controls.Add(this.TxtSectionGridLinesSwath);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.TxtNumOffsetGridLines);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.ChkUsePolylineBoundary);
            this.Controls.Add(this.TxtSectionalGridLinesSpacing);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.TxtOffsetGridLinesSpacing);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.CmbAlignments);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmAlignmentGridLabels";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Alignment Grid Labels";
            this.Load += new System.EventHandler(this.FrmAlignmentGridLabels_Load);
            ((System.ComponentModel.ISupportInitialize)(this.PicPreview)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox CmbAlignments;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox TxtOffsetGridLinesSpacing;
        private System.Windows.Forms.TextBox TxtSectionalGridLinesSpacing;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox ChkUsePolylineBoundary;
        private System.Windows.Forms.TextBox TxtNumOffsetGridLines;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox TxtSectionGridLinesSwath;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button BtnPickBoundary;
        private System.Windows.Forms.ComboBox CmbSurface;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox CmbLabelStyle;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.PictureBox PicPreview;
        private System.Windows.Forms.Button BtnOK;
        private System.Windows.Forms.Button BtnCancel;
        private System.Windows.Forms.ComboBox CmbMarkerStyle;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.CheckBox ChkSlopeLabels;
        private System.Windows.Forms.ComboBox CmbSlopeLabels;
    }
}
