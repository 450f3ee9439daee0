/*
 * Gives the edit pages one shared place to publish their bound views, which EditTaskActivity reads
 * when saving. SaveAndBack treats a non-null TitleEditText, ProgressSeekBar or
 * NoChecklistItemTextView as a sign that the matching page was shown, and saves only the parts
 * those pages cover. Because the single instance outlives each activity, a property keeps its view
 * after that activity closes unless something sets it back to null.
 */
using System;

using Android.Support.V7.Widget;
using Android.Widget;

namespace ArrangeV3.Droid
{
    /// <summary>
    /// Holds the edit pages' views, which are shared across the app through one lazily created
    /// instance. A null property means that page has not been bound.
    /// </summary>
    sealed class EditViewHolder
    {
        /// <summary>
        /// Passing true makes creation thread-safe, so only one instance is ever built.
        /// </summary>
        private static readonly Lazy<EditViewHolder> _instance = new Lazy<EditViewHolder>(() => new EditViewHolder(), true);

        /// <summary>
        /// Every call returns the same object, so all activities and pages read and write one set
        /// of properties.
        /// </summary>
        public static EditViewHolder GetInstance() => _instance.Value;

        /// <summary>
        /// The private constructor makes GetInstance the only way to reach the object.
        /// </summary>
        private EditViewHolder() { }

        /// <summary>
        /// When this is non-null, SaveAndBack updates tags, the alarm and recurrence.
        /// </summary>
        public AppCompatSeekBar ProgressSeekBar { get; set; }
        public Button AddChecklistItemButton { get; set; }
        public EditText CategoryEditText { get; set; }
        public EditText ChecklistEditText { get; set; }
        public EditText DetailsEditText { get; set; }
        public EditText TagsEditText { get; set; }
        /// <summary>
        /// When this is non-null, SaveAndBack checks whether the typed category name is new.
        /// </summary>
        public EditText TitleEditText { get; set; }
        public ImageView ChooseCategoryImageView { get; set; }
        public ImageView PickETAImageView { get; set; }
        public ImageView PickRecurrencePatternImageView { get; set; }
        public ImageView PickRecurrenceStartDateImageView { get; set; }
        public ImageView PickStatusImageView { get; set; }
        public ImageView StatusImageView { get; set; }
        public ImageView PickTagsImageView { get; set; }
        public ListView ChecklistListView { get; set; }
        public ListView HyperlinkListView { get; set; }
        public Switch EnableRecurrenceSwitch { get; set; }
        public Switch ImportantSwitch { get; set; }
        public Switch UrgentSwitch { get; set; }
        public TableRow RecurrencePatternRow { get; set; }
        public TableRow RecurrenceStartDateRow { get; set; }
        /// <summary>
        /// When this is non-null, SaveAndBack runs the full update that saves the checklist instead
        /// of the fast update.
        /// </summary>
        public TextView NoChecklistItemTextView { get; set; }
        public TextView NoHyperlinkTextView { get; set; }
        public TextView ProgressTextView { get; set; }
        public TextView RecurrencePatternTextView { get; set; }
        public TextView RecurrenceStartDateTextView { get; set; }
        public TextView SelectedDateTextView { get; set; }
        public TextView StatusTextView { get; set; }

        public Switch EnableAlarmSwitch { get; set; }

        public TableRow AlarmDateRow { get; set; }
        public TextView AlarmDateTextView { get; set; }
        public ImageView AlarmDateImageView { get; set; }

        public TableRow AlarmTimeRow { get; set; }
        public TextView AlarmTimeTextView { get; set; }
        public ImageView AlarmTimeImageView { get; set; }
    }
}
