using System;
using System.Windows;

namespace ixrano.Forms
{
    /// <summary>
    /// The Enter Code dialog of the splash screen. Only WTPInstall.dll validates the code: when it
    /// is missing or refuses, the code is not valid.
    /// </summary>
    public partial class SerialNum
    {
        private const int AppCode = 96;

        public bool IsDialogOkayClicked { get; set; }
        public bool IsValidated { get; set; }
        public bool CheckValidateButtonClicked { get; set; }

        public SerialNum()
        {
            InitializeComponent();
        }

        private void Validate_OnClick(object sender, RoutedEventArgs e)
        {
            CheckValidateButtonClicked = true;
            try
            {
                WtpInstall.WTPSetLK(AppCode, Code.Text.Trim());
                IsValidated = WtpInstall.WTPIsValidKey(AppCode) == 1;
            }
            catch (Exception)
            {
                IsValidated = false;
            }
            Result.Text = IsValidated ? "The code is valid." : "The code is not valid.";
            Ok.IsEnabled = IsValidated;
        }

        private void Ok_OnClick(object sender, RoutedEventArgs e)
        {
            IsDialogOkayClicked = true;
            Close();
        }
    }
}
