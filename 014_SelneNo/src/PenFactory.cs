/*
 * Turns a PenStyle2 into a GDI+ Pen, copying the brush, style transform, width, caps, join, miter
 * limit, dash settings, alignment and compound array from the style. On POSIX platforms it also
 * uses the caller's transform: it scales the pen so a thin line is drawn at least one unit wide
 * and converts dash gaps into custom patterns.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Creates GDI+ pens from pen styles.
/// </summary>
internal static class PenFactory
{
    /// <summary>
    /// Creates the pen for the specified style.
    /// </summary>
    /// <param name="style">The pen style.</param>
    /// <param name="transform">The current transform, or null.</param>
    /// <returns>The pen.</returns>
    public static Pen CreatePen(PenStyle2 style, Matrix transform)
    {
        Pen pen = new Pen(BrushConverter3.CreateBrush(style.GetBrush()));
        if (style.GetTransform() != null)
            pen.Transform = MatrixConverter.ToMatrix(style.GetTransform());

        if (PlatformFlags2.IsPosixPlatform() && style.GetWidth() > 0f)
        {
            // widthX and widthY are the width after unit conversion and the caller's scale. Below
            // 1, the pen scale raises it to 1: if factor times scaleX is 1, a width of 0.5 gives
            // penScaleX 2.
            float factor = (float)UnitConverter2.PixelsToPoints(1d);
            float scaleX = transform == null ? 1f : transform.Elements[0];
            float scaleY = transform == null ? 1f : transform.Elements[3];
            float widthX = style.GetWidth() * factor * scaleX;
            float widthY = style.GetWidth() * factor * scaleY;
            float penScaleX = 1f;
            float penScaleY = 1f;
            if (widthX < 1f)
                penScaleX = 1f / (factor * scaleX) / style.GetWidth();
            if (widthY < 1f)
                penScaleY = 1f / (factor * scaleY) / style.GetWidth();
            // A zero scale is replaced by 1.
            penScaleX = penScaleX == 0f ? 1f : penScaleX;
            penScaleY = penScaleY == 0f ? 1f : penScaleY;
            // If GDI+ rejects the matrix, the error is ignored and the pen keeps the transform it
            // had before.
            try
            {
                pen.Transform = new Matrix(penScaleX, 0f, 0f, penScaleY, 0f, 0f);
            }
            catch (Exception)
            {
            }
        }

        pen.Width = style.GetWidth();
        pen.StartCap = style.GetStartCap();
        pen.EndCap = style.GetEndCap();
        pen.LineJoin = style.GetLineJoin();
        // The miter limit is capped, so 20000 becomes 10000.
        pen.MiterLimit = style.GetMiterLimit() > 10000f ? 10000f : style.GetMiterLimit();
        pen.DashOffset = style.GetDashOffset();
        pen.DashCap = style.GetDashCap();
        // The alignment value is cast directly, so the style's numbers must follow those of
        // PenAlignment.
        pen.Alignment = (PenAlignment)style.GetAlignment();
        pen.DashStyle = style.GetDashStyle();
        if (style.GetDashStyle() != DashStyle.Solid)
        {
            if (PlatformFlags2.IsPosixPlatform())
            {
                if (style.GetDashPattern() != null)
                {
                    // Here the pattern becomes a custom dash. Dashes at even indices are kept,
                    // while gaps at odd indices are multiplied by the point-to-pixel factor
                    // divided by the horizontal scale and then rounded to even. A gap of 3 with
                    // factor 1.5 gives 4.5, which rounds to 4.
                    float scale = transform == null ? 1f : transform.Elements[0];
                    float gapFactor = (float)UnitConverter2.PointsToPixels(1d) / scale;
                    pen.DashStyle = DashStyle.Custom;
                    float[] pattern = new float[style.GetDashPattern().Length];
                    for (int index = 0; index < style.GetDashPattern().Length; index++)
                    {
                        if (index % 2 > 0)
                        {
                            pattern[index] = (float)Math.Round((double)(style.GetDashPattern()[index] * gapFactor));
                            // A gap that rounds to zero keeps its unrounded converted value.
                            if (pattern[index] == 0f)
                                pattern[index] = style.GetDashPattern()[index] * gapFactor;
                        }
                        else
                            pattern[index] = style.GetDashPattern()[index];
                    }
                    try
                    {
                        // A pattern that GDI+ rejects is ignored, and the pen keeps no converted
                        // pattern.
                        pen.DashPattern = pattern;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            else if (style.GetDashStyle() == DashStyle.Custom)
            {
                // On other platforms the pattern is copied only for Custom, and predefined styles
                // use the GDI+ built-in dashes.
                try
                {
                    pen.DashPattern = style.GetDashPattern();
                }
                catch (Exception)
                {
                }
            }
        }

        // The compound array is skipped when it is empty or when the pen is inset.
        if (style.GetCompoundArray().Length != 0 && pen.Alignment != PenAlignment.Inset)
            pen.CompoundArray = style.GetCompoundArray();
        return pen;
    }
}
