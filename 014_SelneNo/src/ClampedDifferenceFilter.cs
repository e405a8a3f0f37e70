/*
 * Blends one channel by subtracting source from backdrop, floored at zero (200 and 50 give 150;
 * 100 and 150 give 0), then mixing that result with the backdrop by opacity.
 */
using System;

internal sealed class ClampedDifferenceFilter : AlphaBlender
{
    public ClampedDifferenceFilter() : base(BlendMode.Subtract)
    {
    }

    public override byte BlendChannel(byte backdrop, byte source, byte opacity, byte backdropAlpha, byte sourceAlpha)
    {
        int num = Math.Max(backdrop - source, 0);
        return LerpChannel(backdrop, num, opacity);
    }
}
