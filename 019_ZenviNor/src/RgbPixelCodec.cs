/*
 * Converts between packed int pixels and byte triples. EncodePixels writes bits 16-23, 8-15 and
 * 0-7 of each pixel as consecutive bytes, ConvertRgbToArgb reads them back, and IsValidStream
 * defers to StreamFormatDetector2.
 */
using System.IO;

internal sealed class RgbPixelCodec : RasterImageCodec
{
    protected override ColorValue __n3b5f9ae8a0a1b1a9bfeadf40()
    {
        return ColorValue.GetBgrTriple();
    }

    protected override byte[] EncodePixels(int[] pixels)
    {
        byte[] array = new byte[pixels.Length * __n3b5f9ae8a0a1b1a9bfeadf40().GetComponentCount()];
        for (int i = 0; i < pixels.Length; i++)
        {
            array[3 * i] = (byte)(pixels[i] >> 16);
            array[3 * i + 1] = (byte)(pixels[i] >> 8);
            array[3 * i + 2] = (byte)pixels[i];
        }
        return array;
    }

    protected override bool IsValidStream(Stream stream)
    {
        return StreamFormatDetector2.HasSecondSignature(stream);
    }

    protected override void ConvertRgbToArgb(int[] pixels, byte[] data, int plane)
    {
        for (int i = 0; i < pixels.Length; i++)
        {
            // Keeps each pixel's existing top byte and reads three bytes at stride plane: with
            // plane 4, pixel 2 reads data[8] to data[10].
            pixels[i] = (pixels[i] & -16777216) | (data[i * plane] << 16) | (data[i * plane + 1] << 8) | data[i * plane + 2];
        }
    }
}
