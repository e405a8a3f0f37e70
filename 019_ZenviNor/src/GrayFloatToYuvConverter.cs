using System;

internal sealed class GrayFloatToYuvConverter : FloatConverterBase
{
    public GrayFloatToYuvConverter()
    {
    }

    protected override void ConvertRows(
      byte[] source,
      int sourceOffset,
      int startBit,
      int width,
      int height,
      byte[] destination,
      int destinationOffset,
      int destinationStride)
    {
        // Walks the whole source array of 4-byte floats and ignores offsets and stride. Each float
        // is converted to a byte for luma, and chroma is set to neutral 128.
        int destinationIndex = 0;
        for (int sourceIndex = 0; sourceIndex < source.Length; sourceIndex += 4)
        {
            destination[destinationIndex] = (byte) BitConverter.ToSingle(source, sourceIndex);
            destination[destinationIndex + 1] = (byte) 128;
            destination[destinationIndex + 2] = (byte) 128;
            destinationIndex += 3;
        }
    }
}
