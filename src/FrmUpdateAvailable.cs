/*
 * Builds an update prompt in code: a title, the installed and offered versions, the formatted
 * release notes, a warning and three buttons. Each button's Click handler stores the user's pick
 * in Choice before the modal dialog closes. Later and Skip both end with DialogResult.Cancel, so
 * callers must read Choice, not the dialog result, to tell them apart.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VelveLor
{
    /// <summary>
    /// Modal window that tells the user a newer release exists and asks what to do, with the
    /// release notes shown inside it.
    /// </summary>
    public class FrmUpdateAvailable : Form
    {
        /// <summary>What the user picked when the dialog closed.</summary>
        public UpdateChoice Choice { get; private set; } = UpdateChoice.Later;

        /// <summary>
        /// Closing with the title-bar button runs none of the handlers, so Choice keeps its default
        /// of Later.
        /// </summary>
        public FrmUpdateAvailable(UpdateInfo info)
        {
            Text = "ValneRo Civil Tools";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(470, 300);
            Font = new Font("Segoe UI", 9F);

            var title = new Label
            {
                Text = "A new version is available",
                Font = new Font("Segoe UI", 12F, FontStyle.Bold),
                AutoSize = true,
                Location = new Point(20, 20)
            };

            var versions = new Label
            {
                Text = "Installed: " + UpdateService.CurrentVersion() + Environment.NewLine +
                       "Available: " + info.Version,
                AutoSize = true,
                Location = new Point(20, 56)
            };

            // Multiline read-only box for the release notes.
            var notes = new TextBox
            {
                Multiline = true,
                ReadOnly = true,
                ScrollBars = ScrollBars.Vertical,
                BorderStyle = BorderStyle.FixedSingle,
                BackColor = SystemColors.Window,
                Location = new Point(20, 104),
                Size = new Size(430, 70),
                Text = FormatNotes(info.Notes),
            };

            var warning = new Label
            {
                Text = "Civil 3D will be closed to replace the add-in files." + Environment.NewLine +
                       "Close any other open Civil 3D version too, and save your work first.",
                ForeColor = Color.FromArgb(0x96, 0x3C, 0x00),
                AutoSize = true,
                Location = new Point(20, 186)
            };

            // Install and Later carry a DialogResult, so a click on either closes the modal form
            // after its Click handler has set Choice.
            var install = new Button
            {
                Text = "Install now",
                Size = new Size(120, 30),
                Location = new Point(20, 250),
                DialogResult = DialogResult.OK
            };
            var later = new Button
            {
                Text = "Remind me later",
                Size = new Size(110, 30),
                Location = new Point(220, 250),
                DialogResult = DialogResult.Cancel
            };
            // Skip has no DialogResult of its own; its handler sets the form's DialogResult to
            // Cancel, which is what closes the dialog.
            var skip = new Button
            {
                Text = "Skip this version",
                Size = new Size(130, 30),
                Location = new Point(338, 250)
            };

            install.Click += (s, e) => Choice = UpdateChoice.Install;
            later.Click += (s, e) => Choice = UpdateChoice.Later;
            skip.Click += (s, e) => { Choice = UpdateChoice.Skip; DialogResult = DialogResult.Cancel; };

            Controls.AddRange(new Control[] { title, versions, notes, warning, install, later, skip });
            // Enter clicks Install and Escape clicks Later, so keyboard use goes through the same
            // handlers as the mouse.
            AcceptButton = install;
            CancelButton = later;
        }

        /// <summary>Strips markdown markers and normalises line endings for the read-only notes box.</summary>
        private static string FormatNotes(string raw)
        {
            if (string.IsNullOrWhiteSpace(raw))
                return "No release notes for this version.";

            // Every line ending is first reduced to \n so the last pass can turn each into \r\n,
            // which a multiline TextBox needs; replacing raw input directly would double existing
            // \r\n pairs. Example: "**Fix**\r\n`x`" becomes "Fix\r\nx".
            return raw
                .Replace("\r\n", "\n")
                .Replace("\r", "\n")
                .Replace("**", "")
                .Replace("`", "")
                .Replace("\n", "\r\n");
        }
    }
}
