/// <summary>
/// For each of copies big-endian 16-bit samples read from min at minOffset, it scales the sample to
/// 8 bits as sample/257 rounded (65535 gives 255, 32767 gives 127). It then ORs that byte into
/// consecutive ints of result at the channel's bit shift. A shift index outside ChannelShifts does
/// nothing.
/// </summary>
internal sealed class ChannelPacker : ArgbToRgbConverter2, IRasterBlockWriter
{
    public void RenderBlock(int shift, int[] result, long resultOffset, long copies, ChunkedByteArray min, long minOffset, long maxOffset)
    {
        if (shift >= 0 && shift < ArgbToRgbConverter2.ChannelShifts.Length)
        {
            int channelShift = ArgbToRgbConverter2.ChannelShifts[shift];
            for (int i = 0; i < copies; i++)
            {
                ushort sample = BigEndianConverter.ReadUInt16(min, minOffset);
                byte b = (byte)((double)sample / 257.0 + 0.5);
                int packed = result[resultOffset];
                packed |= b << channelShift;
                result[resultOffset++] = packed;
                minOffset += 2L;
            }
        }
    }
}
