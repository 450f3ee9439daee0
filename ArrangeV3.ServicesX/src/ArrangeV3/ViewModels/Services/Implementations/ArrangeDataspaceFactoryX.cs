/*
 * Builds a snapshot ArrangeDataspace3 by asking each service for its data and appending it to the
 * matching list of one new dataspace: tasks with their checklist items, categories, deleted task
 * IDs, recurrences, tags, alarms and hyperlinks. Create runs the fill steps one after another on
 * that single instance and returns it. How alarms get in is left to subclasses through the
 * abstract SetAlarms. CreateAsync only wraps the synchronous result in a completed task.
 */
using Arrange.Services.Interfaces;
using ArrangeV3.Models.DataContracts;
using ArrangeV3.Models.DataContracts.V3;
using ArrangeV3.Models.Entities;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArrangeV3.ViewModels.Services.Implementations
{
    /// <summary>
    /// It is not recommended to derive a class from ArrangeDataspaceFactoryX. This class is only exposed as a base 
    /// class for sharing common implementation between real world and test implementation
    /// </summary>
    public abstract class ArrangeDataspaceFactoryX : IDataspaceFactory
    {
        public ArrangeDataspace3 Create(
            ITaskServiceX taskService,
            IChecklistService checklistService,
            ICategoryService categoryService,
            IRecurrenceService recurrenceService,
            ITaskTagService tagService,
            IMessageServiceX messageService,
            IHyperlinkService hyperlinkService)
        {
            ArrangeDataspace3 newDataspace = new ArrangeDataspace3();

            // Tasks are fetched here and passed in, so SetTaskItems needs no task service of its
            // own.
            var tasks = taskService.GetTasks();

            SetTaskItems(checklistService,
                         newDataspace,
                         tasks);
            
            SetCategories(categoryService,
                          newDataspace);

            SetDeletedTasks(taskService,
                            newDataspace);

            SetRecurrenceItems(recurrenceService,
                               newDataspace);
            
            SetTaskTags(tagService,
                        newDataspace);
            
            SetAlarms(messageService,
                      newDataspace);
            
            SetHyperlinks(hyperlinkService,
                          newDataspace);

            return newDataspace;
        }

        private void SetHyperlinks(IHyperlinkService hyperlinkService, ArrangeDataspace3 newDataspace)
        {
            newDataspace.Hyperlinks.AddRange(hyperlinkService.GetAll());
        }


        protected void SetTaskTags(ITaskTagService tagService, ArrangeDataspace3 newDataspace)
        {
            newDataspace.TaskTags.AddRange(tagService.Get(true));
        }

        protected void SetRecurrenceItems(IRecurrenceService recurrenceService, ArrangeDataspace3 newDataspace)
        {
            // Recurrence entities are converted to data contracts as they are appended.
            newDataspace.RecurrenceItems.AddRange(
                recurrenceService.GetRecurrence().Select(r => r.ToDataContract()));
        }

        /// <summary>
        /// Subclasses decide how alarms reach the dataspace; Create calls this after tags and
        /// before hyperlinks.
        /// </summary>
        protected abstract void SetAlarms(IMessageServiceX messageService, ArrangeDataspace3 newDataspace);

        protected void SetDeletedTasks(ITaskServiceX taskService, ArrangeDataspace3 newDataspace)
        {
            // Only the IDs of deleted tasks are carried, not the task records.
            newDataspace.DeletedItems.AddRange(taskService.GetDeletedTaskIds());
        }

        protected void SetCategories(ICategoryService categoryService, ArrangeDataspace3 newDataspace)
        {
            // Passing true also takes deleted categories, so the snapshot carries their deleted
            // state.
            newDataspace.CategoryList.AddRange(categoryService.GetCategories(true)
                                                              .Select(c => c.ToDataContract()));
        }

        protected void SetTaskItems(IChecklistService checklistService,
                                    ArrangeDataspace3 newDataspace,
                                    IEnumerable<ArrangeV3.Models.Entities.ArrangeTask> tasks)
        {
            newDataspace.TaskListItems.AddRange(
                                tasks.Select(t =>
                                {
                                    // AddRange enumerates this projection at once, so each task's
                                    // checklist is loaded and stored on the task entity before
                                    // conversion; the task entities passed in are changed as a
                                    // side effect.
                                    t.ChecklistItems = checklistService.GetChecklistItemBy(t).ToList();
                                    return t.ToDataContract();
                                }));
        }

        public Task<ArrangeDataspace3> CreateAsync(ITaskServiceX taskService, IChecklistService checklistService, 
                                                   ICategoryService categoryService, IRecurrenceService recurrenceService, 
                                                   ITaskTagService tagService, IMessageServiceX messageService, 
                                                   IHyperlinkService hyperlinkService)
        {
            // Create runs synchronously on the calling thread, and the returned task is already
            // complete.
            return Task.FromResult(Create(taskService, checklistService, categoryService, recurrenceService, tagService,
                                          messageService, hyperlinkService));
        }
    }
}
