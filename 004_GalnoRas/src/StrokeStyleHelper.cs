/*
 * Translates the cap, join and dash settings of a Pen2 into integer style codes and scaled dash
 * arrays. Codes are 0 for flat, 1 for round and 2 for square caps or bevel joins, and the two
 * match methods check a cap against such a code. GetDashPattern picks a unit pattern from the dash
 * style and scales a copy of it by the pen width.
 */
using System;
using System.Drawing.Drawing2D;

internal static class StrokeStyleHelper
{
    private static readonly float[] SolidPattern = new float[0];
    private static readonly float[] DashPattern = new float[] { 3f, 1f };
    private static readonly float[] DotPattern = new float[] { 1f, 1f };
    private static readonly float[] DashDotPattern = new float[] { 3f, 1f, 1f, 1f };
    private static readonly float[] DashDotDotPattern = new float[] { 3f, 1f, 1f, 1f, 1f, 1f };

    /// <summary>
    /// The end cap wins over the start cap, a round dash cap only counts for non-solid pens, and
    /// anything else, such as triangle caps, gives 0.
    /// </summary>
    internal static int GetCapStyleCode(Pen2 pen)
    {
        LineCap cap = pen.EndCap();
        if (cap == LineCap.Square)
        {
            return 2;
        }

        if (cap == LineCap.Round)
        {
            return 1;
        }

        cap = pen.StartCap();
        if (cap == LineCap.Square)
        {
            return 2;
        }

        if (cap == LineCap.Round)
        {
            return 1;
        }

        if (pen.DashStyle() != DashStyle.Solid && pen.DashCap() == DashCap.Round)
        {
            return 1;
        }

        return 0;
    }

    internal static bool IsLineCapMatch(LineCap cap, int code)
    {
        switch (code)
        {
            case 0:
                return cap == LineCap.Flat;
            case 1:
                return cap == LineCap.Round;
            case 2:
                return cap == LineCap.Square;
            default:
                return false;
        }
    }

    internal static bool IsDashCapMatch(DashCap cap, int code)
    {
        // Dash caps have no square code, so code 2 never matches.
        if (code == 0)
        {
            return cap == DashCap.Flat;
        }

        if (code == 1)
        {
            return cap == DashCap.Round;
        }

        return false;
    }

    internal static int GetJoinStyleCode(Pen2 pen)
    {
        LineJoin join = pen.LineJoin();
        if (join == LineJoin.Bevel)
        {
            return 2;
        }

        if (join == LineJoin.Round)
        {
            return 1;
        }

        // Miter and any other join give 0.
        return 0;
    }

    internal static float[] GetDashPattern(Pen2 pen, bool adjustForCaps)
    {
        float[] pattern;
        switch (pen.DashStyle())
        {
            case DashStyle.Solid:
                pattern = SolidPattern;
                break;
            case DashStyle.Dash:
                pattern = DashPattern;
                break;
            case DashStyle.Dot:
                pattern = DotPattern;
                break;
            case DashStyle.DashDot:
                pattern = DashDotPattern;
                break;
            case DashStyle.DashDotDot:
                pattern = DashDotDotPattern;
                break;
            case DashStyle.Custom:
                pattern = pen.DashPattern();
                break;
            default:
                throw new InvalidOperationException("Unknown dash style.");
        }

        // Scaling works on a copy, so the shared static patterns and the pen's own custom pattern
        // are never changed.
        float[] result = new float[pattern.Length];
        pattern.CopyTo(result, 0);
        ScalePattern(pen, result, adjustForCaps);
        return result;
    }

    private static void ScalePattern(Pen2 pen, float[] pattern, bool adjustForCaps)
    {
        // When aswf is true for the width, the entries keep their unit lengths; otherwise every
        // entry is multiplied by the width.
        float scale = FloatComparer.aswf(pen.Width()) ? 1f : pen.Width();
        for (int i = 0; i < pattern.Length; i++)
        {
            // Entries for which aswe returns true grow by one with adjustForCaps and the rest
            // shrink by one; for example a Dash pattern at width 2, with aswf false for 2 and aswe
            // true only for index 0, becomes {8, 0}.
            if (FloatComparer.aswe(i))
            {
                float dash = pattern[i];
                if (adjustForCaps)
                {
                    dash++;
                }

                pattern[i] = dash * scale;
            }
            else
            {
                float gap = pattern[i];
                if (adjustForCaps)
                {
                    gap--;
                }

                pattern[i] = gap * scale;
            }
        }
    }
}
