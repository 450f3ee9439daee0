/*
 * Shows an array of task statuses as picker rows. Each row is inflated from the given layout and
 * gets an icon and a name, both from the status service. The icon is looked up by resource name at
 * run time, so the service's icon names must match drawables in the app package.
 */
using Android.Content;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using Arrange.Services.Interfaces;
using ArrangeV3.Models.Entities;
using ArrangeV3.UtilitiesX;

namespace ArrangeV3.Droid.Adapters
{
    /// <summary>
    /// The rows of the status picker: each status with its icon and its name from the status
    /// service.
    /// </summary>
    internal class StatusListAdapter : BaseAdapter<TaskItemStatus>
    {
        private readonly Context _context;
        private readonly int _rowLayoutResId;
        private readonly TaskItemStatus[] _items;
        private readonly IStatusService _statusService;

        public StatusListAdapter(Context context, int rowLayoutResId, TaskItemStatus[] items, IStatusService statusService = null, int selectedIndex = -1)
        {
            _context = context.IsNotNull(nameof(context));
            _rowLayoutResId = rowLayoutResId;
            _items = items.IsNotNull(nameof(items));
            // With no service passed in, it is resolved from the common service locator, which
            // must be set up before the adapter is built.
            _statusService = statusService ?? CommonServiceLocator.ServiceLocator.Current.GetInstance<IStatusService>();
        }

        public override TaskItemStatus this[int position] => _items[position];

        public override int Count => _items.Length;

        public override long GetItemId(int position)
        {
            // The status's enum value serves as the row ID.
            return (long)_items[position];
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = ((LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService)).Inflate(_rowLayoutResId, null);
            var status = (int)_items[position];
            // GetIdentifier returns 0 when no drawable has that name.
            var iconResId = _context.Resources.GetIdentifier(_statusService.GetStatusIcon(status), "drawable", _context.PackageName);
            view.FindViewById<ImageView>(Resource.Id.statusImageView).SetImageDrawable(ContextCompat.GetDrawable(_context, iconResId));
            view.FindViewById<TextView>(Resource.Id.statusTextView).Text = _statusService.GetStatusById(status).StatusName;
            return view;
        }
    }
}
