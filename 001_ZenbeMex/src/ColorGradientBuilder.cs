/*
 * Builds a colour gradient between two colours as an array of stops. BuildGradientStops picks a
 * stop count from the red, green and blue differences, creates a builder, and asks Interpolate for
 * each evenly spaced position. The constructor scales both colours to the 0–1 range and prepares a
 * tone curve for each colour channel whose ends differ. Interpolate bends each changing channel
 * along its curve, moves alpha linearly, and scales back to 0–255 with rounding.
 */
using System;
using System.Drawing;

internal sealed class ColorGradientBuilder
{
    private readonly ToneCurve[] curves;
    private readonly float[] startValues;
    private readonly float[] endValues;
    /// <summary>
    /// Scratch array shared by every Interpolate call on this instance; each call overwrites all
    /// four entries before reading them.
    /// </summary>
    private readonly float[] buffer = new float[4];

    internal ColorGradientBuilder(ColorValue2 d, ColorValue2 e)
    {
        startValues = new float[]
        {
            d.GetRed(), d.GetGreen(), d.GetBlue(),
            d.GetAlpha()
        };

        endValues = new float[]
        {
            e.GetRed(), e.GetGreen(), e.GetBlue(),
            e.GetAlpha()
        };

        // Scales in place by about 1/255, the inverse of Denormalize, so curve inputs and outputs
        // stay within 0–1.
        Normalize(startValues);
        Normalize(endValues);
        curves = new ToneCurve[3];
        for (int x = 0; x < 3; x++)
        {
            if (startValues[x] != endValues[x])
            {
                curves[x] = CreateCurve(startValues[x], endValues[x]);
            }
        }
    }

    internal static GradientStop3[] BuildGradientStops(ColorValue2 d, ColorValue2 e)
    {
        int x;
        int y = GetStopCount(d, e);
        GradientStop3[] @as;
        float by;
        ColorGradientBuilder @do = new ColorGradientBuilder(d, e);
        @as = new GradientStop3[y];
        for (x = 0; x < y; x++)
        {
            by = (float)x / (float)(y - 1);
            ColorValue2 em = @do.Interpolate(by);
            @as[x] = new GradientStop3(em, by);
        }

        return @as;
    }

    internal ColorValue2 Interpolate(float d)
    {
        int e;
        float x;
        if (d == 0f)
        {
            Array.Copy(startValues, buffer, 4);
        }
        else if (d == 1f)
        {
            Array.Copy(endValues, buffer, 4);
        }
        else
        {
            for (e = 0; e < 3; e++)
            {
                x = endValues[e] - startValues[e];
                // A rising channel follows curve(d), and a falling one uses 1 - curve(1 - d), the
                // same curve mirrored, because CreateCurve builds it from the lower value to the
                // higher. Equal ends skip the curve, which was never created for them. Example:
                // start 0, end 1 and d = 0.5 give 0 + 1 * curve(0.5).
                buffer[e] = x == 0f ?
                    startValues[e] :
                    startValues[e] + x * (x > 0f ?
                        (float)curves[e].Evaluate(d) :
                        (float)(1d - curves[e].Evaluate(1f - d)));
            }

            buffer[3] = (endValues[3] - startValues[3]) * d + startValues[3];
        }

        Denormalize(buffer);
        int y = (int)Math.Round(buffer[0]);
        int @as = (int)Math.Round(buffer[1]);
        int by = (int)Math.Round(buffer[2]);
        return ColorValue2.FromArgb((int)Math.Round(buffer[3]), y, @as, by);
    }

    private static ToneCurve CreateCurve(float d, float e)
    {
        // Swapping makes d the lower value, so both directions of a channel share one curve shape.
        if (d > e)
        {
            float @is = d;
            d = e;
            e = @is;
        }

        float x = d / e;
        float y;
        float @as;
        float by;
        float @do;
        // The x positions of the inner control points depend quadratically on the low/high ratio;
        // for a ratio of 0 they are 0.009539, 0.037588, 0.295768 and 0.68136.
        float em = (x * (-0.087334f * x + 0.144371f)) + 0.009539f;
        y = 0.033099297f;
        float id = (x * (-0.155967f * x + 0.283999f)) + 0.037588f;
        @as = 0.089267805f;
        float @if = (x * (-0.139058f * x + 0.299552f)) + 0.295768f;
        by = 0.4553661f;
        float @in = (x * (-0.051326f * x + 0.136957f)) + 0.68136f;
        // When both ends are below these limits, the first three inner y values rise in proportion
        // to how far the lower value lies under the first limit.
        if (d < 0.1254902f && e < 0.8784314f)
        {
            @do = (0.1254902f - d) * 0.2f;
            y += @do;
            @as += @do * 1.7f;
            by += @do * 0.9f;
        }

        return new ToneCurve(new[]
        {
            new PointF(0f, 0f), new PointF(em, y), new PointF(id, @as),
            new PointF(@if, by), new PointF(@in, 0.8909427f),
            new PointF(0.96157897f, 0.994985f), new PointF(1f, 1f)
        });
    }

    private static void Normalize(float[] d)
    {
        for (int e = 0; e < d.Length; e++)
        {
            d[e] *= 0.003921569f;
        }
    }

    private static void Denormalize(float[] d)
    {
        for (int e = 0; e < d.Length; e++)
        {
            d[e] *= 255f;
        }
    }

    private static int GetStopCount(ColorValue2 d, ColorValue2 e)
    {
        int x = Math.Abs(d.GetRed() - e.GetRed());
        int y = Math.Abs(d.GetGreen() - e.GetGreen());
        int @as = Math.Abs(d.GetBlue() - e.GetBlue());
        int by = MathUtil.Max(new[] { x, y, @as });
        // Four stops is the floor; if the combined difference is 255, the count is 255 / 8 = 31.
        return Math.Max(4, by / 8);
    }
}
