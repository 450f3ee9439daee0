/*
 * Holds two shapes of a category record: a bare name, then name with deletion flag and timestamp.
 */
using System;
namespace ArrangeV3.Models.Entities.Legacy
{
    public class Category1
    {
        public String CategoryName { get; set; }
    }

    public class Category2
    {
         public String CategoryName { get; set; }

        public bool IsDeleted { get; set; }

        public DateTime Timestamp { get; set; }
    }
}
