using Android.Content;
using Android.Graphics;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using ArrangeV3.Droid.ViewModels;
using ArrangeV3.UtilitiesX;
using System;
using System.Collections.Generic;
using System.Linq;
using Arrange.Services.Interfaces;

using CommonServiceLocator;

namespace ArrangeV3.Droid.Adapters
{
    public class ManageCategoryListAdapter : BaseAdapter<ManageCategoryItem>
    {
        private LayoutInflater _inflater;
        private Context _context;
        private Action<string> _onCategoryDeleted;
        private Action<int> _onDefaultCategorySetHandler;
        private FragmentManager _fragmentManager;
        private ICategoryService _categoryService;

        List<ManageCategoryItem> _data;

        public ManageCategoryListAdapter(Context context, FragmentManager fragmentManager,
            Action<string> onCategoryDeleted, Action<int> onDefaultCategorySetHandler,
            ICategoryService categoryService = null)
        {
            _context = Arguments.IsNotNull(context, "context");
            _fragmentManager = Arguments.IsNotNull(fragmentManager, "fragmentManager");
            _inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            _data = new List<ManageCategoryItem>();
            _onCategoryDeleted = onCategoryDeleted;
            _onDefaultCategorySetHandler = onDefaultCategorySetHandler;
            _categoryService = categoryService ?? ServiceLocator.Current.GetInstance<ICategoryService>();
        }

        public void Add(ManageCategoryItem newItem)
        {
            _data.Add(newItem);
            NotifyDataSetChanged();
        }

        public void AddRange(IEnumerable<ManageCategoryItem> newItems)
        {
            _data.AddRange(newItems);
            NotifyDataSetChanged();
        }

        public void SetAsDefaultCategory(int which)
        {
            foreach (var item in _data)
            {
                item.IsDefault = false;
            }

            _data[which].IsDefault = true;

            NotifyDataSetChanged();
        }

        public void RemoveCategory(string categoryName)
        {
            var dataForRemoval = _data.FirstOrDefault(c => c.Name.Equals(categoryName));
            if (dataForRemoval != null)
            {
                _data.Remove(dataForRemoval);
                NotifyDataSetChanged();
            }
        }

        public override ManageCategoryItem this[int position] => _data[position];

        public override int Count => _data.Count;

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            /*
             * Inflate rowView and assign label/image values.
             */
            var rowView = _inflater.Inflate(Resource.Layout.ListViewRowManageCategories, null);
            var nameTextView = rowView.FindViewById<TextView>(Resource.Id.categoryName);
            var taskCountTextView = rowView.FindViewById<TextView>(Resource.Id.categoryTaskCount);
            var deleteCategoryImage = rowView.FindViewById<ImageView>(Resource.Id.removeCategory);
            var setDefaultCategoryImage = rowView.FindViewById<ImageView>(Resource.Id.categoryDefault);
            var dataItem = _data[position];
            var isAllCategory = _categoryService.IsAllCategory(dataItem.Name);

            nameTextView.Text = dataItem.Name;
            taskCountTextView.Text = string.Format("({0})", dataItem.TaskCount.ToString());

            // Set handler for setting category as default to true
            if (!dataItem.IsDefault)
            {
                setDefaultCategoryImage.Click += delegate
                {
                    _onDefaultCategorySetHandler?.Invoke(position);
                };
            }
            else
            {
                nameTextView.SetTypeface(null, TypefaceStyle.Bold);
                setDefaultCategoryImage.SetImageResource(Resource.Drawable.ic_star_24dp);
            }

            if (!isAllCategory)
            {
                deleteCategoryImage.Click += delegate
                {
                    var categoryName = dataItem.Name;
                    _onCategoryDeleted?.Invoke(categoryName);
                };

                deleteCategoryImage.Visibility = ViewStates.Visible;
                setDefaultCategoryImage.Visibility = ViewStates.Visible;
            }
            else
            {
                deleteCategoryImage.Visibility = ViewStates.Gone;
                setDefaultCategoryImage.Visibility = ViewStates.Gone;
            }

            return rowView;
        }
    }
}
