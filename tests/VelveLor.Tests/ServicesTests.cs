/*
 * Drives the add-in's licence gate on ribbon buttons, the ribbon builder, the about box, the CUIX
 * commands and the update check through the Cad host, then asserts on dialogs, command-line
 * messages, registry values and files. Any state a test changes outside itself is wrapped in
 * Restore, which takes a snapshot of a file, folder, registry value or MENUNAME and replays undo
 * actions in reverse order on dispose. Each dialog test registers its handler with Cad.OnDialog
 * before Cad.Run starts the command that opens the form. The update tests build a Releases fixture
 * that serves msi files from a temp folder through a local server, then read back the prefs JSON
 * and the download folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Autodesk.Windows;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using UpdateServer;
using Xunit;
using AcApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using Document = Autodesk.AutoCAD.ApplicationServices.Document;

namespace VelveLor.Tests
{
    /// <summary>Section A: ribbon button and licence, ribbon, about box, CUIX commands, update check.</summary>
    public class ServicesTests
    {
        /// <summary>
        /// HKCU subkey whose "key" value holds the stored licence; StoredKey reads it and the A3
        /// tests snapshot it with Restore.Value.
        /// </summary>
        private const string LicenceKeyPath = @"SOFTWARE\ValneRo\CivilTools2025";
        /// <summary>
        /// HKCU subkey whose UpdateApiBase value StartUpdateServer points at the local release
        /// server.
        /// </summary>
        private const string SettingsKeyPath = @"SOFTWARE\ValneRo\CivilTools";
        /// <summary>
        /// Ribbon tab id that the ribbon tests expect to be removed and that DebugCui reports from
        /// the partial file.
        /// </summary>
        private const string TabId = "RENRANIX_CIVIL_TOOLS_2027";
        /// <summary>
        /// Per-user JSON where the update check records skipped_version, remind_after and
        /// pending_version; Prefs() parses it.
        /// </summary>
        private static readonly string PrefsPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ValneRo", "CivilTools", "update_prefs.json");
        private static readonly string DownloadDir = Path.Combine(Path.GetTempPath(), "ValneRoCivilTools");

        /// <summary>Puts back, when disposed, what the add-in writes outside the test (files, registry, MENUNAME).</summary>
        private sealed class Restore : IDisposable
        {
            /// <summary>
            /// Undo actions in registration order; Dispose runs them backwards, so the last
            /// snapshot taken is put back first.
            /// </summary>
            private readonly List<Action> undo = new List<Action>();

            /// <summary>The file gets its old content back, or goes with the folders made for it.</summary>
            public Restore File(string path)
            {
                // A null here marks a file that did not exist, so undo deletes the file instead of
                // rewriting it.
                byte[] old = System.IO.File.Exists(path) ? System.IO.File.ReadAllBytes(path) : null;
                string newDir = null;
                // Walks up while folders are missing, so newDir ends as the topmost missing
                // ancestor: for a/b/c/f.json with only a present, d goes a/b/c then a/b, and
                // newDir is a/b.
                for (string d = Path.GetDirectoryName(path); !Directory.Exists(d); d = Path.GetDirectoryName(d)) newDir = d;
                undo.Add(() =>
                {
                    if (old != null) System.IO.File.WriteAllBytes(path, old);
                    else if (System.IO.File.Exists(path)) System.IO.File.Delete(path);
                    // The recursive delete also removes anything else the test created under that
                    // new tree.
                    if (newDir != null && Directory.Exists(newDir)) Directory.Delete(newDir, true);
                });
                return this;
            }

            /// <summary>Files made in the folder during the test are deleted; the folder too if it is new.</summary>
            public Restore Folder(string dir)
            {
                bool existed = Directory.Exists(dir);
                // Only names absent from this snapshot are deleted afterwards; a file that existed
                // and was changed keeps its new content.
                var old = existed ? new HashSet<string>(Directory.GetFiles(dir)) : new HashSet<string>();
                undo.Add(() =>
                {
                    if (!Directory.Exists(dir)) return;
                    // A folder the test created is removed whole, with everything in it.
                    if (!existed) { Directory.Delete(dir, true); return; }
                    foreach (string f in Directory.GetFiles(dir).Where(f => !old.Contains(f))) System.IO.File.Delete(f);
                });
                return this;
            }

            /// <summary>
            /// Snapshots one HKCU value; if the subkey was missing, undo deletes the whole subkey
            /// tree, otherwise it writes the old value back or deletes a value that was absent.
            /// </summary>
            public Restore Value(string subkey, string name)
            {
                object old;
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(subkey))
                {
                    bool existed = key != null;
                    old = key?.GetValue(name);
                    undo.Add(() =>
                    {
                        if (!existed) { Registry.CurrentUser.DeleteSubKeyTree(subkey, false); return; }
                        using (RegistryKey k = Registry.CurrentUser.CreateSubKey(subkey))
                            if (old != null) k.SetValue(name, old); else k.DeleteValue(name, false);
                    });
                }
                return this;
            }

            /// <summary>
            /// Unlike the other snapshots this also sets MENUNAME at once; the CUIX tests point it
            /// at "&lt;folder&gt;/acad", next to the acad.cuix file they write.
            /// </summary>
            public Restore MenuName(string menuName)
            {
                object old = AcApp.GetSystemVariable("MENUNAME");
                AcApp.SetSystemVariable("MENUNAME", menuName);
                undo.Add(() => AcApp.SetSystemVariable("MENUNAME", old));
                return this;
            }

            public void Dispose()
            {
                // Reverse order matters when two snapshots cover the same place, such as a file
                // inside a folder that is also snapshotted.
                for (int i = undo.Count - 1; i >= 0; i--) undo[i]();
            }
        }

        /// <summary>
        /// A Guid in the name gives each call its own folder; the caller deletes it.
        /// </summary>
        private static string NewFolder(string name) =>
            Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "velvelor-" + name + "-" + Guid.NewGuid())).FullName;

        /// <summary>
        /// Returns null when the subkey or the value is missing, or when the value is not a string.
        /// </summary>
        private static string StoredKey()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(LicenceKeyPath))
                return key?.GetValue("key") as string;
        }

        /// <summary>
        /// CommandParameter carries the command name; the tests detect a run by looking in
        /// Document.PendingCommands.
        /// </summary>
        private static RibbonButton CommandButton(string command) =>
            new RibbonButton { Text = command, CommandParameter = command, CommandHandler = new RibbonCommandHandler() };

        // ------------------------------------------------------------------ A3 ribbon button and licence

        [Fact]
        public void A3_RibbonButtonWithoutLicenceAsksKeyWebRefusesNothingRunOrSaved()
        {
            // With the subkey deleted below there is no stored key, so the handler has to ask for
            // one.
            using (new Restore().Value(LicenceKeyPath, "key"))
            {
                Registry.CurrentUser.DeleteSubKeyTree(LicenceKeyPath, false);
                Cad.NewDrawing();
                // Pending commands are cleared so the empty check at the end sees only what this
                // click queued.
                GlobalVariables.LicenseValid = false;
                Document.PendingCommands.Clear();
                RibbonButton button = CommandButton("GARDERA_LINEBYPTNAMES");
                bool asked = false;
                Cad.OnDialog<FrmActivateLicense>(f =>
                {
                    asked = true;
                    Cad.Find<TextBox>(f, "TxtLicenseKey").Text = "  VLR-2027-ABCD  ";
                    Cad.Click(f, "BtnOK");
                });

                // Executes the handler as a ribbon click would; the FrmActivateLicense handler
                // answers the dialog.
                Cad.Run(() => button.CommandHandler.Execute(button));

                Assert.True(asked);
                // The message shows the typed key went to the web check and was refused; nothing
                // is queued and no key is written.
                Assert.StartsWith("HTTP request failed", GlobalVariables.messageValidation);
                Assert.False(GlobalVariables.LicenseValid);
                Assert.Empty(Document.PendingCommands);
                Assert.Null(StoredKey());
            }
        }

        [Fact]
        public void A3_StoredKeyIsCheckedOnTheWebThenAskedAndCancelRunsNothing()
        {
            using (new Restore().Value(LicenceKeyPath, "key"))
            {
                GlobalVariables.SaveLicenseKey("VLR-OLD-KEY");
                Cad.NewDrawing();
                GlobalVariables.LicenseValid = false;
                // Reset so the assertion below sees only the message from this run.
                GlobalVariables.messageValidation = "";
                Document.PendingCommands.Clear();
                RibbonButton button = CommandButton("GARDERA_LINEBYPTNAMES");
                bool asked = false;
                Cad.OnDialog<FrmActivateLicense>(f => { asked = true; Cad.Click(f, "BtnCancel"); });

                Cad.Run(() => button.CommandHandler.Execute(button));

                // The stored key went to the web first (refused), then the dialog asked; Cancel runs nothing.
                Assert.StartsWith("HTTP request failed", GlobalVariables.messageValidation);
                Assert.True(asked);
                Assert.Empty(Document.PendingCommands);
                // Cancel leaves the stored key untouched.
                Assert.Equal("VLR-OLD-KEY", StoredKey());
            }
        }

        // ------------------------------------------------------------------ A4 ribbon

        [Fact]
        public void A4_ShowRibbonStopsAtWpfAndLeavesNoHalfBuiltTab()
        {
            Cad.NewDrawing();
            // The ribbon already carries a tab with TabId, so the builder has to remove it before
            // failing for the check below to hold.
            var ribbon = new RibbonControl();
            ribbon.Tabs.Add(new RibbonTab { Id = "ID_TabHome", Title = "Home" });
            ribbon.Tabs.Add(new RibbonTab { Id = TabId, Title = "Civil Tools 2027" });
            ComponentManager.Ribbon = ribbon;

            // Typed: the command runs up to the first button's WPF orientation and image, which Mono cannot load.
            Assert.ThrowsAny<Exception>(() => RibbonBuilder.Ensure());
            // Only Home is left, in its original place, so no partly built tab remains after the
            // exception.
            Assert.Null(ribbon.FindTab(TabId));
            Assert.Equal(new[] { "ID_TabHome" }, ribbon.Tabs.Select(t => t.Id).ToArray());

            // At start-up the same error is caught and reported on the command line.
            string output = Cad.Run(() => new IXVEVEL().LoadRibbon());
            Assert.Contains("Civil Tools ribbon error", output);
            // The caught error leaves the ribbon as the typed run left it, with Home alone.
            Assert.Single(ribbon.Tabs);

            // Without a ribbon (early start-up) it does nothing.
            ComponentManager.Ribbon = null;
            // With no ribbon the call must return without throwing; that is the whole check.
            RibbonBuilder.Ensure();
        }

        // ------------------------------------------------------------------ A5 about box

        [Fact]
        public void A5_AboutCommandAndRibbonQuestionButtonShowFrmAbout()
        {
            Cad.NewDrawing();
            GlobalVariables.LicenseValid = false;
            // Collects the version label from each opening of the form; drive clicks OK to close
            // it.
            var versions = new List<string>();
            Action<FrmAbout> drive = f => { versions.Add(Cad.Find<Label>(f, "LblVersion").Text); Cad.Click(f, "BtnOK"); };
            var question = new RibbonButton { Id = "RENRANIX_GARDERA_ABOUT", Text = "?", CommandHandler = new AboutCommandHandler() };

            // Registered again before the second run, so each opening gets a handler.
            Cad.OnDialog(drive);
            Cad.Run(AboutCommandHandler.MostrarAcercaDe);
            Cad.OnDialog(drive);
            Cad.Run(() => question.CommandHandler.Execute(question));

            // The label must show the assembly version of the form's own assembly.
            string expected = "Version " + typeof(FrmAbout).Assembly.GetName().Version;
            Assert.Equal(new[] { expected, expected }, versions.ToArray());
            // Both forms were closed by OK, and neither opening wrote a message.
            Assert.Empty(Application.OpenForms.OfType<FrmAbout>());
            Assert.Empty(Cad.Messages);
        }

        // ------------------------------------------------------------------ A6 / A7 customization files

        [Fact]
        public void A6_LoadCuixAddsThePartialFileOnceAndSavesTheMainFile()
        {
            string folder = NewFolder("a6");
            string main = Path.Combine(folder, "acad.cuix");
            // Main file with the Home tab and an existing partial reference to other.cuix; after
            // two loads both must survive alongside one reference to the add-in's file.
            File.WriteAllText(main, "<CustomizationSection MenuGroup=\"ACAD\"><RibbonTab Id=\"ID_TabHome\" Name=\"Home\"/>" +
                                    "<PartialCuiFile Path=\"" + Path.Combine(folder, "other.cuix") + "\"/></CustomizationSection>");
            Cad.NewDrawing();
            try
            {
                using (new Restore().MenuName(Path.Combine(folder, "acad")))
                {
                    string first = Cad.Run(Commands.LoadCuix);
                    string second = Cad.Run(Commands.LoadCuix);

                    Assert.Contains("Partial CUIX added successfully!", first);
                    Assert.Contains("already loaded", second);
                    Assert.DoesNotContain("Error", first + second);
                    string saved = File.ReadAllText(main);
                    // Regex.Escape keeps path characters literal; a count of exactly one proves
                    // the second load did not add a duplicate.
                    Assert.Equal(1, Regex.Matches(saved, Regex.Escape("Path=\"" + CuixPaths.Resolve() + "\"")).Count);
                    Assert.Contains("other.cuix", saved);
                    Assert.Contains("ID_TabHome", saved);
                }
            }
            finally { Directory.Delete(folder, true); }
        }

        [Fact]
        public void A7_DebugCuiListsPartialTabsAndFirstWorkspaceRibbonAndTab()
        {
            string folder = NewFolder("a7");
            // Two workspaces; only the first tab of the first workspace is expected in the output,
            // so ID_TabInsert and ID_TabDraft must not appear.
            File.WriteAllText(Path.Combine(folder, "acad.cuix"),
                "<CustomizationSection MenuGroup=\"ACAD\">" +
                "<Workspace Name=\"Civil 3D\"><RibbonTab Id=\"ID_TabHome\"/><RibbonTab Id=\"ID_TabInsert\"/></Workspace>" +
                "<Workspace Name=\"Drafting\"><RibbonTab Id=\"ID_TabDraft\"/></Workspace></CustomizationSection>");
            Cad.NewDrawing();
            try
            {
                string output;
                using (new Restore().MenuName(Path.Combine(folder, "acad")))
                    output = Cad.Run(Commands.DebugCui);

                // The tab type, ElementID and text come from the partial file's tab, not from the
                // acad.cuix written above.
                Assert.Contains("Tab type: Autodesk.AutoCAD.Customization.RibbonTabSource", output);
                Assert.Contains("ElementID = " + TabId, output);
                Assert.Contains("Text = Civil Tools 2027", output);
                Assert.Contains("WSRibbonRoot type: Autodesk.AutoCAD.Customization.WSRibbonRoot", output);
                Assert.Contains("TabId = ID_TabHome", output);
                Assert.DoesNotContain("ID_TabInsert", output);
                Assert.DoesNotContain("ID_TabDraft", output);
            }
            finally { Directory.Delete(folder, true); }
        }

        // ------------------------------------------------------------------ A8 update check

        /// <summary>A release folder served by the update server, with the prefs, registry and downloads put back after.</summary>
        private sealed class Releases : IDisposable
        {
            /// <summary>
            /// Field initializers run before the constructor body, so prefs, UpdateApiBase and the
            /// download folder are captured before the prefs file is deleted and the server
            /// rewrites the registry.
            /// </summary>
            private readonly Restore restore = new Restore().File(PrefsPath).Value(SettingsKeyPath, "UpdateApiBase").Folder(DownloadDir);
            public readonly string Folder = NewFolder("a8");
            public readonly ReleaseServer Server;

            public Releases(params string[] files)
            {
                // Starting with no prefs file means no skipped or remind-later state is carried
                // over from an earlier test.
                if (File.Exists(PrefsPath)) File.Delete(PrefsPath);
                foreach (string f in files) Add(f);
                Server = StartTests.StartUpdateServer(Folder);
            }

            /// <summary>
            /// The content names the file, so a test can tell which release was downloaded.
            /// </summary>
            public void Add(string file) => File.WriteAllText(Path.Combine(Folder, file), "msi of " + file);

            public void Dispose()
            {
                // The server is stopped first, then its folder is deleted, and only then are
                // prefs, registry and downloads put back.
                Server.Dispose();
                Directory.Delete(Folder, true);
                restore.Dispose();
            }
        }

        /// <summary>Runs the manual check; when the update dialog opens, returns what it offers and clicks a button.</summary>
        private static string CheckNowAndClick(string button, Action beforeClick = null)
        {
            string offered = null;
            Cad.OnDialog<FrmUpdateAvailable>(f =>
            {
                // The label starting with "Installed:" also carries the "Available:" text the
                // tests check.
                offered = f.Controls.OfType<Label>().Single(l => l.Text.StartsWith("Installed:")).Text;
                // Runs while the dialog is open, after the offer is read and before the click, so
                // a test can change the release file between the check and the download.
                beforeClick?.Invoke();
                f.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
            });
            Cad.Run(UpdateCheck.CheckNow);
            return offered;
        }

        /// <summary>
        /// An empty JObject when the file is absent makes the indexers below return null.
        /// </summary>
        private static JObject Prefs() => File.Exists(PrefsPath) ? JObject.Parse(File.ReadAllText(PrefsPath)) : new JObject();

        [Fact]
        public void A8_UpdateOffersNewestReleaseInstallDownloadsVerifiedFileAndStopsAtInstaller()
        {
            Cad.NewDrawing();
            Document.PendingCommands.Clear();
            // Three releases: 10.0.0 must win over 9.2.0, which a plain string comparison would
            // rank higher because "9" sorts after "1".
            using (var releases = new Releases("CivilTools_9.1.0.msi", "CivilTools_10.0.0.msi", "CivilTools_9.2.0.msi"))
            {
                string offered = CheckNowAndClick("Install now");

                Assert.Contains("Available: 10.0.0", offered);
                // The saved name is the version, an underscore, then the release file name.
                string downloaded = Path.Combine(DownloadDir, "10.0.0_CivilTools_10.0.0.msi");
                Assert.Equal("msi of CivilTools_10.0.0.msi", File.ReadAllText(downloaded));
                // The version is recorded as pending before the installer starts.
                Assert.Equal("10.0.0", (string)Prefs()["pending_version"]);
                string script = File.ReadAllText(Path.Combine(DownloadDir, "update.cmd"));
                Assert.Contains("set \"MSI=" + downloaded + "\"", script);
                Assert.Contains("msiexec /i \"%MSI%\" /qb /norestart", script);
                // cmd.exe is Windows-only: the start fails here, is reported with the file's place, and the host is not quit.
                Assert.Contains(Cad.Messages, m => m.StartsWith("The installer could not be started.") && m.Contains(downloaded));
                // Nothing is queued after the failed start, so the host is not asked to quit.
                Assert.Empty(Document.PendingCommands);
            }
        }

        [Fact]
        public void A8_ShaMismatchRejectsTheDownloadAndInstallsNothing()
        {
            Cad.NewDrawing();
            using (var releases = new Releases("CivilTools_9.1.0.msi"))
            {
                // The file changes between the published digest and the download.
                CheckNowAndClick("Install now", () => File.AppendAllText(Path.Combine(releases.Folder, "CivilTools_9.1.0.msi"), "tampered"));

                // The tampered file no longer matches its published digest, so the download is
                // refused.
                Assert.Contains(Cad.Messages, m => m.StartsWith("The update could not be downloaded, or the downloaded file does not match"));
                // The rejected file is not left in the download folder, and no pending version is
                // written.
                Assert.False(File.Exists(Path.Combine(DownloadDir, "9.1.0_CivilTools_9.1.0.msi")));
                Assert.Null((string)Prefs()["pending_version"]);
            }
        }

        [Fact]
        public void A8_SkipVersionIsKeptAndSuppressesThePromptRemindLaterWaitsThreeDays()
        {
            Cad.NewDrawing();
            using (var releases = new Releases("CivilTools_9.1.0.msi"))
            {
                CheckNowAndClick("Skip this version");
                // Skipping records the offered version in the prefs file.
                Assert.Equal("9.1.0", (string)Prefs()["skipped_version"]);
                // The background check (what the start-up timer shows) stays quiet for that version only.
                Assert.False(UpdateService.ShouldPrompt(UpdateService.CheckAsync(8).GetAwaiter().GetResult()));
                // A newer release appears; the skip covers 9.1.0 only, so 9.2.0 prompts again.
                releases.Add("CivilTools_9.2.0.msi");
                UpdateInfo newer = UpdateService.CheckAsync(8).GetAwaiter().GetResult();
                Assert.Equal("9.2.0", newer.Version);
                Assert.True(UpdateService.ShouldPrompt(newer));

                CheckNowAndClick("Remind me later");
                DateTime after = Prefs().Value<DateTime>("remind_after");
                // The window runs from now plus three days minus five minutes up to now plus three
                // days; the upper bound holds because it is measured after the click.
                Assert.InRange(after, DateTime.UtcNow.AddDays(3).AddMinutes(-5), DateTime.UtcNow.AddDays(3));
                Assert.Equal("9.1.0", (string)Prefs()["skipped_version"]);
                // While the remind-later time lies ahead, even the newer version does not prompt,
                // and the earlier skip is kept.
                Assert.False(UpdateService.ShouldPrompt(newer));
            }
        }
    }
}
