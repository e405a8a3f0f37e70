/// <summary>
/// Carries one record's title, caption, footer and note strings and its width and height through
/// plain get and set methods, with no checks on the values. Strings start as null and the sizes as
/// 0 until set. The ShapeAttributes store is created in the constructor, never reassigned, and
/// returned by GetStore.
/// </summary>
internal class RecordInfo
{
    string title;
    double width;
    double height;
    string caption;
    string footer;
    string note;
    readonly ShapeAttributes store;
    internal RecordInfo()
    {
        store = new ShapeAttributes();
    }
    internal string GetTitle()
    {
        return title;
    }
    internal void SetTitle(string value)
    {
        title = value;
    }
    internal double GetWidth()
    {
        return width;
    }
    internal void SetWidth(double value)
    {
        width = value;
    }
    internal double GetHeight()
    {
        return height;
    }
    internal void SetHeight(double value)
    {
        height = value;
    }
    internal string GetCaption()
    {
        return caption;
    }
    internal void SetCaption(string value)
    {
        caption = value;
    }
    internal string GetFooter()
    {
        return footer;
    }
    internal void SetFooter(string value)
    {
        footer = value;
    }
    internal string GetNote()
    {
        return note;
    }
    internal void SetNote(string value)
    {
        note = value;
    }
    internal ShapeAttributes GetStore()
    {
        return store;
    }
}
