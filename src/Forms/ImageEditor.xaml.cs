/*
 * A WPF window wraps a Telerik image editor. Depending on an integer mode, it loads a starting
 * image, lets the user replace it from a file or the clipboard, and on close writes the result
 * out. The caller sets State, and ImageTempPath for modes 2, 3 and 6, before showing the window.
 * Window_Loaded then runs CheckStateStatus, which moves, hides and collapses controls and binds
 * the first image. Save_Click sets FlagSaveImage and closes, and Window_Closing calls SaveImage
 * only while that flag is true, so with the flag at its default false, closing by any other route
 * writes nothing. Afterwards the caller reads ImageTempPath, the name properties, CategoryId and
 * FlagIsOkPressed.
 */
namespace ixrano.Forms {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Imaging;
    using Telerik.Windows.Controls;
    using Telerik.Windows.Controls.ImageEditor;
    using Telerik.Windows.Core;
    using Telerik.Windows.Documents.Primitives;
    using Telerik.Windows.Imaging.Tools;
    using Telerik.Windows.Media.Imaging;
    using Common;


    public partial class ImageEditor : Window {

        /// <summary>
        /// Fade animations taken from the LayoutRoot resources in the constructor and driven by the
        /// mouse enter and leave handlers.
        /// </summary>
        Storyboard FadeIn;
        Storyboard FadeOut;
        /// <summary>
        /// Mode selector read by CheckStateStatus, SaveImage and Save_Click. Only the values 1 to 6
        /// have branches; any other value leaves the XAML layout untouched, binds no image and
        /// saves nothing.
        /// </summary>
        int state;

        /// <summary>
        /// Used both ways. On entry it is the image to load in modes 2, 3 and 6. After SaveImage it
        /// holds where the image went: a path relative to LocationPath in modes 2, 3 and 6, but a
        /// full path in modes 4 and 5.
        /// </summary>
        string imageTempPath;

        public int State {
            get { return state; }
            set { state = value; }
        }

        public string ImageTempPath {
            get { return imageTempPath; }
            set { imageTempPath = value; }
        }


        string profileName;

        public string ProfileName {
            get { return profileName; }
            set { profileName = value; }
        }

        string customSpecies;

        public string CustomSpecies {
            get { return customSpecies; }
            set { customSpecies = value; }
        }

        string planName;

        public string PlanName {
            get { return planName; }
            set { planName = value; }
        }

        /// <summary>
        /// Zero stands for no category, both here and in the open profile and plan categories
        /// checked by BindCategory.
        /// </summary>
        int categoryId = 0;

        public int CategoryId {
            get { return categoryId; }
            set { categoryId = value; }
        }

        /// <summary>
        /// Tested by Window_Closing; Save_Click is the only code here that sets it to true.
        /// </summary>
        bool flagSaveImage = false;

        public bool FlagSaveImage {
            get { return flagSaveImage; }
            set { flagSaveImage = value; }
        }

        /// <summary>
        /// Set only when the user answers Yes to an overwrite question in Save_Click, so it stays
        /// false for a new profile or plan.
        /// </summary>
        bool flagIsOkPressed = false;

        public bool FlagIsOkPressed {
            get { return flagIsOkPressed; }
            set { flagIsOkPressed = value; }
        }

        public ImageEditor() {
            // InitializeComponent must run first, because the storyboard lookups and the editor
            // reference below need the XAML elements to exist.
            this.InitializeComponent();

            this.FadeIn = (Storyboard)LayoutRoot.Resources["FadeIn"];
            this.FadeOut = (Storyboard)LayoutRoot.Resources["FadeOut"];

            // The editor's tool settings panels are shown in the separate settingsContainer
            // element rather than inside the editor itself.
            this.imageEditor.ToolSettingsContainer = this.settingsContainer;
        }

        /// <summary>
        /// Runs once from Window_Loaded, so State must be assigned before the window is shown.
        /// Modes 1 and 6 use a 30-pixel top margin and a height of 700, while modes 2 to 5 use 60
        /// and 730. The extra 30 pixels of window height match the extra 30 of margin, which leaves
        /// room for the row of name fields.
        /// </summary>
        void CheckStateStatus() {
            if (State == 1) {
                // Reorders the button row so the buttons sit in columns 0 to 3. Mode 4 repeats
                // this, while mode 6 shifts them one column left because it hides FileOpen.
                Grid.SetColumn(FileOpen, 0);
                Grid.SetColumn(PasteFromClipboard, 1);
                Grid.SetColumn(Cancel, 2);
                Grid.SetColumn(CropImage, 3);

                tbProfileName.Visibility = System.Windows.Visibility.Hidden;
                txtProfileName.Visibility = System.Windows.Visibility.Hidden;
                tbSavedFileName.Visibility = System.Windows.Visibility.Hidden;
                txtSavedFileName.Visibility = System.Windows.Visibility.Hidden;
                txtPlanName.Visibility = System.Windows.Visibility.Hidden;
                tbPlanName.Visibility = System.Windows.Visibility.Hidden;
                txtCustomSpecies.Visibility = System.Windows.Visibility.Hidden;
                tbCustomSpecies.Visibility = System.Windows.Visibility.Hidden;
                this.RadComboBoxCategory.Visibility = System.Windows.Visibility.Hidden; ;
                this.tbCategory.Visibility = System.Windows.Visibility.Hidden;

                this.Save.Visibility = System.Windows.Visibility.Hidden;

                // Modes 1, 4 and 5 start from the bundled default picture, while modes 2, 3 and 6
                // load ImageTempPath instead.
                BindDefaultImage();

                this.ImageEditorGrid.Margin = new Thickness(0, 30, 0, 59);
                this.Height = 700;
            }

            //Open Profile 
            if (State == 2) {
                txtPlanName.Visibility = System.Windows.Visibility.Hidden;
                tbPlanName.Visibility = System.Windows.Visibility.Hidden;
                txtCustomSpecies.Visibility = System.Windows.Visibility.Hidden;
                tbCustomSpecies.Visibility = System.Windows.Visibility.Hidden;
                // Hidden still reserves layout space, so the widths are also set to zero to let
                // the visible fields close the gap.
                txtPlanName.Width = 0;
                tbPlanName.Width = 0;
                txtCustomSpecies.Width = 0;
                tbCustomSpecies.Width = 0;
                // The saved-file-name field stays visible only when a profile is open, because
                // GetFileNameOnOpen has a name to show then.
                if (!g.flagIsOpenProfile) {
                    tbSavedFileName.Visibility = System.Windows.Visibility.Hidden;
                    txtSavedFileName.Visibility = System.Windows.Visibility.Hidden;
                }

                // GetProfileName changes the text only when a profile is open, so for a new
                // profile the box keeps its XAML text.
                GetProfileName();
                GetFileNameOnOpen();

                this.FileOpen.Visibility = System.Windows.Visibility.Hidden;
                this.BindCategory();
                this.BindOtherImage(ImageTempPath);
                this.ImageEditorGrid.Margin = new Thickness(0, 60, 0, 59);
                this.Height = 730;
            }

            //Open Plan
            if (State == 3) {
                txtProfileName.Visibility = System.Windows.Visibility.Hidden;
                tbProfileName.Visibility = System.Windows.Visibility.Hidden;
                txtCustomSpecies.Visibility = System.Windows.Visibility.Hidden;
                tbCustomSpecies.Visibility = System.Windows.Visibility.Hidden;
                txtProfileName.Width = 0;
                tbProfileName.Width = 0;
                txtCustomSpecies.Width = 0;
                tbCustomSpecies.Width = 0;
                // Same rule as mode 2, keyed on the open-plan flag instead.
                if (!g.flagIsOpenPlan) {
                    tbSavedFileName.Visibility = System.Windows.Visibility.Hidden;
                    txtSavedFileName.Visibility = System.Windows.Visibility.Hidden;
                }

                // Unlike GetProfileName, GetPlanName always writes the box, falling back to
                // FileDescription when no plan is open.
                GetPlanName();
                GetFileNameOnOpen();

                this.FileOpen.Visibility = System.Windows.Visibility.Hidden;

                this.BindCategory();
                this.BindOtherImage(ImageTempPath);
                this.ImageEditorGrid.Margin = new Thickness(0, 60, 0, 59);
                this.Height = 730;
            }

            //Export Species As
            if (State == 4) {
                Grid.SetColumn(FileOpen, 0);
                Grid.SetColumn(PasteFromClipboard, 1);
                Grid.SetColumn(Cancel, 2);
                Grid.SetColumn(CropImage, 3);

                tbProfileName.Visibility = System.Windows.Visibility.Hidden;
                txtProfileName.Visibility = System.Windows.Visibility.Hidden;
                tbSavedFileName.Visibility = System.Windows.Visibility.Hidden;
                txtSavedFileName.Visibility = System.Windows.Visibility.Hidden;
                txtPlanName.Visibility = System.Windows.Visibility.Hidden;
                tbPlanName.Visibility = System.Windows.Visibility.Hidden;
                this.RadComboBoxCategory.Visibility = System.Windows.Visibility.Hidden; ;
                this.tbCategory.Visibility = System.Windows.Visibility.Hidden;

                this.Save.Visibility = System.Windows.Visibility.Hidden;

                // Mode 4 collapses the saved-file-name field as well, while mode 5 only hides it.
                // The custom species box is left visible in both modes because SaveImage builds
                // the file name from it.
                txtProfileName.Width = 0;
                tbProfileName.Width = 0;
                this.RadComboBoxCategory.Width = 0;
                this.tbCategory.Width = 0;
                tbPlanName.Width = 0;
                txtPlanName.Width = 0;
                tbSavedFileName.Width = 0;
                txtSavedFileName.Width = 0;

                BindDefaultImage();

                this.ImageEditorGrid.Margin = new Thickness(0, 60, 0, 59);
                this.Height = 730;
            }

            //Export Species
            if (State == 5) {
                tbProfileName.Visibility = System.Windows.Visibility.Hidden;
                txtProfileName.Visibility = System.Windows.Visibility.Hidden;
                txtPlanName.Visibility = System.Windows.Visibility.Hidden;
                tbPlanName.Visibility = System.Windows.Visibility.Hidden;
                tbSavedFileName.Visibility = System.Windows.Visibility.Hidden;
                txtSavedFileName.Visibility = System.Windows.Visibility.Hidden;
                this.RadComboBoxCategory.Visibility = System.Windows.Visibility.Hidden; ;
                this.tbCategory.Visibility = System.Windows.Visibility.Hidden;

                this.Save.Visibility = System.Windows.Visibility.Hidden;

                txtProfileName.Width = 0;
                tbProfileName.Width = 0;
                this.RadComboBoxCategory.Width = 0;
                this.tbCategory.Width = 0;
                tbPlanName.Width = 0;
                txtPlanName.Width = 0;

                BindDefaultImage();

                this.ImageEditorGrid.Margin = new Thickness(0, 60, 0, 59);
                this.Height = 730;
            }

            //Export Custom Spceies
            if (State == 6) {
                Grid.SetColumn(PasteFromClipboard, 0);
                Grid.SetColumn(Cancel, 1);
                Grid.SetColumn(CropImage, 2);

                txtCustomSpecies.Visibility = System.Windows.Visibility.Hidden;
                tbCustomSpecies.Visibility = System.Windows.Visibility.Hidden;
                tbProfileName.Visibility = System.Windows.Visibility.Hidden;
                txtProfileName.Visibility = System.Windows.Visibility.Hidden;
                tbSavedFileName.Visibility = System.Windows.Visibility.Hidden;
                txtSavedFileName.Visibility = System.Windows.Visibility.Hidden;
                txtPlanName.Visibility = System.Windows.Visibility.Hidden;
                tbPlanName.Visibility = System.Windows.Visibility.Hidden;
                this.RadComboBoxCategory.Visibility = System.Windows.Visibility.Hidden; ;
                this.tbCategory.Visibility = System.Windows.Visibility.Hidden;
                this.FileOpen.Visibility = System.Windows.Visibility.Hidden;

                this.Save.Visibility = System.Windows.Visibility.Hidden;

                txtProfileName.Width = 0;
                tbProfileName.Width = 0;
                this.RadComboBoxCategory.Width = 0;
                this.tbCategory.Width = 0;
                tbPlanName.Width = 0;
                txtPlanName.Width = 0;

                // The species box is hidden here, so SaveImage mode 6 names the file with a GUID
                // and does not read the box.
                BindOtherImage(ImageTempPath);

                this.ImageEditorGrid.Margin = new Thickness(0, 30, 0, 59);
                this.Height = 700;
            }
        }

        void GetProfileName() {
            if (g.flagIsOpenProfile) {
                // A null description becomes an empty string, so the text box and profileName
                // never receive null from this method.
                string Description = "";
                if (g.OpenProfileDescription != null) {
                    Description = g.OpenProfileDescription;
                }
                txtProfileName.Text = Description;
                profileName = Description;
            }
        }

        /// <summary>
        /// The open-profile flag is checked before the open-plan flag. If neither is set, the field
        /// is cleared to an empty string.
        /// </summary>
        void GetFileNameOnOpen() {
            string fileName = "";
            if (g.flagIsOpenProfile) {
                fileName = g.OpenProfileFileName;
            } else if (g.flagIsOpenPlan) {
                fileName = g.OpenPlanFileName;
            }
            txtSavedFileName.Text = fileName;
        }

        void GetPlanName() {
            string Description = "";
            if (!g.flagIsOpenPlan) {
                if (g.FileDescription != null) {
                    Description = g.FileDescription;
                }
            } else {
                // An open plan without its own description falls back to FileDescription.
                if (string.IsNullOrEmpty(g.OpenPlanDescription)) {
                    Description = g.FileDescription;
                } else {
                    Description = g.OpenPlanDescription;
                }
            }

            txtPlanName.Text = Description;
            planName = Description;
        }

        void BindCategory() {
            // The combo box is refilled on every call, and the selection is restored only when the
            // open item's category is non-zero.
            List<DataAccess.Entity.Category> categories = ixrano.Common.Helper.GetAllCategories();
            this.RadComboBoxCategory.ItemsSource = categories;

            // The CurrentButtonClicked text chooses whether the profile or the plan category is
            // preselected. Any other text leaves nothing selected.
            if (Common.g.CurrentButtonClicked == "Profile") {
                if (Common.g.OpenProfileCategory != 0) {
                    RadComboBoxCategory.SelectedValue = Common.g.OpenProfileCategory;
                }
            }

            if (Common.g.CurrentButtonClicked == "Plan") {
                if (Common.g.OpenPlanCategory != 0) {
                    RadComboBoxCategory.SelectedValue = Common.g.OpenPlanCategory;
                }
            }
        }

        void Grid_MouseEnter(object sender, MouseEventArgs e) {
            // Stopping the opposite storyboard first keeps the two fades from running together
            // when the pointer moves quickly across the grid edge.
            this.FadeOut.Stop();
            this.FadeIn.Begin();
        }

        void Grid_MouseLeave(object sender, MouseEventArgs e) {
            this.FadeIn.Stop();
            this.FadeOut.Begin();
        }

        void CopyImageClicked(object sender, RoutedEventArgs e) {
            // The edited bitmap goes to the clipboard, and the window closes without setting
            // FlagSaveImage, so no file is written unless the flag was already true.
            Clipboard.SetImage(this.imageEditor.Image.Bitmap);
            this.Close();
        }

        private void PasteFromClipboard_Click(object sender, RoutedEventArgs e) {
            // When the clipboard holds no image, the click does nothing and the current image
            // stays.
            if (Clipboard.ContainsImage()) {
                // The clipboard image is wrapped in a WriteableBitmap before the RadBitmap is
                // made, the same wrapping the load methods use.
                System.Windows.Media.Imaging.WriteableBitmap bitmap = new System.Windows.Media.Imaging.WriteableBitmap(Clipboard.GetImage());
                RadBitmap radBitmap = new RadBitmap(bitmap);

                this.imageEditor.Image = radBitmap;
            }
        }

        void BindDefaultImage() {
            try {
                BitmapImage bitmap = new BitmapImage();

                // The picture is looked up in an Images folder beside the entry executable, not
                // relative to the working directory.
                string exeFilepath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

                bitmap.BeginInit();
                bitmap.UriSource = new Uri(exeFilepath + "\\Images\\HopiBowl.png", UriKind.RelativeOrAbsolute);
                bitmap.EndInit();

                WriteableBitmap writeableBitmap = new WriteableBitmap(bitmap);
                RadBitmap radBitmap = new RadBitmap(writeableBitmap);

                imageEditor.Image = radBitmap;
            } catch { }
        }


        void BindOtherImage(string filePath) {
            try {
                BitmapImage bitmap = new BitmapImage();

                bitmap.BeginInit();
                // RelativeOrAbsolute lets the same method take a full path from the file dialog or
                // a relative one passed in through ImageTempPath.
                bitmap.UriSource = new Uri(filePath, UriKind.RelativeOrAbsolute);
                bitmap.EndInit();

                WriteableBitmap writeableBitmap = new WriteableBitmap(bitmap);
                RadBitmap radBitmap = new RadBitmap(writeableBitmap);

                imageEditor.Image = radBitmap;
            } catch { }
        }

        void Window_Closing(object sender , CancelEventArgs e) {
            // Every way of closing the window arrives here, so the flag is what separates a
            // confirmed save from a cancel or a copy.
            if (FlagSaveImage) {
                SaveImage();
            }
        }

        void SaveImage() {
            // States 1, 4, 5 and 6 hide the Save button; there the Crop button confirms through
            // Save_Click.
            if (state == 1) {
                Clipboard.SetImage(imageEditor.Image.Bitmap);
            }

            //Profile
            if (state == 2) {
                ProfileName = txtProfileName.Text.Trim();
                if (RadComboBoxCategory.SelectedValue != null) {
                    CategoryId = Convert.ToInt32(RadComboBoxCategory.SelectedValue);
                } else {
                    categoryId = 0;
                }

                // A new GUID file name is made on every save, so each save writes a new file
                // rather than replacing an earlier one.
                string pictureFilePath = "\\Images\\Profile\\" + Guid.NewGuid().ToString() + ".jpg";
                string imagePath = DataAccess.Context.GetLocationPath.LocationPath + pictureFilePath; 
                // Only the relative part is kept, without the LocationPath prefix that was used
                // for writing.
                imageTempPath = pictureFilePath;

                SaveImageToFile(imagePath, imageEditor.Image.Bitmap);
            }

            //Plan
            if (state == 3) {
                PlanName = txtPlanName.Text.Trim();
                if (RadComboBoxCategory.SelectedValue != null) {
                    CategoryId = Convert.ToInt32(RadComboBoxCategory.SelectedValue);
                } else {
                    categoryId = 0;
                }
                string pictureFilePath = "\\Images\\Plan\\" + Guid.NewGuid().ToString() + ".jpg";
                string imagePath = DataAccess.Context.GetLocationPath.LocationPath + pictureFilePath; 
                imageTempPath = pictureFilePath;                
                
                SaveImageToFile(imagePath, imageEditor.Image.Bitmap);
            }

            //Species
            if (state == 4) {
                CustomSpecies = txtCustomSpecies.Text.Trim();

                string pictureFilePath;
                // A trimmed name such as Oak gives \Species\Oak.jpg under the document folder, and
                // saving that name again replaces the file. An empty name gets a GUID file name
                // instead.
                if (!String.IsNullOrEmpty(CustomSpecies)) {
                    pictureFilePath = "\\Species\\" + CustomSpecies + ".jpg";
                } else {
                    pictureFilePath = "\\Species\\" + Guid.NewGuid().ToString() + ".jpg";
                }

                string imagePath = DataAccess.Context.GetDocumentFolderPath.LocationPath + pictureFilePath;
                // Unlike modes 2, 3 and 6, the full path is stored here.
                imageTempPath = imagePath;

                SaveImageToFile(imagePath, imageEditor.Image.Bitmap);
            }

            //Custom Species
            if (state == 5) {
                CustomSpecies = txtCustomSpecies.Text.Trim();

                string pictureFilePath;
                // Works like mode 4, but the file name gets a Custom- prefix, so Oak becomes
                // \Species\Custom-Oak.jpg.
                if (!String.IsNullOrEmpty(CustomSpecies)) {
                    pictureFilePath = "\\Species\\Custom-" + CustomSpecies + ".jpg";
                } else {
                    pictureFilePath = "\\Species\\Custom-" + Guid.NewGuid().ToString() + ".jpg";
                }

                string imagePath = DataAccess.Context.GetDocumentFolderPath.LocationPath + pictureFilePath;
                imageTempPath = imagePath;

                SaveImageToFile(imagePath, imageEditor.Image.Bitmap);
            }

            //Export Custom Spceies
            if (state == 6) {
                string pictureFilePath = "\\Images\\TempProfile\\" + Guid.NewGuid().ToString() + ".jpg";
                string imagePath = DataAccess.Context.GetLocationPath.LocationPath + pictureFilePath; 
                imageTempPath = pictureFilePath;

                SaveImageToFile(imagePath, imageEditor.Image.Bitmap);
            }
        }

        void SaveImageToFile(string filename, System.Windows.Media.Imaging.BitmapSource image) {
            // An empty name skips the write. FileMode.Create replaces any file that already exists
            // at the path.
            if (filename != string.Empty) {
                using (FileStream fileStream = new FileStream(filename, System.IO.FileMode.Create)) {
                    JpegBitmapEncoder bitmapEncoder = new JpegBitmapEncoder();
                    // The bitmap is encoded as a single JPEG frame, whatever format the image was
                    // loaded from.
                    bitmapEncoder.Frames.Add(BitmapFrame.Create(image));
                    bitmapEncoder.Save(fileStream);
                }
            }
        }

        void Window_Loaded(object sender, RoutedEventArgs e) {
            this.CheckStateStatus();
        }


        private void Save_Click(object sender, RoutedEventArgs e) {
            // In states 4 and 5 the species name becomes the file name, so a name with a character
            // that no file name may hold keeps the window open.
            if ((state == 4 || state == 5) && txtCustomSpecies.Text.Trim().IndexOfAny(Path.GetInvalidFileNameChars()) >= 0) {
                MessageBox.Show("A species name cannot contain any of these characters: \\ / : * ? \" < > |", "Save Species");
                return;
            }

            // The overwrite question only records the answer in flagIsOkPressed. Whether the user
            // answers Yes or No, execution carries on to set FlagSaveImage, and the image file is
            // written on close.
            if (g.flagIsOpenProfile && Common.g.CurrentButtonClicked == "Profile") {
                MessageBoxResult result = MessageBox.Show("Do you want to overwrite this profile?", "Save Profile", MessageBoxButton.YesNo);
                if (result == MessageBoxResult.Yes) {
                    flagIsOkPressed = true;
                }
            }

            // Same as the profile branch, keyed on the open-plan flag and the Plan button text.
            if (g.flagIsOpenPlan && Common.g.CurrentButtonClicked == "Plan") {
                MessageBoxResult result = MessageBox.Show("Do you want to overwrite this plan?", "Save Plan", MessageBoxButton.YesNo);
                if (result == MessageBoxResult.Yes) {
                    flagIsOkPressed = true;
                }
            }

            // Setting the flag before Close matters, because Close raises Window_Closing, which
            // checks the flag to decide on saving.
            this.FlagSaveImage = true;
            this.Close();
        }

        private void Close_Click(object sender, RoutedEventArgs e) {
            // FlagSaveImage is left as it is, so a cancel writes nothing unless the flag was
            // already true.
            this.Close();
        }


        private void FileOpen_Click(object sender, RoutedEventArgs e) {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.DefaultExt = ".png";
            // The GIF and TIFF types have their own entries but are missing from the All Graphics
            // Types entry.
            dlg.Filter = "All Graphics Types|*.bmp;*.jpg;*.jpeg;*.png|" +
                            "BMP|*.bmp|GIF|*.gif|JPG|*.jpg;*.jpeg|PNG|*.png|" +
                            "TIFF|*.tif;*.tiff;";

            Nullable<bool> result = dlg.ShowDialog();
            // ShowDialog returns a nullable bool, and only an explicit true continues. Cancelling
            // or closing the dialog leaves the image and the species box unchanged.
            if (result == true) {
                BindOtherImage(dlg.FileName);
                // The species box receives the file name without its extension, so C:\pics\Oak.png
                // gives Oak. SaveImage then uses that name in modes 4 and 5.
                txtCustomSpecies.Text = Path.GetFileNameWithoutExtension(dlg.FileName);
            }
        }
    }
}
