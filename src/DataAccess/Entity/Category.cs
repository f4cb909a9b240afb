/*
 * A named category that plans and profiles point to through their nullable CategoryId.
 */
using System;

namespace DataAccess.Entity
{
    public class Category
    {
        public int? CategoryId { get; set; }
        public string CategoryName { get; set; }
        public bool IsActive { get; set; }
        public DateTime LastModifiedDate { get; set; }
    }
}
