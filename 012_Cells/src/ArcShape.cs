/// <summary>
/// Builds outline paths for a round shape with one squared-off quadrant, and lays out its text in a
/// reduced rectangle. CreatePath picks one of four layouts from ShapeSettings.ShapeKind. Each
/// layout draws a 300-degree arc of the ellipse inscribed in the rectangle, then three straight
/// segments that run out to one corner of the rectangle, so the missing 60 degrees become a square
/// corner. Kind 1 squares the bottom-right corner, 2 the top-right, 3 the top-left and 4 the
/// bottom-left; any other value returns an empty path.
/// </summary>
internal sealed class ArcShape : ShapeBase3
{
    internal override global::System.Drawing.Drawing2D.GraphicsPath CreatePath(global::System.Drawing.RectangleF rect)
    {
        float x = rect.X;
        float y = rect.Y;
        float width = rect.Width;
        float height = rect.Height;
        global::System.Drawing.Drawing2D.GraphicsPath graphicsPath = new global::System.Drawing.Drawing2D.GraphicsPath();
        switch (ShapeSettings.ShapeKind)
        {
            case 1:
                {
                    // cornerX and cornerY form the point built from bunz(315.0); the last segment
                    // of this layout ends there.
                    double cornerX = x + width / 2f + width / 2f * global::System.Math.Cos(AngleMath2.bunz(315.0));
                    double cornerY = y + height / 2f - height / 2f * global::System.Math.Sin(AngleMath2.bunz(315.0));
                    // GDI+ measures angles clockwise from the positive x-axis, so the negative
                    // sweep runs the arc the other way round from 45 degrees.
                    graphicsPath.AddArc(x, y, width, height, 45f, -300f);
                    // GraphicsPath joins each added segment to the previous end point, so these
                    // three lines continue the arc. With rect (0,0,100,100) they run from (50,100)
                    // to (100,100), then up the right edge to cornerY, then across to cornerX.
                    graphicsPath.AddLine((float)x + width / 2f, (float)y + height, (float)x + width, (float)y + height);
                    graphicsPath.AddLine((float)x + width, (float)y + height, (float)x + width, (float)cornerY);
                    graphicsPath.AddLine((float)x + width, (float)cornerY, (float)cornerX, (float)cornerY);
                    break;
                }
            case 2:
                {
                    // Mirrors case 1 vertically: the arc starts at -45 degrees and the segments
                    // use the top edge, which squares the top-right corner.
                    graphicsPath.AddArc(x, y, width, height, -45f, 300f);
                    double cornerX = x + width / 2f + width / 2f * global::System.Math.Cos(AngleMath2.bunz(315.0));
                    double cornerY = y + height / 2f + height / 2f * global::System.Math.Sin(AngleMath2.bunz(315.0));
                    graphicsPath.AddLine((float)x + width / 2f, y, (float)x + width, y);
                    graphicsPath.AddLine((float)x + width, y, (float)x + width, (float)cornerY);
                    graphicsPath.AddLine((float)x + width, (float)cornerY, (float)cornerX, (float)cornerY);
                    break;
                }
            case 3:
                {
                    // The segments run from (cornerX, cornerY) to the left edge, up to (x, y), and
                    // along the top edge to its middle, which squares the top-left corner.
                    graphicsPath.AddArc(x, y, width, height, 270f, 300f);
                    double cornerX = x + width / 2f - width / 2f * global::System.Math.Cos(AngleMath2.bunz(315.0));
                    double cornerY = y + height / 2f + height / 2f * global::System.Math.Sin(AngleMath2.bunz(315.0));
                    graphicsPath.AddLine((float)cornerX, (float)cornerY, x, (float)cornerY);
                    graphicsPath.AddLine(x, (float)cornerY, x, y);
                    graphicsPath.AddLine(x, y, (float)x + width / 2f, y);
                    break;
                }
            case 4:
                {
                    // Same pattern as case 3, but along the bottom edge, which squares the
                    // bottom-left corner.
                    graphicsPath.AddArc(x, y, width, height, 90f, -300f);
                    double cornerX = x + width / 2f - width / 2f * global::System.Math.Cos(AngleMath2.bunz(315.0));
                    double cornerY = y + height / 2f - height / 2f * global::System.Math.Sin(AngleMath2.bunz(315.0));
                    graphicsPath.AddLine((float)cornerX, (float)cornerY, x, (float)cornerY);
                    graphicsPath.AddLine(x, (float)cornerY, x, (float)y + height);
                    graphicsPath.AddLine(x, (float)y + height, (float)x + width / 2f, (float)y + height);
                    break;
                }
        }
        return graphicsPath;
    }

    internal override void DrawText(global::System.Drawing.RectangleF rect)
    {
        // The base class draws the text into the rectangle returned by
        // ItemPainter2.ShrinkToEllipse, not into the full bounds.
        rect = ItemPainter2.ShrinkToEllipse(rect);
        base.DrawText(rect);
    }
}
