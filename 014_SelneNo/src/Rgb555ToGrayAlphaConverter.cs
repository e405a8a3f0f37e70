/*
 * Expands 16-bit 5-5-5 pixels into a gray byte followed by an alpha of 255, row by row.
 */
using SelneNo.ImageOptions;

internal sealed class Rgb555ToGrayAlphaConverter : RowConverterBase
{
    protected override void ConvertRow(byte[] sourceBuffer, int offset, int widthInBits, int width, int height, byte[] buffer, int lineIndex, int stride)
    {
        for (var i = 0; i < height; i++)
        {
            var length = offset + (_dataLength * i);
            var p = (i * stride) + lineIndex;
            var num4 = 0;
            var num6 = 0;
            while (num6 < width)
            {
                // Two bytes per pixel are read as a little-endian 16-bit value; bit 15 is not
                // used.
                var num = sourceBuffer[length + num4] | (sourceBuffer[length + num4 + 1] << 8);
                // Scales each 5-bit field to 0–255: 8.2258… is 255/31, and adding 0.5 rounds. For
                // example 31 gives 255.5, which truncates to 255, and 16 gives 132.
                var num9 = (byte)((8.225806451612904 * ((num & 31744) >> 10)) + 0.5);
                var num5 = (byte)((8.225806451612904 * ((num & 992) >> 5)) + 0.5);
                var num8 = (byte)((8.225806451612904 * (num & 31)) + 0.5);
                // The field from bits 10–14 is weighted 0.2126, bits 5–9 0.7152 and bits 0–4
                // 0.0722. The cast truncates.
                var num7 = (byte)((0.2126 * num9) + (0.7152 * num5) + (0.0722 * num8));
                buffer[p++] = num7;
                buffer[p++] = byte.MaxValue;

                num4 += 2;
                num6++;
            }
        }
    }
}
