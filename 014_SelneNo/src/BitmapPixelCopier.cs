/*
 * Copies pixels between System.Drawing bitmaps and flat, row-major arrays of 32-bit ARGB ints or
 * Color structs. Each call locks only the requested rectangle and converts every supported pixel
 * format by hand through unsafe pointers. Reads decode indexed formats through the bitmap's own
 * palette and narrow 16-, 48- and 64-bit channels to 8 bits. Writes go the other way: they pick
 * palette indices with CachedColorPalette and merge sub-byte pixels into existing 32-bit words.
 * Every array holds the rectangle's pixels from index 0, one row after another, so it needs at
 * least width × height entries. ResizeBitmap chains ReadColorPixelsRegion,
 * ImageResampler3.ResizePixels and WriteColorPixels, while RotateBitmap and the loaders draw
 * through Graphics instead.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Security;

using Drawing = System.Drawing;
using BL = SelneNo;

/// <summary>
/// The class has no fields. Every call works only on the bitmap, arrays and palette passed to it,
/// and any lock it takes is released before it returns.
/// </summary>
[SecuritySafeCritical]
internal static class BitmapPixelCopier
{
    /// <summary>
    /// Reads the whole bitmap into argbColors, which must hold at least Width × Height entries.
    /// Pixel (x, y) of the image ends up at index y × Width + x.
    /// </summary>
    internal static void ReadArgbPixels(Drawing.Bitmap bitmap, int[] argbColors)
    {
        ReadArgbPixelsRegion(bitmap, argbColors, new BL.Rectangle(0, 0, bitmap.Width, bitmap.Height));
    }

    /// <summary>
    /// Writes rectangle.Width × rectangle.Height ARGB values from argbColors into the given
    /// rectangle of the bitmap. Index 0 is the rectangle's top-left pixel, and each row follows the
    /// previous one with no gap. For 1-, 4- and 8-bit indexed bitmaps, each color is replaced by
    /// the index CachedColorPalette finds for it in palette. Every other format converts the value
    /// directly and never touches palette.
    /// </summary>
    internal static unsafe void WriteArgbPixels(Drawing.Bitmap bitmap, int[] argbColors, BL.Rectangle rectangle, BL.IColorPalette palette)
    {
        var lockRectangle = new Drawing.Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        // LockBits receives the caller's rectangle, so Scan0 points at that rectangle's top-left
        // pixel. The rectangle is then rebased to origin (0, 0), so the loops below address bytes
        // relative to Scan0 and index the array from 0.
        rectangle = new BL.Rectangle(0, 0, lockRectangle.Width, lockRectangle.Height);
        var lockMode = Drawing.Imaging.ImageLockMode.ReadWrite;
        if (bitmap.PixelFormat == Drawing.Imaging.PixelFormat.Format24bppRgb
            ||
            (bitmap.PixelFormat == Drawing.Imaging.PixelFormat.Format1bppIndexed &&
             (rectangle.Left % 32 != 0 || rectangle.Right % 32 != 0 && rectangle.Right < bitmap.Width))
            ||
            (bitmap.PixelFormat == Drawing.Imaging.PixelFormat.Format4bppIndexed &&
             (rectangle.Left % 8 != 0 || rectangle.Right % 8 != 0 && rectangle.Right < bitmap.Width)))
            lockMode = Drawing.Imaging.ImageLockMode.ReadWrite;

        // The bitmap is locked in its own pixel format, so GDI+ converts nothing and each case
        // below must match the stored byte layout exactly. The lock also allows reading, because
        // the 1-, 4- and 24-bit paths read existing bytes back before overwriting them.
        var bitmapData = bitmap.LockBits(lockRectangle, lockMode, bitmap.PixelFormat);
        try
        {
            // Row y of the locked area begins at scanlinePtr + y × Stride. Stride is used rather
            // than width × bytes per pixel because rows can carry padding.
            var scanlinePtr = (byte*)bitmapData.Scan0.ToPointer();

            // bitmap depth
            switch (bitmap.PixelFormat)
            {
                // Eight pixels per byte, with the leftmost pixel in the most significant bit. Each
                // row is built one 32-bit little-endian word (32 pixels) at a time. Inside the
                // int, pixel p of the word sits at bit 8 × (p / 8) + 7 − p % 8, so the code must
                // respect both byte order and bit order.
                case Drawing.Imaging.PixelFormat.Format1bppIndexed: // an image pixel is 1 bits
                    {
                        int maskPrefix = 0;
                        int maskPostfix = 0;
                        // bitStore is the combined keep-mask, used only when the whole row segment
                        // fits inside a single word. In that case the existing pixels on both
                        // sides of the segment must survive.
                        int bitStore = 0;
                        bool isPartMask = false;
                        bool isPostMask = false;

                        if (lockMode == Drawing.Imaging.ImageLockMode.ReadWrite)
                        {
                            // prefix counts the pixels in the first word that lie before the
                            // rectangle. postfix counts the rectangle pixels in its last, partial
                            // word. Zero means that edge falls on a word boundary and needs no
                            // mask.
                            int prefix = rectangle.Left % 32;
                            int postfix = rectangle.Right % 32;

                            if (prefix != 0)
                            {
                                // The mask first sets the top prefix bits as if the word were
                                // big-endian. The byte swap on the next line then moves them to
                                // where a little-endian int read finds them. With prefix 10: ~((1
                                // << 22) − 1) = 0xFFC00000, which swaps to 0x0000C0FF. That keeps
                                // byte 0 and the top two bits of byte 1, which are the existing
                                // pixels 0–9 of the word.
                                maskPrefix = ~((1 << 32 - prefix) - 1);
                                maskPrefix = maskPrefix << 24 | (maskPrefix & 0x0000ff00) << 8 |
                                             (maskPrefix & 0x00ff0000) >> 8 | maskPrefix >> 24 & 0xff;
                            }

                            if (postfix != 0)
                            {
                                // This is the opposite case: the mask keeps pixels postfix to 31
                                // of the last word, which lie right of the rectangle. With postfix
                                // 10: (1 << 22) − 1 = 0x003FFFFF, which swaps to 0xFFFF3F00. That
                                // covers the low six bits of byte 1 (pixels 10–15) plus bytes 2
                                // and 3.
                                maskPostfix = (1 << 32 - postfix) - 1;
                                maskPostfix = maskPostfix << 24 | (maskPostfix & 0x0000ff00) << 8 |
                                              (maskPostfix & 0x00ff0000) >> 8 | maskPostfix >> 24 & 0xff;
                            }

                            // Right is exclusive, so Right − 1 is the last pixel written. If it
                            // shares a word with Left, the row is written as one partial word and
                            // both masks are merged. For example, Left 3 and Right 20 both fall in
                            // word 0.
                            if ((rectangle.Right - 1) / 32 == rectangle.Left / 32)
                                bitStore = maskPrefix | maskPostfix;

                            isPartMask = maskPrefix != 0;
                            // A positive Width − Right means columns exist beyond the rectangle
                            // whose bits share the last word. Without that, the tail word can
                            // simply be overwritten.
                            isPostMask = bitmap.Width - rectangle.Right > 0 && maskPostfix != 0;
                        }

                        // A single cached palette serves every pixel of the call. Each ARGB value
                        // is mapped to a palette index, and only the index's low bit is stored.
                        var nearestColorComparer = new CachedColorPalette(palette);
                        // quantHorValue is the bit offset (0, 8, 16 or 24) of the byte that holds
                        // the first pixel inside its word. startShift is that pixel's bit position
                        // in the int. With Left 10: 10 % 32 / 8 * 8 = 8, and 8 + 7 − 2 = 13, which
                        // is byte 1, bit 5.
                        int quantHorValue = rectangle.Left % 32 / 8 * 8;
                        int startShift = quantHorValue + 7 - rectangle.Left % 8;
                        // startOffset and quantEndHorValue are the byte offsets of the words
                        // holding pixel Left and pixel Right. hasPostfix means the row ends inside
                        // a word that the loop never flushes.
                        int startOffset = rectangle.Left / 32 * 4;
                        int quantEndHorValue = rectangle.Right / 32 * 4;
                        bool hasPostfix = rectangle.Right % 32 != 0;

                        for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                        {
                            // argbColors is packed with no gap between rows, so row y starts at (y
                            // − Top) × Width regardless of the bitmap's stride.
                            int startPosition = (y - rectangle.Top) * rectangle.Width;
                            int yOffset = y * bitmapData.Stride;

                            int bitValue = 0;

                            // When the first word is shared, the row starts from the existing word
                            // with the rectangle's bits cleared, so the ORs below leave outside
                            // pixels intact. Otherwise the row starts from zero and whole words
                            // are overwritten.
                            if (bitStore != 0 | isPartMask)
                            {
                                bitValue = *(int*)(scanlinePtr + startOffset + yOffset);

                                if (bitStore != 0)
                                    bitValue = bitValue & bitStore;
                                else
                                    bitValue = bitValue & maskPrefix;
                            }

                            // shift walks down through the current byte. shiftStore is that byte's
                            // lowest bit offset in the int, so shift < shiftStore means the byte
                            // is full.
                            int shift = startShift;
                            int shiftStore = quantHorValue;
                            int bitTemp;

                            for (int x = rectangle.Left; x < rectangle.Right; x++)
                            {
                                bitTemp = nearestColorComparer.GetNearestColorIndex(argbColors[startPosition++]);
                                bitTemp &= 1;
                                // The post-decrement places the pixel at the current bit first,
                                // then moves shift one pixel to the right.
                                bitTemp <<= shift--;
                                bitValue |= bitTemp;

                                if (shift < shiftStore)
                                {
                                    // Finishing byte 3 means all 32 pixels of the word are in
                                    // place. The word is then stored at x / 32 × 4, the word
                                    // holding x, and building restarts at byte 0, bit 7. Finishing
                                    // any other byte just moves to bit 7 of the next byte.
                                    if (shiftStore == 24)
                                    {
                                        *(int*)(scanlinePtr + x / 32 * 4 + yOffset) = bitValue;
                                        bitValue = 0;
                                        shiftStore = 0;
                                        shift = 7;
                                    }
                                    else
                                    {
                                        shiftStore += 8;
                                        shift = shiftStore + 7;
                                    }
                                }
                            }

                            // A row that ends on a word boundary was fully flushed inside the
                            // loop. Otherwise the last partial word is written here, first merged
                            // with the pixels right of the rectangle when that word is shared.
                            if (hasPostfix)
                            {
                                int end = quantEndHorValue + yOffset;

                                if (isPostMask)
                                {
                                    int bitTemp2 = *(int*)(scanlinePtr + end) & maskPostfix;
                                    bitValue |= bitTemp2;
                                }

                                *(int*)(scanlinePtr + end) = bitValue;
                            }
                        }
                    }
                    break;

                // Two pixels per byte, with the even pixel in the high nibble. The same
                // word-at-a-time scheme as the 1-bit case applies, with 8 pixels per int. Pixel p
                // of a word sits at bit 8 × (p / 2) + (1 − p % 2) × 4.
                case Drawing.Imaging.PixelFormat.Format4bppIndexed: // an image pixel is 4 bits   
                    {
                        int maskPrefix = 0;
                        int maskPostfix = 0;
                        int bitStore = 0;
                        bool isPartMask = false;
                        bool isPostMask = false;

                        if (lockMode == Drawing.Imaging.ImageLockMode.ReadWrite)
                        {
                            // Here prefix and postfix count nibbles, so the masks cover prefix × 4
                            // bits and 32 − postfix × 4 bits. With prefix 3: ~((1 << 20) − 1) =
                            // 0xFFF00000, which swaps to 0x0000F0FF. That keeps byte 0 and the
                            // high nibble of byte 1, which are pixels 0–2.
                            int prefix = rectangle.Left % 8;
                            int postfix = rectangle.Right % 8;

                            if (prefix != 0)
                            {
                                maskPrefix = ~((1 << 32 - prefix * 4) - 1);
                                maskPrefix = maskPrefix << 24 | (maskPrefix & 0x0000ff00) << 8 | (maskPrefix & 0x00ff0000) >> 8 |
                                             maskPrefix >> 24 & 0xff;
                            }

                            if (postfix != 0)
                            {
                                maskPostfix = (1 << 32 - postfix * 4) - 1;
                                maskPostfix = maskPostfix << 24 | (maskPostfix & 0x0000ff00) << 8 |
                                              (maskPostfix & 0x00ff0000) >> 8 | maskPostfix >> 24 & 0xff;
                            }

                            // Eight pixels share one word here. The single-word case therefore
                            // applies when Left and Right − 1 fall in the same group of eight.
                            if ((rectangle.Right - 1) / 8 == rectangle.Left / 8)
                                bitStore = maskPrefix | maskPostfix;

                            isPartMask = maskPrefix != 0;
                            isPostMask = bitmap.Width - rectangle.Right > 0 && maskPostfix != 0;
                        }

                        var quatizerAgorithm = new CachedColorPalette(palette);
                        // With Left 3: quantHorValue = 3 / 2 * 8 = 8 and startShift = 8 + 0 = 8.
                        // That is the low nibble of byte 1, where pixel 3 of the word lives. An
                        // even Left adds 4 to reach the high nibble instead.
                        int quantHorValue = rectangle.Left % 8 / 2 * 8;
                        int startShift = quantHorValue + (1 - rectangle.Left % 2) * 4;
                        int startOffset = rectangle.Left / 8 * 4;
                        int quantEndHorValue = rectangle.Right / 8 * 4;
                        bool hasPostfix = rectangle.Right % 8 != 0;

                        for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                        {
                            int startPosition = (y - rectangle.Top) * rectangle.Width;
                            int yOffset = y * bitmapData.Stride;

                            int bitValue = 0;

                            // As in the 1-bit case, a shared first word is loaded and its
                            // rectangle nibbles cleared before new nibbles are ORed in.
                            if (bitStore != 0 | isPartMask)
                            {
                                bitValue = *(int*)(scanlinePtr + startOffset + yOffset);

                                if (bitStore != 0)
                                    bitValue = bitValue & bitStore;
                                else
                                    bitValue = bitValue & maskPrefix;
                            }

                            int shift = startShift;
                            int shiftStore = quantHorValue;
                            int bitTemp;

                            for (int x = rectangle.Left; x < rectangle.Right; x++)
                            {
                                bitTemp = quatizerAgorithm.GetNearestColorIndex(argbColors[startPosition++]);
                                // Only the low four bits of the palette index fit in a pixel.
                                // After placing the pixel, shift steps back one nibble.
                                bitTemp &= 15;
                                bitTemp <<= shift;
                                bitValue |= bitTemp;
                                shift -= 4;

                                if (shift < shiftStore)
                                {
                                    // After byte 3's low nibble, the word holds eight pixels and
                                    // is stored at x / 8 × 4. Otherwise the next byte starts at
                                    // its high nibble, bit shiftStore + 4.
                                    if (shiftStore == 24)
                                    {
                                        *(int*)(scanlinePtr + x / 8 * 4 + yOffset) = bitValue;
                                        bitValue = 0;
                                        shift = 4;
                                        shiftStore = 0;
                                    }
                                    else
                                    {
                                        shiftStore += 8;
                                        shift = shiftStore + 4;
                                    }
                                }
                            }

                            if (hasPostfix)
                            {
                                int end = quantEndHorValue + yOffset;

                                if (isPostMask)
                                {
                                    int bitTemp2 = *(int*)(scanlinePtr + end) & maskPostfix;
                                    bitValue |= bitTemp2;
                                }

                                *(int*)(scanlinePtr + end) = bitValue;
                            }
                        }
                    }
                    break;

                // One byte per pixel, holding the palette index chosen by CachedColorPalette. No
                // masking or merging is needed, because each byte belongs to exactly one pixel.
                case Drawing.Imaging.PixelFormat.Format8bppIndexed: // an image pixel is 8 bits
                    {
                        var nearestColorComparer = new CachedColorPalette(palette);

                        for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                        {
                            int startPosition = (y - rectangle.Top) * rectangle.Width;
                            int yOffset = y * bitmapData.Stride;

                            int argbIndex = startPosition;

                            for (int x = rectangle.Left; x < rectangle.Right; x++)
                            {
                                byte bitValue = (byte)nearestColorComparer.GetNearestColorIndex(argbColors[argbIndex++]);
                                (scanlinePtr + x)[yOffset] = bitValue;
                            }
                        }
                    }
                    break;

                // Bit 15 is a one-bit alpha, followed by 5 bits each of red, green and blue from
                // high to low.
                case Drawing.Imaging.PixelFormat.Format16bppArgb1555: // an image pixel is 16 bits
                    {
                        for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                        {
                            int startPosition = (y - rectangle.Top) * rectangle.Width;
                            int yOffset = y * bitmapData.Stride;
                            int argbIndex = startPosition;
                            for (int x = rectangle.Left; x < rectangle.Right; x++)
                            {
                                int argb = argbColors[argbIndex++];
                                // The arithmetic shift keeps the sign, but any non-zero alpha byte
                                // still gives a non-zero value. So only alpha 0 clears bit 15, and
                                // every other color is stored as opaque.
                                int alpha = argb >> 24;
                                int red = argb >> 16 & 0xff;
                                int green = argb >> 8 & 0xff;
                                int blue = argb & 0xff;

                                int rgb = alpha == 0 ? 0 : 0x8000;
                                // Each 8-bit channel is scaled to 0–31 with rounding. For example,
                                // 255 gives 31, and 128 gives 128 × 31 / 255 + 0.5 = 16.06, which
                                // is stored as 16.
                                rgb |= (int)(red * (1.0 / 255.0) * 31 + 0.5) << 10;
                                rgb |= (int)(green * (1.0 / 255.0) * 31 + 0.5) << 5;
                                rgb |= (int)(blue * (1.0 / 255.0) * 31 + 0.5);

                                // The cast keeps the low 16 bits, including bit 15, even though
                                // the short then reads as negative.
                                short data = (short)rgb;
                                *(short*)(scanlinePtr + x * 2 + yOffset) = data;
                            }
                        }
                    }
                    break;

                // Converts to luma with the 0.299/0.587/0.114 weights and multiplies by 257 to
                // spread 0–255 over the 16-bit range. Alpha is dropped. A gray of (100, 100, 100)
                // gives about 100 × 257 = 25 700.
                case Drawing.Imaging.PixelFormat.Format16bppGrayScale: // an image pixel is 16 bits
                    {
                        for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                        {
                            int startPosition = (y - rectangle.Top) * rectangle.Width;
                            int yOffset = y * bitmapData.Stride;
                            int argbIndex = startPosition;
                            for (int x = rectangle.Left; x < rectangle.Right; x++)
                            {
                                int argb = argbColors[argbIndex++];
                                int red = argb >> 16 & 0xff;
                                int green = argb >> 8 & 0xff;
                                int blue = argb & 0xff;

                                var data = (short)((red * 0.299 + green * 0.587 + blue * 0.114) * 257 + 0.5);
                                *(short*)(scanlinePtr + x * 2 + yOffset) = data;
                            }
                        }
                    }
                    break;

                // Uses the same 5-bit scaling as ARGB1555, but bit 15 stays 0 and the source alpha
                // plays no part.
                case Drawing.Imaging.PixelFormat.Format16bppRgb555: // an image pixel is 16 bits
                    {
                        for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                        {
                            int startPosition = (y - rectangle.Top) * rectangle.Width;
                            int yOffset = y * bitmapData.Stride;
                            int argbIndex = startPosition;
                            for (int x = rectangle.Left; x < rectangle.Right; x++)
                            {
                                int argb = argbColors[argbIndex++];
                                int red = argb >> 16 & 0xff;
                                int green = argb >> 8 & 0xff;
                                int blue = argb & 0xff;

                                int rgb = 0;
                                rgb |= (int)(red * (1.0 / 255.0) * 31 + 0.5) << 10;
                                rgb |= (int)(green * (1.0 / 255.0) * 31 + 0.5) << 5;
                                rgb |= (int)(blue * (1.0 / 255.0) * 31 + 0.5);

                                var data = (short)rgb;
                                *(short*)(scanlinePtr + x * 2 + yOffset) = data;
                            }
                        }
                    }
                    break;

                // In 565, green gets six bits, so it is scaled to 0–63 and sits at bits 5–10,
                // while red moves up to bits 11–15. Green 128 becomes 128 × 63 / 255 + 0.5 = 32.1,
                // which is stored as 32.
                case Drawing.Imaging.PixelFormat.Format16bppRgb565: // an image pixel is 16 bits
                    {
                        for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                        {
                            int startPosition = (y - rectangle.Top) * rectangle.Width;
                            int yOffset = y * bitmapData.Stride;
                            int argbIndex = startPosition;
                            for (int x = rectangle.Left; x < rectangle.Right; x++)
                            {
                                int argb = argbColors[argbIndex++];
                                int red = argb >> 16 & 0xff;
                                int green = argb >> 8 & 0xff;
                                int blue = argb & 0xff;

                                int rgb = 0;
                                rgb |= (int)(red * (1.0 / 255.0) * 31 + 0.5) << 11;
                                rgb |= (int)(green * (1.0 / 255.0) * 63 + 0.5) << 5;
                                rgb |= (int)(blue * (1.0 / 255.0) * 31 + 0.5);

                                var data = (short)rgb;
                                *(short*)(scanlinePtr + x * 2 + yOffset) = data;
                            }
                        }
                    }
                    break;

                // Three bytes per pixel, in blue, green, red order. Each pixel is written as one
                // 4-byte int, so the fourth byte (the next pixel's blue or row padding) is read
                // first and put back.
                case Drawing.Imaging.PixelFormat.Format24bppRgb: // an image pixel is 24 bits
                    {
                        // The special case applies when Stride is a multiple of three and the lock
                        // reaches the bitmap's right and bottom edges. Then the last row is left
                        // out of the main loop and handled below. A 4-byte access at the final
                        // pixel of the final row touches one byte beyond that pixel's three.
                        bool hasFix = bitmapData.Stride % 3 == 0;
                        int bottom = rectangle.Bottom;
                        bool mode = false;
                        //Possible crash on new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format24bppRgb);
                        if (hasFix && lockRectangle.Bottom == bitmap.Height && lockRectangle.Right == bitmap.Width)
                        {
                            mode = true;
                            bottom--;
                        }

                        for (int y = rectangle.Top; y < bottom; y++)
                        {
                            int startPosition = (y - rectangle.Top) * rectangle.Width;
                            int yOffset = y * bitmapData.Stride;
                            int bitmapIndex = startPosition;

                            for (int x = rectangle.Left; x < rectangle.Right; x++)
                            {
                                int offset = x * 3 + yOffset;
                                // The caller's alpha is dropped, and the top byte is refilled from
                                // the byte that follows this pixel in the bitmap. Because x
                                // increases, a neighbour overwritten this way is rewritten on the
                                // next step anyway.
                                int color = argbColors[bitmapIndex++] & 0xffffff;
                                color |= (scanlinePtr + offset)[3] << 24;
                                *(int*)(scanlinePtr + offset) = color;
                            }
                        }

                        // On the final row, every pixel except the last uses the same 4-byte
                        // write. The last pixel is stored as three single bytes, so nothing beyond
                        // it is touched.
                        if (mode)
                        {
                            int yDestOffset = (bottom - rectangle.Top) * rectangle.Width;
                            int yOffset = bottom * bitmapData.Stride;
                            int bitmapIndex = yDestOffset;
                            int lastX = rectangle.Right - 1;
                            for (int x = rectangle.Left; x < lastX; x++)
                            {
                                int offset = x * 3 + yOffset;
                                int color = argbColors[bitmapIndex++] & 0xffffff;
                                color |= (scanlinePtr + offset)[3] << 24;
                                *(int*)(scanlinePtr + offset) = color;
                            }

                            // After the loop, bitmapIndex points at the row's final entry, the
                            // value for column Right − 1.
                            int lastColor = argbColors[bitmapIndex];

                            byte rPart = (byte)(lastColor >> 16);
                            byte gPart = (byte)(lastColor >> 8);
                            byte bPart = (byte)(lastColor >> 0);
                            int end = lastX * 3 + yOffset;

                            // Stored in blue, green, red order to match the 24-bit layout. The
                            // source alpha is discarded.
                            scanlinePtr[end++] = bPart;
                            scanlinePtr[end++] = gPart;
                            scanlinePtr[end] = rPart;
                        }
                    }
                    break;

                // 32bppRgb copies the value unchanged, including its alpha byte, which this format
                // does not use.
                case Drawing.Imaging.PixelFormat.Format32bppRgb: // an image pixel is 32 bits
                    {
                        for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                        {
                            int startPosition = (y - rectangle.Top) * rectangle.Width;
                            int yOffset = y * bitmapData.Stride;
                            int bitmapIndex = startPosition;

                            for (int x = rectangle.Left; x < rectangle.Right; x++)
                            {
                                int color = argbColors[bitmapIndex++];
                                *(int*)(scanlinePtr + x * 4 + yOffset) = color;
                            }
                        }
                    }
                    break;

                // Both 32-bit alpha formats store the value exactly as given. The loop carries
                // running offsets, shift for the bitmap row and startPosition for the array row,
                // instead of multiplying per row. The addresses are the same as in the other
                // cases.
                case Drawing.Imaging.PixelFormat.Format32bppArgb: // an image pixel is 32 bits
                case Drawing.Imaging.PixelFormat.Format32bppPArgb:
                    {
                        int stride = bitmapData.Stride;
                        int startPosition = 0;
                        int shift = rectangle.Top * stride;
                        int y = rectangle.Top;

                        while (y < rectangle.Bottom)
                        {
                            int bitmapIndex = startPosition;

                            for (int x = rectangle.Left; x < rectangle.Right; x++)
                            {
                                int color = argbColors[bitmapIndex++];
                                *(int*)(scanlinePtr + x * 4 + shift) = color;
                            }

                            y++;
                            startPosition += rectangle.Width;
                            shift += stride;
                        }
                    }
                    break;

                // Six bytes per pixel: 16-bit blue, green and red at offsets 0, 2 and 4.
                // Multiplying by 257 copies the byte into both halves, e.g. 200 × 257 = 51 400 =
                // 0xC8C8, so 255 maps to 0xFFFF. Alpha is dropped.
                case Drawing.Imaging.PixelFormat.Format48bppRgb: // an image pixel is 48 bits
                    {
                        for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                        {
                            int startPosition = (y - rectangle.Top) * rectangle.Width;
                            int yOffset = y * bitmapData.Stride;
                            int bitmapIndex = startPosition;

                            for (int x = rectangle.Left; x < rectangle.Right; x++)
                            {
                                int color = argbColors[bitmapIndex++];
                                int shift = x * 6 + yOffset;

                                int red = color >> 16 & 0xff;
                                int green = color >> 8 & 0xff;
                                int blue = color >> 0 & 0xff;

                                // complete 8 bit values in 16 bit array
                                *(short*)(scanlinePtr + shift + 0) = (short)(blue * 257);
                                *(short*)(scanlinePtr + shift + 2) = (short)(green * 257);
                                *(short*)(scanlinePtr + shift + 4) = (short)(red * 257);
                            }
                        }
                    }
                    break;

                // Eight bytes per pixel, written as one little-endian long. The 16-bit words land
                // in memory as blue, green, red and alpha at byte offsets 0, 2, 4 and 6. Both
                // formats use the same expansion.
                case Drawing.Imaging.PixelFormat.Format64bppArgb: // an image pixel is 64 bits
                case Drawing.Imaging.PixelFormat.Format64bppPArgb: // an image pixel is 64 bits
                    {
                        for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                        {
                            int startPosition = (y - rectangle.Top) * rectangle.Width;
                            int yOffset = y * bitmapData.Stride;
                            int bitmapIndex = startPosition;

                            for (int x = rectangle.Left; x < rectangle.Right; x++)
                            {
                                int color = argbColors[bitmapIndex++];

                                // alpha is masked to 8 bits after the arithmetic shift, so
                                // (long)alpha * 257 << 48 fills only the top 16 bits. For alpha
                                // 255 that leaves 0xFFFF in the top word.
                                int alpha = color >> 24 & 0xff;
                                int red = color >> 16 & 0xff;
                                int green = color >> 8 & 0xff;
                                int blue = color >> 0 & 0xff;

                                // complete 8 bit values in 16 bit array
                                long color0 = (long)alpha * 257 << 48;
                                // Each channel is widened by ×257 and shifted into its own 16-bit
                                // lane: red to bits 32–47, green to 16–31, blue to 0–15. The long
                                // cast comes before the shift, so the value is not cut to 32 bits.
                                long color1 = (long)red * 257 << 32;
                                long color2 = (long)green * 257 << 16;
                                long color3 = (long)blue * 257;

                                *(long*)(scanlinePtr + x * 8 + yOffset) = color0 | color1 | color2 | color3;
                            }
                        }
                    }
                    break;
            }
        }
        finally
        {
            // The finally releases the lock even if a conversion throws, for example on an index
            // past the end of argbColors.
            bitmap.UnlockBits(bitmapData);
        }
    }

    /// <summary>
    /// Fills argbColors with the rectangle's pixels as 32-bit ARGB, row by row from index 0, so it
    /// needs at least Width × Height entries. Formats without alpha get 255. 16-, 48- and 64-bit
    /// channels are narrowed to 8 bits with rounding.
    /// </summary>
    internal static unsafe void ReadArgbPixelsRegion(Drawing.Bitmap bitmap, int[] argbColors, BL.Rectangle rectangle)
    {
        var lockRectangle = new Drawing.Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        // Rebased to (0, 0) for the same reason as in WriteArgbPixels: Scan0 of this lock already
        // points at the requested top-left pixel.
        rectangle = new BL.Rectangle(0, 0, lockRectangle.Width, lockRectangle.Height);
        var bitmapData = bitmap.LockBits(lockRectangle, Drawing.Imaging.ImageLockMode.ReadOnly, bitmap.PixelFormat);

        int[] paletteArgb = null;
        // Indexed formats store palette positions, so the palette is turned into ARGB ints once,
        // up front. Non-indexed formats leave paletteArgb null, and their cases never read it.
        if ((bitmap.PixelFormat & Drawing.Imaging.PixelFormat.Indexed) == Drawing.Imaging.PixelFormat.Indexed)
        {
            var entries = bitmap.Palette.Entries;
            paletteArgb = new int[entries.Length];
            for (var i = 0; i < entries.Length; i++)
                paletteArgb[i] = entries[i].ToArgb();
        }

        try
        {
            fixed (int* pixelsPtr = argbColors)
            {
                var scanlinePtr = (byte*)bitmapData.Scan0.ToPointer();

                // bitmap depth
                switch (bitmap.PixelFormat)
                {
                    // The read walks the row one pixel at a time. x is a byte index and z is the
                    // bit inside that byte (7 = leftmost). bitValue holds the aligned 32-bit word
                    // containing byte x, and shift is that byte's bit offset inside it.
                    case Drawing.Imaging.PixelFormat.Format1bppIndexed: // an image pixel is 1 bits
                        int xByteOffset = rectangle.Left / 32 * 4;
                        int xShiftOffset = rectangle.Left / 8;
                        int xShift = 7 - rectangle.Left % 8;

                        // The loop stops when (x, z) reaches the position of pixel Right, which is
                        // exclusive. With Left 0 and Right 10, the end is byte 1, bit 5. The loop
                        // reads byte 0 bits 7–0 and byte 1 bits 7–6, ten pixels in all.
                        int xEndByteOffset = rectangle.Right / 8;
                        int xEndBitOffset = 7 - rectangle.Right % 8;
                        for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                        {
                            int yOffset = y * bitmapData.Stride;
                            // The first load is the aligned word containing pixel Left, at byte
                            // Left / 32 × 4 of the row.
                            int bitValue = *(int*)(scanlinePtr + xByteOffset + yOffset);
                            int x = xShiftOffset;
                            int z = xShift;
                            int shift = x % 4 * 8;
                            int bitmapIndex = (y - rectangle.Top) * rectangle.Width;

                            while (x != xEndByteOffset || z != xEndBitOffset)
                            {
                                // bitValue is a little-endian int, so byte x % 4 occupies bits
                                // shift to shift + 7, and bit z of that byte is at shift + z.
                                int bitTemp = bitValue >> (shift + z);
                                bitTemp &= 0x1;

                                // The single bit selects palette entry 0 or 1.
                                argbColors[bitmapIndex++] = paletteArgb[bitTemp];
                                z--;

                                if (z < 0)
                                {
                                    z = 7;
                                    x++;
                                    shift = x % 4 * 8;

                                    // A new word is needed only when x crosses onto a multiple of
                                    // four. The extra test skips the load when the end position is
                                    // exactly the start of that word, so no bytes past the last
                                    // needed pixel are read.
                                    if (shift == 0)
                                    {
                                        if (z != xEndBitOffset || x != xEndByteOffset)
                                            bitValue = *(int*)(scanlinePtr + x + yOffset);
                                    }
                                }
                            }
                        }
                        break;

                    // This is the same walk as the 1-bit case, with nibbles. z is 4 for the high
                    // nibble (even pixel) and 0 for the low one, and each byte holds two pixels.
                    case Drawing.Imaging.PixelFormat.Format4bppIndexed: // an image pixel is 4 bits
                        int prefixByteOffset = rectangle.Left / 8 * 4;
                        int prefixShiftOffset = rectangle.Left / 2;
                        int prefixShift = 4 - rectangle.Left % 2 * 4;

                        // This is the end position for Right. With Left 0 and Right 3, it is byte
                        // 1 with z 0. The loop reads byte 0's high and low nibbles and byte 1's
                        // high nibble, three pixels.
                        int postfixByteOffset = rectangle.Right / 2;
                        int postfixShift = 4 - rectangle.Right % 2 * 4;
                        for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                        {
                            int yOffset = y * bitmapData.Stride;
                            int bitValue = *(int*)(scanlinePtr + prefixByteOffset + yOffset);
                            int x = prefixShiftOffset;
                            int z = prefixShift;

                            int shifting = x % 4 * 8;
                            int bitmapIndex = (y - rectangle.Top) * rectangle.Width;

                            while (x != postfixByteOffset || z != postfixShift)
                            {
                                int bitTemp = bitValue >> (shifting + z);
                                bitTemp &= 15;
                                argbColors[bitmapIndex++] = paletteArgb[bitTemp];

                                z -= 4;

                                if (z < 0)
                                {
                                    z = 4;
                                    x++;
                                    shifting = x % 4 * 8;

                                    if (shifting == 0)
                                    {
                                        if (z != postfixShift || x != postfixByteOffset)
                                            bitValue = *(int*)(scanlinePtr + x + yOffset);
                                    }
                                }
                            }
                        }
                        break;

                    case Drawing.Imaging.PixelFormat.Format8bppIndexed: // an image pixel is 8 bits
                        for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                        {
                            int startPosition = (y - rectangle.Top) * rectangle.Width;
                            int yOffset = y * bitmapData.Stride;

                            int argbIndex = startPosition;

                            for (int x = rectangle.Left; x < rectangle.Right; x++)
                            {
                                // (scanlinePtr + x)[yOffset] is the byte at x + y × Stride, which
                                // holds the pixel's palette index.
                                byte bitValue = (scanlinePtr + x)[yOffset];
                                argbColors[argbIndex++] = paletteArgb[bitValue];
                            }
                        }
                        break;

                    case Drawing.Imaging.PixelFormat.Format16bppArgb1555: // an image pixel is 16 bits
                        for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                        {
                            int startPosition = (y - rectangle.Top) * rectangle.Width;
                            int yOffset = y * bitmapData.Stride;

                            int argbIndex = startPosition;

                            for (int x = rectangle.Left; x < rectangle.Right; x++)
                            {
                                short data = *(short*)(scanlinePtr + x * 2 + yOffset);

                                // -16777216 is 0xFF000000 as an int, meaning full alpha. It drops
                                // to 0 when bit 15 is clear. The later += acts as an OR, because
                                // the low 24 bits start at zero.
                                int aShift = -16777216;

                                if ((data & 0x8000) == 0)
                                    aShift = 0;

                                // Each 5-bit value is widened back to 0–255 with rounding: 31
                                // gives 255, and 16 gives 16 × 255 / 31 + 0.5 = 132.1, stored as
                                // 132. data is a signed short, but & 0x1f removes the sign bits
                                // the shift brings in.
                                int red = (int)(((data >> 10) & 0x1f) * (255.0 / 31) + 0.5);
                                int green = (int)(((data >> 5) & 0x1f) * (255.0 / 31) + 0.5);
                                int blue = (int)(((data >> 0) & 0x1f) * (255.0 / 31) + 0.5);

                                aShift += (red << 16) | (green << 8) | blue;
                                argbColors[argbIndex++] = aShift;
                            }
                        }
                        break;

                    case Drawing.Imaging.PixelFormat.Format16bppGrayScale: // an image pixel is 16 bits
                        for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                        {
                            int startPosition = (y - rectangle.Top) * rectangle.Width;
                            int yOffset = y * bitmapData.Stride;

                            int argbIndex = startPosition;

                            for (int x = rectangle.Left; x < rectangle.Right; x++)
                            {
                                ushort data = *(ushort*)(scanlinePtr + x * 2 + yOffset);
                                // Divides by 257 with rounding, which undoes the ×257 expansion
                                // used when writing, so 25 700 reads back as 100. The gray value
                                // fills all three channels, with alpha 255.
                                int gray = (int)(data / 257.0 + 0.5);
                                int alpha = unchecked((int)0xff000000);
                                argbColors[argbIndex++] = alpha | (gray << 16) | (gray << 8) | gray;
                            }
                        }
                        break;

                    case Drawing.Imaging.PixelFormat.Format16bppRgb555: // an image pixel is 16 bits
                        for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                        {
                            int startPosition = (y - rectangle.Top) * rectangle.Width;
                            int yOffset = y * bitmapData.Stride;

                            int argbIndex = startPosition;

                            for (int x = rectangle.Left; x < rectangle.Right; x++)
                            {
                                short data = *(short*)(scanlinePtr + x * 2 + yOffset);

                                // Uses the same 5-bit widening as ARGB1555, but this format has no
                                // alpha bit, so every pixel comes out opaque.
                                int red = (int)(((data >> 10) & 0x1f) * (255.0 / 31) + 0.5);
                                int green = (int)(((data >> 5) & 0x1f) * (255.0 / 31) + 0.5);
                                int blue = (int)(((data >> 0) & 0x1f) * (255.0 / 31) + 0.5);

                                int aShift = unchecked((int)0xff000000);
                                aShift += (red << 16) | (green << 8) | blue;
                                argbColors[argbIndex++] = aShift;
                            }
                        }
                        break;

                    case Drawing.Imaging.PixelFormat.Format16bppRgb565: // an image pixel is 16 bits
                        for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                        {
                            int startPosition = (y - rectangle.Top) * rectangle.Width;
                            int yOffset = y * bitmapData.Stride;

                            int argbIndex = startPosition;

                            for (int x = rectangle.Left; x < rectangle.Right; x++)
                            {
                                short data = *(short*)(scanlinePtr + x * 2 + yOffset);

                                int red = (int)(((data >> 11) & 0x1f) * (255.0 / 31) + 0.5);
                                // Green has six bits here, so it is masked with 0x3f and scaled by
                                // 255 / 63. A value of 32 reads back as 32 × 255 / 63 + 0.5 =
                                // 130.0, stored as 130.
                                int green = (int)(((data >> 5) & 0x3f) * (255.0 / 63) + 0.5);
                                int blue = (int)(((data >> 0) & 0x1f) * (255.0 / 31) + 0.5);

                                int aShift = unchecked((int)0xff000000);
                                aShift += (red << 16) | (green << 8) | blue;
                                argbColors[argbIndex++] = aShift;
                            }
                        }
                        break;

                    // A 4-byte read at pixel x picks up blue, green and red in its low three bytes
                    // and the following byte in the top one. The OR with 0xff000000 replaces that
                    // top byte with full alpha.
                    case Drawing.Imaging.PixelFormat.Format24bppRgb:        // an image pixel is 24 bits
                        // The last row is split off under the same condition as in
                        // WriteArgbPixels: Stride a multiple of three and the lock reaching the
                        // bottom-right corner. The final pixel is then read byte by byte instead
                        // of with a 4-byte read that reaches one byte further.
                        bool hasFix = bitmapData.Stride % 3 == 0;
                        int bottom = rectangle.Bottom;
                        bool mode = false;
                        //Possible crash on new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format24bppRgb);
                        if (hasFix && lockRectangle.Bottom == bitmap.Height && lockRectangle.Right == bitmap.Width)
                        {
                            mode = true;
                            bottom--;
                        }
                        for (int y = rectangle.Top; y < bottom; y++)
                        {
                            int startPosition = (y - rectangle.Top) * rectangle.Width;
                            int yOffset = y * bitmapData.Stride;
                            int bitmapIndex = startPosition;

                            for (int x = rectangle.Left; x < rectangle.Right; x++)
                            {
                                int color = (*(int*)(scanlinePtr + x * 3 + yOffset)) | unchecked((int)0xff000000);
                                argbColors[bitmapIndex++] = color;
                            }
                        }

                        if (mode)
                        {
                            int yDestOffset = (bottom - rectangle.Top) * rectangle.Width;
                            int yOffset = bottom * bitmapData.Stride;
                            int bitmapIndex = yDestOffset;
                            int x;
                            for (x = rectangle.Left; x < rectangle.Right - 1; x++)
                            {
                                int color = (*(int*)(scanlinePtr + x * 3 + yOffset)) | unchecked((int)0xff000000);
                                argbColors[bitmapIndex++] = color;
                            }

                            // After the loop, x equals Right − 1. Multiplied by 3, it becomes the
                            // byte offset of that last pixel, whose red, green and blue sit at +2,
                            // +1 and +0.
                            x *= 3;
                            byte rPart = (scanlinePtr + x + yOffset)[2];
                            byte gPart = (scanlinePtr + x + yOffset)[1];
                            byte bPart = (scanlinePtr + x)[yOffset];
                            int finalPixel = unchecked((int)0xff000000) | (rPart << 16) | (gPart << 8) | (bPart << 0);

                            argbColors[bitmapIndex] = finalPixel;
                        }
                        break;

                    // The unused fourth byte of 32bppRgb is forced to 255, so every result is
                    // opaque.
                    case Drawing.Imaging.PixelFormat.Format32bppRgb:        // an image pixel is 32 bits
                        for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                        {
                            int startPosition = (y - rectangle.Top) * rectangle.Width;
                            int yOffset = y * bitmapData.Stride;
                            int bitmapIndex = startPosition;

                            for (int x = rectangle.Left; x < rectangle.Right; x++)
                            {
                                int color = *(int*)(scanlinePtr + x * 4 + yOffset);

                                color |= unchecked((int)0xff000000);
                                argbColors[bitmapIndex++] = color;
                            }
                        }
                        break;

                    // Both alpha formats copy the stored 32-bit value into the array as it is.
                    case Drawing.Imaging.PixelFormat.Format32bppArgb:       // an image pixel is 32 bits
                    case Drawing.Imaging.PixelFormat.Format32bppPArgb:
                        for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                        {
                            int startPosition = (y - rectangle.Top) * rectangle.Width;
                            int yOffset = y * bitmapData.Stride;
                            int bitmapIndex = startPosition;

                            for (int x = rectangle.Left; x < rectangle.Right; x++)
                            {
                                int color = *(int*)(scanlinePtr + x * 4 + yOffset);
                                argbColors[bitmapIndex++] = color;
                            }
                        }
                        break;

                    // Each 16-bit channel (blue at +0, green at +2, red at +4) is divided by 257
                    // with rounding. Alpha is set to 255 because the format stores none.
                    case Drawing.Imaging.PixelFormat.Format48bppRgb:        // an image pixel is 48 bits
                        for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                        {
                            int startPosition = (y - rectangle.Top) * rectangle.Width;
                            int yOffset = y * bitmapData.Stride;
                            int bitmapIndex = startPosition;

                            for (int x = rectangle.Left; x < rectangle.Right; x++)
                            {
                                int color = *(ushort*)(scanlinePtr + x * 6 + yOffset + 4);
                                int red = (int)(color / 257.0 + 0.5);
                                color = *(ushort*)(scanlinePtr + x * 6 + yOffset + 2);
                                int green = (int)(color / 257.0 + 0.5);
                                color = *(ushort*)(scanlinePtr + x * 6 + yOffset + 0);
                                int blue = (int)(color / 257.0 + 0.5);

                                argbColors[bitmapIndex++] = unchecked((int)0xff000000) | (red << 16) | (green << 8) | blue;
                            }
                        }
                        break;

                    // Alpha sits in the top 16-bit word at +6. All four channels are narrowed the
                    // same way, e.g. 0xFFFF / 257 = 255.
                    case Drawing.Imaging.PixelFormat.Format64bppArgb:       // an image pixel is 64 bits
                    case Drawing.Imaging.PixelFormat.Format64bppPArgb:      // an image pixel is 64 bits
                        for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                        {
                            int startPosition = (y - rectangle.Top) * rectangle.Width;
                            int yOffset = y * bitmapData.Stride;
                            int bitmapIndex = startPosition;

                            for (int x = rectangle.Left; x < rectangle.Right; x++)
                            {
                                int color = *(ushort*)(scanlinePtr + x * 8 + yOffset + 6);
                                int alpha = (int)(color / 257.0 + 0.5);
                                color = *(ushort*)(scanlinePtr + x * 8 + yOffset + 4);
                                int red = (int)(color / 257.0 + 0.5);
                                color = *(ushort*)(scanlinePtr + x * 8 + yOffset + 2);
                                int green = (int)(color / 257.0 + 0.5);
                                color = *(ushort*)(scanlinePtr + x * 8 + yOffset + 0);
                                int blue = (int)(color / 257.0 + 0.5);

                                argbColors[bitmapIndex++] = (alpha << 24) | (red << 16) | (green << 8) | (blue << 0);
                            }
                        }
                        break;
                }
            }
        }
        finally
        {
            bitmap.UnlockBits(bitmapData);
        }
    }

    /// <summary>
    /// Uses the same traversal and conversions as ReadArgbPixelsRegion, but each pixel becomes a
    /// Color. Indexed formats take the palette's Color entries directly, and the other formats go
    /// through Color.FromArgb. colors needs at least Width × Height entries.
    /// </summary>
    [Label("Remove this attribute when this method in use.")]
    internal static unsafe void ReadColorPixelsRegion(Drawing.Bitmap bitmap, Drawing.Color[] colors, BL.Rectangle rectangle)
    {
        var lockRectangle = new Drawing.Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        rectangle = new BL.Rectangle(0, 0, lockRectangle.Width, lockRectangle.Height);
        Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(lockRectangle, Drawing.Imaging.ImageLockMode.ReadOnly, bitmap.PixelFormat);
        // entries stays null for non-indexed bitmaps, and their cases never index it.
        Drawing.Color[] entries = null;
        if ((bitmap.PixelFormat & Drawing.Imaging.PixelFormat.Indexed) == Drawing.Imaging.PixelFormat.Indexed)
        {
            ColorPalette palette = bitmap.Palette;
            entries = palette.Entries;
        }

        try
        {
            var scanlinePtr = (byte*)bitmapData.Scan0.ToPointer();

            // bitmap depth
            switch (bitmap.PixelFormat)
            {
                // This bit walk matches the ARGB reader. x is the byte, postfixValue is the bit
                // inside it counting down from 7, and shiftValue is the byte's bit offset inside
                // the loaded little-endian word.
                case Drawing.Imaging.PixelFormat.Format1bppIndexed: // an image pixel is 1 bits
                    int prefixByteOffset = rectangle.Left / 32 * 4;
                    int prefixShiftByteOffset = rectangle.Left / 8;
                    int prefixShiftOffset = 7 - rectangle.Left % 8;
                    int postfixByteOffset = rectangle.Right / 8;
                    int postfixShiftOffset = 7 - rectangle.Right % 8;
                    for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                    {
                        int yOffset = y * bitmapData.Stride;
                        int bitValue = *(int*)(scanlinePtr + prefixByteOffset + yOffset);
                        int x = prefixShiftByteOffset;
                        int postfixValue = prefixShiftOffset;
                        int shiftValue = x % 4 * 8;
                        int argbIndex = (y - rectangle.Top) * rectangle.Width;
                        // The loop stops at the position of pixel Right. For example, Left 5 and
                        // Right 9 start at byte 0 bit 2 and stop at byte 1 bit 6, after pixels 5,
                        // 6, 7 and 8.
                        while (x != postfixByteOffset || postfixValue != postfixShiftOffset)
                        {
                            int bitTemp = bitValue >> (shiftValue + postfixValue);
                            bitTemp &= 0x1;
                            colors[argbIndex++] = entries[bitTemp];
                            postfixValue--;
                            if (postfixValue < 0)
                            {
                                postfixValue = 7;
                                x++;
                                shiftValue = x % 4 * 8;
                                // A fresh word is loaded only at a 4-byte boundary, and only while
                                // pixels remain to be read.
                                if (shiftValue == 0)
                                {
                                    if (postfixValue != postfixShiftOffset || x != postfixByteOffset)
                                        bitValue = *(int*)(scanlinePtr + x + yOffset);
                                }
                            }
                        }
                    }
                    break;

                // In this nibble walk, prefixOffset is 4 for the even pixel in the high nibble and
                // 0 for the odd one. After both nibbles, x moves on to the next byte.
                case Drawing.Imaging.PixelFormat.Format4bppIndexed: // an image pixel is 4 bits
                    int nibblePrefixByteOffset = rectangle.Left / 8 * 4;
                    int nibblePrefixOffset = rectangle.Left / 2;
                    int nibblePrefixShift = 4 - rectangle.Left % 2 * 4;
                    // With Left 1 and Right 4, the walk starts at byte 0 with offset 0 (pixel 1,
                    // low nibble). It then reads byte 1 high and low (pixels 2 and 3) and stops at
                    // byte 2, offset 4.
                    int nibblePostfixOffset = rectangle.Right / 2;
                    int nibblePostfixShift = 4 - rectangle.Right % 2 * 4;
                    for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                    {
                        int yOffset = y * bitmapData.Stride;
                        int bitValue = *(int*)(scanlinePtr + nibblePrefixByteOffset + yOffset);
                        int x = nibblePrefixOffset;
                        int prefixOffset = nibblePrefixShift;
                        int shiftValue = x % 4 * 8;
                        int argbIndex = (y - rectangle.Top) * rectangle.Width;
                        while (x != nibblePostfixOffset || prefixOffset != nibblePostfixShift)
                        {
                            int bitTemp = bitValue >> (shiftValue + prefixOffset);
                            bitTemp &= 15;
                            colors[argbIndex++] = entries[bitTemp];
                            prefixOffset -= 4;
                            if (prefixOffset < 0)
                            {
                                prefixOffset = 4;
                                x++;
                                shiftValue = x % 4 * 8;
                                if (shiftValue == 0)
                                {
                                    if (prefixOffset != nibblePostfixShift || x != nibblePostfixOffset)
                                        bitValue = *(int*)(scanlinePtr + x + yOffset);
                                }
                            }
                        }
                    }
                    break;

                // The byte is the palette index. The Color entry is stored as it is, so the
                // palette's own alpha carries over.
                case Drawing.Imaging.PixelFormat.Format8bppIndexed: // an image pixel is 8 bits
                    for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                    {
                        int startPosition = (y - rectangle.Top) * rectangle.Width;
                        int yOffset = y * bitmapData.Stride;
                        int argbIndex = startPosition;
                        for (int x = rectangle.Left; x < rectangle.Right; x++)
                        {
                            byte bitValue = (scanlinePtr + x)[yOffset];
                            colors[argbIndex++] = entries[bitValue];
                        }
                    }
                    break;

                // The alpha starts as 0xFF000000 and is cleared when bit 15 is 0. The 5-bit
                // channels are widened as in the ARGB reader before being packed into a Color.
                case Drawing.Imaging.PixelFormat.Format16bppArgb1555: // an image pixel is 16 bits
                    for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                    {
                        int startPosition = (y - rectangle.Top) * rectangle.Width;
                        int yOffset = y * bitmapData.Stride;
                        int argbIndex = startPosition;
                        for (int x = rectangle.Left; x < rectangle.Right; x++)
                        {
                            short data = *(short*)(scanlinePtr + x * 2 + yOffset);
                            int alpha = -16777216;
                            if ((data & 0x8000) == 0)
                            {
                                alpha = 0;
                            }

                            int red = (int)(((data >> 10) & 0x1f) * (255.0 / 31) + 0.5);
                            int green = (int)(((data >> 5) & 0x1f) * (255.0 / 31) + 0.5);
                            int blue = (int)(((data >> 0) & 0x1f) * (255.0 / 31) + 0.5);
                            alpha += (red << 16) | (green << 8) | blue;
                            colors[argbIndex++] = Drawing.Color.FromArgb(alpha);
                        }
                    }
                    break;

                // The 16-bit gray value is divided by 257 with rounding and repeated into red,
                // green and blue, with full alpha.
                case Drawing.Imaging.PixelFormat.Format16bppGrayScale: // an image pixel is 16 bits
                    for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                    {
                        int startPosition = (y - rectangle.Top) * rectangle.Width;
                        int yOffset = y * bitmapData.Stride;
                        int argbIndex = startPosition;
                        for (int x = rectangle.Left; x < rectangle.Right; x++)
                        {
                            ushort data = *(ushort*)(scanlinePtr + x * 2 + yOffset);
                            int gray = (int)(data / 257.0 + 0.5);
                            int alpha = unchecked((int)0xff000000);
                            colors[argbIndex++] = Drawing.Color.FromArgb(alpha | (gray << 16) | (gray << 8) | gray);
                        }
                    }
                    break;

                case Drawing.Imaging.PixelFormat.Format16bppRgb555: // an image pixel is 16 bits
                    for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                    {
                        int startPosition = (y - rectangle.Top) * rectangle.Width;
                        int yOffset = y * bitmapData.Stride;
                        int argbIndex = startPosition;
                        for (int x = rectangle.Left; x < rectangle.Right; x++)
                        {
                            short data = *(short*)(scanlinePtr + x * 2 + yOffset);
                            int red = (int)(((data >> 10) & 0x1f) * (255.0 / 31) + 0.5);
                            int green = (int)(((data >> 5) & 0x1f) * (255.0 / 31) + 0.5);
                            int blue = (int)(((data >> 0) & 0x1f) * (255.0 / 31) + 0.5);
                            int aShift = unchecked((int)0xff000000);
                            aShift += (red << 16) | (green << 8) | blue;
                            colors[argbIndex++] = Drawing.Color.FromArgb(aShift);
                        }
                    }
                    break;

                // Red and blue are widened from 5 bits, and green from 6 bits by 255 / 63. Alpha
                // is always 255.
                case Drawing.Imaging.PixelFormat.Format16bppRgb565: // an image pixel is 16 bits
                    for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                    {
                        int startPosition = (y - rectangle.Top) * rectangle.Width;
                        int yOffset = y * bitmapData.Stride;
                        int argbIndex = startPosition;
                        for (int x = rectangle.Left; x < rectangle.Right; x++)
                        {
                            short data = *(short*)(scanlinePtr + x * 2 + yOffset);

                            int red = (int)(((data >> 11) & 0x1f) * (255.0 / 31) + 0.5);
                            int green = (int)(((data >> 5) & 0x3f) * (255.0 / 63) + 0.5);
                            int blue = (int)(((data >> 0) & 0x1f) * (255.0 / 31) + 0.5);
                            int aShift = unchecked((int)0xff000000);
                            aShift += (red << 16) | (green << 8) | blue;
                            colors[argbIndex++] = Drawing.Color.FromArgb(aShift);
                        }
                    }
                    break;

                // 24-bit pixels are read with one 4-byte access each. The top byte, which belongs
                // to the next pixel or to padding, is replaced by 255.
                case Drawing.Imaging.PixelFormat.Format24bppRgb: // an image pixel is 24 bits
                    // The last row is split off under the same condition as the other 24-bit
                    // paths, so its final pixel is read byte by byte.
                    bool hasFix = bitmapData.Stride % 3 == 0;
                    int bottom = rectangle.Bottom;
                    bool mode = false;
                    //Possible crash on new Bitmap(bitmap.Width, bitmap.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                    if (hasFix && lockRectangle.Bottom == bitmap.Height && lockRectangle.Right == bitmap.Width)
                    {
                        mode = true;
                        bottom--;
                    }
                    for (int y = rectangle.Top; y < bottom; y++)
                    {
                        int startPosition = (y - rectangle.Top) * rectangle.Width;
                        int yOffset = y * bitmapData.Stride;
                        int bitmapIndex = startPosition;
                        for (int x = rectangle.Left; x < rectangle.Right; x++)
                        {
                            int color = (*(int*)(scanlinePtr + x * 3 + yOffset)) | unchecked((int)0xff000000);
                            colors[bitmapIndex++] = Drawing.Color.FromArgb(color);
                        }
                    }

                    if (mode)
                    {
                        int yDestOffset = (bottom - rectangle.Top) * rectangle.Width;
                        int yOffset = bottom * bitmapData.Stride;
                        int bitmapIndex = yDestOffset;
                        int x = 0;
                        for (x = rectangle.Left; x < rectangle.Right - 1; x++)
                        {
                            int color = (*(int*)(scanlinePtr + x * 3 + yOffset)) | unchecked((int)0xff000000);
                            colors[bitmapIndex++] = Drawing.Color.FromArgb(color);
                        }
                        // x has stopped at Right − 1. Multiplied by three, it is the byte offset
                        // of the last pixel, with blue at +0, green at +1 and red at +2.
                        x *= 3;
                        byte rPart = (scanlinePtr + x + yOffset)[2];
                        byte gPart = (scanlinePtr + x + yOffset)[1];
                        byte bPart = (scanlinePtr + x)[yOffset];
                        int finalPixel = unchecked((int)0xff000000) | (rPart << 16) | (gPart << 8) | (bPart << 0);
                        colors[bitmapIndex] = Drawing.Color.FromArgb(finalPixel);
                    }
                    break;

                // The unused fourth byte is set to 255 before the value becomes a Color.
                case Drawing.Imaging.PixelFormat.Format32bppRgb: // an image pixel is 32 bits
                    for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                    {
                        int startPosition = (y - rectangle.Top) * rectangle.Width;
                        int yOffset = y * bitmapData.Stride;
                        int bitmapIndex = startPosition;
                        for (int x = rectangle.Left; x < rectangle.Right; x++)
                        {
                            int color = (*(int*)(scanlinePtr + x * 4 + yOffset));
                            color |= unchecked((int)0xff000000);
                            colors[bitmapIndex++] = Drawing.Color.FromArgb(color);
                        }
                    }
                    break;

                case Drawing.Imaging.PixelFormat.Format32bppArgb: // an image pixel is 32 bits
                case Drawing.Imaging.PixelFormat.Format32bppPArgb:
                    for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                    {
                        int startPosition = (y - rectangle.Top) * rectangle.Width;
                        int yOffset = y * bitmapData.Stride;
                        int bitmapIndex = startPosition;
                        for (int x = rectangle.Left; x < rectangle.Right; x++)
                        {
                            int color = *(int*)(scanlinePtr + x * 4 + yOffset);
                            colors[bitmapIndex++] = Drawing.Color.FromArgb(color);
                        }
                    }
                    break;

                case Drawing.Imaging.PixelFormat.Format48bppRgb: // an image pixel is 48 bits
                    for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                    {
                        int startPosition = (y - rectangle.Top) * rectangle.Width;
                        int yOffset = y * bitmapData.Stride;
                        int bitmapIndex = startPosition;
                        for (int x = rectangle.Left; x < rectangle.Right; x++)
                        {
                            int color = *(ushort*)(scanlinePtr + x * 6 + yOffset + 4);
                            int red = (int)(color / 257.0 + 0.5);
                            color = *(ushort*)(scanlinePtr + x * 6 + yOffset + 2);
                            int green = (int)(color / 257.0 + 0.5);
                            color = *(ushort*)(scanlinePtr + x * 6 + yOffset + 0);
                            int blue = (int)(color / 257.0 + 0.5);
                            // unchecked lets the constant 0xff000000 be cast to a negative int in
                            // the packed ARGB value.
                            unchecked
                            {
                                colors[bitmapIndex++] = Drawing.Color.FromArgb((int)0xff000000 | red << 16 | green << 8 | blue << 0);
                            }
                        }
                    }
                    break;

                // Reads alpha from the top 16-bit word at +6 and narrows every channel by dividing
                // by 257 with rounding.
                case Drawing.Imaging.PixelFormat.Format64bppArgb: // an image pixel is 64 bits
                case Drawing.Imaging.PixelFormat.Format64bppPArgb: // an image pixel is 64 bits
                    for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                    {
                        int startPosition = (y - rectangle.Top) * rectangle.Width;
                        int yOffset = y * bitmapData.Stride;
                        int bitmapIndex = startPosition;
                        for (int x = rectangle.Left; x < rectangle.Right; x++)
                        {
                            int color = *(ushort*)(scanlinePtr + x * 8 + yOffset + 6);
                            int alpha = (int)(color / 257.0 + 0.5);
                            color = *(ushort*)(scanlinePtr + x * 8 + yOffset + 4);
                            int red = (int)(color / 257.0 + 0.5);
                            color = *(ushort*)(scanlinePtr + x * 8 + yOffset + 2);
                            int green = (int)(color / 257.0 + 0.5);
                            color = *(ushort*)(scanlinePtr + x * 8 + yOffset + 0);
                            int blue = (int)(color / 257.0 + 0.5);
                            int shift = (alpha << 24) | (red << 16) | (green << 8) | (blue << 0);
                            colors[bitmapIndex++] = Drawing.Color.FromArgb(shift);
                        }
                    }
                    break;
            }
        }
        finally
        {
            bitmap.UnlockBits(bitmapData);
        }
    }

    /// <summary>
    /// The Color-array counterpart of WriteArgbPixels: each Color is flattened with ToArgb and then
    /// packed exactly as there. The lock is write-only unless a path needs existing bytes. That
    /// means the 24-bit path, which rewrites the byte after each pixel, and the 1- and 4-bit paths
    /// when the rectangle's edges split a 32-bit word.
    /// </summary>
    [Label("Remove this attribute when this method in use.")]
    internal static unsafe void WriteColorPixels(Drawing.Bitmap bitmap, Drawing.Color[] colors, BL.Rectangle rectangle, BL.IColorPalette palette)
    {
        var lockRectangle = new Drawing.Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        rectangle = new BL.Rectangle(0, 0, lockRectangle.Width, lockRectangle.Height);
        var lockMode = Drawing.Imaging.ImageLockMode.WriteOnly;
        // The 1-bit test checks whether Left is not a multiple of 32 pixels, or whether Right is
        // not and still lies inside the bitmap. The 4-bit test uses 8 pixels, the count per 32-bit
        // word. Only in those cases do partial words hold outside pixels to keep.
        if (bitmap.PixelFormat == Drawing.Imaging.PixelFormat.Format24bppRgb
            || (bitmap.PixelFormat == Drawing.Imaging.PixelFormat.Format1bppIndexed && (rectangle.Left % 32 != 0 || ((rectangle.Right % 32 != 0) && (rectangle.Right < bitmap.Width))))
            || (bitmap.PixelFormat == Drawing.Imaging.PixelFormat.Format4bppIndexed && (rectangle.Left % 8 != 0 || (rectangle.Right % 8 != 0 && rectangle.Right < bitmap.Width))))
        {
            lockMode = Drawing.Imaging.ImageLockMode.ReadWrite;
        }

        Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(lockRectangle, lockMode, bitmap.PixelFormat);

        try
        {
            var scanlinePtr = (byte*)bitmapData.Scan0.ToPointer();

            // bitmap depth
            switch (bitmap.PixelFormat)
            {
                case Drawing.Imaging.PixelFormat.Format1bppIndexed: // an image pixel is 1 bits
                    // Under a write-only lock the masks stay zero, so every row starts from 0 and
                    // full words are written without being read.
                    int maskPrefix = 0;
                    int maskPostfix = 0;
                    int bitStore = 0;
                    bool isPartMask = false;
                    bool isPostMask = false;
                    if (lockMode == Drawing.Imaging.ImageLockMode.ReadWrite)
                    {
                        int prefix = rectangle.Left % 32;
                        int postfix = rectangle.Right % 32;
                        if (prefix != 0)
                        {
                            maskPrefix = ~((1 << (32 - prefix)) - 1);
                            maskPrefix = (maskPrefix << 24) | ((maskPrefix & 0x0000ff00) << 8) | ((maskPrefix & 0x00ff0000) >> 8) | ((maskPrefix >> 24) & 0xff);
                        }
                        if (postfix != 0)
                        {
                            maskPostfix= (1 << (32 - postfix)) - 1;
                            maskPostfix= (maskPostfix << 24) | ((maskPostfix & 0x0000ff00) << 8) | ((maskPostfix & 0x00ff0000) >> 8) | ((maskPostfix >> 24) & 0xff);
                        }
                        if ((rectangle.Right - 1) / 32 == rectangle.Left / 32)
                        {
                            bitStore = maskPrefix | maskPostfix;
                        }
                        isPartMask = maskPrefix != 0;
                        isPostMask = bitmap.Width - rectangle.Right > 0 && maskPostfix != 0;
                    }
                    // quantHorValue and startShift locate the first pixel's bit inside its word.
                    // Left 17 gives 17 % 32 / 8 * 8 = 16 and 16 + 7 − 1 = 22, which is byte 2, bit
                    // 6.
                    var nearestColorComparer = new CachedColorPalette(palette);
                    int quantHorValue = rectangle.Left % 32 / 8 * 8;
                    int startShift = quantHorValue + 7 - rectangle.Left % 8;
                    int startOffset = rectangle.Left / 32 * 4;
                    int quantEndHorValue = rectangle.Right / 32 * 4;
                    bool hasPostfix = rectangle.Right % 32 != 0;
                    // bitValue is declared outside the row loop because the 4-bit section below
                    // reuses the same local.
                    int bitValue;
                    for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                    {
                        int startPosition = (y - rectangle.Top) * rectangle.Width;
                        int yOffset = y * bitmapData.Stride;
                        bitValue = 0;
                        if (bitStore != 0 | isPartMask)
                        {
                            bitValue = *(int*)(scanlinePtr + startOffset + yOffset);
                            if (bitStore != 0)
                            {
                                bitValue = bitValue & bitStore;
                            }
                            else
                            {
                                bitValue = bitValue & maskPrefix;
                            }
                        }

                        int shift = startShift;
                        int shiftStore = quantHorValue;
                        int bitTemp;
                        for (int x = rectangle.Left; x < rectangle.Right; x++)
                        {
                            // The Color is flattened with ToArgb before the palette lookup, and
                            // only bit 0 of the index is stored.
                            bitTemp = nearestColorComparer.GetNearestColorIndex(colors[startPosition++].ToArgb());
                            bitTemp &= 1;
                            bitTemp <<= shift--;
                            bitValue |= bitTemp;
                            if (shift < shiftStore)
                            {
                                // Byte 3 completed means 32 pixels are ready, so the word is
                                // stored at x / 32 × 4 and building restarts at byte 0, bit 7.
                                if (shiftStore == 24)
                                {
                                    *(int*)(scanlinePtr + x / 32 * 4 + yOffset) = bitValue;
                                    bitValue = 0;
                                    shiftStore = 0;
                                    shift = 7;
                                }
                                else
                                {
                                    shiftStore += 8;
                                    shift = shiftStore + 7;
                                }
                            }
                        }
                        // A tail that stops inside a word is written here, merged with the
                        // existing pixels beyond Right when the mask says they share it.
                        if (hasPostfix)
                        {
                            int end = quantEndHorValue + yOffset;
                            if (isPostMask)
                            {
                                int bitTemp2 = *(int*)(scanlinePtr + end) & maskPostfix;
                                bitValue |= bitTemp2;
                            }
                            *(int*)(scanlinePtr + end) = bitValue;
                        }
                    }
                    break;

                case Drawing.Imaging.PixelFormat.Format4bppIndexed: // an image pixel is 4 bits
                    // The locals from the 1-bit section share the switch block's scope. This
                    // section therefore reassigns them rather than declaring new ones, and resets
                    // each before use.
                    maskPrefix = 0;
                    maskPostfix = 0;
                    bitStore = 0;
                    isPartMask = false;
                    isPostMask = false;
                    if (lockMode == Drawing.Imaging.ImageLockMode.ReadWrite)
                    {
                        int prefix = rectangle.Left % 8;
                        int postfix = rectangle.Right % 8;
                        if (prefix != 0)
                        {
                            maskPrefix = ~((1 << (32 - prefix * 4)) - 1);
                            maskPrefix = (maskPrefix << 24) | ((maskPrefix & 0x0000ff00) << 8) | ((maskPrefix & 0x00ff0000) >> 8) | ((maskPrefix >> 24) & 0xff);
                        }
                        if (postfix != 0)
                        {
                            maskPostfix = (1 << (32 - postfix * 4)) - 1;
                            maskPostfix = (maskPostfix << 24) | ((maskPostfix & 0x0000ff00) << 8) | ((maskPostfix & 0x00ff0000) >> 8) | ((maskPostfix >> 24) & 0xff);
                        }
                        if ((rectangle.Right - 1) / 8 == rectangle.Left / 8)
                        {
                            bitStore = maskPrefix | maskPostfix;
                        }
                        isPartMask = maskPrefix != 0;
                        isPostMask = bitmap.Width - rectangle.Right > 0 && maskPostfix != 0;
                    }

                    var quatizerAgorithm = new CachedColorPalette(palette);
                    // Left 5 gives quantHorValue = 5 % 8 / 2 * 8 = 16 and startShift = 16 + 0 =
                    // 16. That is the low nibble of byte 2, where pixel 5 of the word lives.
                    quantHorValue = rectangle.Left % 8 / 2 * 8;
                    startShift = quantHorValue + (1 - rectangle.Left % 2) * 4;
                    startOffset = rectangle.Left / 8 * 4;
                    quantEndHorValue = rectangle.Right / 8 * 4;
                    hasPostfix = rectangle.Right % 8 != 0;
                    for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                    {
                        int startPosition = (y - rectangle.Top) * rectangle.Width;
                        int yOffset = y * bitmapData.Stride;
                        bitValue = 0;
                        if (bitStore != 0 | isPartMask)
                        {
                            bitValue = *(int*)(scanlinePtr + startOffset + yOffset);
                            if (bitStore != 0)
                            {
                                bitValue = bitValue & bitStore;
                            }
                            else
                            {
                                bitValue = bitValue & maskPrefix;
                            }
                        }

                        int shift = startShift;
                        int shiftStore = quantHorValue;
                        int bitTemp;
                        for (int x = rectangle.Left; x < rectangle.Right; x++)
                        {
                            bitTemp = quatizerAgorithm.GetNearestColorIndex(colors[startPosition++].ToArgb());
                            bitTemp &= 15;
                            bitTemp <<= shift;
                            bitValue |= bitTemp;
                            shift -= 4;

                            if (shift < shiftStore)
                            {
                                // Eight nibbles fill a word, which is stored at x / 8 × 4, the
                                // word holding pixel x.
                                if (shiftStore == 24)
                                {
                                    *(int*)(scanlinePtr + x / 8 * 4 + yOffset) = bitValue;
                                    bitValue = 0;
                                    shiftStore = 0;
                                    shift = 4;
                                }
                                else
                                {
                                    shiftStore += 8;
                                    shift = shiftStore + 4;
                                }
                            }
                        }
                        if (hasPostfix)
                        {
                            int end = quantEndHorValue + yOffset;
                            if (isPostMask)
                            {
                                int bitTemp2 = *(int*)(scanlinePtr + end) & maskPostfix;
                                bitValue |= bitTemp2;
                            }
                            *(int*)(scanlinePtr + end) = bitValue;
                        }
                    }
                    break;

                case Drawing.Imaging.PixelFormat.Format8bppIndexed: // an image pixel is 8 bits
                    // A separate palette cache is declared here, because the name used in the
                    // 4-bit section is already taken in the shared switch scope.
                    var quatizerAgorithm2 = new CachedColorPalette(palette);
                    for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                    {
                        int startPosition = (y - rectangle.Top) * rectangle.Width;
                        int yOffset = y * bitmapData.Stride;
                        int argbIndex = startPosition;
                        for (int x = rectangle.Left; x < rectangle.Right; x++)
                        {
                            byte colorIndex = (byte)quatizerAgorithm2.GetNearestColorIndex(colors[argbIndex++].ToArgb());
                            (scanlinePtr + x)[yOffset] = colorIndex;
                        }
                    }
                    break;

                case Drawing.Imaging.PixelFormat.Format16bppArgb1555: // an image pixel is 16 bits
                    for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                    {
                        int startPosition = (y - rectangle.Top) * rectangle.Width;
                        int yOffset = y * bitmapData.Stride;
                        int argbIndex = startPosition;
                        for (int x = rectangle.Left; x < rectangle.Right; x++)
                        {
                            int argb = colors[argbIndex++].ToArgb();
                            int alpha = argb >> 24;
                            int red = (argb >> 16) & 0xff;
                            int green = (argb >> 8) & 0xff;
                            int blue = argb & 0xff;
                            // Any non-zero alpha sets the one-bit alpha. Only fully transparent
                            // colors clear it.
                            int rgb = alpha == 0 ? 0 : 0x8000;
                            rgb |= ((int)((red * (1.0 / 255.0)) * 31 + 0.5) << 10);
                            rgb |= ((int)((green * (1.0 / 255.0)) * 31 + 0.5) << 5);
                            rgb |= ((int)((blue * (1.0 / 255.0)) * 31 + 0.5));
                            short data = (short)rgb;
                            *(short*)(scanlinePtr + x * 2 + yOffset) = data;
                        }
                    }
                    break;

                case Drawing.Imaging.PixelFormat.Format16bppGrayScale: // an image pixel is 16 bits
                    for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                    {
                        int startPosition = (y - rectangle.Top) * rectangle.Width;
                        int yOffset = y * bitmapData.Stride;
                        int argbIndex = startPosition;
                        for (int x = rectangle.Left; x < rectangle.Right; x++)
                        {
                            int argb = colors[argbIndex++].ToArgb();
                            int red = (argb >> 16) & 0xff;
                            int green = (argb >> 8) & 0xff;
                            int blue = argb & 0xff;
                            // The luma weights times 257 spread the 0–255 result over the 16-bit
                            // range. Pure red, for example, gives 255 × 0.299 × 257 + 0.5, about
                            // 19 595.
                            short data = (short)((red * 0.299 + green * 0.587 + blue * 0.114) * 257 + 0.5);
                            *(short*)(scanlinePtr + x * 2 + yOffset) = data;
                        }
                    }
                    break;

                case Drawing.Imaging.PixelFormat.Format16bppRgb555: // an image pixel is 16 bits
                    for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                    {
                        int startPosition = (y - rectangle.Top) * rectangle.Width;
                        int yOffset = y * bitmapData.Stride;
                        int argbIndex = startPosition;
                        for (int x = rectangle.Left; x < rectangle.Right; x++)
                        {
                            int argb = colors[argbIndex++].ToArgb();
                            int red = (argb >> 16) & 0xff;
                            int green = (argb >> 8) & 0xff;
                            int blue = argb & 0xff;
                            int rgb = 0;
                            // Uses 5-bit scaling with rounding: 64 becomes 64 × 31 / 255 + 0.5 =
                            // 8.28, stored as 8.
                            rgb |= ((int)((red * (1.0 / 255.0)) * 31 + 0.5) << 10);
                            rgb |= ((int)((green * (1.0 / 255.0)) * 31 + 0.5) << 5);
                            rgb |= ((int)((blue * (1.0 / 255.0)) * 31 + 0.5));
                            short data = (short)rgb;
                            *(short*)(scanlinePtr + x * 2 + yOffset) = data;
                        }
                    }
                    break;

                case Drawing.Imaging.PixelFormat.Format16bppRgb565: // an image pixel is 16 bits
                    for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                    {
                        int startPosition = (y - rectangle.Top) * rectangle.Width;
                        int yOffset = y * bitmapData.Stride;
                        int argbIndex = startPosition;
                        for (int x = rectangle.Left; x < rectangle.Right; x++)
                        {
                            int argb = colors[argbIndex++].ToArgb();
                            int red = (argb >> 16) & 0xff;
                            int green = (argb >> 8) & 0xff;
                            int blue = argb & 0xff;
                            int rgb = 0;
                            // Green keeps six bits (0–63) at bits 5–10, and red moves up to bits
                            // 11–15.
                            rgb |= ((int)((red * (1.0 / 255.0)) * 31 + 0.5) << 11);
                            rgb |= ((int)((green * (1.0 / 255.0)) * 63 + 0.5) << 5);
                            rgb |= ((int)((blue * (1.0 / 255.0)) * 31 + 0.5));
                            short data = (short)rgb;
                            *(short*)(scanlinePtr + x * 2 + yOffset) = data;
                        }
                    }
                    break;

                // As in WriteArgbPixels, each pixel is a 4-byte write that carries the following
                // byte over. That is why this format always gets a read-write lock.
                case Drawing.Imaging.PixelFormat.Format24bppRgb: // an image pixel is 24 bits
                    bool hasFix = bitmapData.Stride % 3 == 0;
                    int bottom = rectangle.Bottom;
                    bool mode = false;
                    //Possible crash on new Bitmap(bitmap.Width, bitmap.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                    if (hasFix && lockRectangle.Bottom == bitmap.Height && lockRectangle.Right == bitmap.Width)
                    {
                        mode = true;
                        bottom--;
                    }
                    for (int y = rectangle.Top; y < bottom; y++)
                    {
                        int startPosition = (y - rectangle.Top) * rectangle.Width;
                        int yOffset = y * bitmapData.Stride;
                        int bitmapIndex = startPosition;
                        for (int x = rectangle.Left; x < rectangle.Right; x++)
                        {
                            int offset = x * 3 + yOffset;
                            int color = colors[bitmapIndex++].ToArgb() & 0xffffff;
                            color |= (scanlinePtr + offset)[3] << 24;
                            *(int*)(scanlinePtr + offset) = color;
                        }
                    }

                    if (mode)
                    {
                        int yDestOffset = (bottom - rectangle.Top) * rectangle.Width;
                        int yOffset = bottom * bitmapData.Stride;
                        int bitmapIndex = yDestOffset;
                        int lastX = rectangle.Right - 1;
                        for (int x = rectangle.Left; x < lastX; x++)
                        {
                            int offset = x * 3 + yOffset;
                            int color = colors[bitmapIndex++].ToArgb() & 0xffffff;
                            color |= (scanlinePtr + offset)[3] << 24;
                            *(int*)(scanlinePtr + offset) = color;
                        }

                        // The value for the last column. Its alpha is dropped when the three color
                        // bytes are stored.
                        int lastColor = colors[bitmapIndex].ToArgb();

                        byte rPart = (byte)(lastColor >> 16);
                        byte gPart = (byte)(lastColor >> 8);
                        byte bPart = (byte)(lastColor >> 0);
                        int end = lastX * 3 + yOffset;

                        scanlinePtr[end++] = bPart;
                        scanlinePtr[end++] = gPart;
                        scanlinePtr[end] = rPart;
                    }
                    break;

                // The alpha byte from ToArgb is stored as well, though 32bppRgb does not use it.
                case Drawing.Imaging.PixelFormat.Format32bppRgb: // an image pixel is 32 bits
                    for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                    {
                        int yOffset = y * bitmapData.Stride;
                        int startPosition = (y - rectangle.Top) * rectangle.Width;
                        int bitmapIndex = startPosition;

                        for (int x = rectangle.Left; x < rectangle.Right; x++)
                        {
                            int color = colors[bitmapIndex++].ToArgb();
                            *(int*)(scanlinePtr + x * 4 + yOffset) = color;
                        }
                    }
                    break;

                case Drawing.Imaging.PixelFormat.Format32bppArgb: // an image pixel is 32 bits
                case Drawing.Imaging.PixelFormat.Format32bppPArgb:
                    {
                        // Running row offsets as in WriteArgbPixels: rowOffset advances by stride
                        // and startPositions by the rectangle width for each row.
                        int stride = bitmapData.Stride;
                        int startPositions = 0;
                        int rowOffset = rectangle.Top * stride;
                        int ys = rectangle.Top;
                        while (ys < rectangle.Bottom)
                        {
                            int bitmapIndex = startPositions;

                            for (int x = rectangle.Left; x < rectangle.Right; x++)
                            {
                                int color = colors[bitmapIndex++].ToArgb();
                                *(int*)(scanlinePtr + x * 4 + rowOffset) = color;
                            }
                            ys++;
                            startPositions += rectangle.Width;
                            rowOffset += stride;
                        }
                    }
                    break;

                case Drawing.Imaging.PixelFormat.Format48bppRgb: // an image pixel is 48 bits
                    for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                    {
                        int startPosition = (y - rectangle.Top) * rectangle.Width;
                        int yOffset = y * bitmapData.Stride;
                        int bitmapIndex = startPosition;
                        for (int x = rectangle.Left; x < rectangle.Right; x++)
                        {
                            int color = colors[bitmapIndex++].ToArgb();
                            // 16-bit blue, green and red at offsets 0, 2 and 4. Each channel is
                            // widened by ×257, so 0xFF becomes 0xFFFF.
                            int offset = x * 6 + yOffset;
                            int red = (color >> 16) & 0xff;
                            int green = (color >> 8) & 0xff;
                            int blue = (color >> 0) & 0xff;
                            // complete 8 bit values in 16 bit array
                            *(short*)(scanlinePtr + offset + 0) = (short)(blue * 257);
                            *(short*)(scanlinePtr + offset + 2) = (short)(green * 257);
                            *(short*)(scanlinePtr + offset + 4) = (short)(red * 257);
                        }
                    }
                    break;

                case Drawing.Imaging.PixelFormat.Format64bppArgb: // an image pixel is 64 bits
                case Drawing.Imaging.PixelFormat.Format64bppPArgb: // an image pixel is 64 bits
                    for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                    {
                        int startPosition = (y - rectangle.Top) * rectangle.Width;
                        int yOffset = y * bitmapData.Stride;
                        int bitmapIndex = startPosition;
                        for (int x = rectangle.Left; x < rectangle.Right; x++)
                        {
                            int color = colors[bitmapIndex++].ToArgb();
                            // Alpha is masked after the arithmetic shift, so it stays in 0–255 and
                            // fills only the top 16-bit lane after ×257.
                            int alpha = (color >> 24) & 0xff;
                            int red = (color >> 16) & 0xff;
                            int green = (color >> 8) & 0xff;
                            int blue = (color >> 0) & 0xff;
                            // complete 8 bit values in 16 bit array
                            long color0 = (long)alpha * 257 << 48;
                            long color1 = (long)red * 257 << 32;
                            long color2 = (long)green * 257 << 16;
                            long color3 = (long)blue * 257;
                            *(long*)(scanlinePtr + x * 8 + yOffset) = color0 | color1 | color2 | color3;
                        }
                    }
                    break;
            }
        }
        finally
        {
            bitmap.UnlockBits(bitmapData);
        }
    }

    /// <summary>
    /// Returns a new bitmap with the source drawn rotated by angle degrees about its center,
    /// clockwise in GDI+'s y-down space, over backgroundColor. With expand, the canvas grows to the
    /// rotated bounding box; otherwise it keeps the source size and the corners are clipped. The
    /// source is never disposed here.
    /// </summary>
    [Label("Remove this attribute when this method in use.")]
    internal static Drawing.Bitmap RotateBitmap(Drawing.Bitmap bitmap, float angle, bool expand, Drawing.Color backgroundColor)
    {
        angle = NormalizeAngle(angle);
        // After normalization the angle lies in [0, 360), so this check catches 0 and whole turns
        // such as −720. In that case the caller gets the same bitmap object back rather than a
        // copy, so it must not dispose both.
        if (angle < float.Epsilon)
            return bitmap;

        Drawing.Bitmap rotated = null;
        try
        {
            if (expand)
            {
                Drawing.Size bounds = GetRotatedSize(bitmap.Width, bitmap.Height, angle);
                // new Bitmap(width, height) creates Format32bppArgb, so the result is 32-bit ARGB
                // whatever the source format.
                rotated = new Drawing.Bitmap(bounds.Width, bounds.Height);
            }
            else
                rotated = new Drawing.Bitmap(bitmap.Width, bitmap.Height);

            // Drawn points go through the transforms in reverse order. The source is shifted so
            // its center is at the origin, then rotated, then moved to the canvas center. For a
            // 100 × 50 source on its own-size canvas, source point (50, 25) lands on canvas point
            // (50, 25).
            float cx = rotated.Width / 2f;
            float cy = rotated.Height / 2f;

            using (Graphics gr = Graphics.FromImage(rotated))
            {
                gr.Clear(backgroundColor);
                gr.TranslateTransform(cx, cy);
                gr.RotateTransform(angle);

                float ox = -bitmap.Width / 2f;
                float oy = -bitmap.Height / 2f;
                gr.TranslateTransform(ox, oy);

                gr.InterpolationMode = Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                gr.DrawImage(bitmap, new Drawing.Point(0, 0));
            }
        }
        catch
        {
            // The half-built result is disposed before rethrowing. It is still null if its
            // constructor threw, hence the null-conditional call.
            rotated?.Dispose();
            throw;
        }

        return rotated;

    }

    /// <summary>
    /// Resamples the whole bitmap to width × height with ImageResampler3.ResizePixels and returns a
    /// new bitmap in the source's pixel format. On success the source is disposed, so ownership
    /// passes to the result. On failure the new bitmap is disposed and the exception rethrown,
    /// leaving the source alive.
    /// </summary>
    [Label("Remove this attribute when this method in use.")]
    internal static Drawing.Bitmap ResizeBitmap(Drawing.Bitmap bitmap, ImageFormat format, BL.StreamContainer streamContainer, int width, int height, BL.ResizeType resizeType)
    {
        // Argument checks run before any pixel work, with messages taken from StringTable.
        if (bitmap == null)
            throw new ArgumentNullException(StringTable.GetString(1522703104));

        if(streamContainer == null)
            throw new ArgumentNullException(StringTable.GetString(1522703349));

        if (format == null)
            throw new ArgumentNullException(StringTable.GetString(1522703358));

        int i;

        Drawing.Bitmap resized = null;

        // The source is read in full as Color values, row-major, Width × Height entries.
        Drawing.Color[] colors = new Drawing.Color[bitmap.Width * bitmap.Height];
        ReadColorPixelsRegion(bitmap, colors, new BL.Rectangle(0, 0, bitmap.Width, bitmap.Height));
        resized = new Drawing.Bitmap(width, height, bitmap.PixelFormat);
        try
        {
            Drawing.Color[] bitmapEntries;
            Drawing.Color[] samples = ImageResampler3.ResizePixels(colors, bitmap.Width, bitmap.Height, width, height, resizeType);
            BL.IColorPalette bitmapPallete = null;

            // A non-empty palette is converted to ARGB ints for WriteColorPixels' nearest-color
            // lookups. It is also copied onto the result, so the written indices mean the same
            // colors. For a source whose palette has no entries, bitmapPallete stays null and only
            // the direct-conversion cases run.
            bitmapEntries = bitmap.Palette.Entries;
            if (bitmapEntries.Length > 0)
            {
                int[] pallete = new int[bitmapEntries.Length];
                for (i = 0; i != pallete.Length; i++)
                    pallete[i] = bitmapEntries[i].ToArgb();

                bitmapPallete = new BL.ColorPalette(pallete);
                resized.Palette = bitmap.Palette;
            }

            // The resampled pixels fill the whole new bitmap, starting at (0, 0).
            WriteColorPixels(resized, samples, new BL.Rectangle(0, 0, width, height), bitmapPallete);
            bitmap.Dispose();
        }
        catch
        {
            resized.Dispose();
            throw;
        }

        return resized;
    }

    /// <summary>
    /// Returns a new width × height bitmap in the default Format32bppArgb.
    /// </summary>
    [Label("Remove this attribute when this method in use.")]
    internal static Drawing.Bitmap CreateBlankBitmap(BL.StreamContainer streamContainer, int width, int height, ImageFormat format)
    {
        return new Drawing.Bitmap(width, height);
    }

    /// <summary>
    /// Decodes the container's stream from its start and returns a separate 32-bit ARGB copy with
    /// the same size and resolution. Bitmap(Stream) keeps using its stream, so the decoded image is
    /// drawn onto a fresh bitmap and then disposed. The result no longer depends on the stream.
    /// </summary>
    internal static Drawing.Bitmap LoadBitmapFromStream(BL.StreamContainer streamContainer)
    {
        // The stream is rewound first because decoding starts at the current position, which
        // earlier reads may have moved.
        streamContainer.SeekBegin();
        var original = new Drawing.Bitmap(streamContainer.Stream);
        Drawing.Bitmap final;
        try
        {
            final = new Drawing.Bitmap(original.Width, original.Height);
            try
            {
                // The DPI is copied so the result reports the same resolution. Source and
                // destination rectangles are equal, so the image is copied pixel for pixel without
                // scaling.
                final.SetResolution(original.HorizontalResolution, original.VerticalResolution);
                using (var graphics = Graphics.FromImage(final))
                {
                    var bounds = new Drawing.Rectangle(0, 0, original.Width, original.Height);
                    graphics.DrawImage(original, bounds, bounds, GraphicsUnit.Pixel);
                }
            }
            catch
            {
                // If copying fails, the new bitmap is disposed and the error rethrown. The outer
                // finally still disposes the decoded original.
                final.Dispose();
                throw;
            }
        }
        finally
        {
            original.Dispose();
        }
        return final;
    }

    /// <summary>
    /// Loads the image's data stream through LoadBitmapFromStream, which rewinds the stream before
    /// decoding.
    /// </summary>
    internal static Drawing.Bitmap LoadBitmapFromImage(BL.Image image)
    {
        return LoadBitmapFromStream(image.DataStreamContainer);
    }

    /// <summary>
    /// Brings any angle into [0, 360) by adding or subtracting whole turns: −30 becomes 330, 725
    /// becomes 5, and 360 becomes 0.
    /// </summary>
    [Label("Remove this attribute when this method in use.")]
    private static float NormalizeAngle(float angle)
    {
        //maintain the angle between 360 and 0
        if (angle < 0)
        {
            do
                angle += 360;
            while (angle < 0);
        }
        else if (angle >= 360)
        {
            do
            {
                angle -= 360;
            } while (angle >= 360);
        }
        return angle;
    }

    /// <summary>
    /// Folds an angle in [0, 360) to its acute angle against the horizontal: 120 becomes 60, 200
    /// becomes 160 and then 20, and 300 becomes 60. The bounding box of a rotated rectangle depends
    /// only on this value.
    /// </summary>
    [Label("Remove this attribute when this method in use.")]
    private static float GetAcuteAngle(float angle)
    {
        float result;
        if (angle <= 180f) result = angle;
        else result = 360 - angle;

        if (result > 90) result = 180 - result;

        // returns an angle beween 0 and 90
        return result;
    }

    /// <summary>
    /// Computes the bounding box of a width × height rectangle rotated by angle. Width becomes w
    /// cos θ + h sin θ and height becomes w sin θ + h cos θ, with θ the acute angle so both terms
    /// are non-negative. For 100 × 50 at 30°, this gives 86.6 + 25 = 111.6 and 50 + 43.3 = 93.3,
    /// which the int casts truncate to 111 × 93.
    /// </summary>
    [Label("Remove this attribute when this method in use.")]
    private static Drawing.Size GetRotatedSize(int width, int height, float angle)
    {
        //convert the angle from degrees to radians
        angle = (float)(GetAcuteAngle(angle) * Math.PI / 180);
        var rotatedHeight = (int)Math.Abs((width * Math.Sin(angle)) + (height * Math.Cos(angle)));
        var rotatedWidth = (int)Math.Abs((width * Math.Cos(angle)) + (height * Math.Sin(angle)));
        return new Drawing.Size(rotatedWidth, rotatedHeight);
    }
}
