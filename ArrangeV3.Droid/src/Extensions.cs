/*
 * Extension helpers for Android screens: they map recurrence patterns to and from string resource
 * ids, convert dp and sp sizes to pixels, turn a packed int into an opaque Color, store objects in
 * a Bundle as JSON and read them back, and find indexes in sequences. PutAsJsonString and
 * GetFromJsonString pair by key. A null value writes nothing, so reading that key back gives
 * default(T).
 */
using System;
using System.Collections.Generic;

using Android.Content.Res;
using Android.Graphics;
using Android.OS;

using ArrangeV3.Models.Entities;
using Newtonsoft.Json;
using ArrangeV3.UtilitiesX;

namespace ArrangeV3.Droid
{
    static class Extensions
    {
        /// <summary>
        /// Returns -1 for any pattern not listed, so callers must check before using the result as
        /// a resource id.
        /// </summary>
        public static int ToResId(this RecurrencePattern pattern)
        {
            switch (pattern)
            {
                case RecurrencePattern.None:
                    return Resource.String.RecurrencePatternNone;
                case RecurrencePattern.Daily:               
                    return Resource.String.recurrence_pattern_daily;                    
                case RecurrencePattern.Weekly:                    
                    return Resource.String.recurrence_pattern_weekly;
                case RecurrencePattern.Monthly:
                    return Resource.String.recurrence_pattern_monthly;
                case RecurrencePattern.Yearly:
                    return Resource.String.recurrence_pattern_yearly;
                case RecurrencePattern.Weekdays:
                    return Resource.String.recurrence_pattern_weekdays;
                case RecurrencePattern.Weekends: // Weekends
                    return Resource.String.recurrence_pattern_weekends;
                default:                    
                    return -1;
            }
        }

        /// <summary>
        /// Inverse of ToResId, matched by resource id. Any id not listed, including
        /// RecurrencePatternNone's own id and the -1 that ToResId returns, falls through to the
        /// initial None.
        /// </summary>
        public static RecurrencePattern ToRecurrencePatternEnum(this int resId)
        {
            RecurrencePattern pattern = RecurrencePattern.None;

            switch (resId)
            {
                case Resource.String.recurrence_pattern_daily:
                    pattern = RecurrencePattern.Daily;
                    break;
                case Resource.String.recurrence_pattern_weekly:
                    pattern = RecurrencePattern.Weekly;
                    break;
                case Resource.String.recurrence_pattern_monthly:
                    pattern = RecurrencePattern.Monthly;
                    break;
                case Resource.String.recurrence_pattern_yearly:
                    pattern = RecurrencePattern.Yearly;
                    break;
                case Resource.String.recurrence_pattern_weekdays:
                    pattern = RecurrencePattern.Weekdays;
                    break;
                case Resource.String.recurrence_pattern_weekends:
                    pattern = RecurrencePattern.Weekends;
                    break;
                default:                    
                    break;
            }

            return pattern;
        }

        

        /// <summary>
        /// Get pixels from DP
        /// </summary>
        public static float GetPxFromDPs(this float dps, Android.Content.Res.Resources resources)
        {
            float density = resources.DisplayMetrics.Density;
            // Adding 0.5 makes a later integer cast round to nearest instead of down. For example,
            // 10 dp at density 1.5 gives 15.5, which casts to 15.
            return dps * density + 0.5f;
        }

        /// <summary>
        /// Scaled pixels (Sp) to pixels (px)
        /// </summary>
        public static float GetPxFromSp(this float spValue, Android.Content.Res.Resources resources)
        {
            // ScaledDensity also carries the user's font scale, so sp sizes grow with the system
            // text size. No rounding offset is added here, unlike GetPxFromDPs.
            float density = resources.DisplayMetrics.ScaledDensity;
            return spValue * density;
        }

        public static Color ToColor(this int rgb)
        {
            // Only the red, green and blue bytes are kept and Rgb rebuilds the colour at full
            // alpha. For example, 0x80FF0000 becomes opaque red.
            return Color.Rgb(
                Color.GetRedComponent(rgb),
                Color.GetGreenComponent(rgb),
                Color.GetBlueComponent(rgb));
        }

        internal static void PutAsJsonString(this Bundle state, string key, object value)
        {
            // A null value returns before the argument checks, so a null state or key paired with
            // a null value does not throw.
            if (value == null)
                return;

            Arguments.IsNotNull(state, nameof(state));
            Arguments.IsNotNullOrEmpty(key, nameof(key));

            state.PutString(key, JsonConvert.SerializeObject(value));
        }

        internal static T GetFromJsonString<T>(this Bundle state, string key)
        {
            Arguments.IsNotNull(state, nameof(state));

            // A missing key returns default(T), which is null for reference types, instead of
            // throwing.
            if (state.ContainsKey(key))
            {
                return JsonConvert.DeserializeObject<T>(state.GetString(key));
            }

            return default(T);
        }

        public static int FindIndex<T>(
        this IEnumerable<T> items, Func<T, bool> predicate)
        {
            if (items == null) throw new ArgumentNullException("items");
            if (predicate == null) throw new ArgumentNullException("predicate");

            // Counts position in enumeration order and returns at the first match, so later
            // elements are never enumerated. An empty or non-matching sequence gives -1.
            int index = 0;
            foreach (var item in items)
            {
                if (predicate(item)) return index;
                index++;
            }
            return -1;
        }

        public static int IndexOf<T>(this IEnumerable<T> items,
        T item)
        {
            // The default comparer handles a null item, so searching for null finds the first null
            // element.
            return items.FindIndex(i => EqualityComparer<T>.Default.Equals(item, i));
        }
    }
}
