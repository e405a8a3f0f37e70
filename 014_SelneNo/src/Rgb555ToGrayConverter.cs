/*
 * Converts 16-bit 5-5-5 pixels to one gray byte each, row by row, reading two source bytes per
 * pixel.
 */
using SelneNo.ImageOptions;

internal sealed class Rgb555ToGrayConverter : RowConverterBase
{
    protected override void ConvertRow(byte[] sourceBuffer, int offset, int widthInBits, int width, int height, byte[] buffer, int lineIndex, int stride)
    {
        for (var i = 0; i < height; i++)
        {
            var length = offset + (_dataLength * i);
            var p = (i * stride) + lineIndex;
            var num6 = 0;
            var num8 = 0;
            while (num8 < width)
            {
                var num = sourceBuffer[length + num6] | (sourceBuffer[length + num6 + 1] << 8);
                // Each 5-bit field is scaled by 255/31 and rounded. For 0x0400, only bit 10 is
                // set, so the top field becomes 8 and the others 0.
                var num11 = (byte)((8.225806451612904 * ((num & 31744) >> 10)) + 0.5);
                var num7 = (byte)((8.225806451612904 * ((num & 992) >> 5)) + 0.5);
                var num10 = (byte)((8.225806451612904 * (num & 31)) + 0.5);
                // Weighted sum, truncated: in that example 0.2126 * 8 = 1.7, which is written as
                // 1.
                var num9 = (byte)((0.2126 * num11) + (0.7152 * num7) + (0.0722 * num10));
                buffer[p++] = num9;

                num6 += 2;
                num8++;
            }
        }
    }
}
