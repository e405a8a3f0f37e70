/*
 * Turns packed 8-byte pixel records into 64-bit values in a long array, following the TIFF byte
 * order chosen at construction. Each WritePixels call reads count pixels from data starting at
 * offset. It stores them from the caller's index onward and advances that index by reference, so
 * consecutive calls append to the same array.
 */
namespace SelneNo
{
    using SelneNo.FileFormats.Tiff.Enums;

    internal sealed class ByteOrderedLongReader : BitPackedPixelWriter
    {
        private readonly int bytesPerPixel;
        private readonly bool isLittleEndian;

        public ByteOrderedLongReader(int bitsPerPixel, int sampleCount, int rowLength, Rectangle bounds, TiffByteOrder byteOrder)
            : base(bitsPerPixel, sampleCount, rowLength, bounds)
        {
            // Whole bytes per pixel, with fractional bits dropped. For example, 64 bits gives 8.
            // This is the stride between pixels in data, while each pixel always reads eight
            // bytes.
            this.bytesPerPixel = bitsPerPixel / 8;
            this.isLittleEndian = byteOrder == TiffByteOrder.LittleEndian;
        }

        protected override void WritePixels(object destination, ref int index, byte[] data, int offset, int row, int count)
        {
            int i;
            long[] pixels = (long[])destination;
            bool littleEndian = this.isLittleEndian;
            for (i = 0; i < count; i++)
            {
                int first;
                int second;
                int third;
                int fourth;
                // Each pixel is read as four 16-bit words. Little-endian takes the low byte first,
                // so bytes 0x34 0x12 give 0x1234. Big-endian takes the high byte first, so the
                // same bytes give 0x3412.
                if (littleEndian)
                {
                    first = data[offset + 1] << 8
                        | data[offset];
                    second = data[offset + 3] << 8
                        | data[offset + 2];
                    third = data[offset + 5] << 8
                        | data[offset + 4];
                    fourth = data[offset + 7] << 8
                        | data[offset + 6];
                }
                else
                {
                    first = data[offset]
                        << 8 | data[offset + 1];
                    second = data[offset + 2]
                        << 8 | data[offset + 3];
                    third = data[offset + 4]
                        << 8 | data[offset + 5];
                    fourth = data[offset + 6]
                        << 8 | data[offset + 7];
                }

                // The words are packed from the top down in the order fourth, first, second,
                // third. The fourth word fills bits 48-63 and the third word fills bits 0-15.
                // Every word holds at most 16 bits, so none of them sign-extends into the others.
                long value = (long)fourth << 48
                    | (long)first << 32
                    | (long)(uint)second << 16
                    | (uint)third;
                long[] target = pixels;
                // Stores the value at the current index and moves the caller's index forward by
                // one.
                ref int indexRef = ref index;
                int current = index;
                indexRef = current + 1;
                target[current] = value;
                offset += this.bytesPerPixel;
            }
        }
    }
}
