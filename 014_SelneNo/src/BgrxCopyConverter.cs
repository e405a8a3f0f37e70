/// <summary>
/// Copies the first three bytes of each 4-byte source pixel, in the same order, into a packed
/// 3-byte destination pixel and drops the fourth byte. Source rows are SourceStride bytes apart;
/// destination rows are imageRowSize bytes apart.
/// </summary>
internal sealed class BgrxCopyConverter : RowConverterBase
{
    protected override void ConvertRows(byte[] buffer, int bufferOffset, int bufferRowSize, int width, int height, byte[] image, int position, int imageRowSize)
    {
        int ipos;
        for (int j = 0; j < height; j++)
        {
            int bufferPos = bufferOffset + SourceStride * j;
            ipos = j * imageRowSize + position;
            for (int i = 0, max = width; i < max; i++, bufferPos += 4)
            {
                byte r = buffer[bufferPos];
                byte g = buffer[bufferPos + 1];
                byte b = buffer[bufferPos + 2];
                image[ipos++] = r;
                image[ipos++] = g;
                image[ipos++] = b;
            }
        }
    }
}
