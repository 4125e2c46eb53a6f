namespace VelveLor
{
    partial class FrmEditLegend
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
            this.BtnChange = new System.Windows.Forms.Button();
            this.TxtDBFfile = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.TxtRowNumber = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.LstLegend = new System.Windows.Forms.ListView();
            this.ColColumns = new System.Windows.Forms.ColumnHeader();
            this.ColValues = new System.Windows.Forms.ColumnHeader();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.BtnDelete = new System.Windows.Forms.Button();
            this.BtnCopy = new System.Windows.Forms.Button();
            this.BtnNew = new System.Windows.Forms.Button();
            this.BtnLast = new System.Windows.Forms.Button();
            this.BtnPrevious = new System.Windows.Forms.Button();
            this.BtnNext = new System.Windows.Forms.Button();
            this.BtnFirst = new System.Windows.Forms.Button();
            this.BtnOK = new System.Windows.Forms.Button();
            this.BtnCancel = new System.Windows.Forms.Button();
            this.TxtEdit = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.LblRows = new System.Windows.Forms.Label();
            this.BtnNewFile = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            this.BtnChange.Location = new System.Drawing.Point(9, 34);
            this.BtnChange.Margin = new System.Windows.Forms.Padding(2);
            this.BtnChange.Name = "BtnChange";
            this.BtnChange.Size = new System.Drawing.Size(70, 19);
            this.BtnChange.TabIndex = 0;
            this.BtnChange.Text = "Open...";
            this.BtnChange.UseVisualStyleBackColor = true;
            this.BtnChange.Click += new System.EventHandler(this.BtnChange_Click);
            this.TxtDBFfile.Location = new System.Drawing.Point(83, 34);
            this.TxtDBFfile.Margin = new System.Windows.Forms.Padding(2);
            this.TxtDBFfile.Name = "TxtDBFfile";
            this.TxtDBFfile.ReadOnly = true;
            this.TxtDBFfile.Size = new System.Drawing.Size(417, 20);
            this.TxtDBFfile.TabIndex = 1;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 63);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Row Number:";
            this.TxtRowNumber.Location = new System.Drawing.Point(83, 61);
            this.TxtRowNumber.Margin = new System.Windows.Forms.Padding(2);
            this.TxtRowNumber.Name = "TxtRowNumber";
            this.TxtRowNumber.Size = new System.Drawing.Size(48, 20);
            this.TxtRowNumber.TabIndex = 3;
            this.TxtRowNumber.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TxtRowNumber_KeyUp);
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(134, 63);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(16, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "of";
            this.LstLegend.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ColColumns,
            this.ColValues});
            this.LstLegend.FullRowSelect = true;
            this.LstLegend.HideSelection = false;
            this.LstLegend.Location = new System.Drawing.Point(11, 91);
            this.LstLegend.Margin = new System.Windows.Forms.Padding(2);
            this.LstLegend.Name = "LstLegend";
            this.LstLegend.Size = new System.Drawing.Size(404, 181);
            this.LstLegend.TabIndex = 4;
            this.LstLegend.UseCompatibleStateImageBehavior = false;
            this.LstLegend.View = System.Windows.Forms.View.Details;
            this.LstLegend.SelectedIndexChanged += new System.EventHandler(this.LstLegend_SelectedIndexChanged);
            this.ColColumns.Text = "Columns";
            this.ColColumns.Width = 200;
            this.ColValues.Text = "Values";
            this.ColValues.Width = 300;
            this.groupBox1.Controls.Add(this.BtnDelete);
            this.groupBox1.Controls.Add(this.BtnCopy);
            this.groupBox1.Controls.Add(this.BtnNew);
            this.groupBox1.Controls.Add(this.BtnLast);
            this.groupBox1.Controls.Add(this.BtnPrevious);
            this.groupBox1.Controls.Add(this.BtnNext);
            this.groupBox1.Controls.Add(this.BtnFirst);
            this.groupBox1.Location = new System.Drawing.Point(418, 91);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox1.Size = new System.Drawing.Size(81, 189);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Rows";
            this.BtnDelete.Enabled = false;
            this.BtnDelete.Location = new System.Drawing.Point(4, 162);
            this.BtnDelete.Margin = new System.Windows.Forms.Padding(2);
            this.BtnDelete.Name = "BtnDelete";
            this.BtnDelete.Size = new System.Drawing.Size(70, 19);
            this.BtnDelete.TabIndex = 6;
            this.BtnDelete.Text = "Delete";
            this.BtnDelete.UseVisualStyleBackColor = true;
            this.BtnDelete.Click += new System.EventHandler(this.BtnDelete_Click);
            this.BtnCopy.Enabled = false;
            this.BtnCopy.Location = new System.Drawing.Point(4, 138);
            this.BtnCopy.Margin = new System.Windows.Forms.Padding(2);
            this.BtnCopy.Name = "BtnCopy";
            this.BtnCopy.Size = new System.Drawing.Size(70, 19);
            this.BtnCopy.TabIndex = 5;
            this.BtnCopy.Text = "Copy";
            this.BtnCopy.UseVisualStyleBackColor = true;
            this.BtnCopy.Click += new System.EventHandler(this.BtnCopy_Click);
            this.BtnNew.Enabled = false;
            this.BtnNew.Location = new System.Drawing.Point(4, 115);
            this.BtnNew.Margin = new System.Windows.Forms.Padding(2);
            this.BtnNew.Name = "BtnNew";
            this.BtnNew.Size = new System.Drawing.Size(70, 19);
            this.BtnNew.TabIndex = 4;
            this.BtnNew.Text = "New";
            this.BtnNew.UseVisualStyleBackColor = true;
            this.BtnNew.Click += new System.EventHandler(this.BtnNew_Click);
            this.BtnLast.Enabled = false;
            this.BtnLast.Location = new System.Drawing.Point(4, 91);
            this.BtnLast.Margin = new System.Windows.Forms.Padding(2);
            this.BtnLast.Name = "BtnLast";
            this.BtnLast.Size = new System.Drawing.Size(70, 19);
            this.BtnLast.TabIndex = 3;
            this.BtnLast.Text = "Last";
            this.BtnLast.UseVisualStyleBackColor = true;
            this.BtnLast.Click += new System.EventHandler(this.BtnLast_Click);
            this.BtnPrevious.Enabled = false;
            this.BtnPrevious.Location = new System.Drawing.Point(4, 67);
            this.BtnPrevious.Margin = new System.Windows.Forms.Padding(2);
            this.BtnPrevious.Name = "BtnPrevious";
            this.BtnPrevious.Size = new System.Drawing.Size(70, 19);
            this.BtnPrevious.TabIndex = 2;
            this.BtnPrevious.Text = "Previous";
            this.BtnPrevious.UseVisualStyleBackColor = true;
            this.BtnPrevious.Click += new System.EventHandler(this.BtnPrevious_Click);
            this.BtnNext.Enabled = false;
            this.BtnNext.Location = new System.Drawing.Point(4, 44);
            this.BtnNext.Margin = new System.Windows.Forms.Padding(2);
            this.BtnNext.Name = "BtnNext";
            this.BtnNext.Size = new System.Drawing.Size(70, 19);
            this.BtnNext.TabIndex = 1;
            this.BtnNext.Text = "Next";
            this.BtnNext.UseVisualStyleBackColor = true;
            this.BtnNext.Click += new System.EventHandler(this.BtnNext_Click);
            this.BtnFirst.Enabled = false;
            this.BtnFirst.Location = new System.Drawing.Point(4, 20);
            this.BtnFirst.Margin = new System.Windows.Forms.Padding(2);
            this.BtnFirst.Name = "BtnFirst";
            this.BtnFirst.Size = new System.Drawing.Size(70, 19);
            this.BtnFirst.TabIndex = 0;
            this.BtnFirst.Text = "First";
            this.BtnFirst.UseVisualStyleBackColor = true;
            this.BtnFirst.Click += new System.EventHandler(this.BtnFirst_Click);
            this.BtnOK.Location = new System.Drawing.Point(208, 307);
            this.BtnOK.Margin = new System.Windows.Forms.Padding(2);
            this.BtnOK.Name = "BtnOK";
            this.BtnOK.Size = new System.Drawing.Size(56, 19);
            this.BtnOK.TabIndex = 7;
            this.BtnOK.Text = "OK";
            this.BtnOK.UseVisualStyleBackColor = true;
            this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
            this.BtnCancel.Location = new System.Drawing.Point(269, 307);
            this.BtnCancel.Margin = new System.Windows.Forms.Padding(2);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(56, 19);
            this.BtnCancel.TabIndex = 8;
            this.BtnCancel.Text = "Cancel";
            this.BtnCancel.UseVisualStyleBackColor = true;
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            this.TxtEdit.Location = new System.Drawing.Point(40, 281);
            this.TxtEdit.Margin = new System.Windows.Forms.Padding(2);
            this.TxtEdit.Name = "TxtEdit";
            this.TxtEdit.Size = new System.Drawing.Size(374, 20);
            this.TxtEdit.TabIndex = 6;
            this.TxtEdit.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TxtEdit_KeyUp);
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(9, 283);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(28, 13);
            this.label3.TabIndex = 9;
            this.label3.Text = "Edit:";
            this.LblRows.AutoSize = true;
            this.LblRows.Location = new System.Drawing.Point(154, 63);
            this.LblRows.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.LblRows.Name = "LblRows";
            this.LblRows.Size = new System.Drawing.Size(13, 13);
            this.LblRows.TabIndex = 11;
            this.LblRows.Text = "0";
            this.BtnNewFile.Location = new System.Drawing.Point(9, 11);
            this.BtnNewFile.Margin = new System.Windows.Forms.Padding(2);
            this.BtnNewFile.Name = "BtnNewFile";
            this.BtnNewFile.Size = new System.Drawing.Size(70, 19);
            this.BtnNewFile.TabIndex = 12;
            this.BtnNewFile.Text = "New...";
            this.BtnNewFile.UseVisualStyleBackColor = true;
            this.BtnNewFile.Click += new System.EventHandler(this.BtnNewFile_Click);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(510, 336);
            this.Controls.Add(this.BtnNewFile);
            this.Controls.Add(this.LblRows);
            this.Controls.Add(this.TxtEdit);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.BtnOK);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.LstLegend);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.TxtRowNumber);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.TxtDBFfile);
            this.Controls.Add(this.BtnChange);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmEditLegend";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit Legend File";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.Button BtnChange;
        private System.Windows.Forms.TextBox TxtDBFfile;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox TxtRowNumber;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ListView LstLegend;
        private System.Windows.Forms.ColumnHeader ColColumns;
        private System.Windows.Forms.ColumnHeader ColValues;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button BtnDelete;
        private System.Windows.Forms.Button BtnCopy;
        private System.Windows.Forms.Button BtnNew;
        private System.Windows.Forms.Button BtnLast;
        private System.Windows.Forms.Button BtnPrevious;
        private System.Windows.Forms.Button BtnNext;
        private System.Windows.Forms.Button BtnFirst;
        private System.Windows.Forms.Button BtnOK;
        private System.Windows.Forms.Button BtnCancel;
        private System.Windows.Forms.TextBox TxtEdit;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label LblRows;
        private System.Windows.Forms.Button BtnNewFile;
    }
}
