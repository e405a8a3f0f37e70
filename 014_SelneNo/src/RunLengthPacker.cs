/*
 * Inverts packed samples in place. Each pixel is split into channels whose bit widths come from
 * the constructor array, and each channel value v of width w is replaced by (2^w - 1) - v at the
 * same bit position. The base class receives the sum of the widths. The bit count, accumulator and
 * bit offset carry across pixels within a row, and OnRowStart clears them.
 */
using System;

    internal sealed class RunLengthPacker : ScanlineBitReader
    {
        private readonly ushort[] bitWidths;
        private int bitCount;
        private int accumulator;
        private int bitOffset;

        public RunLengthPacker(ushort[] widths, int width, int height, SelneNo.Rectangle bounds) : base(SumWidths(widths), width, height, bounds)
        {
            bitWidths = widths;
        }

        /// <summary>
        /// Makes one InvertSamples call per pixel. Each call starts at the bit offset the previous
        /// one left and moves offset forward by reference; position then advances by count.
        /// </summary>
        protected override void WriteSegment(ref int position, byte[] buffer, int offset, int start, int count)
        {
            for (int i = 0; i < count; i++)
            {
                InvertSamples(buffer, ref offset, bitOffset, 1);
            }

            position = position + count;
        }

        protected override void OnRowStart()
        {
            bitCount = 0;
            accumulator = 0;
            bitOffset = 0;
        }

        /// <summary>
        /// For example, widths {5, 6, 5} sum to 16.
        /// </summary>
        private static int SumWidths(ushort[] widths)
        {
            int sum = 0;
            for (int i = 0; i < widths.Length; i++)
            {
                sum += widths[i];
            }

            return sum;
        }

        private void InvertSamples(byte[] buffer, ref int offset, int bitPosition, int pixelCount)
        {
            int width, writeBit, channel, mask;
            // remaining is the pixel's bit total, computed in long before narrowing to int.
            int remaining = (int) ((long) pixelCount * (long) GetBitsPerPixel());
            while (remaining > 0)
            {
                channel = 0;
                while (channel < bitWidths.Length)
                {
                    width = bitWidths[channel];
                    // writeOffset and writeBit remember where this channel's bits began, so the
                    // inverted value is written back to the same spot.
                    int writeOffset = offset;
                    writeBit = bitPosition;
                    int i, taken, value;
                    while (bitCount < width)
                    {
                        // Reads no more bits than the channel still needs or than are left in the
                        // current byte. For example, width 6 at bitPosition 5 takes 3 bits, then
                        // the other 3 from the next byte.
                        int bits = Math.Min(width - bitCount, 8 - bitPosition);
                        mask = 0;
                        for (i = 0; i < bits; i++)
                        {
                            mask = (mask << 1) | 1;
                        }

                        // The mask is bits ones shifted to bitPosition, so bits are read from the
                        // byte's low end upward and appended below the accumulator's earlier bits.
                        mask <<= bitPosition;
                        accumulator <<= bits;
                        accumulator |= ((buffer[offset] & mask) >> bitPosition);
                        // Consumes only the bits needed for this channel.
                        taken = Math.Min(bits, remaining);
                        bitCount += (taken);
                        remaining -= (taken);
                        bitPosition += taken;
                        if (bitPosition == 8)
                        {
                            bitPosition = 0;
                            offset++;
                        }
                    }

                    while (bitCount >= width)
                    {
                        value = accumulator;
                        // Complements within the width: width 4 and value 3 give 15 - 3 = 12.
                        value = (1 << width) - 1 - value;
                        WriteBits(buffer, writeOffset, writeBit, width, value);
                        channel++;
                        bitCount -= (width);
                        writeBit += width;
                        // Keeps writeBit under 8 by moving whole bytes into writeOffset; for
                        // example, writeBit 10 becomes offset + 1, bit 2.
                        if (writeBit > 7)
                        {
                            writeOffset += writeBit / 8;
                            writeBit %= 8;
                        }

                        if (channel == bitWidths.Length)
                        {
                            break;
                        }

                        width = bitWidths[channel];
                    }
                }
            }

            // Saved so the next pixel starts mid-byte where this one ended.
            bitOffset = bitPosition;
        }

        /// <summary>
        /// Writes value's high bits first, filling from bitPosition in the first byte and from bit
        /// 0 in each later byte, and clears only the masked bits so neighboring bits keep their
        /// values. For example, width 6 at bit 5 puts the top 3 bits into bits 5 to 7 and the low 3
        /// bits into the next byte's bits 0 to 2.
        /// </summary>
        private void WriteBits(byte[] buffer, int offset, int bitPosition, int width, int value)
        {
            int remaining = width;
            while (remaining > 0)
            {
                int bits = Math.Min(remaining, 8 - bitPosition);
                int mask = ((1 << bits) - 1) << bitPosition;
                byte part = (byte) ((value >> (remaining - bits)) & ((1 << bits) - 1));
                part <<= bitPosition;
                buffer[offset] &= (byte) (mask ^ 255);
                buffer[offset] |= (byte) (part & mask);
                remaining -= bits;
                bitPosition = 0;
                offset++;
            }
        }
    }
