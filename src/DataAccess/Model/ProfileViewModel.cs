using System;

namespace DataAccess.Model
{
    /// <summary>
    /// A profile as the Profiles tab lists it, with its category name and full picture path.
    /// </summary>
    public class ProfileViewModel
    {
        public string ProfileId { get; set; }
        public string ProfileName { get; set; }
        public string ProfileImagePath { get; set; }
        public string ShortProfileImagePath { get; set; }
        public int? ProfileRating { get; set; }
        public int? CategoryId { get; set; }
        public string CategoryName { get; set; }
        public bool IsActive { get; set; }
        public DateTime LastModifiedDate { get; set; }
        public string SavedFileName { get; set; }
    }
}
