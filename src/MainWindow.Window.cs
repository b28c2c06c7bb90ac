using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using VelreNia.Services;

namespace VelreNia;

public partial class MainWindow
{
    private static readonly Dictionary<string, (string En, string Id)> PlanNames = new(StringComparer.OrdinalIgnoreCase)
    {
        ["Free"] = ("Free", "Gratis"),
        ["Premium"] = ("Premium", "Premium"),
        ["Lifetime"] = ("Lifetime", "Seumur Hidup"),
        ["Monthly"] = ("Monthly", "Bulanan"),
        ["Yearly"] = ("Yearly", "Tahunan"),
        ["Offline"] = ("Offline", "Offline")
    };

    private async void MainWindow_Loaded(object sender, RoutedEventArgs e)
    {
        _isInitializing = true;
        try
        {
            LocalizationService.SetLanguage(SettingsService.Current.Language);
            ThemeService.ApplyTheme(SettingsService.Current.Theme);
            RadioLangId.IsChecked = LocalizationService.CurrentLanguage == "ID";
            RadioLangEn.IsChecked = RadioLangId.IsChecked != true;
            RadioThemeLight.IsChecked = ThemeService.CurrentTheme == "Light";
            RadioThemeDark.IsChecked = RadioThemeLight.IsChecked != true;
            UpdateLicenseBadge(LicenseService.IsPremium, LicenseService.CurrentPlan);
            ApplyLocalization();
        }
        catch { }

        try
        {
            _sysInfo = await Task.Run(HardwareService.GetSystemInfo);
        }
        catch { }

        try
        {
            TxtOsName.Text = _sysInfo.OsName;
            TxtOsBuild.Text = _sysInfo.OsBuildFull;
            TxtCpuModel.Text = _sysInfo.CpuModel;
            TxtCpuThreads.Text = $"{_sysInfo.CpuThreads} Threads • {_sysInfo.CpuType}";
            TxtGpuModel.Text = _sysInfo.GpuVramGb > 0 ? $"{_sysInfo.GpuModel} ({_sysInfo.GpuVramGb} GB)" : _sysInfo.GpuModel;
            TxtRamDisk.Text = $"{_sysInfo.RamGb} GB {_sysInfo.RamType} • {_sysInfo.StorageType}";

            string vendor = _sysInfo.GpuVendor.ToUpperInvariant();
            ShowSupport(PanelNvidiaGpu, BadgeNvidiaUnsupported, vendor == "NVIDIA");
            ShowSupport(PanelAmdGpu, BadgeAmdGpuUnsupported, vendor == "AMD");
            ShowSupport(PanelIntelGpu, BadgeIntelGpuUnsupported, vendor == "INTEL");
            ShowSupport(PanelSsdStorage, BadgeSsdUnsupported, !_sysInfo.IsHddPrimary);
            ShowSupport(PanelHddStorage, BadgeHddUnsupported, _sysInfo.IsHddPrimary);

            var net = HardwareService.GetNetworkConnectionInfo();
            ShowSupport(PanelWifiSection, BadgeWifiUnsupported, net.IsWifiActive);
            ShowSupport(PanelEthernetSection, BadgeEthernetUnsupported, net.IsEthernetActive);
            BadgeOfflineUnsupported.Visibility = net.IsWifiActive || net.IsEthernetActive ? Visibility.Collapsed : Visibility.Visible;
        }
        catch { }

        try
        {
            RestoreVisualState();
            RestoreUacState();
            UpdateWinUpdateStatus();
            UpdateWinSecurityStatus();
        }
        catch { }
        RestoreLiveRegistryStates();

        _liveMonitorTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(2) };
        _liveMonitorTimer.Tick += (s, a) => UpdateLiveResourceDisplay();
        _liveMonitorTimer.Start();

        RefreshLogsView();
        LoggerService.OnLogAdded += LoggerService_OnLogAdded;
        Closed += (s, a) =>
        {
            LoggerService.OnLogAdded -= LoggerService_OnLogAdded;
            _liveMonitorTimer.Stop();
        };
    }

    private static void ShowSupport(UIElement panel, UIElement badge, bool supported)
    {
        panel.IsEnabled = supported;
        badge.Visibility = supported ? Visibility.Collapsed : Visibility.Visible;
    }

    private void LoggerService_OnLogAdded(string line)
    {
        Dispatcher.BeginInvoke(() => RefreshLogsView());
    }

    private void RefreshLogsView()
    {
        if (TxtLogsContent == null) return;
        TxtLogsContent.Text = LoggerService.GetLogs();
        TxtLogsContent.ScrollToEnd();
    }

    private void UpdateLicenseBadge(bool isPremium, string plan)
    {
        string kind = isPremium ? "Prem" : "Free";
        TxtPlanBadge.Text = isPremium ? "PREMIUM" : "FREE";
        TxtHeaderPlan.Text = FormatPlanName(plan, LocalizationService.CurrentLanguage);
        BadgePlanBorder.SetResourceReference(Border.BackgroundProperty, $"BadgePlan{kind}BgBrush");
        TxtPlanBadge.SetResourceReference(TextBlock.ForegroundProperty, $"BadgePlan{kind}FgBrush");
        BtnHeaderUpgrade.Visibility = isPremium ? Visibility.Collapsed : Visibility.Visible;
    }

    private static string FormatPlanName(string plan, string language)
    {
        return PlanNames.TryGetValue(plan, out var name) ? (language == "ID" ? name.Id : name.En) : plan;
    }

    private void LicenseService_OnLicenseStateChanged()
    {
        Dispatcher.Invoke(() =>
        {
            UpdateLicenseBadge(LicenseService.IsPremium, LicenseService.CurrentPlan);
            ApplyLocalization();
            ApplyPremiumLockoutIfFree();
        });
    }

    private void OnNetworkChanged(object? sender, EventArgs e)
    {
        Dispatcher.BeginInvoke(() =>
        {
            if (_networkDebounceTimer == null)
            {
                _networkDebounceTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(3) };
                _networkDebounceTimer.Tick += async (s, a) =>
                {
                    _networkDebounceTimer.Stop();
                    await RevalidateSavedLicenseAsync("RECONNECT");
                };
            }
            _networkDebounceTimer.Stop();
            _networkDebounceTimer.Start();
        });
    }

    private void StartOfflineHeartbeatTimer()
    {
        _offlineHeartbeatTimer = new DispatcherTimer { Interval = TimeSpan.FromMinutes(30) };
        _offlineHeartbeatTimer.Tick += async (s, a) => await RevalidateSavedLicenseAsync("HEARTBEAT");
        _offlineHeartbeatTimer.Start();
    }

    private async Task RevalidateSavedLicenseAsync(string source)
    {
        if (_isReconnecting || !NetworkInterface.GetIsNetworkAvailable()) return;
        string savedKey = LicenseService.GetSavedLicenseKey();
        if (string.IsNullOrEmpty(savedKey)) return;

        _isReconnecting = true;
        try
        {
            var result = await LicenseService.ValidateLicenseAsync(savedKey);
            LoggerService.Log($"[LICENSE {source}] {result.Status}: {result.Message}");
        }
        finally
        {
            _isReconnecting = false;
        }
    }

    private async Task<bool> ValidateKeyAsync(TextBox input, TextBlock status, Button button)
    {
        button.IsEnabled = false;
        status.Text = LocalizationService.CurrentLanguage == "ID" ? "Status: Memverifikasi lisensi..." : "Status: Validating license...";
        try
        {
            var result = await LicenseService.ValidateLicenseAsync(input.Text);
            status.Text = result.Message;
            if (result.IsValid)
            {
                ToastManager.Show(result.Message, ToastType.Success);
                SfxManager.PlaySuccess();
            }
            return result.IsValid;
        }
        finally
        {
            button.IsEnabled = true;
            RefreshLogsView();
        }
    }

    private async void BtnValidateLic_Click(object sender, RoutedEventArgs e)
    {
        await ValidateKeyAsync(TxtLicenseInput, TxtLicenseStatus, BtnValidateLic);
    }

    private async void BtnModalActivate_Click(object sender, RoutedEventArgs e)
    {
        if (await ValidateKeyAsync(TxtModalLicenseInput, TxtModalStatus, BtnModalActivate))
        {
            ActivationOverlay.Visibility = Visibility.Collapsed;
        }
    }

    private void BtnRemoveLic_Click(object sender, RoutedEventArgs e)
    {
        TxtLicenseInput.Text = "";
        LicenseService.RemoveSavedLicense();
        LoggerService.Log("License: [REMOVED]");
        TxtLicenseStatus.Text = LocalizationService.CurrentLanguage == "ID" ? "Status: Lisensi dihapus dari perangkat ini" : "Status: License removed from this device";
        RefreshLogsView();
    }

    private void BtnHeaderUpgrade_Click(object sender, RoutedEventArgs e)
    {
        ActivationOverlay.Visibility = Visibility.Visible;
    }

    private void BtnModalBuy_Click(object sender, RoutedEventArgs e)
    {
        UpdateService.OpenDownloadPage();
    }

    private void BtnModalFree_Click(object sender, RoutedEventArgs e)
    {
        LicenseService.SetFreePlan();
        ActivationOverlay.Visibility = Visibility.Collapsed;
    }

    private void BtnModalClose_Click(object sender, RoutedEventArgs e)
    {
        ActivationOverlay.Visibility = Visibility.Collapsed;
    }

    private void BtnRefreshLogs_Click(object sender, RoutedEventArgs e)
    {
        RefreshLogsView();
    }

    private async void BtnCheckUpdates_Click(object sender, RoutedEventArgs e)
    {
        bool id = LocalizationService.CurrentLanguage == "ID";
        if (sender is Button btn) btn.IsEnabled = false;
        try
        {
            var info = await UpdateService.CheckForUpdatesAsync(Environment.GetEnvironmentVariable("SYSARA_UPDATE_URL"));
            if (!info.IsSuccess)
            {
                MessageBox.Show(id ? $"Gagal memeriksa pembaruan:\n{info.ErrorMessage}" : $"Failed to check for updates:\n{info.ErrorMessage}", "SYSARA Update", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else if (info.HasUpdate)
            {
                string latest = info.LatestVersion.Trim().TrimStart('v', 'V');
                string message = id
                    ? $"Versi baru tersedia: v{latest} (saat ini v{UpdateService.CurrentVersion})\nTanggal rilis: {info.ReleaseDate}\n\n{info.Changelog}\n\nUnduh sekarang?"
                    : $"A new version is available: v{latest} (current v{UpdateService.CurrentVersion})\nRelease date: {info.ReleaseDate}\n\n{info.Changelog}\n\nDownload now?";
                if (MessageBox.Show(message, "SYSARA Update", MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.Yes)
                {
                    UpdateService.OpenDownloadPage(info.DownloadUrl);
                }
            }
            else
            {
                MessageBox.Show(id ? $"SYSARA Premium sudah versi terbaru (v{UpdateService.CurrentVersion})." : $"SYSARA Premium is up to date (v{UpdateService.CurrentVersion}).", "SYSARA Update", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }
        finally
        {
            if (sender is Button btnFin) btnFin.IsEnabled = true;
        }
    }

    private void BtnViewChangelog_Click(object sender, RoutedEventArgs e)
    {
        ChangelogOverlay.Visibility = Visibility.Visible;
    }

    private void BtnCloseChangelog_Click(object sender, RoutedEventArgs e)
    {
        ChangelogOverlay.Visibility = Visibility.Collapsed;
    }

    private void BtnDangerInfo_Click(object sender, RoutedEventArgs e)
    {
        var info = DangerAdvisoryService.GetAdvisory((sender as FrameworkElement)?.Tag as string ?? "");
        if (info == null) return;

        bool id = LocalizationService.CurrentLanguage == "ID";
        TxtDangerFeatureTitle.Text = id ? info.FeatureTitleID : info.FeatureTitleEN;
        TxtDangerCategory.Text = id ? info.CategoryID : info.CategoryEN;
        TxtDangerDescription.Text = id ? info.DescriptionID : info.DescriptionEN;
        TxtDangerRisks.Text = id ? info.RisksID : info.RisksEN;
        TxtDangerRecommendation.Text = id ? info.RecommendationID : info.RecommendationEN;
        TxtDangerModalHeader.Text = id ? "⚠️ PERINGATAN FITUR BERISIKO" : "⚠️ RISKY FEATURE ADVISORY";
        TxtDangerCategoryPrefix.Text = id ? "Kategori: " : "Category: ";
        TxtDangerDescLabel.Text = id ? "Apa yang dilakukan fitur ini?" : "What does this feature do?";
        TxtDangerRisksLabel.Text = id ? "Potensi Risiko" : "Potential Risks";
        TxtDangerRecLabel.Text = id ? "Rekomendasi" : "Recommendation";
        DangerModalOverlay.Visibility = Visibility.Visible;
    }

    private void BtnCloseDangerModal_Click(object sender, RoutedEventArgs e)
    {
        DangerModalOverlay.Visibility = Visibility.Collapsed;
    }
}
