using ArrangeV3.Models.Entities;
using System;
using System.Collections.Generic;

namespace Arrange.Services.Interfaces
{
    public interface IChecklistService
    {
        bool AddChecklistItem(IEnumerable<ChecklistItem> newItems, ArrangeTask task = null);
        bool DeleteAll();
        bool DeleteById(Guid id);
        IEnumerable<ChecklistItem> GetChecklistItemBy(ArrangeTask task);
        string GetChecklistString(IEnumerable<ChecklistItem> checklist);
        /// <summary>
        /// Replaces the task's whole checklist; a null list clears it.
        /// </summary>
        bool UpdateChecklist(ArrangeTask task, IEnumerable<ChecklistItem> checklist, bool runInTransaction = true);
    }
}
