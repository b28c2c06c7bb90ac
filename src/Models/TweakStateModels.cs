/*
 * Holds plain settable boolean flags, grouped into one class per tuning area: CPU, GPU, memory and
 * disk, network, input, and boot configuration. Every flag is an auto-property that starts false
 * until a caller sets it. The only logic is one read-only flag in the input group, which is
 * computed from two other flags.
 */
namespace VelreNia.Services
{
    /// <summary>
    /// Scheduler, timer and power-management flags for the processor area.
    /// </summary>
    public class CpuTweakState
    {
        public bool SystemResponsivenessOptimized { get; set; }
        public bool NetworkThrottlingIndexDisabled { get; set; }
        public bool GameTaskPriorityOptimized { get; set; }
        public bool PowerThrottlingDisabled { get; set; }
        public bool QuantumOptimized { get; set; }
        public bool DistributeTimersOptimized { get; set; }
        public bool TimerCoalescingDisabled { get; set; }
        public bool EnergyPollingDisabled { get; set; }
        public bool PackageIdleDisabled { get; set; }
    }

    /// <summary>
    /// Graphics flags: general ones first, then groups whose name prefixes mark the vendor they
    /// apply to.
    /// </summary>
    public class GpuTweakState
    {
        public bool HagsEnabled { get; set; }
        public bool GameModeEnabled { get; set; }
        public bool GameDvrDisabled { get; set; }
        public bool D3dLowLatencyEnabled { get; set; }
        public bool FseBehaviorOptimized { get; set; }
        public bool D3d12PipelineEnabled { get; set; }
        public bool NvidiaPstateLocked { get; set; }
        public bool NvidiaPowerSavingDisabled { get; set; }
        public bool NvidiaLatencyOptimized { get; set; }
        public bool NvidiaEnergyDisabled { get; set; }
        public bool AmdUlpsDisabled { get; set; }
        public bool AmdThermalBypassed { get; set; }
        public bool AmdDeLagOptimized { get; set; }
        public bool AmdLogDisabled { get; set; }
        public bool IntelVramAllocated { get; set; }
        public bool IntelPowerOptimized { get; set; }
    }

    /// <summary>
    /// Memory, paging, disk-cache and file-system flags share this one class.
    /// </summary>
    public class RamDiskTweakState
    {
        public bool SvcHostOptimized { get; set; }
        public bool DisablePagingExecutiveOptimized { get; set; }
        public bool LargeSystemCacheOptimized { get; set; }
        public bool MemoryCompressionOptimized { get; set; }
        public bool SsdPowerStateOptimized { get; set; }
        public bool DiskWriteCacheOptimized { get; set; }
        public bool Ntfs83NameDisabled { get; set; }
        public bool NtfsMemoryUsageOptimized { get; set; }
        public bool HddSysMainDisabled { get; set; }
    }

    /// <summary>
    /// Network stack and adapter flags, covering both port and timing values and per-adapter power
    /// or latency settings.
    /// </summary>
    public class NetworkTweakState
    {
        public bool NetworkThrottlingDisabled { get; set; }
        public bool MaxUserPortOptimized { get; set; }
        public bool TimedWaitDelayOptimized { get; set; }
        public bool NagleAlgorithmDisabled { get; set; }
        public bool AckFrequencyOptimized { get; set; }
        public bool WifiLowLatencyEnabled { get; set; }
        public bool EthernetPowerSavingDisabled { get; set; }
        public bool EthernetInterruptModerationOptimized { get; set; }
    }

    /// <summary>
    /// Input-device flags for queue sizes, priorities, repeat rate, pointer precision and
    /// accessibility filters.
    /// </summary>
    public class InputTweakState
    {
        public bool MouseQueueSizeOptimized { get; set; }
        public bool KeyboardQueueSizeOptimized { get; set; }
        public bool CsrssPriorityOptimized { get; set; }
        public bool UsbPowerSleepDisabled { get; set; }
        public bool DriverThreadPriorityOptimized { get; set; }
        public bool KeyboardRepeatRateOptimized { get; set; }
        public bool MousePrecisionOptimized { get; set; }
        public bool AccessibilityFiltersDisabled { get; set; }
        /// <summary>
        /// Computed from the two queue flags and has no setter, so it is true only when both are
        /// set. For example, a true mouse flag with a false keyboard flag yields false.
        /// </summary>
        public bool DataQueueSizeOptimized => MouseQueueSizeOptimized && KeyboardQueueSizeOptimized;
    }

    /// <summary>
    /// Boot-configuration flags for tick, hypervisor, boot display, timeout, TSC sync, failure
    /// handling and NX options.
    /// </summary>
    public class BcdTweakState
    {
        public bool DynamicTickDisabled { get; set; }
        public bool PlatformTickDisabled { get; set; }
        public bool HypervisorDisabled { get; set; }
        public bool QuietBootEnabled { get; set; }
        public bool TimeoutReduced { get; set; }
        public bool TscSyncOptimized { get; set; }
        public bool BootStatusIgnoreFailures { get; set; }
        public bool NxAlwaysOff { get; set; }
    }
}
