/*
 * Shows settings as swipeable pages under a tab strip. OnCreate inflates the layout, binds a
 * SettingsFragmentPagerAdapter to the pager and links the tabs to the pager. Each resume may jump
 * to a tab whose index another screen passed in the intent.
 */
using System.Linq;
using Arrange.LiveSDKProvider;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.View;
using Android.Support.Design.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using ArrangeV3.Droid.Services.Interfaces;
using ArrangeV3.Droid.Adapters;
using CommonServiceLocator;
using Arrange.Services.Interfaces;
using ArrangeV3.Droid.Messengers;

namespace ArrangeV3.Droid
{
    [Activity(Label = "Settings")]
    public class SettingsActivity : ArrangeAppCompatActivityBase
    {
        private SettingsFragmentPagerAdapter _pagerAdapter;
        private ViewPager _viewPager;
        private TabLayout _tabLayout;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Must run before the adapter lines below, which use the pager and tab views it looks
            // up.
            InitializeComponents(savedInstanceState);
            ShowSubpageToolbar();
            _pagerAdapter = new SettingsFragmentPagerAdapter(this, SupportFragmentManager);
            _viewPager.Adapter = _pagerAdapter;
            // Tabs are built from the adapter's pages, so this has to follow setting the adapter.
            _tabLayout.SetupWithViewPager(_viewPager);
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            return base.OnCreateOptionsMenu(menu);
        }

        private void InitializeComponents(Bundle savedInstanceState)
        {
            SetContentView(Resource.Layout.activity_settings);
            _viewPager = FindViewById<ViewPager>(Resource.Id.viewpager);
            _tabLayout = FindViewById<TabLayout>(Resource.Id.tablayout);
        }

        protected override void OnResume()
        {
            base.OnResume();

            if (this.Intent.HasExtra("TARGET_FRAGMENT_POS"))
            {
                var tab = this.Intent.GetIntExtra("TARGET_FRAGMENT_POS", 0);
                // Removing the extra makes the jump happen once; later resumes with the same
                // intent keep the user's current tab.
                this.Intent.RemoveExtra("TARGET_FRAGMENT_POS");

                try
                {
                    // An index with no tab yields null here, and the exception that follows is
                    // swallowed, so the screen stays on its current tab.
                    _tabLayout.GetTabAt(tab).Select();
                }
                catch { }
            }

        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // The toolbar's up button closes this screen; the base handler still runs
                // afterwards.
                case Android.Resource.Id.Home:
                    Finish();
                    break;
            }

            return base.OnOptionsItemSelected(item);
        }
    }
}
