using DataAccess.Context;
using DataAccess.Entity;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace ixrano.UserControls
{
    /// <summary>
    /// Interaction logic for ViewCategories.xaml
    /// </summary>
    public partial class ViewCategories : UserControl
    {
        #region Constructor
        public ViewCategories()
        {
            InitializeComponent();
            BindCategory();
        }
        #endregion

        #region Method
        private void BindCategory()
        {
            List<Category> categories = Common.Helper.GetAllCategories();
            RadGridViewCategories.ItemsSource = categories;
        }
        #endregion

        #region Events

        private void RadGridViewCategories_AddingNewDataItem(object sender, Telerik.Windows.Controls.GridView.GridViewAddingNewEventArgs e)
        {
            var newItems = new List<Category>();
            Category newItem = new Category();
            newItems.Add(newItem);
            e.NewObject = newItem;
        }

        private void txtName_LostFocus(object sender, RoutedEventArgs e)
        {
            var textbox = (TextBox)sender;
            // An empty name saves nothing, and the grid shows the stored names again.
            var newName = textbox.Text.Trim().Replace(" ", "");
            if (newName == "")
            {
                BindCategory();
                return;
            }
            // Spaces are stripped, so "Red Shirt" and "RedShirt" would share one file. A name
            // that is not a valid file name, or whose file belongs to another category, is refused
            // before anything is deleted.
            var oldName = textbox.Tag == null ? "" : textbox.Tag.ToString().Replace(" ", "");
            if (newName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 ||
                (!string.Equals(newName, oldName, StringComparison.OrdinalIgnoreCase) && File.Exists(GetLocationPath.LocationPath + @"\Images\JsonCategory\" + newName + ".json")))
            {
                MessageBox.Show("This category name cannot be used, or another category has it already.", "Category", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (textbox.Tag != null)
            {
                // Text is bound one way, so Tag still holds the name from before the edit. That
                // old file is removed before the new one is written, so a rename leaves no stale
                // file.
                var fileName = @"\Images\JsonCategory\" + oldName + ".json";
                var filePath = GetLocationPath.LocationPath + fileName;
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }
            var category = new Category();
            // TabIndex carries CategoryId. A new row's Category has no id, which binds as 0 and
            // means it still needs an id.
            var idValue = textbox.TabIndex;
            if (idValue != 0)
            {
                category.CategoryId = idValue;
            }
            else
            {
                // A new id is one past the current highest, e.g. highest 7 gives 8. With no
                // categories it starts at 1.
                var lastItem = Common.Helper.GetMaxCategory();
                if (lastItem != null)
                {
                    category.CategoryId = lastItem.CategoryId + 1;
                }
                else
                {
                    category.CategoryId = 1;
                }

            }
            category.CategoryName = textbox.Text.Trim();
            category.IsActive = true;
            category.LastModifiedDate = DateTime.Now;

            var objCategory = new Category()
            {
                CategoryId = category.CategoryId,
                CategoryName = category.CategoryName,
                IsActive = true,
                LastModifiedDate = DateTime.Now
            };

            // The file is named after the trimmed new name. File.CreateText replaces the file of
            // this category when its name is kept.
            using (StreamWriter file = File.CreateText(DataAccess.Context.GetLocationPath.LocationPath + @"\Images\JsonCategory\" + newName + ".json"))
            {
                JsonSerializer serializer = new JsonSerializer();
                serializer.Serialize(file, objCategory);
            }
            // Reloading reads the files back, so the grid shows what is on disk.
            BindCategory();
            RadGridViewCategories.ScrollIntoViewAsync(RadGridViewCategories.Items[RadGridViewCategories.Items.Count - 1], RadGridViewCategories.Columns[0]);
        }
        #endregion

        /// <summary>
        /// This only removes the rows from ItemsSource. No file is deleted, and a reload brings
        /// them back.
        /// </summary>
        private void RadGridViewCategories_Deleting(object sender, Telerik.Windows.Controls.GridViewDeletingEventArgs e)
        {
            if (RadGridViewCategories.SelectedItems.Count == 0)
                return;
            ObservableCollection<Category> categories = new ObservableCollection<Category>();
            foreach (object item in RadGridViewCategories.SelectedItems)
            {
                categories.Add(item as Category);
            }
            var source = RadGridViewCategories.ItemsSource as ICollection<Category>;
            if (source == null)
                return;
            foreach (Category category in categories)
            {
                source.Remove(category);
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            var button = (Telerik.Windows.Controls.RadButton)sender;
            if (button.Tag != null && !string.IsNullOrEmpty(button.Tag.ToString()))
            {
                var fileName = button.Tag.ToString().Replace(" ", "");
                var filePath = GetLocationPath.LocationPath + @"\Images\JsonCategory\" + fileName + ".json";
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }
            // Reload happens even when Tag is empty and nothing was deleted.
            BindCategory();
            if (RadGridViewCategories.Items.Count > 0)
                RadGridViewCategories.ScrollIntoViewAsync(RadGridViewCategories.Items[RadGridViewCategories.Items.Count - 1], RadGridViewCategories.Columns[0]);
        }
    }
}
