using System;
using System.Windows.Forms;

namespace VelveLor
{
    /// <summary>
    /// About box: the product name and the version of this add-in's assembly. OK closes it.
    /// </summary>
    public partial class FrmAbout : System.Windows.Forms.Form
    {
        public FrmAbout()
        {
            InitializeComponent();
            LblVersion.Text = "Version " + typeof(FrmAbout).Assembly.GetName().Version;
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
