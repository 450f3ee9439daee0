/*
 * An interface with no members; implementing it requires nothing.
 */
namespace Arrange.Services.Interfaces
{
    public interface IHealthKPIService
    {
    }
}
