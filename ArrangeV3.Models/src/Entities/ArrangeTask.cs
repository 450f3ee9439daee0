using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;

namespace ArrangeV3.Models.Entities
{
    /// <summary>
    /// A task row of the Task table. Category, Status and ChecklistItems are navigation values
    /// that are kept out of the table.
    /// </summary>
    [Table("Task")]
    public class ArrangeTask
    {
        [PrimaryKey]
        public string ID { get; set; }
        public string Details { get; set; }
        public DateTime? CreateAt { get; set; }
        public DateTime? StartAt { get; set; }
        public DateTime? EndAt { get; set; }
        public DateTime TimeStamp { get; set; }
        public DateTime? ETA { get; set; }
        public string Title { get; set; }
        public bool? IsImportant { get; set; }
        public bool? IsUrgent { get; set; }
        public int StatusId { get; set; }
        public string CategoryName { get; set; }
        public int? Progress { get; set; }
        public long? ConcentrateElapsed { get; set; }
        public int? HealthKPI { get; set; }

        [Ignore]
        public Category Category { get; set; }
        [Ignore]
        public Status Status { get; set; }
        [Ignore]
        public List<ChecklistItem> ChecklistItems { get; set; }
    }
}
