/*
 * Reduces four-byte pixels to one gray byte each, row by row; the fourth byte of each pixel is
 * skipped.
 */
using SelneNo.ImageOptions;

internal sealed class BgrToGrayConverter : RowConverterBase
{
    protected override void ConvertRow(byte[] sourceBuffer, int offset, int widthInBits, int width, int height, byte[] buffer, int lineIndex, int stride)
    {
        for (var i = 0; i < height; i++)
        {
            var lineOffset = offset + (_dataLength * i);
            var k = (i * stride) + lineIndex;
            var q = lineOffset;
            for (var j = 0; j < width; j++)
            {
                var g = sourceBuffer[q++];
                var b = sourceBuffer[q++];
                var r = sourceBuffer[q++];
                q++;

                // The third byte is weighted 0.2126, the second 0.7152 and the first 0.0722. The
                // byte cast truncates the sum.
                var co = (0.2126 * r) + (0.7152 * b) + (0.0722 * g);
                buffer[k++] = (byte)co;
            }
        }
    }
}
