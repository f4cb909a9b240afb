#region Using Directives

using ixrano.Common;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls;
using DataAccess;
using DataAccess.Context;
using ixrano.Forms;
using System.IO;

#endregion

namespace ixrano.UserControls
{
    /// <summary>
    /// Interaction logic for ViewSpecies.xaml
    /// </summary>
    public partial class ViewSpecies : UserControl
    {


        #region Constructor

        /// <summary>
        /// Default Constructor
        /// </summary>
        public ViewSpecies()
        {
            // BindSpecies needs ListSpecies, which InitializeComponent creates.
            InitializeComponent();
            BindSpecies();
        }

        #endregion

        #region Implementation
        /// <summary>
        /// Binds file names in the species directory to the list.
        /// </summary>
        private void BindSpecies()
        {
            this.ListSpecies.ItemsSource = GetImagesPath();
        }

        /// <summary>
        /// To get the path of the images of the species.
        /// </summary>
        public Dictionary<string, string> GetImagesPath()
        {
            // Species are read via GetDocumentFolderPath, not GetLocationPath as the palette files
            // are. GetFiles throws if the folder does not exist.
            string Folderpath = GetDocumentFolderPath.LocationPath + "\\Species\\";
            System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(Folderpath);
            System.IO.FileInfo[] Files = di.GetFiles();
            Dictionary<string, string> listFiles = new Dictionary<string, string>();
            for (int i = 0; i < Files.Length; i++)
            {
                // Keys are names without extension. When "oak.png" and "oak.jpg" share a folder,
                // the second is listed under its full file name. Values are full paths, used as
                // the image source and the Delete tag.
                if (!listFiles.TryAdd(System.IO.Path.GetFileNameWithoutExtension(Files[i].Name), Folderpath + Files[i].Name))
                    listFiles[Files[i].Name] = Folderpath + Files[i].Name;
            }
            return listFiles;
        }
        #endregion

        #region Events
        /// <summary>
        /// Handles the Click event of the RadOpenSpecies control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void RadOpenSpecies_Click(object sender, RoutedEventArgs e)
        {
            ImageEditor ObjEditor = new ImageEditor();
            ObjEditor.State = 4;
            // ShowDialog blocks until the editor closes, so the rebind picks up any file it added.
            ObjEditor.ShowDialog();
            BindSpecies();
        }
        /// <summary>
        /// Handles the Click event of the btnDelete control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            string messageboxText = "Are you sure you want to delete this file?";
            string caption = "Delete Specie";

            MessageBoxButton button = MessageBoxButton.YesNo;

            MessageBoxResult result = MessageBox.Show(messageboxText, caption, button);

            if (result == MessageBoxResult.Yes)
            {

                Telerik.Windows.Controls.RadButton radButton = (Telerik.Windows.Controls.RadButton)sender;
                // Tag is the full path. The file is only queued for deletion, not removed, and the
                // list is not rebound.
                if (!string.IsNullOrEmpty(radButton.Tag.ToString()))
                {
                    string fileName = radButton.Tag.ToString();
                    if (File.Exists(fileName))
                    {
                        UpdateListForFilesDelete(fileName);
                    }

                }
                // This is shown on every Yes, whether or not the path was queued.
                MessageBox.Show("Successfully deleted the specie, it will be removed from list once application is started again!", "Delete Specie", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        /// <summary>
        /// To update text file which will be used in updater to delete files as some files were not possible to delete while app was running
        /// </summary>
        /// <param name="fileName"></param>
        private void UpdateListForFilesDelete(string fileName)
        {
            // Each call appends one path per line. AppendAllText creates the file when absent, but
            // not its folder.
            string filePath = GetLocationPath.LocationPath + "/images/DeleteProcess.txt";
            string text = fileName + System.Environment.NewLine;
            File.AppendAllText(filePath, text);

        }
        #endregion
    }
}
