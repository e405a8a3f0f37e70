/*
 * Writes TIFF scanlines with 16 bits per channel, from either 64-bit pixels with 16-bit channels
 * or 32-bit ARGB ints. Alpha goes in the last slot when values are 64 bits, and colors are
 * premultiplied when the options ask for associated alpha.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff;
using SelneNo.ImageOptions;

internal partial class RgbaRowWriter : PaletteScanlineWriterBase
{
    public RgbaRowWriter(TiffOptions options, int width, int height, int read, int valueBytesNumber, MemoryCache memoryCache)
        : base(options, width, height, read, valueBytesNumber, memoryCache)
    {
        hasAlphaChannel = valueBytesNumber == 64;
        alphaIsPremultiplied = hasAlphaChannel && options.AlphaStorage == SelneNo.FileFormats.Tiff.Enums.TiffAlphaStorage.Associated;
        // channelCount is bits per pixel over eight and serves as the byte stride between written
        // pixels.
        channelCount = bitsPerPixel / 8;
    }

    protected override void WriteRgba64Rows(long[] row, int left, int rowLen)
    {
        int index = bufferIndex;
        byte[] buf = buffer;
        for (int i = 0; i < rowLen; i++)
        {
            long value = row[left++];
            long a = (value >> 48) & 0xffff;
            long r = (value >> 32) & 0xffff;
            long g = (value >> 16) & 0xffff;
            long b = value & 0xffff;

            if (hasAlphaChannel)
            {
                // Channels are written high byte first. Alpha is stored before premultiplying, so
                // it keeps its own value.
                buf[index + 6] = (byte)((a >> 8) & 0x00ff);
                buf[index + 7] = (byte)(a & 0x00ff);

                if (alphaIsPremultiplied)
                {
                    // With a=0x8000, r=0xffff becomes 0x8000.
                    r = r * a / 0xffff;
                    g = g * a / 0xffff;
                    b = b * a / 0xffff;
                }
            }

            buf[index + 0] = (byte)((r >> 8) & 0x00ff);
            buf[index + 1] = (byte)(r & 0x00ff);
            buf[index + 2] = (byte)((g >> 8) & 0x00ff);
            buf[index + 3] = (byte)(g & 0x00ff);
            buf[index + 4] = (byte)((b >> 8) & 0x00ff);
            buf[index + 5] = (byte)(b & 0x00ff);
            index += channelCount;
        }

        bufferIndex = index;
    }

    protected override void WriteRgba32Rows(int[] row, int left, int rowLen)
    {
        int index = bufferIndex;
        byte[] buf = buffer;
        for (int i = 0; i < rowLen; i++)
        {
            int value = row[left++];
            int a = (value >> 24) & 0xff;
            int r = (value >> 16) & 0xff;
            int g = (value >> 8) & 0xff;
            int b = value & 0xff;

            if (hasAlphaChannel)
            {
                // 8-bit values fill the first byte of each two-byte slot and the second byte is
                // zero, matching the high-byte-first order of the 64-bit path.
                buf[index + 6] = (byte)a;
                buf[index + 7] = 0;

                if (alphaIsPremultiplied)
                {
                    // With a=128, r=200 becomes 200*128/255 = 100.
                    r = r * a / 0xff;
                    g = g * a / 0xff;
                    b = b * a / 0xff;
                }
            }

            buf[index + 0] = (byte)r;
            buf[index + 1] = 0;
            buf[index + 2] = (byte)g;
            buf[index + 3] = 0;
            buf[index + 4] = (byte)b;
            buf[index + 5] = 0;
            index += channelCount;
        }

        bufferIndex = index;
    }
}
