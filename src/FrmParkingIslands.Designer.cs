namespace VelveLor
{
    partial class FrmParkingIslands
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
            this.CmbSurface = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.TxtGutterOffset = new System.Windows.Forms.TextBox();
            this.TxtGutterVertical = new System.Windows.Forms.TextBox();
            this.TxtGutterLayer = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.TxtCurbFaceOffset = new System.Windows.Forms.TextBox();
            this.TxtCurbFaceVertical = new System.Windows.Forms.TextBox();
            this.TxtCurbFaceLayer = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.TxtBackOfCurbOffset = new System.Windows.Forms.TextBox();
            this.TxtBackOfCurbVertical = new System.Windows.Forms.TextBox();
            this.TxtBackOfCurbLayer = new System.Windows.Forms.TextBox();
            this.ChkAddCurbToSurface = new System.Windows.Forms.CheckBox();
            this.ChkCreateEdgeOfPavement = new System.Windows.Forms.CheckBox();
            this.BtnOK = new System.Windows.Forms.Button();
            this.BtnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 16);
            this.label1.Size = new System.Drawing.Size(65, 20);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "Surface:";
            // 
            // CmbSurface
            // 
            this.CmbSurface.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbSurface.FormattingEnabled = true;
            this.CmbSurface.Location = new System.Drawing.Point(130, 12);
            this.CmbSurface.Size = new System.Drawing.Size(330, 28);
            this.CmbSurface.Name = "CmbSurface";
            this.CmbSurface.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(130, 56);
            this.label2.Size = new System.Drawing.Size(100, 20);
            this.label2.Name = "label2";
            this.label2.TabIndex = 2;
            this.label2.Text = "Offset";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(240, 56);
            this.label3.Size = new System.Drawing.Size(100, 20);
            this.label3.Name = "label3";
            this.label3.TabIndex = 3;
            this.label3.Text = "Vertical distance";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(350, 56);
            this.label4.Size = new System.Drawing.Size(100, 20);
            this.label4.Name = "label4";
            this.label4.TabIndex = 4;
            this.label4.Text = "Layer";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 87);
            this.label5.Size = new System.Drawing.Size(100, 20);
            this.label5.Name = "label5";
            this.label5.TabIndex = 5;
            this.label5.Text = "Gutter:";
            // 
            // TxtGutterOffset
            // 
            this.TxtGutterOffset.Location = new System.Drawing.Point(130, 84);
            this.TxtGutterOffset.Size = new System.Drawing.Size(100, 27);
            this.TxtGutterOffset.Name = "TxtGutterOffset";
            this.TxtGutterOffset.TabIndex = 6;
            // 
            // TxtGutterVertical
            // 
            this.TxtGutterVertical.Location = new System.Drawing.Point(240, 84);
            this.TxtGutterVertical.Size = new System.Drawing.Size(100, 27);
            this.TxtGutterVertical.Name = "TxtGutterVertical";
            this.TxtGutterVertical.TabIndex = 7;
            // 
            // TxtGutterLayer
            // 
            this.TxtGutterLayer.Location = new System.Drawing.Point(350, 84);
            this.TxtGutterLayer.Size = new System.Drawing.Size(160, 27);
            this.TxtGutterLayer.Name = "TxtGutterLayer";
            this.TxtGutterLayer.TabIndex = 8;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 123);
            this.label6.Size = new System.Drawing.Size(100, 20);
            this.label6.Name = "label6";
            this.label6.TabIndex = 9;
            this.label6.Text = "Curb face:";
            // 
            // TxtCurbFaceOffset
            // 
            this.TxtCurbFaceOffset.Location = new System.Drawing.Point(130, 120);
            this.TxtCurbFaceOffset.Size = new System.Drawing.Size(100, 27);
            this.TxtCurbFaceOffset.Name = "TxtCurbFaceOffset";
            this.TxtCurbFaceOffset.TabIndex = 10;
            // 
            // TxtCurbFaceVertical
            // 
            this.TxtCurbFaceVertical.Location = new System.Drawing.Point(240, 120);
            this.TxtCurbFaceVertical.Size = new System.Drawing.Size(100, 27);
            this.TxtCurbFaceVertical.Name = "TxtCurbFaceVertical";
            this.TxtCurbFaceVertical.TabIndex = 11;
            // 
            // TxtCurbFaceLayer
            // 
            this.TxtCurbFaceLayer.Location = new System.Drawing.Point(350, 120);
            this.TxtCurbFaceLayer.Size = new System.Drawing.Size(160, 27);
            this.TxtCurbFaceLayer.Name = "TxtCurbFaceLayer";
            this.TxtCurbFaceLayer.TabIndex = 12;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(12, 159);
            this.label7.Size = new System.Drawing.Size(100, 20);
            this.label7.Name = "label7";
            this.label7.TabIndex = 13;
            this.label7.Text = "Back of curb:";
            // 
            // TxtBackOfCurbOffset
            // 
            this.TxtBackOfCurbOffset.Location = new System.Drawing.Point(130, 156);
            this.TxtBackOfCurbOffset.Size = new System.Drawing.Size(100, 27);
            this.TxtBackOfCurbOffset.Name = "TxtBackOfCurbOffset";
            this.TxtBackOfCurbOffset.TabIndex = 14;
            // 
            // TxtBackOfCurbVertical
            // 
            this.TxtBackOfCurbVertical.Location = new System.Drawing.Point(240, 156);
            this.TxtBackOfCurbVertical.Size = new System.Drawing.Size(100, 27);
            this.TxtBackOfCurbVertical.Name = "TxtBackOfCurbVertical";
            this.TxtBackOfCurbVertical.TabIndex = 15;
            // 
            // TxtBackOfCurbLayer
            // 
            this.TxtBackOfCurbLayer.Location = new System.Drawing.Point(350, 156);
            this.TxtBackOfCurbLayer.Size = new System.Drawing.Size(160, 27);
            this.TxtBackOfCurbLayer.Name = "TxtBackOfCurbLayer";
            this.TxtBackOfCurbLayer.TabIndex = 16;
            // 
            // ChkAddCurbToSurface
            // 
            this.ChkAddCurbToSurface.AutoSize = true;
            this.ChkAddCurbToSurface.Location = new System.Drawing.Point(16, 200);
            this.ChkAddCurbToSurface.Size = new System.Drawing.Size(190, 24);
            this.ChkAddCurbToSurface.Name = "ChkAddCurbToSurface";
            this.ChkAddCurbToSurface.TabIndex = 17;
            this.ChkAddCurbToSurface.Text = "Add curb to surface";
            this.ChkAddCurbToSurface.UseVisualStyleBackColor = true;
            // 
            // ChkCreateEdgeOfPavement
            // 
            this.ChkCreateEdgeOfPavement.AutoSize = true;
            this.ChkCreateEdgeOfPavement.Location = new System.Drawing.Point(240, 200);
            this.ChkCreateEdgeOfPavement.Size = new System.Drawing.Size(210, 24);
            this.ChkCreateEdgeOfPavement.Name = "ChkCreateEdgeOfPavement";
            this.ChkCreateEdgeOfPavement.TabIndex = 18;
            this.ChkCreateEdgeOfPavement.Text = "Create edge of pavement";
            this.ChkCreateEdgeOfPavement.UseVisualStyleBackColor = true;
            // 
            // BtnOK
            // 
            this.BtnOK.Location = new System.Drawing.Point(316, 240);
            this.BtnOK.Size = new System.Drawing.Size(94, 29);
            this.BtnOK.Name = "BtnOK";
            this.BtnOK.TabIndex = 19;
            this.BtnOK.Text = "OK";
            this.BtnOK.UseVisualStyleBackColor = true;
            this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
            // 
            // BtnCancel
            // 
            this.BtnCancel.Location = new System.Drawing.Point(416, 240);
            this.BtnCancel.Size = new System.Drawing.Size(94, 29);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.TabIndex = 20;
            this.BtnCancel.Text = "Cancel";
            this.BtnCancel.UseVisualStyleBackColor = true;
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // FrmParkingIslands
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(522, 281);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.BtnOK);
            this.Controls.Add(this.ChkCreateEdgeOfPavement);
            this.Controls.Add(this.ChkAddCurbToSurface);
            this.Controls.Add(this.TxtBackOfCurbLayer);
            this.Controls.Add(this.TxtBackOfCurbVertical);
            this.Controls.Add(this.TxtBackOfCurbOffset);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.TxtCurbFaceLayer);
            this.Controls.Add(this.TxtCurbFaceVertical);
            this.Controls.Add(this.TxtCurbFaceOffset);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.TxtGutterLayer);
            this.Controls.Add(this.TxtGutterVertical);
            this.Controls.Add(this.TxtGutterOffset);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.CmbSurface);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmParkingIslands";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Parking Islands";
            this.Load += new System.EventHandler(this.FrmParkingIslands_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox CmbSurface;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox TxtGutterOffset;
        private System.Windows.Forms.TextBox TxtGutterVertical;
        private System.Windows.Forms.TextBox TxtGutterLayer;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox TxtCurbFaceOffset;
        private System.Windows.Forms.TextBox TxtCurbFaceVertical;
        private System.Windows.Forms.TextBox TxtCurbFaceLayer;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox TxtBackOfCurbOffset;
        private System.Windows.Forms.TextBox TxtBackOfCurbVertical;
        private System.Windows.Forms.TextBox TxtBackOfCurbLayer;
        private System.Windows.Forms.CheckBox ChkAddCurbToSurface;
        private System.Windows.Forms.CheckBox ChkCreateEdgeOfPavement;
        private System.Windows.Forms.Button BtnOK;
        private System.Windows.Forms.Button BtnCancel;
    }
}
