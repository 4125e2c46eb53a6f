using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Civil.ApplicationServices;
using Autodesk.Civil.DatabaseServices;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace VelveLor;

public class FrmProfileMinMaxDiff : Form
{
	private IContainer components;

	private Label label1;

	private ComboBox CmbAlignments;

	private ComboBox CmbProfile1;

	private Label LblProfile1;

	private ComboBox CmbProfile2;

	private Label LblProfile2;

	private Label label2;

	private TextBox TxtMinElevation;

	private TextBox TxtMinStation;

	private Label label3;

	private TextBox TxtMaxStation;

	private Label label4;

	private TextBox TxtMaxElevation;

	private Label label5;

	private Button BtnExit;

	public FrmProfileMinMaxDiff()
	{
		InitializeComponent();
	}

	private void CmbAlignments_SelectedIndexChanged(object sender, EventArgs e)
	{
		if (CmbAlignments.SelectedIndex >= 0)
		{
			CmbProfile1.Enabled = true;
			LblProfile1.Enabled = true;
			CmbProfile1.Items.Clear();
			CmbProfile2.Items.Clear();
			using (Transaction Trans = Application.DocumentManager.MdiActiveDocument.Database.TransactionManager.StartTransaction())
			{
				foreach (ObjectId alignmentId in CivilApplication.ActiveDocument.GetAlignmentIds())
				{
					Alignment Align = (Alignment)Trans.GetObject(alignmentId, OpenMode.ForRead);
					if (CmbAlignments.Text != Align.Name)
					{
						continue;
					}
					foreach (ObjectId item in Align.GetProfileIds())
					{
						Profile Prof = (Profile)Trans.GetObject(item, OpenMode.ForRead);
						CmbProfile1.Items.Add(Prof.Name);
						CmbProfile2.Items.Add(Prof.Name);
					}
					break;
				}
				Trans.Commit();
			}
		}
	}

	private void CmbProfile1_SelectedIndexChanged(object sender, EventArgs e)
	{
		if (CmbProfile1.SelectedIndex >= 0)
		{
			CmbProfile2.Enabled = true;
			LblProfile2.Enabled = true;
			CmbProfile2.SelectedIndex = -1;
		}
	}

	private void CmbProfile2_SelectedIndexChanged(object sender, EventArgs e)
	{
	    if (CmbProfile2.SelectedIndex < 0) return;

	    // initializers
	    double MinElevationDiff = 100000.0;
	    double MaxElevationDiff = 0.0;
	    double MinElevationStation = 0.0;
	    double MaxElevationStation = 0.0;

	    using (Transaction Trans = Application.DocumentManager.MdiActiveDocument.Database.TransactionManager
	               .StartTransaction())
	    {
	        // get the alignment
	        foreach (ObjectId AlignmentId in CivilApplication.ActiveDocument.GetAlignmentIds())
	        {
	            Alignment Align = (Alignment)Trans.GetObject(AlignmentId, OpenMode.ForRead);
	            if (CmbAlignments.Text != Align.Name) continue;


	            // get the two profiles
	            Profile Prof1 = null;
	            Profile Prof2 = null;
	            foreach (ObjectId ProfileID in Align.GetProfileIds())
	            {
	                Profile Prof = (Profile)Trans.GetObject(ProfileID, OpenMode.ForRead);
	                if (Prof.Name == CmbProfile1.Text) Prof1 = Prof;
	                if (Prof.Name == CmbProfile2.Text) Prof2 = Prof;
	            }


	            // now let's estimate the min/max elevation differences
	            // at each 1-unit station over both profiles
	            if (Prof1.ProfileType == ProfileType.FixedProfile)
	            {
	                // go in increments of 1 unit within the profile
	                double bStation = Prof1.StartingStation;
	                double Increment = 1.0;
	                while (bStation <= Prof1.EndingStation)
	                {
	                    // get the elevation at this point
	                    double bElev = Prof1.ElevationAt(bStation);

	                    // get the corresponding elevation at the same station in the other profile
	                    if (bStation <= Prof2.EndingStation && bStation >= Prof2.StartingStation)
	                    {
	                        double ElevationDiff = Math.Abs(bElev - Prof2.ElevationAt(bStation));

	                        // record minimum elevation difference and station
	                        if (ElevationDiff < MinElevationDiff)
	                        {
	                            MinElevationDiff = ElevationDiff;
	                            MinElevationStation = bStation;
	                        }

	                        // record maximum elevation difference
	                        if (ElevationDiff > MaxElevationDiff)
	                        {
	                            MaxElevationDiff = ElevationDiff;
	                            MaxElevationStation = bStation;
	                        }
	                    }

	                    bStation = bStation + Increment;
	                }
	            }


	            if (Prof2.ProfileType == ProfileType.FixedProfile)
	            {
	                // go in increments of 1 unit within the profile
	                double aStation = Prof2.StartingStation;
	                double Increment = 1.0;
	                while (aStation <= Prof2.EndingStation)
	                {
	                    // get the elevation at this point
	                    double aElev = Prof2.ElevationAt(aStation);

	                    // get the corresponding elevation at the same station in the other profile
	                    if (aStation <= Prof1.EndingStation && aStation >= Prof1.StartingStation)
	                    {
	                        double ElevationDiff = Math.Abs(aElev - Prof1.ElevationAt(aStation));

	                        // record minimum elevation difference and station
	                        if (ElevationDiff < MinElevationDiff)
	                        {
	                            MinElevationDiff = ElevationDiff;
	                            MinElevationStation = aStation;
	                        }

	                        // record maximum elevation difference
	                        if (ElevationDiff > MaxElevationDiff)
	                        {
	                            MaxElevationDiff = ElevationDiff;
	                            MaxElevationStation = aStation;
	                        }
	                    }

	                    aStation = aStation + Increment;
	                }
	            }


	            // next, check each profile's PVIs that lie within
	            // the other profile's station range
	            foreach (ProfilePVI pvi in Prof1.PVIs)
	            {
	                double aElevation = pvi.Elevation;
	                double aStation = pvi.Station;
	                if (aStation <= Prof2.EndingStation && aStation >= Prof2.StartingStation)
	                {
	                    double ElevationDiff = Math.Abs(aElevation - Prof2.ElevationAt(pvi.Station));

	                    // record minimum elevation difference and station
	                    if (ElevationDiff < MinElevationDiff)
	                    {
	                        MinElevationDiff = ElevationDiff;
	                        MinElevationStation = aStation;
	                    }

	                    // record maximum elevation difference
	                    if (ElevationDiff > MaxElevationDiff)
	                    {
	                        MaxElevationDiff = ElevationDiff;
	                        MaxElevationStation = aStation;
	                    }
	                }
	            }

	            foreach (ProfilePVI pvi in Prof2.PVIs)
	            {
	                double aElevation = pvi.Elevation;
	                double aStation = pvi.Station;
	                if (aStation <= Prof1.EndingStation && aStation >= Prof1.StartingStation)
	                {
	                    double ElevationDiff = Math.Abs(aElevation - Prof1.ElevationAt(pvi.Station));

	                    // record minimum elevation difference and station
	                    if (ElevationDiff < MinElevationDiff)
	                    {
	                        MinElevationDiff = ElevationDiff;
	                        MinElevationStation = aStation;
	                    }

	                    // record maximum elevation difference
	                    if (ElevationDiff > MaxElevationDiff)
	                    {
	                        MaxElevationDiff = ElevationDiff;
	                        MaxElevationStation = aStation;
	                    }
	                }
	            }


	            break;
	        }

	        Trans.Commit();
	    }


	    // Nothing was compared when the two profiles share no station, so no result is shown.
	    if (MinElevationDiff > MaxElevationDiff)
	    {
	        TxtMinElevation.Text = TxtMaxElevation.Text = TxtMinStation.Text = TxtMaxStation.Text = "";
	        MessageBox.Show("The two profiles have no station in common.");
	        return;
	    }

	    TxtMaxElevation.Text = String.Format("{0:F2}", MaxElevationDiff);
	    TxtMinElevation.Text = String.Format("{0:F2}", MinElevationDiff);
	    double q = Math.Truncate(MinElevationStation / 100.0);
	    double r = MinElevationStation - (q * 100.0);
	    string s1 = String.Format("{0:F0}", q);
	    string s2 = String.Format("{0:00.00}", r);
	    TxtMinStation.Text = s1 + "+" + s2;
	    q = Math.Truncate(MaxElevationStation / 100.0);
	    r = MaxElevationStation - (q * 100.0);
	    s1 = String.Format("{0:F0}", q);
	    s2 = String.Format("{0:00.00}", r);
	    TxtMaxStation.Text = s1 + "+" + s2;
	}

	private void FrmProfileMinMaxDiff_Load(object sender, EventArgs e)
	{
		using (Transaction Trans = Application.DocumentManager.MdiActiveDocument.Database.TransactionManager.StartTransaction())
		{
			foreach (ObjectId alignmentId in CivilApplication.ActiveDocument.GetAlignmentIds())
			{
				Alignment Align = (Alignment)Trans.GetObject(alignmentId, OpenMode.ForRead);
				CmbAlignments.Items.Add(Align.Name);
			}
			Trans.Commit();
		}
	}

	private void BtnExit_Click(object sender, EventArgs e)
	{
		Close();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		this.label1 = new System.Windows.Forms.Label();
		this.CmbAlignments = new System.Windows.Forms.ComboBox();
		this.CmbProfile1 = new System.Windows.Forms.ComboBox();
		this.LblProfile1 = new System.Windows.Forms.Label();
		this.CmbProfile2 = new System.Windows.Forms.ComboBox();
		this.LblProfile2 = new System.Windows.Forms.Label();
		this.label2 = new System.Windows.Forms.Label();
		this.TxtMinElevation = new System.Windows.Forms.TextBox();
		this.TxtMinStation = new System.Windows.Forms.TextBox();
		this.label3 = new System.Windows.Forms.Label();
		this.TxtMaxStation = new System.Windows.Forms.TextBox();
		this.label4 = new System.Windows.Forms.Label();
		this.TxtMaxElevation = new System.Windows.Forms.TextBox();
		this.label5 = new System.Windows.Forms.Label();
		this.BtnExit = new System.Windows.Forms.Button();
		base.SuspendLayout();
		this.label1.AutoSize = true;
		this.label1.Location = new System.Drawing.Point(12, 9);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(56, 13);
		this.label1.TabIndex = 0;
		this.label1.Text = "Alignment:";
		this.CmbAlignments.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.CmbAlignments.FormattingEnabled = true;
		this.CmbAlignments.Location = new System.Drawing.Point(12, 25);
		this.CmbAlignments.Name = "CmbAlignments";
		this.CmbAlignments.Size = new System.Drawing.Size(392, 21);
		this.CmbAlignments.TabIndex = 1;
		this.CmbAlignments.SelectedIndexChanged += new System.EventHandler(CmbAlignments_SelectedIndexChanged);
		this.CmbProfile1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.CmbProfile1.Enabled = false;
		this.CmbProfile1.FormattingEnabled = true;
		this.CmbProfile1.Location = new System.Drawing.Point(12, 70);
		this.CmbProfile1.Name = "CmbProfile1";
		this.CmbProfile1.Size = new System.Drawing.Size(392, 21);
		this.CmbProfile1.TabIndex = 3;
		this.CmbProfile1.SelectedIndexChanged += new System.EventHandler(CmbProfile1_SelectedIndexChanged);
		this.LblProfile1.AutoSize = true;
		this.LblProfile1.Enabled = false;
		this.LblProfile1.Location = new System.Drawing.Point(12, 54);
		this.LblProfile1.Name = "LblProfile1";
		this.LblProfile1.Size = new System.Drawing.Size(48, 13);
		this.LblProfile1.TabIndex = 2;
		this.LblProfile1.Text = "Profile 1:";
		this.CmbProfile2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.CmbProfile2.Enabled = false;
		this.CmbProfile2.FormattingEnabled = true;
		this.CmbProfile2.Location = new System.Drawing.Point(12, 115);
		this.CmbProfile2.Name = "CmbProfile2";
		this.CmbProfile2.Size = new System.Drawing.Size(392, 21);
		this.CmbProfile2.TabIndex = 5;
		this.CmbProfile2.SelectedIndexChanged += new System.EventHandler(CmbProfile2_SelectedIndexChanged);
		this.LblProfile2.AutoSize = true;
		this.LblProfile2.Enabled = false;
		this.LblProfile2.Location = new System.Drawing.Point(12, 99);
		this.LblProfile2.Name = "LblProfile2";
		this.LblProfile2.Size = new System.Drawing.Size(48, 13);
		this.LblProfile2.TabIndex = 4;
		this.LblProfile2.Text = "Profile 2:";
		this.label2.AutoSize = true;
		this.label2.Location = new System.Drawing.Point(12, 193);
		this.label2.Name = "label2";
		this.label2.Size = new System.Drawing.Size(150, 13);
		this.label2.TabIndex = 6;
		this.label2.Text = "Minimum Elevation Difference:";
		this.TxtMinElevation.Location = new System.Drawing.Point(304, 190);
		this.TxtMinElevation.Name = "TxtMinElevation";
		this.TxtMinElevation.ReadOnly = true;
		this.TxtMinElevation.Size = new System.Drawing.Size(100, 20);
		this.TxtMinElevation.TabIndex = 7;
		this.TxtMinElevation.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
		this.TxtMinStation.Location = new System.Drawing.Point(304, 216);
		this.TxtMinStation.Name = "TxtMinStation";
		this.TxtMinStation.ReadOnly = true;
		this.TxtMinStation.Size = new System.Drawing.Size(100, 20);
		this.TxtMinStation.TabIndex = 9;
		this.TxtMinStation.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
		this.label3.AutoSize = true;
		this.label3.Location = new System.Drawing.Point(12, 219);
		this.label3.Name = "label3";
		this.label3.Size = new System.Drawing.Size(134, 13);
		this.label3.TabIndex = 8;
		this.label3.Text = "Minimum Elevation Station:";
		this.TxtMaxStation.Location = new System.Drawing.Point(304, 283);
		this.TxtMaxStation.Name = "TxtMaxStation";
		this.TxtMaxStation.ReadOnly = true;
		this.TxtMaxStation.Size = new System.Drawing.Size(100, 20);
		this.TxtMaxStation.TabIndex = 13;
		this.TxtMaxStation.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
		this.label4.AutoSize = true;
		this.label4.Location = new System.Drawing.Point(12, 286);
		this.label4.Name = "label4";
		this.label4.Size = new System.Drawing.Size(137, 13);
		this.label4.TabIndex = 12;
		this.label4.Text = "Maximum Elevation Station:";
		this.TxtMaxElevation.Location = new System.Drawing.Point(304, 257);
		this.TxtMaxElevation.Name = "TxtMaxElevation";
		this.TxtMaxElevation.ReadOnly = true;
		this.TxtMaxElevation.Size = new System.Drawing.Size(100, 20);
		this.TxtMaxElevation.TabIndex = 11;
		this.TxtMaxElevation.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
		this.label5.AutoSize = true;
		this.label5.Location = new System.Drawing.Point(12, 260);
		this.label5.Name = "label5";
		this.label5.Size = new System.Drawing.Size(153, 13);
		this.label5.TabIndex = 10;
		this.label5.Text = "Maximum Elevation Difference:";
		this.BtnExit.Location = new System.Drawing.Point(329, 363);
		this.BtnExit.Name = "BtnExit";
		this.BtnExit.Size = new System.Drawing.Size(75, 23);
		this.BtnExit.TabIndex = 14;
		this.BtnExit.Text = "Exit";
		this.BtnExit.UseVisualStyleBackColor = true;
		this.BtnExit.Click += new System.EventHandler(BtnExit_Click);
		base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		base.ClientSize = new System.Drawing.Size(416, 398);
		base.Controls.Add(this.BtnExit);
		base.Controls.Add(this.TxtMaxStation);
		base.Controls.Add(this.label4);
		base.Controls.Add(this.TxtMaxElevation);
		base.Controls.Add(this.label5);
		base.Controls.Add(this.TxtMinStation);
		base.Controls.Add(this.label3);
		base.Controls.Add(this.TxtMinElevation);
		base.Controls.Add(this.label2);
		base.Controls.Add(this.CmbProfile2);
		base.Controls.Add(this.LblProfile2);
		base.Controls.Add(this.CmbProfile1);
		base.Controls.Add(this.LblProfile1);
		base.Controls.Add(this.CmbAlignments);
		base.Controls.Add(this.label1);
		base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		base.MaximizeBox = false;
		base.MinimizeBox = false;
		base.Name = "FrmProfileMinMaxDiff";
		base.ShowInTaskbar = false;
		base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		this.Text = "Minimum and Maximum Profile Differences";
		base.Load += new System.EventHandler(FrmProfileMinMaxDiff_Load);
		base.ResumeLayout(false);
		base.PerformLayout();
	}
}
