using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.Win32;
using RegValue = (Microsoft.Win32.RegistryKey Root, string Path, string Name, object? Opt, object? Def);

namespace VelreNia.Services
{
    public static partial class OptimizationService
    {
        // Value tables for ApplyRegAsync / RegSet (OptimizationService.System.cs): Opt when on, Def (Windows default, null deletes) when off.
        private const string ControlPath = @"SYSTEM\CurrentControlSet\Control";
        private const string PowerPath = ControlPath + @"\Power";
        private const string KernelPath = ControlPath + @"\Session Manager\kernel";
        private const string MemoryPath = ControlPath + @"\Session Manager\Memory Management";
        private const string FileSystemPath = ControlPath + @"\FileSystem";
        private const string DisplayClassPath = ControlPath + @"\Class\{4d36e968-e325-11ce-bfc1-08002be10318}";
        private const string SystemProfilePath = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Multimedia\SystemProfile";
        private const string GamesTaskPath = SystemProfilePath + @"\Tasks\Games";
        private const string GameConfigPath = @"System\GameConfigStore";
        private const string DirectXPath = @"SOFTWARE\Microsoft\DirectX";
        private const string DirectXPrefsPath = @"Software\Microsoft\DirectX\UserGpuPreferences";
        private const string SubProcessor = "54533251-82be-4824-96c1-47b60b740d00", IdleDisable = "5d76a2ca-e8c0-402f-a133-2158492d58ad";
        private const string SubDisk = "0012ee47-9041-4b5d-9b77-535fba8b1442", DiskIdle = "6738e2c4-e8a5-4a42-b16a-e040e769756e";
        private const string AmdPattern = @"AMD|Advanced Micro Devices|\bATI\b";

        private static readonly RegValue[] SysResponsivenessValues = [(Registry.LocalMachine, SystemProfilePath, "SystemResponsiveness", 0, 20)];
        private static readonly RegValue[] GameTaskValues =
        [
            (Registry.LocalMachine, GamesTaskPath, "Priority", 6, 2), (Registry.LocalMachine, GamesTaskPath, "GPU Priority", 8, 8),
            (Registry.LocalMachine, GamesTaskPath, "Scheduling Category", "High", "Medium"), (Registry.LocalMachine, GamesTaskPath, "SFIO Priority", "High", "Normal")
        ];
        private static readonly RegValue[] PowerThrottlingValues = [(Registry.LocalMachine, PowerPath + @"\PowerThrottling", "PowerThrottlingOff", 1, null)];
        private static readonly RegValue[] QuantumValues = [(Registry.LocalMachine, ControlPath + @"\PriorityControl", "Win32PrioritySeparation", 38, 2)];
        private static readonly RegValue[] DistributeTimersValues = [(Registry.LocalMachine, KernelPath, "DistributeTimers", 1, null)];
        private static readonly RegValue[] TimerCoalescingValues =
            [(Registry.LocalMachine, KernelPath, "CoalescingTimerInterval", 0, null), (Registry.LocalMachine, PowerPath, "CoalescingTimerInterval", 0, null)];
        private static readonly RegValue[] EnergyPollingValues =
            [(Registry.LocalMachine, PowerPath, "EnergyEstimationEnabled", 0, null), (Registry.LocalMachine, PowerPath, "EventProcessorEnabled", 0, null)];

        private static readonly RegValue[] HagsValues = [(Registry.LocalMachine, ControlPath + @"\GraphicsDrivers", "HwSchMode", 2, null)];
        private static readonly RegValue[] GameModeValues = [(Registry.CurrentUser, @"Software\Microsoft\GameBar", "AutoGameModeEnabled", 1, null)];
        private static readonly RegValue[] GameDvrValues =
            [(Registry.CurrentUser, GameConfigPath, "GameDVR_Enabled", 0, 1), (Registry.LocalMachine, @"SOFTWARE\Policies\Microsoft\Windows\GameDVR", "AllowGameDVR", 0, null)];
        private static readonly RegValue[] FseValues =
        [
            (Registry.CurrentUser, GameConfigPath, "GameDVR_FSEBehaviorMode", 2, 2), (Registry.CurrentUser, GameConfigPath, "GameDVR_FSEBehavior", 2, null),
            (Registry.CurrentUser, GameConfigPath, "GameDVR_HonorUserFSEBehaviorMode", 1, 0), (Registry.CurrentUser, GameConfigPath, "GameDVR_DXGIHonorFSEWindowsCompatible", 1, 0)
        ];
        private static readonly RegValue[] D3d12Values =
        [
            (Registry.LocalMachine, DirectXPath, "D3D12_ENABLE_UNSAFE_COMMAND_BUFFER_REUSE", 1, null),
            (Registry.LocalMachine, DirectXPath, "D3D12_ENABLE_RUNTIME_DRIVER_OPTIMIZATIONS", 1, null),
            (Registry.LocalMachine, DirectXPath, "D3D12_MULTITHREADED", 1, null)
        ];
        private static readonly RegValue[] IntelVramValues = [(Registry.LocalMachine, @"SOFTWARE\Intel\GMM", "DedicatedSegmentSize", 512, null)];

        // Display adapter driver key values (name, optimized, default; null deletes).
        private static readonly (string Name, int Opt, int? Def)[] NvPstateValues = [("DisableDynamicPstate", 1, null)];
        private static readonly (string Name, int Opt, int? Def)[] NvPowerSavingValues =
            [("PerfLevelSrc", 0x2222, null), ("PowerMizerEnable", 1, null), ("PowerMizerLevel", 1, null), ("PowerMizerLevelAC", 1, null)];
        private static readonly (string Name, int Opt, int? Def)[] NvLatencyValues = [("RmGpsPsEnablePerCpuCoreDpc", 1, null), ("PciLatencyTimerControl", 0x20, null)];
        private static readonly (string Name, int Opt, int? Def)[] NvEnergyValues = [("EnableCoreSlowdown", 0, null), ("EnableMClkSlowdown", 0, null), ("EnableNVClkSlowdown", 0, null)];
        private static readonly (string Name, int Opt, int? Def)[] AmdUlpsValues = [("EnableUlps", 0, 1)];
        private static readonly (string Name, int Opt, int? Def)[] AmdThermalValues = [("PP_ThermalAutoThrottlingEnable", 0, 1)];
        private static readonly (string Name, int Opt, int? Def)[] AmdDeLagValues = [("KMD_DeLagEnabled", 1, 0)];
        private static readonly (string Name, int Opt, int? Def)[] IntelPowerValues = [("Disable_OverlayDSQualityEnhancement", 1, null)];

        private static readonly RegValue[] PagingValues = [(Registry.LocalMachine, MemoryPath, "DisablePagingExecutive", 1, 0)];
        private static readonly RegValue[] LargeCacheValues = [(Registry.LocalMachine, MemoryPath, "LargeSystemCache", 1, 0)];
        private static readonly RegValue[] Ntfs83Values = [(Registry.LocalMachine, FileSystemPath, "NtfsDisable8dot3NameCreation", 1, 2)];
        private static readonly RegValue[] NtfsMemoryValues = [(Registry.LocalMachine, FileSystemPath, "NtfsMemoryUsage", 2, 1)];
        private static readonly RegValue[] SysMainValues = [(Registry.LocalMachine, @"SYSTEM\CurrentControlSet\Services\SysMain", "Start", 4, 2)];
        private static readonly RegValue[] AmdLogValues = [(Registry.LocalMachine, @"SYSTEM\CurrentControlSet\Services\amdlog", "Start", 4, 2)];
        private static RegValue[] SvcHostValues(int ramGb) => [(Registry.LocalMachine, ControlPath, "SvcHostSplitThresholdInKB", ramGb * 1024 * 1024, 3670016)];

        // Write cache on + buffer flushing off for every disk device (Services\disk\Enum lists their instance paths).
        private static RegValue[] WriteCacheValues()
        {
            using var disks = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\disk\Enum");
            return (disks?.GetValueNames() ?? []).Where(n => int.TryParse(n, out _))
                .Select(n => $@"SYSTEM\CurrentControlSet\Enum\{disks!.GetValue(n)}\Device Parameters\Disk")
                .SelectMany(p => new RegValue[] { (Registry.LocalMachine, p, "UserWriteCacheSetting", 1, null), (Registry.LocalMachine, p, "CacheIsPowerProtected", 1, null) })
                .ToArray();
        }

        private static readonly Dictionary<string, (string Guid, string Name)> PowerPlans = new()
        {
            ["HighPerformance"] = ("8c5e7fda-e8bf-4a96-9a85-a6e23a8c635c", "High performance"),
            ["TgpUltimate"] = ("e9a42b02-d5df-448d-aa00-03f14749eb61", "Ultimate Performance"),
            ["Ultimate"] = ("e9a42b02-d5df-448d-aa00-03f14749eb61", "Ultimate Performance"),
            ["Balanced"] = ("381b4222-f694-41f0-9685-ff5bb260df2e", "Balanced")
        };

        // Visits the driver keys of the display adapters whose provider/description matches the vendor.
        private static bool EachDisplayAdapter(string vendorPattern, bool writable, Func<RegistryKey, bool?> visit) => EachSubKey(DisplayClassPath, writable, key =>
            Regex.IsMatch($"{key.GetValue("ProviderName")} {key.GetValue("DriverDesc")}", vendorPattern, RegexOptions.IgnoreCase) ? visit(key) : null);

        private static Task ApplyAdapterAsync(string name, bool enable, string vendorPattern, (string Name, int Opt, int? Def)[] values) => ApplyTweakAsync(name, enable, () =>
        {
            bool found = EachDisplayAdapter(vendorPattern, true, key =>
            {
                foreach (var (n, opt, def) in values)
                {
                    int? value = enable ? opt : def;
                    if (value.HasValue) key.SetValue(n, value.Value, RegistryValueKind.DWord);
                    else key.DeleteValue(n, false);
                }
                return true;
            });
            if (!found) throw new InvalidOperationException("no matching display adapter");
        });

        private static bool AdapterSet(string vendorPattern, (string Name, int Opt, int? Def)[] values) =>
            Safe(() => EachDisplayAdapter(vendorPattern, false, key => values.All(v => key.GetValue(v.Name) is int x && x == v.Opt)));

        // Quick read of the active plan's AC index from the registry (set only where it differs from the plan default).
        private static bool PowerIndexIs(string sub, string setting, int value) => Safe(() =>
        {
            const string schemes = PowerPath + @"\User\PowerSchemes";
            using var key = Registry.LocalMachine.OpenSubKey(schemes);
            return ReadDword(Registry.LocalMachine, $@"{schemes}\{key?.GetValue("ActivePowerScheme")}\{sub}\{setting}", "ACSettingIndex") == value;
        });

        private static Task FsutilAsync(string name, bool enable, string setting, RegValue[] values) =>
            ApplyTweakAsync(name, enable, () => RunCommand("fsutil", $"behavior set {setting} {(enable ? values[0].Opt : values[0].Def)}"));

        private static async Task RevertAsync(params Func<bool, Task>[] tweaks)
        {
            foreach (var t in tweaks) await t(false);
        }

        // CPU
        public static Task ApplySystemResponsivenessAsync(bool enable) => ApplyRegAsync("CPU System Responsiveness", enable, SysResponsivenessValues);
        public static Task ApplyNetworkThrottlingIndexAsync(bool enable) => ApplyRegAsync("CPU Network Throttling Index", enable, NetThrottlingValues);
        public static Task ApplyGameTaskPriorityAsync(bool enable) => ApplyRegAsync("CPU Game Task Priority", enable, GameTaskValues);
        public static Task ApplyPowerThrottlingAsync(bool enable) => ApplyRegAsync("CPU Power Throttling Off", enable, PowerThrottlingValues);
        public static Task ApplyProcessSchedulingAsync(int value) =>
            ApplyRegAsync($"CPU Win32PrioritySeparation {value}", value != 2, [QuantumValues[0] with { Opt = value }]);
        public static Task ApplyDistributeTimersAsync(bool enable) => ApplyRegAsync("CPU Distribute Timers", enable, DistributeTimersValues);
        public static Task ApplyTimerCoalescingAsync(bool enable) => ApplyRegAsync("CPU Timer Coalescing Off", enable, TimerCoalescingValues);
        public static Task ApplyEnergyPollingAsync(bool enable) => ApplyRegAsync("CPU Energy Polling Off", enable, EnergyPollingValues);
        public static Task ApplyPackageIdleAsync(bool enable) =>
            ApplyTweakAsync("CPU Package Idle Off", enable, () => SetPowerIndex($"{SubProcessor} {IdleDisable}", enable ? 1 : 0, enable ? 1 : 0));

        public static CpuTweakState GetCpuTweakState() => new()
        {
            SystemResponsivenessOptimized = RegSet(SysResponsivenessValues),
            NetworkThrottlingIndexDisabled = RegSet(NetThrottlingValues),
            GameTaskPriorityOptimized = RegSet(GameTaskValues),
            PowerThrottlingDisabled = RegSet(PowerThrottlingValues),
            QuantumOptimized = RegSet(QuantumValues),
            DistributeTimersOptimized = RegSet(DistributeTimersValues),
            TimerCoalescingDisabled = RegSet(TimerCoalescingValues),
            EnergyPollingDisabled = RegSet(EnergyPollingValues),
            PackageIdleDisabled = PowerIndexIs(SubProcessor, IdleDisable, 1)
        };

        public static async Task RevertAllCpuTweaksAsync(string cpuType)
        {
            await RevertAsync(ApplySystemResponsivenessAsync, ApplyNetworkThrottlingIndexAsync, ApplyGameTaskPriorityAsync, ApplyPowerThrottlingAsync,
                ApplyDistributeTimersAsync, ApplyTimerCoalescingAsync, ApplyEnergyPollingAsync, ApplyPackageIdleAsync);
            await ApplyProcessSchedulingAsync(2);
            LoggerService.Log($"CPU tweaks ({cpuType}): [REVERTED]");
        }

        // Power plans
        public static Task<bool> ApplyTgpPowerPlanAsync(string plan) => Task.Run(() =>
        {
            try
            {
                var (guid, name) = PowerPlans[plan];
                string? scheme = RunCommand("powercfg", "/list").Split('\n')
                    .Where(l => l.Contains(guid, StringComparison.OrdinalIgnoreCase) || l.Contains($"({name})", StringComparison.OrdinalIgnoreCase))
                    .Select(FindGuid).FirstOrDefault(g => g != null)
                    ?? FindGuid(RunCommand("powercfg", $"-duplicatescheme {guid}"));
                if (scheme == null) throw new InvalidOperationException("power scheme not available");
                RunCommand("powercfg", $"/setactive {scheme}");
                bool ok = RunCommand("powercfg", "/getactivescheme").Contains(scheme, StringComparison.OrdinalIgnoreCase);
                LoggerService.Log($"Power Plan {plan} ({scheme}): [{(ok ? "ACTIVATED" : "FAILED")}]");
                return ok;
            }
            catch (Exception ex)
            {
                LoggerService.Log($"Power Plan {plan}: [FAILED] {ex.Message}");
                return false;
            }
        });

        private static string? FindGuid(string text)
        {
            var m = Regex.Match(text, @"[0-9a-fA-F]{8}(-[0-9a-fA-F]{4}){3}-[0-9a-fA-F]{12}");
            return m.Success ? m.Value : null;
        }

        private static string _activeSchemeGuid = "", _activeSchemeName = "Unknown";

        // Called by the live monitor every 2 s: powercfg runs only when the active scheme (a registry read) has changed.
        public static string GetActivePowerPlanName()
        {
            try
            {
                string guid = Registry.GetValue($@"HKEY_LOCAL_MACHINE\{PowerPath}\User\PowerSchemes", "ActivePowerScheme", null) as string ?? "";
                if (guid.Length == 0 || guid != _activeSchemeGuid)
                {
                    _activeSchemeName = ParsePowerPlanName(RunCommand("powercfg", "/getactivescheme"));
                    _activeSchemeGuid = guid;
                }
                return _activeSchemeName;
            }
            catch
            {
                return "Unknown";
            }
        }

        internal static string ParsePowerPlanName(string powercfgOutput)
        {
            string s = powercfgOutput ?? "";
            int open = s.IndexOf('('), close = s.LastIndexOf(')');
            return open >= 0 && close > open && s[(open + 1)..close].Trim() is { Length: > 0 } name ? name : "Unknown";
        }

        // GPU
        public static Task ApplyHagsAsync(bool enable) => ApplyRegAsync("GPU Hardware-Accelerated GPU Scheduling", enable, HagsValues);
        public static Task ApplyGameModeAsync(bool enable) => ApplyRegAsync("GPU Game Mode", enable, GameModeValues);
        public static Task ApplyGameDvrAsync(bool enable) => ApplyRegAsync("GPU Game DVR Off", enable, GameDvrValues);
        public static Task ApplyFseBehaviorAsync(bool enable) => ApplyRegAsync("GPU Fullscreen Exclusive Behavior", enable, FseValues);
        public static Task ApplyD3d12PipelineAsync(bool enable) => ApplyRegAsync("GPU D3D12 Pipeline", enable, D3d12Values);
        public static Task ApplyNvidiaPstateAsync(bool enable) => ApplyAdapterAsync("NVIDIA P-State Lock", enable, "NVIDIA", NvPstateValues);
        public static Task ApplyNvidiaPowerSavingAsync(bool enable) => ApplyAdapterAsync("NVIDIA PowerMizer Max Performance", enable, "NVIDIA", NvPowerSavingValues);
        public static Task ApplyNvidiaLatencyAsync(bool enable) => ApplyAdapterAsync("NVIDIA Per-Core DPC / PCI Latency", enable, "NVIDIA", NvLatencyValues);
        public static Task ApplyNvidiaEnergyAsync(bool enable) => ApplyAdapterAsync("NVIDIA Clock Slowdown Off", enable, "NVIDIA", NvEnergyValues);
        public static Task ApplyAmdUlpsAsync(bool enable) => ApplyAdapterAsync("AMD ULPS Off", enable, AmdPattern, AmdUlpsValues);
        public static Task ApplyAmdThermalAsync(bool enable) => ApplyAdapterAsync("AMD Thermal Auto Throttling Off", enable, AmdPattern, AmdThermalValues);
        public static Task ApplyAmdDeLagAsync(bool enable) => ApplyAdapterAsync("AMD Anti-Lag (KMD_DeLagEnabled)", enable, AmdPattern, AmdDeLagValues);
        public static Task ApplyAmdLogAsync(bool enable) =>
            ApplyTweakAsync("AMD Log Utility Service Off", enable, () => SetServiceStarts([("amdlog", enable ? "disabled" : "auto")]));
        public static Task ApplyIntelVramAsync(bool enable) => ApplyRegAsync("Intel Dedicated VRAM Segment", enable, IntelVramValues);
        public static Task ApplyIntelPowerAsync(bool enable) => ApplyAdapterAsync("Intel Display Power Features", enable, "Intel", IntelPowerValues);

        // "Optimizations for windowed games" (DXGI flip-model presentation): one entry of the shared DirectX settings string.
        public static Task ApplyD3dPresentationAsync(bool enable) => ApplyTweakAsync("GPU D3D Flip-Model Presentation", enable, () =>
        {
            using var key = Registry.CurrentUser.CreateSubKey(DirectXPrefsPath, true);
            var parts = ((key.GetValue("DirectXUserGlobalSettings") as string) ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries)
                .Where(p => !p.StartsWith("SwapEffectUpgradeEnable=")).ToList();
            if (enable) parts.Add("SwapEffectUpgradeEnable=1");
            if (parts.Count > 0) key.SetValue("DirectXUserGlobalSettings", string.Join(";", parts) + ";");
            else key.DeleteValue("DirectXUserGlobalSettings", false);
        });

        public static GpuTweakState GetGpuTweakState() => new()
        {
            HagsEnabled = RegSet(HagsValues),
            GameModeEnabled = RegSet(GameModeValues),
            GameDvrDisabled = RegSet(GameDvrValues),
            D3dLowLatencyEnabled = Safe(() =>
            {
                using var key = Registry.CurrentUser.OpenSubKey(DirectXPrefsPath);
                return (key?.GetValue("DirectXUserGlobalSettings") as string)?.Contains("SwapEffectUpgradeEnable=1") == true;
            }),
            FseBehaviorOptimized = RegSet(FseValues),
            D3d12PipelineEnabled = RegSet(D3d12Values),
            NvidiaPstateLocked = AdapterSet("NVIDIA", NvPstateValues),
            NvidiaPowerSavingDisabled = AdapterSet("NVIDIA", NvPowerSavingValues),
            NvidiaLatencyOptimized = AdapterSet("NVIDIA", NvLatencyValues),
            NvidiaEnergyDisabled = AdapterSet("NVIDIA", NvEnergyValues),
            AmdUlpsDisabled = AdapterSet(AmdPattern, AmdUlpsValues),
            AmdThermalBypassed = AdapterSet(AmdPattern, AmdThermalValues),
            AmdDeLagOptimized = AdapterSet(AmdPattern, AmdDeLagValues),
            AmdLogDisabled = RegSet(AmdLogValues),
            IntelVramAllocated = RegSet(IntelVramValues),
            IntelPowerOptimized = AdapterSet("Intel", IntelPowerValues)
        };

        public static async Task RevertAllGpuTweaksAsync(string gpuVendor)
        {
            await RevertAsync(ApplyHagsAsync, ApplyGameModeAsync, ApplyGameDvrAsync, ApplyD3dPresentationAsync, ApplyFseBehaviorAsync, ApplyD3d12PipelineAsync);
            switch (gpuVendor.ToUpperInvariant())
            {
                case "NVIDIA":
                    await RevertAsync(ApplyNvidiaPstateAsync, ApplyNvidiaPowerSavingAsync, ApplyNvidiaLatencyAsync, ApplyNvidiaEnergyAsync);
                    break;
                case "AMD":
                    await RevertAsync(ApplyAmdUlpsAsync, ApplyAmdThermalAsync, ApplyAmdDeLagAsync, ApplyAmdLogAsync);
                    break;
                case "INTEL":
                    await RevertAsync(ApplyIntelVramAsync, ApplyIntelPowerAsync);
                    break;
            }
        }

        // RAM & Disk (large cache and compression off only pay off with 16 GB or more; below that the default stays)
        public static Task ApplySvcHostSplitAsync(int ramGb, bool enable) => ApplyRegAsync("RAM SvcHost Split Threshold", enable, SvcHostValues(ramGb));
        public static Task ApplyDisablePagingExecutiveAsync(bool enable) => ApplyRegAsync("RAM Disable Paging Executive", enable, PagingValues);
        public static Task ApplyLargeSystemCacheAsync(int ramGb, bool enable) => ApplyRegAsync("RAM Large System Cache", enable && ramGb >= 16, LargeCacheValues);
        public static Task ApplyDiskWriteCacheAsync(bool enable) => ApplyRegAsync("Disk Write Cache (no buffer flushing)", enable, WriteCacheValues());
        public static Task ApplyNtfs83NameAsync(bool enable) => FsutilAsync("NTFS 8.3 Names Off", enable, "disable8dot3", Ntfs83Values);
        public static Task ApplyNtfsMemoryUsageAsync(bool enable) => FsutilAsync("NTFS Memory Usage", enable, "memoryusage", NtfsMemoryValues);
        public static Task ApplySsdPowerStateAsync(bool enable) =>
            ApplyTweakAsync("Disk Idle Power Down Off", enable, () => SetPowerIndex($"{SubDisk} {DiskIdle}", enable ? 0 : 1200, enable ? 0 : 600));

        public static Task ApplyMemoryCompressionAsync(int ramGb, bool enable)
        {
            bool off = enable && ramGb >= 16;
            return ApplyTweakAsync("RAM Memory Compression Off", off,
                () => RunCommand("powershell", $"-NoProfile -Command {(off ? "Disable" : "Enable")}-MMAgent -MemoryCompression"));
        }

        public static Task ApplyHddSysMainAsync(bool enable) => ApplyTweakAsync("HDD SysMain Off", enable, () =>
        {
            SetServiceStarts([("SysMain", enable ? "disabled" : "auto")]);
            if (!enable) RunCommand("sc", "start SysMain");
        });

        public static RamDiskTweakState GetRamDiskTweakState(int ramGb) => new()
        {
            SvcHostOptimized = RegSet(SvcHostValues(ramGb)),
            DisablePagingExecutiveOptimized = RegSet(PagingValues),
            LargeSystemCacheOptimized = RegSet(LargeCacheValues),
            MemoryCompressionOptimized = Safe(() => Process.GetProcessesByName("Memory Compression").Length == 0),
            SsdPowerStateOptimized = PowerIndexIs(SubDisk, DiskIdle, 0),
            DiskWriteCacheOptimized = Safe(() => WriteCacheValues() is { Length: > 0 } values && RegSet(values)),
            Ntfs83NameDisabled = RegSet(Ntfs83Values),
            NtfsMemoryUsageOptimized = RegSet(NtfsMemoryValues),
            HddSysMainDisabled = RegSet(SysMainValues)
        };

        public static Task RevertAllRamDiskTweaksAsync(int ramGb, bool isSsd) => RevertRamDiskAsync(ramGb, !isSsd);
        public static Task RevertAllStorageTweaksAsync(int ramGb, bool isHdd) => RevertRamDiskAsync(ramGb, isHdd);

        private static async Task RevertRamDiskAsync(int ramGb, bool hdd)
        {
            await RevertAsync(e => ApplySvcHostSplitAsync(ramGb, e), ApplyDisablePagingExecutiveAsync, e => ApplyLargeSystemCacheAsync(ramGb, e),
                e => ApplyMemoryCompressionAsync(ramGb, e), ApplyNtfs83NameAsync, ApplyNtfsMemoryUsageAsync);
            if (hdd) await RevertAsync(ApplyDiskWriteCacheAsync, ApplyHddSysMainAsync);
            else await ApplySsdPowerStateAsync(false);
        }

        // Restore point
        public static Task<bool> CreateRestorePointAsync(string description) => Task.Run(() =>
        {
            try
            {
                using var restore = new ManagementClass(@"\\.\root\default", "SystemRestore", null);
                using var args = restore.GetMethodParameters("CreateRestorePoint");
                args["Description"] = description;
                args["RestorePointType"] = 12;
                args["EventType"] = 100;
                using var result = restore.InvokeMethod("CreateRestorePoint", args, null);
                uint code = Convert.ToUInt32(result["ReturnValue"]);
                LoggerService.Log($"Restore Point '{description}': {(code == 0 ? "[CREATED]" : $"[FAILED] code {code}")}");
                return code == 0;
            }
            catch (Exception ex)
            {
                LoggerService.Log($"Restore Point '{description}': [FAILED] {ex.Message}");
                return false;
            }
        });

        public static void OpenSystemRestore()
        {
            try
            {
                Process.Start(new ProcessStartInfo("rstrui.exe") { UseShellExecute = true });
                LoggerService.Log("System Restore: [OPENED]");
            }
            catch (Exception ex)
            {
                LoggerService.Log($"System Restore: [FAILED] {ex.Message}");
            }
        }
    }
}
