/*
 * Holds process-wide settings: where the license key lives in the registry, the licensing endpoint
 * and tool id, and the validation result other code sets and reads.
 */
using System;
using Microsoft.Win32;

namespace VelveLor
{
    public static class GlobalVariables
    {
        /// <summary>
        /// Checks current user before local machine, and in each the native path before
        /// WOW6432Node; returns the first open key with a non-empty string "key" value, which the
        /// caller must dispose, or null.
        /// </summary>
        public static RegistryKey RegistryKey
        {
            get
            {
                string[] subkeys = new[]
                {
                    @"SOFTWARE\ValneRo\CivilTools2025",
                    @"SOFTWARE\WOW6432Node\ValneRo\CivilTools2025",
                };

                foreach (RegistryKey hive in new[] { Registry.CurrentUser, Registry.LocalMachine })
                {
                    foreach (string subkey in subkeys)
                    {
                        RegistryKey key = hive.OpenSubKey(subkey);
                        object value = key?.GetValue("key");
                        if ((value as string != null) && ((string)value).Length > 0)
                            return key;

                        key?.Dispose();
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Writes to the first location the getter checks, so a saved key wins.
        /// </summary>
        public static void SaveLicenseKey(string licenseKey)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\ValneRo\CivilTools2025"))
            {
                key.SetValue("key", licenseKey, RegistryValueKind.String);
            }
        }

        public static string apiUrl { get => "https://licensing.example/api/"; }
        public static string toolId { get => "YOUR_TOOL_ID"; }
        public static bool LicenseValid { get; set; } = false;
        public static string messageValidation { get; set; } = string.Empty;
    }
}
