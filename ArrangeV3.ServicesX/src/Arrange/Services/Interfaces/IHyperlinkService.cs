/*
 * Declares storage of task links: adding one or many, reading all, by task or by ID, updating, and
 * deleting by IDs or by task.
 */
using ArrangeV3.Models.Entities;
using System.Collections.Generic;

namespace Arrange.Services.Interfaces
{
    public interface IHyperlinkService
    {
        ArrangeHyperlink Add(ArrangeHyperlink newHyperlink);
        bool Add(IEnumerable<ArrangeHyperlink> newHyperlinks);
        IEnumerable<ArrangeHyperlink> GetAll();
        IEnumerable<ArrangeHyperlink> GetBy(string taskId);
        ArrangeHyperlink GetById(string hyperlinkId);
        ArrangeHyperlink Update(ArrangeHyperlink spec);
        /// <summary>
        /// TaskServiceX.DeleteAll passes the IDs of every stored link here to clear the table.
        /// </summary>
        bool DeleteBy(string[] hyperlinkIds);
        bool DeleteBy(string taskId);
        /// <summary>
        /// Replaces all links of the task, in the given order.
        /// </summary>
        bool SyncTaskHyperlinks(string taskId, IEnumerable<ArrangeHyperlink> hyperlinks);
    }
}
