/*
 * Draws a rectangle with one corner cut off diagonally and places text away from that cut. The cut
 * length is the shorter side times the first adjustment value divided by 100000, or 16% of the
 * shorter side when there is no adjustment. ShapeKind 1 to 4 picks the top-right, bottom-right,
 * bottom-left or top-left corner. CreatePath builds the five-point outline. DrawContent applies
 * the same size rule to the bfmi() rectangle to shrink the text area before calling DrawText.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class CornerShape2 : ShapeBase3
{
    internal override GraphicsPath CreatePath(RectangleF rect)
    {
        GraphicsPath graphicsPath = new GraphicsPath();
        float cornerSize = 0f;
        if (this.ShapeSettings.bfno() != null)
        {
            if (this.ShapeSettings.bfno().avsr.Count > 0)
            {
                // Example: a 200 by 100 rectangle with adjustment 25000 gives 100 * 25000 / 100000
                // = 25; without an adjustment it gives 100 * 0.16 = 16.
                cornerSize = Math.Min(rect.Width, rect.Height) *
                      Convert.ToSingle(this.ShapeSettings.bfno().avsr[0]) / 100000f;
            }
            else
            {
                cornerSize = Math.Min(rect.Width, rect.Height) * 0.16f;
            }
        }
        else
        {
            cornerSize = Math.Min(rect.Width, rect.Height) * 0.16f;
        }

        // A zero or negative cut falls back to the plain rectangle outline; this happens with a
        // zero or negative adjustment or an empty rectangle.
        if (cornerSize <= 0f)
        {
            graphicsPath.AddRectangle(rect);
            graphicsPath.CloseFigure();
            return graphicsPath;
        }

        // Points run clockwise on screen, and the cut corner is replaced by two points that each
        // sit cornerSize away from it along one of its two edges.
        PointF[] array = new PointF[5];

        switch (this.ShapeSettings.ShapeKind)
        {
            case 1:
                array[0] = new PointF(rect.X, rect.Y);
                array[1] = new PointF(rect.Right - cornerSize, rect.Y);
                array[2] = new PointF(rect.Right, cornerSize + rect.Y);
                array[3] = new PointF(rect.Right, rect.Bottom);
                array[4] = new PointF(rect.X, rect.Bottom);
                break;
            case 2:
                array[0] = new PointF(rect.X, rect.Y);
                array[1] = new PointF(rect.Right, rect.Y);
                array[2] = new PointF(rect.Right, rect.Bottom - cornerSize);
                array[3] = new PointF(rect.Right - cornerSize, rect.Bottom);
                array[4] = new PointF(rect.X, rect.Bottom);
                break;
            case 3:
                array[0] = new PointF(rect.X, rect.Y);
                array[1] = new PointF(rect.Right, rect.Y);
                array[2] = new PointF(rect.Right, rect.Bottom);
                array[3] = new PointF(cornerSize + rect.X, rect.Bottom);
                array[4] = new PointF(rect.X, rect.Bottom - cornerSize);
                break;
            case 4:
                array[0] = new PointF(cornerSize + rect.X, rect.Y);
                array[1] = new PointF(rect.Right, rect.Y);
                array[2] = new PointF(rect.Right, rect.Bottom);
                array[3] = new PointF(rect.X, rect.Bottom);
                array[4] = new PointF(rect.X, cornerSize + rect.Y);
                break;
        }

        graphicsPath.AddLine(array[0], array[1]);
        graphicsPath.AddLine(array[1], array[2]);
        graphicsPath.AddLine(array[2], array[3]);
        graphicsPath.AddLine(array[3], array[4]);
        graphicsPath.AddLine(array[4], array[0]);
        graphicsPath.CloseFigure();
        return graphicsPath;
    }

    internal override void DrawContent()
    {
        // The bounds come from bfmi(), not from the rectangle given to CreatePath, so the cut size
        // here is computed against that rectangle.
        RectangleF rectangleF = GetTextBounds(this.ShapeSettings.bfmi());
        this.DrawText(rectangleF);
    }

    private RectangleF GetTextBounds(RectangleF rect)
    {
        float cornerSize = 0f;
        if (this.ShapeSettings.bfno() != null)
        {
            if (this.ShapeSettings.bfno().avsr.Count > 0)
            {
                cornerSize = Math.Min(rect.Width, rect.Height) *
                      Convert.ToSingle(this.ShapeSettings.bfno().avsr[0]) / 100000f;
            }
            else
            {
                cornerSize = Math.Min(rect.Width, rect.Height) * 0.16f;
            }
        }
        else
        {
            cornerSize = Math.Min(rect.Width, rect.Height) * 0.16f;
        }

        if (cornerSize <= 0f)
        {
            return rect;
        }

        var rectangleF = new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
        // Text is inset by half the cut on the two edges that meet the cut corner; for example,
        // case 1 with a cut of 25 on (0, 0, 200, 100) gives (0, 12.5, 187.5, 87.5).
        float half = cornerSize / 2f;
        float left = 0f;
        float top = 0f;
        float right = 0f;
        float bottom = 0f;
        switch (this.ShapeSettings.ShapeKind)
        {
            case 1:
                top = half;
                right = half;
                break;
            case 2:
                right = half;
                bottom = half;
                break;
            case 3:
                left = half;
                bottom = half;
                break;
            case 4:
                left = half;
                top = half;
                break;
        }

        rectangleF.X += left;
        rectangleF.Width -= left;
        rectangleF.Width -= right;
        rectangleF.Y += top;
        rectangleF.Height -= top;
        rectangleF.Height -= bottom;
        return rectangleF;
    }

    /// <summary>
    /// Returns the four edge midpoints in the order right, bottom, left, top; for example, (10, 20,
    /// 100, 50) gives (110, 45), (60, 70), (10, 45), (60, 20).
    /// </summary>
    internal static PointF[] GetEdgeMidpoints(RectangleF rect)
    {
        float x = rect.X;
        float y = rect.Y;
        float right = rect.X + rect.Width;
        float bottom = rect.Y + rect.Height;
        float centerX = x + rect.Width / 2f;
        float centerY = y + rect.Height / 2f;
        var topMid = new PointF(centerX, y);
        var leftMid = new PointF(x, centerY);
        var bottomMid = new PointF(centerX, bottom);
        var rightMid = new PointF(right, centerY);
        return new PointF[]
        {
            rightMid,
            bottomMid,
            leftMid,
            topMid
        };
    }
}
