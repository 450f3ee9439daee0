using ArrangeV3.Models.DataContracts.V3;
using ArrangeV3.Models.Entities;
using System.Collections.Generic;

namespace Arrange.Services.Interfaces
{
    /// <summary>
    /// Tags of tasks; removed tags stay as soft-deleted rows.
    /// </summary>
    public interface ITaskTagService
    {
        bool Add(IEnumerable<TaskTag> newItems);
        TaskTag Add(TaskTag newItem);
        TaskTag Delete(TaskTag spec);
        bool DeleteAll();
        IEnumerable<TaskTag> Get(bool includeDeleted);
        IEnumerable<TaskTag> GetBy(string taskId, bool includeDeleted = false);
        IEnumerable<string> GetTasksByTag(IEnumerable<string> tags, bool includeDeleted = false);
        int MarkAllTagAsDelete(string tag);
        int MarkAsDeleted(string taskId);
        TaskTag MarkAsDeleted(TaskTag spec);
        bool MergeData(ArrangeDataspace3 source, List<string> allTasks);
        TaskTag Update(TaskTag spec);
        bool UpdateTaskTags(string taskId, IEnumerable<TaskTag> newTagCollection);
    }
}
