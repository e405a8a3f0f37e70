/// <summary>
/// Pairs a border collection, whose four sides the getters read straight from it, with a layout
/// rectangle and a marked flag that callers set and read; the rectangle and flag stay as last set,
/// and the collection reference is fixed at construction.
/// </summary>
internal sealed class BorderBox
{
    private readonly ZenbeMex.BorderCollection borders;

    /// <summary>
    /// Stays empty until SetBounds is called.
    /// </summary>
    private System.Drawing.RectangleF bounds = System.Drawing.RectangleF.Empty;

    private bool marked;

    internal BorderBox(ZenbeMex.BorderCollection borderCollection)
    {
        borders = borderCollection;
    }

    internal ZenbeMex.Border GetLeftBorder()
    {
        return borders.Left;
    }

    internal ZenbeMex.Border GetRightBorder()
    {
        return borders.Right;
    }

    internal ZenbeMex.Border GetTopBorder()
    {
        return borders.Top;
    }

    internal ZenbeMex.Border GetBottomBorder()
    {
        return borders.Bottom;
    }

    internal System.Drawing.RectangleF GetBounds()
    {
        return bounds;
    }

    internal void SetBounds(System.Drawing.RectangleF value)
    {
        bounds = value;
    }

    internal bool IsMarked()
    {
        return marked;
    }

    internal void SetMarked(bool value)
    {
        marked = value;
    }

    /// <summary>
    /// Forwards to the collection's e() and returns its result unchanged.
    /// </summary>
    internal bool QueryCollection()
    {
        return borders.e();
    }
}
