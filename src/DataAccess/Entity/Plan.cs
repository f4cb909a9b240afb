/*
 * A saved plan, tied to its profile by ProfileId. Its CategoryId and PlanRating may be null,
 * meaning no value was set.
 */
using System;

namespace DataAccess.Entity
{
    public class Plan
    {
        public string PlanId { get; set; }
        public string ProfileId { get; set; }
        public string PlanName { get; set; }
        public string PaintedSegments { get; set; }
        public string PlanImagePath { get; set; }
        public int? CategoryId { get; set; }
        public int? PlanRating { get; set; }
        public bool IsActive { get; set; }
        public bool IsLocked { get; set; }
        public DateTime LastModifiedDate { get; set; }
        public string SavedFileName { get; set; }
    }
}
