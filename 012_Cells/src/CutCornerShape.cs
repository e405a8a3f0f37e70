/// <summary>
/// Draws a four-sided shape in which one corner is moved along the height of the bounds, picked by
/// ShapeSettings.ShapeKind 1 to 4. For kinds 1 and 4 the top edge slopes, and for kinds 2 and 3 the
/// bottom edge slopes. Text goes through GetTextBounds before the base draws it, which keeps it out
/// of the sloping band.
/// </summary>
internal sealed class CutCornerShape : ShapeBase3 {
    internal override System.Drawing.Drawing2D.GraphicsPath CreatePath(System.Drawing.RectangleF bounds)
    {
        System.Drawing.PointF[] points;
        float left = bounds.X;
        float top = bounds.Y;
        float width = bounds.Width;
        float height = bounds.Height;

        var corners = new System.Drawing.PointF[4];

        switch (ShapeSettings.ShapeKind)
        {
            case 1:
                // Kind 1 starts the left side 20% down. With bounds (0,0,100,50) the first point
                // is (0,10), so the top edge rises toward the right.
                corners[0] = new System.Drawing.PointF(left, top + 0.2f * height);
                corners[1] = new System.Drawing.PointF(left + width, top);
                corners[2] = new System.Drawing.PointF(left + width, top + height);
                corners[3] = new System.Drawing.PointF(left, top + height);
                break;

            case 2:
                corners[0] = new System.Drawing.PointF(left, top);
                corners[1] = new System.Drawing.PointF(left + width, top);
                corners[2] = new System.Drawing.PointF(left + width, top + height);
                // Kind 2 lifts the bottom-left corner to 80% of the height, so the bottom edge
                // slopes down to the right.
                corners[3] = new System.Drawing.PointF(left, top + 0.8f * height);
                break;

            case 3:
                corners[0] = new System.Drawing.PointF(left, top);
                corners[1] = new System.Drawing.PointF(left + width, top);
                // Kind 3 lifts the bottom-right corner instead.
                corners[2] = new System.Drawing.PointF(left + width, top + 0.8f * height);
                corners[3] = new System.Drawing.PointF(left, top + height);
                break;

            case 4:
                corners[0] = new System.Drawing.PointF(left, top);
                // Kind 4 drops the top-right corner by 20% of the height.
                corners[1] = new System.Drawing.PointF(left + width, top + 0.2f * bounds.Height);
                corners[2] = new System.Drawing.PointF(left + width, top + height);
                corners[3] = new System.Drawing.PointF(left, top + height);
                break;
        }

        points = corners;

        var path = new System.Drawing.Drawing2D.GraphicsPath();
        // AddPolygon closes the figure back to the first point, so no closing segment is added by
        // hand.
        path.AddPolygon(points);
        return path;
    }

    internal override void DrawText(System.Drawing.RectangleF bounds)
    {
        bounds = GetTextBounds(bounds);
        base.DrawText(bounds);
    }

    private System.Drawing.RectangleF GetTextBounds(System.Drawing.RectangleF bounds)
    {
        float left = bounds.X;
        float top = bounds.Y;

        switch (ShapeSettings.ShapeKind)
        {
            // Kinds 1 and 4 slope the top edge, so text starts below the 20% band; kinds 2 and 3
            // keep the original top.
            case 1:
            case 4:
                left = bounds.X;
                top = bounds.Y + 0.2f * bounds.Height;
                break;
        }

        // The height is cut to 80% for every kind. With height 50 the text box is 40 tall,
        // starting at top 10 for kinds 1 and 4 and at top 0 otherwise.
        return new System.Drawing.RectangleF(left, top, bounds.Width, bounds.Height * 0.8f);
    }
}
