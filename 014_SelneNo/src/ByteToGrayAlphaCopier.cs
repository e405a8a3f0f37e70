/*
 * Copies the whole source array from index 0, writing each byte followed by 255, and ignores the
 * region arguments. `buffer` must be at least twice the source length.
 */
using SelneNo.ImageOptions;

internal sealed class ByteToGrayAlphaCopier : RowConverterBase
{
    protected override void ConvertRow(byte[] sourceBuffer, int offset, int widthInBits, int width, int height, byte[] buffer, int stride, int lineIndex)
    {
        var k = 0;
        var j = 0;
        while (j < sourceBuffer.Length)
        {
            buffer[k] = sourceBuffer[j];
            buffer[k + 1] = byte.MaxValue;
            k += 2;
            j += 1;
        }
    }
}
