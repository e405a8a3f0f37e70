/*
 * Widens three-byte pixels to four by copying them in order and appending 255, row by row.
 */
using SelneNo.ImageOptions;

internal sealed class RgbToRgbaConverter : RowConverterBase
{
    protected override void ConvertRow(
        byte[] sourceBuffer,
        int offset,
        int widthInBits,
        int width,
        int height,
        byte[] buffer,
        int lineIndex,
        int stride)
    {
        for (var i = 0; i < height; i++)
        {
            var lineOffset = offset + (_dataLength * i);
            var k = (i * stride) + lineIndex;
            for (var j = 0; j < width; j++)
            {
                // The source position is recomputed from the row start for every pixel, 3 bytes
                // apart. The destination advances 4 bytes per pixel from `stride * i + lineIndex`.
                var pos = lineOffset + (j * 3);

                var r = sourceBuffer[pos++];
                var g = sourceBuffer[pos++];
                var b = sourceBuffer[pos];

                buffer[k++] = r;
                buffer[k++] = g;
                buffer[k++] = b;
                buffer[k++] = byte.MaxValue;
            }
        }
    }
}
