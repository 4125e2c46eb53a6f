// The licence-key cipher of the dated licence check (ValidateLicense.VerifyLicenseInfo_customDate,
// which nothing calls) cannot be known from the add-in's code, so no decoder is written: every key
// is refused. DecryptString gives an empty string, which never parses as a date, so that check
// never passes.
namespace VelveLor.Helpers
{
    internal static class DataEncryptor
    {
        public static string DecryptString(string passPhrase, string cipherText)
        {
            return string.Empty;
        }
    }
}
