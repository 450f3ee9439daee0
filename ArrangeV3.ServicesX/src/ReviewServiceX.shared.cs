/*
 * Decides whether to ask the user for a review, based on a reviewed flag in local settings and the
 * total task count. Launching the review is left to subclasses.
 */
using System.Threading.Tasks;

namespace ArrangeV3.ServicesX
{
    using Arrange.Services.Interfaces;
    using ArrangeV3.UtilitiesX;

    public abstract class ReviewServiceX : IReviewService
    {
        private const int TaskCountBeforeAskForReview = 15;
        private readonly ITaskServiceX _taskService;
        private readonly IArrangeLocalSettingsService _localSettings;


        public ReviewServiceX(
                ITaskServiceX taskService,
                IArrangeLocalSettingsService localSettings)
        {
            _taskService = Arguments.IsNotNull( taskService, nameof(taskService) );
            _localSettings = Arguments.IsNotNull(localSettings, nameof(localSettings));
        }

        public bool IsAskingForReview()
        {
            var isTrue = false;
            if (!_localSettings.IsReviewed)
            {
                // Asks only when more than 15 tasks exist, i.e. from 16 onward, and never once the
                // settings mark the review as done.
                isTrue = _taskService.CountAllTasks() > TaskCountBeforeAskForReview;
            }
            else
            {
                isTrue = false;
            }
            return isTrue;
        }

        abstract public Task<bool> LaunchReviewAsync();
    }
}
