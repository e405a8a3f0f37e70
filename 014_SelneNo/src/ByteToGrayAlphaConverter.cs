using SelneNo.ImageOptions;

/// <summary>
/// Copies source buffer data to pixel buffer
/// </summary>
internal sealed class ByteToGrayAlphaConverter : RowConverterBase
{
    protected override void ConvertRow(byte[] sourceBuffer, int offset, int widthInBits, int width, int height, byte[] buffer, int stride, int lineIndex)
    {
        // Walks the region row by row, taking the first of every 3 bytes and appending alpha 255.
        // As in the base signature, stride is the destination offset and lineIndex its row length.
        for (var row = 0; row < height; row++)
        {
            var j = offset + this.SourceStride * row;
            var k = stride + row * lineIndex;
            for (var x = 0; x < width; x++)
            {
                buffer[k] = sourceBuffer[j];
                buffer[k + 1] = byte.MaxValue;
                k += 2;
                j += 3;
            }
        }
    }
}
