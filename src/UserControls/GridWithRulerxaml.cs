namespace ixrano.UserControls
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Documents;

	/// <summary>
	/// Interaction logic for GridWithRulerxaml.xaml
	/// </summary>
	public partial class GridWithRulerxaml: UserControl
	{
		public GridWithRulerxaml()
		{
			InitializeComponent();
			Loaded += GridWithRulerxaml_Loaded;
		}

		/// <summary>
		/// The adorner layer is looked up on Loaded, since it is found only once the control is in
		/// the visual tree.
		/// </summary>
		void GridWithRulerxaml_Loaded(object sender, RoutedEventArgs e)
		{
			var layer = AdornerLayer.GetAdornerLayer(this);
			var adorner = new RulerAdorner(this);
			layer.Add(adorner);
		}

		/// <summary>
		/// This removes every adorner on this control, not just rulers, then adds a fresh
		/// RulerAdorner.
		/// </summary>
		public void RefreshAdorner()
		{
			var layer = AdornerLayer.GetAdornerLayer(this);
			if (layer != null)
			{
				var adorners = layer.GetAdorners(this);
				if (adorners != null)
				{
					foreach (var item in adorners)
					{
						layer.Remove(item);
					}
				}
			}
			layer = AdornerLayer.GetAdornerLayer(this);
			var adorner = new RulerAdorner(this);
			// Off the visual tree there is no layer; Loaded adds the ruler once it is back.
			if (layer != null)
			{
				layer.Add(adorner);
			}
		}
	}
}
