using System;
using System.Windows.Input;
using System.Windows.Forms;
using Autodesk.AutoCAD.Runtime;

namespace VelveLor
{
    /// <summary>
    /// Implementación de ICommand para el comando GARDERA_ABOUT.
    /// Abre FrmAbout de forma modal.
    ///
    /// Uso:
    ///   1. En AutoCAD, escribe  GARDERA_ABOUT  y pulsa Enter.
    /// </summary>
    public class AboutCommandHandler : System.Windows.Input.ICommand
    {
        /// <summary>
        /// Required by ICommand; never raised, since CanExecute is always true.
        /// </summary>
        public event System.EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => true;

        /// <summary>Muestra el formulario Acerca de.</summary>
        public void Execute(object parameter)
        {
            // Any failure opening the form is shown to the user instead of escaping into the host
            // command loop.
            try
            {
                using var frm = new FrmAbout();
                frm.ShowDialog();   // Modal — bloquea hasta que el usuario cierra el formulario
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    ex.Message,
                    "ValneRo Civil Tools",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Comando AutoCAD GARDERA_ABOUT.
        /// </summary>
        [CommandMethod("GARDERA_ABOUT")]
        public static void MostrarAcercaDe()
        {
            // The command path reuses the ICommand path so ribbon button and typed command behave
            // the same.
            new AboutCommandHandler().Execute(null);
        }
    }
}
