/*
 * Defines a Windows Forms window whose constructor only runs the designer setup, which sizes and
 * titles an empty form; it declares no fields, controls or event handlers of its own.
 */
namespace VelveLor
{
    using System.Windows.Forms;

    using Autodesk.AutoCAD.Geometry;
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.Civil.DatabaseServices;
    using Autodesk.AutoCAD.ApplicationServices.Core;
    using Autodesk.AutoCAD.EditorInput;
    using Autodesk.Civil.ApplicationServices;
    using Application = Autodesk.AutoCAD.ApplicationServices.Application;

    using VelveLor.Pipes;
    using acApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

    public partial class frmPipeFixer : Form
    {
        public frmPipeFixer()
        {
            this.InitializeComponent();
        }

       
    }
}
