using System;
using SelneNo.ImageOptions;

internal sealed class RgbToCmykConverter2 : RowConverterBase
{
    protected override void ConvertRow(byte[] sourceBuffer, int offset, int widthInBits, int width, int height, byte[] buffer, int lineIndex, int stride)
    {
        for (var i = 0; i < height; i++)
        {
            var length = offset + (_dataLength * i);
            var p = (i * stride) + lineIndex;
            for (var j = 0; j < width; j++)
            {
                var pos = length + j;
                var num = sourceBuffer[pos];
                // Each gray byte feeds all three channels, so min and the normalised c, m, y come
                // out as 0, and the inverted gray level ends up in k alone.
                var num2 = 1d - num / 255d;
                var num3 = 1d - num / 255d;
                var num4 = 1d - num / 255d;
                var num5 = Math.Min(Math.Min(Math.Min(1.0, num3), num4), num2);
                // Gray 0 would make the denominator zero, so the channels are forced to 0
                // instead.
                if (Math.Abs(num5 - 1.0) < 0.001)
                {
                    num2 = num3 = num4 = 0.0;
                }
                else
                {
                    num3 = (num3 - num5) / (1.0 - num5);
                    num4 = (num4 - num5) / (1.0 - num5);
                    num2 = (num2 - num5) / (1.0 - num5);
                }

                // Output order is num3, num4, num2, then k.
                buffer[p++] = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * num3));
                buffer[p++] = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * num4));
                buffer[p++] = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * num2));
                buffer[p++] = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * num5));
            }
        }
    }
}
