/*
 * Combines the local, roaming and general settings contracts with Android extras: alarms stored as
 * strings, which TaskService fills with JSON toasts, a sync-on-exit option and flags for
 * notifying, ringing and vibrating after a sync.
 */
using Arrange.Services.Interfaces;
using ArrangeV3.Models.DataContracts;
using System.Collections.Generic;

namespace ArrangeV3.Droid.Services.Interfaces
{
    public interface IArrangeSettingsServiceExt : IArrangeLocalSettingsService, IArrangeSettingsService, IArrangeRoamingSettingsService
    {
        ICollection<string> Alarms { get; set; }
        int SyncOnExitOption { get; set; }
        bool IsNotifyOnSynced { get; set; }
        bool IsRingOnSynced { get; set; }
        bool IsVibrateOnSynced { get; set; }
    }
}

namespace ArrangeV3.Droid.Services.Implementations
{
    public enum SyncOnExitOptions
    {
        Prompt,
        Always,
        Never,
    }
}
