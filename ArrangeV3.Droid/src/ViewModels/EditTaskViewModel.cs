/*
 * Holds the edit-task screen's state and mirrors it into the UI. Most setters also write to
 * widgets reached through EditViewHolder.GetInstance(), so those widgets must be assigned before
 * the properties are set. Text typed by the user flows back only when SyncFromView copies the four
 * text fields into the properties. ToArrangeTask then builds a new entity from the original task,
 * overlaying the essential or optional fields depending on the flags passed in. The checklist tab
 * fills and reads Checklist, and Progress is kept as a multiple of ten.
 */
using Android.Widget;
using ArrangeV3.Droid.Services;
using ArrangeV3.Models.Entities;
using System;
using Arrange.Services.Interfaces;
using ArrangeV3.Droid.Services.Interfaces;

namespace ArrangeV3.Droid.ViewModels
{
    using System.Collections.Generic;

    internal class EditTaskViewModel
    {
        private readonly IStatusService _statusService;

        private readonly ICurrentContextHolder _contextHolder;

        /// <summary>
        /// A null argument is replaced by the service locator's instance.
        /// </summary>
        public EditTaskViewModel(IStatusService statusService, ICurrentContextHolder contextHolder)
        {
            _statusService = statusService ?? CommonServiceLocator.ServiceLocator.Current.GetInstance<IStatusService>();
            _contextHolder = contextHolder ?? CommonServiceLocator.ServiceLocator.Current.GetInstance<ICurrentContextHolder>();
        }

        /// <summary>
        /// Re-renders the due date, recurrence start and pattern, alarm date and time, and status
        /// from the current values; with no ETA it returns before touching any widget.
        /// AlarmDateTime's setter calls it on every change.
        /// </summary>
        public void NotifyViewModelChanged()
        {
            if (ETA == null)
                return;

            // Dates use the current culture's short date pattern, the same format the ETA and
            // RecurrenceStartDate setters use.
            EditViewHolder.GetInstance().SelectedDateTextView.Text = ETA.Value.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
            EditViewHolder.GetInstance().RecurrenceStartDateTextView.Text = RecurrenceStartDate.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);

            // The stored pattern ID is cast to RecurrencePattern and mapped to a string resource
            // for display.
            var resId = ((RecurrencePattern)RecurrencePatternId).ToResId();
            EditViewHolder.GetInstance().RecurrencePatternTextView.Text = _contextHolder.CurrentFragmentActivity.GetString(resId);

            EditViewHolder.GetInstance().AlarmDateTextView.Text = AlarmDateTime.ToShortDateString();
            EditViewHolder.GetInstance().AlarmTimeTextView.Text = AlarmDateTime.ToShortTimeString();

            var statusIconKeyName = _statusService.GetStatusIcon((int)Status);
            resId = _contextHolder.CurrentFragmentActivity.Resources.GetIdentifier(statusIconKeyName, "drawable",
                _contextHolder.CurrentFragmentActivity.PackageName);
            EditViewHolder.GetInstance().StatusImageView.SetImageResource(resId);
            EditViewHolder.GetInstance().StatusTextView.Text = _statusService.GetStatusById((int)Status).StatusName;
        }

        #region Backing Fields
        private string _title;

        private string _categoryName;

        private bool _isAlarmEnabled;

        private DateTime _alarmDateTime;

        private DateTimeOffset? _eta;

        private bool _isImportant;

        private bool _isUrgent;

        private string _tags;

        private bool _isRecurrence;

        private DateTimeOffset _recurrenceStartDate;

        private int _recurrencePatternId;

        private string _details;

        private TaskItemStatus _status;

        /// <summary>
        /// Starts at int.MinValue, so the first assignment, even 0, differs from it and updates the
        /// seek bar and label.
        /// </summary>
        private int _progress = int.MinValue;
        #endregion

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                // The widget is written only when its text differs, so when SyncFromView copies
                // the widget's own text back here, nothing is rewritten.
                if (!EditViewHolder.GetInstance().TitleEditText.Text.Equals(value))
                {
                    EditViewHolder.GetInstance().TitleEditText.Text = _title;
                }
            }
        }

        public string CategoryName
        {
            get { return _categoryName; }
            set
            {
                _categoryName = value;
                if (!EditViewHolder.GetInstance().CategoryEditText.Text.Equals(value))
                {
                    EditViewHolder.GetInstance().CategoryEditText.Text = value;
                }
            }
        }

        public bool IsAlarmEnabled
        {
            get { return _isAlarmEnabled; }
            set
            {
                var viewHolder = EditViewHolder.GetInstance();
                // Until the alarm switch is bound, or when the value is unchanged, the setter does
                // nothing at all, not even update the backing field.
                if (viewHolder?.EnableAlarmSwitch != null && _isAlarmEnabled != value)
                {
                    if (EditViewHolder.GetInstance().EnableAlarmSwitch != null && EditViewHolder.GetInstance().EnableAlarmSwitch.Checked != value)
                    {
                        EditViewHolder.GetInstance().EnableAlarmSwitch.Checked = value;
                    }

                    _isAlarmEnabled = value;

                    // The alarm date and time rows are shown only while the alarm is enabled.
                    var viewState = value ? global::Android.Views.ViewStates.Visible : global::Android.Views.ViewStates.Gone;
                    if (viewHolder.AlarmDateRow != null)
                    {
                        viewHolder.AlarmDateRow.Visibility = viewState;
                    }
                    if (viewHolder.AlarmTimeRow != null)
                    {
                        viewHolder.AlarmTimeRow.Visibility = viewState;
                    }
                }
            }
        }

        public DateTime AlarmDateTime
        {
            get
            {
                return _alarmDateTime;
            }

            set
            {
                // Assigning the same value skips the re-render.
                if (_alarmDateTime != value)
                {
                    _alarmDateTime = value;
                    NotifyViewModelChanged();
                }
            }
        }

        public DateTimeOffset? ETA
        {
            get
            {
                return _eta;
            }

            set
            {
                _eta = value;
                // Setting null clears the stored value but leaves the last date text on screen.
                if (value != null)
                {
                    EditViewHolder.GetInstance().SelectedDateTextView.Text = _eta.Value.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                }
            }
        }

        public bool IsImportant
        {
            get { return _isImportant; }
            set
            {
                _isImportant = value;
                EditViewHolder.GetInstance().ImportantSwitch.Checked = value;
            }
        }

        public bool IsUrgent
        {
            get { return _isUrgent; }
            set
            {
                _isUrgent = value;
                EditViewHolder.GetInstance().UrgentSwitch.Checked = value;
            }
        }

        public string Tags
        {
            get { return _tags; }
            set
            {
                _tags = value;
                EditViewHolder.GetInstance().TagsEditText.Text = value;
            }
        }

        public bool IsRecurrence
        {
            get
            {
                return _isRecurrence;
            }

            // The switch is set on every assignment; enabling recurrence shows both the pattern
            // row and the start date row, and disabling hides both.
            set
            {
                _isRecurrence = value;
                EditViewHolder.GetInstance().EnableRecurrenceSwitch.Checked = value;
                EditViewHolder.GetInstance().RecurrencePatternRow.Visibility = value
                    ? global::Android.Views.ViewStates.Visible
                    : global::Android.Views.ViewStates.Gone;
                EditViewHolder.GetInstance().RecurrenceStartDateRow.Visibility = value
                    ? global::Android.Views.ViewStates.Visible
                    : global::Android.Views.ViewStates.Gone;
            }
        }

        public DateTimeOffset RecurrenceStartDate
        {
            get
            {
                return _recurrenceStartDate;
            }

            set
            {
                _recurrenceStartDate = value;
                EditViewHolder.GetInstance().RecurrenceStartDateTextView.Text = value.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
            }
        }

        public int RecurrencePatternId
        {
            get
            {
                return _recurrencePatternId;
            }

            set
            {
                _recurrencePatternId = value;

                var resId = ((RecurrencePattern)value).ToResId();
                EditViewHolder.GetInstance().RecurrencePatternTextView.Text = _contextHolder.CurrentFragmentActivity.GetString(resId);
            }
        }

        public string Details
        {
            get { return _details; }
            set
            {
                _details = value;
                EditViewHolder.GetInstance().DetailsEditText.Text = value;
            }
        }

        public TaskItemStatus Status
        {
            get { return _status; }
            set
            {
                _status = value;
                // The status service gives a drawable name, resolved in the activity's package,
                // plus the display name shown beside the icon.
                var statusIconKeyName = _statusService.GetStatusIcon((int)value);
                var resId = _contextHolder.CurrentFragmentActivity.Resources.GetIdentifier(statusIconKeyName, "drawable",
                    _contextHolder.CurrentFragmentActivity.PackageName);
                EditViewHolder.GetInstance().StatusImageView.SetImageResource(resId);
                EditViewHolder.GetInstance().StatusTextView.Text = _statusService.GetStatusById((int)value).StatusName;
            }
        }

        public int Progress
        {
            get
            {
                return _progress;
            }

            // Rounds down to a multiple of ten before comparing: 57 becomes 50 and 100 stays 100.
            // Integer division truncates toward zero, so -15 becomes -10. Only a changed value
            // updates the seek bar and the percent label.
            set
            {
                // make sure the progress is processed to tenth.
                value = (value / 10) * 10;

                // set the backing field will inform us to processed the real progress value.
                if (_progress != value)
                {
                    // after set it will be processed value.
                    _progress = value;
                    EditViewHolder.GetInstance().ProgressSeekBar.Progress = value;
                    EditViewHolder.GetInstance().ProgressTextView.Text = $"{value}%";
                }
            }
        }

        /// <summary>
        /// EditChecklistFragment replaces this on a fresh load and reads it in its adapter callback
        /// to recompute Progress.
        /// </summary>
        public List<ChecklistItem> Checklist { get; set; }

        public List<ArrangeHyperlink> HyperlinkList { get; set; }

        /// <summary>
        /// Call this before ToArrangeTask so that typed text is included. Title and CategoryName
        /// skip rewriting identical text, while Tags and Details write it back to the same widgets.
        /// </summary>
        public void SyncFromView()
        {
            Title = EditViewHolder.GetInstance().TitleEditText.Text;
            CategoryName = EditViewHolder.GetInstance().CategoryEditText.Text;
            Tags = EditViewHolder.GetInstance().TagsEditText.Text;
            Details = EditViewHolder.GetInstance().DetailsEditText.Text;
        }

        /// <summary>
        /// Returns a new entity and leaves old untouched; every listed field is first copied from
        /// old, so with both flags off the result matches old in those fields.
        /// </summary>
        public ArrangeTask ToArrangeTask(ArrangeTask old, bool isEssentialOn, bool isOptionalOn, bool isChecklistOn)
        {
            var result = new ArrangeTask()
            {
                CreateAt = old.CreateAt,
                ID = old.ID,
                StartAt = old.StartAt,
                CategoryName = old.CategoryName,
                IsImportant = old.IsImportant,
                IsUrgent = old.IsUrgent,
                ETA = old.ETA,
                StatusId = old.StatusId,
                Title = old.Title,
                Details = old.Details,
                Progress = old.Progress,
                HealthKPI = old.HealthKPI,
                ConcentrateElapsed = old.ConcentrateElapsed
            };

            // ETA is stored as the offset's DateTime, which is its clock time without the offset.
            if (isEssentialOn)
            {
                result.CategoryName = CategoryName;
                result.IsImportant = IsImportant;
                result.IsUrgent = IsUrgent;
                result.ETA = ETA?.DateTime;
                result.StatusId = (int)Status;
                result.Title = Title;
            }

            if (isOptionalOn)
            {
                // tags is saved in TaskTag service instead of this one.
                // recurrence will be managed separately.
                result.Details = Details;
                result.Progress = Progress;
            }

            // EndAt is carried over only when old has one.
            if (old.EndAt != null && old.EndAt != null)
            {
                result.EndAt = old.EndAt;
            }

            return result;
        }
    }
}
