/// <summary>
/// Expands each 8-bit gray sample into an opaque ARGB value by copying it into red, green and blue;
/// gray 0x80 becomes 0xFF808080.
/// </summary>
[Label]
internal sealed class Gray8ArgbDecoder : IPixelTransform
{
    public void TransformPixels(int row, int[] argb, int argbIndex, int pixelCount, byte[] data, int dataIndex, int dataLength)
    {
        for (int i = 0; i < pixelCount; i++)
        {
            byte gray = data[dataIndex++];
            argb[argbIndex++] = unchecked((int)0xff000000) | gray << 16 | gray << 8 | gray;
        }
    }
}
