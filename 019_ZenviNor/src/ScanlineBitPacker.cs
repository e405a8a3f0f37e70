/// <summary>
/// Copies pixels into a byte scanline, shifting each by the channel offset.
/// </summary>
[StringValue]
internal sealed class ScanlineBitPacker : IPixelBlitter
{
    /// <summary>
    /// The shift picks one byte per channel. Bits above the selected byte are dropped by the byte
    /// cast.
    /// </summary>
    public void BlitPixels(int channel, int[] source, int sourceIndex, int count, byte[] destination, int destinationIndex, int stride)
    {
        int shift = LabColorConverter.ChannelShifts[channel];
        for (int i = 0; i < count; i++)
        {
            int pixel = source[sourceIndex++];
            destination[destinationIndex++] = (byte)(pixel >> shift);
        }
    }
}
