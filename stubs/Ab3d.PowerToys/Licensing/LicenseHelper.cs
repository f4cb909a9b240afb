// Stand-in for Ab3d.PowerToys' LicenseHelper, written from the program's calls; it checks nothing.
namespace Ab3d.Licensing.PowerToys
{
    public static class LicenseHelper
    {
        public static string ApplicationLicenseKey { get; set; }
    }
}
