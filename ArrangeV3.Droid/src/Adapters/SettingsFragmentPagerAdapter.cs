/*
 * Supplies the settings ViewPager with four fragments and their tab titles. The page count comes
 * from the title list, and GetItem maps a position through FragmentPages, so the title order and
 * the enum values must line up. For example, position 2 is titled by category_list and builds
 * ManageCategoryFragment.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Support.V4.App;
using ArrangeV3.Droid.PageFragments;
using ArrangeV3.UtilitiesX;

namespace ArrangeV3.Droid.Adapters
{
    /// <summary>
    /// Provides the four settings pages; the FragmentPages values are their positions.
    /// </summary>
    class SettingsFragmentPagerAdapter : FragmentPagerAdapter
    {
        public enum FragmentPages
        {
            FeatureSwitch = 0,
            ManageAccount = 1,
            ManageAppCategories = 2,
            ManageData = 3
        }

        private Context _context;
        private List<int> _pageNameResIds;

        public SettingsFragmentPagerAdapter(Context context, FragmentManager fm) : base(fm)
        {
            _pageNameResIds = new List<int>
            {
                Resource.String.features,
                Resource.String.account,
                Resource.String.category_list,
                Resource.String.settings_title_data
            };

            _context = context.IsNotNull(nameof(context));
        }

        /// <summary>
        /// Adding a title without a matching FragmentPages case would make GetItem throw for that
        /// position.
        /// </summary>
        public override int Count => _pageNameResIds.Count;

        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            // Wrapped in a Java string because the pager reads titles as ICharSequence.
            return new Java.Lang.String(_context.Resources.GetString(_pageNameResIds[position]));
        }

        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
            switch ((FragmentPages)position)
            {
                case FragmentPages.FeatureSwitch:
                    return new FeatureSwitchFragment();
                case FragmentPages.ManageAccount:
                    return new ManageAccountFragment();
                case FragmentPages.ManageAppCategories:
                    return new ManageCategoryFragment();
                case FragmentPages.ManageData:
                    return new ManageDataFragment();
                default:
                    // Any position outside 0 to 3 throws.
                    throw new ArgumentOutOfRangeException(nameof(position));
            }
        }
    }
}
