/// <summary>
/// Expands each gray byte into an opaque ARGB pixel by copying it into red, green and blue, so gray
/// 0x80 becomes 0xFF808080.
/// </summary>
internal sealed class GrayToArgbConverter : IRasterBlockWriter
{
    public void RenderBlock(int channels, int[] destination, long destinationIndex, long count, ChunkedByteArray source, long sourceIndex, long sourceLength)
    {
        for (var i = 0; i < count; i++)
        {
            var gray = source[sourceIndex++];
            destination[destinationIndex++] = -16777216 | gray << 16 | gray << 8 | gray;
        }
    }
}
