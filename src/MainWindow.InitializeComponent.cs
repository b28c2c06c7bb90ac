using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace VelreNia
{
    public partial class MainWindow
    {
        private void InitializeComponent()
        {
            Title = "SYSARA Premium";
            Width = 1280;
            Height = 800;
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.CanMinimize;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            SetResourceReference(BackgroundProperty, "BgDarkBrush");

            using var stream = typeof(MainWindow).Assembly.GetManifestResourceStream("MainWindow.xaml")!;
            var root = (FrameworkElement)XamlReader.Load(stream);
            Content = root;
            foreach (var field in typeof(MainWindow).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                if (field.IsAssembly && typeof(DependencyObject).IsAssignableFrom(field.FieldType))
                {
                    field.SetValue(this, root.FindName(field.Name));
                }
            }

            // Header and navigation
            ((UIElement)root.FindName("TitleBar")).MouseDown += TitleBar_MouseDown;
            ((Button)root.FindName("BtnMinimize")).Click += BtnMinimize_Click;
            ((Button)root.FindName("BtnClose")).Click += BtnClose_Click;
            BtnHeaderUpgrade.Click += BtnHeaderUpgrade_Click;
            foreach (var nav in new[] { NavDashboard, NavCpu, NavGpu, NavRamDisk, NavNetwork, NavInput, NavBcd, NavCleaner, NavStartup,
                NavOthers, NavRestore, NavLicense, NavLogs, NavSettings })
            {
                nav.Checked += Nav_Checked;
            }

            // Dashboard
            BtnFlushRam.Click += BtnFlushRam_Click;
            ((Button)root.FindName("BtnSwitchPowerPlan")).Click += BtnSwitchPowerPlan_Click;

            // CPU
            OnToggle(CpuToggle_Changed, ChkCpuSysResponsiveness, ChkCpuNetThrottlingIndex, ChkCpuGameTaskPriority, ChkCpuPowerThrottling,
                ChkCpuQuantum, ChkCpuDistributeTimers, ChkCpuTimerCoalescing, ChkCpuEnergyPolling, ChkCpuPackageIdle);
            BtnPowerHighPerf.Click += BtnPowerHighPerf_Click;
            BtnPowerTgpUltimate.Click += BtnPowerTgpUltimate_Click;
            BtnPowerBalanced.Click += BtnPowerBalanced_Click;
            BtnApplySelectedCpu.Click += BtnApplySelectedCpu_Click;
            BtnRevertAllCpu.Click += BtnRevertAllCpu_Click;

            // GPU
            OnToggle(GpuToggle_Changed, ChkGpuHags, ChkGpuGameMode, ChkGpuGameDvr, ChkGpuD3dLowLatency, ChkGpuFseBehavior, ChkGpuD3d12Pipeline,
                ChkGpuNvPstate, ChkGpuNvPowerSaving, ChkGpuNvLatency, ChkGpuNvEnergy, ChkGpuAmdUlps, ChkGpuAmdThermal, ChkGpuAmdDeLag,
                ChkGpuAmdLog, ChkGpuIntelVram, ChkGpuIntelPower);
            BtnApplySelectedGpu.Click += BtnApplySelectedGpu_Click;
            BtnRevertAllGpu.Click += BtnRevertAllGpu_Click;

            // RAM and disk
            OnToggle(RamDiskToggle_Changed, ChkRamSvcHost, ChkRamPaging, ChkRamLargeCache, ChkRamCompression, ChkDiskSsdPower,
                ChkDiskWriteCache, ChkDiskNtfs83, ChkDiskNtfsMem, ChkDiskHddSysMain);
            BtnApplySelectedRamDisk.Click += BtnApplySelectedRamDisk_Click;
            BtnRevertAllRamDisk.Click += BtnRevertAllRamDisk_Click;

            // Network
            OnToggle(NetworkToggle_Changed, ChkNetThrottling, ChkNetMaxPort, ChkNetTimedWait, ChkNetNagle, ChkNetAckFreq, ChkNetWifiBoost,
                ChkNetEthernetPower, ChkNetEthernetIntr);
            BtnApplySelectedNet.Click += BtnApplySelectedNet_Click;
            BtnRevertAllNet.Click += BtnRevertAllNet_Click;

            // Input
            OnToggle(InputToggle_Changed, ChkInputMouseQueue, ChkInputKbdQueue, ChkInputCsrss, ChkInputUsbSleep, ChkInputDriverPri,
                ChkInputKeyboard, ChkInputMouseCurve, ChkInputFilterKeys);
            BtnApplySelectedInput.Click += BtnApplySelectedInput_Click;
            BtnRevertAllInput.Click += BtnRevertAllInput_Click;

            // Boot configuration
            OnToggle(BcdToggle_Changed, ChkBcdDynamicTick, ChkBcdPlatformTick, ChkBcdHypervisor, ChkBcdQuietBoot, ChkBcdTimeout,
                ChkBcdTscSync, ChkBcdBootStatus);
            BtnApplySelectedBcd.Click += BtnApplySelectedBcd_Click;
            BtnRevertAllBcd.Click += BtnRevertAllBcd_Click;

            // Cleaner and startup
            BtnSelectAllClean.Click += BtnSelectAllClean_Click;
            BtnDeselectAllClean.Click += BtnDeselectAllClean_Click;
            BtnRunClean.Click += BtnRunClean_Click;
            BtnScanStartup.Click += BtnScanStartup_Click;

            // Others hub and sub pages
            foreach (var open in new[] { BtnOpenWinUpdate, BtnOpenPower, BtnOpenServices, BtnOpenWinSecurity, BtnOpenVisual, BtnOpenUac, BtnOpenNvidia })
            {
                open.Click += BtnOpenOthersPage_Click;
            }
            foreach (var back in new[] { BtnBackToOthers, BtnBackToOthers_Power, BtnBackToOthers_Services, BtnBackToOthers_Security,
                BtnBackToOthers_Visual, BtnBackToOthers_Uac, BtnBackToOthers_Nvidia })
            {
                back.Click += BtnBackToOthers_Click;
            }
            BtnWubLock.Click += BtnWubLock_Click;
            BtnWubUnlock.Click += BtnWubUnlock_Click;
            BtnLaunchWub.Click += BtnLaunchWub_Click;
            BtnApplySelectedPower.Click += BtnApplySelectedPower_Click;
            BtnRevertAllPower.Click += BtnRevertAllPower_Click;
            BtnApplyBasicServices.Click += BtnApplyBasicServices_Click;
            BtnApplyStandardServices.Click += BtnApplyStandardServices_Click;
            BtnRevertAllServices.Click += BtnRevertAllServices_Click;
            BtnDisableSecurity.Click += BtnDisableSecurity_Click;
            BtnRevertSecurity.Click += BtnRevertSecurity_Click;
            BtnApplyVisual.Click += BtnOptApplyVisual_Click;
            BtnRevertVisual.Click += BtnRevertVisual_Click;
            BtnLaunchPerfOptions.Click += BtnLaunchPerfOptions_Click;
            OnToggle(ChkOptimization_Changed, ChkUacDisable, ChkUacNoBlackScreen);
            BtnApplyUac.Click += BtnOptApplyUac_Click;
            BtnRevertUac.Click += BtnRevertUac_Click;
            BtnApplyNvidiaSettings.Click += BtnApplyNvidiaSettings_Click;

            // Restore, license, logs, settings
            BtnCreateRestoreTab.Click += BtnCreateRestoreTab_Click;
            BtnOpenSystemRestore.Click += BtnOpenSystemRestore_Click;
            BtnValidateLic.Click += BtnValidateLic_Click;
            BtnRemoveLic.Click += BtnRemoveLic_Click;
            BtnRefreshLogs.Click += BtnRefreshLogs_Click;
            RadioLangEn.Checked += Language_Changed;
            RadioLangId.Checked += Language_Changed;
            RadioThemeDark.Checked += Theme_Changed;
            RadioThemeLight.Checked += Theme_Changed;
            BtnCheckUpdates.Click += BtnCheckUpdates_Click;
            BtnViewChangelog.Click += BtnViewChangelog_Click;

            // Overlays
            BtnCloseChangelog.Click += BtnCloseChangelog_Click;
            BtnModalActivate.Click += BtnModalActivate_Click;
            BtnModalBuy.Click += BtnModalBuy_Click;
            BtnModalFree.Click += BtnModalFree_Click;
            BtnModalClose.Click += BtnModalClose_Click;
            BtnCloseDangerModal.Click += BtnCloseDangerModal_Click;
            AttachDangerInfo(root);
        }

        private static void OnToggle(RoutedEventHandler handler, params CheckBox[] boxes)
        {
            foreach (var box in boxes)
            {
                box.Checked += handler;
                box.Unchecked += handler;
            }
        }

        private void AttachDangerInfo(object node)
        {
            if (node is Button { Tag: string } info)
            {
                info.Click += BtnDangerInfo_Click;
            }
            if (node is DependencyObject parent)
            {
                foreach (object child in LogicalTreeHelper.GetChildren(parent))
                {
                    AttachDangerInfo(child);
                }
            }
        }
    }
}
