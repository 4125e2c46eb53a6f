// Stand-in of the host's API (AutoCAD .NET, Autodesk.AutoCAD.Windows): context menu extensions with their menu
// items, and the host's colour dialog. Only what VelveLor calls.
// Stand-in hooks: ContextMenuExtension.RaisePopup() (the host does it when the menu opens) and
// MenuItem.PerformClick() (a click on the item) let the host example and tests open and click a menu.
// The colour dialog is a WinForms form named "AcColorDialog" with a text box "TxtColorIndex" (an AutoCAD
// colour index 1-255) and the buttons "BtnOK" and "BtnCancel", so a test drives it as a person would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using WinForms = System.Windows.Forms;

namespace Autodesk.AutoCAD.Windows
{
    /// <summary>A menu: a list of menu items.</summary>
    public partial class Menu
    {
        public MenuItemCollection MenuItems { get; } = new MenuItemCollection();
    }

    /// <summary>An item of a context menu; it may have items of its own (a sub-menu).</summary>
    public partial class MenuItem : Menu
    {
        public MenuItem(string value) { Text = value; }

        public string Text { get; set; }
        public bool Enabled { get; set; } = true;

        public event EventHandler Click;

        /// <summary>Stand-in hook: clicks the item (as the host does when the user chooses it, if it is enabled).</summary>
        public void PerformClick()
        {
            if (Enabled) Click?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>The items of a menu.</summary>
    public sealed partial class MenuItemCollection : IEnumerable
    {
        private readonly List<MenuItem> items = new List<MenuItem>();

        public int Add(MenuItem value)
        {
            if (value == null) throw new ArgumentNullException(nameof(value));
            items.Add(value);
            return items.Count - 1;
        }

        public MenuItem this[int index] => items[index];

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    /// <summary>Items the add-in puts on a host context menu; Popup is raised each time that menu opens.</summary>
    public partial class ContextMenuExtension : Menu
    {
        public event EventHandler Popup;

        /// <summary>Stand-in hook: raises Popup, as the host does when it opens the context menu.</summary>
        public void RaisePopup() => Popup?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>The host's colour dialog: the user picks a colour; <see cref="Color"/> is the result.</summary>
    public partial class ColorDialog
    {
        public Autodesk.AutoCAD.Colors.Color Color { get; set; }

        /// <summary>Shows the dialog modally; OK sets <see cref="Color"/> to the colour index typed.</summary>
        public WinForms.DialogResult ShowDialog()
        {
            using (var form = new WinForms.Form())
            {
                form.Name = "AcColorDialog";
                form.Text = "Select Color";
                form.FormBorderStyle = WinForms.FormBorderStyle.FixedDialog;
                form.StartPosition = WinForms.FormStartPosition.CenterScreen;
                form.MinimizeBox = form.MaximizeBox = false;
                form.ClientSize = new System.Drawing.Size(260, 90);

                var label = new WinForms.Label { Name = "LblColorIndex", Text = "Color index (1-255):", Left = 10, Top = 14, Width = 130 };
                var text = new WinForms.TextBox { Name = "TxtColorIndex", Left = 145, Top = 10, Width = 100, Text = "7" };
                var ok = new WinForms.Button { Name = "BtnOK", Text = "OK", Left = 90, Top = 50, Width = 75 };
                var cancel = new WinForms.Button { Name = "BtnCancel", Text = "Cancel", Left = 170, Top = 50, Width = 75, DialogResult = WinForms.DialogResult.Cancel };
                ok.Click += (s, e) =>
                {
                    if (short.TryParse(text.Text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out short index)
                        && index >= 1 && index <= 255)
                    {
                        Color = Autodesk.AutoCAD.Colors.Color.FromColorIndex(Autodesk.AutoCAD.Colors.ColorMethod.ByAci, index);
                        form.DialogResult = WinForms.DialogResult.OK;
                    }
                    else
                    {
                        label.Text = "Index must be 1-255:";
                    }
                };
                form.Controls.AddRange(new WinForms.Control[] { label, text, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                return form.ShowDialog();
            }
        }
    }
}
