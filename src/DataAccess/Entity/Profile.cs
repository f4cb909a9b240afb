/*
 * A saved profile, held by both NewProfile and NewPlan. Its points are the ProfilePoint records
 * with the same ProfileId.
 */
using System;

namespace DataAccess.Entity
{
    public class Profile
    {
        public string ProfileId { get; set; }
        public string ProfileName { get; set; }
        public string ProfileImagePath { get; set; }
        public double Height { get; set; }
        /// <summary>
        /// The rating and category may be left unset.
        /// </summary>
        public int? ProfileRating { get; set; }
        public int? CategoryId { get; set; }
        public bool IsActive { get; set; }
        public DateTime LastModifiedDate { get; set; }
        public string SavedFileName { get; set; }
    }
}
