namespace VelveLor
{
    using System.Drawing;
    using System.Windows.Forms;

    partial class FrmPipeInterference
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
            this.lbx_networks = new System.Windows.Forms.ListBox();
            this.btn_selectAll = new System.Windows.Forms.Button();
            this.btn_deselectAll = new System.Windows.Forms.Button();
            this.btn_execute = new System.Windows.Forms.Button();
            this.btn_close = new System.Windows.Forms.Button();
            this.chk_SameNetwork = new System.Windows.Forms.CheckBox();
            this.txt_ClearanceDistance = new System.Windows.Forms.TextBox();
            this.lbl_ClearanceDistance = new System.Windows.Forms.Label();
            this.lbl_pipeCount = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();

            // lbx_networks
            this.lbx_networks.FormattingEnabled = true;
            this.lbx_networks.Location = new System.Drawing.Point(15, 58);
            this.lbx_networks.Name = "lbx_networks";
            this.lbx_networks.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbx_networks.Size = new System.Drawing.Size(150, 200);
            this.lbx_networks.TabIndex = 0;
            this.lbx_networks.SelectedIndexChanged += new System.EventHandler(this.lbx_networks_SelectedIndexChanged);

            // btn_selectAll
            this.btn_selectAll.Location = new System.Drawing.Point(15, 265);
            this.btn_selectAll.Name = "btn_selectAll";
            this.btn_selectAll.Size = new System.Drawing.Size(70, 24);
            this.btn_selectAll.TabIndex = 1;
            this.btn_selectAll.Text = "All";
            this.btn_selectAll.UseVisualStyleBackColor = true;
            this.btn_selectAll.Click += new System.EventHandler(this.btn_selectAll_Click);

            // btn_deselectAll
            this.btn_deselectAll.Location = new System.Drawing.Point(90, 265);
            this.btn_deselectAll.Name = "btn_deselectAll";
            this.btn_deselectAll.Size = new System.Drawing.Size(75, 24);
            this.btn_deselectAll.TabIndex = 2;
            this.btn_deselectAll.Text = "None";
            this.btn_deselectAll.UseVisualStyleBackColor = true;
            this.btn_deselectAll.Click += new System.EventHandler(this.btn_deselectAll_Click);

            // chk_SameNetwork
            this.chk_SameNetwork.AutoSize = true;
            this.chk_SameNetwork.Location = new System.Drawing.Point(181, 88);
            this.chk_SameNetwork.Name = "chk_SameNetwork";
            this.chk_SameNetwork.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chk_SameNetwork.Size = new System.Drawing.Size(263, 24);
            this.chk_SameNetwork.TabIndex = 3;
            this.chk_SameNetwork.Text = "Analyze Pipes of the Same Network";
            this.chk_SameNetwork.UseVisualStyleBackColor = true;

            // txt_ClearanceDistance
            this.txt_ClearanceDistance.Location = new System.Drawing.Point(333, 55);
            this.txt_ClearanceDistance.Name = "txt_ClearanceDistance";
            this.txt_ClearanceDistance.Size = new System.Drawing.Size(111, 27);
            this.txt_ClearanceDistance.TabIndex = 4;

            // lbl_ClearanceDistance
            this.lbl_ClearanceDistance.AutoSize = true;
            this.lbl_ClearanceDistance.Location = new System.Drawing.Point(181, 58);
            this.lbl_ClearanceDistance.Name = "lbl_ClearanceDistance";
            this.lbl_ClearanceDistance.Size = new System.Drawing.Size(135, 20);
            this.lbl_ClearanceDistance.TabIndex = 5;
            this.lbl_ClearanceDistance.Text = "Clearance Distance";

            // lbl_pipeCount
            this.lbl_pipeCount.AutoSize = false;
            this.lbl_pipeCount.Location = new System.Drawing.Point(181, 122);
            this.lbl_pipeCount.Name = "lbl_pipeCount";
            this.lbl_pipeCount.Size = new System.Drawing.Size(263, 20);
            this.lbl_pipeCount.TabIndex = 6;
            this.lbl_pipeCount.Text = "Select one or more networks";
            this.lbl_pipeCount.ForeColor = System.Drawing.Color.DimGray;

            // btn_execute
            this.btn_execute.Location = new System.Drawing.Point(181, 260);
            this.btn_execute.Name = "btn_execute";
            this.btn_execute.Size = new System.Drawing.Size(135, 29);
            this.btn_execute.TabIndex = 7;
            this.btn_execute.Text = "Find Collisions";
            this.btn_execute.UseVisualStyleBackColor = true;
            this.btn_execute.Click += new System.EventHandler(this.btn_execute_Click);

            // btn_close
            this.btn_close.Location = new System.Drawing.Point(333, 260);
            this.btn_close.Name = "btn_close";
            this.btn_close.Size = new System.Drawing.Size(117, 29);
            this.btn_close.TabIndex = 8;
            this.btn_close.Text = "Close";
            this.btn_close.UseVisualStyleBackColor = true;
            this.btn_close.Click += new System.EventHandler(this.btn_close_Click);

            // label1
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 20);
            this.label1.TabIndex = 9;
            this.label1.Text = "Pipe Networks";

            // groupBox1
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.lbx_networks);
            this.groupBox1.Controls.Add(this.btn_selectAll);
            this.groupBox1.Controls.Add(this.btn_deselectAll);
            this.groupBox1.Controls.Add(this.chk_SameNetwork);
            this.groupBox1.Controls.Add(this.lbl_ClearanceDistance);
            this.groupBox1.Controls.Add(this.txt_ClearanceDistance);
            this.groupBox1.Controls.Add(this.lbl_pipeCount);
            this.groupBox1.Controls.Add(this.btn_execute);
            this.groupBox1.Controls.Add(this.btn_close);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(462, 305);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;

            // FrmPipeInterference
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(486, 329);
            this.Controls.Add(this.groupBox1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmPipeInterference";
            this.Text = "Pipe Interference";
            this.Load += new System.EventHandler(this.FrmPipeInterference_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.ListBox lbx_networks;
        private System.Windows.Forms.Button btn_selectAll;
        private System.Windows.Forms.Button btn_deselectAll;
        private System.Windows.Forms.Button btn_execute;
        private System.Windows.Forms.Button btn_close;
        private System.Windows.Forms.CheckBox chk_SameNetwork;
        private System.Windows.Forms.TextBox txt_ClearanceDistance;
        private System.Windows.Forms.Label lbl_ClearanceDistance;
        private System.Windows.Forms.Label lbl_pipeCount;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
    }
}
