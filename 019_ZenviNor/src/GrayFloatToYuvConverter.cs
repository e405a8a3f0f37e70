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
        // Reads width 4-byte floats of each row. Each float is converted to a byte for luma, and
        // chroma is set to neutral 128.
        for (int row = 0; row < height; row++)
        {
            int destinationIndex = row * destinationStride + destinationOffset;
            int sourceIndex = sourceOffset + SourceStride * row;
            for (int x = 0; x < width; x++, sourceIndex += 4)
            {
                destination[destinationIndex] = (byte) BitConverter.ToSingle(source, sourceIndex);
                destination[destinationIndex + 1] = (byte) 128;
                destination[destinationIndex + 2] = (byte) 128;
                destinationIndex += 3;
            }
        }
    }
}
