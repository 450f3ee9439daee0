using ArrangeV3.Models.DataContracts.V3;
using System.Threading.Tasks;

namespace Arrange.Services.Interfaces
{
    /// <summary>
    /// Builds the sync snapshot of all local data.
    /// </summary>
    public interface IDataspaceFactory
    {
        Task<ArrangeDataspace3> CreateAsync(ITaskServiceX taskService, IChecklistService checklistService, ICategoryService categoryService,
            IRecurrenceService recurrenceService, ITaskTagService tagService, IMessageServiceX messageService, IHyperlinkService hyperlinkService);
    }
}
