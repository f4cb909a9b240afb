// Stand-in for Telerik UI for WPF's RadImageEditor, RadBitmap, IToolSettingsContainer and ITool, written from the program's calls.
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls.ImageEditor;
using Telerik.Windows.Imaging.Tools;
using Telerik.Windows.Media.Imaging;

namespace Telerik.Windows.Controls
{
    // Shows its Image fitted to the space it has.
    public class RadImageEditor : Border
    {
        private readonly System.Windows.Controls.Image view = new System.Windows.Controls.Image { Stretch = Stretch.Uniform };
        private RadBitmap image;

        public RadImageEditor()
        {
            Child = view;
        }

        public RadBitmap Image
        {
            get { return image; }
            set
            {
                image = value;
                view.Source = value == null ? null : value.Bitmap;
            }
        }

        // Where a tool's settings would be shown; the stand-in has no tools, so it is only kept.
        public IToolSettingsContainer ToolSettingsContainer { get; set; }
    }
}

namespace Telerik.Windows.Controls.ImageEditor
{
    public interface IToolSettingsContainer
    {
        void Show(ITool tool, Action applyCallback, Action cancelCallback);

        void Hide();
    }
}

namespace Telerik.Windows.Imaging.Tools
{
    public interface ITool
    {
    }
}

namespace Telerik.Windows.Media.Imaging
{
    public class RadBitmap
    {
        public RadBitmap(WriteableBitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public WriteableBitmap Bitmap { get; private set; }
    }
}
