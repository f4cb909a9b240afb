using System;

namespace DataAccess.Model
{
    /// <summary>
    /// A plan as the Plans tab lists it, with its category name and full picture path.
    /// </summary>
    public class PlanViewModel
    {
        public string PlanId { get; set; }
        public string PlanName { get; set; }
        public string PaintedSegments { get; set; }
        public string PlanImagePath { get; set; }
        public string ShortPlanImagePath { get; set; }
        public bool IsActive { get; set; }
        public DateTime LastModifiedDate { get; set; }
        public int? CategoryId { get; set; }
        public string CategoryName { get; set; }
        public int? PlanRating { get; set; }
        public string ProfileId { get; set; }
        public string SavedFileName { get; set; }
    }
}
