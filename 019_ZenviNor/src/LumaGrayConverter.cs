/// <summary>
/// Reads three sequential bytes per pixel, with rows starting at the base's m_bmpLineWidth stride.
/// It writes one byte per pixel: 0.0722 × first byte + 0.7152 × second + 0.2126 × third, truncated.
/// Destination rows start at i × destLineOffset + destOffset.
/// </summary>
internal sealed class LumaGrayConverter : FloatConverterBase
{
    protected override void ConvertRows(byte[] source, int srcOffset, int byteCount, int width, int height, byte[] destin, int destOffset, int destLineOffset)
    {
        int dstIdx;
        for (int i = 0; i < height; i++)
        {
            int srcIdx = srcOffset + i * m_bmpLineWidth;
            dstIdx = i * destLineOffset + destOffset;
            for (int j = 0; j < width; j++)
            {
                byte red = source[srcIdx++];
                byte green = source[srcIdx++];
                byte blue = source[srcIdx++];

                destin[dstIdx++] = (byte)(0.2126 * blue + 0.7152 * green + 0.0722 * red);
            }
        }
    }

}
