/*
 * Shows a dialog that lists the Civil 3D pipe networks of the active drawing, collects pipe data
 * for the networks the user selects, and hands a clearance distance and a same-network flag back
 * to the caller. The constructor fills the list box and the name-to-id map. Each selection change
 * then brings lst_pipesData in line with the selection, reading only networks that are not loaded
 * yet. Find Collisions checks the input, stores ClearanceDistance and CheckSameNetwork, and closes
 * with DialogResult.OK. Callers should read those values and the pipe list only after that result.
 */
namespace VelveLor
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;

    using Autodesk.AutoCAD.ApplicationServices.Core;
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.Civil.ApplicationServices;
    using Autodesk.Civil.DatabaseServices;
    using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

    using VelveLor.Pipes;

    public partial class FrmPipeInterference : Form
    {
        public double ClearanceDistance { get; private set; }
        public bool CheckSameNetwork { get; private set; }
        public List<PipeData> lst_pipesData = new List<PipeData>();

        /// <summary>
        /// Keys are the names shown in the list box, so if two networks share a name, only the
        /// first one found is kept and offered.
        /// </summary>
        private readonly Dictionary<string, ObjectId> _networks = new Dictionary<string, ObjectId>();

        public FrmPipeInterference()
        {
            this.InitializeComponent();
            this.txt_ClearanceDistance.Text = "0.00";
            // This runs from the constructor and reads the active document, so a drawing must be
            // open when the form is created.
            this.LoadNetworks();
        }

        private void FrmPipeInterference_Load(object sender, EventArgs e) { }

        private void LoadNetworks()
        {
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            CivilDocument civilDoc = CivilApplication.ActiveDocument;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                foreach (ObjectId networkId in civilDoc.GetPipeNetworkIds())
                {
                    if (tr.GetObject(networkId, OpenMode.ForRead) is Network network)
                    {
                        if (!_networks.ContainsKey(network.Name))
                        {
                            _networks[network.Name] = networkId;
                            this.lbx_networks.Items.Add(network.Name);
                        }
                    }
                }
                tr.Commit();
            }

            // With no networks there is nothing to select, so the buttons stay disabled and the
            // label keeps its prompt.
            bool hasNetworks = this.lbx_networks.Items.Count > 0;
            this.btn_execute.Enabled = hasNetworks;
            this.btn_selectAll.Enabled = hasNetworks;
            this.btn_deselectAll.Enabled = hasNetworks;
            this.UpdatePipeCountLabel();
        }

        private void lbx_networks_SelectedIndexChanged(object sender, EventArgs e)
        {
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            using (OpenCloseTransaction tr = db.TransactionManager.StartOpenCloseTransaction())
            {
                List<string> selected = this.lbx_networks.SelectedItems.Cast<string>().ToList();
                // Pipes of deselected networks are removed first. For example, if the selection
                // goes from A,B to B, A's pipes are dropped, B's stay, and nothing is read again.
                this.lst_pipesData.RemoveAll(p => !selected.Contains(p.NetworkName));

                foreach (string name in selected)
                {
                    // A network whose pipes are already in the list is skipped, so its pipes are
                    // never added twice.
                    if (this.lst_pipesData.Any(p => p.NetworkName == name)) continue;
                    if (!_networks.TryGetValue(name, out ObjectId networkId)) continue;
                    if (tr.GetObject(networkId, OpenMode.ForRead) is Network network)
                        this.AddPipesFromNetwork(network, tr);
                }
                tr.Commit();
            }
            this.UpdatePipeCountLabel();
        }

        private void btn_selectAll_Click(object sender, EventArgs e)
        {
            // Each SetSelected raises SelectedIndexChanged, so networks are loaded one at a time
            // and the label is refreshed after each one.
            for (int i = 0; i < this.lbx_networks.Items.Count; i++)
                this.lbx_networks.SetSelected(i, true);
        }

        private void btn_deselectAll_Click(object sender, EventArgs e)
        {
            // ClearSelected also raises SelectedIndexChanged, which empties lst_pipesData and
            // resets the label.
            this.lbx_networks.ClearSelected();
        }

        private void UpdatePipeCountLabel()
        {
            int netCount = this.lbx_networks.SelectedItems.Count;
            // For example, two selected networks with 5 and 3 pipes show "8 pipe(s) loaded from 2
            // network(s)".
            this.lbl_pipeCount.Text = netCount > 0
                ? $"{this.lst_pipesData.Count} pipe(s) loaded from {netCount} network(s)"
                : "Select one or more networks";
        }

        /// <summary>
        /// Must be called inside an open transaction, because each pipe is opened through tr.
        /// Objects that are not pipes are skipped. Elevations are the Z values of the end points,
        /// and the length is the 2D length.
        /// </summary>
        private void AddPipesFromNetwork(Network network, Transaction tr)
        {
            foreach (ObjectId pipeId in network.GetPipeIds())
            {
                if (tr.GetObject(pipeId, OpenMode.ForRead) is not Pipe pipe) continue;
                this.lst_pipesData.Add(new PipeData
                {
                    ObjectId = pipe.ObjectId,
                    NetworkId = network.ObjectId,
                    NetworkName = network.Name,
                    PipeName = pipe.Name,
                    StartPoint = pipe.StartPoint,
                    EndPoint = pipe.EndPoint,
                    Diameter = pipe.InnerDiameterOrWidth,
                    OuterDiameter = pipe.OuterDiameterOrWidth,
                    Length = pipe.Length2D,
                    StartElevation = pipe.StartPoint.Z,
                    EndElevation = pipe.EndPoint.Z
                });
            }
        }

        private void btn_execute_Click(object sender, EventArgs e)
        {
            // The check uses the pipe count, so selected networks that hold no pipes also get this
            // warning.
            if (this.lst_pipesData.Count == 0)
            {
                MessageBox.Show("Please select at least one pipe network from the list.",
                    "No Network Selected", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Parsing uses the invariant culture without thousands separators, so "0.5" passes and
            // "0,5" fails. Negative values are rejected and zero is accepted.
            if (!double.TryParse(this.txt_ClearanceDistance.Text,
                NumberStyles.Float, CultureInfo.InvariantCulture, out double dist) || dist < 0)
            {
                MessageBox.Show("Please enter a valid clearance distance (0.00 or greater).",
                    "Invalid Input", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.txt_ClearanceDistance.Focus();
                this.txt_ClearanceDistance.SelectAll();
                return;
            }

            this.ClearanceDistance = dist;
            this.CheckSameNetwork = this.chk_SameNetwork.Checked;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btn_close_Click(object sender, EventArgs e)
        {
            // No DialogResult is set here, so a modal caller gets Cancel and the stored values
            // stay unset.
            this.Close();
        }
    }
}
