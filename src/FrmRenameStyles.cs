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
        Transaction _trans;
        #endregion
        #region METHODS
        public FrmRenameStyles() { InitializeComponent(); }
        private void FrmRenameStyles_Load(object sender, EventArgs e)
        {
            ListRootEntities();
        }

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
            _trans = db.TransactionManager.StartTransaction();
            CivilDocument civilDoc = CivilApplication.ActiveDocument;
            ListStyles(_trans, civilDoc);
            _trans.Commit();
        }
        private void ListStyles(Transaction trans, CivilDocument civilDoc)
        {
            TreeNode nodeStyle = AddTreeNode(TvStyles.Nodes, "Styles", civilDoc.Styles);
            PropertyInfo[] props = nodeStyle.Tag.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo prop in props)
            {
                // Properties are chosen only by name suffix, so any public property of the styles
                // root ending in "Styles" or "Set" becomes a branch.
                if (prop.Name.EndsWith("Styles") || prop.Name.EndsWith("Set"))
                {
                    TreeNode subNode = AddTreeNode(nodeStyle.Nodes, prop.Name, GetValue(prop, civilDoc.Styles));
                    IEnumerable idsPropCol = subNode.Tag as IEnumerable;
                    if (idsPropCol != null)
                    {
                        // Each item of the collection is cast to ObjectId.
                        foreach (ObjectId id in idsPropCol)
                        {
                            object dbObj = trans.GetObject(id, OpenMode.ForRead);
                            // The opened object is kept as the tag so later renaming can reach it.
                            AddTreeNode(subNode.Nodes, dbObj.ToString(), dbObj);
                        }
                    }
                }
            }
            // Sort orders every level of the tree alphabetically by node text, so collections and
            // styles do not appear in the order reflection returned them.
            TvStyles.Sort();
        }
        /// <summary>
        /// Any exception thrown by the property getter is swallowed, and a null result is also
        /// turned into an empty string, so the caller always receives a non-null tag.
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
        #endregion
    }
}
