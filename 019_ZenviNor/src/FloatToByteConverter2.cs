using System;

/// <summary>
/// Converts 32-bit floating point samples to bytes.
/// </summary>
internal sealed class FloatToByteConverter2 : PixelRowWriter
{
    /// <summary>
    /// Every 4 bytes of src make one float, which is truncated to a byte; the row arguments are
    /// ignored. Values outside 0..255 wrap on the unchecked cast rather than clamp.
    /// </summary>
    protected override void ConvertRows14(byte[] src, int offset, int srcX, int width, int height, byte[] dst, int dstX, int dstW)
    {
        int offset1 = 0;
        for (int i = 0; i < src.Length;)
        {
            dst[offset1] = (byte)BitConverter.ToSingle(src, i);
            offset1 += 1;
            i += 4;
        }
    }
}
