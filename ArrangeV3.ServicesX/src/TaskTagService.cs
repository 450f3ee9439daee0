namespace ArrangeV3.ServicesX
{
    using Arrange.Services.Interfaces;
    using ArrangeV3.DBsX.Interfaces;
    using ArrangeV3.Models.DataContracts.V3;
    using ArrangeV3.Models.Entities;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using static ArrangeV3.UtilitiesX.Arguments;

    /// <summary>
    /// Service for TaskTag data access.
    /// </summary>
    public class TaskTagService : ITaskTagService
    {
        private readonly ITaskTagRepoExt _repo;

        /// <summary>
        /// Initiate a new instance.
        /// </summary>
        /// <param name="taskTagRepo">Specify TaskTag repository input.</param>
        public TaskTagService(ITaskTagRepoExt taskTagRepo)
        {
            _repo = IsNotNull(taskTagRepo, nameof(taskTagRepo));
        }

        /// <summary>
        /// Insert a list of task tags.
        /// </summary>
        /// <param name="newItems">A list of task tags to be inserted.</param>
        /// <returns>True for success, false for fail.</returns>
        public bool Add(IEnumerable<TaskTag> newItems)
        {
            // The projection is lazy, so trimming, checks and timestamps happen only as the
            // repository enumerates the sequence; a failed check throws mid-insert.
            return _repo.Insert(newItems.Select(ni =>
            {
                // Trim runs before the null checks, so a null item or null Tag throws
                // NullReferenceException here instead of the argument check's error.
                ni.Tag = ni.Tag.Trim();
                IsNotNull(ni, nameof(ni));
                IsNotNullOrEmpty(ni.TaskId, "ni.TaskId");
                IsNotNullOrEmpty(ni.Tag, "ni.Tag");
                UpdateTrace(ni);
                return ni;
            }));
        }

        /// <summary>
        /// Add a TaskTag.
        /// </summary>
        /// <param name="newItem">Specify the adding information.</param>
        /// <returns>The added instance. or null if failed.</returns>
        public TaskTag Add(TaskTag newItem)
        {
            IsNotNull(newItem, nameof(newItem));
            IsNotNullOrEmpty(newItem.TaskId, nameof(newItem.TaskId));
            IsNotNullOrEmpty(newItem.Tag?.Trim(), nameof(newItem.Tag));
            newItem.Tag = newItem.Tag.Trim();
            UpdateTrace(newItem);

            // Returns null, not the item, when the repository reports the insert failed.
            return _repo.Insert(newItem) ? newItem : null;
        }

        /// <summary>
        /// Delete a TaskTag.
        /// </summary>
        /// <param name="spec">Specify the TaskTag information.</param>
        /// <returns>The specified TaskTag, marked as deleted on success.</returns>
        public TaskTag Delete(TaskTag spec)
        {
            IsNotNull(spec, nameof(spec));
            IsNotNullOrEmpty(spec.TaskId, nameof(spec.TaskId));
            IsNotNullOrEmpty(spec.Tag, nameof(spec.Tag));

            // The lookup goes by the spec's key; when no stored row matches, the spec comes back
            // unchanged and not marked deleted.
            var existing = _repo.Select(spec);
            if (existing != null)
            {
                // This removes the row by key, while the returned spec is flagged IsDeleted so
                // callers see it as soft deleted.
                if (_repo.DeleteByPK(existing))
                {
                    spec.IsDeleted = true;
                    UpdateTrace(spec);
                }
            }

            return spec;
        }

        /// <summary>
        /// Delete everything.
        /// </summary>
        /// <returns>True for success, false for fail.</returns>
        public bool DeleteAll()
        {
            return _repo.DeleteAll();
        }

        /// <summary>
        /// Get all TaskTags.
        /// </summary>
        /// <param name="includeDeleted">Include soft deleted items.</param>
        /// <returns>An enumeration of task tags.</returns>
        public IEnumerable<TaskTag> Get(bool includeDeleted)
        {
            var list = _repo.Select();
            if (!includeDeleted)
            {
                // Soft-deleted rows stay in the repository and are only hidden here when
                // includeDeleted is false.
                list = list.Where(t => !t.IsDeleted);
            }

            return list;
        }

        /// <summary>
        /// Get the TaskTag of an Task.
        /// </summary>
        /// <param name="taskId">The task id specified.</param>
        /// <param name="includeDeleted">Include soft deleted items.</param>
        /// <returns>The tags data.</returns>
        public IEnumerable<TaskTag> GetBy(string taskId, bool includeDeleted = false)
        {
            var list = Get(includeDeleted);

            // A null or empty taskId applies no filter and returns every tag.
            if (!string.IsNullOrEmpty(taskId))
            {
                list = list.Where(t => t.TaskId.Equals(taskId, StringComparison.OrdinalIgnoreCase));
            }

            return list;
        }

        /// <summary>
        /// Get all tasks that have one of the tags.
        /// </summary>
        /// <param name="tags">Tags to be filtered in.</param>
        /// <param name="includeDeleted">Include soft deleted items.</param>
        /// <returns>list of tasks.</returns>
        public IEnumerable<string> GetTasksByTag(IEnumerable<string> tags, bool includeDeleted = false)
        {
            // No tags = no match.
            IsNotNull(tags, nameof(tags));
            // An empty tag list returns nothing rather than every task; soft-deleted tags count
            // only with includeDeleted.
            if (tags.Count() == 0)
            {
                return Enumerable.Empty<string>();
            }

            // Matching
            return _repo.SelectByTag(tags).Where(r => includeDeleted || !r.IsDeleted).Select(r => r.TaskId);
        }

        /// <summary>
        /// Mark all items with a same tag as deleted.
        /// </summary>
        /// <param name="tag">Tag name specified.</param>
        /// <returns>Number of items marked.</returns>
        public int MarkAllTagAsDelete(string tag)
        {
            // Tag names match case-insensitively under the current culture, while task ids
            // elsewhere match ordinally.
            var list = Get(false).Where(t => string.Equals(t.Tag, tag, StringComparison.CurrentCultureIgnoreCase));
            int count = 0;

            if (list.Any())
            {
                foreach (var item in list)
                {
                    // Only updates that return non-null are counted; Update returns null when no
                    // stored row was updated.
                    count += MarkAsDeleted(item) is null ? 0 : 1;
                }
            }

            return count;
        }

        /// <summary>
        /// Mark all the tags of task as soft delete.
        /// </summary>
        /// <param name="taskId">Task id specified.</param>
        /// <returns>number of success</returns>
        public int MarkAsDeleted(string taskId)
        {
            var allList = _repo.SelectByTask(taskId);
            var count = 0;

            foreach (var taskTag in allList)
            {
                // Null entries from the repository are skipped and not counted.
                if (taskTag != null)
                {
                    taskTag.IsDeleted = true;
                    if (MarkAsDeleted(taskTag) != null)
                    {
                        count++;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Mark a task tag as soft delete.
        /// </summary>
        /// <param name="spec">Task tag to be marked as deleted.</param>
        /// <returns>The updated task tag.</returns>
        public TaskTag MarkAsDeleted(TaskTag spec)
        {
            spec.IsDeleted = true;
            // This only persists when a matching row exists; otherwise the flag is set on the
            // passed object alone and null is returned.
            return Update(spec);
        }

        /// <summary>
        /// Merge data from an external data source.
        /// </summary>
        /// <param name="source">The source data of outside.</param>
        /// <param name="allTaskIds">The IDs of all stored tasks.</param>
        /// <returns>True for success, false for fail.</returns>
        public bool MergeData(ArrangeDataspace3 source, List<string> allTaskIds)
        {
            bool isSuccess = true;
            // A source with no tags counts as success and leaves local data untouched.
            if (source.TaskTags is null || source.TaskTags.Count == 0)
            {
                return isSuccess;
            }

            var remoteTags = source.TaskTags;
            // Deleted local rows are included so a remote tag that was deleted locally is treated
            // as existing, not re-added.
            var localTags = Get(true).ToList();

            // New remote tags are kept only when their task id is among the stored tasks,
            // compared ordinally and ignoring case.
            var addedNewItems = remoteTags.Except(localTags, TaskTagComparer.Instance)
                .Distinct(TaskTagComparer.Instance)
                .Where(tag => allTaskIds.Contains(tag.TaskId, StringComparer.OrdinalIgnoreCase)).ToList();

            // Add all the new items.
            isSuccess = isSuccess && _repo.Insert(addedNewItems, false);

            // Update all the conjunction part, only take the new one by timestamp.
            foreach (var candidate in remoteTags.Intersect(localTags, TaskTagComparer.Instance).ToList())
            {
                // Intersect guarantees a local match, so First cannot throw here.
                var target = localTags.First(u => TaskTagComparer.Instance.Equals(u, candidate));
                // Last writer wins: a remote row replaces the local one only when its timestamp is
                // strictly newer; equal timestamps keep local.
                if (candidate.TimeStamp > target.TimeStamp)
                {
                    // Once isSuccess is false, short-circuiting skips every later update and
                    // insert.
                    isSuccess = isSuccess && _repo.Update(candidate);
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// Update specified task tag.
        /// </summary>
        /// <param name="spec">Specify the new task tag.</param>
        /// <returns>The specified task tag, or null if no stored row was updated.</returns>
        public TaskTag Update(TaskTag spec)
        {
            // The null-conditional lets a null spec reach the argument check instead of throwing
            // NullReferenceException.
            IsNotNull(spec?.TaskId, nameof(spec.TaskId));
            IsNotNull(spec?.Tag, nameof(spec.Tag));

            var existing = _repo.Select(spec);
            if (existing != null)
            {
                UpdateTrace(spec);
                return _repo.Update(spec) ? spec : null;
            }

            return null;
        }

        /// <summary>
        /// Update the tags for specific task.
        /// </summary>
        /// <param name="taskId">Task to update.</param>
        /// <param name="newTagCollection">A collection of new task tag items.</param>
        /// <returns>True for success, false for fail.</returns>
        public bool UpdateTaskTags(string taskId, IEnumerable<TaskTag> newTagCollection)
        {
            IsNotNullOrEmpty(taskId, "taskId");
            bool isSuccess = true;

            // Remove incomplete data.
            var newTags = newTagCollection.Where(t => !string.IsNullOrWhiteSpace(t.Tag)).ToList();

            // Update Trace
            foreach (var item in newTags)
            {
                item.TaskId = taskId;
                item.Tag = item.Tag.Trim();
                item.IsDeleted = false;
                UpdateTrace(item);
            }

            // Label all original tags as soft deleted.
            MarkAsDeleted(taskId);

            // Select all existing tags of current task.
            var dbTags = GetBy(taskId, true);

            // Insert all the new tags.
            var insertedTags = newTags.Except(dbTags, TaskTagComparer.Instance).ToList();
            // Add(IEnumerable) trims again and sets the timestamp, and short-circuits once an
            // earlier step has failed.
            isSuccess = isSuccess && Add(insertedTags);

            // Update all the updated tags.
            foreach (var item in newTags.Except(insertedTags, TaskTagComparer.Instance).ToList())
            {
                isSuccess = isSuccess && Update(item) != null;
            }

            return isSuccess;
        }

        /// <summary>
        /// Update trace.
        /// </summary>
        /// <param name="item">Specify object.</param>
        private void UpdateTrace(TaskTag item)
        {
            // Local time is used, so merge comparisons assume every source stamps in a comparable
            // clock.
            item.TimeStamp = DateTime.Now;
        }
    }
}
