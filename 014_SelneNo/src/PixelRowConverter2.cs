/*
 * Rewrites part of a packed pixel buffer in place, one row at a time. Each row of the clipped area
 * is converted from the settings' pixel format to 32-bit RGB, unpacked into ints, handed to
 * ApplyPalette together with the stored int array, then packed, converted back and written to
 * where it came from. Formats below 8 bits per pixel whose rows are not aligned to 8 pixels take a
 * bit-level path.
 */
using SelneNo;
using System;
using System.Linq;

internal sealed class PixelRowConverter2
{    
    protected readonly int[] palette;
    protected readonly Rectangle bounds;
    protected readonly RawDataSettings settings;
    public PixelRowConverter2(int[] palette, Rectangle rectangle, RawDataSettings settings)  
    {
        if (palette == null || palette.Length == 0)
        {
            throw new ArgumentNullException("palette");
        }
        
        this.palette = palette;
        this.bounds = rectangle;
        this.settings = settings;
    }

    /// <summary>
    /// Passes the rows of the region through the palette, one row at a time.
    /// </summary>
    /// <param name="rectangle">Rectangle to decode</param>
    /// <param name="buff">buff to read data from</param>
    /// <param name="region">Destination rectangle</param>
    public void ConvertRows(Rectangle rectangle, byte[] buff, Rectangle region)
    {
        Rectangle area = Rectangle.Intersect(region, rectangle);
        if (area.IsEmpty)
        {
            return;
        }

        PixelDataFormat pixelFormat = this.settings.PixelDataFormat;
        // Holds the byte length of one region row. The offsets below multiply it by 8 to get bits,
        // so the result of bkka is treated as a byte count.
        long stride = BitUtils.bkka(region.Width * pixelFormat.BitsPerPixel);
        IColorPalette colorPalette = this.settings.ColorPalette;
        int bitsPerPixel = pixelFormat.BitsPerPixel;
        Rectangle rowRect = area;
        rowRect.Height = 1;
        
        BitUtils sourceBits = null;
        if (bitsPerPixel < 8)
        {
            // For packed formats the row start moves left to a multiple of 8 pixels, clamped to
            // the region; for example, X = 13 gives 13 % 8 = 5 and a start of 8. The width can
            // only grow, enough to keep the row's right edge at least at the area's.
            int offsetX = (rowRect.X % 8);
            rowRect.Left = Math.Max(region.Left, rowRect.Left - offsetX);
            int extraWidth = (area.Right - rowRect.Right);
            rowRect.Width = Math.Max(rowRect.Width, rowRect.Width + extraWidth);

            // Aligned rows are handled byte by byte. Only a start or width that is still unaligned
            // needs the bit reader over the whole buffer.
            if (rowRect.Left % 8 > 0 || rowRect.Width % 8 > 0)
            {
                sourceBits = new BitUtils(buff);
            }
        }
        else
        {
            bitsPerPixel = BitUtils.bkka(bitsPerPixel) * 8;
        }

        PixelDataFormat rgbFormat = PixelDataFormat.Rgb32Bpp;
        int rgbStride = rowRect.Width * 4;
        var toRgb = PixelConverterFactory.yde(rowRect.Width, rowRect.Height, BitUtils.bkka(rowRect.Width * pixelFormat.BitsPerPixel), colorPalette, pixelFormat, rowRect, null, rgbFormat, rgbStride, DitheringMethods.PaletteIgnore, null, null, 0, null, ConversionFlags.None);
        var fromRgb = PixelConverterFactory.yde(rowRect.Width, rowRect.Height, rgbStride, null, rgbFormat, rowRect, colorPalette, pixelFormat, (int)stride, DitheringMethods.PaletteIgnore, null, null, 0, null, ConversionFlags.None);
        
        int rowBits = rowRect.Width * bitsPerPixel;
        byte[] rowBuffer = new byte[BitUtils.bkka(rowBits)];
        BitUtils targetBits = sourceBits == null ? null : new BitUtils(rowBuffer);
       
        byte[] rgba = new byte[rgbStride];
        int[] pixels = new int[rowRect.Width];

        var current = rowRect;
        for (int row = 0; row < area.Height; row++)
        {
            // Example: with the region at the origin, a 10-byte stride, 4 bits per pixel and the
            // row at (8, 3), the offset is 3 × 10 × 8 = 240 bits plus 8 × 4 = 32 bits, which is
            // bit 272 and byte 34.
            long bitOffset = (current.Y - region.Y) * stride * 8L;
            bitOffset += (current.X - region.X) * bitsPerPixel;
            long byteOffset = bitOffset / 8L;

            int converted;
            if (sourceBits != null)
            {
                sourceBits.Position = bitOffset;
                sourceBits.Ue6gYvvVZvwDZabz(rowBuffer, 0, rowBits);
                converted = toRgb.ReadRegion(rowRect, rowBuffer, 0, rgba, 0);
            }
            else
            {
                converted = toRgb.ReadRegion(rowRect, buff, (int)byteOffset, rgba, 0);
            }

            // A short conversion means the row did not fill the RGB buffer of 4 bytes per pixel.
            // The method throws before anything from that row is written back.
            if (converted != rgba.Length)
            {
                throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312906966));
            }
            
            for (int index = 0, position = 0; index < pixels.Length; index++)
            {
                byte b0 = rgba[position++];
                byte b1 = rgba[position++];
                byte b2 = rgba[position++];
                byte b3 = rgba[position++];
                // Bytes are joined little-endian, so 11 22 33 44 becomes 0x44332211. The later
                // loop splits them in the same order, so a pixel comes back unchanged unless
                // ApplyPalette's copy changed it.
                pixels[index] = (int)((uint)b3 << 24 | (uint)b2 << 16 | (uint)b1 << 8 | b0);
            }
            
            ApplyPalette(pixels, current, this.palette, rectangle, colorPalette);

            for (int index = 0, position = 0; index < pixels.Length; index++)
            {
                int pixel = pixels[index];
                rgba[position++] = (byte)(pixel);
                rgba[position++] = (byte)(pixel >> 8);
                rgba[position++] = (byte)(pixel >> 16);
                rgba[position++] = (byte)(pixel >> 24);
            }

            int written = fromRgb.ReadRegion(rowRect, rgba, 0, rowBuffer, 0);
            if (written != rowBuffer.Length)
            {
                throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312906966));
            }

            if (targetBits != null)
            {
                targetBits.Position = 0;
                // The position is reset because each row is taken from the start of rowBuffer and
                // placed at its own bit offset in buff.
                targetBits.Ue6gYvvVZvwDZabz(buff, bitOffset, rowBits);
            }
            else
            {
                Array.Copy(rowBuffer, 0, buff, byteOffset, written);
            }

            current.Y++;
        }
    }

    /// <summary>
    /// ConvertRows passes a row one pixel high, so the overlap is at most one row and the loop runs
    /// once or not at all. Example: for a row at (8, 5) that is 15 wide and a target of 20 × 10 at
    /// (10, 2), the overlap starts at x 10 and is 13 wide. That gives index 2 in the row and 3 × 20
    /// + 0 = 60 in the target array.
    /// </summary>
    private static void ApplyPalette(int[] pixels, Rectangle rowRect, int[] target, Rectangle targetRect, IColorPalette colorPalette)
    {
        var overlap = Rectangle.Intersect(targetRect, rowRect);

        if (overlap.Width == 0 || overlap.Height == 0)
        {
            return;
        }

        var location = overlap.Location;
        location.Offset(-rowRect.X, -rowRect.Y);

        int sourceX = location.X;
        int sourceY = location.Y;
        int sourceWidth = rowRect.Width;
        int targetX = overlap.X - targetRect.X;
        int targetY = overlap.Y - targetRect.Y;
        int width = overlap.Width;

        for (int row = 0; row < overlap.Height; row++)
        {
            int sourceIndex = (sourceY++ * sourceWidth) + sourceX;
            int targetIndex = (targetY++ * targetRect.Width) + targetX;
            PaletteBlockCopier.CopyPixels(pixels, sourceIndex, target, targetIndex, width, colorPalette);
        }
    }
}
