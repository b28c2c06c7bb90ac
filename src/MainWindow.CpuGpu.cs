/*
 * Handles the main window's interaction events: language and theme switching, title-bar dragging,
 * minimize and close, tab navigation, the CPU and GPU tweak checkboxes, the power plan buttons,
 * the dashboard resource readout, standby RAM flushing and restore points. Each tweak or action is
 * forwarded to an OptimizationService or HardwareService call, and premium-only tweaks are gated
 * on LicenseService.IsPremium, with EnsurePremium showing the upsell. The shared _isInitializing
 * flag is raised around every programmatic IsChecked change so that the toggle handlers return at
 * once instead of re-applying tweaks. Most actions finish by calling RefreshLogsView so the log
 * tab reflects what was just written.
 */
using System;
using System.Windows;
using VelreNia.Services;

namespace VelreNia
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Shared handler for the language radio buttons. It does nothing while _isInitializing is
        /// set, so pushing saved settings into the radios at startup neither re-saves nor
        /// re-renders.
        /// </summary>
        private void Language_Changed(object sender, RoutedEventArgs e)
        {
            if (!_isInitializing)
            {
                // Only a checked RadioLangId yields "ID"; unchecked or null IsChecked both fall
                // back to "EN".
                string lang = RadioLangId.IsChecked == true ? "ID" : "EN";
                // The language is switched before ApplyLocalization runs so that the refresh reads
                // the new language; the license badge is then rebuilt from the current premium
                // flag and plan.
                LocalizationService.SetLanguage(lang);
                ApplyLocalization();
                UpdateLicenseBadge(LicenseService.IsPremium, LicenseService.CurrentPlan);
                
                // Persist settings
                SettingsService.SaveSettings(lang, SettingsService.Current.Theme);
                
                // Re-render startup items to translate status tags
                if (_startupItems != null && _startupItems.Count > 0)
                {
                    // Re-renders only when startup items have been loaded; the list stays null
                    // until the Startup tab is first opened, because Nav_Checked loads it lazily.
                    RenderStartupItems(_startupItems);
                }
            }
        }

        /// <summary>
        /// Mirrors Language_Changed for the theme radios and is skipped while _isInitializing is
        /// set.
        /// </summary>
        private void Theme_Changed(object sender, RoutedEventArgs e)
        {
            if (!_isInitializing)
            {
                // Only a checked RadioThemeLight gives "Light"; every other state gives "Dark".
                string theme = RadioThemeLight.IsChecked == true ? "Light" : "Dark";
                ThemeService.ApplyTheme(theme);
                
                // Saves the current language alongside the new theme so the other stored setting
                // is kept unchanged.
                SettingsService.SaveSettings(SettingsService.Current.Language, theme);
                
                // Re-render startup items to refresh status chip colors
                if (_startupItems != null && _startupItems.Count > 0)
                {
                    RenderStartupItems(_startupItems);
                }
            }
        }

        /// <summary>
        /// Lets the borderless window be dragged by its title bar.
        /// </summary>
        private void TitleBar_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // WPF's DragMove throws InvalidOperationException unless the left mouse button is
            // down, so other buttons are filtered out first.
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
            {
                this.DragMove();
            }
        }

        private void BtnMinimize_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            // Shuts down the whole application rather than only closing this window.
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Shared Checked handler for every navigation radio button. It collapses all tab panels
        /// and then shows the one whose nav button is checked. Because the branches form an else-if
        /// chain, the first checked button in this order wins.
        /// </summary>
        private void Nav_Checked(object sender, RoutedEventArgs e)
        {
            // WPF can raise Checked while the XAML is still loading, before the named panels
            // exist; a null TabDashboard is taken as that case and the handler returns.
            if (TabDashboard == null)
            {
                return;
            }

            // Every panel is collapsed first, so at most one is visible afterwards; if no nav
            // button is checked, all stay hidden.
            TabDashboard.Visibility = Visibility.Collapsed;
            TabCpu.Visibility = Visibility.Collapsed;
            TabGpu.Visibility = Visibility.Collapsed;
            TabRamDisk.Visibility = Visibility.Collapsed;
            TabNetwork.Visibility = Visibility.Collapsed;
            TabInput.Visibility = Visibility.Collapsed;
            TabBcd.Visibility = Visibility.Collapsed;
            TabCleaner.Visibility = Visibility.Collapsed;
            if (TabStartup != null) TabStartup.Visibility = Visibility.Collapsed;
            if (TabOthers != null) TabOthers.Visibility = Visibility.Collapsed;
            TabRestore.Visibility = Visibility.Collapsed;
            TabLicense.Visibility = Visibility.Collapsed;
            TabLogs.Visibility = Visibility.Collapsed;
            TabSettings.Visibility = Visibility.Collapsed;

            if (NavDashboard.IsChecked == true)
            {
                TabDashboard.Visibility = Visibility.Visible;
                // Dashboard figures are re-read on each visit rather than kept from the previous
                // view.
                UpdateLiveResourceDisplay();
            }
            else if (NavCpu.IsChecked == true)
            {
                TabCpu.Visibility = Visibility.Visible;
                // Each tweak tab (CPU, GPU, RAM/Disk, Network, Input, BCD) calls
                // RestoreLiveRegistryStates on every visit; the Cleaner, Restore, License and
                // Settings tabs do not.
                RestoreLiveRegistryStates();
            }
            else if (NavGpu.IsChecked == true)
            {
                TabGpu.Visibility = Visibility.Visible;
                RestoreLiveRegistryStates();
            }
            else if (NavRamDisk.IsChecked == true)
            {
                TabRamDisk.Visibility = Visibility.Visible;
                RestoreLiveRegistryStates();
            }
            else if (NavNetwork.IsChecked == true)
            {
                TabNetwork.Visibility = Visibility.Visible;
                RestoreLiveRegistryStates();
            }
            else if (NavInput.IsChecked == true)
            {
                TabInput.Visibility = Visibility.Visible;
                RestoreLiveRegistryStates();
            }
            else if (NavBcd.IsChecked == true)
            {
                TabBcd.Visibility = Visibility.Visible;
                RestoreLiveRegistryStates();
            }
            else if (NavCleaner.IsChecked == true)
            {
                TabCleaner.Visibility = Visibility.Visible;
            }
            else if (NavStartup.IsChecked == true)
            {
                if (TabStartup != null) TabStartup.Visibility = Visibility.Visible;
                // Startup apps load only on the first visit, while _startupItems is still null.
                // The call is not awaited, so the tab appears before loading completes.
                if (_startupItems == null)
                {
                    LoadStartupAppsAsync();
                }
            }
            else if (NavOthers != null && NavOthers.IsChecked == true)
            {
                // Opening Others always shows its hub with every sub-page collapsed, so a sub-page
                // left open earlier is reset on return.
                if (TabOthers != null) TabOthers.Visibility = Visibility.Visible;
                if (PanelOthersHub != null) PanelOthersHub.Visibility = Visibility.Visible;
                if (PanelWinUpdateSubPage != null) PanelWinUpdateSubPage.Visibility = Visibility.Collapsed;
                if (PanelPowerSavingSubPage != null) PanelPowerSavingSubPage.Visibility = Visibility.Collapsed;
                if (PanelServicesSubPage != null) PanelServicesSubPage.Visibility = Visibility.Collapsed;
                if (PanelWinSecuritySubPage != null) PanelWinSecuritySubPage.Visibility = Visibility.Collapsed;
                if (PanelVisualSubPage != null) PanelVisualSubPage.Visibility = Visibility.Collapsed;
                if (PanelUacSubPage != null) PanelUacSubPage.Visibility = Visibility.Collapsed;
                if (PanelNvidiaSubPage != null) PanelNvidiaSubPage.Visibility = Visibility.Collapsed;
            }
            else if (NavRestore.IsChecked == true)
            {
                TabRestore.Visibility = Visibility.Visible;
            }
            else if (NavLicense.IsChecked == true)
            {
                TabLicense.Visibility = Visibility.Visible;
            }
            else if (NavSettings.IsChecked == true)
            {
                TabSettings.Visibility = Visibility.Visible;
            }
            else if (NavLogs.IsChecked == true)
            {
                TabLogs.Visibility = Visibility.Visible;
                // The log view is refreshed each time the Logs tab is shown.
                RefreshLogsView();
            }

            // Trim memory footprint after each navigation cycle
            TrimProcessMemory();
        }

        /// <summary>
        /// Shared handler for the CPU checkboxes. It matches the sender against each known box and
        /// awaits the single matching OptimizationService call with the new state. A sender that
        /// matches no box only triggers the log refresh.
        /// </summary>
        private async void CpuToggle_Changed(object sender, RoutedEventArgs e)
        {
            if (_isInitializing) return;

            if (sender is not System.Windows.Controls.CheckBox cb) return;
            // An indeterminate (null) IsChecked is treated as off.
            bool isChecked = cb.IsChecked ?? false;

            // Gate advanced tweaks
            if ((cb == ChkCpuQuantum || cb == ChkCpuDistributeTimers || 
                 cb == ChkCpuTimerCoalescing || cb == ChkCpuEnergyPolling || 
                 cb == ChkCpuPackageIdle) && isChecked && !LicenseService.IsPremium)
            {
                // Only turning a premium tweak on is blocked; turning it off always passes. The
                // box is unchecked with the flag raised so that this handler, if it also handles
                // Unchecked, returns at once instead of applying the tweak as off.
                _isInitializing = true;
                cb.IsChecked = false;
                _isInitializing = false;
                // The result of EnsurePremium is not used here; the handler returns whether or not
                // the prompt was accepted.
                EnsurePremium("CPU Advanced Tweaks");
                return;
            }

            if (cb == ChkCpuSysResponsiveness)
            {
                await OptimizationService.ApplySystemResponsivenessAsync(isChecked);
            }
            else if (cb == ChkCpuNetThrottlingIndex)
            {
                await OptimizationService.ApplyNetworkThrottlingIndexAsync(isChecked);
            }
            else if (cb == ChkCpuGameTaskPriority)
            {
                await OptimizationService.ApplyGameTaskPriorityAsync(isChecked);
            }
            else if (cb == ChkCpuPowerThrottling)
            {
                await OptimizationService.ApplyPowerThrottlingAsync(isChecked);
            }
            else if (cb == ChkCpuQuantum)
            {
                // The scheduling call takes a number rather than a bool: 38 when the box is
                // checked and 2 when it is unchecked.
                await OptimizationService.ApplyProcessSchedulingAsync(isChecked ? 38 : 2);
            }
            else if (cb == ChkCpuDistributeTimers)
            {
                await OptimizationService.ApplyDistributeTimersAsync(isChecked);
            }
            else if (cb == ChkCpuTimerCoalescing)
            {
                await OptimizationService.ApplyTimerCoalescingAsync(isChecked);
            }
            else if (cb == ChkCpuEnergyPolling)
            {
                await OptimizationService.ApplyEnergyPollingAsync(isChecked);
            }
            else if (cb == ChkCpuPackageIdle)
            {
                await OptimizationService.ApplyPackageIdleAsync(isChecked);
            }
            
            // Automatically sync and refresh the System Log tab if visible
            RefreshLogsView();
        }

        /// <summary>
        /// The sender button is disabled while the plan is applied so that repeated clicks cannot
        /// start overlapping changes. The finally block re-enables it even if the apply throws.
        /// </summary>
        private async void BtnPowerHighPerf_Click(object sender, RoutedEventArgs e)
        {
            if (sender is System.Windows.Controls.Button btn) btn.IsEnabled = false;
            try
            {
                await OptimizationService.ApplyTgpPowerPlanAsync("HighPerformance");
                UpdateLiveResourceDisplay();
                UpdateAuditStatusDisplay();
                RefreshLogsView();
                // MessageBox.Show blocks until dismissed, so the button stays disabled until the
                // user clicks OK.
                MessageBox.Show(LocalizationService.CurrentLanguage == "ID" ? "TGP High Performance (Free) berhasil diaktifkan!" : "TGP High Performance (Free) activated successfully!", "TGP Power Plan", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            finally
            {
                if (sender is System.Windows.Controls.Button btn2) btn2.IsEnabled = true;
            }
        }

        private async void BtnPowerTgpUltimate_Click(object sender, RoutedEventArgs e)
        {
            // The premium check runs before the button is disabled, so an early return leaves
            // nothing to re-enable.
            if (!EnsurePremium("TGP Ultimate Performance Power Plan"))
            {
                return;
            }
            if (sender is System.Windows.Controls.Button btn) btn.IsEnabled = false;
            try
            {
                await OptimizationService.ApplyTgpPowerPlanAsync("TgpUltimate");
                UpdateLiveResourceDisplay();
                UpdateAuditStatusDisplay();
                RefreshLogsView();
                MessageBox.Show(LocalizationService.CurrentLanguage == "ID" ? "TGP Ultimate Performance Power Plan (0ms Latency) berhasil diaktifkan!" : "TGP Ultimate Performance Power Plan (0ms Latency) activated successfully!", "TGP Power Plan", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            finally
            {
                if (sender is System.Windows.Controls.Button btn2) btn2.IsEnabled = true;
            }
        }

        /// <summary>
        /// Same flow as the other plan buttons, passing the "Balanced" key.
        /// </summary>
        private async void BtnPowerBalanced_Click(object sender, RoutedEventArgs e)
        {
            if (sender is System.Windows.Controls.Button btn) btn.IsEnabled = false;
            try
            {
                await OptimizationService.ApplyTgpPowerPlanAsync("Balanced");
                UpdateLiveResourceDisplay();
                UpdateAuditStatusDisplay();
                RefreshLogsView();
                MessageBox.Show(LocalizationService.CurrentLanguage == "ID" ? "Power Scheme Windows berhasil di-reset ke Balanced (Default)." : "Windows Power Scheme reset to Balanced (Default).", "TGP Power Plan", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            finally
            {
                if (sender is System.Windows.Controls.Button btn2) btn2.IsEnabled = true;
            }
        }

        /// <summary>
        /// Batch apply for the CPU tab. Every tweak is written with its current box state, so
        /// unchecked boxes are applied as off rather than skipped, one awaited call at a time in a
        /// fixed order.
        /// </summary>
        private async void BtnApplySelectedCpu_Click(object sender, RoutedEventArgs e)
        {
            // These five are the premium CPU tweaks, the same set gated in CpuToggle_Changed.
            bool anyIsPremiumTweak = (ChkCpuQuantum.IsChecked == true || 
                                    ChkCpuDistributeTimers.IsChecked == true || 
                                    ChkCpuTimerCoalescing.IsChecked == true || 
                                    ChkCpuEnergyPolling.IsChecked == true || 
                                    ChkCpuPackageIdle.IsChecked == true);

            // For example, a free user with ChkCpuSysResponsiveness and ChkCpuQuantum checked:
            // Quantum is cleared and the prompt shown, then SysResponsiveness is applied as on and
            // the other three basic tweaks as off. No premium call is made, and the success
            // message still appears.
            if (anyIsPremiumTweak && !LicenseService.IsPremium)
            {
                // Uncheck premium checkboxes, keep basic ones
                _isInitializing = true;
                if (ChkCpuQuantum != null) ChkCpuQuantum.IsChecked = false;
                if (ChkCpuDistributeTimers != null) ChkCpuDistributeTimers.IsChecked = false;
                if (ChkCpuTimerCoalescing != null) ChkCpuTimerCoalescing.IsChecked = false;
                if (ChkCpuEnergyPolling != null) ChkCpuEnergyPolling.IsChecked = false;
                if (ChkCpuPackageIdle != null) ChkCpuPackageIdle.IsChecked = false;
                _isInitializing = false;
                
                EnsurePremium("CPU Advanced Tweaks");
            }

            // Apply basic settings regardless
            if (ChkCpuSysResponsiveness != null) await OptimizationService.ApplySystemResponsivenessAsync(ChkCpuSysResponsiveness.IsChecked == true);
            // The four basic tweaks are applied whatever the license state.
            if (ChkCpuNetThrottlingIndex != null) await OptimizationService.ApplyNetworkThrottlingIndexAsync(ChkCpuNetThrottlingIndex.IsChecked == true);
            if (ChkCpuGameTaskPriority != null) await OptimizationService.ApplyGameTaskPriorityAsync(ChkCpuGameTaskPriority.IsChecked == true);
            if (ChkCpuPowerThrottling != null) await OptimizationService.ApplyPowerThrottlingAsync(ChkCpuPowerThrottling.IsChecked == true);

            // The license is read again after the prompt; only a premium state at this moment lets
            // the five premium tweaks be written.
            if (LicenseService.IsPremium)
            {
                if (ChkCpuQuantum != null) await OptimizationService.ApplyProcessSchedulingAsync(ChkCpuQuantum.IsChecked == true ? 38 : 2);
                if (ChkCpuDistributeTimers != null) await OptimizationService.ApplyDistributeTimersAsync(ChkCpuDistributeTimers.IsChecked == true);
                if (ChkCpuTimerCoalescing != null) await OptimizationService.ApplyTimerCoalescingAsync(ChkCpuTimerCoalescing.IsChecked == true);
                if (ChkCpuEnergyPolling != null) await OptimizationService.ApplyEnergyPollingAsync(ChkCpuEnergyPolling.IsChecked == true);
                if (ChkCpuPackageIdle != null) await OptimizationService.ApplyPackageIdleAsync(ChkCpuPackageIdle.IsChecked == true);
            }

            // The summary message is shown once, after every awaited apply has finished.
            MessageBox.Show(LocalizationService.CurrentLanguage == "ID" ? "Semua tweak CPU terpilih berhasil diaktifkan!" : "All selected CPU tweaks activated successfully!", "CPU Optimization Engine", MessageBoxButton.OK, MessageBoxImage.Information);
            RefreshLogsView();
        }

        /// <summary>
        /// Reverts every CPU tweak and then clears all nine boxes to match.
        /// </summary>
        private async void BtnRevertAllCpu_Click(object sender, RoutedEventArgs e)
        {
            if (sender is System.Windows.Controls.Button btn) btn.IsEnabled = false;
            try
            {
                // The CPU type comes from _sysInfo; when _sysInfo or its CpuType is null, "INTEL"
                // is passed.
                await OptimizationService.RevertAllCpuTweaksAsync(_sysInfo?.CpuType ?? "INTEL");

                // The boxes are cleared with the flag raised so that the toggle handler does not
                // apply each tweak as off a second time. If the revert throws, this step is
                // skipped, but the finally block still re-enables the button and refreshes the
                // logs.
                _isInitializing = true;
                if (ChkCpuSysResponsiveness != null) ChkCpuSysResponsiveness.IsChecked = false;
                if (ChkCpuNetThrottlingIndex != null) ChkCpuNetThrottlingIndex.IsChecked = false;
                if (ChkCpuGameTaskPriority != null) ChkCpuGameTaskPriority.IsChecked = false;
                if (ChkCpuPowerThrottling != null) ChkCpuPowerThrottling.IsChecked = false;
                if (ChkCpuQuantum != null) ChkCpuQuantum.IsChecked = false;
                if (ChkCpuDistributeTimers != null) ChkCpuDistributeTimers.IsChecked = false;
                if (ChkCpuTimerCoalescing != null) ChkCpuTimerCoalescing.IsChecked = false;
                if (ChkCpuEnergyPolling != null) ChkCpuEnergyPolling.IsChecked = false;
                if (ChkCpuPackageIdle != null) ChkCpuPackageIdle.IsChecked = false;
                _isInitializing = false;

                MessageBox.Show(LocalizationService.CurrentLanguage == "ID" ? "Seluruh pengaturan CPU berhasil dikembalikan ke default Windows!" : "All CPU settings successfully restored to Windows default!", "CPU Optimization", MessageBoxButton.OK, MessageBoxImage.Information);

            }
            finally
            {
                if (sender is System.Windows.Controls.Button btn2) btn2.IsEnabled = true;
                RefreshLogsView();
            }
        }

        /// <summary>
        /// Animates the bar from its current value to newValue over 450 ms with a quadratic
        /// ease-out. With no From set, each new animation starts where the running one is, so rapid
        /// updates stay smooth.
        /// </summary>
        private void AnimateProgressBar(System.Windows.Controls.ProgressBar bar, double newValue)
        {
            if (bar != null)
            {
                var animation = new System.Windows.Media.Animation.DoubleAnimation
                {
                    To = newValue,
                    Duration = TimeSpan.FromMilliseconds(450),
                    EasingFunction = new System.Windows.Media.Animation.QuadraticEase { EasingMode = System.Windows.Media.Animation.EasingMode.EaseOut }
                };
                // BeginAnimation replaces any running animation on Value. Because the finished
                // animation holds its end value, later direct assignments to bar.Value would not
                // show.
                bar.BeginAnimation(System.Windows.Controls.ProgressBar.ValueProperty, animation);
            }
        }

        /// <summary>
        /// Reads the live CPU, memory and drive C figures plus the active plan name, and writes
        /// them to the dashboard texts and bars. A null text block is skipped, but its bar is still
        /// animated.
        /// </summary>
        private void UpdateLiveResourceDisplay()
        {
            try
            {
                double cpuLoad = HardwareService.GetLiveCpuUsagePercent();
                if (TxtDashCpuStats != null) TxtDashCpuStats.Text = $"{cpuLoad:F0}%";
                AnimateProgressBar(DashCpuBar, cpuLoad);

                var mem = HardwareService.GetLiveMemoryUsage();
                // For example, UsedGb 7.84, TotalGb 15.9 and UsagePercent 49.3 render as "7.8 GB /
                // 15.9 GB (49%)".
                if (TxtDashRamStats != null) TxtDashRamStats.Text = $"{mem.UsedGb:F1} GB / {mem.TotalGb:F1} GB ({mem.UsagePercent:F0}%)";
                AnimateProgressBar(DashRamBar, mem.UsagePercent);

                // The third tuple element is discarded; only free space and percentage used are
                // shown.
                var (freeGb, totalGb, _, pctUsed) = HardwareService.GetDriveCUsage();
                if (TxtDashDiskStats != null) TxtDashDiskStats.Text = $"{freeGb:F0} GB Free ({pctUsed:F0}% Used)";
                AnimateProgressBar(DashDiskBar, pctUsed);

                // Everything sits in one try, so an exception from any read ends the update there
                // and leaves the later fields showing their previous values.
                string planName = OptimizationService.GetActivePowerPlanName();
                if (TxtDashPowerPlanBadge != null) TxtDashPowerPlanBadge.Text = planName;
            }
            catch { }
        }

        private async void BtnSwitchPowerPlan_Click(object sender, RoutedEventArgs e)
        {
            if (sender is System.Windows.Controls.Button btn) btn.IsEnabled = false;
            try
            {
                // Premium users get the "Ultimate" key, others "HighPerformance". The message
                // appears only when the apply reports true, while the logs refresh in either case.
                if (await OptimizationService.ApplyTgpPowerPlanAsync(LicenseService.IsPremium ? "Ultimate" : "HighPerformance"))
                {
                    UpdateLiveResourceDisplay();
                    string planName = LicenseService.IsPremium ? "TGP Ultimate Performance [Premium]" : "TGP High Performance [Free]";
                    MessageBox.Show(LocalizationService.CurrentLanguage == "ID" ? $"Skema daya '{planName}' berhasil diaktifkan!" : $"Power Plan '{planName}' activated successfully!", "Power Engine", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            finally
            {
                if (sender is System.Windows.Controls.Button btn2) btn2.IsEnabled = true;
                RefreshLogsView();
            }
        }

        private void UpdateAuditStatusDisplay()
        {
        }

        /// <summary>
        /// The log line is written before the flush is awaited, so it is recorded even if the flush
        /// throws.
        /// </summary>
        private async void BtnFlushRam_Click(object sender, RoutedEventArgs e)
        {
            if (sender is System.Windows.Controls.Button btn) btn.IsEnabled = false;
            try
            {
                LoggerService.Log("Standby RAM Cache: [FLUSHED]");
                await HardwareService.FlushStandbyRamAsync();
                UpdateLiveResourceDisplay();
                RefreshLogsView();
                MessageBox.Show(LocalizationService.CurrentLanguage == "ID" ? "Standby RAM Cache berhasil dibersihkan!\nMemori sistem telah dioptimalkan secara instan." : "Standby RAM Cache successfully flushed!\nSystem memory has been optimized instantly.", "RAM Cleaner", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            finally
            {
                if (sender is System.Windows.Controls.Button btn2) btn2.IsEnabled = true;
            }
        }

        private async void BtnCreateRestoreTab_Click(object sender, RoutedEventArgs e)
        {
            if (sender is System.Windows.Controls.Button btn) btn.IsEnabled = false;
            try
            {
                // Blank, whitespace-only or null text, or a missing text box, selects the fallback
                // name. Otherwise the text is trimmed, so "  Before tweaks " becomes "Before
                // tweaks".
                string desc = string.IsNullOrWhiteSpace(TxtRestoreCheckpointName?.Text) ? "SYSARA Manual Checkpoint" : TxtRestoreCheckpointName.Text.Trim();
                // The bool result chooses between the information message and the warning message.
                if (await OptimizationService.CreateRestorePointAsync(desc))
                {
                    MessageBox.Show(LocalizationService.CurrentLanguage == "ID" ? $"System Restore Point '{desc}' berhasil dibuat!" : $"System Restore Point '{desc}' created successfully!", "Restore Point", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    MessageBox.Show(LocalizationService.CurrentLanguage == "ID" ? "Gagal membuat Restore Point. Pastikan System Protection aktif pada drive C: dan ruang disk mencukupi." : "Failed to create Restore Point. Ensure System Protection is enabled on drive C: and disk space is sufficient.", "Restore Point", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            finally
            {
                if (sender is System.Windows.Controls.Button btn2) btn2.IsEnabled = true;
                RefreshLogsView();
            }
        }

        private void BtnOpenSystemRestore_Click(object sender, RoutedEventArgs e)
        {
            // Synchronous call; the logs refresh right after it returns.
            OptimizationService.OpenSystemRestore();
            RefreshLogsView();
        }

        /// <summary>
        /// Shared handler for the GPU checkboxes, following the same pattern as CpuToggle_Changed.
        /// Thirteen boxes are premium-gated, and three (ChkGpuHags, ChkGpuGameMode, ChkGpuGameDvr)
        /// are free.
        /// </summary>
        private async void GpuToggle_Changed(object sender, RoutedEventArgs e)
        {
            if (_isInitializing) return;

            if (sender is not System.Windows.Controls.CheckBox cb) return;
            bool isChecked = cb.IsChecked ?? false;

            // Premium gate check
            if ((cb == ChkGpuD3dLowLatency || cb == ChkGpuFseBehavior || cb == ChkGpuD3d12Pipeline ||
                 cb == ChkGpuNvPstate || cb == ChkGpuNvPowerSaving || cb == ChkGpuNvLatency || cb == ChkGpuNvEnergy ||
                 cb == ChkGpuAmdUlps || cb == ChkGpuAmdThermal || cb == ChkGpuAmdDeLag || cb == ChkGpuAmdLog ||
                 cb == ChkGpuIntelVram || cb == ChkGpuIntelPower) && isChecked && !LicenseService.IsPremium)
            {
                // As on the CPU tab, only switching a premium box on is blocked. It is reverted
                // with the flag raised so this handler does not re-enter.
                _isInitializing = true;
                cb.IsChecked = false;
                _isInitializing = false;
                EnsurePremium("GPU Advanced & Hardware Tweaks");
                return;
            }

            // Apply GPU settings
            if (cb == ChkGpuHags)            await OptimizationService.ApplyHagsAsync(isChecked);
            else if (cb == ChkGpuGameMode)       await OptimizationService.ApplyGameModeAsync(isChecked);
            else if (cb == ChkGpuGameDvr)        await OptimizationService.ApplyGameDvrAsync(isChecked);
            else if (cb == ChkGpuD3dLowLatency)  await OptimizationService.ApplyD3dPresentationAsync(isChecked);
            else if (cb == ChkGpuFseBehavior)    await OptimizationService.ApplyFseBehaviorAsync(isChecked);
            else if (cb == ChkGpuD3d12Pipeline)  await OptimizationService.ApplyD3d12PipelineAsync(isChecked);
            else if (cb == ChkGpuNvPstate)       await OptimizationService.ApplyNvidiaPstateAsync(isChecked);
            else if (cb == ChkGpuNvPowerSaving)  await OptimizationService.ApplyNvidiaPowerSavingAsync(isChecked);
            else if (cb == ChkGpuNvLatency)      await OptimizationService.ApplyNvidiaLatencyAsync(isChecked);
            else if (cb == ChkGpuNvEnergy)       await OptimizationService.ApplyNvidiaEnergyAsync(isChecked);
            else if (cb == ChkGpuAmdUlps)        await OptimizationService.ApplyAmdUlpsAsync(isChecked);
            else if (cb == ChkGpuAmdThermal)     await OptimizationService.ApplyAmdThermalAsync(isChecked);
            else if (cb == ChkGpuAmdDeLag)       await OptimizationService.ApplyAmdDeLagAsync(isChecked);
            else if (cb == ChkGpuAmdLog)         await OptimizationService.ApplyAmdLogAsync(isChecked);
            else if (cb == ChkGpuIntelVram)      await OptimizationService.ApplyIntelVramAsync(isChecked);
            else if (cb == ChkGpuIntelPower)     await OptimizationService.ApplyIntelPowerAsync(isChecked);
            
            // The log refresh runs after whichever single apply matched, or alone if none did.
            RefreshLogsView();
        }

        /// <summary>
        /// Batch apply for the GPU tab. The three basic tweaks are always written; the thirteen
        /// premium ones are written only under a premium license. Each call passes its box's
        /// current state, so unchecked boxes are applied as off.
        /// </summary>
        private async void BtnApplySelectedGpu_Click(object sender, RoutedEventArgs e)
        {
            bool anyIsPremiumTweak = (
                ChkGpuD3dLowLatency.IsChecked == true || ChkGpuFseBehavior.IsChecked == true || ChkGpuD3d12Pipeline.IsChecked == true ||
                ChkGpuNvPstate.IsChecked == true || ChkGpuNvPowerSaving.IsChecked == true || ChkGpuNvLatency.IsChecked == true || ChkGpuNvEnergy.IsChecked == true ||
                ChkGpuAmdUlps.IsChecked == true || ChkGpuAmdThermal.IsChecked == true || ChkGpuAmdDeLag.IsChecked == true || ChkGpuAmdLog.IsChecked == true ||
                ChkGpuIntelVram.IsChecked == true || ChkGpuIntelPower.IsChecked == true
            );

            // Without premium, every premium box is cleared under the flag and the prompt shown,
            // after which the three basic tweaks are still applied.
            if (anyIsPremiumTweak && !LicenseService.IsPremium)
            {
                _isInitializing = true;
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

                EnsurePremium("GPU Advanced & Hardware Tweaks");
            }

            // Apply basic
            if (ChkGpuHags != null) await OptimizationService.ApplyHagsAsync(ChkGpuHags.IsChecked == true);
            if (ChkGpuGameMode != null) await OptimizationService.ApplyGameModeAsync(ChkGpuGameMode.IsChecked == true);
            if (ChkGpuGameDvr != null) await OptimizationService.ApplyGameDvrAsync(ChkGpuGameDvr.IsChecked == true);

            // The license is re-read after the prompt, as in the CPU batch; the premium calls run
            // in a fixed group order, one awaited call at a time.
            if (LicenseService.IsPremium)
            {
                if (ChkGpuD3dLowLatency != null) await OptimizationService.ApplyD3dPresentationAsync(ChkGpuD3dLowLatency.IsChecked == true);
                if (ChkGpuFseBehavior != null) await OptimizationService.ApplyFseBehaviorAsync(ChkGpuFseBehavior.IsChecked == true);
                if (ChkGpuD3d12Pipeline != null) await OptimizationService.ApplyD3d12PipelineAsync(ChkGpuD3d12Pipeline.IsChecked == true);

                if (ChkGpuNvPstate != null) await OptimizationService.ApplyNvidiaPstateAsync(ChkGpuNvPstate.IsChecked == true);
                if (ChkGpuNvPowerSaving != null) await OptimizationService.ApplyNvidiaPowerSavingAsync(ChkGpuNvPowerSaving.IsChecked == true);
                if (ChkGpuNvLatency != null) await OptimizationService.ApplyNvidiaLatencyAsync(ChkGpuNvLatency.IsChecked == true);
                if (ChkGpuNvEnergy != null) await OptimizationService.ApplyNvidiaEnergyAsync(ChkGpuNvEnergy.IsChecked == true);

                if (ChkGpuAmdUlps != null) await OptimizationService.ApplyAmdUlpsAsync(ChkGpuAmdUlps.IsChecked == true);
                if (ChkGpuAmdThermal != null) await OptimizationService.ApplyAmdThermalAsync(ChkGpuAmdThermal.IsChecked == true);
                if (ChkGpuAmdDeLag != null) await OptimizationService.ApplyAmdDeLagAsync(ChkGpuAmdDeLag.IsChecked == true);
                if (ChkGpuAmdLog != null) await OptimizationService.ApplyAmdLogAsync(ChkGpuAmdLog.IsChecked == true);

                if (ChkGpuIntelVram != null) await OptimizationService.ApplyIntelVramAsync(ChkGpuIntelVram.IsChecked == true);
                if (ChkGpuIntelPower != null) await OptimizationService.ApplyIntelPowerAsync(ChkGpuIntelPower.IsChecked == true);
            }

            // The success message follows the last awaited call, and the logs refresh after it is
            // dismissed.
            MessageBox.Show(LocalizationService.CurrentLanguage == "ID" ? "Semua tweak GPU terpilih berhasil diaktifkan!" : "All selected GPU tweaks activated successfully!", "GPU Optimization Engine", MessageBoxButton.OK, MessageBoxImage.Information);
            RefreshLogsView();
        }
    }
}
