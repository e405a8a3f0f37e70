/// <summary>
/// Packs 32-bit pixel values into 24-bit rows.
/// </summary>
internal sealed class Int32ToRgb24Converter : PackedPaletteCodec
{
    /// <summary>
    /// Packs pixel data into the destination buffer.
    /// </summary>
    /// <param name="dst">Destination data.</param>
    /// <param name="src">Source data.</param>
    /// <param name="bounds">The bounds rectangle.</param>
    /// <param name="settings">Destination image settings.</param>
    protected override void PackRow(byte[] dst, int[] src, SelneNo.Rectangle bounds, PixelHeader settings)
    {
        int dstIdx, srcIdx, srcData;
        var hgt = bounds.Height; 
        var wid = bounds.Width;
        srcIdx = 0;
        for (int y = 0; y < hgt; y++)
        {
            dstIdx = settings.Stride * y;
            for (int x = 0; x < wid; x++)
            {
                srcData = src[srcIdx++];
                dst[dstIdx++] = (byte)srcData;
                dst[dstIdx++] = (byte)(srcData >> 8);
                dst[dstIdx++] = (byte)(srcData >> 16);
            }
        }
    }
}
