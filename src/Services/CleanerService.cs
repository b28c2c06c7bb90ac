/*
 * Runs a selectable set of Windows cleanup steps on a background thread. It reports a task label
 * and percentage through an optional IProgress and returns the accumulated counts of deleted files
 * and freed bytes. RunDeepCleanAsync calls the steps in a fixed order. The file steps go through
 * CleanDirectory, CleanPatternFiles and CleanSpecificFile, which all add to the same result. The
 * service, DNS and drive steps launch external processes through RunSilentCmd or PowerShell.
 * Failures inside the helpers are swallowed, so a locked item or failed command only skips that
 * item and the run continues.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

namespace VelreNia.Services
{
    public static class CleanerService
    {
        /// <summary>
        /// Shell API import; the HRESULT it returns is ignored by the caller.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("Shell32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private static extern uint SHEmptyRecycleBin(IntPtr hwnd, string pszRootPath, uint dwFlags);

        /// <summary>
        /// These flags are OR'ed together in the call (0x1 | 0x2 | 0x4 = 0x7) to empty the bin with
        /// no confirmation prompt, no progress dialog and no sound.
        /// </summary>
        private const uint SHERB_NOCONFIRMATION = 0x00000001;
        private const uint SHERB_NOPROGRESSUI = 0x00000002;
        private const uint SHERB_NOSOUND = 0x00000004;

        /// <summary>
        /// Each true flag adds one step, and the selected steps always run in parameter order.
        /// There is no cancellation token. The only failure that escapes is a PowerShell launch
        /// error in the drive step. Returns the result after the final 100 percent report and the
        /// log line.
        /// </summary>
        public static async Task<CleanerProgress> RunDeepCleanAsync(
            bool cleanUserTemp,
            bool cleanWinTemp,
            bool cleanLogs,
            bool cleanThumbnails,
            bool cleanRecycleBin,
            bool cleanPrefetch,
            bool cleanWinUpdate,
            bool flushDns,
            bool optimizeDriveC,
            IProgress<CleanerProgress>? progress = null)
        {
            var result = new CleanerProgress();

            // All work, including the blocking process waits, runs on a thread-pool thread, and
            // every Report call is made from that thread.
            await Task.Run(() =>
            {
                int totalTasks = 0;
                if (cleanUserTemp) totalTasks++;
                if (cleanWinTemp) totalTasks++;
                if (cleanLogs) totalTasks++;
                if (cleanThumbnails) totalTasks++;
                if (cleanRecycleBin) totalTasks++;
                if (cleanPrefetch) totalTasks++;
                if (cleanWinUpdate) totalTasks++;
                if (flushDns) totalTasks++;
                if (optimizeDriveC) totalTasks++;

                // Keeps the count nonzero; with no flag set, no step runs and only the final 100
                // percent report is made.
                if (totalTasks == 0) totalTasks = 1;
                int completedTasks = 0;

                // 1. User Temp (%TEMP%)
                if (cleanUserTemp)
                {
                    completedTasks++;
                    // Language "ID" selects the Indonesian label and any other value gets English;
                    // every step repeats this label, percentage and report pattern.
                    result.CurrentTask = LocalizationService.CurrentLanguage == "ID" ? "Membersihkan User Temp Files (%TEMP%)..." : "Cleaning User Temporary Files (%TEMP%)...";
                    // The count is incremented before the step's work, and dividing by totalTasks
                    // + 1 keeps step reports below 100 so only the final report reaches it. With
                    // three steps the reports are 25, 50, 75, then 100, and integer division gives
                    // 33 and 66 for two steps.
                    result.Percentage = (completedTasks * 100) / (totalTasks + 1);
                    progress?.Report(result);

                    CleanDirectory(System.IO.Path.GetTempPath(), result);

                    // Also check Local\Temp if distinct
                    string localTemp = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Temp");
                    // The paths are compared as strings ignoring case, so the second pass is
                    // skipped only when both are spelled identically; a repeat pass over the same
                    // folder only meets files the first pass left.
                    if (Directory.Exists(localTemp) && !string.Equals(localTemp, System.IO.Path.GetTempPath(), StringComparison.OrdinalIgnoreCase))
                    {
                        CleanDirectory(localTemp, result);
                    }
                }

                // 2. Windows Temp (C:\Windows\Temp & System junk)
                if (cleanWinTemp)
                {
                    completedTasks++;
                    result.CurrentTask = LocalizationService.CurrentLanguage == "ID" ? "Membersihkan C:\\Windows\\Temp & file sementara sistem..." : "Cleaning Windows Temp & system temp files...";
                    result.Percentage = (completedTasks * 100) / (totalTasks + 1);
                    progress?.Report(result);

                    CleanDirectory(@"C:\Windows\Temp", result);

                    // C:\ root junk
                    CleanPatternFiles(@"C:\", new[] { "*.tmp", "*._mp", "*.gid", "*.chk", "*.old", "*.bak" }, result);

                    // C:\Windows root junk
                    CleanPatternFiles(@"C:\Windows", new[] { "*.bak", "*.tmp" }, result);
                }

                // 3. System Logs
                if (cleanLogs)
                {
                    completedTasks++;
                    result.CurrentTask = LocalizationService.CurrentLanguage == "ID" ? "Membersihkan System Logs (CBS, DISM, & Minidump)..." : "Cleaning System Logs (CBS, DISM, & Minidump)...";
                    result.Percentage = (completedTasks * 100) / (totalTasks + 1);
                    progress?.Report(result);

                    // The log is deleted rather than truncated; if deletion throws, the file stays
                    // and is not counted.
                    CleanSpecificFile(@"C:\Windows\Logs\CBS\CBS.log", result);
                    CleanSpecificFile(@"C:\Windows\Logs\DISM\DISM.log", result);
                    CleanDirectory(@"C:\Windows\Minidump", result);
                    CleanDirectory(@"C:\Windows\Logs\MeasuredBoot", result);
                }

                // 4. Thumbnails & Shader Cache
                if (cleanThumbnails)
                {
                    completedTasks++;
                    result.CurrentTask = LocalizationService.CurrentLanguage == "ID" ? "Membersihkan Thumbnail & DirectX Shader Cache..." : "Cleaning Thumbnail & DirectX Shader Cache...";
                    result.Percentage = (completedTasks * 100) / (totalTasks + 1);
                    progress?.Report(result);

                    string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    
                    // Thumbnails
                    string explorerCache = System.IO.Path.Combine(localAppData, @"Microsoft\Windows\Explorer");
                    // Matches only files in the Explorer folder itself; cache files that fail to
                    // delete stay and are not counted.
                    CleanPatternFiles(explorerCache, new[] { "thumbcache_*.db", "iconcache_*.db" }, result);

                    // Shader Cache
                    CleanDirectory(System.IO.Path.Combine(localAppData, @"D3DSCache"), result);
                    CleanDirectory(System.IO.Path.Combine(localAppData, @"NVIDIA\DXCache"), result);
                    CleanDirectory(System.IO.Path.Combine(localAppData, @"AMD\DxCache"), result);
                }

                // 5. Recycle Bin
                if (cleanRecycleBin)
                {
                    completedTasks++;
                    result.CurrentTask = LocalizationService.CurrentLanguage == "ID" ? "Mengosongkan Recycle Bin..." : "Emptying Recycle Bin...";
                    result.Percentage = (completedTasks * 100) / (totalTasks + 1);
                    progress?.Report(result);

                    try
                    {
                        // A null root path targets the bins of all drives. Space freed here is
                        // added to neither BytesFreed nor FilesDeleted.
                        SHEmptyRecycleBin(IntPtr.Zero, null, SHERB_NOCONFIRMATION | SHERB_NOPROGRESSUI | SHERB_NOSOUND);
                    }
                    catch { }
                }

                // 6. Prefetch
                if (cleanPrefetch)
                {
                    completedTasks++;
                    result.CurrentTask = LocalizationService.CurrentLanguage == "ID" ? "Membersihkan Windows Prefetch Cache..." : "Cleaning Windows Prefetch Cache...";
                    result.Percentage = (completedTasks * 100) / (totalTasks + 1);
                    progress?.Report(result);

                    CleanDirectory(@"C:\Windows\Prefetch", result);
                }

                // 7. Windows Update & Delivery Optimization Cache
                if (cleanWinUpdate)
                {
                    completedTasks++;
                    result.CurrentTask = LocalizationService.CurrentLanguage == "ID" ? "Membersihkan Cache Windows Update & Delivery Optimization..." : "Cleaning Windows Update & Delivery Optimization Cache...";
                    result.Percentage = (completedTasks * 100) / (totalTasks + 1);
                    progress?.Report(result);

                    // Stop services safely
                    RunSilentCmd("net stop wuauserv");
                    RunSilentCmd("net stop UsoSvc");
                    RunSilentCmd("net stop bits");
                    RunSilentCmd("net stop dosvc");

                    CleanDirectory(@"C:\Windows\SoftwareDistribution\Download", result);
                    CleanDirectory(@"C:\Windows\ServiceProfiles\LocalService\AppData\Local\Microsoft\Windows\DeliveryOptimization\Cache", result);

                    // Restart services
                    RunSilentCmd("net start dosvc");
                    RunSilentCmd("net start bits");
                    RunSilentCmd("net start UsoSvc");
                    RunSilentCmd("net start wuauserv");
                }

                // 8. Flush DNS
                if (flushDns)
                {
                    completedTasks++;
                    result.CurrentTask = LocalizationService.CurrentLanguage == "ID" ? "Membersihkan Cache DNS Resolver..." : "Flushing DNS Resolver Cache...";
                    result.Percentage = (completedTasks * 100) / (totalTasks + 1);
                    progress?.Report(result);

                    // The command's output and exit code are neither captured nor checked.
                    RunSilentCmd("ipconfig /flushdns");
                }

                // 9. Optimize Drive C: (ReTrim / Optimize-Volume)
                if (optimizeDriveC)
                {
                    completedTasks++;
                    result.CurrentTask = LocalizationService.CurrentLanguage == "ID" ? "Menjalankan Optimasi Volume & ReTrim Drive C:..." : "Running Volume ReTrim & Disk Optimization on Drive C:...";
                    result.Percentage = (completedTasks * 100) / (totalTasks + 1);
                    progress?.Report(result);

                    // Runs Optimize-Volume with ReTrim on C: in a hidden PowerShell, bypassing
                    // execution policy for that process only.
                    var psi = new ProcessStartInfo
                    {
                        FileName = "powershell.exe",
                        Arguments = "-NoProfile -ExecutionPolicy Bypass -Command \"Optimize-Volume -DriveLetter C -ReTrim -ErrorAction SilentlyContinue\"",
                        CreateNoWindow = true,
                        UseShellExecute = false
                    };
                    // Unlike the other steps, this start is not inside a try, so a launch
                    // exception faults the Task.Run and is rethrown by the await. WaitForExit
                    // stops waiting after eight seconds but leaves the process running, and
                    // disposing the Process object does not end it.
                    using (var p = Process.Start(psi))
                    {
                        p?.WaitForExit(8000);
                    }
                }

                result.CurrentTask = LocalizationService.CurrentLanguage == "ID" ? "Pembersihan Selesai!" : "Deep Cleaning Completed Successfully!";
                result.Percentage = 100;
                progress?.Report(result);

                // BytesFreed is divided by 1,048,576 and shown with two decimals, so 5,242,880
                // bytes prints as 5.00 MB.
                LoggerService.Log($"Deep Cleaner: Finished! {result.FilesDeleted} files deleted, {result.BytesFreed / (1024.0 * 1024.0):F2} MB storage space freed.");
            });

            return result;
        }

        /// <summary>
        /// Empties a directory but keeps the directory itself. Each size is read before deletion,
        /// so only files that actually delete are counted. Each subdirectory is emptied recursively
        /// first, which counts its files, then Delete(true) removes what remains without counting
        /// it. If anything inside is still locked, that delete throws and the subdirectory stays.
        /// </summary>
        private static void CleanDirectory(string dirPath, CleanerProgress result)
        {
            // A missing path is ignored; the outer catch covers errors while listing, such as
            // access being denied.
            if (!Directory.Exists(dirPath)) return;

            try
            {
                var dirInfo = new DirectoryInfo(dirPath);
                
                // Delete all files inside
                var files = dirInfo.GetFiles();
                foreach (var file in files)
                {
                    try
                    {
                        long size = file.Length;
                        file.Delete();
                        result.FilesDeleted++;
                        result.BytesFreed += size;
                    }
                    catch { /* Locked file or in use, skip */ }
                }

                // Delete all subdirectories recursively
                var subDirs = dirInfo.GetDirectories();
                foreach (var subDir in subDirs)
                {
                    try
                    {
                        CleanDirectory(subDir.FullName, result);
                        subDir.Delete(true);
                    }
                    catch { /* Skip locked subdirs */ }
                }
            }
            catch { }
        }

        /// <summary>
        /// Deletes one file and counts its size; a missing or undeletable file leaves the totals
        /// unchanged.
        /// </summary>
        private static void CleanSpecificFile(string filePath, CleanerProgress result)
        {
            if (!File.Exists(filePath)) return;

            try
            {
                var fileInfo = new FileInfo(filePath);
                long size = fileInfo.Length;
                fileInfo.Delete();
                result.FilesDeleted++;
                result.BytesFreed += size;
            }
            catch { }
        }

        /// <summary>
        /// Deletes the top-level files matching each pattern in turn. Each pattern is listed after
        /// the previous pattern's deletions, so a file matching two patterns is counted once. A
        /// failure while listing one pattern skips only that pattern.
        /// </summary>
        private static void CleanPatternFiles(string dirPath, string[] patterns, CleanerProgress result)
        {
            if (!Directory.Exists(dirPath)) return;

            try
            {
                var dirInfo = new DirectoryInfo(dirPath);
                foreach (var pattern in patterns)
                {
                    try
                    {
                        var files = dirInfo.GetFiles(pattern, SearchOption.TopDirectoryOnly);
                        foreach (var file in files)
                        {
                            try
                            {
                                long size = file.Length;
                                file.Delete();
                                result.FilesDeleted++;
                                result.BytesFreed += size;
                            }
                            catch { }
                        }
                    }
                    catch { }
                }
            }
            catch { }
        }

        /// <summary>
        /// Runs a command line through cmd /c in a hidden window and waits up to five seconds. A
        /// command still running after that is left running, output and exit code are ignored, and
        /// a failure to start is swallowed.
        /// </summary>
        private static void RunSilentCmd(string command)
        {
            try
            {
                var psi = new ProcessStartInfo
                {
                    FileName = "cmd.exe",
                    Arguments = "/c " + command,
                    CreateNoWindow = true,
                    UseShellExecute = false
                };
                using (var p = Process.Start(psi))
                {
                    p?.WaitForExit(5000);
                }
            }
            catch { }
        }
    }
}
