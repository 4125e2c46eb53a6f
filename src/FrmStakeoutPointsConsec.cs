/*
 * Builds a consecutive stakeout listing from Civil 3D COGO points in a Windows form. Point numbers
 * are gathered into LstNums from checked point groups or an on-screen pick and condensed into a
 * range string in TxtPointRange. Preview expands that text, checks that each point exists and
 * fills DgvPreview with rows of backsight, point, angle right, horizontal distance and foresight.
 * OK then writes those grid rows to a text file or to a table in model space and closes the form.
 * Every change to the range text clears the grid, so Preview must run after the last edit and
 * before OK.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Civil.ApplicationServices;
using Autodesk.Civil.DatabaseServices;
using DataTable = System.Data.DataTable;
using System.Text.RegularExpressions;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Civil;


namespace VelveLor
{
    public class FrmStakeoutPointsConsec : Form
    {
        /// <summary>
        /// Plan position of the COGO point picked in BtnPickSetup_Click, with X holding Easting and
        /// Y holding Northing, the same axis order CalcAzimuth expects; a cancelled pick leaves the
        /// previous value in place.
        /// </summary>
        private Point2d ptSetup;
        // Required designer variable.
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Point numbers collected by ProcessPointGroups or BtnPickPoints_Click. Each of them
        /// clears the list before refilling it, and CondensePointList sorts it in place, so after
        /// any rebuild it is ascending. The group path skips numbers already present.
        /// </summary>
        List<uint> LstNums = new List<uint>();
        /// <summary>
        /// Holds the point group names loaded in FrmStakeoutPoints_Load; ProcessPointGroups looks
        /// each checked name back up in the drawing's point group collection, so the item text must
        /// stay the exact group name.
        /// </summary>
        private CheckedListBox LstPointGroups;
        private DataGridView DgvPreview;
        private System.Windows.Forms.Label label2;
        private Button BtnOK;
        private Button BtnCancel;
        private GroupBox groupBox3;
        private TextBox TxtPointRange;
        private RadioButton OptPointRange;
        private RadioButton OptPointGroups;
        private Button BtnPickPoints;
        private Button BtnPreview;
        private RadioButton OptSaveTextFile;
        private RadioButton OptDrawTable;
        private GroupBox groupBox2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private RadioButton OptDEC;
        private RadioButton OptDMS;
        private DataGridViewTextBoxColumn ColBackSight;
        private DataGridViewTextBoxColumn ColNumber;
        private DataGridViewTextBoxColumn ColAngle;
        private DataGridViewTextBoxColumn ColDistance;
        private DataGridViewTextBoxColumn ColFS;
        private DataGridViewTextBoxColumn ColNorthing;
        private DataGridViewTextBoxColumn ColEasting;
        private DataGridViewTextBoxColumn ColElevation;
        private DataGridViewTextBoxColumn ColDescription;

        public FrmStakeoutPointsConsec()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }
        private void BtnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Fills the group list from the active Civil 3D drawing. The transaction is only read
        /// from, so letting it end without Commit discards nothing.
        /// </summary>
        private void FrmStakeoutPoints_Load(object sender, EventArgs e)
        {
            Database acCurDb = Autodesk.AutoCAD.ApplicationServices.
               Application.DocumentManager.MdiActiveDocument.Database;
            CivilDocument cDoc = CivilApplication.ActiveDocument;

            using (Transaction acTrans = acCurDb.TransactionManager.StartTransaction())
            {
                foreach (ObjectId acObjId in cDoc.PointGroups)
                {
                    PointGroup pntGrp = acTrans.GetObject(acObjId, OpenMode.ForRead)
                         as PointGroup;
                    LstPointGroups.Items.Add(pntGrp.Name);
                }
            }

        }

        /// <summary>
        /// Entering group mode clears the range text, which through TxtPointRange_TextChanged also
        /// clears the preview. It then locks manual entry and picking and rebuilds the range from
        /// whichever groups are already checked.
        /// </summary>
        private void OptPointGroups_CheckedChanged(object sender, EventArgs e)
        {
            if (OptPointGroups.Checked == true)
            {
                TxtPointRange.Clear();
                LstPointGroups.Enabled = true;
                TxtPointRange.Enabled = false;
                BtnPickPoints.Enabled = false;
                ProcessPointGroups();
            }
        }

        /// <summary>
        /// Point-range mode leaves the current text in place, so a range built from groups can be
        /// edited by hand or replaced by a pick.
        /// </summary>
        private void OptPointRange_CheckedChanged(object sender, EventArgs e)
        {
            if (OptPointRange.Checked == true)
            {
                LstPointGroups.Enabled = false;
                TxtPointRange.Enabled = true;
                BtnPickPoints.Enabled = true;
            }
        }

        /// <summary>
        /// Rebuilds the range after each mouse release on the list. Clearing the grid first means a
        /// preview never shows points from an earlier group selection.
        /// </summary>
        private void LstPointGroups_MouseUp(object sender, MouseEventArgs e)
        {
            DgvPreview.Rows.Clear();
            ProcessPointGroups();
        }
        /// <summary>
        /// Unions the point numbers of every checked group into LstNums, dropping duplicates with a
        /// linear Contains check, then writes the condensed form to TxtPointRange. For groups
        /// holding 1,2,3 and 3,5 the list becomes 1,2,3,5 and the text 1-3,5. With nothing checked
        /// the list is empty and CondensePointList writes 0.
        /// </summary>
        private void ProcessPointGroups()
        {
            Database acCurDb = Autodesk.AutoCAD.ApplicationServices.
                Application.DocumentManager.MdiActiveDocument.Database;
            CivilDocument cDoc = CivilApplication.ActiveDocument;
            LstNums.Clear();
            using (Transaction acTrans = acCurDb.TransactionManager.StartTransaction())
            {
                string PID = "";
                for (int i = 0; i < LstPointGroups.Items.Count; i++)
                {
                    if (LstPointGroups.GetItemChecked(i) == true)
                    {
                        PID = LstPointGroups.Items[i].ToString();
                        // The indexer finds the group by the same name that was shown in the list.
                        ObjectId PointGroupId = cDoc.PointGroups[PID];
                        PointGroup pntGrp = acTrans.GetObject(PointGroupId, OpenMode.ForRead) as PointGroup;
                        uint[] intNums = pntGrp.GetPointNumbers();
                        for (int j = 0; j < intNums.Length; j++)
                        {
                            if (LstNums.Contains(intNums[j]) == false)
                            {
                                LstNums.Add(intNums[j]);
                            }
                        }
                    }
                }
                LstNums.Sort();
                // Assigning the text raises TextChanged, which clears the preview grid, so a new
                // group selection always needs a fresh Preview.
                TxtPointRange.Text = CondensePointList(LstNums);
            }
        }
        /// <summary>
        /// StartUserInteraction hides this form while the editor prompt runs. On a confirmed pick
        /// the chosen point's Easting and Northing go into ptSetup. On cancel ptSetup is untouched,
        /// but the grid is still cleared.
        /// </summary>
        private void BtnPickSetup_Click(object sender, EventArgs e)
        {
            DgvPreview.Rows.Clear();

            Document docCur = Autodesk.AutoCAD.ApplicationServices.
                Application.DocumentManager.MdiActiveDocument;
            Database db = docCur.Database;
            Editor ed = docCur.Editor;

            using (ed.StartUserInteraction(this))
            {
                //Create Prompt options for selection
                PromptSelectionOptions opts = new PromptSelectionOptions();
                // SingleOnly ends the prompt after the first selection, and the DXF start-code
                // filter built below admits only entities whose DXF name is AECC_COGO_POINT.
                opts.SingleOnly = true;
                opts.MessageForAdding = "\nSelect Civil 3D Point Object";

                //Create Type Values for filter
                TypedValue[] typeValue = new TypedValue[] { new TypedValue((int)DxfCode.Start, "AECC_COGO_POINT") };

                //Create filter
                SelectionFilter typeFilter = new SelectionFilter(typeValue);

                //Get selection using filter and prompt options
                PromptSelectionResult selResult = ed.GetSelection(opts, typeFilter);

                if (selResult.Status == PromptStatus.OK)
                {
                    using (Transaction tr = db.TransactionManager.StartTransaction())
                    {
                        CogoPoint cPt =
                            tr.GetObject(selResult.Value[0].ObjectId, OpenMode.ForRead) as CogoPoint;
                        ptSetup = new Point2d(cPt.Easting, cPt.Northing);
                        tr.Commit();
                    }
                }
                ValidateStationBacksight();
            }
        }

        /// <summary>
        /// Runs the same single-point prompt as BtnPickSetup_Click and clears the preview before
        /// and after it.
        /// </summary>
        private void BtnPickBacksight_Click(object sender, EventArgs e)
        {
            DgvPreview.Rows.Clear();

            Document docCur = Autodesk.AutoCAD.ApplicationServices.
                Application.DocumentManager.MdiActiveDocument;
            Database db = docCur.Database;
            Editor ed = docCur.Editor;

            using (ed.StartUserInteraction(this))
            {
                //Create Prompt options for selection
                PromptSelectionOptions opts = new PromptSelectionOptions();
                opts.SingleOnly = true;
                opts.MessageForAdding = "\nSelect Civil 3D Point Object";

                //Create Type Values for filter
                TypedValue[] typeValue = new TypedValue[] { new TypedValue((int)DxfCode.Start, "AECC_COGO_POINT") };

                //Create filter
                SelectionFilter typeFilter = new SelectionFilter(typeValue);

                //Get selection using filter and prompt options
                PromptSelectionResult selResult = ed.GetSelection(opts, typeFilter);

                if (selResult.Status == PromptStatus.OK)
                {
                    using (Transaction tr = db.TransactionManager.StartTransaction())
                    {
                        CogoPoint cPt =
                            tr.GetObject(selResult.Value[0].ObjectId, OpenMode.ForRead) as CogoPoint;
                        tr.Commit();
                    }
                }
                ValidateStationBacksight();
            }
        }
        /// <summary>
        /// Clears only the preview, so whatever follows a setup or backsight pick must be previewed
        /// again.
        /// </summary>
        private void ValidateStationBacksight()
        {
            DgvPreview.Rows.Clear();
        }
        /// <summary>
        /// Returns the plan azimuth in degrees, clockwise from grid north (+Y), of the line from
        /// ptSetup to ptBacksight, between 0 and 360. Points on an axis are settled first because
        /// the quadrant tests below use strict signs and would leave the result at 0 for them.
        /// </summary>
        private double CalcAzimuth(Point2d ptSetup, Point2d ptBacksight)
        {
            double dAz = 0;
            double dy = 0;
            double dx = 0;
            dy = ptBacksight.Y - ptSetup.Y;
            dx = ptBacksight.X - ptSetup.X;
            // Coincident points have no direction and return 0.
            if (dy == 0 && dx == 0)
            {
                return dAz;
            }
            else if (dy == 0 && dx > 0)
            {
                // Due east is 90 and due west is 270.
                dAz = 90;
                return dAz;
            }
            else if (dy == 0 && dx < 0)
            {
                dAz = 270;
                return dAz;
            }
            if (dx == 0 && dy == 0)
            {
                return dAz;
            }
            else if (dx == 0 && dy > 0)
            {
                // Due north is 0 and due south is 180.
                dAz = 0;
                return dAz;
            }
            else if (dx == 0 && dy < 0)
            {
                dAz = 180;
                return dAz;
            }
            //Quadrant 1
            if (dx > 0 && dy > 0)
            {
                // Atan(dx/dy) measures the angle off the north-south axis. Taking its absolute
                // value and adding the offset for each quadrant maps it into that quadrant's
                // compass range.
                dAz = Math.Atan(dx / dy);
                dAz = Math.Abs(dAz * 180 / Math.PI);
            }
            // Quadrant 2
            if (dx > 0 && dy < 0)
            {
                // Example for quadrant 2: a target 1 east and 1 south gives Atan(-1) = -45
                // degrees, so 180 - 45 = 135.
                dAz = Math.Atan(dx / dy);
                dAz = 180 - Math.Abs(dAz * 180 / Math.PI);
            }
            //Quadrant 3
            if (dx < 0 && dy < 0)
            {
                dAz = Math.Atan(dx / dy);
                dAz = 180 + Math.Abs(dAz * 180 / Math.PI);
            }
            // Quadrant 4
            if (dx < 0 && dy > 0)
            {
                // Example for quadrant 4: a target 1 west and 1 north gives Atan(-1) = -45
                // degrees, so 360 - 45 = 315.
                dAz = Math.Atan(dx / dy);
                dAz = 360 - Math.Abs(dAz * 180 / Math.PI);
            }

            return dAz;
        }

        /// <summary>
        /// Prompts for any number of COGO points and, on a confirmed selection, replaces LstNums
        /// with their point numbers. Pick order is lost because CondensePointList sorts the list. A
        /// cancelled prompt keeps the old list and text but still clears the grid.
        /// </summary>
        private void BtnPickPoints_Click(object sender, EventArgs e)
        {
            DgvPreview.Rows.Clear();

            Document docCur = Autodesk.AutoCAD.ApplicationServices.
                Application.DocumentManager.MdiActiveDocument;
            Editor ed = docCur.Editor;


            using (ed.StartUserInteraction(this))
            {
                //Create Prompt options for selection
                PromptSelectionOptions opts = new PromptSelectionOptions();
                opts.MessageForAdding = "\nSelect Civil 3D Point Object";

                //Create Type Values for filter
                TypedValue[] typeValue = new TypedValue[] { new TypedValue((int)DxfCode.Start, "AECC_COGO_POINT") };

                //Create filter
                SelectionFilter typeFilter = new SelectionFilter(typeValue);

                //Get selection using filter and prompt options
                PromptSelectionResult selResult = ed.GetSelection(opts, typeFilter);

                if (selResult.Status == PromptStatus.OK)
                {
                    LstNums.Clear();
                    using (Transaction tr = docCur.TransactionManager.StartTransaction())
                    {
                        ObjectId[] ids = selResult.Value.GetObjectIds();

                        Type pointType = typeof(CogoPoint);

                        foreach (ObjectId id in ids)
                        {
                            Autodesk.AutoCAD.Runtime.RXObject.GetClass(pointType);
                            Autodesk.AutoCAD.DatabaseServices.Entity thisObj = tr.GetObject(id, OpenMode.ForRead) as Autodesk.AutoCAD.DatabaseServices.Entity;
                            
                            // Only objects whose runtime class is AeccDbCogoPoint are read as
                            // CogoPoint; anything else in the selection is skipped.
                            if (thisObj.GetRXClass().Name == "AeccDbCogoPoint")
                            {
                                CogoPoint point = tr.GetObject(id, OpenMode.ForRead) as CogoPoint;
                               
                                LstNums.Add(point.PointNumber);
                            }
                        }

                        tr.Commit();
                        // Writing the condensed text raises TextChanged, which clears the preview
                        // again.
                        TxtPointRange.Text = CondensePointList(LstNums);
                    }
                }

            }
        }

        /// <summary>
        /// Sorts the caller's list in place and writes it as comma-separated numbers, turning each
        /// run of consecutive numbers into first-last. strDelim is both the piece appended each
        /// step and the state: "-" means a run has just opened, "" means the run is still going,
        /// and anything else means the last number ended a group.
        /// </summary>
        private string CondensePointList(List<uint> LstNums)
        {
            string strCondensed = "";
            string strDelim = "";
            int intLastPoint = 0;
            int intPoint = 0;
            LstNums.Sort();
            int t = 0;
            // Trace for 1,2,3,5: the first pass appends 1, then 2 appends -, 3 appends nothing,
            // and 5 breaks a run, so it appends 3,5. The result is 1-3,5.
            foreach (int pNum in LstNums)
            {
                intPoint = pNum;
                if (t == 0)
                {
                    strDelim = intPoint.ToString();
                    intLastPoint = intPoint;
                }
                else
                {
                    if (intPoint == intLastPoint + 1)
                    {
                        if (strDelim == "-" || strDelim == "")
                        {
                            strDelim = "";
                        }
                        else
                        {
                            strDelim = "-";
                        }
                    }
                    else
                    {
                        if (strDelim == "-" || strDelim == "")
                        {
                            // A break right after a run closes the run with its last number before
                            // adding the new one. A break after a lone number adds only a comma
                            // and the new number, so 1,3 stays 1,3.
                            strDelim = intLastPoint.ToString() + "," + intPoint.ToString();
                        }
                        else
                        {
                            strDelim = "," + intPoint.ToString();
                        }
                    }
                    intLastPoint = intPoint;
                }
                strCondensed = strCondensed + strDelim;
                t = t + 1;
            }
            // A run still open at the end is closed with the final number, so 1,2 becomes 1-2. On
            // an empty list only this step runs and yields 0, since intPoint never leaves its
            // initial value.
            if (strDelim == "" || strDelim == "-")
            {
                strCondensed = strCondensed + intPoint.ToString();
            }
            return strCondensed;
        }

        /// <summary>
        /// Expands a range string such as 1-3,5 into 1,2,3,5, keeping the given order and any
        /// duplicates, since Preview treats the order as the traverse sequence. Items are boxed
        /// uint, so readers must unbox with (uint), not (int). Blank or non-numeric parts make
        /// Convert.ToUInt32 throw, which BtnPreview_Click catches. A range whose start exceeds its
        /// end adds nothing, and anything after a second hyphen is ignored.
        /// </summary>
        public static System.Collections.ArrayList GetPointsFromRange(string strRange)
        {
            System.Collections.ArrayList arrValues = new System.Collections.ArrayList();
            char[] delimiterChars = { ',' };
            string[] words = strRange.Split(delimiterChars);
            for (int i = 0; i < words.GetLength(0); i++)
            {
                if (words[i].Contains("-") == true)
                {
                    char[] delimiter = { '-' };
                    string[] nums = words[i].Split(delimiter);
                    uint rangeStart = Convert.ToUInt32(nums[0]);
                    uint rangeEnd = Convert.ToUInt32(nums[1]);

                    // This loop is inclusive of rangeEnd, so "4-4" yields the single value 4.
                    for (uint p = rangeStart; p <= rangeEnd; p++)
                    {
                        arrValues.Add(p);
                    }
                }
                else
                {
                    arrValues.Add(Convert.ToUInt32(words[i]));
                }
            }
            return arrValues;
        }
        /// <summary>
        /// Validates the range and then builds the preview rows. The checks run in order: a checked
        /// group in group mode, a range that parses, at least two numbers, and every number
        /// existing as a COGO point. The first failure stops with a message and leaves an empty
        /// grid.
        /// </summary>
        private void BtnPreview_Click(object sender, EventArgs e)
        {
            DgvPreview.Rows.Clear();
            if (LstPointGroups.CheckedIndices.Count == 0 && OptPointGroups.Checked == true)
            {
                MessageBox.Show("Please select at least one Point Group.");
                return;
            }
            ArrayList arrNums;
            try
            {
                arrNums = GetPointsFromRange(TxtPointRange.Text);
            }
            catch
            {
                MessageBox.Show("Please enter a valid Point Range.");
                return;
            }
            if (arrNums.Count < 2)
            {
                MessageBox.Show("Please select at least two points.");
                return;
            }
            // Every number is checked for existence before the transaction starts, so
            // GetPointByPointNumber below is only reached for points that were found.
            foreach (uint num in arrNums)
            {
                if (!CheckPointExists(num))
                {
                    MessageBox.Show("Point " + num + " does not exist.");
                    return;
                }
            }

            Database db = Autodesk.AutoCAD.ApplicationServices.
                    Application.DocumentManager.MdiActiveDocument.Database;
            CivilDocument cDoc = CivilApplication.ActiveDocument;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // Each row covers one point in list order, with the previous point as BS and the
                // following point as FS. The last number is only ever used as an FS, so n numbers
                // give n-1 rows. The loop reads arrNums[i + 1] on the first pass, so a range of
                // fewer than two numbers is refused above.
                for (int i = 0; i < arrNums.Count; i++)
                {
                    double dAngle = 0;
                    ObjectId currPointId = cDoc.CogoPoints.GetPointByPointNumber((uint)arrNums[i]);
                    CogoPoint curCogoPt = tr.GetObject(currPointId, OpenMode.ForRead) as CogoPoint;
                    // The first point has no previous station, so its row uses the point itself as
                    // BS, an angle of 0 and the distance to the next point.
                    if (i == 0)
                    {
                        ObjectId nextPointId = cDoc.CogoPoints.GetPointByPointNumber((uint)arrNums[i + 1]); // Next Point
                        CogoPoint nextCogoPt = tr.GetObject(nextPointId, OpenMode.ForRead) as CogoPoint;
                        Point2d ptNext = new Point2d(nextCogoPt.Easting, nextCogoPt.Northing);
                        // The distance is horizontal only: it is taken from the Northing and
                        // Easting differences, and elevation is ignored.
                        double dDistanceNext = Math.Sqrt((ptNext.Y - curCogoPt.Northing) * (ptNext.Y - curCogoPt.Northing) + (ptNext.X - curCogoPt.Easting) * (ptNext.X - curCogoPt.Easting));
                        if (OptDMS.Checked == true)
                        {
                            DgvPreview.Rows.Add(
                            curCogoPt.PointNumber,
                            curCogoPt.PointNumber,
                            DecimalToDMS(dAngle),
                            dDistanceNext.ToString("N3"),
                            nextCogoPt.PointNumber,
                            curCogoPt.Northing.ToString("N4"),
                            curCogoPt.Easting.ToString("N4"),
                            curCogoPt.Elevation,
                            curCogoPt.FullDescription);
                        }
                        else
                        {
                            DgvPreview.Rows.Add(curCogoPt.PointNumber, curCogoPt.PointNumber,
                            dAngle.ToString("##0.000000"), dDistanceNext.ToString("N3"), nextCogoPt.PointNumber,
                            curCogoPt.Northing.ToString("N4"), curCogoPt.Easting.ToString("N4"),
                            curCogoPt.Elevation, curCogoPt.FullDescription);
                        }
                    }
                    // Each middle point gets the previous point as BS and the next point as FS,
                    // each looked up again by number.
                    if (i > 0 && i < arrNums.Count - 1)
                    {
                        ObjectId prevPointId = cDoc.CogoPoints.GetPointByPointNumber((uint)arrNums[i - 1]); // Previous Point
                        CogoPoint prevCogoPt = (CogoPoint)tr.GetObject(prevPointId, OpenMode.ForRead);
                        ObjectId nextPointId = cDoc.CogoPoints.GetPointByPointNumber((uint)arrNums[i + 1]); // Next Point
                        CogoPoint nextCogoPt = tr.GetObject(nextPointId, OpenMode.ForRead) as CogoPoint;

                        Point2d currPoint = new Point2d(curCogoPt.Easting, curCogoPt.Northing);
                        Point2d prevPoint = new Point2d(prevCogoPt.Easting, prevCogoPt.Northing);
                        Point2d nextPoint = new Point2d(nextCogoPt.Easting, nextCogoPt.Northing);

                        // Angle right is the clockwise turn from the backsight azimuth to the
                        // foresight azimuth. Standing at 0,0 with BS due north (0) and FS due east
                        // (90) gives 90. With BS due east and FS due north it gives 360 - 90 + 0 =
                        // 270. Equal azimuths match neither test and leave 0.
                        double dPrev = CalcAzimuth(currPoint, prevPoint);
                        double dNext = CalcAzimuth(currPoint, nextPoint);
                        if (dNext > dPrev)
                        {
                            dAngle = dNext - dPrev;
                        }
                        if (dNext < dPrev)
                        {
                            dAngle = 360 - dPrev + dNext;
                        }
                        double dDistanceNext = Math.Sqrt((nextPoint.Y - curCogoPt.Northing) * (nextPoint.Y - curCogoPt.Northing) + (nextPoint.X - curCogoPt.Easting) * (nextPoint.X - curCogoPt.Easting));
                        // DMS mode stores the DD.MMSS string from DecimalToDMS, and decimal mode
                        // stores six decimal places. Angle, distance, northing and easting enter
                        // the grid as strings, while point numbers stay uint and elevation stays
                        // double.
                        if (OptDMS.Checked == true)
                        {
                            DgvPreview.Rows.Add(prevCogoPt.PointNumber, curCogoPt.PointNumber,
                            DecimalToDMS(dAngle), dDistanceNext.ToString("N3"),
                            nextCogoPt.PointNumber, curCogoPt.Northing.ToString("N4"), curCogoPt.Easting.ToString("N4"),
                            curCogoPt.Elevation, curCogoPt.FullDescription);
                        }
                        else
                        {
                            DgvPreview.Rows.Add(prevCogoPt.PointNumber, curCogoPt.PointNumber,
                            dAngle.ToString("##0.000000"), dDistanceNext.ToString("N3"),
                            nextCogoPt.PointNumber, curCogoPt.Northing.ToString("N4"), curCogoPt.Easting.ToString("N4"),
                            curCogoPt.Elevation, curCogoPt.FullDescription);
                        }
                    }
                }
                tr.Commit();
            }
        }

        /// <summary>
        /// Turns the current preview rows into output and then closes the form. With an empty grid
        /// it stops, since every edit to the range clears the grid and only Preview refills it.
        /// </summary>
        private void BtnOK_Click(object sender, EventArgs e)
        {
            string strInput = "";
            if (DgvPreview.Rows.Count == 0)
            {
                MessageBox.Show("Click the Preview button to display stakeout results before generating data.");
                return;
            }
            // The two output choices are radio buttons on the same form, so checking one clears
            // the other.
            if (OptSaveTextFile.Checked == true)
            {
                SaveFileDialog sSave = new SaveFileDialog();
                sSave.Filter = "Text File (*.txt)|*.txt";
                sSave.OverwritePrompt = true;
                if (sSave.ShowDialog() == DialogResult.OK)
                {
                    strInput = sSave.FileName;
                    System.IO.StreamWriter writer = new System.IO.StreamWriter(strInput);
                    // The file starts with the drawing's name and the current date and time, then
                    // two blank lines and the column header.
                    writer.WriteLine(Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Name);
                    writer.WriteLine();
                    writer.WriteLine(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString());
                    writer.WriteLine();

                    string strBS = "";
                    string strNumber = "";
                    string strAngle = "";
                    string strDistance = "";
                    string strFS = "";
                    string strNorthing = "";
                    string strEasting = "";
                    string strElevation = "";
                    string strDescription = "";

                    writer.WriteLine();
                    writer.WriteLine("BS  Point  Angle-Right  Distance  FS  Northing  Easting  Elevation  Description");
                    foreach (DataGridViewRow dr in DgvPreview.Rows)
                    {
                        strBS = dr.Cells[0].Value.ToString();
                        strFS = dr.Cells[4].Value.ToString();
                        strNumber = dr.Cells[1].Value.ToString();
                        // Cells 2, 3, 5 and 6 hold the strings written by Preview, and
                        // String.Format ignores a numeric format for a string, so they keep
                        // Preview's formatting. Only the elevation, held as a double, is rounded
                        // to two places here.
                        strNorthing = String.Format("{0:N4}", dr.Cells[5].Value);
                        strEasting = String.Format("{0:N4}", dr.Cells[6].Value);
                        strElevation = String.Format("{0:N2}", dr.Cells[7].Value);

                        strAngle = String.Format("{0:##0.0000}", dr.Cells[2].Value);
                        strDistance = String.Format("{0:N2}", dr.Cells[3].Value);
                        strDescription = dr.Cells[8].Value.ToString();

                        writer.WriteLine(strBS + " " + strNumber + " " + strAngle + " " + strDistance + " " + strFS + " " + strNorthing + " " + strEasting + " " + strElevation + " " + strDescription);
                    }
                    writer.Close();
                    ProcessStartInfo start = new ProcessStartInfo();
                    start.FileName = strInput;
                    start.UseShellExecute = true;
                    // UseShellExecute opens the saved file in whatever application the system
                    // associates with .txt files.
                    Process.Start(start);
                }
            }
            if (OptDrawTable.Checked == true)
            {
                Document docCur = Autodesk.AutoCAD.ApplicationServices.
                Application.DocumentManager.MdiActiveDocument;
                Database db = docCur.Database;
                Editor ed = docCur.Editor;
                using (ed.StartUserInteraction(this))
                {
                    //Get the table insertion point
                    PromptPointResult resPoint = ed.GetPoint("\nEnter table insertion point: ");
                    if (resPoint.Status == PromptStatus.OK)
                    {
                        //Create an instance of table and set table style
                        Table acTable = new Table();
                        // The table takes the drawing's current table style and gets two rows
                        // above the data. This code fills row 1 with headings and starts the data
                        // at row 2, leaving row 0 as the style provides it.
                        acTable.TableStyle = db.Tablestyle;
                        acTable.SetSize(DgvPreview.Rows.Count + 2, 9);
                        acTable.Position = resPoint.Value;
                        // Fill in header row text
                        string strBS = "";
                        string strNumber = "";
                        string strAngle = "";
                        string strDistance = "";
                        string strFS = "";
                        string strNorthing = "";
                        string strEasting = "";
                        string strElevation = "";
                        string strDescription = "";
                        // Add and fill titles
                        acTable.Cells[1, 0].TextString = "BS";
                        acTable.Cells[1, 1].TextString = "Point";
                        acTable.Cells[1, 2].TextString = "Angle-Right";
                        acTable.Cells[1, 3].TextString = "Distance";
                        acTable.Cells[1, 4].TextString = "FS";
                        acTable.Cells[1, 5].TextString = "Northing";
                        acTable.Cells[1, 6].TextString = "Easting";
                        acTable.Cells[1, 7].TextString = "Elevation";
                        acTable.Cells[1, 8].TextString = "Description";
                        int r = 2;
                        foreach (DataGridViewRow dr in DgvPreview.Rows)
                        {
                            // Row values are formatted the same way as in the text-file branch, so
                            // the table shows the grid's strings and a two-place elevation.
                            strBS = dr.Cells[0].Value.ToString();
                            strFS = dr.Cells[4].Value.ToString();
                            strNumber = dr.Cells[1].Value.ToString();
                            strNorthing = String.Format("{0:N4}", dr.Cells[5].Value);
                            strEasting = String.Format("{0:N4}", dr.Cells[6].Value);
                            strElevation = String.Format("{0:N2}", dr.Cells[7].Value);

                            strAngle = String.Format("{0:##0.0000}", dr.Cells[2].Value);
                            strDistance = String.Format("{0:N2}", dr.Cells[3].Value);
                            strDescription = dr.Cells[8].Value.ToString();

                            acTable.Cells[r, 0].TextString = strBS;
                            acTable.Cells[r, 1].TextString = strNumber;
                            acTable.Cells[r, 2].TextString = strAngle;
                            acTable.Cells[r, 3].TextString = strDistance;
                            acTable.Cells[r, 4].TextString = strFS;
                            acTable.Cells[r, 5].TextString = strNorthing;
                            acTable.Cells[r, 6].TextString = strEasting;
                            acTable.Cells[r, 7].TextString = strElevation;
                            acTable.Cells[r, 8].TextString = strDescription;

                            r = r + 1;
                        }
                        // The layout is generated before the table is appended to model space,
                        // which is opened for write only inside this transaction.
                        acTable.GenerateLayout();
                        using (Transaction acTrans = docCur.TransactionManager.StartTransaction())
                        {
                            // Get block table from the drawing
                            BlockTable acBlkTbl;
                            acBlkTbl = acTrans.GetObject(docCur.Database.BlockTableId, OpenMode.ForRead) as BlockTable;
                            // Open the Model space block table record
                            BlockTableRecord acBlkTblRec;
                            acBlkTblRec = acTrans.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                            // Add the table to the drawing
                            acBlkTblRec.AppendEntity(acTable);
                            acTrans.AddNewlyCreatedDBObject(acTable, true);
                            acTrans.Commit();
                        }
                    }
                    // The form is hidden whether or not a point was picked, and Close below then
                    // ends it.
                    Visible = false;
                }

            }
            // Every path after the empty-grid check reaches this line, so cancelling the save
            // dialog or the insertion prompt still closes the form without output.
            this.Close();
        }

        /// <summary>
        /// Tests the point number against the active drawing's COGO point collection.
        /// </summary>
        private bool CheckPointExists(uint p)
        {
            return CivilApplication.ActiveDocument.CogoPoints.Contains(p);
        }

        /// <summary>
        /// Clears the preview when this text changes, the same rule as for the range box.
        /// </summary>
        private void TxtSetupPoint_TextChanged(object sender, EventArgs e)
        {
            DgvPreview.Rows.Clear();
        }

        private void TxtBacksightPoint_TextChanged(object sender, EventArgs e)
        {
            DgvPreview.Rows.Clear();
        }

        /// <summary>
        /// Any change to the range, whether typed or set by code, empties the preview, so OK can't
        /// write rows for a range other than the one shown.
        /// </summary>
        private void TxtPointRange_TextChanged(object sender, EventArgs e)
        {
            DgvPreview.Rows.Clear();
        }

        /// <summary>
        /// Formats decimal degrees as DDD.MMSS, with two-digit minutes and seconds after a literal
        /// dot. For 123.5083 this gives 123 degrees and 30.498 minutes, so 30 minutes and
        /// Math.Round(29.88) = 30 seconds: 123.3030. Seconds that round up to 60 carry into
        /// minutes, and 60 minutes carry into degrees, so 10.99999 prints 11.0000.
        /// </summary>
        private string DecimalToDMS(double dDegrees)
        {
            double dDeg = 0;
            double dMin = 0;
            double dSec = 0;
            double dAngle = 0;
            dDeg = Math.Truncate(dDegrees);
            dAngle = (dDegrees - dDeg) * 60;
            dMin = Math.Truncate(dAngle);
            // Math.Round rounds half to even by default, so exactly 29.5 seconds becomes 30 and
            // 30.5 also becomes 30.
            dSec = Math.Round(60 * (dAngle - dMin));
            if (dSec == 60) { dMin = dMin + 1; dSec = 0; }
            if (dMin == 60) { dDeg = dDeg + 1; dMin = 0; }
            return String.Format("{0:##0}.{1:00}{2:00}", dDeg, dMin, dSec);
        }
        /// <summary>
        /// Reverses DecimalToDMS: the fractional part, printed to four places, supplies minutes
        /// from its first two digits and seconds from the next two. For 123.3030 this gives 123 +
        /// 30/60 + 30/3600 = 123.508333, returned as a six-place string.
        /// </summary>
        private string DMStoDecimal(double dDMS)
        {
            double dDegrees = 0;
            double dDMS1 = 0;
            double dDMS2 = 0;
            double dDMS3 = 0;

            dDMS1 = Math.Truncate(dDMS);
            double decAngle = dDMS - dDMS1;
            string response = String.Format("{0:##0.0000}", decAngle);
            int decPointLocation = response.IndexOf(".");
            dDMS2 = Convert.ToDouble(response.Substring(decPointLocation + 1, 2));
            dDMS3 = Convert.ToDouble(response.Substring(decPointLocation + 3, 2));

            dDegrees = dDMS1 + (dDMS2 / 60) + (dDMS3 / 3600);
            return dDegrees.ToString("##0.000000");
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            this.LstPointGroups = new System.Windows.Forms.CheckedListBox();
            this.DgvPreview = new System.Windows.Forms.DataGridView();
            this.label2 = new System.Windows.Forms.Label();
            this.BtnOK = new System.Windows.Forms.Button();
            this.BtnCancel = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.BtnPickPoints = new System.Windows.Forms.Button();
            this.TxtPointRange = new System.Windows.Forms.TextBox();
            this.OptPointRange = new System.Windows.Forms.RadioButton();
            this.OptPointGroups = new System.Windows.Forms.RadioButton();
            this.BtnPreview = new System.Windows.Forms.Button();
            this.OptSaveTextFile = new System.Windows.Forms.RadioButton();
            this.OptDrawTable = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.OptDEC = new System.Windows.Forms.RadioButton();
            this.OptDMS = new System.Windows.Forms.RadioButton();
            this.ColBackSight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColAngle = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColDistance = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColFS = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColNorthing = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColEasting = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColElevation = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.DgvPreview)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // LstPointGroups
            // 
            this.LstPointGroups.CheckOnClick = true;
            this.LstPointGroups.FormattingEnabled = true;
            this.LstPointGroups.Location = new System.Drawing.Point(28, 37);
            this.LstPointGroups.Name = "LstPointGroups";
            this.LstPointGroups.Size = new System.Drawing.Size(267, 64);
            this.LstPointGroups.TabIndex = 4;
            this.LstPointGroups.MouseUp += new System.Windows.Forms.MouseEventHandler(this.LstPointGroups_MouseUp);
            // 
            // DgvPreview
            // 
            this.DgvPreview.AllowUserToAddRows = false;
            this.DgvPreview.AllowUserToDeleteRows = false;
            this.DgvPreview.AllowUserToResizeRows = false;
            this.DgvPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DgvPreview.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DgvPreview.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColBackSight,
            this.ColNumber,
            this.ColAngle,
            this.ColDistance,
            this.ColFS,
            this.ColNorthing,
            this.ColEasting,
            this.ColElevation,
            this.ColDescription});
            this.DgvPreview.Location = new System.Drawing.Point(12, 204);
            this.DgvPreview.Name = "DgvPreview";
            this.DgvPreview.ReadOnly = true;
            this.DgvPreview.RowHeadersVisible = false;
            this.DgvPreview.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DgvPreview.Size = new System.Drawing.Size(723, 178);
            this.DgvPreview.TabIndex = 9;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 186);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(83, 13);
            this.label2.TabIndex = 10;
            this.label2.Text = "Output Preview:";
            // 
            // BtnOK
            // 
            this.BtnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnOK.Location = new System.Drawing.Point(579, 388);
            this.BtnOK.Name = "BtnOK";
            this.BtnOK.Size = new System.Drawing.Size(75, 23);
            this.BtnOK.TabIndex = 11;
            this.BtnOK.Text = "OK";
            this.BtnOK.UseVisualStyleBackColor = true;
            this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
            // 
            // BtnCancel
            // 
            this.BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnCancel.Location = new System.Drawing.Point(660, 388);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(75, 23);
            this.BtnCancel.TabIndex = 12;
            this.BtnCancel.Text = "Cancel";
            this.BtnCancel.UseVisualStyleBackColor = true;
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.BtnPickPoints);
            this.groupBox3.Controls.Add(this.TxtPointRange);
            this.groupBox3.Controls.Add(this.OptPointRange);
            this.groupBox3.Controls.Add(this.OptPointGroups);
            this.groupBox3.Controls.Add(this.LstPointGroups);
            this.groupBox3.Location = new System.Drawing.Point(277, 12);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(344, 167);
            this.groupBox3.TabIndex = 15;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Stake Points";
            // 
            // BtnPickPoints
            // 
            this.BtnPickPoints.Enabled = false;
            this.BtnPickPoints.Location = new System.Drawing.Point(301, 130);
            this.BtnPickPoints.Name = "BtnPickPoints";
            this.BtnPickPoints.Size = new System.Drawing.Size(33, 23);
            this.BtnPickPoints.TabIndex = 11;
            this.BtnPickPoints.Text = "...";
            this.BtnPickPoints.UseVisualStyleBackColor = true;
            this.BtnPickPoints.Click += new System.EventHandler(this.BtnPickPoints_Click);
            // 
            // TxtPointRange
            // 
            this.TxtPointRange.Enabled = false;
            this.TxtPointRange.Location = new System.Drawing.Point(28, 132);
            this.TxtPointRange.Name = "TxtPointRange";
            this.TxtPointRange.Size = new System.Drawing.Size(267, 20);
            this.TxtPointRange.TabIndex = 9;
            this.TxtPointRange.TextChanged += new System.EventHandler(this.TxtPointRange_TextChanged);
            // 
            // OptPointRange
            // 
            this.OptPointRange.AutoSize = true;
            this.OptPointRange.Location = new System.Drawing.Point(8, 109);
            this.OptPointRange.Name = "OptPointRange";
            this.OptPointRange.Size = new System.Drawing.Size(84, 17);
            this.OptPointRange.TabIndex = 8;
            this.OptPointRange.Text = "Point Range";
            this.OptPointRange.UseVisualStyleBackColor = true;
            this.OptPointRange.CheckedChanged += new System.EventHandler(this.OptPointRange_CheckedChanged);
            // 
            // OptPointGroups
            // 
            this.OptPointGroups.AutoSize = true;
            this.OptPointGroups.Checked = true;
            this.OptPointGroups.Location = new System.Drawing.Point(8, 17);
            this.OptPointGroups.Name = "OptPointGroups";
            this.OptPointGroups.Size = new System.Drawing.Size(86, 17);
            this.OptPointGroups.TabIndex = 7;
            this.OptPointGroups.TabStop = true;
            this.OptPointGroups.Text = "Point Groups";
            this.OptPointGroups.UseVisualStyleBackColor = true;
            this.OptPointGroups.CheckedChanged += new System.EventHandler(this.OptPointGroups_CheckedChanged);
            // 
            // BtnPreview
            // 
            this.BtnPreview.Location = new System.Drawing.Point(627, 156);
            this.BtnPreview.Name = "BtnPreview";
            this.BtnPreview.Size = new System.Drawing.Size(110, 23);
            this.BtnPreview.TabIndex = 16;
            this.BtnPreview.Text = "Preview";
            this.BtnPreview.UseVisualStyleBackColor = true;
            this.BtnPreview.Click += new System.EventHandler(this.BtnPreview_Click);
            // 
            // OptSaveTextFile
            // 
            this.OptSaveTextFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.OptSaveTextFile.AutoSize = true;
            this.OptSaveTextFile.Checked = true;
            this.OptSaveTextFile.Location = new System.Drawing.Point(12, 391);
            this.OptSaveTextFile.Name = "OptSaveTextFile";
            this.OptSaveTextFile.Size = new System.Drawing.Size(93, 17);
            this.OptSaveTextFile.TabIndex = 17;
            this.OptSaveTextFile.TabStop = true;
            this.OptSaveTextFile.Text = "Save Text File";
            this.OptSaveTextFile.UseVisualStyleBackColor = true;
            // 
            // OptDrawTable
            // 
            this.OptDrawTable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.OptDrawTable.AutoSize = true;
            this.OptDrawTable.Location = new System.Drawing.Point(111, 391);
            this.OptDrawTable.Name = "OptDrawTable";
            this.OptDrawTable.Size = new System.Drawing.Size(133, 17);
            this.OptDrawTable.TabIndex = 18;
            this.OptDrawTable.Text = "Draw Table in Drawing";
            this.OptDrawTable.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.OptDEC);
            this.groupBox2.Controls.Add(this.OptDMS);
            this.groupBox2.Location = new System.Drawing.Point(627, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(108, 126);
            this.groupBox2.TabIndex = 19;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Angle Units";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(24, 88);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(58, 13);
            this.label4.TabIndex = 3;
            this.label4.Text = "DD.DDDD";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(22, 40);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(58, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "DD.MMSS";
            // 
            // OptDEC
            // 
            this.OptDEC.AutoSize = true;
            this.OptDEC.Location = new System.Drawing.Point(6, 64);
            this.OptDEC.Name = "OptDEC";
            this.OptDEC.Size = new System.Drawing.Size(63, 17);
            this.OptDEC.TabIndex = 1;
            this.OptDEC.Text = "Decimal";
            this.OptDEC.UseVisualStyleBackColor = true;
            // 
            // OptDMS
            // 
            this.OptDMS.AutoSize = true;
            this.OptDMS.Checked = true;
            this.OptDMS.Location = new System.Drawing.Point(6, 19);
            this.OptDMS.Name = "OptDMS";
            this.OptDMS.Size = new System.Drawing.Size(49, 17);
            this.OptDMS.TabIndex = 0;
            this.OptDMS.TabStop = true;
            this.OptDMS.Text = "DMS";
            this.OptDMS.UseVisualStyleBackColor = true;
            // 
            // ColBackSight
            // 
            this.ColBackSight.HeaderText = "BS";
            this.ColBackSight.Name = "ColBackSight";
            this.ColBackSight.ReadOnly = true;
            this.ColBackSight.Width = 75;
            // 
            // ColNumber
            // 
            this.ColNumber.HeaderText = "Point";
            this.ColNumber.Name = "ColNumber";
            this.ColNumber.ReadOnly = true;
            this.ColNumber.Width = 60;
            // 
            // ColAngle
            // 
            this.ColAngle.HeaderText = "Angle Right";
            this.ColAngle.Name = "ColAngle";
            this.ColAngle.ReadOnly = true;
            // 
            // ColDistance
            // 
            this.ColDistance.HeaderText = "Distance";
            this.ColDistance.Name = "ColDistance";
            this.ColDistance.ReadOnly = true;
            this.ColDistance.Width = 75;
            // 
            // ColFS
            // 
            this.ColFS.HeaderText = "FS";
            this.ColFS.Name = "ColFS";
            this.ColFS.ReadOnly = true;
            this.ColFS.Width = 75;
            // 
            // ColNorthing
            // 
            this.ColNorthing.HeaderText = "Northing";
            this.ColNorthing.Name = "ColNorthing";
            this.ColNorthing.ReadOnly = true;
            this.ColNorthing.Width = 70;
            // 
            // ColEasting
            // 
            this.ColEasting.HeaderText = "Easting";
            this.ColEasting.Name = "ColEasting";
            this.ColEasting.ReadOnly = true;
            this.ColEasting.Width = 70;
            // 
            // ColElevation
            // 
            this.ColElevation.HeaderText = "Elevation";
            this.ColElevation.Name = "ColElevation";
            this.ColElevation.ReadOnly = true;
            this.ColElevation.Width = 70;
            // 
            // ColDescription
            // 
            this.ColDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColDescription.HeaderText = "Description";
            this.ColDescription.Name = "ColDescription";
            this.ColDescription.ReadOnly = true;
            // 
            // FrmStakeoutPointsConsec
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(747, 423);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.OptDrawTable);
            this.Controls.Add(this.OptSaveTextFile);
            this.Controls.Add(this.BtnPreview);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.BtnOK);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.DgvPreview);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(650, 450);
            this.Name = "FrmStakeoutPointsConsec";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Stakeout Points - Consecutive";
            this.Load += new System.EventHandler(this.FrmStakeoutPoints_Load);
            ((System.ComponentModel.ISupportInitialize)(this.DgvPreview)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
