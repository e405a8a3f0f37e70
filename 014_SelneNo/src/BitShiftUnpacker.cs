/// <summary>
/// Narrows each int sample to a byte by shifting it right by the channel's entry in
/// PngPixelConverter.channelShifts, copying count values one after another.
/// </summary>
[Tag]
internal sealed class BitShiftUnpacker : IBlockDecoder
{
  public void DecodeBlock(int channel, int[] source, int sourceIndex, int count, byte[] destination, int destinationIndex, int destinationLength)
  {
    int shift = PngPixelConverter.channelShifts[channel];
    for (int index = 0; index < count; index++)
    {
      int value = source[sourceIndex++];
      destination[destinationIndex++] = (byte) (value >> shift);
    }
  }
}
