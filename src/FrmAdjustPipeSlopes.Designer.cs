namespace VelveLor
{
    partial class FrmAdjustPipeSlopes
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
            this.LblPipeCount = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.TxtSlope = new System.Windows.Forms.TextBox();
            this.OptHoldStart = new System.Windows.Forms.RadioButton();
            this.OptHoldEnd = new System.Windows.Forms.RadioButton();
            this.BtnOK = new System.Windows.Forms.Button();
            this.BtnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // LblPipeCount
            // 
            this.LblPipeCount.AutoSize = true;
            this.LblPipeCount.Location = new System.Drawing.Point(12, 12);
            this.LblPipeCount.Name = "LblPipeCount";
            this.LblPipeCount.Size = new System.Drawing.Size(120, 20);
            this.LblPipeCount.TabIndex = 0;
            this.LblPipeCount.Text = "0 pipes selected";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 48);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(170, 20);
            this.label1.TabIndex = 1;
            this.label1.Text = "Slope, start to end (%):";
            // 
            // TxtSlope
            // 
            this.TxtSlope.Location = new System.Drawing.Point(190, 45);
            this.TxtSlope.Name = "TxtSlope";
            this.TxtSlope.Size = new System.Drawing.Size(100, 27);
            this.TxtSlope.TabIndex = 2;
            this.TxtSlope.Text = "-1";
            // 
            // OptHoldStart
            // 
            this.OptHoldStart.AutoSize = true;
            this.OptHoldStart.Checked = true;
            this.OptHoldStart.Location = new System.Drawing.Point(16, 86);
            this.OptHoldStart.Name = "OptHoldStart";
            this.OptHoldStart.Size = new System.Drawing.Size(130, 24);
            this.OptHoldStart.TabIndex = 3;
            this.OptHoldStart.TabStop = true;
            this.OptHoldStart.Text = "Hold start point";
            this.OptHoldStart.UseVisualStyleBackColor = true;
            // 
            // OptHoldEnd
            // 
            this.OptHoldEnd.AutoSize = true;
            this.OptHoldEnd.Location = new System.Drawing.Point(190, 86);
            this.OptHoldEnd.Name = "OptHoldEnd";
            this.OptHoldEnd.Size = new System.Drawing.Size(124, 24);
            this.OptHoldEnd.TabIndex = 4;
            this.OptHoldEnd.Text = "Hold end point";
            this.OptHoldEnd.UseVisualStyleBackColor = true;
            // 
            // BtnOK
            // 
            this.BtnOK.Location = new System.Drawing.Point(128, 126);
            this.BtnOK.Name = "BtnOK";
            this.BtnOK.Size = new System.Drawing.Size(94, 29);
            this.BtnOK.TabIndex = 5;
            this.BtnOK.Text = "OK";
            this.BtnOK.UseVisualStyleBackColor = true;
            this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
            // 
            // BtnCancel
            // 
            this.BtnCancel.Location = new System.Drawing.Point(228, 126);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(94, 29);
            this.BtnCancel.TabIndex = 6;
            this.BtnCancel.Text = "Cancel";
            this.BtnCancel.UseVisualStyleBackColor = true;
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // FrmAdjustPipeSlopes
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(334, 167);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.BtnOK);
            this.Controls.Add(this.OptHoldEnd);
            this.Controls.Add(this.OptHoldStart);
            this.Controls.Add(this.TxtSlope);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.LblPipeCount);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmAdjustPipeSlopes";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Adjust Pipe Slopes";
            this.Load += new System.EventHandler(this.FrmAdjustPipeSlopes_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label LblPipeCount;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox TxtSlope;
        private System.Windows.Forms.RadioButton OptHoldStart;
        private System.Windows.Forms.RadioButton OptHoldEnd;
        private System.Windows.Forms.Button BtnOK;
        private System.Windows.Forms.Button BtnCancel;
    }
}
