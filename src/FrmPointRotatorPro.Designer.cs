namespace VelveLor
{
    partial class FrmPointRotatorPro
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
            this.BtnSelectPoints = new System.Windows.Forms.Button();
            this.LblSelectedPoints = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.TxtAngle = new System.Windows.Forms.TextBox();
            this.ChkRotateMarkers = new System.Windows.Forms.CheckBox();
            this.ChkRotateLabels = new System.Windows.Forms.CheckBox();
            this.BtnOK = new System.Windows.Forms.Button();
            this.BtnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // BtnSelectPoints
            // 
            this.BtnSelectPoints.Location = new System.Drawing.Point(12, 12);
            this.BtnSelectPoints.Name = "BtnSelectPoints";
            this.BtnSelectPoints.Size = new System.Drawing.Size(160, 29);
            this.BtnSelectPoints.TabIndex = 0;
            this.BtnSelectPoints.Text = "Select Points...";
            this.BtnSelectPoints.UseVisualStyleBackColor = true;
            this.BtnSelectPoints.Click += new System.EventHandler(this.BtnSelectPoints_Click);
            // 
            // LblSelectedPoints
            // 
            this.LblSelectedPoints.AutoSize = true;
            this.LblSelectedPoints.Location = new System.Drawing.Point(184, 16);
            this.LblSelectedPoints.Name = "LblSelectedPoints";
            this.LblSelectedPoints.Size = new System.Drawing.Size(119, 20);
            this.LblSelectedPoints.TabIndex = 1;
            this.LblSelectedPoints.Text = "0 Points selected";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 60);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(124, 20);
            this.label1.TabIndex = 2;
            this.label1.Text = "Angle (degrees):";
            // 
            // TxtAngle
            // 
            this.TxtAngle.Location = new System.Drawing.Point(184, 57);
            this.TxtAngle.Name = "TxtAngle";
            this.TxtAngle.Size = new System.Drawing.Size(120, 27);
            this.TxtAngle.TabIndex = 3;
            this.TxtAngle.Text = "0";
            // 
            // ChkRotateMarkers
            // 
            this.ChkRotateMarkers.AutoSize = true;
            this.ChkRotateMarkers.Checked = true;
            this.ChkRotateMarkers.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChkRotateMarkers.Location = new System.Drawing.Point(16, 100);
            this.ChkRotateMarkers.Name = "ChkRotateMarkers";
            this.ChkRotateMarkers.Size = new System.Drawing.Size(133, 24);
            this.ChkRotateMarkers.TabIndex = 4;
            this.ChkRotateMarkers.Text = "Rotate markers";
            this.ChkRotateMarkers.UseVisualStyleBackColor = true;
            // 
            // ChkRotateLabels
            // 
            this.ChkRotateLabels.AutoSize = true;
            this.ChkRotateLabels.Checked = true;
            this.ChkRotateLabels.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChkRotateLabels.Location = new System.Drawing.Point(184, 100);
            this.ChkRotateLabels.Name = "ChkRotateLabels";
            this.ChkRotateLabels.Size = new System.Drawing.Size(121, 24);
            this.ChkRotateLabels.TabIndex = 5;
            this.ChkRotateLabels.Text = "Rotate labels";
            this.ChkRotateLabels.UseVisualStyleBackColor = true;
            // 
            // BtnOK
            // 
            this.BtnOK.Location = new System.Drawing.Point(132, 144);
            this.BtnOK.Name = "BtnOK";
            this.BtnOK.Size = new System.Drawing.Size(94, 29);
            this.BtnOK.TabIndex = 6;
            this.BtnOK.Text = "OK";
            this.BtnOK.UseVisualStyleBackColor = true;
            this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
            // 
            // BtnCancel
            // 
            this.BtnCancel.Location = new System.Drawing.Point(232, 144);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(94, 29);
            this.BtnCancel.TabIndex = 7;
            this.BtnCancel.Text = "Cancel";
            this.BtnCancel.UseVisualStyleBackColor = true;
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // FrmPointRotatorPro
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(338, 185);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.BtnOK);
            this.Controls.Add(this.ChkRotateLabels);
            this.Controls.Add(this.ChkRotateMarkers);
            this.Controls.Add(this.TxtAngle);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.LblSelectedPoints);
            this.Controls.Add(this.BtnSelectPoints);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmPointRotatorPro";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Point Rotator Pro";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button BtnSelectPoints;
        private System.Windows.Forms.Label LblSelectedPoints;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox TxtAngle;
        private System.Windows.Forms.CheckBox ChkRotateMarkers;
        private System.Windows.Forms.CheckBox ChkRotateLabels;
        private System.Windows.Forms.Button BtnOK;
        private System.Windows.Forms.Button BtnCancel;
    }
}
