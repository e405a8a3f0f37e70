/*
 * Builds a System.Drawing Pen from a StrokeStyle, optionally taking an output Matrix into account.
 * On Windows it adds a pen transform that keeps thin strokes at least one device unit wide, and it
 * rescales dash gaps. It then copies caps, joins, dash and compound settings onto the pen.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal static class PenFactory
{
    /// <summary>
    ///     Converts Strokedata object to the Pen object
    /// </summary>
    /// <param name="data">The strokedata.</param>
    /// <param name="matrix">The transformation matrix.</param>
    /// <returns>The stroke pen.</returns>
    public static Pen CreatePen(StrokeStyle data, Matrix matrix)
    {
        Pen pen = new Pen(BrushConverter.CreateBrush(data.Brush()));

        if (EnvironmentUtil.GetPlatformKind() == PlatformKind2.Windows && data.Width() > 0)
        {
            // if possible - limit minimum DPI while rendering, so LineWidth cannot be near to 0.
            float dpiX = (float)UnitConverter2.aexe(1);
            // Only the diagonal scale terms of the matrix are used; a null matrix counts as scale
            // 1.
            float scaleX = matrix == null ? 1f : matrix.Elements[0];
            float scaleY = matrix == null ? 1f : matrix.Elements[3];

            float penSizeX = data.Width() * dpiX * scaleX;
            float penSizeY = data.Width() * dpiX * scaleY;
            float sx = 1;
            float sy = 1;
            if (penSizeX < 1)
            {
                // Chosen so that width times dpiX, scaleX and sx equals 1: width 0.25 with
                // dpiX·scaleX = 2 gives penSizeX 0.5 and sx = 1/2/0.25 = 2.
                sx = 1 / (dpiX * scaleX) / data.Width();
            }

            if (penSizeY < 1)
            {
                sy = 1 / (dpiX * scaleY) / data.Width();
            }

            sx = sx == 0 ? 1 : sx;
            sy = sy == 0 ? 1 : sy;
            // If assigning the transform throws, the error is swallowed and the pen keeps its
            // default transform.
            try
            {
                pen.Transform = new Matrix(sx, 0, 0, sy, 0, 0);
            }
            catch (System.Exception)
            {
            }
        }

        // This is the unscaled stroke width; the transform set above, not this value, enlarges
        // thin lines.
        pen.Width = data.Width();
        pen.StartCap = data.StartCap();
        pen.EndCap = data.EndCap();
        pen.LineJoin = data.LineJoin();
        pen.MiterLimit = data.MiterLimit() > 10000 ? 10000 : data.MiterLimit();
        pen.DashOffset = data.DashOffset();
        pen.DashCap = data.CapStyle();
        pen.Alignment = (PenAlignment)data.Alignment();
        pen.DashStyle = data.DashStyle();

        if (data.DashStyle() != DashStyle.Solid)
        {
            if (EnvironmentUtil.GetPlatformKind() == PlatformKind2.Windows)
            {
                if (data.DashPattern() != null)
                {
                    float scaleX = matrix == null ? 1 : matrix.Elements[0];
                    // Gaps are scaled by this factor, which divides by scaleX, so a larger
                    // horizontal scale yields shorter gaps in pattern units.
                    float dpiX = (float)UnitConverter2.aexc(1) / scaleX;
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                    float[] newDash = new float[data.DashPattern().Length];
                    for (int i = 0; i < data.DashPattern().Length; ++i)
                    {
                        // Odd indices are gaps and are scaled and rounded; even indices are dashes
                        // and are copied unchanged. For example, a gap of 2.4 with factor 1
                        // becomes 2.
                        if (i % 2 > 0)
                        {
                            newDash[i] = (float)System.Math.Round(data.DashPattern()[i] * dpiX);
                            // A gap that rounds to zero keeps its unrounded scaled value.
                            if (newDash[i] == 0f)
                            {
                                newDash[i] = data.DashPattern()[i] * dpiX;
                            }
                        }
                        else
                        {
                            newDash[i] = data.DashPattern()[i];
                        }
                    }

                    // GDI+ rejects zero or negative dash entries. The exception is swallowed and
                    // the scaled pattern is not applied.
                    try
                    {
                        pen.DashPattern = newDash;
                    }
                    catch (System.Exception)
                    { 
                    }
                }
            }
            else if (data.DashStyle() == DashStyle.Custom)
            {
                // Off Windows the pattern is copied unscaled, and only when the style is Custom.
                pen.DashPattern = data.DashPattern();
            }
        }

        // The compound array is applied only when the style has entries and the pen is not
        // Inset-aligned.
        if (data.CompoundPattern().Length > 0
            && pen.Alignment != PenAlignment.Inset)
        {
            pen.CompoundArray = data.CompoundPattern();
        }

        return pen;
    }
}
