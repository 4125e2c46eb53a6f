using System;
using System.Windows.Forms;

namespace VelveLor
{
    /// <summary>
    /// Asks for a licence key. It only collects the key: ValidateLicense.EnsureLicense checks it
    /// after the dialog closes with OK.
    /// </summary>
    public partial class FrmActivateLicense : System.Windows.Forms.Form
    {
        public FrmActivateLicense()
        {
            InitializeComponent();
        }

        /// <summary>The key as typed, without surrounding blanks.</summary>
        public string LicenseKey => TxtLicenseKey.Text.Trim();

        private void BtnOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
