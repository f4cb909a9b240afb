/*
 * Runs the application's main window. The constructor prunes image and JSON folders under
 * Context.GetLocationPath.LocationPath, reads the saved units and skill, builds the XAML controls,
 * shows the splash, fills the height boxes and binds a hotkey, with clickEventsOn holding the
 * height handler off until all of that is done. Tab and menu handlers create a fresh user control
 * on each selection and place it in its tab through AddControlToTab. Profiles and plans are saved
 * as JSON under Images\JsonProfile and Images\JsonPlan after a screen capture is edited in
 * ImageEditor, and they are exported or imported as JSON in which the image travels as base64
 * text. The save handlers store lengths in inches, dividing metric values by MillimetersPerInch,
 * and the height handler keeps g.VesselHeight in inches as well, while members of g such as
 * IsMetric, VesselHeight, ProfilePoints and the open-file flags are read and reset by several
 * handlers.
 */
using Ab3d.Meshes;
using ixrano.Common;
using ixrano.Forms;
using ixrano.Pages;
using ixrano.UserControls;
using DataAccess;
using Context = DataAccess.Context;
using ViewPlans = ixrano.UserControls.ViewPlans;
using ViewProfiles = ixrano.UserControls.ViewProfiles;
using DataAccess.Entity;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Telerik.Windows.Controls;
using Color = System.Windows.Media.Color;
using MessageBox = System.Windows.MessageBox;
using Point3D = System.Windows.Media.Media3D.Point3D;
using Telerik.Windows.Zip;
using Telerik.Windows.Controls.TabControl;
using System.Windows.Navigation;
using System.Windows.Controls;
using System.Windows.Resources;

#pragma warning disable 1591

namespace ixrano
{
    /// <summary>
    /// The GUI for this application.
    /// </summary>
    public partial class MainForm : Window
    {
        #region Constructor
        /// <summary>
        /// Order matters here: the folder cleanup and SetUserDefaults both run before
        /// InitializeComponent, so g.IsMetric already holds the saved units when SetUnits picks the
        /// visible height box at the end. Only DeleteProfileAndPlanImages catches its own errors; a
        /// missing Images subfolder or a locked file in any other cleanup call throws out of the
        /// constructor, and the window is not created.
        /// </summary>
        public MainForm()
        {
            // Kept false until the end of the constructor so that HeightUpDown_ValueChanged
            // returns at once for value changes made while the controls are built and while
            // SetUnits fills both height boxes.
            clickEventsOn = false;
            // Both license keys are assigned before InitializeComponent builds the window's
            // controls.
            Ab3d.Licensing.PowerToys.LicenseHelper.ApplicationLicenseKey = "YOUR-POWERTOYS-LICENSE-KEY";
            Ab2d.Licensing.ZoomPanel.LicenseHelper.ApplicationLicenseKey = "YOUR-ZOOMPANEL-LICENSE-KEY";

            wallProfile = new WallProfile();
            // Runs before SetUserDefaults, so the units and skill read from UserDefaults.json take
            // precedence over whatever defaults it sets; ResetAll_Click calls the same pair in the
            // same order.
            Helper.IntializeDefaultVariables();
            // Initialize nessasary variables

            // Delete Unneccesary images from profile and plan folder
            DeleteUnneccessaryFilesProfile();
            // Both folder scans also leave the process current directory at the location path, and
            // DeleteProfileAndPlanImages depends on that when its list holds relative paths.
            DeleteUnneccessaryFilesPlan();

            // TempPlan and TempProfile are emptied on each start, so anything ImportFromZip or
            // SaveProfile_OnClick_OnClick leaves there lasts only until the next launch.
            // ProfileTemp.jpg is removed too, so a profile save after start uses a GUID-named
            // capture unless something writes ProfileTemp.jpg again.
            DeleteTempFiles(Context.GetLocationPath.LocationPath + @"\Images\TempPlan\");
            DeleteTempFiles(Context.GetLocationPath.LocationPath + @"\Images\TempProfile\");


            // Runs after the two folder scans above have set the current directory, so relative
            // paths in DeleteProcess.txt resolve against the location path.
            DeleteProfileAndPlanImages();
            // Delete previous version files - plan, profile and all
            DeletePreviousVersionFiles(Context.GetLocationPath.LocationPath + @"\Images\JsonProfile\");
            // Applies the same cutoff test to four folders: JsonProfile and JsonPlan hold the
            // saved JSON, and Profile and Plan hold images such as those ConvertBase64ToImage
            // writes.
            DeletePreviousVersionFiles(Context.GetLocationPath.LocationPath + @"\Images\JsonPlan\");
            DeletePreviousVersionFiles(Context.GetLocationPath.LocationPath + @"\Images\Profile\");
            DeletePreviousVersionFiles(Context.GetLocationPath.LocationPath + @"\Images\Plan\");
            

            // Get user default settings
            SetUserDefaults();

            // Builds the XAML controls. It has to come before SetUnits, which reads and writes
            // HeightUpDown and HeightUpDownMetric and so needs them to exist.
            InitializeComponent();
            Helper.GetFileNames();

            // Initialize Splash
            Common.Splasher.Splash = new Forms.SplashScreen();
            // Tag "0" marks the startup showing. RadMenuItemHelp_Click shows a new splash with Tag
            // "1" after setting g.isLicensed; apart from that flag, the Tag is the only difference
            // between the two calls.
            Common.Splasher.Splash.Tag = "0";
            
            Common.Splasher.ShowSplash();
            // Shows the height box for the current units and writes g.VesselHeight into both
            // boxes. Because clickEventsOn is still false, those writes do not reach the redraw
            // code in HeightUpDown_ValueChanged.
            SetUnits();
            // From here on, a change in either height box updates g.VesselHeight and redraws the
            // views.
            clickEventsOn = true;
            AddHotKeys();
        }
        #endregion

        /// <summary>
        /// Gate for HeightUpDown_ValueChanged: while it is false, changes to either height box
        /// leave g.VesselHeight and the views untouched.
        /// </summary>
        public bool clickEventsOn;
        /// <summary>
        /// The Skill of the saved user defaults: 1 Novice, 2 Intermediate, 3 Advanced.
        /// </summary>
        private int? userSkill;

        /// <summary>
        /// The exact factor between inches and millimetres, used in both directions: dividing a
        /// millimetre value gives inches (254 / 25.4 = 10), and multiplying inches gives
        /// millimetres.
        /// </summary>
        private const double MillimetersPerInch = 25.4;


        #region Delete Unnecessary Files
        /// <summary>
        /// Deletes each file in Images\Profile that does not appear in the list from
        /// Helper.GetAllProfilesImages. A file survives only when that list holds its path in
        /// exactly the shape built below.
        /// </summary>
        private void DeleteUnneccessaryFilesProfile()
        {
            var imagelist = Helper.GetAllProfilesImages();
            // Sets the process-wide current directory, and it stays changed after this method
            // returns. GetFiles is given a relative folder, so it returns relative paths such as
            // Images\Profile\a.jpg.
            Directory.SetCurrentDirectory(Context.GetLocationPath.LocationPath);
            string[] filePaths = Directory.GetFiles(@"Images\Profile", "*.*");
            // Delete all files which are uploaded
            foreach (var file in filePaths)
            {
                // A leading backslash turns Images\Profile\a.jpg into \Images\Profile\a.jpg, the
                // same shape ConvertBase64ToImage returns, so a listed path must have that form to
                // match.
                var fileName = @"\" + file;
                if (!imagelist.Contains(fileName))
                {
                    // The relative name already starts with a backslash, so it joins straight onto
                    // the location path.
                    File.Delete(Context.GetLocationPath.LocationPath + fileName);
                }
            }
        }
        /// <summary>
        /// Runs the same scan as DeleteUnneccessaryFilesProfile over Images\Plan, checked against
        /// Helper.GetAllPlansImages.
        /// </summary>
        private void DeleteUnneccessaryFilesPlan()
        {
            var imagelist = Helper.GetAllPlansImages();
            Directory.SetCurrentDirectory(Context.GetLocationPath.LocationPath);
            string[] filePaths = Directory.GetFiles(@"Images\Plan", "*.*");
            // Delete all files which are uploaded
            foreach (var file in filePaths)
            {
                var fileName = @"\" + file;
                if (!imagelist.Contains(fileName))
                {
                    File.Delete(Context.GetLocationPath.LocationPath + fileName);
                }
            }

        }
        /// <summary>
        /// Works through a pending-deletion list in images\DeleteProcess.txt, one path per line.
        /// Each listed file that exists is deleted and dropped from the list, and the file is then
        /// rewritten with the entries that could not be found. For example, lines a.jpg and b.jpg
        /// where only a.jpg exists leave a file holding just b.jpg. Any exception, including a
        /// missing DeleteProcess.txt, is swallowed; if it happens before the rewrite, the file
        /// keeps its old content.
        /// </summary>
        private void DeleteProfileAndPlanImages()
        {
            try
            {

                var filesToDelete = new List<string>();
                var filePath = Context.GetLocationPath.LocationPath + "/images/DeleteProcess.txt";
                var remainingText = "";
                using (var reader = new StreamReader(filePath))
                {
                    var readData = reader.ReadToEnd();
                    // Splits only on CRLF. The empty string produced after a trailing CRLF is
                    // skipped below, so a file ending in a line break adds no empty entry.
                    string[] lines = Regex.Split(readData, "\r\n");
                    foreach (var line in lines)
                    {
                        if (line != "")
                        {
                            filesToDelete.Add(line);
                        }

                    }
                    reader.Close();

                    // Iterates lines rather than filesToDelete, so removing entries from
                    // filesToDelete inside the loop does not disturb the enumeration.
                    foreach (var fileName in lines)
                    {
                        // A relative entry resolves against the current directory, which the
                        // constructor has already set to the location path. Entries that do not
                        // exist stay in filesToDelete. For a path listed twice, the first
                        // occurrence deletes the file and removes one entry, and the second
                        // occurrence finds nothing, so that entry remains.
                        if (File.Exists(fileName))
                        {
                            File.Delete(fileName);
                            filesToDelete.Remove(fileName);
                        }

                    }
                }


                // The file is opened only after the reader's using block has closed it.
                // StreamWriter with a path truncates the file, so it ends up holding only the
                // remaining entries.
                using (StreamWriter writer = new StreamWriter(filePath))
                {
                    foreach (var data in filesToDelete)
                    {
                        if (data != "")
                        {
                            // Each entry is followed by Environment.NewLine, and WriteLine adds
                            // one more line break at the end. The CRLF split and the empty-line
                            // skip above make that extra line harmless on the next read.
                            remainingText = remainingText + data + Environment.NewLine;
                        }


                    }
                    writer.WriteLine(remainingText);
                }
            }
            catch (Exception)
            {

            }
        }


        /// <summary>
        /// Deletes each file in path whose last write time, taken as a date only, falls before a
        /// fixed cutoff. Formatting to yyyy/MM/dd and parsing back drops the time of day, so a file
        /// written on the cutoff day itself is kept. Subfolders are not searched, and a missing
        /// folder throws.
        /// </summary>
        private void DeletePreviousVersionFiles(string path)
        {
            var files = Directory.GetFiles(path);
            foreach (var file in files)
            {
                var date = Convert.ToDateTime(File.GetLastWriteTime(file).ToString("yyyy/MM/dd"));
                if (date < Convert.ToDateTime("2016/12/01"))
                {
                    File.Delete(file);
                }
            }
        }

        /// <summary>
        /// Deletes every file directly inside path and leaves subfolders alone. A locked file or a
        /// missing folder throws out of the constructor, since nothing here catches.
        /// </summary>
        void DeleteTempFiles(string path)
        {
            var files = Directory.GetFiles(path);
            foreach (var file in files)
            {
                File.Delete(file);
            }
        }
        #endregion

        #region HotKeys
        /// <summary>
        /// Registers Ctrl+Shift+F11 through a RoutedCommand bound on the window's CommandBindings,
        /// so key input routed through the window runs shortcut_event_handler. Any failure while
        /// registering is ignored, and the window then starts without the hotkey.
        /// </summary>
        private void AddHotKeys()
        {
            try
            {
                RoutedCommand command = new RoutedCommand();
                // Define the key gesture as CTRL+SHIFT+F11
                command.InputGestures.Add(new KeyGesture(Key.F11, ModifierKeys.Control | ModifierKeys.Shift));
                // Bind to the CommandBinding that will process the command
                this.CommandBindings.Add(new CommandBinding(command, shortcut_event_handler));
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Toggles RadMICutawayFull between Hidden and Visible. If it is Collapsed, neither branch
        /// matches and it stays Collapsed. The "CutAway" message appears in every case, whether or
        /// not anything was toggled.
        /// </summary>
        private void shortcut_event_handler(object sender, ExecutedRoutedEventArgs e)
        {
            if (RadMICutawayFull.Visibility == Visibility.Hidden)
            {
                RadMICutawayFull.Visibility = Visibility.Visible;
            }
            else if (RadMICutawayFull.Visibility == Visibility.Visible)
            {
                RadMICutawayFull.Visibility = Visibility.Hidden;
            }
            MessageBox.Show("CutAway");
        }
        #endregion


        #region UserDefaults

        /// <summary>
        /// Set User Defaults for Metric & Imperial and other setting
        /// </summary>
        private void SetUserDefaults()
        {
            // Reads UserDefaults.json if it exists and applies two of its values: Units becomes
            // g.IsMetric through Convert.ToBoolean, and Skill is kept in userSkill for
            // MainForm_OnLoaded. Without the file, g.IsMetric and userSkill keep their current
            // values, and userSkill is null on first start.
            var filePath = Context.GetLocationPath.LocationPath + @"\Images\JsonUserDefaults\UserDefaults.json";
            var userDefaults = new DataAccess.Entity.UserDefaults();
            if (File.Exists(filePath))
            {
                using (StreamReader reader = new StreamReader(filePath))
                {
                    userDefaults = Newtonsoft.Json.JsonConvert.DeserializeObject<DataAccess.Entity.UserDefaults>(reader.ReadToEnd());
                    g.IsMetric = Convert.ToBoolean(userDefaults.Units);
                    userSkill = userDefaults.Skill;
                }
            }
        }

        /// <summary>
        /// The saved skill checks its button once the window is up, so that its presets apply as
        /// a click does.
        /// </summary>
        private void MainForm_OnLoaded(object sender, RoutedEventArgs e)
        {
            // A skill value other than 1, 2 or 3, including null, leaves the three radios as they
            // are, so no preset is applied. ResetAll_Click calls this method directly after
            // unchecking all three.
            if (userSkill == 1)
                ucBowlActions.Novice.IsChecked = true;
            else if (userSkill == 2)
                ucBowlActions.Intermediate.IsChecked = true;
            else if (userSkill == 3)
                ucBowlActions.Advanced.IsChecked = true;
        }

        #endregion

        #region RadTab

        /// <summary>
        /// Each selection builds a new control and replaces the tab's content, so the view is
        /// constructed anew on every visit and the previous control is discarded. Indexes 0, 3 and
        /// 4 build nothing unless g.ProfileComplete is set, which leaves the earlier content in
        /// place. Indexes 5 to 7 fill the first item of the nested Species, Palette and Categories
        /// tab controls rather than a main tab item.
        /// </summary>
        private void RadTabControl_SelectionChanged(object sender, RoutedEventArgs e)
        {
            RadTabControl tabCtrl = sender as RadTabControl;
            if (tabCtrl != null)
            {

                if (tabCtrl.SelectedIndex == 0)// Bowl View
                {
                    if (g.ProfileComplete)
                    {

                        // Replaces the ucBowlView field, which other handlers reach through
                        // form.ucBowlView, so they work on the newest instance. The vessel is
                        // drawn before the control is placed in the tab.
                        ucBowlView = new BowlView();
                        ucBowlView.DrawVessel();
                        // The cutaway is redrawn at the same time, so both views are drawn from
                        // the same values.
                        ucCutawayView.DrawCutaway();

                        AddControlToTab(ucBowlView, RadTabControlMain.Items[0] as RadTabItem);

                    }

                }

                else if (tabCtrl.SelectedIndex == 1)//View Profiles
                {
                    ViewProfiles profiles = new ViewProfiles();
                    AddControlToTab(profiles, RadTabControlMain.Items[1] as RadTabItem);
                }

                else if (tabCtrl.SelectedIndex == 2)//View Plans
                {
                    ViewPlans plans = new ViewPlans();
                    AddControlToTab(plans, RadTabControlMain.Items[2] as RadTabItem);
                }

                else if (tabCtrl.SelectedIndex == 3)//Print
                {
                    // Only this branch catches errors; it shows the message of any exception
                    // raised while the summary is built.
                    try
                    {
                        if (g.ProfileComplete)
                        {
                            Summary summaryPrint = new Summary();
                            AddControlToTab(summaryPrint, RadTabControlMain.Items[3] as RadTabItem);
                        }
                    }
                    catch (Exception exe)
                    {
                        MessageBox.Show(exe.Message.ToString());
                    }
                }

                else if (tabCtrl.SelectedIndex == 4)//Ring View
                {

                    // The ring document exists only for painted-segment bowls that have painted
                    // segments set, and for checkerboard bowls; other bowl types get a message.
                    // With a valid type but g.ProfileComplete unset, nothing is built and no
                    // message is shown.
                    if ((g.bowlType == g.BowlType.paintedsegment && g.PaintedSegments != null) || g.bowlType == g.BowlType.checkerboard)
                    {
                        if (g.ProfileComplete)
                        {
                            Summary summr = new Summary();
                            RingView ringView = new RingView();
                            AddControlToTab(ringView, RadTabControlMain.Items[4] as RadTabItem);
                            ringView.CreateDoc();// Creating doc
                        }
                    }
                    else
                    {
                        MessageBox.Show("The Ring View document is not available for Feature Ring Bowls.");
                    }
                    // Every path through this branch ends by selecting the Bowl View tab, so tab 4
                    // is never left selected; its content, if it was built, stays in Items[4].
                    RadTabControlMain.SelectedIndex = 0;
                }


                else if (tabCtrl.SelectedIndex == 5)//View Species
                {
                    ViewSpecies viewSpecies = new ViewSpecies();
                    AddControlToTab(viewSpecies, RadTabControlSpecies.Items[0] as RadTabItem);
                }
                else if (tabCtrl.SelectedIndex == 6)//View Palette
                {
                    ViewPalette viewPalette = new ViewPalette();
                    AddControlToTab(viewPalette, RadTabControlPalette.Items[0] as RadTabItem);
                }
                else if (tabCtrl.SelectedIndex == 7)//View Categories
                {
                    var viewCategories = new ViewCategories();
                    AddControlToTab(viewCategories, RadTabControlCategories.Items[0] as RadTabItem);
                }
            }
        }
        /// <summary>
        /// Acts only while the main tab is at index 5, so a selection change in the species tab
        /// control does nothing while another main tab is showing.
        /// </summary>
        private void RadTabControlSpecies_SelectionChanged(object sender, RoutedEventArgs e)
        {
            RadTabControl tabCtrl = sender as RadTabControl;
            if (tabCtrl != null && RadTabControlMain.SelectedIndex == 5)
            {
                if (tabCtrl.SelectedIndex == 0)
                {
                    ViewSpecies species = new ViewSpecies();
                    AddControlToTab(species, RadTabControlSpecies.Items[0] as RadTabItem);
                }
            }
        }
        #endregion

        #region Add Control To TabRadTab
        /// <summary>
        /// Wraps the control in a new Grid set to stretch and makes that Grid the tab's whole
        /// content, which drops whatever was there before. A WPF element can have only one parent,
        /// so the control must not already sit elsewhere; each caller here passes a control it has
        /// just created.
        /// </summary>
        public void AddControlToTab(UserControl control, RadTabItem tabItem)
        {
            Grid parentGrid = new Grid
            {
                HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
                VerticalAlignment = System.Windows.VerticalAlignment.Stretch
            };
            parentGrid.Children.Add(control);
            control.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            control.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;

            tabItem.Content = parentGrid;
        }
        #endregion
        #region Click Buttons
        /// <summary>
        /// Forgets which profile or plan is open, so the Export menu reports that nothing is open.
        /// It then resets the wall profile and, when g.ProfileComplete is set, the cutaway and bowl
        /// views. Unlike ResetAll_Click, it neither reloads the user defaults nor resets the bowl
        /// actions panel.
        /// </summary>
        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            g.flagIsOpenProfile = false;
            g.flagIsOpenPlan = false;
            g.OpenPlanCategory = 0;
            g.OpenProfileCategory = 0;
            g.OpenPlanFileName = "";
            g.OpenProfileFileName = "";

            // Window.GetWindow on a window returns that window itself, so form is this instance;
            // the same pattern recurs in the other handlers.
            var form = (MainForm)Window.GetWindow(this);
            form.ucWallProfile.ucGridWithRuler.RefreshAdorner();
            // Writes the inch box only; ShowHeight is the variant that picks the box for the
            // current units.
            HeightUpDown.Value = g.VesselHeight;

            if (g.ProfileComplete)
            {
                form.ucCutawayView.Reset();
                form.ucBowlView.Reset();
            }
            form.ucWallProfile.Reset();

        }
        /// <summary>
        /// Returns the application to its startup state. It clears the open-file flags and names,
        /// drops the painted segments, feature rows and undo list, restores the defaults and
        /// applies the saved units and skill again. The order is fixed: defaults first, then the
        /// saved units, then the height display, then the panel and view resets, and the skill
        /// radio last.
        /// </summary>
        private void ResetAll_Click(object sender, RoutedEventArgs e)
        {
            g.IsIso = true;
            g.flagIsOpenProfile = false;
            g.flagIsOpenPlan = false;
            g.OpenPlanCategory = 0;
            g.OpenProfileCategory = 0;
            g.OpenPlanFileName = "";
            g.OpenProfileFileName = "";



            g.PaintedSegments = null;
            g.FeatureRows = null;
            g.VesselHeight = 10;

            g.UndoList = null;
            Helper.IntializeDefaultVariables();
            // The defaults turn metric off; the user's units come back as at the start, and the
            // height goes into the box of those units, the one its handler reads.
            SetUserDefaults();

            var form = (MainForm)Window.GetWindow(this);
            form.ucWallProfile.ucGridWithRuler.RefreshAdorner();
            ShowHeight();

            {
                // The panel's handlers are off while it is filled, so that a metric box does not
                // write its old value back over a default.
                form.ucBowlActions._clickEventsOn = false;
                form.ucBowlActions.Reset();
                form.ucBowlActions._clickEventsOn = true;
                form.ucCutawayView.Reset();
                // ucBowlView is assigned only when a bowl view is built from the Bowl View tab or
                // from the Storyboard or Paint menus, so it is null until then.
                if (form.ucBowlView != null)
                    form.ucBowlView.Reset();
            }
            form.ucWallProfile.Reset();
            // The saved skill is applied as at the start. Its radio is cleared first, so that
            // checking it again runs the preset.
            ucBowlActions.Novice.IsChecked = ucBowlActions.Intermediate.IsChecked = ucBowlActions.Advanced.IsChecked = false;
            // Passes on the click's sender and arguments; MainForm_OnLoaded reads neither.
            MainForm_OnLoaded(sender, e);
        }
        /// <summary>
        /// Toggles the wall profile's background picture. With none set, ImageEditor opens in State
        /// 1, and once it closes, whatever image is on the clipboard becomes a uniformly scaled
        /// background anchored top-left. With one set, it is removed. If the clipboard holds no
        /// image after the editor closes, nothing changes.
        /// </summary>
        private void AddRemoveImage_OnClick(object sender, RoutedEventArgs e)
        {
            var form = (MainForm)Window.GetWindow(this);
            if (form.ucWallProfile.CanvasBackgroundImage.Background == null)
            {
                var imgEditor = new ImageEditor { State = 1 };
                imgEditor.ShowDialog();
                var imageBrush = new ImageBrush();
                if (Clipboard.ContainsImage())
                {
                    imageBrush.ImageSource = Clipboard.GetImage();
                    imageBrush.AlignmentX = AlignmentX.Left;
                    imageBrush.AlignmentY = AlignmentY.Top;
                    imageBrush.Stretch = Stretch.Uniform;
                    form.ucWallProfile.CanvasBackgroundImage.Background = imageBrush;
                }
            }
            else
            {
                form.ucWallProfile.CanvasBackgroundImage.Background = null;
            }
        }
        #endregion


        #region Click Events
        /// <summary>
        /// Dispatches on the clicked item's header text, so a header renamed in XAML stops matching
        /// without any error. The whole handler does nothing unless g.ProfileComplete is set. After
        /// any branch, ucBowlActions.Reset runs, including for headers that match none of the
        /// cases.
        /// </summary>
        private void RadMenuItem_Click(object sender, RadRoutedEventArgs e)
        {
            RadMenuItem menuItem = sender as RadMenuItem;
            if (g.ProfileComplete)
            {
                var form = (MainForm)Window.GetWindow(this);
                if (menuItem.Header.ToString() == "Storyboard")
                {
                    CommonForm cForm = new CommonForm();
                    Storyboard storyboard = new Storyboard();
                    cForm.AddUserControl(storyboard);
                    cForm.ShowDialog();
                    // When the storyboard reports IsFeatureAlternateFlag, the cutaway is redrawn
                    // even if the dialog did not return Tag "1".
                    if (storyboard.IsFeatureAlternateFlag)
                    {
                        if (form.ucCutawayView != null)
                            form.ucCutawayView.DrawCutaway();
                    }
                    // Tag "1" on the dialog triggers a full refresh: the Bowl View tab is
                    // selected, and a new BowlView is built, placed and drawn together with the
                    // cutaway.
                    if (cForm.Tag != null && cForm.Tag.ToString() == "1")
                    {
                        if (form.ucCutawayView != null)
                        form.ucCutawayView.DrawCutaway();
                        this.RadTabControlMain.SelectedIndex = 0;

                        ucBowlView = new BowlView();

                        AddControlToTab(ucBowlView, RadTabControlMain.Items[0] as RadTabItem);
                        // form is this window, so form.ucBowlView is the instance created just
                        // above.
                        form.ucBowlView.DrawVessel();
                        form.ucCutawayView.DrawCutaway();
                    }
                }
                else if (menuItem.Header.ToString() == "Paint")
                {
                    CommonForm cForm = new CommonForm();
                    Paint paint = new Paint();
                    cForm.AddUserControl(paint);
                    cForm.ShowDialog();
                    if (cForm.Tag != null && cForm.Tag.ToString() == "1")
                    {
                        this.RadTabControlMain.SelectedIndex = 0;
                        ucBowlView = new BowlView();
                        AddControlToTab(ucBowlView, RadTabControlMain.Items[0] as RadTabItem);
                        form.ucBowlView.DrawVessel();
                        form.ucCutawayView.DrawCutaway();
                    }
                }
                else if (menuItem.Header.ToString() == "Bowl View")
                {
                    this.RadTabControlMain.SelectedIndex = 0;
                }
                else if (menuItem.Header.ToString() == "Cutaway")
                {
                    CommonForm cForm = new CommonForm();
                    CutawayFull cut = new CutawayFull();
                    cForm.AddUserControl(cut);
                    cForm.ShowDialog();
                }
                else if (menuItem.Header.ToString() == "New Cutaway")
                {
                    // Opens a CommonForm with no control added to it.
                    CommonForm cForm = new CommonForm();
                    cForm.ShowDialog();
                }
                form.ucBowlActions.Reset();
            }
        }
        /// <summary>
        /// UseShellExecute must be true for Process.Start to open a URL in the default browser on
        /// .NET Core and later, where it defaults to false. Marking the event handled stops further
        /// processing of the navigation request.
        /// </summary>
        private void lnkTutorials_OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
            e.Handled = true;
        }
        /// <summary>
        /// A new splash instance is made on each click and replaces Common.Splasher.Splash.
        /// </summary>
        private void RadMenuItemHelp_Click(object sender, RadRoutedEventArgs e)
        {
            g.isLicensed = true;
            Common.Splasher.Splash = new Forms.SplashScreen();
            Common.Splasher.Splash.Tag = "1";
            Common.Splasher.ShowSplash();
        }

        /// <summary>
        /// Handles the Help, Export and Import items by header text. Export writes the open profile
        /// if g.flagIsOpenProfile is set, otherwise the open plan, into the documents folder.
        /// Import accepts either a zip of JSON files or a single JSON file, then rebuilds the tab
        /// that lists what was imported.
        /// </summary>
        private void RadMenuItemShareHelp_Click(object sender, RadRoutedEventArgs e)
        {
            RadMenuItem menuItem = sender as RadMenuItem;
            if (menuItem.Header.ToString() == "Help")
            {
                try
                {
                    // Opens the PDF beside the application through the shell; a missing file or a
                    // missing PDF viewer is ignored.
                    Process.Start(new ProcessStartInfo(Context.GetLocationPath.LocationPath + "\\Import-Export Steps.pdf") { UseShellExecute = true });
                }
                catch (Exception)
                {

                }
            }
            else if (menuItem.Header.ToString() == "Export")
            {
                if (g.flagIsOpenProfile)
                {
                    // The open file is found by name in the JSON folder, so OpenProfileFileName
                    // must be the saved file name without .json. The destination is only a folder
                    // ending in a slash; JsonProfile adds the saved name and the extension.
                    var orginalFileName = Context.GetLocationPath.LocationPath + "/images/JsonProfile/" + g.OpenProfileFileName + ".json";
                    var destinationFileName = Context.GetDocumentFolderPath.LocationPath + "/";
                    OpenSaveFileDialog(orginalFileName, destinationFileName, "Profile");
                }
                else if (g.flagIsOpenPlan)
                {
                    var orginalFileName = Context.GetLocationPath.LocationPath + "/images/JsonPlan/" + g.OpenPlanFileName + ".json";
                    var destinationFileName = Context.GetDocumentFolderPath.LocationPath + "/";
                    OpenSaveFileDialog(orginalFileName, destinationFileName, "Plan");
                }
                else
                {
                    MessageBox.Show("Please open a profile or plan first to export!");
                }
            }
            else if (menuItem.Header.ToString() == "Import")
            {
                // The dialog's result is not checked. On Cancel, FileName stays empty and the test
                // below skips the import.
                System.Windows.Forms.OpenFileDialog fileDialog = new System.Windows.Forms.OpenFileDialog();
                fileDialog.Title = "Select a File";
                fileDialog.InitialDirectory = Context.GetDocumentFolderPath.LocationPath;
                fileDialog.ShowDialog();


                if (!string.IsNullOrEmpty(fileDialog.FileName))
                {
                    try
                    {
                        // Any path that contains .zip anywhere, including in a folder name, takes
                        // the archive route.
                        if (fileDialog.FileName.Contains(".zip"))
                        {
                            ImportFromZip(fileDialog.FileName);
                        }
                        else
                        {
                            // CheckProfileOrPlan returns an empty string for a file that has
                            // vanished; that matches neither branch, so nothing is imported and no
                            // message is shown.
                            var fileType = CheckProfileOrPlan(fileDialog.FileName);
                            if (fileType == "Profile")
                            {
                                var destinationFileName = Context.GetLocationPath.LocationPath + "/images/JsonProfile/";
                                // JsonProfile has no lock test, so, unlike the plan branch, its
                                // result is not checked here.
                                JsonProfile(fileDialog.FileName, destinationFileName, "Import");
                                MessageBox.Show("Profile Imported Successfully", "Import", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                ViewProfiles profiles = new ViewProfiles();
                                AddControlToTab(profiles, RadTabControlMain.Items[1] as RadTabItem);
                            }
                            else if (fileType == "Plan")
                            {

                                var destinationFileName = Context.GetLocationPath.LocationPath + "/images/JsonPlan/";
                                // JsonPlan shows its own message and returns an empty string for a
                                // locked plan, so the success message and the tab refresh are
                                // skipped.
                                if (JsonPlan(fileDialog.FileName, destinationFileName, "Import") == "") return;
                                MessageBox.Show("Plan Imported Successfully", "Import", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                ViewPlans plans = new ViewPlans();
                                AddControlToTab(plans, RadTabControlMain.Items[2] as RadTabItem);
                            }
                        }
                    }
                    catch (Exception exe)
                    {
                        MessageBox.Show(exe.Message.ToString(), "Import", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                }
            }
        }

        /// <summary>
        /// Imports each entry of a zip archive. An entry whose text contains "Plan": is treated as
        /// a plan, any other entry that mentions Profile as a profile, and the rest are skipped.
        /// Each accepted entry is first written to TempPlan or TempProfile under its bare file name
        /// and then passed to JsonPlan or JsonProfile, which writes the final JSON. An exception
        /// stops the loop and shows its message, leaving entries already imported in place;
        /// otherwise the success message appears even when some plans were refused as locked, and
        /// both list tabs are rebuilt.
        /// </summary>
        private void ImportFromZip(string zipPath)
        {
            try
            {
                using (var stream = File.Open(zipPath, FileMode.Open))
                {
                    using (var archive = new ZipArchive(stream))
                    {
                        foreach (var entry in archive.Entries)
                        {
                            // Looks the entry up again by its full name, which yields the same
                            // entry.
                            var readerEntry = archive.GetEntry(entry.FullName);
                            if (readerEntry != null)
                            {
                                // using var disposes the entry stream at the end of this if block,
                                // before the next entry is read.
                                using var entryReader = new StreamReader(readerEntry.Open());
                                var text = entryReader.ReadToEnd();
                                var tempFileName = "";
                                // This test comes before the looser Profile test because plan JSON
                                // also carries a Profile list and would otherwise be classed as a
                                // profile.
                                if (text.Contains("\"Plan\":"))
                                {
                                    // Path.GetFileName strips any folders from the entry name, so
                                    // a.json inside plans/ lands directly in TempPlan. Two entries
                                    // with the same file name write the same temp file one after
                                    // the other.
                                    tempFileName = Context.GetLocationPath.LocationPath + "/images/TempPlan/" + System.IO.Path.GetFileName(entry.FullName);
                                    var destinationFolder = Context.GetLocationPath.LocationPath + "/images/JsonPlan/";

                                    StreamWriter sw = new StreamWriter(tempFileName);
                                    sw.WriteLine(text);
                                    sw.Close();

                                    // The result is ignored, so for a locked plan JSONPlan shows
                                    // its own message and the loop carries on with the next entry.
                                    JsonPlan(tempFileName, destinationFolder, "Import");

                                }
                                else if (text.Contains("Profile"))
                                {
                                    tempFileName = Context.GetLocationPath.LocationPath + "/images/TempProfile/" + System.IO.Path.GetFileName(entry.FullName);
                                    var destinationFolder = Context.GetLocationPath.LocationPath + "/images/JsonProfile/";
                                    StreamWriter sw = new StreamWriter(tempFileName);
                                    sw.WriteLine(text);
                                    sw.Close();

                                    JsonProfile(tempFileName, destinationFolder, "Import");
                                }
                            }
                        }

                        MessageBox.Show("Zip file imported successfully", "Import", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        ViewProfiles profiles = new ViewProfiles();
                        AddControlToTab(profiles, RadTabControlMain.Items[1] as RadTabItem);

                        ViewPlans plans = new ViewPlans();
                        AddControlToTab(plans, RadTabControlMain.Items[2] as RadTabItem);
                    }
                }
            }
            catch (Exception exe)
            {
                MessageBox.Show(exe.Message.ToString(), "Import", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }


        /// <summary>
        /// Classifies a file by text search. "Plan": anywhere means Plan, any other readable file
        /// is reported as Profile, and a file that does not exist gives an empty string. A file of
        /// some other kind is therefore handed to JsonProfile, where deserialization or indexing
        /// errors reach the Import handler's catch.
        /// </summary>
        private string CheckProfileOrPlan(string orginalFileName)
        {
            var type = "";
            if (File.Exists(orginalFileName))
            {
                using (StreamReader reader = new StreamReader(orginalFileName))
                {
                    var text = reader.ReadToEnd();
                    if (text.Contains("\"Plan\":"))
                    {
                        type = "Plan";
                    }
                    else
                    {
                        type = "Profile";
                    }
                }
            }
            return type;
        }

        /// <summary>
        /// Exports by handing the source JSON to JsonProfile or JsonPlan with a folder as the
        /// destination. Those methods add the saved file name and .json, and File.CreateText
        /// replaces any earlier export of the same name. Plan success is reported only for a
        /// non-empty path, since a locked plan returns an empty string; any exception is shown as a
        /// message.
        /// </summary>
        private void OpenSaveFileDialog(string orginalFileName, string destinationFileName, string type)
        {
            try
            {
                if (File.Exists(destinationFileName))
                {
                    File.Delete(destinationFileName);
                }
                if (type == "Profile")
                {
                    var exportedPath = JsonProfile(orginalFileName, destinationFileName, "Export");
                    MessageBox.Show("Profile Exported Successfully at location: " + exportedPath, "Export", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else if (type == "Plan")
                {
                    var exportedPath = JsonPlan(orginalFileName, destinationFileName, "Export");
                    if (!string.IsNullOrEmpty(exportedPath))
                    {
                        MessageBox.Show("Plan Exported Successfully at location: " + exportedPath, "Export", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                }
            }
            catch (Exception exe)
            {
                MessageBox.Show(exe.Message.ToString());
            }
        }

        // Import & Export Json
        private string JsonPlan(string orginalFileName, string destinationFileName, string format)
        {
            // Rewrites a plan JSON file for export or import and returns the path it wrote. Only
            // the first entry of the Plan list is kept; it is rebuilt with IsActive set and
            // LastModifiedDate set to now, while every other section is copied as read. On Export
            // the image file at the stored relative path is read and stored as base64 text, and on
            // Import that text is decoded into a new jpg whose relative path is stored. A locked
            // plan is refused with a message and an empty string, and a missing source file writes
            // nothing and returns destinationFileName unchanged.
            if (File.Exists(orginalFileName))
            {
                using (StreamReader reader = new StreamReader(orginalFileName))
                {

                    var plan = Newtonsoft.Json.JsonConvert.DeserializeObject<NewPlan>(reader.ReadToEnd());
                    // An empty Plan list throws here; each caller catches the exception and shows
                    // its message.
                    if (plan.Plan[0].IsLocked)
                    {
                        // format.ToLower() + "ed" builds the verb, so "Export" gives "cannot be
                        // exported" and "Import" gives "cannot be imported"; format also becomes
                        // the message box title.
                        MessageBox.Show("This file is proprietary and cannot be " + format.ToLower() + "ed", format, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return "";
                    }

                    var planList = new List<Plan>();
                    var p = new Plan();
                    p.PlanId = plan.Plan[0].PlanId;
                    p.ProfileId = plan.Plan[0].ProfileId;
                    p.PlanName = plan.Plan[0].PlanName;
                    p.PaintedSegments = plan.Plan[0].PaintedSegments;
                    if (format == "Export")
                    {
                        // A stored path of the form \Images\Plan\x.jpg, as ConvertBase64ToImage
                        // returns it, joins straight onto the location path.
                        var planPath = Context.GetLocationPath.LocationPath + plan.Plan[0].PlanImagePath;
                        p.PlanImagePath = ConvertImageToBase64(planPath);
                    }
                    else if (format == "Import")
                    {
                        var base64String = plan.Plan[0].PlanImagePath;
                        // Malformed base64 text throws a FormatException, which reaches the
                        // caller's catch.
                        p.PlanImagePath = ConvertBase64ToImage(base64String, "Plan");
                    }
                    p.CategoryId = plan.Plan[0].CategoryId;
                    p.PlanRating = plan.Plan[0].PlanRating;
                    p.IsActive = true;
                    p.LastModifiedDate = DateTime.Now;
                    // Only the file-name part of SavedFileName is kept, so a folder part is
                    // dropped before it is used in the output path; for example, plans\bowl
                    // becomes bowl and the file written is bowl.json in the destination folder.
                    p.SavedFileName = System.IO.Path.GetFileName(plan.Plan[0].SavedFileName);
                    planList.Add(p);

                    var newplan = new NewPlan
                    {
                        Profile = plan.Profile,
                        ProfilePoint = plan.ProfilePoint,
                        Plan = planList,
                        FeaturedRow = plan.FeaturedRow,
                        FeatureRows = plan.FeatureRows,
                        FeatureThickness = plan.FeatureThickness,
                        InnerThicknessUpDown = plan.InnerThicknessUpDown,
                        OuterThicknessUpDown = plan.OuterThicknessUpDown,
                        InnerThicknessUpDownMetric = plan.InnerThicknessUpDownMetric,
                        OuterThicknessUpDownMetric = plan.OuterThicknessUpDownMetric,
                        InnerSpecieTextBox = plan.InnerSpecieTextBox,
                        OuterSpecieTextBox = plan.OuterSpecieTextBox,
                        InnerSegmentSpan = plan.InnerSegmentSpan,
                        FeatureSegmentSpan = plan.FeatureSegmentSpan,
                        PaintedSegments = plan.PaintedSegments,
                        Rows = plan.Rows,
                        TopRows = plan.TopRows,
                        BaseRows = plan.BaseRows,
                        TornadoSegments = plan.TornadoSegments,
                        TornadoSeg = plan.TornadoSeg,
                        BowlType = plan.BowlType,
                        Palette = plan.Palette,
                        SpacerInch = plan.SpacerInch,
                        SpacerTarget = plan.SpacerTarget,
                        MoveUpDown = plan.MoveUpDown,
                        SkillLevel = plan.SkillLevel,
                        IsFeatureVertSpacer = plan.IsFeatureVertSpacer,
                        FeatureSpacerSpecie = plan.FeatureSpacerSpecie,
                        FeatureSelection = plan.FeatureSelection,
                        FeatureLinked = plan.FeatureLinked,
                        AltSpecies1 = plan.AltSpecies1,
                        AltSpecies2 = plan.AltSpecies2,
                        BaseThickness = plan.BaseThickness,
                        RepeatPaintsTornado = plan.RepeatPaintsTornado,
                        DefSegments = plan.DefSegments,
                        DefThickness = plan.DefThickness,
                        WallWidth = plan.WallWidth,
                        DefSpecies = plan.DefSpecies,
                        DefGap = plan.DefGap,
                        DefRepeatingUnits = plan.DefRepeatingUnits,
                        DefRepeatingUnitsTornado = plan.DefRepeatingUnitsTornado,
                        DefRowType = plan.DefRowType
                    };
                    reader.Close();
                    // If an imported plan has the same saved name as an existing one,
                    // File.CreateText overwrites that JSON.
                    destinationFileName = destinationFileName + p.SavedFileName + ".json";
                    using (StreamWriter file = File.CreateText(destinationFileName))
                    {
                        JsonSerializer serializer = new JsonSerializer();
                        serializer.Serialize(file, newplan);
                    }
                }
            }
            return destinationFileName;
        }
        private string JsonProfile(string orginalFileName, string destinationFileName, string format)
        {
            // Rewrites a profile JSON file for export or import and returns the path it wrote, in
            // the same way as JsonPlan. Only the first Profile entry is kept and rebuilt,
            // ProfilePoint is copied as read, and the image becomes base64 on export and a new jpg
            // again on import. There is no lock check here; a missing source file writes nothing
            // and returns destinationFileName unchanged.
            if (File.Exists(orginalFileName))
            {
                using (StreamReader reader = new StreamReader(orginalFileName))
                {
                    var profile = Newtonsoft.Json.JsonConvert.DeserializeObject<NewProfile>(reader.ReadToEnd());

                    var profileList = new List<Profile>();

                    var p = new Profile();
                    p.ProfileId = profile.Profile[0].ProfileId;
                    p.ProfileName = profile.Profile[0].ProfileName;
                    if (format == "Export")
                    {
                        var profilePath = Context.GetLocationPath.LocationPath + profile.Profile[0].ProfileImagePath;
                        p.ProfileImagePath = ConvertImageToBase64(profilePath);
                    }
                    else if (format == "Import")
                    {
                        var base64String = profile.Profile[0].ProfileImagePath;
                        p.ProfileImagePath = ConvertBase64ToImage(base64String, "Profile");
                    }
                    p.Height = profile.Profile[0].Height;
                    p.ProfileRating = profile.Profile[0].ProfileRating;
                    p.CategoryId = profile.Profile[0].CategoryId;
                    p.IsActive = true;
                    p.LastModifiedDate = DateTime.Now;
                    // Folder parts of SavedFileName are dropped, and the result names the output
                    // file, so an import with the same saved name replaces the existing profile
                    // JSON.
                    p.SavedFileName = System.IO.Path.GetFileName(profile.Profile[0].SavedFileName);
                    profileList.Add(p);

                    var newProfile = new NewProfile
                    {
                        Profile = profileList,
                        ProfilePoint = profile.ProfilePoint,
                    };
                    reader.Close();
                    destinationFileName = destinationFileName + p.SavedFileName + ".json";
                    using (StreamWriter file = File.CreateText(destinationFileName))
                    {
                        JsonSerializer serializer = new JsonSerializer();
                        serializer.Serialize(file, newProfile);
                    }
                }
            }
            return destinationFileName;
        }


        /// <summary>
        /// Decodes base64 image data and saves it as a new JPEG under Images\Profile or
        /// Images\Plan, returning a relative path such as \Images\Plan\&lt;guid&gt;.jpg. The
        /// BitmapImage only holds the MemoryStream: BitmapFrame.Create decodes that stream and
        /// JpegBitmapEncoder re-encodes it, so PNG or other data also ends up as JPEG. Because each
        /// name is a new GUID, an import does not replace an existing image.
        /// </summary>
        private string ConvertBase64ToImage(string base64String, string type)
        {
            byte[] binaryData = System.Convert.FromBase64String(base64String);

            BitmapImage bi = new BitmapImage();

            bi.BeginInit();

            bi.StreamSource = new MemoryStream(binaryData);

            var filePath = "";
            if (type == "Profile")
            {
                filePath = "\\Images\\Profile\\" + Guid.NewGuid() + ".jpg";
            }
            else if (type == "Plan")
            {
                filePath = "\\Images\\Plan\\" + Guid.NewGuid() + ".jpg";
            }

            // FileMode.Create creates the file or truncates an existing one.
            using (FileStream stream = new FileStream(Context.GetLocationPath.LocationPath + filePath, FileMode.Create))
            {
                JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bi.StreamSource));

                encoder.Save(stream);
            }
            return filePath;
        }
        /// <summary>
        /// Loads the image through System.Drawing and saves it to memory in its own RawFormat, so
        /// the base64 text carries the file's format rather than a converted one. A missing file
        /// throws FileNotFoundException, which OpenSaveFileDialog's catch shows.
        /// </summary>
        private string ConvertImageToBase64(string filePath)
        {
            using (System.Drawing.Image img = System.Drawing.Image.FromFile(filePath))
            {
                using (MemoryStream m = new MemoryStream())
                {
                    img.Save(m, img.RawFormat);

                    return Convert.ToBase64String(m.ToArray());
                }
            }

        }

        #endregion
        #region Settings
        /// <summary>
        /// Handles the Settings menu by header text. Quotation Setup needs at least one row in
        /// g.Rows and saves the plan through ucBowlActions.SavePlan("1") when the dialog sets its
        /// Tag to "1". User Defaults redraws the cutaway, reapplies the units, resets the bowl
        /// actions and rebuilds the print summary after its dialog closes. Any exception in these
        /// branches is swallowed.
        /// </summary>
        private void RadMenuItemSettings_Click(object sender, RadRoutedEventArgs e)
        {
            try
            {
                RadMenuItem menuItem = sender as RadMenuItem;
                if (menuItem.Header.ToString() == "Quotation Setup")
                {
                    // With no rows there is nothing to quote, so the handler returns without
                    // opening the dialog or showing a message.
                    if (g.Rows == null || g.Rows.Count == 0)
                    {
                        return;
                    }
                    var pricing = new Forms.PricingSetup();
                    pricing.ShowDialog();
                    if (pricing.Tag.ToString() == "1")
                    {
                        ucBowlActions.SavePlan("1");
                    }
                }
                else if (menuItem.Header.ToString() == "Pricing Setup")
                {
                    // This dialog is kept in the pricingSetup field, whereas the Quotation Setup
                    // dialog stays local.
                    pricingSetup = new Forms.PricingSetup();
                    pricingSetup.ShowDialog();
                }
                else if (menuItem.Header.ToString() == "User Defaults")
                {
                    var userDefaults = new Forms.UserDefaults();
                    userDefaults.ShowDialog();
                    var form = (MainForm)Window.GetWindow(this);
                    if (form.ucCutawayView != null)
                    {
                        form.ucCutawayView.DrawCutaway();
                    }
                    // SetUnits runs after the dialog with clickEventsOn true, so the visible
                    // height box follows g.IsMetric as it now stands, and its value writes can
                    // pass through HeightUpDown_ValueChanged.
                    SetUnits();
                    if (form.ucBowlActions != null)
                    {
                        form.ucBowlActions.Reset();
                    }
                    Summary summaryPrint = new Summary();
                    AddControlToTab(summaryPrint, RadTabControlMain.Items[3] as RadTabItem);
                }
            }
            catch (Exception)
            {

            }
        }
        #endregion
        #region Change Theme
        /// <summary>
        /// Switches the application theme. All eight theme items lose their highlight, the clicked
        /// one is shaded LightGray, and Application.Current.Resources.MergedDictionaries is cleared
        /// and refilled with that theme's dictionaries. Clear removes every merged dictionary,
        /// including any loaded elsewhere. Expression Dark adds twelve, Windows7 thirteen (with
        /// Generic and LayoutControlExpanderGroup), and the others eleven. An unknown header only
        /// clears the highlights; an exception after Clear leaves just the dictionaries added
        /// before it, since the catch is empty.
        /// </summary>
        private void RadMenuItemTheme_Click(object sender, RadRoutedEventArgs e)
        {
            try
            {
                RadMenuItemThemeExpDark.Background = null;
                RadMenuItemThemeOffBlack.Background = null;
                RadMenuItemThemeOffBlue.Background = null;
                RadMenuItemThemeOffSilver.Background = null;
                RadMenuItemThemeSummer.Background = null;
                RadMenuItemThemeTransparent.Background = null;
                RadMenuItemThemeVista.Background = null;
                RadMenuItemThemeWin7.Background = null;

                RadMenuItem menuItem = sender as RadMenuItem;
                if (menuItem.Header.ToString() == "Expression Dark")
                {
                    menuItem.Background = Brushes.LightGray;
                    // Clearing before adding keeps styles from two themes from mixing in the
                    // merged list.
                    Application.Current.Resources.MergedDictionaries.Clear();
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Expression_Dark;component/Themes/System.Windows.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Expression_Dark;component/Themes/Telerik.Windows.Controls.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Expression_Dark;component/Themes/Telerik.Windows.Controls.Input.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Expression_Dark;component/Themes/Telerik.Windows.Controls.GridView.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Expression_Dark;component/Themes/Telerik.Windows.Controls.RibbonBar.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Expression_Dark;component/Themes/Telerik.Windows.Controls.Navigation.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Expression_Dark;component/Themes/Telerik.Windows.Controls.Expressions.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Expression_Dark;component/Themes/Telerik.Windows.Controls.DataVisualization.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Expression_Dark;component/Themes/Telerik.Windows.Controls.Data.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Expression_Dark;component/Themes/Telerik.Windows.Controls.Silverlight.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Expression_Dark;component/Themes/Telerik.Windows.Controls.Docking.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Expression_Dark;component/Themes/Telerik.Windows.Controls.Generic.xaml", UriKind.RelativeOrAbsolute) });
                }
                else if (menuItem.Header.ToString() == "Office Black")
                {
                    menuItem.Background = Brushes.LightGray;
                    Application.Current.Resources.MergedDictionaries.Clear();
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Office_Black;component/Themes/System.Windows.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Office_Black;component/Themes/Telerik.Windows.Controls.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Office_Black;component/Themes/Telerik.Windows.Controls.Input.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Office_Black;component/Themes/Telerik.Windows.Controls.GridView.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Office_Black;component/Themes/Telerik.Windows.Controls.RibbonBar.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Office_Black;component/Themes/Telerik.Windows.Controls.Navigation.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Office_Black;component/Themes/Telerik.Windows.Controls.Expressions.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Office_Black;component/Themes/Telerik.Windows.Controls.DataVisualization.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Office_Black;component/Themes/Telerik.Windows.Controls.Data.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Office_Black;component/Themes/Telerik.Windows.Controls.Silverlight.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Office_Black;component/Themes/Telerik.Windows.Controls.Docking.xaml", UriKind.RelativeOrAbsolute) });


                }
                else if (menuItem.Header.ToString() == "Office Blue")
                {
                    menuItem.Background = Brushes.LightGray;
                    Application.Current.Resources.MergedDictionaries.Clear();
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Office_Blue;component/Themes/System.Windows.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Office_Blue;component/Themes/Telerik.Windows.Controls.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Office_Blue;component/Themes/Telerik.Windows.Controls.Input.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Office_Blue;component/Themes/Telerik.Windows.Controls.GridView.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Office_Blue;component/Themes/Telerik.Windows.Controls.RibbonBar.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Office_Blue;component/Themes/Telerik.Windows.Controls.Navigation.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Office_Blue;component/Themes/Telerik.Windows.Controls.Expressions.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Office_Blue;component/Themes/Telerik.Windows.Controls.DataVisualization.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Office_Blue;component/Themes/Telerik.Windows.Controls.Data.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Office_Blue;component/Themes/Telerik.Windows.Controls.Silverlight.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Office_Blue;component/Themes/Telerik.Windows.Controls.Docking.xaml", UriKind.RelativeOrAbsolute) });

                }
                else if (menuItem.Header.ToString() == "Office Silver")
                {
                    menuItem.Background = Brushes.LightGray;
                    Application.Current.Resources.MergedDictionaries.Clear();
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Office_Silver;component/Themes/System.Windows.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Office_Silver;component/Themes/Telerik.Windows.Controls.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Office_Silver;component/Themes/Telerik.Windows.Controls.Input.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Office_Silver;component/Themes/Telerik.Windows.Controls.GridView.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Office_Silver;component/Themes/Telerik.Windows.Controls.RibbonBar.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Office_Silver;component/Themes/Telerik.Windows.Controls.Navigation.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Office_Silver;component/Themes/Telerik.Windows.Controls.Expressions.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Office_Silver;component/Themes/Telerik.Windows.Controls.DataVisualization.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Office_Silver;component/Themes/Telerik.Windows.Controls.Data.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Office_Silver;component/Themes/Telerik.Windows.Controls.Silverlight.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Office_Silver;component/Themes/Telerik.Windows.Controls.Docking.xaml", UriKind.RelativeOrAbsolute) });

                }
                else if (menuItem.Header.ToString() == "Summer")
                {
                    menuItem.Background = Brushes.LightGray;
                    Application.Current.Resources.MergedDictionaries.Clear();
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Summer;component/Themes/System.Windows.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Summer;component/Themes/Telerik.Windows.Controls.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Summer;component/Themes/Telerik.Windows.Controls.Input.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Summer;component/Themes/Telerik.Windows.Controls.GridView.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Summer;component/Themes/Telerik.Windows.Controls.RibbonBar.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Summer;component/Themes/Telerik.Windows.Controls.Navigation.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Summer;component/Themes/Telerik.Windows.Controls.Expressions.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Summer;component/Themes/Telerik.Windows.Controls.DataVisualization.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Summer;component/Themes/Telerik.Windows.Controls.Data.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Summer;component/Themes/Telerik.Windows.Controls.Silverlight.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Summer;component/Themes/Telerik.Windows.Controls.Docking.xaml", UriKind.RelativeOrAbsolute) });

                }
                else if (menuItem.Header.ToString() == "Transparent")
                {
                    menuItem.Background = Brushes.LightGray;
                    Application.Current.Resources.MergedDictionaries.Clear();
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Transparent;component/Themes/System.Windows.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Transparent;component/Themes/Telerik.Windows.Controls.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Transparent;component/Themes/Telerik.Windows.Controls.Input.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Transparent;component/Themes/Telerik.Windows.Controls.GridView.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Transparent;component/Themes/Telerik.Windows.Controls.RibbonBar.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Transparent;component/Themes/Telerik.Windows.Controls.Navigation.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Transparent;component/Themes/Telerik.Windows.Controls.Expressions.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Transparent;component/Themes/Telerik.Windows.Controls.DataVisualization.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Transparent;component/Themes/Telerik.Windows.Controls.Data.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Transparent;component/Themes/Telerik.Windows.Controls.Silverlight.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Transparent;component/Themes/Telerik.Windows.Controls.Docking.xaml", UriKind.RelativeOrAbsolute) });

                }
                else if (menuItem.Header.ToString() == "Vista")
                {
                    menuItem.Background = Brushes.LightGray;
                    Application.Current.Resources.MergedDictionaries.Clear();
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Vista;component/Themes/System.Windows.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Vista;component/Themes/Telerik.Windows.Controls.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Vista;component/Themes/Telerik.Windows.Controls.Input.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Vista;component/Themes/Telerik.Windows.Controls.GridView.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Vista;component/Themes/Telerik.Windows.Controls.RibbonBar.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Vista;component/Themes/Telerik.Windows.Controls.Navigation.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Vista;component/Themes/Telerik.Windows.Controls.Expressions.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Vista;component/Themes/Telerik.Windows.Controls.DataVisualization.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Vista;component/Themes/Telerik.Windows.Controls.Data.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Vista;component/Themes/Telerik.Windows.Controls.Silverlight.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Vista;component/Themes/Telerik.Windows.Controls.Docking.xaml", UriKind.RelativeOrAbsolute) });

                }
                else if (menuItem.Header.ToString() == "Windows7")
                {
                    menuItem.Background = Brushes.LightGray;
                    Application.Current.Resources.MergedDictionaries.Clear();
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Windows7;component/Themes/System.Windows.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Windows7;component/Themes/Telerik.Windows.Controls.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Windows7;component/Themes/Telerik.Windows.Controls.Input.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Windows7;component/Themes/Telerik.Windows.Controls.GridView.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Windows7;component/Themes/Telerik.Windows.Controls.RibbonBar.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Windows7;component/Themes/Telerik.Windows.Controls.Navigation.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Windows7;component/Themes/Telerik.Windows.Controls.Expressions.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Windows7;component/Themes/Telerik.Windows.Controls.DataVisualization.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Windows7;component/Themes/Telerik.Windows.Controls.Data.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Windows7;component/Themes/Telerik.Windows.Controls.Silverlight.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Windows7;component/Themes/Telerik.Windows.Controls.Docking.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Windows7;component/Themes/Telerik.Windows.Controls.Generic.xaml", UriKind.RelativeOrAbsolute) });
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(@"/Telerik.Windows.Themes.Windows7;component/Themes/Telerik.Windows.Controls.LayoutControlExpanderGroup.xaml", UriKind.RelativeOrAbsolute) });

                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        /// <summary>
        /// Converts millimetres to inches: 254 gives 10.
        /// </summary>
        public double FromMillimeters(double mm)
        {
            return mm / MillimetersPerInch;
        }

        /// <summary>
        /// Converts inches to millimetres: 10 gives 254.
        /// </summary>
        public double FromInch(double inch)
        {
            return inch * MillimetersPerInch;
        }



        /// <summary>
        /// Saves the current wall profile. It captures the screen area into a temp jpg, lets
        /// ImageEditor in State 2 edit the image and name the profile, then writes
        /// Images\JsonProfile\&lt;name&gt;.json and rebuilds the Profiles tab. Nothing happens
        /// without profile points, and nothing is written unless the editor sets FlagSaveImage.
        /// </summary>
        private void SaveProfile_OnClick_OnClick(object sender, RoutedEventArgs e)
        {
            if (g.ProfilePoints.Count == 0)
            {
                return;
            }
            g.CurrentButtonClicked = "Profile";
            var tempImagePath = "\\Images\\TempProfile\\ProfileTemp.jpg";
            var tempProfilePath = Context.GetLocationPath.LocationPath + tempImagePath;
            // ProfileTemp.jpg is reused when present and overwritten by the capture; otherwise a
            // GUID name is used. Either way the file lives in TempProfile, which the constructor
            // empties at the next start.
            if (!File.Exists(tempProfilePath))
            {
                tempImagePath = "\\Images\\TempProfile\\" + Guid.NewGuid() + ".jpg";
                tempProfilePath = Context.GetLocationPath.LocationPath + tempImagePath;
            }
            // The capture is written to tempProfilePath, the second argument.
            SaveProfileCanvasImage("", tempProfilePath);
            var imgEditor = new ImageEditor
            {
                ImageTempPath = tempProfilePath,
                State = 2
            };
            imgEditor.ShowDialog();
            if (imgEditor.FlagSaveImage)
            {
                var savedFileName = "";
                // OK keeps the open profile's file name, so the save overwrites that JSON.
                // Otherwise a new name is built from the current time as
                // year-month-day-hour-minute-second without zero padding, which is unique to the
                // second.
                if (imgEditor.FlagIsOkPressed)
                {
                    savedFileName = g.OpenProfileFileName;
                }
                else
                {
                    savedFileName = Convert.ToString(DateTime.Now.Year) + '-' + DateTime.Now.Month + '-' + DateTime.Now.Day + '-' + DateTime.Now.Hour + '-' + DateTime.Now.Minute + '-' + DateTime.Now.Second;
                }

                var lstProfile = new List<Profile>();
                var p = new Profile();
                // The id is the name with spaces removed, so My Bowl gives MyBowl; the category
                // falls back to 1 when the editor leaves it at 0.
                p.ProfileId = imgEditor.ProfileName.Replace(" ", "");
                p.ProfileName = imgEditor.ProfileName;
                p.ProfileImagePath = imgEditor.ImageTempPath;
                p.Height = g.VesselHeight;
                p.ProfileRating = 0;
                p.CategoryId = imgEditor.CategoryId != 0 ? imgEditor.CategoryId : 1;
                p.IsActive = true;
                p.LastModifiedDate = DateTime.Now;
                p.SavedFileName = savedFileName;
                lstProfile.Add(p);

                // The JSON file is named after savedFileName, while ProfileId comes from the
                // editor's name, so the two can differ.
                var profileJsonPath = Context.GetLocationPath.LocationPath + "\\Images\\JsonProfile\\" + p.SavedFileName + ".json";
                var saveProfilePoint = new List<ProfilePoint>();

                foreach (LatheSection pr in g.ProfilePoints)
                {
                    ProfilePoint pp = new ProfilePoint();
                    pp.ProfileId = p.ProfileId;
                    pp.IsSharpEdge = pr.IsSharpEdge;
                    // Offsets and radii are stored in inches: in metric mode each is divided by
                    // 25.4, so 50.8 mm is saved as 2. IsMetric records which units were in effect
                    // at save time.
                    if (!g.IsMetric)
                    {
                        pp.Offset = pr.Offset;
                        pp.Radius = pr.Radius;
                    }
                    else
                    {
                        pp.Offset = Convert.ToDouble(pr.Offset / MillimetersPerInch);
                        pp.Radius = Convert.ToDouble(pr.Radius / MillimetersPerInch);
                    }

                    pp.IsMetric = g.IsMetric;
                    saveProfilePoint.Add(pp);
                }
                var saveProfile = new NewProfile
                {
                    Profile = lstProfile,
                    ProfilePoint = saveProfilePoint
                };

                // Saving Json code here
                using (StreamWriter file = File.CreateText(profileJsonPath))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    serializer.Serialize(file, saveProfile);
                }

                MessageBox.Show("Profile saved successfully");
                imgEditor.FlagSaveImage = false;
                var form = (MainForm)Window.GetWindow(this);
                ViewProfiles profiles = new ViewProfiles();
                // Rebuilding the Profiles tab makes the new JSON show up in its list.
                form.AddControlToTab(profiles, RadTabControlMain.Items[1] as RadTabItem);
            }
        }

        #region DisplayCanvas  
        /// <summary>
        /// Captures a fixed rectangle of the primary screen, starting 620 px from the left and 75
        /// px from the top, with a width of screen width − 800 and a height of screen height − 435,
        /// and writes it as JPEG to fileName. On a 1920 by 1080 screen that is a 1120 by 645 area
        /// at (620, 75). It copies whatever is visible there, including other windows. A screen
        /// width of 800 px or less, or a height of 435 px or less, gives a size that Bitmap
        /// rejects.
        /// </summary>
        private void SaveCanvasImage(string fileName, string fileNameProfile)
        {
            var mainform = (MainForm)Window.GetWindow(this);
            var left = 620;
            var top = 75;
            var width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Size.Width - 800;
            var height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Size.Height - 435;
            var area = new System.Drawing.Rectangle(left, top, width, height);

            using var bitmap = new System.Drawing.Bitmap(area.Width, area.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            using var graphics = System.Drawing.Graphics.FromImage(bitmap);
            graphics.CopyFromScreen(area.Left, area.Top, 0, 0, bitmap.Size, System.Drawing.CopyPixelOperation.SourceCopy);
            bitmap.Save(fileName, System.Drawing.Imaging.ImageFormat.Jpeg);
        }
        /// <summary>
        /// Performs the same capture as SaveCanvasImage but writes it to fileNameProfile.
        /// </summary>
        private void SaveProfileCanvasImage(string fileName, string fileNameProfile)
        {
            var mainform = (MainForm)Window.GetWindow(this);
            var left = 620;
            var top = 75;
            var width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Size.Width - 800;
            var height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Size.Height - 435;
            var area = new System.Drawing.Rectangle(left, top, width, height);

            using var bitmap = new System.Drawing.Bitmap(area.Width, area.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            using var graphics = System.Drawing.Graphics.FromImage(bitmap);
            graphics.CopyFromScreen(area.Left, area.Top, 0, 0, bitmap.Size, System.Drawing.CopyPixelOperation.SourceCopy);
            bitmap.Save(fileNameProfile, System.Drawing.Imaging.ImageFormat.Jpeg);
        }
        #endregion
        #region SavePlan
        /// <summary>
        /// Saves the current design as a plan. It captures the screen into a new jpg in Images\Plan
        /// and lets ImageEditor in State 3 edit it and name the plan. It then builds a NewPlan
        /// holding the profile, its points, the plan entry, the feature rows and the design values
        /// from g, writes it to Images\JsonPlan\&lt;time stamp&gt;.json and opens PriceQuoteSetup.
        /// Nothing is written unless the editor sets FlagSaveImage.
        /// </summary>
        public void SavePlan()
        {
            var tempImagePath = "\\Images\\Plan\\" + Guid.NewGuid() + ".jpg";
            var imagePath = "\\Images\\Profile\\" + Guid.NewGuid() + ".jpg";
            var tempPlanPath = Context.GetLocationPath.LocationPath + tempImagePath;
            var ProfilePath = Context.GetLocationPath.LocationPath + imagePath;
            // The capture goes straight into Images\Plan rather than a temp folder, so
            // DeleteUnneccessaryFilesPlan removes it at the next start unless
            // Helper.GetAllPlansImages lists it.
            SaveCanvasImage(tempPlanPath, ProfilePath);

            var imgEditor = new ImageEditor
            {
                ImageTempPath = tempPlanPath,
                State = 3
            };

            imgEditor.ShowDialog();
            if (imgEditor.FlagSaveImage)
            {
                string savedFileName;
                // Builds a time-based name in the form year-month-day-hour-minute-second without
                // padding. Two saves within the same second get the same name, and the second save
                // overwrites the first.
                savedFileName = Convert.ToString(DateTime.Now.Year) + '-' + DateTime.Now.Month + '-' + DateTime.Now.Day + '-' + DateTime.Now.Hour + '-' + DateTime.Now.Minute + '-' + DateTime.Now.Second;

                var lstProfile = new List<Profile>();
                var p = new Profile();
                // Proposes the next numbered profile name. A last ProfileId of Profile7 whose name
                // contains Profile gives Profile 8; an id that does not parse, or no profile at
                // all, gives Profile 1. A non-null name from the editor takes precedence.
                Profile lastProfile = Helper.GetMaxProfile();
                var newProfileName = "Profile 1";
                if (lastProfile != null)
                {
                    var removeText = lastProfile.ProfileId.Replace("Profile", "");
                    if (lastProfile.ProfileName.Contains("Profile") && int.TryParse(removeText, out var profileNumber))
                    {
                        newProfileName = "Profile " + (profileNumber + 1);
                    }
                }
                if (imgEditor.ProfileName != null)
                {
                    p.ProfileName = imgEditor.ProfileName;

                }
                else
                {
                    p.ProfileName = newProfileName;
                }
                p.ProfileId = p.ProfileName.Replace(" ", "");
                p.ProfileImagePath = imgEditor.ImageTempPath;
                p.Height = g.VesselHeight;
                p.ProfileRating = 0;
                p.CategoryId = imgEditor.CategoryId != 0 ? imgEditor.CategoryId : 1;
                p.IsActive = true;
                p.LastModifiedDate = DateTime.Now;
                lstProfile.Add(p);

                var profileId = p.ProfileId;
                string profilePath = Context.GetLocationPath.LocationPath + "\\Images\\JsonProfile\\" + p.ProfileName.Replace(" ", "") + ".json";
                var saveProfilePoint = new List<ProfilePoint>();

                foreach (LatheSection pr in g.ProfilePoints)
                {
                    ProfilePoint pp = new ProfilePoint();
                    pp.ProfileId = profileId;
                    pp.IsSharpEdge = pr.IsSharpEdge;
                    if (!g.IsMetric)
                    {
                        pp.Offset = pr.Offset;
                        pp.Radius = pr.Radius;
                    }
                    else
                    {
                        pp.Offset = Convert.ToDouble(pr.Offset / MillimetersPerInch);
                        pp.Radius = Convert.ToDouble(pr.Radius / MillimetersPerInch);
                    }

                    pp.IsMetric = g.IsMetric;
                    saveProfilePoint.Add(pp);
                }

                var lstPlan = new List<Plan>();
                var plan = new Plan();

                // PlanId is PlanName with spaces removed, so Big Bowl becomes BigBowl.
                plan.PlanId = imgEditor.PlanName.Replace(" ", "");
                plan.ProfileId = profileId;
                plan.PlanName = imgEditor.PlanName;
                plan.PaintedSegments = null;
                plan.PlanImagePath = imgEditor.ImageTempPath;
                plan.PlanRating = null;
                plan.IsActive = true;
                plan.LastModifiedDate = DateTime.Now;
                plan.SavedFileName = savedFileName;
                var planId = plan.PlanId;
                lstPlan.Add(plan);

                    // Featured Rows
                    List<FeaturedRow> lstFeaturedRows = new List<FeaturedRow>();
                    // Feature row lengths follow the same rule as profile points: in metric mode
                    // FromMillimeters turns 25.4 mm into 1 inch before saving.
                    foreach (Row rw in g.FeatureRows)
                    {
                        FeaturedRow fr = new FeaturedRow();
                        fr.PlanId = planId;
                        fr.PaintStyle = Convert.ToInt32(rw.paintStyle);
                        fr.SegmentSpan = Convert.ToInt32(rw.segmentSpan);
                        fr.RowType = Convert.ToInt32(rw.rowType);
                        fr.Species = rw.Species;
                        fr.Segments = rw.Segments;
                        fr.Gap = rw.Gap;
                        fr.Rotation = rw.Rotation;
                        fr.IsSpacer = rw.IsSpacer;
                        if (!g.IsMetric)
                        {
                            fr.OutsideRadius = rw.OutsideRadius;
                            fr.InsideRadius = rw.InsideRadius;
                            fr.Thickness = rw.Thickness;
                        }
                        else
                        {
                            fr.OutsideRadius = FromMillimeters(rw.OutsideRadius);
                            fr.InsideRadius = FromMillimeters(rw.InsideRadius);
                            fr.Thickness = FromMillimeters(rw.Thickness);
                        }
                        fr.IsMetric = g.IsMetric;
                        lstFeaturedRows.Add(fr);
                    }

                    string planJsonPath = Context.GetLocationPath.LocationPath + "\\Images\\JsonPlan\\" + savedFileName + ".json";
                    // Sets the numeric code stored in the JSON: feature ring 1, painted segment 2,
                    // checkerboard 3, any other type 0. JsonPlan copies it unchanged on export and
                    // import.
                    int bowlType = 0;
                    if (g.bowlType == g.BowlType.featurering)
                    {
                        bowlType = 1;
                    }
                    if (g.bowlType == g.BowlType.paintedsegment)
                    {
                        bowlType = 2;
                    }
                    if (g.bowlType == g.BowlType.checkerboard)
                    {
                        bowlType = 3;
                    }
                    // Palette stores the entry g.Palettes[g.DefPalette], so DefPalette must be a
                    // valid key or index at this point.
                    NewPlan newPlan = new NewPlan
                    {
                        Profile = lstProfile,
                        ProfilePoint = saveProfilePoint,
                        Plan = lstPlan,
                        FeaturedRow = lstFeaturedRows,
                        PaintedSegments = g.PaintedSegments,
                        Rows = g.Rows,
                        TopRows = g.TopRows,
                        BaseRows = g.BaseRows,
                        TornadoSegments = g.TornadoSegments,
                        TornadoSeg = g.TornadoSeg,
                        BowlType = bowlType,
                        Palette = g.Palettes[g.DefPalette],
                        SpacerInch = g.SpacerInch,
                        SpacerTarget = g.SpacerTarget,
                        MoveUpDown = g.MoveUpDown,
                        SkillLevel = g.SkillLevel,
                        FeatureSpacerSpecie = g.FeatureSpacerSpecie,
                        FeatureSelection = g.FeatureSelection,
                        FeatureLinked = g.FeatureLinked,
                        AltSpecies1 = g.AltSpecies1,
                        AltSpecies2 = g.AltSpecies2,
                        BaseThickness = g.BaseThickness,
                        RepeatPaintsTornado = g.RepeatPaintsTornado,
                        DefSegments = g.DefSegments,
                        DefThickness = g.DefThickness,
                        WallWidth = g.WallWidth,
                        DefSpecies = g.DefSpecies,
                        DefGap = g.DefGap,
                        DefRepeatingUnits = g.DefRepeatingUnits,
                        DefRepeatingUnitsTornado = g.DefRepeatingUnitsTornado,
                        DefRowType = g.DefRowType
                    };

                    // File.CreateText creates the plan JSON or truncates an existing file of the
                    // same name.
                    using (StreamWriter file = File.CreateText(planJsonPath))
                    {
                        JsonSerializer serializer = new JsonSerializer();
                        serializer.Serialize(file, newPlan);
                    }

                MessageBox.Show("Plan saved successfully");

                imgEditor.FlagSaveImage = false;

                // The quote dialog is kept in the priceQuoteSetup field and receives the plan name
                // and the edited image path.
                priceQuoteSetup = new PriceQuoteSetup()
                {
                    PlanName = imgEditor.PlanName,
                    ImageTempPath = imgEditor.ImageTempPath
                };
                priceQuoteSetup.ShowDialog();
                return;
            }



        }
        #endregion


        #region MyRegion
        /// <summary>
        /// Shows the height box for the current units and writes g.VesselHeight, held in inches,
        /// into both boxes, with the metric one rounded to whole millimetres. In metric mode the
        /// height is then read back from that rounded box, so it snaps: 6.3 in gives 160.02, shown
        /// as 160, and the height becomes 160 / 25.4 ≈ 6.2992 in.
        /// </summary>
        public void SetUnits()
        {
            if (!g.IsMetric)
            {
                HeightUpDown.Visibility = Visibility.Visible;
                HeightUpDownMetric.Visibility = Visibility.Collapsed;
            }
            else
            {
                HeightUpDown.Visibility = Visibility.Collapsed;
                HeightUpDownMetric.Visibility = Visibility.Visible;
            }
            HeightUpDown.Value = g.VesselHeight;
            HeightUpDownMetric.Value = Math.Round(g.VesselHeight * MillimetersPerInch);

            if (g.IsMetric)
                g.VesselHeight = Convert.ToDouble(HeightUpDownMetric.Value / MillimetersPerInch);
        }

        /// <summary>
        /// Shows g.VesselHeight in the height box of the current units, the one
        /// HeightUpDown_ValueChanged reads.
        /// </summary>
        public void ShowHeight()
        {
            // Writes only the box for the current units; the hidden box keeps its old value until
            // SetUnits fills both.
            if (g.IsMetric)
                HeightUpDownMetric.Value = Math.Round(g.VesselHeight * MillimetersPerInch);
            else
                HeightUpDown.Value = g.VesselHeight;
        }
        #endregion MyRegion



        public ixrano.UserControls.Summary summary;
        /// <summary>
        /// Replaced each time a bowl view is built; it stays null until the first one.
        /// </summary>
        public ixrano.UserControls.BowlView ucBowlView;
        public ixrano.UserControls.BowlView ucBowlPrintView;
        /// <summary>
        /// Holds the last quote dialog shown by SavePlan, while pricingSetup holds the one opened
        /// from the Settings menu.
        /// </summary>
        public Forms.PriceQuoteSetup priceQuoteSetup;
        public Forms.PricingSetup pricingSetup;
        WallProfile wallProfile;
        /// <summary>
        /// Converts the visible height box's value into g.VesselHeight in inches, choosing the box
        /// by g.IsMetric rather than by sender: 254 in the metric box gives 10. The ruler is
        /// refreshed on every accepted change. The cutaway and bowl views are redrawn only once
        /// profile points exist, and the bowl camera is reset after its redraw. Changes are ignored
        /// while clickEventsOn is false.
        /// </summary>
        private void HeightUpDown_ValueChanged(object sender, RadRangeBaseValueChangedEventArgs e)
        {
            if (!clickEventsOn) return;

            if (!g.IsMetric)
                g.VesselHeight = Convert.ToDouble(HeightUpDown.Value);
            else
                g.VesselHeight = Convert.ToDouble(HeightUpDownMetric.Value / MillimetersPerInch);

            var form = (MainForm)GetWindow(this);
            form.ucWallProfile.ucGridWithRuler.RefreshAdorner();

            // Without profile points nothing more is drawn, so height changes made before a
            // profile exists only update the ruler.
            if (g.ProfilePoints == null || g.ProfilePoints.Count == 0)
                return;

            if (form.ucCutawayView != null)
                form.ucCutawayView.DrawCutaway();

            if (form.ucBowlView != null)
            {
                form.ucBowlView.DrawVessel();
                form.ucCutawayView.DrawCutaway();
                form.ucBowlView.ResetCamera();
            }
        }
    }
}
#pragma warning restore 1591
