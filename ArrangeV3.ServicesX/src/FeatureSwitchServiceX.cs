/*
 * Keeps feature on/off flags, and the app version on which feature settings last ran, in local
 * settings. Reads are done here, while subclasses turn features on or off, report the current
 * version, name features and ask the user.
 */
using Arrange.Services.Interfaces;
using ArrangeV3.UtilitiesX;
using System;
using System.Threading.Tasks;

namespace ArrangeV3.ServicesX
{
    public abstract class FeatureSwitchServiceX : IFeatureSwitchService
    {
        public FeatureSwitchServiceX(IArrangeLocalSettingsService settingsService,
                                   IArrangeUtilitiesX utilities)
        {
            _settingsService = Arguments.IsNotNull(settingsService, "settingsService");
            _utilities = Arguments.IsNotNull(utilities, "utilities");
        }

        protected IArrangeLocalSettingsService _settingsService;
        protected IArrangeUtilitiesX _utilities;
        
        public void DisableFeature(Guid featureId)
        {
            this.EnableDisableFeature(featureId, false);
        }

        public void EnableFeature(Guid featureId)
        {
            this.EnableDisableFeature(featureId, true);
        }
        public bool IsFeatureEnabled(Guid featureId, bool defaultValue)
        {
            // Flags are keyed by the Guid's string form, and defaultValue is passed through to the
            // settings lookup.
            var key = featureId.ToString();
            
            return _settingsService.GetValue(key, defaultValue);
        }

        public bool IsFeatureSettingsRun()
        {
            // The versions are doubles compared for exact equality, so the run counts only for the
            // version that recorded it.
            var currentVersion = this.GetCurrentVersionNumber();
            var recordedVersion = _settingsService.FeatureSettingsRunOnVersion;

            // Maybe I should use Version structure. but keep it simple for now.
            return currentVersion == recordedVersion;
        }

        
        public bool RecordFeatureSettingsRun()
        {
            var currentVersion = this.GetCurrentVersionNumber();
            _settingsService.FeatureSettingsRunOnVersion = currentVersion;

            return true;
        }

        public void UnrecordFeatureSettingsRun()
        {
            // Zero clears the record, so IsFeatureSettingsRun is false unless the current version
            // number is also zero.
            _settingsService.FeatureSettingsRunOnVersion = 0.0;
        }
        

        protected abstract void EnableDisableFeature(Guid featureId, bool newValue);
        protected abstract double GetCurrentVersionNumber();

        public abstract string GetFeatureName(Guid featureId);

        // putting that here so we can use navigation system to present it in getting start mode.
        public abstract Task RequestTurnOnFeatureByActionAsync(Guid featureId, Action action, Action actionOnNo, bool defaultValue);
    }
}
