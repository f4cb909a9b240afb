// Stand-in for Telerik UI for WPF's GridViewColumn, GridViewDataColumn and GridViewImageColumn, written from the program's calls.
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Telerik.Windows.Controls
{
    // A column whose cells show CellTemplate.
    public class GridViewColumn : DataGridTemplateColumn
    {
        public bool IsVisible
        {
            get { return Visibility == Visibility.Visible; }
            set { Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }
    }

    // A column whose cells show CellTemplate, or else the DataMemberBinding value as text.
    public class GridViewDataColumn : GridViewColumn
    {
        public Binding DataMemberBinding { get; set; }

        public string DataFormatString { get; set; }

        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            if (CellTemplate != null || DataMemberBinding == null)
            {
                return base.GenerateElement(cell, dataItem);
            }
            TextBlock text = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
            // Only DataMemberBinding's Path is copied, so its Converter and other settings are
            // dropped here. Telerik's GridViewDataColumn applies the whole binding.
            Binding binding = new Binding { Path = DataMemberBinding.Path, Mode = BindingMode.OneWay };
            if (!string.IsNullOrEmpty(DataFormatString))
            {
                binding.StringFormat = DataFormatString;
            }
            text.SetBinding(TextBlock.TextProperty, binding);
            return text;
        }

        /// <summary>
        /// Without CellEditingTemplate, editing a cell here shows the same read-only TextBlock.
        /// Telerik's data column gives a text editor.
        /// </summary>
        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            return CellEditingTemplate == null ? GenerateElement(cell, dataItem) : base.GenerateEditingElement(cell, dataItem);
        }
    }

    // Shows the picture at the path DataMemberBinding gives, read whole so the file is not kept open.
    public class GridViewImageColumn : GridViewDataColumn
    {
        public double ImageWidth { get; set; } = double.NaN;

        public double ImageHeight { get; set; } = double.NaN;

        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            Image image = new Image { Width = ImageWidth, Height = ImageHeight };
            if (DataMemberBinding != null)
            {
                image.SetBinding(Image.SourceProperty, new Binding { Path = DataMemberBinding.Path, Mode = BindingMode.OneWay, Converter = new PictureLoader() });
            }
            return image;
        }

        private sealed class PictureLoader : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                string path = value as string;
                if (string.IsNullOrEmpty(path) || !File.Exists(path))
                {
                    return null;
                }
                BitmapImage picture = new BitmapImage();
                using (FileStream stream = File.OpenRead(path))
                {
                    picture.BeginInit();
                    picture.CacheOption = BitmapCacheOption.OnLoad;
                    picture.StreamSource = stream;
                    picture.EndInit();
                }
                picture.Freeze();
                return picture;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }
}
