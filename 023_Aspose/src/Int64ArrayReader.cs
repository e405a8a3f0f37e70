/*
 * Unpacks 64-bit samples by reading each one as four 16-bit words in the configured byte order and
 * placing those words into a long in a fixed arrangement.
 */
using System.Collections.Generic;

internal sealed class Int64ArrayReader : PackedBitmapReader
{
    private readonly int bytesPerSample;

    private readonly bool littleEndian;

    public Int64ArrayReader(int bitDepth, int channels, int width, ImageRegion region, ByteOrder byteOrder) : base(bitDepth, channels, width, region)
    {
        // This is the stride between samples; a bit depth of 64 gives 8 bytes.
        bytesPerSample = bitDepth / 8;
        littleEndian = byteOrder == ByteOrder.LittleEndian;
    }

    protected override void UnpackSamples(object target, ref int index, IList<byte> source, int offset, int row, int count)
    {
        long[] samples = (long[])target;
        bool isLittleEndian = littleEndian;

        for (int i = 0; i < count; i++)
        {
            int first, second, third, fourth;
            if (isLittleEndian)
            {
                // Each word combines two bytes. In little-endian order the higher-addressed byte
                // is the high byte, and in big-endian order the lower-addressed byte is.
                first = source[offset + 1] << 8 | source[offset];
                second = source[offset + 3] << 8 | source[offset + 2];
                third = source[offset + 5] << 8 | source[offset + 4];
                fourth = source[offset + 7] << 8 | source[offset + 6];
            }
            else
            {
                first = source[offset] << 8 | source[offset + 1];
                second = source[offset + 2] << 8 | source[offset + 3];
                third = source[offset + 4] << 8 | source[offset + 5];
                fourth = source[offset + 6] << 8 | source[offset + 7];
            }

            // The fourth word goes on top, followed by the first, second and third. For example,
            // words 1, 2, 3, 4 give 0x0004000100020003. All words are non-negative, so the OR adds
            // no sign bits.
            samples[index++] = (long)fourth << 48 | (long)first << 32 | (long)second << 16 | third;
            offset += bytesPerSample;
        }
    }
}
