/*
 * Computes the size of the uncompressed pixel data for a tile layout, and passes bytes through
 * unchanged.
 */
using System.Collections.Generic;

internal sealed class SizeCalculator3 : TiffTileLayout, IByteTransformer
{
    //----------------------properties----------------------

    public int GetBytesPerPixel()
    {
        // Three bytes plus one per extra sample, so two extra samples give 5.
        int baseLen = 1 + this.extraSampleCount + 2;
        return baseLen;
    }

    //----------------------methods-------------------------

    public long Offset()
    {
        // The long cast comes first so the product cannot overflow int. For example, 50000 x 50000
        // x 4 is 10,000,000,000.
        long imgDataLen = (long)this.imageWidth * this.imageHeight * this.GetBytesPerPixel();
        return imgDataLen;
    }

    public System.Collections.Generic.IList<byte> Transform(System.Collections.Generic.IList<byte> data)
    {
        return data;
    }
}
