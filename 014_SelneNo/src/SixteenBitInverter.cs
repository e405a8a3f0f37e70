/*
 * Inverts 16-bit sample values in place inside a scanline buffer, replacing each word with 65535
 * minus its value and honouring the TIFF byte order given to the constructor. The constructor
 * derives the bytes and 16-bit words per sample from bitsPerSample. WriteSegment then walks the
 * buffer one sample per iteration and advances x by the count.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;

internal sealed class SixteenBitInverter : ScanlineBitReader
{
    private readonly int bytesPerSample;

    private readonly int wordsPerSample;

    private readonly bool isLittleEndian;

    public SixteenBitInverter(int bitsPerSample, int componentCount, int pixelStride, Rectangle imageBounds, TiffByteOrder byteOrder) : base(bitsPerSample, componentCount, pixelStride, imageBounds)
    {
        // Example: 48-bit samples give 6 bytes and 3 words per sample.
        bytesPerSample = bitsPerSample / 8;
        isLittleEndian = (byteOrder == TiffByteOrder.LittleEndian);
        wordsPerSample = bytesPerSample / 2;
    }

    protected override void WriteSegment(ref int x, byte[] array, int startIndex, int stride, int rowsCount)
    {
        if (isLittleEndian)
        {
            for (int i = 0; i < rowsCount; i++)
            {
                for (int j = 0; j < wordsPerSample; j++)
                {
                    // Example: little-endian bytes 0x34, 0x12 form 0x1234, and 65535 - 0x1234 =
                    // 0xEDCB, which is written back as 0xCB, 0xED.
                    ushort num = (ushort)((array[startIndex + 2 * j + 1] << 8) | array[startIndex + 2 * j]);
                    num = (ushort)(ushort.MaxValue - num);
                    array[startIndex + 2 * j + 1] = (byte)(num >> 8);
                    array[startIndex + 2 * j] = (byte)num;
                }
                startIndex += bytesPerSample;
            }
        }
        else
        {
            for (int k = 0; k < rowsCount; k++)
            {
                for (int l = 0; l < wordsPerSample; l++)
                {
                    ushort num2 = (ushort)((array[startIndex + 2 * l] << 8) | array[startIndex + 2 * l + 1]);
                    num2 = (ushort)(ushort.MaxValue - num2);
                    array[startIndex + 2 * l] = (byte)(num2 >> 8);
                    array[startIndex + 2 * l + 1] = (byte)num2;
                }
                startIndex += bytesPerSample;
            }
        }
        x += rowsCount;
    }
}
