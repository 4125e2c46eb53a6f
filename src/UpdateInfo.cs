/*
 * Holds one published release's version, file name, download URL, expected SHA-256 hash and notes
 * for the update check and installer.
 */
using System;
using System.Net.Http;
using System.Security.Cryptography;

namespace VelveLor
{
    /// <summary>
    /// Version descriptor published on the website.
    /// </summary>
    public class UpdateInfo
    {
        public string Version { get; set; }
        public string FileName { get; set; }
        public string DownloadUrl { get; set; }
        public string Sha256 { get; set; }
        public string Notes { get; set; }
    }
}
