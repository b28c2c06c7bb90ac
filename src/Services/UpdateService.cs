/*
 * Checks a JSON endpoint for a newer release and opens a download page in the browser.
 * CheckForUpdatesAsync fetches the document through one shared HttpClient, copies the known fields
 * into an UpdateInfo, and sets HasUpdate by comparing LatestVersion against the built-in
 * CurrentVersion through IsVersionHigher. Network, HTTP and parsing problems come back through
 * IsSuccess and ErrorMessage instead of exceptions. OpenDownloadPage passes only an http or https
 * address to the shell and uses a fixed page otherwise.
 */
using System;
using System.Diagnostics;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace VelreNia.Services
{
    public class UpdateInfo
    {
        public string CurrentVersion { get; set; } = "1.0.0";
        public string LatestVersion { get; set; } = "1.0.0";
        public string ReleaseDate { get; set; } = "";
        public string Changelog { get; set; } = "";
        public string DownloadUrl { get; set; } = "https://downloads.example";
        public bool IsSuccess { get; set; }
        public bool HasUpdate { get; set; }
        public string ErrorMessage { get; set; } = "";
    }

    public static class UpdateService
    {
        public const string CurrentVersion = "1.0.0";
        public const string DefaultUpdateApiUrl = "https://downloads.example/api/version.json";
        /// <summary>
        /// One client is reused across calls. A request running past eight seconds is cancelled,
        /// and the resulting exception is reported through ErrorMessage.
        /// </summary>
        private static readonly HttpClient _httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(8) };

        /// <summary>
        /// Memeriksa pembaruan dari server (alamat API bawaan atau kustom dari user).
        /// </summary>
        public static async Task<UpdateInfo> CheckForUpdatesAsync(string? customUrl = null)
        {
            var info = new UpdateInfo();
            // A null, empty or whitespace-only customUrl falls back to the default address.
            string target = !string.IsNullOrWhiteSpace(customUrl) ? customUrl : DefaultUpdateApiUrl;

            try
            {
                using var response = await _httpClient.GetAsync(target);
                if (response.IsSuccessStatusCode)
                {
                    var json = await response.Content.ReadAsStringAsync();
                    // A body that is not valid JSON throws, and the catch turns that into
                    // IsSuccess false.
                    using var doc = JsonDocument.Parse(json);
                    var root = doc.RootElement;

                    // "version" takes precedence over "latest_version". If neither is present,
                    // LatestVersion keeps its default, which equals CurrentVersion, so HasUpdate
                    // ends up false. A non-string value makes GetString throw, and the catch
                    // records that as a failure.
                    if (root.TryGetProperty("version", out var ver) || root.TryGetProperty("latest_version", out ver))
                    {
                        info.LatestVersion = ver.GetString() ?? CurrentVersion;
                    }
                    if (root.TryGetProperty("release_date", out var rel))
                    {
                        info.ReleaseDate = rel.GetString() ?? "";
                    }
                    if (root.TryGetProperty("changelog", out var changelog))
                    {
                        info.Changelog = changelog.GetString() ?? "";
                    }
                    if (root.TryGetProperty("download_url", out var dl))
                    {
                        info.DownloadUrl = dl.GetString() ?? "https://downloads.example";
                    }

                    // Example: a remote "v1.2.0" against 1.0.0 gives true.
                    info.HasUpdate = IsVersionHigher(info.LatestVersion, CurrentVersion);
                    info.IsSuccess = true;
                    return info;
                }
                else
                {
                    info.IsSuccess = false;
                    // On a non-success status, HasUpdate stays false and ErrorMessage carries the
                    // status name.
                    info.ErrorMessage = $"Server returned HTTP {response.StatusCode}";
                }
            }
            catch (Exception ex)
            {
                info.IsSuccess = false;
                info.ErrorMessage = ex.Message;
            }

            return info;
        }

        /// <summary>
        /// Membandingkan dua string versi (X.Y.Z). Mengembalikan True jika remoteVer > localVer.
        /// </summary>
        public static bool IsVersionHigher(string? remoteVer, string? localVer)
        {
            try
            {
                // Version.TryParse needs at least major.minor, so "2" fails and the result is
                // false. A missing build part counts as lower: a remote "1.0.0" is higher than a
                // local "1.0".
                if (Version.TryParse(remoteVer?.Trim().TrimStart('v', 'V'), out var remote) &&
                    Version.TryParse(localVer?.Trim().TrimStart('v', 'V'), out var local))
                {
                    return remote > local;
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Membuka halaman unduhan langsung pada browser default.
        /// </summary>
        public static void OpenDownloadPage(string? url = null)
        {
            try
            {
                // File paths and other schemes are rejected in favor of the fixed page.
                string target = !string.IsNullOrEmpty(url)
                    && Uri.TryCreate(url, UriKind.Absolute, out var uri)
                    && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
                    ? url : "https://downloads.example";
                // UseShellExecute lets the operating system open the URL in the default browser
                // instead of starting it as an executable. Launch errors are ignored.
                Process.Start(new ProcessStartInfo
                {
                    FileName = target,
                    UseShellExecute = true
                });
            }
            catch { }
        }
    }
}
