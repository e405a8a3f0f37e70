/*
 * Packs rows of a tile buffer in place when the area is narrower than a tile. Row i moves from
 * offset i × (buffer length ÷ tile height) to offset i × the area's row byte width; row 0 stays
 * where it is.
 */
using SelneNo;

static class RawDataCompactor
{
    public static void CompactRows(byte[] pixels, Rectangle area, RawDataSettings settings, TiffFrameCodec codec)
    {
        if (area.Width >= codec.TileWidth)
        {
            return;
        }
        var bitsPerPixel = settings.PixelDataFormat.BitsPerPixel;
        // Spans from the area's first byte to its last byte. For Left 3, Right 10 and 4 bits per
        // pixel: 39/8 = 4, 12/8 = 1, so 4 − 1 + 1 = 4 bytes.
        var numBytes = ((area.Right * bitsPerPixel - 1) / 8) - (area.Left * bitsPerPixel / 8) + 1;
        var rowBuffer = new byte[numBytes];
        var stride = pixels.Length / codec.TileHeight;
        for (var i = 1; i < area.Height; i++)
        {
            var srcOffset = i * stride;
            var dstOffset = i * numBytes;
            if (dstOffset + numBytes <= srcOffset)
            {
                System.Buffer.BlockCopy(pixels, srcOffset, pixels, dstOffset, numBytes);
            }
            else
            {
                System.Buffer.BlockCopy(pixels, srcOffset, rowBuffer, 0, numBytes);
                System.Buffer.BlockCopy(rowBuffer, 0, pixels, dstOffset, numBytes);
            }
        }
    }
}
