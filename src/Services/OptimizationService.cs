using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Microsoft.Win32;

namespace VelreNia.Services
{
    public static partial class OptimizationService
    {
        // Writes a DWORD value, or deletes it when value is null (the Windows default is "not set").
        private static void SetDword(RegistryKey root, string path, string name, int? value)
        {
            using var key = root.CreateSubKey(path, true);
            if (value.HasValue) key.SetValue(name, value.Value, RegistryValueKind.DWord);
            else key.DeleteValue(name, false);
        }

        private static int? ReadDword(RegistryKey root, string path, string name)
        {
            using var key = root.OpenSubKey(path);
            return key?.GetValue(name) is int v ? v : null;
        }

        // Runs a Windows tool hidden and returns what it printed.
        private static string RunCommand(string fileName, string arguments)
        {
            var psi = new ProcessStartInfo(fileName, arguments)
            {
                CreateNoWindow = true,
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using var p = Process.Start(psi);
            string output = p?.StandardOutput.ReadToEnd() ?? "";
            p?.WaitForExit(15000);
            return output;
        }

        // Runs one tweak off the UI thread and logs what was changed; a failure is logged, not thrown.
        private static Task ApplyTweakAsync(string name, bool enable, Action action)
        {
            return Task.Run(() =>
            {
                try
                {
                    action();
                    LoggerService.Log($"{name}: [{(enable ? "OPTIMIZED" : "DEFAULT")}]");
                }
                catch (Exception ex)
                {
                    LoggerService.Log($"{name}: [FAILED] {ex.Message}");
                }
            });
        }
    }
}
