using System;
using System.Windows;
using System.Windows.Threading;
using VelreNia.Views;

namespace VelreNia.Services
{
    public enum ToastType
    {
        Success
    }

    public static class ToastManager
    {
        public static void Show(string message, ToastType type)
        {
            try
            {
                var toast = new ToastView(message);
                var owner = Application.Current?.MainWindow;
                Rect area = owner != null && owner.WindowState == WindowState.Normal
                    ? new Rect(owner.Left, owner.Top, owner.ActualWidth, owner.ActualHeight)
                    : SystemParameters.WorkArea;
                toast.Loaded += (s, e) =>
                {
                    toast.Left = area.Right - toast.ActualWidth - 24;
                    toast.Top = area.Bottom - toast.ActualHeight - 24;
                };
                var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(3) };
                timer.Tick += (s, e) =>
                {
                    timer.Stop();
                    toast.Close();
                };
                toast.Show();
                timer.Start();
            }
            catch { }
        }
    }

    public static class SfxManager
    {
        public static void PlaySuccess()
        {
            try
            {
                System.Media.SystemSounds.Asterisk.Play();
            }
            catch { }
        }
    }
}
