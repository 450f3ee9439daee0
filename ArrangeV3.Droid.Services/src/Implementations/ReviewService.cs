/*
 * Marks the app as reviewed in settings and opens its store listing through the utilities'
 * InvokeUrlAsync.
 */
using System.Threading.Tasks;
using ArrangeV3.Droid.Services.Interfaces;
using Arrange.Services.Interfaces;
using ArrangeV3.UtilitiesX;
using ReviewServiceX = ArrangeV3.ServicesX.ReviewServiceX;

namespace ArrangeV3.Droid.Services.Implementations
{
    public class ReviewService : ReviewServiceX, IReviewService
    {
        private IArrangeUtilitiesX _utilities;
        private IArrangeSettingsServiceExt _settings;

        public ReviewService(IArrangeUtilitiesX utilities, IArrangeSettingsServiceExt settingsService, ITaskServiceX taskService) : base(taskService, settingsService)
        {
            this._utilities = utilities.IsNotNull(nameof(utilities));
            this._settings = settingsService.IsNotNull(nameof(settingsService));
        }

        /// <summary>
        /// IsReviewed is set before the launch, so it stays true even when no activity handles the
        /// store URL and the task's result is false.
        /// </summary>
        public override Task<bool> LaunchReviewAsync()
        {
            this._settings.IsReviewed = true;
            return this._utilities.InvokeUrlAsync("market://details?id=com.example.arrange");
        }
    }
}
