/*
 * Declares switches that turn features, keyed by Guid, on and off or ask the user first, plus a
 * check and record of the feature settings run.
 */
using System;
using System.Threading.Tasks;

namespace Arrange.Services.Interfaces
{
    public interface IFeatureSwitchService
    {
        void DisableFeature(Guid featureId);
        void EnableFeature(Guid featureId);
        bool IsFeatureEnabled(Guid featureId, bool defaultValue);
        bool IsFeatureSettingsRun();
        bool RecordFeatureSettingsRun();
        Task RequestTurnOnFeatureByActionAsync(Guid featureId, Action action, Action actionOnNo, bool defaultValue);
    }
}
