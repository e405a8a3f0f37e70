/*
 * A difference blend: the absolute gap between source and target, which always lies in 0 to 255,
 * is handed with source and alpha to the inherited MixChannels. The two reserved bytes are
 * ignored.
 */
using System;

internal sealed class ByteChannelFilter : PixelBlender3
{
    public override byte BlendChannel(byte source,
                                      byte target,
                                      byte alpha,
                                      byte reserved1,
                                      byte reserved2)
    {
        var mixed = this.MixChannels(source, (byte)Math.Abs(source - target), alpha);
        return mixed;
    }
}
