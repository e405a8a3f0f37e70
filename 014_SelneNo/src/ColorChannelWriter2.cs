/// <summary>
/// Writes one colour channel of packed 32-bit pixels as big-endian 32-bit samples. Each 8-bit value
/// is scaled to the full unsigned 32-bit range.
/// </summary>
internal sealed class ColorChannelWriter2 : ColorPalette2
{
    public ColorChannelWriter2()
    {
    }

    /// <summary>
    /// Channel 0 takes bits 16–23, 1 takes bits 8–15, 2 takes bits 0–7 and 3 takes bits 24–31. Any
    /// other channel writes nothing. Each pixel uses four buffer bytes, so the buffer needs count *
    /// 4 bytes from bufferOffset.
    /// </summary>
    public void WriteChannelBytes(int channel, int[] pixels, int pixelOffset, int count, byte[] buffer, int bufferOffset, int reserved)
    {
        if (channel == 0)
        {
            for (int i = 0; i < count; i++)
            {
                int pixel = pixels[pixelOffset++];
                // 16843009 is 0x01010101, so the byte is repeated in all four bytes: 0xAB becomes
                // 0xABABABAB, 0 stays 0 and 255 becomes 0xFFFFFFFF.
                BigEndianConverter.WriteBytesBigEndianUInt32((uint)(16843009.0 * ((pixel >> 16) & 0xFF) + 0.5), buffer, bufferOffset);
                bufferOffset += 4;
            }
        }
        else if (channel == 1)
        {
            for (int j = 0; j < count; j++)
            {
                int pixel = pixels[pixelOffset++];
                BigEndianConverter.WriteBytesBigEndianUInt32((uint)(16843009.0 * ((pixel >> 8) & 0xFF) + 0.5), buffer, bufferOffset);
                bufferOffset += 4;
            }
        }
        else if (channel == 2)
        {
            for (int k = 0; k < count; k++)
            {
                int pixel = pixels[pixelOffset++];
                BigEndianConverter.WriteBytesBigEndianUInt32((uint)(16843009.0 * (pixel & 0xFF) + 0.5), buffer, bufferOffset);
                bufferOffset += 4;
            }
        }
        else if (channel == 3)
        {
            for (int l = 0; l < count; l++)
            {
                int pixel = pixels[pixelOffset++];
                BigEndianConverter.WriteBytesBigEndianUInt32((uint)(16843009.0 * ((pixel >> 24) & 0xFF) + 0.5), buffer, bufferOffset);
                bufferOffset += 4;
            }
        }
    }
}
