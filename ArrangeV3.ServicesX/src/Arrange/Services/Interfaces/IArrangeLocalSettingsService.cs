namespace Arrange.Services.Interfaces
{
    /// <summary>
    /// Settings kept on this device only.
    /// </summary>
    public interface IArrangeLocalSettingsService : IArrangeSettingsService
    {
        string CurrentCategoryName { get; set; }
        /// <summary>
        /// An index into IFinishedDateFilterService.GetChoices().
        /// </summary>
        int SavedFinishedDateFilterIndex { get; set; }
        bool IsReviewed { get; set; }
        double FeatureSettingsRunOnVersion { get; set; }
        string LastSyncETag { get; set; }
    }
}
