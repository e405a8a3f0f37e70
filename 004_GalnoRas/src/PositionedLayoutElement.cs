/*
 * Holds a positioned text region: beyond the bounds, text and colours kept by RedactionRegion, it
 * stores a list of lines, an index, a font, an offset and a visibility flag, all set once in the
 * constructor and only read afterwards.
 */
using System.Collections.Generic;
using System.Drawing;

internal sealed class PositionedLayoutElement : RedactionRegion
{
    private readonly int index;
    private readonly IList<string> lines;
    private readonly SizedFont style;
    private readonly PointF offset;
    private readonly bool visible;

    public PositionedLayoutElement(RectangleF bounds, string text, IList<string> lines, int index, ArgbColor3 foreground, ArgbColor3 background, SizedFont style, PointF offset, bool visible)
        : base(bounds, text, foreground, background)
    {
        this.lines = lines;
        this.index = index;
        this.style = style;
        this.offset = offset;
        this.visible = visible;
    }

    /// <summary>
    /// Double dispatch: the Visit overload chosen is the one for PositionedLayoutElement, since
    /// that is the static type of this.
    /// </summary>
    public override void Accept(NodeVisitor visitor)
    {
        visitor.Visit(this);
    }

    public SizedFont GetStyle() => style;

    public IList<string> GetLines() => lines;
    
    public int GetIndex() => index;
    
    public PointF GetOffset() => offset;

    public bool GetVisible() => visible;
}
