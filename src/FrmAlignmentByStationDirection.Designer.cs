namespace VelveLor
{
    partial class FrmAlignmentByStationDirection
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
            this.BtnSelectObjects = new System.Windows.Forms.Button();
            this.LblSelectedObjects = new System.Windows.Forms.Label();
            this.BtnOK = new System.Windows.Forms.Button();
            this.BtnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "Alignment:";
            // 
            // CmbAlignment
            // 
            this.CmbAlignment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbAlignment.FormattingEnabled = true;
            this.CmbAlignment.Location = new System.Drawing.Point(110, 12);
            this.CmbAlignment.Name = "CmbAlignment";
            this.CmbAlignment.Size = new System.Drawing.Size(290, 28);
            this.CmbAlignment.TabIndex = 1;
            // 
            // BtnSelectObjects
            // 
            this.BtnSelectObjects.Location = new System.Drawing.Point(12, 56);
            this.BtnSelectObjects.Name = "BtnSelectObjects";
            this.BtnSelectObjects.Size = new System.Drawing.Size(230, 29);
            this.BtnSelectObjects.TabIndex = 2;
            this.BtnSelectObjects.Text = "Select Texts, Blocks, Points...";
            this.BtnSelectObjects.UseVisualStyleBackColor = true;
            this.BtnSelectObjects.Click += new System.EventHandler(this.BtnSelectObjects_Click);
            // 
            // LblSelectedObjects
            // 
            this.LblSelectedObjects.AutoSize = true;
            this.LblSelectedObjects.Location = new System.Drawing.Point(250, 60);
            this.LblSelectedObjects.Name = "LblSelectedObjects";
            this.LblSelectedObjects.Size = new System.Drawing.Size(132, 20);
            this.LblSelectedObjects.TabIndex = 3;
            this.LblSelectedObjects.Text = "0 objects selected";
            // 
            // BtnOK
            // 
            this.BtnOK.Location = new System.Drawing.Point(206, 104);
            this.BtnOK.Name = "BtnOK";
            this.BtnOK.Size = new System.Drawing.Size(94, 29);
            this.BtnOK.TabIndex = 4;
            this.BtnOK.Text = "OK";
            this.BtnOK.UseVisualStyleBackColor = true;
            this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
            // 
            // BtnCancel
            // 
            this.BtnCancel.Location = new System.Drawing.Point(306, 104);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(94, 29);
            this.BtnCancel.TabIndex = 5;
            this.BtnCancel.Text = "Cancel";
            this.BtnCancel.UseVisualStyleBackColor = true;
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // FrmAlignmentByStationDirection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(412, 145);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.BtnOK);
            this.Controls.Add(this.LblSelectedObjects);
            this.Controls.Add(this.BtnSelectObjects);
            this.Controls.Add(this.CmbAlignment);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmAlignmentByStationDirection";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Align by Station Direction";
            this.Load += new System.EventHandler(this.FrmAlignmentByStationDirection_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox CmbAlignment;
        private System.Windows.Forms.Button BtnSelectObjects;
        private System.Windows.Forms.Label LblSelectedObjects;
        private System.Windows.Forms.Button BtnOK;
        private System.Windows.Forms.Button BtnCancel;
    }
}
