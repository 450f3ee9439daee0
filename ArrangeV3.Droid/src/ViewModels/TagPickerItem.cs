/*
 * Plain row data for the tag picker; it is not a Java object, and DisplayOrder starts at 1.
 */
using Android.Views;
using Android.Widget;

namespace ArrangeV3.Droid.ViewModels
{
    using Object = Java.Lang.Object;

    public class TagPickerItem
    {
        public string TagName { get; set; }

        public bool IsChecked { get; set; }

        public int DisplayOrder { get; set; } = 1;
    }
}
