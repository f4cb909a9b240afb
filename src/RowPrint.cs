/*
 * Holds one row's printable figures and has no logic: every member is an auto-property that
 * callers fill and read.
 */
namespace ixrano
{
    class RowPrint
    {
        public int RowNumber { get; set; }
        public double BoardWidth { get; set; }
        public string RowType { get; set; }
        public string species { get; set; }
        public int Segments { get; set; }
        public double Thickness { get; set; }
        public double SEL { get; set; }
        /// <summary>
        /// Diameters are held as text, unlike the other measurements, so any unit formatting is
        /// applied before they are set.
        /// </summary>
        public string OutsideDiameter { get; set; }
        public string InsideDiameter { get; set; }
        public double Economy { get; set; }
        public double GrainMatch { get; set; }
        public double Angle { get; set; }
        /// <summary>
        /// Ten numbered values, S1 to S10, each paired by number with an S1Width to S10Width entry
        /// below.
        /// </summary>
        public double S1 { get; set; }
        public double S2 { get; set; }
        public double S3 { get; set; }
        public double S4 { get; set; }
        public double S5 { get; set; }
        public double S6 { get; set; }
        public double S7 { get; set; }
        public double S8 { get; set; }
        public double S9 { get; set; }
        public double S10 { get; set; }
        public double S1Width { get; set; }
        public double S2Width { get; set; }
        public double S3Width { get; set; }
        public double S4Width { get; set; }
        public double S5Width { get; set; }
        public double S6Width { get; set; }
        public double S7Width { get; set; }
        public double S8Width { get; set; }
        public double S9Width { get; set; }
        public double S10Width { get; set; }
    }

}
