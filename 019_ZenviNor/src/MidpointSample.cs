/*
 * Stores an anchor style and two values clamped to the range 0 to 1. It reports a midpoint only
 * when the anchor is None and both values lie strictly between 0.49 and 0.51.
 */
using System;

internal sealed class MidpointSample
{
    private readonly AnchorStyle anchor;

    private readonly float start;

    private readonly float end;

    public MidpointSample(AnchorStyle style, float strength, float scale)
    {
        anchor = style;
        // Clamping stores 1.7 as 1 and -0.2 as 0. A NaN stays NaN through Math.Min and Math.Max,
        // so it never counts as near half.
        start = Math.Max(0f, Math.Min(1f, strength));
        end = Math.Max(0f, Math.Min(1f, scale));
    }

    public AnchorStyle GetAnchor()
    {
        return anchor;
    }

    public float GetStart()
    {
        return start;
    }

    public float GetEnd()
    {
        return end;
    }

    public bool IsMidpoint()
    {
        if (IsNull(GetAnchor()) && IsStartNearHalf(GetStart()))
        {
            return IsEndNearHalf(GetEnd());
        }

        return false;
    }

    public static bool IsNull(AnchorStyle style)
    {
        return style == AnchorStyle.None;
    }

    public static bool IsEndNearHalf(float value)
    {
        // Both bounds are exclusive, so 0.49 itself fails.
        return value > 0.49f && value < 0.51f;
    }

    public static bool IsStartNearHalf(float value)
    {
        return value > 0.49f && value < 0.51f;
    }
}
