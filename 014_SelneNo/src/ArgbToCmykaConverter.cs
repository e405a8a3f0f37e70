/*
 * Converts a block of three-byte-per-pixel source rows into four bytes per pixel, row by row. Each
 * source row starts `_dataLength` bytes after the previous one. Each destination row starts
 * `stride` bytes after the previous one, at `lineIndex`. All-zero and all-255 pixels are written
 * directly. Other pixels go through a CMYK-style split whose products land back on the input
 * bytes: for input (a, j, o), x, i2, i3, i4 come out near (o, j, a, max of the three).
 */
using System;

internal sealed class ArgbToCmykaConverter : RowConverterBase
{
    /// <summary>
    ///     Builds a line from the source buffer
    /// </summary>
    /// <param name="sourceBuffer">The source buffer.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="widthInBits">The width in bits.</param>
    /// <param name="width">The width in pixels.</param>
    /// <param name="height">The height in pixels.</param>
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
        for (var l = 0; l < height; l++)
        {
            // Source rows are `_dataLength` bytes apart. The destination uses `lineIndex` as its
            // start offset and `stride` as its row pitch.
            var length = offset + (_dataLength * l);
            var p = (l * stride) + lineIndex;
            var k = length;

            for (var i = 0; i < width; i++)
            {
                var a = sourceBuffer[k++];
                var j = sourceBuffer[k++];
                var o = sourceBuffer[k++];

                // Skips any bytes per pixel beyond the three read: 32 bits per sample skips 1
                // byte, and 24 skips none.
                var padding = (_bitsPerSample - 24) / 8;

                k += padding;

                // Black must take its own branch: there the minimum below would be 1, and 1 - num4
                // would divide zero by zero.
                if (a == 0 && j == 0 && o == 0)
                {
                    buffer[p++] = 0x00;
                    buffer[p++] = 0x00;
                    buffer[p++] = 0x00;
                    buffer[p++] = 0x00;
                }
                else if (a == byte.MaxValue && j == byte.MaxValue && o == byte.MaxValue)
                {
                    buffer[p++] = byte.MaxValue;
                    buffer[p++] = byte.MaxValue;
                    buffer[p++] = byte.MaxValue;
                    buffer[p++] = byte.MaxValue;
                }
                else
                {
                    // Each value is one minus its byte's fraction of 255, so byte 255 gives 0 and
                    // byte 0 gives 1.
                    var num7 = 1d - (a / 255d);
                    var num6 = 1d - (j / 255d);
                    var num5 = 1d - (o / 255d);
                    // num4 is the smallest of the three inverted values; the leading 1d in
                    // Math.Min does not change it, since every value is at most 1.
                    var num4 = Math.Min(Math.Min(Math.Min(1d, num5), num6), num7);
                    num5 = (num5 - num4) / (1d - num4);
                    num6 = (num6 - num4) / (1d - num4);
                    num7 = (num7 - num4) / (1d - num4);

                    // (1 - (v - K)/(1 - K)) * (1 - K) reduces to 1 - v. For a=100, j=50, o=200,
                    // that gives x≈200, i2≈50, i3≈100. The byte cast truncates, so floating error
                    // can lower a result by one.
                    var x = (byte)Math.Max(
                        0.0,
                        Math.Min(255.0, 255.0 * (1.0 - num5) * (1.0 - num4)));
                    var i2 = (byte)Math.Max(
                        0.0,
                        Math.Min(255.0, 255.0 * (1.0 - num6) * (1.0 - num4)));
                    var i3 = (byte)Math.Max(
                        0.0,
                        Math.Min(255.0, 255.0 * (1.0 - num7) * (1.0 - num4)));
                    // 255 * (1 - K) is the largest input byte, 200 in the example above.
                    var i4 = (byte)Math.Max(
                        0.0,
                        Math.Min(255.0, 255.0 * (1.0 - num4)));

                    buffer[p++] = x;
                    buffer[p++] = i2;
                    buffer[p++] = i3;
                    buffer[p++] = i4;
                }
            }
        }
    }
}
