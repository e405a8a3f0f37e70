/*
 * Converts rows of 4-byte pixels stored B, G, R, then one unused byte, into 3-byte R, G, B rows,
 * dropping the fourth byte.
 */
using px = System.Int32;

internal sealed class PixelChannelConverter : Codec
{
    public PixelChannelConverter()
    {
    }

    #region Processing

    protected override void ConvertRows(byte[] source, px srcOffset, px srcScanStride, px w, px h, byte[] dest, px dstOffset, px dstScanStride)
    {
        for (var y = 0; y < h; y++)
        {
            var sP = srcOffset + u * y;
            // Destination rows advance by dstScanStride, three bytes per pixel.
            var dP = y * dstScanStride + dstOffset;
            for (var x = 0; x < w; x++)
            {
                var b = source[sP++];
                var g = source[sP++];
                var r = source[sP++];
                // Skips the fourth byte: source 10,20,30,255 is written as 30,20,10.
                sP++;
                dest[dP++] = r;
                dest[dP++] = g;
                dest[dP++] = b;
            }
        }
    }

    #endregion
}
