using ArrangeV3.Models.Entities;
using System.Collections.Generic;

namespace Arrange.Services.Interfaces
{
    public interface IChecklistService
    {
        bool DeleteAll();
        IEnumerable<ChecklistItem> GetChecklistItemBy(ArrangeTask task);
        /// <summary>
        /// Replaces the task's whole checklist; a null list clears it.
        /// </summary>
        bool UpdateChecklist(ArrangeTask task, IEnumerable<ChecklistItem> checklist, bool runInTransaction = true);
    }
}
