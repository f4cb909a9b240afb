/*
 * Shows a single image on a canvas inside an Ab2d ZoomPanel so it can be zoomed and panned. On
 * load the canvas starts empty. The open button asks for a picture file, and SetNewContent puts it
 * on the canvas, sizes the canvas to the picture and resets the zoom. The wheel handler zooms in
 * or out by the panel's factor. RenderImage is a separate static helper that draws any visual over
 * white into a bitmap.
 */
namespace ixrano.UserControls
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;
	using System.Windows.Media.Imaging;

	/// <summary>
	/// Interaction logic for CutawayFull.xaml
	/// </summary>
	public partial class CutawayFull: UserControl
	{
		public CutawayFull()
		{
			InitializeComponent();
			ZoomPanel1.PreviewMouseWheel += ZoomPanel1_PreviewMouseWheel;

			Loaded += CutawayFull_Loaded;
		}

		void CutawayFull_Loaded(object sender, RoutedEventArgs e)
		{
			// With no content yet, the canvas is sized from the panel height: a height of 500
			// gives a 350 by 470 area.
			SetNewContent(null, new Size(ZoomPanel1.ActualHeight * 0.7, ZoomPanel1.ActualHeight - 30));
		}

		/// <summary>
		/// Acts only in MouseWheel zoom mode: with a factor of 1.2 it zooms by 1.2 on wheel up and
		/// by about 0.83 on wheel down.
		/// </summary>
		void ZoomPanel1_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
		{
			if (this.ZoomPanel1.ZoomMode == Ab2d.Controls.ZoomPanel.ZoomModeType.MouseWheel)
			{
				double zoomFactor;

				if (e.Delta > 0) // Up
					zoomFactor = this.ZoomPanel1.MouseWheelZoomFactor;
				else // Down
					zoomFactor = 1 / this.ZoomPanel1.MouseWheelZoomFactor;

				if (this.ZoomPanel1.IsZoomPositionPreserved)
					this.ZoomPanel1.ZoomAtMousePosition(zoomFactor, e.GetPosition(this.ZoomPanel1));
				else
					this.ZoomPanel1.ZoomForFactor(zoomFactor);
			}
		}

		void SetNewContent(FrameworkElement newContent, Size newContentSize)
		{
			// Clearing first keeps at most one child on the canvas.
			PaintCanvas.Children.Clear();

			if (newContent != null)
				PaintCanvas.Children.Add(newContent);

			PaintCanvas.Width = newContentSize.Width;
			PaintCanvas.Height = newContentSize.Height;

			// set ZoomPanel ContentSize to display the whole screen
			ZoomPanel1.Refresh(); // this is needed to renew the ZoomPanel ContentSize
			ZoomPanel1.ResetNow();


		}

		string GetFileToOpen(string filter)
		{
			var dialog = new Microsoft.Win32.OpenFileDialog();
			dialog.Filter = filter;
			dialog.Multiselect = false;
			dialog.Title = "Select file to open";

			bool? dialogResult = dialog.ShowDialog();
			if (dialogResult == true)
				return dialog.FileName;

			// Cancelling or closing the dialog leaves the result false or null, so callers get
			// null.
			return null;
		}

		void OpenImageButton_Click(object sender, RoutedEventArgs e)
		{
			string fileName = GetFileToOpen("All Images|*.jpg;*.png;*.gif");
			if (!string.IsNullOrEmpty(fileName))
			{
				var imageSource = new BitmapImage(new Uri(fileName));

				var image = new Image();
				image.Source = imageSource;
				image.Width = imageSource.Width;
				image.Height = imageSource.Height;

				SetNewContent(image, new Size(image.Width, image.Height));
			}
		}

		public static BitmapSource RenderImage(Visual objectToRender, double width, double height)
		{
			var nonTransparentWhiteRect = new System.Windows.Shapes.Rectangle();
			nonTransparentWhiteRect.Width = width;
			nonTransparentWhiteRect.Height = height;
			nonTransparentWhiteRect.Fill = Brushes.White;
			// Arranging gives the rectangle a size so it can render without being in a visual
			// tree; painting it first makes transparent parts of the visual come out white in the
			// bitmap.
			nonTransparentWhiteRect.Arrange(new Rect(0, 0, width, height));

			var bmp = new RenderTargetBitmap(Convert.ToInt32(width),
											 Convert.ToInt32(height),
											 96, // WPF (Avalon) units are 96 dpi based
											 96,
											 PixelFormats.Pbgra32);

			// First render a white non-transparent rectangle
			bmp.Render(nonTransparentWhiteRect);

			// Then render the visual
			bmp.Render(objectToRender);

			return bmp;
		}
	}
}
