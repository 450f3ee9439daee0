/*
 * Declares the tag operations on tasks that TaskTagService implements, with reads that show or
 * hide soft-deleted rows.
 */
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
        bool DeleteAll();
        IEnumerable<TaskTag> Get(bool includeDeleted);
        IEnumerable<TaskTag> GetBy(string taskId, bool includeDeleted = false);
        /// <summary>
        /// allTaskIds limits which new remote tags get inserted, and a source with no tags returns
        /// true.
        /// </summary>
        bool MergeData(ArrangeDataspace3 source, List<string> allTaskIds);
        bool UpdateTaskTags(string taskId, IEnumerable<TaskTag> newTagCollection);
    }
}
