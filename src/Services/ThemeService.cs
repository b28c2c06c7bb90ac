/*
 * Switches the application between a light and a dark palette by overwriting a fixed set of brush
 * entries in the application-wide resource dictionary. Only "Light", compared case-insensitively,
 * selects the light branch. Any other name, including an unknown one, falls to dark. Both branches
 * assign the same 23 keys, so switching back and forth leaves no brush from the previous palette.
 * Elements that look these keys up with DynamicResource pick up the new brushes; StaticResource
 * lookups keep the brush they resolved first.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace VelreNia.Services
{
    public static class ThemeService
    {
        /// <summary>
        /// Starts as "Dark", and only ApplyTheme changes it, always to one of the two normalized
        /// names.
        /// </summary>
        public static string CurrentTheme { get; private set; } = "Dark";

        public static void ApplyTheme(string theme)
        {
            // A null theme throws here, before any resource has been touched.
            CurrentTheme = theme.Equals("Light", StringComparison.OrdinalIgnoreCase) ? "Light" : "Dark";
            // Application.Current must already exist; without it, this line throws a
            // NullReferenceException.
            var res = Application.Current.Resources;

            // This repeats the test used to normalize CurrentTheme, so the stored name and the
            // chosen palette always agree.
            if (theme.Equals("Light", StringComparison.OrdinalIgnoreCase))
            {
                // Each entry is replaced with a new brush object instead of being modified, which
                // is what makes dynamic references re-resolve. ColorConverter returns an object,
                // so the cast to Color is required.
                res["BgDarkBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F8FAFC"));
                res["SidebarBgBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F1F5F9"));
                res["CardBgBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFF"));
                res["CardBgHighlightBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#EFF6FF"));
                res["CardBorderBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#E2E8F0"));
                res["InputBgBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F8FAFC"));
                res["NavHoverBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#E2E8F0"));
                res["NavSelectedBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#DBEAFE"));
                res["TextPrimaryBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#0F172A"));
                res["TextSecondaryBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#64748B"));
                res["AccentCyanBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#0284C7"));
                res["AccentEmeraldBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#059669"));
                res["AccentCrimsonBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#DC2626"));
                // AccentRedBrush receives the same color in both palettes.
                res["AccentRedBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#EF4444"));
                // In the light palette, the admin badge and the premium plan badge share a
                // background, and the premium foreground matches AccentEmeraldBrush.
                res["BadgeAdminBgBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#DCFCE7"));
                res["BadgeVerBgBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#E0F2FE"));
                res["BadgeWarnBgBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FEF3C7"));
                res["BadgeWarnTextBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#D97706"));
                res["BadgePlanPremBgBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#DCFCE7"));
                res["BadgePlanPremFgBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#059669"));
                // The free plan badge reuses the warning badge colors. The dark branch follows the
                // same pairing.
                res["BadgePlanFreeBgBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FEF3C7"));
                res["BadgePlanFreeFgBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#D97706"));
                // Text on accent-colored buttons is white here and nearly black in the dark
                // palette, because the dark accents are bright.
                res["BtnTextOnAccentBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFF"));
            }
            else
            {
                // This branch also handles any unrecognized theme name.
                res["BgDarkBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#0B0E14"));
                res["SidebarBgBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#111622"));
                res["CardBgBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#161C28"));
                res["CardBgHighlightBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#121D2C"));
                res["CardBorderBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#222D3E"));
                res["InputBgBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#0F141C"));
                res["NavHoverBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1A2232"));
                res["NavSelectedBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1F2A3D"));
                res["TextPrimaryBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F0F6FC"));
                res["TextSecondaryBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#8B949E"));
                res["AccentCyanBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#00D2FF"));
                res["AccentEmeraldBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#00FFA3"));
                res["AccentCrimsonBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF4B72"));
                // This must stay in step with the light value if the shared red changes.
                res["AccentRedBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#EF4444"));
                res["BadgeAdminBgBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1C2E20"));
                // In the dark palette, the version badge background reuses the NavSelectedBrush
                // color.
                res["BadgeVerBgBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1F2A3D"));
                res["BadgeWarnBgBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#261E14"));
                res["BadgeWarnTextBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F59E0B"));
                res["BadgePlanPremBgBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#132A1C"));
                // The premium foreground matches AccentEmeraldBrush here as well.
                res["BadgePlanPremFgBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#00FFA3"));
                res["BadgePlanFreeBgBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#261E14"));
                res["BadgePlanFreeFgBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F59E0B"));
                // Keep both branches assigning the same key set; a key added to only one branch
                // would keep its old color after a switch.
                res["BtnTextOnAccentBrush"] = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#05101A"));
            }
        }
    }
}
