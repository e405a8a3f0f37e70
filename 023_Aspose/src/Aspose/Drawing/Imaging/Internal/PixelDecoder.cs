/*
 * Packs decoded pixels, four bytes each in blue, green, red, fourth-byte order, into ARGB
 * integers. Both methods test the same header condition. When it holds, ReadPixelRows ignores the
 * fourth byte and sets alpha to 255, and OnRawBytesDecoded sets every fourth raw byte to 255. When
 * it does not hold, the fourth byte is used as alpha.
 */
using Aspose.Drawing.Imaging.Internal;

namespace Aspose.Drawing.Imaging.Internal;
internal sealed class PixelDecoder : BitmapCodecBase
{
    public PixelDecoder(BitmapInfoHeader header, ByteSource source, DecodeOptions options) : base(header, source, null, options)
    { }
    public override void ReadPixelRows(int[] pixels, byte[] data, ImageRegion region, int rowIndex)
    {
        int sourceIndex, targetIndex, i, j;
        // The pixel count is the product of the region's two dimensions, and data must supply four
        // bytes for each pixel.
        int pixelCount = region.c() * region.t();
        sourceIndex = 0;
        targetIndex = 0;
        if (imc().jjv() == default && imc().d().c != 17225 && imc().jjq().GetType() == typeof(BitmapHeaderBase) && ((FileHeader3)imc().jjq()).d() == 40u)
        {
            for (i = 0; i < pixelCount; i++)
            {
                byte blue = data[sourceIndex++];
                byte green = data[sourceIndex++];
                byte red = data[sourceIndex++];
                // The fourth byte is skipped; for example, bytes 10, 20, 30, x become 0xFF1E140A.
                sourceIndex++;
                int argb = unchecked((int)0xFF000000) | red << 16 | green << 8 | blue;
                pixels[targetIndex++] = argb;
            }
            return;
        }
        for (j = 0; j < pixelCount; j++)
        {
            byte blue = data[sourceIndex++];
            byte green = data[sourceIndex++];
            byte red = data[sourceIndex++];
            int argb = data[sourceIndex++] << 24 | red << 16 | green << 8 | blue;
            pixels[targetIndex++] = argb;
        }
    }
    public override void OnRawBytesDecoded(byte[] data)
    {
        if (imc().jjv() == default && imc().d().c != 17225 && imc().jjq().GetType() == typeof(BitmapHeaderBase) && ((FileHeader3)imc().jjq()).d() == 40u)
        {
            // Indices 3, 7, 11 and so on are each pixel's fourth byte.
            for (int i = 3; i < data.Length; i += 4)
            {
                data[i] = ((byte)255);
            }
        }
    }
}
