/*
 * Edits the bowl-design settings held in g and redraws a 3D preview of the vessel whenever one
 * changes. The constructor fills the controls from g while clickEventsOn is false, then turns it
 * on; from then on each UI handler writes its control's value into g and its row lists and calls
 * DrawVessel. DrawVessel clears the model group and walks the row lists from the bottom up. For
 * each row it resolves row values into the shared use* fields, then calls DrawRow or DrawDisk, and
 * both raise currentY by the row's thickness. DrawRow puts one segment outline in Points and calls
 * DrawTheRing, which places rotated copies built by DrawExtrudedSegment. Because these methods
 * pass data through fields rather than parameters, Points, the use* fields, thisRowType and
 * currentY must be set before DrawTheRing runs.
 */
using Context = DataAccess.Context;
namespace ixrano.UserControls
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Media.Media3D;
    using Ab3d.Cameras;
    using Ab3d.Common;
    using Ab3d.Common.Cameras;
    using Ab3d.Models;
    using Ab3d.Meshes;
    using Ab3d.Utilities;
    using ixrano.Common;
    using ixrano.Forms;
    using DataAccess;
    using DataAccess.Entity;
    using Telerik.Windows.Controls;

public partial class Storyboard : UserControl

    {
        #region Variables

        /// <summary>
        /// Gate read at the top of every handler. While false, handlers return at once, so values
        /// that code assigns to controls are neither written back into g nor redrawn. It is false
        /// during construction and is switched off briefly wherever code ticks radio buttons or
        /// copies spinner values.
        /// </summary>
        private bool clickEventsOn = false;

        #region OOP Objects
        /// <summary>
        /// Supplies the segment angles, edge lengths, spacer width and arc height that DrawRow and
        /// DrawTheRing build each ring from.
        /// </summary>
        private readonly Formulas formulas;
        /// <summary>
        /// Called to run CreateRows and then GetDiameters before a redraw, after the feature
        /// selection or the feature thickness changes.
        /// </summary>
        private readonly BowlEngine bowlEngine;
        private g g;
        #endregion

        /// <summary>
        /// Outline of one segment in its local plane, with X as distance from the axis and Y as
        /// position along the segment's edge. DrawRow replaces or clears it for every ring, and
        /// DrawExtrudedSegment extrudes it into a solid.
        /// </summary>
        public List<Point> Points;
        /// <summary>
        /// Height at which the next row's bottom sits. DrawVessel resets it to 0, and each row,
        /// disk or one-unit band raises it. ResetCamera aims at half of it.
        /// </summary>
        double currentY;
        /// <summary>
        /// Running start angle in degrees for the next ring. DrawRow adds half a segment step per
        /// row so that seams on stacked rings do not line up. For 12 segments, 360 / 12 / 2 adds 15
        /// degrees per ring.
        /// </summary>
        double currentRotationAngle;
        /// <summary>
        /// When true, DrawTheRing counts each segment twice in totSegments.
        /// </summary>
        private bool isSpacer;
        /// <summary>
        /// Chord lengths at the outside and inside radius for the current ring, worked out in
        /// DrawRow from segAngle.
        /// </summary>
        double longEdgeLength;
        double shortEdgeLength;
        /// <summary>
        /// Width of the strip cut from each segment when a vertical spacer is drawn; set only in
        /// the spacer branch of DrawRow.
        /// </summary>
        double spacerWidth;
        double segAngle;
        /// <summary>
        /// The use* fields hold the values resolved for the row being drawn: the row's own value if
        /// positive, otherwise the g default. DrawVessel sets them before each DrawRow or DrawDisk
        /// call, and the drawing methods read them in place of parameters.
        /// </summary>
        int useSegments;
        int useSpecies;
        double useGap;
        double useThickness;
        Row.RowType useRowType;
        public string CustomImage;
        /// <summary>
        /// Zero-based index of the segment inside the current ring. DrawTheRing resets it per ring,
        /// and the painted-segment lookup builds its key from it.
        /// </summary>
        int segNum;
        /// <summary>
        /// Counts rows only in the non-feature branch of DrawVessel; in a featurering bowl it stays
        /// 0. DrawTheRing uses its parity, and the painted-segment key starts with it.
        /// </summary>
        public int RowNum;
        /// <summary>
        /// Running count of segments added by DrawTheRing.
        /// </summary>
        int totSegments;
        /// <summary>
        /// Row tag compared as a string. DrawRow checks "rowDefault" and "feature" to decide on a
        /// spacer, and DrawExtrudedSegment checks "alternating". DrawTheRing sets it to null after
        /// each ring so it does not carry into the next row.
        /// </summary>
        private string thisRowType;


        /// <summary>
        /// While true, getSegImage returns the FeatureSpacerSpecie texture whatever species it is
        /// asked for. DrawRow sets it only around the ring of spacer strips.
        /// </summary>
        private bool drawVerticalSpacer = false;
        private bool isFeatureAlternateFlag = false;
        /// <summary>
        /// Set to true by IsAlternating_Click after it redraws; nothing in this control sets it
        /// back to false.
        /// </summary>
        public bool IsFeatureAlternateFlag
        {
            get { return this.isFeatureAlternateFlag; }
            set { this.isFeatureAlternateFlag = value; }
        }

        /// <summary>
        /// One-based segment counter that runs across the whole vessel rather than per ring.
        /// DrawVessel resets it and DrawExtrudedSegment increments it. Alternating and tornado
        /// textures use its remainder, so a pattern carries on from one ring into the next.
        /// </summary>
        private int seg = 1;
        #endregion

        #region Constructor


        /// <summary>
        /// Named XAML elements exist only after InitializeComponent, so image loading and the copy
        /// of settings into controls come after it. clickEventsOn is switched on last, so nothing
        /// done here writes back to g.
        /// </summary>
        public Storyboard()
        {
            this.formulas = new Formulas();
            this.g = new ixrano.Common.g();
            this.bowlEngine = new BowlEngine();
            this.InitializeComponent();
            this.LoadSpecieImages();
            // Runs while clickEventsOn is false, so the values copied from g are not written back
            // and nothing is drawn. Its closing SetVisibility leaves handlers off, so
            // FillRepeatPaintCb below runs with handlers off too.
            this.SetStoryboardProperties();
            this.FillRepeatPaintCb();

            // From here on, a value change in any control updates g and redraws.
            this.clickEventsOn = true;
        }
        #endregion

        #region Events

        #region Window events

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // clickEventsOn is already true here, so each value assigned inside
            // SetStoryboardProperties can raise its handler and a redraw. This pass also restores
            // the repeats index against the list FillRepeatPaintCb has filled. The preview is then
            // drawn from the rows as they stand.
            SetStoryboardProperties();
            SetUOMVisibility();
            DrawVessel();
        }

        /// <summary>
        /// Shows only one spinner of each inch and metric pair. The handlers read the spinner that
        /// matches g.IsMetric, so the visible one is the one that counts. Only the three panels
        /// named here switch; SetStoryboardProperties still writes values into both spinners of
        /// every pair.
        /// </summary>
        public void SetUOMVisibility()
        {

            if (!ixrano.Common.g.IsMetric)
            {
                AccentThicknessInch.Visibility = Visibility.Visible;
                AccentThicknessMetric.Visibility = Visibility.Collapsed;
                FeatureThicknessInch.Visibility = Visibility.Visible;
                FeatureThicknessMetric.Visibility = Visibility.Collapsed;
                NonFeatureAccentInch.Visibility = Visibility.Visible;
                NonFeatureAccentMetric.Visibility = Visibility.Collapsed;

            }
            else
            {
                AccentThicknessInch.Visibility = Visibility.Collapsed;
                AccentThicknessMetric.Visibility = Visibility.Visible;
                FeatureThicknessInch.Visibility = Visibility.Collapsed;
                FeatureThicknessMetric.Visibility = Visibility.Visible;
                NonFeatureAccentInch.Visibility = Visibility.Collapsed;
                NonFeatureAccentMetric.Visibility = Visibility.Visible;
            }
        }
           

        #endregion

        #region Set Text
        /// <summary>
        /// Copies every stored setting from g into its control and redraws nothing itself. Metric
        /// spinners get the inch value times 25.4, rounded to whole millimetres: 0.25 in gives 6.35
        /// and shows 6. The method ends with ResetCamera and SetVisibility.
        /// </summary>
        private void SetStoryboardProperties()
        {
            #region Set Up Radio Buttons all false

            // All three feature radios are cleared first; they are ticked again further down with
            // handlers suppressed.
            featurePlusTwo.IsChecked = false;
            featurePlusOne.IsChecked = false;
            featureOnly.IsChecked = false;


            #endregion

            NextPalette.Content = "Species Palette:" + g.Palettes[g.DefPalette].Name;
            #region Set default values.
            // AltSpecies values are kept 1-based in g; DrawExtrudedSegment subtracts 1 when it
            // indexes the palette.
            this.AltSpecies1.Value = Convert.ToDouble(g.AltSpecies1);
            this.AltSpecies2.Value = Convert.ToDouble(g.AltSpecies2);
            // Span indexes follow the span handlers: 0 is normal, 1 is wide, and any other index
            // is thin.
            FeatureSegmentSpan.SelectedIndex = g.FeatureSegmentSpan;
            InnerSegmentSpan.SelectedIndex = g.InnerSegmentSpan;
            OuterSegmentSpan.SelectedIndex = g.OuterSegmentSpan;
            InnerThicknessUpDown.Value = g.InnerThicknessUpDown;
            OuterThicknessUpDown.Value = g.OuterThicknessUpDown;
            // Same conversion for each metric spinner: inches times 25.4, rounded to 0 decimals,
            // so 0.5 in shows 13 mm after 12.7 rounds up.
            InnerThicknessUpDownMetric.Value = Math.Round(g.InnerThicknessUpDown*25.4, 0);
            OuterThicknessUpDownMetric.Value = Math.Round(g.OuterThicknessUpDown * 25.4, 0); 
            FeatureThicknessUpDown.Value = g.FeatureThickness;
            FeatureThicknessUpDownMetric.Value = Math.Round(g.FeatureThickness * 25.4, 0);
            TopRowThicknessUpDown.Value = g.TopRowThicknessUpDown;
            TopRowThicknessUpDownMetric.Value = Math.Round(g.TopRowThicknessUpDown * 25.4, 0);
            NonFeatureAccentThickness.Value = g.NonFeatureAccentThickness;
            NonFeatureAccentThicknessMetric.Value = Math.Round(g.NonFeatureAccentThickness * 25.4, 0);
            IsBottomSegmented.IsChecked = g.IsBottomSegmented;
            TopSegmentSpan.SelectedIndex = g.TopSegmentSpan;

            // Each accent checkbox mirrors its flag. The matching row types are not touched here;
            // AccentRingsShown_OnClick sets those.
            if (g.IsUpperAccentShown)
            {
                IsUpperAccentShown.IsChecked = true;
            }
            else
            {
                IsUpperAccentShown.IsChecked = false;
            }

            if (g.IsLowerAccentShown)
            {
                IsLowerAccentShown.IsChecked = true;
            }
            else
            {
                IsLowerAccentShown.IsChecked = false;
            }

            FeatureLinked.IsChecked = g.FeatureLinked;

            // Linked mode hides every outer-row control and relabels the inner controls for all
            // accent rows, the same layout FeatureLinked_Click applies.
            if (g.FeatureLinked)
            {
                OuterThicknessUpDown.Visibility = Visibility.Hidden;
                OuterThicknessUpDownMetric.Visibility = Visibility.Hidden;
                InnerText.Text = "All Accent Rows:";
                OuterText.Visibility = Visibility.Hidden;
                OuterSegmentSpan.Visibility = Visibility.Hidden;
                OuterSpecieTextBox.Visibility = Visibility.Hidden;
            }
            else
            {
                OuterThicknessUpDown.Visibility = Visibility.Visible;
                OuterThicknessUpDownMetric.Visibility = Visibility.Visible;
                InnerText.Text = "Inner Rows:";
                OuterText.Visibility = Visibility.Visible;
                OuterSegmentSpan.Visibility = Visibility.Visible;
                OuterSpecieTextBox.Visibility = Visibility.Visible;
            }
            
            // Species are stored as 0-based palette indexes and shown 1-based, so a stored 0 shows
            // as 1.
            InnerSpecieTextBox.Value = g.InnerSpecieTextBox + 1;
            OuterSpecieTextBox.Value = g.OuterSpecieTextBox + 1;
            // The feature's species is held only by its row, which exists once rows are built.
            if (g.FeatureRows != null)
                FeatureSpecieTextBox.Value = g.FeatureRows[2].Species + 1;
            InnerThicknessUpDown.Value = g.InnerThicknessUpDown;
            OuterThicknessUpDown.Value = g.OuterThicknessUpDown;

            // Any FeatureSelection other than the two named values, including null, selects
            // Feature Only. The radio only shows it: FeatureRowButton_Checked, which resets the
            // accent rows, runs for the user's choice alone.
            bool eventsOn = clickEventsOn;
            clickEventsOn = false;
            featureOnly.IsChecked = false;
            featurePlusOne.IsChecked = false;
            featurePlusTwo.IsChecked = false;
            if (g.FeatureSelection == "featurePlusTwo")
            {
                featurePlusTwo.IsChecked = true;
            }
            else if (g.FeatureSelection == "featurePlusOne")
            {
                featurePlusOne.IsChecked = true;
            }
            else
            {
                featureOnly.IsChecked = true;
            }
            clickEventsOn = eventsOn;



            // DrawVessel uses MaxRadius as the outside radius and MaxRadius - 1 as the inside one.
            // Substituting 4 for 0 gives rings from radius 3 to 4 instead of a negative inside
            // radius.
            if (g.MaxRadius == 0)
                g.MaxRadius = 4;
            #endregion

            #region Set up Storyboard Parameters
            IsFeatureAlternating.IsChecked = g.IsFeatureAlternating;
            FeatureLinked.IsChecked = g.FeatureLinked;
            TopRowThicknessUpDown.Value = g.TopRowThicknessUpDown;
            IsTopDisk.IsChecked = g.IsTopDisk;

            AccentSpecie.Value = g.AccentSpecie;
            TopSpecie.Value = g.TopSpecie;
            AltSpecies1.Value = g.AltSpecies1;
            AltSpecies2.Value = g.AltSpecies2;
            RepeatPaintsTornado.SelectedIndex = g.RepeatPaintsTornado;

             // Tornado entries are 0-based palette indexes shown 1-based. All eight are read, so
             // g.TornadoSeg needs at least eight elements.
             SegInt1.Value = g.TornadoSeg[0] + 1;
             SegInt2.Value = g.TornadoSeg[1] + 1;
             SegInt3.Value = g.TornadoSeg[2] + 1;
             SegInt4.Value = g.TornadoSeg[3] + 1;
             SegInt5.Value = g.TornadoSeg[4] + 1;
             SegInt6.Value = g.TornadoSeg[5] + 1;
             SegInt7.Value = g.TornadoSeg[6] + 1;
             SegInt8.Value = g.TornadoSeg[7] + 1;
            #endregion
            // During construction nothing has been drawn yet and currentY is still 0, so the
            // camera target sits at height 0.
            ResetCamera();
            SetVisibility();
        }
        #endregion

        #region Select Camera
        private void BowlCamera_CameraChanged(object sender, CameraChangedRoutedEventArgs e)
        {

        }

        #endregion
        #endregion

        #region Common methods
        /// <summary>
        /// Aims at the middle of the drawn height and pulls back to 2.5 times VesselHeight. A
        /// VesselHeight of 6 gives a distance of 15. The attitude of -10 tilts the view, and
        /// Refresh applies the new values.
        /// </summary>
        public void ResetCamera()
        {
            this.BowlCamera.TargetPosition = new Point3D(0, this.currentY / 2, 0);
            this.BowlCamera.Attitude = -10; 
            this.BowlCamera.Distance = g.VesselHeight*2.5;
            this.BowlCamera.Refresh();
        }

        #region Draw Segment Images
        private BitmapImage GetBmp(string filename)
        {
            BitmapImage bmpi = new BitmapImage();
            // Species images live in a Species subfolder of the document folder. The filename is
            // appended as it is, so it must be a bare file name.
            var folderpath = DataAccess.Context.GetDocumentFolderPath.LocationPath + "\\Species\\";

            // A missing file falls back to notfound.jpg in the same folder, so a palette entry
            // that names no file still shows a picture.
            if (!File.Exists(folderpath + filename))
            {
                bmpi = new BitmapImage(new Uri(folderpath + "notfound.jpg", UriKind.RelativeOrAbsolute));
              
            }
            else
            {
                bmpi = new BitmapImage(new Uri(folderpath + filename, UriKind.RelativeOrAbsolute));
            }

            return bmpi;
        }

        /// <summary>
        /// Ten thumbnails come from the selected palette's Specie0 to Specie9. The ten text values
        /// come from CurrentPalette file names without extension, numbered 1 to 10 to match the
        /// 1-based species spinners. Both the palette and CurrentPalette need ten entries, or the
        /// indexing throws.
        /// </summary>
        private void LoadSpecieImages()
        {
            List<Palette> palettes = g.Palettes;
            specie1.Source = GetBmp(palettes[g.DefPalette].Specie0);
            specie2.Source = GetBmp(palettes[g.DefPalette].Specie1);
            specie3.Source = GetBmp(palettes[g.DefPalette].Specie2);
            specie4.Source = GetBmp(palettes[g.DefPalette].Specie3);
            specie5.Source = GetBmp(palettes[g.DefPalette].Specie4);
            specie6.Source = GetBmp(palettes[g.DefPalette].Specie5);
            specie7.Source = GetBmp(palettes[g.DefPalette].Specie6);
            specie8.Source = GetBmp(palettes[g.DefPalette].Specie7);
            specie9.Source = GetBmp(palettes[g.DefPalette].Specie8);
            specie10.Source = GetBmp(palettes[g.DefPalette].Specie9);
            S0.Text = "1-Default-"+Path.GetFileNameWithoutExtension(g.CurrentPalette[0]);
            S1.Text = "2-Disk-" + Path.GetFileNameWithoutExtension(g.CurrentPalette[1]);
            S2.Text = "3-" + Path.GetFileNameWithoutExtension(g.CurrentPalette[2]);
            S3.Text = "4-" + Path.GetFileNameWithoutExtension(g.CurrentPalette[3]);
            S4.Text = "5-" + Path.GetFileNameWithoutExtension(g.CurrentPalette[4]);
            S5.Text = "6-" + Path.GetFileNameWithoutExtension(g.CurrentPalette[5]);
            S6.Text = "7-" + Path.GetFileNameWithoutExtension(g.CurrentPalette[6]);
            S7.Text = "8-" + Path.GetFileNameWithoutExtension(g.CurrentPalette[7]);
            S8.Text = "9-" + Path.GetFileNameWithoutExtension(g.CurrentPalette[8]);
            S9.Text = "10-" + Path.GetFileNameWithoutExtension(g.CurrentPalette[9]);
        }
        #endregion
        #region Draw Bowl
        /// <summary>
        /// Rebuilds the whole model on each call. A featurering bowl is drawn as base rows, a
        /// one-unit band, feature rows, another band and top rows. Any other bowl type draws only
        /// NonFeatureRows. Each row resolves its values into the use* fields before DrawRow or
        /// DrawDisk raises currentY.
        /// </summary>
        private void DrawVessel()
        {
            // Old models are removed first, or every redraw would stack a new vessel on top of the
            // previous one.
            this.Group.Children.Clear();
            this.currentY = 0;
            this.currentRotationAngle = 0;
            // Restarting seg makes alternating and tornado patterns begin on the first segment
            // each time.
            seg = 1;
            // Rows are numbered as Paint numbers g.Rows: the base is 0 and the first ring is 1.
            this.RowNum = 0;
            if (g.bowlType == g.BowlType.featurering)
            {


                //Get base rows
                #region Base Rows
                foreach (Row row in g.BaseRows)
                {
                    // A row of type none is skipped entirely and adds no height. Hidden accent
                    // rows disappear this way.
                    if (row.rowType != Row.RowType.none)
                    {
                        this.useThickness = g.DefThickness;
                        // A row with no segment count of its own uses DefSegments.
                        this.useSegments = row.Segments > 0 ? row.Segments : g.DefSegments;
                        // Span scales the count with integer division. With 12 segments, wide
                        // gives 24, thin gives 6 and verythin gives 3; with 10 segments verythin
                        // gives 2.
                        switch (row.segmentSpan)
                        {
                            case (Row.SegmentSpan.wide):
                                useSegments *= 2;
                                break;
                            case (Row.SegmentSpan.thin):
                                useSegments /= 2;
                                break;
                            case Row.SegmentSpan.verythin:
                                useSegments /= 4;
                                break;
                            case Row.SegmentSpan.normal:
                                  break;
                        }

                        // Base rows set thisRowType only when alternating; otherwise DrawTheRing
                        // has left it null from the previous ring.
                        if (row.rowType == Row.RowType.alternating)
                        {
                            this.thisRowType = "alternating";
                        }
                        this.useThickness = (row.Thickness > 0) ? row.Thickness : g.DefThickness;
                        this.useGap = (row.Gap > 0) ? row.Gap : g.DefGap;
                        // A row species of 0 falls back to DefSpecies, so a row species of 0 with
                        // DefSpecies 3 draws palette entry 3.
                        this.useSpecies = (row.Species > 0) ? row.Species : g.DefSpecies;
                        this.useRowType = (row.rowType == Row.RowType.rowDefault) ? g.DefRowType : row.rowType;

                        // Disk rows become solid cylinders; all other rows become rings of
                        // segments.
                        if (row.rowType == Row.RowType.disk)
                        {
                            this.DrawDisk(g.MaxRadius);
                        }
                        else
                        {
                            // Every ring uses the same radii, so the wall is straight: with
                            // MaxRadius 4 each ring spans radius 3 to 4.
                            this.DrawRow("Closed", g.MaxRadius, g.MaxRadius - 1);
                        }
                    }
                }

                #endregion
                // Leaves a one-unit empty band between the base rows and the feature rows.
                this.currentY++;

            }
            //Get Regular and Accent rows
            #region Inner Rows
            if (g.bowlType != g.BowlType.featurering)
            {
                // Every non-feature row is drawn as a ring: there is no check for none and no disk
                // case. This span switch has no verythin case, so verythin leaves the count as it
                // is.
                foreach (Row row in g.NonFeatureRows)
                {

                    this.useSegments = row.Segments > 0 ? row.Segments : g.DefSegments;
                    switch (row.segmentSpan)
                    {
                        case Row.SegmentSpan.wide:
                            useSegments *= 2;
                            break;
                        case Row.SegmentSpan.thin:
                            useSegments /= 2;
                            break;
                        case Row.SegmentSpan.normal:
 
                            break;
                    }

                    this.useThickness = (row.Thickness > 0) ? row.Thickness : g.DefThickness;
                    this.useGap = (row.Gap > 0) ? row.Gap : g.DefGap;
                    this.useSpecies = (row.Species > 0) ? row.Species : g.DefSpecies;
                    this.useRowType = (row.rowType == Row.RowType.rowDefault) ? g.DefRowType : row.rowType;

                    // Incremented before drawing so that DrawTheRing's parity check and the
                    // painted-segment key see this row's number.
                    this.RowNum++;
                    DrawRow("Closed", g.MaxRadius, g.MaxRadius - 1);
                }
            }
            #endregion
            else
            {
            #region Feature Rows
                // Feature rows skip none rows, like the base rows, but RowNum is not incremented
                // here.
                foreach (Row row in g.FeatureRows)
                {
                    if (row.rowType != Row.RowType.none)
                    {
                        this.useThickness = g.DefThickness;
                        this.useSegments = row.Segments > 0 ? row.Segments : g.DefSegments;
                        // The enum name becomes the tag, such as "feature" or "rowDefault", which
                        // DrawRow compares when deciding on a vertical spacer.
                        this.thisRowType = row.rowType.ToString();
                        switch (row.segmentSpan)
                        {
                            case (Row.SegmentSpan.wide):
                                //OVERRIDING # OF SEGMENTS ON ROW BASIS
                                useSegments *= 2;
                                break;
                            case (Row.SegmentSpan.thin):
                                //OVERRIDING # OF SEGMENTS ON ROW BASIS
                                useSegments /= 2;
                                break;
                            case (Row.SegmentSpan.verythin):
                                //OVERRIDING # OF SEGMENTS ON ROW BASIS
                                useSegments /= 4;
                                break;
                            case (Row.SegmentSpan.normal):
                                break;
                        }

                        if (row.rowType == Row.RowType.alternating)
                        {
                            this.thisRowType = "alternating";
                        }
                        this.useThickness = (row.Thickness > 0) ? row.Thickness : g.DefThickness;
                        this.useGap = (row.Gap > 0) ? row.Gap : g.DefGap;
                        this.useSpecies = (row.Species > 0) ? row.Species : g.DefSpecies;
                        this.useRowType = (row.rowType == Row.RowType.rowDefault) ? g.DefRowType : row.rowType;

                        // Feature rows always draw as rings, even when their type is disk.
                        DrawRow("Closed", g.MaxRadius, g.MaxRadius - 1);
                    }
                }
            #endregion
            }

            //TOP ROWS
            #region Top Rows
            if (g.bowlType == g.BowlType.featurering)
            {
                // A second one-unit empty band separates the feature rows from the top rows.
                this.currentY++;
                foreach (Row row in g.TopRows)
                {
                    if (row.rowType != Row.RowType.none)
                    {
                        this.useThickness = g.DefThickness;
                        this.useSegments = row.Segments > 0 ? row.Segments : g.DefSegments;
                        switch (row.segmentSpan)
                        {
                            case Row.SegmentSpan.wide:
                                //OVERRIDING TOP ROW NUMBER OF SEGMENTS
                                this.useSegments *= 2;
                                break;
                            case Row.SegmentSpan.thin:
                                //OVERRIDING TOP ROW NUMBER OF SEGMENTS
                                useSegments /= 2;
                                break;
                            case Row.SegmentSpan.verythin:
                                //OVERRIDING TOP ROW NUMBER OF SEGMENTS
                                useSegments /= 4;
                                break;
                            case Row.SegmentSpan.normal:
                                break;
                        }
                        if (row.rowType == Row.RowType.alternating)
                        {
                            this.thisRowType = "alternating";
                        }
                        this.useThickness = (row.Thickness > 0) ?
                                                        row.Thickness :
                                                        g.DefThickness;
                        this.useGap = (row.Gap > 0) ?
                                                        row.Gap :
                                                        g.DefGap;
                        this.useSpecies = (row.Species > 0) ?
                                                        row.Species :
                                                        g.DefSpecies;
                        this.useRowType = (row.rowType == Row.RowType.rowDefault) ?
                                                        g.DefRowType :
                                                        row.rowType;

                        // A top row of type disk, set by IsTopDisk_Click, closes the vessel with a
                        // solid cylinder.
                        if (row.rowType == Row.RowType.disk)
                        {
                            this.DrawDisk(g.MaxRadius);
                        }
                        else
                        {
                            this.DrawRow("Closed", g.MaxRadius, g.MaxRadius - 1);
                        }
                    }
                }
            }
            #endregion

        }

        /// <summary>
        /// The rowType argument picks the outline method, "Closed" or "Open", not the kind of row.
        /// The method turns the ring by half a step, computes the chord lengths, fills Points,
        /// calls DrawTheRing once or twice, and then raises currentY by useThickness.
        /// </summary>
        private void DrawRow(string rowType, double outsideRadius, double insideRadius)
        {
            // Half of one segment's share of the circle: 12 segments add 15 degrees. Since the
            // division is in doubles, a useSegments of 0 gives infinity rather than an exception.
            this.currentRotationAngle += 360d / this.useSegments / 2d;
            // gap stays 0, so the subtractions and additions of gap below leave the lengths
            // unchanged.
            double gap = 0;

            switch (rowType)
            {
                case "Closed":
                    #region Drawing functions
                    //get segment angle
                    segAngle = this.formulas.GetClosedSegmentAngle(this.useSegments);

                    //get long side
                    longEdgeLength = this.formulas.SegEdgeLengthLong(outsideRadius, segAngle) - gap;
                    //get short side
                    shortEdgeLength = this.formulas.SegEdgeLengthShort(insideRadius, segAngle) - gap;
                    // Default rows get a spacer when the vertical-spacer option is checked, and
                    // feature rows when SpacerInch is positive. thisRowType is set from the enum
                    // name only in the feature-row loop, so non-feature rows reach here with null
                    // and never get a spacer.
                    if ((thisRowType == "rowDefault" && g.IsVertSpacerChecked)
                        || (thisRowType == "feature" && g.SpacerInch > 0))
                    {
                        //get spacer width
                        spacerWidth = this.formulas.SpacerWidth(g.SpacerInch, segAngle);
                        // The segment body runs from -longEdgeLength/2 to
                        // longEdgeLength/2 - spacerWidth. A strip spacerWidth wide is left on the
                        // positive edge at both radii. For example, with longEdgeLength 2 and
                        // spacerWidth 0.25, the outer edge of the body spans -1 to 0.75 and the
                        // strip spans 0.75 to 1.
                        this.Points = new List<Point>
                        {
                               //BOTTOM
                               new Point(outsideRadius, longEdgeLength/-2),
                               new Point(outsideRadius, longEdgeLength/2 - spacerWidth),
                               new Point(insideRadius, shortEdgeLength/2 - spacerWidth),
                               new Point(insideRadius, shortEdgeLength/-2),
                        };
                        // First pass draws the segment bodies with the row's own texture.
                        this.DrawTheRing(outsideRadius, insideRadius);

                         //TOP
                        this.Points.Clear();

                        if ((rowType != "accent") || (rowType != "feature") || (rowType != "alternating"))
                        {
                            this.drawVerticalSpacer = true;
                        }
                        // Second outline is the strip itself, spacerWidth wide at the positive
                        // edge. drawVerticalSpacer is on only for this ring, so getSegImage gives
                        // it the spacer species, and it is cleared right after.
                        this.Points.Add(new Point(outsideRadius, longEdgeLength/2 - spacerWidth));
                        this.Points.Add(new Point(outsideRadius, longEdgeLength/2));
                        this.Points.Add(new Point(insideRadius, shortEdgeLength/2));
                        this.Points.Add(new Point(insideRadius, shortEdgeLength/2 - spacerWidth));
                        this.DrawTheRing(outsideRadius, insideRadius);
                        this.drawVerticalSpacer = false;

                    }
                    else
                    {

                        // Without a spacer, the inside points are moved inward by the value
                        // ShortArcHeight returns for the inner radius. The spacer branch uses
                        // insideRadius unchanged.
                        this.Points = new List<Point>
                        {
                               //Points assume upper triangular pipe (looking down outside to inside edge with long side down)
                               //This establishes the length of the triangle in respect long side/short side so we can build segments
                               new Point(outsideRadius,longEdgeLength/-2+gap),
                               new Point(outsideRadius,longEdgeLength/2),
                               new Point(insideRadius-this.formulas.ShortArcHeight(insideRadius,segAngle),shortEdgeLength/2),
                               new Point(insideRadius-this.formulas.ShortArcHeight(insideRadius,segAngle),shortEdgeLength/-2+gap)
                        };

                        // Only one ring is drawn here, so currentY still rises once per row.
                        this.DrawTheRing(outsideRadius, insideRadius);
                    }
                    break;
                #endregion

                case "Open":
                    #region Drawing functions
                    // Cylinder with open segment angle; calc segment angle based on gap and no. segs
                    this.segAngle = this.formulas.GetOpenSegmentAngle(this.useGap, this.useSegments);
                    // The open outline uses the angle derived from useGap and the segment count,
                    // and has no spacer handling.
                    this.longEdgeLength = this.formulas.SegEdgeLengthLong(outsideRadius, this.segAngle);
                    this.shortEdgeLength = this.formulas.SegEdgeLengthShort(insideRadius, this.segAngle);
                    this.Points = new List<Point>
                    {
                        //Points assume upper triangular pipe (looking down outside to inside edge with long side down)
                        //This establishes the length of the triangle in respect long side/short side so we can build segments
                        new Point(outsideRadius,longEdgeLength/-2),

                        new Point(outsideRadius,longEdgeLength/2),

                        new Point(insideRadius,shortEdgeLength/2),

                        new Point(insideRadius,shortEdgeLength/-2)
                    };

                    this.DrawTheRing(outsideRadius, insideRadius);
                    #endregion
                    break;

                // Any other rowType draws nothing, but the code after the switch still raises
                // currentY.
                default:
                    break;
            }
            // The height advance happens once per row, even when the spacer branch drew two rings
            // at the same height.
            this.currentY += this.useThickness;
        }

        /// <summary>
        /// Places useSegments copies of the outline, each built afresh by DrawExtrudedSegment so
        /// its texture can differ. The first copy sits at currentRotationAngle, and each later copy
        /// is one closed step further round. The closed step is twice GetClosedSegmentAngle for the
        /// count.
        /// </summary>
        private void DrawTheRing(double outsideRadius, double insideRadius)
        {
            //Make a ring
            #region Drawing functions

            this.segNum = 0;
            // Offset of the current copy from the ring's start angle; it grows by one step per
            // segment.
            double segmentAngleOffset = 0;
            // The ring is filled by stepping twice the closed segment angle, once for each of the
            // useSegments segments.
            while (this.segNum < this.useSegments)
            {
                //rotation angle adds last rotation per segment
                double angle = segmentAngleOffset + this.currentRotationAngle;

                // Each model is built from the current Points, currentY and useThickness, so all
                // copies in a ring share one outline and one height.
                Model3D segment = this.DrawExtrudedSegment();
                // AxisAngleRotation3D takes degrees and turns the copy about the vertical axis,
                // passing through the origin.
                segment.Transform = new RotateTransform3D(new AxisAngleRotation3D(Constants.UpVector, angle));
                Group.Children.Add(segment);
                this.segNum++;
                //closed segment angle 
                segmentAngleOffset += this.formulas.GetClosedSegmentAngle(this.useSegments) * 2;
            }

            //FOR PAINTED ROWS; NEXT ROW MUST START AT Y ZERO ALIGNMENT
            if (g.bowlType == g.BowlType.paintedsegment && this.RowNum % 2 != 0)
            {
                // On odd-numbered rows of a painted bowl the start angle is turned back by one
                // full step, the same step used between segments.
                currentRotationAngle = currentRotationAngle - (this.formulas.GetClosedSegmentAngle(this.useSegments) * 2);
            }

            // Only angles above 360 are wrapped, and by a single turn. A negative angle from the
            // painted-row step is left as it is, which still gives a valid rotation.
            if (this.currentRotationAngle > 360)
            {
                this.currentRotationAngle -= 360;
            }


            if (this.isSpacer)
            {
                this.totSegments += this.useSegments * 2;

            }
            else
            {
                // Each ring adds its segment count to the running total; a spacer ring adds it
                // twice.
                this.totSegments += this.useSegments;
            }

            // DrawRow can call this twice for one row, so the strip ring already sees null here.
            // The row loops must set thisRowType again for each row that needs it.
            this.thisRowType = null;
            #endregion
        }

        /// <summary>
        /// Chooses a texture for one segment and extrudes Points into it. The base choice is the
        /// alternating species or useSpecies. A tornado or painted bowl may then replace that
        /// texture. The outline is raised from currentY by useThickness.
        /// </summary>
        private Model3D DrawExtrudedSegment()
        {
            // Model3D for span of one segment
            //Builds one segment; it is rotated and repeated by the calling function
            //Rotation equation: (360/segments)*2
            #region Build method
            var myImageBrush = new ImageBrush();
            // Alternating rows go by the parity of seg: even seg uses AltSpecies1 and odd seg uses
            // AltSpecies2. Both are 1-based, hence the minus 1. The first segment, seg 1,
            // therefore takes AltSpecies2.
            if (this.thisRowType == "alternating")
            {

                if (seg % 2 == 0)
                {
                    myImageBrush = this.getSegImage(g.CurrentPalette[g.AltSpecies1 - 1]);
                }
                else
                {
                    myImageBrush = this.getSegImage(g.CurrentPalette[g.AltSpecies2 - 1]);
                }
            }
            else
            {
                // useSpecies is used as a 0-based index straight into CurrentPalette.
                myImageBrush = this.getSegImage(g.CurrentPalette[this.useSpecies]);
            }

                #region Additional Shapes/Drawing Rules

                
                //ACCENT (repeat pattern)
                switch (g.bowlType)
                {
                    // The pattern goes by seg modulo DefRepeatingUnitsTornado. Remainder r from 1
                    // to n-1 picks TornadoSeg[r-1], and remainder 0 picks TornadoSeg[n-1]. Counts
                    // outside 2 to 8 keep the texture chosen above. Since seg runs across rings, a
                    // 10-segment ring with 3 units ends on seg 10, and the next ring starts on
                    // remainder 2, shifting the pattern.
                    case g.BowlType.tornado:

                        switch (g.DefRepeatingUnitsTornado)
                        {
                            // With two units, odd seg values take the first entry and even values
                            // the second.
                            case 2:
                                if (seg % g.DefRepeatingUnitsTornado == 1)
                                {
                                    myImageBrush = this.getSegImage(g.CurrentPalette[g.TornadoSeg[0]]);
                                }
                                else if (seg % g.DefRepeatingUnitsTornado == 0)
                                {
                                    myImageBrush = this.getSegImage(g.CurrentPalette[g.TornadoSeg[1]]);
                                }
                                break;

                            // With three units, seg 1, 2, 3 take entries 0, 1, 2, and seg 4 starts
                            // over at entry 0.
                            case 3:
                                if (seg % g.DefRepeatingUnitsTornado == 1)
                                {
                                    myImageBrush = this.getSegImage(g.CurrentPalette[g.TornadoSeg[0]]);
                                }
                                else if (seg % g.DefRepeatingUnitsTornado == 2)
                                {
                                    myImageBrush = this.getSegImage(g.CurrentPalette[g.TornadoSeg[1]]);
                                }
                                else if (seg % g.DefRepeatingUnitsTornado == 0)
                                {
                                    myImageBrush = this.getSegImage(g.CurrentPalette[g.TornadoSeg[2]]);
                                }
                                break;

                            // The cases from four units up follow the same rule, with one more
                            // entry per unit.
                            case 4:
                                if (seg % g.DefRepeatingUnitsTornado == 1)
                                {
                                    myImageBrush = this.getSegImage(g.CurrentPalette[g.TornadoSeg[0]]);
                                }
                                else if (seg % g.DefRepeatingUnitsTornado == 2)
                                {
                                    myImageBrush = this.getSegImage(g.CurrentPalette[g.TornadoSeg[1]]);
                                }
                                else if (seg % g.DefRepeatingUnitsTornado == 3)
                                {
                                    myImageBrush = this.getSegImage(g.CurrentPalette[g.TornadoSeg[2]]);
                                }
                                else if (seg % g.DefRepeatingUnitsTornado == 0)
                                {
                                    myImageBrush = this.getSegImage(g.CurrentPalette[g.TornadoSeg[3]]);
                                }
                                break; 

                            case 5:
                                if (seg % g.DefRepeatingUnitsTornado == 1)
                                {
                                    myImageBrush = this.getSegImage(g.CurrentPalette[g.TornadoSeg[0]]);
                                }
                                else if (seg % g.DefRepeatingUnitsTornado == 2)
                                {
                                    myImageBrush = this.getSegImage(g.CurrentPalette[g.TornadoSeg[1]]);
                                }
                                else if (seg % g.DefRepeatingUnitsTornado == 3)
                                {
                                    myImageBrush = this.getSegImage(g.CurrentPalette[g.TornadoSeg[2]]);
                                }
                                else if (seg % g.DefRepeatingUnitsTornado == 4)
                                {
                                    myImageBrush = this.getSegImage(g.CurrentPalette[g.TornadoSeg[3]]);
                                }
                                else if (seg % g.DefRepeatingUnitsTornado == 0)
                                {
                                    myImageBrush = this.getSegImage(g.CurrentPalette[g.TornadoSeg[4]]);
                                }


                                break;
                            case 6:

                                if (seg % g.DefRepeatingUnitsTornado == 1)
                                {
                                    myImageBrush = this.getSegImage(g.CurrentPalette[g.TornadoSeg[0]]);
                                }
                                else if (seg % g.DefRepeatingUnitsTornado == 2)
                                {
                                    myImageBrush = this.getSegImage(g.CurrentPalette[g.TornadoSeg[1]]);
                                }
                                else if (seg % g.DefRepeatingUnitsTornado == 3)
                                {
                                    myImageBrush = this.getSegImage(g.CurrentPalette[g.TornadoSeg[2]]);
                                }
                                else if (seg % g.DefRepeatingUnitsTornado == 4)
                                {
                                    myImageBrush = this.getSegImage(g.CurrentPalette[g.TornadoSeg[3]]);
                                }
                                else if (seg % g.DefRepeatingUnitsTornado == 5)
                                {
                                    myImageBrush = this.getSegImage(g.CurrentPalette[g.TornadoSeg[4]]);
                                }
                                else if (seg % g.DefRepeatingUnitsTornado == 0)
                                {
                                    myImageBrush = this.getSegImage(g.CurrentPalette[g.TornadoSeg[5]]);
                                }

                                break;
                            case 7:


                                if (seg % g.DefRepeatingUnitsTornado == 1)
                                {
                                    myImageBrush = this.getSegImage(g.CurrentPalette[g.TornadoSeg[0]]);
                                }
                                else if (seg % g.DefRepeatingUnitsTornado == 2)
                                {
                                    myImageBrush = this.getSegImage(g.CurrentPalette[g.TornadoSeg[1]]);
                                }
                                else if (seg % g.DefRepeatingUnitsTornado == 3)
                                {
                                    myImageBrush = this.getSegImage(g.CurrentPalette[g.TornadoSeg[2]]);
                                }
                                else if (seg % g.DefRepeatingUnitsTornado == 4)
                                {
                                    myImageBrush = this.getSegImage(g.CurrentPalette[g.TornadoSeg[3]]);
                                }
                                else if (seg % g.DefRepeatingUnitsTornado == 5)
                                {
                                    myImageBrush = this.getSegImage(g.CurrentPalette[g.TornadoSeg[4]]);
                                }
                                else if (seg % g.DefRepeatingUnitsTornado == 6)
                                {
                                    myImageBrush = this.getSegImage(g.CurrentPalette[g.TornadoSeg[5]]);
                                }
                                else if (seg % g.DefRepeatingUnitsTornado == 0)
                                {
                                    myImageBrush = this.getSegImage(g.CurrentPalette[g.TornadoSeg[6]]);
                                }
                                break;
                            case 8:

                                if (seg % g.DefRepeatingUnitsTornado == 1)
                                {
                                    myImageBrush = this.getSegImage(g.CurrentPalette[g.TornadoSeg[0]]);
                                }
                                else if (seg % g.DefRepeatingUnitsTornado == 2)
                                {
                                    myImageBrush = this.getSegImage(g.CurrentPalette[g.TornadoSeg[1]]);
                                }
                                else if (seg % g.DefRepeatingUnitsTornado == 3)
                                {
                                    myImageBrush = this.getSegImage(g.CurrentPalette[g.TornadoSeg[2]]);
                                }
                                else if (seg % g.DefRepeatingUnitsTornado == 4)
                                {
                                    myImageBrush = this.getSegImage(g.CurrentPalette[g.TornadoSeg[3]]);
                                }
                                else if (seg % g.DefRepeatingUnitsTornado == 5)
                                {
                                    myImageBrush = this.getSegImage(g.CurrentPalette[g.TornadoSeg[4]]);
                                }
                                else if (seg % g.DefRepeatingUnitsTornado == 6)
                                {
                                    myImageBrush = this.getSegImage(g.CurrentPalette[g.TornadoSeg[5]]);
                                }
                                else if (seg % g.DefRepeatingUnitsTornado == 7)
                                {
                                    myImageBrush = this.getSegImage(g.CurrentPalette[g.TornadoSeg[6]]);
                                }
                                else if (seg % g.DefRepeatingUnitsTornado == 0)
                                {
                                    myImageBrush = this.getSegImage(g.CurrentPalette[g.TornadoSeg[7]]);
                                }
                                break;

                        }
                         break;

                    // Painted segments are looked up by a key made of RowNum and the 0-based
                    // segNum, separated by a space: "3 5" is the sixth segment of row 3. The first
                    // match wins, and its Specie is a 0-based palette index. A null list skips the
                    // lookup, because a null count does not compare greater than 0.
                    case g.BowlType.paintedsegment:
                        if (g.PaintedSegments?.Count > 0)
                        {
                            var rowSegKey = this.RowNum.ToString() + " " + this.segNum;
                            if (g.PaintedSegments.Count > 0)
                            {
                                for (var i = 0; i < g.PaintedSegments.Count; i++)
                                {
                                    if (g.PaintedSegments[i].RowSeg == rowSegKey)
                                    {
                                        myImageBrush = this.getSegImage(g.CurrentPalette[g.PaintedSegments[i].Specie]);
                                        break;
                                    }
                                }
                            }

                        }
                        break;
                    }

                #endregion
            // Incremented after the texture choice, so the first segment of a redraw is matched as
            // seg 1.
            seg++;


            #region Body of Segment Drawing
            // The texture is projected onto the plane at right angles to X, with the up vector as
            // its height direction.
            var texturePlaneNormal = new Vector3D(1, 0, 0);
            // The extrusion vector has length useThickness, so every segment is exactly as tall as
            // its row.
            var upwardDirection = new Vector3D(0, this.useThickness, 0);
            var backwardDirection = new Vector3D(0, 0, 1);
            // The outline starts at the current height, so this ring sits on top of the previous
            // one.
            var positionOfFirstPoint = new Vector3D(0, this.currentY, 0);

            var material = new DiffuseMaterial(myImageBrush);


            // The 2D outline in Points becomes a solid along upwardDirection, starting from
            // positionOfFirstPoint. The texture coordinates it generates are replaced just below.
            var segmentModel = new GeometryModel3D()
            {

                Material = material,
                Geometry = Mesh3DFactory.CreateExtrudedMeshGeometry(
                    this.Points,
                    true,
                    positionOfFirstPoint,
                    upwardDirection,
                    backwardDirection,
                    ExtrudeTextureCoordinatesGenerationType.PlanarHorizontal)

            };

            var segmentMesh = (MeshGeometry3D)segmentModel.Geometry;

            // Planar coordinates with no flip flags set; in GeneratePlanarTextureCoordinates that
            // still reverses both X and Y.
            segmentMesh.TextureCoordinates = GeneratePlanarTextureCoordinates(segmentMesh, texturePlaneNormal, Constants.UpVector, false, false, false);
            #endregion

            return segmentModel;
            #endregion
        }

        /// <summary>
        /// Projects each mesh position onto the given plane and scales it to 0..1 within the
        /// bounding rectangle of the projection. For a rectangle with X from 2 to 6, a position at
        /// 3 maps to 0.25, then becomes 0.75 after the default X reversal. Y is reversed unless
        /// flipYCoordinate is set, since image Y grows downward.
        /// </summary>
        public static PointCollection GeneratePlanarTextureCoordinates(MeshGeometry3D mesh, Vector3D planeNormalVector, Vector3D planeHeightVector, bool flipXCoordinate = false, bool flipYCoordinate = false, bool flipBackwardFacingXCoordinate = false)
        {
            #region
            Rect rectangle;
            var positions = MeshUtils.Project3DPointsTo2DPlane(mesh.Positions, planeNormalVector, planeHeightVector, out rectangle);

            var minX = rectangle.X;
            var minY = rectangle.Y;
            var width = rectangle.Width;
            var height = rectangle.Height;

            Vector3DCollection normals;

            // Normals are needed only to find backward-facing vertices. If the mesh has none, or
            // fewer than it has positions, they are calculated.
            if (flipBackwardFacingXCoordinate)
            {
                normals = mesh.Normals;

                if (normals == null || normals.Count < mesh.Positions.Count)
                    normals = MeshUtils.CalculateNormals(mesh, false);
            }
            else
            {
                normals = null;
            }

            int positionsCount = positions.Count;

            for (var i = 0; i < positionsCount; i++)
            {
                var position = positions[i];

                // A zero-width projection makes this double division give NaN or infinity rather
                // than throw.
                var x = (position.X - minX) / width;

                // The flag is inverted: X is reversed by default, and passing flipXCoordinate true
                // leaves it as projected.
                bool flipX = !flipXCoordinate;

                // A vertex whose normal points away from the plane normal gets the opposite X
                // choice from the others.
                if (flipBackwardFacingXCoordinate && Vector3D.DotProduct(planeNormalVector, normals[i]) < 0)
                    flipX = !flipX;

                if (flipX)
                    x = (1 - x);

                var y = (position.Y - minY) / height;

                if (!flipYCoordinate)
                    y = (1 - y);

                // Results overwrite the projected list, which is then copied into the returned
                // collection.
                positions[i] = new Point(x, y);
            }

            return new PointCollection(positions);
            #endregion
        }


        /// <summary>
        /// Checks in this order. A missing file gives notfound.jpg, even for a spacer. Otherwise
        /// the spacer flag decides between the requested file and the FeatureSpacerSpecie file,
        /// whose presence is not checked. UriKind.Absolute needs the document folder path to be
        /// absolute. A new brush and bitmap are made on each call.
        /// </summary>
        private ImageBrush getSegImage(string species)
        {
            var folderpath = Context.GetDocumentFolderPath.LocationPath + "\\Species\\";
            if (!File.Exists(folderpath+species))
            {
                return new ImageBrush
                {
                    ImageSource = new BitmapImage(new Uri(folderpath + "notfound.jpg", UriKind.Absolute))
                };
            }
            if (this.drawVerticalSpacer == false)
            {
                return new ImageBrush
                {
                    ImageSource = new BitmapImage(new Uri(folderpath + species, UriKind.Absolute))

                };
            }
            return new ImageBrush
            {
                ImageSource = new BitmapImage(new Uri( folderpath + g.CurrentPalette[g.FeatureSpacerSpecie], UriKind.Absolute))

            };
            

        }

        /// <summary>
        /// Draws a solid cylinder of radius outsideRadius with 36 sides, its base at currentY on
        /// the axis, textured with useSpecies. It then raises currentY by useThickness, as DrawRow
        /// does for rings.
        /// </summary>
        private void DrawDisk(double outsideRadius)
        {

           
            var brush = this.getSegImage(g.CurrentPalette[this.useSpecies]);
            var material = new DiffuseMaterial(brush);

            var disk = Model3DFactory.CreateCylinder(new Point3D(0, this.currentY, 0), outsideRadius, this.useThickness, 36, true, material);

            this.Group.Children.Add(disk);
            this.currentY += this.useThickness;

        }

        #endregion

        #endregion

        #region UI events
        #region 3d events
        private void Close_OnClick(object sender, RoutedEventArgs e)
        {
            // The hosting window must be a CommonForm, or the cast throws. Tag "1" is set on it
            // before it closes.
            var parent = (CommonForm)Window.GetWindow(this);
            parent.Tag = "1";
            parent.Close();
        }

        #endregion


        //RADIO BUTTONS
        #region Radio Buttons (SetVisibility)
        private void SetVisibility()
        {
            // Handlers are suppressed while radio buttons are ticked, so showDefaults_Checked and
            // FeatureRowButton_Checked do not run again. clickEventsOn is then given back the
            // value it had on entry.
            bool eventsOn = clickEventsOn;
            clickEventsOn = false;
            // The feature layout shows its panels and ticks the radio that is already checked,
            // hiding the inner-rows panel for Feature Only. When neither Feature Only nor Plus One
            // is ticked, Plus Two is ticked.
            if (g.bowlType == g.BowlType.featurering)
            {
                FeatureSettings.Visibility = Visibility.Visible;
                InnerRows.Visibility = Visibility.Visible;
                this.FeatureRing.Visibility = Visibility.Visible;
                this.OtherRows.Visibility = Visibility.Visible;
                this.Tornado.Visibility = Visibility.Hidden;
                this.Painted.Visibility = Visibility.Hidden;
                if (this.featureOnly.IsChecked == true)
                {
                    this.featureOnly.IsChecked = true;
                    this.InnerRows.Visibility = Visibility.Hidden;
                }
                else if (this.featurePlusOne.IsChecked == true)
                {
                    this.featurePlusOne.IsChecked = true;
                    this.InnerRows.Visibility = Visibility.Visible;
                }
                else
                {
                    this.featurePlusTwo.IsChecked = true;
                    this.InnerRows.Visibility = Visibility.Visible;
                }
            }
            else
                if (g.bowlType == g.BowlType.tornado)
                {
                    // The tornado layout ticks ShowTornado and shows only the tornado panel.
                    this.ShowTornado.IsChecked = true;
                    this.FeatureRing.Visibility = Visibility.Hidden;
                    this.OtherRows.Visibility = Visibility.Hidden;
                    this.Tornado.Visibility = Visibility.Visible;
                    this.Painted.Visibility = Visibility.Hidden;
                }
                else
                {
                    // Any bowl type other than featurering or tornado is shown with the
                    // painted-segment layout.
                    this.ShowPaintedSegments.IsChecked = true;
                    this.FeatureRing.Visibility = Visibility.Hidden;
                    this.OtherRows.Visibility = Visibility.Hidden;
                    this.Tornado.Visibility = Visibility.Hidden;
                    this.Painted.Visibility = Visibility.Visible;
                }
            clickEventsOn = eventsOn;
        }
        #endregion
        #region Show Defaults
        /// <summary>
        /// One handler serves the three bowl-type radios. It returns while any of them is still
        /// unassigned, and otherwise maps the ticked one onto g.bowlType.
        /// </summary>
        private void showDefaults_Checked(object sender, RoutedEventArgs e)
        {
            if (!clickEventsOn)
                return;


            if (this.ShowFeature == null || this.ShowTornado == null || this.ShowPaintedSegments == null)
                return;

            // Only ShowFeature and ShowTornado are tested; anything else counts as painted.
            if (this.ShowFeature.IsChecked == true)
            {
                g.bowlType = g.BowlType.featurering;
            }
            else if (this.ShowTornado.IsChecked == true)
            {
                g.bowlType = g.BowlType.tornado;
            }
            else
            {
                g.bowlType = g.BowlType.paintedsegment;
            }
            // Layout is switched before the redraw, and SetVisibility keeps handlers off while it
            // ticks radios.
            SetVisibility();
            DrawVessel();
        }

        #endregion
        #region Palette Buttons
        /// <summary>
        /// Moves to the next palette and wraps to the first after the last: with 3 palettes, index
        /// 2 goes to 0. The ten species names are copied into CurrentPalette, which all drawing
        /// indexes. Thumbnails, label and preview then follow the new palette.
        /// </summary>
        private void NextPalette_Click(object sender, RoutedEventArgs e)
        {
            if (!clickEventsOn)
                return;
            List<Palette> palettes = g.Palettes;
            if (g.DefPalette < palettes.Count - 1)
            {
                g.DefPalette++;
            }
            else
            {
                g.DefPalette = 0;
            }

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

            LoadSpecieImages();
            NextPalette.Content = "Palette: " + g.Palettes[g.DefPalette].Name;
            DrawVessel();
        }
        #endregion

        #region Paint Repeat Drop Down

        /// <summary>
        /// Offers each divisor of DefSegments from half of it down to 2, and no larger than 8. For
        /// 12 segments, i runs 6, 5, 4, 3, 2 and adds 6, 4, 3 and 2; for 16 it adds 8, 4 and 2.
        /// Items are doubles. The tornado handler divides DefSegments by the chosen item.
        /// </summary>
        private void FillRepeatPaintCb()
        {
            this.RepeatPaintsTornado.Items.Clear();
            for (double i = g.DefSegments / 2; i > 1; i--)
            {
                if (g.DefSegments % i == 0 && i > 1 && i <= 8)
                {
                    this.RepeatPaintsTornado.Items.Add(i);
                }
                this.RepeatPaintsTornado.SelectedValue = g.DefRepeatingUnitsTornado;
            }
        }

        #endregion

        #region Alternating Species

        #region Selected Items
        /// <summary>
        /// Both spinners are read on any change to either, and stored 1-based; Convert.ToInt32
        /// rounds the double value.
        /// </summary>
        private void AltSpecies_ValueChanged(object sender, RadRangeBaseValueChangedEventArgs e)
        {
            if (!clickEventsOn)
                return;
            g.AltSpecies1 = Convert.ToInt32(AltSpecies1.Value);
            g.AltSpecies2 = Convert.ToInt32(AltSpecies2.Value);
            DrawVessel();
        }
        #endregion
        #endregion

        #region Features Events
        #region Feature Selection

        /// <summary>
        /// FeatureRows is indexed as five rows: 2 is the feature, 1 and 3 the inner accents, 0 and
        /// 4 the outer ones. All four accents are reset to rowDefault, then hidden with none as the
        /// radio needs: Feature Only hides four, Plus One hides the outer two, Plus Two hides none.
        /// The reset replaces any alternating or accent type set by IsAlternating_Click.
        /// </summary>
        private void FeatureRowButton_Checked(object sender, RoutedEventArgs e)
        {
            if (!clickEventsOn)
                return;
            g.FeatureRows[0].rowType = Row.RowType.rowDefault;
            g.FeatureRows[1].rowType = Row.RowType.rowDefault;
            g.FeatureRows[3].rowType = Row.RowType.rowDefault;
            g.FeatureRows[4].rowType = Row.RowType.rowDefault;
            if (featureOnly.IsChecked == true)
            {
                g.FeatureSelection = "featureOnly";
                g.FeatureRows[0].rowType = Row.RowType.none;
                g.FeatureRows[1].rowType = Row.RowType.none;
                g.FeatureRows[3].rowType = Row.RowType.none;
                g.FeatureRows[4].rowType = Row.RowType.none;
            }
            else if (featurePlusOne.IsChecked == true)
            {
                g.FeatureSelection = "featurePlusOne";
                g.FeatureRows[0].rowType = Row.RowType.none;
                g.FeatureRows[4].rowType = Row.RowType.none;
            }
            else if (featurePlusTwo.IsChecked == true)
            {
                g.FeatureSelection = "featurePlusTwo";
            }
            // The row types are set before CreateRows and GetDiameters run, and the redraw comes
            // after both.
            bowlEngine.CreateRows();
            bowlEngine.GetDiameters();
            DrawVessel();
            // Re-ticks the radio and shows or hides the inner-rows panel, with handlers off.
            SetVisibility();
        }
        #endregion
        #region Feature Ring #1 Row
        /// <summary>
        /// Spinners are 1-based and rows store 0-based indexes. The inner value goes to all four
        /// accent rows. When unlinked, the outer rows 0 and 4 are overwritten from the outer
        /// spinner. With inner 3 and outer 5 unlinked, rows 1 and 3 get 2 and rows 0 and 4 get 4.
        /// </summary>
        private void FeatureGroupSpecie_ValueChanged(object sender, RadRangeBaseValueChangedEventArgs e)
        {
            if (!clickEventsOn)
                return;
            List<Row> featureRows = g.FeatureRows;
            g.InnerSpecieTextBox = Convert.ToInt32(InnerSpecieTextBox.Value - 1);
            featureRows[0].Species = Convert.ToInt32(InnerSpecieTextBox.Value) - 1;
            featureRows[1].Species = Convert.ToInt32(InnerSpecieTextBox.Value) - 1;
            featureRows[3].Species = Convert.ToInt32(InnerSpecieTextBox.Value) - 1;
            featureRows[4].Species = Convert.ToInt32(InnerSpecieTextBox.Value) - 1;

            if (FeatureLinked.IsChecked == false)
            {
                g.OuterSpecieTextBox = Convert.ToInt32(OuterSpecieTextBox.Value - 1);
                featureRows[0].Species = Convert.ToInt32(OuterSpecieTextBox.Value - 1);
                featureRows[4].Species = Convert.ToInt32(OuterSpecieTextBox.Value - 1);
            }

            featureRows[2].Species = Convert.ToInt32(FeatureSpecieTextBox.Value - 1);
            DrawVessel();
        }







        #endregion

        #region Feature Accent Rows
        /// <summary>
        /// When linked, the outer spinners take the inner values with handlers off, so their own
        /// change events do not run this again. The inch or metric pair is read according to
        /// g.IsMetric, with millimetres divided by 25.4: 6 mm is about 0.236 in. The inner
        /// thickness goes to all four accent rows, and the outer one overrides rows 0 and 4 when
        /// unlinked.
        /// </summary>
        private void FeatureAccentThickness_ValueChanged(object sender, RadRangeBaseValueChangedEventArgs e)
        {
            if (!clickEventsOn)
                return;

            if (FeatureLinked.IsChecked == true)
            {
                clickEventsOn = false;
                OuterThicknessUpDown.Value = InnerThicknessUpDown.Value;
                OuterThicknessUpDownMetric.Value = InnerThicknessUpDownMetric.Value;
                clickEventsOn = true;
            }

            if (!g.IsMetric)
            {
                g.InnerThicknessUpDown = Convert.ToDouble(InnerThicknessUpDown.Value);
                g.OuterThicknessUpDown = Convert.ToDouble(OuterThicknessUpDown.Value);
            }
            else
            {
                g.InnerThicknessUpDown = Convert.ToDouble(InnerThicknessUpDownMetric.Value / 25.4);
                g.OuterThicknessUpDown = Convert.ToDouble(OuterThicknessUpDownMetric.Value / 25.4);
            }

            List<Row> featureRows = g.FeatureRows;

            featureRows[0].Thickness = g.InnerThicknessUpDown;
            featureRows[1].Thickness = g.InnerThicknessUpDown;
            featureRows[3].Thickness = g.InnerThicknessUpDown;
            featureRows[4].Thickness = g.InnerThicknessUpDown;

            if (FeatureLinked.IsChecked == false)
            {
                featureRows[0].Thickness = g.OuterThicknessUpDown;
                featureRows[4].Thickness = g.OuterThicknessUpDown;
            }

            if (g.MaxRadius == 0)
            {
                g.MaxRadius = 4;
            }
            // The feature row thickness is reapplied from g on each accent change.
            featureRows[2].Thickness = g.FeatureThickness;

            DrawVessel();
        }
        #endregion



        #region Feature Thickness and Specie Text Changed
        /// <summary>
        /// A metric entry is divided by 25.4 before it is stored, so g always holds inches. The
        /// feature row's thickness is set before CreateRows and GetDiameters run, and the redraw
        /// follows both.
        /// </summary>
        private void FeatureThickness_ValueChanged(object sender, RadRangeBaseValueChangedEventArgs e)
        {

            if (!clickEventsOn)
                return;

            if (!g.IsMetric)
            {
                g.FeatureThickness = Convert.ToDouble(FeatureThicknessUpDown.Value);
            }
            else
            {
                g.FeatureThickness = Convert.ToDouble(FeatureThicknessUpDownMetric.Value/25.4);
            }
            g.FeatureRows[2].Thickness = g.FeatureThickness;
            bowlEngine.CreateRows();
            bowlEngine.GetDiameters();
            DrawVessel();
        }


        #endregion

        #region Feature Spans
        /// <summary>
        /// Index 0 is normal, 1 is wide, and any other index, including -1 for no selection, is
        /// thin. It applies to the outer rows 0 and 4, and the index is kept in g for
        /// SetStoryboardProperties.
        /// </summary>
        private void OuterSegmentSpan_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (!clickEventsOn)
                return;
            g.OuterSegmentSpan = OuterSegmentSpan.SelectedIndex;

            switch (OuterSegmentSpan.SelectedIndex)
            {
                case 0:

                    g.FeatureRows[0].segmentSpan = Row.SegmentSpan.normal;
                    g.FeatureRows[4].segmentSpan = Row.SegmentSpan.normal;
                    break;
                case 1:
                    g.FeatureRows[0].segmentSpan = Row.SegmentSpan.wide;
                    g.FeatureRows[4].segmentSpan = Row.SegmentSpan.wide;
                    break;
                default:
                    g.FeatureRows[0].segmentSpan = Row.SegmentSpan.thin;
                    g.FeatureRows[4].segmentSpan = Row.SegmentSpan.thin;
                    break;

            }
            DrawVessel();
        }

        /// <summary>
        /// Applies to the inner rows 1 and 3, and also to the outer rows 0 and 4 when linked, since
        /// then one set of controls covers all accent rows.
        /// </summary>
        private void InnerSegmentSpan_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (!clickEventsOn)
                return;
            g.InnerSegmentSpan = InnerSegmentSpan.SelectedIndex;

            switch (InnerSegmentSpan.SelectedIndex)
            {
                case 0:
                    g.FeatureRows[1].segmentSpan = Row.SegmentSpan.normal;
                    g.FeatureRows[3].segmentSpan = Row.SegmentSpan.normal;
                    if (FeatureLinked.IsChecked == true)
                    {
                        g.FeatureRows[0].segmentSpan = Row.SegmentSpan.normal;
                        g.FeatureRows[4].segmentSpan = Row.SegmentSpan.normal;
                    }
                    break;
                case 1:
                    g.FeatureRows[1].segmentSpan = Row.SegmentSpan.wide;
                    g.FeatureRows[3].segmentSpan = Row.SegmentSpan.wide;
                    if (FeatureLinked.IsChecked == true)
                    {
                        g.FeatureRows[0].segmentSpan = Row.SegmentSpan.wide;
                        g.FeatureRows[4].segmentSpan = Row.SegmentSpan.wide;
                    }
                    break;
                default:
                    g.FeatureRows[1].segmentSpan = Row.SegmentSpan.thin;
                    g.FeatureRows[3].segmentSpan = Row.SegmentSpan.thin;
                    if (FeatureLinked.IsChecked == true)
                    {
                        g.FeatureRows[0].segmentSpan = Row.SegmentSpan.thin;
                        g.FeatureRows[4].segmentSpan = Row.SegmentSpan.thin;
                    }
                    break;
            }
            DrawVessel();
        }

        /// <summary>
        /// Only the feature row 2 changes. The control's own Tag is then set to "1".
        /// </summary>
        private void FeatureSegmentSpan_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (!clickEventsOn)
                return;
            g.FeatureSegmentSpan = FeatureSegmentSpan.SelectedIndex;
            switch (FeatureSegmentSpan.SelectedIndex)
            {
                case 0:
                    g.FeatureRows[2].segmentSpan = Row.SegmentSpan.normal;
                    break;
                case 1:
                    g.FeatureRows[2].segmentSpan = Row.SegmentSpan.wide;
                    break;
                default:
                    g.FeatureRows[2].segmentSpan = Row.SegmentSpan.thin;
                    break;
            }
            DrawVessel();
            this.Tag = "1";
        }
        #endregion
        #endregion

        #region General Rows Events
        #region Top/Bottom Rows

        #region Segment Span
        /// <summary>
        /// One span drives both accent rings: the first top row and the second base row always get
        /// the same span.
        /// </summary>
        private void TopSegmentSpan_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (!clickEventsOn)
                return;
            g.TopSegmentSpan = TopSegmentSpan.SelectedIndex;

            List<Row> topRows = g.TopRows;
            List<Row> baseRows = g.BaseRows;
            switch (TopSegmentSpan.SelectedIndex)
            {

                case 0:
                    topRows[0].segmentSpan = Row.SegmentSpan.normal;
                    baseRows[1].segmentSpan = Row.SegmentSpan.normal;
                    break;
                case 1:

                    topRows[0].segmentSpan = Row.SegmentSpan.wide;
                    baseRows[1].segmentSpan = Row.SegmentSpan.wide;
                    break;
                default:

                    topRows[0].segmentSpan = Row.SegmentSpan.thin;
                    baseRows[1].segmentSpan = Row.SegmentSpan.thin;
                    break;
            }
            DrawVessel();
        }
        #endregion

        #region Is Bottom/UpperAccentShown/IsLowerAccentShown
        /// <summary>
        /// One handler serves both checkboxes and re-evaluates both on every click. Hiding sets the
        /// row to none, so DrawVessel skips it; showing always restores rowDefault, even if
        /// alternating had been set.
        /// </summary>
        private void AccentRingsShown_OnClick(object sender, RoutedEventArgs e)
        {
            if (!clickEventsOn)
                return;



            if (IsUpperAccentShown.IsChecked == false)
            {
                g.IsUpperAccentShown = false;
                g.TopRows[0].rowType = Row.RowType.none;
            }
            else
            {
                g.IsUpperAccentShown = true;
                g.TopRows[0].rowType = Row.RowType.rowDefault;
            }

            if (IsLowerAccentShown.IsChecked == false)
            {
                g.IsLowerAccentShown = false;
                g.BaseRows[1].rowType = Row.RowType.none;
            }
            else
            {
                g.IsLowerAccentShown = true;
                g.BaseRows[1].rowType = Row.RowType.rowDefault;
            }
            DrawVessel();
        }





        #endregion

        #region Vert Spacer and Vert Spacer Alert
        private void IsFeatureVertSpacer_OnClick(object sender, RoutedEventArgs e)
        {
            if (!clickEventsOn)
                return;
            // Nothing is written here; DrawRow reads the spacer settings from g during the redraw.
            DrawVessel();
        }
        #endregion
        #region Open Feature Interior and Feature Linked

        /// <summary>
        /// Linking saves the flag and copies the inner species and thicknesses into the outer
        /// spinners before hiding them. Unlinking only shows the outer controls again. Row values
        /// change only through the species, thickness and span handlers.
        /// </summary>
        private void FeatureLinked_Click(object sender, RoutedEventArgs e)
        {


            if (!clickEventsOn)
                return;
            if (FeatureLinked.IsChecked == true)
            {
                g.FeatureLinked = true;

                OuterSpecieTextBox.Value = InnerSpecieTextBox.Value;
                OuterThicknessUpDown.Value = InnerThicknessUpDown.Value;
                OuterThicknessUpDownMetric.Value = InnerThicknessUpDownMetric.Value;
                OuterThicknessUpDown.Visibility = Visibility.Hidden;
                OuterThicknessUpDownMetric.Visibility = Visibility.Hidden;
                InnerText.Text = "All Accent Rows:";
                OuterText.Visibility = Visibility.Hidden;
                OuterSegmentSpan.Visibility = Visibility.Hidden;
                OuterSpecieTextBox.Visibility = Visibility.Hidden;
            }
            else
            {
                g.FeatureLinked = false;
                OuterThicknessUpDown.Visibility = Visibility.Visible;
                OuterThicknessUpDownMetric.Visibility = Visibility.Visible;
                InnerText.Text = "Inner Rows:";
                OuterText.Visibility = Visibility.Visible;
                OuterSegmentSpan.Visibility = Visibility.Visible;
                OuterSpecieTextBox.Visibility = Visibility.Visible;
            }
            DrawVessel();

        }
        #endregion

        #region IsAtlernating and Top Disk
        /// <summary>
        /// Switching on marks the four feature accent rows and both non-feature accent rings
        /// alternating, which also shows any that were set to none. Switching off gives the feature
        /// accents type accent and the other two rowDefault.
        /// </summary>
        private void IsAlternating_Click(object sender, RoutedEventArgs e)
        {
            if (!clickEventsOn)
                return;
            if (IsFeatureAlternating.IsChecked == true)
            {
                g.IsFeatureAlternating = true;
                g.FeatureRows[0].rowType = Row.RowType.alternating;
                g.FeatureRows[1].rowType = Row.RowType.alternating;
                g.FeatureRows[3].rowType = Row.RowType.alternating;
                g.FeatureRows[4].rowType = Row.RowType.alternating;
                g.TopRows[0].rowType = Row.RowType.alternating;
                g.BaseRows[1].rowType = Row.RowType.alternating;
            }
            else
            {
                g.IsFeatureAlternating = false;
                g.FeatureRows[0].rowType = Row.RowType.accent;
                g.FeatureRows[1].rowType = Row.RowType.accent;
                g.FeatureRows[3].rowType = Row.RowType.accent;
                g.FeatureRows[4].rowType = Row.RowType.accent;
                g.TopRows[0].rowType = Row.RowType.rowDefault;
                g.BaseRows[1].rowType = Row.RowType.rowDefault;
            }
            DrawVessel();
            IsFeatureAlternateFlag = true;
        }
        #endregion
        /// <summary>
        /// The second top row becomes a disk with the top-row thickness; unticking makes it an
        /// ordinary ring and leaves that thickness as it is.
        /// </summary>
        private void IsTopDisk_Click(object sender, RoutedEventArgs e)
        {
            if (!clickEventsOn)
                return;
            if (IsTopDisk.IsChecked == true)
            {
                g.IsTopDisk = true;
                g.TopRows[1].rowType = Row.RowType.disk;
                g.TopRows[1].Thickness = g.TopRowThicknessUpDown;

            }
            else
            {
                g.IsTopDisk = false;
                g.TopRows[1].rowType = Row.RowType.rowDefault;
            }
            DrawVessel();

        }
        #endregion
        #region Non-Feature Row Thickness Change
        /// <summary>
        /// Sets the thickness of the two non-feature accent rings, the first top row and the second
        /// base row, converting millimetres to inches when metric.
        /// </summary>
        private void NonFeatureAccentThickness_ValueChanged(object sender, RadRangeBaseValueChangedEventArgs e)
        {
            if (!clickEventsOn)
                return;
            if (!g.IsMetric)
            {
                g.NonFeatureAccentThickness = Convert.ToDouble(NonFeatureAccentThickness.Value);
            }
            else
            {
                g.NonFeatureAccentThickness = Convert.ToDouble(NonFeatureAccentThicknessMetric.Value/25.4);
            }
            List<Row> topRows = g.TopRows;
            List<Row> baseRows = g.BaseRows;

            topRows[0].Thickness = g.NonFeatureAccentThickness;
            baseRows[1].Thickness = g.NonFeatureAccentThickness;
            DrawVessel();
        }
        #endregion
        #region AccentSpecie



        /// <summary>
        /// g keeps the 1-based spinner value, and the rows get the 0-based index: a value of 4
        /// gives both rings palette entry 3.
        /// </summary>
        private void AccentSpecie_ValueChanged(object sender, RadRangeBaseValueChangedEventArgs e)
        {
            if (!clickEventsOn)
                return;
            g.AccentSpecie = Convert.ToInt32(AccentSpecie.Value);
            List<Row> topRows = g.TopRows;
            List<Row> baseRows = g.BaseRows;
            topRows[0].Species = Convert.ToInt32(AccentSpecie.Value - 1);
            baseRows[1].Species = Convert.ToInt32(AccentSpecie.Value - 1);
            DrawVessel();
        }
        #endregion
        #region TopRowThicknessUpDown

        /// <summary>
        /// Applies to the second top row, the one that IsTopDisk_Click turns into a disk.
        /// </summary>
        private void TopRowThicknessUpDown_ValueChanged(object sender, RadRangeBaseValueChangedEventArgs e)
        {
            if (!clickEventsOn)
                return;
            if (!g.IsMetric)
            {
                g.TopRowThicknessUpDown = Convert.ToDouble(TopRowThicknessUpDown.Value);
            }
            else
            {
                g.TopRowThicknessUpDown = Convert.ToDouble(TopRowThicknessUpDownMetric.Value / 25.4);
            }
            g.TopRows[1].Thickness = g.TopRowThicknessUpDown;
            DrawVessel();
        }
        #endregion

        #region Is Bottom Row Segmented
        /// <summary>
        /// Ticked makes the first base row a ring of type accent; unticked makes it a solid disk,
        /// which DrawVessel draws with DrawDisk.
        /// </summary>
        private void IsBottomSegmented_Click(object sender, RoutedEventArgs e)
        {


            if (!clickEventsOn)
                return;
            if (IsBottomSegmented.IsChecked == true)
            {
                g.IsBottomSegmented = true;
                g.BaseRows[0].rowType = Row.RowType.accent;
                
                //This is where Non-Feature Rows start
                g.BaseRows[0].InsideRadius = .1;

            }
            else
            {
                g.IsBottomSegmented = false;
                g.BaseRows[0].rowType = Row.RowType.disk;
              
            }
            DrawVessel();
        }
        #endregion
        #region Specie Changes
        /// <summary>
        /// Stored 1-based in g and 0-based on the second top row, like AccentSpecie.
        /// </summary>
        private void TopSpecie_ValueChanged(object sender, RadRangeBaseValueChangedEventArgs e)
        {
            if (!clickEventsOn)
                return;
            g.TopSpecie = Convert.ToInt32(TopSpecie.Value);
            g.TopRows[1].Species = Convert.ToInt32(TopSpecie.Value - 1);

            DrawVessel();
        }

        #endregion
        #endregion



        #region Tornado Events

        #region TornadoSelection
        

        /// <summary>
        /// SelectedValue is null while the list is empty or being refilled, and then nothing
        /// changes. The index is saved, all panels are shown, and those beyond the unit count are
        /// hidden again. With 12 segments and 4 chosen, 3 units leave panels 1 to 3 visible.
        /// </summary>
        private void RepeatPaintsTornado_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (!clickEventsOn)
                return;
            if (this.RepeatPaintsTornado.SelectedValue == null)
                return;
            g.RepeatPaintsTornado = this.RepeatPaintsTornado.SelectedIndex;
            this.SegPanel3.Visibility = Visibility.Visible;
            this.SegPanel4.Visibility = Visibility.Visible;
            this.SegPanel5.Visibility = Visibility.Visible;
            this.SegPanel6.Visibility = Visibility.Visible;
            this.SegPanel7.Visibility = Visibility.Visible;
            this.SegPanel8.Visibility = Visibility.Visible;
            // Integer division of DefSegments by the chosen item gives the number of entries in
            // one pattern: 12 segments with 6 chosen gives 2.
            g.DefRepeatingUnitsTornado = g.DefSegments / Convert.ToInt32(this.RepeatPaintsTornado.SelectedValue);
            switch (g.DefRepeatingUnitsTornado)
            {
                case 7:

                    this.SegPanel8.Visibility = Visibility.Hidden;
                    break;
                case 6:

                    this.SegPanel7.Visibility = Visibility.Hidden;
                    this.SegPanel8.Visibility = Visibility.Hidden;
                    break;
                case 5:

                    this.SegPanel6.Visibility = Visibility.Hidden;
                   this.SegPanel7.Visibility = Visibility.Hidden;
                   this.SegPanel8.Visibility = Visibility.Hidden;
                    break;
                case 4:

                    
                    this.SegPanel5.Visibility = Visibility.Hidden;
                    this.SegPanel6.Visibility = Visibility.Hidden;
                    this.SegPanel7.Visibility = Visibility.Hidden;
                    this.SegPanel8.Visibility = Visibility.Hidden;
                    break;
                case 3:
                    this.SegPanel4.Visibility = Visibility.Hidden;
                    this.SegPanel5.Visibility = Visibility.Hidden;
                    this.SegPanel6.Visibility = Visibility.Hidden;
                    this.SegPanel7.Visibility = Visibility.Hidden;
                    this.SegPanel8.Visibility = Visibility.Hidden;
                    break;
                case 8:


                    break;
                default:
                    // Any count below 3 or above 8 leaves only the first two panels visible.
                    this.SegPanel3.Visibility = Visibility.Hidden;
                    this.SegPanel4.Visibility = Visibility.Hidden;
                    this.SegPanel5.Visibility = Visibility.Hidden;
                    this.SegPanel6.Visibility = Visibility.Hidden;
                    this.SegPanel7.Visibility = Visibility.Hidden;
                    this.SegPanel8.Visibility = Visibility.Hidden;
                    break;

            }
            DrawVessel();
        }


        #endregion

        /// <summary>
        /// All eight spinners are read on any change, including hidden ones, and stored as 0-based
        /// palette indexes.
        /// </summary>
        private void TornadoSegment_ValueChanged(object sender, RadRangeBaseValueChangedEventArgs e)
        {
            if (!clickEventsOn)
                return;
            g.TornadoSeg[0] = Convert.ToInt32(SegInt1.Value) - 1;
            g.TornadoSeg[1] = Convert.ToInt32(SegInt2.Value) - 1;
            g.TornadoSeg[2] = Convert.ToInt32(SegInt3.Value) - 1;
            g.TornadoSeg[3] = Convert.ToInt32(SegInt4.Value) - 1;
            g.TornadoSeg[4] = Convert.ToInt32(SegInt5.Value) - 1;
            g.TornadoSeg[5] = Convert.ToInt32(SegInt6.Value) - 1;
            g.TornadoSeg[6] = Convert.ToInt32(SegInt7.Value) - 1;
            g.TornadoSeg[7] = Convert.ToInt32(SegInt8.Value) - 1;

            DrawVessel();
        }



        #endregion


        #endregion


        }
    }
