namespace Arrange.Services.Interfaces
{
    /// <summary>
    /// Settings stored by key.
    /// </summary>
    public interface IArrangeSettingsService
    {
        object this[string key] { get; set; }
        /// <summary>
        /// Returns defaultValue when nothing is stored under key.
        /// </summary>
        T GetValue<T>(string key, T defaultValue);
    }
}
