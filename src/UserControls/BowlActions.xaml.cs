/*
 * Keeps the bowl designer's settings panel in step with the shared settings in ixrano.Common.g,
 * and turns panel edits into rebuilt and redrawn bowl and cutaway views. Reset copies the shared
 * values into the controls when the panel is built, and each handler writes one edit back and then
 * asks the main window's views to redraw. Some handlers first rebuild the rows with a new
 * BowlEngine. The _clickEventsOn gate turns handlers off while code itself sets control values.
 * Saving captures part of the screen to a JPG and opens an image editor; once the editor confirms,
 * the whole design is written to a JSON file with Json.NET.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Telerik.Windows.Controls;

namespace ixrano.UserControls
{
    /// <summary>
    /// Interaction logic for BowlActions.xaml
    /// </summary>
    public partial class BowlActions : UserControl 
    {
        /// <summary>
        /// Gate read at the top of every handler except Export_OnClick and Save_OnClick. While it
        /// is false, a handler returns before touching the globals. Code that sets several controls
        /// in a row turns it off first, so the value writes do not feed back through their own
        /// handlers.
        /// </summary>
        public bool _clickEventsOn;
        public String ObjFileName;
        /// <summary>
        /// Factor used for every inch and millimeter conversion here. A metric box value is divided
        /// by it before storage, and a stored value is multiplied by it for display. For example,
        /// 0.75 × 25.4 = 19.05, which Math.Round shows as 19.
        /// </summary>
        private const double MillimetersPerInch = 25.4;
        public bool IsRotateObj;
        /// <summary>
        /// True only while SegmentsUpDown_OnValueChanged runs. Its writes to GapUpDown then store
        /// DefGap through GapUpDown_OnValueChanged but skip that handler's redraw, so the segment
        /// handler can redraw once at its end.
        /// </summary>
        public bool IsSegmentsChanged;
        /// <summary>
        /// The gate stays off through InitializeComponent and Reset. The initial values placed in
        /// the controls therefore neither write back to the globals nor start a redraw before the
        /// panel belongs to a window.
        /// </summary>
        public BowlActions()
        {
            _clickEventsOn = false;
            InitializeComponent();
            Reset();
            _clickEventsOn = true;
        }
        /// <summary>
        /// Both the inch and metric versions of each length box are filled, and IsMetric only
        /// decides which panel is visible. Metric values are rounded to whole millimeters: a
        /// WallWidth of 0.625 shows as 15.875, rounded to 16. If this runs while _clickEventsOn is
        /// true, each value set below can raise its handler, which writes the shown value back into
        /// the globals.
        /// </summary>
        public void Reset()
        {
            if (ixrano.Common.g.IsMetric == false)
            {
                UnitsInch.Visibility = System.Windows.Visibility.Visible;
                UnitsMetric.Visibility = System.Windows.Visibility.Collapsed;
                MoveFeaturePanelInch.Visibility = System.Windows.Visibility.Visible;
                MoveFeaturePanelMetric.Visibility = System.Windows.Visibility.Collapsed;
                SpacerInchPanel.Visibility = System.Windows.Visibility.Visible;
                SpacerMetricPanel.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                UnitsInch.Visibility = System.Windows.Visibility.Collapsed;
                UnitsMetric.Visibility = System.Windows.Visibility.Visible;
                MoveFeaturePanelInch.Visibility = System.Windows.Visibility.Collapsed;
                MoveFeaturePanelMetric.Visibility = System.Windows.Visibility.Visible;
                SpacerInchPanel.Visibility = System.Windows.Visibility.Collapsed;
                SpacerMetricPanel.Visibility = System.Windows.Visibility.Visible;
            }
            if (ixrano.Common.g.IsIso == true)
            {
                IsIso.IsChecked = true;
            }
            else
            {
                IsIso.IsChecked = false;
            }
            // Any row type other than closed checks OpenButton.
            if (ixrano.Common.g.DefRowType == Row.RowType.closed)
            {
                ClosedButton.IsChecked = true;
            }
            else
            {
                OpenButton.IsChecked = true;
            }
            // The stored spacer target is used directly as the list index.
            SpacerTarget.SelectedIndex = ixrano.Common.g.SpacerTarget;
            SegmentsUpDown.Value = ixrano.Common.g.DefSegments;
            GapUpDown.Value = ixrano.Common.g.DefGap;
            ThicknessUpDown.Value = ixrano.Common.g.DefThickness;
            ThicknessUpDownMetric.Value = Math.Round(ixrano.Common.g.DefThickness * MillimetersPerInch, 0);
            BaseThickness.Value = ixrano.Common.g.BaseThickness;
            BaseThicknessMetric.Value = Math.Round(ixrano.Common.g.BaseThickness * MillimetersPerInch, 0);
            WallWidthUpDown.Value = ixrano.Common.g.WallWidth;
            WallWidthUpDownMetric.Value = Math.Round(ixrano.Common.g.WallWidth * MillimetersPerInch, 0);
            MoveFeatureInch.Value = ixrano.Common.g.MoveUpDown;
            MoveFeatureMetric.Value = Math.Round(ixrano.Common.g.MoveUpDown * MillimetersPerInch, 0);
            SpacerInch.Value = ixrano.Common.g.SpacerInch;
            SpacerMetric.Value = Math.Round(ixrano.Common.g.SpacerInch * MillimetersPerInch, 0);


            // The palette label and the bowl type button are set only when at least one palette
            // exists. With an empty list, the type buttons keep whatever state the XAML gave them.
            // DefPalette has to be a valid index into Palettes here.
            if (ixrano.Common.g.Palettes.Count > 0)
            {
                NextPalette.Content = "Palette: " + ixrano.Common.g.Palettes[ixrano.Common.g.DefPalette].Name;

                // featurering checks FeatureButton, tornado checks TornadoButton, and any other
                // bowl type checks PaintButton.
                if (ixrano.Common.g.bowlType == ixrano.Common.g.BowlType.featurering)
                {
                    FeatureButton.IsChecked = true;
                }
                else
                {
                    if (ixrano.Common.g.bowlType == ixrano.Common.g.BowlType.tornado)
                    {
                        TornadoButton.IsChecked = true;
                    }
                    else
                    {
                        PaintButton.IsChecked = true;
                    }
                }
            }
        }
        /// <summary>
        /// Maps the three radio buttons back to bowlType, with the paint button as the fallback
        /// when neither of the others is checked. When Rows is null no design has been built, so
        /// only the type is stored and nothing is redrawn.
        /// </summary>
        private void TypeButton_Checked(object sender, RoutedEventArgs e)
        {
            if (_clickEventsOn == false)
            {
                return;
            }
            if (FeatureButton.IsChecked == true)
            {
                ixrano.Common.g.bowlType = ixrano.Common.g.BowlType.featurering;
            } 
            else
            {
                if (TornadoButton.IsChecked == true)
                {
                    ixrano.Common.g.bowlType = ixrano.Common.g.BowlType.tornado;
                }
                else
                {
                    ixrano.Common.g.bowlType = ixrano.Common.g.BowlType.paintedsegment;
                }
            }
            if (ixrano.Common.g.Rows == null)
            {
                return;
            }
            // The window holding this control is cast to MainForm to reach its view controls. When
            // the bowl view is present, the cutaway is drawn again after the vessel.
            MainForm window = (MainForm)System.Windows.Window.GetWindow(this);
            if (window.ucCutawayView != null)
            {
                window.ucCutawayView.DrawCutaway();
            }
            if (window.ucBowlView != null)
            {
                window.ucBowlView.DrawVessel();
                window.ucCutawayView.DrawCutaway();
            }
        }
        /// <summary>
        /// The spacer width comes from whichever box the unit mode shows. In metric, 6 mm becomes 6
        /// / 25.4 ≈ 0.236 inch. The gate stays off for the whole handler, so control changes made
        /// during the redraw do not re-enter any handler.
        /// </summary>
        private void SpacersWidth_OnValueChanged(object sender, Telerik.Windows.Controls.RadRangeBaseValueChangedEventArgs e)
        {
            if (_clickEventsOn == false)
            {
                return;
            }
            _clickEventsOn = false;
            if (ixrano.Common.g.IsMetric == false)
            {
                ixrano.Common.g.SpacerInch = System.Convert.ToDouble(SpacerInch.Value);
            }
            else
            {
                ixrano.Common.g.SpacerInch = System.Convert.ToDouble(SpacerMetric.Value / MillimetersPerInch);
            }
            // A width above zero turns the vertical spacer on. Zero or a negative width turns it
            // off.
            if (ixrano.Common.g.SpacerInch > 0)
            {
                ixrano.Common.g.IsVertSpacerChecked = true;
            }
            else
            {
                ixrano.Common.g.IsVertSpacerChecked = false;
            }
            if (ixrano.Common.g.Rows != null)
            {
                MainForm window = (MainForm)System.Windows.Window.GetWindow(this);
                if (window.ucBowlView != null)
                {
                    window.ucBowlView.DrawVessel();
                    window.ucCutawayView.DrawCutaway();
                }
            }
            _clickEventsOn = true;
        }
        /// <summary>
        /// Picks a default gap from the segment count and redraws once. The thresholds run upward
        /// and each match overwrites the last, so the highest one passed wins. Counts up to 15 give
        /// 8, 16 to 17 give 6, 18 to 31 give 4, 32 to 39 give 3, 40 to 59 give 2, 60 to 95 give 1,
        /// and 96 or more give 0.5. For example, 24 segments pass &gt;15 and &gt;17 only, which
        /// gives a gap of 4.
        /// </summary>
        private void SegmentsUpDown_OnValueChanged(object sender, Telerik.Windows.Controls.RadRangeBaseValueChangedEventArgs e)
        {
            if (_clickEventsOn == false)
            {
                return;
            }
            // The gate is switched off and straight back on, so it stays open for the rest of the
            // handler. Each GapUpDown write below therefore does reach GapUpDown_OnValueChanged,
            // and IsSegmentsChanged is what holds back that handler's redraw.
            _clickEventsOn = false;
            _clickEventsOn = true;
            IsSegmentsChanged = true;
            ixrano.Common.g.DefSegments = System.Convert.ToInt32(SegmentsUpDown.Value);
            // 8 is the starting gap. The threshold checks below can overwrite it.
            ixrano.Common.g.DefGap = 8.0;
            GapUpDown.Value = 8;
            if (ixrano.Common.g.DefSegments > 15)
            {
                ixrano.Common.g.DefGap = 6.0;
                GapUpDown.Value = 6;
            }
            if (ixrano.Common.g.DefSegments > 17)
            {
                ixrano.Common.g.DefGap = 4.0;
                GapUpDown.Value = 4;
            }
            if (ixrano.Common.g.DefSegments > 31)
            {
                ixrano.Common.g.DefGap = 3.0;
                GapUpDown.Value = 3;
            }
            if (ixrano.Common.g.DefSegments > 39)
            {
                ixrano.Common.g.DefGap = 2.0;
                GapUpDown.Value = 2;
            }
            if (ixrano.Common.g.DefSegments > 59)
            {
                ixrano.Common.g.DefGap = 1.0;
                GapUpDown.Value = 1;
            }
            if (ixrano.Common.g.DefSegments > 95)
            {
                ixrano.Common.g.DefGap = 0.5;
                GapUpDown.Value = 0.5;
            }
            // With seven or fewer segments the values are stored but the views are not redrawn.
            if (ixrano.Common.g.DefSegments > 7)
            {
                if (ixrano.Common.g.Rows != null)
                {
                    MainForm window = (MainForm)System.Windows.Window.GetWindow(this);
                    if (window.ucBowlView != null)
                    {
                        window.ucBowlView.DrawVessel();
                        window.ucCutawayView.DrawCutaway();
                    }
                }
            }
            // Cleared so that later gap edits made by the user redraw the views again.
            IsSegmentsChanged = false;
        }
        /// <summary>
        /// Always stores the new gap. The redraw is skipped while the segment handler is the one
        /// changing the gap, because that handler redraws once itself.
        /// </summary>
        private void GapUpDown_OnValueChanged(object sender, Telerik.Windows.Controls.RadRangeBaseValueChangedEventArgs e)
        {
            if (_clickEventsOn == false)
            {
                return;
            }
            ixrano.Common.g.DefGap = System.Convert.ToDouble(GapUpDown.Value);
            MainForm window = (MainForm)System.Windows.Window.GetWindow(this);
            if (!IsSegmentsChanged)
            {
                if (window.ucBowlView != null)
                {
                    window.ucBowlView.DrawVessel();
                    window.ucCutawayView.DrawCutaway();
                }
            }
        }
        /// <summary>
        /// The thickness is read in inches, or from the metric box divided by 25.4, so 19 mm
        /// becomes about 0.748 inch. The value is stored even when it is zero or less. The rows are
        /// rebuilt only for a positive thickness and only when rows already exist.
        /// </summary>
        private void ThicknessUpDown_OnValueChanged(object sender, Telerik.Windows.Controls.RadRangeBaseValueChangedEventArgs e)
        {
            if (_clickEventsOn == false)
            {
                return;
            }
            if (ixrano.Common.g.IsMetric == false)
            {
                ixrano.Common.g.DefThickness = System.Convert.ToDouble(ThicknessUpDown.Value);
            }
            else
            {
                ixrano.Common.g.DefThickness = System.Convert.ToDouble(ThicknessUpDownMetric.Value / MillimetersPerInch);
            }
            if (ixrano.Common.g.DefThickness > 0)
            {
                if (ixrano.Common.g.Rows != null)
                {
                    // CreateRows runs before GetDiameters, so the diameters are taken from the
                    // newly built rows.
                    BowlEngine engine = new BowlEngine();
                    engine.CreateRows();
                    engine.GetDiameters();
                    MainForm window = (MainForm)System.Windows.Window.GetWindow(this);
                    if (window.ucCutawayView != null)
                    {
                        window.ucCutawayView.DrawCutaway();
                    }
                    if (window.ucBowlView != null)
                    {
                        window.ucBowlView.DrawVessel();
                        window.ucCutawayView.DrawCutaway();
                    }
                }
            }
        }
        /// <summary>
        /// Unlike the thickness handler, this one rebuilds whether or not Rows exists. It also
        /// converts the profile sections to control points before building the rows.
        /// </summary>
        private void WallWidthUpDown_OnValueChanged(object sender, Telerik.Windows.Controls.RadRangeBaseValueChangedEventArgs e)
        {
            if (_clickEventsOn == false)
            {
                return;
            }
            MainForm window = (MainForm)System.Windows.Window.GetWindow(this);
            if (ixrano.Common.g.IsMetric == false)
            {
                ixrano.Common.g.WallWidth = System.Convert.ToDouble(WallWidthUpDown.Value);
            }
            else
            {
                ixrano.Common.g.WallWidth = System.Convert.ToDouble(WallWidthUpDownMetric.Value / MillimetersPerInch);
            }
            {
                BowlEngine engine = new BowlEngine();
                engine.Sections2ControlPoints();
                engine.CreateRows();
                engine.GetDiameters();
                if (window.ucCutawayView != null)
                {
                    window.ucCutawayView.DrawCutaway();
                }
                if (window.ucBowlView != null)
                {
                    window.ucBowlView.DrawVessel();
                    window.ucCutawayView.DrawCutaway();
                }
            }
        }
        /// <summary>
        /// The feature offset is converted the same way as the other lengths, and then the rows are
        /// rebuilt in full. The cutaway is drawn both before and after the vessel.
        /// </summary>
        private void MoveFeatureUpDown_OnValueChanged(object sender, Telerik.Windows.Controls.RadRangeBaseValueChangedEventArgs e)
        {
            if (_clickEventsOn == false)
            {
                return;
            }
            if (ixrano.Common.g.IsMetric == false)
            {
                ixrano.Common.g.MoveUpDown = System.Convert.ToDouble(MoveFeatureInch.Value);
            }
            else
            {
                ixrano.Common.g.MoveUpDown = System.Convert.ToDouble(MoveFeatureMetric.Value / MillimetersPerInch);
            }
            BowlEngine engine = new BowlEngine();
            engine.CreateRows();
            engine.GetDiameters();
            MainForm window = (MainForm)System.Windows.Window.GetWindow(this);
            if (window.ucBowlView != null)
            {
                window.ucCutawayView.DrawCutaway();
                window.ucBowlView.DrawVessel();
                window.ucCutawayView.DrawCutaway();
            }
        }
        /// <summary>
        /// Steps to the next palette and wraps back to 0 after the last one. With four palettes,
        /// index 3 goes to 0. The ten species of the chosen palette are copied into CurrentPalette
        /// slots 0 to 9, and the button label names the palette.
        /// </summary>
        private void NextPalette_OnClick(object sender, RoutedEventArgs e)
        {
            if (_clickEventsOn == false)
            {
                return;
            }
            int paletteCount = ixrano.Common.g.Palettes.Count;
            if (ixrano.Common.g.DefPalette < paletteCount - 1)
            {
                ixrano.Common.g.DefPalette = ixrano.Common.g.DefPalette + 1;
            }
            else
            {
                ixrano.Common.g.DefPalette = 0;
            }
            ixrano.Common.g.CurrentPalette[0] = ixrano.Common.g.Palettes[ixrano.Common.g.DefPalette].Specie0;
            ixrano.Common.g.CurrentPalette[1] = ixrano.Common.g.Palettes[ixrano.Common.g.DefPalette].Specie1;
            ixrano.Common.g.CurrentPalette[2] = ixrano.Common.g.Palettes[ixrano.Common.g.DefPalette].Specie2;
            ixrano.Common.g.CurrentPalette[3] = ixrano.Common.g.Palettes[ixrano.Common.g.DefPalette].Specie3;
            ixrano.Common.g.CurrentPalette[4] = ixrano.Common.g.Palettes[ixrano.Common.g.DefPalette].Specie4;
            ixrano.Common.g.CurrentPalette[5] = ixrano.Common.g.Palettes[ixrano.Common.g.DefPalette].Specie5;
            ixrano.Common.g.CurrentPalette[6] = ixrano.Common.g.Palettes[ixrano.Common.g.DefPalette].Specie6;
            ixrano.Common.g.CurrentPalette[7] = ixrano.Common.g.Palettes[ixrano.Common.g.DefPalette].Specie7;
            ixrano.Common.g.CurrentPalette[8] = ixrano.Common.g.Palettes[ixrano.Common.g.DefPalette].Specie8;
            ixrano.Common.g.CurrentPalette[9] = ixrano.Common.g.Palettes[ixrano.Common.g.DefPalette].Specie9;
            NextPalette.Content = "Palette: " + ixrano.Common.g.Palettes[ixrano.Common.g.DefPalette].Name;
            MainForm window = (MainForm)Window.GetWindow(this);
            if (window.ucBowlView != null)
            {
                window.ucBowlView.DrawVessel();
                window.ucCutawayView.DrawCutaway();
            }
        }
        /// <summary>
        /// Captures the current view and lets the user save it as a JPG file.
        /// </summary>
        private void Export_OnClick(object sender, RoutedEventArgs e)
        {
            // Cleared here. SavePlan sets it to "Plan" instead.
            ixrano.Common.g.CurrentButtonClicked = "";
            try
            {
                // A new GUID gives each capture its own file under Images\TempProfile.
                // SaveCanvasImage writes only to its first argument, so the empty second argument
                // has no effect.
                String strFileName = @"\Images\TempProfile\" + Guid.NewGuid() + ".jpg";
                String filenameSaveAs = DataAccess.Context.GetLocationPath.LocationPath + strFileName;
                SaveCanvasImage(filenameSaveAs, "");

                ixrano.Forms.ImageEditor imageEdit = new ixrano.Forms.ImageEditor();
                imageEdit.ImageTempPath = filenameSaveAs;
                imageEdit.State = 6;
                imageEdit.ShowDialog();
                // The save dialog appears only if the editor sets FlagSaveImage.
                if (imageEdit.FlagSaveImage == true)
                {

                    System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();

                    saveFileDialog.Filter = "Jpg Files | *.jpg";
                    saveFileDialog.Title = "Save a JPG File";
                    saveFileDialog.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    saveFileDialog.FileName = "unnamed.jpg";
                    saveFileDialog.ShowDialog();
                        
                    // The target file is deleted first because File.Copy without the overwrite
                    // flag throws when the target exists. The copy is skipped while FileName is
                    // still the bare default "unnamed.jpg". Accepting that name in a folder gives
                    // a full path, so that case is copied.
                    if (!string.IsNullOrEmpty(saveFileDialog.FileName))
                    {
                        // The editor's ImageTempPath is joined to LocationPath here. That treats
                        // it as a path relative to that location once the dialog has closed.
                        string sourcePath = DataAccess.Context.GetLocationPath.LocationPath + imageEdit.ImageTempPath;
                        if (System.IO.File.Exists(saveFileDialog.FileName))
                        {
                            System.IO.File.Delete(saveFileDialog.FileName); 
                        }
                        if (saveFileDialog.FileName != "unnamed.jpg")
                        {
                            System.IO.File.Copy(sourcePath, saveFileDialog.FileName);
                        }
                    }   
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message.ToString());
            }
            
        }
        /// <summary>
        /// Does nothing until rows exist. Unlike most handlers it does not check _clickEventsOn,
        /// and it reports any failure from SavePlan in a message box.
        /// </summary>
        private void Save_OnClick(object sender, RoutedEventArgs e)
        {
            if (ixrano.Common.g.Rows == null || ixrano.Common.g.Rows.Count == 0)
                return;
            try
            {
                // tag "0" saves without opening the price quote form afterwards.
                SavePlan("0");
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message.ToString());
            }
        }
        /// <summary>
        /// Captures the view, opens the image editor, and writes the design to JSON only if the
        /// editor sets FlagSaveImage. It builds profile, profile point, plan and featured row
        /// entities, bundles them with the shared settings into a NewPlan, and serializes that to
        /// Images\JsonPlan. It then gives the plans tab a new ViewPlans. A tag of "1" (from
        /// PriceQuote_OnClick) also opens the price quote form; "0" (from Save_OnClick) does not.
        /// </summary>
        public void SavePlan(string tag)
        {
            ixrano.Common.g.CurrentButtonClicked = "Plan";

            // Each run gets two new GUID names, and both full paths are passed to SaveCanvasImage.
            String strPlanFileName = @"\Images\TempPlan\" + Guid.NewGuid() + ".jpg";
            String strProfileFileName = @"\Images\TempProfile\" + Guid.NewGuid() + ".jpg";
            String filenameSaveAsPlan = DataAccess.Context.GetLocationPath.LocationPath + strPlanFileName;
            String filenameSaveAsProfile = DataAccess.Context.GetLocationPath.LocationPath + strProfileFileName;
            SaveCanvasImage(filenameSaveAsPlan, filenameSaveAsProfile);

            ixrano.Forms.ImageEditor imageEdit = new ixrano.Forms.ImageEditor();
            imageEdit.ImageTempPath = filenameSaveAsPlan;
            imageEdit.State = 3;
            imageEdit.ShowDialog();
            if (imageEdit.FlagSaveImage == true)
            {

                // Profile
                List<DataAccess.Entity.Profile> profiles = new List<DataAccess.Entity.Profile>();
                DataAccess.Entity.Profile profileObj = new DataAccess.Entity.Profile();
                string defaultProfileName = "Profile 1";

                DataAccess.Entity.Profile maxProfile = ixrano.Common.Helper.GetMaxProfile();
                // The next default name comes from the highest existing profile. ProfileId
                // "Profile7" gives "Profile 8". A remainder that is not a number, as in
                // "VaseProfile", keeps "Profile 1".
                int profileNumber;
                if (maxProfile != null && maxProfile.ProfileName.Contains("Profile")
                    && int.TryParse(maxProfile.ProfileId.Replace("Profile", ""), out profileNumber))
                {
                    defaultProfileName = "Profile " + (profileNumber + 1);
                }
                // A name typed in the editor wins. Otherwise the numbered default from above is
                // used.
                if (imageEdit.ProfileName != null)
                {
                    profileObj.ProfileName = imageEdit.ProfileName;
                }
                else
                {
                    profileObj.ProfileName = defaultProfileName;
                }
                // The id is the name with its spaces removed, so "Profile 8" becomes "Profile8".
                // That is the form the max-profile lookup above parses.
                profileObj.ProfileId = profileObj.ProfileName.Replace(" ", "");
                profileObj.ProfileImagePath = imageEdit.ImageTempPath;

                profileObj.Height = ixrano.Common.g.VesselHeight;
                profileObj.ProfileRating = 0;
                // A CategoryId of 0 from the editor falls back to category 1. The plan below uses
                // the same rule.
                if (imageEdit.CategoryId != 0)
                {
                    profileObj.CategoryId = imageEdit.CategoryId;
                }
                else
                {
                    profileObj.CategoryId = 1;
                }
                
                profileObj.IsActive = true;
                profileObj.LastModifiedDate = DateTime.Now;
                profiles.Add(profileObj);

                // Profile points
                string profileId = profileObj.ProfileId;
                List<DataAccess.Entity.ProfilePoint> profilePoints = new List<DataAccess.Entity.ProfilePoint>();
                // Each lathe section becomes one profile point under the new profile id. In metric
                // mode, offsets and radii are treated as millimeters and divided by 25.4: a radius
                // of 50.8 is stored as 2.0. IsMetric records the mode that was active.
                foreach (Ab3d.Meshes.LatheSection item in ixrano.Common.g.ProfilePoints)
                {
                    DataAccess.Entity.ProfilePoint profilePoint = new DataAccess.Entity.ProfilePoint();
                    profilePoint.ProfileId = profileId;
                    profilePoint.IsSharpEdge = item.IsSharpEdge;
                    if (!ixrano.Common.g.IsMetric)
                    {
                        profilePoint.Offset = item.Offset;
                        profilePoint.Radius = item.Radius;
                    }
                    else
                    {
                        profilePoint.Offset = FromMillimeters(item.Offset);
                        profilePoint.Radius = FromMillimeters(item.Radius);
                    }
                    profilePoint.IsMetric = ixrano.Common.g.IsMetric;
                    profilePoints.Add(profilePoint);
                }
      
                // Plan
                string savedFileName = "";
                
                // When the editor reports OK, the open plan's file name is reused, so the JSON
                // below replaces that plan's file. Otherwise the name is the current year, month,
                // day, hour, minute and second joined by dashes without zero padding. Two saves
                // within the same second get the same name.
                if (imageEdit.FlagIsOkPressed == true)
                { 
                  savedFileName = ixrano.Common.g.OpenPlanFileName;
                }
                else
                {
                    savedFileName = Convert.ToString(DateTime.Now.Year) + "-" + DateTime.Now.Month + "-" + DateTime.Now.Day + "-" + DateTime.Now.Hour + "-" + DateTime.Now.Minute + "-" + DateTime.Now.Second;
                }
                List<DataAccess.Entity.Plan> plans = new List<DataAccess.Entity.Plan>();
                DataAccess.Entity.Plan planObj = new DataAccess.Entity.Plan();
                // The plan id is the editor's plan name with its spaces removed, which is the same
                // rule used for the profile id.
                planObj.PlanId = imageEdit.PlanName.Replace(" ", "");
                planObj.ProfileId = profileId;
                planObj.PlanName = imageEdit.PlanName;
                // Left null on the entity. The painted segments go into the JSON through
                // NewPlan.PaintedSegments instead.
                planObj.PaintedSegments = null;
                planObj.PlanImagePath = imageEdit.ImageTempPath;
                
                if (imageEdit.CategoryId != 0)
                {
                    planObj.CategoryId = imageEdit.CategoryId;
                }
                else
                {
                    planObj.CategoryId = 1;
                }
                planObj.PlanRating = null;
                planObj.IsActive = true;
                planObj.LastModifiedDate = DateTime.Now;
                planObj.SavedFileName = savedFileName;
                planObj.IsLocked = false;
                string planId = planObj.PlanId;

                plans.Add(planObj);
                // Featured rows
                List<DataAccess.Entity.FeaturedRow> listFeaturedRow = new List<DataAccess.Entity.FeaturedRow>();
                // Each feature row becomes a FeaturedRow entity. Its enum fields are stored as
                // their integer values through Convert.ToInt32. In metric mode, the radii and
                // thickness are divided by 25.4 in the same way as the profile points.
                foreach (Row rowItem in ixrano.Common.g.FeatureRows)
                {
                    DataAccess.Entity.FeaturedRow featureRow = new DataAccess.Entity.FeaturedRow();
                    featureRow.PlanId = planId;
                    featureRow.PaintStyle = Convert.ToInt32(rowItem.paintStyle);
                    featureRow.SegmentSpan = Convert.ToInt32(rowItem.segmentSpan);
                    featureRow.RowType = Convert.ToInt32(rowItem.rowType);
                    featureRow.Species = rowItem.Species;
                    featureRow.Segments = rowItem.Segments;
                    featureRow.Gap = rowItem.Gap;
                    featureRow.Rotation = rowItem.Rotation;
                    featureRow.IsSpacer = rowItem.IsSpacer;
                    if (!ixrano.Common.g.IsMetric)
                    {
                        featureRow.OutsideRadius = rowItem.OutsideRadius;
                        featureRow.InsideRadius = rowItem.InsideRadius;
                        featureRow.Thickness = rowItem.Thickness;
                    }
                    else
                    {
                        featureRow.OutsideRadius = FromMillimeters(rowItem.OutsideRadius);
                        featureRow.InsideRadius = FromMillimeters(rowItem.InsideRadius);
                        featureRow.Thickness = FromMillimeters(rowItem.Thickness);
                    }
                    featureRow.IsMetric = ixrano.Common.g.IsMetric;
                    listFeaturedRow.Add(featureRow);
                }
                //save plan to json
                var path = DataAccess.Context.GetLocationPath.LocationPath + @"\Images\JsonPlan\" + savedFileName + ".json";

                // bowlTypeCode is 1 for featurering, 2 for paintedsegment and 3 for tornado. Any
                // other value leaves it at 0.
                int bowlTypeCode = 0;
                if (ixrano.Common.g.bowlType == ixrano.Common.g.BowlType.featurering)
                {
                    bowlTypeCode = 1;
                }
                if (ixrano.Common.g.bowlType == ixrano.Common.g.BowlType.paintedsegment)
                {
                    bowlTypeCode = 2;
                }
                if (ixrano.Common.g.bowlType == ixrano.Common.g.BowlType.tornado)
                {
                    bowlTypeCode = 3;
                }
                // Along with the entity lists, the raw row lists and settings are stored as they
                // are, without unit conversion. The palette stored is the one at DefPalette.
                DataAccess.NewPlan newPlan = new DataAccess.NewPlan() {
                    Profile = profiles,
                    ProfilePoint = profilePoints,
                    Plan = plans,
                    PaintedSegments = ixrano.Common.g.PaintedSegments,
                    Rows = ixrano.Common.g.Rows,
                    TopRows = ixrano.Common.g.TopRows,
                    BaseRows = ixrano.Common.g.BaseRows,
                    FeatureRows = ixrano.Common.g.FeatureRows,
                    TornadoSegments = ixrano.Common.g.TornadoSegments,
                    TornadoSeg = ixrano.Common.g.TornadoSeg,
                    BowlType = bowlTypeCode,
                    Palette = ixrano.Common.g.Palettes[ixrano.Common.g.DefPalette],
                    SpacerInch = ixrano.Common.g.SpacerInch,
                    SpacerTarget = ixrano.Common.g.SpacerTarget,
                    MoveUpDown = ixrano.Common.g.MoveUpDown,
                    SkillLevel = ixrano.Common.g.SkillLevel, 
                    FeatureSpacerSpecie = ixrano.Common.g.FeatureSpacerSpecie,
                    FeatureSelection = ixrano.Common.g.FeatureSelection,
                    FeatureThickness = ixrano.Common.g.FeatureThickness,
                    FeatureLinked = ixrano.Common.g.FeatureLinked,
                    AltSpecies1 = ixrano.Common.g.AltSpecies1,
                    AltSpecies2 = ixrano.Common.g.AltSpecies2,
                    BaseThickness = ixrano.Common.g.BaseThickness,
                    RepeatPaintsTornado = ixrano.Common.g.RepeatPaintsTornado,
                    DefSegments = ixrano.Common.g.DefSegments,
                    DefThickness = ixrano.Common.g.DefThickness,
                    WallWidth = ixrano.Common.g.WallWidth,
                    DefSpecies = ixrano.Common.g.DefSpecies,
                    DefGap = ixrano.Common.g.DefGap,
                    DefRepeatingUnits = ixrano.Common.g.DefRepeatingUnits,
                    DefRepeatingUnitsTornado = ixrano.Common.g.DefRepeatingUnitsTornado,
                    DefRowType = ixrano.Common.g.DefRowType,
                    InnerThicknessUpDown = ixrano.Common.g.InnerThicknessUpDown,
                    OuterThicknessUpDown = ixrano.Common.g.OuterThicknessUpDown,
                    InnerThicknessUpDownMetric = ixrano.Common.g.InnerThicknessUpDownMetric,
                    OuterThicknessUpDownMetric = ixrano.Common.g.OuterThicknessUpDownMetric,
                    InnerSpecieTextBox = ixrano.Common.g.InnerSpecieTextBox,
                    OuterSpecieTextBox = ixrano.Common.g.OuterSpecieTextBox,
                    InnerSegmentSpan = ixrano.Common.g.InnerSegmentSpan,
                    FeatureSegmentSpan = ixrano.Common.g.FeatureSegmentSpan, 
                };

                // File.CreateText creates the file or overwrites an existing one, and throws if
                // the JsonPlan folder is missing. Json.NET serializes with its default settings.
                using (System.IO.StreamWriter file = System.IO.File.CreateText(path))
                {
                    Newtonsoft.Json.JsonSerializer serializer = new Newtonsoft.Json.JsonSerializer();
                    serializer.Serialize(file, newPlan);
                }
                
                MessageBox.Show("Plan saved successfully");
                // Reset on this editor instance after the save.
                imageEdit.FlagSaveImage = false;

                MainForm window = (MainForm)System.Windows.Window.GetWindow(this);
                ViewPlans viewPlans = new ViewPlans();
                // Gives a new ViewPlans to the main window for the tab at index 2 of its main tab
                // control.
                window.AddControlToTab(viewPlans, (Telerik.Windows.Controls.RadTabItem)window.RadTabControlMain.Items[2]);

                // Only the price quote path passes "1". It opens the quote setup with the plan
                // name and image path that the editor returned.
                if (tag == "1")
                {
                    ixrano.Forms.PriceQuoteSetup priceQuote = new ixrano.Forms.PriceQuoteSetup()
                    {
                        PlanName = imageEdit.PlanName,
                        ImageTempPath = imageEdit.ImageTempPath
                    };
                    priceQuote.ShowDialog();
                }
            }
        }
        /// <summary>
        /// Inches to millimeters, for example 0.5 → 12.7.
        /// </summary>
        public double FromInch(double inch)
        {
            return inch * MillimetersPerInch;
        }
        /// <summary>
        /// Millimeters to inches, for example 19.05 → 0.75.
        /// </summary>
        public double FromMillimeters(double mm)
        {
            return mm / MillimetersPerInch;
        }

        /// <summary>
        /// Copies a fixed screen-pixel rectangle of the primary screen to a JPEG at fileName. The
        /// rectangle starts at (620, 75) and is 800 pixels narrower and 435 pixels shorter than the
        /// screen. On a 1920 × 1080 screen it is 1120 × 645. CopyFromScreen takes whatever is
        /// visible there, including any window covering that area.
        /// </summary>
        private void SaveCanvasImage(String fileName ,String fileNameProfile)
        {
            MainForm MyCurrentForm = (MainForm)System.Windows.Window.GetWindow(this);

            //Set the upper left hand corner of the screen canvass to make sure we cover it all.
            System.Drawing.Rectangle captureRect;
            // The size is based on the primary screen's bounds whichever window or screen holds
            // the form.
            captureRect = new System.Drawing.Rectangle(620, 75, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Size.Width - 800, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Size.Height - 435);

            using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(captureRect.Width, captureRect.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap);

                graphics.CopyFromScreen(captureRect.Left,
                                    captureRect.Top,
                                    0, 0,
                                    bitmap.Size,
                                    System.Drawing.CopyPixelOperation.SourceCopy);

                bitmap.Save(fileName,
                                System.Drawing.Imaging.ImageFormat.Jpeg);
            }
        }     
        /// <summary>
        /// A checked closed button stores closed, and anything else stores open. The views redraw
        /// only once rows exist.
        /// </summary>
        private void RingType_Checked(object sender, RoutedEventArgs e)
        {
            if (_clickEventsOn == false)
            {
                return;
            }
            if (ClosedButton.IsChecked == true)
            {
                ixrano.Common.g.DefRowType = Row.RowType.closed;
            }
            else
            {
                ixrano.Common.g.DefRowType = Row.RowType.open;
            }
            if (ixrano.Common.g.Rows != null)
            {
                MainForm window = (MainForm)System.Windows.Window.GetWindow(this);
                if (window.ucBowlView != null)
                {
                    window.ucBowlView.DrawVessel();
                    window.ucCutawayView.DrawCutaway();
                }
            }
        }
        /// <summary>
        /// Maps the list index to an OBJ model under the application folder. Index 0 clears the
        /// path, indexes 1 to 7 pick fixed models, and any higher index picks the lathe model.
        /// IsRotateObj is cleared first, so only that last case turns it on. The views redraw
        /// whether or not rows exist.
        /// </summary>
        private void ObjFile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_clickEventsOn == false)
            {
                return;
            }
            // The text shown in the selection box is kept as ObjFileName.
            ObjFileName = ObjFile.SelectionBoxItem.ToString();
            ixrano.Common.g.IsRotateObj = false;
            switch (ObjFile.SelectedIndex)
            {
                case 0:
                    ixrano.Common.g.ObjFilePath = null;
                    break;
                case 1:
                ixrano.Common.g.ObjFilePath = AppDomain.CurrentDomain.BaseDirectory + @"ObjFiles\DiningTable\DiningTable.obj";
                    break;
                case 2:
                ixrano.Common.g.ObjFilePath = AppDomain.CurrentDomain.BaseDirectory + @"ObjFiles\DisplayCase\DisplayCase.obj";
                    break;
                case 3:
                ixrano.Common.g.ObjFilePath = AppDomain.CurrentDomain.BaseDirectory + @"ObjFiles\TableLamp\TableLamp.obj";
                    break;
                case 4:
                ixrano.Common.g.ObjFilePath = AppDomain.CurrentDomain.BaseDirectory + @"ObjFiles\Fireplace\Fireplace.obj";
                    break;
                case 5:
                ixrano.Common.g.ObjFilePath = AppDomain.CurrentDomain.BaseDirectory + @"ObjFiles\PetMemorial\PetMemorial.obj";
                    break;
                case 6:
                ixrano.Common.g.ObjFilePath = AppDomain.CurrentDomain.BaseDirectory + @"ObjFiles\StarshipEnterprise\StarshipEnterprise.obj";
                    break;
                case 7:
                ixrano.Common.g.ObjFilePath = AppDomain.CurrentDomain.BaseDirectory + @"ObjFiles\HotAirBalloon\HotAirBalloon.obj";
                    break;
                default:
                    ixrano.Common.g.IsRotateObj = true;
                ixrano.Common.g.ObjFilePath = AppDomain.CurrentDomain.BaseDirectory + @"ObjFiles\JetLathe\JetLathe.obj";
                    break;
            }
            MainForm window = (MainForm)System.Windows.Window.GetWindow(this);
            if (window.ucBowlView != null)
            {
                 
                window.ucBowlView.DrawVessel();
                window.ucCutawayView.DrawCutaway();
              
            }
        }
        /// <summary>
        /// Stores the base thickness in inches, using the metric box divided by 25.4 when needed.
        /// It redraws without rebuilding the rows.
        /// </summary>
        private void BaseThickness_OnValueChanged(object sender, Telerik.Windows.Controls.RadRangeBaseValueChangedEventArgs e)
        {
            if (_clickEventsOn == false)
            {
                return;
            }
            if (ixrano.Common.g.IsMetric == false)
            {
                ixrano.Common.g.BaseThickness = System.Convert.ToDouble(BaseThickness.Value);
            }
            else
            {
                ixrano.Common.g.BaseThickness = System.Convert.ToDouble(BaseThicknessMetric.Value / MillimetersPerInch);
            }
            MainForm window = (MainForm)System.Windows.Window.GetWindow(this);
            if (window.ucBowlView != null)
            {
                window.ucCutawayView.DrawCutaway();
                window.ucBowlView.DrawVessel();
                window.ucCutawayView.DrawCutaway();
            }
        }
        /// <summary>
        /// Applies a preset for each skill level. Novice sets 12 segments, 0.75 thickness (19 mm),
        /// 0.625 wall (16 mm), featureOnly and 2 tornado repeats. Intermediate sets 16, 0.5 (13
        /// mm), 0.5 (13 mm), featurePlusOne and 4. Advanced sets 24, 0.375 (10 mm), 0.375 (10 mm),
        /// featurePlusTwo and 4. Advanced is used whenever neither of the other two is checked.
        /// </summary>
        private void SkillLevel_Checked(object sender, RoutedEventArgs e)
        {
            if (_clickEventsOn == false)
            {
                return;
            }
            if(Novice.IsChecked == true)
            {
                ixrano.Common.g.SkillLevel = "novice";
                ixrano.Common.g.DefSegments = 12;
                // This write happens while the gate is still on, so the segment handler also sets
                // the preset's gap: 8 for 12 segments, 6 for 16 and 4 for 24.
                SegmentsUpDown.Value = 12;
                // The thickness and wall boxes are filled with the handlers off. In metric units
                // their handlers would read the other box's old value back over the preset.
                _clickEventsOn = false;
                // Novice default thickness is 3/4 inch
                ixrano.Common.g.DefThickness = 0.75;
                ThicknessUpDown.Value = 0.75;
                ThicknessUpDownMetric.Value = Math.Round(0.75 * MillimetersPerInch, 0);
                // Novice default wall width is 5/8 inch
                ixrano.Common.g.WallWidth = 0.625;
                WallWidthUpDown.Value = 0.625;
                WallWidthUpDownMetric.Value = Math.Round(0.625 * MillimetersPerInch, 0);
                ixrano.Common.g.FeatureSelection = "featureOnly";
                ixrano.Common.g.RepeatPaintsTornado = 2;
            }
            else
            {
                if (Intermediate.IsChecked == true)
                {
                    ixrano.Common.g.SkillLevel = "intermediate";
                    ixrano.Common.g.DefSegments = 16;
                    SegmentsUpDown.Value = 16;
                    _clickEventsOn = false;
                    // Intermediate default thickness is 1/2 inch
                    ixrano.Common.g.DefThickness = 0.5;
                    ThicknessUpDown.Value = 0.5;
                    ThicknessUpDownMetric.Value = Math.Round(0.5 * MillimetersPerInch, 0);
                    // Intermediate Preset wall width is 1/2 inch
                    ixrano.Common.g.WallWidth = 0.5;
                    WallWidthUpDown.Value = 0.5;
                    WallWidthUpDownMetric.Value = Math.Round(0.5 * MillimetersPerInch, 0);
                    ixrano.Common.g.FeatureSelection = "featurePlusOne";
                    ixrano.Common.g.RepeatPaintsTornado = 4;
                }
                else
                {
                    ixrano.Common.g.SkillLevel = "advanced";
                    ixrano.Common.g.DefSegments = 24;
                    SegmentsUpDown.Value = 24;
                    _clickEventsOn = false;
                    // Advanced default thickness is 0.375 inch
                    ixrano.Common.g.DefThickness = 0.375;
                    ThicknessUpDown.Value = 0.375;
                    ThicknessUpDownMetric.Value = Math.Round(0.375 * MillimetersPerInch, 0);
                    // Preset wall width is 0.375 inch
                    ixrano.Common.g.WallWidth = 0.375;
                    WallWidthUpDown.Value = 0.375;
                    WallWidthUpDownMetric.Value = Math.Round(0.375 * MillimetersPerInch, 0);
                    ixrano.Common.g.FeatureSelection = "featurePlusTwo";
                    ixrano.Common.g.RepeatPaintsTornado = 4;
                }
            }
            // The gate is reopened before the rebuild, which runs the same CreateRows and
            // GetDiameters order as the other handlers.
            _clickEventsOn = true;
            // The segment box's handler above redraws with the old FeatureSelection, so the feature
            // rows are cleared and rebuilt for the preset's.
            ixrano.Common.g.FeatureRows = null;
            BowlEngine engine = new BowlEngine();
            engine.CreateRows();
            engine.GetDiameters();
            MainForm window = (MainForm)System.Windows.Window.GetWindow(this);
            if (window.ucBowlView != null)
            {
                window.ucCutawayView.DrawCutaway();
                window.ucBowlView.DrawVessel();
                window.ucCutawayView.DrawCutaway();
            }
        }
        /// <summary>
        /// Needs built rows. The pricing form reports its outcome through its Tag. Only "1" saves
        /// the plan and then opens the quote form through SavePlan("1").
        /// </summary>
        private void PriceQuote_OnClick(object sender, RoutedEventArgs e)
        { 
            if (_clickEventsOn == false)
            {
                return;
            }
            if (ixrano.Common.g.Rows == null || ixrano.Common.g.Rows.Count == 0)
            {
                return;
            }

            ixrano.Forms.PricingSetup pricingSetup = new ixrano.Forms.PricingSetup();
            pricingSetup.ShowDialog();
            if(pricingSetup.Tag.ToString() == "1")
            {
                SavePlan("1");
            }      
        }
        /// <summary>
        /// Stores the iso choice and only resets the bowl view's camera. It does not redraw or
        /// rebuild the rows.
        /// </summary>
        private void IsIso_OnClick(object sender, RoutedEventArgs e)
        {
            if (_clickEventsOn == false)
            {
                return;
            }
            if (IsIso.IsChecked == true)
            {
                ixrano.Common.g.IsIso = true;
            }
            else
            {
                ixrano.Common.g.IsIso = false;
            }
            MainForm window = (MainForm)System.Windows.Window.GetWindow(this);
            if (window.ucBowlView != null)
            {
                window.ucBowlView.ResetCamera();
            }
        }
        /// <summary>
        /// Builds a new list of shifted sections and replaces the global list with it, rather than
        /// editing the old sections in place. The wall profile is redrawn from the new points
        /// before the bowl and cutaway views.
        /// </summary>
        private void ChangeTheDiameter(double ChangeAmount)
        {
            List<Ab3d.Meshes.LatheSection> adjustedPoints = new List<Ab3d.Meshes.LatheSection>();

            foreach (Ab3d.Meshes.LatheSection item in ixrano.Common.g.ProfilePoints)
            {
                // Every section moves by ChangeAmount / (VesselHeight × 1.5), keeping the wall
                // shape. With a height of 4, one click adds about 0.0208 to each radius. Every
                // rebuilt section keeps its IsSharpEdge.
                Ab3d.Meshes.LatheSection pointAdjusted = new Ab3d.Meshes.LatheSection(item.Offset, item.Radius + (ChangeAmount / (ixrano.Common.g.VesselHeight * 1.5)), item.IsSharpEdge);
                adjustedPoints.Add(pointAdjusted);              
            }

            ixrano.Common.g.ProfilePoints = adjustedPoints;

            MainForm window = (MainForm)System.Windows.Window.GetWindow(this);
            window.ucWallProfile.DrawProfileUsingDatabasePoints();
                
            if (window.ucBowlView != null)
            {
                window.ucCutawayView.DrawCutaway();
                window.ucBowlView.DrawVessel();
                window.ucCutawayView.DrawCutaway();
            }
        }
        /// <summary>
        /// One click adds +0.125 before scaling by height. Repeated clicks add up, because each one
        /// starts from the points the last one stored.
        /// </summary>
        private void DiameterMore_OnClick(object sender, RoutedEventArgs e)
        {
            if (_clickEventsOn == false)
            {
                return;
            }
            ChangeTheDiameter(0.125);
        }
        /// <summary>
        /// The opposite of DiameterMore: it passes −0.125, shrinking every radius by the same
        /// scaled step.
        /// </summary>
        private void DiameterLess_OnClick(object sender, RoutedEventArgs e)
        {
            if (_clickEventsOn == false)
            {
                return;
            }
            ChangeTheDiameter(-0.125);
        }
        /// <summary>
        /// Stores the selected index as the spacer target and redraws once a bowl view exists.
        /// </summary>
        private void SpacerTarget_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_clickEventsOn == false)
            {
                return;
            }
            ixrano.Common.g.SpacerTarget = SpacerTarget.SelectedIndex;
            MainForm window = (MainForm)System.Windows.Window.GetWindow(this);
            if (window.ucBowlView != null)
            {
                window.ucBowlView.DrawVessel();
                window.ucCutawayView.DrawCutaway();
            }
        }
    }
}
