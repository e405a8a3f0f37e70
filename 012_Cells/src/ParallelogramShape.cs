/// <summary>
/// Draws a parallelogram whose two slanted sides each shift by 20% of the bounding width, and lays
/// content out only in the band between those slants. GetShapePath picks one of two lean directions
/// from RenderContext.rki. It places every vertex relative to birj and birk rather than rect.X and
/// rect.Y. Layout narrows the rectangle through GetInnerBounds before passing it to the base
/// layout.
/// </summary>
internal sealed class ParallelogramShape : ShapeBase2
{
    /// <summary>
    /// 梯形比例。
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static float TRAPEZOID_RATIO = 0.2f;

    /// <summary>
    /// 返回 <seealso cref="System.Drawing.Drawing2D.GraphicsPath"/>。
    /// </summary>
    /// <param name="rect">边框。</param>
    internal override System.Drawing.Drawing2D.GraphicsPath GetShapePath(System.Drawing.RectangleF rect)
    {
        System.Drawing.PointF[] points = new System.Drawing.PointF[4];
        // For example, a width of 100 gives a horizontal inset of 20.
        float trapezoid = TRAPEZOID_RATIO * rect.Width;
        switch (RenderContext.rki)
        {
            case lra.NorthChina:
            case lra.NorthEast:
                // With width 100, height 50 and birj = birk = 0, the points are (20,0), (100,0),
                // (80,50), (0,50). The top edge is pushed right and the bottom edge ends short of
                // the right side.
                points[0] = new System.Drawing.PointF(trapezoid + birj, birk);
                points[1] = new System.Drawing.PointF(rect.Width + birj, birk);
                points[2] = new System.Drawing.PointF(rect.Width - trapezoid + birj, rect.Height + birk);
                points[3] = new System.Drawing.PointF(birj, rect.Height + birk);
                break;

            case lra.EastChina:
            case lra.NorthWest:
                // With the same numbers, the points are (0,0), (80,0), (100,50), (20,50), so the
                // slant leans the other way.
                points[0] = new System.Drawing.PointF(birj, birk);
                points[1] = new System.Drawing.PointF(rect.Width - trapezoid + birj, birk);
                points[2] = new System.Drawing.PointF(rect.Width + birj, rect.Height + birk);
                points[3] = new System.Drawing.PointF(trapezoid + birj, rect.Height + birk);
                break;
        }

        System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
        path.AddPolygon(points);
        return path;
    }

    /// <summary>
    /// 布局。
    /// </summary>
    /// <param name="rect">边框。</param>
    internal override void Layout(System.Drawing.RectangleF rect)
    {
        rect = GetInnerBounds(rect);
        base.Layout(rect);
    }

    /// <summary>
    /// 处理边框使其沿着水平方向进行偏移。
    /// </summary>
    /// <param name="rect">边框。</param>
    private System.Drawing.RectangleF GetInnerBounds(System.Drawing.RectangleF rect)
    {
        // 边框必须沿着梯形的短边方向进行偏移。

        float trapezoid = TRAPEZOID_RATIO * rect.Width;

        // Both sides lose the inset. For example, X = 10 and width 100 give X = 30 and width 60.
        float x = rect.X + trapezoid;
        float y = rect.Y;
        return new System.Drawing.RectangleF(x, y, rect.Width - 2 * trapezoid, rect.Height);
    }
}
