/// <summary>
/// Turns a run of 32-bit big-endian samples into 8-bit values and ORs each one into the packed
/// integer pixels at the bit shift that ChannelShifts gives for the channel. A channel outside that
/// table leaves the pixels unchanged.
/// </summary>
[Label]
internal sealed class BitUnpacker : Rgb24Converter, IPixelTransform
{
    public BitUnpacker()
    {
    }

    public void TransformPixels(int channel, int[] pixels, int offset, int count, byte[] data, int dataOffset, int reserved)
    {
        if (channel < 0 || channel >= Rgb24Converter.ChannelShifts.Length)
            return;
        int shift = Rgb24Converter.ChannelShifts[channel];
        for (int index = 0; index < count; ++index)
        {
            // Dividing by 16843009 and adding 0.5 rounds to the nearest step, so a sample of
            // 4294967295 gives 255 and a sample of 0 gives 0.
            byte value = (byte) (BigEndianConverter.ReadBigEndianUInt32(data, dataOffset) / 16843009.0 + 0.5);
            int current = pixels[offset];
            int shifted = value << shift;
            pixels[offset++] = current | shifted;
            dataOffset += 4;
        }
    }
}
