/// <summary>
/// Draws a rectangle with one corner cut off along a diagonal, plus a small triangle on the inner
/// side of that cut. It uses the inherited current position, the bounds, fill and line from
/// ShapeSettings, and the shared GraphicsCanvas. Draw derives the cut length from the first
/// adjustment value, uses ShapeKind to pick the corner, and builds a five-point outline and a
/// three-point corner polygon. It then fills and strokes both polygons, draws the shape's content,
/// and finally restores the canvas state saved at the start.
/// </summary>
internal sealed class CornerCutShapePainter : ShapeBase3
{
    internal override void Draw()
    {
        float left = currentX;
        float top = currentY;
        System.Drawing.RectangleF bounds = ShapeSettings.GetBounds();
        float width = bounds.Width;
        bounds = ShapeSettings.GetBounds();
        float height = bounds.Height;
        float ratio = 0;
        if (ShapeSettings.GetAdjustments() != null)
        {
            if (ShapeSettings.GetAdjustments().Values.Count > 0)
            {
                // Adjustment values are scaled by 100000, so 25000 gives a ratio of 0.25. When
                // there are no adjustments, or the list is empty, the ratio falls back to 0.17.
                ratio = System.Convert.ToSingle(ShapeSettings.GetAdjustments().Values[0]) / 100000;
            }
            else
            {
                ratio = 0.17f;
            }
        }
        else
        {
            ratio = 0.17f;
        }
        System.Drawing.RectangleF area = new System.Drawing.RectangleF(left, top, width, height);
        OutlinePen pen = BrushTransforms.CreatePen(ShapeSettings.GetLine());
        // The cut length scales with the shorter side so that it fits along both edges. For a 200
        // by 100 box with a ratio of 0.25, the cut is 25 units on each edge.
        float cut = ratio * (width > height ? height : width);
        // The state is restored only after the content is drawn, so anti-aliasing stays limited to
        // this shape and its content.
        System.Drawing.Drawing2D.GraphicsState state = GraphicsCanvas.Save();
        GraphicsCanvas.SetSmoothingMode(System.Drawing.Drawing2D.SmoothingMode.AntiAlias, true);
        System.Drawing.PointF[] outline = new System.Drawing.PointF[5];
        System.Drawing.PointF[] corner = new System.Drawing.PointF[3];
        int kind = ShapeSettings.ShapeKind;
        switch (kind)
        {
            // Kind 1 cuts the bottom-right corner. The outline runs clockwise from the top-left
            // and replaces that corner with two points, one cut units above it and one cut units
            // to its left.
            case 1:
                {
                    System.Drawing.PointF topLeft = new System.Drawing.PointF(left, top);
                    System.Drawing.PointF topRight = new System.Drawing.PointF(left + width, top);
                    System.Drawing.PointF cutStart = new System.Drawing.PointF(left + width, top + height - cut);
                    System.Drawing.PointF cutEnd = new System.Drawing.PointF(left + width - cut, top + height);
                    System.Drawing.PointF bottomLeft = new System.Drawing.PointF(left, top + height);
                    // The fold point lies on the diagonal 0.8 cut inward from the removed corner,
                    // past the cut line. With a cut of 25 it sits 20 units in from both edges,
                    // while the cut line's midpoint is 12.5 in, so the triangle lies inside the
                    // outline.
                    System.Drawing.PointF fold = new System.Drawing.PointF(left + width - 0.8f * cut, top + height - 0.8f * cut);
                    outline[0] = topLeft;
                    outline[1] = topRight;
                    outline[2] = cutStart;
                    outline[3] = cutEnd;
                    outline[4] = bottomLeft;
                    corner[0] = cutStart;
                    corner[1] = cutEnd;
                    corner[2] = fold;
                    break;
                }
            // Kind 2 cuts the top-right corner, with the fold point mirrored upward.
            case 2:
                {
                    System.Drawing.PointF topLeft = new System.Drawing.PointF(left, top);
                    System.Drawing.PointF cutStart = new System.Drawing.PointF(left + width - cut, top);
                    System.Drawing.PointF cutEnd = new System.Drawing.PointF(left + width, top + cut);
                    System.Drawing.PointF bottomRight = new System.Drawing.PointF(left + width, top + height);
                    System.Drawing.PointF bottomLeft = new System.Drawing.PointF(left, top + height);
                    System.Drawing.PointF fold = new System.Drawing.PointF(left + width - 0.8f * cut, top + 0.8f * cut);
                    outline[0] = topLeft;
                    outline[1] = cutStart;
                    outline[2] = cutEnd;
                    outline[3] = bottomRight;
                    outline[4] = bottomLeft;
                    corner[0] = cutStart;
                    corner[1] = cutEnd;
                    corner[2] = fold;
                    break;
                }
            // Kind 3 cuts the top-left corner, so the outline starts at the cut's top end instead
            // of the corner.
            case 3:
                {
                    System.Drawing.PointF cutEnd = new System.Drawing.PointF(left + cut, top);
                    System.Drawing.PointF topRight = new System.Drawing.PointF(left + width, top);
                    System.Drawing.PointF bottomRight = new System.Drawing.PointF(left + width, top + height);
                    System.Drawing.PointF bottomLeft = new System.Drawing.PointF(left, top + height);
                    System.Drawing.PointF cutStart = new System.Drawing.PointF(left, top + cut);
                    System.Drawing.PointF fold = new System.Drawing.PointF(left + 0.8f * cut, top + 0.8f * cut);
                    outline[0] = cutEnd;
                    outline[1] = topRight;
                    outline[2] = bottomRight;
                    outline[3] = bottomLeft;
                    outline[4] = cutStart;
                    corner[0] = cutEnd;
                    corner[1] = cutStart;
                    corner[2] = fold;
                    break;
                }
            // Kind 4 cuts the bottom-left corner, and the outline ends with the two cut points.
            case 4:
                {
                    System.Drawing.PointF topLeft = new System.Drawing.PointF(left, top);
                    System.Drawing.PointF topRight = new System.Drawing.PointF(left + width, top);
                    System.Drawing.PointF bottomRight = new System.Drawing.PointF(left + width, top + height);
                    System.Drawing.PointF cutStart = new System.Drawing.PointF(left + cut, top + height);
                    System.Drawing.PointF cutEnd = new System.Drawing.PointF(left, top + height - cut);
                    System.Drawing.PointF fold = new System.Drawing.PointF(left + 0.8f * cut, top + height - 0.8f * cut);
                    outline[0] = topLeft;
                    outline[1] = topRight;
                    outline[2] = bottomRight;
                    outline[3] = cutStart;
                    outline[4] = cutEnd;
                    corner[0] = cutStart;
                    corner[1] = cutEnd;
                    corner[2] = fold;
                    break;
                }
        }
        if (!ShapeSettings.GetFill().IsEmpty())
        {
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            // The brush is built over the whole bounding rectangle rather than the cut outline, so
            // a path-based fill keeps the extent of an uncut box. The same brush fills both
            // polygons.
            path.AddRectangle(area);
            System.Drawing.Brush brush = BrushTransforms.CreateDefaultPathBrush(ShapeSettings.GetFill(), path);
            GraphicsCanvas.FillPolygon(brush, outline);
            GraphicsCanvas.FillPolygon(brush, corner);
            // The brush and path are created fresh on every Draw, so both are disposed as soon as
            // filling is done.
            brush.Dispose();
            path.Dispose();
        }
        // Stroking comes after filling so the edges sit on top of the fill. A hidden line skips
        // only the stroke, and the content is still drawn.
        if (!ShapeSettings.GetLine().IsHidden())
        {
            GraphicsCanvas.DrawPolygon(pen, outline);
            GraphicsCanvas.DrawPolygon(pen, corner);
        }
        base.DrawContent();
        GraphicsCanvas.Restore(state);
    }
}
