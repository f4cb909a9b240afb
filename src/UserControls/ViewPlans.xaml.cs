using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DataAccess.Model;
using Telerik.Windows.Controls;
using ixrano.Common;
using DataAccess.Entity;
using DataAccess;
using Newtonsoft.Json;
using System.Timers;
using Microsoft.Win32;
using DataAccess.Context;
using Ab3d.Meshes;
using Ab3d;

using System.Windows.Media.Media3D;
namespace ixrano.UserControls
{
    /// <summary>
    /// Interaction logic for ViewPlans.xaml
    /// </summary>
    public partial class ViewPlans : UserControl
    {
        private string fullPathPlanUpdated = "";
        System.Timers.Timer aTimerLoop = new System.Timers.Timer();
        private string planFileNameUpdated = "";
        private const double MillimetersPerInch = 25.4;
        /// <summary>
        /// The grid starts unfiltered, because neither combo has a selection yet and
        /// BindPlanGridView sends category 0 and rating 0.
        /// </summary>
        public ViewPlans()
        {
            InitializeComponent();
            BindCategory();
            BindPlanGridView();
            AddHotKeys();

        }
        public void BindPlanGridView()
        {
            // Convert.ToInt32(null) is 0, so the category filter is 0 both when nothing is
            // selected and for the "All Category" entry that BindCategory inserts with id 0.
            int categoryId = Convert.ToInt32(RadComboBoxCategory.SelectedValue);
            // Rating stays 0 for "All Rating" or no selection. With SelectedValuePath="Content", a
            // chosen item yields its text "1" to "5", which is converted here.
            int rating = 0;
            if (null != RadComboBoxRating.SelectedValue && RadComboBoxRating.SelectedValue.ToString() != "All Rating")
            {
                rating = Convert.ToInt32(RadComboBoxRating.SelectedValue);
            }
            List<PlanViewModel> model = ixrano.Common.Helper.GetAllPlans(categoryId, rating);
            RadGridViewPlan.ItemsSource = model;
        }

        private void AddHotKeys()
        {
            try
            {
                var loadCmd = new RoutedCommand();
                // Ctrl+Shift+F12 toggles the lock of the plan last selected in the grid, whose
                // path RadGridViewPlan_SelectionChanged stores.
                loadCmd.InputGestures.Add(new KeyGesture(Key.F12, ModifierKeys.Control | ModifierKeys.Shift));
                this.CommandBindings.Add(new CommandBinding(loadCmd, shortcut_event_handler));
            }
            catch (Exception)
            {
            }
        }

        private void shortcut_event_handler(object sender, ExecutedRoutedEventArgs e)
        {
            ViewPlans obj = new ViewPlans();
            // The path comes from the last grid selection, and the returned "Locked" or "Unlocked"
            // text is shown in the message.
            string result = obj.UpdatePlanRating(planFileNameUpdated, 0, "IsLocked");
            MessageBox.Show("File " + result, "Lock", MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        private void RadComboBoxRating_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            BindPlanGridView();
        }

        private void RadGridComboBoxCategory_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //call update file with category id
            RadComboBox radComboBox = (RadComboBox)sender;
            // CommandParameter carries SavedFileName. Spaces are removed to build the file name,
            // the same way Open and Delete build it.
            if (!string.IsNullOrEmpty(radComboBox.CommandParameter.ToString()))
            {
                // For example, SavedFileName "Maple Bowl" maps to
                // <LocationPath>\Images\JsonPlan\MapleBowl.json.
                string RelativeFilePath = @"\Images\JsonPlan\" + radComboBox.CommandParameter.ToString().Replace(" ", "") + ".json";
                string fullpath = GetLocationPath.LocationPath + @RelativeFilePath;
                int categoryId = Convert.ToInt32(radComboBox.SelectedValue);
                UpdatePlanRating(fullpath, categoryId, "Category");
            }
            // The grid is rebound after the file changes, because under a category filter the
            // edited plan may no longer belong in the list.
            BindPlanGridView();
            if (RadGridViewPlan.Items.Count > 0)
            {
                // Scrolls to the last row in the first column. The completion callback does
                // nothing.
                RadGridViewPlan.ScrollIntoViewAsync(RadGridViewPlan.Items[RadGridViewPlan.Items.Count - 1], RadGridViewPlan.Columns[0], element => { });
            }
        }
        private void RadRatingPlan_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double?> e)
        {
            RadRating radRating = (RadRating)sender;
            if (radRating.Tag != null && !string.IsNullOrEmpty(radRating.Tag.ToString()))
            {
                string RelativeFilePath = @"\Images\JsonPlan\" + radRating.Tag.ToString().Replace(" ", "") + ".json";
                string fullpath = GetLocationPath.LocationPath + @RelativeFilePath;
                // RadRating.Value is a double?. Convert.ToInt32 rounds half to even (2.5 becomes
                // 2, 3.5 becomes 4), and a null value becomes 0.
                int rating = Convert.ToInt32(radRating.Value);
                UpdatePlanRating(fullpath, rating, "Rating");
            }
        }

        /// <summary>
        /// Rewrites a plan's JSON file, changing only the field picked by type: "Rating" sets
        /// PlanRating, "Category" sets CategoryId and "IsLocked" flips the stored lock. Any other
        /// type rewrites the file with the same values. Every call also forces IsActive to true and
        /// stamps LastModifiedDate. Only the first entry of Plan is kept. Returns "Locked" or
        /// "Unlocked" for a lock toggle and an empty string otherwise. When the file does not
        /// exist, nothing is written.
        /// </summary>
        public string UpdatePlanRating(string filename, int updatedValue, string type)
        {
            string result = "";
            if (File.Exists(filename))
            {
                using (StreamReader r = new StreamReader(@filename))
                {
                    string json = r.ReadToEnd();
                    NewPlan recpoints = JsonConvert.DeserializeObject<NewPlan>(json);
                    List<DataAccess.Entity.Plan> PlanList = new List<DataAccess.Entity.Plan>();
                    DataAccess.Entity.Plan model = new DataAccess.Entity.Plan();
                    // Only Plan[0] is read, so the file must hold at least one plan entry.
                    model.PlanId = recpoints.Plan[0].PlanId;
                    model.ProfileId = recpoints.Plan[0].ProfileId;
                    model.PlanName = recpoints.Plan[0].PlanName;
                    model.PaintedSegments = recpoints.Plan[0].PaintedSegments;
                    model.PlanImagePath = recpoints.Plan[0].PlanImagePath;
                    if (type == "Rating")
                    {
                        model.PlanRating = updatedValue;
                    }
                    else
                    {
                        model.PlanRating = recpoints.Plan[0].PlanRating;
                    }
                    if (type == "Category")
                    {
                        model.CategoryId = updatedValue;
                    }
                    else
                    {
                        model.CategoryId = recpoints.Plan[0].CategoryId;
                    }
                    model.IsActive = true;
                    model.LastModifiedDate = DateTime.Now;
                    model.SavedFileName = recpoints.Plan[0].SavedFileName;
                    if (type == "IsLocked")
                    {
                        // The lock is a toggle of the stored value, not a set, so pressing the
                        // hotkey twice restores the original state.
                        if (recpoints.Plan[0].IsLocked)
                        {
                            model.IsLocked = false;
                            result = "Unlocked";
                        }
                        else
                        {
                            model.IsLocked = true;
                            result = "Locked";
                        }
                    }
                    else
                    {
                        model.IsLocked = recpoints.Plan[0].IsLocked;
                    }
                    PlanList.Add(model);

                    // Only the properties listed here are copied from the file. A property added
                    // to NewPlan must be listed here to survive a re-rate, re-categorise or lock
                    // toggle.
                    NewPlan recptsdata = new NewPlan
                    {
                        Profile = recpoints.Profile,
                        ProfilePoint = recpoints.ProfilePoint,
                        Plan = PlanList,
                        FeaturedRow = recpoints.FeaturedRow,
                        FeatureRows = recpoints.FeatureRows,
                        FeatureThickness = recpoints.FeatureThickness,
                        InnerThicknessUpDown = recpoints.InnerThicknessUpDown,
                        OuterThicknessUpDown = recpoints.OuterThicknessUpDown,
                        InnerThicknessUpDownMetric = recpoints.InnerThicknessUpDownMetric,
                        OuterThicknessUpDownMetric = recpoints.OuterThicknessUpDownMetric,
                        InnerSpecieTextBox = recpoints.InnerSpecieTextBox,
                        OuterSpecieTextBox = recpoints.OuterSpecieTextBox,
                        InnerSegmentSpan = recpoints.InnerSegmentSpan,
                        FeatureSegmentSpan = recpoints.FeatureSegmentSpan,
                        PaintedSegments = recpoints.PaintedSegments,
                        Rows = recpoints.Rows,
                        TopRows = recpoints.TopRows,
                        BaseRows = recpoints.BaseRows,
                        TornadoSegments = recpoints.TornadoSegments,
                        TornadoSeg = recpoints.TornadoSeg,
                        BowlType = recpoints.BowlType,
                        Palette = recpoints.Palette,
                        SpacerInch = recpoints.SpacerInch,
                        SpacerTarget = recpoints.SpacerTarget,
                        MoveUpDown = recpoints.MoveUpDown,
                        SkillLevel = recpoints.SkillLevel,
                        IsFeatureVertSpacer = recpoints.IsFeatureVertSpacer,
                        FeatureSpacerSpecie = recpoints.FeatureSpacerSpecie,
                        FeatureSelection = recpoints.FeatureSelection,
                        FeatureLinked = recpoints.FeatureLinked,
                        AltSpecies1 = recpoints.AltSpecies1,
                        AltSpecies2 = recpoints.AltSpecies2,
                        BaseThickness = recpoints.BaseThickness,
                        RepeatPaintsTornado = recpoints.RepeatPaintsTornado,
                        DefSegments = recpoints.DefSegments,
                        DefThickness = recpoints.DefThickness,
                        WallWidth = recpoints.WallWidth,
                        DefSpecies = recpoints.DefSpecies,
                        DefGap = recpoints.DefGap,
                        DefRepeatingUnits = recpoints.DefRepeatingUnits,
                        DefRepeatingUnitsTornado = recpoints.DefRepeatingUnitsTornado,
                        DefRowType = recpoints.DefRowType

                    };
                    // The reader must be closed before File.CreateText opens the same path for
                    // writing, or the create fails because the file is still in use.
                    r.Close();
                    using (StreamWriter file = File.CreateText(filename))
                    {
                        JsonSerializer serializer = new JsonSerializer();
                        serializer.Serialize(file, recptsdata);
                    }
                }
            }
            return result;
        }

        public double FromInch(double inch)
        {
            // For example, 2 inches gives 2 × 25.4 = 50.8 mm.
            return inch * MillimetersPerInch;
        }

        private void DeletePlan_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to delete this file?", "Delete Plan", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                RadButton radbutton = (RadButton)sender;
                // The click proceeds only when Tag (PlanImagePath) is non-empty, but the file to
                // delete is built from CommandParameter (SavedFileName).
                if (!string.IsNullOrEmpty(radbutton.Tag.ToString()))
                {
                    string RelativeFilePath = @"\Images\JsonPlan\" + radbutton.CommandParameter.ToString().Replace(" ", "") + ".json";
                    string fullpath = GetLocationPath.LocationPath + @RelativeFilePath;
                    // Only the plan's JSON file is removed. If it is already gone, no error is
                    // raised and the grid is simply rebound.
                    if (File.Exists(fullpath))
                    {
                        File.Delete(fullpath);
                    }
                    BindPlanGridView();
                } 
            }
        }

        private void UpdateListForFilesDelete(string fileName)
        {
            // Appends one file name per line, and File.AppendAllText creates DeleteProcess.txt if
            // it does not exist.
            string filepath = GetLocationPath.LocationPath + "/images/DeleteProcess.txt";
            string files = fileName + Environment.NewLine;
            File.AppendAllText(filepath, files);
        }

        /// <summary>
        /// Loads a saved plan into the globals in g and the controls of the hosting MainForm. If
        /// the file is missing, nothing changes. Null collections and zero thickness or specie
        /// values leave the current g values in place, while the remaining settings are overwritten
        /// unconditionally.
        /// </summary>
        public void LoadJson(string filename)
        {
            if (File.Exists(filename))
            {
                using (StreamReader r = new StreamReader(filename))
                {
                    // Requires this control to be hosted in a MainForm window, since the cast
                    // throws otherwise.
                    MainForm mainForm = (MainForm)Window.GetWindow(this);
                    string json = r.ReadToEnd();
                    NewPlan recpoints = JsonConvert.DeserializeObject<NewPlan>(json);

                    //open plan category 
                    if (recpoints.Plan[0].CategoryId != null)
                    {
                        // CategoryId is nullable, and a null value leaves OpenPlanCategory as it
                        // was.
                        g.OpenPlanCategory = Convert.ToInt32(recpoints.Plan[0].CategoryId);
                    }
                    g.OpenPlanDescription = recpoints.Plan[0].PlanName;
                    if (recpoints.PaintedSegments != null)
                    {
                        g.PaintedSegments = recpoints.PaintedSegments;
                    }
                    // Undo belongs to the design that was open, as Reset All clears it.
                    g.UndoList = null;
                    if (recpoints.Rows != null)
                    {
                        g.Rows = recpoints.Rows;
                    }
                    if (recpoints.TopRows != null)
                    {
                        g.TopRows = recpoints.TopRows;
                    }
                    if (recpoints.BaseRows != null)
                    {
                        g.BaseRows = recpoints.BaseRows;
                    }
                    if (recpoints.FeatureRows != null)
                    {
                        g.FeatureRows = recpoints.FeatureRows;
                    }
                    if (recpoints.TornadoSegments != null)
                    {
                        g.TornadoSegments = recpoints.TornadoSegments;
                    }
                    g.RepeatPaintsTornado = recpoints.RepeatPaintsTornado;
                    if (recpoints.Palette != null)
                    {
                        g.CurrentPalette[0] = recpoints.Palette.Specie0;
                        g.CurrentPalette[1] = recpoints.Palette.Specie1;
                        g.CurrentPalette[2] = recpoints.Palette.Specie2;
                        g.CurrentPalette[3] = recpoints.Palette.Specie3;
                        g.CurrentPalette[4] = recpoints.Palette.Specie4;
                        g.CurrentPalette[5] = recpoints.Palette.Specie5;
                        g.CurrentPalette[6] = recpoints.Palette.Specie6;
                        g.CurrentPalette[7] = recpoints.Palette.Specie7;
                        g.CurrentPalette[8] = recpoints.Palette.Specie8;
                        g.CurrentPalette[9] = recpoints.Palette.Specie9;
                        
                        // The new palette id is one more than the PaletteId of the last palette in
                        // g.Palettes, or 1 when the list is empty. For example, a last id of 7
                        // gives 8.
                        int paletteIdValue;
                        if (g.Palettes.Count < 1)
                        {
                            paletteIdValue = 0;
                        }
                        else
                        {
                            paletteIdValue = g.Palettes[g.Palettes.Count - 1].PaletteId;
                        }
                        

                        DataAccess.Entity.Palette viewModel = new DataAccess.Entity.Palette();
                        viewModel.Name = "Saved Plan";
                        viewModel.PaletteId = paletteIdValue + 1;
                        viewModel.Specie0 = recpoints.Palette.Specie0;
                        viewModel.Specie1 = recpoints.Palette.Specie1;
                        viewModel.Specie2 = recpoints.Palette.Specie2;
                        viewModel.Specie3 = recpoints.Palette.Specie3;
                        viewModel.Specie4 = recpoints.Palette.Specie4;
                        viewModel.Specie5 = recpoints.Palette.Specie5;
                        viewModel.Specie6 = recpoints.Palette.Specie6;
                        viewModel.Specie7 = recpoints.Palette.Specie7;
                        viewModel.Specie8 = recpoints.Palette.Specie8;
                        viewModel.Specie9 = recpoints.Palette.Specie9;
                        viewModel.IsActive = true;
                        viewModel.LastModifiedDate = DateTime.Now;
                        DataAccess.Entity.Palette NewPalette = new DataAccess.Entity.Palette
                        {
                            PaletteId = viewModel.PaletteId,
                            Name = viewModel.Name,
                            Specie0 = viewModel.Specie0,
                            Specie1 = viewModel.Specie1,
                            Specie2 = viewModel.Specie2,
                            Specie3 = viewModel.Specie3,
                            Specie4 = viewModel.Specie4,
                            Specie5 = viewModel.Specie5,
                            Specie6 = viewModel.Specie6,
                            Specie7 = viewModel.Specie7,
                            Specie8 = viewModel.Specie8,
                            Specie9 = viewModel.Specie9,
                            IsActive = true,
                            LastModifiedDate = DateTime.Now,
                        };
                        // The palette is always written to \Images\JsonPalette\SavedPlan.json, the
                        // name with its space removed, so each opened plan overwrites the previous
                        // one.
                        string RelativeFilePath = @"\Images\JsonPalette\" + viewModel.Name.ToString().Replace(" ", "") + ".json";
                        string fullpath = GetLocationPath.LocationPath + @RelativeFilePath;
                        using (StreamWriter file = File.CreateText(fullpath))
                        {
                            JsonSerializer serializer = new JsonSerializer();
                            serializer.Serialize(file, NewPalette);
                        }
                        ViewModel objViewModel = new ViewModel();
                        objViewModel.GetViewPalette();

                        Storyboard storyboard = new Storyboard();
                        // After GetViewPalette, the last entry of g.Palettes becomes the default,
                        // and both palette labels show its name.
                        g.DefPalette = g.Palettes.Count - 1;
                        storyboard.NextPalette.Content = "Species Palette: " + g.Palettes[g.DefPalette].Name;
                        mainForm.ucBowlActions.NextPalette.Content = "Palette: " + g.Palettes[g.DefPalette].Name;
                    }
                    // 1 means feature ring, 2 painted segment and 3 tornado. A value of 0 or any
                    // other value leaves the current bowl type and toggle buttons unchanged.
                    if (recpoints.BowlType != 0)
                    {
                        if (recpoints.BowlType == 1)
                        {
                            g.bowlType = g.BowlType.featurering;
                            mainForm.ucBowlActions.FeatureButton.IsChecked = true;

                        }
                        if (recpoints.BowlType == 2)
                        {
                            g.bowlType = g.BowlType.paintedsegment;
                            mainForm.ucBowlActions.PaintButton.IsChecked = true;

                        }
                        if (recpoints.BowlType == 3)
                        {
                            mainForm.ucBowlActions.TornadoButton.IsChecked = true;
                            g.bowlType = g.BowlType.tornado;
                        }
                    }
                    g.TornadoSeg = recpoints.TornadoSeg;
                    g.SpacerInch = recpoints.SpacerInch;
                    g.SpacerTarget = recpoints.SpacerTarget;
                    g.MoveUpDown = recpoints.MoveUpDown;
                    g.SkillLevel = recpoints.SkillLevel;
                    g.FeatureSpacerSpecie = recpoints.FeatureSpacerSpecie;
                    g.FeatureSelection = recpoints.FeatureSelection;
                    g.FeatureLinked = recpoints.FeatureLinked;
                    g.FeatureThickness = recpoints.FeatureThickness;
                    g.AltSpecies1 = recpoints.AltSpecies1;
                    g.AltSpecies2 = recpoints.AltSpecies2;
                    g.BaseThickness = recpoints.BaseThickness;
                    g.DefSegments = recpoints.DefSegments;
                    g.DefThickness = recpoints.DefThickness;
                    g.WallWidth = recpoints.WallWidth;
                    g.DefSpecies = recpoints.DefSpecies;
                    g.DefGap = recpoints.DefGap;
                    g.DefRepeatingUnits = recpoints.DefRepeatingUnits;
                    g.DefRepeatingUnitsTornado = recpoints.DefRepeatingUnitsTornado;
                    g.DefRowType = recpoints.DefRowType;
                    g.InnerSegmentSpan = recpoints.InnerSegmentSpan;
                    g.FeatureSegmentSpan = recpoints.FeatureSegmentSpan;
                    // A zero here is treated as not stored, so the current value is kept.
                    if (recpoints.InnerThicknessUpDown != 0)
                    {
                        g.InnerThicknessUpDown = recpoints.InnerThicknessUpDown;
                    }
                    if (recpoints.OuterThicknessUpDown != 0)
                    {
                        g.OuterThicknessUpDown = recpoints.OuterThicknessUpDown;
                    }
                    if (recpoints.InnerThicknessUpDownMetric != 0)
                    {
                        g.InnerThicknessUpDownMetric = recpoints.InnerThicknessUpDownMetric;
                    }
                    if (recpoints.OuterThicknessUpDownMetric != 0)
                    {
                        g.OuterThicknessUpDownMetric = recpoints.OuterThicknessUpDownMetric;
                    }
                    // The accent species are 0-based palette indexes, so 0 is species 1.
                    g.InnerSpecieTextBox = recpoints.InnerSpecieTextBox;
                    g.OuterSpecieTextBox = recpoints.OuterSpecieTextBox;
                    // The action panel shows g in both unit sets once g is filled. Its handlers are
                    // off meanwhile, so that none writes a box or a table default back into g; the
                    // spacer's flag is set as its handler sets it.
                    g.IsVertSpacerChecked = g.SpacerInch > 0;
                    mainForm.ucBowlActions._clickEventsOn = false;
                    mainForm.ucBowlActions.Reset();
                    mainForm.ucBowlActions._clickEventsOn = true;

                    g.ProfilePoints.Clear();


                    g.ProfilePoints = new List<LatheSection>();
                    // VesselHeight is taken from Profile[0] only when the plan has profile points.
                    // Otherwise the previous height stays. Either is shown in the height box of the
                    // current units, the one its handler reads.
                    if (recpoints.ProfilePoint.Count > 0)
                    {
                        g.VesselHeight = Convert.ToDouble(recpoints.Profile[0].Height);
                    }
                    mainForm.ucWallProfile.ucGridWithRuler.RefreshAdorner();
                    mainForm.ShowHeight();
                    foreach (ProfilePoint profilepoint in recpoints.ProfilePoint)
                    {
                        // Points with IsMetric true are passed through FromInch (× 25.4). Other
                        // points are added as stored.
                        if (profilepoint.IsMetric == false)
                        {
                            LatheSection profilSection = new LatheSection(profilepoint.Offset, profilepoint.Radius, false);
                            g.ProfilePoints.Add(profilSection);
                        }
                        else
                        {
                            LatheSection profilSection = new LatheSection(FromInch(Convert.ToDouble(profilepoint.Offset)), FromInch(Convert.ToDouble(profilepoint.Radius)), false);
                            g.ProfilePoints.Add(profilSection);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Opens a plan. The current painted segments and profile points are cleared first, so the
        /// loaded plan is not merged with them. Then the profile and cutaway are redrawn and the
        /// first tab is shown.
        /// </summary>
        private void OpenPlan_Click(object sender, RoutedEventArgs e)
        {
            g.OpenProfileCategory = 0;
            string planfilename = "";
            RadButton radbutton = (RadButton)sender;
            // An empty Tag (PlanImagePath) makes the click do nothing. A blank SavedFileName skips
            // loading but still redraws and sets the open-plan flags with an empty file name.
            if (!string.IsNullOrEmpty(radbutton.Tag.ToString()))
            {
                if (!string.IsNullOrEmpty(radbutton.CommandParameter.ToString().Trim()))
                {
                    planfilename = radbutton.CommandParameter.ToString().Replace(" ", "");
                    //go to json file find 
                    string fullpath = GetLocationPath.LocationPath + @"\Images\JsonPlan\" + planfilename + ".json";
                    if (g.PaintedSegments != null)
                    {
                        g.PaintedSegments.Clear();
                    }
                    if (g.ProfilePoints != null)
                    {
                        g.ProfilePoints.Clear();
                    }
                    LoadJson(fullpath);
                }
                MainForm mydl = (MainForm)Window.GetWindow(this);
                mydl.ucWallProfile.DrawProfileUsingDatabasePoints();
                mydl.ucCutawayView.DrawCutaway();
                mydl.RadTabControlMain.SelectedIndex = 0;
                // These flags mark that a plan, not a profile, is open. OpenPlanFileName holds the
                // space-stripped name without folder or extension.
                g.flagIsOpenPlan = true;
                g.OpenPlanFileName = planfilename;
                g.flagIsOpenProfile = false;
            }
        }

        private void RadGridViewPlan_SelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            // A deselection returns early, so the hotkey still targets the last selected plan.
            if (RadGridViewPlan.SelectedItems.Count == 0)
            {
                return;
            }
            PlanViewModel planViewModel = (PlanViewModel)RadGridViewPlan.SelectedItems[0];
            // Spaces are removed, as the plan's file name is built when it is opened or rated.
            string fullpath = GetLocationPath.LocationPath + @"\Images\JsonPlan\" + planViewModel.SavedFileName.Replace(" ", "") + ".json";
            planFileNameUpdated = fullpath;
        }

        /// <summary>
        /// Prepends "All Category" with id 0. The grid's per-row category combos bind to this same
        /// list, so they offer that entry too.
        /// </summary>
        private void BindCategory()
        {
            List<Category> myCategory = ixrano.Common.Helper.GetAllCategories();
            Category obj = new Category();
            obj.CategoryId = 0;
            obj.CategoryName = "All Category";
            myCategory.Insert(0, obj);
            RadComboBoxCategory.ItemsSource = myCategory;
        }
        private void RadComboBoxCategory_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            BindPlanGridView();
        }
    }
}
