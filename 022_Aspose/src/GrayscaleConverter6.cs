/// <summary>
/// Converts packed RGB pixels to 16-bit big-endian gray samples, writing two bytes per pixel from
/// outputIndex onward. Gray is 0.2989 R + 0.587 G + 0.114 B, scaled by 257 so that 0–255 spans
/// 0–65535, with 0.5 added before truncation to round. Pure white gives 65528 because the weights
/// sum to 0.9999.
/// </summary>
internal sealed class GrayscaleConverter6 : IBlockReader
{
  public GrayscaleConverter6()
  {
  }

  public void ReadBlock(int blockIndex, int[] pixels, long sourceIndex, long count, ChunkedByteArray output, long outputIndex, long outputLength)
  {
    for (int index = 0; (long) index < count; ++index)
    {
      int pixel = pixels[sourceIndex++];
      // Only bits 0–23 are read, so any alpha byte above them has no effect on the gray value.
      int red = pixel >> 16 & (int) byte.MaxValue;
      int green = pixel >> 8 & (int) byte.MaxValue;
      int blue = pixel & (int) byte.MaxValue;
      short element = (short) (ushort) (((double) red * 0.2989 + (double) green * 0.587 + (double) blue * 0.114) * 257.0 + 0.5);
      BigEndianConverter.WriteBytes(element, output, outputIndex);
      outputIndex += 2L;
    }
  }
}
