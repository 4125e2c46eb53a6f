/*
 * Imports survey points from a delimited text file into the active AutoCAD drawing and draws coded
 * linework between them. Picking a file guesses the delimiter from its first line. The delimiter
 * options, the format list and the starting number each rerun ParseFile, which rebuilds the
 * preview grid in the fixed column order number, northing, easting, elevation, description. OK
 * reads only that grid: it groups points into figures by the name left after stripping line codes,
 * turns each figure into polyline vertices with arc bulges, and commits the polylines to model
 * space. It then creates the points as Civil 3D COGO points or as blocks. The delimiter lives in
 * chrSplitter, which the option handlers set and ParseFile reads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace VelveLor
{
    public class FrmImportPoints : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private Label label1;
        private TextBox TxtFileName;
        private Button BtnBrowse;
        private Label label2;
        private ComboBox CmbFileFormat;
        private Label label3;
        private DataGridView DgvPreview;
        private GroupBox groupBox1;
        private TextBox Txt3PointCurve;
        private Label label9;
        private TextBox TxtEndCurve;
        private Label label8;
        private TextBox TxtBeginCurve;
        private Label label7;
        private TextBox TxtEnd;
        private Label label5;
        private TextBox TxtBegin;
        private Label label4;
        private Button BtnOK;
        private Button BtnCancel;
        private Label label10;
        private RadioButton OptComma;
        private RadioButton OptSpace;
        private RadioButton OptTab;
        private RadioButton OptOther;
        private TextBox TxtDelimiter;
        private DataGridViewTextBoxColumn ColNumber;
        private DataGridViewTextBoxColumn ColNorthing;
        private DataGridViewTextBoxColumn ColEasting;
        private DataGridViewTextBoxColumn ColElevation;
        private DataGridViewTextBoxColumn ColDescription;
        private GroupBox groupBox2;
        private RadioButton OptPointBlocks;
        private RadioButton OptCivilPoints;
        private TextBox TxtStartingPointNumber;
        private Label label6;
        /// <summary>
        /// Holds the chars passed to Split. ParseFile treats the initial '.' as no delimiter
        /// chosen, so the preview stays empty until a delimiter option sets this.
        /// </summary>
        private char[] chrSplitter = new char[] { '.' };
        /// <summary>
        /// Figures built from coded descriptions. This list is a field; OK empties it before each
        /// import, so a failed import leaves nothing behind for the next one.
        /// </summary>
        List<Linework> Figures = new List<Linework>();

        public FrmImportPoints()
        {
            InitializeComponent();
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            // With AllowUserToAddRows off there is no empty new-row at the end, so every counted
            // row is a parsed point.
            if (DgvPreview.Rows.Count > 0)
            {
				try
				{
					Figures.Clear();
					// Parse the points
					foreach (DataGridViewRow Row in DgvPreview.Rows)
					{
						bool joinedFigure = false;
						// Column 4 holds a string in every format ParseFile produces. Quotes are
						// removed so that quoted descriptions still end with the bare codes
						// compared below.
						string sDesc = (string)Row.Cells[4].Value;
						sDesc = sDesc.Replace("\"", "");
						// Convert accepts both the int that ParseFile stores for generated numbers
						// and the strings read from the file.
						SurveyPoint p = new SurveyPoint(Convert.ToInt32(Row.Cells[0].Value), Convert.ToDouble(Row.Cells[1].Value), Convert.ToDouble(Row.Cells[2].Value), Convert.ToDouble(Row.Cells[3].Value), sDesc, false, "");

						// A point ending in the 3-point-curve or begin-curve code is flagged as
						// the start of an arc. ProcessVertices reads this flag on the point before
						// an arc's middle point.
						if (p.Description.EndsWith(" " + Txt3PointCurve.Text) || p.Description.EndsWith(" " + TxtBeginCurve.Text))
						{
							p.IsPC = true;
						}
						// The name is what is left after the trailing codes are stripped. For
						// example, "EP B" and "EP E" both give "EP", so they land in the same
						// figure.
						p.Name = GetPointName(p.Description);
						// A point is added to every open figure whose name matches. joinedFigure records
						// that it joined at least one figure, so it does not also start a new one.
						foreach (Linework Figure in Figures)
						{
							if (!Figure.IsEnded)
							{
								if (Figure.Name == p.Name)
								{
									Figure.Points.Add(p);
									joinedFigure = true;
									// The end code closes the figure after this point is added. A
									// later point with the same name then starts a new figure only
									// if it carries the begin code.
									if (p.Description.EndsWith(" " + TxtEnd.Text))
									{
										Figure.IsEnded = true;
									}
								}
							}
						}

						// A figure is created only here, when no open figure has this name, so at
						// most one figure per name is open at a time. A point with neither a
						// matching open figure nor the begin code belongs to no figure but is
						// still plotted.
						if (!joinedFigure)
						{
							if (p.Description.EndsWith(" " + TxtBegin.Text) || p.Description.Contains(" " + TxtBegin.Text + " "))
							{
								Linework lw = new();
								lw.Points = new();
								lw.Points.Add(p);
								lw.Vertices = new();
								lw.Name = p.Name;
								Figures.Add(lw);
							}
						}
					}

					//Pocess joints
					ProcessVertices(Figures);
					// The linework is committed in its own transaction before any point is
					// plotted. An error while plotting therefore reaches the catch below with the
					// polylines already in the drawing.
					DrawLinework(Figures);
					PlotPoints();
					Close();

					MessageBox.Show("The points have been imported successfully", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				catch (Exception)
				{
					// Any exception from conversion or the drawing calls lands here, and the form
					// stays open with its settings.
					MessageBox.Show("An error has occurred imported the points", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
            }
            else
            {
                MessageBox.Show("There are not points to import", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void PlotPoints()
        {
            // Check if there's a Civil 3D instance or AutoCAD
            if (IsCivil3D())
            {
                // PlotCivilPoints still falls back to blocks when the Civil option is unchecked.
                PlotCivilPoints(); // Plot Civil points
            }
            else
            {
                PlotPointBlocks(); // Plot point blocks
            }
        }

        /// <summary>
        /// Insert figure points using blocks.
        /// </summary>
        private void PlotPointBlocks()
        {
            foreach (DataGridViewRow Row in DgvPreview.Rows)
            {
				int iPointNum = Convert.ToInt32(Row.Cells[0].Value);
				double dNorthing = Convert.ToDouble(Row.Cells[1].Value);
				double dEasting = Convert.ToDouble(Row.Cells[2].Value);
				double dElevation = Convert.ToDouble(Row.Cells[3].Value);
				string sDesc = Row.Cells[4].Value.ToString();

				// Easting is passed before northing, the reverse of the grid's column order.
				CG_Utils.AddPointToDrawing(iPointNum, dEasting, dNorthing, dElevation, sDesc, "COGO_POINTS"); // Create point block
			}
		}

        /// <summary>
        /// Insert Civl 3D points
        /// </summary>
        private void PlotCivilPoints()
        {
            // Check if the Civil 3D points option is selected.
            if (OptCivilPoints.Checked)
            {
                // Get the current Autocad database and the Civil 3d database.
                Autodesk.AutoCAD.DatabaseServices.Database acCurDb = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database;
                Autodesk.Civil.ApplicationServices.CivilDocument civilDoc = Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument;

                foreach (DataGridViewRow Row in DgvPreview.Rows)
                {
					// The unsigned conversion makes a negative point number throw an
					// OverflowException, which reaches the catch in BtnOK_Click.
					uint iPointNum = Convert.ToUInt32(Row.Cells[0].Value);
					double dNorthing = Convert.ToDouble(Row.Cells[1].Value);
					double dEasting = Convert.ToDouble(Row.Cells[2].Value);
					double dElevation = Convert.ToDouble(Row.Cells[3].Value);
					string sDesc = Row.Cells[4].Value.ToString();

					// X is easting and Y is northing. The returned id is then opened in a separate
					// transaction for each point so the file's number can be applied.
					var idCogoPoint = civilDoc.CogoPoints.Add(new Autodesk.AutoCAD.Geometry.Point3d(dEasting, dNorthing, dElevation), sDesc, true, true, false);

					using (var acTrans = acCurDb.TransactionManager.StartTransaction())
					{
						var point = (Autodesk.Civil.DatabaseServices.CogoPoint)acTrans.GetObject(idCogoPoint, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForWrite); // Get the point.

						try
						{
							// If assigning the number throws, the exception is swallowed and the
							// point keeps the number Add gave it; the transaction still commits.
							point.PointNumber = iPointNum;
						}
						catch { }

						acTrans.Commit();
					}
				}
            }
            else
            {
                // If the user did not select the civil 3d point creation option, the program creates point blocks.
                this.PlotPointBlocks();
            }
        }

        /// <summary>
        /// Builds one polyline per figure from the vertices ProcessVertices made and appends them
        /// all to model space in one transaction, committed only after every figure is added. If
        /// anything throws first, disposing the uncommitted transaction discards them all. The loop
        /// reads the Figures field, which is the list OK passes in.
        /// </summary>
        private void DrawLinework(List<Linework> figures)
        {
            Autodesk.AutoCAD.DatabaseServices.Database db = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database;

            // Start the transaction
            using (var trans = db.TransactionManager.StartTransaction())
            {
                // Open the Block table for read
                var BlockTable = (Autodesk.AutoCAD.DatabaseServices.BlockTable)trans.GetObject(db.BlockTableId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead);

                // Open the Block table record Model space for write
                var BlockTableRecord = (Autodesk.AutoCAD.DatabaseServices.BlockTableRecord)trans.GetObject(BlockTable[Autodesk.AutoCAD.DatabaseServices.BlockTableRecord.ModelSpace], Autodesk.AutoCAD.DatabaseServices.OpenMode.ForWrite);

                // Create a polyline for each figure
                foreach (var Figure in Figures)
                {
                    Autodesk.AutoCAD.DatabaseServices.Polyline polyline = new Autodesk.AutoCAD.DatabaseServices.Polyline();
                    foreach (var vertex in Figure.Vertices)
                    {
                        // IDs run 0, 1, 2 and so on within each figure, so each vertex is inserted
                        // at the end and polyline order follows point order.
                        polyline.AddVertexAt(vertex.ID, vertex.Vertex, vertex.Bulge, vertex.StartWidth, vertex.EndWidth);
                    }
                    // Add the new object to the block table record and the transaction
                    BlockTableRecord.AppendEntity(polyline);
                    trans.AddNewlyCreatedDBObject(polyline, true);
                }
                // Save the new object to the database
                trans.Commit();
            }
        }

        /// <summary>
        /// Converts each figure's points into polyline vertices. The first and last points always
        /// become vertices. A middle point whose predecessor is flagged IsPC becomes no vertex;
        /// instead it sets the bulge of the last vertex added, making that segment an arc through
        /// it. For example, A(PC), B, C gives vertices A and C, with A's bulge taken from the arc
        /// A-B-C. Like DrawLinework, it walks the Figures field.
        /// </summary>
        private void ProcessVertices(List<Linework> figures)
        {
            foreach (var figure in Figures)
            {
                // id counts vertices actually added, not points, because skipped arc midpoints
                // leave gaps in i.
                int id = 0;
                for (int i = 0, j = figure.Points.Count; i < j; i++)
                {
                    var sPoint = figure.Points[i];

                    // True only for points that have both a previous and a next point; with j = 3
                    // this holds for i = 1 alone.
                    if (i <= j - 2 && i > 0)
                    {
                        var sPrevious = figure.Points[i - 1];
                        var sNext = figure.Points[i + 1];

                        if (sPrevious.IsPC)
                        {
                            Autodesk.AutoCAD.Geometry.Point2d point1 = new(sPrevious.Easting, sPrevious.Northing);
                            Autodesk.AutoCAD.Geometry.Point2d point2 = new(sPoint.Easting, sPoint.Northing);
                            Autodesk.AutoCAD.Geometry.Point2d point3 = new(sNext.Easting, sNext.Northing);
                            Autodesk.AutoCAD.Geometry.CircularArc2d arc = new(point1, point2, point3);
                            // The bulge is the tangent of a quarter of the included angle. A half
                            // circle (sweep π) gives tan(π/4) = 1, and a quarter circle gives
                            // about 0.414.
                            double dBulgeValue = Math.Tan(0.25 * (arc.EndAngle - arc.StartAngle));
                            // AutoCAD bulges are positive for counterclockwise arcs, so a
                            // clockwise arc takes the negative value.
                            if (arc.IsClockWise)
                            {
                                dBulgeValue = -dBulgeValue;
                            }
                            // The last vertex belongs to the previous point, which was added on
                            // the prior pass unless it was itself an arc midpoint.
                            figure.Vertices[figure.Vertices.Count - 1].Bulge = dBulgeValue;
                        }
                        else
                        {
                            figure.Vertices.Add(new PolylinePoint(id, new Autodesk.AutoCAD.Geometry.Point2d(sPoint.Easting, sPoint.Northing), 0.0));
                            id++;
                        }
                    }
                    else
                    {
                        figure.Vertices.Add(new PolylinePoint(id, new Autodesk.AutoCAD.Geometry.Point2d(sPoint.Easting, sPoint.Northing), 0.0));
                        id++;
                    }
                }
            }
        }

        /// <summary>
        /// Strips trailing codes in a fixed order: end, 3-point curve, begin curve, begin, end
        /// curve, with each removal feeding the next check. So "EP BC E" becomes "EP BC" and then
        /// "EP". But "EP E BC" only loses "BC" and gives "EP E", because end is checked before
        /// begin curve.
        /// </summary>
        private string GetPointName(string description)
        {
            string sName = description;
            if (description.EndsWith(" " + TxtEnd.Text))
            {
                // Length - 1 - code length is the index of the space before the code, and Remove
                // drops everything from there. For example, "EP E" (length 4) keeps its first 2
                // characters.
                sName = description.Remove(description.Length - 1 - TxtEnd.Text.Length);
                description = sName;
            }

            if (description.EndsWith(" " + Txt3PointCurve.Text))
            {
                sName = description.Remove(description.Length - 1 - Txt3PointCurve.Text.Length);
                description = sName;
            }

            if (description.EndsWith(" " + TxtBeginCurve.Text))
            {
                sName = description.Remove(description.Length - 1 - TxtBeginCurve.Text.Length);
                description = sName;
            }

            if (description.EndsWith(" " + TxtBegin.Text))
            {
                sName = description.Remove(description.Length - 1 - TxtBegin.Text.Length);
                description = sName;
            }

            if (description.EndsWith(" " + TxtEndCurve.Text))
            {
                // This last strip does not update description because nothing is checked after it.
                sName = description.Remove(description.Length - 1 - TxtEndCurve.Text.Length);
            }

            return sName;
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void FrmImportPoints_Load(object sender, EventArgs e)
        {
            if (IsCivil3D())
            {
                OptCivilPoints.Enabled = true;
                OptCivilPoints.Checked = true;
            }
            else
            {
                OptCivilPoints.Enabled = false;
                OptPointBlocks.Checked = true;
            }
            // These texts must match, character for character, the strings that ParseFile compares
            // CmbFileFormat.Text against.
            CmbFileFormat.Items.Add("Point Number, Northing, Easting, Elevation, Description");
            CmbFileFormat.Items.Add("Point Number, Easting, Northing, Elevation, Description");
            CmbFileFormat.Items.Add("Northing, Easting, Elevation, Description");
            CmbFileFormat.Items.Add("Easting, Northing, Elevation, Description");
        }

        internal static bool IsCivil3D()
        {
            // A registered command named AeccToolSpace is taken as Civil 3D being present. Load
            // uses this to enable the Civil option, and PlotPoints uses it to choose the plotting
            // path.
            if (Autodesk.AutoCAD.Internal.Utils.IsCommandNameInUse("AeccToolSpace") != Autodesk.AutoCAD.Internal.CommandTypeFlags.NoneCmd)
            {
                return true;
            }

            return false;
        }

        private void CmbFileFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
			// Reads the start number straight from its text box, whose own handler resets invalid
			// text to an integer.
			ParseFile(Convert.ToInt32(TxtStartingPointNumber.Text));
		}

        private void ParseFile(int iStartNum)
        {
            // The grid is cleared before the guard, so an unset file, format or delimiter leaves
            // an empty preview.
            DgvPreview.Rows.Clear();
            // A first delimiter char of '.' counts as none, including one typed under Other. An
            // empty Other text gives a zero-length array and is also stopped here.
            if (TxtFileName.Text.Length > 0 && chrSplitter.Length > 0 && chrSplitter[0] != '.')
            {
                if (CmbFileFormat.Text == "Point Number, Northing, Easting, Elevation, Description")
                {
                    TxtStartingPointNumber.Enabled = false;
                    using StreamReader SR = new(TxtFileName.Text);
                    while (!SR.EndOfStream)
                    {
                        // A limit of 5 parts keeps any further delimiters inside the description.
                        // With spaces, "7 100 200 5 EP B" gives the description "EP B".
                        string[] sRow = SR.ReadLine().Split(chrSplitter, 5);
                        // Only the numeric fields are checked, with TryParse in the current
                        // culture. A line failing any check, such as a header, is skipped.
                        if (sRow.Length >= 5)
                        {
                            if (int.TryParse(sRow[0], out _))
                            {
                                if (double.TryParse(sRow[1], out _))
                                {
                                    if (double.TryParse(sRow[2], out _))
                                    {
                                        if (double.TryParse(sRow[3], out _))
                                        {
                                            DgvPreview.Rows.Add(sRow);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                if (CmbFileFormat.Text == "Point Number, Easting, Northing, Elevation, Description")
                {
                    TxtStartingPointNumber.Enabled = false;
                    using StreamReader SR = new(TxtFileName.Text);
                    while (!SR.EndOfStream)
                    {
                        string[] sRow = SR.ReadLine().Split(chrSplitter, 5);
                        if (sRow.Length >= 5)
                        {
                            if (int.TryParse(sRow[0], out _))
                            {
                                if (double.TryParse(sRow[1], out _))
                                {
                                    if (double.TryParse(sRow[2], out _))
                                    {
                                        if (double.TryParse(sRow[3], out _))
                                        {
                                            // Easting and northing are swapped into the grid's
                                            // northing-first order.
                                            DgvPreview.Rows.Add(new string[5] { sRow[0], sRow[2], sRow[1], sRow[3], sRow[4] });
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                if (CmbFileFormat.Text == "Northing, Easting, Elevation, Description")
                {
                    // Four-column formats have no number field, so numbers are generated from the
                    // starting number and its box is enabled.
                    TxtStartingPointNumber.Enabled = true;
                    using StreamReader SR = new(TxtFileName.Text);
                    int iRow = iStartNum;
                    while (!SR.EndOfStream)
                    {
                        string[] sRow = SR.ReadLine().Split(chrSplitter, 4);
                        if (sRow.Length >= 4)
                        {
                            if (double.TryParse(sRow[0], out _))
                            {
                                if (double.TryParse(sRow[1], out _))
                                {
                                    if (double.TryParse(sRow[2], out _))
                                    {
                                        DgvPreview.Rows.Add(new object[5] { iRow, sRow[0], sRow[1], sRow[2], sRow[3] });
                                    }
                                }
                            }
                        }
                        // Incremented for every line read, skipped ones included. With a start of
                        // 1 and one header line, the first point is numbered 2.
                        iRow++;
                    }
                }

                if (CmbFileFormat.Text == "Easting, Northing, Elevation, Description")
                {
                    TxtStartingPointNumber.Enabled = true;
                    using StreamReader SR = new(TxtFileName.Text);
                    int iRow = iStartNum;
                    while (!SR.EndOfStream)
                    {
                        string[] sRow = SR.ReadLine().Split(chrSplitter, 4);
                        if (sRow.Length >= 4)
                        {
                            if (double.TryParse(sRow[0], out _))
                            {
                                if (double.TryParse(sRow[1], out _))
                                {
                                    if (double.TryParse(sRow[2], out _))
                                    {
                                        // Easting and northing are swapped into the grid's
                                        // northing-first order.
                                        DgvPreview.Rows.Add(new object[5] { iRow, sRow[1], sRow[0], sRow[2], sRow[3] });
                                    }
                                }
                            }
                        }
                        iRow++;
                    }
                }
            }
        }

        private void BtnBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new();
            ofd.Filter = "All Files (*.*)|*.*";
            ofd.Multiselect = false;
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                TxtFileName.Text = ofd.FileName;
                StreamReader SR = new(ofd.FileName);
                string sFirstRow = SR.ReadLine() ?? "";
                SR.Close();

                // Figure out the splitter.
                // Commas.
                if (sFirstRow.Split(',').Length - 1 > 1)
                {
                    OptComma.Checked = true;
                }
                // Spaces.
                else if (sFirstRow.Split(' ').Length - 1 > 1)
                {
                    OptSpace.Checked = true;
                }
                // Tabs.
                else if (sFirstRow.Split('\t').Length - 1 > 1)
                {
                    OptTab.Checked = true;
                }
                else
                {
                    OptOther.Checked = true;
                }
                // Clearing the format means ParseFile matches no branch, so the preview refills
                // only after a format is picked for the new file.
                CmbFileFormat.SelectedIndex = -1;
            }
        }

        private void OptComma_CheckedChanged(object sender, EventArgs e)
        {
            if (OptComma.Checked)
            {
                chrSplitter = new char[] { ',' };
            }
            // This also runs on uncheck, reparsing with whatever chrSplitter holds at that moment.
            ParseFile(Convert.ToInt32(TxtStartingPointNumber.Text));
        }

        private void OptSpace_CheckedChanged(object sender, EventArgs e)
        {
            if (OptSpace.Checked)
            {
                chrSplitter = new char[] { ' ' };
            }
            ParseFile(Convert.ToInt32(TxtStartingPointNumber.Text));
        }

        private void OptTab_CheckedChanged(object sender, EventArgs e)
        {
            if (OptTab.Checked)
            {
                chrSplitter = new char[] { '\t' };
            }
            ParseFile(Convert.ToInt32(TxtStartingPointNumber.Text));
        }

        private void OptOther_CheckedChanged(object sender, EventArgs e)
        {
            if (OptOther.Checked)
            {
                // The Other text may hold several chars, and Split breaks on any one of them.
                chrSplitter = TxtDelimiter.Text.ToCharArray();
                TxtDelimiter.Enabled = true;
            }
            else
            {
                TxtDelimiter.Enabled = false;
            }
            ParseFile(Convert.ToInt32(TxtStartingPointNumber.Text));
        }

        private void TxtDelimiter_TextChanged(object sender, EventArgs e)
        {
            // Any change replaces the delimiter and reparses at once. Clearing the box leaves an
            // empty array, which ParseFile's guard rejects.
            chrSplitter = TxtDelimiter.Text.ToCharArray();
            ParseFile(Convert.ToInt32(TxtStartingPointNumber.Text));
        }

        private void TxtStartingPointNumber_TextChanged(object sender, EventArgs e)
        {
            int iStartNum = 1;
            // An invalid entry is reset to "1", so the handlers that convert this text with
            // Convert.ToInt32 see a number again. A valid one numbers the preview anew.
            if (!int.TryParse(TxtStartingPointNumber.Text, out iStartNum))
            {
                MessageBox.Show("Enter a valid starting number.");
                // Assigning "1" raises this handler again, which then parses with 1.
                TxtStartingPointNumber.Text = "1";
            }
            else
            {
                ParseFile(iStartNum);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is never assigned in InitializeComponent, so the null check is what keeps
            // this from throwing.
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
			label1 = new Label();
			TxtFileName = new TextBox();
			BtnBrowse = new Button();
			label2 = new Label();
			CmbFileFormat = new ComboBox();
			label3 = new Label();
			DgvPreview = new DataGridView();
			ColNumber = new DataGridViewTextBoxColumn();
			ColNorthing = new DataGridViewTextBoxColumn();
			ColEasting = new DataGridViewTextBoxColumn();
			ColElevation = new DataGridViewTextBoxColumn();
			ColDescription = new DataGridViewTextBoxColumn();
			groupBox1 = new GroupBox();
			Txt3PointCurve = new TextBox();
			label9 = new Label();
			TxtEndCurve = new TextBox();
			label8 = new Label();
			TxtBeginCurve = new TextBox();
			label7 = new Label();
			TxtEnd = new TextBox();
			label5 = new Label();
			TxtBegin = new TextBox();
			label4 = new Label();
			BtnOK = new Button();
			BtnCancel = new Button();
			label10 = new Label();
			OptComma = new RadioButton();
			OptSpace = new RadioButton();
			OptTab = new RadioButton();
			OptOther = new RadioButton();
			TxtDelimiter = new TextBox();
			groupBox2 = new GroupBox();
			TxtStartingPointNumber = new TextBox();
			label6 = new Label();
			OptPointBlocks = new RadioButton();
			OptCivilPoints = new RadioButton();
			((System.ComponentModel.ISupportInitialize)DgvPreview).BeginInit();
			groupBox1.SuspendLayout();
			groupBox2.SuspendLayout();
			SuspendLayout();
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new Point(12, 9);
			label1.Name = "label1";
			label1.Size = new Size(73, 17);
			label1.TabIndex = 0;
			label1.Text = "File name:";
			// 
			// TxtFileName
			// 
			TxtFileName.Location = new Point(12, 29);
			TxtFileName.Name = "TxtFileName";
			TxtFileName.ReadOnly = true;
			TxtFileName.Size = new Size(614, 22);
			TxtFileName.TabIndex = 1;
			// 
			// BtnBrowse
			// 
			BtnBrowse.Location = new Point(632, 29);
			BtnBrowse.Name = "BtnBrowse";
			BtnBrowse.Size = new Size(75, 23);
			BtnBrowse.TabIndex = 2;
			BtnBrowse.Text = "Browse...";
			BtnBrowse.UseVisualStyleBackColor = true;
			BtnBrowse.Click += BtnBrowse_Click;
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Location = new Point(12, 66);
			label2.Name = "label2";
			label2.Size = new Size(78, 17);
			label2.TabIndex = 3;
			label2.Text = "File format:";
			// 
			// CmbFileFormat
			// 
			CmbFileFormat.DropDownStyle = ComboBoxStyle.DropDownList;
			CmbFileFormat.FormattingEnabled = true;
			CmbFileFormat.Location = new Point(12, 86);
			CmbFileFormat.Name = "CmbFileFormat";
			CmbFileFormat.Size = new Size(695, 24);
			CmbFileFormat.TabIndex = 4;
			CmbFileFormat.SelectedIndexChanged += CmbFileFormat_SelectedIndexChanged;
			// 
			// label3
			// 
			label3.AutoSize = true;
			label3.Location = new Point(12, 200);
			label3.Name = "label3";
			label3.Size = new Size(61, 17);
			label3.TabIndex = 5;
			label3.Text = "Preview:";
			// 
			// DgvPreview
			// 
			DgvPreview.AllowUserToAddRows = false;
			DgvPreview.AllowUserToDeleteRows = false;
			DgvPreview.AllowUserToResizeRows = false;
			DgvPreview.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			DgvPreview.Columns.AddRange(new DataGridViewColumn[] { ColNumber, ColNorthing, ColEasting, ColElevation, ColDescription });
			DgvPreview.Location = new Point(12, 220);
			DgvPreview.Name = "DgvPreview";
			DgvPreview.ReadOnly = true;
			DgvPreview.RowHeadersVisible = false;
			DgvPreview.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			DgvPreview.RowTemplate.Height = 24;
			DgvPreview.SelectionMode = DataGridViewSelectionMode.CellSelect;
			DgvPreview.ShowRowErrors = false;
			DgvPreview.Size = new Size(695, 198);
			DgvPreview.TabIndex = 6;
			// 
			// ColNumber
			// 
			ColNumber.HeaderText = "Point Number";
			ColNumber.Name = "ColNumber";
			ColNumber.ReadOnly = true;
			ColNumber.Width = 125;
			// 
			// ColNorthing
			// 
			ColNorthing.HeaderText = "Northing";
			ColNorthing.Name = "ColNorthing";
			ColNorthing.ReadOnly = true;
			// 
			// ColEasting
			// 
			ColEasting.HeaderText = "Easting";
			ColEasting.Name = "ColEasting";
			ColEasting.ReadOnly = true;
			// 
			// ColElevation
			// 
			ColElevation.HeaderText = "Elevation";
			ColElevation.Name = "ColElevation";
			ColElevation.ReadOnly = true;
			// 
			// ColDescription
			// 
			ColDescription.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			ColDescription.HeaderText = "Description";
			ColDescription.Name = "ColDescription";
			ColDescription.ReadOnly = true;
			// 
			// groupBox1
			// 
			groupBox1.Controls.Add(Txt3PointCurve);
			groupBox1.Controls.Add(label9);
			groupBox1.Controls.Add(TxtEndCurve);
			groupBox1.Controls.Add(label8);
			groupBox1.Controls.Add(TxtBeginCurve);
			groupBox1.Controls.Add(label7);
			groupBox1.Controls.Add(TxtEnd);
			groupBox1.Controls.Add(label5);
			groupBox1.Controls.Add(TxtBegin);
			groupBox1.Controls.Add(label4);
			groupBox1.Location = new Point(12, 424);
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new Size(695, 130);
			groupBox1.TabIndex = 7;
			groupBox1.TabStop = false;
			groupBox1.Text = "Linework codes";
			// 
			// Txt3PointCurve
			// 
			Txt3PointCurve.Location = new Point(551, 86);
			Txt3PointCurve.Name = "Txt3PointCurve";
			Txt3PointCurve.Size = new Size(100, 22);
			Txt3PointCurve.TabIndex = 11;
			Txt3PointCurve.Text = "C3";
			Txt3PointCurve.TextAlign = HorizontalAlignment.Center;
			// 
			// label9
			// 
			label9.AutoSize = true;
			label9.Location = new Point(448, 89);
			label9.Name = "label9";
			label9.Size = new Size(97, 17);
			label9.TabIndex = 10;
			label9.Text = "3 Point Curve:";
			// 
			// TxtEndCurve
			// 
			TxtEndCurve.Location = new Point(551, 58);
			TxtEndCurve.Name = "TxtEndCurve";
			TxtEndCurve.Size = new Size(100, 22);
			TxtEndCurve.TabIndex = 9;
			TxtEndCurve.Text = "EC";
			TxtEndCurve.TextAlign = HorizontalAlignment.Center;
			// 
			// label8
			// 
			label8.AutoSize = true;
			label8.Location = new Point(448, 61);
			label8.Name = "label8";
			label8.Size = new Size(78, 17);
			label8.TabIndex = 8;
			label8.Text = "End Curve:";
			// 
			// TxtBeginCurve
			// 
			TxtBeginCurve.Location = new Point(551, 30);
			TxtBeginCurve.Name = "TxtBeginCurve";
			TxtBeginCurve.Size = new Size(100, 22);
			TxtBeginCurve.TabIndex = 7;
			TxtBeginCurve.Text = "BC";
			TxtBeginCurve.TextAlign = HorizontalAlignment.Center;
			// 
			// label7
			// 
			label7.AutoSize = true;
			label7.Location = new Point(448, 33);
			label7.Name = "label7";
			label7.Size = new Size(89, 17);
			label7.TabIndex = 6;
			label7.Text = "Begin Curve:";
			// 
			// TxtEnd
			// 
			TxtEnd.Location = new Point(134, 58);
			TxtEnd.Name = "TxtEnd";
			TxtEnd.Size = new Size(100, 22);
			TxtEnd.TabIndex = 3;
			TxtEnd.Text = "E";
			TxtEnd.TextAlign = HorizontalAlignment.Center;
			// 
			// label5
			// 
			label5.AutoSize = true;
			label5.Location = new Point(31, 61);
			label5.Name = "label5";
			label5.Size = new Size(37, 17);
			label5.TabIndex = 2;
			label5.Text = "End:";
			// 
			// TxtBegin
			// 
			TxtBegin.Location = new Point(134, 30);
			TxtBegin.Name = "TxtBegin";
			TxtBegin.Size = new Size(100, 22);
			TxtBegin.TabIndex = 1;
			TxtBegin.Text = "B";
			TxtBegin.TextAlign = HorizontalAlignment.Center;
			// 
			// label4
			// 
			label4.AutoSize = true;
			label4.Location = new Point(31, 33);
			label4.Name = "label4";
			label4.Size = new Size(48, 17);
			label4.TabIndex = 0;
			label4.Text = "Begin:";
			// 
			// BtnOK
			// 
			BtnOK.Location = new Point(551, 647);
			BtnOK.Name = "BtnOK";
			BtnOK.Size = new Size(75, 23);
			BtnOK.TabIndex = 8;
			BtnOK.Text = "OK";
			BtnOK.UseVisualStyleBackColor = true;
			BtnOK.Click += BtnOK_Click;
			// 
			// BtnCancel
			// 
			BtnCancel.Location = new Point(632, 647);
			BtnCancel.Name = "BtnCancel";
			BtnCancel.Size = new Size(75, 23);
			BtnCancel.TabIndex = 9;
			BtnCancel.Text = "Cancel";
			BtnCancel.UseVisualStyleBackColor = true;
			BtnCancel.Click += BtnCancel_Click;
			// 
			// label10
			// 
			label10.AutoSize = true;
			label10.Location = new Point(9, 127);
			label10.Name = "label10";
			label10.Size = new Size(67, 17);
			label10.TabIndex = 10;
			label10.Text = "Delimiter:";
			// 
			// OptComma
			// 
			OptComma.AutoSize = true;
			OptComma.Location = new Point(74, 161);
			OptComma.Name = "OptComma";
			OptComma.Size = new Size(76, 21);
			OptComma.TabIndex = 11;
			OptComma.TabStop = true;
			OptComma.Text = "Comma";
			OptComma.UseVisualStyleBackColor = true;
			OptComma.CheckedChanged += OptComma_CheckedChanged;
			// 
			// OptSpace
			// 
			OptSpace.AutoSize = true;
			OptSpace.Location = new Point(210, 161);
			OptSpace.Name = "OptSpace";
			OptSpace.Size = new Size(69, 21);
			OptSpace.TabIndex = 12;
			OptSpace.TabStop = true;
			OptSpace.Text = "Space";
			OptSpace.UseVisualStyleBackColor = true;
			OptSpace.CheckedChanged += OptSpace_CheckedChanged;
			// 
			// OptTab
			// 
			OptTab.AutoSize = true;
			OptTab.Location = new Point(337, 161);
			OptTab.Name = "OptTab";
			OptTab.Size = new Size(54, 21);
			OptTab.TabIndex = 13;
			OptTab.TabStop = true;
			OptTab.Text = "Tab";
			OptTab.UseVisualStyleBackColor = true;
			OptTab.CheckedChanged += OptTab_CheckedChanged;
			// 
			// OptOther
			// 
			OptOther.AutoSize = true;
			OptOther.Location = new Point(463, 161);
			OptOther.Name = "OptOther";
			OptOther.Size = new Size(65, 21);
			OptOther.TabIndex = 14;
			OptOther.TabStop = true;
			OptOther.Text = "Other";
			OptOther.UseVisualStyleBackColor = true;
			OptOther.CheckedChanged += OptOther_CheckedChanged;
			// 
			// TxtDelimiter
			// 
			TxtDelimiter.Enabled = false;
			TxtDelimiter.Location = new Point(551, 160);
			TxtDelimiter.Name = "TxtDelimiter";
			TxtDelimiter.Size = new Size(100, 22);
			TxtDelimiter.TabIndex = 12;
			TxtDelimiter.Text = "|";
			TxtDelimiter.TextAlign = HorizontalAlignment.Center;
			TxtDelimiter.TextChanged += TxtDelimiter_TextChanged;
			// 
			// groupBox2
			// 
			groupBox2.Controls.Add(TxtStartingPointNumber);
			groupBox2.Controls.Add(label6);
			groupBox2.Controls.Add(OptPointBlocks);
			groupBox2.Controls.Add(OptCivilPoints);
			groupBox2.Location = new Point(12, 560);
			groupBox2.Name = "groupBox2";
			groupBox2.Size = new Size(695, 65);
			groupBox2.TabIndex = 15;
			groupBox2.TabStop = false;
			groupBox2.Text = "Point creation";
			// 
			// TxtStartingPointNumber
			// 
			TxtStartingPointNumber.Location = new Point(551, 20);
			TxtStartingPointNumber.Name = "TxtStartingPointNumber";
			TxtStartingPointNumber.Size = new Size(100, 22);
			TxtStartingPointNumber.TabIndex = 13;
			TxtStartingPointNumber.Text = "1";
			TxtStartingPointNumber.TextAlign = HorizontalAlignment.Center;
			TxtStartingPointNumber.TextChanged += TxtStartingPointNumber_TextChanged;
			// 
			// label6
			// 
			label6.AutoSize = true;
			label6.Location = new Point(397, 23);
			label6.Name = "label6";
			label6.Size = new Size(148, 17);
			label6.TabIndex = 12;
			label6.Text = "Starting point number:";
			// 
			// OptPointBlocks
			// 
			OptPointBlocks.AutoSize = true;
			OptPointBlocks.Location = new Point(237, 21);
			OptPointBlocks.Name = "OptPointBlocks";
			OptPointBlocks.Size = new Size(105, 21);
			OptPointBlocks.TabIndex = 1;
			OptPointBlocks.TabStop = true;
			OptPointBlocks.Text = "Point blocks";
			OptPointBlocks.UseVisualStyleBackColor = true;
			// 
			// OptCivilPoints
			// 
			OptCivilPoints.AutoSize = true;
			OptCivilPoints.Location = new Point(62, 21);
			OptCivilPoints.Name = "OptCivilPoints";
			OptCivilPoints.Size = new Size(119, 21);
			OptCivilPoints.TabIndex = 0;
			OptCivilPoints.TabStop = true;
			OptCivilPoints.Text = "Civil 3D Points";
			OptCivilPoints.UseVisualStyleBackColor = true;
			// 
			// FrmImportPoints
			// 
			AutoScaleDimensions = new SizeF(8F, 16F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(719, 682);
			Controls.Add(groupBox2);
			Controls.Add(TxtDelimiter);
			Controls.Add(OptOther);
			Controls.Add(OptTab);
			Controls.Add(OptSpace);
			Controls.Add(OptComma);
			Controls.Add(label10);
			Controls.Add(BtnCancel);
			Controls.Add(BtnOK);
			Controls.Add(groupBox1);
			Controls.Add(DgvPreview);
			Controls.Add(label3);
			Controls.Add(CmbFileFormat);
			Controls.Add(label2);
			Controls.Add(BtnBrowse);
			Controls.Add(TxtFileName);
			Controls.Add(label1);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "FrmImportPoints";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			Text = "Linework Pro - Import Points";
			Load += FrmImportPoints_Load;
			((System.ComponentModel.ISupportInitialize)DgvPreview).EndInit();
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			groupBox2.ResumeLayout(false);
			groupBox2.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
        #endregion
    }
}
