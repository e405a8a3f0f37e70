/*
 * Expands packed four-byte samples into 32-bit pixels. When a palette stream is present, the four
 * bytes are packed as they are, first byte highest. Without one, they are read as CMYK and
 * converted to opaque RGB.
 */
using System.IO;
using SelneNo;

internal class PackedScanlineDecoder : BitPackedPixelWriter
{
    #region Constructor

    protected readonly int pixelStride;
    private MemoryStream _paletteStream;

    public PackedScanlineDecoder(MemoryStream paletteStream, int bitsPerSample, int width, int height, Rectangle invalidRectangle)
        : base(bitsPerSample, width, height, invalidRectangle)
    {
        // Bytes from one pixel start to the next, e.g. 4 for 32 bits per sample; each pixel still
        // reads four bytes.
        pixelStride = bitsPerSample / 8;
        _paletteStream = paletteStream;
    }

    #endregion

    #region Overrides of BitPackedPixelWriter

    protected override void WritePixels(object imageData, ref int idx, byte[] data, int offset, int bitsPerSample, int lenght)
    {
        int[] result;
        result = (int[])imageData;
        int i;
        // Only the presence of the stream is checked; its contents are not read here.
        if (_paletteStream != null)
        {
            for (i = 0; i < lenght; ++i)
            {
                int pixelColor = data[offset] << 24;
                pixelColor |= (data[offset + 1] << 16);
                pixelColor |= (data[offset + 2] << 8);
                pixelColor |= data[offset + 3];

                result[idx++] = pixelColor;
                offset += pixelStride;
            }
        }
        else
        {
            i = 0;
            while (i < lenght)
            {
                int k = data[offset];
                int l = data[offset + 1];
                int m = data[offset + 2];
                int n = data[offset + 3];

                // Inverse CMYK with integer division: (255−C)(255−K)/255 per channel. C=0, M=255,
                // Y=0, K=0 gives 0xFFFF00FF.
                int r = (255 - k) * (255 - n) / 255;
                int g = (255 - l) * (255 - n) / 255;
                int b = (255 - m) * (255 - n) / 255;

                int pixelColor = unchecked((int)0xFF000000);
                pixelColor |= r << 16;
                pixelColor |= g << 8;
                pixelColor |= b;

                result[idx++] = pixelColor;
                offset += pixelStride;
                ++i;
            }
        }
    }
    #endregion

}
