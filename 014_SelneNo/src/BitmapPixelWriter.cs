/*
 * Copies an array of 32-bit ARGB ints into a GDI+ bitmap, either over the whole image or into one
 * rectangle, converting each value to the bitmap's pixel layout. WriteRegion locks only the target
 * rectangle and walks it row by row. It reads pixels in row-major order, one int per pixel and
 * Width entries per row. The 24-, 32-, 48- and 64-bit formats each have their own loop; for any
 * other format the switch writes nothing and the bitmap is only locked and unlocked. The lock is
 * released in the finally block even when a write throws.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

internal static partial class BitmapPixelWriter
{
    /// <summary>
    /// Uses the whole bitmap, from (0, 0) to Width by Height, as the target rectangle.
    /// </summary>
    internal static void WriteToBitmap(System.Drawing.Bitmap bitmap, int[] pixels)
    {
        WriteToBitmap(bitmap, pixels, new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height));
    }
    
    /// <summary>
    /// The pixels array holds region.Width * region.Height values in row-major order, so the value
    /// for pixel (x, y) inside the region sits at y * Width + x; for a 10 by 5 region, pixel (3, 2)
    /// is read from index 23.
    /// </summary>
    internal static unsafe void WriteRegion(System.Drawing.Bitmap bitmap, int[] pixels, System.Drawing.Rectangle region)
    {
        byte* data = default;
        System.Drawing.Imaging.PixelFormat format = default;
        int rowLimit = default;
        bool writeLastRowSeparately = default;
        nint scan0 = default;
        System.Drawing.Rectangle lockRect = new System.Drawing.Rectangle(region.X, region.Y, region.Width, region.Height);
        // LockBits returns Scan0 at the rectangle's top-left corner, so the region is re-expressed
        // relative to the locked block with origin (0, 0), and every offset below is x *
        // bytesPerPixel + y * Stride inside that block.
        region = new System.Drawing.Rectangle(0, 0, lockRect.Width, lockRect.Height);
        System.Drawing.Imaging.ImageLockMode lockMode = default;
        // The lock is read-write because the 24-bit path reads back the byte that follows each
        // pixel before storing it.
        lockMode = System.Drawing.Imaging.ImageLockMode.ReadWrite;
        if (bitmap.PixelFormat == System.Drawing.Imaging.PixelFormat.Format24bppRgb || (bitmap.PixelFormat == System.Drawing.Imaging.PixelFormat.Format1bppIndexed && (((region.Left % 32) != 0) || ((region.Right % 32) != 0) && (region.Right < bitmap.Width))) || (bitmap.PixelFormat == System.Drawing.Imaging.PixelFormat.Format4bppIndexed && (((region.Left % 8) != 0) || ((region.Right % 8) != 0) && (region.Right < bitmap.Width))))
        {
            lockMode = System.Drawing.Imaging.ImageLockMode.ReadWrite;
        }
        
        System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(lockRect, lockMode, bitmap.PixelFormat);
        try
        {
            scan0 = bitmapData.Scan0;
            data = (byte*)scan0.ToPointer();
            format = bitmap.PixelFormat;
            switch (format)
            {
                case System.Drawing.Imaging.PixelFormat.Format24bppRgb:
                    // Each 24-bit pixel is stored with one 4-byte write whose top byte is first
                    // read from memory, so the following byte keeps its value, whether it is the
                    // next pixel's blue or row padding. The image's final pixel has no byte after
                    // it when the row has no padding, and a Stride divisible by 3 covers that
                    // case: width 4 gives Stride 12 and a last pixel at bytes 9 to 11, where a
                    // 4-byte write would reach byte 12, past the buffer.
                    bool strideAligned = (bitmapData.Stride % 3) == 0;
                    rowLimit = region.Bottom;
                    // Only when the locked block ends at the bitmap's last row and column is its
                    // final byte the end of the buffer; in that case the last row is left out of
                    // the main loop.
                    if (strideAligned && lockRect.Bottom == bitmap.Height && lockRect.Right == bitmap.Width)
                    {
                        writeLastRowSeparately = true;
                        rowLimit -= 1;
                    }
                    
                    for (int y = region.Top; y < rowLimit; y++)
                    {
                        int rowStart = (y - region.Top) * region.Width;
                        int rowOffset = y * bitmapData.Stride;
                        int index = rowStart;
                        for (int x = region.Left; x < region.Right; x++)
                        {
                            int offset = (x * 3) + rowOffset;
                            // Blue, green and red stay in the low three bytes, which little-endian
                            // storage lays down as B, G, R, the 24-bit byte order; the top byte is
                            // replaced by the existing next byte.
                            int value = pixels[index++] & 0xFFFFFF;
                            value |= data[offset + 3] << 24;
                            *(int*)(data + offset) = value;
                        }
                    }
                    
                    if (writeLastRowSeparately)
                    {
                        int lastRowStart = (rowLimit - region.Top) * region.Width;
                        int lastRowOffset = rowLimit * bitmapData.Stride;
                        int lastIndex = lastRowStart;
                        int lastColumn = region.Right - 1;
                        // Every pixel of the last row except the final one can still use the
                        // 4-byte write.
                        for (int x = region.Left; x < lastColumn; x++)
                        {
                            int offset = (x * 3) + lastRowOffset;
                            int value = pixels[lastIndex++] & 0xFFFFFF;
                            value |= data[offset + 3] << 24;
                            *(int*)(data + offset) = value;
                        }
                        
                        // The final pixel is written byte by byte in B, G, R order so nothing past
                        // its three bytes is touched.
                        int argb = pixels[lastIndex];
                        byte red = (byte)(argb >> 16);
                        byte green = (byte)(argb >> 8);
                        byte blue = (byte)(argb);
                        int pixelOffset = (lastColumn * 3) + lastRowOffset;
                        data[pixelOffset++] = blue;
                        data[pixelOffset++] = green;
                        data[pixelOffset] = red;
                    }
                    
                    break;
                // The int is stored as it is, and its top byte lands in the pixel's unused fourth
                // byte.
                case System.Drawing.Imaging.PixelFormat.Format32bppRgb:
                    for (int y = region.Top; y < region.Bottom; y++)
                    {
                        int rowStart = (y - region.Top) * region.Width;
                        int rowOffset = y * bitmapData.Stride;
                        int index = rowStart;
                        for (int x = region.Left; x < region.Right; x++)
                        {
                            int value = pixels[index++];
                            *(int*)((data + (x * 4)) + rowOffset) = value;
                        }
                    }
                    
                    break;
                case System.Drawing.Imaging.PixelFormat.Format32bppPArgb:
                case System.Drawing.Imaging.PixelFormat.Format32bppArgb:
                    // The copy matches the 32bppRgb loop, but the pixel index and the row's byte
                    // offset advance by one row each pass instead of being recomputed; values are
                    // written unchanged, with no premultiplying for PArgb.
                    int stride = bitmapData.Stride;
                    int rowStartIndex = 0;
                    int rowPosition = region.Top * stride;
                    for (int y = region.Top; y < region.Bottom; y++)
                    {
                        int index = rowStartIndex;
                        for (int x = region.Left; x < region.Right; x++)
                        {
                            int value = pixels[index++];
                            *(int*)((data + (x * 4)) + rowPosition) = value;
                        }
                        
                        rowStartIndex += region.Width;
                        rowPosition += stride;
                    }
                    
                    break;
                case System.Drawing.Imaging.PixelFormat.Format48bppRgb:
                    for (int y = region.Top; y < region.Bottom; y++)
                    {
                        int rowStart = (y - region.Top) * region.Width;
                        int rowOffset = y * bitmapData.Stride;
                        int index = rowStart;
                        for (int x = region.Left; x < region.Right; x++)
                        {
                            int argb = pixels[index++];
                            int offset = (x * 6) + rowOffset;
                            // Alpha is dropped and each 8-bit channel is widened by 0xffff / 0xff
                            // = 257, so 255 becomes 65535 and 128 becomes 32896; the three shorts
                            // go in blue, green, red order.
                            int red = (argb >> 16) & 0xFF;
                            int green = (argb >> 8) & 0xFF;
                            int blue = argb & 0xFF;
                            *(short*)(data + offset) = (short)(blue * (0xffff / 0xff));
                            *(short*)(data + offset + 2) = (short)(green * (0xffff / 0xff));
                            *(short*)(data + offset + 4) = (short)(red * (0xffff / 0xff));
                        }
                    }
                    
                    break;
                case System.Drawing.Imaging.PixelFormat.Format64bppPArgb:
                case System.Drawing.Imaging.PixelFormat.Format64bppArgb:
                    for (int y = region.Top; y < region.Bottom; y++)
                    {
                        int rowStart = (y - region.Top) * region.Width;
                        int rowOffset = y * bitmapData.Stride;
                        int index = rowStart;
                        for (int x = region.Left; x < region.Right; x++)
                        {
                            int argb = pixels[index++];
                            long alpha = (argb >> 24) & 0xFF;
                            long red = (argb >> 16) & 0xFF;
                            long green = (argb >> 8) & 0xFF;
                            long blue = argb & 0xFF;
                            // Each channel is widened by 257 and packed with alpha in the top 16
                            // bits, then red, green and blue, so little-endian memory holds blue
                            // first; 0x80FF0000 becomes 0x8080FFFF00000000.
                            long value = (alpha * 257L << 48) | (red * 257L << 32) | (green * 257L << 16) | blue * 257L;
                            *(long*)((data + (x * 8)) + rowOffset) = value;
                        }
                    }
                    
                    break;
            }
        }
        finally
        {
            // Runs even if an index into pixels is out of range, so a write failure does not leave
            // the bitmap locked.
            bitmap.UnlockBits(bitmapData);
        }
    }
}
