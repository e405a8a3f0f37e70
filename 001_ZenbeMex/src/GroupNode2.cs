/*
 * Lays out one row for a visitor: Accept announces the row, walks its cells with one CellLayout
 * each, then announces the end. Offsets are the row's position measured from a lazily cached
 * origin, and the background flag given at construction goes to every CellLayout and also decides
 * whether each cell receives the row's top offset.
 */
using System.Drawing;

internal sealed class GroupNode2 : LayoutNode3
{
    /// <summary>
    /// Initializes a new instance of the <see cref="GroupNode2"/> class.
    /// </summary>
    internal GroupNode2(LayoutEntity renderer)
        : base(renderer)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GroupNode2"/> class.
    /// </summary>
    internal GroupNode2(LayoutEntity renderer, bool displayBackground)
        : this(renderer)
    {
        this.displayBackground = displayBackground;
    }

    internal override void Accept(LayoutVisitor writer)
    {
        writer.abcb(this);

        if (HasContent(this.Element()))
        {
            tal enumerator = tal.eczh(this.Element());
            while (enumerator.aacm())
            {
                CellLayout renderer = new CellLayout(enumerator.eczg(), DisplaysBackground());
                if (DisplaysBackground())
                {
                    CompositeNode5 options = this.Element().GetParagraphStyle().acsk().bwxv().Parent();
                    this.Element().Parent();
                    // Every cell of a background-displaying row gets the row's TopOffset, which is
                    // read again on each pass of the loop.
                    renderer.SetOffset(TopOffset());
                }

                renderer.Accept(writer);
            }
        }

        writer.abcc(this);
    }

    /// <summary>
    /// A row with zero or negative height is still visited when ayx.aguf returns true for its table
    /// style.
    /// </summary>
    internal static bool HasContent(RowNode cell)
    {
        return cell.Height() > 0 || ayx.aguf(cell.GetTableStyle());
    }

    internal override float LeftOffset()
    {
        return UnitConverter4.doru(Element().X() - GetOrigin().X);
    }

    /// <summary>
    /// Unless apzb() holds, the offset is the row's Y minus the origin's Y plus its layout order;
    /// for Y 500, origin Y 200 and order 10, doru receives 310.
    /// </summary>
    internal override float TopOffset()
    {
        if (apzb())
            return base.TopOffset();

        return UnitConverter4.doru(Element().Y() - GetOrigin().Y + Element().GetLayoutOrder());
    }

    internal RowNode Element()
    {
        return (RowNode)apzm();
    }

    internal int GetIdentityHash()
    {
        return this.Element().GetTableStyle().GetHashCode();
    }

    private Point GetOrigin()
    {
        // int.MinValue in X marks the origin as not yet computed, so akyi runs once per node, or
        // again on every call if it returns that same X.
        if (origin.X == int.MinValue)
            origin = PageMargins.akyi(this.Element());

        return origin;
    }

    private bool DisplaysBackground()
    {
        return displayBackground;
    }

    private readonly bool displayBackground;

    private Point origin = new Point(int.MinValue, int.MinValue);
}
