/*
 * Decides whether the app runs on a paid plan by sending a key and this machine's hardware
 * fingerprint to a licensing server, then keeps the outcome in static properties that the rest of
 * the app reads. A successful check writes a signed record to a file under the user's local
 * application data, protected with Windows DPAPI using entropy built from the fingerprint. At
 * startup, InitializeCachedLicenseState reads that record back so the premium state can be
 * restored without a network call. When the server reports a key as unbound, validation hands off
 * to a second endpoint that binds the key to this machine.
 */
using System;
using System.IO;
using System.Management;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace VelreNia.Services
{
    /// <summary>
    /// Online license validation with automatic HWID binding.
    /// </summary>
    public static class LicenseService
    {
        /// <summary>
        /// SaveLicenseKey creates this folder on the first save if it does not exist.
        /// </summary>
        private static readonly string LicenseDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SYSARAPremium");
        /// <summary>
        /// Holds the DPAPI-protected JSON of a VerifiedLicenseRecord. GetSavedLicenseRecord reads
        /// it, SaveLicenseKey writes it and RemoveSavedLicense deletes it.
        /// </summary>
        private static readonly string LicenseFilePath = Path.Combine(LicenseDir, "lk.dat");

        /// <summary>
        /// Set to true only by a valid server response, by a successful bind, or by a cached record
        /// that passes both checks in InitializeCachedLicenseState.
        /// </summary>
        public static bool IsPremium { get; private set; } = false;
        /// <summary>
        /// Set to "Free" after most failures and to "Offline" only when the bind request throws.
        /// Otherwise it holds the plan string the server returned, defaulting to "Premium".
        /// </summary>
        public static string CurrentPlan { get; private set; } = "Free";
        /// <summary>
        /// Empty until GetHwidFingerprint first runs. After that the value is fixed for the life of
        /// the process, even when it came from the fallback path.
        /// </summary>
        public static string CachedHwid { get; private set; } = "";

        /// <summary>
        /// Raised after state changes in validation, binding, RemoveSavedLicense and SetFreePlan.
        /// It is not raised by InitializeCachedLicenseState or SaveLicenseKey.
        /// </summary>
        public static event Action? OnLicenseStateChanged;

        /// <summary>
        /// Shape of the persisted record. Signature is the ComputeSignature hash of Key, Plan and
        /// Hwid, so editing any of those fields makes the record fail verification.
        /// </summary>
        public class VerifiedLicenseRecord
        {
            public string Key { get; set; } = "";
            public string Plan { get; set; } = "Premium";
            public string Hwid { get; set; } = "";
            public string Signature { get; set; } = "";
        }

        /// <summary>
        /// Restores premium state from disk without contacting the server. Any failure to read,
        /// decrypt, parse or verify the file yields null, which leads to the Free branch.
        /// </summary>
        public static void InitializeCachedLicenseState()
        {
            var record = GetSavedLicenseRecord();
            if (record != null)
            {
                IsPremium = true;
                CurrentPlan = record.Plan;
            }
            else
            {
                IsPremium = false;
                CurrentPlan = "Free";
            }
        }

        /// <summary>
        /// Returns 64 uppercase hex characters. For example, a UUID "A", board serial "B",
        /// processor ID "C" and disk serial "D" hash the text "A_B_C_D". Empty parts keep their
        /// separators, so a machine where WMI returns nothing hashes "___".
        /// </summary>
        public static string GetHwidFingerprint()
        {
            // HWID generation (SMBIOS UUID + Motherboard Serial + ProcessorId + Disk Drive Serial)
            if (!string.IsNullOrEmpty(CachedHwid))
                return CachedHwid;

            // Any WMI exception throws away all parts collected so far and switches to the
            // machine-name and user-name hash.
            try
            {
                string uuid = "";
                string boardSerial = "";
                string procId = "";
                string volSerial = "";

                // 1. Get System UUID (SMBIOS / Win32_ComputerSystemProduct)
                using (var searcher = new ManagementObjectSearcher("SELECT UUID FROM Win32_ComputerSystemProduct"))
                {
                    // Each query uses only the first instance returned. On a machine with several
                    // processors or disks, the value depends on the order WMI enumerates them.
                    foreach (ManagementObject obj in searcher.Get())
                    {
                        uuid = obj["UUID"]?.ToString() ?? "";
                        break;
                    }
                }

                // 2. Motherboard Serial (Win32_BaseBoard)
                using (var searcher = new ManagementObjectSearcher("SELECT SerialNumber FROM Win32_BaseBoard"))
                {
                    foreach (ManagementObject obj in searcher.Get())
                    {
                        boardSerial = obj["SerialNumber"]?.ToString() ?? "";
                        break;
                    }
                }

                // 3. Processor ID (Win32_Processor)
                using (var searcher = new ManagementObjectSearcher("SELECT ProcessorId FROM Win32_Processor"))
                {
                    foreach (ManagementObject obj in searcher.Get())
                    {
                        procId = obj["ProcessorId"]?.ToString() ?? "";
                        break;
                    }
                }

                // 4. Primary Disk Drive Serial (Win32_DiskDrive)
                using (var searcher = new ManagementObjectSearcher("SELECT SerialNumber FROM Win32_DiskDrive"))
                {
                    foreach (ManagementObject obj in searcher.Get())
                    {
                        // Only the disk serial is trimmed. The other parts are used exactly as
                        // returned, so any whitespace in them changes the hash.
                        volSerial = obj["SerialNumber"]?.ToString()?.Trim() ?? "";
                        break;
                    }
                }

                string rawId = $"{uuid}_{boardSerial}_{procId}_{volSerial}";

                using (SHA256 sha256 = SHA256.Create())
                {
                    byte[] bytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(rawId));
                    // BitConverter gives "AB-CD-..." and removing the dashes leaves the uppercase
                    // hex form that is sent to the server and stored in the record.
                    CachedHwid = BitConverter.ToString(bytes).Replace("-", "");
                    return CachedHwid;
                }
            }
            catch
            {
                // Fallback
                using (SHA256 sha256 = SHA256.Create())
                {
                    // This fallback depends on the machine name and the signed-in user. Renaming
                    // the machine or switching accounts changes the fingerprint, and any saved
                    // record then fails its binding check.
                    byte[] bytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "_" + Environment.UserName));
                    CachedHwid = BitConverter.ToString(bytes).Replace("-", "");
                    return CachedHwid;
                }
            }
        }

        /// <summary>
        /// The key is trimmed and upper-cased, while plan and hwid are only trimmed. The three are
        /// joined with "#" and a fixed suffix before hashing. So the keys "abc" and " ABC " sign
        /// identically, but the plans "premium" and "Premium" do not.
        /// </summary>
        private static string ComputeSignature(string key, string plan, string hwid)
        {
            using (SHA256 sha256 = SHA256.Create())
            {
                string rawSig = $"{key.Trim().ToUpperInvariant()}#{plan.Trim()}#{hwid.Trim()}#SIGNATURE_SALT_PLACEHOLDER";
                byte[] bytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(rawSig));
                return BitConverter.ToString(bytes).Replace("-", "");
            }
        }

        public static VerifiedLicenseRecord? GetSavedLicenseRecord()
        {
            try
            {
                if (File.Exists(LicenseFilePath))
                {
                    byte[] encrypted = File.ReadAllBytes(LicenseFilePath);
                    string hwid = GetHwidFingerprint();
                    // The entropy includes the current fingerprint. A file copied from another
                    // machine, or a fingerprint change on this one, makes Unprotect throw, and the
                    // method then returns null.
                    byte[] entropy = Encoding.UTF8.GetBytes("ENTROPY_PREFIX_PLACEHOLDER_" + hwid);
                    // LocalMachine scope ties decryption to this computer rather than to one user
                    // account.
                    byte[] jsonBytes = ProtectedData.Unprotect(encrypted, entropy, DataProtectionScope.LocalMachine);
                    string jsonRaw = Encoding.UTF8.GetString(jsonBytes).Trim();

                    var record = JsonSerializer.Deserialize<VerifiedLicenseRecord>(jsonRaw);
                    if (record != null && !string.IsNullOrWhiteSpace(record.Key))
                    {
                        // Verify integrity and ownership binding
                        bool isBoundToCurrentPC = string.Equals(record.Hwid, hwid, StringComparison.OrdinalIgnoreCase);
                        string expectedSig = ComputeSignature(record.Key, record.Plan, record.Hwid);
                        bool isSignatureValid = string.Equals(record.Signature, expectedSig, StringComparison.OrdinalIgnoreCase);

                        // Both checks must pass. A record signed correctly for another machine's
                        // fingerprint is rejected, and so is a record edited after saving.
                        if (isBoundToCurrentPC && isSignatureValid)
                        {
                            return record;
                        }
                    }
                }
            }
            catch { }
            // Every failure path, from a missing file to malformed JSON, ends here with null
            // rather than an exception.
            return null;
        }

        public static string GetSavedLicenseKey()
        {
            // Returns an empty string when there is no verified record, never null.
            return GetSavedLicenseRecord()?.Key ?? "";
        }

        /// <summary>
        /// Whitespace-only keys are ignored silently. The stored Key keeps its letter case while
        /// the signature uses it upper-cased. This still verifies because GetSavedLicenseRecord
        /// recomputes the signature from the stored fields through the same normalisation.
        /// </summary>
        public static void SaveLicenseKey(string key, string plan = "Premium")
        {
            if (string.IsNullOrWhiteSpace(key)) return;
            try
            {
                if (!Directory.Exists(LicenseDir)) Directory.CreateDirectory(LicenseDir);

                string hwid = GetHwidFingerprint();
                string sig = ComputeSignature(key, plan, hwid);

                var record = new VerifiedLicenseRecord
                {
                    Key = key.Trim(),
                    Plan = plan.Trim(),
                    Hwid = hwid,
                    Signature = sig
                };

                string jsonRaw = JsonSerializer.Serialize(record);
                byte[] dataBytes = Encoding.UTF8.GetBytes(jsonRaw);
                byte[] entropy = Encoding.UTF8.GetBytes("ENTROPY_PREFIX_PLACEHOLDER_" + hwid);

                byte[] encrypted = ProtectedData.Protect(dataBytes, entropy, DataProtectionScope.LocalMachine);
                // Each save leaves the file read-only, and WriteAllBytes cannot overwrite a
                // read-only file, so the attribute is cleared first.
                if (File.Exists(LicenseFilePath))
                {
                    File.SetAttributes(LicenseFilePath, FileAttributes.Normal);
                }
                File.WriteAllBytes(LicenseFilePath, encrypted);
                File.SetAttributes(LicenseFilePath, FileAttributes.Hidden | FileAttributes.ReadOnly);
            }
            catch { }
        }

        /// <summary>
        /// Drops to Free and notifies listeners even when deleting the file throws.
        /// </summary>
        public static void RemoveSavedLicense()
        {
            try
            {
                if (File.Exists(LicenseFilePath))
                {
                    File.SetAttributes(LicenseFilePath, FileAttributes.Normal);
                    File.Delete(LicenseFilePath);
                }
            }
            catch { }
            IsPremium = false;
            CurrentPlan = "Free";
            OnLicenseStateChanged?.Invoke();
        }

        /// <summary>
        /// Changes in-memory state only. The saved record stays on disk, so the next
        /// InitializeCachedLicenseState can restore premium.
        /// </summary>
        public static void SetFreePlan()
        {
            IsPremium = false;
            CurrentPlan = "Free";
            OnLicenseStateChanged?.Invoke();
        }

        /// <summary>
        /// One client is shared by both endpoints. A request that runs longer than 15 seconds
        /// throws, and the callers report that as NO_CONNECTION.
        /// </summary>
        private static readonly HttpClient _httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };

        /// <summary>
        /// An empty key fails locally without a request. Otherwise the method POSTs {key, hwid} to
        /// the validate endpoint. A true "valid" saves the record, an unbound-looking reason is
        /// handed to AutoBindHwidAsync, and any other reason gives INVALID. Exceptions, including
        /// timeouts and unparsable bodies, give NO_CONNECTION and Free even when a verified record
        /// exists on disk.
        /// </summary>
        public static async Task<LicenseValidationResult> ValidateLicenseAsync(string licenseKey)
        {
            string hwid = GetHwidFingerprint();
            LicenseValidationResult result = new LicenseValidationResult { Hwid = hwid };

            if (string.IsNullOrWhiteSpace(licenseKey))
            {
                result.Status = "EMPTY_KEY";
                result.Message = "License Key tidak boleh kosong / Please enter a license key.";
                IsPremium = false;
                CurrentPlan = "Free";
                OnLicenseStateChanged?.Invoke();
                return result;
            }

            string cleanKey = licenseKey.Trim();

            try
            {
                // The base address comes from SYSARA_LICENSE_URL when that is set, otherwise from
                // the built-in default. The endpoint path is appended directly to it.
                string url = (Environment.GetEnvironmentVariable("SYSARA_LICENSE_URL") ?? "https://licensing.example") + "/api/license/validate";
                var requestBody = JsonSerializer.Serialize(new { key = cleanKey, hwid = hwid });
                var content = new StringContent(requestBody, Encoding.UTF8, "application/json");

                // The HTTP status code is not examined; only the JSON body decides the outcome.
                var response = await _httpClient.PostAsync(url, content);
                string responseString = await response.Content.ReadAsStringAsync();

                using (JsonDocument doc = JsonDocument.Parse(responseString))
                {
                    var root = doc.RootElement;
                    // A missing "valid" property counts as false. A non-boolean value makes
                    // GetBoolean throw, which ends in the catch as NO_CONNECTION.
                    bool isValid = root.TryGetProperty("valid", out var validElement) && validElement.GetBoolean();
                    // A missing or null "plan" becomes "Premium". A non-string value throws.
                    string plan = root.TryGetProperty("plan", out var planElement) ? (planElement.GetString() ?? "Premium") : "Premium";
                    string reason = root.TryGetProperty("reason", out var reasonElement) ? (reasonElement.GetString() ?? "") : "";

                    if (isValid)
                    {
                        result.IsValid = true;
                        result.Status = "VALID";
                        result.Plan = plan;
                        result.Message = $"License Active ({plan})";
                        IsPremium = true;
                        CurrentPlan = plan;
                        
                        // The record is saved before listeners are notified, so handlers that read
                        // the saved record see the new one.
                        SaveLicenseKey(cleanKey, plan);
                        OnLicenseStateChanged?.Invoke();
                        return result;
                    }
                    else
                    {
                        // Check if it failed because of "not bound to any device" (Unbound)
                        if (reason.Contains("belum terikat", StringComparison.OrdinalIgnoreCase) ||
                            reason.Contains("unbound", StringComparison.OrdinalIgnoreCase) ||
                            reason.Contains("not bound", StringComparison.OrdinalIgnoreCase) ||
                            reason.Contains("register", StringComparison.OrdinalIgnoreCase))
                        {
                            // The bind call's result, state updates and event replace this
                            // method's own handling entirely.
                            return await AutoBindHwidAsync(cleanKey, hwid);
                        }

                        result.IsValid = false;
                        result.Status = "INVALID";
                        result.Message = string.IsNullOrEmpty(reason) ? "Invalid license key." : reason;
                        IsPremium = false;
                        CurrentPlan = "Free";
                        
                        // Clear invalid cached keys if registered and invalid (expired / revoked)
                        if (reason.Contains("not found", StringComparison.OrdinalIgnoreCase) ||
                            reason.Contains("tidak ditemukan", StringComparison.OrdinalIgnoreCase) ||
                            reason.Contains("expired", StringComparison.OrdinalIgnoreCase) ||
                            reason.Contains("kadaluarsa", StringComparison.OrdinalIgnoreCase) ||
                            reason.Contains("revoked", StringComparison.OrdinalIgnoreCase) ||
                            reason.Contains("banned", StringComparison.OrdinalIgnoreCase))
                        {
                            RemoveSavedLicense();
                        }

                        OnLicenseStateChanged?.Invoke();
                        return result;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerService.Log($"[LICENSE NETWORK] Offline or connection error: {ex.Message}");
                result.IsValid = false;
                result.Status = "NO_CONNECTION";
                // "ID" selects the Indonesian text; any other language gets English.
                result.Message = LocalizationService.CurrentLanguage == "ID" ? "Koneksi internet aktif diperlukan untuk memverifikasi lisensi SYSARA Premium Anda." : "An active internet connection is required to verify your SYSARA Premium license.";
                IsPremium = false;
                CurrentPlan = "Free";
                OnLicenseStateChanged?.Invoke();
                return result;
            }
        }

        /// <summary>
        /// Called only from ValidateLicenseAsync when the server's reason reads as unbound. It
        /// POSTs the same {key, hwid} body to the bind endpoint. A true "success" saves the record
        /// with the returned plan, and anything else reports BIND_FAILED.
        /// </summary>
        private static async Task<LicenseValidationResult> AutoBindHwidAsync(string licenseKey, string hwid)
        {
            LicenseValidationResult result = new LicenseValidationResult { Hwid = hwid };
            try
            {
                string url = (Environment.GetEnvironmentVariable("SYSARA_LICENSE_URL") ?? "https://licensing.example") + "/api/license/bind-hwid";
                var requestBody = JsonSerializer.Serialize(new { key = licenseKey.Trim(), hwid = hwid });
                var content = new StringContent(requestBody, Encoding.UTF8, "application/json");

                var response = await _httpClient.PostAsync(url, content);
                string responseString = await response.Content.ReadAsStringAsync();

                using (JsonDocument doc = JsonDocument.Parse(responseString))
                {
                    var root = doc.RootElement;
                    bool success = root.TryGetProperty("success", out var successElement) && successElement.GetBoolean();
                    string plan = root.TryGetProperty("plan", out var planElement) ? (planElement.GetString() ?? "Premium") : "Premium";
                    string message = root.TryGetProperty("message", out var messageElement) ? (messageElement.GetString() ?? "") : "";

                    if (success)
                    {
                        result.IsValid = true;
                        result.Status = "BOUND";
                        result.Plan = plan;
                        result.Message = $"Device successfully registered to {plan}!";
                        IsPremium = true;
                        CurrentPlan = plan;

                        SaveLicenseKey(licenseKey, plan);
                        OnLicenseStateChanged?.Invoke();
                        return result;
                    }
                    else
                    {
                        result.IsValid = false;
                        result.Status = "BIND_FAILED";
                        // The server's "message" is passed through unchanged when present.
                        result.Message = string.IsNullOrEmpty(message) ? "Failed to bind device to license." : message;
                        IsPremium = false;
                        CurrentPlan = "Free";

                        OnLicenseStateChanged?.Invoke();
                        return result;
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike the validate path, a connection failure here sets the plan to "Offline"
                // rather than "Free", and IsValid is not assigned.
                result.Status = "NO_CONNECTION";
                result.Message = $"Failed to connect to device binding server: {ex.Message}";
                IsPremium = false;
                CurrentPlan = "Offline";
                OnLicenseStateChanged?.Invoke();
                return result;
            }
        }
    }
}
