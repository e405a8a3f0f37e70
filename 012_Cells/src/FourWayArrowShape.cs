/*
 * Builds a nine-point polygon with an arrow head on one side and a shaft that turns a corner to
 * reach the opposite edge. Its size comes from up to three shape adjustment values, and its
 * orientation from Shape.rki. Each adjustment is read as a fraction of 21600 of the width or
 * height, and missing values fall back to fixed fractions. From these the method derives a shaft
 * width, a head position and a head height, then places the points for one of four orientations
 * and adds them to a GraphicsPath.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class FourWayArrowShape : ShapeBase2
{
    internal override GraphicsPath CreatePath(RectangleF rect)
    {
        float left = rect.X;
        float top = rect.Y;
        float width = rect.Width;
        float height = rect.Height;
        float adjust1 = 0f;
        float adjust2 = 0f;
        float adjust3 = 0f;

        // Three values set all three measures. Two values keep the default for adjust1 and fill
        // adjust2 and adjust3 in order. One value sets only adjust1. A value of 10800 gives half
        // the width.
        if (Shape.rkv.amgj.Count == 3)
        {
            adjust1 = width * (Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm()) / 21600f);
            adjust2 = width * Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[1]).aygm()) / 21600f;
            adjust3 = height * Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[2]).aygm()) / 21600f;
        }
        else if (Shape.rkv.amgj.Count == 2)
        {
            adjust1 = width * 0.41351852f;
            adjust2 = width * Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm()) / 21600f;
            adjust3 = height * Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[1]).aygm()) / 21600f;
        }
        else if (Shape.rkv.amgj.Count == 1)
        {
            adjust1 = width * (Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm()) / 21600f);
            adjust2 = width * 0.8565278f;
            adjust3 = height * 0.33185184f;
        }
        else
        {
            adjust1 = width * 0.41351852f;
            adjust2 = width * 0.8565278f;
            adjust3 = height * 0.33185184f;
        }

        // Worked with width 216 and the defaults: adjust1 ≈ 89.32 and adjust2 ≈ 185.01, so
        // shaftWidth ≈ 216 − 89.32 − 2 × 30.99 ≈ 64.70 and headCenter ≈ 30.99 + 32.35 ≈ 63.34.
        float shaftWidth = width - adjust1 - 2f * (width - adjust2);
        float headCenter = width - adjust2 + shaftWidth / 2f;
        float headHeight = adjust3;

        GraphicsPath path = new GraphicsPath();
        // This always equals width - adjust2, the gap between the outer edge and the shaft.
        float shaftOffset = headCenter - shaftWidth / 2f;
        PointF[] points = new PointF[9];

        // Cases 1 and 2 mirror each other top to bottom, and cases 3 and 4 mirror them left to
        // right. Any other value leaves every point at (0, 0).
        switch (Shape.rki)
        {
            // Places the head at the top with its tip at width - headCenter from the left; the
            // shaft runs down to the bottom and then along the bottom to the left edge.
            case 1:
                points[0] = new PointF(left + (width - 2f * headCenter), top + headHeight);
                points[1] = new PointF(left + (width - headCenter), top);
                points[2] = new PointF(left + width, top + headHeight);
                points[3] = new PointF(left + (width - shaftOffset), top + headHeight);
                points[4] = new PointF(left + (width - shaftOffset), top + height);
                points[5] = new PointF(left, top + height);
                points[6] = new PointF(left, top + (height - shaftWidth));
                points[7] = new PointF(left + (width - shaftWidth - shaftOffset), top + (height - shaftWidth));
                points[8] = new PointF(left + (width - shaftWidth - shaftOffset), top + headHeight);
                break;
            case 2:
                points[0] = new PointF(left + (width - 2f * headCenter), top + height - headHeight);
                points[1] = new PointF(left + (width - headCenter), top + height);
                points[2] = new PointF(left + width, top + height - headHeight);
                points[3] = new PointF(left + (width - shaftOffset), top + height - headHeight);
                points[4] = new PointF(left + (width - shaftOffset), top);
                points[5] = new PointF(left, top);
                points[6] = new PointF(left, top + shaftWidth);
                points[7] = new PointF(left + (width - shaftWidth - shaftOffset), top + shaftWidth);
                points[8] = new PointF(left + (width - shaftWidth - shaftOffset), top + height - headHeight);
                break;
            case 3:
                points[0] = new PointF(left + 2f * headCenter, top + height - headHeight);
                points[1] = new PointF(left + headCenter, top + height);
                points[2] = new PointF(left, top + height - headHeight);
                points[3] = new PointF(left + shaftOffset, top + height - headHeight);
                points[4] = new PointF(left + shaftOffset, top);
                points[5] = new PointF(left + width, top);
                points[6] = new PointF(left + width, top + shaftWidth);
                points[7] = new PointF(left + shaftWidth + shaftOffset, top + shaftWidth);
                points[8] = new PointF(left + shaftWidth + shaftOffset, top + height - headHeight);
                break;
            case 4:
                points[0] = new PointF(left + 2f * headCenter, top + headHeight);
                points[1] = new PointF(left + headCenter, top);
                points[2] = new PointF(left, top + headHeight);
                points[3] = new PointF(left + shaftOffset, top + headHeight);
                points[4] = new PointF(left + shaftOffset, top + height);
                points[5] = new PointF(left + width, top + height);
                points[6] = new PointF(left + width, top + height - shaftWidth);
                points[7] = new PointF(left + shaftWidth + shaftOffset, top + height - shaftWidth);
                points[8] = new PointF(left + shaftWidth + shaftOffset, top + headHeight);
                break;
        }

        // AddPolygon closes the figure, so the last point joins back to the first.
        path.AddPolygon(points);
        return path;
    }
}
