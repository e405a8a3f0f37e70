/// <summary>
/// Expands big-endian 32-bit gray samples into packed ints that repeat one byte across the low
/// three bytes.
/// </summary>
[StringValue]
internal sealed class GrayscaleRowConverter : IPixelWriter
{
    public void CopyPixels(int channels, int[] BufferWriteBitmap, int index, int width, byte[] sourceOfBuffer, int x, int fillOrder)
    {
        for (int i = 0; i < width; i++)
        {
            // 0xFFFFFFFF divides to exactly 255; adding 0.5 rounds.
            byte color = (byte)((BigEndianConverter.ReadUInt32BigEndian(sourceOfBuffer, x) / 16843009.0) + 0.5);

            BufferWriteBitmap[index++] = -16777216 | (color << 16) | (color << 8) | color;
            x += 4; // bytes counter should be 4
        }
    }
}
