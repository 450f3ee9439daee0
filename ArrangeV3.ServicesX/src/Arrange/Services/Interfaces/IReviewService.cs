/*
 * Declares whether to ask for a review, and launching one.
 */
using System.Threading.Tasks;

namespace Arrange.Services.Interfaces
{
    public interface IReviewService
    {
        bool IsAskingForReview();
        Task<bool> LaunchReviewAsync();
    }
}
