/// <summary>
/// Decodes rows of four 16-bit samples per pixel into longs, reading each sample in the byte order
/// chosen at construction. The first three samples are divided by the fourth, alpha, scaled to
/// 0..65535 and clamped. Alpha and the three results are then packed as 16-bit lanes, highest
/// first. Each packed value goes to the caller's long array at the shared position, which advances
/// once per pixel.
/// </summary>
internal sealed class SampleDecoder : PixelDecoderBase
    {
        private readonly int bytesPerPixel;
        private readonly bool littleEndian;

        public SampleDecoder(int bitsPerPixel, int width, int height, BlockRegion region, ByteOrder byteOrder)
            : base(bitsPerPixel, width, height, region)
        {
            // The source offset advances by this many bytes per pixel; 64 bits per pixel gives 8.
            this.bytesPerPixel = bitsPerPixel / 8;
            this.littleEndian = byteOrder == ByteOrder.LittleEndian;
        }

        protected override void WriteRow(object destination, ref int position, byte[] source, int offset, int length, int count)
        {
            int result1;
            int result2;
            int result3;
            int resultAlpha;
            int index;
            int sample1;
            int sample2;
            int sample3;
            int alpha;
            float scale;
            int index2;
            // The destination must be a long array, or the cast throws InvalidCastException.
            long[] numArray = (long[])destination;
            bool isLittleEndian = this.littleEndian;
            for (index = 0; index < count; ++index)
            {
                if (isLittleEndian)
                {
                    // The low byte comes first, so bytes 0x34, 0x12 give 0x1234.
                    sample1 = source[offset + 1] << 8 | source[offset];
                    sample2 = source[offset + 3] << 8 | source[offset + 2];
                    sample3 = source[offset + 5] << 8 | source[offset + 4];
                    alpha = source[offset + 7] << 8 | source[offset + 6];
                }
                else
                {
                    sample1 = source[offset] << 8 | source[offset + 1];
                    sample2 = source[offset + 2] << 8 | source[offset + 3];
                    sample3 = source[offset + 4] << 8 | source[offset + 5];
                    alpha = source[offset + 6] << 8 | source[offset + 7];
                }
                // Zero alpha keeps the samples as they are, which also avoids dividing by zero.
                if (alpha != 0)
                {
                    // For example, alpha 32768 gives a scale of about 2.0, so sample 16384 becomes
                    // 16384 × 1.99997 + 0.5 ≈ 32768.
                    scale = (float)ushort.MaxValue / (float)alpha;
                    result1 = (int)(sample1 * scale + 0.5);
                    result2 = (int)(sample2 * scale + 0.5);
                    result3 = (int)(sample3 * scale + 0.5);
                }
                else
                {
                    result1 = sample1;
                    result2 = sample2;
                    result3 = sample3;
                }
                resultAlpha = alpha;
                // A sample above alpha scales past 65535, so each result is clamped to keep it
                // within its 16-bit lane.
                if (result1 > ushort.MaxValue)
                    result1 = ushort.MaxValue;
                if (result2 > ushort.MaxValue)
                    result2 = ushort.MaxValue;
                if (result3 > ushort.MaxValue)
                    result3 = ushort.MaxValue;
                // Alpha takes bits 48–63 and the three samples take bits 32–47, 16–31 and 0–15;
                // alpha of 32768 or more sets the sign bit, making the long negative.
                long packed = (long)resultAlpha << 48 | (long)result1 << 32 | (long)result2 << 16 | (long)result3;
                index2 = position;
                // Because position is passed by ref, the caller's index ends count entries further
                // on.
                position = index2 + 1;
                numArray[index2] = packed;
                offset += this.bytesPerPixel;
            }
        }
    }
