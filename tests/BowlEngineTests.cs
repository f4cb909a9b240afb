/*
 * Checks BowlEngine against one fixed profile. SetUp writes the inputs into the static fields of
 * g, and Run builds a fresh engine and calls its three steps. Each test then reads g.Rows,
 * g.FeatureRows and the profile measures left in g. All state lives in those static fields, so
 * each test calls SetUp first and changes only the values it varies before Run. BottomOf restacks
 * the rows to turn a row index into a height, so asserts can compare rows with heights on the
 * profile.
 */
using Ab3d.Meshes;
using ixrano;
using ixrano.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace SegPro.Tests
{
    public class BowlEngineTests
    {
        /// <summary>
        /// A 10 in high profile drawn rim first: radius 6 at the rim (height 10), 7.5 at its widest
        /// (height 6) and 1.5 at the foot (height 0), so the lower wall widens 1 in per inch.
        /// </summary>
        private static void SetUp(g.BowlType bowlType)
        {
            // Every field the tests read or vary is set here, because values left in g by an
            // earlier test would otherwise carry over.
            g.bowlType = bowlType;
            g.VesselHeight = 10;
            g.ProfilePoints = new List<LatheSection>
            {
                new LatheSection(0, 0.8, false),
                new LatheSection(0.4, 1.0, false),
                new LatheSection(1, 0.2, false)
            };
            g.DefThickness = 0.5;
            g.BaseThickness = 0.5;
            g.WallWidth = 0.375;
            g.MoveUpDown = 0;
            // The base starts with a disk of 0.5 in, which the asserts expect to find, unchanged
            // and as the same object, at g.Rows[0].
            g.BaseRows = new List<Row>
            {
                new Row { rowType = Row.RowType.disk, Species = 1 },
                new Row { rowType = Row.RowType.rowDefault, Thickness = 0.5 }
            };
            // The none row lets the asserts show that a row of type none is left out of g.Rows.
            g.TopRows = new List<Row>
            {
                new Row { rowType = Row.RowType.rowDefault, Thickness = 0.5 },
                new Row { rowType = Row.RowType.none }
            };
            // With null here, the engine has to build the five feature rows itself, which the
            // asserts count.
            g.FeatureRows = null;
            g.FeatureSelection = "featurePlusTwo";
            g.IsFeatureAlternating = false;
            g.FeatureLinked = true;
            g.FeatureThickness = 1;
            g.FeatureSegmentSpan = 2;
            // Inner settings go to the accents next to the feature, and outer settings go to the
            // two outermost ones unless FeatureLinked is true.
            g.InnerThicknessUpDown = 0.25;
            g.InnerSpecieTextBox = 6;
            g.InnerSegmentSpan = 1;
            g.OuterThicknessUpDown = 0.125;
            g.OuterSpecieTextBox = 3;
            g.OuterSegmentSpan = 0;
        }

        private static void Run()
        {
            BowlEngine engine = new BowlEngine();
            engine.Sections2ControlPoints();
            engine.CreateRows();
            engine.GetDiameters();
        }

        /// <summary>
        /// Height of the bottom of row index in g.Rows, as the cutaway stacks them.
        /// </summary>
        private static double BottomOf(int index)
        {
            // A row with Thickness 0 counts as DefThickness. For example, BottomOf(3) with the 0.5
            // in disk and default rows gives 0.5 + 0.5 + 0.5 = 1.5.
            return g.Rows.Take(index).Sum(row => row.Thickness > 0 ? row.Thickness : g.DefThickness);
        }

        [Theory]
        [InlineData(0.5, 20)]
        [InlineData(0.55, 19)]
        public void PaintedBowlFillsTheProfileWithDefaultRows(double defThickness, int rowCount)
        {
            SetUp(g.BowlType.paintedsegment);
            g.DefThickness = defThickness;

            Run();

            Assert.Equal(7.5, g.MaxRadius, 9);
            Assert.Equal(6, g.OffsetAtMaxRadius, 9);
            Assert.Equal(10, g.ProfileHeight, 9);
            Assert.Equal(rowCount, g.Rows.Count);
            Assert.Same(g.BaseRows[0], g.Rows[0]);
            Assert.Equal(0.5, g.Rows[0].Thickness);
            Assert.All(g.Rows.Skip(1), row =>
            {
                Assert.Equal(Row.RowType.rowDefault, row.rowType);
                Assert.Equal(0, row.Thickness);
                Assert.Equal(0, row.Segments);
                Assert.Equal(0, row.Gap);
                Assert.Equal(0, row.Species);
            });
            // The last row reaches the top of the profile, standing above it by less than a row.
            Assert.InRange(BottomOf(rowCount) - 10, -1e-9, defThickness - 1e-9);
            // Each asserted outside radius is the profile's radius at the wider end of its row.
            // The disk's top at 0.5 gives 1.5 + 0.5 = 2, and the next row's top at 0.5 + d gives 2
            // + d. Its inside radius is the radius 2 at its bottom, less WallWidth.
            Assert.Equal(2, g.Rows[0].OutsideRadius, 9);
            Assert.Equal(2 + defThickness, g.Rows[1].OutsideRadius, 9);
            Assert.Equal(2 - 0.375, g.Rows[1].InsideRadius, 9);
            Assert.Equal(7.5, g.Rows.Max(row => row.OutsideRadius), 9);
            // Above the widest point, the wall narrows 1.5 in over 4 in, or 0.375 per inch. With
            // 0.5 in rows, the last row starts at 9.5, so its outside radius is 6 + 0.375 × 0.5 =
            // 6.1875.
            Assert.Equal(6 + 0.375 * (10 - BottomOf(rowCount - 1)), g.Rows[rowCount - 1].OutsideRadius, 9);
            Assert.Equal(6 - 0.375, g.Rows[rowCount - 1].InsideRadius, 9);
            // Five feature rows are built even though this bowl type places none of them in
            // g.Rows.
            Assert.Equal(5, g.FeatureRows.Count);
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(-1.5)]
        public void FeatureBowlCentresTheFeatureBlockOnTheWidestPoint(double moveUpDown)
        {
            SetUp(g.BowlType.featurering);
            g.MoveUpDown = moveUpDown;

            Run();

            int first = g.Rows.IndexOf(g.FeatureRows[0]);
            Assert.Same(g.BaseRows[0], g.Rows[0]);
            Assert.Same(g.BaseRows[1], g.Rows[1]);
            Assert.Equal(g.FeatureRows, g.Rows.Skip(first).Take(5));
            // The block is 2 in high: four 0.25 in accents around the 1 in feature.
            Assert.Equal(6 + moveUpDown - 1, BottomOf(first), 9);
            Assert.True(g.FeatureRows[2].OutsideRadius > 0);
            Assert.Same(g.TopRows[0], g.Rows.Last());
            Assert.InRange(BottomOf(g.Rows.Count) - 10, -1e-9, 0.5 - 1e-9);
        }

        [Theory]
        [InlineData("featureOnly", false, true, 0)]
        [InlineData("featurePlusOne", true, true, 1)]
        [InlineData("featurePlusTwo", false, false, 2)]
        [InlineData("featurePlusTwo", true, true, 2)]
        public void FeatureSelectionKeepsTheAccentsAroundTheFeature(string selection, bool alternating, bool linked, int kept)
        {
            SetUp(g.BowlType.featurering);
            g.FeatureSelection = selection;
            g.IsFeatureAlternating = alternating;
            g.FeatureLinked = linked;

            Run();

            List<Row> rows = g.FeatureRows;
            Assert.Equal(5, rows.Count);
            Assert.Equal(Row.RowType.feature, rows[2].rowType);
            Assert.Equal(1, rows[2].Thickness);
            Assert.Equal(Row.SegmentSpan.thin, rows[2].segmentSpan);
            Row.RowType accent = alternating ? Row.RowType.alternating : Row.RowType.accent;
            foreach (int i in new[] { 0, 1, 3, 4 })
            {
                bool outer = (i == 0 || i == 4) && !linked;
                // kept is how many accents stay on each side of the feature. For featurePlusOne,
                // rows 0 and 4 become none and rows 1 to 3 remain, so three feature rows appear in
                // g.Rows.
                Assert.Equal(Math.Abs(i - 2) > kept ? Row.RowType.none : accent, rows[i].rowType);
                Assert.Equal(outer ? 0.125 : 0.25, rows[i].Thickness);
                Assert.Equal(outer ? 3 : 6, rows[i].Species);
                // The asserts pair span values 0, 1 and 2 with normal, wide and thin.
                Assert.Equal(outer ? Row.SegmentSpan.normal : Row.SegmentSpan.wide, rows[i].segmentSpan);
            }
            Assert.Equal(2 * kept + 1, g.Rows.Count(row => rows.Contains(row)));
            Assert.DoesNotContain(g.Rows, row => row.rowType == Row.RowType.none);
        }

        [Fact]
        public void ExistingFeatureRowsAreKept()
        {
            SetUp(g.BowlType.featurering);
            List<Row> featureRows = Enumerable.Range(0, 5).Select(i => new Row { rowType = Row.RowType.accent, Thickness = 0.75 }).ToList();
            g.FeatureRows = featureRows;

            Run();

            // A supplied list is kept as the same object with its rows' thicknesses, not rebuilt
            // from the feature settings.
            Assert.Same(featureRows, g.FeatureRows);
            Assert.All(featureRows, row => Assert.Contains(row, g.Rows));
            Assert.All(featureRows, row => Assert.Equal(0.75, row.Thickness));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void EmptyProfileGivesNoRows(bool featureRing)
        {
            SetUp(featureRing ? g.BowlType.featurering : g.BowlType.paintedsegment);
            g.ProfilePoints = new List<LatheSection>();
            // A nonzero MaxRadius is set first so that the assert can show the engine resets it to
            // 0.
            g.MaxRadius = 3;

            Run();

            Assert.Empty(g.Rows);
            Assert.Equal(0, g.MaxRadius);
            Assert.Equal(0, g.OffsetAtMaxRadius);
            Assert.Equal(0, g.ProfileHeight);
        }

        [Theory]
        [InlineData(Row.RowType.disk, 0)]
        [InlineData(Row.RowType.accent, 1.5 - 0.375)]
        public void OnlyADiskHasNoInsideRadius(Row.RowType baseType, double insideRadius)
        {
            SetUp(g.BowlType.paintedsegment);
            g.BaseRows[0].rowType = baseType;

            Run();

            Assert.Equal(2, g.Rows[0].OutsideRadius, 9);
            // An accent base row gets the foot radius at height 0, 1.5, less WallWidth, while a
            // disk gets 0.
            Assert.Equal(insideRadius, g.Rows[0].InsideRadius, 9);
        }
    }
}
