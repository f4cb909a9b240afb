/*
 * Holds everything one saved plan file carries. That covers entity lists for the profile, its
 * points, the plan and its feature rows, the Row lists that BowlEngine stacks, and the design
 * settings. Row enums appear here as Row.RowType, but as plain numbers in FeaturedRow.
 */
using DataAccess.Entity;
using ixrano;
using System.Collections.Generic;

namespace DataAccess
{
    /// <summary>
    /// A plan file: the profile, the plan, its rows and the design values copied to and from g.
    /// BowlType is 1 feature ring, 2 painted segments, 3 tornado.
    /// </summary>
    public class NewPlan
    {
        /// <summary>
        /// Profile and ProfilePoint are lists, in the same shape as the two lists of NewProfile.
        /// </summary>
        public List<Profile> Profile { get; set; }
        public List<ProfilePoint> ProfilePoint { get; set; }
        public List<Plan> Plan { get; set; }
        public List<FeaturedRow> FeaturedRow { get; set; }
        /// <summary>
        /// Row objects, like g.FeatureRows, which CreateRows builds from the feature settings only
        /// when it is null.
        /// </summary>
        public List<Row> FeatureRows { get; set; }
        public List<PaintedSegment> PaintedSegments { get; set; }
        /// <summary>
        /// These match the g lists that CreateRows stacks. BaseRows come first, with BaseRows[0]
        /// taking BaseThickness, and TopRows come last in a feature-ring bowl.
        /// </summary>
        public List<Row> Rows { get; set; }
        public List<Row> TopRows { get; set; }
        public List<Row> BaseRows { get; set; }
        public List<PaintedSegment> TornadoSegments { get; set; }
        public int[] TornadoSeg { get; set; }
        public int BowlType { get; set; }
        public Palette Palette { get; set; }
        public double SpacerInch { get; set; }
        public int SpacerTarget { get; set; }
        /// <summary>
        /// In inches, this shifts the target centre of the feature block up from the profile's
        /// widest point.
        /// </summary>
        public double MoveUpDown { get; set; }
        public string SkillLevel { get; set; }
        public bool IsFeatureVertSpacer { get; set; }
        public int FeatureSpacerSpecie { get; set; }
        /// <summary>
        /// "featurePlusTwo" keeps both accents on each side of the feature, and "featurePlusOne"
        /// keeps only the inner ones. Any other value keeps the feature alone.
        /// </summary>
        public string FeatureSelection { get; set; }
        public double FeatureThickness { get; set; }
        public bool FeatureLinked { get; set; }
        public int AltSpecies1 { get; set; }
        public int AltSpecies2 { get; set; }
        public double BaseThickness { get; set; }
        public int RepeatPaintsTornado { get; set; }
        public int DefSegments { get; set; }
        /// <summary>
        /// A row Thickness of 0 takes this value, and a value of 0 or less makes CreateRows add no
        /// regular rows.
        /// </summary>
        public double DefThickness { get; set; }
        /// <summary>
        /// Subtracted from the narrowest outside radius of each row that is not a disk, floored at
        /// 0, to give its InsideRadius.
        /// </summary>
        public double WallWidth { get; set; }
        public int DefSpecies { get; set; }
        public double DefGap { get; set; }
        public int DefRepeatingUnits { get; set; }
        public int DefRepeatingUnitsTornado { get; set; }
        public Row.RowType DefRowType { get; set; }
        /// <summary>
        /// BowlEngine builds accent rows from the inch values through g. The Metric pair is stored
        /// alongside them.
        /// </summary>
        public double InnerThicknessUpDown { get; set; }
        public double OuterThicknessUpDown { get; set; }
        public double InnerThicknessUpDownMetric { get; set; }
        public double OuterThicknessUpDownMetric { get; set; }
        public int InnerSpecieTextBox { get; set; }
        public int OuterSpecieTextBox { get; set; }
        public int InnerSegmentSpan { get; set; }
        /// <summary>
        /// Cast to Row.SegmentSpan by number: 0 is normal, 1 wide, 2 thin and 3 verythin.
        /// </summary>
        public int FeatureSegmentSpan { get; set; }
    }
}
