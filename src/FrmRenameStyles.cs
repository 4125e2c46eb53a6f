/*
 * Builds a tree of the active Civil 3D document's style collections and lets the user rename a
 * style by editing its node label. On load, one transaction reads the document's Styles object.
 * Each public property whose name ends in "Styles" or "Set" becomes a child node. When that
 * property's value enumerates ObjectIds, each id is opened read-only and added as a leaf tagged
 * with the style object. A committed label edit opens a separate transaction to write the new
 * name.
 */
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Civil.ApplicationServices;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
namespace VelveLor
{
    public partial class FrmRenameStyles : Form
    {
        #region VARIABLES
        /// <summary>
        /// Assigned in ListRootEntities and disposed when its using block ends, so it is only
        /// usable during loading; the rename handler starts its own transaction.
        /// </summary>
        Transaction _trans;
        #endregion
        #region METHODS
        public FrmRenameStyles() { InitializeComponent(); }
        private void FrmRenameStyles_Load(object sender, EventArgs e)
        {
            ListRootEntities();
        }

        /// <summary>
        /// The Tag holds the object the node stands for; the label-edit handlers decide what to do
        /// from it.
        /// </summary>
        private TreeNode AddTreeNode(TreeNodeCollection nodes, string text, object tag)
        {
            TreeNode node = new TreeNode();
            node.Text = text;
            node.Tag = tag;
            nodes.Add(node);
            return node;
        }
        private void ListRootEntities()
        {
            Database db = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database;
            using (_trans = db.TransactionManager.StartTransaction())
            {
                CivilDocument civilDoc = CivilApplication.ActiveDocument;
                ListStyles(_trans, civilDoc);
                _trans.Commit();
            }
        }
        private void ListStyles(Transaction trans, CivilDocument civilDoc)
        {
            TreeNode nodeStyle = AddTreeNode(TvStyles.Nodes, "Styles", civilDoc.Styles);
            // Reflection lists the public instance properties of the Styles object; a name such as
            // "AlignmentStyles" passes the filter below.
            PropertyInfo[] props = nodeStyle.Tag.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo prop in props)
            {
                if (prop.Name.EndsWith("Styles") || prop.Name.EndsWith("Set"))
                {
                    TreeNode subNode = AddTreeNode(nodeStyle.Nodes, prop.Name, GetValue(prop, civilDoc.Styles));
                    // GetValue's empty-string fallback enumerates no items, so a property that
                    // could not be read ends up as a node with no children.
                    IEnumerable idsPropCol = subNode.Tag as IEnumerable;
                    if (idsPropCol != null)
                    {
                        foreach (ObjectId id in idsPropCol)
                        {
                            object dbObj = trans.GetObject(id, OpenMode.ForRead);
                            // The leaf's Tag is the object opened read-only here; the rename
                            // handler uses it only for its ObjectId.
                            AddTreeNode(subNode.Nodes, ((Autodesk.Civil.DatabaseServices.Styles.StyleBase)dbObj).Name, dbObj);
                        }
                    }
                }
            }
            // Sort orders the nodes at every level by their text, so style names appear
            // alphabetically within each collection.
            TvStyles.Sort();
        }
        /// <summary>
        /// Any exception from the getter is swallowed, and both failure and null become
        /// string.Empty, so callers never receive null.
        /// </summary>
        private object GetValue(PropertyInfo prop, object obj)
        {
            object result = null;
            try
            {
                result = prop.GetValue(obj, null);
            }
            catch { }
            if (result != null)
                return result;

            return string.Empty;
        }

        /// <summary>
        /// Only a style's node can be edited; the collection nodes keep their names.
        /// </summary>
        private void TvStyles_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            e.CancelEdit = !(e.Node.Tag is Autodesk.Civil.DatabaseServices.Styles.StyleBase);
        }

        /// <summary>
        /// Renames the style to the edited label. A cancelled or unchanged edit gives a null label
        /// and does nothing; an empty name, or one the drawing refuses, puts the old label back.
        /// </summary>
        private void TvStyles_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (e.Label == null)
                return;
            if (e.Label.Trim() == "")
            {
                e.CancelEdit = true;
                return;
            }
            // The dialog is modeless, so the document is locked for the change.
            Autodesk.AutoCAD.ApplicationServices.Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            try
            {
                using (doc.LockDocument())
                using (Transaction trans = doc.Database.TransactionManager.StartTransaction())
                {
                    // The tagged object came from the load transaction, which has ended, so the
                    // style is reopened by ObjectId for write in this transaction.
                    Autodesk.Civil.DatabaseServices.Styles.StyleBase style = (Autodesk.Civil.DatabaseServices.Styles.StyleBase)trans.GetObject(
                        ((Autodesk.Civil.DatabaseServices.Styles.StyleBase)e.Node.Tag).ObjectId, OpenMode.ForWrite);
                    style.Name = e.Label;
                    trans.Commit();
                }
            }
            catch (Exception ex)
            {
                // Cancelling the edit makes the tree keep the node's previous label.
                e.CancelEdit = true;
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
    }
}
