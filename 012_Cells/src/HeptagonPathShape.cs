/*
 * Builds a closed seven-sided outline fitted to a rectangle. CreatePath takes the origin from
 * currentX and currentY and picks one of two mirrored vertex layouts from ShapeSettings.ShapeKind.
 * ApplyBounds trims the rectangle before the base adjustment. GetHeptagonPoints returns the
 * point-up layout from a bounds rectangle, starting at a different vertex.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class HeptagonPathShape : ShapeBase3
{
    internal override GraphicsPath CreatePath(RectangleF rectangleF)
    {
        GraphicsPath graphicsPath = new GraphicsPath();
        // Only the rectangle's Width and Height are used; its X and Y are ignored in favour of the
        // shape's current position.
        float x = currentX;
        float y = currentY;
        float width = rectangleF.Width;
        float height = rectangleF.Height;
        PointF[] array = new PointF[7];
        switch (ShapeSettings.ShapeKind)
        {
        // Point-up layout. For example, at origin with width 100 and height 50, the apex is (50,0)
        // and the flat bottom edge runs from (28,50) to (72,50).
        case 1:
        case 4:
            array[0] = new PointF(x + 0.5f * width, y);
            array[1] = new PointF(x + 0.9f * width, y + 0.2f * height);
            array[2] = new PointF(x + width, y + 0.64f * height);
            array[3] = new PointF(x + 0.72f * width, y + height);
            array[4] = new PointF(x + 0.28f * width, y + height);
            array[5] = new PointF(x, y + 0.64f * height);
            array[6] = new PointF(x + 0.1f * width, y + 0.2f * height);
            break;
        // Mirror of the point-up layout: 0.36 and 0.8 are 1 minus 0.64 and 0.2, giving a flat top
        // edge and a bottom point at (x + width/2, y + height).
        case 2:
        case 3:
            array[0] = new PointF(x + 0.28f * width, y);
            array[1] = new PointF(x + 0.72f * width, y);
            array[2] = new PointF(x + width, y + 0.36f * height);
            array[3] = new PointF(x + 0.9f * width, y + 0.8f * height);
            array[4] = new PointF(x + 0.5f * width, y + height);
            array[5] = new PointF(x + 0.1f * width, y + 0.8f * height);
            array[6] = new PointF(x, y + 0.36f * height);
            // Any other ShapeKind leaves all seven points at (0,0), so the path collapses to a
            // single point.
            break;
        }
        graphicsPath.AddLine(array[0], array[1]);
        graphicsPath.AddLine(array[1], array[2]);
        graphicsPath.AddLine(array[2], array[3]);
        graphicsPath.AddLine(array[3], array[4]);
        graphicsPath.AddLine(array[4], array[5]);
        graphicsPath.AddLine(array[5], array[6]);
        // The seventh segment joins the last vertex back to the first, and CloseFigure then ends
        // the figure.
        graphicsPath.AddLine(array[6], array[0]);
        graphicsPath.CloseFigure();
        return graphicsPath;
    }

    internal override RectangleF ApplyBounds(RectangleF bounds)
    {
        RectangleF result = bounds;
        // Inset is 10% of width and 20% of height per side. For example, 100 by 50 becomes X+10,
        // Y+10, 80 by 30.
        float num = result.Width * 0.1f;
        float num2 = result.Height * 0.2f;
        result.X += num;
        result.Y += num2;
        result.Width -= 2f * num;
        result.Height -= 2f * num2;
        return base.ApplyBounds(result);
    }

    internal static PointF[] GetHeptagonPoints(RectangleF bounds)
    {
        float x = bounds.X;
        float top = bounds.Y;
        float bottom = bounds.Y + bounds.Height;
        float centerX = x + bounds.Width / 2f;
        float width = bounds.Width;
        float height = bounds.Height;
        PointF[] array = new PointF[7];
        array[0] = new PointF(x + width * 0.9f, top + height * 0.2f);
        array[1] = new PointF(x + width, top + height * 0.64f);
        array[2] = new PointF(x + width * 0.72f, bottom);
        array[3] = new PointF(x + width * 0.28f, bottom);
        // Reusing the Y of the first two vertices keeps each left side level with its right
        // counterpart.
        array[4] = new PointF(x, array[1].Y);
        array[5] = new PointF(x + width * 0.1f, array[0].Y);
        array[6] = new PointF(centerX, top);
        return array;
    }
}
