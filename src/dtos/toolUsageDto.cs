/*
 * Usage record sent by updateToolUsage; usedDate takes the local time when the object is created,
 * and the string fields start empty rather than null.
 */
using System;

namespace VelveLor.dtos
{
    public class toolUsageDto
    {
        public DateTime usedDate { get; set; } = DateTime.Now;
        public string usedUser { get; set; } = string.Empty;
        public string usedMachine { get; set; } = string.Empty;
        public string toolid { get; set; } = string.Empty;
        public string licenseKey { get; set; } = string.Empty;
    }
}
