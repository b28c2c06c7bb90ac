/*
 * Builds the list of programs Windows launches at sign-in and lets a caller switch each one on or
 * off. Run values are read from the current-user hive, the machine hive and the 32-bit machine
 * view, then files from the user and all-users Startup folders are added. Every entry passes
 * through CreateItem, which estimates impact from file size and reads an on/off flag from a
 * matching StartupApproved binary value. SetEnabled writes that same key and value name back, so
 * it relies on items produced by the scanning methods. Errors in one source are swallowed, so the
 * other sources still load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.Windows;

namespace VelreNia.Services
{
    public enum StartupImpact
    {
        High,
        Medium,
        Low
    }

    public enum StartupSource
    {
        RegistryUser,
        RegistryMachine,
        RegistryWow64,
        StartupFolderUser,
        StartupFolderCommon,
        AppXPackage
    }

    public class StartupItem
    {
        public string Name { get; set; } = "";
        public string Command { get; set; } = "";
        public string Location { get; set; } = "";
        public StartupSource Source { get; set; }
        public StartupImpact Impact { get; set; } = StartupImpact.Low;
        public bool IsEnabled { get; set; } = true;
        public string ApprovedKey { get; set; } = "";
        public string ApprovedValueName { get; set; } = "";
    }

    public static class StartupService
    {
        /// <summary>
        /// The trailing backslash lets both "Run" and "Explorer\StartupApproved\..." be appended
        /// without adding a separator.
        /// </summary>
        private const string CurrentVersion = @"Software\Microsoft\Windows\CurrentVersion\";

        public static List<StartupItem> GetStartupItems()
        {
            var items = new List<StartupItem>();
            // Each tuple gives a source, its Run key path and the StartupApproved subkey that
            // holds its flags. RegistryWow64 is read from HKLM, because only RegistryUser selects
            // the current-user hive.
            foreach (var (source, path, approved) in new[]
            {
                (StartupSource.RegistryUser, CurrentVersion + "Run", "Run"),
                (StartupSource.RegistryMachine, CurrentVersion + "Run", "Run"),
                (StartupSource.RegistryWow64, @"Software\WOW6432Node\Microsoft\Windows\CurrentVersion\Run", "Run32")
            })
            {
                // The try sits inside the loop, so a key that cannot be opened skips only that
                // source.
                try
                {
                    bool user = source == StartupSource.RegistryUser;
                    // OpenSubKey returns null for a missing key, and the null-coalescing on the
                    // next line turns that into zero iterations.
                    using var key = (user ? Registry.CurrentUser : Registry.LocalMachine).OpenSubKey(path);
                    foreach (string name in key?.GetValueNames() ?? Array.Empty<string>())
                    {
                        // Skips the unnamed default value, which GetValueNames reports as an empty
                        // string.
                        if (name.Length == 0) continue;
                        // The value name serves as both the display name and the approved value
                        // name. The label uses short hive names, while CreateItem builds the full
                        // root name that Registry.GetValue and SetValue need.
                        items.Add(CreateItem(name, key!.GetValue(name)?.ToString() ?? "", $@"{(user ? "HKCU" : "HKLM")}\{path}", source, user, approved, name));
                    }
                }
                catch { }
            }
            items.AddRange(ScanStartupFolder(Environment.GetFolderPath(Environment.SpecialFolder.Startup), StartupSource.StartupFolderUser));
            items.AddRange(ScanStartupFolder(Environment.GetFolderPath(Environment.SpecialFolder.CommonStartup), StartupSource.StartupFolderCommon));
            return items;
        }

        public static List<StartupItem> ScanStartupFolder(string folderPath, StartupSource source)
        {
            var items = new List<StartupItem>();
            try
            {
                // GetFolderPath can return an empty string, and Directory.Exists then reports
                // false, so the result is an empty list.
                if (!Directory.Exists(folderPath)) return items;
                bool user = source == StartupSource.StartupFolderUser;
                foreach (string file in Directory.GetFiles(folderPath))
                {
                    string fileName = Path.GetFileName(file);
                    // desktop.ini holds folder display settings and is not a program, so it is not
                    // listed.
                    if (fileName.Equals("desktop.ini", StringComparison.OrdinalIgnoreCase)) continue;
                    // Example: for "App.lnk", Name is "App", Command is the full path (so
                    // EstimateImpact can resolve the shortcut), and the approved value name is
                    // "App.lnk" under the StartupFolder subkey.
                    items.Add(CreateItem(Path.GetFileNameWithoutExtension(file), file, user ? "Startup folder (user)" : "Startup folder (all users)", source, user, "StartupFolder", fileName));
                }
            }
            catch { }
            return items;
        }

        private static StartupItem CreateItem(string name, string command, string location, StartupSource source, bool user, string approvedSubKey, string approvedValue)
        {
            var item = new StartupItem
            {
                Name = name, Command = command, Location = location, Source = source, Impact = EstimateImpact(command),
                ApprovedKey = $@"{(user ? "HKEY_CURRENT_USER" : "HKEY_LOCAL_MACHINE")}\{CurrentVersion}Explorer\StartupApproved\{approvedSubKey}",
                ApprovedValueName = approvedValue
            };
            // If the value is missing or unreadable, IsEnabled keeps its default of true.
            try
            {
                // first byte even (2, 6) = enabled, odd (3, 7) = disabled; no value = enabled
                if (Registry.GetValue(item.ApprovedKey, approvedValue, null) is byte[] state && state.Length > 0) item.IsEnabled = (state[0] & 1) == 0;
            }
            catch { }
            return item;
        }

        // Impact from the size of the program that starts: >= 50 MB High, >= 5 MB Medium, else (or not found) Low.
        internal static StartupImpact EstimateImpact(string command)
        {
            try
            {
                // Example: `"C:\Tools\app.exe" --min` gives C:\Tools\app.exe from the text between
                // the quotes. The unquoted `C:\Program Files\App\app.exe /bg` is cut just after
                // the first ".exe", which keeps the embedded spaces. Any other command is used
                // whole, as with a .lnk path.
                string cmd = Environment.ExpandEnvironmentVariables(command.Trim());
                string path = cmd;
                if (cmd.StartsWith('"')) path = cmd[1..].Split('"')[0];
                else if (cmd.IndexOf(".exe", StringComparison.OrdinalIgnoreCase) is int exeIndex and >= 0) path = cmd[..(exeIndex + 4)];
                if (path.EndsWith(".lnk", StringComparison.OrdinalIgnoreCase))
                {
                    // WScript.Shell is created through COM only to read a shortcut's TargetPath,
                    // so the size comes from the target and not from the small .lnk file.
                    dynamic shell = Activator.CreateInstance(Type.GetTypeFromProgID("WScript.Shell")!)!;
                    path = shell.CreateShortcut(path).TargetPath;
                }
                var file = new FileInfo(path);
                // Integer division truncates: a 4.9 MB file gives 4 (Low), and a 52,428,800-byte
                // file gives exactly 50 (High). A missing file gives 0.
                long mb = file.Exists ? file.Length / (1024 * 1024) : 0;
                return mb >= 50 ? StartupImpact.High : mb >= 5 ? StartupImpact.Medium : StartupImpact.Low;
            }
            catch
            {
                // Any failure, such as an unavailable COM object or invalid path characters, falls
                // back to Low.
                return StartupImpact.Low;
            }
        }

        public static bool SetEnabled(StartupItem item, bool enabled)
        {
            try
            {
                // The first byte is 2 or 3, matching the even/odd rule that CreateItem reads. When
                // disabling, bytes 4–11 receive the current UTC time as an 8-byte FILETIME. When
                // enabling, the remaining bytes stay zero.
                var state = new byte[12];
                state[0] = (byte)(enabled ? 2 : 3);
                if (!enabled) BitConverter.GetBytes(DateTime.UtcNow.ToFileTimeUtc()).CopyTo(state, 4);
                // Writing under HKEY_LOCAL_MACHINE needs write access to that hive. If the write
                // throws, the catch returns false and IsEnabled is left unchanged.
                Registry.SetValue(item.ApprovedKey, item.ApprovedValueName, state, RegistryValueKind.Binary);
                // IsEnabled changes only after the registry write has succeeded, so the item never
                // shows a state that was not stored.
                item.IsEnabled = enabled;
                LoggerService.Log($"Startup Manager: '{item.Name}' [{(enabled ? "ENABLED" : "DISABLED")}]");
                return true;
            }
            catch (Exception ex)
            {
                LoggerService.Log($"Startup Manager: '{item.Name}' [FAILED] {ex.Message}");
                return false;
            }
        }
    }
}
