/*
 * Supplies a Telerik-based view with its docking panes and with image lists built from the Species
 * folder under the document location. ComboItem pairs a display name with an image path, and Item
 * carries a palette's id, name and ten species image paths. ViewModel builds each list on the
 * first read of its property, keeps it in a field and returns that instance afterwards. The
 * palette lists draw on the shared g.Palettes, which ViewPaletteItems reloads from Helper, so
 * PaletteItems needs g.Palettes and g.DefPalette already set when it is first read.
 */
using DataAccess.Entity;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Telerik.Windows.Controls;
using System.ComponentModel;
using ixrano.Common;
using DataAccess.Context;
using System.Windows;
using System.IO;
using System.Xaml;

namespace ixrano
{
    public class ComboItem
    {
        public string Name { get; set; }
        public string Image { get; set; }
        public ComboItem(string name, string image)
        {
            this.Name = name;
            this.Image = image;
        }

    }
    /// <summary>
    /// Holds one palette for display. Image1 through Image10 receive the full paths built from
    /// Specie0 through Specie9, so their numbering is one higher than the slot numbering.
    /// </summary>
    public class Item
    {
        public int PaletteId { get; set; }
        public string Name { get; set; }
        public string Image1 { get; set; }
        public string Image2 { get; set; }
        public string Image3 { get; set; }
        public string Image4 { get; set; }
        public string Image5 { get; set; }
        public string Image6 { get; set; }
        public string Image7 { get; set; }
        public string Image8 { get; set; }
        public string Image9 { get; set; }
        public string Image10 { get; set; }
        public Item(int paletteId, string name, string img1, string img2, string img3, string img4, string img5, string img6, string img7, string img8, string img9, string img10)
        {
            this.PaletteId = paletteId;
            this.Name = name;
            this.Image1 = img1;
            this.Image2 = img2;
            this.Image3 = img3;
            this.Image4 = img4;
            this.Image5 = img5;
            this.Image6 = img6;
            this.Image7 = img7;
            this.Image8 = img8;
            this.Image9 = img9;
            this.Image10 = img10;
        }

    }
    public class ViewModel : ViewModelBase
    {
        private ObservableCollection<RadPane> panes;
        private ObservableCollection<ComboItem> _comboitems;
        private List<Category> _categoryitems;
        private ObservableCollection<ComboItem> _comboPaletteitems;
        private ObservableCollection<Item> _Paletteitems;
        /// <summary>
        /// Built on first read; later reads return the same collection unless GetImagesPath is
        /// called again, so files added to the folder afterwards do not appear.
        /// </summary>
        public ObservableCollection<ComboItem> Items
        {
            get
            {
                if (_comboitems == null)
                {
                    GetImagesPath();
                }
                return _comboitems;

            }
        }
        public List<Category> CategoryItems
        {
            get
            {
                if (_categoryitems == null)
                {
                    GetCategories();
                }
                return _categoryitems;
            }
        }
        /// <summary>
        /// Holds the ten species of the default palette, read from g.Palettes at index
        /// g.DefPalette, which must be a valid index into an already loaded list.
        /// </summary>
        public ObservableCollection<ComboItem> PaletteItems
        {
            get
            {
                if (_comboPaletteitems == null)
                {
                    GetPalette();
                }
                return _comboPaletteitems;

            }
        }
        /// <summary>
        /// The first read also replaces the shared g.Palettes with a fresh load from
        /// Helper.GetAllPalettes.
        /// </summary>
        public ObservableCollection<Item> ViewPaletteItems
        {
            get
            {
                if (_Paletteitems == null)
                {
                    GetViewPalette();
                }
                return _Paletteitems;

            }
        }
        public void GetCategories()
        {
            List<Category> categories = ixrano.Common.Helper.GetAllCategories();
            _categoryitems = categories;
        }
        public void GetImagesPath()
        {
            FileInfo[] files;
            // The path ends in a backslash so file names can be appended directly to form full
            // paths.
            string path = GetDocumentFolderPath.LocationPath + @"\Species\";
            DirectoryInfo info = new DirectoryInfo(path);
            // GetFiles throws if the folder is missing, and it guarantees no order, so the list
            // order is whatever the file system returns.
            files = info.GetFiles();
            _comboitems = new ObservableCollection<ComboItem>();

            for (int i = 0; i < files.Length; i++)
            {
                // Name is the file name without its extension and Image is the full path, so
                // Oak.png becomes Name Oak with Image set to the folder path plus Oak.png.
                _comboitems.Add(new ComboItem(Path.GetFileNameWithoutExtension(files[i].Name), path + files[i].Name));
            }
        }
        public void GetPalette()
        {

            string path = GetDocumentFolderPath.LocationPath + @"\Species\";
            DirectoryInfo info = new DirectoryInfo(path);
            FileInfo[] file = info.GetFiles();
            _comboPaletteitems = new ObservableCollection<ComboItem>();
           
            // Each species slot yields one entry, so the list has ten items in slot order, Specie0
            // to Specie9.
            _comboPaletteitems.Add(new ComboItem(Path.GetFileNameWithoutExtension(g.Palettes[g.DefPalette].Specie0), path + g.Palettes[g.DefPalette].Specie0));
            _comboPaletteitems.Add(new ComboItem(Path.GetFileNameWithoutExtension(g.Palettes[g.DefPalette].Specie1), path + g.Palettes[g.DefPalette].Specie1));
            _comboPaletteitems.Add(new ComboItem(Path.GetFileNameWithoutExtension(g.Palettes[g.DefPalette].Specie2), path + g.Palettes[g.DefPalette].Specie2));
            _comboPaletteitems.Add(new ComboItem(Path.GetFileNameWithoutExtension(g.Palettes[g.DefPalette].Specie3), path + g.Palettes[g.DefPalette].Specie3));
            _comboPaletteitems.Add(new ComboItem(Path.GetFileNameWithoutExtension(g.Palettes[g.DefPalette].Specie4), path + g.Palettes[g.DefPalette].Specie4));

            _comboPaletteitems.Add(new ComboItem(Path.GetFileNameWithoutExtension(g.Palettes[g.DefPalette].Specie5), path + g.Palettes[g.DefPalette].Specie5));
            _comboPaletteitems.Add(new ComboItem(Path.GetFileNameWithoutExtension(g.Palettes[g.DefPalette].Specie6), path + g.Palettes[g.DefPalette].Specie6));
            _comboPaletteitems.Add(new ComboItem(Path.GetFileNameWithoutExtension(g.Palettes[g.DefPalette].Specie7), path + g.Palettes[g.DefPalette].Specie7));
            _comboPaletteitems.Add(new ComboItem(Path.GetFileNameWithoutExtension(g.Palettes[g.DefPalette].Specie8), path + g.Palettes[g.DefPalette].Specie8));
            _comboPaletteitems.Add(new ComboItem(Path.GetFileNameWithoutExtension(g.Palettes[g.DefPalette].Specie9), path + g.Palettes[g.DefPalette].Specie9));
        }

        public void GetViewPalette()
        {
            string path = GetDocumentFolderPath.LocationPath + @"\Species\";
            DirectoryInfo info = new DirectoryInfo(path);
            FileInfo[] file = info.GetFiles();
            _Paletteitems = new ObservableCollection<Item>();
            // g.Palettes is reassigned here, so anything that reads it afterwards, GetPalette
            // included, sees this fresh load.
            g.Palettes = Helper.GetAllPalettes();

            foreach (Palette palette in g.Palettes)
            {
                // Adds one Item per loaded palette, in list order, with each species file name
                // prefixed by the folder path.
                _Paletteitems.Add(new Item(palette.PaletteId, palette.Name, path + palette.Specie0, path + palette.Specie1, path + palette.Specie2, path + palette.Specie3, path + palette.Specie4, path + palette.Specie5, path + palette.Specie6, path + palette.Specie7, path + palette.Specie8, path + palette.Specie9));
            }
        }
        /// <summary>
        /// Creates a fixed set of ten panes. Tag groups them as Left, Bottom or DocumentHost, and
        /// the DocumentHost entries use RadDocumentPane.
        /// </summary>
        public ViewModel()
        {
            // Assigning through the property rather than the field runs the setter, which raises
            // the change notification.
            this.Panes = new ObservableCollection<RadPane>
            {

                new RadPane { Header = "Profile View", Tag = "Left"},
                new RadPane { Header = "Cutaway View" ,Tag = "Left"},

                new RadPane { Header = "Bowl Settings", Tag = "Bottom" },
                new RadPane { Header = "Defaults", Tag = "Bottom" },

                new RadDocumentPane {Header = "Home", Tag = "DocumentHost" },
                new RadDocumentPane { Header = "Library", Tag = "DocumentHost" },

                new RadDocumentPane { Header = "Vessel View", Tag = "DocumentHost" },
                new RadDocumentPane { Header = "Storyboard", Tag = "DocumentHost" },
                new RadDocumentPane { Header = "Paint", Tag = "DocumentHost" },
                new RadDocumentPane { Header = "Summary View", Tag = "DocumentHost" }
            };

        }

        public ObservableCollection<RadPane> Panes
        {

            get
            {
                return this.panes;

            }

            set
            {

                // The notification fires only when a different collection instance is assigned;
                // changes inside the same collection are reported by ObservableCollection itself.
                if (this.panes != value)
                {

                    this.panes = value;
                    this.OnPropertyChanged(() => this.Panes);

                }

            }

        }

    }
}
