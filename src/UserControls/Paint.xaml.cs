/*
 * Draws a staggered grid of image-filled rectangles on ContentCanvas and lets the user paint them
 * with one of ten species images from the current palette, storing each painted cell in
 * g.PaintedSegments as a "row segment" string plus a palette index. FillObjects rebuilds the whole
 * canvas and the parallel ObjectsListBox from g's row and segment counts, so every change to
 * layout, palette or painted data ends by calling it. A click goes through SelectListBoxItem,
 * which first copies g.PaintedSegments into g.UndoList, then paints either one segment through
 * DrawPaintedSegment or a diamond stamp through GetStampPadSegments. DrawPaintedSegment repeats
 * each paint across evenly spaced copies in the same row, and UndoLast_Click restores the single
 * snapshot. Toggles, list choices and the palette are written back into g so the constructor can
 * restore them next time.
 */
using Context = DataAccess.Context;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ixrano.Common;
using ixrano.Forms;
using DataAccess;
using DataAccess.Entity;
using System.Printing;

namespace ixrano.UserControls
{
    public partial class Paint : UserControl
    {
        /// <summary>
        /// Lazy query built by FindVisualChildren, so each enumeration in DrawPaintedSegment walks
        /// the live visual tree again; it holds no copied list of rectangles.
        /// </summary>
        private IEnumerable<Rectangle> AllSegments = null;
        /// <summary>
        /// Layout values recomputed by FillObjects; _panelX and _panelY are drawing cursors that
        /// move along a row and up the canvas.
        /// </summary>
        private int _segWidth, _rowHeight, _panelX, _panelY, _paintedSegmentRow;
        /// <summary>
        /// Every handler below, except IsShowSegNumbers_OnClick, returns at once while this is
        /// false.
        /// </summary>
        private bool _clickEventsOn = false;
        /// <summary>
        /// Odd row count of the diamond stamp (5, 9 … 37), set only by
        /// DiamondRows_SelectionChanges; while it is 0 a stamp paints just the clicked segment.
        /// </summary>
        private int _stampHeight;

        public Paint()
        {
            _clickEventsOn = false;
            InitializeComponent();
            // AddImages2Buttons reads g.CurrentPalette indexes 0 to 9, so the palette needs at
            // least ten entries before construction.
            AddImages2Buttons();
            // FillRepeatPaintCb also turns _clickEventsOn on whenever its loop body runs, so the
            // handlers are live for the selections set below.
            FillRepeatPaintCb();
            Species1.IsChecked = false;
            Species2.IsChecked = false;
            Species3.IsChecked = false;
            Species4.IsChecked = false;
            Species5.IsChecked = false;
            Species6.IsChecked = false;
            Species7.IsChecked = false;
            Species8.IsChecked = false;
            Species9.IsChecked = false;
            Species10.IsChecked = false;

            // Index 0 to 8 checks the matching button; any other value, including negatives, falls
            // to Species10.
            switch (g.SpeciesNum)
            {
                case 0:
                    Species1.IsChecked = true;
                    break;
                case 1:
                    Species2.IsChecked = true;
                    break;
                case 2:
                    Species3.IsChecked = true;
                    break;
                case 3:
                    Species4.IsChecked = true;
                    break;
                case 4:
                    Species5.IsChecked = true;
                    break;
                case 5:
                    Species6.IsChecked = true;
                    break;
                case 6:
                    Species7.IsChecked = true;
                    break;
                case 7:
                    Species8.IsChecked = true;
                    break;
                case 8:
                    Species9.IsChecked = true;
                    break;
                default:
                    Species10.IsChecked = true;
                    break;
            }
            TotalSegments.Text = g.TotalSegments.ToString();
            // The list follows the segment count, so a saved index past its end takes the last.
            RepeatPaints.SelectedIndex = Math.Min(g.PaintRepeatIndex, RepeatPaints.Items.Count - 1);
            if (g.DiamondButton)
            {
                DiamondButton.IsChecked = true;
            }
            else
            {
                DiamondButton.IsChecked = false;
            }

            // Fills the stamp heights 5, 9, 13 … 37 (1 + 4i for i = 1 … 9); g.DiamondRows is an
            // index into this list, not a height.
            for (int i = 1; i < 10; i++)
            {
                DiamondRows.Items.Add((1 + i * 4).ToString());
            }
            DiamondRows.SelectedIndex = g.DiamondRows;
            // Shows g.Rows.Count, although FillObjects draws only rows 1 to Count - 1.
            TotalRows.Text = Convert.ToString(g.Rows.Count);
            _clickEventsOn = true;


            // Both lists are created here so the click, undo and count code can rely on them being
            // non-null. With no snapshot yet, Undo stays disabled until the first paint.
            if (g.PaintedSegments == null)
            {
                g.PaintedSegments = new List<PaintedSegment>();
            }
            if (g.UndoList == null)
            {
                g.UndoList = new List<PaintedSegment>();
                UndoLast.IsEnabled = false;
            }

            // The grid is sized from ZoomPanel1.ActualWidth and ActualHeight, which are only set
            // after layout, so drawing waits for Loaded.
            Loaded += Paint_Loaded;
        }
      
        
        /// <summary>
        /// Depth-first walk that yields every descendant of type T, including ones nested inside a
        /// match; nothing runs until the result is enumerated, and a null root yields nothing.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = System.Windows.Media.VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }
                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }


        void Paint_Loaded(object sender, RoutedEventArgs e)
        {
            FillObjects();
            // Guards against the named element not being created; FillObjects has already set the
            // same text.
            if (PaintedSegmentsCount != null)
            {
                PaintedSegmentsCount.Text = g.PaintedSegments.Count.ToString();
            }
        }

       /// <summary>
        /// Click on segment
       /// </summary>
       /// <param name="sender"></param>
       /// <param name="e"></param>
        void newShape_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var shape = sender as Shape;  ///sender is segment
            if (shape == null)
                return;
            // Marking the preview event handled keeps the bubbling MouseLeftButtonUp from being
            // raised for this click.
            e.Handled = true;
              SelectListBoxItem(shape);
        }

        /// <summary>
        /// Rebuilds the canvas, the list box and all ruler labels from scratch, so repainted cells
        /// and palette changes appear only after this runs.
        /// </summary>
        private void FillObjects()
        {
            ObjectsListBox.Items.Clear();
            ContentCanvas.Children.Clear();
            ContentCanvas.BeginInit();
            ContentCanvas.Width = ZoomPanel1.ActualWidth;
            ContentCanvas.Height = ZoomPanel1.ActualHeight;
            // The "- 1" applies after the division: ActualHeight 700 with 13 rows gives 600 / 13 -
            // 1 = 45.15, rounded to 45. Zero rows or segments divide a double by zero and
            // Convert.ToInt16 then throws OverflowException.
            _rowHeight = Convert.ToInt16(((ZoomPanel1.ActualHeight) - 100) / g.Rows.Count - 1);
            // Example: ActualWidth 1100 and 50 segments give 1000 / 50 = 20 pixels per segment.
            _segWidth = Convert.ToInt16(((ZoomPanel1.ActualWidth)- 100)/ g.DefSegments);
            // Row 1 is drawn here, 100 pixels above the bottom, and each later row moves up by
            // _rowHeight.
            _panelY = Convert.ToInt16((ZoomPanel1.ActualHeight)-100);
            var anyPainted = g.PaintedSegments.Count > 0;
            // Left margin that leaves room for the left ruler labels placed 20 pixels before each
            // row.
            int offset = 30;

            for (var row = 1; row < g.Rows.Count; row++)
            {
                if (row % 2 == 0) /// row zero missed
                {
                    _panelX = 0;
                }
                else {
                    // Odd rows start half a segment to the right, giving the brick-like stagger
                    // that GetStampPadSegments allows for with its shift.
                    _panelX = _segWidth/2;
                }

                for (var segment = 0; segment < g.DefSegments; segment++)
                {
                    string tag = row.ToString()+" "+ segment.ToString();
                    var imageBrush = new ImageBrush(); ///default background empty
                    // Unpainted cells show palette entry 0, the same species that
                    // DrawPaintedSegment treats as erasing.
                    imageBrush.ImageSource = new BitmapImage(new Uri(GetBmp(g.CurrentPalette[0]), UriKind.RelativeOrAbsolute));

                    if (anyPainted)  ///lookiing for painted segment with same coords
                    {
                        // Linear search per cell, so a redraw costs rows × segments × painted
                        // entries comparisons.
                        for (int i = 0; i < g.PaintedSegments.Count; i++)
                        {
                            if (g.PaintedSegments[i].RowSeg == tag)
                            {
                                // Specie is an index into g.CurrentPalette, so the same data shows
                                // different images after NextPalette_Click.
                                imageBrush.ImageSource = new BitmapImage(new Uri(GetBmp(g.CurrentPalette[g.PaintedSegments[i].Specie]), UriKind.RelativeOrAbsolute));
                                break;
                            }
                        }
                    }

                    // The Tag string must match the "row segment" form of PaintedSegment.RowSeg,
                    // because DrawPaintedSegment finds the rectangle to recolour by comparing it.
                    Rectangle newShape = new Rectangle() ///Creates new segment
                    {
                        Width = _segWidth,
                        Height = _rowHeight,
                        Fill = imageBrush,
                        Stroke = Brushes.Black,
                        StrokeThickness = 1,
                        Tag = String.Format("{0} {1}", row, segment),
                        Cursor = Cursors.Cross
                    };
                    newShape.PreviewMouseLeftButtonUp += newShape_MouseLeftButtonUp;


                    Canvas.SetLeft(newShape, offset + _panelX);
                    Canvas.SetTop(newShape, _panelY);
                    ContentCanvas.Children.Add(newShape);

                    var listBoxItem = new ListBoxItem()
                    {
                        Tag = newShape, // this way we can select shape from ListBoxItem
                        Content = string.Format("{0} {1}", row, segment)
                    };
                    ObjectsListBox.Items.Add(listBoxItem);

                    var segmentNo = segment;
                   // Only ruler labels use segmentNo: segment 100 is labelled 1 and 105 is
                   // labelled 6, while segment 200 would still read 101.
                   if (segmentNo > 99)
                   {
                       segmentNo = segment - 100;
                   }


                    if (row == 1)  /// bottom rullers
                    {
                        // Placed one row height below row 1, so it sits under the bottom row.
                        AddLabel(offset + _panelX + _segWidth * 0.2, _panelY + _rowHeight, (segmentNo + 1).ToString(), Colors.Black);
                    }

                    if (segment == g.DefSegments - 1)   /// right side rullers
                    {
                        // Row labels show row + 1, so the lowest drawn row (row 1) is labelled 2.
                        AddLabel(offset + _panelX + _segWidth + 3, _panelY + _rowHeight/4, (row + 1).ToString(), Colors.Black);
                    }

                    if (segment == 0)   /// left ruller
                    {
                        AddLabel(offset + _panelX - 20, _panelY + _rowHeight/4, (row + 1).ToString(), Colors.Black);
                    }

                    // Numbers are drawn inside rows 1, 2, 5, 6, 9, 10 … only, leaving the other
                    // pairs of rows clear.
                    if ((row % 4 == 1 || row % 4 == 2))
                    {
                        if (IsShowSegNumbers.IsChecked == true)
                        {
                            AddLabel(offset + _panelX + _segWidth * 0.2, _panelY + _rowHeight*0.2, (segmentNo + 1).ToString(), Colors.Black);
                        }
                    }                   
                    _panelX += _segWidth;
                }

                _panelY -= _rowHeight;
            }
            ContentCanvas.EndInit();

            // Stored as a deferred query, so rectangles added by any later FillObjects call are
            // found without reassigning.
            AllSegments = FindVisualChildren<Rectangle>(ZoomPanel1);
            PaintedSegmentsCount.Text = Convert.ToString(g.PaintedSegments.Count);
        }

        /// <summary>
        /// Yields obj itself when its exact runtime type equals type (subclasses do not match),
        /// then every matching descendant depth-first.
        /// </summary>
        private static IEnumerable<DependencyObject> FindInVisualTreeDown(DependencyObject obj, Type type)
        {
            if (obj != null)
            {
                if (obj.GetType() == type)
                    yield return obj;
                for (int i = 0;
                    i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(obj);
                    i++)
                    foreach (DependencyObject child in FindInVisualTreeDown(
                        System.Windows.Media.VisualTreeHelper.GetChild(obj, i), type))
                        if (child != null)
                            yield return child;
            }
        }

        private void AddLabel(double x, double y, string text, Color color)
        {
            TextBlock tb = new TextBlock();
            // Label size scales with row height, so a taller grid gives larger ruler text.
            tb.FontSize = _rowHeight /2.0;
            tb.FontWeight = FontWeights.Bold;
            tb.Opacity = 0.7;
            tb.Text = text;
            tb.Background = Brushes.White;
            tb.Foreground = new SolidColorBrush(color);
            Canvas.SetLeft(tb, x);
            Canvas.SetTop(tb, y);
            ContentCanvas.Children.Add(tb);
        }

        /// <summary>
        /// Always builds a new PaintedSegment instead of reusing the source entry, so the undo
        /// snapshot is not changed when DrawPaintedSegment later edits Specie in place.
        /// </summary>
        private void AddUndoRow(string rowSeg, int theSpecie, bool IsUndo)
        {
            var painted = new PaintedSegment()
            {
                RowSeg = rowSeg,
                Specie = theSpecie
            };
            if (IsUndo)
            {
                g.UndoList.Add(painted);
            }
            else
            {
                g.PaintedSegments.Add(painted);
            }
        }

        private void SelectListBoxItem(FrameworkElement selectedShape)
        {
            // The snapshot is taken before every click, so undo returns to the state before the
            // most recent click only.
            g.UndoList.Clear();
                foreach (PaintedSegment segment in g.PaintedSegments)
                {
                    AddUndoRow(segment.RowSeg, segment.Specie, true);
                }

            int index = 0;
            if (selectedShape == null)
            {
                index = 0;
            }
            else
            {
                // If no list item holds the shape, index stays 0 and the first cell, row 1 segment
                // 0, is painted.
                for (int i = 0; i < ObjectsListBox.Items.Count; i++)
                {
                    ListBoxItem listBoxItem = (ListBoxItem)ObjectsListBox.Items[i];
                    if (listBoxItem.Tag == selectedShape)
                    {
                        index = i;
                        break;
                    }

                }
            }

            ObjectsListBox.SelectedIndex = index;
            // SelectedValue is the ListBoxItem itself, whose ToString gives
            // "System.Windows.Controls.ListBoxItem: 3 7"; splitting on spaces puts the row in
            // values[1] (3) and the segment in values[2] (7).
            string[] values = ObjectsListBox.SelectedValue.ToString().Split(' ');
            int row = Convert.ToInt32(values[1]);
            int seg = Convert.ToInt32(values[2]);

            // Stores the selected number itself here, overwriting the value
            // RepeatPaints_SelectionChanged wrote. With nothing selected Convert.ToInt32(null)
            // gives 0, and the division in DrawPaintedSegment then throws.
            g.DefRepeatingUnits = Convert.ToInt32(RepeatPaints.SelectedValue);

            if (DiamondButton.IsChecked == true)
            {
                GetStampPadSegments(row, seg);
            }
            else
            {
                DrawPaintedSegment(row, seg);
            }
        }

        /// <summary>
        /// Paints segmentsToPaint cells from firstSegment. The two ends are always painted and the
        /// inner cells only when FillDiamond is checked, so the stamp is either an outline or
        /// solid; with one segment, i = 0 is both ends.
        /// </summary>
        private void PaintDiamondSegmentsOnRow(int row, int firstSegment, int segmentsToPaint)
        {
            for (int i = 0; i < segmentsToPaint; i++)
            {
                if (i == 0 || i == segmentsToPaint - 1)
                {
                    DrawPaintedSegment(row, firstSegment + i);
                }
                else
                {
                    if (FillDiamond.IsChecked == true)
                    {
                        DrawPaintedSegment(row, firstSegment + i);
                    }
                }
            }
        }

        /// <summary>
        /// Paints rows from the tips toward the middle. Example with height 5 (half 2) on row 6,
        /// segment 10: h = 1 paints one cell on rows 4 and 8, h = 2 paints two on rows 5 and 7, and
        /// h = 3 paints three on row 6. Rows off the grid are dropped by DrawPaintedSegment.
        /// </summary>
        private void GetStampPadSegments(int row, int seg)
        {
            int lowBound = row - _stampHeight / 2;
            int upperBound = row + _stampHeight / 2;
            int stepForDiamondSegments = 0;
            for(int h=1;h<=_stampHeight/2+1;h++)
            {
                int shift=0;
                // For the listed heights half is even, so an even h lands on a row an odd distance
                // from the clicked one; that row has the other stagger, and when the clicked row
                // is odd its cells must start one segment further right to stay centred.
                if (row % 2 == 1 && h % 2 == 0)
                {
                    shift =1;
                }
                PaintDiamondSegmentsOnRow(lowBound+stepForDiamondSegments, seg - h/2 +shift, h);
                // The last pass reaches the middle row from below, so it is skipped from above to
                // avoid painting that row twice.
                if (h <= _stampHeight / 2)
                {
                    PaintDiamondSegmentsOnRow(upperBound - stepForDiamondSegments, seg - h / 2+shift, h);
                }
                

                stepForDiamondSegments++;
            }
        }

        private void DrawPaintedSegment(int row, int seg)
        {
            // Row 0 and rows past the last are not drawn by FillObjects, so clicks or stamp rows
            // there are ignored.
            if (row < 1 || row >= g.Rows.Count)
            {
                return;
            }

            //fill remote segments
            int step = g.DefSegments / g.DefRepeatingUnits;
            // A stamp near segment 0 gives a negative segment, which wraps into 0 … step - 1.
            seg = (seg % step + step) % step;
            var segmentFound = false;
            for (int i = 0; i < g.DefRepeatingUnits; i++)
            {
                segmentFound = false;
                var tag = row.ToString() + " " + seg.ToString();
                // Enumerating AllSegments walks ZoomPanel1's visual tree each time, and only the
                // first rectangle with a matching Tag is recoloured.
                foreach (var sh in AllSegments)
                {
                    if (sh.Tag !=null && Convert.ToString(sh.Tag)==tag)
                    {
                        sh.Fill = new ImageBrush(new BitmapImage(new Uri(GetBmp(g.CurrentPalette[g.SpeciesNum]), UriKind.RelativeOrAbsolute)));
                        break;
                    }
                }

                for (int j = 0; j < g.PaintedSegments.Count; j++)
                {
                    if (g.PaintedSegments[j].RowSeg == row.ToString() + " " + seg.ToString())
                    {
                        segmentFound = true;
                        // Species 0 is also the unpainted background, so painting with it erases:
                        // the entry is removed instead of stored.
                        if (g.SpeciesNum == 0)
                        {
                            g.PaintedSegments.RemoveAt(j);
                            PaintedSegmentsCount.Text = Convert.ToString(g.PaintedSegments.Count);
                            break;
                        }
                        else
                        {
                            // No break here, so every entry with this RowSeg gets the new species.
                            g.PaintedSegments[j].Specie = g.SpeciesNum;
                        }
                    }
                }

                if (!segmentFound)
                {
                    var painted = new PaintedSegment()
                    {
                        RowSeg = row.ToString() + " " + seg.ToString(),
                        Specie = g.SpeciesNum
                    };
                    // A new cell painted with species 0 already looks unpainted, so it is not
                    // stored; the list therefore never gains species 0 entries from this method.
                    if (g.SpeciesNum != 0)
                    {
                        g.PaintedSegments.Add(painted);
                    }
                    PaintedSegmentsCount.Text = Convert.ToString(g.PaintedSegments.Count);
                }

                seg += step;
                // A paint makes the snapshot taken in SelectListBoxItem worth restoring.
                UndoLast.IsEnabled = true;
            }
        }

        private object FindItemContaining(IEnumerable items, string target)
        {
            // Returns the first item whose ToString contains target as a substring, or null when
            // none does.
            return (from item in items.Cast<object>() where item.ToString().Contains(target) select item).FirstOrDefault();
        }

        private string GetBmp(string filename)
        {

            // Species images are loaded from a Species subfolder under
            // Context.GetDocumentFolderPath.LocationPath.
            string appPath = Context.GetDocumentFolderPath.LocationPath + @"\Species\";

            if (!File.Exists(appPath + filename))
            {
                // A missing file is replaced by notfound.jpg in the same folder; whether that file
                // exists is not checked.
                return appPath + @"notfound.jpg";
            }

            return appPath + filename;
        }

        /// <summary>
        /// Shows palette entries 0 to 9 as images on the ten species buttons and their file names
        /// without extension in S0 to S9; NextPalette_Click calls this again after swapping the
        /// palette.
        /// </summary>
        private void AddImages2Buttons()
        {
            Species1.Content = new Image
            {
                Source = new ImageSourceConverter().ConvertFrom(GetBmp(g.CurrentPalette[0])) as ImageSource,
                Width = 80,
                Stretch = System.Windows.Media.Stretch.Fill
            };
            Species2.Content =  new Image
            {
                Source = new ImageSourceConverter().ConvertFrom(GetBmp(g.CurrentPalette[1])) as ImageSource,
                Width = 80,
                Stretch = System.Windows.Media.Stretch.Fill
            };
            Species3.Content =  new Image
            {
                Source = new ImageSourceConverter().ConvertFrom(GetBmp(g.CurrentPalette[2])) as ImageSource,
                Width=80,
               Stretch = System.Windows.Media.Stretch.Fill
            };
            Species4.Content =  new Image
            {
                Source = new ImageSourceConverter().ConvertFrom(GetBmp(g.CurrentPalette[3])) as ImageSource,
                Width = 80,
                Stretch = System.Windows.Media.Stretch.Fill
            };
            Species5.Content =  new Image
            {
                Source = new ImageSourceConverter().ConvertFrom(GetBmp(g.CurrentPalette[4])) as ImageSource,
                Width = 80,
                Stretch = System.Windows.Media.Stretch.Fill
            };
            Species6.Content =  new Image
            {
                Source = new ImageSourceConverter().ConvertFrom(GetBmp(g.CurrentPalette[5])) as ImageSource,
                Width = 80,
                Stretch = System.Windows.Media.Stretch.Fill
            };
            Species7.Content =  new Image
            {
                Source = new ImageSourceConverter().ConvertFrom(GetBmp(g.CurrentPalette[6])) as ImageSource,
                Width = 80,
                Stretch = System.Windows.Media.Stretch.Fill
            }; 
            Species8.Content =  new Image
            {
                Source = new ImageSourceConverter().ConvertFrom(GetBmp(g.CurrentPalette[7])) as ImageSource,
                Width = 80,
                Stretch = System.Windows.Media.Stretch.Fill
            };
            Species9.Content =  new Image
            {
                Source = new ImageSourceConverter().ConvertFrom(GetBmp(g.CurrentPalette[8])) as ImageSource,
                Width = 80,
                Stretch = System.Windows.Media.Stretch.Fill
            };
            Species10.Content =  new Image
            {
                Source = new ImageSourceConverter().ConvertFrom(GetBmp(g.CurrentPalette[9])) as ImageSource,
                Width = 80,
                Stretch = System.Windows.Media.Stretch.Fill
            };

            NextPalette.Content = "Palette: " + g.Palettes[g.DefPalette].Name;

            S0.Text = System.IO.Path.GetFileNameWithoutExtension(g.CurrentPalette[0]);
            S1.Text = System.IO.Path.GetFileNameWithoutExtension(g.CurrentPalette[1]);
            S2.Text = System.IO.Path.GetFileNameWithoutExtension(g.CurrentPalette[2]);
            S3.Text = System.IO.Path.GetFileNameWithoutExtension(g.CurrentPalette[3]);
            S4.Text = System.IO.Path.GetFileNameWithoutExtension(g.CurrentPalette[4]);
            S5.Text = System.IO.Path.GetFileNameWithoutExtension(g.CurrentPalette[5]);
            S6.Text = System.IO.Path.GetFileNameWithoutExtension(g.CurrentPalette[6]);
            S7.Text = System.IO.Path.GetFileNameWithoutExtension(g.CurrentPalette[7]);
            S8.Text = System.IO.Path.GetFileNameWithoutExtension(g.CurrentPalette[8]);
            S9.Text = System.IO.Path.GetFileNameWithoutExtension(g.CurrentPalette[9]);


        }

        private void SpeciesButton_Checked(object sender, RoutedEventArgs e)
        {
            if (_clickEventsOn == false)
            {
                return;
            }
            // The first checked button in order decides, mapping Species1 … Species10 to palette
            // indexes 0 … 9; if none is checked g.SpeciesNum keeps its value.
            if (Species1.IsChecked == true)
            {
                g.SpeciesNum = 0;
            }
            else if (Species2.IsChecked == true)
            {
                g.SpeciesNum = 1;
            }
            else if (Species3.IsChecked == true)
            {
                g.SpeciesNum = 2;
            }
            else if (Species4.IsChecked == true)
            {
                g.SpeciesNum = 3;
            }
            else if (Species5.IsChecked == true)
            {
                g.SpeciesNum = 4;
            }
            else if (Species6.IsChecked == true)
            {
                g.SpeciesNum = 5;
            }
            else if (Species7.IsChecked == true)
            {
                g.SpeciesNum = 6;
            }
            else if (Species8.IsChecked == true)
            {
                g.SpeciesNum = 7;
            }
            else if (Species9.IsChecked == true)
            {
                g.SpeciesNum = 8;
            }
            else if (Species10.IsChecked == true)
            {
                g.SpeciesNum = 9;
            }
        }  
        
        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            if (_clickEventsOn == false)
            {
                return;
            }
            if (MessageBox.Show("Are you sure you want to delete all segments?", "Confirmation", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                // Clearing the undo list too means a reset cannot be undone.
                g.PaintedSegments.Clear();
                g.UndoList.Clear();
                ContentCanvas.Children.Clear();
                FillObjects();
                PaintedSegmentsCount.Text =  "0";
            }
        }

        private void FillRepeatPaintCb()
        {
            RepeatPaints.Items.Clear();
            // Lists every divisor of g.DefSegments from half the count down to 1, capped at 24,
            // largest first. Example: 48 segments gives 24, 16, 12, 8, 6, 4, 3, 2, 1. Items are
            // added as doubles.
            for (double i = g.DefSegments / 2; i > 0; i--)
            {
                if (g.DefSegments % i == 0)
                {
                    if (i > 0 && i <= 24)
                    {
                        RepeatPaints.Items.Add(i);
                    }
                }
                _clickEventsOn = true;
            }
        }

        private void RepeatPaints_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_clickEventsOn == false)
            {
                return;
            }
            // Example: 48 segments with 12 selected stores 4 here; SelectListBoxItem then replaces
            // it with 12 before painting, so the step is 4 and twelve copies are painted.
            g.DefRepeatingUnits = g.DefSegments / Convert.ToInt32(RepeatPaints.SelectedValue);
            // Restored by the constructor, which clamps it to the list length.
            g.PaintRepeatIndex = RepeatPaints.SelectedIndex;
        }

        private void Close_OnClick(object sender, RoutedEventArgs e)
        {
            // A direct cast, so hosting this control in a window that is not a CommonForm throws
            // InvalidCastException; a null window passes the cast and skips the close.
            var win = (CommonForm) Window.GetWindow(this);
            if (win != null)
            {
                // Sets the window's Tag to "1" before closing.
                win.Tag = "1";
                win.Close();
            }
        }

        private void DiamondButton_Checked(object sender, RoutedEventArgs e)
        {
            if (_clickEventsOn == false)
            {
                return;
            }
            if (DiamondButton.IsChecked == true)
            {
                g.DiamondButton = true;
            }
            else
            {
                g.DiamondButton = false;
            }
        }

        private void DiamondRows_SelectionChanges(object sender, SelectionChangedEventArgs e)
        {
            if (_clickEventsOn == false)
            {
                return;
            }
            // The index is saved for the constructor and the number shown is used as the stamp
            // height.
            g.DiamondRows = DiamondRows.SelectedIndex;
            _stampHeight = Convert.ToInt32(DiamondRows.SelectedValue);
        }

        private void UndoLast_Click(object sender, RoutedEventArgs e)
        {
            if (_clickEventsOn == false)
            {
                return;
            }
            // Only one snapshot exists, so undo stays disabled until the next paint takes a new
            // one.
            UndoLast.IsEnabled = false;
            if (g.UndoList != null)
            {
                // The snapshot is copied back as new objects, so it is left intact and painting
                // after undo does not alter it.
                g.PaintedSegments.Clear();
                foreach (PaintedSegment segment in g.UndoList)
                {
                    AddUndoRow(segment.RowSeg, segment.Specie, false);
                }

            }
            FillObjects();
        }

        private void NextPalette_Click(object sender, RoutedEventArgs e)
        {
            if (_clickEventsOn == false)
            {
                return;
            }
            // Steps through g.Palettes and wraps from the last back to index 0.
            if (g.DefPalette < g.Palettes.Count - 1)
            {
                g.DefPalette++;
            }
            else
            {
                g.DefPalette = 0;
            }
            // Copies the chosen palette's ten species file names into g.CurrentPalette, which the
            // buttons and all cell images read.
            g.CurrentPalette[0] = g.Palettes[g.DefPalette].Specie0;
            g.CurrentPalette[1] = g.Palettes[g.DefPalette].Specie1;
            g.CurrentPalette[2] = g.Palettes[g.DefPalette].Specie2;
            g.CurrentPalette[3] = g.Palettes[g.DefPalette].Specie3;
            g.CurrentPalette[4] = g.Palettes[g.DefPalette].Specie4;
            g.CurrentPalette[5] = g.Palettes[g.DefPalette].Specie5;
            g.CurrentPalette[6] = g.Palettes[g.DefPalette].Specie6;
            g.CurrentPalette[7] = g.Palettes[g.DefPalette].Specie7;
            g.CurrentPalette[8] = g.Palettes[g.DefPalette].Specie8;
            g.CurrentPalette[9] = g.Palettes[g.DefPalette].Specie9;

            AddImages2Buttons();
            // Redraws the grid because painted cells store palette indexes, so the same data now
            // maps to the new images.
            FillObjects();

            NextPalette.Content = "Palette: " +  g.Palettes[g.DefPalette].Name;
        }

        private void FillDiamond_OnChecked(object sender, RoutedEventArgs e)
        {

        }

        private void DiamondButton_Click(object sender, RoutedEventArgs e)
        {

        }

        private void IsShowSegNumbers_OnClick(object sender, RoutedEventArgs e)
        {
            // Segment numbers are drawn only inside FillObjects, so the grid is rebuilt to add or
            // drop them.
            FillObjects();
        }


    }
}
