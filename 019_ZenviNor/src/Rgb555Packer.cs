/*
 * Pixel format converters that walk height rows of width pixels. Each source row starts at
 * sourceOffset plus row times the class's stride property, and each destination row starts at row
 * times destinationStride plus destinationOffset. The converters pack 24-bit pixels into 15 bits,
 * pad 24-bit pixels to 32 bits, build a per-byte grey lookup from a palette, and turn 32-bit
 * pixels into float grey.
 */
using System;

using ZenviNor;

#region Pixel Loaders

/// <summary>
/// 24 BPP to 16 BPP RGB555 loader.
///</summary>
internal sealed class Rgb555Packer : PixelFormatConverter
{
    protected override void ConvertRgbToRgb555(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int targetIndex, column, rowStart = sourceOffset + DestStride * row;
            targetIndex = row * destinationStride + destinationOffset;
            for (column = 0; column < width; column++)
            {
                // B first
                int pixelIndex = column * 3 + rowStart;
                byte blue = source[pixelIndex++];
                byte green = source[pixelIndex++];
                byte red = source[pixelIndex];

                // Convert to RGB555
                int packed = 0x00000000 |
                    ((0x1f & (int)((double)blue / 8.225806451612904 + 0.5))) |
                    ((0x1f & (int)((double)green / 8.225806451612904 + 0.5)) << 5) |
                    ((0x1f & (int)((double)red / 8.225806451612904 + 0.5)) << 10);
                // Each channel is divided by 255/31 and rounded, so 0..255 maps to 0..31: 255
                // gives 31.5, truncated to 31, and 128 gives 16.06, so 16. Blue fills bits 0-4,
                // green bits 5-9 and red bits 10-14, bit 15 stays 0, and the low byte is written
                // first.
                destination[targetIndex++] = (byte)(packed);
                destination[targetIndex++] = (byte)((packed & 0xFF00) >> 8);
            }
        }
    }
}


/// <summary>
/// 24 BPP Native loader.
///</summary>
internal sealed class RgbToRgbaExpander : PixelFormatConverter
{
    /// <summary>
    /// Channel order is copied unchanged and an opaque 0xff fourth byte is added, so each pixel
    /// grows from three bytes to four.
    /// </summary>
    protected override void ExpandRgbToRgba(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int rowStart = sourceOffset + DestStride * row;
            int targetIndex = row * destinationStride + destinationOffset;
            int sourceIndex = rowStart;

            for (int column = 0; column < width; column++)
            {
                byte first = source[sourceIndex++];
                byte second = source[sourceIndex++];
                byte third = source[sourceIndex++];
                destination[targetIndex++] = first;
                destination[targetIndex++] = second;
                destination[targetIndex++] = third;
                destination[targetIndex++] = 0xff; // opaque
            }
        }
    }
}

/// <summary>
/// Indexed palette to greyscale lookup builder.
///</summary>
internal sealed class GrayscalePaletteBuilder : PaletteUnpacker
{
    /// <summary>
    /// Builds one entry for every possible packed byte, so a whole byte of indexed pixels converts
    /// with a single lookup. Pixels come from the high bits first: with atab 4, the byte 0xA3
    /// yields palette indexes 10 and then 3.
    /// </summary>
    protected override byte[][] BuildLookup(int[] palette)
    {
        int value, index;
        byte[][] lookup = new byte[256][];
        int pixel;
        byte gray;

        // Each entry is sized RowBytes * PixelsPerByte, and the loop writes three equal grey bytes
        // per pixel.
        int length = RowBytes * PixelsPerByte;

        for (value = 0; value < 256; value++)
        {
            lookup[value] = new byte[length];
            index = 0;

            for (pixel = 0; pixel < PixelsPerByte; pixel++)
            {
                int paletteIndex = (value >> (8 - (pixel + 1) * atab)) & PixelMask;
                int color = palette[paletteIndex];
                // Palette entries hold red in bits 16-23, green in bits 8-15 and blue in bits 0-7,
                // and the byte casts drop the higher bits.
                byte red = (byte)(color >> 16);
                byte green = (byte)(color >> 8);
                byte blue = (byte)color;
                gray = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
                lookup[value][index++] = gray;
                lookup[value][index++] = gray;
                lookup[value][index++] = gray;
            }
        }
        return lookup;
    }
}

/// <summary>
/// 32 BPP to float greyscale loader.
///</summary>
internal sealed class RgbToFloatGrayConverter : PixelRowWriter
{
    protected override void ConvertRgbToFloatGray(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceOffset + TargetStride * row;
            int targetIndex = row * destinationStride + destinationOffset;

            for (int column = 0; column < width; column++)
            {
                // Unlike BgrToGrayConverter, the bytes are read as red, green, blue, and then the
                // fourth byte is skipped.
                byte red = source[sourceIndex++];
                byte green = source[sourceIndex++];
                byte blue = source[sourceIndex++];
                ++sourceIndex; //Alpha
                // The result is not scaled to 0..1, so white gives 255f. BitConverter writes the
                // float's four bytes in the machine's byte order, which is why targetIndex
                // advances by 4.
                byte[] grayBytes = System.BitConverter.GetBytes(0.2126f * red + 0.7152f * green + 0.0722f * blue);
                Buffer.BlockCopy(grayBytes, 0, destination, targetIndex, grayBytes.Length);
                targetIndex += 4;
            }
        }
    }
}

#endregion
