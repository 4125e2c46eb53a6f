namespace VelveLor
{
    partial class FrmPlineToProfile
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.BtnSelectPolyline = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.LblVertices = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.TxtAlignmentName = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.CmbAlignmentStyle = new System.Windows.Forms.ComboBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.CmbProfileStyle = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.TxtProfileName = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.CmbProfileViewStyle = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.TxtProfileViewName = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.BtnOK = new System.Windows.Forms.Button();
            this.BtnCancel = new System.Windows.Forms.Button();
            this.LblLength = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.CmbProfileLabelSet = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.CmbAlignmentLabelSet = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.CmbProfileViewBandSet = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.LblLength);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.LblVertices);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.BtnSelectPolyline);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(389, 100);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Polyline Info";
            // 
            // BtnSelectPolyline
            // 
            this.BtnSelectPolyline.Location = new System.Drawing.Point(16, 26);
            this.BtnSelectPolyline.Name = "BtnSelectPolyline";
            this.BtnSelectPolyline.Size = new System.Drawing.Size(358, 23);
            this.BtnSelectPolyline.TabIndex = 0;
            this.BtnSelectPolyline.Text = "Select 3D Polyline >>";
            this.BtnSelectPolyline.UseVisualStyleBackColor = true;
            this.BtnSelectPolyline.Click += new System.EventHandler(this.BtnSelectPolyline_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 62);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(63, 17);
            this.label1.TabIndex = 1;
            this.label1.Text = "Vertices:";
            // 
            // LblVertices
            // 
            this.LblVertices.AutoSize = true;
            this.LblVertices.Location = new System.Drawing.Point(82, 62);
            this.LblVertices.Name = "LblVertices";
            this.LblVertices.Size = new System.Drawing.Size(16, 17);
            this.LblVertices.TabIndex = 2;
            this.LblVertices.Text = "0";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.CmbAlignmentLabelSet);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Controls.Add(this.CmbAlignmentStyle);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.TxtAlignmentName);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Location = new System.Drawing.Point(12, 118);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(389, 181);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Alignment Info";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(13, 22);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(49, 17);
            this.label3.TabIndex = 0;
            this.label3.Text = "Name:";
            // 
            // TxtAlignmentName
            // 
            this.TxtAlignmentName.Location = new System.Drawing.Point(16, 42);
            this.TxtAlignmentName.Name = "TxtAlignmentName";
            this.TxtAlignmentName.Size = new System.Drawing.Size(358, 22);
            this.TxtAlignmentName.TabIndex = 1;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(13, 72);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(43, 17);
            this.label4.TabIndex = 2;
            this.label4.Text = "Style:";
            // 
            // CmbAlignmentStyle
            // 
            this.CmbAlignmentStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbAlignmentStyle.FormattingEnabled = true;
            this.CmbAlignmentStyle.Location = new System.Drawing.Point(16, 92);
            this.CmbAlignmentStyle.Name = "CmbAlignmentStyle";
            this.CmbAlignmentStyle.Size = new System.Drawing.Size(358, 24);
            this.CmbAlignmentStyle.Sorted = true;
            this.CmbAlignmentStyle.TabIndex = 3;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.CmbProfileLabelSet);
            this.groupBox3.Controls.Add(this.label11);
            this.groupBox3.Controls.Add(this.CmbProfileStyle);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.TxtProfileName);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Location = new System.Drawing.Point(12, 305);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(389, 179);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Profile Info";
            // 
            // CmbProfileStyle
            // 
            this.CmbProfileStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbProfileStyle.FormattingEnabled = true;
            this.CmbProfileStyle.Location = new System.Drawing.Point(16, 92);
            this.CmbProfileStyle.Name = "CmbProfileStyle";
            this.CmbProfileStyle.Size = new System.Drawing.Size(358, 24);
            this.CmbProfileStyle.Sorted = true;
            this.CmbProfileStyle.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(13, 72);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(43, 17);
            this.label5.TabIndex = 2;
            this.label5.Text = "Style:";
            // 
            // TxtProfileName
            // 
            this.TxtProfileName.Location = new System.Drawing.Point(16, 42);
            this.TxtProfileName.Name = "TxtProfileName";
            this.TxtProfileName.Size = new System.Drawing.Size(358, 22);
            this.TxtProfileName.TabIndex = 1;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(13, 22);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(49, 17);
            this.label6.TabIndex = 0;
            this.label6.Text = "Name:";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.CmbProfileViewBandSet);
            this.groupBox4.Controls.Add(this.label2);
            this.groupBox4.Controls.Add(this.CmbProfileViewStyle);
            this.groupBox4.Controls.Add(this.label7);
            this.groupBox4.Controls.Add(this.TxtProfileViewName);
            this.groupBox4.Controls.Add(this.label8);
            this.groupBox4.Location = new System.Drawing.Point(12, 490);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(389, 179);
            this.groupBox4.TabIndex = 4;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Profile View Info";
            // 
            // CmbProfileViewStyle
            // 
            this.CmbProfileViewStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbProfileViewStyle.FormattingEnabled = true;
            this.CmbProfileViewStyle.Location = new System.Drawing.Point(16, 92);
            this.CmbProfileViewStyle.Name = "CmbProfileViewStyle";
            this.CmbProfileViewStyle.Size = new System.Drawing.Size(358, 24);
            this.CmbProfileViewStyle.Sorted = true;
            this.CmbProfileViewStyle.TabIndex = 3;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(13, 72);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(43, 17);
            this.label7.TabIndex = 2;
            this.label7.Text = "Style:";
            // 
            // TxtProfileViewName
            // 
            this.TxtProfileViewName.Location = new System.Drawing.Point(16, 42);
            this.TxtProfileViewName.Name = "TxtProfileViewName";
            this.TxtProfileViewName.Size = new System.Drawing.Size(358, 22);
            this.TxtProfileViewName.TabIndex = 1;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(13, 22);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(49, 17);
            this.label8.TabIndex = 0;
            this.label8.Text = "Name:";
            // 
            // BtnOK
            // 
            this.BtnOK.Location = new System.Drawing.Point(245, 682);
            this.BtnOK.Name = "BtnOK";
            this.BtnOK.Size = new System.Drawing.Size(75, 23);
            this.BtnOK.TabIndex = 5;
            this.BtnOK.Text = "OK";
            this.BtnOK.UseVisualStyleBackColor = true;
            this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
            // 
            // BtnCancel
            // 
            this.BtnCancel.Location = new System.Drawing.Point(326, 682);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(75, 23);
            this.BtnCancel.TabIndex = 6;
            this.BtnCancel.Text = "Cancel";
            this.BtnCancel.UseVisualStyleBackColor = true;
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // LblLength
            // 
            this.LblLength.AutoSize = true;
            this.LblLength.Location = new System.Drawing.Point(285, 62);
            this.LblLength.Name = "LblLength";
            this.LblLength.Size = new System.Drawing.Size(16, 17);
            this.LblLength.TabIndex = 4;
            this.LblLength.Text = "0";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(201, 62);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(78, 17);
            this.label10.TabIndex = 3;
            this.label10.Text = "2D Length:";
            // 
            // CmbProfileLabelSet
            // 
            this.CmbProfileLabelSet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbProfileLabelSet.FormattingEnabled = true;
            this.CmbProfileLabelSet.Location = new System.Drawing.Point(16, 143);
            this.CmbProfileLabelSet.Name = "CmbProfileLabelSet";
            this.CmbProfileLabelSet.Size = new System.Drawing.Size(358, 24);
            this.CmbProfileLabelSet.Sorted = true;
            this.CmbProfileLabelSet.TabIndex = 5;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(13, 123);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(116, 17);
            this.label11.TabIndex = 4;
            this.label11.Text = "Profile Label Set:";
            // 
            // CmbAlignmentLabelSet
            // 
            this.CmbAlignmentLabelSet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbAlignmentLabelSet.FormattingEnabled = true;
            this.CmbAlignmentLabelSet.Location = new System.Drawing.Point(16, 143);
            this.CmbAlignmentLabelSet.Name = "CmbAlignmentLabelSet";
            this.CmbAlignmentLabelSet.Size = new System.Drawing.Size(358, 24);
            this.CmbAlignmentLabelSet.Sorted = true;
            this.CmbAlignmentLabelSet.TabIndex = 5;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(13, 123);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(134, 17);
            this.label12.TabIndex = 4;
            this.label12.Text = "Alignment Label Set";
            // 
            // CmbProfileViewBandSet
            // 
            this.CmbProfileViewBandSet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbProfileViewBandSet.FormattingEnabled = true;
            this.CmbProfileViewBandSet.Location = new System.Drawing.Point(16, 143);
            this.CmbProfileViewBandSet.Name = "CmbProfileViewBandSet";
            this.CmbProfileViewBandSet.Size = new System.Drawing.Size(358, 24);
            this.CmbProfileViewBandSet.Sorted = true;
            this.CmbProfileViewBandSet.TabIndex = 5;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 123);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(70, 17);
            this.label2.TabIndex = 4;
            this.label2.Text = "Band Set:";
            // 
            // FrmPlineToProfile
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(413, 717);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.BtnOK);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmPlineToProfile";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Polyline To Profile";
            this.Load += new System.EventHandler(this.FrmPlineToProfile_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label LblVertices;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button BtnSelectPolyline;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox TxtAlignmentName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label LblLength;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.ComboBox CmbAlignmentStyle;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.ComboBox CmbProfileStyle;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox TxtProfileName;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.ComboBox CmbProfileViewStyle;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox TxtProfileViewName;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button BtnOK;
        private System.Windows.Forms.Button BtnCancel;
        private System.Windows.Forms.ComboBox CmbAlignmentLabelSet;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.ComboBox CmbProfileLabelSet;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.ComboBox CmbProfileViewBandSet;
        private System.Windows.Forms.Label label2;
    }
}
