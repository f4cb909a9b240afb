namespace DataAccess.Entity
{
    /// <summary>
    /// A painted segment: RowSeg is "row seg", Specie the palette index.
    /// </summary>
    public class PaintedSegment
    {
        public string RowSeg { get; set; }
        public int Specie { get; set; }
    }

    /// <summary>
    /// A segment as drawn: RowSeg is "row seg", SpeciesIndex the palette index.
    /// </summary>
    public class PieSlice
    {
        public string RowSeg { get; set; }
        public int SpeciesIndex { get; set; }
    }

    /// <summary>
    /// A species picture: its file name and its JPEG bytes.
    /// </summary>
    public class Specie
    {
        public string Filename { get; set; }
        public byte[] Image { get; set; }
    }
}
