/*
 * Fills in and edits the optional part of a task: tags, progress, recurrence, details and an
 * alarm. Views are stored on the object returned by EditViewHolder.GetInstance, and every value
 * goes into the view model of the hosting EditTaskActivity. On a fresh start, InitializeDataAsync
 * waits on a background thread until EditEssentialsFragment signals its wait handle. It then loads
 * the stored tags, recurrence and alarm for the initial entity on the UI thread. The
 * _isDataInitialized flag stops the alarm switch from opening pickers while those values are
 * written; once they are loaded, switching the alarm on opens the date picker and then the time
 * picker.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using ArrangeV3.Droid.Adapters;
using ArrangeV3.Droid.DialogFragments;
using ArrangeV3.Droid.ViewModels;
using ArrangeV3.Models.Entities;
using Android.Support.V7.Widget;
using System.Threading.Tasks;
using ArrangeV3.Droid.Services.Interfaces;
using Android.Util;
using Arrange.Services.Interfaces;
using CommonServiceLocator;
using System.Diagnostics.Contracts;
using System.Threading;
using Arrange.LiveSDKProvider;

namespace ArrangeV3.Droid.PageFragments
{
    public class EditOptionalFragment : Android.Support.V4.App.Fragment, View.IOnClickListener, CompoundButton.IOnCheckedChangeListener
    {
        /// <summary>
        /// Log tag, also used for the debug messages written when the alarm switch changes.
        /// </summary>
        public static readonly string TAG = $"X:{ nameof(EditOptionalFragment) }";

        private AutoResetEvent _timePickerWaiter = new AutoResetEvent(initialState: false);

        private Context _context;
        private View _view;

        /// <summary>
        /// True once the view model holds this task's values; OnCheckedChanged opens the alarm
        /// pickers only while it is true. It is written from OnCreateView and from the UI-thread
        /// callback in InitializeDataAsync.
        /// </summary>
        private volatile bool _isDataInitialized;
        
        private IRecurrenceService _recurrenceService;
        private ITaskTagService _tagService;
        private readonly IAlarmManageService _alarmManageService;
        private readonly IArrangeUtilitiesX _utilities;

        /// <summary>
        /// Tracks whether the tags box has focus; OnCreateOptionsMenu adds the tag picker action
        /// only while this is true.
        /// </summary>
        private bool _tagsEditTextIsFocused;

        /// <summary>
        /// The views found in InitializeComponents are kept on the object returned by GetInstance,
        /// not in fields of this fragment.
        /// </summary>
        private EditViewHolder ViewHolder => EditViewHolder.GetInstance();

        /// <summary>
        /// This property and InitialEntity cast the host activity to EditTaskActivity, so they
        /// throw InvalidCastException under any other host and NullReferenceException while the
        /// fragment is detached.
        /// </summary>
        private EditTaskViewModel ViewModel => ((EditTaskActivity)this.Activity).ViewModel;

        private ArrangeTask InitialEntity => ((EditTaskActivity)this.Activity).InitialEntity;


        /// <summary>
        /// Services are resolved from the service locator when the fragment is constructed, so they
        /// need to be registered before any instance is created.
        /// </summary>
        public EditOptionalFragment()
        {
            _tagService = CommonServiceLocator.ServiceLocator.Current.GetInstance<ITaskTagService>();
            _recurrenceService = CommonServiceLocator.ServiceLocator.Current.GetInstance<IRecurrenceService>();
            _alarmManageService = CommonServiceLocator.ServiceLocator.Current.GetInstance<IAlarmManageService>();
            _utilities = CommonServiceLocator.ServiceLocator.Current.GetInstance<IArrangeUtilitiesX>();
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            this._context = context;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _view = inflater.Inflate(Resource.Layout.fragment_edit_optional, container, false);

            InitializeComponents();

            // A null bundle means a fresh start, so stored data is loaded in the background. A
            // restored fragment keeps the values its view model already has and only asks it to
            // notify again.
            if (savedInstanceState == null)
            {
                Task.Run(async () =>
                {
                    await InitializeDataAsync();
                });
            }
            else
            {
                this.ViewModel.NotifyViewModelChanged();
                // The view model already holds the data, so the alarm switch may open the pickers.
                this._isDataInitialized = true;
            }

            // Needed for OnCreateOptionsMenu to be called, which supplies the tag picker action.
            HasOptionsMenu = true;

            return _view;
        }

        /// <summary>
        /// Loads the task's optional values into the view model once the essentials fragment is
        /// ready. The wait runs on a thread-pool thread so the UI thread is not blocked, and the
        /// writes are then posted to the UI thread.
        /// </summary>
        private async Task InitializeDataAsync()
        {
            await Task.Run(() =>
            {
                // Blocks until EditEssentialsFragment signals the handle; if it is never
                // signalled, this method never continues.
                EditEssentialsFragment.DataInitializedWaitHandle.WaitOne();
            });


            Activity.RunOnUiThread(() =>
            {
                // Held false while the values below are written, so any alarm-switch change they
                // cause does not open the pickers. The finally block sets it back to true even if
                // a lookup throws.
                this._isDataInitialized = false;

                try
                {
                    // Stored tags, with deleted ones excluded, are joined with commas: tags work
                    // and home give "work,home", and no tags give an empty string.
                    this.ViewModel.Tags = string.Join(",", this._tagService.GetBy(InitialEntity.ID, false).Select(t => t.Tag));
                    this.ViewModel.Progress = InitialEntity.Progress ?? 0;

                    var recurrence = this._recurrenceService.GetRecurrence(InitialEntity.ID);
                    // A missing recurrence, or one with pattern None, counts as no recurrence. The
                    // switch is then off, but the pickers start at today with a daily pattern.
                    if (recurrence != null && recurrence.Pattern != (int)RecurrencePattern.None)
                    {
                        this.ViewModel.IsRecurrence = true;
                        this.ViewModel.RecurrenceStartDate = recurrence.InEffect;
                        this.ViewModel.RecurrencePatternId = recurrence.Pattern;
                    }
                    else
                    {
                        this.ViewModel.IsRecurrence = false;
                        this.ViewModel.RecurrenceStartDate = DateTime.Now.Date;
                        this.ViewModel.RecurrencePatternId = (int)RecurrencePattern.Daily;
                    }

                    this.ViewModel.Details = InitialEntity.Details;

                    var isAlarmExist = this._alarmManageService.IsAlarmExist(InitialEntity.ID);
                    // Writing the opposite value first means the second assignment always differs
                    // from the value before it.
                    ViewModel.IsAlarmEnabled = !isAlarmExist;
                    ViewModel.IsAlarmEnabled = isAlarmExist;
                    if (isAlarmExist)
                    {
                        // If an alarm exists but no delivery time comes back, AlarmDateTime keeps
                        // whatever value it already had.
                        var alarmDeliverTime = this._alarmManageService.GetAlarmDeliver(this.InitialEntity.ID);
                        if (alarmDeliverTime.HasValue && alarmDeliverTime != null)
                        {
                            this.ViewModel.AlarmDateTime = alarmDeliverTime.Value;
                        }
                    }
                    else
                    {
                        // With no alarm, the task's ETA in local time is proposed. If it has
                        // already passed, one hour from now is used instead: an ETA earlier today,
                        // viewed at 14:20, gives 15:20.
                        var alarmTime = this.ViewModel.ETA.Value.LocalDateTime;
                        var now = DateTime.Now;
                        if (alarmTime < now)
                        {
                            alarmTime = now.AddHours(1);
                        }
                        this.ViewModel.AlarmDateTime = alarmTime;
                    }
                }
                finally
                {
                    this._isDataInitialized = true;
                }
            });


            
        }

        /// <summary>
        /// Finds each view, stores it on the view holder and wires its listeners. Handlers are
        /// removed before being added so each one is attached only once. The switches route to
        /// OnCheckedChanged and the clickable views to OnClick through this fragment's listener
        /// interfaces.
        /// </summary>
        private void InitializeComponents()
        {
            this.ViewHolder.ProgressSeekBar = _view.FindViewById<AppCompatSeekBar>(Resource.Id.seekbarTaskProgress);
            this.ViewHolder.ProgressTextView = _view.FindViewById<TextView>(Resource.Id.textviewTaskProgress);
            ViewHolder.ProgressSeekBar.ProgressChanged -= ProgressSeekBar_ProgressChanged;
            ViewHolder.ProgressSeekBar.ProgressChanged += ProgressSeekBar_ProgressChanged;

            this.ViewHolder.TagsEditText = _view.FindViewById<EditText>(Resource.Id.optionalFormTagTextView);
            ViewHolder.TagsEditText.FocusChange -= TagsEditText_FocusChange;
            ViewHolder.TagsEditText.FocusChange += TagsEditText_FocusChange;
            this.ViewHolder.PickTagsImageView = _view.FindViewById<ImageView>(Resource.Id.pickTagsImageView);
            this.ViewHolder.PickTagsImageView.SetOnClickListener(this);

            this.ViewHolder.EnableRecurrenceSwitch = _view.FindViewById<Switch>(Resource.Id.switch4Recurrence);
            this.ViewHolder.EnableRecurrenceSwitch.SetOnCheckedChangeListener(this);
            this.ViewHolder.RecurrenceStartDateRow = _view.FindViewById<TableRow>(Resource.Id.recurrenceStartDateRow);
            this.ViewHolder.RecurrenceStartDateTextView = _view.FindViewById<TextView>(Resource.Id.recurrenceStartDateTextView);
            this.ViewHolder.PickRecurrenceStartDateImageView = _view.FindViewById<ImageView>(Resource.Id.pickRecurrenceStartDateImageView);
            this.ViewHolder.RecurrenceStartDateTextView.SetOnClickListener(this);
            this.ViewHolder.PickRecurrenceStartDateImageView.SetOnClickListener(this);
            this.ViewHolder.RecurrencePatternRow = _view.FindViewById<TableRow>(Resource.Id.recurrencePatternRow);
            this.ViewHolder.RecurrencePatternTextView = _view.FindViewById<TextView>(Resource.Id.recurrencePatternTextView);
            this.ViewHolder.PickRecurrencePatternImageView = _view.FindViewById<ImageView>(Resource.Id.pickRecurrencePatternImageView);
            this.ViewHolder.RecurrencePatternTextView.SetOnClickListener(this);
            this.ViewHolder.PickRecurrencePatternImageView.SetOnClickListener(this);

            this.ViewHolder.DetailsEditText = _view.FindViewById<EditText>(Resource.Id.optionalFormNotesEditText);

            this.ViewHolder.EnableAlarmSwitch = _view.FindViewById<Switch>(Resource.Id.switch4Alarm);
            this.ViewHolder.EnableAlarmSwitch.SetOnCheckedChangeListener(this);
            this.ViewHolder.AlarmDateRow = _view.FindViewById<TableRow>(Resource.Id.alarmDateRow);
            this.ViewHolder.AlarmDateTextView = _view.FindViewById<TextView>(Resource.Id.alarmDateTextView);
            this.ViewHolder.AlarmDateImageView = _view.FindViewById<ImageView>(Resource.Id.alarmDateImageView);
            this.ViewHolder.AlarmDateRow.SetOnClickListener(this);
            this.ViewHolder.AlarmTimeRow = _view.FindViewById<TableRow>(Resource.Id.alarmTimeRow);
            this.ViewHolder.AlarmTimeTextView = _view.FindViewById<TextView>(Resource.Id.alarmTimeTextView);
            this.ViewHolder.AlarmTimeImageView = _view.FindViewById<ImageView>(Resource.Id.alarmTimeImageView);
            this.ViewHolder.AlarmTimeRow.SetOnClickListener(this);
        }

        private void TagsEditText_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            this._tagsEditTextIsFocused = e.HasFocus;
            // Rebuilding the menu lets OnCreateOptionsMenu show or hide the tag picker action for
            // the new focus state.
            this.Activity?.InvalidateOptionsMenu();
        }

        private void ProgressSeekBar_ProgressChanged(object sender, SeekBar.ProgressChangedEventArgs e)
        {
            // Copies every progress change into the view model, including changes set from code.
            this.ViewModel.Progress = e.Progress;
        }

        /// <summary>
        /// Handles both switches by view id. Values are written only when they differ from the view
        /// model, so a switch that repeats the stored value does nothing. Turning the alarm on
        /// after data is loaded opens the date picker and then the time picker. Turning it off, or
        /// toggling it during loading, only stores the state.
        /// </summary>
        public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
        {
            switch (buttonView.Id)
            {
                case Resource.Id.switch4Recurrence:
                    if (ViewModel.IsRecurrence != isChecked)
                    {
                        ViewModel.IsRecurrence = isChecked;
                    }
                    break;
                case Resource.Id.switch4Alarm:
                    if (ViewModel.IsAlarmEnabled != isChecked)
                    {
                        ViewModel.IsAlarmEnabled = isChecked;
                        Android.Util.Log.Debug(TAG, $"New alarm status: {isChecked}");

                        if (this._isDataInitialized
                            && isChecked)
                        {
                            this.PickAlarmDate(pickAlarmTimeAfterwards: true);
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Opens a date picker preset to the current alarm date. The chosen date keeps the alarm's
        /// hour and minute, so an alarm at 09:45 moved to another day stays at 09:45, with seconds
        /// dropped. When pickAlarmTimeAfterwards is set, the time picker opens from the date
        /// callback, so it starts from the updated value.
        /// </summary>
        private void PickAlarmDate(bool pickAlarmTimeAfterwards = false)
        {
            Android.Util.Log.Debug(TAG, "Pick up a new date");
            // The ticks are relabelled as local time, so the DateTimeOffset takes the device's
            // local offset.
            var time = new DateTime(ViewModel.AlarmDateTime.Ticks, DateTimeKind.Local);
            var offset = new DateTimeOffset(time);
            DatePickerFragment.NewInstance(dt =>
            {
                var date = dt.LocalDateTime.Date;
                var hour = this.ViewModel.AlarmDateTime.Hour;
                var minute = this.ViewModel.AlarmDateTime.Minute;
                ViewModel.AlarmDateTime = date.Date.AddHours(hour).AddMinutes(minute);

                if (pickAlarmTimeAfterwards)
                {
                    PickAlarmTime();
                }
            }, offset).Show(Activity.SupportFragmentManager, DatePickerFragment.TAG);
        }

        /// <summary>
        /// Opens a time picker preset to the alarm's hour and minute and replaces only the time of
        /// day. An alarm at 09:45 changed to 18:30 becomes 18:30 on the same date.
        /// </summary>
        private void PickAlarmTime()
        {
            var hour = ViewModel.AlarmDateTime.Hour;
            var minute = ViewModel.AlarmDateTime.Minute;
            TimePickerFragment.NewInstance(ts =>
            {
                ViewModel.AlarmDateTime = ViewModel.AlarmDateTime.Date.Add(ts);
            }, TimeSpan.FromHours(hour).Add(TimeSpan.FromMinutes(minute))).Show(Activity.SupportFragmentManager, TimePickerFragment.TAG);
        }

        /// <summary>
        /// Adds the tag picker action, always shown in the app bar, only while the tags box has
        /// focus; otherwise this fragment adds nothing.
        /// </summary>
        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            if (_tagsEditTextIsFocused)
            {
                var menuItemShowTagPicker = menu.Add(0, Resource.Id.menu_show_tagspicker, 0, Resource.String.edittask_menu_showtagspicker_desc);
                menuItemShowTagPicker.SetIcon(Resource.Drawable.editnote_16x16);
                menuItemShowTagPicker.SetShowAsAction(ShowAsAction.Always);
                base.OnCreateOptionsMenu(menu, inflater);
            }
        }

        /// <summary>
        /// Returns true for the tag picker action so the event is not passed on; other items go to
        /// the base handler.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            var id = item.ItemId;
            if (id == Resource.Id.menu_show_tagspicker)
            {
                this.ShowTagsPicker();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Ignored when the fragment is detached, because every picker is shown through the
        /// activity's fragment manager. Each picker's callback writes its result straight to the
        /// view model.
        /// </summary>
        public void OnClick(View v)
        {
            if (this.Activity == null) return;

            switch (v.Id)
            {
                case Resource.Id.recurrenceStartDateTextView:
                case Resource.Id.pickRecurrenceStartDateImageView:
                    DatePickerFragment.NewInstance(newDateTime =>
                    {
                        this.ViewModel.RecurrenceStartDate = newDateTime;
                    }, ViewModel.RecurrenceStartDate).Show(Activity?.SupportFragmentManager, DatePickerFragment.TAG);
                    break;
                case Resource.Id.recurrencePatternTextView:
                case Resource.Id.pickRecurrencePatternImageView:
                    // The picker returns a resource id, which is mapped back to the recurrence
                    // enum and stored as its int value.
                    RecurrencePickerFragment.NewInstance((RecurrencePattern)ViewModel.RecurrencePatternId, resId =>
                    {
                        this.ViewModel.RecurrencePatternId = (int)resId.ToRecurrencePatternEnum();
                    }).Show(Activity?.SupportFragmentManager, RecurrencePickerFragment.TAG);
                    break;
                case Resource.Id.pickTagsImageView:
                    this.ShowTagsPicker();
                    break;
                case Resource.Id.alarmDateRow:
                    // These rows open a single picker; only the alarm switch chains date and time.
                    this.PickAlarmDate();
                    break;
                case Resource.Id.alarmTimeRow:
                    this.PickAlarmTime();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Builds the picker list from every stored tag, with deleted tags excluded and duplicates
        /// removed ignoring case. All start unchecked, then the tags already typed in the box are
        /// checked. The dialog's OK result replaces the box's whole text.
        /// </summary>
        private void ShowTagsPicker()
        {
            Log.Info(TAG, "pick tags image clicked.");


            var allTags = this._tagService.Get(includeDeleted: false).Select(t => t.Tag)
                .Distinct(StringComparer.CurrentCultureIgnoreCase)
                .Select(t => new TagPickerItem
                {
                    TagName = t,
                    IsChecked = false
                })
                .ToList();



            var old = this.ViewHolder.TagsEditText.Text;
            // Typed tags are split on commas, with empty entries dropped, and matched ignoring
            // case. With stored Work and Home and the text "work,travel", Work is checked, Home
            // stays unchecked and travel is added as a new checked item with DisplayOrder 0.
            var oldTags = old.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var item in oldTags)
            {
                var existingTag = allTags.FirstOrDefault(i => i.TagName.Equals(item, StringComparison.CurrentCultureIgnoreCase));
                if (existingTag != null)
                {
                    existingTag.IsChecked = true;
                }
                else
                {
                    allTags.Add(new TagPickerItem()
                    {
                        TagName = item,
                        IsChecked = true,
                        DisplayOrder = 0
                    });
                }
            }


            var dialog = new TagsPickerDialogFragment();
            // Items are ordered by DisplayOrder, then by name.
            dialog.Add(allTags.OrderBy(i => i.DisplayOrder).ThenBy(i => i.TagName));

            dialog.OnOKClicked = result =>
            {
                this.ViewHolder.TagsEditText.Text = result;
            };
            dialog.Show(Activity.SupportFragmentManager, TagsPickerDialogFragment.TAG);

        }
    }
}
