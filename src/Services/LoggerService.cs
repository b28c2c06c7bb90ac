/*
 * Appends timestamped lines to one fixed text file and raises an event for each new line. Reading
 * and clearing go through the same lock as writing, so those three file operations never overlap.
 * Every file error is swallowed, so logging never throws to the caller.
 */
using System;
using System.IO;

namespace VelreNia.Services
{
    public static class LoggerService
    {
        private static readonly string LogDir = "C:\\SYSARA\\logs";
        private static readonly string LogFilePath = Path.Combine(LogDir, "SYSARA_Log.txt");
        private static readonly object LockObj = new object();

        /// <summary>
        /// Receives the formatted entry, timestamp included, whether or not the file write
        /// succeeded.
        /// </summary>
        public static event Action<string>? OnLogAdded;

        public static void Log(string message)
        {
            // The stamp uses local time with a 24-hour clock.
            string logEntry = $"[{DateTime.Now:yyyy-MM-dd HH:mm:ss}] - {message}";
            try
            {
                lock (LockObj)
                {
                    if (!Directory.Exists(LogDir))
                    {
                        Directory.CreateDirectory(LogDir);
                    }
                    File.AppendAllText(LogFilePath, logEntry + Environment.NewLine);
                }
            }
            catch { /* Silently ignore save failures */ }

            // Raised outside the lock, so handlers that log again or read the logs cannot block on
            // it.
            OnLogAdded?.Invoke(logEntry);
        }

        public static string GetLogs()
        {
            try
            {
                lock (LockObj)
                {
                    if (File.Exists(LogFilePath))
                    {
                        return File.ReadAllText(LogFilePath);
                    }
                }
            }
            catch { /* Silently ignore */ }

            // The same placeholder is returned both when no file exists and when reading fails.
            return "Belum ada catatan log aktivitas.";
        }

        public static void ClearLogs()
        {
            try
            {
                lock (LockObj)
                {
                    if (File.Exists(LogFilePath))
                    {
                        // Empties the file but does not delete it.
                        File.WriteAllText(LogFilePath, string.Empty);
                    }
                }
            }
            catch { /* Silently ignore */ }
        }
    }
}
