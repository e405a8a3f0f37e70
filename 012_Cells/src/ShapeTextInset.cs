/*
 * Computes the text rectangle and anchor points for one shape kind. ApplyBounds reads an
 * adjustment from the first avsr entry divided by 100000, defaulting to 0.5. It shifts and shrinks
 * the bounds with it, then passes them to the base class. GetAnchorPoints returns four points:
 * top-left, left-middle, bottom-right, and a point on the middle line offset by a fraction of the
 * width.
 */
using System;

internal sealed class ShapeTextInset : ShapeBase3
{
    internal override System.Drawing.RectangleF ApplyBounds(System.Drawing.RectangleF bounds)
    {
        float ww = 0.5f;
        if (ShapeSettings.bfno() != null)
        {
            if ((ShapeSettings.bfno().avsr.Count > 0))
            {
                ww = (System.Convert.ToSingle(ShapeSettings.bfno().avsr[0])) / 100000;
            }
        }
        // This constant is about 0.1464. For a 100×100 box with ww 0.5, xOffset is 29.29 − 13 =
        // 16.29 and the width becomes 33.71. yOffset is 14.64 + 10.5 = 25.14 and the height
        // becomes 49.71.
        float offset = (0.5f - (float)System.Math.Sqrt(2.0) / 4.0f);
        float xOffset = bounds.Width * 2.0f * offset - (0.26f) * (1 - ww) * (bounds.Width);
        float yOffset = bounds.Height * offset + (0.21f) * (1 - ww) * (bounds.Height);
        bounds.X += xOffset;
        bounds.Y += yOffset;
        bounds.Width -= xOffset + (1 - ww) * (bounds.Width);
        bounds.Height -= (2.0f) * yOffset;
        return base.ApplyBounds(bounds);
    }

    internal static System.Drawing.PointF[] GetAnchorPoints(System.Drawing.RectangleF bounds, CopyableItem ctx)
    {
        float minX = bounds.X;
        float minY = bounds.Y;
        float maxX = bounds.X + bounds.Width;
        float maxY = bounds.Y + bounds.Height;
        float midY = bounds.Y + bounds.Height / 2.0f;
        float size = bounds.Width;
        float adj1 = size * 0.5f;
        if (ctx != null)
        {
            if ((ctx.GetOrCreateItems().Count > 0))
            {
                // The fourth point's offset is the width times the first item's argg(), or half
                // the width when there are no items.
                adj1 = (float)(size * ctx.GetOrCreateItems()[0].argg());
            }
        }
        return new System.Drawing.PointF[]{
	    new System.Drawing.PointF(minX, minY)
        ,
	    new System.Drawing.PointF(minX, midY)
        ,
	    new System.Drawing.PointF(maxX, maxY)
        ,
	    new System.Drawing.PointF(minX + adj1, midY)
        };
    }
}
