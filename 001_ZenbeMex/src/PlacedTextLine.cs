/// <summary>
/// A placed text node that passes its bounds, text and colours to BookmarkNode. It also keeps a
/// list of lines, an index, a font format, an origin point and a highlight flag, each returned by a
/// getter method. Accept calls the visitor's VisitPlacedTextLine, so visitors handle this node type
/// through their own method.
/// </summary>
internal sealed class PlacedTextLine : BookmarkNode
{
    private readonly int index;
    private readonly System.Collections.Generic.IList<string> lines;
    private readonly FontBase format;
    private readonly System.Drawing.PointF origin;
    private readonly bool isHighlighted;

    public PlacedTextLine(System.Drawing.RectangleF bounds, string text, System.Collections.Generic.IList<string> lines, int index, ColorValue2 foreColor, ColorValue2 backColor, FontBase format, System.Drawing.PointF origin, bool isHighlighted) : base(bounds, text, foreColor, backColor)
    {
        this.lines = lines;
        this.index = index;
        this.format = format;
        this.origin = origin;
        this.isHighlighted = isHighlighted;
    }

    public override void Accept(INodeVisitor2 visitor)
    {
        visitor.VisitPlacedTextLine(this);
    }

    public FontBase Format()
    {
        return format;
    }

    public System.Collections.Generic.IList<string> Lines()
    {
        return lines;
    }

    public int Index()
    {
        return index;
    }

    public System.Drawing.PointF Origin()
    {
        return origin;
    }

    public bool IsHighlighted()
    {
        return isHighlighted;
    }
}
