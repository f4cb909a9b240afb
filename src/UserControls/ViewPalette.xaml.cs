/*
 * Lets the user keep a grid of palettes, each with a name and ten species slots. It keeps three
 * stores in step: the list g.Palettes keyed by PaletteId, one JSON file per palette under
 * Images\JsonPalette named after the palette name with spaces removed, and the grid rows that
 * Refresh rebuilds through ViewModel.GetViewPalette. Editing a slot or a name updates the entry in
 * g.Palettes and then rewrites that palette's file, carrying the other slots over from any file
 * already there; deleting a palette removes its file. After each change, Refresh reloads the rows
 * and recomputes g.IsMissingSpecies, and the handler scrolls to and selects the last row. A slot
 * change also copies the ten slots of the palette at index g.DefPalette into g.CurrentPalette.
 */
#region Using Directives

using ixrano.Common;
using ixrano.Forms;
using DataAccess;
using DataAccess.Context;
using DataAccess.Entity;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

#endregion

namespace ixrano.UserControls
{
    /// <summary>
    /// Interaction logic for ViewPalette.xaml
    /// </summary>
    public partial class ViewPalette : UserControl
    {
        #region Constructor
        /// <summary>
        /// Default Constructor
        /// </summary>
        public ViewPalette()
        {

            // InitializeComponent must run first so that RadGridViewPalette exists before Refresh
            // sets its ItemsSource.
            InitializeComponent();
            Refresh();
        }
        #endregion

        #region Implementation

        /// <summary>
        /// Handles the AddingNewDataItem event of the RadGridViewPalette control.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Telerik.Windows.Controls.GridView.GridViewAddingNewEventArgs"/> instance containing the event data.</param>

        private void RadGridViewPalette_AddingNewDataItem(object sender, Telerik.Windows.Controls.GridView.GridViewAddingNewEventArgs e)
        {
            // The new id is one more than the PaletteId of the last palette in g.Palettes, not the
            // largest id. With ids 1, 2 and 7 the new one is 8, and with an empty list it is 1.
            int lastId;
            if (g.Palettes.Count < 1)
            {
                lastId = 0;
            }
            else
            {
                lastId = g.Palettes[g.Palettes.Count - 1].PaletteId;
            }
            List<Item> list = new List<Item>();
            // The grid row gets the new id followed by eleven empty strings.
            var newItem = new Item(lastId + 1, "", "", "", "", "", "", "", "", "", "", "");
            list.Add(newItem);

            DataAccess.Entity.Palette newPalette = new DataAccess.Entity.Palette();
            newPalette.PaletteId = lastId + 1;

            // The matching entry goes into g.Palettes here because the slot and name handlers look
            // it up there by this id. No JSON file is written until a slot or the name is edited.
            g.Palettes.Add(newPalette);

            // Handing the Item to the grid makes it the object the grid inserts as the new row.
            e.NewObject = newItem;
        }
        /// <summary>
        /// RadComboBox selection changed
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>

        private void radComboBox_SelectionChanged(object sender, RoutedEventArgs e)
        {

            // Each combo box carries its context in its own properties. Tag holds the slot column
            // as "1" to "10", TabIndex holds the PaletteId, and CommandParameter holds the palette
            // name that the file name is built from.
            RadComboBox comboBox = (RadComboBox)sender;
            string header = comboBox.Tag.ToString();
            string id = comboBox.TabIndex.ToString();
            string itemSelected = ((ComboItem)comboBox.SelectedValue).Image;
            // Only the file name of the chosen image is kept, so a selection of Species\oak.png is
            // stored as oak.png.
            itemSelected = System.IO.Path.GetFileName(itemSelected);
            DataAccess.Entity.Palette palette = new DataAccess.Entity.Palette();
            palette.PaletteId = Convert.ToInt32(id);
            //Check if default user saved palette already exist then getting values from it so we added it again with new specie selection
            string sFullPath = GetLocationPath.LocationPath + "\\Images\\JsonPalette\\" + comboBox.CommandParameter.ToString().Replace(" ", "") + ".json";
            // Starting from the saved file keeps the other nine slots as they are on disk; without
            // this step the rewrite below would leave them null. If no file exists, the other
            // slots stay null.
            if (File.Exists(sFullPath))
            {
                using (StreamReader r = new StreamReader(sFullPath))
                {
                    string json = r.ReadToEnd();
                    DataAccess.Entity.Palette savedPalette = JsonConvert.DeserializeObject<DataAccess.Entity.Palette>(json);
                    palette.Specie0 = savedPalette.Specie0;
                    palette.Specie1 = savedPalette.Specie1;
                    palette.Specie2 = savedPalette.Specie2;
                    palette.Specie3 = savedPalette.Specie3;
                    palette.Specie4 = savedPalette.Specie4;
                    palette.Specie5 = savedPalette.Specie5;
                    palette.Specie6 = savedPalette.Specie6;
                    palette.Specie7 = savedPalette.Specie7;
                    palette.Specie8 = savedPalette.Specie8;
                    palette.Specie9 = savedPalette.Specie9;
                }
            }
            // Column "1" maps to Specie0, and so on up to "10", which maps to Specie9. A palette
            // with this id must already be in g.Palettes. A Tag outside "1" to "10" changes no
            // slot, but the file is still rewritten.
            if (header == "1")
            {
                g.Palettes.Where(x => x.PaletteId == Convert.ToInt32(id)).FirstOrDefault().Specie0 = itemSelected;
                palette.Specie0 = itemSelected;
            }
            else if (header == "2")
            {
                g.Palettes.Where(x => x.PaletteId == Convert.ToInt32(id)).FirstOrDefault().Specie1 = itemSelected;
                palette.Specie1 = itemSelected;
            }
            else if (header == "3")
            {
                g.Palettes.Where(x => x.PaletteId == Convert.ToInt32(id)).FirstOrDefault().Specie2 = itemSelected;
                palette.Specie2 = itemSelected;
            }
            else if (header == "4")
            {
                g.Palettes.Where(x => x.PaletteId == Convert.ToInt32(id)).FirstOrDefault().Specie3 = itemSelected;
                palette.Specie3 = itemSelected;
            }
            else if (header == "5")
            {
                g.Palettes.Where(x => x.PaletteId == Convert.ToInt32(id)).FirstOrDefault().Specie4 = itemSelected;
                palette.Specie4 = itemSelected;
            }
            else if (header == "6")
            {
                g.Palettes.Where(x => x.PaletteId == Convert.ToInt32(id)).FirstOrDefault().Specie5 = itemSelected;
                palette.Specie5 = itemSelected;
            }
            else if (header == "7")
            {
                g.Palettes.Where(x => x.PaletteId == Convert.ToInt32(id)).FirstOrDefault().Specie6 = itemSelected;
                palette.Specie6 = itemSelected;
            }
            else if (header == "8")
            {
                g.Palettes.Where(x => x.PaletteId == Convert.ToInt32(id)).FirstOrDefault().Specie7 = itemSelected;
                palette.Specie7 = itemSelected;
            }
            else if (header == "9")
            {
                g.Palettes.Where(x => x.PaletteId == Convert.ToInt32(id)).FirstOrDefault().Specie8 = itemSelected;
                palette.Specie8 = itemSelected;
            }
            else if (header == "10")
            {
                g.Palettes.Where(x => x.PaletteId == Convert.ToInt32(id)).FirstOrDefault().Specie9 = itemSelected;
                palette.Specie9 = itemSelected;
            }

            // The copy adds the name from CommandParameter, IsActive and a fresh LastModifiedDate.
            // File.CreateText below then replaces any existing file for this name with it.
            DataAccess.Entity.Palette ObjPalette = new DataAccess.Entity.Palette
            {
                PaletteId = palette.PaletteId,
                Name = comboBox.CommandParameter.ToString(),
                Specie0 = palette.Specie0,
                Specie1 = palette.Specie1,
                Specie2 = palette.Specie2,
                Specie3 = palette.Specie3,
                Specie4 = palette.Specie4,
                Specie5 = palette.Specie5,
                Specie6 = palette.Specie6,
                Specie7 = palette.Specie7,
                Specie8 = palette.Specie8,
                Specie9 = palette.Specie9,
                IsActive = true,
                LastModifiedDate = DateTime.Now,
            };

            using (StreamWriter file = File.CreateText(GetLocationPath.LocationPath + "\\Images\\JsonPalette\\" + comboBox.CommandParameter.ToString().Replace(" ", "") + ".json"))
            {
                JsonSerializer serializer = new JsonSerializer();
                serializer.Serialize(file, ObjPalette);
            }

            // g.DefPalette is used as a list index, not a PaletteId. With ids 1, 2 and 7 in that
            // order and DefPalette 2, the ten slots come from the palette with id 7.
            g.CurrentPalette[0] = g.Palettes[g.DefPalette].Specie0;
            g.CurrentPalette[1] = g.Palettes[g.DefPalette].Specie1;
            g.CurrentPalette[2] = g.Palettes[g.DefPalette].Specie2;
            g.CurrentPalette[3] = g.Palettes[g.DefPalette].Specie3;
            g.CurrentPalette[4] = g.Palettes[g.DefPalette].Specie4;
            g.CurrentPalette[5] = g.Palettes[g.DefPalette].Specie5;
            g.CurrentPalette[6] = g.Palettes[g.DefPalette].Specie6;
            g.CurrentPalette[7] = g.Palettes[g.DefPalette].Specie7;
            g.CurrentPalette[8] = g.Palettes[g.DefPalette].Specie8;
            g.CurrentPalette[9] = g.Palettes[g.DefPalette].Specie9;
            // Refresh rebuilds the rows and IsMissingSpecies from the updated data. The scroll
            // then brings the last row into view, and the callback selects it when it gets a
            // GridViewRow back.
            Refresh();
            RadGridViewPalette.ScrollIntoViewAsync(RadGridViewPalette.Items[RadGridViewPalette.Items.Count - 1], RadGridViewPalette.Columns[0], (s) =>
            {
                GridViewRow row = s as GridViewRow;
                if (row != null)
                {
                    row.IsSelected = true;
                }
            });
        }



        /// <summary>
        /// Handles the Deleting event of the RadGridViewPalette control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Telerik.Windows.Controls.GridViewDeletingEventArgs"/> instance containing the event data.</param>
        private void RadGridViewPalette_Deleting(object sender, Telerik.Windows.Controls.GridViewDeletingEventArgs e)
        {
            // With nothing selected, the delete does nothing.
            if (RadGridViewPalette.SelectedItems.Count == 0)
            {
                return;
            }
            // The selected items are first copied to a separate list so that the removal loop does
            // not enumerate SelectedItems while removals may change it. Rows are removed only from
            // the grid's collection, which must be an ObservableCollection<Item>; g.Palettes and
            // the JSON files are not touched.
            ObservableCollection<Item> itemsToRemove = new ObservableCollection<Item>();
            foreach (object selected in RadGridViewPalette.SelectedItems)
            {
                itemsToRemove.Add(selected as Item);
            }
            foreach (Item item in itemsToRemove)
            {
                ((ObservableCollection<Item>)RadGridViewPalette.ItemsSource).Remove(item);
            }
        }

        /// <summary>
        /// Refreshes palette list
        /// </summary>
        public void Refresh()
        {
            // A new ViewModel is built on every call, so the grid is bound to a newly built
            // ViewPaletteItems collection each time.
            ViewModel viewModelPalette = new ViewModel();
            viewModelPalette.GetViewPalette();
            RadGridViewPalette.ItemsSource = viewModelPalette.ViewPaletteItems;
            // The flag is reset and then set to true if any slot of any palette in g.Palettes is
            // null or empty. With no palettes it stays false, and one blank slot in any palette is
            // enough to make it true.
            g.IsMissingSpecies = false;
            //keep track if any specie not selected in any of the Palette 
            for (int i = 0; i < g.Palettes.Count; i++)
            {
                if (string.IsNullOrEmpty(g.Palettes[i].Specie0))
                {
                    g.IsMissingSpecies = true;
                }
                if (string.IsNullOrEmpty(g.Palettes[i].Specie1))
                {
                    g.IsMissingSpecies = true;
                }
                if (string.IsNullOrEmpty(g.Palettes[i].Specie2))
                {
                    g.IsMissingSpecies = true;
                }
                if (string.IsNullOrEmpty(g.Palettes[i].Specie3))
                {
                    g.IsMissingSpecies = true;
                }
                if (string.IsNullOrEmpty(g.Palettes[i].Specie4))
                {
                    g.IsMissingSpecies = true;
                }
                if (string.IsNullOrEmpty(g.Palettes[i].Specie5))
                {
                    g.IsMissingSpecies = true;
                }
                if (string.IsNullOrEmpty(g.Palettes[i].Specie6))
                {
                    g.IsMissingSpecies = true;
                }
                if (string.IsNullOrEmpty(g.Palettes[i].Specie7))
                {
                    g.IsMissingSpecies = true;
                }
                if (string.IsNullOrEmpty(g.Palettes[i].Specie8))
                {
                    g.IsMissingSpecies = true;
                }
                if (string.IsNullOrEmpty(g.Palettes[i].Specie9))
                {
                    g.IsMissingSpecies = true;
                }
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Handles the Click event of the btnDelete control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {

            // Tag holds the palette name, and the file is found by dropping its spaces, so "Forest
            // Mix" maps to ForestMix.json. A missing file is skipped. g.DefPalette returns to 0,
            // so it indexes the first palette. When Tag is null, only the refresh runs.
            RadButton button = (RadButton)sender;
            if (button.Tag != null)
            {
                string selectionText = button.Tag.ToString();
                string relativePath = @"\Images\JsonPalette\" + button.Tag.ToString().Replace(" ", "") + ".json";
                string sFullPath = GetLocationPath.LocationPath + relativePath;
                if (File.Exists(sFullPath))
                {
                    File.Delete(sFullPath);
                }
                g.DefPalette = 0;



            }
            Refresh();
            RadGridViewPalette.ScrollIntoViewAsync(RadGridViewPalette.Items[RadGridViewPalette.Items.Count - 1], RadGridViewPalette.Columns[0], (s) =>
            {
                GridViewRow row = s as GridViewRow;
                if (row != null)
                {
                    row.IsSelected = true;
                }
            });
        }

        /// <summary>
        /// Updates the Name property based on the user input
        /// </summary>
        private void txtName_LostFocus(object sender, RoutedEventArgs e)
        {
            // TabIndex holds the PaletteId, and Tag holds the name the palette had before this
            // edit, which locates its current file. An empty box changes nothing, but the grid
            // still refreshes.
            DataAccess.Entity.Palette palette = new DataAccess.Entity.Palette();
            TextBox textBox = (TextBox)sender;
            if (!string.IsNullOrEmpty(textBox.Text.ToString()))
            {
                int id = textBox.TabIndex;
                g.Palettes.Where(x => x.PaletteId == id).FirstOrDefault().Name = textBox.Text.Trim();
                palette.PaletteId = id;
                palette.Name = textBox.Text.Trim();

                //Check if default user saved palette already exist then getting values from it so we added it again with new specie selection
                string sFullPath = GetLocationPath.LocationPath + "\\Images\\JsonPalette\\" + textBox.Tag.ToString().Replace(" ", "") + ".json";
                // The slots are read from the old file before it is deleted, so a rename keeps the
                // species that were chosen.
                if (File.Exists(sFullPath))
                {
                    using (StreamReader r = new StreamReader(sFullPath))
                    {
                        string json = r.ReadToEnd();
                        DataAccess.Entity.Palette savedPalette = JsonConvert.DeserializeObject<DataAccess.Entity.Palette>(json);

                        palette.Specie0 = savedPalette.Specie0;
                        palette.Specie1 = savedPalette.Specie1;
                        palette.Specie2 = savedPalette.Specie2;
                        palette.Specie3 = savedPalette.Specie3;
                        palette.Specie4 = savedPalette.Specie4;
                        palette.Specie5 = savedPalette.Specie5;
                        palette.Specie6 = savedPalette.Specie6;
                        palette.Specie7 = savedPalette.Specie7;
                        palette.Specie8 = savedPalette.Specie8;
                        palette.Specie9 = savedPalette.Specie9;
                    }
                }

                // This is the same path as sFullPath. A rename from "Forest Mix" to "Pine Set"
                // therefore leaves only PineSet.json, and an unchanged name ends with
                // ForestMix.json written again.
                string relativePath = @"\Images\JsonPalette\" + textBox.Tag.ToString().Replace(" ", "") + ".json";
                string sFullPath2 = GetLocationPath.LocationPath + relativePath;
                if (File.Exists(sFullPath2))
                {
                    File.Delete(sFullPath2);
                }

                DataAccess.Entity.Palette ObjPalette = new DataAccess.Entity.Palette
                {
                    PaletteId = palette.PaletteId,
                    Name = palette.Name,
                    Specie0 = palette.Specie0,
                    Specie1 = palette.Specie1,
                    Specie2 = palette.Specie2,
                    Specie3 = palette.Specie3,
                    Specie4 = palette.Specie4,
                    Specie5 = palette.Specie5,
                    Specie6 = palette.Specie6,
                    Specie7 = palette.Specie7,
                    Specie8 = palette.Specie8,
                    Specie9 = palette.Specie9,
                    IsActive = true,
                    LastModifiedDate = DateTime.Now,
                };

                // The new file name comes from the trimmed new name with its spaces removed. This
                // matches how the other handlers build a path from a name, so later slot edits
                // find this file.
                using (StreamWriter file = File.CreateText(GetLocationPath.LocationPath + "\\Images\\JsonPalette\\" + palette.Name.Replace(" ", "") + ".json"))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    serializer.Serialize(file, ObjPalette);
                }

            }
            Refresh();
            RadGridViewPalette.ScrollIntoViewAsync(RadGridViewPalette.Items[RadGridViewPalette.Items.Count - 1], RadGridViewPalette.Columns[0], (s) =>
            {
                GridViewRow row = s as GridViewRow;
                if (row != null)
                {
                    row.IsSelected = true;
                }
            });
        }

        /// <summary>
        /// Handles the SelectionChanged event of the RadGridViewPalette control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Telerik.Windows.Controls.SelectionChangeEventArgs"/> instance containing the event data.</param>
        private void RadGridViewPalette_SelectionChanged(object sender, Telerik.Windows.Controls.SelectionChangeEventArgs e)
        {
            // Only the first selected row is shown. Its Image1 to Image10 fill S0 to S9 as file
            // names without extension, so Species\oak.png shows as oak.
            if (RadGridViewPalette.SelectedItems.Count == 0)
            {
                return;
            }
            Item item = (Item)RadGridViewPalette.SelectedItems[0];
            this.S0.Text = System.IO.Path.GetFileNameWithoutExtension(item.Image1);
            this.S1.Text = System.IO.Path.GetFileNameWithoutExtension(item.Image2);
            this.S2.Text = System.IO.Path.GetFileNameWithoutExtension(item.Image3);
            this.S3.Text = System.IO.Path.GetFileNameWithoutExtension(item.Image4);
            this.S4.Text = System.IO.Path.GetFileNameWithoutExtension(item.Image5);
            this.S5.Text = System.IO.Path.GetFileNameWithoutExtension(item.Image6);
            this.S6.Text = System.IO.Path.GetFileNameWithoutExtension(item.Image7);
            this.S7.Text = System.IO.Path.GetFileNameWithoutExtension(item.Image8);
            this.S8.Text = System.IO.Path.GetFileNameWithoutExtension(item.Image9);
            this.S9.Text = System.IO.Path.GetFileNameWithoutExtension(item.Image10);
        }

        #endregion
    }
}
