/*
 * Builds the closed outline of a 17-point shape inside a rectangle. CreatePath turns up to three
 * adjust entries from RenderContext.rkv.amgj into x0, x1 and y2, each a fraction of the width or
 * height. Any value that is not supplied falls back to a fixed default fraction. The method then
 * derives the other distances from these three and uses RenderContext.rki to choose one of two
 * vertically mirrored point layouts. It returns a new GraphicsPath that holds one polygon.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Represents the star and banner AutoShape.
/// </summary>
internal sealed class AdjustedShapeRenderer : ShapeBase2
{
    /// <summary>
    /// Adjustment ids, read through aygn(). When fewer than three entries are present, they decide
    /// which of x0, x1 and y2 an entry feeds.
    /// </summary>
    private const int AdjustValueId = 327;
    private const int Adjust2ValueId = 328;
    private const int Adjust3ValueId = 329;

    internal override GraphicsPath CreatePath(RectangleF rectangle)
    {
        // Initialize the variables
        float x = rectangle.X;
        float y = rectangle.Y;
        float width = rectangle.Width;
        float height = rectangle.Height;
        float x0 = 0, x1 = 0, y0 = 0, y1 = 0, y2 = 0, A = 0, B = 0, wt = 0;

        // The entry count decides how adjust entries map to x0, x1 and y2. Each stored value
        // aygm() is scaled by value / 21600, so a value of 5400 on a width of 200 gives 200 * 0.25
        // = 50.
        switch (RenderContext.rkv.amgj.Count)
        {
            // With three entries the ids are not checked: position 0 feeds x0, position 1 feeds x1
            // and position 2 feeds y2.
            case 3:
                x0 = width * (Convert.ToSingle(((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygm()) / 21600);
                x1 = width * Convert.ToSingle(((ShapeAdjustment)RenderContext.rkv.amgj[1]).aygm()) / 21600;
                y2 = height * Convert.ToSingle(((ShapeAdjustment)RenderContext.rkv.amgj[2]).aygm()) / 21600;
                break;
            // With two entries, the id pair decides which two values are supplied, and the third
            // takes its default. A pair that matches none of the three branches leaves x0, x1 and
            // y2 at zero.
            case 2:
                if (((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygn() == AdjustValueId && ((ShapeAdjustment)RenderContext.rkv.amgj[1]).aygn() == Adjust2ValueId)
                {
                    x0 = width * (Convert.ToSingle(((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygm()) / 21600);
                    x1 = width * Convert.ToSingle(((ShapeAdjustment)RenderContext.rkv.amgj[1]).aygm()) / 21600;
                    y2 = height * 0.28800926f;
                }
                else if (((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygn() == AdjustValueId && ((ShapeAdjustment)RenderContext.rkv.amgj[1]).aygn() == Adjust3ValueId)
                {
                    x0 = width * (Convert.ToSingle(((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygm()) / 21600);
                    x1 = width * 0.40097222f;
                    y2 = height * Convert.ToSingle(((ShapeAdjustment)RenderContext.rkv.amgj[1]).aygm()) / 21600;
                }
                else if (((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygn() == Adjust2ValueId && ((ShapeAdjustment)RenderContext.rkv.amgj[1]).aygn() == Adjust3ValueId)
                {
                    x0 = width * 0.29833335f;
                    x1 = width * Convert.ToSingle(((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygm()) / 21600;
                    y2 = height * Convert.ToSingle(((ShapeAdjustment)RenderContext.rkv.amgj[1]).aygm()) / 21600;
                }
                break;
            // With one entry, id 327 feeds x0 and id 328 feeds x1. Any other id is taken as the y2
            // value.
            case 1:
                if (((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygn() == AdjustValueId)
                {
                    x0 = width * (Convert.ToSingle(((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygm()) / 21600);
                    x1 = width * 0.40097222f;
                    y2 = height * 0.28800926f;
                }
                else if (((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygn() == Adjust2ValueId)
                {
                    x0 = width * 0.29833335f;
                    x1 = width * Convert.ToSingle(((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygm()) / 21600;
                    y2 = height * 0.28800926f;
                }
                else
                {
                    x0 = width * 0.29833335f;
                    x1 = width * 0.40097222f;
                    y2 = height * Convert.ToSingle(((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygm()) / 21600;
                }
                break;
            // With no entries, or more than three, all three default fractions are used.
            default:
                x0 = width * 0.29833335f;
                x1 = width * 0.40097222f;
                y2 = height * 0.28800926f;
                break;
        }

        // Worked example with the defaults on a 100 by 100 rectangle: x0 = 29.83, x1 = 40.10 and
        // y2 = 28.80. That gives wt = 19.81, A = 28.80, y0 = 20.17, C = 21.20, B = 9.90 and y1 =
        // 18.90.
        wt = width - x1 * 2;
        A = y2;
        // B is first used as a scratch value for y0 and is then reassigned. y0 must therefore be
        // copied from it before B is overwritten with wt / 2.
        B = (width - x0 * 2) / 2;
        float C = width / 2 - A;
        y0 = B;
        B = wt / 2;
        y1 = A - wt / 2;
        // B now equals (width - 2 * x1) / 2, so inset works out to x1, which is 40.10 in the
        // example.
        float inset = width / 2 - B;

        // Define points for polygon
        PointF[] points = new PointF[17];

        // Values 1 and 4 put the peak point, points[1], at the middle of the top edge. Values 2
        // and 3 build the same outline flipped, with the peak on the bottom edge. For any other
        // value, all 17 points keep their default of (0, 0).
        switch (RenderContext.rki)
        {
            case 1:
            case 4:
                points[0] = new PointF(x + C, y + y0);
                points[1] = new PointF(x + width / 2, y);
                points[2] = new PointF(x + width - C, y + y0);
                points[3] = new PointF(x + width - inset, y + y0);
                points[4] = new PointF(x + width - inset, y + height - y1 - 2 * B);
                points[5] = new PointF(x + width - y0, y + height - y1 - 2 * B);
                points[6] = new PointF(x + width - y0, y + height - 2 * y1 - 2 * B);
                points[7] = new PointF(x + width, y + height - y1 - B);
                points[8] = new PointF(x + width - y0, y + height);
                points[9] = new PointF(x + width - y0, y + height - y1);
                points[10] = new PointF(x + y0, y + height - y1);
                points[11] = new PointF(x + y0, y + height);
                points[12] = new PointF(x, y + height - y1 - B);
                points[13] = new PointF(x + y0, y + height - 2 * y1 - 2 * B);
                points[14] = new PointF(x + y0, y + height - y1 - 2 * B);
                points[15] = new PointF(x + inset, y + height - y1 - 2 * B);
                points[16] = new PointF(x + inset, y + y0);
                break;

            case 2:
            case 3:
                points[0] = new PointF(x + C, y + height - y0);
                points[1] = new PointF(x + width / 2, y + height);
                points[2] = new PointF(x + width - C, y + height - y0);
                points[3] = new PointF(x + width - inset, y + height - y0);
                points[4] = new PointF(x + width - inset, y + y1 + wt);
                points[5] = new PointF(x + width - y0, y + y1 + wt);
                points[6] = new PointF(x + width - y0, y + 2 * A);
                points[7] = new PointF(x + width, y + A);
                points[8] = new PointF(x + width - y0, y);
                points[9] = new PointF(x + width - y0, y + y1);
                points[10] = new PointF(x + y0, y + y1);
                points[11] = new PointF(x + y0, y);
                points[12] = new PointF(x, y + A);
                points[13] = new PointF(x + y0, y + 2 * A);
                points[14] = new PointF(x + y0, y + 2 * A - y1);
                points[15] = new PointF(x + inset, y + 2 * A - y1);
                points[16] = new PointF(x + inset, y + height - y0);
                break;
        }
        // AddPolygon closes the figure, joining points[16] back to points[0].
        GraphicsPath path = new GraphicsPath();
        path.AddPolygon(points);
        return path;
    }
}
