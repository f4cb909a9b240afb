namespace ixrano
{
    /// <summary>
    /// One ring of the bowl. Lengths are inches; a Thickness, Segments, Gap or Species of 0 takes
    /// the design default when the row is drawn.
    /// </summary>
    public class Row
    {
        // Saved plans store these as numbers, so the order of the members stays as it is.
        public enum RowType { rowDefault, closed, open, feature, accent, alternating, disk, none }
        public enum SegmentSpan { normal, wide, thin, verythin }

        public RowType rowType { get; set; }
        public SegmentSpan segmentSpan { get; set; }
        public int Species { get; set; }
        public int Segments { get; set; }
        public int paintStyle { get; set; }
        public int S1 { get; set; }
        public int S2 { get; set; }
        public int S3 { get; set; }
        public int S4 { get; set; }
        public int S5 { get; set; }
        public int S6 { get; set; }
        public int S7 { get; set; }
        public int S8 { get; set; }
        public int S9 { get; set; }
        public int S10 { get; set; }
        public double Thickness { get; set; }
        public double OutsideRadius { get; set; }
        public double InsideRadius { get; set; }
        public double Gap { get; set; }
        public double Rotation { get; set; }
        public bool IsSpacer { get; set; }
    }
}
