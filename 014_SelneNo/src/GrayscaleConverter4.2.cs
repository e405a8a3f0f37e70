/// <summary>
/// Turns each 4-byte big-endian sample into one opaque gray ARGB int, advancing the source by four
/// bytes per pixel.
/// </summary>
[Label]
internal sealed class GrayscaleConverter4 : IPixelTransform
{
    public void TransformPixels(int channel, int[] destination, int destinationIndex, int count, byte[] source, int sourceIndex, int stride)
    {
        for (int i = 0; i < count; i++)
        {
            // Dividing by 16843009 maps 0..4294967295 onto 0..255, and adding 0.5 rounds; e.g.
            // 2155905152 gives 128.
            byte gray = (byte)(BigEndianConverter.ReadBigEndianUInt32(source, sourceIndex) / 16843009.0 + 0.5);
            destination[destinationIndex++] = -16777216 | gray << 16 | gray << 8 | gray;
            sourceIndex += 4;
        }
    }
}
