using System;

#nullable disable
internal sealed class FloatConverter : PixelRowWriter
{
  protected override void ConvertToFloat32(
    byte[] source,
    int sourceOffset,
    int sourceLength,
    int width,
    int rows,
    byte[] destination,
    int destinationOffset,
    int destinationStride)
  {
    int dstOffset = destinationOffset;
    for (int index = sourceOffset; index < source.Length; ++index)
    {
      // Each byte becomes a 4-byte float with the same numeric value (200 becomes 200.0f, not
      // scaled to 0..1); the destination must hold four times the bytes from sourceOffset on.
      Buffer.BlockCopy(BitConverter.GetBytes((float) source[index]), 0, destination, dstOffset, 4);
      dstOffset += 4;
    }
  }
}
