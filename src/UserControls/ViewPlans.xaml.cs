/*
 * Lists the saved plans, each a JSON file under Images\JsonPlan in the location path, in a grid
 * filtered by the category and rating combo boxes. It also lets the user rate, re-categorise,
 * lock, delete and open those plans. Rating, category and lock edits all go through
 * UpdatePlanRating, which reads the file, rebuilds its first Plan entry with one value changed and
 * rewrites the whole file. Opening a plan runs LoadJson, which copies the file into the shared g
 * state, writes a palette file and resets the action panel; OpenPlan_Click then has the main form
 * redraw. Every file name is the plan name with its spaces removed, plus ".json".
 */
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
        /// <summary>
        /// Declared and initialised here, but no method in this class starts it or attaches a
        /// handler to it.
        /// </summary>
        System.Timers.Timer aTimerLoop = new System.Timers.Timer();
        /// <summary>
        /// Full path of the plan last selected in the grid, set by RadGridViewPlan_SelectionChanged
        /// and read by the lock hot key; it stays empty until a row is selected.
        /// </summary>
        private string selectedPlanPath = "";
        /// <summary>
        /// Factor used by FromInch; an inch is exactly 25.4 mm.
        /// </summary>
        private const double MillimetersPerInch = 25.4;
        public ViewPlans()
        {
            InitializeComponent();
            // The category list is bound before the grid, so the category combo has its items when
            // BindPlanGridView reads its selection.
            BindCategory();
            BindPlanGridView();
            AddHotKeys();

        }
        /// <summary>
        /// Reloads the grid from the two filter combos. Convert.ToInt32 of a null SelectedValue
        /// gives 0, so with no category selected categoryId is 0, the same id as the "All Category"
        /// entry that BindCategory inserts. Rating stays 0 when nothing is selected or "All Rating"
        /// is chosen; otherwise it is the selected number. Both values are passed to
        /// Helper.GetAllPlans, and its list replaces the grid's ItemsSource.
        /// </summary>
        public void BindPlanGridView()
        {
            int categoryId = Convert.ToInt32(RadComboBoxCategory.SelectedValue);
            int rating = 0;
            if (null != RadComboBoxRating.SelectedValue && RadComboBoxRating.SelectedValue.ToString() != "All Rating")
            {
                rating = Convert.ToInt32(RadComboBoxRating.SelectedValue);
            }
            List<PlanViewModel> model = ixrano.Common.Helper.GetAllPlans(categoryId, rating);
            RadGridViewPlan.ItemsSource = model;
        }

        /// <summary>
        /// Registers Ctrl+Shift+F12 as the lock toggle. The binding sits in this control's
        /// CommandBindings, so the gesture only fires while keyboard focus is inside the control.
        /// Any exception while registering is swallowed and the control loads without the hot key.
        /// </summary>
        private void AddHotKeys()
        {
            try
            {
                var loadCmd = new RoutedCommand();
                loadCmd.InputGestures.Add(new KeyGesture(Key.F12, ModifierKeys.Control | ModifierKeys.Shift));
                this.CommandBindings.Add(new CommandBinding(loadCmd, shortcut_event_handler));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Toggles the lock flag of the plan at selectedPlanPath and reports the outcome.
        /// UpdatePlanRating returns "Locked" or "Unlocked", so the message reads, for example,
        /// "File Locked". If no row has been selected yet, or the file is missing, the result is
        /// empty and the message is just "File ".
        /// </summary>
        private void shortcut_event_handler(object sender, ExecutedRoutedEventArgs e)
        {
            ViewPlans viewPlans = new ViewPlans();
            string result = viewPlans.UpdatePlanRating(selectedPlanPath, 0, "IsLocked");
            MessageBox.Show("File " + result, "Lock", MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        private void RadComboBoxRating_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            BindPlanGridView();
        }

        /// <summary>
        /// Handles the category combo inside a grid row. Its CommandParameter carries the plan
        /// name, and the file path is built from it: "My Bowl" becomes
        /// \Images\JsonPlan\MyBowl.json. The selected category id is written into that file. The
        /// grid is then rebound, because under a category filter the plan may drop out of the list.
        /// Finally it scrolls to the last row at the first column.
        /// </summary>
        private void RadGridComboBoxCategory_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //call update file with category id
            RadComboBox radComboBox = (RadComboBox)sender;
            if (!string.IsNullOrEmpty(radComboBox.CommandParameter.ToString()))
            {
                string RelativeFilePath = @"\Images\JsonPlan\" + radComboBox.CommandParameter.ToString().Replace(" ", "") + ".json";
                string fullpath = GetLocationPath.LocationPath + RelativeFilePath;
                int categoryId = Convert.ToInt32(radComboBox.SelectedValue);
                UpdatePlanRating(fullpath, categoryId, "Category");
            }
            BindPlanGridView();
            if (RadGridViewPlan.Items.Count > 0)
            {
                RadGridViewPlan.ScrollIntoViewAsync(RadGridViewPlan.Items[RadGridViewPlan.Items.Count - 1], RadGridViewPlan.Columns[0], element => { });
            }
        }
        /// <summary>
        /// Handles the per-row star rating; the Tag carries the plan name. Convert.ToInt32 turns a
        /// null value into 0 and rounds a fractional value to the nearest integer, with ties going
        /// to the even number, so 3.5 becomes 4 and 2.5 becomes 2.
        /// </summary>
        private void RadRatingPlan_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double?> e)
        {
            RadRating radRating = (RadRating)sender;
            if (radRating.Tag != null && !string.IsNullOrEmpty(radRating.Tag.ToString()))
            {
                string RelativeFilePath = @"\Images\JsonPlan\" + radRating.Tag.ToString().Replace(" ", "") + ".json";
                string fullpath = GetLocationPath.LocationPath + RelativeFilePath;
                int rating = Convert.ToInt32(radRating.Value);
                UpdatePlanRating(fullpath, rating, "Rating");
            }
        }

        /// <summary>
        /// Rewrites one plan file with a single value changed, chosen by type. "Rating" replaces
        /// PlanRating and "Category" replaces CategoryId with updatedValue. "IsLocked" ignores
        /// updatedValue and flips the stored flag. For any type, IsActive is set to true and
        /// LastModifiedDate to now. The return value is "Locked" or "Unlocked" for the lock toggle,
        /// and an empty string otherwise or when the file does not exist, in which case nothing is
        /// written. Example: type "Category" with value 3 gives CategoryId 3 and keeps the rating
        /// from the file.
        /// </summary>
        public string UpdatePlanRating(string filename, int updatedValue, string type)
        {
            string result = "";
            if (File.Exists(filename))
            {
                using (StreamReader r = new StreamReader(filename))
                {
                    string json = r.ReadToEnd();
                    NewPlan savedPlan = JsonConvert.DeserializeObject<NewPlan>(json);
                    // Only the first entry of the file's Plan list is carried over, so the
                    // rewritten file holds exactly one Plan entry.
                    List<DataAccess.Entity.Plan> PlanList = new List<DataAccess.Entity.Plan>();
                    DataAccess.Entity.Plan model = new DataAccess.Entity.Plan();
                    model.PlanId = savedPlan.Plan[0].PlanId;
                    model.ProfileId = savedPlan.Plan[0].ProfileId;
                    model.PlanName = savedPlan.Plan[0].PlanName;
                    model.PaintedSegments = savedPlan.Plan[0].PaintedSegments;
                    model.PlanImagePath = savedPlan.Plan[0].PlanImagePath;
                    if (type == "Rating")
                    {
                        model.PlanRating = updatedValue;
                    }
                    else
                    {
                        model.PlanRating = savedPlan.Plan[0].PlanRating;
                    }
                    if (type == "Category")
                    {
                        model.CategoryId = updatedValue;
                    }
                    else
                    {
                        model.CategoryId = savedPlan.Plan[0].CategoryId;
                    }
                    model.IsActive = true;
                    model.LastModifiedDate = DateTime.Now;
                    model.SavedFileName = savedPlan.Plan[0].SavedFileName;
                    if (type == "IsLocked")
                    {
                        if (savedPlan.Plan[0].IsLocked)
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
                        model.IsLocked = savedPlan.Plan[0].IsLocked;
                    }
                    PlanList.Add(model);

                    // Only the properties listed here are copied from the file. A property added
                    // to NewPlan must be listed here to survive a re-rate, re-categorise or lock
                    // toggle.
                    NewPlan updatedPlan = new NewPlan
                    {
                        Profile = savedPlan.Profile,
                        ProfilePoint = savedPlan.ProfilePoint,
                        Plan = PlanList,
                        FeaturedRow = savedPlan.FeaturedRow,
                        FeatureRows = savedPlan.FeatureRows,
                        FeatureThickness = savedPlan.FeatureThickness,
                        InnerThicknessUpDown = savedPlan.InnerThicknessUpDown,
                        OuterThicknessUpDown = savedPlan.OuterThicknessUpDown,
                        InnerThicknessUpDownMetric = savedPlan.InnerThicknessUpDownMetric,
                        OuterThicknessUpDownMetric = savedPlan.OuterThicknessUpDownMetric,
                        InnerSpecieTextBox = savedPlan.InnerSpecieTextBox,
                        OuterSpecieTextBox = savedPlan.OuterSpecieTextBox,
                        InnerSegmentSpan = savedPlan.InnerSegmentSpan,
                        FeatureSegmentSpan = savedPlan.FeatureSegmentSpan,
                        PaintedSegments = savedPlan.PaintedSegments,
                        Rows = savedPlan.Rows,
                        TopRows = savedPlan.TopRows,
                        BaseRows = savedPlan.BaseRows,
                        TornadoSegments = savedPlan.TornadoSegments,
                        TornadoSeg = savedPlan.TornadoSeg,
                        BowlType = savedPlan.BowlType,
                        Palette = savedPlan.Palette,
                        SpacerInch = savedPlan.SpacerInch,
                        SpacerTarget = savedPlan.SpacerTarget,
                        MoveUpDown = savedPlan.MoveUpDown,
                        SkillLevel = savedPlan.SkillLevel,
                        IsFeatureVertSpacer = savedPlan.IsFeatureVertSpacer,
                        FeatureSpacerSpecie = savedPlan.FeatureSpacerSpecie,
                        FeatureSelection = savedPlan.FeatureSelection,
                        FeatureLinked = savedPlan.FeatureLinked,
                        AltSpecies1 = savedPlan.AltSpecies1,
                        AltSpecies2 = savedPlan.AltSpecies2,
                        BaseThickness = savedPlan.BaseThickness,
                        RepeatPaintsTornado = savedPlan.RepeatPaintsTornado,
                        DefSegments = savedPlan.DefSegments,
                        DefThickness = savedPlan.DefThickness,
                        WallWidth = savedPlan.WallWidth,
                        DefSpecies = savedPlan.DefSpecies,
                        DefGap = savedPlan.DefGap,
                        DefRepeatingUnits = savedPlan.DefRepeatingUnits,
                        DefRepeatingUnitsTornado = savedPlan.DefRepeatingUnitsTornado,
                        DefRowType = savedPlan.DefRowType

                    };
                    // The reader is closed before File.CreateText truncates and reopens the same
                    // path; while the reader is open the file cannot be opened for writing.
                    // Disposal by the using block afterwards does nothing more.
                    r.Close();
                    using (StreamWriter file = File.CreateText(filename))
                    {
                        JsonSerializer serializer = new JsonSerializer();
                        serializer.Serialize(file, updatedPlan);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Multiplies by 25.4, so 2 becomes 50.8. LoadJson applies it to the offset and radius of
        /// profile points whose IsMetric flag is set.
        /// </summary>
        public double FromInch(double inch)
        {
            return inch * MillimetersPerInch;
        }

        /// <summary>
        /// Deletes a plan after a Yes/No confirmation. The Tag must be non-empty to proceed, but
        /// the file path is built from CommandParameter with its spaces removed. A file that is
        /// already gone is skipped without error, and the grid is rebound either way.
        /// </summary>
        private void DeletePlan_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to delete this file?", "Delete Plan", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                RadButton radbutton = (RadButton)sender;
                if (!string.IsNullOrEmpty(radbutton.Tag.ToString()))
                {
                    string RelativeFilePath = @"\Images\JsonPlan\" + radbutton.CommandParameter.ToString().Replace(" ", "") + ".json";
                    string fullpath = GetLocationPath.LocationPath + RelativeFilePath;
                    if (File.Exists(fullpath))
                    {
                        File.Delete(fullpath);
                    }
                    BindPlanGridView();
                } 
            }
        }

        /// <summary>
        /// Appends the given file name and a line break to images/DeleteProcess.txt under the
        /// location path; File.AppendAllText creates the file if it does not exist.
        /// </summary>
        private void UpdateListForFilesDelete(string fileName)
        {
            string filepath = GetLocationPath.LocationPath + "/images/DeleteProcess.txt";
            string line = fileName + Environment.NewLine;
            File.AppendAllText(filepath, line);
        }

        /// <summary>
        /// Copies a plan file into the shared g state. It does nothing if the file does not exist.
        /// Rows, painted segments and similar lists replace g's values only when they are present
        /// in the file, so a missing list leaves g's previous list in place. Scalar settings are
        /// copied unconditionally. The main window is looked up first because the palette,
        /// bowl-type and reset steps write to its panels.
        /// </summary>
        public void LoadJson(string filename)
        {
            if (File.Exists(filename))
            {
                using (StreamReader r = new StreamReader(filename))
                {
                    MainForm mainForm = (MainForm)Window.GetWindow(this);
                    string json = r.ReadToEnd();
                    NewPlan savedPlan = JsonConvert.DeserializeObject<NewPlan>(json);

                    //open plan category 
                    if (savedPlan.Plan[0].CategoryId != null)
                    {
                        // CategoryId is nullable here, so the open-plan category is set only when
                        // the file has one; otherwise g keeps its previous value.
                        g.OpenPlanCategory = Convert.ToInt32(savedPlan.Plan[0].CategoryId);
                    }
                    g.OpenPlanDescription = savedPlan.Plan[0].PlanName;
                    if (savedPlan.PaintedSegments != null)
                    {
                        g.PaintedSegments = savedPlan.PaintedSegments;
                    }
                    // Undo belongs to the design that was open, as Reset All clears it.
                    g.UndoList = null;
                    if (savedPlan.Rows != null)
                    {
                        g.Rows = savedPlan.Rows;
                    }
                    if (savedPlan.TopRows != null)
                    {
                        g.TopRows = savedPlan.TopRows;
                    }
                    if (savedPlan.BaseRows != null)
                    {
                        g.BaseRows = savedPlan.BaseRows;
                    }
                    if (savedPlan.FeatureRows != null)
                    {
                        g.FeatureRows = savedPlan.FeatureRows;
                    }
                    if (savedPlan.TornadoSegments != null)
                    {
                        g.TornadoSegments = savedPlan.TornadoSegments;
                    }
                    g.RepeatPaintsTornado = savedPlan.RepeatPaintsTornado;
                    // A saved palette fills the ten CurrentPalette slots. It is also written out
                    // as a palette named "Saved Plan", so that it can become the default palette.
                    if (savedPlan.Palette != null)
                    {
                        g.CurrentPalette[0] = savedPlan.Palette.Specie0;
                        g.CurrentPalette[1] = savedPlan.Palette.Specie1;
                        g.CurrentPalette[2] = savedPlan.Palette.Specie2;
                        g.CurrentPalette[3] = savedPlan.Palette.Specie3;
                        g.CurrentPalette[4] = savedPlan.Palette.Specie4;
                        g.CurrentPalette[5] = savedPlan.Palette.Specie5;
                        g.CurrentPalette[6] = savedPlan.Palette.Specie6;
                        g.CurrentPalette[7] = savedPlan.Palette.Specie7;
                        g.CurrentPalette[8] = savedPlan.Palette.Specie8;
                        g.CurrentPalette[9] = savedPlan.Palette.Specie9;
                        
                        // The new palette's id is one past the id of the last palette in
                        // g.Palettes, or 1 when the list is empty. For example, if the last
                        // palette has id 7, the new one gets id 8.
                        int lastPaletteId;
                        if (g.Palettes.Count < 1)
                        {
                            lastPaletteId = 0;
                        }
                        else
                        {
                            lastPaletteId = g.Palettes[g.Palettes.Count - 1].PaletteId;
                        }
                        

                        DataAccess.Entity.Palette palette = new DataAccess.Entity.Palette();
                        palette.Name = "Saved Plan";
                        palette.PaletteId = lastPaletteId + 1;
                        palette.Specie0 = savedPlan.Palette.Specie0;
                        palette.Specie1 = savedPlan.Palette.Specie1;
                        palette.Specie2 = savedPlan.Palette.Specie2;
                        palette.Specie3 = savedPlan.Palette.Specie3;
                        palette.Specie4 = savedPlan.Palette.Specie4;
                        palette.Specie5 = savedPlan.Palette.Specie5;
                        palette.Specie6 = savedPlan.Palette.Specie6;
                        palette.Specie7 = savedPlan.Palette.Specie7;
                        palette.Specie8 = savedPlan.Palette.Specie8;
                        palette.Specie9 = savedPlan.Palette.Specie9;
                        palette.IsActive = true;
                        palette.LastModifiedDate = DateTime.Now;
                        DataAccess.Entity.Palette NewPalette = new DataAccess.Entity.Palette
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
                        // The name "Saved Plan" gives the fixed file JsonPalette\SavedPlan.json,
                        // so each plan opened with a palette overwrites the one written before.
                        string RelativeFilePath = @"\Images\JsonPalette\" + palette.Name.ToString().Replace(" ", "") + ".json";
                        string fullpath = GetLocationPath.LocationPath + RelativeFilePath;
                        using (StreamWriter file = File.CreateText(fullpath))
                        {
                            JsonSerializer serializer = new JsonSerializer();
                            serializer.Serialize(file, NewPalette);
                        }
                        // After the palette file is written, GetViewPalette runs. The last entry
                        // of g.Palettes is then made the default, and both the Storyboard label
                        // and the action panel label show its name.
                        ViewModel objViewModel = new ViewModel();
                        objViewModel.GetViewPalette();

                        Storyboard storyboard = new Storyboard();
                        g.DefPalette = g.Palettes.Count - 1;
                        storyboard.NextPalette.Content = "Species Palette: " + g.Palettes[g.DefPalette].Name;
                        mainForm.ucBowlActions.NextPalette.Content = "Palette: " + g.Palettes[g.DefPalette].Name;
                    }
                    // BowlType 1, 2 and 3 select feature ring, painted segment and tornado. Each
                    // sets g.bowlType and checks the matching action-panel button. A value of 0,
                    // or any value outside 1 to 3, leaves the current bowl type as it is.
                    if (savedPlan.BowlType != 0)
                    {
                        if (savedPlan.BowlType == 1)
                        {
                            g.bowlType = g.BowlType.featurering;
                            mainForm.ucBowlActions.FeatureButton.IsChecked = true;

                        }
                        if (savedPlan.BowlType == 2)
                        {
                            g.bowlType = g.BowlType.paintedsegment;
                            mainForm.ucBowlActions.PaintButton.IsChecked = true;

                        }
                        if (savedPlan.BowlType == 3)
                        {
                            mainForm.ucBowlActions.TornadoButton.IsChecked = true;
                            g.bowlType = g.BowlType.tornado;
                        }
                    }
                    g.TornadoSeg = savedPlan.TornadoSeg;
                    g.SpacerInch = savedPlan.SpacerInch;
                    g.SpacerTarget = savedPlan.SpacerTarget;
                    g.MoveUpDown = savedPlan.MoveUpDown;
                    g.SkillLevel = savedPlan.SkillLevel;
                    g.FeatureSpacerSpecie = savedPlan.FeatureSpacerSpecie;
                    g.FeatureSelection = savedPlan.FeatureSelection;
                    g.FeatureLinked = savedPlan.FeatureLinked;
                    g.FeatureThickness = savedPlan.FeatureThickness;
                    g.AltSpecies1 = savedPlan.AltSpecies1;
                    g.AltSpecies2 = savedPlan.AltSpecies2;
                    g.BaseThickness = savedPlan.BaseThickness;
                    g.DefSegments = savedPlan.DefSegments;
                    g.DefThickness = savedPlan.DefThickness;
                    g.WallWidth = savedPlan.WallWidth;
                    g.DefSpecies = savedPlan.DefSpecies;
                    g.DefGap = savedPlan.DefGap;
                    g.DefRepeatingUnits = savedPlan.DefRepeatingUnits;
                    g.DefRepeatingUnitsTornado = savedPlan.DefRepeatingUnitsTornado;
                    g.DefRowType = savedPlan.DefRowType;
                    g.InnerSegmentSpan = savedPlan.InnerSegmentSpan;
                    g.FeatureSegmentSpan = savedPlan.FeatureSegmentSpan;
                    // A zero thickness in the file is treated as absent, and g keeps its current
                    // value. This applies to all four inner and outer thickness settings, imperial
                    // and metric.
                    if (savedPlan.InnerThicknessUpDown != 0)
                    {
                        g.InnerThicknessUpDown = savedPlan.InnerThicknessUpDown;
                    }
                    if (savedPlan.OuterThicknessUpDown != 0)
                    {
                        g.OuterThicknessUpDown = savedPlan.OuterThicknessUpDown;
                    }
                    if (savedPlan.InnerThicknessUpDownMetric != 0)
                    {
                        g.InnerThicknessUpDownMetric = savedPlan.InnerThicknessUpDownMetric;
                    }
                    if (savedPlan.OuterThicknessUpDownMetric != 0)
                    {
                        g.OuterThicknessUpDownMetric = savedPlan.OuterThicknessUpDownMetric;
                    }
                    // The accent species are 0-based palette indexes, so 0 is species 1.
                    g.InnerSpecieTextBox = savedPlan.InnerSpecieTextBox;
                    g.OuterSpecieTextBox = savedPlan.OuterSpecieTextBox;
                    // The action panel shows g in both unit sets once g is filled. Its handlers are
                    // off meanwhile, so that none writes a box or a table default back into g; the
                    // spacer's flag is set as its handler sets it.
                    g.IsVertSpacerChecked = g.SpacerInch > 0;
                    mainForm.ucBowlActions._clickEventsOn = false;
                    mainForm.ucBowlActions.Reset();
                    mainForm.ucBowlActions._clickEventsOn = true;

                    // The old list is emptied before a new one is assigned, so any other code
                    // still holding a reference to it also sees it empty.
                    g.ProfilePoints.Clear();


                    g.ProfilePoints = new List<LatheSection>();
                    // VesselHeight is taken from Profile[0] only when the plan has profile points.
                    // Otherwise the previous height stays. Either is shown in the height box of the
                    // current units, the one its handler reads.
                    if (savedPlan.ProfilePoint.Count > 0)
                    {
                        g.VesselHeight = savedPlan.Profile[0].Height;
                    }
                    mainForm.ucWallProfile.ucGridWithRuler.RefreshAdorner();
                    // The adorner refresh and height display run before the loop below adds the
                    // new profile points.
                    mainForm.ShowHeight();
                    // Each saved point becomes a LatheSection built from its offset and radius. A
                    // point with IsMetric false is used as stored; a point flagged metric goes
                    // through FromInch first. For example, an offset of 2 becomes 50.8.
                    foreach (ProfilePoint profilepoint in savedPlan.ProfilePoint)
                    {
                        if (profilepoint.IsMetric == false)
                        {
                            LatheSection section = new LatheSection(profilepoint.Offset, profilepoint.Radius, false);
                            g.ProfilePoints.Add(section);
                        }
                        else
                        {
                            LatheSection section = new LatheSection(FromInch(profilepoint.Offset), FromInch(profilepoint.Radius), false);
                            g.ProfilePoints.Add(section);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Opens the plan named by the button's CommandParameter. Painted segments and profile
        /// points are cleared first, because LoadJson replaces PaintedSegments only when the file
        /// has them, so the previous design's segments would otherwise remain. If the parameter is
        /// blank, nothing is loaded, but the views are still redrawn and the open-plan flags are
        /// set with an empty file name. After loading, the profile and cutaway are redrawn, the
        /// first tab is shown, and g is marked as holding an opened plan rather than an opened
        /// profile.
        /// </summary>
        private void OpenPlan_Click(object sender, RoutedEventArgs e)
        {
            g.OpenProfileCategory = 0;
            string planfilename = "";
            RadButton radbutton = (RadButton)sender;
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
                MainForm mainForm = (MainForm)Window.GetWindow(this);
                mainForm.ucWallProfile.DrawProfileUsingDatabasePoints();
                mainForm.ucCutawayView.DrawCutaway();
                mainForm.RadTabControlMain.SelectedIndex = 0;
                g.flagIsOpenPlan = true;
                g.OpenPlanFileName = planfilename;
                g.flagIsOpenProfile = false;
            }
        }

        /// <summary>
        /// Records the path of the first selected plan for the lock hot key. When the selection
        /// becomes empty it returns early, so selectedPlanPath keeps the last selected plan's path.
        /// </summary>
        private void RadGridViewPlan_SelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            if (RadGridViewPlan.SelectedItems.Count == 0)
            {
                return;
            }
            PlanViewModel planViewModel = (PlanViewModel)RadGridViewPlan.SelectedItems[0];
            // Spaces are removed, as the plan's file name is built when it is opened or rated.
            string fullpath = GetLocationPath.LocationPath + @"\Images\JsonPlan\" + planViewModel.SavedFileName.Replace(" ", "") + ".json";
            selectedPlanPath = fullpath;
        }

        /// <summary>
        /// Loads the categories and puts an "All Category" entry with id 0 at the top of the list.
        /// That id matches the 0 that BindPlanGridView uses when nothing is selected.
        /// </summary>
        private void BindCategory()
        {
            List<Category> categories = ixrano.Common.Helper.GetAllCategories();
            Category allCategory = new Category();
            allCategory.CategoryId = 0;
            allCategory.CategoryName = "All Category";
            categories.Insert(0, allCategory);
            RadComboBoxCategory.ItemsSource = categories;
        }
        /// <summary>
        /// A new category filter reloads the grid, just as a new rating filter does.
        /// </summary>
        private void RadComboBoxCategory_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            BindPlanGridView();
        }
    }
}
