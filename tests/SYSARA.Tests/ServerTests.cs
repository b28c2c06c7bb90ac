using System.Text.Json;
using VelreNia.Services;
using Xunit;

namespace SYSARA.Tests
{
    public class ServerTests : IClassFixture<StubServers>
    {
        private readonly StubServers _stubs;

        public ServerTests(StubServers stubs) => _stubs = stubs;

        [Fact]
        public async Task RefusedLicenceStaysFreeNotifiesAndIsNotKept()
        {
            Environment.SetEnvironmentVariable("SYSARA_LICENSE_URL", _stubs.LicenseUrl);
            int raised = 0;
            Action onChanged = () => raised++;
            LicenseService.OnLicenseStateChanged += onChanged;
            try
            {
                var result = await LicenseService.ValidateLicenseAsync(" SYS-PREM-0001 ");
                Assert.Equal(("INVALID", false), (result.Status, result.IsValid));
                Assert.Equal("License key not found: SYS-PREM-0001", result.Message);
                Assert.False(LicenseService.IsPremium);
                Assert.Equal("Free", LicenseService.CurrentPlan);
                Assert.True(raised > 0);

                LicenseService.InitializeCachedLicenseState();
                Assert.Equal((false, "Free", ""), (LicenseService.IsPremium, LicenseService.CurrentPlan, LicenseService.GetSavedLicenseKey()));
            }
            finally
            {
                LicenseService.OnLicenseStateChanged -= onChanged;
            }
        }

        [Fact]
        public async Task EmptyLicenceKeyAndMissingServerAreRefused()
        {
            Environment.SetEnvironmentVariable("SYSARA_LICENSE_URL", "http://127.0.0.1:" + StubServers.ClosedPort());
            Assert.Equal("EMPTY_KEY", (await LicenseService.ValidateLicenseAsync("  ")).Status);
            var offline = await LicenseService.ValidateLicenseAsync("SYS-PREM-0002");
            Assert.Equal(("NO_CONNECTION", false), (offline.Status, LicenseService.IsPremium));
            Assert.NotEmpty(offline.Message);
        }

        [Fact]
        public async Task UpdateCheckReadsTheServedVersionFile()
        {
            var served = JsonDocument.Parse(File.ReadAllText(Path.Combine(StubServers.StubsDir, "version.json"))).RootElement;
            var info = await UpdateService.CheckForUpdatesAsync(_stubs.UpdateUrl + "/api/version.json");
            Assert.True(info.IsSuccess, info.ErrorMessage);
            Assert.Equal(served.GetProperty("version").GetString(), info.LatestVersion);
            Assert.Equal(served.GetProperty("changelog").GetString(), info.Changelog);
            Assert.Equal(served.GetProperty("download_url").GetString(), info.DownloadUrl);
            Assert.True(info.HasUpdate);
        }

        [Fact]
        public async Task UpdateCheckFailsWithAMessage()
        {
            var unreachable = await UpdateService.CheckForUpdatesAsync($"http://127.0.0.1:{StubServers.ClosedPort()}/api/version.json");
            Assert.False(unreachable.IsSuccess || unreachable.HasUpdate);
            Assert.NotEmpty(unreachable.ErrorMessage);
            var missing = await UpdateService.CheckForUpdatesAsync(_stubs.UpdateUrl + "/api/missing.json");
            Assert.False(missing.IsSuccess || missing.HasUpdate);
            Assert.Contains("NotFound", missing.ErrorMessage);
        }

        [Fact]
        public void VersionComparison()
        {
            Assert.True(UpdateService.IsVersionHigher("v1.0.10", "1.0.9"));
            Assert.False(UpdateService.IsVersionHigher("1.0.0", "1.0.0"));
            Assert.False(UpdateService.IsVersionHigher("latest", "1.0.0"));
        }
    }
}
