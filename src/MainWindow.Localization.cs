/*
 * Refreshes the main window's visible text for the language held in
 * LocalizationService.CurrentLanguage. It looks up a resource key for each navigation entry, page
 * heading, option card, warning, button and modal caption, and writes the result into the matching
 * control's Text or Content. Most steps are plain key lookups. A few build text from other shared
 * state: the live resource readout, the network status summary chosen by language code, the
 * startup list re-rendered from _startupItems, and the license status read from LicenseService.
 * Because it sets properties on WPF elements, it must run on the window's dispatcher thread. Each
 * call overwrites the text of every control it assigns, so calling it twice in the same language
 * leaves the same result.
 */
using System.Diagnostics;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using VelreNia.Services;

namespace VelreNia
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Works through the window page by page, in the same order as the sidebar, so strings for
        /// a new element belong in the block of the page that holds it. TextBlocks receive Text,
        /// while buttons and radio buttons receive Content. Each value is assigned exactly as
        /// LocalizationService.Get returns it, with no fallback or trimming here. Whatever Get
        /// yields for a key the current language lacks is what the user sees.
        /// </summary>
        private void ApplyLocalization()
        {
            // This header and sidebar group is written without null checks, so each of these named
            // elements must already exist when the method runs; a missing one throws a
            // NullReferenceException and stops every assignment after it. Only the badge's caption
            // is set here. Nothing in this method decides whether the badge is visible.
            TxtAdminBadge.Text = LocalizationService.Get("AdminActive");
            LblMenuMain.Text = LocalizationService.Get("MenuMain");
            LblMenuSystem.Text = LocalizationService.Get("MenuSystem");
            NavDashboard.Content = LocalizationService.Get("NavDashboard");
            NavCpu.Content = LocalizationService.Get("NavCpu");
            NavGpu.Content = LocalizationService.Get("NavGpu");
            NavRamDisk.Content = LocalizationService.Get("NavRamDisk");
            NavNetwork.Content = LocalizationService.Get("NavNetwork");
            NavInput.Content = LocalizationService.Get("NavInput");
            NavBcd.Content = LocalizationService.Get("NavBcd");
            NavCleaner.Content = LocalizationService.Get("NavCleaner");
            // NavStartup and NavOthers are the only navigation buttons behind a null check. The
            // method tolerates these two being absent but still requires every other navigation
            // button in this group.
            if (NavStartup != null) NavStartup.Content = LocalizationService.Get("NavStartup");
            if (NavOthers != null) NavOthers.Content = LocalizationService.Get("NavOthers");
            NavRestore.Content = LocalizationService.Get("NavRestore");
            NavLicense.Content = LocalizationService.Get("NavLicense");
            NavLogs.Content = LocalizationService.Get("NavLogs");
            NavSettings.Content = LocalizationService.Get("NavSettings");

            // Dashboard texts
            if (TxtDashTitle != null) TxtDashTitle.Text = LocalizationService.Get("DashTitle");
            // From here on, most assignments are guarded by a null check. A control that is not
            // present is skipped and keeps no text from this pass, and the remaining lines still
            // run.
            if (TxtDashDesc != null) TxtDashDesc.Text = LocalizationService.Get("DashDesc");
            // The four dashboard card captions use keys without any prefix: LblCardOs reads CardOs
            // and LblCardCpu reads CardCpu. Only the captions change here, not the hardware values
            // shown on the cards.
            if (LblCardOs != null) LblCardOs.Text = LocalizationService.Get("CardOs");
            if (LblCardCpu != null) LblCardCpu.Text = LocalizationService.Get("CardCpu");
            if (LblCardGpu != null) LblCardGpu.Text = LocalizationService.Get("CardGpu");
            if (LblCardRamDisk != null) LblCardRamDisk.Text = LocalizationService.Get("CardRamDisk");

            // Dashboard Resource Monitor Card
            if (TxtDashResourceTitle != null) TxtDashResourceTitle.Text = LocalizationService.Get("DashCardResourceTitle");
            // These set only the static captions of the resource monitor card and the caption of
            // the flush button. The live figures are refreshed by the call that follows the gaming
            // block.
            if (TxtDashCpuLabel != null) TxtDashCpuLabel.Text = LocalizationService.Get("DashCpuLabel");
            if (TxtDashRamLabel != null) TxtDashRamLabel.Text = LocalizationService.Get("DashRamLabel");
            if (TxtDashDiskLabel != null) TxtDashDiskLabel.Text = LocalizationService.Get("DashDiskLabel");
            if (BtnFlushRam != null) BtnFlushRam.Content = LocalizationService.Get("BtnFlushRam");

            // Gaming Startup & Process Monitor Card
            if (TxtGamingModeTitle != null) TxtGamingModeTitle.Text = LocalizationService.Get("DashCardAuditTitle");
            if (TxtGamingSelectLabel != null) TxtGamingSelectLabel.Text = LocalizationService.Get("GamingSelectLabel");
            // The CPU and I/O priority labels, the two option captions and the launch button
            // caption are all plain lookups. The priority choices themselves, and any selection
            // the user made, are not touched by this method.
            if (TxtGamingCpuPrioLabel != null) TxtGamingCpuPrioLabel.Text = LocalizationService.Get("GamingCpuPrioLabel");
            if (TxtGamingIoPrioLabel != null) TxtGamingIoPrioLabel.Text = LocalizationService.Get("GamingIoPrioLabel");
            if (TxtGamingOptFlush != null) TxtGamingOptFlush.Text = LocalizationService.Get("GamingOptFlush");
            if (TxtGamingOptSuspend != null) TxtGamingOptSuspend.Text = LocalizationService.Get("GamingOptSuspend");
            if (BtnGamingLaunch != null) BtnGamingLaunch.Content = LocalizationService.Get("BtnGamingLaunch");
            // The coming-soon title and description are set every time, whether or not that panel
            // is currently shown. This method changes no visibility.
            if (TxtGamingComingSoonTitle != null) TxtGamingComingSoonTitle.Text = LocalizationService.Get("GamingComingSoonTitle");
            if (TxtGamingComingSoonDesc != null) TxtGamingComingSoonDesc.Text = LocalizationService.Get("GamingComingSoonDesc");

            // Called after every dashboard caption has been written and before the other pages are
            // processed. The live resource display is therefore redrawn during the same language
            // switch that updated its captions, so the card does not mix the old and new
            // languages.
            UpdateLiveResourceDisplay();

            // CPU texts
            if (TxtCpuTitle != null) TxtCpuTitle.Text = LocalizationService.Get("CpuTitle");
            // In this block a TextBlock's key is its name without the Txt prefix, so
            // TxtCpuOptQuantumDesc reads CpuOptQuantumDesc. Buttons keep their full name as the
            // key, so BtnApplySelectedCpu reads BtnApplySelectedCpu. Following this pattern keeps
            // new options easy to match with their keys.
            if (TxtCpuDesc != null) TxtCpuDesc.Text = LocalizationService.Get("CpuDesc");
            if (TxtCpuCardPriorityTitle != null) TxtCpuCardPriorityTitle.Text = LocalizationService.Get("CpuCardPriorityTitle");
            if (TxtCpuOptSysRespTitle != null) TxtCpuOptSysRespTitle.Text = LocalizationService.Get("CpuOptSysRespTitle");
            if (TxtCpuOptSysRespDesc != null) TxtCpuOptSysRespDesc.Text = LocalizationService.Get("CpuOptSysRespDesc");
            if (TxtCpuOptNetThrottlingTitle != null) TxtCpuOptNetThrottlingTitle.Text = LocalizationService.Get("CpuOptNetThrottlingTitle");
            if (TxtCpuOptNetThrottlingDesc != null) TxtCpuOptNetThrottlingDesc.Text = LocalizationService.Get("CpuOptNetThrottlingDesc");
            if (TxtCpuOptGameTaskTitle != null) TxtCpuOptGameTaskTitle.Text = LocalizationService.Get("CpuOptGameTaskTitle");
            if (TxtCpuOptGameTaskDesc != null) TxtCpuOptGameTaskDesc.Text = LocalizationService.Get("CpuOptGameTaskDesc");
            if (TxtCpuOptThrottlingTitle != null) TxtCpuOptThrottlingTitle.Text = LocalizationService.Get("CpuOptThrottlingTitle");
            if (TxtCpuOptThrottlingDesc != null) TxtCpuOptThrottlingDesc.Text = LocalizationService.Get("CpuOptThrottlingDesc");
            if (TxtCpuOptQuantumTitle != null) TxtCpuOptQuantumTitle.Text = LocalizationService.Get("CpuOptQuantumTitle");
            if (TxtCpuOptQuantumDesc != null) TxtCpuOptQuantumDesc.Text = LocalizationService.Get("CpuOptQuantumDesc");

            // The kernel card follows the same layout as the priority card: one card title, then a
            // Title and Desc pair for each of its four options.
            if (TxtCpuCardKernelTitle != null) TxtCpuCardKernelTitle.Text = LocalizationService.Get("CpuCardKernelTitle");
            if (TxtCpuOptDistributeTimersTitle != null) TxtCpuOptDistributeTimersTitle.Text = LocalizationService.Get("CpuOptDistributeTimersTitle");
            if (TxtCpuOptDistributeTimersDesc != null) TxtCpuOptDistributeTimersDesc.Text = LocalizationService.Get("CpuOptDistributeTimersDesc");
            if (TxtCpuOptTimerCoalescingTitle != null) TxtCpuOptTimerCoalescingTitle.Text = LocalizationService.Get("CpuOptTimerCoalescingTitle");
            if (TxtCpuOptTimerCoalescingDesc != null) TxtCpuOptTimerCoalescingDesc.Text = LocalizationService.Get("CpuOptTimerCoalescingDesc");
            if (TxtCpuOptEnergyPollingTitle != null) TxtCpuOptEnergyPollingTitle.Text = LocalizationService.Get("CpuOptEnergyPollingTitle");
            if (TxtCpuOptEnergyPollingDesc != null) TxtCpuOptEnergyPollingDesc.Text = LocalizationService.Get("CpuOptEnergyPollingDesc");
            if (TxtCpuOptPackageIdleTitle != null) TxtCpuOptPackageIdleTitle.Text = LocalizationService.Get("CpuOptPackageIdleTitle");
            if (TxtCpuOptPackageIdleDesc != null) TxtCpuOptPackageIdleDesc.Text = LocalizationService.Get("CpuOptPackageIdleDesc");

            // Three power plan entries, each with a title and a description. Only their labels
            // change; which plan is selected or active is not read or altered here.
            if (TxtCpuCardPlansTitle != null) TxtCpuCardPlansTitle.Text = LocalizationService.Get("CpuCardPlansTitle");
            if (TxtCpuPlanHighTitle != null) TxtCpuPlanHighTitle.Text = LocalizationService.Get("CpuPlanHighTitle");
            if (TxtCpuPlanHighDesc != null) TxtCpuPlanHighDesc.Text = LocalizationService.Get("CpuPlanHighDesc");
            if (TxtCpuPlanUltTitle != null) TxtCpuPlanUltTitle.Text = LocalizationService.Get("CpuPlanUltTitle");
            if (TxtCpuPlanUltDesc != null) TxtCpuPlanUltDesc.Text = LocalizationService.Get("CpuPlanUltDesc");
            if (TxtCpuPlanBalTitle != null) TxtCpuPlanBalTitle.Text = LocalizationService.Get("CpuPlanBalTitle");
            if (TxtCpuPlanBalDesc != null) TxtCpuPlanBalDesc.Text = LocalizationService.Get("CpuPlanBalDesc");

            // Only the captions of the CPU action card and its apply and revert buttons change.
            // The buttons' enabled state and click handling are left as they were.
            if (TxtCpuCardActionsTitle != null) TxtCpuCardActionsTitle.Text = LocalizationService.Get("CpuCardActionsTitle");
            if (TxtCpuCardActionsDesc != null) TxtCpuCardActionsDesc.Text = LocalizationService.Get("CpuCardActionsDesc");
            if (BtnApplySelectedCpu != null) BtnApplySelectedCpu.Content = LocalizationService.Get("BtnApplySelectedCpu");
            if (BtnRevertAllCpu != null) BtnRevertAllCpu.Content = LocalizationService.Get("BtnRevertAllCpu");

            // GPU texts
            if (TxtGpuTitle != null) TxtGpuTitle.Text = LocalizationService.Get("GpuTitle");
            // The GPU page starts with its heading and the core card, whose six options each have
            // a Title and Desc pair.
            if (TxtGpuDesc != null) TxtGpuDesc.Text = LocalizationService.Get("GpuDesc");
            if (TxtGpuCardCoreTitle != null) TxtGpuCardCoreTitle.Text = LocalizationService.Get("GpuCardCoreTitle");
            if (TxtGpuOptHagsTitle != null) TxtGpuOptHagsTitle.Text = LocalizationService.Get("GpuOptHagsTitle");
            if (TxtGpuOptHagsDesc != null) TxtGpuOptHagsDesc.Text = LocalizationService.Get("GpuOptHagsDesc");
            if (TxtGpuOptGameModeTitle != null) TxtGpuOptGameModeTitle.Text = LocalizationService.Get("GpuOptGameModeTitle");
            if (TxtGpuOptGameModeDesc != null) TxtGpuOptGameModeDesc.Text = LocalizationService.Get("GpuOptGameModeDesc");
            if (TxtGpuOptGameDvrTitle != null) TxtGpuOptGameDvrTitle.Text = LocalizationService.Get("GpuOptGameDvrTitle");
            if (TxtGpuOptGameDvrDesc != null) TxtGpuOptGameDvrDesc.Text = LocalizationService.Get("GpuOptGameDvrDesc");
            if (TxtGpuOptD3dTitle != null) TxtGpuOptD3dTitle.Text = LocalizationService.Get("GpuOptD3dTitle");
            if (TxtGpuOptD3dDesc != null) TxtGpuOptD3dDesc.Text = LocalizationService.Get("GpuOptD3dDesc");
            if (TxtGpuOptFseTitle != null) TxtGpuOptFseTitle.Text = LocalizationService.Get("GpuOptFseTitle");
            if (TxtGpuOptFseDesc != null) TxtGpuOptFseDesc.Text = LocalizationService.Get("GpuOptFseDesc");
            if (TxtGpuOptD3d12Title != null) TxtGpuOptD3d12Title.Text = LocalizationService.Get("GpuOptD3d12Title");
            if (TxtGpuOptD3d12Desc != null) TxtGpuOptD3d12Desc.Text = LocalizationService.Get("GpuOptD3d12Desc");

            // The vendor card's captions for NVIDIA, AMD and Intel options are all set in every
            // call. This method reads no GPU information, so captions for a vendor the machine
            // does not have are still filled in.
            if (TxtGpuCardVendorTitle != null) TxtGpuCardVendorTitle.Text = LocalizationService.Get("GpuCardVendorTitle");
            if (TxtGpuOptNvPstateTitle != null) TxtGpuOptNvPstateTitle.Text = LocalizationService.Get("GpuOptNvPstateTitle");
            if (TxtGpuOptNvPstateDesc != null) TxtGpuOptNvPstateDesc.Text = LocalizationService.Get("GpuOptNvPstateDesc");
            if (TxtGpuOptNvPowerSavingTitle != null) TxtGpuOptNvPowerSavingTitle.Text = LocalizationService.Get("GpuOptNvPowerSavingTitle");
            if (TxtGpuOptNvPowerSavingDesc != null) TxtGpuOptNvPowerSavingDesc.Text = LocalizationService.Get("GpuOptNvPowerSavingDesc");
            if (TxtGpuOptNvLatencyTitle != null) TxtGpuOptNvLatencyTitle.Text = LocalizationService.Get("GpuOptNvLatencyTitle");
            if (TxtGpuOptNvLatencyDesc != null) TxtGpuOptNvLatencyDesc.Text = LocalizationService.Get("GpuOptNvLatencyDesc");
            if (TxtGpuOptNvEnergyTitle != null) TxtGpuOptNvEnergyTitle.Text = LocalizationService.Get("GpuOptNvEnergyTitle");
            if (TxtGpuOptNvEnergyDesc != null) TxtGpuOptNvEnergyDesc.Text = LocalizationService.Get("GpuOptNvEnergyDesc");

            // The AMD group has four Title and Desc pairs, written exactly like the NVIDIA pairs
            // above.
            if (TxtGpuOptAmdUlpsTitle != null) TxtGpuOptAmdUlpsTitle.Text = LocalizationService.Get("GpuOptAmdUlpsTitle");
            if (TxtGpuOptAmdUlpsDesc != null) TxtGpuOptAmdUlpsDesc.Text = LocalizationService.Get("GpuOptAmdUlpsDesc");
            if (TxtGpuOptAmdThermalTitle != null) TxtGpuOptAmdThermalTitle.Text = LocalizationService.Get("GpuOptAmdThermalTitle");
            if (TxtGpuOptAmdThermalDesc != null) TxtGpuOptAmdThermalDesc.Text = LocalizationService.Get("GpuOptAmdThermalDesc");
            if (TxtGpuOptAmdDeLagTitle != null) TxtGpuOptAmdDeLagTitle.Text = LocalizationService.Get("GpuOptAmdDeLagTitle");
            if (TxtGpuOptAmdDeLagDesc != null) TxtGpuOptAmdDeLagDesc.Text = LocalizationService.Get("GpuOptAmdDeLagDesc");
            if (TxtGpuOptAmdLogTitle != null) TxtGpuOptAmdLogTitle.Text = LocalizationService.Get("GpuOptAmdLogTitle");
            if (TxtGpuOptAmdLogDesc != null) TxtGpuOptAmdLogDesc.Text = LocalizationService.Get("GpuOptAmdLogDesc");

            // The Intel group has two Title and Desc pairs.
            if (TxtGpuOptIntelVramTitle != null) TxtGpuOptIntelVramTitle.Text = LocalizationService.Get("GpuOptIntelVramTitle");
            if (TxtGpuOptIntelVramDesc != null) TxtGpuOptIntelVramDesc.Text = LocalizationService.Get("GpuOptIntelVramDesc");
            if (TxtGpuOptIntelPowerTitle != null) TxtGpuOptIntelPowerTitle.Text = LocalizationService.Get("GpuOptIntelPowerTitle");
            if (TxtGpuOptIntelPowerDesc != null) TxtGpuOptIntelPowerDesc.Text = LocalizationService.Get("GpuOptIntelPowerDesc");

            // All three vendor warnings get their text on every call. Whether a warning is shown
            // is not decided here.
            if (TxtGpuNvidiaWarn != null) TxtGpuNvidiaWarn.Text = LocalizationService.Get("GpuNvidiaWarn");
            if (TxtGpuAmdWarn != null) TxtGpuAmdWarn.Text = LocalizationService.Get("GpuAmdWarn");
            if (TxtGpuIntelWarn != null) TxtGpuIntelWarn.Text = LocalizationService.Get("GpuIntelWarn");

            // These are the GPU action card captions and the apply and revert button captions.
            // Only their text changes.
            if (TxtGpuCardActionsTitle != null) TxtGpuCardActionsTitle.Text = LocalizationService.Get("GpuCardActionsTitle");
            if (TxtGpuCardActionsDesc != null) TxtGpuCardActionsDesc.Text = LocalizationService.Get("GpuCardActionsDesc");
            if (BtnApplySelectedGpu != null) BtnApplySelectedGpu.Content = LocalizationService.Get("BtnApplySelectedGpu");
            if (BtnRevertAllGpu != null) BtnRevertAllGpu.Content = LocalizationService.Get("BtnRevertAllGpu");

            // RamDisk texts
            if (TxtRamDiskTitle != null) TxtRamDiskTitle.Text = LocalizationService.Get("RamDiskTitle");
            // The RAM part of the RamDisk page has a heading, a card title and four Title and Desc
            // option pairs.
            if (TxtRamDiskDesc != null) TxtRamDiskDesc.Text = LocalizationService.Get("RamDiskDesc");
            if (TxtRamDiskCardRamTitle != null) TxtRamDiskCardRamTitle.Text = LocalizationService.Get("RamDiskCardRamTitle");
            if (TxtRamDiskOptSvcHostTitle != null) TxtRamDiskOptSvcHostTitle.Text = LocalizationService.Get("RamDiskOptSvcHostTitle");
            if (TxtRamDiskOptSvcHostDesc != null) TxtRamDiskOptSvcHostDesc.Text = LocalizationService.Get("RamDiskOptSvcHostDesc");
            if (TxtRamDiskOptPagingTitle != null) TxtRamDiskOptPagingTitle.Text = LocalizationService.Get("RamDiskOptPagingTitle");
            if (TxtRamDiskOptPagingDesc != null) TxtRamDiskOptPagingDesc.Text = LocalizationService.Get("RamDiskOptPagingDesc");
            if (TxtRamDiskOptSysCacheTitle != null) TxtRamDiskOptSysCacheTitle.Text = LocalizationService.Get("RamDiskOptSysCacheTitle");
            if (TxtRamDiskOptSysCacheDesc != null) TxtRamDiskOptSysCacheDesc.Text = LocalizationService.Get("RamDiskOptSysCacheDesc");
            if (TxtRamDiskOptCompressTitle != null) TxtRamDiskOptCompressTitle.Text = LocalizationService.Get("RamDiskOptCompressTitle");
            if (TxtRamDiskOptCompressDesc != null) TxtRamDiskOptCompressDesc.Text = LocalizationService.Get("RamDiskOptCompressDesc");

            // The storage card covers SSD, write cache, NTFS and HDD options in five Title and
            // Desc pairs, all set regardless of the installed drive type.
            if (TxtRamDiskCardStorageTitle != null) TxtRamDiskCardStorageTitle.Text = LocalizationService.Get("RamDiskCardStorageTitle");
            if (TxtRamDiskOptSsdPowerTitle != null) TxtRamDiskOptSsdPowerTitle.Text = LocalizationService.Get("RamDiskOptSsdPowerTitle");
            if (TxtRamDiskOptSsdPowerDesc != null) TxtRamDiskOptSsdPowerDesc.Text = LocalizationService.Get("RamDiskOptSsdPowerDesc");
            if (TxtRamDiskOptWriteCacheTitle != null) TxtRamDiskOptWriteCacheTitle.Text = LocalizationService.Get("RamDiskOptWriteCacheTitle");
            if (TxtRamDiskOptWriteCacheDesc != null) TxtRamDiskOptWriteCacheDesc.Text = LocalizationService.Get("RamDiskOptWriteCacheDesc");
            if (TxtRamDiskOptNtfs83Title != null) TxtRamDiskOptNtfs83Title.Text = LocalizationService.Get("RamDiskOptNtfs83Title");
            if (TxtRamDiskOptNtfs83Desc != null) TxtRamDiskOptNtfs83Desc.Text = LocalizationService.Get("RamDiskOptNtfs83Desc");
            if (TxtRamDiskOptNtfsMemTitle != null) TxtRamDiskOptNtfsMemTitle.Text = LocalizationService.Get("RamDiskOptNtfsMemTitle");
            if (TxtRamDiskOptNtfsMemDesc != null) TxtRamDiskOptNtfsMemDesc.Text = LocalizationService.Get("RamDiskOptNtfsMemDesc");
            if (TxtRamDiskOptHddSysMainTitle != null) TxtRamDiskOptHddSysMainTitle.Text = LocalizationService.Get("RamDiskOptHddSysMainTitle");
            if (TxtRamDiskOptHddSysMainDesc != null) TxtRamDiskOptHddSysMainDesc.Text = LocalizationService.Get("RamDiskOptHddSysMainDesc");

            // The SSD and HDD warnings are both filled in. This method does not pick which of them
            // is displayed.
            if (TxtRamDiskSsdWarn != null) TxtRamDiskSsdWarn.Text = LocalizationService.Get("RamDiskSsdWarn");
            if (TxtRamDiskHddWarn != null) TxtRamDiskHddWarn.Text = LocalizationService.Get("RamDiskHddWarn");

            // These are the RamDisk action card captions and the apply and revert button captions.
            if (TxtRamDiskCardActionsTitle != null) TxtRamDiskCardActionsTitle.Text = LocalizationService.Get("RamDiskCardActionsTitle");
            if (TxtRamDiskCardActionsDesc != null) TxtRamDiskCardActionsDesc.Text = LocalizationService.Get("RamDiskCardActionsDesc");
            if (BtnApplySelectedRamDisk != null) BtnApplySelectedRamDisk.Content = LocalizationService.Get("BtnApplySelectedRamDisk");
            if (BtnRevertAllRamDisk != null) BtnRevertAllRamDisk.Content = LocalizationService.Get("BtnRevertAllRamDisk");

            // Network texts
            if (TxtNetTitle != null) TxtNetTitle.Text = LocalizationService.Get("NetTitle");
            // The network page heading and the status card's title. The status text itself is
            // built separately further below.
            if (TxtNetDesc != null) TxtNetDesc.Text = LocalizationService.Get("NetDesc");
            if (TxtNetCardStatusTitle != null) TxtNetCardStatusTitle.Text = LocalizationService.Get("NetCardStatusTitle");
            if (TxtNetCardTcpTitle != null) TxtNetCardTcpTitle.Text = LocalizationService.Get("NetCardTcpTitle");
            // The TCP card's five options follow the same Title and Desc pairing and key
            // convention as the CPU page.
            if (TxtNetOptThrottlingTitle != null) TxtNetOptThrottlingTitle.Text = LocalizationService.Get("NetOptThrottlingTitle");
            if (TxtNetOptThrottlingDesc != null) TxtNetOptThrottlingDesc.Text = LocalizationService.Get("NetOptThrottlingDesc");
            if (TxtNetOptMaxPortTitle != null) TxtNetOptMaxPortTitle.Text = LocalizationService.Get("NetOptMaxPortTitle");
            if (TxtNetOptMaxPortDesc != null) TxtNetOptMaxPortDesc.Text = LocalizationService.Get("NetOptMaxPortDesc");
            if (TxtNetOptTimedWaitTitle != null) TxtNetOptTimedWaitTitle.Text = LocalizationService.Get("NetOptTimedWaitTitle");
            if (TxtNetOptTimedWaitDesc != null) TxtNetOptTimedWaitDesc.Text = LocalizationService.Get("NetOptTimedWaitDesc");
            if (TxtNetOptNagleTitle != null) TxtNetOptNagleTitle.Text = LocalizationService.Get("NetOptNagleTitle");
            if (TxtNetOptNagleDesc != null) TxtNetOptNagleDesc.Text = LocalizationService.Get("NetOptNagleDesc");
            if (TxtNetOptAckFreqTitle != null) TxtNetOptAckFreqTitle.Text = LocalizationService.Get("NetOptAckFreqTitle");
            if (TxtNetOptAckFreqDesc != null) TxtNetOptAckFreqDesc.Text = LocalizationService.Get("NetOptAckFreqDesc");

            // The adapter card's captions for the Wi-Fi and Ethernet options are set whatever kind
            // of adapter is in use.
            if (TxtNetCardAdapterTitle != null) TxtNetCardAdapterTitle.Text = LocalizationService.Get("NetCardAdapterTitle");
            if (TxtNetOptWifiTitle != null) TxtNetOptWifiTitle.Text = LocalizationService.Get("NetOptWifiTitle");
            if (TxtNetOptWifiDesc != null) TxtNetOptWifiDesc.Text = LocalizationService.Get("NetOptWifiDesc");
            if (TxtNetOptEthernetPowerTitle != null) TxtNetOptEthernetPowerTitle.Text = LocalizationService.Get("NetOptEthernetPowerTitle");
            if (TxtNetOptEthernetPowerDesc != null) TxtNetOptEthernetPowerDesc.Text = LocalizationService.Get("NetOptEthernetPowerDesc");
            if (TxtNetOptEthernetIntrTitle != null) TxtNetOptEthernetIntrTitle.Text = LocalizationService.Get("NetOptEthernetIntrTitle");
            if (TxtNetOptEthernetIntrDesc != null) TxtNetOptEthernetIntrDesc.Text = LocalizationService.Get("NetOptEthernetIntrDesc");

            // The Wi-Fi, Ethernet and offline warnings all get their text. Showing or hiding them
            // is not handled in this method.
            if (TxtNetWifiWarn != null) TxtNetWifiWarn.Text = LocalizationService.Get("NetWifiWarn");
            if (TxtNetEthernetWarn != null) TxtNetEthernetWarn.Text = LocalizationService.Get("NetEthernetWarn");
            if (TxtNetOfflineWarn != null) TxtNetOfflineWarn.Text = LocalizationService.Get("NetOfflineWarn");

            // These are the network action card captions and the apply and revert button captions.
            if (TxtNetCardActionsTitle != null) TxtNetCardActionsTitle.Text = LocalizationService.Get("NetCardActionsTitle");
            if (TxtNetCardActionsDesc != null) TxtNetCardActionsDesc.Text = LocalizationService.Get("NetCardActionsDesc");
            if (BtnApplySelectedNet != null) BtnApplySelectedNet.Content = LocalizationService.Get("BtnApplySelectedNet");
            if (BtnRevertAllNet != null) BtnRevertAllNet.Content = LocalizationService.Get("BtnRevertAllNet");

            // The network query sits outside the null check below, so it runs on every call even
            // when TxtNetStatusDisplay is absent. The call is synchronous, so its duration is
            // added to the language switch on the UI thread.
            NetworkConnectionInfo netInfo = HardwareService.GetNetworkConnectionInfo();
            if (TxtNetStatusDisplay != null)
            {
                // Unlike other labels, this text does not come from LocalizationService.Get. The
                // connection info already carries one summary per language. The string comparison
                // is ordinal and case-sensitive, so only exactly "ID" selects
                // ActiveInterfaceSummaryId; "id", "EN" or any other value selects
                // ActiveInterfaceSummary.
                TxtNetStatusDisplay.Text = LocalizationService.CurrentLanguage == "ID" ? netInfo.ActiveInterfaceSummaryId : netInfo.ActiveInterfaceSummary;
            }

            // Input texts
            if (TxtInputTitle != null) TxtInputTitle.Text = LocalizationService.Get("InputTitle");
            // The input page heading and its buffer card, whose four options each have a Title and
            // Desc pair.
            if (TxtInputDesc != null) TxtInputDesc.Text = LocalizationService.Get("InputDesc");
            if (TxtInputCardBufferTitle != null) TxtInputCardBufferTitle.Text = LocalizationService.Get("InputCardBufferTitle");
            if (TxtInputOptMouseQueueTitle != null) TxtInputOptMouseQueueTitle.Text = LocalizationService.Get("InputOptMouseQueueTitle");
            if (TxtInputOptMouseQueueDesc != null) TxtInputOptMouseQueueDesc.Text = LocalizationService.Get("InputOptMouseQueueDesc");
            if (TxtInputOptKbdQueueTitle != null) TxtInputOptKbdQueueTitle.Text = LocalizationService.Get("InputOptKbdQueueTitle");
            if (TxtInputOptKbdQueueDesc != null) TxtInputOptKbdQueueDesc.Text = LocalizationService.Get("InputOptKbdQueueDesc");
            if (TxtInputOptCsrssTitle != null) TxtInputOptCsrssTitle.Text = LocalizationService.Get("InputOptCsrssTitle");
            if (TxtInputOptCsrssDesc != null) TxtInputOptCsrssDesc.Text = LocalizationService.Get("InputOptCsrssDesc");
            if (TxtInputOptUsbSleepTitle != null) TxtInputOptUsbSleepTitle.Text = LocalizationService.Get("InputOptUsbSleepTitle");
            if (TxtInputOptUsbSleepDesc != null) TxtInputOptUsbSleepDesc.Text = LocalizationService.Get("InputOptUsbSleepDesc");

            // The response card has four Title and Desc pairs, including the mouse curve and
            // filter keys options.
            if (TxtInputCardResponseTitle != null) TxtInputCardResponseTitle.Text = LocalizationService.Get("InputCardResponseTitle");
            if (TxtInputOptDriverPriTitle != null) TxtInputOptDriverPriTitle.Text = LocalizationService.Get("InputOptDriverPriTitle");
            if (TxtInputOptDriverPriDesc != null) TxtInputOptDriverPriDesc.Text = LocalizationService.Get("InputOptDriverPriDesc");
            if (TxtInputOptKeyboardTitle != null) TxtInputOptKeyboardTitle.Text = LocalizationService.Get("InputOptKeyboardTitle");
            if (TxtInputOptKeyboardDesc != null) TxtInputOptKeyboardDesc.Text = LocalizationService.Get("InputOptKeyboardDesc");
            if (TxtInputOptMouseCurveTitle != null) TxtInputOptMouseCurveTitle.Text = LocalizationService.Get("InputOptMouseCurveTitle");
            if (TxtInputOptMouseCurveDesc != null) TxtInputOptMouseCurveDesc.Text = LocalizationService.Get("InputOptMouseCurveDesc");
            if (TxtInputOptFilterKeysTitle != null) TxtInputOptFilterKeysTitle.Text = LocalizationService.Get("InputOptFilterKeysTitle");
            if (TxtInputOptFilterKeysDesc != null) TxtInputOptFilterKeysDesc.Text = LocalizationService.Get("InputOptFilterKeysDesc");

            // These are the input action card captions and the apply and revert button captions.
            if (TxtInputCardActionsTitle != null) TxtInputCardActionsTitle.Text = LocalizationService.Get("InputCardActionsTitle");
            if (TxtInputCardActionsDesc != null) TxtInputCardActionsDesc.Text = LocalizationService.Get("InputCardActionsDesc");
            if (BtnApplySelectedInput != null) BtnApplySelectedInput.Content = LocalizationService.Get("BtnApplySelectedInput");
            if (BtnRevertAllInput != null) BtnRevertAllInput.Content = LocalizationService.Get("BtnRevertAllInput");

            // BCD texts
            if (TxtBcdTitle != null) TxtBcdTitle.Text = LocalizationService.Get("BcdTitle");
            // The BCD page heading and the timer card, with three Title and Desc option pairs.
            if (TxtBcdDesc != null) TxtBcdDesc.Text = LocalizationService.Get("BcdDesc");
            if (TxtBcdCardTimerTitle != null) TxtBcdCardTimerTitle.Text = LocalizationService.Get("BcdCardTimerTitle");
            if (TxtBcdOptDynamicTickTitle != null) TxtBcdOptDynamicTickTitle.Text = LocalizationService.Get("BcdOptDynamicTickTitle");
            if (TxtBcdOptDynamicTickDesc != null) TxtBcdOptDynamicTickDesc.Text = LocalizationService.Get("BcdOptDynamicTickDesc");
            if (TxtBcdOptPlatformTickTitle != null) TxtBcdOptPlatformTickTitle.Text = LocalizationService.Get("BcdOptPlatformTickTitle");
            if (TxtBcdOptPlatformTickDesc != null) TxtBcdOptPlatformTickDesc.Text = LocalizationService.Get("BcdOptPlatformTickDesc");
            if (TxtBcdOptHypervisorTitle != null) TxtBcdOptHypervisorTitle.Text = LocalizationService.Get("BcdOptHypervisorTitle");
            if (TxtBcdOptHypervisorDesc != null) TxtBcdOptHypervisorDesc.Text = LocalizationService.Get("BcdOptHypervisorDesc");

            // The boot card has four Title and Desc pairs.
            if (TxtBcdCardBootTitle != null) TxtBcdCardBootTitle.Text = LocalizationService.Get("BcdCardBootTitle");
            if (TxtBcdOptQuietTitle != null) TxtBcdOptQuietTitle.Text = LocalizationService.Get("BcdOptQuietTitle");
            if (TxtBcdOptQuietDesc != null) TxtBcdOptQuietDesc.Text = LocalizationService.Get("BcdOptQuietDesc");
            if (TxtBcdOptTimeoutTitle != null) TxtBcdOptTimeoutTitle.Text = LocalizationService.Get("BcdOptTimeoutTitle");
            if (TxtBcdOptTimeoutDesc != null) TxtBcdOptTimeoutDesc.Text = LocalizationService.Get("BcdOptTimeoutDesc");
            if (TxtBcdOptTscSyncTitle != null) TxtBcdOptTscSyncTitle.Text = LocalizationService.Get("BcdOptTscSyncTitle");
            if (TxtBcdOptTscSyncDesc != null) TxtBcdOptTscSyncDesc.Text = LocalizationService.Get("BcdOptTscSyncDesc");
            if (TxtBcdOptBootStatusTitle != null) TxtBcdOptBootStatusTitle.Text = LocalizationService.Get("BcdOptBootStatusTitle");
            if (TxtBcdOptBootStatusDesc != null) TxtBcdOptBootStatusDesc.Text = LocalizationService.Get("BcdOptBootStatusDesc");

            // These are the BCD action card captions and the apply and revert button captions.
            if (TxtBcdCardActionsTitle != null) TxtBcdCardActionsTitle.Text = LocalizationService.Get("BcdCardActionsTitle");
            if (TxtBcdCardActionsDesc != null) TxtBcdCardActionsDesc.Text = LocalizationService.Get("BcdCardActionsDesc");
            if (BtnApplySelectedBcd != null) BtnApplySelectedBcd.Content = LocalizationService.Get("BtnApplySelectedBcd");
            if (BtnRevertAllBcd != null) BtnRevertAllBcd.Content = LocalizationService.Get("BtnRevertAllBcd");

            // Cleaner texts
            if (TxtCleanerTitle != null) TxtCleanerTitle.Text = LocalizationService.Get("CleanerTitle");
            // The cleaner page heading and the junk card title.
            if (TxtCleanerDesc != null) TxtCleanerDesc.Text = LocalizationService.Get("CleanerDesc");
            if (TxtCleanerCardJunkTitle != null) TxtCleanerCardJunkTitle.Text = LocalizationService.Get("CleanerCardJunkTitle");
            // Cleaner options are captioned through separate TxtChk TextBlocks rather than a
            // checkbox's Content, so TxtChkUserTemp reads ChkUserTemp. The checked state of each
            // option is left unchanged.
            if (TxtChkUserTemp != null) TxtChkUserTemp.Text = LocalizationService.Get("ChkUserTemp");
            if (TxtChkUserTempDesc != null) TxtChkUserTempDesc.Text = LocalizationService.Get("ChkUserTempDesc");
            if (TxtChkWinTemp != null) TxtChkWinTemp.Text = LocalizationService.Get("ChkWinTemp");
            if (TxtChkWinTempDesc != null) TxtChkWinTempDesc.Text = LocalizationService.Get("ChkWinTempDesc");
            if (TxtChkWinLogs != null) TxtChkWinLogs.Text = LocalizationService.Get("ChkWinLogs");
            if (TxtChkWinLogsDesc != null) TxtChkWinLogsDesc.Text = LocalizationService.Get("ChkWinLogsDesc");
            if (TxtChkThumbCache != null) TxtChkThumbCache.Text = LocalizationService.Get("ChkThumbCache");
            if (TxtChkThumbCacheDesc != null) TxtChkThumbCacheDesc.Text = LocalizationService.Get("ChkThumbCacheDesc");
            if (TxtChkRecycle != null) TxtChkRecycle.Text = LocalizationService.Get("ChkRecycle");
            if (TxtChkRecycleDesc != null) TxtChkRecycleDesc.Text = LocalizationService.Get("ChkRecycleDesc");

            // The advanced cleaner card follows the same caption and description pairing for its
            // four options.
            if (TxtCleanerCardAdvTitle != null) TxtCleanerCardAdvTitle.Text = LocalizationService.Get("CleanerCardAdvTitle");
            if (TxtChkPrefetch != null) TxtChkPrefetch.Text = LocalizationService.Get("ChkPrefetch");
            if (TxtChkPrefetchDesc != null) TxtChkPrefetchDesc.Text = LocalizationService.Get("ChkPrefetchDesc");
            if (TxtChkWinUpdate != null) TxtChkWinUpdate.Text = LocalizationService.Get("ChkWinUpdate");
            if (TxtChkWinUpdateDesc != null) TxtChkWinUpdateDesc.Text = LocalizationService.Get("ChkWinUpdateDesc");
            if (TxtChkDns != null) TxtChkDns.Text = LocalizationService.Get("ChkDns");
            if (TxtChkDnsDesc != null) TxtChkDnsDesc.Text = LocalizationService.Get("ChkDnsDesc");
            if (TxtChkSsdTrim != null) TxtChkSsdTrim.Text = LocalizationService.Get("ChkSsdTrim");
            if (TxtChkSsdTrimDesc != null) TxtChkSsdTrimDesc.Text = LocalizationService.Get("ChkSsdTrimDesc");

            if (TxtCleanerCardActionTitle != null) TxtCleanerCardActionTitle.Text = LocalizationService.Get("CleanerCardActionTitle");
            // The status line is reset to the ready text on every call. Any result text from an
            // earlier clean is replaced by the ready message when the language is switched.
            if (TxtCleanerStatus != null) TxtCleanerStatus.Text = LocalizationService.Get("CleanerReady");
            // Only the file and space labels change. The counts shown next to them are not written
            // here.
            if (TxtCleanerFilesLabel != null) TxtCleanerFilesLabel.Text = LocalizationService.Get("CleanerFilesLabel");
            if (TxtCleanerSpaceLabel != null) TxtCleanerSpaceLabel.Text = LocalizationService.Get("CleanerSpaceLabel");
            // The select-all and deselect-all buttons read the generic keys BtnSelectAll and
            // BtnDeselectAll rather than cleaner-specific keys, so editing those keys changes
            // every place that uses them.
            if (BtnSelectAllClean != null) BtnSelectAllClean.Content = LocalizationService.Get("BtnSelectAll");
            if (BtnDeselectAllClean != null) BtnDeselectAllClean.Content = LocalizationService.Get("BtnDeselectAll");
            if (BtnRunClean != null) BtnRunClean.Content = LocalizationService.Get("BtnRunClean");

            // Startup texts
            if (TxtStartupTitle != null) TxtStartupTitle.Text = LocalizationService.Get("StartupTitle");
            // The startup page heading and card captions are plain lookups.
            if (TxtStartupDesc != null) TxtStartupDesc.Text = LocalizationService.Get("StartupDesc");
            if (TxtStartupCardTitle != null) TxtStartupCardTitle.Text = LocalizationService.Get("StartupCardTitle");
            if (TxtStartupCardDesc != null) TxtStartupCardDesc.Text = LocalizationService.Get("StartupCardDesc");
            // A single space is appended to each count label. For example, if the key resolves to
            // the text Total:, the label becomes Total: followed by one space. The same applies to
            // the enabled and disabled labels.
            if (LblStartupTotal != null) LblStartupTotal.Text = LocalizationService.Get("StartupTotalLabel") + " ";
            if (LblStartupEnabled != null) LblStartupEnabled.Text = LocalizationService.Get("StartupEnabledLabel") + " ";
            if (LblStartupDisabled != null) LblStartupDisabled.Text = LocalizationService.Get("StartupDisabledLabel") + " ";
            // The scanning status and empty-list messages receive their text whether or not a scan
            // is running or the list is empty.
            if (BtnScanStartup != null) BtnScanStartup.Content = LocalizationService.Get("BtnScanStartup");
            if (TxtStartupScanningStatus != null) TxtStartupScanningStatus.Text = LocalizationService.Get("StartupScanning");
            if (TxtStartupEmpty != null) TxtStartupEmpty.Text = LocalizationService.Get("StartupNoApps");

            // Re-render active startup items if any
            if (_startupItems != null && _startupItems.Count > 0)
            {
                // Rebuilds the startup list so per-item text follows the new language. It is
                // skipped when _startupItems is null or holds no items, so a page that has never
                // been scanned is left with the captions set just above.
                RenderStartupItems(_startupItems);
            }

            // Others texts
            if (TxtOthersTitle != null) TxtOthersTitle.Text = LocalizationService.Get("OthersTitle");
            // The Others page heading and description are plain lookups.
            if (TxtOthersDesc != null) TxtOthersDesc.Text = LocalizationService.Get("OthersDesc");

            // Each module card on the Others page gets a title, a description and an open button.
            if (TxtOthersCardWinUpdateTitle != null) TxtOthersCardWinUpdateTitle.Text = LocalizationService.Get("OthersCardWinUpdateTitle");
            if (TxtOthersCardWinUpdateDesc != null) TxtOthersCardWinUpdateDesc.Text = LocalizationService.Get("OthersCardWinUpdateDesc");
            // BtnOpenWinUpdate has its own key. The six other open buttons below all share
            // BtnOpenModule.
            if (BtnOpenWinUpdate != null) BtnOpenWinUpdate.Content = LocalizationService.Get("BtnOpenWinUpdate");

            if (TxtOthersCardPowerTitle != null) TxtOthersCardPowerTitle.Text = LocalizationService.Get("OthersCardPowerTitle");
            if (TxtOthersCardPowerDesc != null) TxtOthersCardPowerDesc.Text = LocalizationService.Get("OthersCardPowerDesc");
            // This button and the power, services, security, visual, UAC and NVIDIA open buttons
            // share the key BtnOpenModule, so one translation edit changes all six captions at
            // once.
            if (BtnOpenPower != null) BtnOpenPower.Content = LocalizationService.Get("BtnOpenModule");

            if (TxtOthersCardServicesTitle != null) TxtOthersCardServicesTitle.Text = LocalizationService.Get("OthersCardServicesTitle");
            if (TxtOthersCardServicesDesc != null) TxtOthersCardServicesDesc.Text = LocalizationService.Get("OthersCardServicesDesc");
            if (BtnOpenServices != null) BtnOpenServices.Content = LocalizationService.Get("BtnOpenModule");

            if (TxtOthersCardWinSecurityTitle != null) TxtOthersCardWinSecurityTitle.Text = LocalizationService.Get("OthersCardWinSecurityTitle");
            if (TxtOthersCardWinSecurityDesc != null) TxtOthersCardWinSecurityDesc.Text = LocalizationService.Get("OthersCardWinSecurityDesc");
            if (BtnOpenWinSecurity != null) BtnOpenWinSecurity.Content = LocalizationService.Get("BtnOpenModule");

            if (TxtOthersCardVisualTitle != null) TxtOthersCardVisualTitle.Text = LocalizationService.Get("OthersCardVisualTitle");
            if (TxtOthersCardVisualDesc != null) TxtOthersCardVisualDesc.Text = LocalizationService.Get("OthersCardVisualDesc");
            if (BtnOpenVisual != null) BtnOpenVisual.Content = LocalizationService.Get("BtnOpenModule");

            if (TxtOthersCardUacTitle != null) TxtOthersCardUacTitle.Text = LocalizationService.Get("OthersCardUacTitle");
            if (TxtOthersCardUacDesc != null) TxtOthersCardUacDesc.Text = LocalizationService.Get("OthersCardUacDesc");
            if (BtnOpenUac != null) BtnOpenUac.Content = LocalizationService.Get("BtnOpenModule");

            if (TxtOthersCardNvidiaTitle != null) TxtOthersCardNvidiaTitle.Text = LocalizationService.Get("OthersCardNvidiaTitle");
            if (TxtOthersCardNvidiaDesc != null) TxtOthersCardNvidiaDesc.Text = LocalizationService.Get("OthersCardNvidiaDesc");
            if (BtnOpenNvidia != null) BtnOpenNvidia.Content = LocalizationService.Get("BtnOpenModule");

            // BtnBackToOthers and the six suffixed back buttons set in the following blocks all
            // read the key BtnBackToOthers, so they always show identical text.
            if (BtnBackToOthers != null) BtnBackToOthers.Content = LocalizationService.Get("BtnBackToOthers");

            // WinUpdate texts
            if (TxtWinUpdateTitle != null) TxtWinUpdateTitle.Text = LocalizationService.Get("WinUpdateTitle");
            // The WinUpdate page heading, card title and note are plain lookups.
            if (TxtWinUpdateDesc != null) TxtWinUpdateDesc.Text = LocalizationService.Get("WinUpdateDesc");
            if (TxtWinUpdateCardWubTitle != null) TxtWinUpdateCardWubTitle.Text = LocalizationService.Get("WinUpdateCardWubTitle");
            if (TxtWinUpdateNote != null) TxtWinUpdateNote.Text = LocalizationService.Get("WinUpdateNote");
            // These are the lock, unlock and launch button captions. Only their text changes; no
            // update setting is read or changed.
            if (BtnWubLock != null) BtnWubLock.Content = LocalizationService.Get("BtnWubLock");
            if (BtnWubUnlock != null) BtnWubUnlock.Content = LocalizationService.Get("BtnWubUnlock");
            if (BtnLaunchWub != null) BtnLaunchWub.Content = LocalizationService.Get("BtnLaunchWub");
            // This suffixed back button is set in the WinUpdate block and shares the
            // BtnBackToOthers key.
            if (BtnBackToOthers_Power != null) BtnBackToOthers_Power.Content = LocalizationService.Get("BtnBackToOthers");

            // Power texts
            if (TxtPowerTitle != null) TxtPowerTitle.Text = LocalizationService.Get("PowerTitle");
            // The Power page heading and tweaks card, with three Title and Desc option pairs.
            if (TxtPowerDesc != null) TxtPowerDesc.Text = LocalizationService.Get("PowerDesc");
            if (TxtPowerCardTweaksTitle != null) TxtPowerCardTweaksTitle.Text = LocalizationService.Get("PowerCardTweaksTitle");
            if (TxtPowerOptHibernateTitle != null) TxtPowerOptHibernateTitle.Text = LocalizationService.Get("PowerOptHibernateTitle");
            if (TxtPowerOptHibernateDesc != null) TxtPowerOptHibernateDesc.Text = LocalizationService.Get("PowerOptHibernateDesc");
            if (TxtPowerOptSleepTitle != null) TxtPowerOptSleepTitle.Text = LocalizationService.Get("PowerOptSleepTitle");
            if (TxtPowerOptSleepDesc != null) TxtPowerOptSleepDesc.Text = LocalizationService.Get("PowerOptSleepDesc");
            if (TxtPowerOptDeviceTitle != null) TxtPowerOptDeviceTitle.Text = LocalizationService.Get("PowerOptDeviceTitle");
            if (TxtPowerOptDeviceDesc != null) TxtPowerOptDeviceDesc.Text = LocalizationService.Get("PowerOptDeviceDesc");
            if (TxtPowerCardActionsTitle != null) TxtPowerCardActionsTitle.Text = LocalizationService.Get("PowerCardActionsTitle");
            if (TxtPowerCardActionsDesc != null) TxtPowerCardActionsDesc.Text = LocalizationService.Get("PowerCardActionsDesc");
            // These are the power note, the action card captions and the apply and revert button
            // captions.
            if (TxtPowerNote != null) TxtPowerNote.Text = LocalizationService.Get("PowerNote");
            if (BtnApplySelectedPower != null) BtnApplySelectedPower.Content = LocalizationService.Get("BtnApplySelectedPower");
            if (BtnRevertAllPower != null) BtnRevertAllPower.Content = LocalizationService.Get("BtnRevertAllPower");
            // This suffixed back button is set in the Power block with the shared key.
            if (BtnBackToOthers_Services != null) BtnBackToOthers_Services.Content = LocalizationService.Get("BtnBackToOthers");

            // Services texts
            if (TxtServicesTitle != null) TxtServicesTitle.Text = LocalizationService.Get("ServicesTitle");
            // The Services page has basic, standard and revert cards, each with a title, a
            // description and a button caption.
            if (TxtServicesDesc != null) TxtServicesDesc.Text = LocalizationService.Get("ServicesDesc");
            if (TxtServicesCardBasicTitle != null) TxtServicesCardBasicTitle.Text = LocalizationService.Get("ServicesCardBasicTitle");
            if (TxtServicesCardBasicDesc != null) TxtServicesCardBasicDesc.Text = LocalizationService.Get("ServicesCardBasicDesc");
            if (BtnApplyBasicServices != null) BtnApplyBasicServices.Content = LocalizationService.Get("BtnApplyBasicServices");
            if (TxtServicesCardStandardTitle != null) TxtServicesCardStandardTitle.Text = LocalizationService.Get("ServicesCardStandardTitle");
            if (TxtServicesCardStandardDesc != null) TxtServicesCardStandardDesc.Text = LocalizationService.Get("ServicesCardStandardDesc");
            if (BtnApplyStandardServices != null) BtnApplyStandardServices.Content = LocalizationService.Get("BtnApplyStandardServices");
            if (TxtServicesCardRevertTitle != null) TxtServicesCardRevertTitle.Text = LocalizationService.Get("ServicesCardRevertTitle");
            if (TxtServicesCardRevertDesc != null) TxtServicesCardRevertDesc.Text = LocalizationService.Get("ServicesCardRevertDesc");
            if (BtnRevertAllServices != null) BtnRevertAllServices.Content = LocalizationService.Get("BtnRevertAllServices");
            // The stability notice title and description are plain lookups.
            if (TxtServicesStabilityTitle != null) TxtServicesStabilityTitle.Text = LocalizationService.Get("ServicesStabilityTitle");
            if (TxtServicesStabilityDesc != null) TxtServicesStabilityDesc.Text = LocalizationService.Get("ServicesStabilityDesc");
            // This suffixed back button is set in the Services block with the shared key.
            if (BtnBackToOthers_Security != null) BtnBackToOthers_Security.Content = LocalizationService.Get("BtnBackToOthers");

            // Security texts
            if (TxtWinSecurityTitle != null) TxtWinSecurityTitle.Text = LocalizationService.Get("WinSecurityTitle");
            // The security page heading, its card captions and the disable and revert button
            // captions.
            if (TxtWinSecurityDesc != null) TxtWinSecurityDesc.Text = LocalizationService.Get("WinSecurityDesc");
            if (TxtWinSecurityCardTitle != null) TxtWinSecurityCardTitle.Text = LocalizationService.Get("WinSecurityCardTitle");
            if (TxtWinSecurityCardDesc != null) TxtWinSecurityCardDesc.Text = LocalizationService.Get("WinSecurityCardDesc");
            if (BtnDisableSecurity != null) BtnDisableSecurity.Content = LocalizationService.Get("BtnDisableSecurity");
            if (BtnRevertSecurity != null) BtnRevertSecurity.Content = LocalizationService.Get("BtnRevertSecurity");
            // The security notice title and description are set regardless of the current security
            // state.
            if (TxtWinSecurityNoticeTitle != null) TxtWinSecurityNoticeTitle.Text = LocalizationService.Get("WinSecurityNoticeTitle");
            if (TxtWinSecurityNoticeDesc != null) TxtWinSecurityNoticeDesc.Text = LocalizationService.Get("WinSecurityNoticeDesc");
            // This suffixed back button is set in the Security block with the shared key.
            if (BtnBackToOthers_Visual != null) BtnBackToOthers_Visual.Content = LocalizationService.Get("BtnBackToOthers");

            // Visual Effects texts
            if (TxtVisualTitle != null) TxtVisualTitle.Text = LocalizationService.Get("VisualTitle");
            // The visual effects page heading and tweaks card, with three Title and Desc option
            // pairs.
            if (TxtVisualDesc != null) TxtVisualDesc.Text = LocalizationService.Get("VisualDesc");
            if (TxtVisualCardTweaksTitle != null) TxtVisualCardTweaksTitle.Text = LocalizationService.Get("VisualCardTweaksTitle");
            if (TxtVisualOptAnimationsTitle != null) TxtVisualOptAnimationsTitle.Text = LocalizationService.Get("VisualOptAnimationsTitle");
            if (TxtVisualOptAnimationsDesc != null) TxtVisualOptAnimationsDesc.Text = LocalizationService.Get("VisualOptAnimationsDesc");
            if (TxtVisualOptTransparencyTitle != null) TxtVisualOptTransparencyTitle.Text = LocalizationService.Get("VisualOptTransparencyTitle");
            if (TxtVisualOptTransparencyDesc != null) TxtVisualOptTransparencyDesc.Text = LocalizationService.Get("VisualOptTransparencyDesc");
            if (TxtVisualOptTitleBarTitle != null) TxtVisualOptTitleBarTitle.Text = LocalizationService.Get("VisualOptTitleBarTitle");
            if (TxtVisualOptTitleBarDesc != null) TxtVisualOptTitleBarDesc.Text = LocalizationService.Get("VisualOptTitleBarDesc");
            if (TxtVisualCardActionsTitle != null) TxtVisualCardActionsTitle.Text = LocalizationService.Get("VisualCardActionsTitle");
            if (TxtVisualCardActionsDesc != null) TxtVisualCardActionsDesc.Text = LocalizationService.Get("VisualCardActionsDesc");
            // These are the apply, revert and launch button captions. Only their text is set.
            if (BtnApplyVisual != null) BtnApplyVisual.Content = LocalizationService.Get("BtnApplyVisual");
            if (BtnRevertVisual != null) BtnRevertVisual.Content = LocalizationService.Get("BtnRevertVisual");
            if (BtnLaunchPerfOptions != null) BtnLaunchPerfOptions.Content = LocalizationService.Get("BtnLaunchPerfOptions");
            // This suffixed back button is set in the Visual block with the shared key.
            if (BtnBackToOthers_Uac != null) BtnBackToOthers_Uac.Content = LocalizationService.Get("BtnBackToOthers");

            // UAC texts
            if (TxtUacTitle != null) TxtUacTitle.Text = LocalizationService.Get("UacTitle");
            // The UAC page heading and tweaks card, with two Title and Desc option pairs.
            if (TxtUacDesc != null) TxtUacDesc.Text = LocalizationService.Get("UacDesc");
            if (TxtUacCardTweaksTitle != null) TxtUacCardTweaksTitle.Text = LocalizationService.Get("UacCardTweaksTitle");
            if (TxtUacOptDisableTitle != null) TxtUacOptDisableTitle.Text = LocalizationService.Get("UacOptDisableTitle");
            if (TxtUacOptDisableDesc != null) TxtUacOptDisableDesc.Text = LocalizationService.Get("UacOptDisableDesc");
            if (TxtUacOptNoBlackScreenTitle != null) TxtUacOptNoBlackScreenTitle.Text = LocalizationService.Get("UacOptNoBlackScreenTitle");
            if (TxtUacOptNoBlackScreenDesc != null) TxtUacOptNoBlackScreenDesc.Text = LocalizationService.Get("UacOptNoBlackScreenDesc");
            if (TxtUacCardActionsTitle != null) TxtUacCardActionsTitle.Text = LocalizationService.Get("UacCardActionsTitle");
            if (TxtUacCardActionsDesc != null) TxtUacCardActionsDesc.Text = LocalizationService.Get("UacCardActionsDesc");
            // These are the UAC apply and revert button captions.
            if (BtnApplyUac != null) BtnApplyUac.Content = LocalizationService.Get("BtnApplyUac");
            if (BtnRevertUac != null) BtnRevertUac.Content = LocalizationService.Get("BtnRevertUac");
            // This suffixed back button is set in the UAC block with the shared key.
            if (BtnBackToOthers_Nvidia != null) BtnBackToOthers_Nvidia.Content = LocalizationService.Get("BtnBackToOthers");

            // Nvidia texts
            if (TxtNvidiaTitle != null) TxtNvidiaTitle.Text = LocalizationService.Get("NvidiaTitle");
            // The NVIDIA page heading, card captions, apply button and notice are plain lookups.
            if (TxtNvidiaDesc != null) TxtNvidiaDesc.Text = LocalizationService.Get("NvidiaDesc");
            if (TxtNvidiaCardTitle != null) TxtNvidiaCardTitle.Text = LocalizationService.Get("NvidiaCardTitle");
            if (TxtNvidiaCardDesc != null) TxtNvidiaCardDesc.Text = LocalizationService.Get("NvidiaCardDesc");
            if (BtnApplyNvidiaSettings != null) BtnApplyNvidiaSettings.Content = LocalizationService.Get("BtnApplyNvidiaSettings");
            if (TxtNvidiaNoticeTitle != null) TxtNvidiaNoticeTitle.Text = LocalizationService.Get("NvidiaNoticeTitle");
            if (TxtNvidiaNoticeDesc != null) TxtNvidiaNoticeDesc.Text = LocalizationService.Get("NvidiaNoticeDesc");

            // Restore texts
            if (TxtRestoreTitle != null) TxtRestoreTitle.Text = LocalizationService.Get("RestoreTitle");
            // The restore page heading and the create card captions.
            if (TxtRestoreDesc != null) TxtRestoreDesc.Text = LocalizationService.Get("RestoreDesc");
            if (TxtRestoreCreateCardTitle != null) TxtRestoreCreateCardTitle.Text = LocalizationService.Get("RestoreCreateCardTitle");
            if (TxtRestoreCreateCardDesc != null) TxtRestoreCreateCardDesc.Text = LocalizationService.Get("RestoreCreateCardDesc");
            // Only the input's label changes. Any description the user has typed into the restore
            // input is kept.
            if (TxtRestoreInputLabel != null) TxtRestoreInputLabel.Text = LocalizationService.Get("RestoreInputLabel");
            if (BtnCreateRestoreTab != null) BtnCreateRestoreTab.Content = LocalizationService.Get("BtnCreateRestoreTab");
            // The open card and wizard captions, and the open button caption.
            if (TxtRestoreOpenCardTitle != null) TxtRestoreOpenCardTitle.Text = LocalizationService.Get("RestoreOpenCardTitle");
            if (TxtRestoreOpenCardDesc != null) TxtRestoreOpenCardDesc.Text = LocalizationService.Get("RestoreOpenCardDesc");
            if (TxtRestoreWizardLabel != null) TxtRestoreWizardLabel.Text = LocalizationService.Get("RestoreWizardLabel");
            if (TxtRestoreWizardDesc != null) TxtRestoreWizardDesc.Text = LocalizationService.Get("RestoreWizardDesc");
            if (BtnOpenSystemRestore != null) BtnOpenSystemRestore.Content = LocalizationService.Get("BtnOpenSystemRestore");

            // The license page controls are written without null checks, so they must exist before
            // this method runs or the call throws a NullReferenceException.
            TxtLicTitle.Text = LocalizationService.Get("LicTitle");
            TxtLicDesc.Text = LocalizationService.Get("LicDesc");
            TxtLicKeyLabel.Text = LocalizationService.Get("LicKeyLabel");
            BtnValidateLic.Content = LocalizationService.Get("BtnValidateLic");
            BtnRemoveLic.Content = LocalizationService.Get("BtnRemoveLic");

            // Picks the license status line from LicenseService state rather than from a key.
            // Premium status takes priority. Otherwise the "not activated" text is written only
            // when no key has been typed.
            if (LicenseService.IsPremium)
            {
                // The plan name is formatted for the current language so it can be embedded in the
                // status text below.
                string planName = FormatPlanName(LicenseService.CurrentPlan, LocalizationService.CurrentLanguage);
                // Both status texts are inline literals, not LocalizationService entries, so
                // changing language data does not change them. If the plan name came back as Pro,
                // the non-ID text would read Status: [ACTIVE] License Active (Pro).
                TxtLicenseStatus.Text = LocalizationService.CurrentLanguage == "ID" ? $"Status: [AKTIF] Lisensi Aktif ({planName})" : $"Status: [ACTIVE] License Active ({planName})";
            }
            else if (string.IsNullOrEmpty(TxtLicenseInput?.Text))
            {
                // The null-conditional makes a missing TxtLicenseInput count as empty. When the
                // user is not premium but has typed a key, neither branch runs and
                // TxtLicenseStatus keeps whatever text it already had.
                TxtLicenseStatus.Text = LocalizationService.CurrentLanguage == "ID" ? "Status: Belum diaktivasi" : "Status: Not activated";
            }

            // Logs texts
            TxtLogsTitle.Text = LocalizationService.Get("LogsTitle");
            // The logs page heading and refresh button are unguarded, so they must exist when this
            // runs. The log content itself is not reloaded here.
            TxtLogsDesc.Text = LocalizationService.Get("LogsDesc");
            BtnRefreshLogs.Content = LocalizationService.Get("BtnRefreshLogs");

            // Settings texts
            TxtSettingsTitle.Text = LocalizationService.Get("SettingsTitle");
            // The settings headings below are also unguarded assignments.
            TxtSettingsDesc.Text = LocalizationService.Get("SettingsDesc");

            TxtLangGroupTitle.Text = LocalizationService.Get("LangGroupTitle");
            // Only the language radio buttons' captions change. Their IsChecked state is
            // untouched, so setting them does not trigger a language selection.
            RadioLangEn.Content = LocalizationService.Get("OptLangEn");
            RadioLangId.Content = LocalizationService.Get("OptLangId");

            TxtThemeGroupTitle.Text = LocalizationService.Get("ThemeGroupTitle");
            // The theme radio captions follow the same rule: only Content changes, and the
            // selected theme is not altered.
            RadioThemeDark.Content = LocalizationService.Get("OptThemeDark");
            RadioThemeLight.Content = LocalizationService.Get("OptThemeLight");

            // The About title is re-chosen on every call, so it switches between the premium and
            // free keys whenever this method runs after a change in LicenseService.IsPremium.
            TxtAboutGroupTitle.Text = LicenseService.IsPremium ? LocalizationService.Get("AboutGroupTitlePremium") : LocalizationService.Get("AboutGroupTitleFree");
            // The version and developer texts come from language keys rather than being read from
            // the program itself.
            TxtAboutVersion.Text = LocalizationService.Get("AboutVersion");
            TxtAboutDev.Text = LocalizationService.Get("AboutDev");
            // The web label and the update and upgrade buttons are guarded, unlike the About lines
            // above them.
            if (TxtAboutWebLabel != null) TxtAboutWebLabel.Text = LocalizationService.Get("AboutWebLabel");
            if (BtnCheckUpdates != null) BtnCheckUpdates.Content = LocalizationService.Get("BtnCheckUpdates");
            if (BtnHeaderUpgrade != null) BtnHeaderUpgrade.Content = LocalizationService.Get("BtnHeaderUpgrade");

            // Pro Modal
            if (TxtModalSubTitle != null) TxtModalSubTitle.Text = LocalizationService.Get("ModalSubTitle");
            // The upgrade modal's captions are set whether or not the modal is open.
            if (TxtModalEnterKey != null) TxtModalEnterKey.Text = LocalizationService.Get("ModalEnterKey");
            if (BtnModalActivate != null) BtnModalActivate.Content = LocalizationService.Get("BtnModalActivate");
            if (BtnModalBuy != null) BtnModalBuy.Content = LocalizationService.Get("BtnModalBuy");
            if (BtnModalFree != null) BtnModalFree.Content = LocalizationService.Get("BtnModalFree");
            if (BtnModalClose != null) BtnModalClose.Content = LocalizationService.Get("BtnModalClose");

            // Changelog texts
            if (BtnViewChangelog != null) BtnViewChangelog.Content = LocalizationService.Get("BtnViewChangelog");
            // The changelog modal title, subtitle and close button caption are plain lookups.
            if (TxtChangelogModalTitle != null) TxtChangelogModalTitle.Text = LocalizationService.Get("ChangelogModalTitle");
            if (TxtChangelogModalSub != null) TxtChangelogModalSub.Text = LocalizationService.Get("ChangelogModalSub");
            if (BtnCloseChangelog != null) BtnCloseChangelog.Content = LocalizationService.Get("BtnCloseChangelog");
            // The whole changelog body is replaced by the single ChangelogBody entry on every
            // call, so the displayed changelog is whatever that key holds in the current language.
            if (TxtChangelogContent != null) TxtChangelogContent.Text = LocalizationService.Get("ChangelogBody");
        }
    }
}
