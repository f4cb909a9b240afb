namespace DataAccess.Entity
{
    /// <summary>
    /// A feature row as saved with a plan; enums are stored as numbers.
    /// </summary>
    public class FeaturedRow
    {
        public string PlanId { get; set; }
        public int PaintStyle { get; set; }
        public int SegmentSpan { get; set; }
        public int RowType { get; set; }
        public int Species { get; set; }
        public int Segments { get; set; }
        public double Gap { get; set; }
        public double Rotation { get; set; }
        public bool IsSpacer { get; set; }
        public double OutsideRadius { get; set; }
        public double InsideRadius { get; set; }
        public double Thickness { get; set; }
        public bool IsMetric { get; set; }
    }
}
