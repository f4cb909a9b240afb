namespace DataAccess.Entity
{
    /// <summary>
    /// One point of a saved profile, as a fraction of the profile canvas.
    /// </summary>
    public class ProfilePoint
    {
        public string ProfileId { get; set; }
        public double Offset { get; set; }
        public double Radius { get; set; }
        public bool IsSharpEdge { get; set; }
        public bool IsMetric { get; set; }
    }
}
