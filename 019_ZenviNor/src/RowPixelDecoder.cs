/*
 * Fills an int pixel buffer for a raster writer by pulling each pixel from the decompressor as
 * four bytes and packing them into one int. With bitmap data given at construction, the bytes are
 * packed in the order received, first byte highest. Otherwise they are read as red, green, blue
 * and alpha, inverted, scaled by inverse alpha, and packed as an opaque RGB value. The
 * decompressor is reset at each row start and copies raw blocks on segment writes.
 */
using System.Collections.Generic;
using ZenviNor;

internal sealed class RowPixelDecoder : RasterBitWriter
{
    private readonly IDecompressor _decoder;
    private System.IO.MemoryStream _bitmapData;

    public RowPixelDecoder(int width, int height, int bitsPerPixel, Rectangle rect, IDecompressor decoder)
        : base(width, height, bitsPerPixel, rect)
    {
        _decoder = decoder;
    }

    public RowPixelDecoder(System.IO.MemoryStream bitmapData, int width, int height, int bpp, Rectangle rect, IDecompressor decoder)
        : base(width, height, bpp, rect)
    {
        _decoder = decoder;
        _bitmapData = bitmapData;
    }

    protected override void WritePixels(object dataBuffer, ref int initPos, System.Collections.Generic.IList<byte> data, int startIndex, int size, int count)
    {
        int[] intBuffer = (int[])dataBuffer;

        // The stream's contents are not read here; its presence only selects the packing.
        if (_bitmapData != null)
        {
            for (int cur = 0; cur < count; cur++)
            {
                var pixelData = _decoder.Decode(data, ref startIndex);
                int blue = pixelData[0] << 24;
                int green = pixelData[1] << 16;
                int red = pixelData[2] << 8;
                int alpha = pixelData[3];

                int resData = blue | green | red | alpha;
                intBuffer[initPos++] = resData;
            }

            return;
        }

        for (int cur = 0; cur < count; cur++)
        {
            var pixelData = _decoder.Decode(data, ref startIndex);

            var red = pixelData[0];
            var green = pixelData[1];
            var blue = pixelData[2];
            var alpha = pixelData[3];

            // Worked example: red 55 with alpha 0 gives (200*255)/255 = 200, while any channel
            // with alpha 255 gives 0, so fully opaque input becomes black.
            int red0 = ((255 - red) * (255 - alpha)) / 255;
            int green0 = ((255 - green) * (255 - alpha)) / 255;
            int blue0 = ((255 - blue) * (255 - alpha)) / 255;

            int resData = 255 << 24 | red0 << 16 | green0 << 8 | blue0;
            intBuffer[initPos++] = resData;
        }
    }

    protected override void OnRowStart()
    {
        this._decoder.Reset();
    }

    protected override void OnSegmentWrite(System.Collections.Generic.IList<byte> imageBits, int initPos, int size, int count)
    {
        this._decoder.CopyBlock(imageBits, initPos, size, count);
    }
}
