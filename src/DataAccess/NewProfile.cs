using DataAccess.Entity;
using System.Collections.Generic;

namespace DataAccess
{
    /// <summary>
    /// A profile file: the profile and its points.
    /// </summary>
    public class NewProfile
    {
        public List<Profile> Profile { get; set; }
        public List<ProfilePoint> ProfilePoint { get; set; }
    }
}
