/*
 * Fills a Telerik combo box with palette items from a new ViewModel, both at construction and
 * whenever Refresh is called.
 */
using System.Windows.Controls;
using System.Windows;
using Telerik.Windows.Controls;

namespace ixrano.UserControls
{
    public partial class PaletteSpecies : UserControl
    {
        public PaletteSpecies()
        {
            InitializeComponent();

            // Refresh sets radComboBox, which exists only after InitializeComponent has run, so
            // this order is required.
            Refresh();
        }

        /// <summary>
        /// Each call builds a fresh ViewModel and replaces ItemsSource, so the list reflects the
        /// palette as it is at that moment.
        /// </summary>
        public void Refresh()
        {
            ViewModel vm = new ViewModel();
            vm.GetPalette();

            this.radComboBox.ItemsSource = vm.PaletteItems;
            this.radComboBox.OpenDropDownOnFocus = true;

        }

        private void radComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

    }
}
