/*
 * Code-behind for a plans page: BindPlanGridView runs at construction and on each rating combo
 * change, converting the selected rating to a number unless it is null or "All Rating", and any
 * change on a rating control shows its value in a message box.
 */
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using System.Windows.Resources;

namespace ixrano.Pages
{
    /// <summary>
    /// Interaction logic for ViewPlans.xaml
    /// </summary>
    public partial class ViewPlans
    {
        public ViewPlans()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates RadComboBoxRating.
            BindPlanGridView();
        }

        private void BindPlanGridView()
        {
            if (RadComboBoxRating.SelectedValue != null && RadComboBoxRating.SelectedValue.ToString() != "All Rating")
                System.Convert.ToInt32(RadComboBoxRating.SelectedValue);
        }

        private void RadComboBoxRating_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            BindPlanGridView();
        }

        private void RadRatingProfile_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double?> e)
        {
            MessageBox.Show((sender as RadRating).Value.ToString());
        }
    }
}
