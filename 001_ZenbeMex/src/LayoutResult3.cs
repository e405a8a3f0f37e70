/*
 * Holds layout output for one shape group: the host, content and line rectangles, and a Contour2
 * state. Both rectangles start empty, and the state stays null until SetState is called.
 * RectangleF is a struct, so the getters return copies, and changes to them need the matching
 * setter.
 */
using System.Drawing;

internal sealed class LayoutResult3
{
    private readonly ShapeGroup host;
    private System.Drawing.RectangleF contentBounds;
    private System.Drawing.RectangleF lineBounds;
    private Contour2 state;

    internal LayoutResult3(ShapeGroup host)
    {
        this.host = host;
        contentBounds = RectangleF.Empty;
        lineBounds = RectangleF.Empty;
    }

    internal ShapeGroup GetHost()
    {
        return host;
    }

    internal Contour2 GetState()
    {
        return state;
    }

    internal void SetState(Contour2 value)
    {
        state = value;
    }

    internal System.Drawing.RectangleF GetContentBounds()
    {
        return contentBounds;
    }

    internal void SetContentBounds(RectangleF value)
    {
        contentBounds = value;
    }

    internal System.Drawing.RectangleF GetLineBounds()
    {
        return lineBounds;
    }

    internal void SetLineBounds(RectangleF value)
    {
        lineBounds = value;
    }
}
