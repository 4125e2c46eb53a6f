using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace VelveLor;

public class FrmPointStyleLabelStyle : Form
{
	private IContainer components;

	private Label label1;

	private ComboBox CmbPointStyle;

	private ComboBox CmbPointLabelStyle;

	private Label label2;

	private Button BtnOK;

	private Button BtnCancel;

	public FrmPointStyleLabelStyle()
	{
		InitializeComponent();
	}

	private void FrmPointStyleLabelStyle_Load(object sender, EventArgs e)
	{
		CmbPointStyle.Items.Clear();
		CmbPointStyle.Items.Add("_None");
		CmbPointLabelStyle.Items.Clear();
		CmbPointLabelStyle.Items.Add("_None");
	    Autodesk.AutoCAD.DatabaseServices.Database DB = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database;
		Autodesk.Civil.ApplicationServices.CivilDocument cDoc = Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument;
		using (Autodesk.AutoCAD.DatabaseServices.Transaction Trans = DB.TransactionManager.StartTransaction())
		{
			foreach (Autodesk.AutoCAD.DatabaseServices.ObjectId PointStyleId in cDoc.Styles.PointStyles)
			{
			    Autodesk.Civil.DatabaseServices.Styles.PointStyle PointStyle = (Autodesk.Civil.DatabaseServices.Styles.PointStyle)Trans.GetObject(PointStyleId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead);
				CmbPointStyle.Items.Add(PointStyle.Name);
			}
			foreach (Autodesk.AutoCAD.DatabaseServices.ObjectId LabelStyleId in cDoc.Styles.LabelStyles.PointLabelStyles.LabelStyles)
			{
			    Autodesk.Civil.DatabaseServices.Styles.LabelStyle LabelStyle = (Autodesk.Civil.DatabaseServices.Styles.LabelStyle)Trans.GetObject(LabelStyleId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead);
				CmbPointLabelStyle.Items.Add(LabelStyle.Name);
			}
		}
		CmbPointStyle.Text = "_None";
		CmbPointLabelStyle.Text = "_None";
	}

	private void BtnOK_Click(object sender, EventArgs e)
	{
		if (CmbPointStyle.SelectedIndex == -1 || CmbPointLabelStyle.SelectedIndex == -1)
		{
			MessageBox.Show("Please select a Point Style and Point Label Style.");
			return;
		}
		// The group is made from the one point pre-selected when the context menu was opened.
		Autodesk.AutoCAD.ApplicationServices.Document Doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
		Autodesk.AutoCAD.EditorInput.PromptSelectionResult Psr = Doc.Editor.SelectImplied();
		if (Psr.Status != Autodesk.AutoCAD.EditorInput.PromptStatus.OK || Psr.Value.Count != 1)
		{
			MessageBox.Show("Please select one point.");
			return;
		}
		Autodesk.Civil.ApplicationServices.CivilDocument cDoc = Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument;
		using (Autodesk.AutoCAD.ApplicationServices.DocumentLock Lock = Doc.LockDocument())
		using (Autodesk.AutoCAD.DatabaseServices.Transaction Trans = Doc.Database.TransactionManager.StartTransaction())
		{
			Autodesk.Civil.DatabaseServices.CogoPoint Point = Trans.GetObject(Psr.Value[0].ObjectId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.CogoPoint;
			if (Point == null)
			{
				MessageBox.Show("Please select one point.");
				return;
			}
			// The group is named after the raw description; a name already taken gets " (2)", " (3)", ...
			string GroupName = Point.RawDescription;
			for (int n = 2; cDoc.PointGroups.Contains(GroupName); n++) GroupName = Point.RawDescription + " (" + n + ")";
			Autodesk.Civil.DatabaseServices.PointGroup Group = (Autodesk.Civil.DatabaseServices.PointGroup)Trans.GetObject(cDoc.PointGroups.Add(GroupName), Autodesk.AutoCAD.DatabaseServices.OpenMode.ForWrite);
			Autodesk.Civil.DatabaseServices.StandardPointGroupQuery Query = new Autodesk.Civil.DatabaseServices.StandardPointGroupQuery();
			Query.IncludeRawDescriptions = Point.RawDescription;
			Group.SetQuery(Query);
			// "_None" sets no style on the group, so its points keep their own.
			if (CmbPointStyle.Text != "_None") Group.PointStyleId = cDoc.Styles.PointStyles[CmbPointStyle.Text];
			if (CmbPointLabelStyle.Text != "_None") Group.PointLabelStyleId = cDoc.Styles.LabelStyles.PointLabelStyles.LabelStyles[CmbPointLabelStyle.Text];
			Group.Update();
			Trans.Commit();
		}
		Close();
	}

	private void BtnCancel_Click(object sender, EventArgs e)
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
		this.CmbPointStyle = new System.Windows.Forms.ComboBox();
		this.CmbPointLabelStyle = new System.Windows.Forms.ComboBox();
		this.label2 = new System.Windows.Forms.Label();
		this.BtnOK = new System.Windows.Forms.Button();
		this.BtnCancel = new System.Windows.Forms.Button();
		base.SuspendLayout();
		this.label1.AutoSize = true;
		this.label1.Location = new System.Drawing.Point(12, 9);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(60, 13);
		this.label1.TabIndex = 0;
		this.label1.Text = "Point Style:";
		this.CmbPointStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.CmbPointStyle.FormattingEnabled = true;
		this.CmbPointStyle.Location = new System.Drawing.Point(15, 25);
		this.CmbPointStyle.Name = "CmbPointStyle";
		this.CmbPointStyle.Size = new System.Drawing.Size(246, 21);
		this.CmbPointStyle.TabIndex = 1;
		this.CmbPointLabelStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.CmbPointLabelStyle.FormattingEnabled = true;
		this.CmbPointLabelStyle.Location = new System.Drawing.Point(15, 71);
		this.CmbPointLabelStyle.Name = "CmbPointLabelStyle";
		this.CmbPointLabelStyle.Size = new System.Drawing.Size(246, 21);
		this.CmbPointLabelStyle.TabIndex = 3;
		this.label2.AutoSize = true;
		this.label2.Location = new System.Drawing.Point(12, 55);
		this.label2.Name = "label2";
		this.label2.Size = new System.Drawing.Size(62, 13);
		this.label2.TabIndex = 2;
		this.label2.Text = "Label Style:";
		this.BtnOK.Location = new System.Drawing.Point(54, 107);
		this.BtnOK.Name = "BtnOK";
		this.BtnOK.Size = new System.Drawing.Size(75, 23);
		this.BtnOK.TabIndex = 4;
		this.BtnOK.Text = "OK";
		this.BtnOK.UseVisualStyleBackColor = true;
		this.BtnOK.Click += new System.EventHandler(BtnOK_Click);
		this.BtnCancel.Location = new System.Drawing.Point(144, 107);
		this.BtnCancel.Name = "BtnCancel";
		this.BtnCancel.Size = new System.Drawing.Size(75, 23);
		this.BtnCancel.TabIndex = 5;
		this.BtnCancel.Text = "Cancel";
		this.BtnCancel.UseVisualStyleBackColor = true;
		this.BtnCancel.Click += new System.EventHandler(BtnCancel_Click);
		base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		base.ClientSize = new System.Drawing.Size(273, 140);
		base.Controls.Add(this.BtnCancel);
		base.Controls.Add(this.BtnOK);
		base.Controls.Add(this.CmbPointLabelStyle);
		base.Controls.Add(this.label2);
		base.Controls.Add(this.CmbPointStyle);
		base.Controls.Add(this.label1);
		base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		base.MaximizeBox = false;
		base.MinimizeBox = false;
		base.Name = "FrmPointStyleLabelStyle";
		base.ShowInTaskbar = false;
		base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		this.Text = "Point and Label Style";
		base.Load += new System.EventHandler(FrmPointStyleLabelStyle_Load);
		base.ResumeLayout(false);
		base.PerformLayout();
	}
}
