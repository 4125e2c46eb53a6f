// Stand-in of the CryptoLicensing library (LogicNP): only what the add-in calls.
// It cannot check a licence here, so every licence it is given is invalid.
using System;

namespace LogicNP.CryptoLicensing
{
    public enum LicenseStatus { Valid, InValid }

    public class CryptoLicense
    {
        public CryptoLicense(string licenseCode, string validationKey) { }

        public LicenseStatus Status => LicenseStatus.InValid;
        public bool HasMaxUsageDays => false;
        public int RemainingUsageDays => 0;
        public bool HasDateExpires => false;
        public DateTime DateExpires => DateTime.MinValue;
    }
}
