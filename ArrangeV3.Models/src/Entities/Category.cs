using SQLite;
using System;

namespace ArrangeV3.Models.Entities
{
    /// <summary>
    /// A category is keyed by its name.
    /// </summary>
    public class Category
    {
        [PrimaryKey]
        public string ID { get; set; }
        public bool IsDeleted { get; set; }
        public DateTime Timestamp { get; set; }
        /// <summary>
        /// "#AARRGGBB"
        /// </summary>
        public string ColorARGBString { get; set; }
    }
}
