using System.Windows;

namespace ixrano.Common
{
    /// <summary>
    /// Holds the licence splash window. ShowSplash waits until the splash is closed, by Continue,
    /// Exit or a validated code.
    /// </summary>
    public static class Splasher
    {
        public static Window Splash { get; set; }

        public static void ShowSplash()
        {
            Splash.ShowDialog();
        }

        public static void CloseSplash()
        {
            Splash.Close();
        }
    }
}
