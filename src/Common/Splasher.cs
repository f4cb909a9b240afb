using System.Windows;

namespace ixrano.Common
{
    /// <summary>
    /// Holds the licence splash window. ShowSplash waits until the splash is closed, by Continue,
    /// Exit, a validated code or its title bar. The startup splash (Tag "0") closed while the
    /// program is neither licensed nor in its trial ends the program, as Exit does.
    /// </summary>
    public static class Splasher
    {
        public static Window Splash { get; set; }

        public static void ShowSplash()
        {
            Splash.ShowDialog();
            if (Splash.Tag.ToString() == "0" && !g.isLicensed && g.TrialDays <= 0)
            {
                Application.Current.Shutdown();
            }
        }

        public static void CloseSplash()
        {
            Splash.Close();
        }
    }
}
