/*
 * Builds the outline of a block arrow standing on a full-width base as one eleven-point polygon,
 * and computes the four corners of a diamond. CreatePath takes its origin from currentX and
 * currentY and its size from ShapeSettings. It scales the arrow parts from the adjustment list or
 * from fixed defaults, then places the tip at the top or the bottom depending on ShapeKind.
 * CreateDiamondPoints is static and works only from the rectangle and adjustment object it is
 * given.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ArrowShapeGeometry : ShapeBase3
{
    internal override GraphicsPath CreatePath(RectangleF bounds)
    {
        PointF[] points;
        float left = this.currentX;
        float top = this.currentY;
        float width = this.ShapeSettings.bfmi().Width;
        float height = this.ShapeSettings.bfmi().Height;
        float shaftWidth;
        float headWidth;
        float headLength;
        float baseLength;
        // Shaft width, head width and head length scale with the smaller side, so a wide shape
        // keeps its proportions; the base band scales with the full height instead.
        float size = Math.Min(width, height);
        if (this.ShapeSettings.bfno() != null)
        {
            // Adjustment values are fractions times 100000, so 25000 gives a quarter of size; with
            // fewer than four values the defaults below are used.
            if (this.ShapeSettings.bfno().avsr.Count > 3)
            {
                shaftWidth = size * (Convert.ToSingle(this.ShapeSettings.bfno().avsr[0]) / 100000f);
                headWidth = size * Convert.ToSingle(this.ShapeSettings.bfno().avsr[1]) / 100000f;
                headLength = size * Convert.ToSingle(this.ShapeSettings.bfno().avsr[2]) / 100000f;
                baseLength = height * Convert.ToSingle(this.ShapeSettings.bfno().avsr[3]) / 100000f;
            }
            else
            {
                shaftWidth = size * 0.25f;
                headWidth = size * 0.25f;
                headLength = size * 0.25f;
                baseLength = height * 0.66019f;
            }
        }
        else
        {
            shaftWidth = size * 0.25f;
            headWidth = size * 0.25f;
            headLength = size * 0.25f;
            baseLength = height * 0.66019f;
        }
        float baseHeight = baseLength;
        float headBase = height - headLength;
        // Worked example with the defaults, width 100 and height 200: size is 100, headInset is 50
        // - 25 = 25, shaftInset is 50 - 12.5 = 37.5, headLength is 25 and baseHeight is about 132.
        float headInset = width / 2f - headWidth;
        float shaftInset = width / 2f - shaftWidth / 2f;
        points = new PointF[11];
        GraphicsPath path = new GraphicsPath();
        switch (this.ShapeSettings.ShapeKind)
        {
        // Kinds 1 and 4 put the tip at the top centre and the full-width base along the bottom
        // edge; the points run from the base's upper left corner, up around the head and back
        // down.
        case 1:
        case 4:
            points[0] = new PointF(left, top + height - baseHeight);
            points[1] = new PointF(left + shaftInset, top + height - baseHeight);
            points[2] = new PointF(left + shaftInset, top + headLength);
            points[3] = new PointF(left + headInset, top + headLength);
            points[4] = new PointF(left + width / 2f, top);
            points[5] = new PointF(left + width - headInset, top + headLength);
            points[6] = new PointF(left + width - shaftInset, top + headLength);
            points[7] = new PointF(left + width - shaftInset, top + height - baseHeight);
            points[8] = new PointF(left + width, top + height - baseHeight);
            points[9] = new PointF(left + width, top + height);
            points[10] = new PointF(left, top + height);
            break;
        // Kinds 2 and 3 mirror this: the base band lies along the top edge and the tip touches the
        // bottom centre at top plus height.
        case 2:
        case 3:
            points[0] = new PointF(left, top);
            points[1] = new PointF(left, top + baseHeight);
            points[2] = new PointF(left + shaftInset, top + baseHeight);
            points[3] = new PointF(left + shaftInset, top + headBase);
            points[4] = new PointF(left + headInset, top + headBase);
            points[5] = new PointF(left + width / 2f, top + height);
            points[6] = new PointF(left + width - headInset, top + headBase);
            points[7] = new PointF(left + width - shaftInset, top + headBase);
            points[8] = new PointF(left + width - shaftInset, top + baseHeight);
            points[9] = new PointF(left + width, top + baseHeight);
            points[10] = new PointF(left + width, top);
            break;
        }
        path.AddPolygon(points);
        return path;
    }

    internal static PointF[] CreateDiamondPoints(RectangleF bounds, CopyableItem adjustments)
    {
        PointF[] result = null;
        float left = bounds.X;
        float top = bounds.Y;
        float right = bounds.X + bounds.Width;
        float bottom = bounds.Y + bounds.Height;
        float centerX = left + bounds.Width / 2f;
        float height = bounds.Height;
        // This is the default distance of the side corners above the bottom, so for height 100
        // they sit 64.616 above it. The adjustment below is used as a plain fraction of height,
        // without the division by 100000 used in CreatePath.
        float offset = height * 0.64616f;
        if (adjustments != null)
        {
            // Reads index 3 only when the list holds at least four items.
            if (adjustments.GetOrCreateItems().Count > 3)
            {
                offset = height * (float)adjustments.GetOrCreateItems()[3].argg();
            }
        }
        result = new PointF[4];
        result[0] = new PointF(centerX, top);
        result[1] = new PointF(left, bottom - offset);
        result[2] = new PointF(centerX, bottom);
        // The right corner reuses the left corner's Y, so the diamond is symmetric left to right.
        result[3] = new PointF(right, result[1].Y);
        return result;
    }
}
