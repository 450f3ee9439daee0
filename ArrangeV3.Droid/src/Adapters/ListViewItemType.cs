namespace ArrangeV3.Droid.Adapters
{
    /// <summary>
    /// The kinds of rows in the lists that mix headers and items.
    /// </summary>
    public enum ListViewItemType
    {
        Item = 0,
        Header = 1
    }
}
