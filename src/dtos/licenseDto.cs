/*
 * Request body for the web license check; both fields default to empty strings.
 */
namespace VelveLor.dtos
{
    public class licenseDto
    {
        public string application_id { get; set; } = string.Empty;
        public string licenseKey { get; set; } = string.Empty;
    }
}
