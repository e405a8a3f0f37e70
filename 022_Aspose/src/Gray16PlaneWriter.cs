/// <summary>
/// Fills one channel of packed int pixels from 16-bit big-endian samples. Each sample is scaled to
/// 8 bits, inverted and ORed in at that channel's bit shift.
/// </summary>
internal sealed class Gray16PlaneWriter : CmykConverter2, IRasterBlockWriter
{
    public Gray16PlaneWriter()
    {
    }

    public void RenderBlock(int channel, int[] pixels, long pixelIndex, long count, ChunkedByteArray data, long dataOffset, long dataEnd)
    {
        if (channel < 0 || channel >= CmykConverter2.ChannelShifts.Length)
        {
            // A channel outside ChannelShifts is ignored and nothing is written.
            return;
        }
        int num = CmykConverter2.ChannelShifts[channel];
        for (int j = 0; j < count; j++)
        {
            ushort num2 = BigEndianConverter.ReadUInt16(data, dataOffset);
            // Dividing by 257 with rounding maps 0..65535 onto 0..255, and the result is then
            // inverted. 65535 gives 0; 0 gives 255.
            byte b = (byte)(255 - (byte)((double)num2 / 257.0 + 0.5));
            int num3 = pixels[pixelIndex];
            // OR only adds bits, so a value already present in that channel is combined, not
            // replaced.
            num3 |= (int)b << num;
            pixels[pixelIndex++] = num3;
            dataOffset += 2L;
        }
    }
}
