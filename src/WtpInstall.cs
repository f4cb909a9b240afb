using System.Text;
using System.Runtime.InteropServices;

namespace ixrano
{
    /// <summary>
    /// P/Invoke entry points into WTPInstall.dll. Each call takes appCode to choose the product.
    /// The int results are C-style booleans or counts. Strings cross as ANSI. For WTPGetLicenseKey,
    /// the caller sizes the StringBuilder and passes that capacity as licenseKeySize.
    /// </summary>
    class WtpInstall
    {
        #region externs
        /* WTPIsValidKey: Returns TRUE if key is validated */
        [DllImport("WTPInstall.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int WTPIsValidKey([In] int appCode);

        /* isLocked: Returns TRUE if expired product is locked */
        [DllImport("WTPInstall.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int WTPIsLocked([In] int appCode);

        /* isEval/checkForeEval: IIf returns FALSE, check for license failed: unknown product code(OK), unknown version(OK), trial period expired(locked) */
        [DllImport("WTPInstall.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int WTPIsEval([In] int appCode);

        /* TrialDaysLeft: Returns 0 for locked, -1 for non-expiring licenses, else number of days left */
        [DllImport("WTPInstall.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int WTPTrialDaysLeft([In] int appCode);

        /* SetLicenseKey: Registers license key for product/version. Returns nothing, but subsequent IsValid/IsLocked will identify errors */
        [DllImport("WTPInstall.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void WTPSetLK([In] int appCode, [In, MarshalAs(UnmanagedType.LPStr)] string licenseKey);

        /* GetLicenseKey: Returns license key string for product/version */
        [DllImport("WTPInstall.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void WTPGetLicenseKey([In] int appCode, StringBuilder licenseKey, int licenseKeySize);
        #endregion
    }
}
