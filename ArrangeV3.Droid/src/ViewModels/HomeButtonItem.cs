/*
 * Holds the data for one home-screen button: an ID, an icon resource, a caption, a description and
 * a click handler supplied by the caller, in a Java.Lang.Object subclass.
 */
using System;
using Java.Lang;

namespace ArrangeV3.Droid.ViewModels
{
    using UtilitiesX;

    /// <summary>
    /// Delegate the onclick event to outside, each item should have its own OnClickHandler.
    /// </summary>
    class HomeButtonItem : Java.Lang.Object
    {
        public HomeButtonItem(long id, int iconResId, string caption, string description, Action<object, EventArgs> onClickHandler)
        {
            Id = id;
            IconResourceId = iconResId;
            // Caption is passed through Arguments.IsNotNullOrEmpty and takes its return value,
            // while Description and the handler are stored unchecked.
            Caption = Arguments.IsNotNullOrEmpty(caption, nameof(caption));
            Description = description;
            OnClickHandler = onClickHandler;
        }

        public long Id { get; set; }

        public int IconResourceId { get; set; }

        public string Caption { get; set; }

        public string Description { get; set; }

        public Action<object, EventArgs> OnClickHandler { get; set; }
    }
}
