namespace Arrange.Services.Interfaces
{
    /// <summary>
    /// Settings that follow the user.
    /// </summary>
    public interface IArrangeRoamingSettingsService : IArrangeSettingsService
    {
        /// <summary>
        /// The default category's ID; null when none.
        /// </summary>
        string DefaultCategory { get; set; }
    }
}
