using ArrangeV3.Models.Entities;
using System.Collections.Generic;

namespace Arrange.Services.Interfaces
{
    public interface IHealthKPIService
    {
        IEnumerable<DBDict> GetAllHealthKPI();
    }
}
