/*
 * Decodes horizontally differenced pixels made of four 16-bit samples. Each stored sample is the
 * difference from the same sample of the previous pixel, and decoding adds it to a running sum.
 * The four sums live in fields that BeginRow clears, so each row starts from zero. Both unpacking
 * methods continue from those fields and save them back, so the calls within a row must come in
 * pixel order. UnpackSamples stores each decoded pixel packed into a long, while UnpackRowBytes
 * only advances the sums.
 */
using System.Collections.Generic;

namespace Aspose.Drawing
{
    internal sealed class DeltaDecoder16 : PackedBitmapReader
    {
        private readonly int bytesPerPixel;

        private readonly bool isLittleEndian;

        private int previous0;

        private int previous1;

        private int previous2;

        private int previous3;

        public DeltaDecoder16(int bitsPerPixel, int value1, int value2, ImageRegion region, ByteOrder byteOrder)
            : base(bitsPerPixel, value1, value2, region)
        {
            bytesPerPixel = bitsPerPixel / 8;
            // Any byte order other than LittleEndian is read as big-endian.
            isLittleEndian = byteOrder == ByteOrder.LittleEndian;
        }

        protected override void UnpackSamples(object destination, ref int pos, IList<byte> buffer, int posInBuffer, int amountPixels, int step)
        {
            long[] array = (long[])destination;
            int sum0 = previous0;
            int sum1 = previous1;
            int sum2 = previous2;
            int sum3 = previous3;
            bool littleEndian = isLittleEndian;
            for (int i = 0; i < step; i++)
            {
                int delta0;
                int delta1;
                int delta2;
                int delta3;
                if (littleEndian)
                {
                    // In little-endian order the low byte comes first, so bytes 34 12 give 0x1234.
                    delta0 = (buffer[posInBuffer + 1] << 8) | buffer[posInBuffer];
                    delta1 = (buffer[posInBuffer + 3] << 8) | buffer[posInBuffer + 2];
                    delta2 = (buffer[posInBuffer + 5] << 8) | buffer[posInBuffer + 4];
                    delta3 = (buffer[posInBuffer + 7] << 8) | buffer[posInBuffer + 6];
                }
                else
                {
                    delta0 = (buffer[posInBuffer] << 8) | buffer[posInBuffer + 1];
                    delta1 = (buffer[posInBuffer + 2] << 8) | buffer[posInBuffer + 3];
                    delta2 = (buffer[posInBuffer + 4] << 8) | buffer[posInBuffer + 5];
                    delta3 = (buffer[posInBuffer + 6] << 8) | buffer[posInBuffer + 7];
                }
                // The sums wrap modulo 65536: a previous sum of 0xFFF0 plus a delta of 0x0020
                // gives 0x0010.
                sum0 = (sum0 + delta0) & 0xFFFF;
                sum1 = (sum1 + delta1) & 0xFFFF;
                sum2 = (sum2 + delta2) & 0xFFFF;
                sum3 = (sum3 + delta3) & 0xFFFF;
                // Sample 3 goes into the top 16 bits, with samples 0, 1 and 2 below it, so sums of
                // 1, 2, 3 and 4 pack as 0x0004000100020003.
                long packed = ((long)sum3 << 48) | ((long)sum0 << 32) | ((long)sum1 << 16) | (long)sum2;
                array[pos++] = packed;
                // The position advances by bitsPerPixel / 8 bytes, for example 8 bytes at 64 bits
                // per pixel.
                posInBuffer += bytesPerPixel;
            }
            previous0 = sum0;
            previous1 = sum1;
            previous2 = sum2;
            previous3 = sum3;
        }

        protected override void BeginRow()
        {
            // With all sums at zero, the deltas of a row's first pixel become its sample values.
            previous0 = 0;
            previous1 = 0;
            previous2 = 0;
            previous3 = 0;
        }

        /// <summary>
        /// Runs the same accumulation over amountPixels pixels without writing any output, leaving
        /// the fields as if those pixels had been decoded.
        /// </summary>
        protected override void UnpackRowBytes(IList<byte> data, int index, int alpha, int amountPixels)
        {
            int sum0 = previous0;
            int sum1 = previous1;
            int sum2 = previous2;
            int sum3 = previous3;
            bool littleEndian = isLittleEndian;
            for (int i = 0; i < amountPixels; i++)
            {
                int delta0;
                int delta1;
                int delta2;
                int delta3;
                if (littleEndian)
                {
                    delta0 = (data[index + 1] << 8) | data[index];
                    delta1 = (data[index + 3] << 8) | data[index + 2];
                    delta2 = (data[index + 5] << 8) | data[index + 4];
                    delta3 = (data[index + 7] << 8) | data[index + 6];
                }
                else
                {
                    delta0 = (data[index] << 8) | data[index + 1];
                    delta1 = (data[index + 2] << 8) | data[index + 3];
                    delta2 = (data[index + 4] << 8) | data[index + 5];
                    delta3 = (data[index + 6] << 8) | data[index + 7];
                }
                sum0 = (sum0 + delta0) & 0xFFFF;
                sum1 = (sum1 + delta1) & 0xFFFF;
                sum2 = (sum2 + delta2) & 0xFFFF;
                sum3 = (sum3 + delta3) & 0xFFFF;
                index += bytesPerPixel;
            }
            previous0 = sum0;
            previous1 = sum1;
            previous2 = sum2;
            previous3 = sum3;
        }
    }
}
