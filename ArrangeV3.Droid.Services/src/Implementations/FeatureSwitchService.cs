/*
 * Handles feature switches on Android. It gives localized feature names, supplies the app's
 * version code to the base class, and stores on/off values in local settings keyed by the feature
 * Guid's string form. RequestTurnOnFeatureByActionAsync runs the caller's action at once when the
 * feature is on. Otherwise it asks the user through the message service whether to enable the
 * feature, and on yes it enables the feature and then runs the action.
 */
using System;
using Android.Content;
using Android.Content.PM;
using ArrangeV3.Models.ConstInfo;
using Arrange.Services.Interfaces;
using ArrangeV3.Droid.Services.Interfaces;
using FeatureSwitchServiceX = ArrangeV3.ServicesX.FeatureSwitchServiceX;
using IFeatureSwitchService = Arrange.Services.Interfaces.IFeatureSwitchService;

namespace ArrangeV3.Droid.Services.Implementations
{
    public class FeatureSwitchService : FeatureSwitchServiceX, IFeatureSwitchService
    {
        private ICurrentContextHolder _contextHolder;
        private readonly IMessageServiceX _messageService;

        /// <summary>
        /// Settings and utilities go straight to the base class, while a null holder or a null
        /// message service is resolved from the service locator.
        /// </summary>
        public FeatureSwitchService(IArrangeLocalSettingsService settingsService, IArrangeUtilitiesX utilities, ICurrentContextHolder contextHolder, IMessageServiceX messageService) : base(settingsService, utilities)
        {
            this._contextHolder = contextHolder ?? CommonServiceLocator.ServiceLocator.Current.GetInstance<ICurrentContextHolder>();
            this._messageService = messageService ?? CommonServiceLocator.ServiceLocator.Current.GetInstance<IMessageServiceX>();
        }

        /// <summary>
        /// Only SyncToOneDrive has a localized title; every other Guid gets the fixed text
        /// "Unknown", which then appears in the enable prompt.
        /// </summary>
        public override string GetFeatureName(Guid featureId)
        {
            if(featureId==FeatureIDs.SyncToOneDrive)
               return  this._contextHolder.Current.GetString(Resource.String.RT_SyncToOneDriveFeatureTitle);
           
            return "Unknown";
        }

        public override System.Threading.Tasks.Task RequestTurnOnFeatureByActionAsync(Guid featureId, Action action,
            Action actionOnNo, bool defaultValue)
        {
            var context = this._contextHolder.Current;
            if (this.IsFeatureEnabled(featureId, defaultValue))
            {
                action.Invoke();
                // An already-completed task is returned here, so an awaiting caller resumes right
                // after the action has run.
                return System.Threading.Tasks.Task.FromResult<object>(null);
            }
            else
            {
                var featureName = this.GetFeatureName(featureId);

                // The returned task comes from ShowYesNoMessageAsync, which completes once the
                // dialog is shown, not when the user answers, so the yes callback may run after
                // the caller has resumed.
                return this._messageService.ShowYesNoMessageAsync(
                    string.Format(context.GetString(Resource.String.RT_Feature0IsDisabled), featureName),
                    string.Format(context.GetString(Resource.String.enable_feature_0),featureName), () =>
                    {
                        // The feature is enabled before the action runs, so the action already
                        // sees it as on.
                        base.EnableFeature(featureId);

                        action.Invoke();
                    }, actionOnNo);
            }

        }

        /// <summary>
        /// The key is the Guid's default ToString form, which is lowercase hex with hyphens.
        /// </summary>
        protected override void EnableDisableFeature(Guid featureId, bool newValue)
        {
           this._settingsService[featureId.ToString()] = newValue;
        }

        protected override double GetCurrentVersionNumber()
        {
           // The integer VersionCode of the installed package is widened to double for the base
           // class.
           return this._contextHolder.Current.PackageManager.GetPackageInfo(this._contextHolder.Current.PackageName, PackageInfoFlags.MetaData).VersionCode;
        }
    }
}
