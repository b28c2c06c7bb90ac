using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace VelreNia.Views
{
    public class ToastView : Window
    {
        public ToastView(string message)
        {
            WindowStyle = WindowStyle.None;
            AllowsTransparency = true;
            Background = Brushes.Transparent;
            ResizeMode = ResizeMode.NoResize;
            SizeToContent = SizeToContent.WidthAndHeight;
            ShowInTaskbar = false;
            ShowActivated = false;
            Focusable = false;
            Topmost = true;

            var text = new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, MaxWidth = 320, FontSize = 13 };
            text.SetResourceReference(TextBlock.ForegroundProperty, "TextPrimaryBrush");
            var border = new Border { Child = text, Padding = new Thickness(16, 12, 16, 12), CornerRadius = new CornerRadius(8), BorderThickness = new Thickness(1) };
            border.SetResourceReference(Border.BackgroundProperty, "CardBgBrush");
            border.SetResourceReference(Border.BorderBrushProperty, "AccentEmeraldBrush");
            Content = border;
        }
    }
}
