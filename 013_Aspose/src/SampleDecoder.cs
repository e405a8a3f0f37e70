internal sealed class SampleDecoder : PixelDecoderBase
    {
        private readonly int bytesPerPixel;
        private readonly bool littleEndian;

        public SampleDecoder(int bitsPerPixel, int width, int height, BlockRegion region, ByteOrder byteOrder)
            : base(bitsPerPixel, width, height, region)
        {
            this.bytesPerPixel = bitsPerPixel / 8;
            this.littleEndian = byteOrder == ByteOrder.LittleEndian;
        }

        /// <summary>
        /// Each pixel holds four 16-bit samples with alpha last, in the configured byte order. Only
        /// the first eight bytes are read, and offset then advances by bytesPerPixel. Each pixel
        /// writes one long at position, which is advanced by one.
        /// </summary>
        protected override void WriteRow(object destination, ref int position, byte[] source, int offset, int length, int count)
        {
            int num1;
            int num2;
            int num3;
            int num4;
            int index;
            int num5;
            int num6;
            int num7;
            int num8;
            float num9;
            int index2;
            long[] numArray = (long[])destination;
            bool flag = this.littleEndian;
            for (index = 0; index < count; ++index)
            {
                if (flag)
                {
                    num5 = (int)source[offset + 1] << 8 | (int)source[offset];
                    num6 = (int)source[offset + 3] << 8 | (int)source[offset + 2];
                    num7 = (int)source[offset + 5] << 8 | (int)source[offset + 4];
                    num8 = (int)source[offset + 7] << 8 | (int)source[offset + 6];
                }
                else
                {
                    num5 = (int)source[offset] << 8 | (int)source[offset + 1];
                    num6 = (int)source[offset + 2] << 8 | (int)source[offset + 3];
                    num7 = (int)source[offset + 4] << 8 | (int)source[offset + 5];
                    num8 = (int)source[offset + 6] << 8 | (int)source[offset + 7];
                }
                // Divides the colour by alpha to restore full intensity. For example, alpha 32768
                // and a sample of 16384 give 16384 * 65535 / 32768 = 32767.5, which rounds to
                // 32768.
                if (num8 != 0)
                {
                    num9 = (float)ushort.MaxValue / (float)num8;
                    num1 = (int)(num5 * num9 + 0.5);
                    num2 = (int)(num6 * num9 + 0.5);
                    num3 = (int)(num7 * num9 + 0.5);
                }
                else
                {
                    // With zero alpha, samples pass through unchanged so there is no division by
                    // zero.
                    num1 = num5;
                    num2 = num6;
                    num3 = num7;
                }
                num4 = num8;
                // A sample larger than alpha would scale past 16 bits.
                if (num1 > (int)ushort.MaxValue)
                    num1 = (int)ushort.MaxValue;
                if (num2 > (int)ushort.MaxValue)
                    num2 = (int)ushort.MaxValue;
                if (num3 > (int)ushort.MaxValue)
                    num3 = (int)ushort.MaxValue;
                // Alpha goes in bits 48 to 63, then the samples in reading order. An alpha of
                // 0x8000 or more makes the long negative.
                long num10 = (long)num4 << 48 | (long)num1 << 32 | (long)num2 << 16 | (long)num3;
                long[] numArray2 = numArray;
                index2 = position;
                position = index2 + 1;
                long num11 = num10;
                numArray2[index2] = num11;
                offset += this.bytesPerPixel;
            }
        }
    }
