/*
 * Sealed region type that passes its width, height, bits per pixel and bounds straight to
 * BitmapRowPacker.
 */
using Aspose.PSD;

#pragma warning disable 108

internal sealed class BoundedRegion : BitmapRowPacker
{
    public BoundedRegion(int width, int height, int bitsPerPixel, Rectangle bounds)
        : base(width, height, bitsPerPixel, bounds)
    {
    }
}

#pragma warning restore 108
