/*
 * A link row of the Hyperlink table, tied to a task by TaskId and ordered within that task by
 * DisplayOrder.
 */
using SQLite;
using System;

namespace ArrangeV3.Models.Entities
{
    [Table("Hyperlink")]
    public class ArrangeHyperlink
    {
        [PrimaryKey]
        public string ID { get; set; }
        public string TaskId { get; set; }
        public string Url { get; set; }
        public string DisplayText { get; set; }
        public int DisplayOrder { get; set; }
        public DateTime TimeStamp { get; set; }
    }
}
