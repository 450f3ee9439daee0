using System;

namespace ArrangeV3.Models.Entities.Legacy
{
    /// <summary>
    /// This is a record shape kept for stored data. Id is a Guid, but TaskItemId is a string.
    /// </summary>
    public class ChecklistItem1
    {
        public Guid Id { get; set; }
        public bool IsChecked { get; set; }
        public string Text { get; set; }
        public string TaskItemId { get; set; }
    }

    /// <summary>
    /// Nothing changed; kept for the clone, and the class should still be in the db.
    /// </summary>
    public class ChecklistItem2: ChecklistItem1
    {
            
    }
}
