/*
 * Converts rows of little-endian 5-5-5 RGB pixels into two-byte gray-plus-alpha pixels. The gray
 * byte uses the same unpacking and luma weights as the plain gray conversion, and the alpha byte
 * is always 255.
 */
namespace SelneNo
{
    internal sealed class Rgb555ToGrayAlphaConverter : PixelRowConverter3
    {
        protected override void ConvertRgb555ToGrayAlpha(byte[] source, int sourceOffset, int sourceEnd, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
        {
            for (int i = 0; i < height; ++i)
            {
                int tmp;

                var rowOffset = sourceOffset + TargetStride * i;
                var newOffset = i * destinationStride + destinationOffset;

                var offset = 0;
                for (int j = 0; j < width; ++j)
                {
                    // offset advances two source bytes per pixel and newOffset two output bytes,
                    // so a destination row needs at least 2 * width bytes.
                    tmp = source[rowOffset + offset] | (source[rowOffset + offset + 1] << 8);

                    //'Unpack the data: R = (C and 0x7C00)>>10, G = (C and 0x3E0)>>5, B = (C and 0x1F)
                    byte red = (byte)(8.225806451612904 * ((tmp & 0b_0111110000000000) >> 10) + 0.5);
                    byte green = (byte)(8.225806451612904 * ((tmp & 0b_0000001111100000) >> 5) + 0.5);
                    byte blue = (byte)(8.225806451612904 * (tmp & 0b_0000000000011111) + 0.5);

                    destination[newOffset++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
                    // Every pixel is made fully opaque; the unused top bit of the input is not
                    // carried over.
                    destination[newOffset++] = 255;

                    offset += 2;
                }
            }
        }
    }
}
