/*
 * Decodes 64-bit TIFF samples into a long array. CopyPixels reads each sample as four 16-bit words
 * in the file's byte order and packs them into one long. It writes one value per column and
 * advances the output index it shares with the caller.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;

internal sealed class Int64TiffDecoder : PackedPixelReader
{
    private readonly int bytesPerSample;

    private readonly bool isLittleEndian;

    public Int64TiffDecoder(int bitsPerSample, int step, int offset, Rectangle rectangle, TiffByteOrder byteOrder)
        : base(bitsPerSample, step, offset, rectangle)
    {
        // With 64 bits per sample this is 8, which matches the eight bytes read for each column.
        this.bytesPerSample = bitsPerSample / 8;
        this.isLittleEndian = byteOrder == TiffByteOrder.LittleEndian;
    }

    protected override void CopyPixels(object outputBytes, ref int outputIndex, byte[] decodeBytes, int inputIndex, int rows, int columns)
    {
        long[] output = (long[])outputBytes;
        bool littleEndian = this.isLittleEndian;
        for (int column = 0; column < columns; column++)
        {
            int word0, word1, word2, word3;
            if (littleEndian)
            {
                word0 = (decodeBytes[inputIndex + 1] << 8) | decodeBytes[inputIndex];
                word1 = (decodeBytes[inputIndex + 3] << 8) | decodeBytes[inputIndex + 2];
                word2 = (decodeBytes[inputIndex + 5] << 8) | decodeBytes[inputIndex + 4];
                word3 = (decodeBytes[inputIndex + 7] << 8) | decodeBytes[inputIndex + 6];
            }
            else
            {
                word0 = (decodeBytes[inputIndex] << 8) | decodeBytes[inputIndex + 1];
                word1 = (decodeBytes[inputIndex + 2] << 8) | decodeBytes[inputIndex + 3];
                word2 = (decodeBytes[inputIndex + 4] << 8) | decodeBytes[inputIndex + 5];
                word3 = (decodeBytes[inputIndex + 6] << 8) | decodeBytes[inputIndex + 7];
            }
            // The words go in from high to low as word3, word0, word1, word2. Big-endian bytes 00
            // 01 00 02 00 03 00 04 give words 1, 2, 3, 4 and the value 0x0004000100020003. A word3
            // of 0x8000 or more makes the result negative.
            long value = ((long)word3 << 48) | ((long)word0 << 32) | ((long)word1 << 16) | (uint)word2;
            output[outputIndex++] = value;
            // inputIndex is passed by value, so only outputIndex, passed by ref, carries the
            // position back to the caller.
            inputIndex += this.bytesPerSample;
        }
    }
}
