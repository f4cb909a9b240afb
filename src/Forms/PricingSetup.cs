/*
 * Shows a pricing breakdown for the current bowl and records the unit prices the user confirms.
 * Counts come from the shared ixrano.Common.g state, and each count is multiplied by a price
 * editor to give an extended line. The six lines are summed into g.BowlTotal. Before Continue sets
 * g.IsAlreadyExecuted, prices are read from UserDefaults.json. After that, each new window fills
 * its empty editors from the PS* values that Continue stored, and every editor change recalculates
 * through UpdatePricingRefresh.
 */
#region

using System;
using System.IO;
using System.Windows;
using Newtonsoft.Json;
using DataAccess.Entity;

#endregion

namespace ixrano.Forms
{
    /// <summary>
    ///     Interaction logic for PricingSetup.xaml
    /// </summary>
    public partial class PricingSetup : Window
    {
        #region

        /// <summary>
        /// Guard checked by both pricing methods, which return at once while it is false.
        /// </summary>
        private bool clickEventsOn;

        #endregion

        public PricingSetup()
        {
            // Any pricing recalculation triggered while InitializeComponent builds the editors
            // returns early, so it cannot read controls that do not exist yet.
            clickEventsOn = false;
            InitializeComponent();
            // From here on, value changes recalculate the totals.
            clickEventsOn = true;
        }

        #region events

        /// <summary>
        /// Pricing needs the user defaults file. Without it, this window closes and the
        /// user-defaults dialog is shown modally instead.
        /// </summary>
        private void PricingSetup_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The path is built by plain string concatenation, so LocationPath must not end with a
            // separator for it to match the path UpdatePricing reads.
            if (System.IO.File.Exists(DataAccess.Context.GetLocationPath.LocationPath + "\\Images\\JsonUserDefaults\\UserDefaults.json"))
            {
                UpdatePricing();
            }
            else
            {
                Close();
                var userDefaults = new UserDefaults();
                userDefaults.ShowDialog();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Chooses the price source: the JSON defaults until prices are first confirmed, the stored
        /// PS* values afterwards.
        /// </summary>
        private void UpdatePricing()
        {
            // The JSON prices are loaded until Continue confirms prices. Later opens go through
            // UpdatePricingRefresh, which fills the new, empty editors from the PS* values that
            // Continue stored.
            if (!ixrano.Common.g.IsAlreadyExecuted)
            {
                // Setting the editor values below can raise change events. This guard keeps the
                // loading path from running while the window is still being built.
                if (!clickEventsOn)
                    return;

                var path = DataAccess.Context.GetLocationPath.LocationPath + "\\Images\\JsonUserDefaults\\UserDefaults.json";
                if (File.Exists(path))
                {
                    using (var reader = new StreamReader(path))
                    {
                        // Overwrites all six price editors with the saved defaults, even if they
                        // already hold values.
                        var detailsDTO = JsonConvert.DeserializeObject<DataAccess.Entity.UserDefaults>(reader.ReadToEnd());
                        OpenRowPrice.Value = detailsDTO.OpenRowPrice;
                        ClosedRowPrice.Value = detailsDTO.ClosedRowPrice;
                        GrossSegmentsPrice.Value = detailsDTO.GrossSegmentsPrice;
                        PaintedSegmentsPrice.Value = detailsDTO.PaintedSegmentsPrice;
                        FeatureSegmentPrice.Value = detailsDTO.FeatureSegmentPrice;
                        ExoticUpchargeDollars.Value = detailsDTO.ExoticUpchargeDollars;
                    }
                }
                // Each extended line is count times unit price. For example, 10 open rows at 2.5
                // gives "25".
                CurrentOpenRows.Text = ixrano.Common.g.TotalOpenRows.ToString();
                ExtendedOpenRows.Text = Convert.ToString(ixrano.Common.g.TotalOpenRows * OpenRowPrice.Value);
                CurrentClosedRows.Text = Convert.ToString(ixrano.Common.g.TotalClosedRows);
                // The closed-row count goes through its text form and is parsed back with ToInt32.
                // For example, 12 closed rows at 3.5 gives "42".
                if (!string.IsNullOrEmpty(CurrentClosedRows.Text))
                {
                    ExtendedClosedRows.Text = Convert.ToString(Convert.ToInt32(CurrentClosedRows.Text) *
                                                               ClosedRowPrice.Value);
                }
                else
                {
                    ExtendedClosedRows.Text = "0";
                }
                CurrentGrossSegments.Text = ixrano.Common.g.TotalSegments.ToString();
                ExtendedGrossSegments.Text = Convert.ToString(ixrano.Common.g.TotalSegments * GrossSegmentsPrice.Value);

                // Painted segments are priced only for a painted-segment bowl with a segment list.
                // Otherwise the extended value is "0", and the current-count text is left as it
                // was.
                if (ixrano.Common.g.PaintedSegments != null && ixrano.Common.g.bowlType == ixrano.Common.g.BowlType.paintedsegment)
                {
                    CurrentPaintedSegments.Text = ixrano.Common.g.PaintedSegments.Count.ToString();
                    ExtendedPaintedSegments.Text = Convert.ToString(ixrano.Common.g.PaintedSegments.Count *
                                                                    PaintedSegmentsPrice.Value);
                }
                else
                {
                    ExtendedPaintedSegments.Text = "0";
                }
                // The feature count becomes "0" for any other bowl type, so the product below is
                // always zero in that case.
                if (ixrano.Common.g.bowlType == ixrano.Common.g.BowlType.featurering)
                {
                    CurrentFeatureSegments.Text = ixrano.Common.g.FeatureSegments.ToString();
                }
                else
                {
                    CurrentFeatureSegments.Text = "0";
                }
                // The feature count is parsed as a double because it is multiplied by its price
                // from the text just written.
                ExtendedFeatureSegments.Text = Convert.ToString(Convert.ToDouble(CurrentFeatureSegments.Text)*
                                                                FeatureSegmentPrice.Value);

                // The exotic upcharge is a flat amount, not multiplied by any count.
                ExtendedExoticsUpcharge.Text = ExoticUpchargeDollars.Value.ToString();

                // The total is summed from the displayed extended strings, so it always matches
                // what the user sees. For example, 25 + 42 + 100 + 0 + 0 + 15 = 182.
                ixrano.Common.g.BowlTotal = Convert.ToDouble(ExtendedOpenRows.Text) +
                                          Convert.ToDouble(ExtendedClosedRows.Text) +
                                          Convert.ToDouble(ExtendedGrossSegments.Text) +
                                          Convert.ToDouble(ExtendedPaintedSegments.Text) +
                                          Convert.ToDouble(ExtendedFeatureSegments.Text) +
                                          Convert.ToDouble(ExtendedExoticsUpcharge.Text);
                BowlTotal.Text = Convert.ToString(ixrano.Common.g.BowlTotal);
            }
            else
            {
                UpdatePricingRefresh();
            }
        }

        /// <summary>
        /// Recalculates every line from the current editor values. Only editors that are still null
        /// are seeded from the PS* values, so prices the user just typed are kept.
        /// </summary>
        private void UpdatePricingRefresh()
        {
            if (!clickEventsOn)
                return;
            // A new window's editors start null, which is when the stored confirmed prices get
            // copied in.
            if (OpenRowPrice.Value == null)
                OpenRowPrice.Value = ixrano.Common.g.PSOpenRowPrice;
            if (ClosedRowPrice.Value == null)
                ClosedRowPrice.Value = ixrano.Common.g.PSClosedRowPrice;
            if (GrossSegmentsPrice.Value == null)
                GrossSegmentsPrice.Value = ixrano.Common.g.PSGrossSegmentsPrice;
            if (PaintedSegmentsPrice.Value == null)
                PaintedSegmentsPrice.Value = ixrano.Common.g.PSPaintedSegmentsPrice;
            if (FeatureSegmentPrice.Value == null)
                FeatureSegmentPrice.Value = ixrano.Common.g.PSFeatureSegmentPrice;
            if (ExoticUpchargeDollars.Value == null)
                ExoticUpchargeDollars.Value = ixrano.Common.g.PSExoticUpchargeDollars;

            // From here the calculation repeats UpdatePricing's line by line, so any change to one
            // pricing rule must be made in both methods.
            CurrentOpenRows.Text = ixrano.Common.g.TotalOpenRows.ToString();
            ExtendedOpenRows.Text = Convert.ToString(ixrano.Common.g.TotalOpenRows*OpenRowPrice.Value);
            CurrentClosedRows.Text = Convert.ToString(ixrano.Common.g.TotalClosedRows);
            if (!string.IsNullOrEmpty(CurrentClosedRows.Text))
            {
                ExtendedClosedRows.Text = Convert.ToString(Convert.ToInt32(CurrentClosedRows.Text)*
                                                           ClosedRowPrice.Value);
            }
            else
            {
                ExtendedClosedRows.Text = "0";
            }

            CurrentGrossSegments.Text = ixrano.Common.g.TotalSegments.ToString();
            ExtendedGrossSegments.Text = Convert.ToString(ixrano.Common.g.TotalSegments*GrossSegmentsPrice.Value);
            // Same rule as the loading path: painted pricing applies only to a painted-segment
            // bowl with a non-null list.
            if (ixrano.Common.g.PaintedSegments != null && ixrano.Common.g.bowlType == ixrano.Common.g.BowlType.paintedsegment)
            {
                CurrentPaintedSegments.Text = ixrano.Common.g.PaintedSegments.Count.ToString();
                ExtendedPaintedSegments.Text = Convert.ToString(ixrano.Common.g.PaintedSegments.Count*
                                                                PaintedSegmentsPrice.Value);
            }
            else
            {
                ExtendedPaintedSegments.Text = "0";
            }
            if (ixrano.Common.g.bowlType == ixrano.Common.g.BowlType.featurering)
            {
                CurrentFeatureSegments.Text = ixrano.Common.g.FeatureSegments.ToString();
            }
            else
            {
                CurrentFeatureSegments.Text = "0";
            }
            ExtendedFeatureSegments.Text = Convert.ToString(Convert.ToDouble(CurrentFeatureSegments.Text)*
                                                            FeatureSegmentPrice.Value);

            ExtendedExoticsUpcharge.Text = ExoticUpchargeDollars.Value.ToString();

            // Writes the shared total that the rest of the program reads, on every recalculation,
            // not only when Continue is clicked.
            ixrano.Common.g.BowlTotal = Convert.ToDouble(ExtendedOpenRows.Text) +
                                      Convert.ToDouble(ExtendedClosedRows.Text) +
                                      Convert.ToDouble(ExtendedGrossSegments.Text) +
                                      Convert.ToDouble(ExtendedPaintedSegments.Text) +
                                      Convert.ToDouble(ExtendedFeatureSegments.Text) +
                                      Convert.ToDouble(ExtendedExoticsUpcharge.Text);
            BowlTotal.Text = Convert.ToString(ixrano.Common.g.BowlTotal);
        }

        #endregion

        #region Dialog Events

        /// <summary>
        /// Closes without storing prices, so g.IsAlreadyExecuted and the PS* values stay as they
        /// were.
        /// </summary>
        private void Cancel_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Continue_OnClick(object sender, RoutedEventArgs e)
        {
            ixrano.Common.g.PSOpenRowPrice = Convert.ToDouble(OpenRowPrice.Value);
            ixrano.Common.g.PSClosedRowPrice = Convert.ToDouble(ClosedRowPrice.Value);
            ixrano.Common.g.PSGrossSegmentsPrice = Convert.ToDouble(GrossSegmentsPrice.Value);
            ixrano.Common.g.PSPaintedSegmentsPrice = Convert.ToDouble(PaintedSegmentsPrice.Value);
            ixrano.Common.g.PSFeatureSegmentPrice = Convert.ToDouble(FeatureSegmentPrice.Value);
            ixrano.Common.g.PSExoticUpchargeDollars = Convert.ToDouble(ExoticUpchargeDollars.Value);
            // Makes later UpdatePricing calls skip the JSON defaults and use the PS* values just
            // stored.
            ixrano.Common.g.IsAlreadyExecuted = true;
            Close();
            // Cancel leaves Tag at "0", so "1" tells the caller the prices were confirmed. Tag can
            // still be read after Close.
            this.Tag = "1";
        }

        /// <summary>
        /// Each editor change reruns the full recalculation. During construction this returns early
        /// because of the clickEventsOn guard.
        /// </summary>
        private void Pricing_ValueChanged(object sender, Telerik.Windows.Controls.RadRangeBaseValueChangedEventArgs e)
        {
            UpdatePricingRefresh();
        }

        #endregion
    }
}
