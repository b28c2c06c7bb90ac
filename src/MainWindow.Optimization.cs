/*
 * Event handlers for the main window's optimization panel. Each handler reads checkbox states,
 * passes them to OptimizationService apply or revert calls awaited one after another, reports the
 * result in a message box worded by LocalizationService.CurrentLanguage, and refreshes the log
 * view. LicenseService.IsPremium and EnsurePremium gate the premium RAM and disk options. The
 * shared _isInitializing flag tells ChkOptimization_Changed to ignore checkbox changes that the
 * revert handler makes in code. Each apply button is disabled while its awaits run and re-enabled
 * in a finally block.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Microsoft.Win32;
using System.Security.Principal;
using System.Text.Json;
using System.Net.Http;
using System.Management;
using VelreNia.Services;

namespace VelreNia
{
    public partial class MainWindow : Window
    {
        // ---------------------------------------------------------
        // RAM & Disk Optimization Toggles
        // ---------------------------------------------------------

        private async void BtnOptApplyRamDisk_Click(object sender, RoutedEventArgs e)
        {
            // The gate fires only when a free user has ticked at least one premium option. Disk
            // checkboxes count only when enabled, the same test the apply step uses below. If
            // EnsurePremium returns false, the handler exits before the button is disabled or
            // anything is applied.
            if (!LicenseService.IsPremium && (ChkRamPaging?.IsChecked == true || ChkRamLargeCache?.IsChecked == true ||
                ChkRamCompression?.IsChecked == true || (ChkDiskSsdPower != null && ChkDiskSsdPower.IsEnabled && ChkDiskSsdPower.IsChecked == true) ||
                (ChkDiskWriteCache != null && ChkDiskWriteCache.IsEnabled && ChkDiskWriteCache.IsChecked == true) ||
                (ChkDiskHddSysMain != null && ChkDiskHddSysMain.IsEnabled && ChkDiskHddSysMain.IsChecked == true)))
            {
                if (!EnsurePremium("Selected RAM & Disk Optimizations")) return;
            }

            var btn = sender as Button;
            if (btn != null) btn.IsEnabled = false;
            try
            {
                // Falls back to 16 when system info is unavailable. The value goes to the svchost
                // split, large cache and compression calls.
                int ramGb = _sysInfo?.RamGb ?? 16;

                // These three options are applied for every user, free or premium.
                if (ChkRamSvcHost?.IsChecked == true)
                    await OptimizationService.ApplySvcHostSplitAsync(ramGb, true);

                if (ChkDiskNtfs83?.IsChecked == true)
                    await OptimizationService.ApplyNtfs83NameAsync(true);

                if (ChkDiskNtfsMem?.IsChecked == true)
                    await OptimizationService.ApplyNtfsMemoryUsageAsync(true);

                // Premium tweaks run only when IsPremium is true at this point, whatever
                // EnsurePremium returned above.
                if (LicenseService.IsPremium)
                {
                    if (ChkRamPaging?.IsChecked == true)
                        await OptimizationService.ApplyDisablePagingExecutiveAsync(true);

                    if (ChkRamLargeCache?.IsChecked == true)
                        await OptimizationService.ApplyLargeSystemCacheAsync(ramGb, true);

                    if (ChkRamCompression?.IsChecked == true)
                        await OptimizationService.ApplyMemoryCompressionAsync(ramGb, true);

                    // A disabled checkbox is skipped even if it is still checked.
                    if (ChkDiskSsdPower != null && ChkDiskSsdPower.IsEnabled && ChkDiskSsdPower.IsChecked == true)
                        await OptimizationService.ApplySsdPowerStateAsync(true);

                    if (ChkDiskWriteCache != null && ChkDiskWriteCache.IsEnabled && ChkDiskWriteCache.IsChecked == true)
                        await OptimizationService.ApplyDiskWriteCacheAsync(true);

                    if (ChkDiskHddSysMain != null && ChkDiskHddSysMain.IsEnabled && ChkDiskHddSysMain.IsChecked == true)
                        await OptimizationService.ApplyHddSysMainAsync(true);
                }

                // Reached only if every awaited call completed. An exception from any call jumps
                // to the catch, so earlier tweaks stay applied and later ones are never run.
                MessageBox.Show(LocalizationService.CurrentLanguage == "ID" ?
                    "Semua opsi RAM & Disk yang dipilih berhasil diterapkan ke sistem!" :
                    "All selected RAM & Disk optimizations applied to system successfully!", "RAM & Disk Optimization", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error applying RAM & Disk settings: " + ex.Message, "RAM & Disk Optimization", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            finally
            {
                if (btn != null) btn.IsEnabled = true;
                // Sits in finally so the log view also shows partial progress after a failure.
                RefreshLogsView();
            }
        }

        // ---------------------------------------------------------
        // Windows UAC Settings
        // ---------------------------------------------------------

        private async void BtnOptApplyUac_Click(object sender, RoutedEventArgs e)
        {
            // Uses the named button field, not sender as the RAM and disk handlers do.
            if (BtnApplyUac != null) BtnApplyUac.IsEnabled = false;
            try
            {
                bool disableUac = ChkUacDisable?.IsChecked ?? false;
                bool noBlackScreen = ChkUacNoBlackScreen?.IsChecked ?? false;

                // Both flags go to a single call. If it throws, RestoreUacState and the log
                // refresh are both skipped, because the refresh here is not in finally.
                await OptimizationService.ApplyUacAsync(disableUac, noBlackScreen);
                RestoreUacState();

                RefreshLogsView();
                MessageBox.Show(LocalizationService.CurrentLanguage == "ID" ?
                    "Pengaturan User Account Control (UAC) berhasil diterapkan! (Restart mungkin diperlukan untuk menerapkan UAC sepenuhnya)" :
                    "UAC settings applied successfully! (A restart may be required for full effect)", "SYSARA Premium", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error applying UAC settings: " + ex.Message, "SYSARA Premium", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            finally
            {
                if (BtnApplyUac != null) BtnApplyUac.IsEnabled = true;
            }
        }

        // ---------------------------------------------------------
        // Visual Effects Settings
        // ---------------------------------------------------------

        private async void BtnOptApplyVisual_Click(object sender, RoutedEventArgs e)
        {
            if (BtnApplyVisual != null) BtnApplyVisual.IsEnabled = false;
            try
            {
                bool animations = ChkVisualAnimations?.IsChecked ?? false;
                bool transparency = ChkVisualTransparency?.IsChecked ?? false;
                bool titleBar = ChkVisualTitleBar?.IsChecked ?? false;

                // Each setting is applied with its checkbox value, so an unchecked box applies
                // false instead of being skipped as in the RAM and disk handler. The three calls
                // run in order, and a failure stops the remaining ones.
                await OptimizationService.ApplyWindowsAnimationsAsync(animations);
                await OptimizationService.ApplyTransparencyAsync(transparency);
                await OptimizationService.ApplyTitleBarColorAsync(titleBar);
                RestoreVisualState();

                RefreshLogsView();
                MessageBox.Show(LocalizationService.CurrentLanguage == "ID" ?
                    "Pengaturan efek visual berhasil diterapkan!" :
                    "Visual effects settings applied successfully!", "SYSARA Premium", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error applying visual settings: " + ex.Message, "SYSARA Premium", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            finally
            {
                if (BtnApplyVisual != null) BtnApplyVisual.IsEnabled = true;
            }
        }

        private async void BtnOptRevertRamDisk_Click(object sender, RoutedEventArgs e)
        {
            var btn = sender as Button;
            if (btn != null) btn.IsEnabled = false;
            try
            {
                // Same 16 fallback as the apply handler, so the revert receives the same RAM
                // figure that was used when applying.
                int ramGb = _sysInfo?.RamGb ?? 16;
                // True only when StorageType contains "SSD" in any letter case. A null _sysInfo or
                // StorageType gives false.
                bool isSsd = _sysInfo?.StorageType?.Contains("SSD", StringComparison.OrdinalIgnoreCase) == true;

                // A single service call reverts every RAM and disk tweak, whatever the checkboxes
                // currently show.
                await OptimizationService.RevertAllRamDiskTweaksAsync(ramGb, isSsd);

                // Raised so that the Checked and Unchecked events fired by clearing the boxes
                // below return early in ChkOptimization_Changed instead of re-applying settings.
                _isInitializing = true;
                if (ChkRamSvcHost != null) ChkRamSvcHost.IsChecked = false;
                if (ChkRamPaging != null) ChkRamPaging.IsChecked = false;
                if (ChkRamLargeCache != null) ChkRamLargeCache.IsChecked = false;
                if (ChkRamCompression != null) ChkRamCompression.IsChecked = false;

                // Disabled disk checkboxes keep their current state.
                if (ChkDiskSsdPower != null && ChkDiskSsdPower.IsEnabled) ChkDiskSsdPower.IsChecked = false;
                if (ChkDiskWriteCache != null && ChkDiskWriteCache.IsEnabled) ChkDiskWriteCache.IsChecked = false;
                if (ChkDiskNtfs83 != null) ChkDiskNtfs83.IsChecked = false;
                if (ChkDiskNtfsMem != null) ChkDiskNtfsMem.IsChecked = false;
                if (ChkDiskHddSysMain != null && ChkDiskHddSysMain.IsEnabled) ChkDiskHddSysMain.IsChecked = false;
                _isInitializing = false;

                MessageBox.Show(LocalizationService.CurrentLanguage == "ID" ?
                    "Seluruh pengaturan RAM & Disk berhasil dikembalikan ke default Windows!" :
                    "All RAM & Disk settings successfully restored to Windows default!", "RAM & Disk Optimization", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error reverting RAM & Disk settings: " + ex.Message, "RAM & Disk Optimization", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            finally
            {
                if (btn != null) btn.IsEnabled = true;
                RefreshLogsView();
            }
        }

        /// <summary>
        /// Whichever checkbox raised the event, it re-applies the current pair of UAC checkbox
        /// states. Errors are logged rather than shown.
        /// </summary>
        private async void ChkOptimization_Changed(object sender, RoutedEventArgs e)
        {
            // Returns when changes are made in code, for example by the revert handler.
            if (_isInitializing) return;
            var chk = sender as CheckBox;
            if (chk == null) return;

            try
            {
                await OptimizationService.ApplyUacAsync(ChkUacDisable?.IsChecked ?? false, ChkUacNoBlackScreen?.IsChecked ?? false);
            }
            catch (Exception ex)
            {
                // The log text is fixed and does not follow the language setting.
                LoggerService.Log("[UAC NOTICE] Pengaturan UAC dilewati: " + ex.Message);
            }

            RefreshLogsView();
        }
    }
}
