using SelneNo.ImageOptions;

/// <summary>
/// Copies source buffer data to pixel buffer
/// </summary>
internal sealed class ByteToGrayAlphaConverter : RowConverterBase
{
    protected override void ConvertRow(byte[] sourceBuffer, int offset, int widthInBits, int width, int height, byte[] buffer, int stride, int lineIndex)
    {
        // Ignores offset, height and stride and walks the whole source array, taking the first of
        // every 3 bytes and appending alpha 255.
        var k = 0;
        var j = 0;
        while (j < sourceBuffer.Length)
        {
            buffer[k] = sourceBuffer[j];
            buffer[k + 1] = byte.MaxValue;
            k += 2;
            j += 3;
        }
    }
}
