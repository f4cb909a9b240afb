/*
 * Draws a bowl cross-section as a stack of textured rectangles and fills in a summary panel.
 * DrawCutaway is the entry point: it resets the view, runs the BowlEngine steps, then calls
 * DrawRectangles and DoSummary in that order. DrawRectangles stacks one rectangle per row from the
 * bottom and adds up the built height in currentY. DoSummary reads that height along with the
 * totals, volume and feature-ring sizes. Rows and settings come from static members of g rather
 * than being passed in.
 */
using Context = DataAccess.Context;
namespace ixrano.UserControls
{
	using System;
	using System.Collections.Generic;
	using System.Reflection;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;
	using System.Windows.Media.Imaging;
	using System.Windows.Shapes;
	using DataAccess;


	/// <summary>
	/// Interaction logic for CutawayView.xaml
	/// </summary>
	public partial class CutawayView : UserControl
	{
		private ixrano.Common.g g;
		public Formulas formulas;
		double currentY;
		double useThickness;
		int useSpecies;

		public CutawayView()
		{
			string result = Assembly.GetEntryAssembly().GetName().Name;
			g = new ixrano.Common.g();
			formulas = new Formulas();
			InitializeComponent();
		}

		public void Reset()
		{
			if (ixrano.Common.g.Rows != null)
			{
				ixrano.Common.g.Rows.Clear();
			}
			ShapesOverlayCanvas.Children.Clear();
			ActualHgt.Text = "";
			MaxDiameter.Text = "";
			TotalSegments.Text = "";
			Volume.Text = "";
			FeatureHeight.Text = "";
			FeatureSel.Text = "";
			TotalRows.Text = "";
			// The feature panel is shown only for feature-ring bowls.
			FeaturePanel.Visibility = ixrano.Common.g.bowlType == ixrano.Common.g.BowlType.featurering ? Visibility.Visible : Visibility.Hidden;
		}

		private ImageBrush getSegImage(String species)
		{
			String folder = Context.GetDocumentFolderPath.LocationPath+ "\\Species\\";

			try
			{
				return new ImageBrush { ImageSource = new BitmapImage(new Uri(folder + species, UriKind.Absolute)) };
			}
			catch (Exception)
			{
				// If loading the species image throws, notfound.jpg from the same folder is used
				// instead.
				return new ImageBrush { ImageSource = new BitmapImage(new Uri(folder + "notfound.jpg", UriKind.Absolute)) };

			}

		}

		public void DrawRectangles()
		{
			foreach(Row row in ixrano.Common.g.Rows)
			{
				// A zero thickness, or a species index of zero or below, falls back to the
				// defaults.
				useThickness = Math.Abs(row.Thickness) > 0 ? row.Thickness : ixrano.Common.g.DefThickness;
				useSpecies = row.Species > 0 ? row.Species : ixrano.Common.g.DefSpecies;
				// Scales vessel units to pixels: with a border height of 400 and a vessel height
				// of 10 the ratio is 40, so a row from radius 2 to 3 that is 0.75 thick becomes 40
				// by 30, placed 80 from the left.
				double ratio = ShapesBorder.Height / ixrano.Common.g.VesselHeight;

				Rectangle r = new Rectangle
				{
					Width = (row.OutsideRadius - row.InsideRadius) * ratio,
					Height = useThickness * ratio,
					Fill = getSegImage(ixrano.Common.g.CurrentPalette[useSpecies]),
					StrokeThickness = 0.5,
					Stroke = Brushes.Black
				};
				ShapesOverlayCanvas.Children.Add(r);
				Canvas.SetBottom(r, currentY * ratio);
				Canvas.SetLeft(r, row.InsideRadius * ratio);
				// currentY is not reset here, so it must be set to 0 before drawing; DoSummary
				// later reports it as the actual height.
				currentY += useThickness;
			}
		}

		public void DoSummary()
		{

			TotalSegments.Text = ixrano.Common.g.TotalSegments.ToString();
			TotalRows.Text = Convert.ToString(ixrano.Common.g.Rows.Count);
			Double vol = 0;
			if (ixrano.Common.g.Rows != null)
			{
				// Adds up row volumes for indices 1 to Count - 2, leaving out the first and last
				// rows.
				for (int i = 1; i < ixrano.Common.g.Rows.Count - 1; i++)
				{
					vol += formulas.RowVolume(i);
				}
			}

			if (!ixrano.Common.g.IsMetric)
				Volume.Text = Math.Round(vol, 0).ToString(System.Globalization.CultureInfo.CurrentCulture) + "cu. in.";
			else
			{
				// Cubic inches are divided by 61.024 per liter, so 610.24 shows as 10 Liters.
				Volume.Text = Math.Round(vol / 61.024, 2).ToString(System.Globalization.CultureInfo.CurrentCulture) + "Liters";
			}

			if (ixrano.Common.g.FeatureRows == null)
				return;

			// Every feature figure comes from the row at index 2 of FeatureRows.
			FeatureHeight.Text = formulas.GetINorMm(ixrano.Common.g.FeatureRows[2].Thickness, ixrano.Common.g.IsMetric, 3);
			ixrano.Common.g.ActualHeight = formulas.GetINorMm(currentY, ixrano.Common.g.IsMetric, 3);
			ActualHgt.Text = ixrano.Common.g.ActualHeight;
			MaxDiameter.Text = formulas.GetINorMm(ixrano.Common.g.MaxRadius * 2, ixrano.Common.g.IsMetric, 3);

			List<Row> rows = ixrano.Common.g.FeatureRows;
			int segs;
			// The span is matched by its enum name: thin uses integer division, so 13 becomes 6,
			// and any name other than normal or thin doubles the count.
			switch (rows[2].segmentSpan.ToString())
			{
				case "normal":
					segs = ixrano.Common.g.DefSegments;
					break;
				case "thin":
					segs = ixrano.Common.g.DefSegments / 2;
					break;
				default:
					segs = ixrano.Common.g.DefSegments * 2;
					break;
			}
			double closedAngle = formulas.GetClosedSegmentAngle(segs);
			double edgeLength = formulas.SegEdgeLengthLong(rows[2].OutsideRadius, closedAngle);

			double subtract = 0;
			if (rows[2].rowType == Row.RowType.feature)
			{
				// A spacer width is subtracted only for a feature row with SpacerTarget 1 or 2.
				if ((ixrano.Common.g.SpacerTarget == 1 && rows[2].rowType == Row.RowType.feature) || (ixrano.Common.g.SpacerTarget == 2 && rows[2].rowType == Row.RowType.feature))
					subtract = formulas.SpacerTilted(ixrano.Common.g.SpacerInch, closedAngle);
			}

			FeatureSel.Text = formulas.GetINorMm(edgeLength - subtract, ixrano.Common.g.IsMetric, 3);

		}


		public void DrawCutaway()

		{
		
			Reset();
			if (ixrano.Common.g.ProfilePoints.Count == 0)
				return;

			if (ixrano.Common.g.Rows != null)
			{
				ixrano.Common.g.Rows.Clear();
			}

			try
			{
				currentY = 0;
				ixrano.Common.g.HtAdjustment = 10 / ixrano.Common.g.VesselHeight;
				BowlEngine be = new BowlEngine();
				be.Sections2ControlPoints();
				be.CreateRows();
				be.GetDiameters();


				ShapesOverlayCanvas.Children.Clear();
				DrawRectangles();
				DoSummary();
			}
			catch (Exception e)
			{
				// Any exception from the engine, the drawing or the summary is shown in a message
				// box, and whatever was drawn before it stays on the canvas.
				MessageBox.Show(e.Message.ToString());
			}
		}

	}
}
