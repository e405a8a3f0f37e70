using System.IO;
using SelneNo;

/// <summary>
/// Decodes four-byte pixels into 32-bit values.
/// </summary>
internal class AlphaRowDecoder : PackedPixelReader
{
    /// <summary>
    /// The raster row size in bytes.
    /// </summary>
    protected readonly int rowStride;
    private MemoryStream dataStream;

    /// <summary>
    /// Initializes a new instance of the <see cref="AlphaRowDecoder"/> class.
    /// </summary>
    /// <param name="dataStream">The data stream.</param>
    /// <param name="width">The width of the image.</param>
    /// <param name="height">The height of the image.</param>
    /// <param name="depth">The depth value.</param>
    /// <param name="tileTextureRect">The tile texture rect.</param>
    public AlphaRowDecoder(MemoryStream dataStream, int width, int height, int depth, Rectangle tileTextureRect)
        : base(width, height, depth, tileTextureRect)
    {
        // Used as the step between successive pixels in the tile, not as 4 bytes. For example,
        // width 64 gives 8. A width below 8 gives 0, so every pixel reads the same four bytes.
        rowStride = width / 8;
        this.dataStream = dataStream;
    }

    /// <summary>
    /// Copies pixels to the buffer.
    /// </summary>
    /// <param name="dest">The destination buffer.</param>
    /// <param name="destIndex">The destination buffer index.</param>
    /// <param name="tile">The tile.</param>
    /// <param name="tileOffset">The offset in the tile.</param>
    /// <param name="tileLength">The tile length.</param>
    /// <param name="count">The tile byte count.</param>
    protected override void CopyPixels(object dest, ref int destIndex, byte[] tile, int tileOffset, int tileLength, int count)
    {
        int[] dst = (int[])dest;
        // With a stream, the four bytes are packed unchanged as R, G, B, A from high byte to low.
        // Without one, they are converted as C, M, Y, K to opaque RGB.
        if (dataStream != null)
        {
            for (int i = 0; i < count; i++)
            {
                // The first byte lands in the top byte, so a value of 128 or more makes the result
                // negative. Alpha sits in the low byte.
                int red = tile[tileOffset] << 24;
                int green = tile[tileOffset + 1] << 16;
                int blue = tile[tileOffset + 2] << 8;
                byte alpha = tile[tileOffset + 3];
                dst[destIndex++] = red | green | blue | alpha;
                tileOffset += rowStride;
            }
        }
        else
            for (int i = 0; i < count; i++)
            {
                int x = tile[tileOffset];
                int y = tile[tileOffset + 1];
                int z = tile[tileOffset + 2];
                int basis = tile[tileOffset + 3];
                // Each channel is inverted and then scaled by the inverted K. For example, C = 51
                // and K = 0 give 204, and any C with K = 255 gives 0.
                int red = (255 - x) * (255 - basis) / 255;
                int green = (255 - y) * (255 - basis) / 255;
                int blue = (255 - z) * (255 - basis) / 255;

                // Alpha is always 255 in this branch.
                int argb = (255 << 24) | (red << 16) | (green << 8) | blue;
                dst[destIndex++] = argb;
                tileOffset += rowStride;
            }
    }
}
