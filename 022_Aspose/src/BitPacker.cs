/// <summary>
/// Reads big-endian 32-bit samples, scales each to a byte and ORs it into one channel of packed int
/// pixels at that channel's ChannelShifts offset. Dividing by 16843009 and rounding maps 4294967295
/// to 255, and an out-of-range channel writes nothing.
/// </summary>
internal sealed class BitPacker : ArgbToRgbConverter2, IRasterBlockWriter
{
    public BitPacker()
    {
    }
    
    public void RenderBlock(int channel, int[] pixels, long pixelOffset, long count, ChunkedByteArray data, long dataOffset, long dataLength)
    {
        if (channel < 0 || channel >= ArgbToRgbConverter2.ChannelShifts.Length)
        {
            return;
        }
        int shift = ArgbToRgbConverter2.ChannelShifts[channel];
        for (int i = 0; i < count; i++)
        {
            uint value = BigEndianConverter.ReadUInt32(data, dataOffset);
            byte scaled = (byte)((double)value / 1.6843009E+07 + 0.5);
            int pixel = pixels[(int)pixelOffset];
            pixel |= scaled << shift;
            pixels[(int)pixelOffset++] = pixel;
            dataOffset += 4L;
        }
    }
}
