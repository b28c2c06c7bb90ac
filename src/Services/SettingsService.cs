using System;
using System.IO;
using System.Text.Json;

namespace VelreNia.Services
{
    public class AppSettings
    {
        public string Language { get; set; } = "EN";
        public string Theme { get; set; } = "Dark";
    }

    public static class SettingsService
    {
        private static readonly string SettingsDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SYSARAPremium");
        private static readonly string SettingsFilePath = Path.Combine(SettingsDir, "settings.json");

        public static AppSettings Current { get; private set; } = Load();

        private static AppSettings Load()
        {
            try
            {
                if (File.Exists(SettingsFilePath))
                {
                    return JsonSerializer.Deserialize<AppSettings>(File.ReadAllText(SettingsFilePath)) ?? new AppSettings();
                }
            }
            catch { }

            return new AppSettings();
        }

        public static void SaveSettings(string language, string theme)
        {
            Current = new AppSettings { Language = language, Theme = theme };
            try
            {
                Directory.CreateDirectory(SettingsDir);
                File.WriteAllText(SettingsFilePath, JsonSerializer.Serialize(Current));
            }
            catch { }
        }
    }
}
