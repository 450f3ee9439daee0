/*
 * Java-object row for the category list: a category's name, its task count and whether it is the
 * default.
 */
using Java.Lang;

namespace ArrangeV3.Droid.ViewModels
{
    using Object = Java.Lang.Object;

    public class ManageCategoryItem : Object
    {
        public string Name { get; set; }

        public int TaskCount { get; set; }

        public bool IsDefault { get; set; }
    }
}
