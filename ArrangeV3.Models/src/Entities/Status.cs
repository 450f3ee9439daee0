using SQLite;

namespace ArrangeV3.Models.Entities
{
    /// <summary>
    /// ID holds a <see cref="TaskItemStatus"/> flag value.
    /// </summary>
    public class Status
    {
        [PrimaryKey]
        public int ID { get; set; }
        public string StatusName { get; set; }
    }

    public class DBDict
    {
        [PrimaryKey]
        public int Key { get; set; }
        public string Value { get; set; }
        public string Type { get; set; }
        public string Remark { get; set; }
    }

    /// <summary>
    /// The ID of a deleted task, kept so that the deletion reaches other devices on sync.
    /// </summary>
    public class DeletedTask
    {
        [PrimaryKey]
        public string TaskId { get; set; }
    }
}
