using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace VelveLor
{
    public class FrmCarlsonLevelRunConvert : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox TxtCarlson;
        private System.Windows.Forms.Button BtnBrowseCarlson;
        private System.Windows.Forms.Button BtnBrowseOutput;
        private System.Windows.Forms.TextBox TxtOutput;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button BtnConvert;
        private System.Windows.Forms.Button BtnCancel;
        public FrmCarlsonLevelRunConvert()
        {
            InitializeComponent();
        }
        private void BtnBrowseCarlson_Click(object sender, EventArgs e)
        {
            OpenFileDialog OFD = new OpenFileDialog();
            OFD.Filter = "Carlson Level Files (*.trv)|*.trv";
            if (OFD.ShowDialog() == DialogResult.OK) TxtCarlson.Text = OFD.FileName;
        }
        private void BtnBrowseOutput_Click(object sender, EventArgs e)
        {
            SaveFileDialog SFD = new SaveFileDialog();
            SFD.Filter = "Comma Separated File (*.csv)|*.csv";
            SFD.OverwritePrompt = true;
            if (SFD.ShowDialog() == DialogResult.OK) TxtOutput.Text = SFD.FileName;
        }
        private void BtnConvert_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(TxtCarlson.Text))
            {
                MessageBox.Show("Please select a path for carlson file", "select path", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (string.IsNullOrEmpty(TxtOutput.Text))
            {
                MessageBox.Show("Please select a path for output file", "select path", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            FileInfo trvFile = new FileInfo(TxtCarlson.Text);

            if (!(trvFile.Exists))
            {
                MessageBox.Show("Please select a level run file.");
                return;
            }
            if (TxtOutput.TextLength == 0)
            {
                MessageBox.Show("Please specify an output file.");
                return;
            }


            StreamWriter CSV = new StreamWriter(TxtOutput.Text);
            CSV.WriteLine("PLUS,HI,MINUS,ELEV,DESC");
            StreamReader TRV = new StreamReader(TxtCarlson.Text);
            string HEADER = TRV.ReadLine();
            if (string.IsNullOrWhiteSpace(HEADER))
            {
                TRV.Close();
                CSV.Close();
                return;
            }

            char delimiter = DetectDelimiter(HEADER);
            double ELEV = 0;
            double BACK = 0;
            double FORE = 0;
            double MINUS = 0;
            string DESC = "";
            string PREV = "";
            string LINE = "";
            try
            {
                while (!(TRV.EndOfStream))
                {
                    LINE = TRV.ReadLine();
                    if (LINE.StartsWith("BM"))
                    {
                        if (PREV == "FS") CSV.WriteLine(",," + MINUS.ToString() + "," + BACK.ToString() + "," + DESC);
                        string[] FIELDS = LINE.Split(delimiter);
                        DESC = FIELDS[1].Substring(2);
                        BACK = Convert.ToDouble(FIELDS[2].Substring(2));
                        PREV = "BM";
                    }
                    else if (LINE.StartsWith("BS"))
                    {
                        PREV = "BS";
                        string[] FIELDS = LINE.Split(delimiter);
                        DESC = FIELDS[1].Substring(2);
                        FORE = Convert.ToDouble(FIELDS[2].Substring(2));
                        ELEV = BACK + FORE;
                        CSV.WriteLine(FORE.ToString() + "," + ELEV.ToString() + "," + MINUS.ToString() + "," + BACK.ToString() + "," + DESC);
                    }
                    else if (LINE.StartsWith("FS"))
                    {
                        PREV = "FS";
                        string[] FIELDS = LINE.Split(delimiter);
                        DESC = FIELDS[1].Substring(2);
                        MINUS = Convert.ToDouble(FIELDS[2].Substring(2));
                        BACK = ELEV - MINUS;
                        ELEV = BACK + FORE;
                    }
                }
                // A run that ends on a foresight has its closing point written here, as a
                // following benchmark would write it.
                if (PREV == "FS") CSV.WriteLine(",," + MINUS.ToString() + "," + BACK.ToString() + "," + DESC);
            }
            catch (Exception ex) when (ex is IndexOutOfRangeException || ex is ArgumentOutOfRangeException || ex is FormatException)
            {
                MessageBox.Show("The level run file has a bad record: " + LINE);
                return;
            }
            finally
            {
                TRV.Close();
                CSV.Close();
            }
            Close();

        }
        char DetectDelimiter(string line)
        {
            char[] candidates = { ',', '|', ';', '#', ' ' };
            return candidates.OrderByDescending(d => line.Count(c => c == d)).FirstOrDefault();
        }
        private void BtnCancel_Click(object sender, EventArgs e)
        {

            Close();
        }

        #region Windows Form Designer generated code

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            label1 = new Label();
            TxtCarlson = new TextBox();
            BtnBrowseCarlson = new Button();
            BtnBrowseOutput = new Button();
            TxtOutput = new TextBox();
            label2 = new Label();
            BtnConvert = new Button();
            BtnCancel = new Button();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(12, 9);
            label1.Name = "label1";
            label1.Size = new Size(118, 17);
            label1.TabIndex = 0;
            label1.Text = "Carlson TRV File:";
            // 
            // TxtCarlson
            // 
            TxtCarlson.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            TxtCarlson.Location = new Point(12, 29);
            TxtCarlson.Name = "TxtCarlson";
            TxtCarlson.ReadOnly = true;
            TxtCarlson.Size = new Size(476, 22);
            TxtCarlson.TabIndex = 1;
            // 
            // BtnBrowseCarlson
            // 
            BtnBrowseCarlson.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            BtnBrowseCarlson.Location = new Point(494, 29);
            BtnBrowseCarlson.Name = "BtnBrowseCarlson";
            BtnBrowseCarlson.Size = new Size(75, 23);
            BtnBrowseCarlson.TabIndex = 2;
            BtnBrowseCarlson.Text = "Browse...";
            BtnBrowseCarlson.UseVisualStyleBackColor = true;
            BtnBrowseCarlson.Click += BtnBrowseCarlson_Click;
            // 
            // BtnBrowseOutput
            // 
            BtnBrowseOutput.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            BtnBrowseOutput.Location = new Point(494, 79);
            BtnBrowseOutput.Name = "BtnBrowseOutput";
            BtnBrowseOutput.Size = new Size(75, 23);
            BtnBrowseOutput.TabIndex = 5;
            BtnBrowseOutput.Text = "Browse...";
            BtnBrowseOutput.UseVisualStyleBackColor = true;
            BtnBrowseOutput.Click += BtnBrowseOutput_Click;
            // 
            // TxtOutput
            // 
            TxtOutput.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            TxtOutput.Location = new Point(12, 79);
            TxtOutput.Name = "TxtOutput";
            TxtOutput.ReadOnly = true;
            TxtOutput.Size = new Size(476, 22);
            TxtOutput.TabIndex = 4;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(12, 59);
            label2.Name = "label2";
            label2.Size = new Size(112, 17);
            label2.TabIndex = 3;
            label2.Text = "Output CSV File:";
            // 
            // BtnConvert
            // 
            BtnConvert.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            BtnConvert.Location = new Point(413, 158);
            BtnConvert.Name = "BtnConvert";
            BtnConvert.Size = new Size(75, 23);
            BtnConvert.TabIndex = 6;
            BtnConvert.Text = "Convert";
            BtnConvert.UseVisualStyleBackColor = true;
            BtnConvert.Click += BtnConvert_Click;
            // 
            // BtnCancel
            // 
            BtnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            BtnCancel.Location = new Point(494, 158);
            BtnCancel.Name = "BtnCancel";
            BtnCancel.Size = new Size(75, 23);
            BtnCancel.TabIndex = 7;
            BtnCancel.Text = "Cancel";
            BtnCancel.UseVisualStyleBackColor = true;
            BtnCancel.Click += BtnCancel_Click;
            // 
            // FrmCarlsonLevelRunConvert
            // 
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(581, 193);
            Controls.Add(BtnCancel);
            Controls.Add(BtnConvert);
            Controls.Add(BtnBrowseOutput);
            Controls.Add(TxtOutput);
            Controls.Add(label2);
            Controls.Add(BtnBrowseCarlson);
            Controls.Add(TxtCarlson);
            Controls.Add(label1);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(589, 225);
            Name = "FrmCarlsonLevelRunConvert";
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Show;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Convert Carlson Level Run toCSV";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
