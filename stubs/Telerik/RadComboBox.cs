// Stand-in for Telerik UI for WPF's RadComboBox and RadComboBoxItem, written from the program's calls.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Telerik.Windows.Controls
{
    public class RadComboBox : ComboBox
    {
        // A bindable value the program reads back in its handlers; the box does nothing with it.
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(RadComboBox));

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public bool OpenDropDownOnFocus { get; set; }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            // A bound selection that arrives while a grid row is built is the row's data, not a
            // change: the program's handlers rewrite files and rebuild the grid on a change.
            if (!IsLoaded && BindingOperations.IsDataBound(this, SelectedValueProperty))
            {
                e.Handled = true;
            }
            base.OnSelectionChanged(e);
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            // Focus coming back from the box's own list does not open it again.
            ComboBoxItem from = e.OldFocus as ComboBoxItem;
            bool fromOwnList = from != null && ItemsControlFromItemContainer(from) == this;
            if (OpenDropDownOnFocus && !IsDropDownOpen && !fromOwnList)
            {
                IsDropDownOpen = true;
            }
        }
    }

    public class RadComboBoxItem : ComboBoxItem
    {
    }
}
