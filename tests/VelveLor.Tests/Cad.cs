using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Xunit;
using AcApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using Application = System.Windows.Forms.Application;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VelveLor.Tests
{
    /// <summary>Does the host's part for a test: a drawing, typed answers, dialogs driven as a person would.</summary>
    public static class Cad
    {
        /// <summary>A new empty drawing, made the active document. Tests begin behind the licence check.</summary>
        public static Document NewDrawing()
        {
            GlobalVariables.LicenseValid = true;
            var db = new Database(true, false);
            HostApplicationServices.WorkingDatabase = db;
            return AcApp.DocumentManager.AddDocument(db);
        }

        /// <summary>Runs a command with its prompts answered by the given lines; returns what it wrote.</summary>
        public static string Run(Action command, params string[] answers)
        {
            TextReader oldIn = Console.In;
            TextWriter oldOut = Console.Out;
            var output = new StringWriter();
            Console.SetIn(new StringReader(string.Join("\n", answers) + "\n"));
            Console.SetOut(output);
            Messages.Clear();
            Application.Idle += AnswerMessageBoxes;
            try
            {
                command();
                Pump();
            }
            finally
            {
                Application.Idle -= AnswerMessageBoxes;
                MessageAnswers.Clear();
                Console.SetIn(oldIn);
                Console.SetOut(oldOut);
            }
            if (DialogError != null)
            {
                Exception e = DialogError;
                DialogError = null;
                throw new Exception("dialog driver failed", e);
            }
            return output.ToString();
        }

        private static Exception DialogError;

        /// <summary>The texts of the message boxes shown during the last Run.</summary>
        public static readonly System.Collections.Generic.List<string> Messages = new System.Collections.Generic.List<string>();

        /// <summary>Answers for the next message boxes; without one a box gets its first button (OK or Yes).</summary>
        public static readonly System.Collections.Generic.Queue<DialogResult> MessageAnswers = new System.Collections.Generic.Queue<DialogResult>();

        private static void AnswerMessageBoxes(object sender, EventArgs e)
        {
            foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && f.Visible).ToList())
            {
                var text = box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                Messages.Add((string)text?.GetValue(box) ?? box.Text);
                var buttons = (MessageBoxButtons)box.GetType().GetField("msgbox_buttons", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(box);
                box.DialogResult = MessageAnswers.Count > 0 ? MessageAnswers.Dequeue()
                    : buttons == MessageBoxButtons.YesNo || buttons == MessageBoxButtons.YesNoCancel ? DialogResult.Yes : DialogResult.OK;
            }
        }

        /// <summary>
        /// When a form of type T opens, drive it once (set controls, click buttons). A failing driver closes
        /// the form so the command goes on, and the failure is raised by Run.
        /// </summary>
        public static void OnDialog<T>(Action<T> drive) where T : Form
        {
            EventHandler handler = null;
            handler = (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null) return;
                Application.Idle -= handler;
                try { drive(form); }
                catch (Exception ex)
                {
                    DialogError = ex;
                    form.Close();
                }
            };
            Application.Idle += handler;
        }

        /// <summary>Lets modeless forms and their handlers run.</summary>
        public static void Pump()
        {
            for (int i = 0; i < 20; i++) Application.DoEvents();
        }

        /// <summary>
        /// When the next open or save file dialog opens, types the path and presses its Open/Save button, as a
        /// person would (Mono's dialog keeps its parts in private fields of FileDialog); a null path presses Cancel.
        /// </summary>
        public static void OnFileDialog(string path)
        {
            EventHandler handler = null;
            handler = (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "DialogForm");
                if (form == null) return;
                Application.Idle -= handler;
                var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                var dialog = (FileDialog)form.GetType().GetField("owner", flags).GetValue(form);
                if (path == null) { ((Button)typeof(FileDialog).GetField("cancelButton", flags).GetValue(dialog)).PerformClick(); return; }
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", flags).GetValue(dialog)).Text = path;
                ((Button)typeof(FileDialog).GetField("openSaveButton", flags).GetValue(dialog)).PerformClick();
            };
            Application.Idle += handler;
        }

        /// <summary>The drawing's model-space entities of type T that are not erased.</summary>
        public static System.Collections.Generic.List<T> ModelSpace<T>(Database db) where T : Entity
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForRead);
                return ms.Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead, true)).OfType<T>().Where(e => !e.IsErased).ToList();
            }
        }

        public static C Find<C>(Control parent, string name) where C : Control
        {
            Control[] found = parent.Controls.Find(name, true);
            Assert.True(found.Length > 0, "control " + name + " not found on " + parent.Name);
            return (C)found[0];
        }

        public static void Click(Control parent, string name) => Find<Button>(parent, name).PerformClick();
    }
}
