/*
 * Covers add-in start-up and the licence gate on a drawing command, and provides
 * StartUpdateServer, which the Releases fixture in ServicesTests also uses. The start-up test runs
 * both initializers inside Cad.Run, raises Idle and polls the local server for its first request;
 * the licence test counts model-space entities before and after a refused command.
 */
using System;
using System.IO;
using System.Threading;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Windows;
using Microsoft.Win32;
using UpdateServer;
using Xunit;
using AcApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace VelveLor.Tests
{
    public class StartTests
    {
        /// <summary>Points the add-in's update check at a local release server.</summary>
        internal static ReleaseServer StartUpdateServer(string folder)
        {
            // FreePort supplies the port the server listens on.
            var server = new ReleaseServer(folder, ReleaseServer.FreePort());
            // The update check takes its server address from this value, so every check in the
            // test reaches the local server.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\ValneRo\CivilTools"))
                key.SetValue("UpdateApiBase", server.BaseUrl);
            return server;
        }

        [Fact]
        public void A1_StartInitializesAddInCatchesRibbonErrorAndStartsUpdateCheck()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "velvelor-a1-" + Guid.NewGuid())).FullName;
            using (ReleaseServer server = StartUpdateServer(folder))
            {
                Cad.NewDrawing();
                ComponentManager.Ribbon = new RibbonControl();
                string output = Cad.Run(() =>
                {
                    new IXVEVEL().Initialize();
                    new MnuCommands().Initialize();
                    AcApp.RaiseIdle();
                    // Polls every 100 ms for up to 300 rounds, 30 seconds, and stops as soon as
                    // the first request arrives.
                    for (int i = 0; i < 300 && server.LatestRequests == 0; i++) Thread.Sleep(100);
                });

                Assert.Contains("Civil Tools ribbon error", output);
                // Exactly one request shows start-up ran the check once.
                Assert.Equal(1, server.LatestRequests);
            }
            // Removes the value StartUpdateServer wrote.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\ValneRo\CivilTools"))
                key.DeleteValue("UpdateApiBase", false);
            Directory.Delete(folder);
        }

        [Fact]
        public void A2_LicensedCommandWithoutLicenceIsRefusedAndChangesNothing()
        {
            var doc = Cad.NewDrawing();
            GlobalVariables.LicenseValid = false;
            int before = CountModelSpace(doc.Database);

            // The two arguments answer the command's prompts; a refused command must not read or
            // draw anything.
            Cad.Run(Commands.GARDERA_LineByPointName, "1", "3");

            Assert.Contains(Cad.Messages, m => m.StartsWith("Your license is invalid or expired"));
            Assert.Equal(before, CountModelSpace(doc.Database));
        }

        /// <summary>
        /// Iterates model space without opening each entity; the read-only transaction is never
        /// committed.
        /// </summary>
        internal static int CountModelSpace(Database db)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForRead);
                int n = 0;
                foreach (ObjectId id in ms) n++;
                return n;
            }
        }
    }
}
