/*
 * Copies pixels between the document's int pixel array and 1, 4 or 8 bits-per-pixel indexed bitmap
 * data. ReadIndexedPixels maps each palette index to a colour through BitDepthLookup.
 * WriteIndexedPixels unpremultiplies each colour, quantizes it to 4 bits per channel and looks up
 * the index in a per-format table. Sub-byte pixels are packed most significant bits first, and
 * other pixel formats throw NotImplementedException.
 */
using System;
using Aspose.Drawing;
using Aspose.Drawing.Imaging;

internal sealed class IndexedPixelWriter
{
    private Document2 document;

    private PixelFormat pixelFormat;

    private readonly int[] pixels;

    public IndexedPixelWriter(Document2 document, PixelFormat pixelFormat)
    {
        this.document = document;
        this.pixelFormat = pixelFormat;
        // The array comes from the document, so ReadIndexedPixels writes straight into the
        // document's pixels.
        pixels = ((object)document as FillerLayout).mnb();
    }

    public unsafe void ReadIndexedPixels(BitmapData data, Rectangle rect)
    {
        var scan0 = data.Scan0;
        for (var i = 0; i < rect.Height; i++)
        {
            // Each rect row starts at the document index of its left cell; scan0 moves by Stride
            // per row while x stays absolute for byte and bit offsets.
            int index = document.HU2iFd(rect.Left, rect.Top + i);
            int x = rect.Left;
            for (var j = 0; j < rect.Width; j++)
            {
                var offset = GetByteOffset(pixelFormat, x);
                var ptr = (byte*)scan0.ToPointer() + offset;
                var paletteIndex = GetPixelBits(pixelFormat, *ptr, x);
                pixels[index] = BitDepthLookup.Lookup(pixelFormat, paletteIndex);
                x++;
                index++;
            }

            scan0 += data.Stride;
        }
    }

    public unsafe void WriteIndexedPixels(BitmapData data, Rectangle rect)
    {
        var scan0 = data.Scan0;
        for (var i = 0; i < rect.Height; i++)
        {
            int index = document.HU2iFd(rect.Left, rect.Top + i);
            int x = rect.Left;
            for (var j = 0; j < rect.Width; j++)
            {
                var paletteIndex = ToPaletteIndex(PixelFormatConverter.Unpremultiply(pixels[index]));
                int offset = GetByteOffset(pixelFormat, x);
                var ptr = (byte*)scan0.ToPointer() + offset;
                *ptr = SetPixelBits(pixelFormat, *ptr, x, paletteIndex);
                x++;
                index++;
            }

            scan0 += data.Stride;
        }
    }

    private byte ToPaletteIndex(int color)
    {
        var quantized = QuantizeColor(color);
        switch (pixelFormat)
        {
            case PixelFormat.Format4bppIndexed:
                return PaletteTables.v[quantized];
            case PixelFormat.Format1bppIndexed:
                return PaletteTables.d[quantized];
            default:
                if (pixelFormat != PixelFormat.Format8bppIndexed)
                {
                    throw new NotImplementedException();
                }

                return PaletteTables.c[quantized];
        }
    }

    private static byte SetPixelBits(PixelFormat format, byte value, int x, byte index)
    {
        switch (format)
        {
            case PixelFormat.Format1bppIndexed:
                // For index 0 or 1, -index is all zero or all one bits, so the xor clears or sets
                // only the masked bit and leaves the other seven pixels of the byte alone.
                value ^= (byte)((-index ^ value) & (1 << 7 - (x & 7)));
                return value;
            case PixelFormat.Format4bppIndexed:
            {
                // Even x uses the high nibble (shift 4) and odd x the low nibble (shift 0); the
                // other nibble is kept.
                var shift = (byte)(1 - (x & 1) << 2);
                value = (byte)((value & ~(15 << shift)) | (index << shift));
                return value;
            }
            case PixelFormat.Format8bppIndexed:
                return index;
            default:
                throw new NotImplementedException();
        }
    }

    private static int QuantizeColor(int color)
    {
        // Keeps the top 4 bits of red, green and blue and drops alpha, giving 0 to 4095; e.g.
        // 0xFF8040 gives 15 * 256 + 8 * 16 + 4 = 3972.
        var red = ((color >> 16) & 0xFF) / 16;
        var green = ((color >> 8) & 0xFF) / 16;
        var blue = (color & 0xFF) / 16;
        return red * 256 + green * 16 + blue;
    }

    private static int GetByteOffset(PixelFormat format, int x)
    {
        switch (format)
        {
            case PixelFormat.Format1bppIndexed:
                return x / 8;
            case PixelFormat.Format4bppIndexed:
                return x / 2;
            case PixelFormat.Format8bppIndexed:
                return x;
            default:
                throw new NotImplementedException();
        }
    }
    
    private static int GetPixelBits(PixelFormat format, byte value, int x)
    {
        switch (format)
        {
            case PixelFormat.Format1bppIndexed:
            {
                var mask = 128 >> (x & 7);
                // Pixel x is bit 7 - (x & 7); e.g. x = 5 reads byte 0 with mask 4 and shifts down
                // by 2.
                return (value & mask) >> (7 - (x & 7));
            }
            case PixelFormat.Format4bppIndexed:
            {
                var mask = 240 >> ((x & 1) << 2);
                return (value & mask) >> ((1 - (x & 1)) << 2);
            }
            case PixelFormat.Format8bppIndexed:
                return value;
            default:
                throw new NotImplementedException();
        }
    }
}
