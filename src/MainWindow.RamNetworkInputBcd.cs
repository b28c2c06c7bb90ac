/*
 * Handles the GPU revert button and the RAM and disk, network, input latency and boot
 * configuration panels of the main window, turning checkbox and button events into calls on
 * OptimizationService. Each of the last four panels has three parts: a shared toggle handler that
 * applies one tweak as soon as its checkbox changes, an apply-selected button that pushes the
 * checkbox states in one pass, and a revert-all button that asks the service to undo the group and
 * then clears the checkboxes. The _isInitializing flag is state shared with the rest of the
 * window. The toggle handlers ignore events while it is true, so the revert paths and premium
 * refusals raise it around programmatic IsChecked changes to keep those changes from feeding back
 * into the service. Several tweaks are gated by EnsurePremium, and the handlers call
 * RefreshLogsView after service work so the log panel shows what the service recorded.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Threading;
using System.Net.Http;
using System.Text.Json;
using VelreNia.Services;
using Microsoft.Win32;

namespace VelreNia;

public partial class MainWindow
{
    /// <summary>
    /// Reverts the GPU tweaks through the service, then clears all sixteen GPU checkboxes,
    /// including the NVIDIA, AMD and Intel ones whatever vendor was detected, so the UI shows a
    /// fully reverted state.
    /// </summary>
    private async void BtnRevertAllGpu_Click(object sender, RoutedEventArgs e)
    {
        // Disabling the button for the length of the await stops a second click from starting an
        // overlapping revert; the finally block turns it back on whether the revert succeeds or
        // throws.
        if (sender is System.Windows.Controls.Button btn) btn.IsEnabled = false;
        try
        {

            // When hardware info has not been loaded, _sysInfo is null and the vendor falls back
            // to "NVIDIA", so the service is asked to revert the NVIDIA set.
            await OptimizationService.RevertAllGpuTweaksAsync(_sysInfo?.GpuVendor ?? "NVIDIA");

            // Raised while the checkboxes are cleared so a toggle handler that sees these changes
            // returns at once instead of calling the service again for each tweak; it is lowered
            // straight after the last box.
            _isInitializing = true;
            // Each control is null-checked, so a checkbox field that is null is skipped and the
            // rest are still cleared.
            if (ChkGpuHags != null) ChkGpuHags.IsChecked = false;
            if (ChkGpuGameMode != null) ChkGpuGameMode.IsChecked = false;
            if (ChkGpuGameDvr != null) ChkGpuGameDvr.IsChecked = false;
            if (ChkGpuD3dLowLatency != null) ChkGpuD3dLowLatency.IsChecked = false;
            if (ChkGpuFseBehavior != null) ChkGpuFseBehavior.IsChecked = false;
            if (ChkGpuD3d12Pipeline != null) ChkGpuD3d12Pipeline.IsChecked = false;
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
            _isInitializing = false;

            // The message language comes from comparing CurrentLanguage with "ID"; any other value
            // gets the English text, the same rule every message in these handlers uses.
            System.Windows.MessageBox.Show(
                LocalizationService.CurrentLanguage == "ID" ? "Seluruh pengaturan GPU berhasil dikembalikan ke default Windows!" : "All GPU settings successfully restored to Windows default!",
                "GPU Optimization",
                MessageBoxButton.OK,
                MessageBoxImage.Information);
        }
        finally
        {
            // Runs on both success and failure, so the button never stays disabled and the log
            // view shows whatever the service recorded before any exception.
            if (sender is System.Windows.Controls.Button btnFin) btnFin.IsEnabled = true;
            RefreshLogsView();
        }
    }
    /// <summary>
    /// Shared handler for every RAM and disk checkbox: it finds the sender by reference comparison
    /// against each field and applies only that one tweak with the new checked state. Events raised
    /// while _isInitializing is true, or from a sender that is not a CheckBox, are ignored.
    /// </summary>
    private async void RamDiskToggle_Changed(object sender, RoutedEventArgs e)
    {
        if (!_isInitializing && sender is System.Windows.Controls.CheckBox chk)
        {
            // A null IsChecked, the indeterminate state, counts as off, so the service is told to
            // disable the tweak.
            bool enabled = chk.IsChecked ?? false;
            // Falls back to 16 GB when hardware info is missing. The svchost split, large system
            // cache and memory compression calls receive this value: a machine reporting 32 passes
            // 32, and an unloaded one passes 16.
            int ramGb = _sysInfo?.RamGb ?? 16;

            // Reference equality with the named fields picks the branch, so a checkbox that
            // matches none of them runs no service call and only refreshes the log view.
            if (chk == ChkRamSvcHost)
            {
                await OptimizationService.ApplySvcHostSplitAsync(ramGb, enabled);
            }
            else if (chk == ChkRamPaging)
            {
                // Only turning a premium tweak on is gated; turning it off always reaches the
                // service, so a user without premium can still undo it. On refusal the box is
                // unchecked under _isInitializing so this handler does not re-enter, and the
                // method returns before RefreshLogsView because nothing was applied.
                if (enabled && !EnsurePremium("Disable Paging Executive"))
                {
                    _isInitializing = true;
                    chk.IsChecked = false;
                    _isInitializing = false;
                    return;
                }
                await OptimizationService.ApplyDisablePagingExecutiveAsync(enabled);
            }
            else if (chk == ChkRamLargeCache)
            {
                if (enabled && !EnsurePremium("Large System Cache"))
                {
                    _isInitializing = true;
                    chk.IsChecked = false;
                    _isInitializing = false;
                    return;
                }
                await OptimizationService.ApplyLargeSystemCacheAsync(ramGb, enabled);
            }
            else if (chk == ChkRamCompression)
            {
                if (enabled && !EnsurePremium("Memory Compression Tuning"))
                {
                    _isInitializing = true;
                    chk.IsChecked = false;
                    _isInitializing = false;
                    return;
                }
                await OptimizationService.ApplyMemoryCompressionAsync(ramGb, enabled);
            }
            else if (chk == ChkDiskSsdPower)
            {
                if (enabled && !EnsurePremium("SSD Low-Latency Power State"))
                {
                    _isInitializing = true;
                    chk.IsChecked = false;
                    _isInitializing = false;
                    return;
                }
                await OptimizationService.ApplySsdPowerStateAsync(enabled);
            }
            else if (chk == ChkDiskWriteCache)
            {
                if (enabled && !EnsurePremium("Disk Device Write-Cache"))
                {
                    _isInitializing = true;
                    chk.IsChecked = false;
                    _isInitializing = false;
                    return;
                }
                await OptimizationService.ApplyDiskWriteCacheAsync(enabled);
            }
            else if (chk == ChkDiskNtfs83)
            {
                // The two NTFS options have no premium check and go to the service directly in
                // either direction.
                await OptimizationService.ApplyNtfs83NameAsync(enabled);
            }
            else if (chk == ChkDiskNtfsMem)
            {
                await OptimizationService.ApplyNtfsMemoryUsageAsync(enabled);
            }
            else if (chk == ChkDiskHddSysMain)
            {
                if (enabled && !EnsurePremium("HDD SysMain Anti-Spike Tuning"))
                {
                    _isInitializing = true;
                    chk.IsChecked = false;
                    _isInitializing = false;
                    return;
                }
                await OptimizationService.ApplyHddSysMainAsync(enabled);
            }
            // Runs after whichever branch matched, so the log panel picks up the entry the service
            // wrote for this toggle.
            RefreshLogsView();
        }
    }

    /// <summary>
    /// Applies the whole RAM and disk panel in one pass. The six non-premium tweaks are sent with
    /// their current state, on or off, in a fixed order, while the premium storage tweaks are sent
    /// only when checked, allowed, and suited to the primary drive type.
    /// </summary>
    private async void BtnApplySelectedRamDisk_Click(object sender, RoutedEventArgs e)
    {
        if (sender is System.Windows.Controls.Button btn) btn.IsEnabled = false;
        try
        {
            // Same 16 GB fallback as the toggle handler, so both paths pass the same RAM size to
            // the service.
            int ramGb = _sysInfo?.RamGb ?? 16;

            // A null checkbox is treated as unchecked, which passes false and tells the service to
            // disable that tweak.
            await OptimizationService.ApplySvcHostSplitAsync(ramGb, ChkRamSvcHost?.IsChecked ?? false);
            await OptimizationService.ApplyDisablePagingExecutiveAsync(ChkRamPaging?.IsChecked ?? false);
            await OptimizationService.ApplyLargeSystemCacheAsync(ramGb, ChkRamLargeCache?.IsChecked ?? false);
            await OptimizationService.ApplyMemoryCompressionAsync(ramGb, ChkRamCompression?.IsChecked ?? false);
            await OptimizationService.ApplyNtfs83NameAsync(ChkDiskNtfs83?.IsChecked ?? false);
            await OptimizationService.ApplyNtfsMemoryUsageAsync(ChkDiskNtfsMem?.IsChecked ?? false);

            // The primary drive type picks which storage tweaks this pass applies. SSD power state
            // applies only when the primary is not an HDD; write cache and SysMain apply only when
            // it is. With no hardware info the drive counts as non-HDD.
            bool hdd = _sysInfo?.IsHddPrimary ?? false;
            if (!hdd && ChkDiskSsdPower?.IsChecked == true)
            {
                // When premium is refused the checkbox is cleared to show the tweak was not
                // applied. An unchecked premium box produces no call at all, so this pass only
                // ever sends true for the premium tweaks.
                if (!EnsurePremium("SSD Low-Latency Power State")) ChkDiskSsdPower.IsChecked = false;
                else await OptimizationService.ApplySsdPowerStateAsync(true);
            }
            // On an HDD primary both premium checks run independently, so refusing one does not
            // stop the other from being evaluated.
            if (hdd)
            {
                if (ChkDiskWriteCache?.IsChecked == true)
                {
                    if (!EnsurePremium("Disk Device Write-Cache")) ChkDiskWriteCache.IsChecked = false;
                    else await OptimizationService.ApplyDiskWriteCacheAsync(true);
                }
                if (ChkDiskHddSysMain?.IsChecked == true)
                {
                    if (!EnsurePremium("HDD SysMain Anti-Spike Tuning")) ChkDiskHddSysMain.IsChecked = false;
                    else await OptimizationService.ApplyHddSysMainAsync(true);
                }
            }

            RefreshLogsView();
            // The toast and success sound follow only when every awaited call finished without
            // throwing; an exception skips them and goes to the catch below.
            ToastManager.Show(LocalizationService.CurrentLanguage == "ID" ? "Pengaturan RAM & Disk berhasil diterapkan!" : "RAM & Disk settings applied successfully!", ToastType.Success);
            SfxManager.PlaySuccess();
        }
        catch (Exception ex)
        {
            // Any step's failure is reported with the exception message. Steps that ran before the
            // failure are not rolled back, and the log view is not refreshed on this path.
            System.Windows.MessageBox.Show("Error applying RAM & Disk settings: " + ex.Message, "RAM & Disk Optimization", MessageBoxButton.OK, MessageBoxImage.Warning);
        }
        finally
        {
            if (sender is System.Windows.Controls.Button btnFin) btnFin.IsEnabled = true;
        }
    }

    /// <summary>
    /// Asks the service to undo all storage tweaks, passing RAM size and drive type (16 GB and
    /// non-HDD when hardware info is missing), then clears all nine RAM and disk checkboxes under
    /// _isInitializing.
    /// </summary>
    private async void BtnRevertAllRamDisk_Click(object sender, RoutedEventArgs e)
    {
        if (sender is System.Windows.Controls.Button btn) btn.IsEnabled = false;
        try
        {
            // The service call comes first, so if it throws, control jumps to the catch and the
            // checkboxes keep their current state.
            await OptimizationService.RevertAllStorageTweaksAsync(_sysInfo?.RamGb ?? 16, _sysInfo?.IsHddPrimary ?? false);

            // Uncheck UI
            _isInitializing = true;
            if (ChkRamSvcHost != null) ChkRamSvcHost.IsChecked = false;
            if (ChkRamPaging != null) ChkRamPaging.IsChecked = false;
            if (ChkRamLargeCache != null) ChkRamLargeCache.IsChecked = false;
            if (ChkRamCompression != null) ChkRamCompression.IsChecked = false;
            if (ChkDiskSsdPower != null) ChkDiskSsdPower.IsChecked = false;
            if (ChkDiskWriteCache != null) ChkDiskWriteCache.IsChecked = false;
            if (ChkDiskNtfs83 != null) ChkDiskNtfs83.IsChecked = false;
            if (ChkDiskNtfsMem != null) ChkDiskNtfsMem.IsChecked = false;
            if (ChkDiskHddSysMain != null) ChkDiskHddSysMain.IsChecked = false;
            _isInitializing = false;

            RefreshLogsView();
            ToastManager.Show(LocalizationService.CurrentLanguage == "ID" ? "Seluruh pengaturan RAM & Disk berhasil dikembalikan ke default Windows!" : "All RAM & Disk settings successfully restored to Windows default!", ToastType.Success);
        }
        catch (Exception ex)
        {
            // Failures are reported with the exception message; the finally still re-enables the
            // button.
            System.Windows.MessageBox.Show("Error reverting RAM & Disk settings: " + ex.Message, "RAM & Disk Optimization", MessageBoxButton.OK, MessageBoxImage.Warning);
        }
        finally
        {
            if (sender is System.Windows.Controls.Button btnFin) btnFin.IsEnabled = true;
        }
    }

    /// <summary>
    /// Network counterpart of the RAM and disk handler: one tweak per checkbox, matched by
    /// reference. Throttling, max user port and timed-wait delay apply freely, and the other five
    /// need premium to turn on.
    /// </summary>
    private async void NetworkToggle_Changed(object sender, RoutedEventArgs e)
    {
        if (!_isInitializing && sender is System.Windows.Controls.CheckBox chk)
        {
            // An indeterminate checkbox counts as off here as well.
            bool enabled = chk.IsChecked ?? false;

            if (chk == ChkNetThrottling)
            {
                await OptimizationService.ApplyNetworkThrottlingAsync(enabled);
            }
            else if (chk == ChkNetMaxPort)
            {
                await OptimizationService.ApplyMaxUserPortAsync(enabled);
            }
            else if (chk == ChkNetTimedWait)
            {
                await OptimizationService.ApplyTimedWaitDelayAsync(enabled);
            }
            else if (chk == ChkNetNagle)
            {
                // Same refusal pattern as the other panels: the box is reset under _isInitializing
                // and the method returns without touching the service or the log view.
                if (enabled && !EnsurePremium("Disable Nagle Algorithm"))
                {
                    _isInitializing = true;
                    chk.IsChecked = false;
                    _isInitializing = false;
                    return;
                }
                await OptimizationService.ApplyNagleAlgorithmAsync(enabled);
            }
            else if (chk == ChkNetAckFreq)
            {
                if (enabled && !EnsurePremium("TCP Acknowledgment Frequency Tuning"))
                {
                    _isInitializing = true;
                    chk.IsChecked = false;
                    _isInitializing = false;
                    return;
                }
                await OptimizationService.ApplyAckFrequencyAsync(enabled);
            }
            else if (chk == ChkNetWifiBoost)
            {
                if (enabled && !EnsurePremium("Wi-Fi Low-Latency Tuning"))
                {
                    _isInitializing = true;
                    chk.IsChecked = false;
                    _isInitializing = false;
                    return;
                }
                await OptimizationService.ApplyWifiOptimizationAsync(enabled);
            }
            else if (chk == ChkNetEthernetPower)
            {
                if (enabled && !EnsurePremium("Ethernet Green Power Saving Bypass"))
                {
                    _isInitializing = true;
                    chk.IsChecked = false;
                    _isInitializing = false;
                    return;
                }
                await OptimizationService.ApplyEthernetPowerSavingAsync(enabled);
            }
            else if (chk == ChkNetEthernetIntr)
            {
                if (enabled && !EnsurePremium("Ethernet Interrupt Moderation Tuning"))
                {
                    _isInitializing = true;
                    chk.IsChecked = false;
                    _isInitializing = false;
                    return;
                }
                await OptimizationService.ApplyEthernetInterruptModerationAsync(enabled);
            }
            // Reached after any matched or unmatched branch except a premium refusal.
            RefreshLogsView();
        }
    }

    /// <summary>
    /// Throttling, max user port and timed-wait delay are sent with their current state. The five
    /// premium tweaks are sent only when checked and allowed, so unchecking one of them and
    /// pressing this button makes no service call for it.
    /// </summary>
    private async void BtnApplySelectedNet_Click(object sender, RoutedEventArgs e)
    {
        if (sender is System.Windows.Controls.Button btn) btn.IsEnabled = false;
        try
        {

            await OptimizationService.ApplyNetworkThrottlingAsync(ChkNetThrottling?.IsChecked ?? false);
            await OptimizationService.ApplyMaxUserPortAsync(ChkNetMaxPort?.IsChecked ?? false);
            await OptimizationService.ApplyTimedWaitDelayAsync(ChkNetTimedWait?.IsChecked ?? false);

            // Refusal clears the checkbox so the panel shows the tweak was not applied.
            if (ChkNetNagle?.IsChecked == true)
            {
                if (!EnsurePremium("Disable Nagle Algorithm")) ChkNetNagle.IsChecked = false;
                else await OptimizationService.ApplyNagleAlgorithmAsync(true);
            }
            if (ChkNetAckFreq?.IsChecked == true)
            {
                if (!EnsurePremium("TCP Acknowledgment Frequency Tuning")) ChkNetAckFreq.IsChecked = false;
                else await OptimizationService.ApplyAckFrequencyAsync(true);
            }
            if (ChkNetWifiBoost?.IsChecked == true)
            {
                if (!EnsurePremium("Wi-Fi Low-Latency Tuning")) ChkNetWifiBoost.IsChecked = false;
                else await OptimizationService.ApplyWifiOptimizationAsync(true);
            }
            if (ChkNetEthernetPower?.IsChecked == true)
            {
                if (!EnsurePremium("Ethernet Power Saving Tuning")) ChkNetEthernetPower.IsChecked = false;
                else await OptimizationService.ApplyEthernetPowerSavingAsync(true);
            }
            if (ChkNetEthernetIntr?.IsChecked == true)
            {
                if (!EnsurePremium("Ethernet Interrupt Moderation Tuning")) ChkNetEthernetIntr.IsChecked = false;
                else await OptimizationService.ApplyEthernetInterruptModerationAsync(true);
            }

            // Reached only if every await succeeded. With no catch here, a failure skips the toast
            // and sound and leaves this async void handler once the finally has re-enabled the
            // button.
            RefreshLogsView();
            ToastManager.Show(LocalizationService.CurrentLanguage == "ID" ? "Pengaturan Jaringan berhasil diterapkan!" : "Network settings applied successfully!", ToastType.Success);
            SfxManager.PlaySuccess();
        }
        finally
        {
            if (sender is System.Windows.Controls.Button btnFin) btnFin.IsEnabled = true;
        }
    }
    /// <summary>
    /// Reads the current adapter state first so the service learns whether Wi-Fi and Ethernet
    /// connections are active when it reverts the network tweaks.
    /// </summary>
    private async void BtnRevertAllNet_Click(object sender, RoutedEventArgs e)
    {
        if (sender is System.Windows.Controls.Button btn) btn.IsEnabled = false;
        try
        {
            var netInfo = HardwareService.GetNetworkConnectionInfo();
            await OptimizationService.RevertAllNetworkTweaksAsync(netInfo.IsWifiActive, netInfo.IsEthernetActive);

            _isInitializing = true;
            // The five adapter-independent checkboxes are cleared unconditionally once they exist.
            if (ChkNetThrottling != null) ChkNetThrottling.IsChecked = false;
            if (ChkNetMaxPort != null) ChkNetMaxPort.IsChecked = false;
            if (ChkNetTimedWait != null) ChkNetTimedWait.IsChecked = false;
            if (ChkNetNagle != null) ChkNetNagle.IsChecked = false;
            if (ChkNetAckFreq != null) ChkNetAckFreq.IsChecked = false;
            
            // The Wi-Fi and Ethernet checkboxes are cleared only when enabled; a disabled one
            // keeps whatever IsChecked value it had.
            if (ChkNetWifiBoost != null && ChkNetWifiBoost.IsEnabled) ChkNetWifiBoost.IsChecked = false;
            if (ChkNetEthernetPower != null && ChkNetEthernetPower.IsEnabled) ChkNetEthernetPower.IsChecked = false;
            if (ChkNetEthernetIntr != null && ChkNetEthernetIntr.IsEnabled) ChkNetEthernetIntr.IsChecked = false;
            
            _isInitializing = false;

            System.Windows.MessageBox.Show(
                LocalizationService.CurrentLanguage == "ID"
                    ? "Seluruh pengaturan Jaringan berhasil dikembalikan ke default Windows!"
                    : "All Network settings successfully restored to Windows default!",
                "Network Optimization",
                MessageBoxButton.OK,
                MessageBoxImage.Information);
        }
        finally
        {
            if (sender is System.Windows.Controls.Button btnFin) btnFin.IsEnabled = true;
            RefreshLogsView();
        }
    }

    /// <summary>
    /// Input latency handler: the mouse and keyboard queue sizes take the CPU thread count, and the
    /// remaining tweaks take only the on or off state.
    /// </summary>
    private async void InputToggle_Changed(object sender, RoutedEventArgs e)
    {
        if (!_isInitializing && sender is System.Windows.Controls.CheckBox chk)
        {
            bool enabled = chk.IsChecked ?? false;
            // Falls back to Environment.ProcessorCount when hardware info is missing. On a machine
            // with 8 logical processors and no _sysInfo, 8 is passed to both queue-size calls.
            int cpuThreads = _sysInfo?.CpuThreads ?? System.Environment.ProcessorCount;

            if (chk == ChkInputMouseQueue)
            {
                await OptimizationService.ApplyMouseQueueSizeAsync(cpuThreads, enabled);
            }
            else if (chk == ChkInputKbdQueue)
            {
                await OptimizationService.ApplyKeyboardQueueSizeAsync(cpuThreads, enabled);
            }
            else if (chk == ChkInputKeyboard)
            {
                // Keyboard repeat, mouse precision and filter keys go to the service directly in
                // either direction in this handler.
                await OptimizationService.ApplyKeyboardRepeatRateAsync(enabled);
            }
            else if (chk == ChkInputMouseCurve)
            {
                await OptimizationService.ApplyMousePrecisionAsync(enabled);
            }
            else if (chk == ChkInputFilterKeys)
            {
                await OptimizationService.ApplyAccessibilityFiltersAsync(enabled);
            }
            else if (chk == ChkInputCsrss)
            {
                // CSRSS priority, USB sleep and driver thread priority need premium to turn on; a
                // refusal resets the box under _isInitializing and returns without a log refresh.
                if (enabled && !EnsurePremium("Windows CSRSS Subsystem High Priority"))
                {
                    _isInitializing = true;
                    chk.IsChecked = false;
                    _isInitializing = false;
                    return;
                }
                await OptimizationService.ApplyCsrssPriorityAsync(enabled);
            }
            else if (chk == ChkInputUsbSleep)
            {
                if (enabled && !EnsurePremium("USB Controller Power Sleep Bypass"))
                {
                    _isInitializing = true;
                    chk.IsChecked = false;
                    _isInitializing = false;
                    return;
                }
                await OptimizationService.ApplyUsbPowerSleepAsync(enabled);
            }
            else if (chk == ChkInputDriverPri)
            {
                if (enabled && !EnsurePremium("Realtime Driver Thread Priorities"))
                {
                    _isInitializing = true;
                    chk.IsChecked = false;
                    _isInitializing = false;
                    return;
                }
                await OptimizationService.ApplyDriverThreadPriorityAsync(enabled);
            }

            // Refreshes the log view after any branch that reached the service.
            RefreshLogsView();
        }
    }

    /// <summary>
    /// Only the two queue-size tweaks are sent with their on or off state. The other six are sent
    /// only when checked and premium is allowed, and an unchecked one makes no service call.
    /// </summary>
    private async void BtnApplySelectedInput_Click(object sender, RoutedEventArgs e)
    {
        if (sender is System.Windows.Controls.Button btn) btn.IsEnabled = false;
        try
        {
            // Same thread-count fallback as the toggle handler, so both paths size the queues
            // alike.
            int cpuThreads = _sysInfo?.CpuThreads ?? System.Environment.ProcessorCount;

            await OptimizationService.ApplyMouseQueueSizeAsync(cpuThreads, ChkInputMouseQueue?.IsChecked ?? false);
            await OptimizationService.ApplyKeyboardQueueSizeAsync(cpuThreads, ChkInputKbdQueue?.IsChecked ?? false);

            if (ChkInputKeyboard?.IsChecked == true)
            {
                if (!EnsurePremium("Keyboard Zero-Delay Repeat")) ChkInputKeyboard.IsChecked = false;
                else await OptimizationService.ApplyKeyboardRepeatRateAsync(true);
            }
            if (ChkInputMouseCurve?.IsChecked == true)
            {
                if (!EnsurePremium("Mouse Acceleration Removal")) ChkInputMouseCurve.IsChecked = false;
                else await OptimizationService.ApplyMousePrecisionAsync(true);
            }
            if (ChkInputFilterKeys?.IsChecked == true)
            {
                if (!EnsurePremium("Accessibility Filter Keys Bypass")) ChkInputFilterKeys.IsChecked = false;
                else await OptimizationService.ApplyAccessibilityFiltersAsync(true);
            }
            if (ChkInputCsrss?.IsChecked == true)
            {
                if (!EnsurePremium("Windows CSRSS High Priority")) ChkInputCsrss.IsChecked = false;
                else await OptimizationService.ApplyCsrssPriorityAsync(true);
            }
            if (ChkInputUsbSleep?.IsChecked == true)
            {
                if (!EnsurePremium("USB Power Sleep Bypass")) ChkInputUsbSleep.IsChecked = false;
                else await OptimizationService.ApplyUsbPowerSleepAsync(true);
            }
            if (ChkInputDriverPri?.IsChecked == true)
            {
                if (!EnsurePremium("Realtime Driver Thread Priorities")) ChkInputDriverPri.IsChecked = false;
                else await OptimizationService.ApplyDriverThreadPriorityAsync(true);
            }
            // Refresh, toast and sound run only when no await threw; there is no catch, so a
            // failure goes straight to the finally.
            RefreshLogsView();
            ToastManager.Show(LocalizationService.CurrentLanguage == "ID" ? "Pengaturan Input Latency berhasil diterapkan!" : "Input Latency settings applied successfully!", ToastType.Success);
            SfxManager.PlaySuccess();
        }
        finally
        {
            if (sender is System.Windows.Controls.Button btnFin) btnFin.IsEnabled = true;
        }
    }

    /// <summary>
    /// Reverts input tweaks with the same thread-count fallback the apply paths use, then clears
    /// all eight input checkboxes under _isInitializing.
    /// </summary>
    private async void BtnRevertAllInput_Click(object sender, RoutedEventArgs e)
    {
        if (sender is System.Windows.Controls.Button btn) btn.IsEnabled = false;
        try
        {
            // A thrown exception here skips the checkbox clearing and the message, but the finally
            // still re-enables the button and refreshes the log.
            await OptimizationService.RevertAllInputTweaksAsync(_sysInfo?.CpuThreads ?? System.Environment.ProcessorCount);

            _isInitializing = true;
            if (ChkInputMouseQueue != null) ChkInputMouseQueue.IsChecked = false;
            if (ChkInputKbdQueue != null) ChkInputKbdQueue.IsChecked = false;
            if (ChkInputCsrss != null) ChkInputCsrss.IsChecked = false;
            if (ChkInputUsbSleep != null) ChkInputUsbSleep.IsChecked = false;
            if (ChkInputDriverPri != null) ChkInputDriverPri.IsChecked = false;
            if (ChkInputKeyboard != null) ChkInputKeyboard.IsChecked = false;
            if (ChkInputMouseCurve != null) ChkInputMouseCurve.IsChecked = false;
            if (ChkInputFilterKeys != null) ChkInputFilterKeys.IsChecked = false;
            _isInitializing = false;

            System.Windows.MessageBox.Show(
                LocalizationService.CurrentLanguage == "ID"
                    ? "Seluruh pengaturan Input Latency berhasil dikembalikan ke default Windows!"
                    : "All Input Latency settings successfully restored to Windows default!",
                "Input Latency Optimization",
                MessageBoxButton.OK,
                MessageBoxImage.Information);
        }
        finally
        {
            // Runs on both outcomes, so the button is usable again and the log view is current.
            if (sender is System.Windows.Controls.Button btnFin) btnFin.IsEnabled = true;
            RefreshLogsView();
        }
    }
    
    /// <summary>
    /// Boot configuration handler: hypervisor launch type, quiet boot and boot timeout apply
    /// freely, while dynamic tick, platform tick, TSC sync and boot status policy need premium to
    /// turn on.
    /// </summary>
    private async void BcdToggle_Changed(object sender, RoutedEventArgs e)
    {
        if (!_isInitializing && sender is System.Windows.Controls.CheckBox chk)
        {
            // Indeterminate counts as off, which asks the service to disable the setting.
            bool enabled = chk.IsChecked ?? false;

            if (chk == ChkBcdHypervisor)
            {
                await OptimizationService.ApplyHypervisorLaunchTypeAsync(enabled);
            }
            else if (chk == ChkBcdQuietBoot)
            {
                await OptimizationService.ApplyQuietBootAsync(enabled);
            }
            else if (chk == ChkBcdTimeout)
            {
                await OptimizationService.ApplyBootTimeoutAsync(enabled);
            }
            else if (chk == ChkBcdDynamicTick)
            {
                // On refusal the box is reset under _isInitializing, and the early return skips
                // RefreshLogsView because no boot setting changed.
                if (enabled && !EnsurePremium("Disable Dynamic Tick Rate"))
                {
                    _isInitializing = true;
                    chk.IsChecked = false;
                    _isInitializing = false;
                    return;
                }
                await OptimizationService.ApplyDynamicTickAsync(enabled);
            }
            else if (chk == ChkBcdPlatformTick)
            {
                if (enabled && !EnsurePremium("Disable Platform Clock Tick"))
                {
                    _isInitializing = true;
                    chk.IsChecked = false;
                    _isInitializing = false;
                    return;
                }
                await OptimizationService.ApplyPlatformTickAsync(enabled);
            }
            else if (chk == ChkBcdTscSync)
            {
                if (enabled && !EnsurePremium("Enhanced Hardware TSC Synchronization"))
                {
                    _isInitializing = true;
                    chk.IsChecked = false;
                    _isInitializing = false;
                    return;
                }
                await OptimizationService.ApplyTscSyncPolicyAsync(enabled);
            }
            else if (chk == ChkBcdBootStatus)
            {
                if (enabled && !EnsurePremium("Bypass Boot Failure Delays"))
                {
                    _isInitializing = true;
                    chk.IsChecked = false;
                    _isInitializing = false;
                    return;
                }
                await OptimizationService.ApplyBootStatusPolicyAsync(enabled);
            }
            // Refreshes the log view after the matching setting was sent to the service.
            RefreshLogsView();
        }
    }

    /// <summary>
    /// Sends the first five settings with their current state, on or off, in the listed order, then
    /// TSC sync and boot status policy only when checked and allowed.
    /// </summary>
    private async void BtnApplySelectedBcd_Click(object sender, RoutedEventArgs e)
    {
        if (sender is System.Windows.Controls.Button btn) btn.IsEnabled = false;
        try
        {

            // A null checkbox passes false, which asks the service to disable that setting.
            await OptimizationService.ApplyDynamicTickAsync(ChkBcdDynamicTick?.IsChecked ?? false);
            await OptimizationService.ApplyPlatformTickAsync(ChkBcdPlatformTick?.IsChecked ?? false);
            await OptimizationService.ApplyHypervisorLaunchTypeAsync(ChkBcdHypervisor?.IsChecked ?? false);
            await OptimizationService.ApplyQuietBootAsync(ChkBcdQuietBoot?.IsChecked ?? false);
            await OptimizationService.ApplyBootTimeoutAsync(ChkBcdTimeout?.IsChecked ?? false);

            // Refusal clears the checkbox. An unchecked box here makes no service call, so this
            // pass never disables these two settings.
            if (ChkBcdTscSync?.IsChecked == true)
            {
                if (!EnsurePremium("TSC Synchronization Policy")) ChkBcdTscSync.IsChecked = false;
                else await OptimizationService.ApplyTscSyncPolicyAsync(true);
            }
            if (ChkBcdBootStatus?.IsChecked == true)
            {
                if (!EnsurePremium("Boot Failure Delay Bypass")) ChkBcdBootStatus.IsChecked = false;
                else await OptimizationService.ApplyBootStatusPolicyAsync(true);
            }

            // Reached only when all awaits succeeded; otherwise the finally re-enables the button
            // and the exception leaves the handler.
            RefreshLogsView();
            ToastManager.Show(LocalizationService.CurrentLanguage == "ID" ? "Pengaturan BCDEdit berhasil diterapkan!" : "BCDEdit settings applied successfully!", ToastType.Success);
            SfxManager.PlaySuccess();
        }
        finally
        {
            if (sender is System.Windows.Controls.Button btnFin) btnFin.IsEnabled = true;
        }
    }

    /// <summary>
    /// Reverts every boot setting through a service call that takes no hardware arguments, then
    /// clears all seven boot checkboxes under _isInitializing.
    /// </summary>
    private async void BtnRevertAllBcd_Click(object sender, RoutedEventArgs e)
    {
        if (sender is System.Windows.Controls.Button btn) btn.IsEnabled = false;
        try
        {
            // If this throws, the checkboxes and message are skipped, and the finally still
            // re-enables the button and refreshes the log.
            await OptimizationService.RevertAllBcdTweaksAsync();

            _isInitializing = true;
            if (ChkBcdDynamicTick != null) ChkBcdDynamicTick.IsChecked = false;
            if (ChkBcdPlatformTick != null) ChkBcdPlatformTick.IsChecked = false;
            if (ChkBcdHypervisor != null) ChkBcdHypervisor.IsChecked = false;
            if (ChkBcdQuietBoot != null) ChkBcdQuietBoot.IsChecked = false;
            if (ChkBcdTimeout != null) ChkBcdTimeout.IsChecked = false;
            if (ChkBcdTscSync != null) ChkBcdTscSync.IsChecked = false;
            if (ChkBcdBootStatus != null) ChkBcdBootStatus.IsChecked = false;
            _isInitializing = false;

            System.Windows.MessageBox.Show(
                LocalizationService.CurrentLanguage == "ID"
                    ? "Seluruh pengaturan BCDEdit berhasil dikembalikan ke default Windows!"
                    : "All BCDEdit settings successfully restored to Windows default!",
                "BCDEdit Optimization",
                MessageBoxButton.OK,
                MessageBoxImage.Information);
        }
        finally
        {
            if (sender is System.Windows.Controls.Button btnFin) btnFin.IsEnabled = true;
            RefreshLogsView();
        }
    }

    /// <summary>
    /// Refreshes the log view before opening the modal dialog so the log already shows the attempt
    /// while the box waits for the user. On failure the text suggests running as Administrator, and
    /// featureName is placed into both the Indonesian and English wording.
    /// </summary>
    private void ShowResultMessage(string featureName, bool isSuccess)
    {
        RefreshLogsView();
        if (isSuccess)
        {
            System.Windows.MessageBox.Show(
                LocalizationService.CurrentLanguage == "ID" ? $"{featureName} berhasil diterapkan ke sistem!" : $"{featureName} applied to system successfully!",
                "SYSARA Premium", 
                MessageBoxButton.OK, 
                MessageBoxImage.Information
            );
        }
        else
        {
            System.Windows.MessageBox.Show(
                LocalizationService.CurrentLanguage == "ID" ? $"Gagal menerapkan {featureName}. Pastikan aplikasi dijalankan sebagai Administrator." : $"Failed to apply {featureName}. Ensure the app is run as Administrator.", 
                "SYSARA Premium", 
                MessageBoxButton.OK, 
                MessageBoxImage.Warning
            );
        }
    }

    /// <summary>
    /// Checks all nine cleanup options directly. It only sets UI state and starts no cleanup.
    /// </summary>
    private void BtnSelectAllClean_Click(object sender, RoutedEventArgs e)
    {
        ChkUserTemp.IsChecked = true;
        ChkWinTemp.IsChecked = true;
        ChkWinLogs.IsChecked = true;
        ChkThumbCache.IsChecked = true;
        ChkRecycle.IsChecked = true;
        ChkPrefetch.IsChecked = true;
        ChkWinUpdate.IsChecked = true;
        ChkDns.IsChecked = true;
        ChkSsdTrim.IsChecked = true;
    }

    /// <summary>
    /// Clears the same nine cleanup options that select-all checks, again changing only UI state.
    /// </summary>
    private void BtnDeselectAllClean_Click(object sender, RoutedEventArgs e)
    {
        ChkUserTemp.IsChecked = false;
        ChkWinTemp.IsChecked = false;
        ChkWinLogs.IsChecked = false;
        ChkThumbCache.IsChecked = false;
        ChkRecycle.IsChecked = false;
        ChkPrefetch.IsChecked = false;
        ChkWinUpdate.IsChecked = false;
        ChkDns.IsChecked = false;
        ChkSsdTrim.IsChecked = false;
    }

}
