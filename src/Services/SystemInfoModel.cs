/*
 * Carries one detected hardware and OS profile as settable properties, each starting from a
 * default until a caller assigns it.
 */
using System;

namespace VelreNia.Services
{
    public class SystemInfoModel
    {
        public string CpuModel { get; set; } = "Unknown CPU";
        /// <summary>
        /// Taken from Environment when each instance is created, like OsBuild below, rather than
        /// fixed.
        /// </summary>
        public int CpuThreads { get; set; } = Environment.ProcessorCount;
        public string CpuType { get; set; } = "UNKNOWN";

        public string GpuModel { get; set; } = "Basic Display Adapter";
        public string GpuVendor { get; set; } = "UNKNOWN";
        public int GpuVramGb { get; set; } = 0;

        public int RamGb { get; set; } = 8;
        public string RamType { get; set; } = "DDR4";

        public string StorageType { get; set; } = "SSD";
        /// <summary>
        /// Recomputed on each read by case-insensitive substring match, so "SATA hdd" counts; a
        /// null StorageType would throw.
        /// </summary>
        public bool IsHddPrimary => StorageType.Contains("HDD", StringComparison.OrdinalIgnoreCase);
        public string DeviceType { get; set; } = "Desktop";

        public string OsName { get; set; } = "Windows 10/11";
        public string OsEdition { get; set; } = "Windows 10";
        public string OsBuildFull { get; set; } = "OS Build 19044";
        public int OsBuild { get; set; } = Environment.OSVersion.Version.Build;

        public string HardwareTier { get; set; } = "MID-END";
        public string HardwareTierBadge { get; set; } = "DETECTED PROFILE: MID-END";
    }
}
