using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Microsoft.Win32;
using RegValue = (Microsoft.Win32.RegistryKey Root, string Path, string Name, object? Opt, object? Def);

namespace VelreNia.Services
{
    public static partial class OptimizationService
    {
        // Value tables: Opt is written when the tweak is on, Def when it is off (null deletes); strings are REG_SZ, ints REG_DWORD.
        private const string TcpParamsPath = @"SYSTEM\CurrentControlSet\Services\Tcpip\Parameters";
        private const string TcpInterfacesPath = TcpParamsPath + @"\Interfaces";
        private const string NetAdapterClassPath = @"SYSTEM\CurrentControlSet\Control\Class\{4d36e972-e325-11ce-bfc1-08002be10318}";
        private const string InputDriverPath = @"SYSTEM\CurrentControlSet\Services\{0}\Parameters";
        private const string UacPolicyPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\System";
        private const string DefenderPolicyPath = @"SOFTWARE\Policies\Microsoft\Windows Defender";
        private const string RealTimePolicyPath = DefenderPolicyPath + @"\Real-Time Protection";
        private const string CsrssPath = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Image File Execution Options\csrss.exe\PerfOptions";
        private const string SubSleep = "238c9fa8-0aad-41ed-83f4-97be242c8f20", StandbyIdle = "29f6c1db-86da-48c5-9fdb-f2b67b1f44da";
        private const string SubUsb = "2a737441-1930-4402-8d77-b2bebba308a3", UsbSuspend = "48e6b7a6-50f5-4782-a5d4-53bb8f07e226";
        private const string SubPcie = "501a4d13-42af-4429-9fd1-a8218c268e20", Aspm = "ee12f906-d277-404b-b6da-e5fa1a576df5";

        private static readonly RegValue[] NetThrottlingValues = [(Registry.LocalMachine, SystemProfilePath, "NetworkThrottlingIndex", -1, 10)];
        private static readonly RegValue[] MaxUserPortValues = [(Registry.LocalMachine, TcpParamsPath, "MaxUserPort", 65534, null)];
        private static readonly RegValue[] TimedWaitValues = [(Registry.LocalMachine, TcpParamsPath, "TcpTimedWaitDelay", 30, null)];
        private static readonly RegValue[] CsrssValues = [(Registry.LocalMachine, CsrssPath, "CpuPriorityClass", 4, null), (Registry.LocalMachine, CsrssPath, "IoPriority", 3, null)];
        private static readonly RegValue[] UsbSleepValues = [(Registry.LocalMachine, @"SYSTEM\CurrentControlSet\Services\USB", "DisableSelectiveSuspend", 1, null)];
        private static readonly RegValue[] DriverPriorityValues =
        [
            (Registry.LocalMachine, string.Format(InputDriverPath, "mouclass"), "ThreadPriority", 31, null),
            (Registry.LocalMachine, string.Format(InputDriverPath, "kbdclass"), "ThreadPriority", 31, null)
        ];
        private static readonly RegValue[] KeyboardRepeatValues =
            [(Registry.CurrentUser, @"Control Panel\Keyboard", "KeyboardDelay", "0", "1"), (Registry.CurrentUser, @"Control Panel\Keyboard", "KeyboardSpeed", "31", "31")];
        private static readonly RegValue[] MousePrecisionValues =
        [
            (Registry.CurrentUser, @"Control Panel\Mouse", "MouseSpeed", "0", "1"), (Registry.CurrentUser, @"Control Panel\Mouse", "MouseThreshold1", "0", "6"),
            (Registry.CurrentUser, @"Control Panel\Mouse", "MouseThreshold2", "0", "10")
        ];
        private static readonly RegValue[] AccessibilityValues =
        [
            (Registry.CurrentUser, @"Control Panel\Accessibility\StickyKeys", "Flags", "506", "510"),
            (Registry.CurrentUser, @"Control Panel\Accessibility\Keyboard Response", "Flags", "122", "126"),
            (Registry.CurrentUser, @"Control Panel\Accessibility\ToggleKeys", "Flags", "58", "62")
        ];
        private static readonly RegValue[] AnimationValues =
        [
            (Registry.CurrentUser, @"Control Panel\Desktop\WindowMetrics", "MinAnimate", "0", "1"),
            (Registry.CurrentUser, @"Software\Microsoft\Windows\CurrentVersion\Explorer\Advanced", "TaskbarAnimations", 0, 1)
        ];
        private static readonly RegValue[] TransparencyValues = [(Registry.CurrentUser, @"Software\Microsoft\Windows\CurrentVersion\Themes\Personalize", "EnableTransparency", 0, 1)];
        private static readonly RegValue[] TitleBarColorValues = [(Registry.CurrentUser, @"Software\Microsoft\Windows\DWM", "ColorPrevalence", 1, 0)];
        private static readonly RegValue[] SecurityValues =
        [
            (Registry.LocalMachine, DefenderPolicyPath, "DisableAntiSpyware", 1, null),
            (Registry.LocalMachine, RealTimePolicyPath, "DisableRealtimeMonitoring", 1, null),
            (Registry.LocalMachine, RealTimePolicyPath, "DisableBehaviorMonitoring", 1, null),
            (Registry.LocalMachine, RealTimePolicyPath, "DisableOnAccessProtection", 1, null),
            (Registry.LocalMachine, RealTimePolicyPath, "DisableScanOnRealtimeEnable", 1, null),
            (Registry.LocalMachine, RealTimePolicyPath, "DisableIOAVProtection", 1, null),
            (Registry.LocalMachine, @"SOFTWARE\Policies\Microsoft\Windows\System", "EnableSmartScreen", 0, null),
            (Registry.LocalMachine, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer", "SmartScreenEnabled", "Off", null)
        ];

        // Values set on every matching subkey (TCP interfaces, network adapter driver keys). On revert ints are deleted and driver
        // strings get the driver's own default (Ndi\Params\<name>\default); strings are only written where the driver offers them.
        private static readonly (string Name, object Opt)[] NagleValues = [("TCPNoDelay", 1)];
        private static readonly (string Name, object Opt)[] AckValues = [("TcpAckFrequency", 1), ("TcpDelAckTicks", 0)];
        private static readonly (string Name, object Opt)[] WifiValues = [("*PacketCoalescing", "0"), ("RoamAggressiveness", "0"), ("MIMOPowerSaveMode", "3"), ("PnPCapabilities", 24)];
        private static readonly (string Name, object Opt)[] EthernetPowerValues =
            [("*EEE", "0"), ("EEELinkAdvertisement", "0"), ("AdvancedEEE", "0"), ("EnableGreenEthernet", "0"), ("GigaLite", "0"), ("PowerSavingMode", "0"), ("ULPMode", "0"), ("PnPCapabilities", 24)];
        private static readonly (string Name, object Opt)[] InterruptModerationValues = [("*InterruptModeration", "0")];

        private static readonly (string Name, string Default)[] UpdateServices = [("wuauserv", "demand"), ("UsoSvc", "delayed-auto"), ("WaaSMedicSvc", "demand")];
        private static readonly (string Name, string Default, string Preset, bool Basic)[] PresetServices =
        [
            ("DiagTrack", "auto", "disabled", true), ("dmwappushservice", "demand", "disabled", true), ("MapsBroker", "delayed-auto", "disabled", true),
            ("RetailDemo", "demand", "disabled", true), ("Fax", "demand", "disabled", true), ("WMPNetworkSvc", "demand", "disabled", true),
            ("WSearch", "delayed-auto", "demand", false), ("WerSvc", "demand", "disabled", false), ("PcaSvc", "auto", "disabled", false),
            ("RemoteRegistry", "disabled", "disabled", false), ("lfsvc", "demand", "disabled", false), ("TrkWks", "auto", "demand", false)
        ];

        [DllImport("user32.dll")]
        private static extern bool SystemParametersInfo(uint action, uint uiParam, int[]? pvParam, uint winIni);

        private static bool Safe(Func<bool> read)
        {
            try
            {
                return read();
            }
            catch
            {
                return false;
            }
        }

        private static Task ApplyRegAsync(string name, bool enable, RegValue[] values, Action? after = null) => ApplyTweakAsync(name, enable, () =>
        {
            foreach (var v in values)
            {
                object? value = enable ? v.Opt : v.Def;
                if (value is string s)
                {
                    using var key = v.Root.CreateSubKey(v.Path, true);
                    key.SetValue(v.Name, s, RegistryValueKind.String);
                }
                else SetDword(v.Root, v.Path, v.Name, (int?)value);
            }
            after?.Invoke();
        });

        private static bool RegSet(RegValue[] values) => Safe(() => values.All(v =>
        {
            using var key = v.Root.OpenSubKey(v.Path);
            return Equals(key?.GetValue(v.Name), v.Opt);
        }));

        // Visits each subkey of an HKLM key; true when at least one visit gave a result and all results were true.
        private static bool EachSubKey(string path, bool writable, Func<RegistryKey, bool?> visit)
        {
            bool any = false, all = true;
            using var parent = Registry.LocalMachine.OpenSubKey(path);
            foreach (string name in parent?.GetSubKeyNames() ?? [])
            {
                RegistryKey? key;
                try
                {
                    key = parent!.OpenSubKey(name, writable);
                }
                catch
                {
                    continue;
                }
                using (key)
                {
                    if (key != null && visit(key) is bool result)
                    {
                        any = true;
                        all &= result;
                    }
                }
            }
            return any && all;
        }

        // Wi-Fi: native 802.11 media or IF type 71; Ethernet: 802.3 media.
        private static bool IsNetAdapter(RegistryKey key, bool wifi)
        {
            int.TryParse(key.GetValue("*PhysicalMediaType")?.ToString(), out int media);
            int.TryParse(key.GetValue("*IfType")?.ToString(), out int ifType);
            return wifi ? media == 9 || ifType == 71 : media == 14;
        }

        private static Task ApplySubKeysAsync(string name, bool enable, string path, Func<RegistryKey, bool> match, (string Name, object Opt)[] values) =>
            ApplyTweakAsync(name, enable, () =>
            {
                bool found = EachSubKey(path, true, key =>
                {
                    if (!match(key)) return null;
                    foreach (var (n, opt) in values)
                    {
                        using var param = key.OpenSubKey(@"Ndi\Params\" + n);
                        if (opt is string && param == null && key.GetValue(n) == null) continue;
                        object? value = enable ? opt : param?.GetValue("default")?.ToString();
                        if (value == null) key.DeleteValue(n, false);
                        else key.SetValue(n, value, opt is string ? RegistryValueKind.String : RegistryValueKind.DWord);
                    }
                    return true;
                });
                if (!found) throw new InvalidOperationException("no matching key found");
            });

        // Keys where none of the (driver string) values exist are skipped.
        private static bool SubKeysSet(string path, Func<RegistryKey, bool> match, (string Name, object Opt)[] values) => Safe(() => EachSubKey(path, false, key =>
        {
            if (!match(key)) return null;
            bool? set = null;
            foreach (var (n, opt) in values)
            {
                object? current = key.GetValue(n);
                if (current == null && opt is string) continue;
                set = (set ?? true) && current?.ToString() == opt.ToString();
            }
            return set;
        }));

        // Network
        public static Task ApplyNetworkThrottlingAsync(bool enable) => ApplyRegAsync("Network Throttling Index", enable, NetThrottlingValues);
        public static Task ApplyMaxUserPortAsync(bool enable) => ApplyRegAsync("Network MaxUserPort", enable, MaxUserPortValues);
        public static Task ApplyTimedWaitDelayAsync(bool enable) => ApplyRegAsync("Network TcpTimedWaitDelay", enable, TimedWaitValues);
        public static Task ApplyNagleAlgorithmAsync(bool enable) => ApplySubKeysAsync("Network Nagle Off (TCPNoDelay)", enable, TcpInterfacesPath, _ => true, NagleValues);
        public static Task ApplyAckFrequencyAsync(bool enable) => ApplySubKeysAsync("Network Delayed ACK Off (TcpAckFrequency, TcpDelAckTicks)", enable, TcpInterfacesPath, _ => true, AckValues);
        public static Task ApplyWifiOptimizationAsync(bool enable) => ApplySubKeysAsync("Wi-Fi Low Latency", enable, NetAdapterClassPath, k => IsNetAdapter(k, true), WifiValues);
        public static Task ApplyEthernetPowerSavingAsync(bool enable) =>
            ApplySubKeysAsync("Ethernet Power Saving Off", enable, NetAdapterClassPath, k => IsNetAdapter(k, false), EthernetPowerValues);
        public static Task ApplyEthernetInterruptModerationAsync(bool enable) =>
            ApplySubKeysAsync("Ethernet Interrupt Moderation Off", enable, NetAdapterClassPath, k => IsNetAdapter(k, false), InterruptModerationValues);

        public static NetworkTweakState GetNetworkTweakState() => new()
        {
            NetworkThrottlingDisabled = RegSet(NetThrottlingValues),
            MaxUserPortOptimized = RegSet(MaxUserPortValues),
            TimedWaitDelayOptimized = RegSet(TimedWaitValues),
            NagleAlgorithmDisabled = SubKeysSet(TcpInterfacesPath, _ => true, NagleValues),
            AckFrequencyOptimized = SubKeysSet(TcpInterfacesPath, _ => true, AckValues),
            WifiLowLatencyEnabled = SubKeysSet(NetAdapterClassPath, k => IsNetAdapter(k, true), WifiValues),
            EthernetPowerSavingDisabled = SubKeysSet(NetAdapterClassPath, k => IsNetAdapter(k, false), EthernetPowerValues),
            EthernetInterruptModerationOptimized = SubKeysSet(NetAdapterClassPath, k => IsNetAdapter(k, false), InterruptModerationValues)
        };

        public static async Task RevertAllNetworkTweaksAsync(bool wifi, bool ethernet)
        {
            await RevertAsync(ApplyNetworkThrottlingAsync, ApplyMaxUserPortAsync, ApplyTimedWaitDelayAsync, ApplyNagleAlgorithmAsync, ApplyAckFrequencyAsync);
            if (wifi) await ApplyWifiOptimizationAsync(false);
            if (ethernet) await RevertAsync(ApplyEthernetPowerSavingAsync, ApplyEthernetInterruptModerationAsync);
        }

        // Input (class driver queues: smaller the more threads the CPU has; Windows default 100)
        private static RegValue[] QueueValues(string driver, string name, int cpuThreads) =>
            [(Registry.LocalMachine, string.Format(InputDriverPath, driver), name, cpuThreads >= 16 ? 20 : cpuThreads >= 8 ? 30 : 50, 100)];

        private static bool QueueReduced(string driver, string name) => Safe(() => ReadDword(Registry.LocalMachine, string.Format(InputDriverPath, driver), name) < 100);

        public static Task ApplyMouseQueueSizeAsync(int cpuThreads, bool enable) => ApplyRegAsync("Input MouseDataQueueSize", enable, QueueValues("mouclass", "MouseDataQueueSize", cpuThreads));
        public static Task ApplyKeyboardQueueSizeAsync(int cpuThreads, bool enable) =>
            ApplyRegAsync("Input KeyboardDataQueueSize", enable, QueueValues("kbdclass", "KeyboardDataQueueSize", cpuThreads));
        public static Task ApplyCsrssPriorityAsync(bool enable) => ApplyRegAsync("Input CSRSS High Priority", enable, CsrssValues);
        public static Task ApplyUsbPowerSleepAsync(bool enable) => ApplyRegAsync("Input USB Selective Suspend Off", enable, UsbSleepValues);
        public static Task ApplyDriverThreadPriorityAsync(bool enable) => ApplyRegAsync("Input Driver Thread Priority", enable, DriverPriorityValues);
        public static Task ApplyAccessibilityFiltersAsync(bool enable) => ApplyRegAsync("Input Accessibility Shortcuts Off", enable, AccessibilityValues);

        // SystemParametersInfo applies the new values live (SPIF_UPDATEINIFILE | SPIF_SENDCHANGE).
        public static Task ApplyKeyboardRepeatRateAsync(bool enable) => ApplyRegAsync("Input Keyboard Repeat Rate", enable, KeyboardRepeatValues, () =>
        {
            SystemParametersInfo(0x17, enable ? 0u : 1u, null, 3);
            SystemParametersInfo(0x0B, 31, null, 3);
        });

        public static Task ApplyMousePrecisionAsync(bool enable) =>
            ApplyRegAsync("Input Mouse Acceleration Off", enable, MousePrecisionValues, () => SystemParametersInfo(0x04, 0, enable ? [0, 0, 0] : [6, 10, 1], 3));

        public static InputTweakState GetInputTweakState(int cpuThreads) => new()
        {
            MouseQueueSizeOptimized = QueueReduced("mouclass", "MouseDataQueueSize"),
            KeyboardQueueSizeOptimized = QueueReduced("kbdclass", "KeyboardDataQueueSize"),
            CsrssPriorityOptimized = RegSet(CsrssValues),
            UsbPowerSleepDisabled = RegSet(UsbSleepValues),
            DriverThreadPriorityOptimized = RegSet(DriverPriorityValues),
            KeyboardRepeatRateOptimized = RegSet(KeyboardRepeatValues),
            MousePrecisionOptimized = RegSet(MousePrecisionValues),
            AccessibilityFiltersDisabled = RegSet(AccessibilityValues)
        };

        public static Task RevertAllInputTweaksAsync(int cpuThreads) => RevertAsync(e => ApplyMouseQueueSizeAsync(cpuThreads, e), e => ApplyKeyboardQueueSizeAsync(cpuThreads, e),
            ApplyCsrssPriorityAsync, ApplyUsbPowerSleepAsync, ApplyDriverThreadPriorityAsync, ApplyKeyboardRepeatRateAsync, ApplyMousePrecisionAsync, ApplyAccessibilityFiltersAsync);

        // BCD
        private static void RunBcd(string element, string? value) =>
            RunCommand("bcdedit", value == null ? $"/deletevalue {{current}} {element}" : $"/set {{current}} {element} {value}");

        private static Task ApplyBcdAsync(string element, bool enable, string opt, string? def) => ApplyTweakAsync("BCD " + element, enable, () => RunBcd(element, enable ? opt : def));

        public static Task ApplyDynamicTickAsync(bool enable) => ApplyBcdAsync("disabledynamictick", enable, "yes", null);
        public static Task ApplyHypervisorLaunchTypeAsync(bool enable) => ApplyBcdAsync("hypervisorlaunchtype", enable, "off", "auto");
        public static Task ApplyQuietBootAsync(bool enable) => ApplyBcdAsync("quietboot", enable, "yes", null);
        public static Task ApplyTscSyncPolicyAsync(bool enable) => ApplyBcdAsync("tscsyncpolicy", enable, "enhanced", null);
        public static Task ApplyBootStatusPolicyAsync(bool enable) => ApplyBcdAsync("bootstatuspolicy", enable, "ignoreallfailures", null);
        public static Task ApplyBootTimeoutAsync(bool enable) => ApplyTweakAsync("BCD timeout", enable, () => RunCommand("bcdedit", "/timeout " + (enable ? 3 : 30)));

        // No synthetic timers (useplatformtick yes) and no forced HPET (useplatformclock removed).
        public static Task ApplyPlatformTickAsync(bool enable) => ApplyTweakAsync("BCD useplatformtick/useplatformclock", enable, () =>
        {
            RunBcd("useplatformtick", enable ? "yes" : null);
            RunBcd("useplatformclock", null);
        });

        internal static Dictionary<string, string> ParseBcdEntries(string bcdeditEnumOutput)
        {
            var entries = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string line in bcdeditEnumOutput.Split('\n'))
            {
                if (line.Length == 0 || char.IsWhiteSpace(line[0])) continue;
                string[] parts = line.Trim().Split((char[]?)null, 2, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 2) entries.TryAdd(parts[0], parts[1].Trim());
            }
            return entries;
        }

        public static BcdTweakState GetBcdTweakState()
        {
            try
            {
                var current = ParseBcdEntries(RunCommand("bcdedit", "/enum {current}"));
                var bootmgr = ParseBcdEntries(RunCommand("bcdedit", "/enum {bootmgr}"));
                bool Is(string name, string value) => current.TryGetValue(name, out var v) && v.Equals(value, StringComparison.OrdinalIgnoreCase);
                return new BcdTweakState
                {
                    DynamicTickDisabled = Is("disabledynamictick", "Yes"),
                    PlatformTickDisabled = Is("useplatformtick", "Yes"),
                    HypervisorDisabled = Is("hypervisorlaunchtype", "Off"),
                    QuietBootEnabled = Is("quietboot", "Yes"),
                    TimeoutReduced = bootmgr.TryGetValue("timeout", out var t) && int.TryParse(t, out int seconds) && seconds < 30,
                    TscSyncOptimized = Is("tscsyncpolicy", "Enhanced"),
                    BootStatusIgnoreFailures = Is("bootstatuspolicy", "IgnoreAllFailures"),
                    NxAlwaysOff = Is("nx", "AlwaysOff")
                };
            }
            catch
            {
                return new BcdTweakState();
            }
        }

        public static Task RevertAllBcdTweaksAsync() => RevertAsync(ApplyDynamicTickAsync, ApplyPlatformTickAsync, ApplyHypervisorLaunchTypeAsync, ApplyQuietBootAsync,
            ApplyBootTimeoutAsync, ApplyTscSyncPolicyAsync, ApplyBootStatusPolicyAsync);

        // UAC and visual effects
        public static Task ApplyUacAsync(bool disableUac, bool noBlackScreen) =>
            ApplyTweakAsync($"UAC (EnableLUA {(disableUac ? 0 : 1)}, PromptOnSecureDesktop {(noBlackScreen ? 0 : 1)})", disableUac || noBlackScreen, () =>
            {
                SetDword(Registry.LocalMachine, UacPolicyPath, "EnableLUA", disableUac ? 0 : 1);
                SetDword(Registry.LocalMachine, UacPolicyPath, "PromptOnSecureDesktop", noBlackScreen ? 0 : 1);
            });

        public static (bool UacDisabled, bool NoBlackScreen) GetUacState() =>
            (Safe(() => ReadDword(Registry.LocalMachine, UacPolicyPath, "EnableLUA") == 0), Safe(() => ReadDword(Registry.LocalMachine, UacPolicyPath, "PromptOnSecureDesktop") == 0));

        public static Task ApplyWindowsAnimationsAsync(bool disable) =>
            ApplyRegAsync("Windows Animations Off", disable, AnimationValues, () => SystemParametersInfo(0x49, 8, [8, disable ? 0 : 1], 3));

        public static Task ApplyTransparencyAsync(bool disable) => ApplyRegAsync("Transparency Effects Off", disable, TransparencyValues);
        public static Task ApplyTitleBarColorAsync(bool enable) => ApplyRegAsync("Title Bar Accent Color", enable, TitleBarColorValues);

        public static (bool AnimationsDisabled, bool TransparencyDisabled, bool TitleBarColorEnabled) GetVisualState() =>
            (RegSet(AnimationValues), RegSet(TransparencyValues), RegSet(TitleBarColorValues));

        private static void OpenShellTarget(string target)
        {
            try
            {
                Process.Start(new ProcessStartInfo(target) { UseShellExecute = true });
                LoggerService.Log($"{target}: [OPENED]");
            }
            catch (Exception ex)
            {
                LoggerService.Log($"{target}: [FAILED] {ex.Message}");
            }
        }

        public static void OpenPerformanceOptions() => OpenShellTarget("SystemPropertiesPerformance.exe");
        public static void OpenWindowsUpdateSettings() => OpenShellTarget("ms-settings:windowsupdate");

        // Services: sc config changes the start type live; where sc is refused the registry is written directly. Disabled ones are stopped.
        private static void SetServiceStarts(IEnumerable<(string Name, string Start)> services)
        {
            var failed = new List<string>();
            foreach (var (name, start) in services)
            {
                string path = @"SYSTEM\CurrentControlSet\Services\" + name;
                int value = start == "disabled" ? 4 : start == "demand" ? 3 : 2;
                try
                {
                    if (ReadDword(Registry.LocalMachine, path, "Start") == null) continue;
                    RunCommand("sc", $"config {name} start= {start}");
                    if (ReadDword(Registry.LocalMachine, path, "Start") != value) SetDword(Registry.LocalMachine, path, "Start", value);
                    if (value == 4) RunCommand("sc", "stop " + name);
                }
                catch (Exception ex)
                {
                    failed.Add($"{name} ({ex.Message})");
                }
            }
            if (failed.Count > 0) throw new InvalidOperationException(string.Join(", ", failed));
        }

        public static Task ApplyWindowsUpdateLockAsync(bool lockUpdates) =>
            ApplyTweakAsync("Windows Update Lock", lockUpdates, () => SetServiceStarts(UpdateServices.Select(s => (s.Name, lockUpdates ? "disabled" : s.Default))));

        public static bool IsWindowsUpdateLocked() => Safe(() => ReadDword(Registry.LocalMachine, @"SYSTEM\CurrentControlSet\Services\wuauserv", "Start") == 4);

        public static Task ApplyServicesPresetAsync(string preset)
        {
            bool standard = string.Equals(preset, "Standard", StringComparison.OrdinalIgnoreCase);
            return ApplyTweakAsync($"Services Preset {preset}", true, () => SetServiceStarts(PresetServices.Where(s => s.Basic || standard).Select(s => (s.Name, s.Preset))));
        }

        public static Task RevertServicesAsync() => ApplyTweakAsync("Services Preset", false, () => SetServiceStarts(PresetServices.Select(s => (s.Name, s.Default))));

        public static Task ApplyWindowsSecurityAsync(bool disable) => ApplyRegAsync("Windows Security Off (Defender policies, SmartScreen)", disable, SecurityValues);
        public static bool IsWindowsSecurityDisabled() => RegSet(SecurityValues);

        // Power saving (setting = "subgroup setting" GUIDs of the active plan)
        private static void SetPowerIndex(string setting, int ac, int dc)
        {
            RunCommand("powercfg", $"/setacvalueindex SCHEME_CURRENT {setting} {ac}");
            RunCommand("powercfg", $"/setdcvalueindex SCHEME_CURRENT {setting} {dc}");
            RunCommand("powercfg", "/setactive SCHEME_CURRENT");
        }

        public static Task ApplyHibernateAsync(bool disable) => ApplyTweakAsync("Hibernation Off", disable, () => RunCommand("powercfg", "/hibernate " + (disable ? "off" : "on")));
        public static Task ApplySleepAsync(bool disable) => ApplyTweakAsync("Sleep Timeout Off", disable, () => SetPowerIndex($"{SubSleep} {StandbyIdle}", disable ? 0 : 1800, disable ? 0 : 900));

        public static Task ApplyDevicePowerSavingAsync(bool disable) => ApplyTweakAsync("Device Power Saving Off (USB selective suspend, PCIe ASPM, MSPower)", disable, () =>
        {
            SetPowerIndex($"{SubUsb} {UsbSuspend}", disable ? 0 : 1, disable ? 0 : 1);
            SetPowerIndex($"{SubPcie} {Aspm}", disable ? 0 : 1, disable ? 0 : 2);
            using var searcher = new ManagementObjectSearcher(@"root\wmi", "SELECT * FROM MSPower_DeviceEnable");
            foreach (ManagementObject device in searcher.Get())
            {
                using (device)
                {
                    try
                    {
                        device["Enable"] = !disable;
                        device.Put();
                    }
                    catch
                    {
                        // a device that refuses keeps its setting; the others still change
                    }
                }
            }
        });

        public static (bool HibernateDisabled, bool SleepDisabled, bool DevicePowerSavingDisabled) GetPowerSavingState() =>
            (Safe(() => ReadDword(Registry.LocalMachine, PowerPath, "HibernateEnabled") == 0), PowerIndexIs(SubSleep, StandbyIdle, 0),
             PowerIndexIs(SubUsb, UsbSuspend, 0) && PowerIndexIs(SubPcie, Aspm, 0));

        public static async Task<bool> ApplyNvidiaSettingsAsync()
        {
            if (!Safe(() => EachDisplayAdapter("NVIDIA", false, _ => true)))
            {
                LoggerService.Log("NVIDIA Settings: [FAILED] no NVIDIA adapter key");
                return false;
            }
            await ApplyNvidiaPowerSavingAsync(true);
            await ApplyTweakAsync("NVIDIA Telemetry Container Off", true, () => SetServiceStarts([("NvTelemetryContainer", "disabled")]));
            return true;
        }
    }
}
