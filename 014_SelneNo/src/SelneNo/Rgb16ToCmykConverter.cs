/*
 * Expands little-endian 16-bit RGB pixels into four output bytes per pixel. FilterForward reads
 * the 5-5-5 layout and FilterInverse reads the 5-6-5 layout. After unpacking, both run the same
 * steps: pure black and pure white are written directly, and every other colour is split into a
 * shared minimum r and three rescaled remainders, which are then rebuilt into bytes. Rows are read
 * TargetStride bytes apart from sourceOffset and written destinationStride bytes apart from
 * destinationOffset, with two bytes in and four bytes out per pixel.
 */
using System;
using System.Linq;

namespace SelneNo
{
    internal sealed class Rgb16ToCmykConverter : ScanlineFilter
    {
        protected override void FilterForward(byte[] source, int sourceOffset, int sourceEnd, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
        {
            int indexNew;

            for (int i = 0; i < height; ++i)
            {
                double r;
                int tmp;
                byte red;
                byte green;
                byte blue;

                var rowOffset = sourceOffset + TargetStride * i;
                indexNew = i * destinationStride + destinationOffset;
                var index = 0;

                for (int x = 0; x < width; index += 2, ++x)
                {
                    // The low byte comes first, so source bytes 0x1F, 0x7C give 0x7C1F.
                    tmp = source[rowOffset + index] | (source[rowOffset + index + 1] << 8);

                    // Each 5-bit field (0..31) is scaled by 255/31 and rounded by adding 0.5
                    // before the cast, so 31 becomes 255 and 16 becomes 132; bit 15 is ignored.
                    red = (byte)(8.225806451612904 * ((tmp & 0b0111110000000000) >> 10) + 0.5);
                    green = (byte)(8.225806451612904 * ((tmp & 0b0000001111100000) >> 5) + 0.5);
                    blue = (byte)(8.225806451612904 * (tmp & 0b0000000000011111) + 0.5);

                    // All-zero channels give r = 1, which would make the divisions by 1 - r below
                    // divide by zero, so black is written here and the rest of the loop body is
                    // skipped.
                    if ((blue == 0) && (green == 0 && red == 0))
                    {
                        destination[indexNew++] = 0;
                        destination[indexNew++] = 0;
                        destination[indexNew++] = 0;
                        destination[indexNew++] = 0;

                        continue;
                    }

                    // White gives r = 0 and the general path would produce the same four 255
                    // bytes.
                    if (blue == 255 && green == 255 && red == 255)
                    {
                        destination[indexNew++] = 255;
                        destination[indexNew++] = 255;
                        destination[indexNew++] = 255;
                        destination[indexNew++] = 255;
                    }
                    else
                    {
                        var c = 1d - blue / 255d;
                        var m1 = 1d - green / 255d;
                        var y = 1d - red / 255d;
                        // r is the smallest of the three complements, capped at 1; c is taken from
                        // blue and y from red, so the first byte written below derives from red
                        // and the third from blue.
                        r = Math.Min(Math.Min(Math.Min(1, y), m1), c);

                        // Removing r and dividing by 1 - r rescales each remainder to 0..1; for
                        // red=255, green=0, blue=0, r is 0 and nothing changes.
                        y = (y - r) / (1 - r);
                        m1 = (m1 - r) / (1 - r);
                        c = (c - r) / (1 - r);

                        // Multiplying back by 1 - r returns each input channel up to truncation,
                        // so red=255, green=0, blue=0 is written as 255, 0, 0, 255.
                        blue = (byte)Math.Max(0, Math.Min(255, 255 * (1 - y) * (1 - r)));
                        green = (byte)Math.Max(0, Math.Min(255, 255 * (1 - m1) * (1 - r)));
                        red = (byte)Math.Max(0, Math.Min(255, 255 * (1 - c) * (1 - r)));

                        // 1 - r equals the largest channel over 255, so this fourth byte is the
                        // largest of the three channels; for 200, 50, 10 it is 200.
                        var alpha = (byte)Math.Max(0, Math.Min(255, 255 * (1 - r)));

                        destination[indexNew++] = blue;
                        destination[indexNew++] = green;
                        destination[indexNew++] = red;
                        destination[indexNew++] = alpha;
                    }
                }
            }
        }

        /// <summary>
        /// Runs the same steps as FilterForward; only the unpacking differs, with red in the top
        /// five bits and a six-bit green.
        /// </summary>
        protected override void FilterInverse(byte[] source, int sourceOffset, int sourceEnd, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
        {
            int indexNew;

            for (int i = 0; i < height; ++i)
            {
                double r;
                int tmp;
                byte red;
                byte green;
                byte blue;

                var rowOffset = sourceOffset + TargetStride * i;
                indexNew = i * destinationStride + destinationOffset;
                var index = 0;

                for (int x = 0; x < width; index += 2, ++x)
                {
                    tmp = source[rowOffset + index] | (source[rowOffset + index + 1] << 8);

                    red = (byte)(8.225806451612904 * ((tmp & 0b1111100000000000) >> 11) + 0.5);
                    // The six-bit green (0..63) is scaled by 255/63, so 63 becomes 255 and 32
                    // becomes 130.
                    green = (byte)(4.0476190476190474 * ((tmp & 0b0000011111100000) >> 5) + 0.5);
                    blue = (byte)(8.225806451612904 * (tmp & 0b0000000000011111) + 0.5);

                    if ((blue == 0) && (green == 0 && red == 0))
                    {
                        destination[indexNew++] = 0;
                        destination[indexNew++] = 0;
                        destination[indexNew++] = 0;
                        destination[indexNew++] = 0;

                        continue;
                    }

                    if (blue == 255 && green == 255 && red == 255)
                    {
                        destination[indexNew++] = 255;
                        destination[indexNew++] = 255;
                        destination[indexNew++] = 255;
                        destination[indexNew++] = 255;
                    }
                    else
                    {
                        var c = 1d - blue / 255d;
                        var m1 = 1d - green / 255d;
                        var y = 1d - red / 255d;
                        r = Math.Min(Math.Min(Math.Min(1, y), m1), c);

                        y = (y - r) / (1 - r);
                        m1 = (m1 - r) / (1 - r);
                        c = (c - r) / (1 - r);

                        blue = (byte)Math.Max(0, Math.Min(255, 255 * (1 - y) * (1 - r)));
                        green = (byte)Math.Max(0, Math.Min(255, 255 * (1 - m1) * (1 - r)));
                        red = (byte)Math.Max(0, Math.Min(255, 255 * (1 - c) * (1 - r)));

                        var alpha = (byte)Math.Max(0, Math.Min(255, 255 * (1 - r)));

                        destination[indexNew++] = blue;
                        destination[indexNew++] = green;
                        destination[indexNew++] = red;
                        destination[indexNew++] = alpha;
                    }
                }
            }
        }
    }
}
