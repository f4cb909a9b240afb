using System;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.ImageEditor;
using Telerik.Windows.Imaging.Tools;

namespace ixrano.UserControls
{
    /// <summary>
    /// The image editor's tool settings, in the fading panel: Apply and Cancel for the tool in
    /// use, which call back into the editor.
    /// </summary>
    public partial class CustomSettingsContainer : UserControl, IToolSettingsContainer
    {
        private Action applyCallback;
        private Action cancelCallback;

        public CustomSettingsContainer()
        {
            InitializeComponent();
        }

        public void Show(ITool tool, Action applyCallback, Action cancelCallback)
        {
            this.applyCallback = applyCallback;
            this.cancelCallback = cancelCallback;
            Visibility = Visibility.Visible;
        }

        public void Hide()
        {
            Visibility = Visibility.Collapsed;
        }

        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            applyCallback?.Invoke();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            cancelCallback?.Invoke();
        }
    }
}
