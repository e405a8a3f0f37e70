/*
 * Converts raw row bytes into packed int or long pixel values for its base loader, copying one
 * channel into three slots.
 */
using System;

internal sealed class SixteenBitRowConverter : PixelLoaderBase
{
    #region Constructors
    public SixteenBitRowConverter(Aspose.PSD.IPartialArgb32PixelLoader pixelLoader, PngEncoderSettings reader)
        : base(pixelLoader, reader)
    {
    }
    #endregion

    #region Methods

    protected override unsafe int[] ToInts(byte[] buffer)
    {
        int bufferSize = buffer.Length;
        int[] result = new int[bufferSize >> 1];

        fixed (byte* inBuf = buffer)
        {
            byte* inp = inBuf;
            byte* end = inp + bufferSize;
            fixed (int* vBuf = result)
            {
                int* outp = vBuf;
                // Each byte pair becomes one int: the second byte fills the top 8 bits and the
                // first is repeated in the lower three, so {0x80, 0xFF} gives 0xFF808080.
                do
                {
                    *outp = ((*(inp + 1) << 24) | (*(inp) << 0x10) | (*(inp) << 0x8) | (*(inp)));
                    outp++;
                    inp += 2;
                } while (inp < end);
            }
        }

        return result;
    }

    protected override long[] ToLongs(byte[] buffer)
    {
        int i = 0;
        long B;
        var bufferSize = buffer.Length;
        var result = new long[bufferSize / 4];
        Int64 index = 0;
        for (; i < bufferSize; i += 4)
        {
            long W = (Int64)(buffer[i + 0] << 8 | buffer[i + 1]);
            B = (long)(buffer[i + 2] << 8 | buffer[i + 3]);
            // Each 4 bytes hold two big-endian 16-bit values; the first fills the top 16 bits and
            // the second is repeated below it, so {0x12, 0x34, 0xAB, 0xCD} gives
            // 0x1234ABCDABCDABCD.
            result[index++] = (long)(W << 48 | B << 32 | B << 16 | B);
        }

        return result;
    }
    #endregion
}
