/*
 * Converts four-byte pixels to a single-precision gray value, writing its four bytes per pixel,
 * row by row. Each destination row therefore needs width * 4 bytes from `lineIndex`.
 */
using System;
using SelneNo.ImageOptions;

internal sealed class RgbToLumaFloatConverter : RowConverterBase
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
            var q = lineOffset;
            for (var j = 0; j < width; j++)
            {
                var g = sourceBuffer[q++];
                var b = sourceBuffer[q++];
                var r = sourceBuffer[q++];
                q++;

                // The same weighting as the byte gray conversion, done in float: the third byte
                // times 0.2126, the second 0.7152 and the first 0.0722. The fourth byte is
                // skipped.
                var co = (0.2126f * r) + (0.7152f * b) + (0.0722f * g);
                // BitConverter emits the bytes in the machine's byte order, so the output layout
                // follows the host.
                var colorGrayBytes = BitConverter.GetBytes(co);
                Buffer.BlockCopy(
                    colorGrayBytes,
                    0,
                    buffer,
                    k,
                    colorGrayBytes.Length);
                k += colorGrayBytes.Length;
            }
        }
    }
}
