using Telerik.Windows.Controls;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Ab3d.Meshes;
using ixrano.Common;
using DataAccess.Entity;
using Microsoft.Win32;

namespace ixrano.Pages
{
    /// <summary>
    /// Interaction logic for ViewProfiles.xaml
    /// </summary>
    public partial class ViewProfiles : Page
    {
        public ViewProfiles()
        {
            // InitializeComponent must run first, because the binding methods read the named combo
            // boxes, which are null until it has run.
            InitializeComponent();
            BindCategory();
            BindProfileGridView();
        }
        # region Filters

        /// <summary>
        /// Reads the selected category and rating filters
        /// </summary>
        private void BindProfileGridView()
        {

            // Convert.ToInt32 turns a null selection into 0, the same id as the "All Category"
            // entry.
            int categoryId = Convert.ToInt32(RadComboBoxCategory.SelectedValue);

            // The "All Rating" text is checked before conversion, because Convert.ToInt32 would
            // throw FormatException on it.
            if (RadComboBoxRating.SelectedValue != null && RadComboBoxRating.SelectedValue.ToString() != "All Rating")
            {
                int rating = Convert.ToInt32(RadComboBoxRating.SelectedValue);
            }

        }

        /// <summary>
        /// Creates the "All Category" entry for the category filter
        /// </summary>

        private void BindCategory()
        {
            
            DataAccess.Entity.Category all = new DataAccess.Entity.Category();
            // Id 0 stands for every category.
            all.CategoryId = 0;
            all.CategoryName = "All Category";
        }

        # region Selection changed Events

        /// <summary>
        /// Refreshes the profiles when the selected category changes
        /// </summary>
        /// <param name="sender">Reference to the Combo</param>
        /// <param name="e">Reference to the event arguements</param>
        private void RadComboBoxCategory_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            BindProfileGridView();
        }

        /// <summary>
        /// Refreshes the profiles when the selected rating changes
        /// </summary>
        /// <param name="sender">Reference to the Combo</param>
        /// <param name="e">Reference to the event arguements</param>
        private void RadComboBoxRating_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            BindProfileGridView();
        }


        private void RadRatingProfile_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double?> e)
        {
            // Value is a nullable double, so a cleared rating shows an empty message.
            MessageBox.Show(((RadRating)sender).Value.ToString());
        }
        # endregion

        # endregion

        #region Profile CRUD Operations

        /// <summary>
        /// To Open the Profile
        /// </summary>
        /// <param name="sender">Refernce to the sender</param>
        /// <param name="e">Reference to the event parameters</param>
        private void OpenProfile_Click(object sender, RoutedEventArgs e)
        {
            // Tag holds the row's item from the Open column template, and a row whose text is
            // empty is ignored.
            if (!string.IsNullOrEmpty(((RadButton)sender).Tag.ToString()))
            {
                List<ProfilePoint> copyPoints=new List<ProfilePoint>();
                // A new list replaces the earlier sections instead of appending to them.
                g.ProfilePoints = new List<LatheSection>();

               foreach(var point in copyPoints)
                {
                    // Each point becomes one section, kept in the same order as the points.
                    LatheSection section = new LatheSection(point.Offset, point.Radius, false);
                    g.ProfilePoints.Add(section);
                }
               
            }
        }

        #endregion

        
    }
}
