/*
 * Decides whether the add-in may run by checking a license key from the registry or from an
 * activation dialog, and stores the outcome in GlobalVariables. EnsureLicense and ValidateKey use
 * only the web check, while validate_license picks one of three checks by a type string. Each
 * check returns a LicenseValidationResult, whose IsValid and Message are copied into LicenseValid
 * and messageValidation.
 */
using VelveLor.dtos;
using LogicNP.CryptoLicensing;
using System;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Windows.Forms;
using DateAndTime = Microsoft.VisualBasic.DateAndTime;

namespace VelveLor.Helpers
{
    internal static class ValidateLicense
    {
        /// <summary>
        /// Returns true only when the current Windows identity is in the built-in Administrators
        /// role; any exception counts as not an administrator.
        /// </summary>
        public static bool IsUserAdministrator()
{
    try
    {
        WindowsIdentity identity = WindowsIdentity.GetCurrent();
        if (identity == null) return false;

        WindowsPrincipal principal = new WindowsPrincipal(identity);
        return principal.IsInRole(WindowsBuiltInRole.Administrator);
    }
    catch (UnauthorizedAccessException)
    {
        return false;
    }
    catch (Exception)
    {
        return false;
    }
}
        #region CryptoLicense validation

        /// <summary>
        /// IsValid mirrors LicenseStatus.Valid, and Message stays empty unless a valid license is
        /// close to its end.
        /// </summary>
        private static LicenseValidationResult VerifyLicenseInfo_CryptoLicense(string key)
        {
            bool flag;
            string empty = string.Empty;
            string str = "YOUR_CRYPTOLICENSE_VALIDATION_KEY";
            CryptoLicense license = new CryptoLicense(key, str);
            flag = license.Status == LicenseStatus.Valid;
            if (flag)
            {
                // Five or fewer remaining usage days gives a warning with the count; for example,
                // 3 gives "valid for 3 days".
                if (license.HasMaxUsageDays && license.RemainingUsageDays <= 5)
                {
                    empty = "Your license is valid for " + license.RemainingUsageDays.ToString() + " days. please contact your provider to get new license.";
                }

                // This runs after the usage-day test, so when both apply this message replaces the
                // other; it fires once today reaches five days before DateExpires.
                if (license.HasDateExpires)
                {
                    if (license.DateExpires.AddDays(-5.0) <= DateAndTime.Today)
                    {
                        empty = "Your license is expired. please contact your provider to get new license.";
                    }
                }
            }

            return new LicenseValidationResult { IsValid = flag, Message = empty };
        }

        #endregion

        #region customDate validation

        /// <summary>
        /// The decrypted key must be a date string; the license is valid only if it parses and the
        /// date is later than now.
        /// </summary>
        private static LicenseValidationResult VerifyLicenseInfo_customDate(string key)
        {
            bool success = false;
            string str = DataEncryptor.DecryptString("", key);
            DateTime now = DateTime.Now;
            // TryParse overwrites now, so its first value never matters.
            if (DateTime.TryParse(str, out now) && now > DateTime.Now)
                success = true;

            return new LicenseValidationResult { IsValid = success, Message = string.Empty };
        }

        #endregion

        #region WebApi validation

        private static async Task<LicenseValidationResult> VerifyLicenseInfo_web(string key)
        {
            ApiValidateKey api = new ApiValidateKey(GlobalVariables.apiUrl);
            licenseDto license = new licenseDto
            {
                application_id = "YOUR_APPLICATION_ID",
                licenseKey = key
            };

            LicenseValidationResult result = await api.ValidateLicenseAsync(license);
            return result;
        }

        #region Actualizar uso de la herramienta

        /// <summary>
        /// Reads the key straight from the registry and sends it with the active user, machine and
        /// tool id; usedDate comes from the DTO default.
        /// </summary>
        public static void updateToolUsage()
        {
            ApiValidateKey api = new ApiValidateKey(GlobalVariables.apiUrl);
            string key = (string)GlobalVariables.RegistryKey.GetValue("key");
            toolUsageDto toolUsage = new toolUsageDto
            {
                usedUser = InfomationUserrMachine.GetActiveUser(),
                usedMachine = InfomationUserrMachine.GetMachine(),
                toolid = GlobalVariables.toolId,
                licenseKey = key
            };

            api.update_tool_usage(toolUsage);
        }

        #endregion

        #endregion

        /// <summary>
        /// Succeeds at the first of three steps: the cached flag, the stored key, or a key typed
        /// into the dialog. Only a key that passes the web check is saved, so a rejected entry
        /// never replaces the stored key.
        /// </summary>
        public static bool EnsureLicense()
        {
            if (GlobalVariables.LicenseValid)
                return true;

            string key = ReadStoredKey();
            if (!string.IsNullOrWhiteSpace(key) && ValidateKey(key))
            {
                GlobalVariables.LicenseValid = true;
                return true;
            }

            using (FrmActivateLicense form = new FrmActivateLicense())
            {
                if (form.ShowDialog() != DialogResult.OK)
                    return false;

                if (string.IsNullOrWhiteSpace(form.LicenseKey) || !ValidateKey(form.LicenseKey))
                    return false;

                GlobalVariables.SaveLicenseKey(form.LicenseKey);
                GlobalVariables.LicenseValid = true;
                return true;
            }
        }

        public static bool ValidateKey(string key)
        {
            // Task.Run moves the async call onto the thread pool before blocking, so its
            // continuations don't need the calling UI thread. The message is stored whether or not
            // the key is valid.
            LicenseValidationResult result = Task.Run(() => VerifyLicenseInfo_web(key)).GetAwaiter().GetResult();
            GlobalVariables.messageValidation = result.Message;
            return result.IsValid;
        }

        private static string ReadStoredKey()
        {
            using (var key = GlobalVariables.RegistryKey)
            {
                return key?.GetValue("key") as string;
            }
        }

        /// <summary>
        /// With no registry key, the license is marked invalid with a fixed message. An unknown
        /// type keeps the default result, so LicenseValid becomes false and messageValidation
        /// becomes null.
        /// </summary>
        public static async Task validate_license(string type)
        {
            using (var pk = GlobalVariables.RegistryKey)
            {
                if (pk == null)
                {
                    GlobalVariables.LicenseValid = false;
                    GlobalVariables.messageValidation = "No license activated";
                    return;
                }

                LicenseValidationResult object_Pro = new LicenseValidationResult();
                string key = (string)pk.GetValue("key");
                switch (type)
                {
                    case "CryptoLicense":
                        object_Pro = VerifyLicenseInfo_CryptoLicense(key);
                        break;

                    case "customDate":
                        object_Pro = VerifyLicenseInfo_customDate(key);
                        break;

                    case "web":
                        object_Pro = await VerifyLicenseInfo_web(key);
                        break;
                }

                GlobalVariables.LicenseValid = object_Pro.IsValid;
                GlobalVariables.messageValidation = object_Pro.Message;
            }
        }
    }
}
