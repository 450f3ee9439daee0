using System;

namespace ArrangeV3.Models.Entities.Legacy
{
	/// <summary>
	/// This is a record shape kept for stored data. The nullable members can hold no value.
	/// TimeStamp always has one, and it defaults to DateTime.MinValue when never set.
	/// </summary>
	public class TaskItem1
	{
        public string Id { get; set; }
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

    }

    /// <summary>
    /// Nothing changed; kept for the clone, and the class should still be in the db.
    /// </summary>
    public class TaskItem2 : TaskItem1
    {

    }

}
