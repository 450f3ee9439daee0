/*
 * Shows the five task statuses in a fixed order through a custom row adapter, preselects the
 * current one, and passes the tapped status to a callback. The status list is built in the
 * constructor, so a recreated instance still has it. The current status and the callback come only
 * from NewInstance, which is why a restored instance dismisses itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using ArrangeV3.Droid.Adapters;
using ArrangeV3.Models.Entities;

namespace ArrangeV3.Droid.DialogFragments
{
    public sealed class StatusPickerFragment : Android.Support.V4.App.DialogFragment, IDialogInterfaceOnClickListener
    {
        public static readonly string TAG = "X:" + "StatusPickerFragment".ToUpperInvariant();

        private IEnumerable<TaskItemStatus> _statusList;
        private TaskItemStatus _selectedTaskItemStatus;
        private Action<TaskItemStatus> _onStatusChanged;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (savedInstanceState != null)
            {
                Dismiss();
            }
        }

        public static StatusPickerFragment NewInstance(TaskItemStatus selectedTaskItemStatus, Action<TaskItemStatus> onStatusChanged)
        {
            return new StatusPickerFragment
            {
                _selectedTaskItemStatus = selectedTaskItemStatus,
                _onStatusChanged = onStatusChanged
            };
        }

        public StatusPickerFragment()
        {
            // This order is the row order; OnClick maps the tapped row back through it.
            _statusList = new List<TaskItemStatus>
            {
                TaskItemStatus.New,
                TaskItemStatus.InProgress,
                TaskItemStatus.Blocked,
                TaskItemStatus.Finished,
                TaskItemStatus.Cancelled
            };
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var builder = new AlertDialog.Builder(Context);

            builder.SetTitle(Resource.String.ChooseStatusDialogTitle);

            // The same index goes to the adapter and to the dialog, so the row highlight and the
            // checked item agree.
            var selectedIndex = _statusList.IndexOf(_selectedTaskItemStatus);

            var adapter = new StatusListAdapter(Activity, Resource.Layout.TaskItemStatusListRow, _statusList.ToArray(), null, selectedIndex);

            builder.SetSingleChoiceItems(adapter, selectedIndex, this);

            return builder.Create();
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
        }

        public void OnClick(IDialogInterface dialog, int which)
        {
            // which is the tapped row, so 2 gives Blocked.
            _onStatusChanged?.Invoke(_statusList.ElementAt(which));

            Dismiss();
        }
    }
}
