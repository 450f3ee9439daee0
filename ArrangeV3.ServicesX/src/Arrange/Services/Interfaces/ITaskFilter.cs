/*
 * A member-less interface; implementing it asks for nothing.
 */
namespace Arrange.Services.Interfaces
{
    public interface ITaskFilter
    {
    }
}
