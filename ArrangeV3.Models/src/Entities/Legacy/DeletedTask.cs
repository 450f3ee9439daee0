namespace ArrangeV3.Models.Entities.Legacy
{
    /// <summary>
    /// This is a record shape kept for stored data. It holds only the deleted task's Id.
    /// </summary>
    public class DeletedTask1
    {
        public string TaskId { get; set; }
    }

    /// <summary>
    /// Nothing changed; kept for the clone, and the class should still be in the db.
    /// </summary>
    public class DeletedTask2 :DeletedTask1
    {
            
    }
}
