using System;

namespace ArrangeV3.Models.Entities
{
    /// <summary>
    /// Keyed by TaskId and Tag together; the repository reads, updates and deletes by both.
    /// </summary>
    public class TaskTag
    {
        public string TaskId { get; set; }
        public string Tag { get; set; }
        public bool IsDeleted { get; set; }
        public DateTime TimeStamp { get; set; }
    }
}
