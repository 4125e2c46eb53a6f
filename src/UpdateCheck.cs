/*
 * Checks for a newer release in the background and shows the update dialog on the UI thread once
 * the check has finished. Start launches the check on a worker task and a Windows Forms timer; the
 * timer's ticks poll the shared _checkDone and _pending fields, and the first tick also confirms a
 * just-completed update through NotifyIfJustUpdated. CheckNow performs the same check
 * synchronously and always reports the result. Both paths pass the user's choice to UpdateService,
 * and installing downloads the file, records the pending version, starts an updater script and
 * quits AutoCAD.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.Runtime;

using AApp = Autodesk.AutoCAD.ApplicationServices.Application;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace VelveLor
{
    /// <summary>
    /// Background update check.
    ///
    /// The check runs on a worker thread; the prompt is shown from a
    /// Windows Forms timer on the main thread.
    /// </summary>
    internal static class UpdateCheck
    {
        /// <summary>
        /// Written by the worker task and read, then cleared, by the timer on the UI thread.
        /// </summary>
        private static UpdateInfo _pending;
        /// <summary>
        /// Set by the worker even when the check throws, so the timer knows it can stop waiting.
        /// </summary>
        private static bool _checkDone;
        private static System.Windows.Forms.Timer _timer;
        private static int _ticks;
        /// <summary>
        /// Guards Start so that only the first call launches a check and a timer.
        /// </summary>
        private static bool _started;

        public static void Start()
        {
            if (_started) return;
            _started = true;

            try
            {
                // Exceptions inside the task are not observed here; the finally block still marks
                // the check done so the timer can proceed.
                Task.Run(async () =>
                {
                    try
                    {
                        // ConfigureAwait(false) keeps the continuation off the UI context; a
                        // result is kept only when ShouldPrompt accepts it.
                        UpdateInfo info = await UpdateService.CheckAsync(8).ConfigureAwait(false);
                        if (info != null && UpdateService.ShouldPrompt(info))
                            _pending = info;
                    }
                    finally
                    {
                        _checkDone = true;
                    }
                });

                // Give AutoCAD a few seconds to finish loading before prompting.
                _timer = new System.Windows.Forms.Timer();
                // Interval is in milliseconds, so the first tick comes 20 seconds after Start and
                // later ticks every 20 seconds after that.
                _timer.Interval = 20000;
                // A Windows Forms timer raises Tick on the thread that created it, which lets
                // OnTick show dialogs directly.
                _timer.Tick += OnTick;
                _timer.Start();
            }
            catch
            {
                // Never let the updater take down loading.
            }
        }

        private static void OnTick(object sender, EventArgs e)
        {
            try
            {
                _ticks++;

                // On the first tick, tell the user if an update was just
                // completed.
                if (_ticks == 1)
                    NotifyIfJustUpdated();

                // Ticks 1 to 5 return while the check is still running; on tick 6, about two
                // minutes after Start, the timer stops whether or not the check finished.
                if (!_checkDone && _ticks < 6)
                    return;

                _timer.Stop();

                if (_pending == null)
                    return;

                UpdateInfo info = _pending;
                // Cleared before the dialog opens so the same offer is shown at most once.
                _pending = null;

                using (FrmUpdateAvailable dlg = new FrmUpdateAvailable(info))
                {
                    dlg.ShowDialog();

                    // Any choice outside these three cases leaves UpdateService untouched.
                    switch (dlg.Choice)
                    {
                        case UpdateChoice.Skip:
                            UpdateService.SkipVersion(info.Version);
                            break;
                        case UpdateChoice.Later:
                            UpdateService.RemindLater(3);
                            break;
                        case UpdateChoice.Install:
                            InstallUpdate(info);
                            break;
                    }
                }
            }
            catch
            {
                // Stopping on any error keeps a failing tick from repeating every 20 seconds.
                try { _timer.Stop(); } catch { }
            }
        }

        /// <summary>
        /// Manual check. Unlike the background
        /// check this always reports back, including "no update found".
        /// </summary>
        public static void CheckNow()
        {
            System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
            UpdateInfo info;

            // Runs on the calling thread behind a wait cursor and blocks until CheckAsync
            // completes; a thrown exception is treated like a null result, so both lead to the
            // same message.
            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                info = UpdateService.CheckAsync(8).GetAwaiter().GetResult();
            }
            catch
            {
                info = null;
            }
            finally
            {
                // Restored in finally so the wait cursor does not remain after a failed check.
                System.Windows.Forms.Cursor.Current = oldCursor;
            }

            if (info == null)
            {
                System.Windows.Forms.MessageBox.Show("You are running version " + UpdateService.CurrentVersion() + "." +
                                Environment.NewLine + Environment.NewLine +
                                "No newer version is available, or the update site could not be reached.",
                                "ValneRo Civil Tools",
                                System.Windows.Forms.MessageBoxButtons.OK,
                                System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }

            // Unlike the timer path, no ShouldPrompt filter is applied, so any version the check
            // returns is offered here.
            using (FrmUpdateAvailable dlg = new FrmUpdateAvailable(info))
            {
                dlg.ShowDialog();

                switch (dlg.Choice)
                {
                    case UpdateChoice.Skip:
                        UpdateService.SkipVersion(info.Version);
                        break;
                    case UpdateChoice.Later:
                        UpdateService.RemindLater(3);
                        break;
                    case UpdateChoice.Install:
                        InstallUpdate(info);
                        break;
                }
            }
        }

        /// <summary>
        /// Runs the first time AutoCAD starts after a completed update and
        /// tells the user the update actually worked. If the version matches
        /// the update that was in progress, that is the confirmation.
        /// </summary>
        private static void NotifyIfJustUpdated()
        {
            try
            {
                // The message appears only when a recorded version exists and equals the running
                // version ignoring case, e.g. recorded 2.1.0 with running 2.1.0; a mismatch or any
                // error shows nothing.
                string expected = UpdateService.TakePendingUpdate();
                if (string.IsNullOrWhiteSpace(expected)) return;

                string current = UpdateService.CurrentVersion();
                if (!string.Equals(expected, current, StringComparison.OrdinalIgnoreCase))
                    return;

                System.Windows.Forms.MessageBox.Show("ValneRo Civil Tools was updated to version " + current + ".",
                                "Update complete",
                                System.Windows.Forms.MessageBoxButtons.OK,
                                System.Windows.Forms.MessageBoxIcon.Information);
            }
            catch { }
        }

        private static void InstallUpdate(UpdateInfo info)
        {
            // Blocks the UI thread until the download completes; an empty path stops here with a
            // warning before any version is recorded or any script started.
            string downloaded = UpdateService.DownloadAsync(info).GetAwaiter().GetResult();

            if (string.IsNullOrEmpty(downloaded))
            {
                MessageBox.Show("The update could not be downloaded, or the downloaded " +
                                "file does not match the one published on the website. " +
                                "Nothing was installed." +
                                Environment.NewLine + Environment.NewLine +
                                "Please try again later.",
                                "ValneRo Civil Tools",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                return;
            }

            try
            {
                // Remember that an update is in progress, so the next fresh
                // start can confirm it worked. See NotifyIfJustUpdated.
                UpdateService.MarkPendingUpdate(info.Version);

                // The running process's main module path and the downloaded file go to
                // WriteUpdaterScript, which returns the path of the script to run.
                string currentDll = Process.GetCurrentProcess().MainModule.FileName;
                string script = UpdateService.WriteUpdaterScript(downloaded, currentDll);

                // cmd /c runs the script and exits; the doubled quotes keep a path with spaces
                // intact when cmd strips the outer pair.
                Process.Start(new ProcessStartInfo("cmd.exe")
                {
                    UseShellExecute = true,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    Arguments = "/c \"\"" + script + "\"\""
                });

                // Quitting comes after the script has been started, so the script runs while
                // AutoCAD closes; the underscore and dot prefix select the global, undefined-safe
                // QUIT command, and with no active document AutoCAD stays open.
                Autodesk.AutoCAD.ApplicationServices.Document doc = Application.DocumentManager.MdiActiveDocument;
                if (doc != null)
                    doc.SendStringToExecute("_.QUIT ", true, false, true);
            }
            catch (Exception ex)
            {
                // Shows the download path so the file can still be installed by hand.
                MessageBox.Show("The installer could not be started." +
                                Environment.NewLine + ex.Message +
                                Environment.NewLine + Environment.NewLine +
                                "The file was downloaded to:" + Environment.NewLine + downloaded,
                                "ValneRo Civil Tools",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
            }
        }
    }
}
