internal sealed class PixelPadder : PixelConverter
{
    /// <summary>
    /// Each grey byte becomes a grey byte followed by an opaque alpha of 255, so destination must
    /// hold twice the source length.
    /// </summary>
    protected override void InterleaveOpaqueAlpha(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int target = 0;
        for (int index = 0; index < source.Length; index++)
        {
            destination[target] = source[index];
            destination[target + 1] = 255;
            target += 2;
        }
    }
}
