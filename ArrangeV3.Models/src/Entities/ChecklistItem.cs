/*
 * A checklist row keyed by a Guid and tied to its task by TaskId; DisplayOrder may be null.
 */
using SQLite;
using System;

namespace ArrangeV3.Models.Entities
{
    public class ChecklistItem
    {
        [PrimaryKey]
        public Guid ID { get; set; }
        public bool IsChecked { get; set; }
        public string Text { get; set; }
        public string TaskId { get; set; }
        public long? DisplayOrder { get; set; }
    }
}
