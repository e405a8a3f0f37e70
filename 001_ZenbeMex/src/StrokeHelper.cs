/*
 * Turns a StrokeStyle's caps, join and dash settings into small integer codes and a scaled dash
 * array. Cap codes are 0 for flat, 1 for round and 2 for square. Join codes are 1 for round, 2 for
 * bevel and 0 for any other join. The two match methods test a cap against those codes.
 */
using System;
using System.Drawing.Drawing2D;


internal static class StrokeHelper
{
    internal static int GetLineCapCode(StrokeStyle stroke)
    {
        LineCap cap = stroke.eiaj();
        // The eiaj() cap is checked before eiak(), so a round first cap with a square second cap
        // returns 1, not 2.
        if (cap == LineCap.Square)
            return 2;
        if (cap == LineCap.Round)
            return 1;

        cap = stroke.eiak();
        if (cap == LineCap.Square)
            return 2;
        if (cap == LineCap.Round)
            return 1;

        // With neither cap round or square, a round dash cap on a non-solid stroke still gives 1.
        if (stroke.eiaq() != DashStyle.Solid && stroke.eiap() == DashCap.Round)
            return 1;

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
                // Codes outside 0 to 2 never match.
                return false;
        }
    }

    internal static bool IsDashCapMatch(DashCap cap, int code)
    {
        switch (code)
        {
            case 0:
                return cap == DashCap.Flat;
            case 1:
                return cap == DashCap.Round;
            default:
                // Dash caps only use codes 0 and 1; any other code returns false.
                return false;
        }
    }

    internal static int GetLineJoinCode(StrokeStyle stroke)
    {
        LineJoin join = stroke.eial();
        if (join == LineJoin.Bevel)
            return 2;
        if (join == LineJoin.Round)
            return 1;
        // Miter and every other join fall through to 0.
        return 0;
    }

    internal static float[] GetDashArray(StrokeStyle stroke, bool adjustForCaps)
    {
        float[] pattern;
        switch (stroke.eiaq())
        {
            case DashStyle.Solid:
                pattern = gEmptyPattern;
                break;
            case DashStyle.Dash:
                pattern = gDashPattern;
                break;
            case DashStyle.Dot:
                pattern = gDotPattern;
                break;
            case DashStyle.DashDot:
                pattern = gDashDotPattern;
                break;
            case DashStyle.DashDotDot:
                pattern = gDashDotDotPattern;
                break;
            case DashStyle.Custom:
                pattern = stroke.eias();
                break;
            default:
                // DashStyle values not listed above throw InvalidOperationException.
                throw new InvalidOperationException(StringTable.cgza(1247023934));
        }

        // Solid strokes and custom patterns with one or no entries return null, meaning no dash
        // array.
        if (pattern.Length <= 1)
            return null;

        // Scaling writes into the array, so the pattern is copied first; this leaves the shared
        // static patterns and the stroke's custom array unchanged. When MathUtil.adye(length) is
        // true, a trailing 0 is appended.
        bool needsPadding = MathUtil.adye(pattern.Length);
        float[] result = new float[pattern.Length + (needsPadding ? 1 : 0)];
        pattern.CopyTo(result, 0);
        if (needsPadding)
            result[pattern.Length] = 0f;

        ScaleDashArray(stroke, result, adjustForCaps);
        return result;
    }

    private static void ScaleDashArray(StrokeStyle stroke, float[] dashArray, bool adjustForCaps)
    {
        // The stroke's eiai() value is the scale factor, unless MathUtil.adyg reports true for it,
        // in which case the scale is 1.
        float scale = MathUtil.adyg(stroke.eiai()) ? 1f : stroke.eiai();
        // Entries are handled as dash and gap pairs, and a final unpaired entry is left as it is.
        // With adjustForCaps, each dash loses 1 and its gap gains 1 before scaling, so Dash {3,1}
        // at a scale of 2 becomes {4,4}.
        for (int i = 0; i < dashArray.Length - 1; i += 2)
        {
            float capAdjustment = adjustForCaps ? 1 : 0;
            float dash = dashArray[i] - capAdjustment;
            dashArray[i] = ClampPositive(dash * scale);
            float gap = dashArray[i + 1] + capAdjustment;
            dashArray[i + 1] = ClampPositive(gap * scale);
        }
    }

    private static float ClampPositive(float value)
    {
        if (value > 0f)
            return value;
        // Zero or negative lengths become 0.0001, so Dot {1,1} with caps adjusted gets a dash of
        // 0.0001 instead of 0.
        return 0.0001f;
    }

    private static readonly float[] gEmptyPattern = new float[0];
    private static readonly float[] gDashPattern = new float[] { 3f, 1f };
    private static readonly float[] gDotPattern = new float[] { 1f, 1f };
    private static readonly float[] gDashDotPattern = new float[] { 3f, 1f, 1f, 1f };
    private static readonly float[] gDashDotDotPattern = new float[] { 3f, 1f, 1f, 1f, 1f, 1f };
}
