/*
 * Lists saved vessel profiles in a Telerik grid, filtered by the category and rating combo boxes,
 * and lets the user re-rate, recategorize, delete or open each profile. Each profile is a JSON
 * file under the Images\JsonProfile folder of GetLocationPath.LocationPath, named after the row's
 * name with spaces removed. Edits rewrite that file through UpdateProfileCategory. Opening a
 * profile goes through LoadJsonProfile, which fills shared state on g that the host MainForm then
 * draws from.
 */
using ixrano.Common;
using DataAccess;
using DataAccess.Context;
using DataAccess.Entity;
using DataAccess.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace ixrano.UserControls
{
    /// <summary>
    /// Interaction logic for ViewProfiles.xaml
    /// </summary>
    public partial class ViewProfiles : UserControl
    {
        /// <summary>
        /// Millimetres in one inch, used by both unit conversions below.
        /// </summary>
        private const double MillimetersPerInch = 25.4;
        public ViewProfiles()
        {
            InitializeComponent();
            // Categories are bound first, so the category combo already has its items when the
            // grid is bound.
            BindCategory();
            BindProfileGridView();
        }


        public void BindProfileGridView()
        {
            // Convert.ToInt32 turns a null SelectedValue into 0, which is the id of the "All
            // Category" entry that BindCategory inserts.
            int CategoryId = Convert.ToInt32(RadComboBoxCategory.SelectedValue);
            int Rating = 0;
            // A null selection or the "All Rating" entry leaves Rating at 0. Any other value is
            // parsed as a number.
            if (RadComboBoxRating.SelectedValue != null && RadComboBoxRating.SelectedValue.ToString() != "All Rating")
            {
                Rating = Convert.ToInt32(RadComboBoxRating.SelectedValue);
            }

            List<ProfileViewModel> profileViewModels = Helper.GetAllProfiles(CategoryId, Rating);
            RadGridViewProfile.ItemsSource = profileViewModels;
        }

        /// <summary>
        /// Loads the categories and puts a synthetic entry with id 0 at the top of the list before
        /// binding it to the filter combo.
        /// </summary>
        private void BindCategory()
        {
            List<Category> categories = Helper.GetAllCategories();
            Category allCategory = new Category();
            allCategory.CategoryId = 0;
            allCategory.CategoryName = "All Category";
            categories.Insert(0, allCategory);
            RadComboBoxCategory.ItemsSource = categories;
        }

        private void RadComboBoxCategory_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            BindProfileGridView();
        }

        private void RadComboBoxRating_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            BindProfileGridView();
        }

        /// <summary>
        /// Handles a category change made in a grid row. The row's profile name comes in through
        /// CommandParameter. After the file is rewritten, the grid is rebound and scrolled to its
        /// last item in the first column.
        /// </summary>
        private void RadGridComboBoxCategory_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RadComboBox clickedItem = (RadComboBox)sender;


            if (!String.IsNullOrEmpty(clickedItem.CommandParameter.ToString()))
            {
                // For example, a name of "Tall Vase" gives "\Images\JsonProfile\TallVase.json",
                // which is appended to the location path.
                string FileName = "\\Images\\JsonProfile\\" + (clickedItem.CommandParameter.ToString()).Replace(" ", "") + ".json";
                string updatedFilePath = GetLocationPath.LocationPath + FileName;
                int updatedValue = Convert.ToInt32(clickedItem.SelectedValue);
                UpdateProfileCategory(updatedFilePath, updatedValue, "Category");
            }

            BindProfileGridView();
            if (RadGridViewProfile.Items.Count > 0)
            {
                RadGridViewProfile.ScrollIntoViewAsync(RadGridViewProfile.Items[RadGridViewProfile.Items.Count - 1], RadGridViewProfile.Columns[0], null);
            }
        }

        /// <summary>
        /// Handles a rating change in a grid row. The profile name comes from Tag. Unlike the
        /// category handler, the grid is not rebound here.
        /// </summary>
        private void RadRatingProfile_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double?> e)
        {
            RadRating clickedItem = (RadRating)sender;
            if (clickedItem.Tag != null && !String.IsNullOrEmpty(clickedItem.Tag.ToString()))
            {
                string FileName = "\\Images\\JsonProfile\\" + (clickedItem.Tag.ToString()).Replace(" ", "") + ".json";
                string updatedFilePath = GetLocationPath.LocationPath + FileName;
                // Value is a nullable double. A null value becomes 0, and fractions are rounded to
                // the nearest even integer, so 2.5 becomes 2 and 3.5 becomes 4.
                int updatedValue = Convert.ToInt32(clickedItem.Value);
                UpdateProfileCategory(updatedFilePath, updatedValue, "Rating");
            }
        }

        /// <summary>
        /// Divides by 25.4, so 50.8 gives 2.
        /// </summary>
        public double FromMillimeters(double mm)
        {
            return mm / MillimetersPerInch;
        }


        /// <summary>
        /// Multiplies by 25.4, so 2 gives 50.8.
        /// </summary>
        public double FromInch(double inch)
        {
            return inch * MillimetersPerInch;
        }

        private void DeleteProfile_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is deleted, and the grid is not rebound, unless the user answers Yes.
            MessageBoxResult messageBoxResult = MessageBox.Show("Are you sure you want to delete this file?", "Delete Profile", MessageBoxButton.YesNo);
            if (messageBoxResult == MessageBoxResult.Yes)
            {
                RadButton clickedItem = (RadButton)sender;
                if (!String.IsNullOrEmpty(clickedItem.Tag.ToString()))
                {
                    string FileName = "\\Images\\JsonProfile\\" + (clickedItem.CommandParameter.ToString()).Replace(" ", "") + ".json";
                    string updatedFilePath = GetLocationPath.LocationPath + FileName;
                    // A file that is already gone is skipped, but the grid is still rebound.
                    if (File.Exists(updatedFilePath))
                        File.Delete(updatedFilePath);

                    BindProfileGridView();
                }
            }
        }

        private void UpdateListForFilesDelete(string fileName)
        {
            string filePath = GetLocationPath.LocationPath + "/images/DeleteProcess.txt";
            string appendText = fileName + Environment.NewLine;
            File.AppendAllText(filePath, appendText);
        }

        /// <summary>
        /// Rewrites a profile file. The first profile entry is copied, and only the field named by
        /// type ("Rating" or "Category") is replaced. Any other type keeps both fields. IsActive is
        /// set to true and LastModifiedDate to now. ProfilePoint is carried over unchanged, and
        /// only that one profile entry is written back. A missing file is ignored.
        /// </summary>
        public void UpdateProfileCategory(string filename, int updatedValue, string type)
        {
            if (File.Exists(filename))
            {
                using (StreamReader sr = new StreamReader(filename))
                {
                    NewProfile savedProfile = JsonConvert.DeserializeObject<NewProfile>(sr.ReadToEnd());

                    List<Profile> profileList = new List<Profile>();
                    Profile profileDetails = new Profile();
                    profileDetails.ProfileId = savedProfile.Profile[0].ProfileId;
                    profileDetails.ProfileName = savedProfile.Profile[0].ProfileName;
                    profileDetails.ProfileImagePath = savedProfile.Profile[0].ProfileImagePath;
                    profileDetails.Height = savedProfile.Profile[0].Height;
                    // This 0 is always overwritten by one branch below.
                    profileDetails.ProfileRating = 0;
                    if (type == "Rating")
                    {
                        profileDetails.ProfileRating = updatedValue;
                    }
                    else
                    {
                        profileDetails.ProfileRating = savedProfile.Profile[0].ProfileRating;
                    }
                    if (type == "Category")
                    {
                        profileDetails.CategoryId = updatedValue;
                    }
                    else
                    {
                        profileDetails.CategoryId = savedProfile.Profile[0].CategoryId;
                    }

                    profileDetails.IsActive = true;
                    profileDetails.LastModifiedDate = DateTime.Now;
                    profileDetails.SavedFileName = savedProfile.Profile[0].SavedFileName;
                    profileList.Add(profileDetails);

                    NewProfile updatedProfile = new NewProfile
                    {
                        Profile = profileList,
                        ProfilePoint = savedProfile.ProfilePoint
                    };
                    // The reader is closed before File.CreateText, because CreateText truncates
                    // and reopens the same file. While the reader still held the file open, that
                    // reopen would fail.
                    sr.Close();
                    using (StreamWriter writer = File.CreateText(filename))
                    {
                        JsonSerializer serializer = new JsonSerializer();
                        serializer.Serialize(writer, updatedProfile);
                    }
                }
            }

        }



        /// <summary>
        /// Reads a profile file into the shared state on g: category, name, height and lathe
        /// points. It also refreshes the height display on the hosting MainForm. A missing file
        /// leaves g untouched.
        /// </summary>
        public void LoadJsonProfile(string filename)
        {
            if (File.Exists(filename))
            {
                using (StreamReader sr = new StreamReader(filename))
                {
                    NewProfile savedProfile = JsonConvert.DeserializeObject<NewProfile>(sr.ReadToEnd());
                    // Category and name are copied only when present, so a missing value keeps
                    // whatever the previous profile left in g.
                    if (savedProfile.Profile[0].CategoryId != null)
                    {
                        g.OpenProfileCategory = Convert.ToInt32(savedProfile.Profile[0].CategoryId);
                    }

                    if (savedProfile.Profile[0].ProfileName != null)
                    {
                        g.OpenProfileDescription = savedProfile.Profile[0].ProfileName;
                    }


                    // Clearing first empties the old list for any code still holding a reference
                    // to it. Then a fresh list replaces it.
                    g.ProfilePoints.Clear();
                    g.ProfilePoints = new List<Ab3d.Meshes.LatheSection>();
                    // With no points, VesselHeight keeps its previous value. Either is shown in the
                    // height box of the current units, the one its handler reads.
                    if (savedProfile.ProfilePoint.Count > 0)
                    {
                        g.VesselHeight = savedProfile.Profile[0].Height;
                    }

                    // This cast requires the control to be hosted in a MainForm. The adorner and
                    // height are refreshed before the points are added below.
                    MainForm mainForm = (MainForm)Window.GetWindow(this);
                    mainForm.ucWallProfile.ucGridWithRuler.RefreshAdorner();
                    mainForm.ShowHeight();

                    foreach (var point in savedProfile.ProfilePoint)
                    {
                        // Points with IsMetric false are used as stored. Points with IsMetric true
                        // go through FromInch, so an offset of 2 becomes 50.8.
                        if (point.IsMetric == false)
                        {
                            Ab3d.Meshes.LatheSection section = new Ab3d.Meshes.LatheSection(point.Offset, point.Radius, false);
                            g.ProfilePoints.Add(section);
                        }
                        else
                        {
                            Ab3d.Meshes.LatheSection section = new Ab3d.Meshes.LatheSection(FromInch(point.Offset), FromInch(point.Radius), false);
                            g.ProfilePoints.Add(section);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the clicked profile and hands control to the main window. It clears
        /// g.OpenPlanCategory, loads the file, then draws the wall profile and the cutaway. After
        /// that it switches to the first tab and records that a profile, not a plan, is open.
        /// </summary>
        private void OpenProfile_Click(object sender, RoutedEventArgs e)
        {
            g.OpenPlanCategory = 0;
            RadButton clickedItem = (RadButton)sender;
            if (!String.IsNullOrEmpty(clickedItem.Tag.ToString()))
            {
                string actualName = clickedItem.Tag.ToString().Replace(" ", "");
                string OpenFilePath = GetLocationPath.LocationPath + "\\Images\\JsonProfile\\" + actualName + ".json";
                g.ProfilePoints.Clear();
                g.ProfilePoints = new List<Ab3d.Meshes.LatheSection>();
                LoadJsonProfile(OpenFilePath);
                MainForm mainForm = (MainForm)Window.GetWindow(this);
                // The draw calls come after LoadJsonProfile has filled g.ProfilePoints and set the
                // height.
                mainForm.ucWallProfile.DrawProfileUsingDatabasePoints();
                mainForm.ucCutawayView.DrawCutaway();
                mainForm.RadTabControlMain.SelectedIndex = 0;
                g.flagIsOpenProfile = true;
                // The stored name is the space-free file name, not the displayed name.
                g.OpenProfileFileName = actualName;
                g.flagIsOpenPlan = false;
            }
        }

    }
}
