/*
 * Turns a ring's segment count, outside and inside diameters and an open-segment gap, typed into
 * text boxes, into cutting figures: a segment angle, edge lengths, board width and board lengths
 * for economy and grain-match layouts, once for closed and once for open segments. Calculations
 * does all the work through a Formulas instance, keeps each result in a field and writes it,
 * rounded, to its box. The constructor, every text change and the button all run the same
 * recalculation.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace ixrano.Pages
{
    public partial class Calcs : UserControl
    {
        /// <summary>
        /// Created in the constructor; every Formulas call in Calculations relies on it.
        /// </summary>
        readonly Formulas formulas;
        double outDiameter;
        double inDiameter;
        double segments;
        double segAngle;
        double segLongSel;
        double segLongShort;
        double boardWidth;
        double bdLgthEcon;
        double bdLgthGrMatch;
        double osAngle;
        double osSeLlong;
        double osSeLshort;
        double osBoardWidth;
        double osLengthEconomy;
        double osLengthGrainMatch;
        double osOutsideX;


        public Calcs()
        {
            InitializeComponent();
            // Must come before the call to Calculations below, which uses the instance at once.
            formulas = new Formulas();
            Calculations();
        }

        /// <summary>
        /// Fires on each keystroke, so the results follow typing live.
        /// </summary>
        private void OnTextChanged(Object sender, TextChangedEventArgs e)
        {
            Calculations();
        
        }

        private void Calculations()
        {
            
            // Empty or non-numeric input, or segments that are not a whole number, leave the
            // results as they were, so a box can be cleared or typed into mid-edit.
            if (!short.TryParse(theSegments.Text, out _) || !double.TryParse(theOutsideDiameter.Text, out _)
                || !double.TryParse(theInsideDiameter.Text, out _) || !double.TryParse(theOpenSegmentGap.Text, out _))
                return;
            segments = Convert.ToDouble(theSegments.Text);
            outDiameter = Convert.ToDouble(theOutsideDiameter.Text);
            inDiameter = Convert.ToDouble(theInsideDiameter.Text);
            // Half the angle one segment spans: 12 segments give 360 / 12 / 2 = 15.
            segAngle = 360.0 / Convert.ToDouble(theSegments.Text) / 2;
            SegAngle.Text = segAngle.ToString();

            // The formula takes a radius, so the diameter is halved, and the angle is read back
            // from the text just written to SegAngle rather than taken from the field.
            segLongSel = Math.Round(formulas.SegEdgeLengthLong(Convert.ToDouble(theOutsideDiameter.Text) / 2, Convert.ToDouble(SegAngle.Text)), 2);
            SegLongSEL.Text = segLongSel.ToString();


            segLongShort = Math.Round(formulas.SegEdgeLengthShort(Convert.ToDouble(theInsideDiameter.Text) / 2, Convert.ToDouble(SegAngle.Text)), 2);
            SegLongShort.Text = segLongShort.ToString();
            // Board width is rounded to one decimal, where the other figures keep two.
            boardWidth = Math.Round(formulas.GetBoardWidth(Convert.ToDouble(theOutsideDiameter.Text), Convert.ToDouble(theInsideDiameter.Text), Convert.ToDouble(SegAngle.Text)), 1);
            BoardWidth.Text = boardWidth.ToString();
            // Edge lengths are passed already rounded to two decimals.
            bdLgthEcon = Math.Round(formulas.BdLengthEconomy(segLongSel, segLongShort, Convert.ToInt16(theSegments.Text), 0.125, segAngle), 2);
            BdLgthEcon.Text = bdLgthEcon.ToString();
            bdLgthGrMatch = Math.Round(formulas.BdLengthGrainMatch(segLongSel, segLongShort, Convert.ToInt16(theSegments.Text), 0.125, segAngle), 2);
            BdLgthGrMatch.Text = bdLgthGrMatch.ToString();


            // The gap may be fractional, as the design panel's 0.5 steps give.
            osAngle = formulas.GetOpenSegmentAngle(Convert.ToDouble(theOpenSegmentGap.Text), Convert.ToDouble(theSegments.Text));
            osTBAngle.Text = osAngle.ToString();
            // The open-segment set repeats the closed-segment steps with the open-segment angle,
            // read back from osTBAngle, in place of the closed angle.
            osSeLlong = Math.Round(formulas.SegEdgeLengthLong(Convert.ToDouble(theOutsideDiameter.Text) / 2, Convert.ToDouble(osTBAngle.Text)), 2);
            osTBSELlong.Text = osSeLlong.ToString();
            osSeLshort = Math.Round(formulas.SegEdgeLengthShort(Convert.ToDouble(theInsideDiameter.Text) / 2, Convert.ToDouble(osTBAngle.Text)), 2);
            osTBSELshort.Text = osSeLshort.ToString();
            osBoardWidth = Math.Round(formulas.GetBoardWidth(Convert.ToDouble(theOutsideDiameter.Text), Convert.ToDouble(theInsideDiameter.Text), Convert.ToDouble(osTBAngle.Text)), 1);
            osTBBoardWidth.Text = osBoardWidth.ToString();

            // The angle passed here is the unrounded field, while the edge lengths are the rounded
            // values.
            osLengthEconomy = Math.Round(formulas.BdLengthEconomy(osSeLlong, osSeLshort, Convert.ToInt16(theSegments.Text), 0.125, osAngle), 2);
            osTBLengthEconomy.Text = osLengthEconomy.ToString();

            osLengthGrainMatch = Math.Round(formulas.BdLengthGrainMatch(osSeLlong, osSeLshort, Convert.ToInt16(theSegments.Text), 0.125, osAngle), 2);
            osTBLengthGrainMatch.Text = osLengthGrainMatch.ToString();

            // The outside radius is kept in a field only and is not written to any box.
            osOutsideX = Convert.ToDouble(theOutsideDiameter.Text) / 2;

        }



        /// <summary>
        /// Lets the user force the same recalculation that typing triggers.
        /// </summary>
        private void btnCalc_Click(object sender, RoutedEventArgs e)
        {
            Calculations();
        }

        
    }
}
