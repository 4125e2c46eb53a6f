/*
 * Runs a Windows Forms dialog that computes radial stakeout data from one setup point in the
 * active Civil 3D drawing. For each chosen COGO point it finds the clockwise angle from a
 * backsight direction and the horizontal distance from the setup. The backsight is either a second
 * point, whose azimuth ValidateStationBacksight stores in dBacksightAzimuth, or an azimuth typed
 * or picked into TxtAzimuth, which TxtAzimuth_TextChanged converts into the same field in azimuth
 * mode. Points come from checked point groups or a picked selection; both are condensed into the
 * range text by CondensePointList, and BtnPreview_Click expands that text again with
 * GetPointsFromRange to fill the grid. Nearly every input change clears the grid, and BtnOK_Click
 * refuses an empty grid, so Preview must be run after the last edit before OK writes a text file
 * or a drawing table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;

using Autodesk.Civil;
using Autodesk.Civil.DatabaseServices;
using Autodesk.Civil.ApplicationServices;


namespace VelveLor
{
    public partial class FrmStakeoutPointsRadial : Form
    {
        /// <summary>
        /// Backsight azimuth in decimal degrees, clockwise from north (0 = north, 90 = east). It is
        /// written by ValidateStationBacksight in backsight point mode and by
        /// TxtAzimuth_TextChanged in azimuth mode. It is read by BtnPreview_Click and the angle
        /// unit toggles. It keeps its last value when neither writer recomputes it.
        /// </summary>
        double dBacksightAzimuth;
        /// <summary>
        /// Setup coordinates with X as easting and Y as northing. It is set only by
        /// BtnPickSetup_Click and TxtSetupPoint_Leave. ValidateStationBacksight uses its own local
        /// of the same name, so it does not update this field.
        /// </summary>
        Point2d ptSetup;
        /// <summary>
        /// Point numbers gathered from checked groups or from a picked selection. CondensePointList
        /// sorts it in place. BtnPreview_Click does not read it; it re-parses TxtPointRange, so a
        /// hand-edited range is what actually gets previewed.
        /// </summary>
        List<uint> LstNums = new List<uint>();

        public FrmStakeoutPointsRadial()
        {
            InitializeComponent();
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Fills the checked list with every point group name, in the order the Civil document
        /// enumerates them. ProcessPointGroups later looks each group up again by this displayed
        /// name.
        /// </summary>
        private void FrmStakeoutPoints_Load(object sender, EventArgs e)
        {
            Autodesk.AutoCAD.ApplicationServices.Document AcDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database acCurDb = AcDoc.Database;

            CivilDocument Cdoc = Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument;

            // The transaction only opens groups for read, so it is allowed to end without Commit.
            using (Transaction Tr = acCurDb.TransactionManager.StartTransaction())
            {
                foreach (ObjectId pgroup in Cdoc.PointGroups)
                {
                    PointGroup group = (PointGroup)Tr.GetObject(pgroup, OpenMode.ForRead);

                    this.LstPointGroups.Items.Add(group.Name);
                }
            }
        }

        /// <summary>
        /// CheckedChanged fires on both radio buttons of the pair when the selection moves, so the
        /// Checked test makes only the newly selected option act.
        /// </summary>
        private void OptBacksightPoint_CheckedChanged(object sender, EventArgs e)
        {
            if (OptBacksightPoint.Checked)
            {
                TxtBacksightPoint.Enabled = true;
                BtnPickBacksight.Enabled = true;
                TxtAzimuth.Enabled = false;
                BtnPickAzimuth.Enabled = false;

                // This recomputes the azimuth from the two point boxes as soon as point mode is
                // chosen again, so dBacksightAzimuth no longer holds the typed azimuth.
                ValidateStationBacksight();
            }
        }

        private void OptAzimuth_CheckedChanged(object sender, EventArgs e)
        {
            if (OptAzimuth.Checked)
            {
                TxtBacksightPoint.Enabled = false;
                BtnPickBacksight.Enabled = false;
                TxtAzimuth.Enabled = true;
                BtnPickAzimuth.Enabled = true;

                // With azimuth mode on, ValidateStationBacksight only checks the point boxes and
                // clears the grid. dBacksightAzimuth is then set from TxtAzimuth text as it
                // changes.
                ValidateStationBacksight();
            }

        }

        private void OptPointGroups_CheckedChanged(object sender, EventArgs e)
        {
            if (OptPointGroups.Checked)
            {
                // The range is cleared first so that ProcessPointGroups rebuilds it only from the
                // checked groups, not from an earlier hand-picked selection.
                TxtPointRange.Clear();
                LstPointGroups.Enabled = true;
                TxtPointRange.Enabled = false;
                BtnPickPoints.Enabled = false;

                ProcessPointGroups();
            }
        }

        /// <summary>
        /// Leaves the current range text in place, so the condensed group list can be edited by
        /// hand or replaced with a pick.
        /// </summary>
        private void OptPointRange_CheckedChanged(object sender, EventArgs e)
        {
            if (OptPointRange.Checked)
            {
                LstPointGroups.Enabled = false;
                TxtPointRange.Enabled = true;
                BtnPickPoints.Enabled = true;
            }
        }

        /// <summary>
        /// Any click in the list clears the preview and rebuilds the point set from all currently
        /// checked groups, not just the clicked one.
        /// </summary>
        private void LstPointGroups_MouseUp(object sender, MouseEventArgs e)
        {
            DgvPreview.Rows.Clear();
            ProcessPointGroups();
        }

        /// <summary>
        /// Builds the union of point numbers over all checked groups and writes it, condensed, into
        /// TxtPointRange. That write raises TxtPointRange_TextChanged, which clears the preview
        /// again. With no groups checked the list is empty and the range text becomes what
        /// CondensePointList returns for an empty list.
        /// </summary>
        private void ProcessPointGroups()
        {
            Autodesk.AutoCAD.ApplicationServices.Document AcDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database acCurDb = AcDoc.Database;

            CivilDocument Cdoc = Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument;

            // Starts from an empty set on each call, so unchecking a group drops its points.
            LstNums.Clear();

            using (Transaction Tr = acCurDb.TransactionManager.StartTransaction())
            {
                string strGroupName = "";

                for (int x = 0; x < LstPointGroups.Items.Count; x++)
                {
                    if (LstPointGroups.GetItemChecked(x))
                    {
                        strGroupName = LstPointGroups.Items[x].ToString();
                        // The group is found by the name shown in the list, which relies on the
                        // names loaded in FrmStakeoutPoints_Load.
                        ObjectId Gid = Cdoc.PointGroups[strGroupName];
                        PointGroup group = (PointGroup)Tr.GetObject(Gid, OpenMode.ForRead);
                        uint[] pNums = group.GetPointNumbers();

                        for (int y = 0; y < pNums.Length; y++)
                        {
                            // Contains keeps a point that belongs to two checked groups from being
                            // listed twice; this is a linear search for each point.
                            if (!LstNums.Contains(pNums[y]))
                                LstNums.Add(pNums[y]);
                        }
                    }
                }
                // For example, groups holding 1,2,3 and 3,5,7,8 give the set {1,2,3,5,7,8}, which
                // is written as "1-3,5,7-8".
                TxtPointRange.Text = CondensePointList(LstNums);
            }
        }

        /// <summary>
        /// Lets the user pick one COGO point in the drawing as the setup. It sets both the text box
        /// and ptSetup directly, because Leave does not fire for this path.
        /// </summary>
        private void BtnPickSetup_Click(object sender, EventArgs e)
        {
            DgvPreview.Rows.Clear();

            Autodesk.AutoCAD.ApplicationServices.Document AcDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database acCurDb = AcDoc.Database;
            Editor ed = AcDoc.Editor;

            // The form gives way to the drawing editor while the prompt runs; disposing the
            // returned object at the end of the block ends that interaction.
            using (EditorExtension.StartUserInteraction(ed, this))
            {
                // Pick a setup point
                PromptSelectionOptions Op1 = new PromptSelectionOptions();
                Op1.SingleOnly = true;
                Op1.MessageForAdding = "\nSelect Civil 3D Point Object";
                TypedValue[] TVs = new TypedValue[1];
                // The selection filter accepts only entities whose DXF type name matches the COGO
                // point type, so Value[0] can be cast to CogoPoint without a type check.
                TVs.SetValue(new TypedValue((int)DxfCode.Start, "AECC_COGO_POINT"), 0);
                SelectionFilter flt = new SelectionFilter(TVs);
                PromptSelectionResult Pr1 = ed.GetSelection(Op1, flt);

                if (Pr1.Status == PromptStatus.OK)
                {
                    using (Transaction Tr = acCurDb.TransactionManager.StartTransaction())
                    {
                        CogoPoint Cpt = (CogoPoint)Tr.GetObject(Pr1.Value[0].ObjectId, OpenMode.ForRead);

                        string strSetup = Cpt.PointNumber.ToString();
                        TxtSetupPoint.Text = strSetup;

                        // Point2d stores easting as X and northing as Y, the same order that both
                        // CalcAzimuth overloads and the distance formula in BtnPreview_Click
                        // expect.
                        ptSetup = new Point2d(Cpt.Easting, Cpt.Northing);
                        Tr.Commit();
                    }
                }

                // Runs even when the pick is cancelled, so in backsight point mode the azimuth
                // text reflects whatever points are currently entered.
                ValidateStationBacksight();
            }
        }

        private void BtnPickBacksight_Click(object sender, EventArgs e)
        {
            DgvPreview.Rows.Clear();

            Autodesk.AutoCAD.ApplicationServices.Document AcDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database acCurDb = AcDoc.Database;
            Editor ed = AcDoc.Editor;

            using (EditorExtension.StartUserInteraction(ed, this))
            {
                // Pick a backsight point
                PromptSelectionOptions Op1 = new PromptSelectionOptions();
                Op1.SingleOnly = true;
                Op1.MessageForAdding = "\nSelect Civil 3D Point Object";
                TypedValue[] TVs = new TypedValue[1];
                TVs.SetValue(new TypedValue((int)DxfCode.Start, "AECC_COGO_POINT"), 0);
                SelectionFilter flt = new SelectionFilter(TVs);
                PromptSelectionResult Pr1 = ed.GetSelection(Op1, flt);

                if (Pr1.Status == PromptStatus.OK)
                {
                    using (Transaction Tr = acCurDb.TransactionManager.StartTransaction())
                    {
                        CogoPoint Cpt = (CogoPoint)Tr.GetObject(Pr1.Value[0].ObjectId, OpenMode.ForRead);

                        string strSetupBack = Cpt.PointNumber.ToString();
                        // Setting the text raises TxtBacksightPoint_TextChanged, which clears the
                        // preview.
                        TxtBacksightPoint.Text = strSetupBack;

                        Tr.Commit();
                    }
                }
                ValidateStationBacksight();
            }
        }

        /// <summary>
        /// Checks that both point boxes are numeric. When both are filled in backsight point mode,
        /// it sets dBacksightAzimuth from setup to backsight and shows it in the selected angle
        /// units.
        /// </summary>
        private void ValidateStationBacksight()
        {
            // Any call invalidates the preview, even when only the validation runs.
            DgvPreview.Rows.Clear();

            if (TxtSetupPoint.TextLength > 0)
            {
                // Make sure point number was numeric
                try
                {
                    // Only the parse result matters; an exception, such as non-digits or a value
                    // beyond Int32, sends control to the message and clears the box.
                    Convert.ToInt32(TxtSetupPoint.Text);
                }
                catch
                {
                    MessageBox.Show("Setup Point must be numeric.");
                    TxtSetupPoint.Clear();
                    return;
                }
            }

            if (TxtBacksightPoint.TextLength > 0)
            {
                // Make sure point number was numeric
                try
                {
                    Convert.ToInt32(TxtBacksightPoint.Text);
                }
                catch
                {
                    MessageBox.Show("Backsight Point must be numeric.");
                    TxtBacksightPoint.Clear();
                    return;
                }
            }

            // The azimuth is recomputed only in backsight point mode with both point numbers
            // present. Otherwise dBacksightAzimuth keeps its previous value.
            if (OptBacksightPoint.Checked && TxtSetupPoint.TextLength > 0 && TxtBacksightPoint.TextLength > 0)
            {
                Autodesk.AutoCAD.ApplicationServices.Document AcDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
                Database acCurDb = AcDoc.Database;

                CivilDocument Cdoc = Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument;

                ObjectId SId = Cdoc.CogoPoints.GetPointByPointNumber((uint)Convert.ToInt32(TxtSetupPoint.Text));
                ObjectId BId = Cdoc.CogoPoints.GetPointByPointNumber((uint)Convert.ToInt32(TxtBacksightPoint.Text));

                using (Transaction Tr = acCurDb.TransactionManager.StartTransaction())
                {
                    CogoPoint CptSetup = (CogoPoint)Tr.GetObject(SId, OpenMode.ForRead);
                    CogoPoint CptBack = (CogoPoint)Tr.GetObject(BId, OpenMode.ForRead);

                    // This local hides the ptSetup field for the rest of the block, so the azimuth
                    // uses the setup point looked up here by number.
                    Point2d ptSetup = new Point2d(CptSetup.Easting, CptSetup.Northing);
                    Point2d ptBack = new Point2d(CptBack.Easting, CptBack.Northing);

                    // For example, setup at E 1000, N 1000 and backsight at E 1100, N 1100 give
                    // deltas of +100/+100 and an azimuth of 45.
                    dBacksightAzimuth = CalcAzimuth(ptSetup, ptBack);

                    // Writing TxtAzimuth raises TxtAzimuth_TextChanged. Because this branch
                    // requires backsight point mode, that handler validates the text but does not
                    // overwrite dBacksightAzimuth. The text is DD.MMSS ("45.0000") or six decimals
                    // ("45.000000").
                    if (OptDMS.Checked)
                        TxtAzimuth.Text = DecimalToDMS(dBacksightAzimuth);
                    else
                        TxtAzimuth.Text = string.Format("{0:##0.000000}", dBacksightAzimuth);

                    Tr.Commit();
                }
            }
        }

        /// <summary>
        /// Converts an angle picked on screen into an azimuth and writes it in the selected angle
        /// units.
        /// </summary>
        private void BtnPickAzimuth_Click(object sender, EventArgs e)
        {
            DgvPreview.Rows.Clear();

            Autodesk.AutoCAD.ApplicationServices.Document AcDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;

            Editor ed = AcDoc.Editor;

            using (EditorExtension.StartUserInteraction(ed, this))
            {
                // The result is an angle in radians, which CalcAzimuth(double) treats as measured
                // counterclockwise from east.
                PromptDoubleResult PRes = ed.GetAngle("\nPick backsight angle from setup station");

                if (PRes.Status == PromptStatus.OK)
                {
                    // The new text raises TxtAzimuth_TextChanged. In azimuth mode, that handler
                    // parses the text back into dBacksightAzimuth, going through DMStoDecimal when
                    // DMS is selected. The decimal branch uses default ToString, so it shows full
                    // precision.
                    TxtAzimuth.Text = OptDMS.Checked ? DecimalToDMS(CalcAzimuth(PRes.Value)) : CalcAzimuth(PRes.Value).ToString();
                }
            }
        }

        /// <summary>
        /// Converts an angle in radians, counterclockwise from east, into an azimuth in degrees,
        /// clockwise from north. Exact multiples of a half pi on the axes are returned directly.
        /// </summary>
        private double CalcAzimuth(double dRadiansAutoCAD)
        {
            double dResult = 0;

            // The exact equality tests catch only the four axis values. Any other angle falls
            // through to the quadrant formulas below.
            if (dRadiansAutoCAD == 0.5000 * Math.PI)
            {
                dResult = 0;
                return dResult;
            }
            else if (dRadiansAutoCAD == 1.0000 * Math.PI)
            {
                dResult = 270;
                return dResult;
            }
            else if (dRadiansAutoCAD == 1.5000 * Math.PI)
            {
                dResult = 180;
                return dResult;
            }
            else if (dRadiansAutoCAD == 0.0000 * Math.PI)
            {
                dResult = 90;
                return dResult;
            }
            else if (dRadiansAutoCAD > 0.0000 * Math.PI && dRadiansAutoCAD < 0.5000 * Math.PI)
            {
                //1st Quad
                dResult = (((0.5000 * Math.PI) - dRadiansAutoCAD) * (180 / Math.PI));
            }

            // For example, 120 degrees (2π/3) gives 180 - 120 + 270 = 330, the same as 90 - 120
            // wrapped into 0-360.
            if (dRadiansAutoCAD > 0.5000 * Math.PI && dRadiansAutoCAD < 1.0000 * Math.PI)
            {
                //4th Quad
                dResult = (((1.0000 * Math.PI) - dRadiansAutoCAD + (1.5000 * Math.PI)) * (180 / Math.PI));
            }

            // For example, 210 degrees (7π/6) gives 270 - 210 + 180 = 240.
            if (dRadiansAutoCAD > 1.0000 * Math.PI && dRadiansAutoCAD < 1.5000 * Math.PI)
            {
                //3rd Quad
                dResult = ((((1.5 * Math.PI)) - dRadiansAutoCAD + (1 * Math.PI)) * (180 / Math.PI));
            }

            // For example, 300 degrees (5π/3) gives 360 - 300 + 90 = 150.
            if (dRadiansAutoCAD > 1.5000 * Math.PI && dRadiansAutoCAD < 2.0000 * Math.PI)
            {
                //2nd Quad
                dResult = ((((2.0000 * Math.PI)) - dRadiansAutoCAD + (0.5 * Math.PI)) * (180 / Math.PI));
            }
            // Values below 0 or at 2π and above match no branch and return 0. In the first
            // quadrant, 30 degrees (π/6) gives 90 - 30 = 60.
            return dResult;
        }

        /// <summary>
        /// Computes the azimuth in degrees, clockwise from north, from the setup point to another
        /// point, using the northing and easting differences. Points on an axis are resolved before
        /// any division, so deltaN is never zero when Atan is called.
        /// </summary>
        private double CalcAzimuth(Point2d ptSetup, Point2d ptBacksight)
        {
            double dResult = 0;
            double deltaN = ptBacksight.Y - ptSetup.Y;
            double deltaE = ptBacksight.X - ptSetup.X;

            // Due east or west returns before the quadrant math. Identical points return 0.
            if (deltaN == 0)
            {
                if (deltaE == 0)
                {
                    // same point (shouldn't happen)
                    return dResult;
                }
                else if (deltaE > 0)
                {
                    // Due East
                    dResult = 90;
                    return dResult;
                }
                else if (deltaE < 0)
                {
                    // Due West
                    dResult = 270;
                    return dResult;
                }
            }

            if (deltaE == 0)
            {
                if (deltaN == 0)
                {
                    // same point (shouldn't happen)
                    return dResult;
                }
                else if (deltaN > 0)
                {
                    // Due North
                    dResult = 0;
                    return dResult;
                }
                else if (deltaN < 0)
                {
                    // Due South
                    dResult = 180;
                    return dResult;
                }
            }

            // For example, deltaE 100 and deltaN 100 give Atan(1) = 45 degrees.
            if (deltaE > 0 && deltaN > 0)
            {
                // 1st quadrant (NE)
                dResult = Math.Atan(deltaE / deltaN);
                dResult = Math.Abs(dResult * (180 / Math.PI));
            }

            // For example, deltaE 100 and deltaN -100 give Atan(-1) = -45; its magnitude 45
            // becomes 180 - 45 = 135.
            if (deltaE > 0 && deltaN < 0)
            {
                // 2nd quadrant (SE)
                dResult = Math.Atan(deltaE / deltaN);
                dResult = 180 - Math.Abs(dResult * (180 / Math.PI));
            }

            // For example, deltaE -100 and deltaN -100 give Atan(1) = 45, so 180 + 45 = 225.
            if (deltaE < 0 && deltaN < 0)
            {
                // 3rd quadrant (SW)
                dResult = Math.Atan(deltaE / deltaN);
                dResult = 180 + Math.Abs(dResult * (180 / Math.PI));
            }

            // For example, deltaE -50 and deltaN 86.6 give Atan(-0.577) = -30, so 360 - 30 = 330.
            if (deltaE < 0 && deltaN > 0)
            {
                // 4th quadrant (NW)
                dResult = Math.Atan(deltaE / deltaN);
                dResult = 360 - Math.Abs(dResult * (180 / Math.PI));
            }

            return dResult;
        }

        /// <summary>
        /// Replaces the stake list with the point numbers of the COGO points picked in the drawing,
        /// and writes them condensed into TxtPointRange.
        /// </summary>
        private void BtnPickPoints_Click(object sender, EventArgs e)
        {
            DgvPreview.Rows.Clear();

            Autodesk.AutoCAD.ApplicationServices.Document AcDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Editor ed = AcDoc.Editor;

            using (EditorExtension.StartUserInteraction(ed, this))
            {
                // Pick the points to stake
                PromptSelectionOptions Op1 = new PromptSelectionOptions();
                Op1.MessageForAdding = "\nSelect Civil 3D Point Object";
                TypedValue[] TVs = new TypedValue[1];
                TVs.SetValue(new TypedValue((int)DxfCode.Start, "AECC_COGO_POINT"), 0);
                SelectionFilter flt = new SelectionFilter(TVs);
                PromptSelectionResult Pr1 = ed.GetSelection(Op1, flt);

                if (Pr1.Status == PromptStatus.OK)
                {
                    // The list is cleared only after a successful pick, so cancelling the prompt
                    // keeps the previous points.
                    LstNums.Clear();
                    
                    using (Transaction Tr = AcDoc.TransactionManager.StartTransaction())
                    {
                        ObjectId[] Ids = Pr1.Value.GetObjectIds();

                        foreach (ObjectId Id in Ids)
                        {
                            RXObject obj = Tr.GetObject(Id, OpenMode.ForRead);
                            
                            RXClass rxClass = obj.GetRXClass();

                            // The selection filter already limits the set to COGO points; the
                            // class name test is a second check before the cast.
                            if (rxClass.Name == "AeccDbCogoPoint")
                            {
                                CogoPoint Ct = (CogoPoint)Tr.GetObject(Id, OpenMode.ForRead);
                                LstNums.Add(Ct.PointNumber);
                            }

                        }
                        Tr.Commit();
                        // CondensePointList sorts LstNums in place, so the text comes out in
                        // ascending order whatever the pick order was.
                        TxtPointRange.Text = CondensePointList(LstNums);
                    }
                }
            }
        }

        /// <summary>
        /// Sorts the list in place and writes runs of consecutive numbers as "a-b" joined by
        /// commas. strSeparator holds the piece appended for each number and doubles as state: "-"
        /// means a run has just started, "" means the run continues, and anything else means the
        /// last piece ended with a number. For example, 1,2,3,5,7,8 gives "1", "-", "", "3,5",
        /// ",7", "-", then 8 is appended at the end: "1-3,5,7-8". An empty list yields "0", because
        /// the final append still runs with iCurrent at 0.
        /// </summary>
        private string CondensePointList(List<uint> LstNums)
        {

            string strResult = "";
            string strSeparator = "";
            int iLast = 0;
            int iCurrent = 0;

            LstNums.Sort();
            int i = 0;

            foreach (uint Num in LstNums)
            {
                iCurrent = (int)Num;

                // The first number is always written in full and becomes the start of the first
                // run.
                if (i == 0)
                {
                    strSeparator = iCurrent.ToString();
                    iLast = iCurrent;
                }
                else
                {
                    // In a consecutive step, "-" is written only when a run begins. Later members
                    // write nothing, so only the run's last number appears, either when the run
                    // breaks or at the end.
                    if (iCurrent == (iLast + 1))
                    {
                        if (strSeparator == "-" || strSeparator == "")
                        {
                            strSeparator = "";
                        }
                        else
                        {
                            strSeparator = "-";
                        }
                    }
                    else
                    {
                        // On a break in an open run, the run's last number (iLast) is written
                        // before the comma and the new number. Otherwise only ",n" is needed. For
                        // example, 1,2,4 gives "1-2,4".
                        if (strSeparator == "-" || strSeparator == "")
                        {
                            strSeparator = iLast.ToString() + "," + iCurrent.ToString();
                        }
                        else
                        {
                            strSeparator = "," + iCurrent.ToString();
                        }
                    }
                    iLast = iCurrent;
                }

                strResult = strResult + strSeparator;
                i++;
            }

            // If the loop ended inside a run, its last number has not been written yet, so it is
            // appended here. For example, "1,3-" becomes "1,3-4".
            if (strSeparator == "" || strSeparator == "-")
            {
                strResult = strResult + iCurrent.ToString();
            }
            return strResult;
        }

        /// <summary>
        /// Expands text such as "1-3,5,7-8" into boxed uint values 1,2,3,5,7,8, in the order
        /// written, keeping duplicates. Conversion errors are not caught here: empty text, a lone
        /// "3-", or a non-number throws, and BtnPreview_Click reports that as an invalid range.
        /// </summary>
        public static ArrayList GetPointsFromRange(string strRange)
        {
            ArrayList arRange = new ArrayList();
            char[] delimiterChars = { ',' };
            String[] strarr = strRange.Split(delimiterChars);

            // strarr Contains parsed strings ie 1-3,5,7-6 results in strarr[0] = 1-3 then strarr[1] = "5" then strarr[2] = "7-6"   

            for (int i = 0; i < strarr.GetLength(0); i++)
            {
                // Only the first two pieces of a split on "-" are used, and each is parsed with
                // Convert.ToUInt32, which allows surrounding spaces but no sign.
                if (strarr[i].Contains("-"))
                {
                    char[] breakchar = { '-' };
                    String[] breakarr = strarr[i].Split(breakchar);
                    uint a;
                    uint b;

                    a = Convert.ToUInt32(breakarr[0]);
                    b = Convert.ToUInt32(breakarr[1]);

                    // A reversed range such as "7-6" adds nothing, because the loop condition
                    // fails at once.
                    for (uint j = a; j <= b; j++)
                    {
                        arRange.Add(j);
                    }
                }
                else
                {
                    arRange.Add(Convert.ToUInt32(strarr[i]));
                }
            }
            return arRange;
        }

        /// <summary>
        /// Checks the inputs, then adds one grid row per point in the range text. Each row holds
        /// the clockwise angle from the backsight, the planar distance from ptSetup, the
        /// coordinates, elevation and full description. The first missing point clears all rows and
        /// stops the preview.
        /// </summary>
        private void BtnPreview_Click(object sender, EventArgs e)
        {
            DgvPreview.Rows.Clear();

            // The group check applies only in group mode. In range mode an empty range is caught
            // later, when GetPointsFromRange throws.
            if (LstPointGroups.CheckedIndices.Count == 0 && OptPointGroups.Checked)
            {
                MessageBox.Show("Please select at least one Point Group.");
                return;
            }

            if (TxtSetupPoint.TextLength == 0)
            {
                MessageBox.Show("Please select a Setup Point.");
                return;
            }

            if (OptBacksightPoint.Checked && TxtBacksightPoint.TextLength == 0)
            {
                MessageBox.Show("Please select a Backsight Point.");
                return;
            }

            if (OptAzimuth.Checked && TxtAzimuth.TextLength == 0)
            {
                MessageBox.Show("Please enter a Backsight Azimuth.");
                return;
            }

            ArrayList arPts;
            try
            {
                // The range text, not LstNums, is the source, so hand edits in range mode are
                // honored.
                arPts = GetPointsFromRange(TxtPointRange.Text);
            }
            catch
            {
                MessageBox.Show("Please enter a valid Point Range.");
                return;
            }

            Autodesk.AutoCAD.ApplicationServices.Document AcDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database acCurDb = AcDoc.Database;
            CivilDocument Cdoc = Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument;

            for (int i = 0; i < arPts.Count; i++)
            {
                double dAngleRight = 0;

                // Clearing here makes sure a partly filled grid is not left behind for
                // BtnOK_Click.
                if (!CheckPointExists((uint)arPts[i]))
                {
                    DgvPreview.Rows.Clear();
                    MessageBox.Show("Point " + arPts[i] + " does not exist.");
                    return;
                }
                ObjectId cid = Cdoc.CogoPoints.GetPointByPointNumber((uint)arPts[i]);

                CogoPoint cpt;

                using (Transaction Tr = acCurDb.TransactionManager.StartTransaction())
                {
                    cpt = (CogoPoint)Tr.GetObject(cid, OpenMode.ForRead);

                    Point2d ptTo = new Point2d(cpt.Easting, cpt.Northing);
                    // Uses the ptSetup field, set by picking the setup or leaving its text box,
                    // together with the azimuth held in dBacksightAzimuth.
                    double dToAzimuth = CalcAzimuth(ptSetup, ptTo);

                    // The angle is turned clockwise from the backsight and kept in 0-360. For
                    // example, backsight 45 and target 135 give 90, and backsight 350 and target
                    // 20 give 360 - 350 + 20 = 30. Equal azimuths leave 0.
                    if (dToAzimuth > dBacksightAzimuth)
                        dAngleRight = dToAzimuth - dBacksightAzimuth;

                    if (dToAzimuth < dBacksightAzimuth)
                        dAngleRight = 360 - dBacksightAzimuth + dToAzimuth;

                    // Horizontal distance only; elevation does not enter it.
                    double dDistance = Math.Sqrt((ptSetup.Y - cpt.Northing) * (ptSetup.Y - cpt.Northing) + (ptSetup.X - cpt.Easting) * (ptSetup.X - cpt.Easting));

                    // The angle, distance and coordinates are stored as already formatted strings.
                    // Elevation stays a double and is formatted later by BtnOK_Click.
                    if (OptDMS.Checked)
                        DgvPreview.Rows.Add(cpt.PointNumber, DecimalToDMS(dAngleRight), dDistance.ToString("N3"), cpt.Northing.ToString("N4"), cpt.Easting.ToString("N4"), cpt.Elevation, cpt.FullDescription);
                    else
                        DgvPreview.Rows.Add(cpt.PointNumber, dAngleRight.ToString("##0.000000"), dDistance.ToString("N3"), cpt.Northing.ToString("N4"), cpt.Easting.ToString("N4"), cpt.Elevation, cpt.FullDescription);

                    Tr.Commit();
                }
            }
        }

        /// <summary>
        /// Writes the previewed rows to the chosen output and closes the dialog. Both outputs read
        /// the grid, not the drawing, so they show exactly what was previewed.
        /// </summary>
        private void BtnOK_Click(object sender, EventArgs e)
        {
            // The grid is emptied by nearly every input change, so this check forces a fresh
            // Preview after any edit.
            if (DgvPreview.Rows.Count == 0)
            {
                MessageBox.Show("Click the Preview button to display stakeout results before generating data.");
                return;
            }

            if (OptSaveTextFile.Checked)
            {
                string strPtNum;
                string strAzBr;
                string strDist;
                string strNorth;
                string strEast;
                string strElev;
                string strDesc;

                // Set up a save file dialog
                SaveFileDialog theDialog = new SaveFileDialog();
                
                theDialog.Filter = "Text File (*.txt)|*.txt";
                theDialog.OverwritePrompt = true;

                if (theDialog.ShowDialog() == DialogResult.OK)
                {
                    System.IO.StreamWriter objWriter;
                    objWriter = new System.IO.StreamWriter(theDialog.FileName);

                    // The report header holds the full file path, the current short date, the
                    // setup point, and either the backsight azimuth text or the backsight point
                    // number, depending on the mode.
                    objWriter.WriteLine(theDialog.FileName);
                    objWriter.WriteLine();
                    objWriter.WriteLine(System.DateTime.Now.ToShortDateString());
                    objWriter.WriteLine();
                    objWriter.WriteLine("Setup Point: " + TxtSetupPoint.Text);
                    
                    if (OptAzimuth.Checked)
                        objWriter.WriteLine("Backsight Azimuth: " + TxtAzimuth.Text);
                    else
                        objWriter.WriteLine("Backsight Point: " + TxtBacksightPoint.Text);
                    
                    strPtNum = "";
                    strAzBr = "";
                    strDist = "";
                    strNorth = "";
                    strEast = "";
                    strElev = "";
                    strDesc = "";

                    objWriter.WriteLine();
                    objWriter.WriteLine("Point  Angle-Right  Distance  Northing  Easting  Elevation  Description");

                    foreach (DataGridViewRow supRow in DgvPreview.Rows)
                    {
                        strPtNum = supRow.Cells[0].Value.ToString();
                        // Columns 1-4 already hold strings, and a numeric format has no effect on
                        // a string, so they are written as shown in the grid. Only the elevation
                        // double is rounded here, to two decimals.
                        strAzBr = string.Format("{0:##0.0000}", supRow.Cells[1].Value);
                        strDist = string.Format("{0:N2}", supRow.Cells[2].Value);
                        strNorth = string.Format("{0:N4}", supRow.Cells[3].Value);
                        strEast = string.Format("{0:N4}", supRow.Cells[4].Value);
                        strElev = string.Format("{0:N2}", supRow.Cells[5].Value);
                        strDesc = supRow.Cells[6].Value.ToString();

                        objWriter.WriteLine(strPtNum + " " + strAzBr + " " + strDist + " " + strNorth + " " + strEast + " " + strElev + " " + strDesc);
                    }

                    objWriter.Close();

                    System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
                    startInfo.FileName = theDialog.FileName;
                    startInfo.UseShellExecute = true;
                    // Opens the saved file with the program that the shell associates with .txt
                    // files.
                    System.Diagnostics.Process.Start(startInfo);
                }
            }

            if (OptDrawTable.Checked)
            {
                Autodesk.AutoCAD.ApplicationServices.Document AcDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
                Database db = AcDoc.Database;
                Editor ed = AcDoc.Editor;

                using (EditorExtension.StartUserInteraction(ed, this))
                {
                    PromptPointResult PRes = ed.GetPoint("\nEnter table insertion point: ");

                    if (PRes.Status == PromptStatus.OK)
                    {
                        Table aTable = new Table();
                        aTable.TableStyle = db.Tablestyle;
                        // Two extra rows hold the title (row 0) and column headers (row 1); data
                        // rows start at row 2.
                        aTable.SetSize(DgvPreview.Rows.Count + 2, 7);
                        aTable.Position = PRes.Value;

                        string strPtNum;
                        string strAzBr;
                        string strDist;
                        string strNorth;
                        string strEast;
                        string strElev;
                        string strDesc;

                        // In azimuth mode the box text is parsed as a number and shown to four
                        // decimals. "%%D" is AutoCAD's control code for the degree sign.
                        if (OptBacksightPoint.Checked)
                            aTable.Cells[0, 0].TextString = "Stakeout Report - Setup : " + TxtSetupPoint.Text + " Backsight : " + TxtBacksightPoint.Text;
                        else
                            aTable.Cells[0, 0].TextString = "Stakeout Report - Setup : " + TxtSetupPoint.Text + " Back AZ : " + string.Format("{0:N4}", Convert.ToDouble(TxtAzimuth.Text)) + "%%D";

                        aTable.Cells[1, 0].TextString = "Number";
                        aTable.Cells[1, 1].TextString = "Angle-Right";
                        aTable.Cells[1, 2].TextString = "Distance";
                        aTable.Cells[1, 3].TextString = "Northing";
                        aTable.Cells[1, 4].TextString = "Easting";
                        aTable.Cells[1, 5].TextString = "Elevation";
                        aTable.Cells[1, 6].TextString = "Description";

                        int j = 2;
                        foreach (DataGridViewRow supRow in DgvPreview.Rows)
                        {
                            strPtNum = supRow.Cells[0].Value.ToString();
                            strAzBr = string.Format("{0:##0.0000}", supRow.Cells[1].Value);
                            strDist = string.Format("{0:N2}", supRow.Cells[2].Value);
                            strNorth = string.Format("{0:N4}", supRow.Cells[3].Value);
                            strEast = string.Format("{0:N4}", supRow.Cells[4].Value);
                            strElev = string.Format("{0:N2}", supRow.Cells[5].Value);
                            strDesc = supRow.Cells[6].Value.ToString();

                            aTable.Cells[j, 0].TextString = strPtNum;
                            aTable.Cells[j, 1].TextString = strAzBr;
                            aTable.Cells[j, 2].TextString = strDist;
                            aTable.Cells[j, 3].TextString = strNorth;
                            aTable.Cells[j, 4].TextString = strEast;
                            aTable.Cells[j, 5].TextString = strElev;
                            aTable.Cells[j, 6].TextString = strDesc;

                            j++;
                        }

                        // The layout is built before the table is added to model space inside the
                        // transaction.
                        aTable.GenerateLayout();

                        using (Transaction tr = AcDoc.TransactionManager.StartTransaction())
                        {
                            BlockTable bt = (BlockTable)tr.GetObject(AcDoc.Database.BlockTableId, OpenMode.ForRead);
                            BlockTableRecord btr = (BlockTableRecord)tr.GetObject(bt[BlockTableRecord.ModelSpace],
                            OpenMode.ForWrite);
                            btr.AppendEntity(aTable);
                            tr.AddNewlyCreatedDBObject(aTable, true);
                            tr.Commit();
                        }
                    }
                    // Hidden after the prompt whether or not a point was given; the Close below
                    // then ends the dialog.
                    this.Visible = false;
                }
            }

            this.Close();
        }

        /// <summary>
        /// On leaving the box, the setup number must be numeric and must exist in the drawing. Only
        /// then is ptSetup set and, in backsight point mode, the backsight azimuth recomputed.
        /// </summary>
        private void TxtSetupPoint_Leave(object sender, EventArgs e)
        {
            if (TxtSetupPoint.TextLength > 0)
            {
                // Make sure point number was numeric
                try
                {
                    Convert.ToUInt32(TxtSetupPoint.Text);
                }
                catch
                {
                    MessageBox.Show("Setup point must be numeric.");
                    TxtSetupPoint.Clear();
                    return;
                }

                // Check to see if setup point exists
                if (!CheckPointExists(Convert.ToUInt32(TxtSetupPoint.Text)))
                {
                    MessageBox.Show("Setup Point does not exist.");
                    TxtSetupPoint.Clear();
                    // Focus returns to the box so the user re-enters a point that exists.
                    TxtSetupPoint.Focus();
                    return;
                }

                Autodesk.AutoCAD.ApplicationServices.Document AcDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
                Database acCurDb = AcDoc.Database;
                CivilDocument Cdoc = Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument;
                ObjectId cid = Cdoc.CogoPoints.GetPointByPointNumber(Convert.ToUInt32(TxtSetupPoint.Text));

                using (Transaction Tr = acCurDb.TransactionManager.StartTransaction())
                {
                    CogoPoint cpt = (CogoPoint)Tr.GetObject(cid, OpenMode.ForRead);
                    // This is the only place, besides BtnPickSetup_Click, where typed input
                    // reaches ptSetup; BtnPreview_Click depends on it.
                    ptSetup = new Point2d(cpt.Easting, cpt.Northing);

                    // In backsight point mode this recomputes dBacksightAzimuth from the new setup
                    // and the current backsight box.
                    ValidateStationBacksight();
                    Tr.Commit();
                }
            }
        }

        /// <summary>
        /// Checks on leaving that the backsight number is numeric and exists in the drawing, then
        /// lets ValidateStationBacksight recompute the azimuth.
        /// </summary>
        private void TxtBacksightPoint_Leave(object sender, EventArgs e)
        {

            if (TxtBacksightPoint.TextLength > 0)
            {
                // Make sure point number was numeric
                try
                {
                    Convert.ToUInt32(TxtBacksightPoint.Text);
                }
                catch
                {
                    MessageBox.Show("Backsight point must be numeric.");
                    TxtBacksightPoint.Clear();
                    return;
                }

                // Check to see if Backsight point exists
                if (!CheckPointExists(Convert.ToUInt32(TxtBacksightPoint.Text)))
                {
                    MessageBox.Show("Backsight Point does not exist.");
                    TxtBacksightPoint.Clear();
                    TxtBacksightPoint.Focus();
                    return;
                }

                Autodesk.AutoCAD.ApplicationServices.Document AcDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
                Database acCurDb = AcDoc.Database;
                CivilDocument Cdoc = Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument;
                ObjectId cid = Cdoc.CogoPoints.GetPointByPointNumber(Convert.ToUInt32(TxtBacksightPoint.Text));

                using (Transaction Tr = acCurDb.TransactionManager.StartTransaction())
                {
                    CogoPoint cpt = (CogoPoint)Tr.GetObject(cid, OpenMode.ForRead);
                    ValidateStationBacksight();
                    Tr.Commit();
                }
            }
        }

        /// <summary>
        /// On leaving, rejects text that is not a number (parsed with the current culture) or that
        /// lies outside 0 to 360 inclusive. The stored azimuth is set by TxtAzimuth_TextChanged,
        /// not here.
        /// </summary>
        private void TxtAzimuth_Leave(object sender, EventArgs e)
        {
            if (TxtAzimuth.TextLength > 0)
            {
                // Make sure it's a number
                try
                {
                    Convert.ToDouble(TxtAzimuth.Text);
                }
                catch
                {
                    MessageBox.Show("Azimuth must be numeric.");
                    TxtAzimuth.Clear();
                    return;
                }

                double dAzimuth = Convert.ToDouble(TxtAzimuth.Text);

                if (!((dAzimuth >= 0.000000) && (dAzimuth <= 360.000000)))
                {
                    MessageBox.Show("Azimuth must be 0 to 360 degrees.");
                    TxtAzimuth.Clear();
                    TxtAzimuth.Focus();
                }
            }
        }

        /// <summary>
        /// Looks the point up by its point number in the drawing's COGO point collection.
        /// </summary>
        private bool CheckPointExists(uint p)
        {
            CivilDocument Cdoc = Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument;
            return (Cdoc.CogoPoints.Contains(p));
        }

        private void TxtSetupPoint_TextChanged(object sender, EventArgs e)
        {
            DgvPreview.Rows.Clear();
        }

        private void TxtBacksightPoint_TextChanged(object sender, EventArgs e)
        {

            DgvPreview.Rows.Clear();
        }

        /// <summary>
        /// Runs on every edit, including programmatic writes from ValidateStationBacksight,
        /// BtnPickAzimuth_Click and the unit toggles. It rejects non-numbers, clears the preview,
        /// and in azimuth mode stores the typed value in dBacksightAzimuth.
        /// </summary>
        private void TxtAzimuth_TextChanged(object sender, EventArgs e)
        {
            // Clearing the box raises this handler again with empty text, which then only clears
            // the grid.
            if (TxtAzimuth.TextLength > 0)
            {
                // Make sure it's a number
                try
                {
                    Convert.ToDouble(TxtAzimuth.Text);
                }
                catch
                {
                    MessageBox.Show("Azimuth must be numeric.");
                    TxtAzimuth.Clear();
                    return;
                }
            }

            DgvPreview.Rows.Clear();

            // In backsight point mode the text only mirrors the computed azimuth, so the field is
            // left alone.
            if (OptAzimuth.Checked && TxtAzimuth.TextLength > 0)
            {
                // Test for 0-360
                double dAzimuth = Convert.ToDouble(TxtAzimuth.Text);

                if (!((dAzimuth >= 0.000000) && (dAzimuth <= 360.000000)))
                {
                    MessageBox.Show("Azimuth must be 0 to 360 degrees.");
                    TxtAzimuth.Clear();
                    TxtAzimuth.Focus();
                    return;
                }

                if (OptDMS.Checked)
                {
                    // DD.MMSS text is converted first. For example, "45.3030" gives 45 + 30/60 +
                    // 30/3600 = 45.508333. The result comes back as a string and is parsed again
                    // here.
                    dBacksightAzimuth = Convert.ToDouble(DMStoDecimal(Convert.ToDouble(TxtAzimuth.Text)));
                }
                else
                {
                    dBacksightAzimuth = Convert.ToDouble(TxtAzimuth.Text);
                }
            }
        }

        private void TxtPointRange_TextChanged(object sender, EventArgs e)
        {
            DgvPreview.Rows.Clear();
        }

        /// <summary>
        /// Formats decimal degrees as DD.MMSS, rounding seconds to the nearest whole second. For
        /// example, 45.508333 gives 30.49998 minutes, which truncates to 30, and 29.9988 seconds,
        /// which rounds to 30, so the result is "45.3030".
        /// </summary>
        private string DecimalToDMS(double dDegrees)
        {
            // Extract parts
            double dWhole = Math.Truncate(dDegrees);
            double dMinValue = 60 * (dDegrees - dWhole);
            double dMinutes = Math.Truncate(dMinValue);
            // Math.Round uses round-half-to-even by default, so an exact 30.5 seconds rounds to
            // 30.
            double dSecValue = Math.Round(60 * (dMinValue - dMinutes));

            // Check Sec = 60
            if (dSecValue == 60)
            {
                dMinutes = dMinutes + 1;
                dSecValue = 0;
            }

            // Check Min = 60
            if (dMinutes == 60)
            {
                dWhole = dWhole + 1;
                dMinutes = 0;
            }

            // The carries above keep both fields at two digits. For example, 10.999999 gives 59
            // minutes and 60 seconds, then 60 minutes, and finally "11.0000".
            return (string.Format("{0:##0}.{1:00}{2:00}", dWhole, dMinutes, dSecValue));
        }

        /// <summary>
        /// Parses a DD.MMSS value into decimal degrees, returned as a string with six decimals. The
        /// first two digits after the point are minutes and the next two are seconds.
        /// </summary>
        private string DMStoDecimal(double dDMS)
        {
            double dResult = 0;
            double dWhole = 0;
            double dMin = 0;
            double dSec = 0;

            string strMinSec;

            // Separate according to conversion
            dWhole = Math.Truncate(dDMS);
            double dFraction = dDMS - dWhole;
            // Formatting the fraction to four places fixes the digit positions. For example,
            // 45.3030 leaves about 0.3030, which becomes the text "0.3030".
            strMinSec = string.Format("{0:##0.0000}", dFraction);
            int i = strMinSec.IndexOf(".");
            // Minutes are the two characters right after the point and seconds the next two. For
            // "0.3030" that gives 30 and 30.
            dMin = Convert.ToDouble(strMinSec.Substring(i + 1, 2));
            dSec = Convert.ToDouble(strMinSec.Substring(i + 3, 2));

            // Add all parts
            dResult = dWhole + dMin / 60 + dSec / 3600;

            return (dResult.ToString("##0.000000"));
        }

        /// <summary>
        /// Rewrites a non-empty azimuth box in DD.MMSS from the stored decimal value. In azimuth
        /// mode, the resulting TextChanged parses it back, so dBacksightAzimuth is rounded to whole
        /// seconds.
        /// </summary>
        private void OptDMS_CheckedChanged(object sender, EventArgs e)
        {
            // Switching from DD.DDDD to DD.MMSS
            if (OptDMS.Checked && TxtAzimuth.TextLength > 0)
                TxtAzimuth.Text = this.DecimalToDMS(dBacksightAzimuth);
        }

        /// <summary>
        /// Rewrites a non-empty azimuth box with six decimals from the stored value. In azimuth
        /// mode, TextChanged then stores that decimal text back into dBacksightAzimuth.
        /// </summary>
        private void OptDEC_CheckedChanged(object sender, EventArgs e)
        {
            if (OptDEC.Checked && TxtAzimuth.TextLength > 0)
                TxtAzimuth.Text = string.Format("{0:###.000000}", dBacksightAzimuth);
        }
    }
}
