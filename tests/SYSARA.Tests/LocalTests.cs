using System.Net.NetworkInformation;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using VelreNia.Services;
using Xunit;

namespace SYSARA.Tests
{
    public class ViewTests
    {
        // InitializeComponent fills every internal control field from the view by name (cast to the field's type)
        // and wires every Button with a Tag to the danger advisory of that key.
        [Fact]
        public void ViewNamesEveryDeclaredControlAndDangerButton()
        {
            var app = typeof(LicenseService).Assembly;
            var view = XDocument.Load(app.GetManifestResourceStream("MainWindow.xaml")!);
            XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
            var named = view.Descendants().Where(e => e.Attribute(x + "Name") != null).ToDictionary(e => e.Attribute(x + "Name")!.Value, e => e.Name.LocalName);
            using var pe = new PEReader(File.OpenRead(app.Location));
            var md = pe.GetMetadataReader();
            var window = md.TypeDefinitions.Select(md.GetTypeDefinition).Single(t => md.GetString(t.Name) == "MainWindow");
            var declared = new List<(string Name, string Type)>();
            foreach (var field in window.GetFields().Select(md.GetFieldDefinition))
            {
                var signature = md.GetBlobReader(field.Signature);
                signature.ReadSignatureHeader();
                if ((field.Attributes & FieldAttributes.FieldAccessMask) == FieldAttributes.Assembly && signature.ReadSignatureTypeCode() == SignatureTypeCode.TypeHandle
                    && signature.ReadTypeHandle() is { Kind: HandleKind.TypeReference } type)
                    declared.Add((md.GetString(field.Name), md.GetString(md.GetTypeReference((TypeReferenceHandle)type).Name)));
            }
            Assert.NotEmpty(declared);
            Assert.All(declared, d => Assert.Equal(d.Type, named.GetValueOrDefault(d.Name)));

            var tags = view.Descendants().Where(e => e.Name.LocalName == "Button").Select(e => e.Attribute("Tag")?.Value).OfType<string>().Order();
            Assert.Equal(("CpuPowerThrottling CpuTimerCoalescing CpuPackageIdle GpuNvPstate GpuNvPowerSaving GpuAmdUlps GpuAmdThermal RamPaging " +
                "RamLargeCache RamCompression DiskWriteCache NetEthernetPower NetEthernetIntr InputUsbSleep BcdDynamicTick BcdPlatformTick " +
                "BcdHypervisor BcdTscSync BcdBootStatus PowerHibernate PowerSleep PowerDevice UacDisable WinSecurity WinUpdate").Split(' ').Order(), tags);
            Assert.All(tags, t => Assert.NotNull(DangerAdvisoryService.GetAdvisory(t)));
        }
    }

    public class LanguageAndSettingsTests
    {
        [Fact]
        public void LanguageSwitchesTextsAndFallsBackToTheKey()
        {
            try
            {
                LocalizationService.SetLanguage("ID");
                string id = LocalizationService.Get("BtnBackToOthers");
                LocalizationService.SetLanguage("fr");
                Assert.Equal("EN", LocalizationService.CurrentLanguage);
                string en = LocalizationService.Get("BtnBackToOthers");
                Assert.NotEqual(en, id);
                Assert.NotEqual("BtnBackToOthers", en);
                Assert.Equal("NoSuchKey", LocalizationService.Get("NoSuchKey"));
            }
            finally
            {
                LocalizationService.SetLanguage("EN");
            }
        }

        [Fact]
        public void SavedSettingsAreReadBack()
        {
            SettingsService.SaveSettings("ID", "Light");
            string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SYSARAPremium", "settings.json");
            var saved = JsonSerializer.Deserialize<AppSettings>(File.ReadAllText(file))!;
            Assert.Equal(("ID", "Light"), (saved.Language, saved.Theme));
            Assert.Equal("Light", SettingsService.Current.Theme);
        }
    }

    public class ToolTests
    {
        private sealed class SyncProgress<T>(Action<T> report) : IProgress<T>
        {
            public void Report(T value) => report(value);
        }

        [Fact]
        public async Task UserTempCleaningEmptiesOnlyTheTempFolder()
        {
            if (OperatingSystem.IsWindows()) return; // there TMPDIR is ignored and the cleaner would empty the user's real temp folder
            var root = Directory.CreateTempSubdirectory("sysara-clean");
            string temp = Directory.CreateDirectory(Path.Combine(root.FullName, "temp", "sub")).Parent!.FullName;
            File.WriteAllBytes(Path.Combine(temp, "a.tmp"), new byte[100]);
            File.WriteAllBytes(Path.Combine(temp, "sub", "b.log"), new byte[50]);
            string outside = Path.Combine(root.FullName, "keep.txt");
            File.WriteAllText(outside, "keep");
            string? oldTemp = Environment.GetEnvironmentVariable("TMPDIR");
            var percentages = new List<int>();
            try
            {
                Environment.SetEnvironmentVariable("TMPDIR", temp);
                var result = await CleanerService.RunDeepCleanAsync(true, false, false, false, false, false, false, false, false,
                    new SyncProgress<CleanerProgress>(p => percentages.Add(p.Percentage)));
                Assert.Equal((2, 150L), (result.FilesDeleted, result.BytesFreed));
                Assert.Empty(Directory.GetFileSystemEntries(temp));
                Assert.True(File.Exists(outside));
                Assert.Equal(new[] { 50, 100 }, percentages);
            }
            finally
            {
                Environment.SetEnvironmentVariable("TMPDIR", oldTemp);
                root.Delete(true);
            }
        }

        [Fact]
        public void StartupFolderScanListsItsProgramsOnly()
        {
            var dir = Directory.CreateTempSubdirectory("sysara-startup");
            foreach (string name in new[] { "Discord.lnk", "Sync Tool.exe", "desktop.ini" })
                File.WriteAllText(Path.Combine(dir.FullName, name), "");
            var items = StartupService.ScanStartupFolder(dir.FullName, StartupSource.StartupFolderCommon);
            Assert.Equal(new[] { "Discord", "Sync Tool" }, items.Select(i => i.Name).Order());
            Assert.All(items, i => Assert.Equal((true, StartupSource.StartupFolderCommon), (i.IsEnabled, i.Source)));
            Assert.Empty(StartupService.ScanStartupFolder(Path.Combine(dir.FullName, "missing"), StartupSource.StartupFolderUser));
            dir.Delete(true);
        }

        [Fact]
        public void DangerAdvisoryByKey()
        {
            var advisory = DangerAdvisoryService.GetAdvisory("uacdisable")!;
            Assert.NotEqual(advisory.RisksEN, advisory.RisksID);
            Assert.All(new[] { advisory.FeatureTitleEN, advisory.DescriptionEN, advisory.DescriptionID, advisory.RecommendationEN, advisory.RecommendationID }, Assert.NotEmpty);
            Assert.Null(DangerAdvisoryService.GetAdvisory("NoSuchFeature"));
            Assert.Null(DangerAdvisoryService.GetAdvisory(" "));
        }

        [Fact]
        public void LogsAreKeptShownAndCleared()
        {
            string? added = null;
            Action<string> onAdded = line => added = line;
            LoggerService.OnLogAdded += onAdded;
            try
            {
                LoggerService.Log("CPU tweak: [OPTIMIZED]");
                Assert.EndsWith("- CPU tweak: [OPTIMIZED]", added);
                Assert.Contains(added!, LoggerService.GetLogs());
                LoggerService.ClearLogs();
                Assert.Equal("", LoggerService.GetLogs());
            }
            finally
            {
                LoggerService.OnLogAdded -= onAdded;
            }
        }
    }

    public class SystemTests
    {
        [Fact]
        public void NetworkDetectionMatchesTheActiveInterfaces()
        {
            var up = NetworkInterface.GetAllNetworkInterfaces().Where(n => n.OperationalStatus == OperationalStatus.Up
                && !Regex.IsMatch(n.Name + n.Description, "Virtual|vEthernet|Hyper-V|VMware", RegexOptions.IgnoreCase)).ToList();
            var info = HardwareService.GetNetworkConnectionInfo();
            Assert.Equal(up.Any(n => n.NetworkInterfaceType == NetworkInterfaceType.Wireless80211), info.IsWifiActive);
            Assert.Equal(up.Any(n => n.NetworkInterfaceType == NetworkInterfaceType.Ethernet), info.IsEthernetActive);
            Assert.NotEmpty(info.ActiveInterfaceSummary);
            Assert.NotEqual(info.ActiveInterfaceSummary, info.ActiveInterfaceSummaryId);
        }

        [Fact]
        public void PowerPlanNameFromPowercfg()
        {
            Assert.Equal("Balanced", OptimizationService.ParsePowerPlanName("Power Scheme GUID: 381b4222-f694-41f0-9685-ff5bb260df2e  (Balanced)\r\n"));
            Assert.Equal("Unknown", OptimizationService.ParsePowerPlanName("garbage output"));
        }

        [Fact]
        public void BcdEntriesFromBcdedit()
        {
            const string output = "\r\nWindows Boot Loader\r\n-------------------\r\nidentifier              {current}\r\n" +
                "device                  partition=C:\r\npath                    \\WINDOWS\\system32\\winload.efi\r\n" +
                "description             Windows 11\r\nlocale                  en-US\r\nnx                      OptIn\r\n" +
                "bootmenupolicy          Standard\r\ndisabledynamictick      Yes\r\nuseplatformtick         Yes\r\n" +
                "hypervisorlaunchtype    Off\r\ntscsyncpolicy           Enhanced\r\nbootstatuspolicy        IgnoreAllFailures\r\n";
            var entries = OptimizationService.ParseBcdEntries(output);
            Assert.Equal("{current}", entries["identifier"]);
            Assert.Equal("Windows 11", entries["description"]);
            Assert.Equal(("Yes", "Yes", "Off"), (entries["disabledynamictick"], entries["useplatformtick"], entries["hypervisorlaunchtype"]));
            Assert.Equal(("Enhanced", "IgnoreAllFailures"), (entries["tscsyncpolicy"], entries["bootstatuspolicy"]));
        }
    }
}
