using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using VelreNia.Services;

namespace VelreNia
{
    public partial class MainWindow : Window
    {
        // ---------------------------------------------------------
        // Deep Cleaner
        // ---------------------------------------------------------

        private async void BtnRunClean_Click(object sender, RoutedEventArgs e)
        {
            bool[] selected = new[] { ChkUserTemp, ChkWinTemp, ChkWinLogs, ChkThumbCache, ChkRecycle, ChkPrefetch, ChkWinUpdate, ChkDns, ChkSsdTrim }
                .Select(chk => chk?.IsChecked == true).ToArray();
            if (!selected.Contains(true))
            {
                MessageBox.Show(LocalizationService.CurrentLanguage == "ID" ? "Pilih minimal satu kategori untuk dibersihkan!" : "Please select at least one category to clean!",
                    "Deep Cleaner", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            BtnRunClean.IsEnabled = false;
            try
            {
                Action<CleanerProgress> showProgress = p =>
                {
                    CleanerProgressBar.Value = p.Percentage;
                    TxtCleanerStatus.Text = p.CurrentTask;
                    TxtCleanedFilesCount.Text = p.FilesDeleted.ToString();
                    TxtCleanedSpaceCount.Text = $"{p.BytesFreed / (1024.0 * 1024.0):F2} MB";
                };
                showProgress(new CleanerProgress());
                var result = await CleanerService.RunDeepCleanAsync(selected[0], selected[1], selected[2], selected[3], selected[4], selected[5], selected[6], selected[7], selected[8], new Progress<CleanerProgress>(showProgress));
                showProgress(result);

                double mb = result.BytesFreed / (1024.0 * 1024.0);
                RefreshLogsView();
                ToastManager.Show(LocalizationService.CurrentLanguage == "ID"
                    ? $"Pembersihan selesai: {result.FilesDeleted} file dihapus, {mb:F2} MB dibebaskan!"
                    : $"Cleaning finished: {result.FilesDeleted} files deleted, {mb:F2} MB freed!", ToastType.Success);
                SfxManager.PlaySuccess();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error running the cleaner: " + ex.Message, "Deep Cleaner", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            finally
            {
                BtnRunClean.IsEnabled = true;
            }
        }

        // ---------------------------------------------------------
        // Startup Manager
        // ---------------------------------------------------------

        private async void BtnScanStartup_Click(object sender, RoutedEventArgs e)
        {
            await LoadStartupAppsAsync();
        }

        private async Task LoadStartupAppsAsync()
        {
            PanelStartupLoading.Visibility = Visibility.Visible;
            PanelStartupEmpty.Visibility = Visibility.Collapsed;
            BtnScanStartup.IsEnabled = false;
            try
            {
                _startupItems = await Task.Run(StartupService.GetStartupItems);
                RenderStartupItems(_startupItems);
            }
            catch (Exception ex)
            {
                LoggerService.Log("[STARTUP] Scan failed: " + ex.Message);
            }
            finally
            {
                PanelStartupLoading.Visibility = Visibility.Collapsed;
                BtnScanStartup.IsEnabled = true;
            }
        }

        private void RenderStartupItems(List<StartupItem> items)
        {
            bool id = LocalizationService.CurrentLanguage == "ID";
            int enabled = items.Count(i => i.IsEnabled);
            StartupItemsContainer.Children.Clear();
            TxtStartupTotalCount.Text = items.Count.ToString();
            TxtStartupEnabledCount.Text = enabled.ToString();
            TxtStartupDisabledCount.Text = (items.Count - enabled).ToString();
            PanelStartupEmpty.Visibility = items.Count == 0 ? Visibility.Visible : Visibility.Collapsed;

            foreach (var item in items)
            {
                var info = new StackPanel();
                info.Children.Add(StartupText(item.Name, "TextPrimaryBrush", 14));
                info.Children.Add(StartupText(item.Command, "TextSecondaryBrush", 11));
                info.Children.Add(StartupText(item.Location, "TextSecondaryBrush", 11));

                var (impact, impactBrush) = item.Impact switch
                {
                    StartupImpact.High => (id ? "Dampak Tinggi" : "High Impact", "AccentCrimsonBrush"),
                    StartupImpact.Medium => (id ? "Dampak Sedang" : "Medium Impact", "BadgeWarnTextBrush"),
                    _ => (id ? "Dampak Rendah" : "Low Impact", "AccentCyanBrush")
                };
                var toggle = new CheckBox { IsChecked = item.IsEnabled, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(6, 0, 0, 0) };
                toggle.Click += (s, a) =>
                {
                    if (!StartupService.SetEnabled(item, toggle.IsChecked == true))
                    {
                        MessageBox.Show(id ? $"Gagal mengubah status '{item.Name}'. Pastikan aplikasi dijalankan sebagai Administrator." : $"Failed to change the state of '{item.Name}'. Ensure the app is run as Administrator.",
                            "Startup Manager", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    RenderStartupItems(items);
                };

                var chips = new StackPanel { Orientation = Orientation.Horizontal, VerticalAlignment = VerticalAlignment.Center };
                chips.Children.Add(StartupChip(impact, "CardBgHighlightBrush", impactBrush));
                chips.Children.Add(StartupChip(item.IsEnabled ? (id ? "Aktif" : "Enabled") : (id ? "Nonaktif" : "Disabled"),
                    item.IsEnabled ? "AccentEmeraldBrush" : "AccentCrimsonBrush", "BtnTextOnAccentBrush"));
                chips.Children.Add(toggle);
                Grid.SetColumn(chips, 1);

                var row = new Grid();
                row.ColumnDefinitions.Add(new ColumnDefinition());
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                row.Children.Add(info);
                row.Children.Add(chips);

                var card = new Border { BorderThickness = new Thickness(1), CornerRadius = new CornerRadius(10), Padding = new Thickness(16, 12, 16, 12), Margin = new Thickness(0, 0, 0, 10), Child = row };
                card.SetResourceReference(Border.BackgroundProperty, "CardBgBrush");
                card.SetResourceReference(Border.BorderBrushProperty, "CardBorderBrush");
                StartupItemsContainer.Children.Add(card);
            }
        }

        private static TextBlock StartupText(string text, string brushKey, double size)
        {
            var tb = new TextBlock { Text = text, FontSize = size, TextWrapping = TextWrapping.NoWrap, TextTrimming = TextTrimming.CharacterEllipsis, ToolTip = text };
            if (size > 12) tb.FontWeight = FontWeights.SemiBold;
            tb.SetResourceReference(TextBlock.ForegroundProperty, brushKey);
            return tb;
        }

        private static Border StartupChip(string text, string bgKey, string fgKey)
        {
            var chip = new Border { CornerRadius = new CornerRadius(6), Padding = new Thickness(8, 3, 8, 3), Margin = new Thickness(8, 0, 0, 0), VerticalAlignment = VerticalAlignment.Center, Child = StartupText(text, fgKey, 11) };
            chip.SetResourceReference(Border.BackgroundProperty, bgKey);
            return chip;
        }

        // ---------------------------------------------------------
        // Others hub & sub pages
        // ---------------------------------------------------------

        private StackPanel[] OthersSubPages => new[] { PanelWinUpdateSubPage, PanelPowerSavingSubPage, PanelServicesSubPage, PanelWinSecuritySubPage, PanelVisualSubPage, PanelUacSubPage, PanelNvidiaSubPage };

        private void BtnOpenOthersPage_Click(object sender, RoutedEventArgs e)
        {
            var buttons = new[] { BtnOpenWinUpdate, BtnOpenPower, BtnOpenServices, BtnOpenWinSecurity, BtnOpenVisual, BtnOpenUac, BtnOpenNvidia };
            int index = Array.IndexOf(buttons, sender as Button);
            if (index < 0) return;

            if (sender == BtnOpenWinUpdate) UpdateWinUpdateStatus();
            else if (sender == BtnOpenPower) RestorePowerSavingState();
            else if (sender == BtnOpenWinSecurity) UpdateWinSecurityStatus();
            else if (sender == BtnOpenVisual) RestoreVisualState();
            else if (sender == BtnOpenUac) RestoreUacState();

            PanelOthersHub.Visibility = Visibility.Collapsed;
            foreach (var page in OthersSubPages) page.Visibility = Visibility.Collapsed;
            OthersSubPages[index].Visibility = Visibility.Visible;
            TabOthers?.ScrollToTop();
        }

        private void BtnBackToOthers_Click(object sender, RoutedEventArgs e)
        {
            foreach (var page in OthersSubPages) page.Visibility = Visibility.Collapsed;
            PanelOthersHub.Visibility = Visibility.Visible;
            TabOthers?.ScrollToTop();
        }

        private void WithInitGuard(Action action)
        {
            bool wasInitializing = _isInitializing;
            _isInitializing = true;
            try
            {
                action();
            }
            finally
            {
                _isInitializing = wasInitializing;
            }
        }

        private async Task RunOthersActionAsync(object sender, Func<Task> work, string messageEn, string messageId)
        {
            if (sender is Button btn) btn.IsEnabled = false;
            try
            {
                await work();
                RefreshLogsView();
                ToastManager.Show(LocalizationService.CurrentLanguage == "ID" ? messageId : messageEn, ToastType.Success);
                SfxManager.PlaySuccess();
            }
            finally
            {
                if (sender is Button btnFin) btnFin.IsEnabled = true;
            }
        }

        private static void SetStatusBadge(Border badge, TextBlock text, bool alert, string label)
        {
            badge.SetResourceReference(Border.BackgroundProperty, alert ? "AccentCrimsonBrush" : "AccentEmeraldBrush");
            text.SetResourceReference(TextBlock.ForegroundProperty, "BtnTextOnAccentBrush");
            text.Text = label;
        }

        // Windows Update
        private async void BtnWubLock_Click(object sender, RoutedEventArgs e) => await SetWindowsUpdateLockAsync(sender, true);

        private async void BtnWubUnlock_Click(object sender, RoutedEventArgs e) => await SetWindowsUpdateLockAsync(sender, false);

        private Task SetWindowsUpdateLockAsync(object sender, bool lockUpdates) => RunOthersActionAsync(sender, async () =>
            {
                await OptimizationService.ApplyWindowsUpdateLockAsync(lockUpdates);
                UpdateWinUpdateStatus();
            },
            lockUpdates ? "Windows Update locked successfully!" : "Windows Update restored to Windows default!",
            lockUpdates ? "Windows Update berhasil dikunci!" : "Windows Update berhasil dikembalikan ke default Windows!");

        private void BtnLaunchWub_Click(object sender, RoutedEventArgs e) => OptimizationService.OpenWindowsUpdateSettings();

        private void UpdateWinUpdateStatus()
        {
            bool locked = OptimizationService.IsWindowsUpdateLocked();
            SetStatusBadge(BadgeWinUpdateStatus, TxtWinUpdateCurrentStatus, locked, LocalizationService.CurrentLanguage == "ID"
                ? (locked ? "STATUS: TERKUNCI" : "STATUS: AKTIF")
                : (locked ? "STATUS: LOCKED" : "STATUS: ACTIVE"));
        }

        // Power saving
        private async void BtnApplySelectedPower_Click(object sender, RoutedEventArgs e)
        {
            if (ChkPowerDevice.IsChecked == true && !EnsurePremium("Device Power Saving Bypass")) ChkPowerDevice.IsChecked = false;
            await RunOthersActionAsync(sender, async () =>
            {
                await OptimizationService.ApplyHibernateAsync(ChkPowerHibernate.IsChecked == true);
                await OptimizationService.ApplySleepAsync(ChkPowerSleep.IsChecked == true);
                await OptimizationService.ApplyDevicePowerSavingAsync(ChkPowerDevice.IsChecked == true);
            }, "Power saving settings applied successfully!", "Pengaturan hemat daya berhasil diterapkan!");
        }

        private async void BtnRevertAllPower_Click(object sender, RoutedEventArgs e) => await RunOthersActionAsync(sender, async () =>
            {
                await OptimizationService.ApplyHibernateAsync(false);
                await OptimizationService.ApplySleepAsync(false);
                await OptimizationService.ApplyDevicePowerSavingAsync(false);
                ChkPowerHibernate.IsChecked = ChkPowerSleep.IsChecked = ChkPowerDevice.IsChecked = false;
            }, "All power saving settings restored to Windows default!", "Seluruh pengaturan hemat daya berhasil dikembalikan ke default Windows!");

        private void RestorePowerSavingState()
        {
            var state = OptimizationService.GetPowerSavingState();
            if (ChkPowerHibernate != null) ChkPowerHibernate.IsChecked = state.HibernateDisabled;
            if (ChkPowerSleep != null) ChkPowerSleep.IsChecked = state.SleepDisabled;
            if (ChkPowerDevice != null) ChkPowerDevice.IsChecked = state.DevicePowerSavingDisabled && LicenseService.IsPremium;
        }

        // Services
        private async void BtnApplyBasicServices_Click(object sender, RoutedEventArgs e) => await RunOthersActionAsync(sender,
            () => OptimizationService.ApplyServicesPresetAsync("Basic"), "Basic services preset applied successfully!", "Preset layanan Basic berhasil diterapkan!");

        private async void BtnApplyStandardServices_Click(object sender, RoutedEventArgs e) => await RunOthersActionAsync(sender,
            () => OptimizationService.ApplyServicesPresetAsync("Standard"), "Standard services preset applied successfully!", "Preset layanan Standard berhasil diterapkan!");

        private async void BtnRevertAllServices_Click(object sender, RoutedEventArgs e) => await RunOthersActionAsync(sender,
            OptimizationService.RevertServicesAsync, "All services restored to Windows default!", "Seluruh layanan berhasil dikembalikan ke default Windows!");

        // Windows Security
        private async void BtnDisableSecurity_Click(object sender, RoutedEventArgs e) => await SetWindowsSecurityAsync(sender, true);

        private async void BtnRevertSecurity_Click(object sender, RoutedEventArgs e) => await SetWindowsSecurityAsync(sender, false);

        private Task SetWindowsSecurityAsync(object sender, bool disable) => RunOthersActionAsync(sender, async () =>
            {
                await OptimizationService.ApplyWindowsSecurityAsync(disable);
                UpdateWinSecurityStatus();
            },
            disable ? "Windows Security disabled! (A restart may be required)" : "Windows Security restored to Windows default!",
            disable ? "Windows Security berhasil dinonaktifkan! (Restart mungkin diperlukan)" : "Windows Security berhasil dikembalikan ke default Windows!");

        private void UpdateWinSecurityStatus()
        {
            bool disabled = OptimizationService.IsWindowsSecurityDisabled();
            SetStatusBadge(BadgeWinSecurityStatus, TxtWinSecurityCurrentStatus, disabled, LocalizationService.CurrentLanguage == "ID"
                ? (disabled ? "STATUS: NONAKTIF" : "STATUS: AKTIF")
                : (disabled ? "STATUS: DISABLED" : "STATUS: ACTIVE"));
        }

        // Visual effects
        private async void BtnRevertVisual_Click(object sender, RoutedEventArgs e) => await RunOthersActionAsync(sender, async () =>
            {
                await OptimizationService.ApplyWindowsAnimationsAsync(false);
                await OptimizationService.ApplyTransparencyAsync(false);
                await OptimizationService.ApplyTitleBarColorAsync(false);
                RestoreVisualState();
            }, "Visual effects restored to Windows default!", "Efek visual berhasil dikembalikan ke default Windows!");

        private void BtnLaunchPerfOptions_Click(object sender, RoutedEventArgs e) => OptimizationService.OpenPerformanceOptions();

        private void RestoreVisualState()
        {
            var state = OptimizationService.GetVisualState();
            if (ChkVisualAnimations != null) ChkVisualAnimations.IsChecked = state.AnimationsDisabled;
            if (ChkVisualTransparency != null) ChkVisualTransparency.IsChecked = state.TransparencyDisabled;
            if (ChkVisualTitleBar != null) ChkVisualTitleBar.IsChecked = state.TitleBarColorEnabled;
        }

        // UAC
        private async void BtnRevertUac_Click(object sender, RoutedEventArgs e) => await RunOthersActionAsync(sender, async () =>
            {
                await OptimizationService.ApplyUacAsync(false, false);
                RestoreUacState();
            }, "UAC restored to Windows default! (A restart may be required)", "UAC berhasil dikembalikan ke default Windows! (Restart mungkin diperlukan)");

        private void RestoreUacState()
        {
            var state = OptimizationService.GetUacState();
            WithInitGuard(() =>
            {
                if (ChkUacDisable != null) ChkUacDisable.IsChecked = state.UacDisabled;
                if (ChkUacNoBlackScreen != null) ChkUacNoBlackScreen.IsChecked = state.NoBlackScreen;
            });
        }

        // NVIDIA
        private async void BtnApplyNvidiaSettings_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button btn) btn.IsEnabled = false;
            try
            {
                bool ok = await OptimizationService.ApplyNvidiaSettingsAsync();
                ShowResultMessage("NVIDIA Settings", ok);
            }
            finally
            {
                if (sender is Button btnFin) btnFin.IsEnabled = true;
            }
        }
    }
}
