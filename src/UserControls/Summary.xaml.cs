/*
 * Builds a per-row cut table from the rows in g.Rows, shows it in RadGridView1, and lets the user
 * print it, preview it or export it to an Excel file. The constructor runs ResetSpecies, then
 * CreatePrintList. ResetSpecies zeroes each row's S1 to S10 counters and recounts them from the
 * painted or tornado segment lists. CreatePrintList turns each row into a RowPrint with angles,
 * diameters, lengths and per-species counts, adds it to g.RowsPrint and binds that list to the
 * grid. The checkbox handlers repeat the same reset-then-build sequence on a fresh list. Editing a
 * diameter cell writes the typed value back into both g.Rows and g.RowsPrint.
 */
using Context = DataAccess.Context;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ixrano.Common;
using DataAccess;
using Microsoft.Win32;
using Telerik.Windows.Controls;
using Telerik.Windows.Printing;

namespace ixrano.UserControls
{
    public partial class Summary : UserControl
    {
        #region Declarations

        /// <summary>
        /// Every length, angle, board figure and unit conversion in CreatePrintList comes from this
        /// helper.
        /// </summary>
        private Formulas formulas;

        /// <summary>
        /// Segment count of the row being built, after span scaling. It is set once for each
        /// non-feature row and then read by that row's angle, economy, grain-match and
        /// species-length steps.
        /// </summary>
        private int intSegments;
        /// <summary>
        /// Stays false until the constructor's first build has finished. Optimize_OnClick returns
        /// early while it is false.
        /// </summary>
        private bool ClickEventsOn;
        /// <summary>
        /// Sum of the ten species columns of the row just built. It is only read to add into
        /// TotPaintedSegs.
        /// </summary>
        private double RowPaintedSegs;
        /// <summary>
        /// Running total shown in TotalPaintedSegments. ResetSpecies sets it to zero and
        /// CreatePrintList adds to it, so a total covers one pass only when the two run in that
        /// order.
        /// </summary>
        private double TotPaintedSegs;

        #endregion Declarations

        #region Constructors

        /// <summary>
        /// ClickEventsOn is held false until the first build ends. g.RowsPrint is replaced before
        /// building so that rows from an earlier list are not carried over. InitializeComponent
        /// must run before CreatePrintList, which reads the checkboxes and sets the grid columns.
        /// </summary>
        public Summary()
        {
            ClickEventsOn = false;
            g.RowsPrint = new List<RowPrint>();
            formulas = new Formulas();
            InitializeComponent();
            ResetSpecies();
            CreatePrintList();
            SpeciesList();
            ClickEventsOn = true;
        }

        #endregion
        /// <summary>
        /// Zeroes S1 to S10 on every row and resets TotPaintedSegs. Then, for painted-segment and
        /// tornado bowls only, it adds one to the right counter for each segment. For any other
        /// bowl type, or when the chosen segment list is null, every counter stays zero.
        /// </summary>
        private void ResetSpecies()
        {
            TotPaintedSegs = 0;
            foreach (var row in g.Rows)
            {
                row.S1 = 0;
                row.S2 = 0;
                row.S3 = 0;
                row.S4 = 0;
                row.S5 = 0;
                row.S6 = 0;
                row.S7 = 0;
                row.S8 = 0;
                row.S9 = 0;
                row.S10 = 0;
            }
            switch (g.bowlType)
            {
                case g.BowlType.paintedsegment:
                    if (g.PaintedSegments != null)
                    {
                        foreach (var segment in g.PaintedSegments)
                        {
                            // The first space-separated token of RowSeg is the zero-based row
                            // index, so a RowSeg starting with "2 " counts into g.Rows[2]. If that
                            // token is not an integer, Convert.ToInt32 throws and the recount
                            // stops there.
                            var rnum = Convert.ToInt32(segment.RowSeg.Split(' ')[0]);
                            // A segment of a row that no longer exists is skipped; the segments
                            // after it are still counted.
                            if (rnum >= g.Rows.Count) continue;
                            // Species 0 to 8 go to S1 to S9 in order.
                            switch (segment.Specie)
                            {
                                case 0:
                                    g.Rows[rnum].S1 = g.Rows[rnum].S1 + 1;
                                    break;
                                case 1:
                                    g.Rows[rnum].S2 = g.Rows[rnum].S2 + 1;
                                    break;
                                case 2:
                                    g.Rows[rnum].S3 = g.Rows[rnum].S3 + 1;
                                    break;
                                case 3:
                                    g.Rows[rnum].S4 = g.Rows[rnum].S4 + 1;
                                    break;
                                case 4:
                                    g.Rows[rnum].S5 = g.Rows[rnum].S5 + 1;
                                    break;
                                case 5:
                                    g.Rows[rnum].S6 = g.Rows[rnum].S6 + 1;
                                    break;
                                case 6:
                                    g.Rows[rnum].S7 = g.Rows[rnum].S7 + 1;
                                    break;
                                case 7:
                                    g.Rows[rnum].S8 = g.Rows[rnum].S8 + 1;
                                    break;
                                case 8:
                                    g.Rows[rnum].S9 = g.Rows[rnum].S9 + 1;
                                    break;
                                // Species 9, and any value outside 0 to 8, including negatives, is
                                // counted in S10.
                                default:
                                    g.Rows[rnum].S10 = g.Rows[rnum].S10 + 1;
                                    break;
                            }
                        }
                    }
                    break;
                case g.BowlType.tornado:
                    if (g.TornadoSegments != null)
                    {
                        foreach (var segment in g.TornadoSegments)
                        {
                            // Same parse and skip rule as the painted list, applied to the tornado
                            // segments.
                            var rnum = Convert.ToInt32(segment.RowSeg.Split(' ')[0]);
                            if (rnum >= g.Rows.Count) continue;
                            switch (segment.Specie)
                            {
                                case 0:
                                    g.Rows[rnum].S1 = g.Rows[rnum].S1 + 1;
                                    break;
                                case 1:
                                    g.Rows[rnum].S2 = g.Rows[rnum].S2 + 1;
                                    break;
                                case 2:
                                    g.Rows[rnum].S3 = g.Rows[rnum].S3 + 1;
                                    break;
                                case 3:
                                    g.Rows[rnum].S4 = g.Rows[rnum].S4 + 1;
                                    break;
                                case 4:
                                    g.Rows[rnum].S5 = g.Rows[rnum].S5 + 1;
                                    break;
                                case 5:
                                    g.Rows[rnum].S6 = g.Rows[rnum].S6 + 1;
                                    break;
                                case 6:
                                    g.Rows[rnum].S7 = g.Rows[rnum].S7 + 1;
                                    break;
                                case 7:
                                    g.Rows[rnum].S8 = g.Rows[rnum].S8 + 1;
                                    break;
                                case 8:
                                    g.Rows[rnum].S9 = g.Rows[rnum].S9 + 1;
                                    break;
                                default:
                                    g.Rows[rnum].S10 = g.Rows[rnum].S10 + 1;
                                    break;
                            }
                        }
                    }
                    break;
            }
        }

        private void MakeVisible(Control control)
        {
        }

        #region Create RowPrint list
        /// <summary>
        /// Fills g.RowsPrint from g.Rows in row order. Every species and length column is hidden
        /// first, and each one is shown again only when some row has a positive count for it.
        /// Segments, angle, inside diameter, SEL, board width and board lengths are filled only for
        /// non-feature rows. Thickness and outside diameter are filled for every row.
        /// </summary>
        private void CreatePrintList()
        {
            ColS1.IsVisible = false;
            ColS2.IsVisible = false;
            ColS3.IsVisible = false;
            ColS4.IsVisible = false;
            ColS5.IsVisible = false;
            ColS6.IsVisible = false;
            ColS7.IsVisible = false;
            ColS8.IsVisible = false;
            ColS9.IsVisible = false;
            ColS10.IsVisible = false;

            ColS1Width.IsVisible = false;
            ColS2Width.IsVisible = false;
            ColS3Width.IsVisible = false;
            ColS4Width.IsVisible = false;
            ColS5Width.IsVisible = false;
            ColS6Width.IsVisible = false;
            ColS7Width.IsVisible = false;
            ColS8Width.IsVisible = false;
            ColS9Width.IsVisible = false;
            ColS10Width.IsVisible = false;

            // RowNumber starts at 1 and rises once per row, so g.Rows[i - 1] further down is the
            // same object as row.
            var i = 1;
            foreach (var row in g.Rows)
            {
                var printRow = new RowPrint();

                printRow.RowNumber = i;

                // Default rows display the default row type instead of "rowDefault".
                printRow.RowType = row.rowType == Row.RowType.rowDefault ? g.DefRowType.ToString() : row.rowType.ToString();

                // The species name is the palette entry's file name without its extension, cut to
                // 12 characters; a 20-character name keeps its first 12.
                if (row.rowType == Row.RowType.feature || g.bowlType == g.BowlType.featurering)
                {
                    var paletteName = Path.GetFileNameWithoutExtension(g.CurrentPalette[row.Species]);
                    printRow.species = paletteName.Substring(0, Math.Min(paletteName.Length, 12));
                }

                if (row.rowType != Row.RowType.feature)
                {
                    // A count of zero or less falls back to the default. The span then scales it
                    // with integer division, so 12 verythin gives 3 and 10 verythin gives 2.
                    intSegments = row.Segments > 0 ? row.Segments : g.DefSegments;

                    switch (row.segmentSpan)
                    {
                        // Wide doubles the count, so 12 wide gives 24.
                        case Row.SegmentSpan.wide:
                            intSegments *= 2;
                            break;
                        case Row.SegmentSpan.thin:
                            intSegments /= 2;
                            break;
                        case Row.SegmentSpan.verythin:
                            intSegments /= 4;
                            break;
                        case Row.SegmentSpan.normal:
                            break;
                    }

                    printRow.Segments = intSegments;
                }

                // A thickness of zero or less falls back to DefThickness. Both paths go through
                // the same conversion call.
                if (row.Thickness > 0)
                    printRow.Thickness = Convert.ToDouble(formulas.GetINorMmWithoutExt(row.Thickness, g.IsMetric, 3));
                else
                    printRow.Thickness = Convert.ToDouble(formulas.GetINorMmWithoutExt(g.DefThickness, g.IsMetric, 3));

                if (row.rowType != Row.RowType.feature)
                {
                    switch (row.rowType)
                    {
                        case Row.RowType.closed:
                            // A closed row uses half of each segment's share of the circle: 12
                            // segments give 360 / 12 / 2 = 15 degrees.
                            printRow.Angle = (360.0/Convert.ToDouble(intSegments)/2.0);
                            break;

                        case Row.RowType.open:
                            // An open row gets its angle from GetOpenSegmentAngle, using g.DefGap
                            // and the scaled segment count.
                            printRow.Angle = formulas.GetOpenSegmentAngle(g.DefGap,
                                Convert.ToDouble(intSegments));
                            break;
                        case Row.RowType.rowDefault:
                            // A rowDefault row follows DefRowType: closed uses the half-share
                            // formula, and any other default type uses the open formula.
                            if (g.DefRowType == Row.RowType.closed)
                                printRow.Angle = (360.0/Convert.ToDouble(intSegments)/2.0);
                            else
                                printRow.Angle = formulas.GetOpenSegmentAngle(g.DefGap,
                                    Convert.ToDouble(intSegments));
                            break;
                        default:
                            // Any other non-feature row type also uses the closed half-share
                            // formula.
                            printRow.Angle = (360.0/Convert.ToDouble(intSegments)/2.0);
                            break;
                    }
                }

                // When IsDiameterRadius is unchecked, the stored radii are doubled for display;
                // checked or indeterminate shows them as stored. A radius of 5 shows as 10 when
                // unchecked. txtName_LostFocus divides by the same factor.
                var multiplier = 1;
                if (IsDiameterRadius.IsChecked == false) multiplier = 2;

                // Stored as text from GetINorMm, which txtName_LostFocus later parses back into a
                // radius.
                printRow.OutsideDiameter =
                    Convert.ToString(formulas.GetINorMm(row.OutsideRadius*multiplier, g.IsMetric, 1));
                if ((row.rowType != Row.RowType.feature))
                    printRow.InsideDiameter =
                        Convert.ToString(formulas.GetINorMm(row.InsideRadius*multiplier, g.IsMetric, 1));

                if (row.rowType != Row.RowType.feature)
                {
                    // With OptimizeSEL, the long edge length is rounded to one decimal with halves
                    // away from zero, so 2.35 becomes 2.4. Otherwise it keeps three decimals with
                    // the default to-even rounding. Any spacer deduction is applied after this
                    // rounding.
                    var dSel = OptimizeSEL.IsChecked == true
                        ? Math.Round(formulas.SegEdgeLengthLong(row.OutsideRadius, printRow.Angle), 1, MidpointRounding.AwayFromZero)
                        : Math.Round(formulas.SegEdgeLengthLong(row.OutsideRadius, printRow.Angle), 3);
                    // The tilted spacer length is subtracted only for feature rows when SpacerTarget
                    // is 1 or 2, and for rows whose own type is rowDefault when it is 0 or 2. A
                    // default row is not checked against DefRowType here.
                    if (g.SpacerInch > 0)
                    {
                        var dSpacer = formulas.SpacerTilted(g.SpacerInch, printRow.Angle);
                        if ((row.rowType == Row.RowType.feature && g.SpacerTarget == 1) ||
                            (row.rowType == Row.RowType.feature && g.SpacerTarget == 2))
                            dSel = dSel - dSpacer;
                        else if ((row.rowType == Row.RowType.rowDefault && g.SpacerTarget == 0) ||
                                 (row.rowType == Row.RowType.rowDefault && g.SpacerTarget == 2))
                            dSel = dSel - dSpacer;
                    }
                    printRow.SEL = Convert.ToDouble(formulas.GetINorMmWithoutExt(dSel, g.IsMetric, 3));
                }

                if (row.rowType != Row.RowType.feature)
                {
                    // Board width is computed from diameters (radius * 2) whatever
                    // IsDiameterRadius shows. With OptimizeWidth, it is rounded to one decimal
                    // away from zero and converted with 1 as the last argument. Otherwise the
                    // unrounded value is converted with 2.
                    if (OptimizeWidth.IsChecked == true)
                    {
                        var bw = Math.Round(formulas.GetBoardWidth(row.OutsideRadius*2, row.InsideRadius*2, printRow.Angle), 1,
                            MidpointRounding.AwayFromZero);
                        printRow.BoardWidth = Convert.ToDouble(formulas.GetINorMmWithoutExt(bw, g.IsMetric, 1));
                    }
                    else
                    {
                        var bw = (formulas.GetBoardWidth(row.OutsideRadius*2, row.InsideRadius*2, printRow.Angle));
                        printRow.BoardWidth = Convert.ToDouble(formulas.GetINorMmWithoutExt(bw, g.IsMetric, 2));
                    }
                }

                if (row.rowType != Row.RowType.feature)
                {
                    // Economy starts again from the unrounded edge lengths, so neither OptimizeSEL
                    // rounding nor the spacer deduction changes it. The value is rounded to two
                    // decimals before conversion, while grain match is rounded to one.
                    var dSel = formulas.SegEdgeLengthLong(row.OutsideRadius, printRow.Angle);
                    var dSes = formulas.SegEdgeLengthShort(row.InsideRadius, printRow.Angle);
                    var dEconomy = Math.Round(formulas.BdLengthEconomy(dSel, dSes, intSegments, 0.125, printRow.Angle), 2);
                    printRow.Economy = Convert.ToDouble(formulas.GetINorMmWithoutExt(dEconomy, g.IsMetric, 1));
                    // Grain match uses the same radii and full segment count as Economy.
                    var dGrainMatch = Math.Round(formulas.BdLengthGrainMatch(dSel, dSes, intSegments, 0.125, printRow.Angle), 1);
                    printRow.GrainMatch = Convert.ToDouble(formulas.GetINorMmWithoutExt(dGrainMatch, g.IsMetric, 1));
                }

                // S2..S10 are copied and S1 takes the remainder. With 12 segments, 3 in S2 and 2
                // in S5, S1 is 7. So S1 holds every segment not assigned elsewhere, and the row
                // sum always equals printRow.Segments.
                if (g.bowlType != g.BowlType.featurering)
                {
                    printRow.S2 = g.Rows[i - 1].S2;
                    printRow.S3 = g.Rows[i - 1].S3;
                    printRow.S4 = g.Rows[i - 1].S4;
                    printRow.S5 = g.Rows[i - 1].S5;
                    printRow.S6 = g.Rows[i - 1].S6;
                    printRow.S7 = g.Rows[i - 1].S7;
                    printRow.S8 = g.Rows[i - 1].S8;
                    printRow.S9 = g.Rows[i - 1].S9;
                    printRow.S10 = g.Rows[i - 1].S10;
                    printRow.S1 = printRow.Segments - g.Rows[i - 1].S2 - g.Rows[i - 1].S3 - g.Rows[i - 1].S4 - g.Rows[i - 1].S5 -
                            g.Rows[i - 1].S6 - g.Rows[i - 1].S7 - g.Rows[i - 1].S8 - g.Rows[i - 1].S9 -
                            g.Rows[i - 1].S10;

                    // Headers are rewritten on every row with the same values. Each is the first
                    // five characters of palette entries 0 to 9, through GetSpeciesName.
                    ColS1.Header = GetSpeciesName(0);
                    ColS2.Header = GetSpeciesName(1);
                    ColS3.Header = GetSpeciesName(2);
                    ColS4.Header = GetSpeciesName(3);
                    ColS5.Header = GetSpeciesName(4);
                    ColS6.Header = GetSpeciesName(5);
                    ColS7.Header = GetSpeciesName(6);
                    ColS8.Header = GetSpeciesName(7);
                    ColS9.Header = GetSpeciesName(8);
                    ColS10.Header = GetSpeciesName(9);

                    ColS1Width.Header = "Lgth";
                    ColS2Width.Header = "Lgth";
                    ColS3Width.Header = "Lgth";
                    ColS4Width.Header = "Lgth";
                    ColS5Width.Header = "Lgth";
                    ColS6Width.Header = "Lgth";
                    ColS7Width.Header = "Lgth";
                    ColS8Width.Header = "Lgth";
                    ColS9Width.Header = "Lgth";
                    ColS10Width.Header = "Lgth";

                    // Because S1 takes the remainder, this sum equals printRow.Segments, so
                    // TotPaintedSegs adds up the segment counts of the rows. For a feature-ring
                    // bowl this block is skipped and the total stays at zero.
                    RowPaintedSegs = printRow.S1 + printRow.S2 + printRow.S3 + printRow.S4 + printRow.S5 + printRow.S6 + printRow.S7 + printRow.S8 + printRow.S9 + printRow.S10;
                    TotPaintedSegs += RowPaintedSegs;
                }

                // Per-species board length uses the same economy formula and units as the Economy
                // column, with that species' count in place of the row's count. A column shown for
                // one row stays shown, because hiding happens only at the start of the method.
                if (row.rowType != Row.RowType.feature)
                {
                    // Same unrounded edge lengths as the Economy step, recomputed for this row.
                    var dSel = formulas.SegEdgeLengthLong(row.OutsideRadius, printRow.Angle);
                    var dSes = formulas.SegEdgeLengthShort(row.InsideRadius, printRow.Angle);

                    if (printRow.S1 > 0)
                    {
                        ColS1.IsVisible = true;
                        ColS1Width.IsVisible = true;
                        printRow.S1Width = Convert.ToDouble(formulas.GetINorMmWithoutExt(formulas.BdLengthEconomy(dSel, dSes,Convert.ToInt32(printRow.S1), 0.125, printRow.Angle), g.IsMetric, 1));
                    }
                    if (printRow.S2 > 0)
                    {
                        ColS2.IsVisible = true;
                        ColS2Width.IsVisible = true;
                        printRow.S2Width = Convert.ToDouble(formulas.GetINorMmWithoutExt(formulas.BdLengthEconomy(dSel, dSes, Convert.ToInt32(printRow.S2), 0.125, printRow.Angle), g.IsMetric, 1));
                    }
                    if (printRow.S3 > 0)
                    {
                        ColS3.IsVisible = true;
                        ColS3Width.IsVisible = true;
                        printRow.S3Width = Convert.ToDouble(formulas.GetINorMmWithoutExt(formulas.BdLengthEconomy(dSel, dSes, Convert.ToInt32(printRow.S3), 0.125, printRow.Angle), g.IsMetric, 1));
                    }
                    if (printRow.S4 > 0)
                    {
                        ColS4.IsVisible = true;
                        ColS4Width.IsVisible = true;
                        printRow.S4Width = Convert.ToDouble(formulas.GetINorMmWithoutExt(formulas.BdLengthEconomy(dSel, dSes, Convert.ToInt32(printRow.S4), 0.125, printRow.Angle), g.IsMetric, 1));
                    }
                    if (printRow.S5 > 0)
                    {
                        ColS5.IsVisible = true;
                        ColS5Width.IsVisible = true;
                        printRow.S5Width = Convert.ToDouble(formulas.GetINorMmWithoutExt(formulas.BdLengthEconomy(dSel, dSes, Convert.ToInt32(printRow.S5), 0.125, printRow.Angle), g.IsMetric, 1));
                    }
                    if (printRow.S6 > 0)
                    {
                        ColS6.IsVisible = true;
                        ColS6Width.IsVisible = true;
                        printRow.S6Width = Convert.ToDouble(formulas.GetINorMmWithoutExt(formulas.BdLengthEconomy(dSel, dSes, Convert.ToInt32(printRow.S6), 0.125, printRow.Angle), g.IsMetric, 1));
                    }
                    if (printRow.S7 > 0)
                    {
                        ColS7.IsVisible = true;
                        ColS7Width.IsVisible = true;
                        printRow.S7Width = Convert.ToDouble(formulas.GetINorMmWithoutExt(formulas.BdLengthEconomy(dSel, dSes, Convert.ToInt32(printRow.S7), 0.125, printRow.Angle), g.IsMetric, 1));
                    }
                    if (printRow.S8 > 0)
                    {
                        ColS8.IsVisible = true;
                        ColS8Width.IsVisible = true;
                        printRow.S8Width = Convert.ToDouble(formulas.GetINorMmWithoutExt(formulas.BdLengthEconomy(dSel, dSes, Convert.ToInt32(printRow.S8), 0.125, printRow.Angle), g.IsMetric, 1));
                    }
                    if (printRow.S9 > 0)
                    {
                        ColS9.IsVisible = true;
                        ColS9Width.IsVisible = true;
                        printRow.S9Width = Convert.ToDouble(formulas.GetINorMmWithoutExt(formulas.BdLengthEconomy(dSel, dSes, Convert.ToInt32(printRow.S9), 0.125, printRow.Angle), g.IsMetric, 1));
                    }
                    if (printRow.S10 > 0)
                    {
                        ColS10.IsVisible = true;
                        ColS10Width.IsVisible = true;
                        printRow.S10Width = Convert.ToDouble(formulas.GetINorMmWithoutExt(formulas.BdLengthEconomy(dSel, dSes, Convert.ToInt32(printRow.S10), 0.125, printRow.Angle), g.IsMetric, 1));
                    }

                }
                // Set inside the loop, so the text ends showing the final total. With no rows it
                // is never set.
                TotalPaintedSegments.Text = "Total Painted Segments: " + TotPaintedSegs;

                g.RowsPrint.Add(printRow);

                i++;
            }
            // The grid is pointed at the list just filled, and Rebind makes it refresh from that
            // list.
            RadGridView1.ItemsSource = g.RowsPrint;
            RadGridView1.Rebind();
        }
        #endregion

        #region Get Species List Name
        /// <summary>
        /// Returns the first five characters of the palette entry at SpeciesIndex. Any exception,
        /// such as a null entry, an entry shorter than five characters or an index past the
        /// palette, gives "Not Found". Unlike the species column in CreatePrintList, the entry is
        /// not passed through GetFileNameWithoutExtension here.
        /// </summary>
        private string GetSpeciesName(int SpeciesIndex)
        {
            try
            {
                return g.CurrentPalette[SpeciesIndex].Substring(0, 5);
            }
            catch (Exception)
            {
                return "Not Found";
            }
        }
        #endregion Get Species List

        #region speciesList
        /// <summary>
        /// Builds text of the form "S1-entry, S2-entry, " for palette indexes 0 to 9, writing Not
        /// Found for a null entry.
        /// </summary>
        void SpeciesList()
        {
            var speciesList = new System.Text.StringBuilder();
            for (int i = 0; i < 10; i++)
            {
                if (g.CurrentPalette[i] != null)
                    speciesList.Append("S" + (i + 1) + "-").Append(g.CurrentPalette[i] + ", ");
                else
                    speciesList.Append("S" + (i + 1) + "-").Append("Not Found, ");
            }
        }
        #endregion
        #region Export_Click

        /// <summary>
        /// Asks for an .xlsx path, starting in the Spreadsheets folder under the document folder.
        /// It writes the grid with column headers, column footers and group footers, then opens the
        /// file with the shell's default program.
        /// </summary>
        private void Export_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string fileExtension = "xlsx";
                SaveFileDialog sfd = new SaveFileDialog
                {
                    DefaultExt = fileExtension,
                    Filter = String.Format("{1} files (*.{0})|*.{0}|All files (*.*)|*.*", fileExtension, "Excel"),
                    InitialDirectory = Context.GetDocumentFolderPath.LocationPath + @"\Spreadsheets",
                    CreatePrompt = false,
                    OverwritePrompt = true,
                    FilterIndex = 1,
                };

                // ShowDialog returns a nullable bool, so cancelling (false or null) skips the
                // export.
                if (sfd.ShowDialog() == true)
                {
                    // The using block closes the stream before Process.Start, so the workbook is
                    // fully written and released by this process before another program opens it.
                    using (var stream = sfd.OpenFile())
                    {
                        this.RadGridView1.ExportToXlsx(stream, new GridViewDocumentExportOptions { ShowColumnFooters = true, ShowColumnHeaders = true, ShowGroupFooters = true });
                    }
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(sfd.FileName) { UseShellExecute = true });
                }
            }
            catch (System.Exception ex)
            {
                // Matched on the English message text, so the prompt appears only when the
                // exception text contains this phrase. Any other failure shows its own message.
                if (ex.Message.Contains("because it is being used by another process"))
                {
                    MessageBox.Show("Please close the opened Export file  before exporting a new file again!!!", "Export", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    MessageBox.Show(ex.Message, "Export", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        #endregion

        #region Print_Click

        /// <summary>
        /// Prints the grid in landscape through PrintExtensions, with the TwoWide zoom option.
        /// </summary>
        private void Print_Click(object sender, RoutedEventArgs e)
        {
            RadGridView1.Print(true, System.Printing.PageOrientation.Landscape, PrintExtensions.ZoomType.TwoWide);
        }

        #endregion

        #region PrintPreview_Click

        private void PrintPreview_Click(object sender, RoutedEventArgs e)
        {
            // Opens a print preview of the same grid.
            PrintAndExportExtensions.PrintPreview(RadGridView1);
        }

        #endregion

        /// <summary>
        /// Rebuilds the table after an Optimize checkbox changes, returning early while
        /// ClickEventsOn is false. The old list is cleared before being replaced, so anything still
        /// holding it sees it empty. ResetSpecies must run before CreatePrintList so the counters
        /// and TotPaintedSegs start from zero.
        /// </summary>
        private void Optimize_OnClick(object sender, RoutedEventArgs e)
        {
            if (!ClickEventsOn) return;
            g.RowsPrint.Clear();
            g.RowsPrint = new List<RowPrint>();
            ResetSpecies();
            CreatePrintList();

        }

        /// <summary>
        /// Same rebuild as Optimize_OnClick but without the ClickEventsOn check. CreatePrintList
        /// then reads the new IsDiameterRadius state to choose between radius and diameter display.
        /// </summary>
        private void IsDiameterRadius_OnClick(object sender, RoutedEventArgs e)
        {
            g.RowsPrint.Clear();
            g.RowsPrint = new List<RowPrint>();
            ResetSpecies();
            CreatePrintList();
        }

        /// <summary>
        /// Handles leaving an outside or inside diameter cell. The shown value is turned back into
        /// an inch radius and stored on the row, then the grid is scrolled to its last item.
        /// </summary>
        private void txtName_LostFocus(object sender, RoutedEventArgs e)
        {

            // Same factor as CreatePrintList, applied here in reverse to turn a shown diameter
            // back into a radius.
            var multiplier = 1;
            if (IsDiameterRadius.IsChecked == false) multiplier = 2;
            var tb = (TextBox)sender;
            if (!string.IsNullOrEmpty(tb.Text))
            {
                // The cell shows GetINorMm's text, such as 10" or 254mm; the radius is stored in
                // inches, rounded to one decimal. Text that is not a number changes nothing.
                if (!double.TryParse(tb.Text.Trim().TrimEnd('"', 'm'), System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out var entered))
                {
                    MessageBox.Show("Please enter a number.", "Cut List", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                // For example, in metric diameter mode "254mm" parses to 254, is halved to 127,
                // and divided by 25.4 gives a 5.0-inch radius.
                entered /= multiplier;
                if (g.IsMetric) entered /= 25.4;
                // Math.Round without a mode rounds halves to even, so 2.25 becomes 2.2.
                entered = Math.Round(entered, 1);
                // Tag picks which radius changes; any other tag changes nothing. TabIndex is used
                // as the 1-based row number, so TabIndex 1 edits g.Rows[0] and g.RowsPrint[0]. The
                // print row keeps the trimmed typed text, and its other columns keep their values
                // until CreatePrintList runs again.
                if (!string.IsNullOrEmpty(tb.Tag.ToString()))
                {
                    if (tb.Tag.ToString() == "Outside")
                    {
                        g.RowsPrint[tb.TabIndex - 1].OutsideDiameter = tb.Text.Trim();
                        g.Rows[tb.TabIndex - 1].OutsideRadius = entered;
                    }
                    else if (tb.Tag.ToString() == "Inside")
                    {
                        g.RowsPrint[tb.TabIndex - 1].InsideDiameter = tb.Text.Trim();
                        g.Rows[tb.TabIndex - 1].InsideRadius = entered;
                    }
                }
            }
            // This also runs when the text is empty. It scrolls to the last grid item in the first
            // column and passes a callback that focuses the grid.
            this.RadGridView1.ScrollIntoViewAsync(RadGridView1.Items[RadGridView1.Items.Count-1],RadGridView1.Columns[0], (grid) => { grid.Focus(); });
        }

   
    }
}
