/*
 * Stores, reads and replaces tasks' checklist items through the checklist item repo. Adding and
 * replacing fill in item IDs, then reject the whole batch before any write if an item lacks an ID
 * or a task ID. Reads return a task's items in display order, and GetChecklistString turns a list
 * into one line of text per item.
 */
using Arrange.Services.Interfaces;
using ArrangeV3.DBsX.Repos.V4;
using ArrangeV3.Models.Entities;
using ArrangeV3.UtilitiesX;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ArrangeV3.ServicesX
{
    public class ChecklistService : IChecklistService
    {
        private ChecklistItemRepo _checklistItemRepo;

        public ChecklistService(ChecklistItemRepo checklistItemRepo = null)
        {
            // The repository comes through DI.
            _checklistItemRepo = Arguments.IsNotNull(checklistItemRepo, "checklistItemRepo");
        }

        public bool AddChecklistItem(IEnumerable<ChecklistItem> newItems, ArrangeTask task = null)
        {
            // Copying to a list makes the IDs and task IDs set below the same objects that are
            // checked and inserted, even when newItems is a lazy sequence.
            var items = newItems.ToList();
            foreach (var item in items)
            {
                // this is for situation where checklist item is added before saving the task. 
                item.ID = Guid.NewGuid();
                // With no task, or a task whose ID is empty, CanAdd rejects the batch and nothing
                // is inserted, though the items keep their new IDs.
                item.TaskId = task?.ID;
            }
            if (!CanAdd(items))
            {
                return false;
            }

            return _checklistItemRepo.Insert(items, true);
        }

        public bool DeleteAll()
        {
            return _checklistItemRepo.DeleteAll();
        }

        public bool DeleteById(Guid id)
        {
            return _checklistItemRepo.DeleteByPK(id);
        }

        public IEnumerable<ChecklistItem> GetChecklistItemBy(ArrangeTask task)
        {
            // A task with an empty ID is rejected in the same way as a null task.
            if (task == null || string.IsNullOrEmpty(task.ID))
            {
                throw new ArgumentNullException("task");
            }
            // Items without a DisplayOrder sort last as long.MaxValue, and ties are ordered by
            // Text; orders 2, null and 1 come back as 1, 2, null.
            return _checklistItemRepo.SelectByTask(task)
                                     .OrderBy(c => c.DisplayOrder ?? long.MaxValue)
                                     .ThenBy(c => c.Text);
        }
                    
        public string GetChecklistString(IEnumerable<ChecklistItem> checklist)
        {
            if (checklist == null)
            {
                return null;
            }

            var builder = new StringBuilder();
            foreach (var item in checklist)
            {
                // Each text ends with a line break, so an empty checklist gives an empty string
                // while null gives null.
                builder.AppendLine(item.Text);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Replaces all of a task's checklist; a null list clears it. Invalid items or a failed
        /// insert leave the old items in place, as the delete and insert run in one transaction.
        /// </summary>
        public bool UpdateChecklist(ArrangeTask task, IEnumerable<ChecklistItem> checklist, bool runInTransaction = true)
        {
            if (task == null || 
                string.IsNullOrEmpty(task.ID))
            {
                return false;
            }

            var items = checklist == null ? null : checklist.ToList();
            
            if (checklist == null)
            {
                _checklistItemRepo.DeleteByTask(task);
                return true;
            }

            foreach (var item in items)
            {
                // Only missing IDs are made here; TaskId is not set, so each item must already
                // carry a non-empty one to pass CanAdd.
                if (item.ID == Guid.Empty)
                {
                    item.ID = Guid.NewGuid();
                }
            }

            if (!CanAdd(items))
            {
                return false;
            }

            return _checklistItemRepo.RunInTransaction(() =>
            {
                _checklistItemRepo.DeleteByTask(task);
                _checklistItemRepo.Insert(items, runInTransaction);
            });
        }

        /// <summary>
        /// An empty batch passes, so an empty list goes on to the repo write.
        /// </summary>
        private bool CanAdd(IEnumerable<ChecklistItem> newItems)
        {
            foreach (var item in newItems)
            {
                if (!CanAdd(item))
                {
                    return false;
                }
            }

            return true;
        }

        private bool CanAdd(ChecklistItem newItem)
        {
            if (newItem.ID == Guid.Empty)
            {
                return false;
            }

            if (String.IsNullOrEmpty(newItem.TaskId))
            {
                return false;
            }
            
            return true;
        }
    }
}
