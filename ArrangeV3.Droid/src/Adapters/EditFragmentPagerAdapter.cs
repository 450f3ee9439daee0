/*
 * Supplies the four pages of the task editor to a view pager, each with a title read from string
 * resources. The title list sets Count, and its positions must match the cases in GetItem, so a
 * new page needs an entry in both places.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Support.V4.App;
using ArrangeV3.Droid.PageFragments;
using ArrangeV3.UtilitiesX;

namespace ArrangeV3.Droid.Adapters
{
    class EditFragmentPagerAdapter : FragmentPagerAdapter
    {
        private Context _context;
        private List<int> _pageNameResIds;

        public EditFragmentPagerAdapter(Context context, FragmentManager fm) : base(fm)
        {
            _pageNameResIds = new List<int>
            {
                Resource.String.EditTaskPageEssentialsTitle,
                Resource.String.EditTaskPageOptionalFieldsTitle,
                Resource.String.EditTaskPageChecklistTitle,
                Resource.String.EditTaskPageHyperlinkTitle
            };

            _context = context.IsNotNull(nameof(context));
        }

        public override int Count => _pageNameResIds.Count;

        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            // position indexes the title list directly, so it must be 0 to 3.
            var resId = _pageNameResIds[position];

            return new Java.Lang.String(_context.Resources.GetString(resId));
        }

        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
            // Each call builds a new fragment; FragmentPagerAdapter calls this only for a page it
            // has not yet created.
            switch (position)
            {
                case 0:
                    {
                        return new EditEssentialsFragment();
                    }
                case 1:
                    {
                        return new EditOptionalFragment();
                    }
                case 2:
                    {
                        return new EditChecklistFragment();
                    }
                case 3:
                    {
                        return new EditHyperlinkFragment();
                    }
                default:
                    {
                        // A position beyond the four pages throws rather than returning null.
                        throw new ArgumentOutOfRangeException(nameof(position));
                    }
            }
        }
    }
}
