using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Microsoft.Win32;

namespace VelreNia.Services
{
    public class NetworkConnectionInfo
    {
        public bool IsWifiActive { get; set; }
        public bool IsEthernetActive { get; set; }
        public string ActiveInterfaceSummary { get; set; } = "";
        public string ActiveInterfaceSummaryId { get; set; } = "";
    }

    public static class HardwareService
    {
        private const double Gb = 1024.0 * 1024 * 1024;
        private static readonly string[] Vendors = { "NVIDIA", "AMD", "INTEL", "UNKNOWN" };
        private static long _lastIdle, _lastKernel, _lastUser;

        [StructLayout(LayoutKind.Sequential)]
        private struct MemoryStatusEx
        {
            public uint Length, MemoryLoad;
            public ulong TotalPhys, AvailPhys, TotalPageFile, AvailPageFile, TotalVirtual, AvailVirtual, AvailExtendedVirtual;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        private struct TokenPrivileges
        {
            public int Count;
            public long Luid;
            public int Attributes;
        }

        [DllImport("kernel32.dll")]
        private static extern bool GetSystemTimes(out long idle, out long kernel, out long user);

        [DllImport("kernel32.dll")]
        private static extern bool GlobalMemoryStatusEx(ref MemoryStatusEx status);

        [DllImport("kernel32.dll")]
        private static extern bool CloseHandle(IntPtr handle);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool OpenProcessToken(IntPtr process, uint access, out IntPtr token);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool LookupPrivilegeValue(string? system, string name, out long luid);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool AdjustTokenPrivileges(IntPtr token, bool disableAll, ref TokenPrivileges state, int length, IntPtr previous, IntPtr returnLength);

        [DllImport("ntdll.dll")]
        private static extern int NtSetSystemInformation(int infoClass, ref int info, int length);

        private static List<ManagementObject> Query(string wql, string scope = @"root\cimv2")
        {
            using var searcher = new ManagementObjectSearcher(scope, wql);
            return searcher.Get().Cast<ManagementObject>().ToList();
        }

        private static void Try(Action action)
        {
            try
            {
                action();
            }
            catch { }
        }

        private static string VendorOf(string text)
        {
            string t = text.ToUpperInvariant();
            return t.Contains("NVIDIA") ? "NVIDIA" : t.Contains("AMD") || t.Contains("RADEON") ? "AMD" : t.Contains("INTEL") ? "INTEL" : "UNKNOWN";
        }

        private static string SystemDriveRoot()
        {
            string? root = Path.GetPathRoot(Environment.SystemDirectory);
            return string.IsNullOrEmpty(root) ? "C:\\" : root;
        }

        public static SystemInfoModel GetSystemInfo()
        {
            var info = new SystemInfoModel();
            Try(() =>
            {
                var cpus = Query("SELECT Name, Manufacturer, NumberOfLogicalProcessors FROM Win32_Processor");
                info.CpuModel = cpus[0]["Name"]?.ToString()?.Trim() ?? info.CpuModel;
                info.CpuThreads = cpus.Sum(c => Convert.ToInt32(c["NumberOfLogicalProcessors"]));
                info.CpuType = VendorOf($"{info.CpuModel} {cpus[0]["Manufacturer"]}");
            });
            Try(() =>
            {
                var gpu = Query("SELECT Name, AdapterRAM FROM Win32_VideoController")
                    .Select(o => (Name: o["Name"]?.ToString() ?? "", Ram: Convert.ToInt64(o["AdapterRAM"] ?? 0L)))
                    .OrderBy(g => Array.IndexOf(Vendors, VendorOf(g.Name))).ThenByDescending(g => g.Ram).First();
                info.GpuModel = gpu.Name;
                info.GpuVendor = VendorOf(gpu.Name);
                info.GpuVramGb = (int)Math.Round(Math.Max(gpu.Ram, DriverVramBytes(gpu.Name)) / Gb);
            });
            Try(() =>
            {
                var sticks = Query("SELECT Capacity, SMBIOSMemoryType FROM Win32_PhysicalMemory");
                info.RamGb = (int)Math.Round(sticks.Sum(s => Convert.ToInt64(s["Capacity"])) / Gb);
                info.RamType = Convert.ToInt32(sticks[0]["SMBIOSMemoryType"]) switch
                {
                    24 => "DDR3", 26 => "DDR4", 30 => "LPDDR4", 34 => "DDR5", 35 => "LPDDR5", _ => info.RamType
                };
            });
            Try(() =>
            {
                const string storage = @"root\Microsoft\Windows\Storage";
                char letter = char.ToUpperInvariant(SystemDriveRoot()[0]);
                string? diskNumber = Query("SELECT DiskNumber, DriveLetter FROM MSFT_Partition", storage)
                    .FirstOrDefault(p => char.ToUpperInvariant(Convert.ToChar(p["DriveLetter"] ?? '\0')) == letter)?["DiskNumber"]?.ToString();
                var disks = Query("SELECT DeviceId, MediaType, BusType FROM MSFT_PhysicalDisk", storage);
                var disk = disks.FirstOrDefault(d => d["DeviceId"]?.ToString() == diskNumber) ?? disks[0];
                int media = Convert.ToInt32(disk["MediaType"]);
                info.StorageType = media == 4 || Convert.ToInt32(disk["BusType"]) == 17 ? "SSD" : media == 3 ? "HDD" : info.StorageType;
            });
            Try(() =>
            {
                var os = Query("SELECT Caption, BuildNumber FROM Win32_OperatingSystem")[0];
                int build = int.Parse(os["BuildNumber"]?.ToString() ?? "");
                info.OsName = (os["Caption"]?.ToString() ?? "").Replace("Microsoft ", "").Trim();
                info.OsEdition = build >= 22000 ? "Windows 11" : "Windows 10";
                info.OsBuild = build;
                info.OsBuildFull = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "UBR", null) is int ubr
                    ? $"OS Build {build}.{ubr}" : $"OS Build {build}";
            });
            Try(() =>
            {
                if (Query("SELECT Name FROM Win32_Battery").Count > 0) info.DeviceType = "Laptop";
            });

            info.HardwareTier = info.RamGb >= 16 && info.CpuThreads >= 12 && info.GpuVramGb >= 6 ? "HIGH-END"
                : info.RamGb < 8 || info.CpuThreads <= 4 ? "LOW-END" : "MID-END";
            info.HardwareTierBadge = $"DETECTED PROFILE: {info.HardwareTier}";
            return info;
        }

        // Win32_VideoController.AdapterRAM is 32-bit (caps at 4 GB); the display driver key holds the real size.
        private static long DriverVramBytes(string gpuName)
        {
            try
            {
                using var cls = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Class\{4d36e968-e325-11ce-bfc1-08002be10318}");
                foreach (string sub in cls?.GetSubKeyNames().Where(n => n.All(char.IsDigit)) ?? Enumerable.Empty<string>())
                {
                    using var key = cls!.OpenSubKey(sub);
                    if (key?.GetValue("DriverDesc") as string == gpuName && key.GetValue("HardwareInformation.qwMemorySize") is long bytes) return bytes;
                }
            }
            catch { }
            return 0;
        }

        public static double GetLiveCpuUsagePercent()
        {
            try
            {
                if (!GetSystemTimes(out long idle, out long kernel, out long user)) return 0;
                bool first = _lastKernel == 0;
                long total = kernel - _lastKernel + user - _lastUser, idleDelta = idle - _lastIdle;
                (_lastIdle, _lastKernel, _lastUser) = (idle, kernel, user);
                return first || total <= 0 ? 0 : Math.Clamp(100.0 * (total - idleDelta) / total, 0, 100);
            }
            catch
            {
                return 0;
            }
        }

        public static (double UsedGb, double TotalGb, double UsagePercent) GetLiveMemoryUsage()
        {
            try
            {
                var status = new MemoryStatusEx { Length = (uint)Marshal.SizeOf<MemoryStatusEx>() };
                if (!GlobalMemoryStatusEx(ref status) || status.TotalPhys == 0) return (0, 0, 0);
                double total = status.TotalPhys / Gb, used = (status.TotalPhys - status.AvailPhys) / Gb;
                return (used, total, used / total * 100);
            }
            catch
            {
                return (0, 0, 0);
            }
        }

        public static (double FreeGb, double TotalGb, double UsedGb, double PercentUsed) GetDriveCUsage()
        {
            try
            {
                var drive = new DriveInfo(SystemDriveRoot());
                double total = drive.TotalSize / Gb, free = drive.TotalFreeSpace / Gb;
                return (free, total, total - free, total > 0 ? (total - free) / total * 100 : 0);
            }
            catch
            {
                return (0, 0, 0, 0);
            }
        }

        public static Task FlushStandbyRamAsync()
        {
            return Task.Run(() =>
            {
                try
                {
                    // TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY on the current-process pseudo handle
                    if (!OpenProcessToken(new IntPtr(-1), 0x28, out IntPtr token)) throw new Win32Exception();
                    try
                    {
                        var privilege = new TokenPrivileges { Count = 1, Attributes = 2 };
                        if (!LookupPrivilegeValue(null, "SeProfileSingleProcessPrivilege", out privilege.Luid)
                            || !AdjustTokenPrivileges(token, false, ref privilege, 0, IntPtr.Zero, IntPtr.Zero)) throw new Win32Exception();
                    }
                    finally
                    {
                        CloseHandle(token);
                    }

                    int command = 4; // MemoryPurgeStandbyList
                    int status = NtSetSystemInformation(80, ref command, sizeof(int)); // SystemMemoryListInformation
                    LoggerService.Log(status == 0 ? "Standby List Purge: [SUCCESS]" : $"Standby List Purge: [FAILED] NTSTATUS 0x{status:X8}");
                }
                catch (Exception ex)
                {
                    LoggerService.Log($"Standby List Purge: [FAILED] {ex.Message}");
                }
            });
        }

        public static NetworkConnectionInfo GetNetworkConnectionInfo()
        {
            var info = new NetworkConnectionInfo();
            string wifiName = "", ethernetName = "";
            try
            {
                foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    string desc = nic.Description;
                    if (nic.OperationalStatus != OperationalStatus.Up
                        || new[] { "Virtual", "Hyper-V", "VMware", "vEthernet" }.Any(v => desc.Contains(v, StringComparison.OrdinalIgnoreCase) || nic.Name.Contains(v, StringComparison.OrdinalIgnoreCase)))
                        continue;
                    switch (nic.NetworkInterfaceType)
                    {
                        case NetworkInterfaceType.Wireless80211:
                            info.IsWifiActive = true;
                            if (wifiName.Length == 0) wifiName = desc;
                            break;
                        case NetworkInterfaceType.Ethernet:
                        case NetworkInterfaceType.Ethernet3Megabit:
                        case NetworkInterfaceType.FastEthernetT:
                        case NetworkInterfaceType.FastEthernetFx:
                        case NetworkInterfaceType.GigabitEthernet:
                            info.IsEthernetActive = true;
                            if (ethernetName.Length == 0) ethernetName = desc;
                            break;
                    }
                }
            }
            catch { }

            (info.ActiveInterfaceSummary, info.ActiveInterfaceSummaryId) = (info.IsWifiActive, info.IsEthernetActive) switch
            {
                (true, true) => ("Wi-Fi + Ethernet active", "Wi-Fi + Ethernet aktif"),
                (true, false) => ($"Wi-Fi active ({wifiName})", $"Wi-Fi aktif ({wifiName})"),
                (false, true) => ($"Ethernet active ({ethernetName})", $"Ethernet aktif ({ethernetName})"),
                _ => ("No active network connection", "Tidak ada koneksi jaringan aktif")
            };
            return info;
        }
    }
}
