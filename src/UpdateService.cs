/*
 * Decides whether a newer build exists and installs it outside the running process. CheckAsync
 * reads the installed version from the registry and queries the feed at ApiBase. It returns an
 * UpdateInfo only for a strictly newer version that comes with a 64-character digest. ShouldPrompt
 * then filters that result through the skip and remind-later values kept in a per-user JSON file.
 * DownloadAsync returns a temp MSI path only when the file's hash matches, and WriteUpdaterScript
 * turns that path into a batch file that installs it once AutoCAD exits.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;

namespace VelveLor
{
    /// <summary>
    /// Self-update against the central tools API: resolve the installed version
    /// from its uninstall key, query GET /api/v1/tools/&lt;slug&gt;/latest, stream +
    /// SHA-256-verify the MSI, then hand off to an external installer script that
    /// waits for AutoCAD to exit before running msiexec.
    /// </summary>
    internal static class UpdateService
    {
        /// <summary>
        /// Inserted into the feed URL path by CheckAsync.
        /// </summary>
        private const string ToolSlug = "valnero-civil-tools";
        private const string DefaultApiBase = "https://updates.example";
        /// <summary>
        /// ApiBase reads this key under both the current-user and the local-machine hive.
        /// </summary>
        private const string SettingsKeyPath = @"SOFTWARE\ValneRo\CivilTools";
        /// <summary>
        /// Compared, ignoring case, with the DisplayName of every uninstall entry.
        /// </summary>
        private const string ProductDisplayName = "ValneRo Civil Tools 2027";

        // ------------------------------------------------------------------ //
        // 1. Which version is actually installed? The uninstall key is the   //
        //    source of truth.                                                //
        // ------------------------------------------------------------------ //
        public static string CurrentVersion()
        {
            // The native list is scanned before the WOW6432Node list, so an entry in either
            // registry view is found. The first matching entry with a non-blank DisplayVersion
            // wins.
            string[] roots =
            {
                @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall",
                @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall",
            };

            foreach (string root in roots)
            {
                // An exception anywhere inside a root, such as a subkey that cannot be opened,
                // abandons the rest of that root and moves on to the next one.
                try
                {
                    using (RegistryKey keys = Registry.LocalMachine.OpenSubKey(root))
                    {
                        if (keys == null) continue;
                        foreach (string subKeyName in keys.GetSubKeyNames())
                        {
                            using (RegistryKey sub = keys.OpenSubKey(subKeyName))
                            {
                                // Entries without a string DisplayName are skipped. A matching
                                // entry whose DisplayVersion is blank does not end the search.
                                if (sub == null) continue;
                                string name = sub.GetValue("DisplayName") as string;
                                if (name == null) continue;
                                if (!string.Equals(name, ProductDisplayName, StringComparison.OrdinalIgnoreCase))
                                    continue;
                                string version = sub.GetValue("DisplayVersion") as string;
                                if (!string.IsNullOrWhiteSpace(version))
                                    return version;
                            }
                        }
                    }
                }
                catch
                {
                    // keep scanning; treat failure as "not found"
                }
            }

            // This value parses as all zeros, so IsNewer treats any offered version with a nonzero
            // part as newer.
            return "0.0.0.0";
        }

        // Resolve the API base: per-user setting → machine setting → built-in default.
        private static string ApiBase()
        {
            // The current user's value is tried first and so overrides the machine's value. A
            // missing key, a blank value or a read error falls through to the next hive.
            RegistryKey[] hives = { Registry.CurrentUser, Registry.LocalMachine };
            foreach (RegistryKey hive in hives)
            {
                try
                {
                    using (RegistryKey key = hive.OpenSubKey(SettingsKeyPath))
                    {
                        string policy = key == null ? null : key.GetValue("UpdateApiBase") as string;
                        // The trailing slash is trimmed because CheckAsync appends a path that
                        // starts with '/'; without the trim, a configured value ending in '/'
                        // would produce a double slash.
                        if (!string.IsNullOrWhiteSpace(policy))
                            return policy.TrimEnd('/');
                    }
                }
                catch
                {
                }
            }
            return DefaultApiBase;
        }

        // ------------------------------------------------------------------ //
        // 2. Version parsing / comparison (up to 4 numeric parts).           //
        // ------------------------------------------------------------------ //
        public static int[] ParseVersion(string value)
        {
            // There are always four slots, and missing or unparsable parts stay 0, so a blank
            // input gives 0.0.0.0.
            int[] result = new int[4];
            if (string.IsNullOrWhiteSpace(value)) return result;

            // A leading v or V is dropped and only the first four dot-separated parts are read.
            // For example, 'v2.1.3-beta' gives [2,1,0,0] because '3-beta' fails int.TryParse, and
            // '1.2.3.4.5' gives [1,2,3,4].
            string[] parts = value.Trim().TrimStart('v', 'V').Split('.');
            for (int i = 0; i < Math.Min(4, parts.Length); i++)
            {
                int n;
                if (int.TryParse(parts[i], out n))
                    result[i] = n;
            }
            return result;
        }

        public static bool IsNewer(string candidate, string current)
        {
            int[] a = ParseVersion(candidate);
            int[] b = ParseVersion(current);
            // The comparison decides at the first differing part, most significant first. For
            // example, 'v2.1' against '2.0.9' is [2,1,0,0] against [2,0,9,0], which is decided at
            // index 1 with 1 > 0, so it returns true. Equal versions return false, so the
            // installed version is never offered again.
            for (int i = 0; i < 4; i++)
            {
                if (a[i] != b[i]) return a[i] > b[i];
            }
            return false;
        }

        // ------------------------------------------------------------------ //
        // 3. Query the feed. Returns null when there is no usable update.    //
        // ------------------------------------------------------------------ //
        public static async Task<UpdateInfo> CheckAsync(int timeoutSeconds = 8)
        {
            try
            {
                // The installed version is used both in the User-Agent header and in the
                // newer-than check.
                string installed = CurrentVersion();
                string url = ApiBase() + "/api/v1/tools/" + ToolSlug + "/latest?lang=en";

                string body;
                // A timeout, a non-success status or a network error throws here and reaches the
                // catch below, which returns null.
                using (HttpClient client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromSeconds(timeoutSeconds);
                    client.DefaultRequestHeaders.Add("User-Agent", "ValneRoCivilTools/" + installed);
                    body = await client.GetStringAsync(url).ConfigureAwait(false);
                }

                JObject json = JObject.Parse(body);
                // A missing 'available' field reads as false, so the feed has to say true
                // explicitly.
                if (!json.Value<bool>("available")) return null;

                string version = json.Value<string>("version");
                if (string.IsNullOrWhiteSpace(version) || !IsNewer(version, installed))
                    return null;

                string sha = json.Value<string>("sha256");
                // Only the length is checked, 64 being the hex length of a SHA-256 digest. The
                // value is lowercased to match ComputeSha256's output.
                if (string.IsNullOrWhiteSpace(sha) || sha.Length != 64)
                    return null; // never install without an integrity digest

                // The file, download_url and notes fields are not checked and may be null.
                // DownloadAsync falls back to 'installer.msi' when the file name is null.
                return new UpdateInfo
                {
                    Version = version,
                    FileName = json.Value<string>("file"),
                    DownloadUrl = ForceHttps(json.Value<string>("download_url")),
                    Sha256 = sha.ToLowerInvariant(),
                    Notes = json.Value<string>("notes"),
                };
            }
            catch
            {
                return null; // offline / API down / malformed — fail silent
            }
        }

        // When the API itself is reached over https, upgrade an http download
        // link to https as well.
        private static string ForceHttps(string url)
        {
            if (string.IsNullOrWhiteSpace(url)) return url;
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase)
                && ApiBase().StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                return "https://" + url.Substring("http://".Length);
            }
            return url;
        }

        // ------------------------------------------------------------------ //
        // 4. Per-user prefs: skip / remind-later (%APPDATA%\MicroCad\...).   //
        // ------------------------------------------------------------------ //
        private static readonly string PrefsPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            "ValneRo", "CivilTools", "update_prefs.json");

        /// <summary>
        /// A missing, unreadable or malformed file yields an empty object, so callers never see an
        /// error and start with no preferences.
        /// </summary>
        private static JObject LoadPrefs()
        {
            try
            {
                if (File.Exists(PrefsPath))
                    return JObject.Parse(File.ReadAllText(PrefsPath));
            }
            catch
            {
            }
            return new JObject();
        }

        private static void SavePrefs(JObject prefs)
        {
            try
            {
                // The folder is created on the first save. Any I/O failure is swallowed, so a
                // preference can fail to persist without notice.
                Directory.CreateDirectory(Path.GetDirectoryName(PrefsPath));
                File.WriteAllText(PrefsPath, prefs.ToString());
            }
            catch
            {
            }
        }

        /// <summary>Never nag about this specific version again.</summary>
        public static void SkipVersion(string version)
        {
            // Each setter loads the whole object, changes one key and writes everything back, so
            // other stored keys are kept.
            JObject prefs = LoadPrefs();
            prefs["skipped_version"] = version;
            SavePrefs(prefs);
        }

        /// <summary>Hide the prompt for a few days.</summary>
        public static void RemindLater(int days = 3)
        {
            JObject prefs = LoadPrefs();
            // The time is stored as a UTC round-trip ('o') string. ShouldPrompt parses it back
            // with RoundtripKind, so it compares against DateTime.UtcNow without a time-zone
            // shift. For example, days = 3 hides the prompt for 72 hours from now.
            prefs["remind_after"] = DateTime.UtcNow.AddDays(days).ToString("o");
            SavePrefs(prefs);
        }

        /// <summary>
        /// Record a version whose installation is still pending.
        /// </summary>
        public static void MarkPendingUpdate(string version)
        {
            JObject prefs = LoadPrefs();
            prefs["pending_version"] = version;
            SavePrefs(prefs);
        }

        public static string TakePendingUpdate()
        {
            JObject prefs = LoadPrefs();
            string pending = prefs.Value<string>("pending_version");
            // Reading and clearing happen in one call, so a recorded version is handed out once. A
            // missing value returns null, a blank value is returned as it is, and in both cases
            // the file is left untouched.
            if (!string.IsNullOrWhiteSpace(pending))
            {
                prefs.Remove("pending_version");
                SavePrefs(prefs);
            }
            return pending;
        }

        /// <summary>True if we should surface the prompt for this version now.</summary>
        public static bool ShouldPrompt(UpdateInfo info)
        {
            if (info == null) return false;

            JObject prefs = LoadPrefs();
            // A skip matches only the exact version string, ignoring case. For example, skipping
            // '2.1' hides neither '2.1.0' nor any later version.
            if (string.Equals(prefs.Value<string>("skipped_version"), info.Version,
                              StringComparison.OrdinalIgnoreCase))
                return false;

            string remindAfter = prefs.Value<string>("remind_after");
            DateTime threshold;
            // The prompt is held back only while a parsable remind_after value is still in the
            // future. A missing or unparsable value means prompt now.
            if (!string.IsNullOrWhiteSpace(remindAfter)
                && DateTime.TryParse(remindAfter, null,
                                     System.Globalization.DateTimeStyles.RoundtripKind,
                                     out threshold)
                && DateTime.UtcNow < threshold)
                return false;

            return true;
        }

        // ------------------------------------------------------------------ //
        // 5. Download + SHA-256 verify the MSI into the temp folder.         //
        // ------------------------------------------------------------------ //
        public static async Task<string> DownloadAsync(UpdateInfo info)
        {
            // This is the same temp folder that WriteUpdaterScript uses for its script.
            string dir = Path.Combine(Path.GetTempPath(), "ValneRoCivilTools");

            // Version-scoped file name.
            string target = Path.Combine(dir, info.Version + "_" +
                (info.FileName ?? "installer.msi"));

            try
            {
                Directory.CreateDirectory(dir);
                using (HttpClient client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromMinutes(10);
                    // ResponseHeadersRead returns as soon as the headers arrive, so the body is
                    // streamed to disk instead of being buffered. EnsureSuccessStatusCode turns an
                    // error status into an exception, which the catch handles.
                    using (HttpResponseMessage response = await client
                        .GetAsync(info.DownloadUrl, HttpCompletionOption.ResponseHeadersRead)
                        .ConfigureAwait(false))
                    {
                        response.EnsureSuccessStatusCode();
                        // FileMode.Create overwrites any leftover file with the same name, and
                        // FileShare.None keeps other openers out while it is written.
                        using (Stream src = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                        using (FileStream dst = new FileStream(target, FileMode.Create, FileAccess.Write, FileShare.None))
                        {
                            await src.CopyToAsync(dst).ConfigureAwait(false);
                        }
                    }
                }

                // Hashing runs after the write stream is disposed, so the file is complete and
                // closed before it is read again.
                string actual = ComputeSha256(target);
                if (!string.Equals(actual, info.Sha256, StringComparison.OrdinalIgnoreCase))
                {
                    DeleteQuietly(target);
                    return null; // integrity mismatch — never run it
                }

                return target;
            }
            catch
            {
                // Any failure, including a partial download, triggers an attempt to remove the
                // file, so no unverified MSI is returned.
                DeleteQuietly(target);
                return null;
            }
        }

        /// <summary>
        /// Errors are swallowed so that a locked or missing file cannot turn a failed download into
        /// an exception.
        /// </summary>
        private static void DeleteQuietly(string path)
        {
            try { if (File.Exists(path)) File.Delete(path); }
            catch { }
        }

        public static string ComputeSha256(string path)
        {
            using (SHA256 sha = SHA256.Create())
            using (FileStream fs = File.OpenRead(path))
            {
                byte[] hash = sha.ComputeHash(fs);
                // Each byte becomes two lowercase hex characters, so a 32-byte digest gives the
                // 64-character string that CheckAsync expects.
                StringBuilder sb = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash) sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }

        // ------------------------------------------------------------------ //
        // 6. Emit the updater batch script.                                  //
        //                                                                    //
        //    The MSI replaces the DLL AutoCAD has loaded, so the script      //
        //    polls until acad.exe is gone, runs the installer, restarts      //
        //    AutoCAD on success and then deletes itself.                     //
        // ------------------------------------------------------------------ //
        public static string WriteUpdaterScript(string msiPath, string acadExe)
        {
            // The file name is fixed, so a second call overwrites the previous update.cmd.
            string dir = Path.Combine(Path.GetTempPath(), "ValneRoCivilTools");
            Directory.CreateDirectory(dir);
            string script = Path.Combine(dir, "update.cmd");

            // Poll up to 150 times, about two seconds apart, until AutoCAD has exited.
            string find = "%SystemRoot%\\System32\\tasklist.exe /FI \"IMAGENAME eq acad.exe\" /NH 2>nul | %SystemRoot%\\System32\\find.exe /I \"acad.exe\" >nul";

            // find.exe sets errorlevel 1 when tasklist lists no acad.exe, which jumps to :install.
            // Otherwise TRIES goes up and ping with -n 3 waits about two seconds. Giving up
            // therefore takes roughly 150 × 2 s = 5 minutes, and the :giveup path exits with code
            // 1, leaving both the script and the MSI in place.
            var lines = new System.Collections.Generic.List<string>
            {
                "@echo off",
                "setlocal",
                "set \"MSI=" + EscapeForBatch(msiPath) + "\"",
                "set \"ACAD=" + EscapeForBatch(acadExe) + "\"",
                "set TRIES=0",
                ":wait",
                find,
                "if errorlevel 1 goto install",
                "set /a TRIES+=1",
                "if %TRIES% GEQ 150 goto giveup",
                "%SystemRoot%\\System32\\ping.exe -n 3 127.0.0.1 >nul",
                "goto wait",
                ":install",
                // /qb keeps a visible installer window.
                "msiexec /i \"%MSI%\" /qb /norestart",
                "if errorlevel 1 goto done",
                "start \"\" \"%ACAD%\"",
                "del \"%MSI%\" >nul 2>&1",
                ":done",
                "endlocal",
                "del \"%~f0\" >nul 2>&1",
                "exit /b 0",
                ":giveup",
                "endlocal",
                "exit /b 1",
            };

            // In the written script, any nonzero msiexec exit code jumps to :done, skipping the
            // AutoCAD restart and the MSI deletion. The script deletes itself through %~f0, its
            // own full path, whether or not the install succeeded.
            System.IO.File.WriteAllLines(script, lines, Encoding.Default);
            return script;
        }

        // Keeps a path from breaking out of its quoted "set" line in the script.
        private static string EscapeForBatch(string value)
        {
            // A null value becomes empty, which leaves an empty variable in the script.
            if (value == null) return string.Empty;
            // Quotes and line breaks are removed so the value stays inside its quoted set and on
            // one line. % is doubled because cmd reads %% as a single % in a batch file. For
            // example, 'C:\T%x\a.msi' is written as 'C:\T%%x\a.msi' and set back to
            // 'C:\T%x\a.msi'.
            return value.Replace("\"", "").Replace("\r", "").Replace("\n", "").Replace("%", "%%");
        }
    }
}
