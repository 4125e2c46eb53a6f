using System.Windows.Forms;

namespace VelveLor
{
    partial class FrmConvertContourElevations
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
            this.OptMetersToUSFeet = new System.Windows.Forms.RadioButton();
            this.OptMetersToInternationalFeet = new System.Windows.Forms.RadioButton();
            this.OptInternationalFeetToMeters = new System.Windows.Forms.RadioButton();
            this.OptUSSurveyFeetToMeters = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.TxtScaleFactor = new System.Windows.Forms.TextBox();
            this.BtnCancel = new System.Windows.Forms.Button();
            this.BtnOK = new System.Windows.Forms.Button();
            this.LblUnits = new System.Windows.Forms.Label();
            this.BtnSelectPolylines = new System.Windows.Forms.Button();
            this.LblPolylineCount = new System.Windows.Forms.Label();
            this.ChkRoundElevations = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.CmbDecimalPlaces = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // OptMetersToUSFeet
            // 
            this.OptMetersToUSFeet.AutoSize = true;
            this.OptMetersToUSFeet.Checked = true;
            this.OptMetersToUSFeet.Location = new System.Drawing.Point(40, 26);
            this.OptMetersToUSFeet.Name = "OptMetersToUSFeet";
            this.OptMetersToUSFeet.Size = new System.Drawing.Size(200, 24);
            this.OptMetersToUSFeet.TabIndex = 0;
            this.OptMetersToUSFeet.TabStop = true;
            this.OptMetersToUSFeet.Text = "Meters to U.S. Survey Feet";
            this.OptMetersToUSFeet.UseVisualStyleBackColor = true;
            this.OptMetersToUSFeet.CheckedChanged += new System.EventHandler(this.OptMetersToUSFeet_CheckedChanged);
            // 
            // OptMetersToInternationalFeet
            // 
            this.OptMetersToInternationalFeet.AutoSize = true;
            this.OptMetersToInternationalFeet.Location = new System.Drawing.Point(40, 66);
            this.OptMetersToInternationalFeet.Name = "OptMetersToInternationalFeet";
            this.OptMetersToInternationalFeet.Size = new System.Drawing.Size(213, 24);
            this.OptMetersToInternationalFeet.TabIndex = 2;
            this.OptMetersToInternationalFeet.TabStop = true;
            this.OptMetersToInternationalFeet.Text = "Meters to International Feet";
            this.OptMetersToInternationalFeet.UseVisualStyleBackColor = true;
            this.OptMetersToInternationalFeet.CheckedChanged += new System.EventHandler(this.OptMetersToInternationalFeet_CheckedChanged);
            // 
            // OptInternationalFeetToMeters
            // 
            this.OptInternationalFeetToMeters.AutoSize = true;
            this.OptInternationalFeetToMeters.Location = new System.Drawing.Point(343, 66);
            this.OptInternationalFeetToMeters.Name = "OptInternationalFeetToMeters";
            this.OptInternationalFeetToMeters.Size = new System.Drawing.Size(213, 24);
            this.OptInternationalFeetToMeters.TabIndex = 3;
            this.OptInternationalFeetToMeters.TabStop = true;
            this.OptInternationalFeetToMeters.Text = "International Feet to Meters";
            this.OptInternationalFeetToMeters.UseVisualStyleBackColor = true;
            this.OptInternationalFeetToMeters.CheckedChanged += new System.EventHandler(this.OptInternationalFeetToMeters_CheckedChanged);
            // 
            // OptUSSurveyFeetToMeters
            // 
            this.OptUSSurveyFeetToMeters.AutoSize = true;
            this.OptUSSurveyFeetToMeters.Location = new System.Drawing.Point(343, 26);
            this.OptUSSurveyFeetToMeters.Name = "OptUSSurveyFeetToMeters";
            this.OptUSSurveyFeetToMeters.Size = new System.Drawing.Size(200, 24);
            this.OptUSSurveyFeetToMeters.TabIndex = 1;
            this.OptUSSurveyFeetToMeters.TabStop = true;
            this.OptUSSurveyFeetToMeters.Text = "U.S. Survey Feet to Meters";
            this.OptUSSurveyFeetToMeters.UseVisualStyleBackColor = true;
            this.OptUSSurveyFeetToMeters.CheckedChanged += new System.EventHandler(this.OptUSSurveyFeetToMeters_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(108, 122);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(91, 20);
            this.label1.TabIndex = 4;
            this.label1.Text = "Scale Factor:";
            // 
            // TxtScaleFactor
            // 
            this.TxtScaleFactor.Location = new System.Drawing.Point(214, 119);
            this.TxtScaleFactor.Name = "TxtScaleFactor";
            this.TxtScaleFactor.ReadOnly = true;
            this.TxtScaleFactor.Size = new System.Drawing.Size(217, 27);
            this.TxtScaleFactor.TabIndex = 4;
            // 
            // BtnCancel
            // 
            this.BtnCancel.Location = new System.Drawing.Point(507, 222);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(94, 29);
            this.BtnCancel.TabIndex = 9;
            this.BtnCancel.Text = "Cancel";
            this.BtnCancel.UseVisualStyleBackColor = true;
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // BtnOK
            // 
            this.BtnOK.Location = new System.Drawing.Point(407, 222);
            this.BtnOK.Name = "BtnOK";
            this.BtnOK.Size = new System.Drawing.Size(94, 29);
            this.BtnOK.TabIndex = 8;
            this.BtnOK.Text = "OK";
            this.BtnOK.UseVisualStyleBackColor = true;
            this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
            // 
            // LblUnits
            // 
            this.LblUnits.AutoSize = true;
            this.LblUnits.Location = new System.Drawing.Point(437, 122);
            this.LblUnits.Name = "LblUnits";
            this.LblUnits.Size = new System.Drawing.Size(60, 20);
            this.LblUnits.TabIndex = 8;
            this.LblUnits.Text = "m/US ft";
            // 
            // BtnSelectPolylines
            // 
            this.BtnSelectPolylines.Location = new System.Drawing.Point(12, 222);
            this.BtnSelectPolylines.Name = "BtnSelectPolylines";
            this.BtnSelectPolylines.Size = new System.Drawing.Size(205, 29);
            this.BtnSelectPolylines.TabIndex = 7;
            this.BtnSelectPolylines.Text = "Select Polylines...";
            this.BtnSelectPolylines.UseVisualStyleBackColor = true;
            this.BtnSelectPolylines.Click += new System.EventHandler(this.BtnSelectPolylines_Click);
            // 
            // LblPolylineCount
            // 
            this.LblPolylineCount.AutoSize = true;
            this.LblPolylineCount.Location = new System.Drawing.Point(223, 226);
            this.LblPolylineCount.Name = "LblPolylineCount";
            this.LblPolylineCount.Size = new System.Drawing.Size(139, 20);
            this.LblPolylineCount.TabIndex = 10;
            this.LblPolylineCount.Text = "0 polylines selected";
            // 
            // ChkRoundElevations
            // 
            this.ChkRoundElevations.AutoSize = true;
            this.ChkRoundElevations.Location = new System.Drawing.Point(116, 165);
            this.ChkRoundElevations.Name = "ChkRoundElevations";
            this.ChkRoundElevations.Size = new System.Drawing.Size(145, 24);
            this.ChkRoundElevations.TabIndex = 5;
            this.ChkRoundElevations.Text = "Round elevations";
            this.ChkRoundElevations.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(285, 166);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(113, 20);
            this.label2.TabIndex = 12;
            this.label2.Text = "Decimal places:";
            // 
            // CmbDecimalPlaces
            // 
            this.CmbDecimalPlaces.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbDecimalPlaces.FormattingEnabled = true;
            this.CmbDecimalPlaces.Items.AddRange(new object[] {
            "0",
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8"});
            this.CmbDecimalPlaces.Location = new System.Drawing.Point(404, 163);
            this.CmbDecimalPlaces.Name = "CmbDecimalPlaces";
            this.CmbDecimalPlaces.Size = new System.Drawing.Size(79, 28);
            this.CmbDecimalPlaces.TabIndex = 6;
            // 
            // FrmConvertContourElevations
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(613, 263);
            this.Controls.Add(this.CmbDecimalPlaces);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.ChkRoundElevations);
            this.Controls.Add(this.LblPolylineCount);
            this.Controls.Add(this.BtnSelectPolylines);
            this.Controls.Add(this.LblUnits);
            this.Controls.Add(this.BtnOK);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.TxtScaleFactor);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.OptInternationalFeetToMeters);
            this.Controls.Add(this.OptUSSurveyFeetToMeters);
            this.Controls.Add(this.OptMetersToInternationalFeet);
            this.Controls.Add(this.OptMetersToUSFeet);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmConvertContourElevations";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Convert Contour Elevations";
            this.Load += new System.EventHandler(this.FrmConvertContourElevations_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton OptMetersToUSFeet;
        private System.Windows.Forms.RadioButton OptMetersToInternationalFeet;
        private System.Windows.Forms.RadioButton OptInternationalFeetToMeters;
        private System.Windows.Forms.RadioButton OptUSSurveyFeetToMeters;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox TxtScaleFactor;
        private System.Windows.Forms.Button BtnCancel;
        private System.Windows.Forms.Button BtnOK;
        private System.Windows.Forms.Label LblUnits;
        private System.Windows.Forms.Button BtnSelectPolylines;
        private System.Windows.Forms.Label LblPolylineCount;
        private CheckBox ChkRoundElevations;
        private Label label2;
        private ComboBox CmbDecimalPlaces;
    }
}
