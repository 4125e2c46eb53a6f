namespace VelveLor.dtos
{
    /// <summary>
    /// Pairs a license check's pass or fail result with a message that may be empty.
    /// </summary>
    internal class LicenseValidationResult
    {
        public bool IsValid { get; set; }
        public string Message { get; set; }
    }
}
