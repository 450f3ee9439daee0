/*
 * Backs each setting with one Android shared-preferences file, storing each value as a JSON string
 * under the property's name. A read turns that string back into the property's type, or returns
 * the property's default when the key was never written. A write serializes the value and commits
 * it. The preferences come from whatever context the holder has at that moment, so the holder
 * needs a context before any setting is used.
 */
using System.Collections.Generic;
using Android.Content;
using ArrangeV3.Droid.Services.Interfaces;
using ArrangeV3.UtilitiesX;
using Newtonsoft.Json;

namespace ArrangeV3.Droid.Services.Implementations
{
    /// <summary>
    /// The app's settings, kept in the shared preferences of the current context. Each value is
    /// stored as JSON under its own key.
    /// </summary>
    public class ArrangeSettingsServiceExt : IArrangeSettingsServiceExt
    {
        private const string PreferencesName = "ArrangeSettings";
        private readonly ICurrentContextHolder _contextHolder;

        public ArrangeSettingsServiceExt(ICurrentContextHolder contextHolder)
        {
            _contextHolder = contextHolder.IsNotNull(nameof(contextHolder));
        }

        private ISharedPreferences Preferences
        {
            // Fetched again on each access, so a context switch in the holder takes effect at
            // once; Private mode keeps the file to this app.
            get { return _contextHolder.Current.GetSharedPreferences(PreferencesName, FileCreationMode.Private); }
        }

        public T GetValue<T>(string key, T defaultValue)
        {
            string json = Preferences.GetString(key, null);
            // Only a missing key gives defaultValue; any stored string is parsed as T, so the
            // saved JSON must still fit the property's type.
            return json == null ? defaultValue : JsonConvert.DeserializeObject<T>(json);
        }

        private void SetValue<T>(string key, T value)
        {
            // Commit writes synchronously before returning, so a GetValue that follows sees the
            // new value.
            Preferences.Edit().PutString(key, JsonConvert.SerializeObject(value)).Commit();
        }

        public object this[string key]
        {
            // Reading as object gives back Json.NET's own types rather than the type that was
            // stored; for example, a stored int comes back as a long.
            get { return GetValue<object>(key, null); }
            set { SetValue(key, value); }
        }

        #region [IArrangeLocalSettingsService]
        public string CurrentCategoryName
        {
            get { return GetValue<string>(nameof(CurrentCategoryName), null); }
            set { SetValue(nameof(CurrentCategoryName), value); }
        }

        public int SavedFinishedDateFilterIndex
        {
            get { return GetValue(nameof(SavedFinishedDateFilterIndex), 0); }
            set { SetValue(nameof(SavedFinishedDateFilterIndex), value); }
        }

        public bool IsReviewed
        {
            get { return GetValue(nameof(IsReviewed), false); }
            set { SetValue(nameof(IsReviewed), value); }
        }

        public double FeatureSettingsRunOnVersion
        {
            get { return GetValue(nameof(FeatureSettingsRunOnVersion), 0d); }
            set { SetValue(nameof(FeatureSettingsRunOnVersion), value); }
        }

        public string LastSyncETag
        {
            get { return GetValue<string>(nameof(LastSyncETag), null); }
            set { SetValue(nameof(LastSyncETag), value); }
        }
        #endregion

        #region [IArrangeRoamingSettingsService]
        public string DefaultCategory
        {
            get { return GetValue<string>(nameof(DefaultCategory), null); }
            set { SetValue(nameof(DefaultCategory), value); }
        }
        #endregion

        #region [IArrangeSettingsServiceExt]
        public ICollection<string> Alarms
        {
            // One JSON array of strings, each itself the JSON of one alarm; null until first
            // written.
            get { return GetValue<List<string>>(nameof(Alarms), null); }
            set { SetValue(nameof(Alarms), value); }
        }

        public int SyncOnExitOption
        {
            // Prompt is the default until another option is saved; the option is stored as the
            // enum's int value.
            get { return GetValue(nameof(SyncOnExitOption), (int)SyncOnExitOptions.Prompt); }
            set { SetValue(nameof(SyncOnExitOption), value); }
        }

        public bool IsNotifyOnSynced
        {
            get { return GetValue(nameof(IsNotifyOnSynced), false); }
            set { SetValue(nameof(IsNotifyOnSynced), value); }
        }

        public bool IsRingOnSynced
        {
            get { return GetValue(nameof(IsRingOnSynced), true); }
            set { SetValue(nameof(IsRingOnSynced), value); }
        }

        public bool IsVibrateOnSynced
        {
            get { return GetValue(nameof(IsVibrateOnSynced), true); }
            set { SetValue(nameof(IsVibrateOnSynced), value); }
        }
        #endregion
    }
}
