using ArrangeV3.Models.Entities;

namespace Arrange.Services.Interfaces
{
    public interface IStatusService
    {
        /// <summary>
        /// The icon resource name of a status.
        /// </summary>
        string GetStatusIcon(int id);
        Status GetStatusById(int id);
    }
}
