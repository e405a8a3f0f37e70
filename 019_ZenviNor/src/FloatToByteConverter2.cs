using System;

/// <summary>
/// Converts 32-bit floating point samples to bytes.
/// </summary>
internal sealed class FloatToByteConverter2 : PixelRowWriter
{
    /// <summary>
    /// Every 4 bytes of src make one float, which is truncated to a byte; rows are read from offset
    /// and the source row stride and written at dstX and dstW. Values outside 0..255 wrap on the
    /// unchecked cast rather than clamp.
    /// </summary>
    protected override void ConvertRows14(byte[] src, int offset, int srcX, int width, int height, byte[] dst, int dstX, int dstW)
    {
        for (int row = 0; row < height; row++)
        {
            int offset1 = row * dstW + dstX;
            int i = offset + TargetStride * row;
            for (int x = 0; x < width; x++)
            {
                dst[offset1] = (byte)BitConverter.ToSingle(src, i);
                offset1 += 1;
                i += 4;
            }
        }
    }
}
