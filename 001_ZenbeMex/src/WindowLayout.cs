/*
 * Holds a width, height, title and caption set once through private setters in the constructor, so
 * they cannot change afterwards. The empty-string initializers are overwritten by the arguments,
 * so a null title or caption is kept as given.
 */
using System;

internal sealed class WindowLayout
{
    private Int32 width;
    private Int32 height;
    private String title =
    string.Empty;
    private String caption =
    string.Empty;

    internal WindowLayout(Int32 width, Int32 height, String title, String caption)
    {
        SetWidth(width);
        SetHeight(height);
        SetTitle(title);
        SetCaption(caption);
    }

    public Int32 Width()
    {
        return width;
    }

    private void SetWidth(Int32 value)
    {
        width = value;
    }

    public Int32 Height()
    {
        return height;
    }

    private void SetHeight(Int32 value)
    {
        height = value;
    }

    public String Title()
    {
        return title;
    }

    private void SetTitle(String value)
    {
        title = value;
    }

    public String Caption()
    {
        return caption;
    }

    private void SetCaption(String value)
    {
        caption = value;
    }
}
