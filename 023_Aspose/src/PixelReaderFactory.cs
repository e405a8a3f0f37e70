/*
 * Chooses the pixel reader for a surface from its bits per pixel, after rejecting compression the
 * owner cannot handle. Palette-based depths (1, 4, 8) receive the color table, while 16, 24 and 32
 * read colors directly. Any other depth throws NotSupportedException.
 */
using System;

internal static class PixelReaderFactory
{
    public static SurfaceBase CreateReader(ByteBuffer buffer, SurfaceOwner owner, ColorTable palette)
    {
        // Throws only when all four conditions hold. A Bitfields compression, or an owner
        // reporting either kind of support, passes this check.
        if (owner.GetCompression() != 0 && !owner.SupportsCompression() && owner.GetCompression() != CompressionType.Bitfields && !owner.SupportsEmbeddedCompression())
        {
            throw new NotSupportedException(ResourceCache.Lookup(596826844));
        }

        ushort bitCount = owner.GetBitsPerPixel();
        SurfaceBase result;
        // A depth such as 2 reaches the default branch and throws with the depth in the message.
        switch (bitCount)
        {
            case 32:
                result = new BoundsAdapter(owner, buffer);
                break;
            case 24:
                result = new TwentyFourBitReader(owner, buffer);
                break;
            case 16:
                result = new SixteenBitReader(owner, buffer);
                break;
            case 8:
                result = new EightBitReader(owner, buffer, palette);
                break;
            case 4:
                result = new FourBitReader(owner, buffer, palette);
                break;
            case 1:
                result = new OneBitReader(owner, buffer, palette);
                break;
            default:
                throw new NotSupportedException(string.Format(ResourceCache.Lookup(596826755), owner.GetBitsPerPixel()));
        }

        return result;
    }
}
