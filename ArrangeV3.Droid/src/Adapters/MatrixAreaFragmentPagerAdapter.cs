using Android.Support.V4.App;
using Arrange.LiveSDKProvider;
using Arrange.Services.Interfaces;
using ArrangeV3.Droid.PageFragments;
using CommonServiceLocator;
using System.Linq;

namespace ArrangeV3.Droid.Adapters
{
    public class MatrixAreaFragmentPagerAdapter : FragmentPagerAdapter
    {
        ICategoryService _categoryService;
        readonly System.Collections.Generic.IEnumerable<string> _categories;
        public MatrixAreaFragmentPagerAdapter(FragmentManager fm, ICategoryService categoryService = null) : base(fm)
        {
            // Without an injected service, the one registered in the service locator is used.
            _categoryService = categoryService ?? ServiceLocator.Current.GetInstance<ICategoryService>();
            // Category IDs sorted by ID, read once; the activity sets a new adapter when it shows
            // again.
            _categories = _categoryService.GetCategories(false).Select(c => c.ID).OrderBy(n=>n);
        }

        public override int Count => _categories.Count();

        // A page fragment is found again by this ID, so a category keeps its own page when the
        // positions change.
        public override long GetItemId(int position) => GetCategoryName(position).GetHashCode();

        public override Fragment GetItem(int position)
        {
            return MatrixAreaFragment.NewInstance(GetCategoryName(position));
        }

        private string GetCategoryName(int position)
        {
            // Builds the array again on every call, so each lookup costs a full pass through the
            // query.
            return _categories.ToArray()[position];
        }

        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            return new Java.Lang.String(GetCategoryName(position));
        }
    }
}
