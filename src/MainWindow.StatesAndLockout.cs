/*
 * Syncs the window's tweak checkboxes with the system state that OptimizationService reports,
 * unchecks premium-only checkboxes for unlicensed users, and gates features behind a license
 * prompt. RestoreLiveRegistryStates reads each tweak group in turn and copies its flags to
 * matching checkboxes. In its finally block it restores the power-saving state, then applies the
 * lockout, and only then clears _isInitializing. The _isInitializing flag is shared state that
 * stays true while checkboxes are changed in code. ApplyPremiumLockoutIfFree saves and restores
 * that flag, so it works both inside the refresh and when called on its own.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VelreNia.Services;

namespace VelreNia
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Reads six tweak groups (CPU, GPU, RAM/disk, network, input, boot) from
        /// OptimizationService and copies each boolean onto its checkbox, skipping any checkbox
        /// field that is null. An exception in any query or assignment stops the remaining groups,
        /// so their checkboxes keep their old values. The catch hides the error, but the finally
        /// block still runs the follow-up steps.
        /// </summary>
        private void RestoreLiveRegistryStates()
        {
            try
            {
                // Raised before any IsChecked assignment and cleared only in the finally block, so
                // it reads true for every change made below.
                _isInitializing = true;

                // 1. CPU & PROCESSOR
                var cpu = OptimizationService.GetCpuTweakState();
                if (ChkCpuSysResponsiveness != null) ChkCpuSysResponsiveness.IsChecked = cpu.SystemResponsivenessOptimized;
                if (ChkCpuNetThrottlingIndex != null) ChkCpuNetThrottlingIndex.IsChecked = cpu.NetworkThrottlingIndexDisabled;
                if (ChkCpuGameTaskPriority != null) ChkCpuGameTaskPriority.IsChecked = cpu.GameTaskPriorityOptimized;
                if (ChkCpuPowerThrottling != null) ChkCpuPowerThrottling.IsChecked = cpu.PowerThrottlingDisabled;
                if (ChkCpuQuantum != null) ChkCpuQuantum.IsChecked = cpu.QuantumOptimized;
                if (ChkCpuDistributeTimers != null) ChkCpuDistributeTimers.IsChecked = cpu.DistributeTimersOptimized;
                if (ChkCpuTimerCoalescing != null) ChkCpuTimerCoalescing.IsChecked = cpu.TimerCoalescingDisabled;
                if (ChkCpuEnergyPolling != null) ChkCpuEnergyPolling.IsChecked = cpu.EnergyPollingDisabled;
                if (ChkCpuPackageIdle != null) ChkCpuPackageIdle.IsChecked = cpu.PackageIdleDisabled;

                // 2. GPU & DISPLAY
                var gpu = OptimizationService.GetGpuTweakState();
                if (ChkGpuHags != null) ChkGpuHags.IsChecked = gpu.HagsEnabled;
                if (ChkGpuGameMode != null) ChkGpuGameMode.IsChecked = gpu.GameModeEnabled;
                if (ChkGpuGameDvr != null) ChkGpuGameDvr.IsChecked = gpu.GameDvrDisabled;
                if (ChkGpuD3dLowLatency != null) ChkGpuD3dLowLatency.IsChecked = gpu.D3dLowLatencyEnabled;
                if (ChkGpuFseBehavior != null) ChkGpuFseBehavior.IsChecked = gpu.FseBehaviorOptimized;
                if (ChkGpuD3d12Pipeline != null) ChkGpuD3d12Pipeline.IsChecked = gpu.D3d12PipelineEnabled;

                // Vendor-specific GPU checkboxes are written only while enabled. A disabled one
                // keeps its current IsChecked. For example, if ChkGpuNvPstate is disabled,
                // gpu.NvidiaPstateLocked is ignored.
                if (ChkGpuNvPstate != null && ChkGpuNvPstate.IsEnabled) ChkGpuNvPstate.IsChecked = gpu.NvidiaPstateLocked;
                if (ChkGpuNvPowerSaving != null && ChkGpuNvPowerSaving.IsEnabled) ChkGpuNvPowerSaving.IsChecked = gpu.NvidiaPowerSavingDisabled;
                if (ChkGpuNvLatency != null && ChkGpuNvLatency.IsEnabled) ChkGpuNvLatency.IsChecked = gpu.NvidiaLatencyOptimized;
                if (ChkGpuNvEnergy != null && ChkGpuNvEnergy.IsEnabled) ChkGpuNvEnergy.IsChecked = gpu.NvidiaEnergyDisabled;
                if (ChkGpuAmdUlps != null && ChkGpuAmdUlps.IsEnabled) ChkGpuAmdUlps.IsChecked = gpu.AmdUlpsDisabled;
                if (ChkGpuAmdThermal != null && ChkGpuAmdThermal.IsEnabled) ChkGpuAmdThermal.IsChecked = gpu.AmdThermalBypassed;
                if (ChkGpuAmdDeLag != null && ChkGpuAmdDeLag.IsEnabled) ChkGpuAmdDeLag.IsChecked = gpu.AmdDeLagOptimized;
                if (ChkGpuAmdLog != null && ChkGpuAmdLog.IsEnabled) ChkGpuAmdLog.IsChecked = gpu.AmdLogDisabled;
                if (ChkGpuIntelVram != null && ChkGpuIntelVram.IsEnabled) ChkGpuIntelVram.IsChecked = gpu.IntelVramAllocated;
                if (ChkGpuIntelPower != null && ChkGpuIntelPower.IsEnabled) ChkGpuIntelPower.IsChecked = gpu.IntelPowerOptimized;


                // 3. RAM & STORAGE
                var ram = OptimizationService.GetRamDiskTweakState(_sysInfo?.RamGb ?? 16);
                // The query above passes _sysInfo.RamGb as the memory size, or 16 when _sysInfo is
                // null, so the RAM state can be read before system info is loaded.
                if (ChkRamSvcHost != null) ChkRamSvcHost.IsChecked = ram.SvcHostOptimized;
                if (ChkRamPaging != null) ChkRamPaging.IsChecked = ram.DisablePagingExecutiveOptimized;
                if (ChkRamLargeCache != null) ChkRamLargeCache.IsChecked = ram.LargeSystemCacheOptimized;
                if (ChkRamCompression != null) ChkRamCompression.IsChecked = ram.MemoryCompressionOptimized;
                // SSD power, write cache and HDD SysMain follow the same rule as the vendor GPU
                // boxes: a disabled checkbox is left untouched. The other RAM and disk checkboxes
                // are always written.
                if (ChkDiskSsdPower != null && ChkDiskSsdPower.IsEnabled) ChkDiskSsdPower.IsChecked = ram.SsdPowerStateOptimized;
                if (ChkDiskWriteCache != null && ChkDiskWriteCache.IsEnabled) ChkDiskWriteCache.IsChecked = ram.DiskWriteCacheOptimized;
                if (ChkDiskNtfs83 != null) ChkDiskNtfs83.IsChecked = ram.Ntfs83NameDisabled;
                if (ChkDiskNtfsMem != null) ChkDiskNtfsMem.IsChecked = ram.NtfsMemoryUsageOptimized;
                if (ChkDiskHddSysMain != null && ChkDiskHddSysMain.IsEnabled) ChkDiskHddSysMain.IsChecked = ram.HddSysMainDisabled;

                // 4. NETWORK TWEAKS
                var net = OptimizationService.GetNetworkTweakState();
                if (ChkNetThrottling != null) ChkNetThrottling.IsChecked = net.NetworkThrottlingDisabled;
                if (ChkNetMaxPort != null) ChkNetMaxPort.IsChecked = net.MaxUserPortOptimized;
                if (ChkNetTimedWait != null) ChkNetTimedWait.IsChecked = net.TimedWaitDelayOptimized;
                if (ChkNetNagle != null) ChkNetNagle.IsChecked = net.NagleAlgorithmDisabled;
                if (ChkNetAckFreq != null) ChkNetAckFreq.IsChecked = net.AckFrequencyOptimized;
                // The Wi-Fi and Ethernet adapter checkboxes are also gated by IsEnabled. The five
                // general network checkboxes above are written regardless.
                if (ChkNetWifiBoost != null && ChkNetWifiBoost.IsEnabled) ChkNetWifiBoost.IsChecked = net.WifiLowLatencyEnabled;
                if (ChkNetEthernetPower != null && ChkNetEthernetPower.IsEnabled) ChkNetEthernetPower.IsChecked = net.EthernetPowerSavingDisabled;
                if (ChkNetEthernetIntr != null && ChkNetEthernetIntr.IsEnabled) ChkNetEthernetIntr.IsChecked = net.EthernetInterruptModerationOptimized;


                // 5. INPUT & PERIPHERALS
                var input = OptimizationService.GetInputTweakState(_sysInfo?.CpuThreads ?? Environment.ProcessorCount);
                // The input state above is queried with _sysInfo.CpuThreads, falling back to
                // Environment.ProcessorCount when _sysInfo is null.
                if (ChkInputMouseQueue != null) ChkInputMouseQueue.IsChecked = input.MouseQueueSizeOptimized;
                if (ChkInputKbdQueue != null) ChkInputKbdQueue.IsChecked = input.KeyboardQueueSizeOptimized;
                if (ChkInputCsrss != null) ChkInputCsrss.IsChecked = input.CsrssPriorityOptimized;
                if (ChkInputUsbSleep != null) ChkInputUsbSleep.IsChecked = input.UsbPowerSleepDisabled;
                if (ChkInputDriverPri != null) ChkInputDriverPri.IsChecked = input.DriverThreadPriorityOptimized;
                if (ChkInputKeyboard != null) ChkInputKeyboard.IsChecked = input.KeyboardRepeatRateOptimized;
                if (ChkInputMouseCurve != null) ChkInputMouseCurve.IsChecked = input.MousePrecisionOptimized;
                if (ChkInputFilterKeys != null) ChkInputFilterKeys.IsChecked = input.AccessibilityFiltersDisabled;


                // 6. BCD BOOT TWEAKS
                var bcd = OptimizationService.GetBcdTweakState();
                // None of the boot checkboxes check IsEnabled; each non-null one takes the
                // reported value.
                if (ChkBcdDynamicTick != null) ChkBcdDynamicTick.IsChecked = bcd.DynamicTickDisabled;
                if (ChkBcdPlatformTick != null) ChkBcdPlatformTick.IsChecked = bcd.PlatformTickDisabled;
                if (ChkBcdHypervisor != null) ChkBcdHypervisor.IsChecked = bcd.HypervisorDisabled;
                if (ChkBcdQuietBoot != null) ChkBcdQuietBoot.IsChecked = bcd.QuietBootEnabled;
                if (ChkBcdTimeout != null) ChkBcdTimeout.IsChecked = bcd.TimeoutReduced;
                if (ChkBcdTscSync != null) ChkBcdTscSync.IsChecked = bcd.TscSyncOptimized;
                if (ChkBcdBootStatus != null) ChkBcdBootStatus.IsChecked = bcd.BootStatusIgnoreFailures;
            }
            catch
            {
                // fail silently
            }
            finally
            {
                // These run even when a query above threw. The lockout comes after the restore so
                // premium-only checkboxes end unchecked whatever the system reports. It runs while
                // _isInitializing is still true, so the lockout saves true and leaves the flag
                // raised; the next line then clears it.
                RestorePowerSavingState();
                ApplyPremiumLockoutIfFree();
                _isInitializing = false;
            }
        }

        /// <summary>
        /// Does nothing for premium users. Otherwise it forces a fixed set of premium-only
        /// checkboxes to unchecked. Unlike the restore, it does not test IsEnabled, so disabled
        /// hardware-specific boxes are cleared too.
        /// </summary>
        private void ApplyPremiumLockoutIfFree()
        {
            if (LicenseService.IsPremium)
            {
                return;
            }

            // The caller's flag value is kept here. Inside the refresh it is true, and the finally
            // block puts it back, so the refresh's own flag is not cleared early. A standalone
            // call restores false.
            bool wasInitializing = _isInitializing;
            _isInitializing = true;

            try
            {
                if (ChkCpuQuantum != null) ChkCpuQuantum.IsChecked = false;
                if (ChkCpuDistributeTimers != null) ChkCpuDistributeTimers.IsChecked = false;
                if (ChkCpuTimerCoalescing != null) ChkCpuTimerCoalescing.IsChecked = false;
                if (ChkCpuEnergyPolling != null) ChkCpuEnergyPolling.IsChecked = false;
                if (ChkCpuPackageIdle != null) ChkCpuPackageIdle.IsChecked = false;

                if (ChkGpuD3dLowLatency != null) ChkGpuD3dLowLatency.IsChecked = false;
                if (ChkGpuFseBehavior != null) ChkGpuFseBehavior.IsChecked = false;
                if (ChkGpuD3d12Pipeline != null) ChkGpuD3d12Pipeline.IsChecked = false;
                // The vendor checkboxes are cleared even when disabled, so a box the refresh
                // skipped can still change here.
                if (ChkGpuNvPstate != null) ChkGpuNvPstate.IsChecked = false;
                if (ChkGpuNvPowerSaving != null) ChkGpuNvPowerSaving.IsChecked = false;
                if (ChkGpuNvLatency != null) ChkGpuNvLatency.IsChecked = false;
                if (ChkGpuNvEnergy != null) ChkGpuNvEnergy.IsChecked = false;
                if (ChkGpuAmdUlps != null) ChkGpuAmdUlps.IsChecked = false;
                if (ChkGpuAmdThermal != null) ChkGpuAmdThermal.IsChecked = false;
                if (ChkGpuAmdDeLag != null) ChkGpuAmdDeLag.IsChecked = false;
                if (ChkGpuAmdLog != null) ChkGpuAmdLog.IsChecked = false;
                if (ChkGpuIntelVram != null) ChkGpuIntelVram.IsChecked = false;
                if (ChkGpuIntelPower != null) ChkGpuIntelPower.IsChecked = false;

                if (ChkRamPaging != null) ChkRamPaging.IsChecked = false;
                if (ChkRamLargeCache != null) ChkRamLargeCache.IsChecked = false;
                if (ChkRamCompression != null) ChkRamCompression.IsChecked = false;
                if (ChkDiskSsdPower != null) ChkDiskSsdPower.IsChecked = false;
                if (ChkDiskWriteCache != null) ChkDiskWriteCache.IsChecked = false;
                if (ChkDiskHddSysMain != null) ChkDiskHddSysMain.IsChecked = false;

                if (ChkNetNagle != null) ChkNetNagle.IsChecked = false;
                if (ChkNetAckFreq != null) ChkNetAckFreq.IsChecked = false;
                if (ChkNetWifiBoost != null) ChkNetWifiBoost.IsChecked = false;
                if (ChkNetEthernetPower != null) ChkNetEthernetPower.IsChecked = false;
                if (ChkNetEthernetIntr != null) ChkNetEthernetIntr.IsChecked = false;

                if (ChkInputCsrss != null) ChkInputCsrss.IsChecked = false;
                if (ChkInputUsbSleep != null) ChkInputUsbSleep.IsChecked = false;
                if (ChkInputDriverPri != null) ChkInputDriverPri.IsChecked = false;

                if (ChkBcdDynamicTick != null) ChkBcdDynamicTick.IsChecked = false;
                if (ChkBcdPlatformTick != null) ChkBcdPlatformTick.IsChecked = false;
                if (ChkBcdTscSync != null) ChkBcdTscSync.IsChecked = false;
                if (ChkBcdBootStatus != null) ChkBcdBootStatus.IsChecked = false;

                // ChkPowerDevice is the one checkbox cleared here that the refresh's copy steps
                // above never set.
                if (ChkPowerDevice != null) ChkPowerDevice.IsChecked = false;
            }
            finally
            {
                // Runs even if an assignment throws, so the flag always returns to the value it
                // had on entry.
                _isInitializing = wasInitializing;
            }
        }

        /// <summary>
        /// Returns true at once for premium users. Otherwise it shows a localized Yes/No prompt
        /// naming featureName and returns false whatever the answer, so a caller should stop the
        /// feature on false.
        /// </summary>
        private bool EnsurePremium(string featureName)
        {
            if (LicenseService.IsPremium)
            {
                return true;
            }

            // Only the exact value "ID" selects the Indonesian text. Any other language value,
            // including null, falls through to English, since string == handles null without
            // throwing.
            string title = LocalizationService.CurrentLanguage == "ID" ? "⭐ Fitur SYSARA Premium Terkunci" : "⭐ SYSARA Premium Feature Locked";
            string message = LocalizationService.CurrentLanguage == "ID"
                ? $"Fitur '{featureName}' adalah fitur eksklusif SYSARA Premium!\n\nApakah Anda ingin mengaktifkan license key atau membeli lisensi sekarang?"
                : $"The feature '{featureName}' is exclusive to SYSARA Premium!\n\nWould you like to enter your license key or upgrade online now?";

            if (MessageBox.Show(message, title, MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.Yes)
            {
                // Answering Yes only reveals ActivationOverlay. The method still returns false, so
                // the requested feature does not run now even if the user activates a key; the
                // user has to start it again.
                ActivationOverlay.Visibility = Visibility.Visible;
            }
            return false;
        }
    }
}
