namespace VelveLor
{
    partial class FrmRenameStyles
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.TvStyles = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // TvStyles
            // 
            this.TvStyles.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.TvStyles.Location = new System.Drawing.Point(12, 12);
            this.TvStyles.Name = "TvStyles";
            this.TvStyles.Size = new System.Drawing.Size(254, 489);
            this.TvStyles.TabIndex = 0;
            this.TvStyles.LabelEdit = true;
            this.TvStyles.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.TvStyles_BeforeLabelEdit);
            this.TvStyles.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.TvStyles_AfterLabelEdit);
            // 
            // FrmRenameStyles
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(782, 553);
            this.Controls.Add(this.TvStyles);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmRenameStyles";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Rename Styles";
            this.Load += new System.EventHandler(this.FrmRenameStyles_Load);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TreeView TvStyles;
    }
}
