/*
 * In Difference mode, takes the absolute difference of source and backdrop channels and passes it,
 * with source and alpha, to LerpChannel.
 */
using System;

internal sealed class ScanlineFilter2 : AlphaBlender
{
    public ScanlineFilter2()
        : base(BlendMode.Difference)
    {
    }

    public override byte BlendChannel(byte source, byte backdrop, byte alpha, byte sourceAlpha, byte backdropAlpha)
    {
        byte difference = (byte)Math.Abs((int)(source - backdrop));
        return LerpChannel(source, difference, alpha);
    }
}
