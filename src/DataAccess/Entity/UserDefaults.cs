/*
 * The user's own details, with default prices, units and skill. Each price, Units and Skill is
 * nullable, so any of them can be left unset.
 */
namespace DataAccess.Entity
{
    public class UserDefaults
    {
        public string Name { get; set; }
        public string Company { get; set; }
        public string Address { get; set; }
        public string CityStZip { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string Other { get; set; }
        /// <summary>
        /// A null price means no value was entered, which is different from a price of 0.
        /// </summary>
        public double? OpenRowPrice { get; set; }
        public double? ClosedRowPrice { get; set; }
        public double? GrossSegmentsPrice { get; set; }
        public double? PaintedSegmentsPrice { get; set; }
        public double? FeatureSegmentPrice { get; set; }
        public double? ExoticUpchargeDollars { get; set; }
        public bool? Units { get; set; }
        public int? Skill { get; set; }
    }
}
