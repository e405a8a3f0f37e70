/*
 * Converts rows of three-byte RGB pixels into gray values stored as 32-bit floats. Each pixel
 * takes four destination bytes, so destinationStride must allow 4 * width bytes per row.
 */
using System;
using System.Text;

namespace SelneNo
{
    internal sealed class RgbToGrayBytesConverter : PixelRowConverter3
    {
        protected override void ConvertRgbToGrayBytes(byte[] source, int sourceOffset, int sourceEnd, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
        {
            for (int i = 0; i < height; ++i)
            {
                var rowOffset = sourceOffset + TargetStride * i;
                var newOffset = i * destinationStride + destinationOffset;

                var index = rowOffset;
                for (int j = 0; j < width; ++j)
                {
                    var red = source[index++];
                    var green = source[index++];
                    var blue = source[index++];
                    // The luma value stays in the 0..255 range rather than 0..1, and BitConverter
                    // lays out its four bytes in the machine's byte order; white gives about
                    // 255.0f.
                    var val = (byte[])BitConverter.GetBytes(0.2126f * red + 0.7152f * green + 0.0722f * blue);
                    Buffer.BlockCopy(val, 0, destination, newOffset, val.Length);

                    newOffset += val.Length;
                }
            }
        }
    }
}
