using System;
using System.Timers;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Windows;
using VelveLor.Helpers;
using System.Runtime.InteropServices;

namespace VelveLor
{
    /// <summary>
    /// IXVEVEL — punto de entrada de Civil Tools para AutoCAD.
    /// </summary>
    [Guid("85DA5CA5-58DC-4568-888C-DF4C8A5E2EA1")]
    public class IXVEVEL : IExtensionApplication
    {
        /// <summary>Estado de licencia.</summary>
        public static bool bLicensed = true;

        // ── Resolver de ensamblados ──────────────────────────────────────────
        static IXVEVEL()
        {
            // Registered in the static constructor so it is in place before Initialize or any
            // member pulls in a dependency. Assemblies are resolved relative to this add-in's
            // folder, not the host's.
            AppDomain.CurrentDomain.AssemblyResolve += (_, args) =>
                VelveLor.Helpers.ResolucionDeEnsamblados.Resolver(
                    args.Name, args.RequestingAssembly,
                    System.IO.Path.GetDirectoryName(typeof(IXVEVEL).Assembly.Location));
        }

        // The ribbon is built on the first Idle event where both an active
        // document and ComponentManager.Ribbon are available.
        private bool _ribbonLoaded;

        /// <summary>
        /// Only subscribes to Idle; ribbon and document may not exist yet at load time.
        /// </summary>
        public void Initialize()
        {
            Application.Idle += OnApplicationIdle;
        }

        private void OnApplicationIdle(object sender, EventArgs e)
        {
            // DocumentManager.MdiActiveDocument can be null right at AutoCAD
            // startup, so the Idle handler runs but there's nothing to attach to
            // yet. Skip silently and wait for the next Idle (which fires after
            // documents are created); never unsubscribe without success.
            if (Application.DocumentManager.MdiActiveDocument == null)
                return;
            // The ribbon may still be null after a document exists. Returning keeps the handler
            // subscribed for a later Idle.
            if (ComponentManager.Ribbon == null)
                return;
            // Unsubscribed before the work so an exception below cannot make it run again on every
            // Idle.
            Application.Idle -= OnApplicationIdle;

            // Guards against a second ribbon build if LoadRibbon is reached twice in one
            // session.
            if (!_ribbonLoaded)
            {
                _ribbonLoaded = true;
                LoadRibbon();
            }

            // Iniciar el verificador de actualizaciones (una sola vez por sesión)
            UpdateCheck.Start();
        }

        public void Terminate() { }

        /// <summary>
        /// Builds the Civil Tools ribbon tab via code.
        /// </summary>
        public void LoadRibbon()
        {
            // Editor may be null, so every message goes through the null-conditional.
            var ed = Application.DocumentManager.MdiActiveDocument?.Editor;
            try
            {
                RibbonBuilder.Ensure();
                ed?.WriteMessage("\nCivil Tools 2027 ribbon loaded.");
            }
            catch (System.Exception ex)
            {
                ed?.WriteMessage($"\nCivil Tools ribbon error: {ex.Message}");
            }
        }
    }
}
