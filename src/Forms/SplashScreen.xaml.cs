using System;
using System.Windows;
using System.Reflection;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Controls;
using ixrano.Common;
using ixrano.UserControls;
using System.Text;
using Telerik.Windows.Controls;
using WindowState = System.Windows.WindowState;

namespace ixrano.Forms
{
    public partial class SplashScreen
    {
        #region attributes
        private const int V3Flag = 32;
        /// <summary>
        /// The same code is passed to every WtpInstall call in this window.
        /// </summary>
        private const int AppCode = 96;
        #endregion

        #region Constructors
         public SplashScreen()
        {
            
            InitializeComponent();
            // Shows the value g.TrialDays held before the Loaded handler queries it again.
            Remaining.Text = Convert.ToString(g.TrialDays);
            Version.Text = g.Version;
        } 
        #endregion

        #region Events
        /// <summary>
        /// On page load
        /// </summary>
        private void SplashScreen_OnLoaded(object sender, RoutedEventArgs e)
        {
          var versionNumber = Assembly.Load("SegPro").GetName().Version;
                     
            // Check legth of time this is installed for and if it is time to go
            bool WTPLocked = true;
            bool WTPEval = true;
            // Starts from locked, evaluation and unlicensed. If a WtpInstall call throws, the
            // licensed branch cannot be taken, and the trial or expired branch decides what is
            // shown.
            g.isLicensed = false;
            
                try
                {
                    // Each query counts as true only when it returns 1. The catch keeps whatever
                    // results were obtained before the throw.
                    g.isLicensed = WtpInstall.WTPIsValidKey(AppCode) == 1;
                    WTPLocked = WtpInstall.WTPIsLocked(AppCode) == 1;
                    WTPEval = WtpInstall.WTPIsEval(AppCode) == 1;
                    StringBuilder licKey = new StringBuilder(128);
                    WtpInstall.WTPGetLicenseKey(AppCode, licKey, licKey.Capacity + 1);
                }
                catch (Exception ex)
                {
                }
                // The licensed view needs all three checks to pass. The early return skips the
                // trial-days query entirely.
                if (!WTPEval && !WTPLocked && g.isLicensed)
                {
                    // Serial number already entered and validated
                    if (g.isLicensed)
                    {
                        Trial.Visibility = Visibility.Collapsed;
                        Authorized.Visibility = Visibility.Visible;
                        Expired.Visibility = Visibility.Hidden;
                        Exit.Visibility = Visibility.Hidden;
                        btnNavigate.Visibility = Visibility.Hidden;
                        EnterCode.Visibility = Visibility.Hidden;
                    }
                    return;
                }
                try
                {
                    // If this throws, g.TrialDays keeps its earlier value.
                    g.TrialDays = WtpInstall.WTPTrialDaysLeft(AppCode);
                }
                catch (Exception ex)
                {
                }
                // Zero or a negative count is treated as expired. Continue is then hidden, leaving
                // Exit, Enter Code and the links.
                if (g.TrialDays > 0)
                {
                    Remaining.Text = g.TrialDays.ToString(CultureInfo.InvariantCulture);
                    Trial.Visibility = Visibility.Visible;
                    Authorized.Visibility = Visibility.Hidden;
                    Expired.Visibility = Visibility.Hidden;
                    Exit.Visibility = Visibility.Hidden;
                }
                else
                { // Trial expired
                    Trial.Visibility = Visibility.Collapsed;
                    Authorized.Visibility = Visibility.Collapsed;
                    Expired.Visibility = Visibility.Visible;
                    Exit.Visibility = Visibility.Visible;
                    Continue.Visibility = Visibility.Hidden;
                }
        }/// <summary>
        /// For setting the licensing meaning actual deatils changes through this function
        /// </summary>
        private void SetupControlsForValidSerianNum()
        {
            g.isLicensed = true;
            Trial.Visibility =Visibility.Collapsed;
            Authorized.Visibility = Visibility.Visible;
            Expired.Visibility = Visibility.Hidden;
            Exit.Visibility = Visibility.Hidden;
            this.Focus();
        }

        private void LnkWtpStore_OnRequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
        /// <summary>
        /// Continue Button event to continue with price quote application
        /// </summary>
        private void Continue_OnClick(object sender, RoutedEventArgs e)
        {
            Splasher.CloseSplash();
        }
        /// <summary>
        /// close the application completely from taskbar,through button
        /// </summary>
        private void Exit_OnClick(object sender, RoutedEventArgs e)
        {
            // The window closes first. Splasher.Splash.Tag must be non-null here. The application
            // shuts down when the Tag reads "0", or otherwise only when TrialDays is exactly 0.
            Close();
            if (Splasher.Splash.Tag.ToString() == "0")
            {
                Application.Current.Shutdown();
                return;
            }
            if (g.TrialDays == 0)
                Application.Current.Shutdown();
           
        }
        /// <summary>
        /// call to an Internet webbrowser
        /// </summary>
        private void Hyperlink_OnRequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
        /// <summary>
        /// call to an Internet webbrowser
        /// </summary>
        private void LnkForum_OnRequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
        /// <summary>
        /// call to an Internet webbrowser
        /// </summary>
        private void LnkSupport_OnRequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
        /// <summary>
        /// Open the serial Password Window for Getting Licensing
        /// </summary>
        private void EnterCode_OnClick(object sender, RoutedEventArgs e)
        {
            // OK with a validated code marks the program licensed and closes the splash. A
            // validate click without both conditions shuts the application down. Dismissing the
            // dialog any other way leaves the splash open, and any exception shuts the application
            // down.
            SerialNum serialNum = new SerialNum();
            try
            {
                serialNum.ShowDialog();

                if (serialNum.IsDialogOkayClicked && serialNum.IsValidated)
                {
                    SetupControlsForValidSerianNum();
                    Close();
                }
                else if (serialNum.CheckValidateButtonClicked)
                {
                   Close();
                   Application.Current.Shutdown();
                }
            }
            catch (Exception serialEx)
            {
                Application.Current.Shutdown();
            }
        }

        #endregion
    }
}
