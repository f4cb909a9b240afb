/*
 * Checks the segment formulas against hand-worked numbers: angles from segment count and gap, edge
 * lengths and board width, board lengths with kerf, and row volume read from the shared g rows.
 */
using ixrano;
using ixrano.Common;
using System.Collections.Generic;
using Xunit;

namespace SegPro.Tests
{
    /// <summary>
    /// The segment formulas behind the cut list, the calculator and the 3D view.
    /// </summary>
    public class FormulasTests
    {
        /// <summary>
        /// xUnit creates a new test class instance for each test, so every test gets its own
        /// Formulas.
        /// </summary>
        private readonly Formulas formulas = new Formulas();

        [Fact]
        public void SegmentAnglesFollowTheSegmentCountAndGap()
        {
            Assert.Equal(15, formulas.GetClosedSegmentAngle(12), 6);
            // Twelve closed segments give 15 degrees; a gap argument of 2 lowers the open angle to
            // 14.
            Assert.Equal(14, formulas.GetOpenSegmentAngle(2, 12), 6);
        }

        [Fact]
        public void EdgeLengthsAndBoardWidthFollowTheRadius()
        {
            // 2.679 is 2 × 5 × tan 15° and 2.588 is 2 × 5 × sin 15°.
            Assert.Equal(2.679, formulas.SegEdgeLengthLong(5, 15), 3);
            Assert.Equal(2.588, formulas.SegEdgeLengthShort(5, 15), 3);
            Assert.Equal(1.136, formulas.GetBoardWidth(10, 8, 15), 3);
        }

        [Fact]
        public void BoardLengthsCountTheKerfBetweenSegments()
        {
            // Twelve segments leave eleven kerfs, each divided by cos 15°; economy counts 1.5 per
            // segment, the mean of 2 and 1, and grain match the full 2.
            Assert.Equal(12 * 1.5 + 11 * 0.125 / System.Math.Cos(System.Math.PI / 12), formulas.BdLengthEconomy(2, 1, 12, 0.125, 15), 6);
            Assert.Equal(12 * 2 + 11 * 0.125 / System.Math.Cos(System.Math.PI / 12), formulas.BdLengthGrainMatch(2, 1, 12, 0.125, 15), 6);
        }

        [Fact]
        public void RowVolumeUsesTheDefaultThicknessAndTheWiderNeighbour()
        {
            g.DefThickness = 1;
            g.Rows = new List<Row>
            {
                new Row { InsideRadius = 0 },
                new Row { InsideRadius = 2 },
                new Row { InsideRadius = 2, Thickness = 0 },
                new Row { InsideRadius = 1 },
            };

            // 4π is π × 2² × 1, and row 2 gives the same value although its Thickness is 0.
            Assert.Equal(4 * System.Math.PI, formulas.RowVolume(1), 6);
            Assert.Equal(4 * System.Math.PI, formulas.RowVolume(2), 6);
        }
    }
}
