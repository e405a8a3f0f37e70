/*
 * Builds the outline of a bent arrow: an L-shaped shaft whose vertical leg ends in a triangular
 * head, placed inside a bounding rectangle. CreatePath sizes the shaft and head from the smaller
 * side of the bounds, scaled by adjustment values when at least three are present. It then lays
 * out nine polygon points for one of four orientations chosen by ShapeSettings.ShapeKind. As a
 * side effect it stores the rectangle of the horizontal leg in textBounds, which DrawContent later
 * uses as the text area. CreateOutlinePoints is a separate static helper that derives six points
 * from the bounds and an adjustment list.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class BentArrowShape : ShapeBase3
{
    /// <summary>
    /// Area handed to DrawText. It starts as the whole shape and is replaced by the horizontal leg
    /// each time CreatePath runs with a ShapeKind of 1 to 4.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private RectangleF textBounds;

    internal BentArrowShape(Canvas canvas, float left, float top, Shape2 shape) : base(canvas, left, top, shape)
    {
        // Until CreatePath runs, text is laid out over the full shape size, anchored at the given
        // left and top.
        float width = shape.GetBounds().Width;
        textBounds = new RectangleF(left, top, width, shape.GetBounds().Height);
    }

    internal override GraphicsPath CreatePath(RectangleF bounds)
    {
        PointF[] points;
        float left = bounds.X;
        float top = bounds.Y;
        float shaftWidth;
        float width = bounds.Width;
        float height = bounds.Height;
        shaftWidth = 0.0f;
        float headHeight, inset;
        float headWidth = 0.0f;
        headHeight = 0.0f;
        // Shaft width, head width and head height all scale from the shorter side, so a 200 x 100
        // box gives size 100 and, with the defaults, 25 for each.
        float size = Math.Min(width, height);

        if (ShapeSettings.GetAdjustments() != null)
        {
            // Stored adjustments are read as parts of 100000, so a value of 25000 becomes 0.25 of
            // size. With fewer than three values, the same 0.25 defaults as the null branch apply.
            if (ShapeSettings.GetAdjustments().Values.Count > 2)
            {
                shaftWidth = size * (Convert.ToSingle(ShapeSettings.GetAdjustments().Values[0]) / 100000.0f);
                headWidth = size * Convert.ToSingle(ShapeSettings.GetAdjustments().Values[1]) / 100000.0f;
                headHeight = size * Convert.ToSingle(ShapeSettings.GetAdjustments().Values[2]) / 100000.0f;
            }
            else
            {
                shaftWidth = size * 0.25f;
                headWidth = size * 0.25f;
                headHeight = size * 0.25f;
            }
        }
        else
        {
            shaftWidth = size * 0.25f;
            headWidth = size * 0.25f;
            headHeight = size * 0.25f;
        }

        GraphicsPath path = new GraphicsPath();
        // The inset centres the vertical leg under the head tip. For width 200 with head and shaft
        // at 25, the tip sits at x = 175 and the leg spans 162.5 to 187.5, because inset is 25 -
        // 12.5 = 12.5.
        inset = headWidth - shaftWidth / 2;

        // Points 0 to 2 are the head's base corner, tip and other base corner. Points 3 to 8 walk
        // around the shaft back to the head, so AddPolygon closes the outline from point 8 to
        // point 0.
        points = new PointF[9];

        // Case 1 puts the head at the top right pointing up, with the leg along the bottom. Case 2
        // points it down from the bottom right, with the leg along the top. Cases 3 and 4 mirror
        // these to the left side.
        switch (ShapeSettings.ShapeKind)
        {
            case 1:
                points[0] = new PointF(left + (width - 2 * headWidth), top + headHeight);
                points[1] = new PointF(left + (width - headWidth), top);
                points[2] = new PointF(left + width, top + headHeight);
                points[3] = new PointF(left + (width - inset), top + headHeight);
                points[4] = new PointF(left + (width - inset), top + height);
                points[5] = new PointF(left, top + height);
                points[6] = new PointF(left, top + (height - shaftWidth));
                points[7] = new PointF(left + (width - shaftWidth - inset), top + (height - shaftWidth));
                points[8] = new PointF(left + (width - shaftWidth - inset), top + headHeight);
                // Text area is the horizontal leg: from the left edge to the outer side of the
                // vertical leg, one shaft width tall. For the 200 x 100 example that is x 0 to
                // 187.5 and y 75 to 100.
                textBounds = new RectangleF(points[6].X, points[6].Y, points[3].X - points[6].X, points[5].Y - points[6].Y);
                break;
            case 2:
                points[0] = new PointF(left + (width - 2 * headWidth), top + height - headHeight);
                points[1] = new PointF(left + (width - headWidth), top + height);
                points[2] = new PointF(left + width, top + height - headHeight);
                points[3] = new PointF(left + (width - inset), top + height - headHeight);
                points[4] = new PointF(left + (width - inset), top);
                points[5] = new PointF(left, top);
                points[6] = new PointF(left, top + shaftWidth);
                points[7] = new PointF(left + (width - shaftWidth - inset), top + shaftWidth);
                points[8] = new PointF(left + (width - shaftWidth - inset), top + height - headHeight);
                textBounds = new RectangleF(points[5].X, points[5].Y, points[4].X - points[5].X, points[6].Y - points[5].Y);
                break;
            case 3:
                points[0] = new PointF(left + 2 * headWidth, top + height - headHeight);
                points[1] = new PointF(left + headWidth, top + height);
                points[2] = new PointF(left, top + height - headHeight);
                points[3] = new PointF(left + inset, top + height - headHeight);
                points[4] = new PointF(left + inset, top);
                points[5] = new PointF(left + width, top);
                points[6] = new PointF(left + width, top + shaftWidth);
                points[7] = new PointF(left + shaftWidth + inset, top + shaftWidth);
                points[8] = new PointF(left + shaftWidth + inset, top + height - headHeight);
                // Here the leg runs from the vertical leg's outer side to the right edge along the
                // top. The height points[6].Y - points[5].Y equals shaftWidth.
                textBounds = new RectangleF(points[4].X, points[4].Y, points[5].X - points[4].X, points[6].Y - points[5].Y);
                break;
            case 4:
                points[0] = new PointF(left + 2 * headWidth, top + headHeight);
                points[1] = new PointF(left + headWidth, top);
                points[2] = new PointF(left, top + headHeight);
                points[3] = new PointF(left + inset, top + headHeight);
                points[4] = new PointF(left + inset, top + height);
                points[5] = new PointF(left + width, top + height);
                points[6] = new PointF(left + width, top + height - shaftWidth);
                points[7] = new PointF(left + shaftWidth + inset, top + height - shaftWidth);
                points[8] = new PointF(left + shaftWidth + inset, top + headHeight);
                textBounds = new RectangleF(points[4].X, points[6].Y, points[5].X - points[4].X, points[5].Y - points[6].Y);
                break;
        }

        path.AddPolygon(points);
        return path;
    }

    /// <summary>
    /// Unlike CreatePath, adjustment numbers are used directly as fractions of size, not divided by
    /// 100000. For bounds 0,0,200,100 with defaults (25 each, offset 12.5) the points are (175,0),
    /// (150,25), (0,87.5), (93.75,100), (187.5,62.5) and (200,25).
    /// </summary>
    internal static PointF[] CreateOutlinePoints(RectangleF bounds, CopyableItem adjustments)
    {
        PointF[] points;
        float size, right, third, bottom, first, second;
        float left = bounds.X;
        float top = bounds.Y;
        right = bounds.X + bounds.Width;
        bottom = bounds.Y + bounds.Height;

        float width = bounds.Width;
        float height = bounds.Height;

        size = Math.Min(width, height);

        first = size * 0.25f;
        second = size * 0.25f;
        third = size * 0.25f;

        if (adjustments != null)
        {
            if (adjustments.GetOrCreateItems().Count > 2)
            {
                first = size * (float)adjustments.GetOrCreateItems()[0].GetNumber();
                second = size * (float)adjustments.GetOrCreateItems()[1].GetNumber();
                third = size * (float)adjustments.GetOrCreateItems()[2].GetNumber();
            }
        }

        float offset = second - first / 2;

        points = new PointF[6];
        points[0] = new PointF(right - first, top);
        points[1] = new PointF(right - 2 * second, top + third);
        points[2] = new PointF(left, bottom - third / 2);
        points[3] = new PointF(left + (width - offset) / 2, bottom);
        points[4] = new PointF(right - offset, bottom - (height - third) / 2);
        points[5] = new PointF(right, points[1].Y);
        return points;
    }

    /// <summary>
    /// Draws into whatever rectangle the last CreatePath call left in textBounds, so text follows
    /// the shaft only after a path has been built.
    /// </summary>
    internal override void DrawContent()
    {
        base.DrawText(textBounds);
    }
}
