/*
 * Builds a WPF 3D preview of a segmented bowl from the rows in g.Rows, plus an optional OBJ model
 * loaded beside it. DrawVessel resets the shared counters and lists, works out each row's segment
 * count, thickness, gap, species and row type into the use* fields, and then calls DrawDisk or
 * DrawRow. DrawRow turns the segment angle into a 2D quadrilateral in Points and calls
 * DrawTheRing, which places useSegments rotated copies of DrawExtrudedSegment around the up axis.
 * DrawExtrudedSegment picks each copy's texture through getSegImage, records slices in g.PieSlices
 * and extrudes Points upward from currentY. Because these methods talk through fields rather than
 * parameters, each row's fields must be set before its ring is drawn, and seg, currentY and
 * currentRotationAngle carry over from one row to the next.
 */
using Context = DataAccess.Context;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;
using Ab3d;
using Ab3d.Common.Cameras;
using Ab3d.Meshes;
using Ab3d.Models;
using DataAccess;
using DataAccess.Entity;
using ixrano.Common;

namespace ixrano.UserControls
{
    public partial class BowlView
    {
        /// <summary>
        /// Geometry helper for segment angles, edge lengths, spacer width and unit text. Every
        /// angle and length used below comes from it.
        /// </summary>
        private readonly Formulas formulas;
        private readonly BowlActions bowlActions;
        private readonly Storyboard storyboard;

        /// <summary>
        /// Outline of the segment being drawn, as (radius, lateral offset) pairs. DrawRow rebuilds
        /// it before each DrawTheRing call, and DrawExtrudedSegment extrudes it for every copy in
        /// the ring.
        /// </summary>
        public List<Point> Points;

        /// <summary>
        /// Height of the bottom of the next row. DrawVessel resets it to 0, and DrawRow and
        /// DrawDisk each add useThickness, so rows stack in the order of g.Rows.
        /// </summary>
        private double currentY;
        /// <summary>
        /// Running ring rotation in degrees. Each DrawRow adds half of 360/useSegments (24 segments
        /// add 7.5°), so each row starts offset from the one below it. DrawTheRing wraps it.
        /// </summary>
        private double currentRotationAngle;
        /// <summary>
        /// Edge lengths at the outside and inside radius for segAngle. Their halves become the ±
        /// lateral coordinates of the outline, which centres the segment on its rotation angle.
        /// </summary>
        private double longSel;
        private double shortSel;
        /// <summary>
        /// Spacer strip width, only set on the spacer path of DrawRow.
        /// </summary>
        private double vsSel;
        /// <summary>
        /// Angle from GetClosedSegmentAngle or GetOpenSegmentAngle, depending on row type. It feeds
        /// the edge-length, spacer and ShortArcHeight formulas.
        /// </summary>
        private double segAngle;

        /// <summary>
        /// OBJ reader shared across loads. The load continuation reads its Errors and NamedObjects
        /// after each read.
        /// </summary>
        private readonly ReaderObj readerObj;

        /// <summary>
        /// Per-row settings written by DrawVessel before DrawDisk or DrawRow and read by every
        /// method below them.
        /// </summary>
        private int useSegments;
        private int useSpecies;
        private double useGap;
        private double useThickness;
        /// <summary>
        /// Index of the copy within the current ring, 0-based. DrawTheRing resets it, and the
        /// painted-segment lookup uses it.
        /// </summary>
        private int segNum;

        /// <summary>
        /// Zero-based index of the row being drawn. It appears in the "row seg" keys and picks the
        /// odd rows that get the painted-segment offset.
        /// </summary>
        public int RowNum;
        public bool RingView;

        /// <summary>
        /// Written by the loader task on a worker thread and read by the continuation on the UI
        /// thread.
        /// </summary>
        private Model3D wpf3DModel;
        /// <summary>
        /// Blocks a second LoadObj while one is running. It is set before the task starts and
        /// cleared in the UI continuation.
        /// </summary>
        private volatile bool isLoading;
        private string fileName;
        /// <summary>
        /// Resolved row type name for the row being drawn. DrawTheRing sets it to null when it
        /// finishes, so DrawExtrudedSegment sees the name only during the first ring of a row.
        /// </summary>
        private string thisRowType;
        /// <summary>
        /// While true, getSegImage returns the feature spacer texture instead of the requested
        /// species.
        /// </summary>
        private bool drawVerticalSpacer;

        /// <summary>
        /// One-based running counter over every extruded segment of the whole vessel, not reset per
        /// row. It drives alternating parity and tornado repeats and is reset to 1 by DrawVessel.
        /// </summary>
        private int seg = 1;
        private System.Timers.Timer aTimerLoop = new System.Timers.Timer();
        /// <summary>
        /// Captured once when the control is constructed, so later changes to g.Rows do not update
        /// it.
        /// </summary>
        private readonly int totalRowCount = ixrano.Common.g.Rows.Count;

        /// <summary>
        /// Initializes a new instance of the <see cref="BowlView"/> class.
        /// </summary>
        public BowlView()
        {
            // Runs first so that the named elements (Group, BowlCamera, gridBowlView, Model) exist
            // before any method touches them.
            InitializeComponent();

            formulas = new Formulas();
            bowlActions = new BowlActions();
            storyboard = new Storyboard();
            g = new ixrano.Common.g();
            readerObj = new ReaderObj();
            // With this set, read problems are reported through readerObj.Errors, which the load
            // continuation shows in a message box.
            readerObj.IgnoreErrors = true;
        }

        /// <summary>
        /// The g
        /// </summary>
        private g g;

        /// <summary>
        /// Resets the bowl
        /// </summary>
        public void Reset()
        {
            // Only the drawn segments in Group are removed. A loaded OBJ in Model.Content stays,
            // and the camera is reframed for the current vessel size.
            Group.Children.Clear();

            ResetCamera();
        }

        /// <summary>
        /// Pages the loaded.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // The camera framing depends on g.VesselHeight and g.MaxRadius, so it is applied once
            // the control has loaded.
            ResetCamera();
        }

        /// <summary>
        /// bowls the camera camera changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="CameraChangedRoutedEventArgs"/> instance containing the event data.</param>
        private void BowlCamera_CameraChanged(object sender, CameraChangedRoutedEventArgs e)
        {
        }

        /// <summary>
        ///Resets the camera position.
        /// </summary>
        public void ResetCamera()
        {
            //no matter what we set cameratarget to stay in center
            BowlCamera.TargetPosition = new Point3D(0, g.VesselHeight / 2, 0);

            //set camera distance for bowl height twice the max. radius
            BowlCamera.Distance = Math.Max(g.VesselHeight * 4, g.MaxRadius * 2 * 3);

            //rotate object Xaxis -90
            if (g.IsRotateObj)
            {
                // Bank and Attitude are set in both branches of each flag, so a value from an
                // earlier call never carries over when a flag is turned off.
                BowlCamera.Bank = -90;
            }
            else
            {
                BowlCamera.Bank = 0;
            }

            //rotate around X - 20
            if (g.IsIso)
            {
                BowlCamera.Attitude = -20;
            }
            else
            {
                BowlCamera.Attitude = 0;
            }

            //refresh
            BowlCamera.Refresh();
        }

        /// <summary>
        /// Clears the button on click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void ClearButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Removes the segment models only. Counters, g.PieSlices and the OBJ model are left as
            // they are.
            Group.Children.Clear();
        }

        /// <summary>
        /// Screenshot of the bowl
        /// </summary>
        /// <param name="fileName"></param>
        private void SaveCanvasImage(string fileName, string fileNameProfile)
        {
            // The white background makes the PNG opaque. It is not restored afterwards.
            gridBowlView.Background = Brushes.White;

            // Casting truncates the layout size to whole pixels. At 96 DPI one device-independent
            // unit is one pixel.
            int width = (int)gridBowlView.RenderSize.Width;
            int height = (int)gridBowlView.RenderSize.Height;
            RenderTargetBitmap renderBitmap = new RenderTargetBitmap(width, height, 96d, 96d, PixelFormats.Pbgra32);
            // Measuring and arranging at the same size right before rendering brings the layout up
            // to date, so the bitmap matches what is on screen.
            gridBowlView.Measure(new Size(width, height));
            gridBowlView.Arrange(new Rect(new Size(width, height)));
            renderBitmap.Render(gridBowlView);

            PngBitmapEncoder pngImage = new PngBitmapEncoder();
            pngImage.Frames.Add(BitmapFrame.Create(renderBitmap));

            // The image is written to fileNameProfile, and File.Create overwrites any existing
            // file of that name.
            using (System.IO.FileStream fileStream = System.IO.File.Create(fileNameProfile))
            {
                pngImage.Save(fileStream);
            }
        }

        /// <summary>
        /// Draws the vessel.
        /// </summary>
        public void DrawVessel()
        {
            // The palette is created and refreshed before g.IsMissingSpecies is read below.
            ViewPalette palette = new ViewPalette();
            palette.Refresh();

            //check for missing species
            if (g.IsMissingSpecies)
            {
                System.Windows.MessageBox.Show("One or more species is missing from a Palette. \nPlease click the Palette tab and make sure that \nall species have been selected.");
                // Returning here leaves the previous drawing on screen, because Group is cleared
                // only further down.
                return;
            }

            //whatever draw type clear out pieslice collection
            g.PieSlices = new List<PieSlice>();

            // Restarts the vessel-wide segment counter so alternating and tornado patterns begin
            // the same way on every redraw.
            seg = 1;//holds the current segment to manage repeating units

            //clear the collection
            if (g.TornadoSegments == null)
            {
                // The list is reused when it exists, and either way it holds only this draw's
                // tornado entries.
                g.TornadoSegments = new List<PaintedSegment>();
            }
            else if (g.TornadoSegments.Count > 0)
            {
                g.TornadoSegments.Clear();
            }

            //holds the total number of rows for the given design
            g.TotalOpenRows = 0;
            // These totals are raised again during drawing: rows by DrawRow and segments by
            // DrawExtrudedSegment.
            g.TotalClosedRows = 0;
            g.TotalSegments = 0;

            // exit if no rows
            if (g.Rows == null || g.Rows.Count == 0)
            {
                // With no rows, nothing is cleared or redrawn, and g.FileDescription keeps its old
                // text.
                return;
            }


            // An exception in any row stops the remaining rows, but the description below is still
            // built from the partial totals.
            try
            {

                // The OBJ loads asynchronously, and the rows below are drawn without waiting for
                // it.
                if (g.ObjFilePath != null)
                {
                    if (g.IsRotateObj)
                    {
                        BowlCamera.Bank = -90;
                    }
                    else
                    {
                        BowlCamera.Bank = 0;
                    }

                    fileName = g.ObjFilePath;

                    LoadObj(fileName);
                }
                else
                {
                    // Without an OBJ path any previously loaded model is removed.
                    Model.Content = null;
                }


                // A scale factor inversely proportional to the vessel height.
                g.HtAdjustment = 10 / g.VesselHeight;

                var cutawayView = new CutawayView();
                // Group is cleared only after all early exits, so a cancelled draw keeps the old
                // bowl.
                Group.Children.Clear();

                currentY = 0;
                currentRotationAngle = 0;//just a place holder for now
                // RowNum and currentRotationAngle restart so row keys and offsets are the same on
                // every redraw.
                RowNum = 0;
                g.FeatureSegments = 0;

                foreach (var row in g.Rows)
                {
                    // set up some things before drawing each row
                    useSegments = row.Segments > 0 ? row.Segments : g.DefSegments;

                    // Integer division. A default of 24 gives 48 for wide, 12 for thin and 6
                    // for verythin; 18 with verythin gives 4.
                    switch (row.segmentSpan)
                    {
                        case Row.SegmentSpan.wide:
                            useSegments = useSegments * 2;
                            break;

                        case Row.SegmentSpan.thin:
                            useSegments = useSegments / 2;
                            break;

                        case Row.SegmentSpan.verythin:
                            useSegments = useSegments / 4;
                            break;

                        case Row.SegmentSpan.normal:
                            break;
                    }

                    if (row.rowType == Row.RowType.feature)
                    {
                        // Holds the segment count of the last feature row met, because later
                        // feature rows overwrite it.
                        g.FeatureSegments = useSegments;
                    }

                    if (row.Thickness > 0)
                    {
                        useThickness = row.Thickness;
                    }
                    else
                    {
                        // Without its own thickness, a row uses the default minus 0.01. A default
                        // of 0.75 gives rows 0.74 thick, and currentY advances by that amount.
                        useThickness = g.DefThickness - .01;
                    }

                    // Zero or negative row values fall back to the vessel defaults, for gap here
                    // and for species on the next statement.
                    useGap = row.Gap > 0 ? row.Gap : g.DefGap;

                    useSpecies = row.Species > 0 ? row.Species : g.DefSpecies;

                    // A rowDefault row takes the vessel's default type name, so the switches below
                    // work with a concrete type.
                    if (row.rowType.ToString() == "rowDefault")
                    {
                        thisRowType = g.DefRowType.ToString();
                    }
                    else
                    {
                        thisRowType = row.rowType.ToString();
                    }

                    // A disk row is drawn only when it has its own thickness. If it has none,
                    // nothing is drawn and currentY does not move. Every other type name,
                    // including open, goes to DrawRow.
                    switch (thisRowType)
                    {
                        case "disk":
                            {
                                if (row.Thickness > 0)
                                {
                                    DrawDisk(row.OutsideRadius);
                                }
                            }
                            break;

                        default:
                            {
                                DrawRow(row.OutsideRadius, row.InsideRadius);
                            }
                            break;
                    }

                    // RowNum advances for every row, drawn or not, so row keys follow positions in
                    // g.Rows.
                    RowNum++;
                }
            }
            catch (Exception e)
            {
                // Shows the error, and the description below is still built.
                MessageBox.Show(e.Message.ToString());
            }

            var sbDesc = new StringBuilder();
            // A result looks like "Details: 12/0, <thickness>, 144/20, tornado: ". That is default
            // segments/gap, thickness to three decimals in inches or mm, total segments, then the
            // painted count, or the tornado count when no painted list exists, then the bowl type.
            sbDesc.Append("Details: " + g.DefSegments + "/" + g.DefGap + ", ");
            sbDesc.Append(formulas.GetINorMm(g.DefThickness, g.IsMetric, 3) + ", ");
            sbDesc.Append(g.TotalSegments.ToString());
            //adds if painted segment

            if (g.PaintedSegments != null && g.PaintedSegments.Count > 0)
            {
                sbDesc.Append("/" + g.PaintedSegments.Count.ToString());
            }
            else if (g.TornadoSegments != null && g.TornadoSegments.Count > 0)
            {
                sbDesc.Append("/" + g.TornadoSegments.Count.ToString());
            }

            //adds type of bowl
            sbDesc.Append(", " + g.bowlType + ": ");

            g.FileDescription = sbDesc.ToString();

            var parentWindow = (MainForm)Window.GetWindow(this);
        }




        /// <summary>
        /// Draws the row of species
        /// </summary>
        /// <param name="outsideRadius">The outside radius.</param>
        /// <param name="insideRadius">The inside radius.</param>
        private void DrawRow(double outsideRadius, double insideRadius)
        {
            //apply offset
            currentRotationAngle = currentRotationAngle + 360d / useSegments / 2;

            // The half-segment offset is added before this switch, so a type name that matches no
            // case still shifts the next row and still raises currentY, but draws nothing.
            switch (thisRowType)
            {
                case "rowDefault":
                case "closed":
                case "feature":
                case "alternating":
                case "accent":
                    // Every closed-style row counts as closed here, and its segment angle comes
                    // from the segment count alone, with no gap.
                    g.TotalClosedRows++;
                    segAngle = formulas.GetClosedSegmentAngle(useSegments);

                    longSel = formulas.SegEdgeLengthLong(outsideRadius, segAngle);
                    shortSel = formulas.SegEdgeLengthShort(insideRadius, segAngle);

                    // The spacer split applies only to featurering bowls with SpacerInch above 0.
                    // SpacerTarget 0 picks default or closed rows, 1 picks feature rows, and 2
                    // picks both. For example, a feature row with SpacerTarget 0 takes the plain
                    // path below.
                    if ((thisRowType == Row.RowType.rowDefault.ToString() &&
                         g.SpacerInch > 0 && g.SpacerTarget == 0 && g.bowlType == g.BowlType.featurering ||
                         (thisRowType == Row.RowType.closed.ToString() &&
                          g.SpacerInch > 0 && g.SpacerTarget == 0 && g.bowlType == g.BowlType.featurering)) ||

                        ((thisRowType == Row.RowType.rowDefault.ToString() &&
                          g.SpacerInch > 0 && g.SpacerTarget == 2 && g.bowlType == g.BowlType.featurering) ||
                         (thisRowType == Row.RowType.closed.ToString() &&
                          g.SpacerInch > 0 && g.SpacerTarget == 2 && g.bowlType == g.BowlType.featurering)) ||

                        (thisRowType == Row.RowType.feature.ToString() &&
                         g.SpacerInch > 0 && g.SpacerTarget == 1 && g.bowlType == g.BowlType.featurering) ||

                        (thisRowType == Row.RowType.feature.ToString() &&
                         g.SpacerInch > 0 && g.SpacerTarget == 2 && g.bowlType == g.BowlType.featurering))
                    {
                        //if open  or out
                        formulas.GetOpenSegmentAngle(useGap, useSegments);
                        // Width of the spacer strip, from the spacer size and this row's
                        // segmentAngle.
                        vsSel = formulas.SpacerWidth(g.SpacerInch, segAngle);
                        //draw the top ring
                        Points = new List<Point>();

                        // Main piece: the full edge on the low side, stopping vsSel short of the
                        // high edge at both radii. The points go outside-low, outside-high,
                        // inside-high, inside-low.
                        Points.Add(new Point(outsideRadius, longSel / -2));
                        Points.Add(new Point(outsideRadius, longSel / 2 - vsSel));
                        Points.Add(new Point(insideRadius, shortSel / 2 - vsSel));
                        Points.Add(new Point(insideRadius, shortSel / -2));

                        // DrawTheRing sets thisRowType to null, so the strip ring below is drawn
                        // with no row type, and the alternating texture cannot apply to it.
                        DrawTheRing(outsideRadius, insideRadius);

                        //draw the lower ring under the red spacer
                        Points.Clear();

                        if (thisRowType != Row.RowType.accent.ToString() || thisRowType != Row.RowType.feature.ToString() || thisRowType != Row.RowType.alternating.ToString())
                        {
                            // While set, every copy in the strip ring takes the feature spacer
                            // species texture from getSegImage.
                            drawVerticalSpacer = true;
                        }

                        // Strip outline: the vsSel-wide band between the main piece's high edge
                        // and the full high edge, at the same rotation as the main piece.
                        Points.Add(new Point(outsideRadius, longSel / 2 - vsSel));
                        Points.Add(new Point(outsideRadius, longSel / 2));
                        Points.Add(new Point(insideRadius, shortSel / 2));
                        Points.Add(new Point(insideRadius, shortSel / 2 - vsSel));

                        DrawTheRing(outsideRadius, insideRadius);

                        // Cleared so later rings and rows use their normal textures.
                        drawVerticalSpacer = false;
                    }
                    else
                    {
                        Points = new List<Point>();

                        Points.Add(new Point(outsideRadius, longSel / -2));
                        Points.Add(new Point(outsideRadius, longSel / 2));
                        // On plain closed rows the inside edge is moved toward the centre by
                        // ShortArcHeight for this radius and angle. Open rows below keep the
                        // inside radius as it is.
                        Points.Add(new Point(insideRadius - formulas.ShortArcHeight(insideRadius, segAngle), shortSel / 2));
                        Points.Add(new Point(insideRadius - formulas.ShortArcHeight(insideRadius, segAngle), shortSel / -2));

                        DrawTheRing(outsideRadius, insideRadius);
                    }

                    break;

                case "open":
                    // Open rows count separately, and their angle also depends on the gap, which
                    // changes both edge lengths.
                    g.TotalOpenRows++;
                    //Open After
                    segAngle = formulas.GetOpenSegmentAngle(useGap, useSegments);

                    longSel = formulas.SegEdgeLengthLong(outsideRadius, segAngle);
                    shortSel = formulas.SegEdgeLengthShort(insideRadius, segAngle);

                    Points = new List<Point>();

                    Points.Add(new Point(outsideRadius, longSel / -2));
                    Points.Add(new Point(outsideRadius, longSel / 2));
                    Points.Add(new Point(insideRadius, shortSel / 2));
                    Points.Add(new Point(insideRadius, shortSel / -2));

                    DrawTheRing(outsideRadius, insideRadius);

                    break;
            }


            //move upward for the next row
            currentY += useThickness;
        }

        /// <summary>
        /// Draws the thering.
        /// </summary>
        /// <param name="outsideRadius">The outside radius.</param>
        /// <param name="insideRadius">The inside radius.</param>
        private void DrawTheRing(double outsideRadius, double insideRadius)
        {
            //the segment number
            segNum = 0;

            // One copy is placed every twice GetClosedSegmentAngle, once for each of the
            // useSegments segments: a 30° step gives 12 copies.
            var rideAngle = formulas.GetClosedSegmentAngle(useSegments);
            //chop ride into pieces per segment
            for (double thisRide = 0; segNum < useSegments; thisRide = thisRide + rideAngle * 2)
            {
                // The loop stops on the segNum count, not on the angle, so exactly useSegments
                // copies are placed. With a 30° step and a current rotation of 15°, copies sit at
                // 15°, 45° and so on up to 345°.
                var rotationAngle = thisRide + currentRotationAngle;

                // Each copy is a new mesh, so textures can differ per copy. The call reads Points,
                // currentY and useThickness and advances seg.
                var wpfPolygonModel3D = DrawExtrudedSegment();
                // Rotates about the same up vector that the texture coordinates use and that the
                // extrusion runs along.
                wpfPolygonModel3D.Transform = new RotateTransform3D(new AxisAngleRotation3D(Ab3d.Common.Constants.UpVector, rotationAngle));
                Group.Children.Add(wpfPolygonModel3D);

                segNum++;
            }

            //offset the next row of segments for painted segment
            if (g.bowlType == g.BowlType.paintedsegment && RowNum % 2 != 0)
            {
                // On odd rows (RowNum 1, 3 and so on) of a painted-segment bowl, the rotation is
                // pulled back one full step after the ring is placed. This changes the offset the
                // next row starts from.
                currentRotationAngle -= formulas.GetClosedSegmentAngle(useSegments) * 2;
            }

            if (currentRotationAngle > 360)
            {
                // Only one wrap above 360 is done. Values pushed below zero by the step above are
                // left unchanged.
                currentRotationAngle -= 360;
            }

            //reset
            thisRowType = null;
        }

        /// <summary>
        /// Creates the extruded segment mesh translates data to physical object
        /// this is where the texture is applied to the object
        /// </summary>
        /// <returns>Model3D.</returns>
        private Model3D DrawExtrudedSegment()
        {
            //default color
            var frontTextureMaterial = new ImageBrush();

            // Parity comes from the vessel-wide seg counter, so it continues from the rows below.
            // If 24 segments came before, the first copy here is seg 25 (odd) and gets
            // AltSpecies2. The alternate species are 1-based, hence the -1.
            if (thisRowType == "alternating")
            {
                if (seg % 2 == 0)
                {
                    frontTextureMaterial = getSegImage(g.CurrentPalette[g.AltSpecies1 - 1]);
                }
                else
                {
                    frontTextureMaterial = getSegImage(g.CurrentPalette[g.AltSpecies2 - 1]);
                }
            }
            else
            {
                // Other rows index the palette with useSpecies directly. Both bowl-type cases
                // below can replace this texture.
                frontTextureMaterial = getSegImage(g.CurrentPalette[useSpecies]);
            }

            /*
            * bowl type selector
            * use a default tornado seg setting
            * check if seg is in list and if so change color
            */

            var startPoint = 0;

            switch (g.bowlType)
            {
                case g.BowlType.tornado:

                    // Every explicit case and the default compute startPoint = (seg - 1) mod unit
                    // count. For example, 3 units and seg 5 give 5 % 3 = 2, so startPoint is 1.
                    // The default case gives the same result for 8 units, but for larger counts
                    // the remainders 8 and up leave startPoint at 0.
                    switch (g.DefRepeatingUnitsTornado)
                    {
                        case 2:
                            if (seg % g.DefRepeatingUnitsTornado == 1)
                            {
                                startPoint = 0;
                            }
                            else if (seg % g.DefRepeatingUnitsTornado == 0)
                            {
                                startPoint = 1;
                            }
                            break;

                        case 3:
                            if (seg % g.DefRepeatingUnitsTornado == 1)
                            {
                                startPoint = 0;
                            }
                            else if (seg % g.DefRepeatingUnitsTornado == 2)
                            {
                                startPoint = 1;
                            }
                            else if (seg % g.DefRepeatingUnitsTornado == 0)
                            {
                                startPoint = 2;
                            }

                            break;

                        case 4:
                            if (seg % g.DefRepeatingUnitsTornado == 1)
                            {
                                startPoint = 0;
                            }
                            else if (seg % g.DefRepeatingUnitsTornado == 2)
                            {
                                startPoint = 1;
                            }
                            else if (seg % g.DefRepeatingUnitsTornado == 3)
                            {
                                startPoint = 2;
                            }
                            else if (seg % g.DefRepeatingUnitsTornado == 0)
                            {
                                startPoint = 3;
                            }

                            break;

                        case 5:
                            if (seg % g.DefRepeatingUnitsTornado == 1)
                            {
                                startPoint = 0;
                            }
                            else if (seg % g.DefRepeatingUnitsTornado == 2)
                            {
                                startPoint = 1;
                            }
                            else if (seg % g.DefRepeatingUnitsTornado == 3)
                            {
                                startPoint = 2;
                            }
                            else if (seg % g.DefRepeatingUnitsTornado == 4)
                            {
                                startPoint = 3;
                            }
                            else if (seg % g.DefRepeatingUnitsTornado == 0)
                            {
                                startPoint = 4;
                            }

                            break;

                        case 6:
                            if (seg % g.DefRepeatingUnitsTornado == 1)
                            {
                                startPoint = 0;
                            }
                            else if (seg % g.DefRepeatingUnitsTornado == 2)
                            {
                                startPoint = 1;
                            }
                            else if (seg % g.DefRepeatingUnitsTornado == 3)
                            {
                                startPoint = 2;
                            }
                            else if (seg % g.DefRepeatingUnitsTornado == 4)
                            {
                                startPoint = 3;
                            }
                            else if (seg % g.DefRepeatingUnitsTornado == 5)
                            {
                                startPoint = 4;
                            }
                            else if (seg % g.DefRepeatingUnitsTornado == 0)
                            {
                                startPoint = 5;
                            }

                            break;

                        case 7:
                            if (seg % g.DefRepeatingUnitsTornado == 1)
                            {
                                startPoint = 0;
                            }
                            else if (seg % g.DefRepeatingUnitsTornado == 2)
                            {
                                startPoint = 1;
                            }
                            else if (seg % g.DefRepeatingUnitsTornado == 3)
                            {
                                startPoint = 2;
                            }
                            else if (seg % g.DefRepeatingUnitsTornado == 4)
                            {
                                startPoint = 3;
                            }
                            else if (seg % g.DefRepeatingUnitsTornado == 5)
                            {
                                startPoint = 4;
                            }
                            else if (seg % g.DefRepeatingUnitsTornado == 6)
                            {
                                startPoint = 5;
                            }
                            else if (seg % g.DefRepeatingUnitsTornado == 0)
                            {
                                startPoint = 6;
                            }

                            break;

                        default:
                            if (seg % g.DefRepeatingUnitsTornado == 1)
                            {
                                startPoint = 0;
                            }
                            else if (seg % g.DefRepeatingUnitsTornado == 2)
                            {
                                startPoint = 1;
                            }
                            else if (seg % g.DefRepeatingUnitsTornado == 3)
                            {
                                startPoint = 2;
                            }
                            else if (seg % g.DefRepeatingUnitsTornado == 4)
                            {
                                startPoint = 3;
                            }
                            else if (seg % g.DefRepeatingUnitsTornado == 5)
                            {
                                startPoint = 4;
                            }
                            else if (seg % g.DefRepeatingUnitsTornado == 6)
                            {
                                startPoint = 5;
                            }
                            else if (seg % g.DefRepeatingUnitsTornado == 7)
                            {
                                startPoint = 6;
                            }
                            else if (seg % g.DefRepeatingUnitsTornado == 0)
                            {
                                startPoint = 7;
                            }

                            break;
                    }

                    // Records the position in g.TornadoSeg, not the species number that position
                    // maps to.
                    AddSlice(startPoint);

                    // The tornado texture replaces the one chosen above, whatever the row type.
                    frontTextureMaterial = getSegImage(g.CurrentPalette[g.TornadoSeg[startPoint]]);


                    // The key uses the vessel-wide seg, so with 24 segments per row the first copy
                    // of row 1 is keyed "1 25".
                    string thisRowSeg = RowNum.ToString() + " " + seg.ToString();
                    PaintedSegment paintedSegment = new PaintedSegment { RowSeg = thisRowSeg, Specie = g.TornadoSeg[startPoint] };
                    g.TornadoSegments.Add(paintedSegment);

                    break;

                // Painted keys use segNum, the 0-based index within the ring. The third copy of
                // row 2 looks up "2 2".
                case g.BowlType.paintedsegment:

                    bool thisSegFound = false;
                    //load saved painted Rows SegList
                    var painted = g.PaintedSegments;



                    // With no saved painted segments, no slice is recorded and the default texture
                    // stays.
                    if (g.PaintedSegments != null && g.PaintedSegments.Count > 0)
                    {

                        //find location
                        var myRowSeg = RowNum.ToString() + " " + segNum.ToString();
                        var overlayBrush = new ImageBrush();

                        if (g.PaintedSegments.Count > 0)
                        {
                            // A linear search where the first entry matching the key wins, so any
                            // later duplicates are ignored.
                            for (int i = 0; i < g.PaintedSegments.Count; i++)
                            {
                                if (painted[i].RowSeg == myRowSeg)
                                {
                                    thisSegFound = true;
                                    AddSlice(painted[i].Specie);
                                    frontTextureMaterial = getSegImage(g.CurrentPalette[painted[i].Specie]);
                                    break;

                                }
                            }
                            
                        }
                        //do not color seg not picked by user
                        if (!thisSegFound)
                        {

                            // Unpainted copies are recorded with species 0 and keep the default
                            // texture chosen above.
                            AddSlice(0);
                        }
                    }

                    break;
            }

            // Advanced after the bowl-type cases, so AddSlice's seg - 1 is one less than the
            // tornado key's seg for the same copy.
            seg++;


            //create the user defined squares
            var texturePlaneNormal = new Vector3D(1, 0, 0);
            // The outline's X becomes world X (radius) and its Y becomes world Z through
            // shapeYVector. It is then extruded up the Y axis by the row thickness, starting at
            // currentY.
            var extrudeVector = new Vector3D(0, useThickness, 0);
            var shapeYVector = new Vector3D(0, 0, 1);
            var modelOffset = new Vector3D(0, currentY, 0);

            DiffuseMaterial material = new DiffuseMaterial(frontTextureMaterial);

            var segment = new GeometryModel3D
            {
                Material = material,
                Geometry = Mesh3DFactory.CreateExtrudedMeshGeometry(Points, true, modelOffset, extrudeVector, shapeYVector, ExtrudeTextureCoordinatesGenerationType.Cylindrical)
            };

            //may have multiple depending on how the geometry is created
            g.TotalSegments++;

            // The cylindrical coordinates made by the factory are replaced with a planar
            // projection onto the plane facing +X, up being the up vector.
            var mesh = (MeshGeometry3D)segment.Geometry;
            // Planar texture coordinates are calculated by determining where points fall relative to a cartesian 2D plane (defined with the Normal and Height vector)...
            mesh.TextureCoordinates = GeneratePlanarTextureCoordinates(mesh, texturePlaneNormal, Ab3d.Common.Constants.UpVector);



            return segment;
        }

        /// <summary>
        /// Adds the slice to g for determining painted segments 
        /// and managing the structure of the pope for creating the pipe.
        /// </summary>
        /// <param name="SpeciesIndex"></param>
        private void AddSlice(int SpeciesIndex)
        {
            //add data based on the row and seg number
            string theRowSeg = RowNum.ToString() + " " + (seg - 1).ToString();
            // The key is "RowNum seg-1" for the copy being drawn. Entries gather in g.PieSlices,
            // which DrawVessel replaces with a new list on every redraw.
            var thisSlice = new PieSlice { RowSeg = theRowSeg, SpeciesIndex = SpeciesIndex };

            g.PieSlices.Add(thisSlice);
        }

        /// <summary>
        /// Gets the seg image.
        /// </summary>
        /// <param name="species">The image.</param>
        /// <returns>ImageBrush.</returns>
        private ImageBrush getSegImage(string species)
        {
            string filePath = Context.GetDocumentFolderPath.LocationPath;
            filePath = filePath + "\\Species\\";

            // A null or empty species makes the path just the folder, which File.Exists reports as
            // missing. So it gets notfound.jpg here as well.
            if (!File.Exists(filePath + species))
            {
                return new ImageBrush
                {
                    ImageSource = new BitmapImage(new Uri(filePath + "notfound.jpg", UriKind.Absolute)),
                };
            }

            if (species == null || species == "")
            {
                return new ImageBrush
                {
                    ImageSource = new BitmapImage(new Uri(filePath + "notfound.jpg", UriKind.Absolute)),
                };
            }

            // Normal case: the requested species image.
            if (!drawVerticalSpacer)
            {
                return new ImageBrush
                {
                    ImageSource = new BitmapImage(new Uri(filePath + species, UriKind.Absolute)),
                };
            }

            // Spacer case: reached only when the requested species file exists, it then uses the
            // palette entry at g.FeatureSpacerSpecie instead.
            return new ImageBrush
            {
                ImageSource = new BitmapImage(new Uri(filePath + g.CurrentPalette[g.FeatureSpacerSpecie], UriKind.Absolute)),
            };
        }

        /// <summary>
        /// Draws the disk.
        /// </summary>
        /// <param name="outsideRadius">The outside radius.</param>
        private void DrawDisk(double outsideRadius)
        {
            // A disk is one solid cylinder, not a ring of segments. It does not touch seg,
            // g.PieSlices, g.TotalSegments or the rotation offset.
            DiffuseMaterial material = new DiffuseMaterial(getSegImage(g.CurrentPalette[useSpecies]));

            // Placed at currentY with height useThickness and 36 divisions around.
            Model3D model = Model3DFactory.CreateCylinder(new Point3D(0, currentY, 0), outsideRadius, useThickness, 36, true, material);


            Group.Children.Add(model);

            // The next row starts on top of the disk.
            currentY += useThickness;
        }





        /// <summary>
        /// Produces texture coordinates for a MeshGeometry3D based on the planar position of mesh's positions relative to a cartesian plane defined by plane normal and height vector.
        /// </summary>
        /// <param name="mesh">The MeshGeometry3D for which the texture coordinates have to be calculated</param>
        /// <param name="planeNormalVector">Plane normal vector</param>
        /// <param name="planeHeightVector">Plane height vector</param>
        /// <param name="flipXCoordinate">When true access x texture coordinate is flipped</param>
        /// <param name="flipYCoordinate">When true access y texture coordinate is flipped</param>
        /// <param name="flipBackwardFacingXCoordinate">When true the x coordinate flipping is reversed for positions whose normal faces away from the plane</param>
        /// <returns>Texture coordinates</returns>
        public static PointCollection GeneratePlanarTextureCoordinates(MeshGeometry3D mesh, Vector3D planeNormalVector, Vector3D planeHeightVector,
                                                                bool flipXCoordinate = false,
                                                                bool flipYCoordinate = false,
                                                                bool flipBackwardFacingXCoordinate = false)
        {
            Rect projectedPlaneRect;
            // Projects every mesh position onto the plane. projectedPlaneRect is the bounding
            // rectangle of the projected points and is used to scale them to 0–1.
            List<Point> pointsOnPlane = Ab3d.Utilities.MeshUtils.Project3DPointsTo2DPlane(mesh.Positions, planeNormalVector, planeHeightVector, out projectedPlaneRect);

            double left       = projectedPlaneRect.X;
            double top        = projectedPlaneRect.Y;
            double planeWidth = projectedPlaneRect.Width;
            double planeHeight = projectedPlaneRect.Height;
           

            Vector3DCollection normals = null;
            if (flipBackwardFacingXCoordinate)
            {
                normals = mesh.Normals;
                // Normals are calculated only when the mesh has none, or fewer than it has
                // positions.
                if (normals == null || normals.Count < mesh.Positions.Count)
                    normals = Ab3d.Utilities.MeshUtils.CalculateNormals(mesh, flipNormal: false);
            }

            int positionsCount = pointsOnPlane.Count;
            for (int i = 0; i < positionsCount; i++)
            {
                var pointOnPlane = pointsOnPlane[i];

                // Scales to 0–1 across the bounding box. With left 2, width 4 and a point at 4, x
                // is 0.5. A zero width yields a non-finite value.
                double x = (pointOnPlane.X - left) / planeWidth;
                // With the default arguments x is flipped (0.25 becomes 0.75), so flipXCoordinate
                // = true gives the unflipped mapping.
                bool thisFlipXCoordinate = !flipXCoordinate;
                if (flipBackwardFacingXCoordinate)
                {
                    // When dot product is negative the normal faces away from the plane and flipping the x coordinate is reversed
                    if (Vector3D.DotProduct(planeNormalVector, normals[i]) < 0) 
                        thisFlipXCoordinate = !thisFlipXCoordinate;
                }

                if (thisFlipXCoordinate)
                    x = 1 - x;

                double y = (pointOnPlane.Y - top) / planeHeight;
                // Also flipped by default, because WPF texture coordinates count rows from the top
                // while the plane height runs upward.
                if (!flipYCoordinate)
                    y = 1 - y;
                

                // Overwritten in place, so index i keeps matching mesh.Positions[i].
                pointsOnPlane[i] = new Point(x, y);
            }

            return new PointCollection(pointsOnPlane);
        }

        #region SaveProfileImage() - save profile picture
        /// <summary>
        /// Saves the profile image.
        /// </summary>
        public void SaveProfileImage()
        {
        }
        #endregion SaveProfileImage() - save profile picture
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // Each collection is first turned into a JSON string and stored as a string property.
            // In the file these appear as escaped strings nested inside the outer JSON.
            string profile = Newtonsoft.Json.JsonConvert.SerializeObject(ixrano.Common.g.ProfilePoints);
            string featureRows = Newtonsoft.Json.JsonConvert.SerializeObject(ixrano.Common.g.FeatureRows);
            string paintedSegments = Newtonsoft.Json.JsonConvert.SerializeObject(ixrano.Common.g.PaintedSegments);

            // Name, DefIsSpacer and DefRotation are fixed values, and the rest is copied from g.
            var myPlan = new
            {
                Name = "My First Bowl",
                DefGap = ixrano.Common.g.DefGap,
                DefIsSpacer = false,
                DefRepeatingUnitsTornado = ixrano.Common.g.DefRepeatingUnitsTornado,
                DefRepeatingUnits = ixrano.Common.g.DefRepeatingUnits,
                DefRotation = .5,
                DefSegments = ixrano.Common.g.DefSegments,
                DefThickness = ixrano.Common.g.DefThickness,
                Profile = profile,
                FeatureRows = featureRows,
                PaintedSegments = paintedSegments
            };

            // serialize JSON directly to a file

            using (StreamWriter file = File.CreateText("thePlan.json"))
            {
                // Written to thePlan.json in the current working directory. File.CreateText
                // overwrites any existing file.
                Newtonsoft.Json.JsonSerializer serializer = new Newtonsoft.Json.JsonSerializer();
                serializer.Serialize(file, myPlan);
            }




            var newProfile = new Profile();
            newProfile.ProfileName = "profile";
            newProfile.ProfileImagePath = string.Empty;
            newProfile.ProfileRating = 5;
            newProfile.CategoryId = 0;
            newProfile.IsActive = true;
            newProfile.LastModifiedDate = DateTime.Now;

            // The id stays an empty string, so every ProfilePoint and the Plan built below get an
            // empty ProfileId.
            var profileId = "";
            foreach (var pdPoint in ixrano.Common.g.ProfilePoints)
            {

                var pp = new ProfilePoint();
                pp.ProfileId = profileId;

                pp.Offset = pdPoint.Offset;
                pp.Radius = pdPoint.Radius;
                pp.IsSharpEdge = false;

            }


            var newPlan = new DataAccess.Entity.Plan();
            newPlan.ProfileId = profileId;
            newPlan.PlanName = "planname";
            newPlan.PaintedSegments = null;
            newPlan.PlanImagePath = null;
            newPlan.PlanRating = null;
            newPlan.IsActive = true;
            newPlan.LastModifiedDate = DateTime.Now;

            //save the feature rows

            foreach (var row in ixrano.Common.g.FeatureRows)
            {
                var featureRow = new FeaturedRow();
                // Every feature row gets PlanId "0". Convert.ToInt32 stores the enum fields as
                // their integer values.
                featureRow.PlanId = "0";

                featureRow.PaintStyle = Convert.ToInt32(row.paintStyle);
                featureRow.SegmentSpan = Convert.ToInt32(row.segmentSpan);
                featureRow.RowType = Convert.ToInt32(row.rowType);
                featureRow.Species = row.Species;
                featureRow.Segments = row.Segments;

                featureRow.OutsideRadius = row.OutsideRadius;
                featureRow.InsideRadius = row.InsideRadius;
                featureRow.Thickness = row.Thickness;
                featureRow.Gap = row.Gap;
                featureRow.Rotation = row.Rotation;
                featureRow.IsSpacer = row.IsSpacer;
            }
        }
        #region obj upload
        private void LoadObj(string fileName)
        {
            // A call made while a load is running returns at once, so that file is not loaded, and
            // DrawVessel carries on without it.
            if (isLoading)
            {
                return;
            }

            // The worker delegate reads the parameter, not this.fileName, so a DrawVessel that
            // sets the field during the load cannot change the file being read.
            this.fileName = fileName;
            // Cleared before the start so the continuation sees only this load's result.
            this.wpf3DModel = null;
            // Captured by both delegates. It is written on the worker thread and read in the
            // continuation, which runs only after the task finishes.
            Exception loadError = null;

            // start loading the file on another thread to keep the app responsive
            var task = new Task(delegate ()
            {
                // A read failure leaves wpf3DModel null and is kept for the UI continuation,
                // which shows it and skips the model.
                try
                {
                    // Get the file's folder - this is used to look for the material files 
                    string folder = System.IO.Path.GetDirectoryName(fileName);

                    // The Silver material is passed to the reader together with the file's folder.
                    var material = new DiffuseMaterial(Brushes.Silver);

                    // The model is built on the worker thread. Freezing it right after makes it
                    // usable from the UI thread that assigns it to Model.Content.
                    wpf3DModel = readerObj.ReadModel3D(fileName, folder, material);

                    // Freeze the created 3D model
                    if (wpf3DModel != null)
                        wpf3DModel.Freeze();
                }
                catch (Exception ex)
                {
                    // The failure is stored, and wpf3DModel stays null so the continuation skips
                    // the model.
                    loadError = ex;
                }
            });

            // When the model is defined, then continue with this action on UI thread. 
            // This is done with the use of TaskScheduler.FromCurrentSynchronizationContext() that will set the action in the current UI SynchronizationContext.
            task.ContinueWith(delegate (Task t)
            {
                // Runs on the synchronization context captured when LoadObj is called, so LoadObj
                // must be called from the UI thread.
                try
                {
                    if (loadError != null)
                    {
                        // Shows the failure. The null model then skips the rest, leaving
                        // Model.Content as it was.
                        MessageBox.Show(loadError.Message.ToString());
                    }
                    if (this.wpf3DModel != null)
                    {
                        // Builds an indented text tree of the loaded objects using the reader's
                        // names.
                        GetObjectsDescription(this.wpf3DModel, readerObj.NamedObjects);

                        // Collect eventual errors that could happen during the loading
                        if (readerObj.Errors != null && readerObj.Errors.Count > 0)
                        {
                            StringBuilder sb = new StringBuilder();
                            sb.AppendLine("Obj file errors:");
                            foreach (string error in readerObj.Errors)
                                sb.AppendLine(error);
                            MessageBox.Show(sb.ToString());
                        }


                        // Set root Model3D object to Content of ModelVisual3D
                        Model.Content = this.wpf3DModel;

                        // Refreshes the camera so it takes the new content into account.
                        BowlCamera.Refresh();

                    }

                    // Cleared on the UI thread, which allows the next LoadObj call.
                    this.isLoading = false;
                }
                finally
                {
                    // The finally block restores the cursor whatever happened above.
                    Mouse.OverrideCursor = null; // Restore normal cursor
                }

            }, TaskScheduler.FromCurrentSynchronizationContext());

            // The flag and wait cursor are set before Start, so the continuation can safely clear
            // them.
            isLoading = true;
            Mouse.OverrideCursor = Cursors.Wait; // Show wait cursor
            task.Start();
        }

        private string GetObjectsDescription(Model3D rootModel, Dictionary<string, Model3D> namedObjects)
        {
            // Inverts the reader's name map so a model can be looked up by reference. If a model
            // appears under two names, the last one wins.
            var names = new Dictionary<Model3D, string>(namedObjects.Count);
            foreach (var item in namedObjects)
                names[item.Value] = item.Key;

            var sb = new StringBuilder();
            // Starts at the root with no indentation.
            AddObjectsDescription(rootModel, sb, names, 0);

            return sb.ToString();
        }

        private void AddObjectsDescription(Model3D model, StringBuilder sb, Dictionary<Model3D, string> namedObjects, int indent)
        {
            string name;
            // Looks up the reader's name for this model.
            if (namedObjects.TryGetValue(model, out name))
                name += "  ";
            else
                name = "";


            name = model.GetName();
            if (name == null)
            {
                name = "";
            }
            else if (name.Length > 0)
            {
                name += " ";
            }

            // Appends a line of the form indent, name, then the type name in brackets, for example
            // "  Body [GeometryModel3D]", ending in CRLF.
            sb.AppendFormat("{0}{1}[{2}]\r\n", new string(' ', indent), name, model.GetType().Name);


            Model3DGroup group = model as Model3DGroup;
            // The tree below the root is walked only while g.ObjFilePath is set. Otherwise only
            // the root line is written.
            if (g.ObjFilePath == null)
            {

                group = null;
            }

            if (group != null)
            {
                // Children are indented two more spaces than their parent.
                foreach (var model3D in group.Children)
                    AddObjectsDescription(model3D, sb, namedObjects, indent + 2);
            }
        }
        #endregion
    }//class

} //namespace
