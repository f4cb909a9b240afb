/*
 * Holds program-wide state as static members of the internal class g, so any code in the assembly
 * reads and writes the same values without passing objects around. Nothing here locks, validates
 * or resets these members, so a value stays until some caller overwrites it and the last write
 * wins. Reference-typed properties start as null, and numeric and boolean ones start at their
 * defaults, so callers must assign before they read. A small public class, PDFFilePath, pairs an
 * integer with an image path string.
 */
using Ab3d.Meshes;
using Ab3d.Utilities;
using DataAccess;
using DataAccess.Entity;
using System.Collections.Generic;

namespace ixrano.Common
{
    /// <summary>
    /// Every member is static, so the class is never instantiated to be used, and internal access
    /// limits it to this assembly.
    /// </summary>
    internal class g
    {
        public static bool IsAlreadyExecuted { get; set; }
        public static bool IsIso { get; set; }
        public static bool isLicensed { get; set; }
        public static int TrialDays { get; set; }
        public static BowlType bowlType { get; set; }
        /// <summary>
        /// The list properties have no initializers, so each one is null until assigned; calling
        /// Add or enumerating before that throws NullReferenceException.
        /// </summary>
        public static List<LatheSection> ProfilePoints { get; set; }
        public static List<Row> Rows { get; set; }
        public static List<Row> FeatureRows { get; set; }
        public static List<Row> NonFeatureRows { get; set; }
        public static List<Row> TopRows { get; set; }
        public static List<Row> BaseRows { get; set; }
        public static List<RowPrint> RowsPrint { get; set; }
        public static List<Palette> Palettes { get; set; }
        public static List<PaintedSegment> PaintedSegments { get; set; }
        /// <summary>
        /// UndoList, PaintedSegments and TornadoSegments are separate properties, but assigning the
        /// same list object to two of them makes both names point to one shared list.
        /// </summary>
        public static List<PaintedSegment> UndoList { get; set; }
        public static List<PaintedSegment> TornadoSegments { get; set; }
        public static List<Specie> Species { get; set; }
        public static List<PieSlice> PieSlices { get; set; }
        public static BezierCurve OutsideBezierCurve { get; set; }
        public static BezierCurve InsideBezierCurve { get; set; }
        public static bool IsMetric { get; set; }
        /// <summary>
        /// The double properties start at 0.0 until assigned, so code that divides by one of them
        /// before it is set gets infinity or NaN rather than an exception.
        /// </summary>
        public static double VesselHeight { get; set; }
        public static double MaxRadius { get; set; }
        public static double OffsetAtMaxRadius { get; set; }
        public static double HtAdjustment { get; set; }
        public static double ProfileHeight { get; set; }
        public static double ProfileWidth{ get; set; }
        public static bool ProfileComplete { get; set; }
        public static bool IsMissingSpecies { get; set; }
        public static double BowlTotal { get; set; }
        /// <summary>
        /// ActualHeight and ActualDiameter hold text rather than numbers, so they must be parsed
        /// before use in arithmetic, and they are null until set.
        /// </summary>
        public static string ActualHeight { get; set; }
        public static string ActualDiameter { get; set; }
        public static bool IsVertSpacerChecked { get; set; }
        public static int SpeciesNum { get; set; }
        public static double MoveUpDown { get; set; }
        public static bool IsRotateObj { get; set; }
        public static string SkillLevel { get; set; }
        public static string ObjFilePath { get; set; }
        public static string FileDescription { get; set; }
        public static double SpacerInch { get; set; }
        public static int SpacerTarget { get; set; }
        public static int FeatureSpacerSpecie { get; set; }
        public static string FeatureSelection { get; set; }
        public static bool IsFeatureAlternating { get; set; }
        public static bool FeatureLinked { get; set; }
        public static int AltSpecies1{ get; set; }
        public static int AltSpecies2 { get; set; }
        public static bool OuterAlternating { get; set; }
        public static int FeatureSegmentSpan { get; set; }
        public static int InnerSegmentSpan { get; set; }
        public static int OuterSegmentSpan { get; set; }
        public static int InnerSpecieTextBox { get; set; }
        public static int OuterSpecieTextBox { get; set; }
        public static double InnerThicknessUpDown { get; set; }
        public static double OuterThicknessUpDown{ get; set; }
        /// <summary>
        /// Metric and non-metric thicknesses are stored independently and nothing here keeps them
        /// in step, so code that changes one must update the other itself.
        /// </summary>
        public static double InnerThicknessUpDownMetric { get; set; }
        public static double OuterThicknessUpDownMetric { get; set; }
        public static double FeatureThickness { get; set; }
        public static bool IsUpperAccentShown { get; set; }
        public static bool IsLowerAccentShown { get; set; }
        public static bool IsBottomSegmented { get; set; }
        public static double NonFeatureAccentThickness { get; set; }
        public static double TopSpecie{ get; set; }
        public static bool IsTopDisk { get; set; }
        public static double AccentSpecie { get; set; }
        public static double BaseThickness { get; set; }
        public static int TopSegmentSpan { get; set; }
        public static double TopRowThicknessUpDown { get; set; }
        public static int RepeatPaintsTornado { get; set; }
        public static bool DiamondButton { get; set; }
        public static int DiamondRows { get; set; }
        public static int PaintRepeatIndex { get; set; }
        public static int TotalSegments { get; set; }
        public static int TotalOpenRows { get; set; }
        public static int TotalClosedRows { get; set; }
        public static int FeatureSegments { get; set; }
        public static double OpenRowPrice { get; set; }
        public static double ClosedRowPrice { get; set; }
        public static double GrossSegmentsPrice { get; set; }
        public static double FeatureSegmentPrice { get; set; }
        public static double PricePerRow { get; set; }
        public static double PricePerSegment { get; set; }
        public static double PriceFeature { get; set; }
        public static double PriceShipping { get; set; }
        public static double PSOpenRowPrice { get; set; }
        public static double PSClosedRowPrice { get; set; }
        public static double PSGrossSegmentsPrice { get; set; }
        public static double PSPaintedSegmentsPrice { get; set; }
        public static double PSFeatureSegmentPrice { get; set; }
        public static double PSExoticUpchargeDollars { get; set; }
        public static int DefSegments { get; set; }
        public static double DefThickness { get; set; }
        public static double WallWidth { get; set; }
        public static int DefSpecies { get; set; }
        public static double DefGap { get; set; }
        /// <summary>
        /// DefRowType and DefSegmentSpan use types nested in Row, and until they are assigned they
        /// hold that enum's zero value.
        /// </summary>
        public static Row.RowType DefRowType { get; set; }
        public static int DefRepeatingUnits { get; set; }
        public static int DefRepeatingUnitsTornado { get; set; }
        public static Row.SegmentSpan DefSegmentSpan { get; set; }
        public static int DefPalette { get; set; }
        public static bool flagIsOpenProfile { get; set; }
        public static bool flagIsOpenPlan { get; set; }
        public static string OpenProfileFileName { get; set; }
        public static string OpenPlanFileName { get; set; }
        /// <summary>
        /// MaximumProfilePoints is a public field rather than a property, and it is not readonly,
        /// so any code in the assembly can change the limit at runtime.
        /// </summary>
        public static int MaximumProfilePoints = 2;
        /// <summary>
        /// Version is likewise a writable public field, so its value can be replaced after
        /// start-up.
        /// </summary>
        public static string Version = "1.1.029";
        public static string CurrentButtonClicked { get; set; }
        public static string OpenPlanDescription { get; set; }
        public static string OpenProfileDescription { get; set; }
        public static int OpenProfileCategory { get; set; }
        public static int OpenPlanCategory { get; set; }
        /// <summary>
        /// CurrentPalette has ten null entries and DominantColor has ten default (Color.Empty)
        /// entries until filled. Indexing past position 9 throws IndexOutOfRangeException, and the
        /// array references themselves can be swapped for arrays of another length.
        /// </summary>
        public static string[] CurrentPalette = new string[10];
        public static System.Drawing.Color[] DominantColor = new System.Drawing.Color[10];
        /// <summary>
        /// TornadoSeg starts as nine zeros, so valid indexes run from 0 to 8.
        /// </summary>
        public static int[] TornadoSeg = new int[9];
        /// <summary>
        /// Members take the implicit values 0 to 3, so bowlType reads as tornado until it is
        /// set.
        /// </summary>
        public enum BowlType
        {
            tornado,
            featurering,
            paintedsegment,
            checkerboard
        }
    }
    
    // convenience class for referencing PDF file paths
    public class PDFFilePath
    {
        /// <summary>
        /// Name is an integer, not text, despite the property name.
        /// </summary>
        public int Name { get; set; }
        public string ImagePath { get; set; }

        /// <summary>
        /// The constructor stores both arguments unchanged, without checks, so a null imgpath stays
        /// null. Because the setters are public, either value can still be changed after
        /// construction.
        /// </summary>
        public PDFFilePath(int name, string imgpath)
        {
            Name = name;
            ImagePath = imgpath;
        }
    }
}
