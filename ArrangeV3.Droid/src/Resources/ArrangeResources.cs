namespace ArrangeV3.Droid.Resources
{
    /// <summary>
    /// Texts of the dialog titles and buttons, in the resx naming style.
    /// </summary>
    public static class ArrangeResources
    {
        public const string B_NewCategory = "New category";
        public const string B_Create = "Create";
        public const string B_Cancel = "Cancel";
        public const string B_AddChecklistItem = "Add checklist item";
        public const string B_Add = "Add";
    }
}
