using System.Collections.Generic;
using System.Windows.Controls;

namespace ixrano.Forms
{
    /// <summary>
    /// CommonForm.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CommonForm : System.Windows.Window
    {
        public CommonForm()
        {
            // Builds the XAML-defined elements, including stkPopupForm, which AddUserControl and
            // RemoveUserControl use afterwards.
            InitializeComponent();
        }

        /// <summary>
        /// Appends the control to stkPopupForm, stretches both to fill the window, and names the
        /// window after the control's Tag, so Tag must be set or the ToString call fails.
        /// </summary>
        public void AddUserControl(UserControl userControl)
        {
            stkPopupForm.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            stkPopupForm.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            // New controls go to the end, and RemoveUserControl takes the title from whichever
            // control ends up last.
            stkPopupForm.Children.Add(userControl);
            userControl.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            userControl.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;

            this.Title = userControl.Tag.ToString();
        }

        public void RemoveUserControl(UserControl userControl)
        {
            stkPopupForm.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            stkPopupForm.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            // Only the given control leaves the panel, and the title is then recomputed from what
            // remains.
            stkPopupForm.Children.Remove(userControl);
            userControl.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            userControl.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;

            // The title names the last control still shown, or is cleared when none is left.
            this.Title = stkPopupForm.Children.Count == 0 ? string.Empty
                : ((UserControl)stkPopupForm.Children[stkPopupForm.Children.Count - 1]).Tag.ToString();
        }
    }
}
