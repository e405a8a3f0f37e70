/// <summary>
/// Copies three-byte pixels in their original order into four-byte output pixels and sets the
/// fourth byte to 0xFF, so every pixel is opaque. Source rows start at the base's m_bmpLineWidth
/// stride, and destination rows start at i × destLineOffset + destOffset.
/// </summary>
internal sealed class RgbToRgbaConverter : FloatConverterBase
{
    protected override void ConvertRows(byte[] source, int srcOffset, int byteCount, int width, int height, byte[] destin, int destOffset, int destLineOffset)
    {
        int dstIdx;
        for (int i = 0; i < height; i++)
        {
            int lineIdx = srcOffset + i * m_bmpLineWidth;
            dstIdx = i * destLineOffset + destOffset;
            for (int j = 0; j < width; j++)
            {
                int srcIdx = j * 3 + lineIdx;
                byte red = source[srcIdx++];
                byte green = source[srcIdx++];
                byte blue = source[srcIdx];
                destin[dstIdx++] = red;
                destin[dstIdx++] = green;
                destin[dstIdx++] = blue;
                destin[dstIdx++] = 0xFF;
            }
        }
    }
}
