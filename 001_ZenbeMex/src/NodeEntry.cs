/// <summary>
/// Holds display settings for one node: five Identifier brushes, a text format, a width, a height
/// and a caption. Each has a getter and a setter that read or write its field directly. No setter
/// checks, converts or copies its value, and no field depends on another, so any order of calls
/// gives the same result. Until they are set, width and height read 0 and the caption reads null.
/// </summary>
internal sealed class NodeEntry
{
    private Identifier primaryBrush;
    private FlagSet01 textFormat;
    private Identifier secondaryBrush;
    private int width;
    private Identifier outlineBrush;
    private int height;
    private Identifier backgroundBrush;
    private Identifier borderBrush;
    private string caption;

    public NodeEntry()
    {
    }

    internal Identifier GetPrimaryBrush()
    {
        return primaryBrush;
    }

    internal void SetPrimaryBrush(Identifier value)
    {
        primaryBrush = value;
    }

    internal FlagSet01 GetTextFormat()
    {
        return textFormat;
    }

    internal void SetTextFormat(FlagSet01 value)
    {
        textFormat = value;
    }

    internal Identifier GetSecondaryBrush()
    {
        return secondaryBrush;
    }

    internal void SetSecondaryBrush(Identifier value)
    {
        secondaryBrush = value;
    }

    internal int GetWidth()
    {
        return width;
    }

    internal void SetWidth(int value)
    {
        width = value;
    }

    internal Identifier GetOutlineBrush()
    {
        return outlineBrush;
    }

    internal void SetOutlineBrush(Identifier value)
    {
        outlineBrush = value;
    }

    internal int GetHeight()
    {
        return height;
    }

    internal void SetHeight(int value)
    {
        height = value;
    }

    internal Identifier GetBackgroundBrush()
    {
        return backgroundBrush;
    }

    internal void SetBackgroundBrush(Identifier value)
    {
        backgroundBrush = value;
    }

    internal Identifier GetBorderBrush()
    {
        return borderBrush;
    }

    internal void SetBorderBrush(Identifier value)
    {
        borderBrush = value;
    }

    internal string GetCaption()
    {
        return caption;
    }

    internal void SetCaption(string value)
    {
        caption = value;
    }
}
