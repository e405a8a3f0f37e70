/// <summary>
/// Expands width gray bytes of recLine, starting at i1, into opaque ARGB samples starting at
/// offset: 0x80 becomes 0xFF808080.
/// </summary>
[StringValue]
internal sealed class GrayscaleDecoder : IPixelWriter
{
    public void CopyPixels(int pass, int[] samples, int offset, int width, byte[] recLine, int i1, int i2)
    {
        int num = 0;
        while (num < width)
        {
            byte b = recLine[i1++];
            samples[offset++] = (int)(-16777216 | b << 16 | b << 8 | b);
            num++;
        }
    }
}
