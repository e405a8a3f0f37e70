/// <summary>
/// Expands 2-byte grey source pixels into 4-byte output pixels. The first source byte is written to
/// each of the first three output bytes, the fourth output byte is always 255, and the second
/// source byte is never read.
/// </summary>
internal sealed class GrayscaleToBgraConverter : RowConverterBase
{
    protected override void ConvertRows(byte[] buffer, int bufferOffset, int bufferRowSize, int width, int height, byte[] image, int position, int imageRowSize)
    {
        int ipos;
        for (int j = 0; j < height; j++)
        {
            int bufferPos = bufferOffset + SourceStride * j;
            ipos = j * imageRowSize + position;
            for (int i = 0, max = width; i < max; i++, bufferPos += 2)
            {
                byte i0 = buffer[bufferPos];
                image[ipos++] = i0;
                image[ipos++] = i0;
                image[ipos++] = i0;
                image[ipos++] = byte.MaxValue;
            }
        }
    }
}
