using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Diagnostics;
using VelreNia.Services;
using VelreNia.Views;
namespace VelreNia;
public partial class MainWindow : Window
{
    [System.Runtime.InteropServices.DllImport("psapi.dll")]
    static extern int EmptyWorkingSet(IntPtr hProcess);

    /// <summary>
    /// Συμπιέζει τη μνήμη της τρέχουσας διεργασίας (πλήρες GC και EmptyWorkingSet).
    /// </summary>
    public static void TrimProcessMemory()
    {
        try
        {
            GC.Collect(2, GCCollectionMode.Forced, true, true);
            GC.WaitForPendingFinalizers();
            GC.Collect(2, GCCollectionMode.Forced, true, true);
            using var proc = Process.GetCurrentProcess();
            EmptyWorkingSet(proc.Handle);
        }
        catch { }
    }

    private bool _isInitializing = true;

    public MainWindow()
    {
        _isInitializing = true;
        InitializeComponent();

        // IMMEDIATE PAINT: Εφαρμογή cached license badge πριν το Loaded event
        // Αυτό εξαλείφει το badge flicker στο πρώτο frame
        try
        {
            LicenseService.InitializeCachedLicenseState();
            var cached = LicenseService.GetSavedLicenseRecord();
            if (cached != null)
            {
                UpdateLicenseBadge(true, cached.Plan);
            }
            else
            {
                UpdateLicenseBadge(false, "Free");
            }
        }
        catch { }

        Loaded += MainWindow_Loaded;
        
        // Subscribe στο LicenseService event
        LicenseService.OnLicenseStateChanged += LicenseService_OnLicenseStateChanged;
        
        // AUTO-RECONNECT: Παρακολούθηση αλλαγών δικτύου (Offline → Online)
        try
        {
            System.Net.NetworkInformation.NetworkChange.NetworkAvailabilityChanged += OnNetworkChanged;
            System.Net.NetworkInformation.NetworkChange.NetworkAddressChanged += OnNetworkChanged;
        }
        catch { }
        
        // Offline License Heartbeat
        StartOfflineHeartbeatTimer();
    }
}
