/*
 * Moves pixel data between bitmaps and flat arrays of packed ARGB ints or Color values, with one
 * array entry per pixel, row after row, converting between 8-bit ARGB channels and the bitmap's
 * stored format. Each read or write locks the requested rectangle with LockBits, rebuilds the
 * region so coordinates count from the locked rectangle, walks rows and columns through a raw byte
 * pointer, and releases the lock in a finally block. Indexed writes turn colours into indices
 * through a PixelEncoder built from the supplied profile, while indexed reads look indices up in
 * the bitmap's palette. Further helpers rotate a bitmap about its centre, size the rotated canvas
 * and copy a loaded image into a new bitmap.
 */
using System;
using Aspose.Drawing;
using Aspose.Drawing.Imaging;
using Aspose.Drawing.Drawing2D;

/// <summary>
/// Has no fields, so nothing persists between calls; each pixel method takes its own lock,
/// converts, and releases it before returning or throwing.
/// </summary>
internal static class BitmapPixelAccess
{
    /// <summary>
    /// Reads the whole bitmap by passing a region that spans its full width and height, so pixels
    /// needs room for every pixel of the bitmap, filled row by row from the top.
    /// </summary>
    internal static void ReadPixels(Bitmap bitmap, int[] pixels)
    {
        ReadPixels(bitmap, pixels, new BlockRegion(0, 0, bitmap.Width, bitmap.Height));
    }

    /// <summary>
    /// Writes ARGB ints from pixels into the rectangle described by region, encoding each value in
    /// the bitmap's own format. Source entries are consumed row by row, row y starting at (y -
    /// region.B()) * region.c(), so pixels must be laid out with that row pitch. Indexed formats go
    /// through a PixelEncoder built from profile; the other formats are packed with fixed scale
    /// factors. Formats without a case are left untouched.
    /// </summary>
    internal unsafe static void WritePixels(Bitmap bitmap, int[] pixels, BlockRegion region, ColorProfile2 profile)
    {
        // The lock rectangle comes from the caller's region; region is then rebuilt with a zero
        // origin and the rectangle's size, because Scan0 of the locked data points at the
        // rectangle's first pixel, so every later offset must be relative to it.
        Rectangle rectangle = new Rectangle(region.GetLeft(), region.GetTop(), region.c(), region.t());
        // From here on region.n() and region.b() bound the column loops, region.B() and region.m()
        // bound the row loops, and region.c() is used as the row pitch of the pixels array.
        region = new BlockRegion(0, 0, rectangle.Width, rectangle.Height);
        // leftMask and rightMask select, in memory byte order, the bits of a row's first and last
        // 32-bit word that lie outside the region and must survive the write; edgeMask joins both
        // when the region starts and ends inside one word.
        int leftMask = 0;
        int rightMask = 0;
        int edgeMask = 0;
        // keepLeft says the first word must be seeded with its existing outside bits, keepRight
        // that the last word must be merged with existing bits; both stay false unless the
        // read-write setup below sets them.
        bool keepLeft = false;
        bool keepRight = false;
        // The mode starts as ReadWrite and the condition below also sets ReadWrite, so in this
        // overload the lock is read-write for every format and the 1bpp and 4bpp mask setup runs
        // on every call.
        ImageLockMode imageLockMode = ImageLockMode.ReadWrite;
        // Existing bytes must be readable for 24bpp, whose four-byte stores carry one byte of the
        // following pixel, and for 1bpp or 4bpp when the left edge is not word aligned, or the
        // right edge is unaligned and still short of the bitmap's width, because those words are
        // merged with what is already there.
        if (bitmap.PixelFormat == PixelFormat.Format24bppRgb || (bitmap.PixelFormat == PixelFormat.Format1bppIndexed && (region.n() % 32 != 0 || (region.b() % 32 != 0 && region.b() < bitmap.Width))) || (bitmap.PixelFormat == PixelFormat.Format4bppIndexed && (region.n() % 8 != 0 || (region.b() % 8 != 0 && region.b() < bitmap.Width))))
        {
            imageLockMode = ImageLockMode.ReadWrite;
        }
        // Locking in the bitmap's own format means the buffer holds the stored pixel layout, so
        // each case below must encode into exactly that layout.
        BitmapData bitmapData = bitmap.LockBits(rectangle, imageLockMode, bitmap.PixelFormat);
        try
        {
            // All offsets below are byte offsets from this pointer: y * Stride picks the row and
            // the column times the bytes per pixel picks the pixel.
            byte* scan = (byte*)(void*)bitmapData.Scan0;
            PixelFormat pixelFormat = bitmap.PixelFormat;
            switch (pixelFormat)
            {
                case PixelFormat.Format1bppIndexed:
                    {
                        // The masks are built only under a read-write lock; under any other mode
                        // every mask stays zero and no existing bits are kept.
                        if (imageLockMode == ImageLockMode.ReadWrite)
                        {
                            // Pixel counts within a 32-pixel word: leftBits pixels of the first
                            // word lie before the region, and rightBits pixels of the last word
                            // belong to it.
                            int leftBits = region.n() % 32;
                            int rightBits = region.b() % 32;
                            if (leftBits != 0)
                            {
                                // For leftBits = 10 the mask counted from the top is 0xFFC00000;
                                // the byte swap on the next line turns it into 0x0000C0FF, so
                                // memory byte 0 keeps pixels 0 to 7 and the top two bits of byte 1
                                // keep pixels 8 and 9. The swap is needed because the int is
                                // stored little-endian while pixels run from the most significant
                                // bit of the first byte.
                                leftMask = ~((1 << 32 - leftBits) - 1);
                                leftMask = (leftMask << 24 | (leftMask & 65280) << 8 | (leftMask & 16711680) >> 8 | (leftMask >> 24 & 255));
                            }
                            if (rightBits != 0)
                            {
                                // For rightBits = 20 the mask is (1 << 12) - 1 = 0x00000FFF,
                                // swapped to 0xFF0F0000: the low nibble of byte 2 and all of byte
                                // 3 cover pixels 20 to 31, the ones past the region that must be
                                // kept.
                                rightMask = (1 << 32 - rightBits) - 1;
                                rightMask = (rightMask << 24 | (rightMask & 65280) << 8 | (rightMask & 16711680) >> 8 | (rightMask >> 24 & 255));
                            }
                            // When the first and last region pixels share one word, both outside
                            // parts live in that word, so the seed below uses the combined mask
                            // instead of the left one alone.
                            if ((region.b() - 1) / 32 == region.n() / 32)
                            {
                                edgeMask = (leftMask | rightMask);
                            }
                            keepLeft = (leftMask != 0);
                            // Existing bits after the region are merged back only when
                            // bitmap.Width exceeds region.b() and a right mask exists; otherwise
                            // they are written as zero.
                            keepRight = (bitmap.Width - region.b() > 0 && rightMask != 0);
                        }
                        // The encoder turns each ARGB value into an index; only its lowest bit is
                        // kept below for this one-bit format.
                        PixelEncoder encoder = new PixelEncoder(profile);
                        // Start position of the first pixel: firstByteShift is the bit offset of
                        // its byte within the word and firstBitShift its bit, counted from the
                        // byte's top bit. For region.n() = 10 this gives 8 and 8 + 7 - 2 = 13,
                        // that is bit 5 of byte 1.
                        int firstByteShift = region.n() % 32 / 8 * 8;
                        int firstBitShift = firstByteShift + 7 - region.n() % 8;
                        // Byte offsets of the word holding the first pixel and of the word holding
                        // region.b(); each word spans 32 pixels in 4 bytes, so region.n() = 40
                        // gives offset 4.
                        int firstWordOffset = region.n() / 32 * 4;
                        int lastWordOffset = region.b() / 32 * 4;
                        // True when the row ends inside a word, which must then be stored after
                        // the pixel loop, because the loop only stores words it completes.
                        bool hasPartialWord = region.b() % 32 != 0;
                        // Rows run from region.B() up to but not including region.m(); each row
                        // starts with fresh word state, so rows never share bits.
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int srcStart = (y - region.B()) * region.c();
                            // The row offset uses Stride, which can be larger than the packed row
                            // because of row padding, while source rows are region.c() entries
                            // apart.
                            int rowOffset = y * bitmapData.Stride;
                            int word = 0;
                            // Seeding the first word with the pixels outside the region lets the
                            // loop OR new bits in and store the whole word without erasing them;
                            // otherwise the word starts empty.
                            if (edgeMask != 0 || keepLeft)
                            {
                                // This four-byte load reads the bitmap's current bits for the
                                // first word, which the mask then trims to the positions outside
                                // the region.
                                word = *(int*)(scan + (firstWordOffset + rowOffset));
                                if (edgeMask != 0)
                                {
                                    word &= edgeMask;
                                }
                                else
                                {
                                    word &= leftMask;
                                }
                            }
                            // Every row begins at the same column, so each restarts at the same
                            // byte and bit position.
                            int bitShift = firstBitShift;
                            int byteShift = firstByteShift;
                            int srcIndex = srcStart;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                // Each pixel becomes one bit placed at bitShift; bitShift is
                                // decremented after use, so the next pixel lands one bit lower in
                                // the same byte.
                                int bit = encoder.eoiFd(pixels[srcIndex++]);
                                bit &= 1;
                                bit <<= bitShift--;
                                word |= bit;
                                // Dropping below the current byte's lowest bit means the byte is
                                // full: either move to the next byte, or, after the fourth byte at
                                // shift 24, store the finished word.
                                if (bitShift < byteShift)
                                {
                                    // Here x is the word's last pixel, so x / 32 * 4 is that
                                    // word's byte offset; the word is then cleared and the
                                    // position reset to the top bit of byte 0 for the next word.
                                    if (byteShift == 24)
                                    {
                                        *(int*)(scan + x / 32 * 4 + rowOffset) = word;
                                        word = 0;
                                        byteShift = 0;
                                        bitShift = 7;
                                        continue;
                                    }
                                    // The next byte's first pixel goes to its top bit, byteShift +
                                    // 7; for byteShift 8 that is bit 15, the top bit of byte 1.
                                    byteShift += 8;
                                    bitShift = byteShift + 7;
                                }
                            }
                            // The trailing partial word holds the final region pixels, plus the
                            // seeded left bits if the region began in the same word; it is written
                            // at lastWordOffset after any merge.
                            if (hasPartialWord)
                            {
                                int offset = lastWordOffset + rowOffset;
                                if (keepRight)
                                {
                                    // Only bits under rightMask come from memory, so the region's
                                    // own bits already in word are left as they are.
                                    int existing = *(int*)(scan + offset) & rightMask;
                                    word |= existing;
                                }
                                *(int*)(scan + offset) = word;
                            }
                        }
                        return;
                    }
                case PixelFormat.Format4bppIndexed:
                    {
                        // Same scheme as the one-bit case with eight four-bit pixels per 32-bit
                        // word, so counts are in nibbles and each mask shift uses four bits per
                        // pixel.
                        if (imageLockMode == ImageLockMode.ReadWrite)
                        {
                            int leftNibbles = region.n() % 8;
                            int rightNibbles = region.b() % 8;
                            if (leftNibbles != 0)
                            {
                                // For leftNibbles = 3 the mask is 0xFFF00000, swapped to
                                // 0x0000F0FF: byte 0 keeps pixels 0 and 1 and the high nibble of
                                // byte 1 keeps pixel 2.
                                leftMask = ~((1 << 32 - leftNibbles * 4) - 1);
                                leftMask = (leftMask << 24 | (leftMask & 65280) << 8 | (leftMask & 16711680) >> 8 | (leftMask >> 24 & 255));
                            }
                            if (rightNibbles != 0)
                            {
                                // For rightNibbles = 5 the mask is (1 << 12) - 1 = 0x00000FFF,
                                // swapped to 0xFF0F0000: the low nibble of byte 2 (pixel 5) and
                                // byte 3 (pixels 6 and 7) lie past the region and are kept.
                                rightMask = (1 << 32 - rightNibbles * 4) - 1;
                                rightMask = (rightMask << 24 | (rightMask & 65280) << 8 | (rightMask & 16711680) >> 8 | (rightMask >> 24 & 255));
                            }
                            // A region starting and ending in the same eight-pixel word needs both
                            // outer parts kept, hence the combined mask.
                            if ((region.b() - 1) / 8 == region.n() / 8)
                            {
                                edgeMask = (leftMask | rightMask);
                            }
                            keepLeft = (leftMask != 0);
                            // As for one-bit data, the right part of the last word is merged back
                            // only when the bitmap has columns beyond region.b().
                            keepRight = (bitmap.Width - region.b() > 0 && rightMask != 0);
                        }
                        // The encoder result is masked to four bits below, one palette index per
                        // nibble.
                        PixelEncoder encoder = new PixelEncoder(profile);
                        // Within a byte the even pixel sits in the high nibble and the odd one in
                        // the low nibble. For region.n() = 3: firstByteShift = 3 / 2 * 8 = 8 and
                        // firstNibbleShift = 8 + 0 * 4 = 8, the low nibble of byte 1; region.n() =
                        // 2 would give 12, the high nibble.
                        int firstByteShift = region.n() % 8 / 2 * 8;
                        int firstNibbleShift = firstByteShift + (1 - region.n() % 2) * 4;
                        // A word holds eight pixels, so word offsets step by 4 bytes every 8
                        // pixels; region.n() = 11 gives offset 4.
                        int firstWordOffset = region.n() / 8 * 4;
                        int lastWordOffset = region.b() / 8 * 4;
                        // A partial last word exists when region.b() is not a multiple of eight
                        // pixels.
                        bool hasPartialWord = region.b() % 8 != 0;
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int srcStart = (y - region.B()) * region.c();
                            int rowOffset = y * bitmapData.Stride;
                            int word = 0;
                            // The seed keeps the nibbles left of the region, and those right of it
                            // too when the region fits in one word.
                            if (edgeMask != 0 || keepLeft)
                            {
                                word = *(int*)(scan + (firstWordOffset + rowOffset));
                                if (edgeMask != 0)
                                {
                                    word &= edgeMask;
                                }
                                else
                                {
                                    word &= leftMask;
                                }
                            }
                            // Every row restarts at the first pixel's byte and nibble.
                            int nibbleShift = firstNibbleShift;
                            int byteShift = firstByteShift;
                            int srcIndex = srcStart;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                // The encoder's result is cut to four bits and placed at
                                // nibbleShift; the shift then drops by four, to the low nibble of
                                // the same byte or below it.
                                int nibble = encoder.eoiFd(pixels[srcIndex++]);
                                nibble &= 15;
                                nibble <<= nibbleShift;
                                word |= nibble;
                                nibbleShift -= 4;
                                // Below the current byte: advance to the next byte, or, when the
                                // fourth byte is done, store the complete word at x / 8 * 4 and
                                // restart at byte 0's high nibble.
                                if (nibbleShift < byteShift)
                                {
                                    if (byteShift == 24)
                                    {
                                        *(int*)(scan + x / 8 * 4 + rowOffset) = word;
                                        word = 0;
                                        nibbleShift = 4;
                                        byteShift = 0;
                                        continue;
                                    }
                                    // The next byte's first pixel sits in its high nibble, four
                                    // bits above byteShift.
                                    byteShift += 8;
                                    nibbleShift = byteShift + 4;
                                }
                            }
                            // Stores the trailing partial word, merging back the nibbles right of
                            // the region when keepRight is set; whole words were already written
                            // inside the loop.
                            if (hasPartialWord)
                            {
                                int offset = lastWordOffset + rowOffset;
                                if (keepRight)
                                {
                                    int existing = *(int*)(scan + offset) & rightMask;
                                    word |= existing;
                                }
                                *(int*)(scan + offset) = word;
                            }
                        }
                        return;
                    }
                // Eight-bit indexed data is byte aligned, so no masking or merging is needed: the
                // encoder's result is truncated to a byte and stored at column x.
                case PixelFormat.Format8bppIndexed:
                    {
                        PixelEncoder encoder = new PixelEncoder(profile);
                        // Rows are independent; the source entries of row y start at (y -
                        // region.B()) * region.c().
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int srcStart = (y - region.B()) * region.c();
                            int rowOffset = y * bitmapData.Stride;
                            int srcIndex = srcStart;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                byte index = (byte)encoder.eoiFd(pixels[srcIndex++]);
                                scan[x + rowOffset] = index;
                            }
                        }
                        return;
                    }
                // Each ARGB value is reduced to one 16-bit gray sample, two bytes per pixel; alpha
                // is ignored.
                case PixelFormat.Format16bppGrayScale:
                    {
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int srcStart = (y - region.B()) * region.c();
                            int rowOffset = y * bitmapData.Stride;
                            int srcIndex = srcStart;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                int pixel = pixels[srcIndex++];
                                int red = pixel >> 16 & 255;
                                int green = pixel >> 8 & 255;
                                int blue = pixel & 255;
                                // The weights add up to 1.0, and the weighted sum is scaled by 257
                                // so that 255 maps to 65535, with + 0.5 for rounding. White gives
                                // 255 * 257 + 0.5 = 65535.5, stored as 65535; mid gray 128 gives
                                // 32896.
                                short gray = (short)(ushort)(((double)red * 0.299 + (double)green * 0.587 + (double)blue * 0.114) * 257.0 + 0.5);
                                *(short*)(scan + x * 2 + rowOffset) = gray;
                            }
                        }
                        return;
                    }
                // Alpha is dropped and the top bit of each 16-bit value stays zero.
                case PixelFormat.Format16bppRgb555:
                    {
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int srcStart = (y - region.B()) * region.c();
                            int rowOffset = y * bitmapData.Stride;
                            int srcIndex = srcStart;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                int pixel = pixels[srcIndex++];
                                int red = pixel >> 16 & 255;
                                int green = pixel >> 8 & 255;
                                int blue = pixel & 255;
                                int value = 0;
                                // 0.1215686274509804 is 31 / 255, scaling each 8-bit channel to
                                // five bits with rounding; red goes to bits 10 to 14, green to 5
                                // to 9 and blue to 0 to 4. Red 128 gives 128 * 31 / 255 + 0.5 =
                                // 16.06, truncated to 16.
                                value |= (int)((double)red * 0.1215686274509804 + 0.5) << 10;
                                value |= (int)((double)green * 0.1215686274509804 + 0.5) << 5;
                                value |= (int)((double)blue * 0.1215686274509804 + 0.5);
                                *(short*)(scan + x * 2 + rowOffset) = (short)value;
                            }
                        }
                        return;
                    }
                case PixelFormat.Format16bppRgb565:
                    {
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int srcStart = (y - region.B()) * region.c();
                            int rowOffset = y * bitmapData.Stride;
                            int srcIndex = srcStart;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                int pixel = pixels[srcIndex++];
                                int red = pixel >> 16 & 255;
                                int green = pixel >> 8 & 255;
                                int blue = pixel & 255;
                                int value = 0;
                                // Red and blue keep the five-bit scale, but green uses
                                // 0.2470588235294117, which is 63 / 255, for its six bits at 5 to
                                // 10, and red moves to bits 11 to 15. Green 255 gives 63.5,
                                // truncated to 63, the maximum.
                                value |= (int)((double)red * 0.1215686274509804 + 0.5) << 11;
                                value |= (int)((double)green * 0.2470588235294117 + 0.5) << 5;
                                value |= (int)((double)blue * 0.1215686274509804 + 0.5);
                                *(short*)(scan + x * 2 + rowOffset) = (short)value;
                            }
                        }
                        return;
                    }
                case PixelFormat.Format16bppArgb1555:
                    {
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int srcStart = (y - region.B()) * region.c();
                            int rowOffset = y * bitmapData.Stride;
                            int srcIndex = srcStart;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                int pixel = pixels[srcIndex++];
                                // The arithmetic shift keeps alpha's sign, but the test only
                                // separates zero from non-zero: any alpha above zero, even 1, sets
                                // the one-bit alpha 0x8000 (32768); only fully transparent input
                                // clears it.
                                int alpha = pixel >> 24;
                                int red = pixel >> 16 & 255;
                                int green = pixel >> 8 & 255;
                                int blue = pixel & 255;
                                int value = (alpha == 0) ? 0 : 32768;
                                value |= (int)((double)red * 0.1215686274509804 + 0.5) << 10;
                                value |= (int)((double)green * 0.1215686274509804 + 0.5) << 5;
                                value |= (int)((double)blue * 0.1215686274509804 + 0.5);
                                *(short*)(scan + x * 2 + rowOffset) = (short)value;
                            }
                        }
                        return;
                    }
                case PixelFormat.Format24bppRgb:
                    {
                        // Three-byte pixels are written with four-byte stores; strideAligned
                        // together with a rectangle reaching the bitmap's bottom-right corner
                        // marks the case where the last pixel of the final row is handled apart,
                        // so that no store reaches past its three bytes.
                        bool strideAligned = bitmapData.Stride % 3 == 0;
                        // bottom is the exclusive row limit of the main loop; it drops by one when
                        // the final row is split off.
                        int bottom = region.m();
                        bool splitLastRow = false;
                        // Stride 12 meets the first condition, Stride 16 does not, so only the
                        // former can split off the final row.
                        if (strideAligned && rectangle.Bottom == bitmap.Height && rectangle.Right == bitmap.Width)
                        {
                            splitLastRow = true;
                            bottom--;
                        }
                        for (int y = region.B(); y < bottom; y++)
                        {
                            int srcStart = (y - region.B()) * region.c();
                            int rowOffset = y * bitmapData.Stride;
                            int srcIndex = srcStart;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                // The store covers four bytes: blue, green and red of this pixel
                                // in memory order, plus the byte at offset + 3, which belongs to
                                // the next pixel or to padding. That byte is read first and put
                                // back as the top byte, which is why this format needs a
                                // read-write lock.
                                int offset = x * 3 + rowOffset;
                                int pixel = pixels[srcIndex++];
                                pixel &= 16777215;
                                pixel |= scan[offset + 3] << 24;
                                *(int*)(scan + offset) = pixel;
                            }
                        }
                        if (splitLastRow)
                        {
                            // The final row: every pixel but the last uses the same four-byte
                            // store, then the last is written as three single bytes.
                            int srcStart = (bottom - region.B()) * region.c();
                            int rowOffset = bottom * bitmapData.Stride;
                            int srcIndex = srcStart;
                            // lastX is the column of the region's final pixel, the only one
                            // written byte by byte.
                            int lastX = region.b() - 1;
                            for (int x = region.n(); x < lastX; x++)
                            {
                                int offset = x * 3 + rowOffset;
                                int pixel = pixels[srcIndex++];
                                pixel &= 16777215;
                                pixel |= scan[offset + 3] << 24;
                                *(int*)(scan + offset) = pixel;
                            }
                            int lastPixel = pixels[srcIndex];
                            byte red = (byte)(lastPixel >> 16);
                            byte green = (byte)(lastPixel >> 8);
                            byte blue = (byte)lastPixel;
                            // Blue, green, red is the in-memory order of a 24-bit pixel, matching
                            // the low three bytes of a little-endian ARGB int; alpha is not
                            // stored.
                            int position = lastX * 3 + rowOffset;
                            scan[position++] = blue;
                            scan[position++] = green;
                            scan[position] = red;
                        }
                        return;
                    }
                // This format's fourth byte carries no alpha, yet the value is stored as given, so
                // the caller's alpha byte lands there unchanged.
                case PixelFormat.Format32bppRgb:
                    {
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int srcStart = (y - region.B()) * region.c();
                            int rowOffset = y * bitmapData.Stride;
                            int srcIndex = srcStart;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                int pixel = pixels[srcIndex++];
                                *(int*)(scan + x * 4 + rowOffset) = pixel;
                            }
                        }
                        return;
                    }
                case PixelFormat.Format64bppPArgb:
                case PixelFormat.Format64bppArgb:
                    {
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int srcStart = (y - region.B()) * region.c();
                            int rowOffset = y * bitmapData.Stride;
                            int srcIndex = srcStart;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                int pixel = pixels[srcIndex++];
                                int alpha = pixel >> 24 & 255;
                                int red = pixel >> 16 & 255;
                                int green = pixel >> 8 & 255;
                                int blue = pixel & 255;
                                // Each 8-bit channel is widened to 16 bits by multiplying by 257,
                                // so 255 becomes 65535 and 128 becomes 32896; alpha fills bits 48
                                // to 63, then red, green and blue. Both formats receive the same
                                // values, with no premultiplication applied here.
                                long value = (long)(alpha * 257) << 48 | (long)(red * 257) << 32 | (long)(green * 257) << 16 | (long)(blue * 257);
                                *(long*)(scan + x * 8 + rowOffset) = value;
                            }
                        }
                        return;
                    }
                case PixelFormat.Format32bppPArgb:
                case PixelFormat.Format32bppArgb:
                    {
                        // Rows are walked with running sums instead of products: srcStart grows by
                        // region.c() and rowOffset by Stride per row. rowOffset is a long, so the
                        // byte offset of distant rows is computed in 64 bits. Values are copied
                        // unchanged, with no premultiplication for PArgb.
                        int stride = bitmapData.Stride;
                        int srcStart = 0;
                        long rowOffset = (long)region.B() * (long)stride;
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int srcIndex = srcStart;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                int pixel = pixels[srcIndex++];
                                *(int*)(scan + x * 4 + rowOffset) = pixel;
                            }
                            srcStart += region.c();
                            rowOffset += (long)stride;
                        }
                        return;
                    }
                case PixelFormat.Format48bppRgb:
                    {
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int srcStart = (y - region.B()) * region.c();
                            int rowOffset = y * bitmapData.Stride;
                            int srcIndex = srcStart;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                int pixel = pixels[srcIndex++];
                                // Each pixel is six bytes: blue, green and red as 16-bit words in
                                // that order, each the 8-bit value times 257; alpha is dropped.
                                int offset = x * 6 + rowOffset;
                                int red = pixel >> 16 & 255;
                                int green = pixel >> 8 & 255;
                                int blue = pixel & 255;
                                *(short*)(scan + offset) = (short)(blue * 257);
                                *(short*)(scan + offset + 2) = (short)(green * 257);
                                *(short*)(scan + offset + 4) = (short)(red * 257);
                            }
                        }
                        return;
                    }
                // Formats with no case leave the bitmap unchanged; the finally block still
                // releases the lock.
                default:
                    return;
            }
        }
        finally
        {
            // Runs on every exit, including each case's return and any exception thrown by the
            // encoder or by an array access.
            bitmap.UnlockBits(bitmapData);
        }
    }

    /// <summary>
    /// Reads the rectangle given by region into pixels as ARGB ints, row y of the region starting
    /// at index (y - region.B()) * region.c(). The array is pinned so the loops can write through a
    /// pointer. Indexed formats are resolved through the bitmap's palette, the others are expanded
    /// to 8 bits per channel; formats without a case leave pixels untouched.
    /// </summary>
    internal unsafe static void ReadPixels(Bitmap bitmap, int[] pixels, BlockRegion region)
    {
        // As in the writer, coordinates are rebased to the locked rectangle, whose first pixel
        // sits at Scan0.
        Rectangle rectangle = new Rectangle(region.GetLeft(), region.GetTop(), region.c(), region.t());
        region = new BlockRegion(0, 0, rectangle.Width, rectangle.Height);
        // A read-only lock is enough because nothing is stored into the bitmap.
        BitmapData bitmapData = bitmap.LockBits(rectangle, ImageLockMode.ReadOnly, bitmap.PixelFormat);
        int[] palette = null;
        // For indexed formats the palette is converted to ARGB ints once, before the loops, so
        // each pixel costs one array lookup; a stored index past the palette's last entry makes
        // that lookup throw IndexOutOfRangeException.
        if ((bitmap.PixelFormat & PixelFormat.Indexed) == PixelFormat.Indexed)
        {
            Color[] entries = bitmap.Palette.Entries;
            // The int palette has the same length as the entry list, so valid indices are the same
            // for both.
            palette = new int[entries.Length];
            for (int i = 0; i < entries.Length; i++)
            {
                palette[i] = entries[i].ToArgb();
            }
        }
        try
        {
            // Pinning keeps the garbage collector from moving pixels while target points into it;
            // the pin ends with the fixed block.
            fixed (int* target = pixels)
            {
                byte* scan = (byte*)(void*)bitmapData.Scan0;
                PixelFormat pixelFormat = bitmap.PixelFormat;
                switch (pixelFormat)
                {
                    case PixelFormat.Format1bppIndexed:
                        {
                            // The walk starts from the word holding the first region pixel;
                            // byteIndex and bit track the current pixel, bit 7 being a byte's
                            // first pixel, and the walk ends when they reach the position of
                            // region.b(). For region.n() = 10 and region.b() = 20 it starts at
                            // byte 1, bit 5, stops at byte 2, bit 3, and reads ten pixels.
                            int firstWordOffset = region.n() / 32 * 4;
                            int firstByte = region.n() / 8;
                            int firstBit = 7 - region.n() % 8;
                            int endByte = region.b() / 8;
                            // The stop position is the bit just after the region's last pixel;
                            // region.b() = 16 gives byte 2, bit 7.
                            int endBit = 7 - region.b() % 8;
                            for (int y = region.B(); y < region.m(); y++)
                            {
                                int rowOffset = y * bitmapData.Stride;
                                // The word is read as a little-endian int, so row byte k of the
                                // word sits at bit 8 * (k % 4); byteShift selects that byte.
                                int word = *(int*)(scan + firstWordOffset + rowOffset);
                                int byteIndex = firstByte;
                                int bit = firstBit;
                                int byteShift = byteIndex % 4 * 8;
                                // Destination rows are region.c() entries apart, the same layout
                                // the writers read from.
                                int dstIndex = (y - region.B()) * region.c();
                                while (byteIndex != endByte || bit != endBit)
                                {
                                    // The shift amount is byteShift + bit, since + binds tighter
                                    // than >>; the result is masked to 0 or 1 and used as the
                                    // palette index, whose entry is already a packed ARGB int.
                                    int index = word >> byteShift + bit;
                                    index &= 1;
                                    target[dstIndex++] = palette[index];
                                    bit--;
                                    if (bit >= 0)
                                    {
                                        continue;
                                    }
                                    // Past bit 0 the walk moves to the next byte's top bit; a new
                                    // word is loaded only when the byte index crosses a four-byte
                                    // boundary, where byteShift returns to 0.
                                    bit = 7;
                                    byteIndex++;
                                    byteShift = byteIndex % 4 * 8;
                                    // byteIndex is a multiple of four here, so it is also the new
                                    // word's byte offset; the end test skips the load when the new
                                    // position is already the stop position, so a region ending on
                                    // a 32-pixel boundary does not read the word after its last
                                    // pixel.
                                    if (byteShift == 0 && (bit != endBit || byteIndex != endByte))
                                    {
                                        word = *(int*)(scan + byteIndex + rowOffset);
                                    }
                                }
                            }
                            return;
                        }
                    case PixelFormat.Format4bppIndexed:
                        {
                            // Same walk with two pixels per byte: nibble is 4 for the high, even
                            // pixel and 0 for the low, odd one, as 4 - n % 2 * 4 gives. For
                            // region.n() = 3 and region.b() = 6 it starts at byte 1, nibble 0,
                            // stops at byte 3, nibble 4, and reads pixels 3, 4 and 5.
                            int firstWordOffset = region.n() / 8 * 4;
                            int firstByte = region.n() / 2;
                            int firstNibble = 4 - region.n() % 2 * 4;
                            int endByte = region.b() / 2;
                            int endNibble = 4 - region.b() % 2 * 4;
                            for (int y = region.B(); y < region.m(); y++)
                            {
                                int rowOffset = y * bitmapData.Stride;
                                // The first load is the word holding the first pixel; byteShift
                                // then picks the byte within it, region.n() / 2 % 4 * 8.
                                int word = *(int*)(scan + firstWordOffset + rowOffset);
                                int byteIndex = firstByte;
                                int nibble = firstNibble;
                                int byteShift = byteIndex % 4 * 8;
                                int dstIndex = (y - region.B()) * region.c();
                                while (byteIndex != endByte || nibble != endNibble)
                                {
                                    // byteShift + nibble is the whole shift, and masking with 15
                                    // leaves the four-bit palette index.
                                    int index = word >> byteShift + nibble;
                                    index &= 15;
                                    target[dstIndex++] = palette[index];
                                    nibble -= 4;
                                    if (nibble >= 0)
                                    {
                                        continue;
                                    }
                                    // After the low nibble the walk moves to the next byte's high
                                    // nibble, reloading the word at each four-byte boundary unless
                                    // that is the stop position.
                                    nibble = 4;
                                    byteIndex++;
                                    byteShift = byteIndex % 4 * 8;
                                    if (byteShift == 0 && (nibble != endNibble || byteIndex != endByte))
                                    {
                                        word = *(int*)(scan + byteIndex + rowOffset);
                                    }
                                }
                            }
                            return;
                        }
                    case PixelFormat.Format8bppIndexed:
                        {
                            // One byte per pixel, used directly as the palette index, so no bit
                            // walk is needed.
                            for (int y = region.B(); y < region.m(); y++)
                            {
                                int dstStart = (y - region.B()) * region.c();
                                int rowOffset = y * bitmapData.Stride;
                                int dstIndex = dstStart;
                                for (int x = region.n(); x < region.b(); x++)
                                {
                                    byte index = scan[x + rowOffset];
                                    target[dstIndex++] = palette[index];
                                }
                            }
                            return;
                        }
                    case PixelFormat.Format16bppArgb1555:
                        {
                            for (int y = region.B(); y < region.m(); y++)
                            {
                                int dstStart = (y - region.B()) * region.c();
                                int rowOffset = y * bitmapData.Stride;
                                int dstIndex = dstStart;
                                for (int x = region.n(); x < region.b(); x++)
                                {
                                    // The value is read as a signed short; after promotion to int
                                    // the 0x8000 test still sees the top bit, and each colour
                                    // field is masked after shifting, so sign extension does not
                                    // reach it.
                                    short value = *(short*)(scan + x * 2 + rowOffset);
                                    // -16777216 is 0xFF000000, full alpha; it becomes 0 when the
                                    // one-bit alpha is clear, so such pixels keep their colour
                                    // with alpha 0.
                                    int argb = -16777216;
                                    if ((value & 32768) == 0)
                                    {
                                        argb = 0;
                                    }
                                    // 8.225806451612902 is 255 / 31, widening five bits to eight
                                    // with rounding: 31 gives 255.5, so 255, and 16 gives 131.6 +
                                    // 0.5, so 132.
                                    int red = (int)((double)(value >> 10 & 31) * 8.225806451612902 + 0.5);
                                    int green = (int)((double)(value >> 5 & 31) * 8.225806451612902 + 0.5);
                                    int blue = (int)((double)(value & 31) * 8.225806451612902 + 0.5);
                                    argb |= red << 16 | green << 8 | blue;
                                    target[dstIndex++] = argb;
                                }
                            }
                            return;
                        }
                    case PixelFormat.Format16bppGrayScale:
                        {
                            for (int y = region.B(); y < region.m(); y++)
                            {
                                int dstStart = (y - region.B()) * region.c();
                                int rowOffset = y * bitmapData.Stride;
                                int dstIndex = dstStart;
                                for (int x = region.n(); x < region.b(); x++)
                                {
                                    // Reading as ushort keeps samples above 32767 positive;
                                    // dividing by 257 with + 0.5 rounding maps 65535 to 255 and
                                    // 32896 to 128, and the gray byte is copied into red, green
                                    // and blue with full alpha.
                                    int gray = *(ushort*)(scan + x * 2 + rowOffset);
                                    gray = (int)((double)gray / 257.0 + 0.5);
                                    int argb = -16777216 | gray << 16 | gray << 8 | gray;
                                    target[dstIndex++] = argb;
                                }
                            }
                            return;
                        }
                    case PixelFormat.Format16bppRgb555:
                        {
                            for (int y = region.B(); y < region.m(); y++)
                            {
                                int dstStart = (y - region.B()) * region.c();
                                int rowOffset = y * bitmapData.Stride;
                                int dstIndex = dstStart;
                                for (int x = region.n(); x < region.b(); x++)
                                {
                                    // Bits 10 to 14, 5 to 9 and 0 to 4 hold red, green and blue;
                                    // the top bit is ignored and the result gets full alpha.
                                    int value = *(short*)(scan + x * 2 + rowOffset);
                                    int red = (int)((double)(value >> 10 & 31) * 8.225806451612902 + 0.5);
                                    int green = (int)((double)(value >> 5 & 31) * 8.225806451612902 + 0.5);
                                    int blue = (int)((double)(value & 31) * 8.225806451612902 + 0.5);
                                    int argb = -16777216 | red << 16 | green << 8 | blue;
                                    target[dstIndex++] = argb;
                                }
                            }
                            return;
                        }
                    case PixelFormat.Format16bppRgb565:
                        {
                            for (int y = region.B(); y < region.m(); y++)
                            {
                                int dstStart = (y - region.B()) * region.c();
                                int rowOffset = y * bitmapData.Stride;
                                int dstIndex = dstStart;
                                for (int x = region.n(); x < region.b(); x++)
                                {
                                    int value = *(short*)(scan + x * 2 + rowOffset);
                                    int red = (int)((double)(value >> 11 & 31) * 8.225806451612902 + 0.5);
                                    // Green has six bits at 5 to 10 and is widened with
                                    // 4.047619047619048, which is 255 / 63, so 63 gives 255.5 and
                                    // then 255; red sits at bits 11 to 15.
                                    int green = (int)((double)(value >> 5 & 63) * 4.047619047619048 + 0.5);
                                    int blue = (int)((double)(value & 31) * 8.225806451612902 + 0.5);
                                    int argb = -16777216 | red << 16 | green << 8 | blue;
                                    target[dstIndex++] = argb;
                                }
                            }
                            return;
                        }
                    case PixelFormat.Format24bppRgb:
                        {
                            // As in the writer, a four-byte read would reach one byte past a
                            // three-byte pixel, so the last pixel of the final row is read byte by
                            // byte when the stride is a multiple of three and the rectangle
                            // reaches the bitmap's bottom-right corner.
                            bool strideAligned = bitmapData.Stride % 3 == 0;
                            int bottom = region.m();
                            bool splitLastRow = false;
                            if (strideAligned && rectangle.Bottom == bitmap.Height && rectangle.Right == bitmap.Width)
                            {
                                splitLastRow = true;
                                bottom--;
                            }
                            for (int y = region.B(); y < bottom; y++)
                            {
                                int dstStart = (y - region.B()) * region.c();
                                int rowOffset = y * bitmapData.Stride;
                                int dstIndex = dstStart;
                                for (int x = region.n(); x < region.b(); x++)
                                {
                                    // The int read takes blue, green and red from this pixel and
                                    // one extra byte from the next; OR-ing in 0xFF000000 replaces
                                    // that extra byte with full alpha.
                                    int argb = *(int*)(scan + x * 3 + rowOffset) | -16777216;
                                    target[dstIndex++] = argb;
                                }
                            }
                            if (splitLastRow)
                            {
                                // The split row's destination index is computed from bottom, which
                                // now names the final row.
                                int dstStart = (bottom - region.B()) * region.c();
                                int rowOffset = bottom * bitmapData.Stride;
                                int dstIndex = dstStart;
                                int lastX = region.b() - 1;
                                for (int x = region.n(); x < lastX; x++)
                                {
                                    int argb = *(int*)(scan + x * 3 + rowOffset) | -16777216;
                                    target[dstIndex++] = argb;
                                }
                                // lastX becomes a byte offset; the three channel bytes are then
                                // read one by one, red at + 2, green at + 1 and blue at + 0, the
                                // last written as (scan + lastX)[rowOffset], which addresses the
                                // same byte as scan[lastX + rowOffset].
                                lastX *= 3;
                                byte red = (scan + (lastX + rowOffset))[2];
                                byte green = (scan + (lastX + rowOffset))[1];
                                byte blue = (scan + lastX)[rowOffset];
                                int lastArgb = -16777216 | red << 16 | green << 8 | blue;
                                target[dstIndex] = lastArgb;
                            }
                            return;
                        }
                    case PixelFormat.Format32bppRgb:
                        {
                            for (int y = region.B(); y < region.m(); y++)
                            {
                                int dstStart = (y - region.B()) * region.c();
                                int rowOffset = y * bitmapData.Stride;
                                int dstIndex = dstStart;
                                for (int x = region.n(); x < region.b(); x++)
                                {
                                    // The fourth byte of this format is not alpha, so it is forced
                                    // to 255 whatever it holds.
                                    int argb = *(int*)(scan + x * 4 + rowOffset);
                                    argb |= -16777216;
                                    target[dstIndex++] = argb;
                                }
                            }
                            return;
                        }
                    case PixelFormat.Format32bppPArgb:
                    case PixelFormat.Format32bppArgb:
                        {
                            for (int y = region.B(); y < region.m(); y++)
                            {
                                int dstStart = (y - region.B()) * region.c();
                                int rowOffset = y * bitmapData.Stride;
                                int dstIndex = dstStart;
                                for (int x = region.n(); x < region.b(); x++)
                                {
                                    // Stored values are returned unchanged; for PArgb the
                                    // premultiplied channels are not divided back by alpha.
                                    int argb = *(int*)(scan + x * 4 + rowOffset);
                                    target[dstIndex++] = argb;
                                }
                            }
                            return;
                        }
                    case PixelFormat.Format48bppRgb:
                        {
                            for (int y = region.B(); y < region.m(); y++)
                            {
                                int dstStart = (y - region.B()) * region.c();
                                int rowOffset = y * bitmapData.Stride;
                                int dstIndex = dstStart;
                                for (int x = region.n(); x < region.b(); x++)
                                {
                                    // Each 16-bit channel, blue at + 0, green at + 2 and red at +
                                    // 4, is reduced to 8 bits by dividing by 257 and rounding, so
                                    // 32896 gives 128; alpha is fixed at 255.
                                    int red = (int)((double)(*(ushort*)(scan + x * 6 + rowOffset + 4)) / 257.0 + 0.5);
                                    int green = (int)((double)(*(ushort*)(scan + x * 6 + rowOffset + 2)) / 257.0 + 0.5);
                                    int blue = (int)((double)(*(ushort*)(scan + x * 6 + rowOffset)) / 257.0 + 0.5);
                                    int argb = -16777216 | red << 16 | green << 8 | blue;
                                    target[dstIndex++] = argb;
                                }
                            }
                            return;
                        }
                    case PixelFormat.Format64bppPArgb:
                    case PixelFormat.Format64bppArgb:
                        {
                            for (int y = region.B(); y < region.m(); y++)
                            {
                                int dstStart = (y - region.B()) * region.c();
                                int rowOffset = y * bitmapData.Stride;
                                int dstIndex = dstStart;
                                for (int x = region.n(); x < region.b(); x++)
                                {
                                    // The same reduction for four channels, with alpha at + 6
                                    // taken from the pixel instead of forced; an alpha of 128 or
                                    // more yields a negative int, the usual signed form of a
                                    // packed ARGB value.
                                    int alpha = (int)((double)(*(ushort*)(scan + x * 8 + rowOffset + 6)) / 257.0 + 0.5);
                                    int red = (int)((double)(*(ushort*)(scan + x * 8 + rowOffset + 4)) / 257.0 + 0.5);
                                    int green = (int)((double)(*(ushort*)(scan + x * 8 + rowOffset + 2)) / 257.0 + 0.5);
                                    int blue = (int)((double)(*(ushort*)(scan + x * 8 + rowOffset)) / 257.0 + 0.5);
                                    int argb = alpha << 24 | red << 16 | green << 8 | blue;
                                    target[dstIndex++] = argb;
                                }
                            }
                            // break leaves the switch just as the other cases' returns do, and the
                            // finally block runs either way.
                            break;
                        }
                }
            }
        }
        finally
        {
            // Releases the lock after every case and on exceptions, such as a palette index past
            // the palette's end.
            bitmap.UnlockBits(bitmapData);
        }
    }

    /// <summary>
    /// Reads the same formats as the int overload but fills a Color array: each decoded ARGB value
    /// is wrapped with Color.FromArgb, and indexed pixels take the palette's Color entries
    /// directly. Region handling, row indexing and per-format decoding follow the int overload step
    /// for step.
    /// </summary>
    [MarkerAttribute3("Remove this attribute when this method in use.")]
    internal unsafe static void ReadPixels(Bitmap bitmap, Color[] pixels, BlockRegion region)
    {
        Rectangle rectangle = new Rectangle(region.GetLeft(), region.GetTop(), region.c(), region.t());
        region = new BlockRegion(0, 0, rectangle.Width, rectangle.Height);
        BitmapData bitmapData = bitmap.LockBits(rectangle, ImageLockMode.ReadOnly, bitmap.PixelFormat);
        Color[] palette = null;
        if ((bitmap.PixelFormat & PixelFormat.Indexed) == PixelFormat.Indexed)
        {
            // The palette entries are fetched once, before the loops, and used without conversion.
            palette = bitmap.Palette.Entries;
        }
        try
        {
            // No pin is needed here, because pixels is written through ordinary array indexing and
            // only the bitmap buffer is read through a pointer.
            byte* scan = (byte*)(void*)bitmapData.Scan0;
            PixelFormat pixelFormat = bitmap.PixelFormat;
            switch (pixelFormat)
            {
                case PixelFormat.Format1bppIndexed:
                    {
                        // As in the int overload, the byte and bit position advance from
                        // region.n() until they equal the position of region.b(), and a new
                        // little-endian word is loaded at each four-byte boundary.
                        int firstWordOffset = region.n() / 32 * 4;
                        int firstByte = region.n() / 8;
                        int firstBit = 7 - region.n() % 8;
                        int endByte = region.b() / 8;
                        int endBit = 7 - region.b() % 8;
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int rowOffset = y * bitmapData.Stride;
                            int word = *(int*)(scan + firstWordOffset + rowOffset);
                            int byteIndex = firstByte;
                            int bit = firstBit;
                            int byteShift = byteIndex % 4 * 8;
                            int dstIndex = (y - region.B()) * region.c();
                            while (byteIndex != endByte || bit != endBit)
                            {
                                int index = word >> byteShift + bit;
                                index &= 1;
                                // The one-bit index selects palette entry 0 or 1.
                                pixels[dstIndex++] = palette[index];
                                bit--;
                                if (bit >= 0)
                                {
                                    continue;
                                }
                                bit = 7;
                                byteIndex++;
                                byteShift = byteIndex % 4 * 8;
                                if (byteShift == 0 && (bit != endBit || byteIndex != endByte))
                                {
                                    word = *(int*)(scan + byteIndex + rowOffset);
                                }
                            }
                        }
                        return;
                    }
                case PixelFormat.Format4bppIndexed:
                    {
                        // Two pixels per byte: even positions start at nibble 4, odd ones at
                        // nibble 0, and the stop position is derived from region.b() the same way.
                        int firstWordOffset = region.n() / 8 * 4;
                        int firstByte = region.n() / 2;
                        int firstNibble = 4 - region.n() % 2 * 4;
                        int endByte = region.b() / 2;
                        int endNibble = 4 - region.b() % 2 * 4;
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int rowOffset = y * bitmapData.Stride;
                            int word = *(int*)(scan + firstWordOffset + rowOffset);
                            int byteIndex = firstByte;
                            int nibble = firstNibble;
                            int byteShift = byteIndex % 4 * 8;
                            int dstIndex = (y - region.B()) * region.c();
                            while (byteIndex != endByte || nibble != endNibble)
                            {
                                int index = word >> byteShift + nibble;
                                index &= 15;
                                // The four-bit index selects one of up to sixteen palette entries.
                                pixels[dstIndex++] = palette[index];
                                nibble -= 4;
                                if (nibble >= 0)
                                {
                                    continue;
                                }
                                nibble = 4;
                                byteIndex++;
                                byteShift = byteIndex % 4 * 8;
                                if (byteShift == 0 && (nibble != endNibble || byteIndex != endByte))
                                {
                                    word = *(int*)(scan + byteIndex + rowOffset);
                                }
                            }
                        }
                        return;
                    }
                case PixelFormat.Format8bppIndexed:
                    {
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int dstStart = (y - region.B()) * region.c();
                            int rowOffset = y * bitmapData.Stride;
                            int dstIndex = dstStart;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                // Each stored byte is the palette index itself.
                                byte index = scan[x + rowOffset];
                                pixels[dstIndex++] = palette[index];
                            }
                        }
                        return;
                    }
                case PixelFormat.Format16bppArgb1555:
                    {
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int dstStart = (y - region.B()) * region.c();
                            int rowOffset = y * bitmapData.Stride;
                            int dstIndex = dstStart;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                short value = *(short*)(scan + x * 2 + rowOffset);
                                // Alpha is all or nothing: 0xFF000000 when the top bit is set,
                                // otherwise 0, with the widened colour channels kept either way.
                                int argb = -16777216;
                                if ((value & 32768) == 0)
                                {
                                    argb = 0;
                                }
                                int red = (int)((double)(value >> 10 & 31) * 8.225806451612902 + 0.5);
                                int green = (int)((double)(value >> 5 & 31) * 8.225806451612902 + 0.5);
                                int blue = (int)((double)(value & 31) * 8.225806451612902 + 0.5);
                                argb |= red << 16 | green << 8 | blue;
                                // Color.FromArgb(int) splits the packed value back into its four
                                // channels.
                                pixels[dstIndex++] = Color.FromArgb(argb);
                            }
                        }
                        return;
                    }
                case PixelFormat.Format16bppGrayScale:
                    {
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int dstStart = (y - region.B()) * region.c();
                            int rowOffset = y * bitmapData.Stride;
                            int dstIndex = dstStart;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                int gray = *(ushort*)(scan + x * 2 + rowOffset);
                                // Rounding the 16-bit sample back to 8 bits: 257 gives 1 and 65535
                                // gives 255.
                                gray = (int)((double)gray / 257.0 + 0.5);
                                int argb = -16777216 | gray << 16 | gray << 8 | gray;
                                pixels[dstIndex++] = Color.FromArgb(argb);
                            }
                        }
                        return;
                    }
                case PixelFormat.Format16bppRgb555:
                    {
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int dstStart = (y - region.B()) * region.c();
                            int rowOffset = y * bitmapData.Stride;
                            int dstIndex = dstStart;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                int value = *(short*)(scan + x * 2 + rowOffset);
                                // Five-bit channels are widened with 255 / 31 and rounding; full
                                // alpha is added.
                                int red = (int)((double)(value >> 10 & 31) * 8.225806451612902 + 0.5);
                                int green = (int)((double)(value >> 5 & 31) * 8.225806451612902 + 0.5);
                                int blue = (int)((double)(value & 31) * 8.225806451612902 + 0.5);
                                int argb = -16777216 | red << 16 | green << 8 | blue;
                                pixels[dstIndex++] = Color.FromArgb(argb);
                            }
                        }
                        return;
                    }
                case PixelFormat.Format16bppRgb565:
                    {
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int dstStart = (y - region.B()) * region.c();
                            int rowOffset = y * bitmapData.Stride;
                            int dstIndex = dstStart;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                int value = *(short*)(scan + x * 2 + rowOffset);
                                int red = (int)((double)(value >> 11 & 31) * 8.225806451612902 + 0.5);
                                // Six-bit green is widened with 255 / 63; red and blue use 255 /
                                // 31.
                                int green = (int)((double)(value >> 5 & 63) * 4.047619047619048 + 0.5);
                                int blue = (int)((double)(value & 31) * 8.225806451612902 + 0.5);
                                int argb = -16777216 | red << 16 | green << 8 | blue;
                                pixels[dstIndex++] = Color.FromArgb(argb);
                            }
                        }
                        return;
                    }
                case PixelFormat.Format24bppRgb:
                    {
                        // Same end-of-row handling as in the int overload: the final row is split
                        // off when the stride is a multiple of three and the rectangle reaches the
                        // bitmap's bottom-right corner.
                        bool strideAligned = bitmapData.Stride % 3 == 0;
                        int bottom = region.m();
                        bool splitLastRow = false;
                        if (strideAligned && rectangle.Bottom == bitmap.Height && rectangle.Right == bitmap.Width)
                        {
                            splitLastRow = true;
                            bottom--;
                        }
                        for (int y = region.B(); y < bottom; y++)
                        {
                            int dstStart = (y - region.B()) * region.c();
                            int rowOffset = y * bitmapData.Stride;
                            int dstIndex = dstStart;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                // Four bytes are read per three-byte pixel; the extra byte is
                                // replaced by the forced alpha.
                                int argb = *(int*)(scan + x * 3 + rowOffset) | -16777216;
                                pixels[dstIndex++] = Color.FromArgb(argb);
                            }
                        }
                        if (splitLastRow)
                        {
                            int dstStart = (bottom - region.B()) * region.c();
                            int rowOffset = bottom * bitmapData.Stride;
                            int dstIndex = dstStart;
                            int lastX = region.b() - 1;
                            for (int x = region.n(); x < lastX; x++)
                            {
                                int argb = *(int*)(scan + x * 3 + rowOffset) | -16777216;
                                pixels[dstIndex++] = Color.FromArgb(argb);
                            }
                            // The split row's last pixel is assembled from its three single bytes
                            // instead of an int read.
                            lastX *= 3;
                            byte red = (scan + (lastX + rowOffset))[2];
                            byte green = (scan + (lastX + rowOffset))[1];
                            byte blue = (scan + lastX)[rowOffset];
                            int lastArgb = -16777216 | red << 16 | green << 8 | blue;
                            pixels[dstIndex] = Color.FromArgb(lastArgb);
                        }
                        return;
                    }
                case PixelFormat.Format32bppRgb:
                    {
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int dstStart = (y - region.B()) * region.c();
                            int rowOffset = y * bitmapData.Stride;
                            int dstIndex = dstStart;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                int argb = *(int*)(scan + x * 4 + rowOffset);
                                // Forced full alpha, since this format's fourth byte is not alpha.
                                argb |= -16777216;
                                pixels[dstIndex++] = Color.FromArgb(argb);
                            }
                        }
                        return;
                    }
                case PixelFormat.Format32bppPArgb:
                case PixelFormat.Format32bppArgb:
                    {
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int dstStart = (y - region.B()) * region.c();
                            int rowOffset = y * bitmapData.Stride;
                            int dstIndex = dstStart;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                // Passed through unchanged, so PArgb data stays premultiplied in
                                // the returned Colors.
                                int argb = *(int*)(scan + x * 4 + rowOffset);
                                pixels[dstIndex++] = Color.FromArgb(argb);
                            }
                        }
                        return;
                    }
                case PixelFormat.Format48bppRgb:
                    {
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int dstStart = (y - region.B()) * region.c();
                            int rowOffset = y * bitmapData.Stride;
                            int dstIndex = dstStart;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                // Each 16-bit channel is rounded to 8 bits by dividing by 257;
                                // alpha is fixed at 255.
                                int red = (int)((double)(*(ushort*)(scan + x * 6 + rowOffset + 4)) / 257.0 + 0.5);
                                int green = (int)((double)(*(ushort*)(scan + x * 6 + rowOffset + 2)) / 257.0 + 0.5);
                                int blue = (int)((double)(*(ushort*)(scan + x * 6 + rowOffset)) / 257.0 + 0.5);
                                int argb = -16777216 | red << 16 | green << 8 | blue;
                                pixels[dstIndex++] = Color.FromArgb(argb);
                            }
                        }
                        return;
                    }
                case PixelFormat.Format64bppPArgb:
                case PixelFormat.Format64bppArgb:
                    {
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int dstStart = (y - region.B()) * region.c();
                            int rowOffset = y * bitmapData.Stride;
                            int dstIndex = dstStart;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                // Alpha comes from the pixel's top 16 bits rather than being
                                // forced.
                                int alpha = (int)((double)(*(ushort*)(scan + x * 8 + rowOffset + 6)) / 257.0 + 0.5);
                                int red = (int)((double)(*(ushort*)(scan + x * 8 + rowOffset + 4)) / 257.0 + 0.5);
                                int green = (int)((double)(*(ushort*)(scan + x * 8 + rowOffset + 2)) / 257.0 + 0.5);
                                int blue = (int)((double)(*(ushort*)(scan + x * 8 + rowOffset)) / 257.0 + 0.5);
                                int argb = alpha << 24 | red << 16 | green << 8 | blue;
                                pixels[dstIndex++] = Color.FromArgb(argb);
                            }
                        }
                        break;
                    }
            }
        }
        finally
        {
            // The lock is released on every exit, normal or exceptional.
            bitmap.UnlockBits(bitmapData);
        }
    }

    /// <summary>
    /// Writes a Color array into the bitmap; each Color is turned into a packed ARGB int with
    /// ToArgb and then encoded as in the int overload. Unlike that overload, it starts from a
    /// write-only lock and switches to read-write only when existing bytes have to be merged.
    /// </summary>
    [MarkerAttribute3("Remove this attribute when this method in use.")]
    internal unsafe static void WritePixels(Bitmap bitmap, Color[] pixels, BlockRegion region, ColorProfile2 profile)
    {
        Rectangle rectangle = new Rectangle(region.GetLeft(), region.GetTop(), region.c(), region.t());
        region = new BlockRegion(0, 0, rectangle.Width, rectangle.Height);
        int leftMask = 0;
        int rightMask = 0;
        int edgeMask = 0;
        bool keepLeft = false;
        bool keepRight = false;
        // WriteOnly suffices when every stored byte comes from pixels; the condition below
        // upgrades to ReadWrite for 24bpp and for unaligned 1bpp or 4bpp edges.
        ImageLockMode imageLockMode = ImageLockMode.WriteOnly;
        // For 1bpp, ReadWrite is chosen when region.n() is not a multiple of 32, or region.b() is
        // not one while still below the bitmap's width; 4bpp uses multiples of 8. So region.n() =
        // 0 and region.b() = 40 on a bitmap 40 pixels wide stays write-only: 0 is a multiple of
        // 32, and 40, though not one, is not below the width.
        if (bitmap.PixelFormat == PixelFormat.Format24bppRgb || (bitmap.PixelFormat == PixelFormat.Format1bppIndexed && (region.n() % 32 != 0 || (region.b() % 32 != 0 && region.b() < bitmap.Width))) || (bitmap.PixelFormat == PixelFormat.Format4bppIndexed && (region.n() % 8 != 0 || (region.b() % 8 != 0 && region.b() < bitmap.Width))))
        {
            imageLockMode = ImageLockMode.ReadWrite;
        }
        BitmapData bitmapData = bitmap.LockBits(rectangle, imageLockMode, bitmap.PixelFormat);
        try
        {
            byte* scan = (byte*)(void*)bitmapData.Scan0;
            PixelFormat pixelFormat = bitmap.PixelFormat;
            switch (pixelFormat)
            {
                case PixelFormat.Format1bppIndexed:
                    {
                        // Masks are built only under a read-write lock; under a write-only lock
                        // they stay zero, so the first word starts empty and the trailing partial
                        // word is stored without merging.
                        if (imageLockMode == ImageLockMode.ReadWrite)
                        {
                            int leftBits = region.n() % 32;
                            int rightBits = region.b() % 32;
                            if (leftBits != 0)
                            {
                                // Keeps the leftBits pixels before the region: bits counted from
                                // the top, then swapped into memory byte order. leftBits = 1 gives
                                // 0x80000000, swapped to 0x00000080, the top bit of byte 0 and so
                                // pixel 0.
                                leftMask = ~((1 << 32 - leftBits) - 1);
                                leftMask = (leftMask << 24 | (leftMask & 65280) << 8 | (leftMask & 16711680) >> 8 | (leftMask >> 24 & 255));
                            }
                            if (rightBits != 0)
                            {
                                // Keeps the pixels after the region in the last word. rightBits =
                                // 31 gives 1, swapped to 0x01000000, the lowest bit of byte 3 and
                                // so pixel 31 only.
                                rightMask = (1 << 32 - rightBits) - 1;
                                rightMask = (rightMask << 24 | (rightMask & 65280) << 8 | (rightMask & 16711680) >> 8 | (rightMask >> 24 & 255));
                            }
                            // A region confined to one 32-pixel word needs both outside parts in
                            // the seed, so the two masks are combined.
                            if ((region.b() - 1) / 32 == region.n() / 32)
                            {
                                edgeMask = (leftMask | rightMask);
                            }
                            keepLeft = (leftMask != 0);
                            keepRight = (bitmap.Width - region.b() > 0 && rightMask != 0);
                        }
                        // The encoder receives the Color's ARGB value, and the low bit of its
                        // result becomes the pixel.
                        PixelEncoder encoder = new PixelEncoder(profile);
                        int firstByteShift = region.n() % 32 / 8 * 8;
                        // region.n() = 0 gives byte shift 0 and bit shift 7, the top bit of the
                        // first byte.
                        int firstBitShift = firstByteShift + 7 - region.n() % 8;
                        int firstWordOffset = region.n() / 32 * 4;
                        int lastWordOffset = region.b() / 32 * 4;
                        bool hasPartialWord = region.b() % 32 != 0;
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            // Source Colors are read row by row with pitch region.c(), as in the
                            // int overload.
                            int srcStart = (y - region.B()) * region.c();
                            int rowOffset = y * bitmapData.Stride;
                            int word = 0;
                            // The seed is loaded only when bits outside the region share the first
                            // word.
                            if (edgeMask != 0 || keepLeft)
                            {
                                word = *(int*)(scan + (firstWordOffset + rowOffset));
                                if (edgeMask != 0)
                                {
                                    word &= edgeMask;
                                }
                                else
                                {
                                    word &= leftMask;
                                }
                            }
                            int bitShift = firstBitShift;
                            int byteShift = firstByteShift;
                            int srcIndex = srcStart;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                int bit = encoder.eoiFd(pixels[srcIndex++].ToArgb());
                                bit &= 1;
                                bit <<= bitShift--;
                                word |= bit;
                                // When a byte fills, the target moves to the next byte's top bit;
                                // after byte 3 the word for pixels x - 31 to x is stored at x / 32
                                // * 4.
                                if (bitShift < byteShift)
                                {
                                    if (byteShift == 24)
                                    {
                                        *(int*)(scan + x / 32 * 4 + rowOffset) = word;
                                        word = 0;
                                        byteShift = 0;
                                        bitShift = 7;
                                        continue;
                                    }
                                    byteShift += 8;
                                    bitShift = byteShift + 7;
                                }
                            }
                            // The trailing partial word; under a write-only lock keepRight is
                            // false, so the bits after the region are written as zero.
                            if (hasPartialWord)
                            {
                                int offset = lastWordOffset + rowOffset;
                                if (keepRight)
                                {
                                    int existing = *(int*)(scan + offset) & rightMask;
                                    word |= existing;
                                }
                                *(int*)(scan + offset) = word;
                            }
                        }
                        return;
                    }
                case PixelFormat.Format4bppIndexed:
                    {
                        // Four-bit masks are likewise built only under a read-write lock.
                        if (imageLockMode == ImageLockMode.ReadWrite)
                        {
                            int leftNibbles = region.n() % 8;
                            int rightNibbles = region.b() % 8;
                            if (leftNibbles != 0)
                            {
                                // leftNibbles = 1 gives 0xF0000000, swapped to 0x000000F0: the
                                // high nibble of byte 0, pixel 0.
                                leftMask = ~((1 << 32 - leftNibbles * 4) - 1);
                                leftMask = (leftMask << 24 | (leftMask & 65280) << 8 | (leftMask & 16711680) >> 8 | (leftMask >> 24 & 255));
                            }
                            if (rightNibbles != 0)
                            {
                                // rightNibbles = 7 gives 0x0000000F, swapped to 0x0F000000: the
                                // low nibble of byte 3, pixel 7.
                                rightMask = (1 << 32 - rightNibbles * 4) - 1;
                                rightMask = (rightMask << 24 | (rightMask & 65280) << 8 | (rightMask & 16711680) >> 8 | (rightMask >> 24 & 255));
                            }
                            if ((region.b() - 1) / 8 == region.n() / 8)
                            {
                                edgeMask = (leftMask | rightMask);
                            }
                            keepLeft = (leftMask != 0);
                            keepRight = (bitmap.Width - region.b() > 0 && rightMask != 0);
                        }
                        PixelEncoder encoder = new PixelEncoder(profile);
                        int firstByteShift = region.n() % 8 / 2 * 8;
                        // region.n() = 0 gives byte shift 0 and nibble shift 4, the high nibble of
                        // byte 0.
                        int firstNibbleShift = firstByteShift + (1 - region.n() % 2) * 4;
                        int firstWordOffset = region.n() / 8 * 4;
                        int lastWordOffset = region.b() / 8 * 4;
                        bool hasPartialWord = region.b() % 8 != 0;
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int srcStart = (y - region.B()) * region.c();
                            int rowOffset = y * bitmapData.Stride;
                            int word = 0;
                            if (edgeMask != 0 || keepLeft)
                            {
                                word = *(int*)(scan + (firstWordOffset + rowOffset));
                                if (edgeMask != 0)
                                {
                                    word &= edgeMask;
                                }
                                else
                                {
                                    word &= leftMask;
                                }
                            }
                            int nibbleShift = firstNibbleShift;
                            int byteShift = firstByteShift;
                            int srcIndex = srcStart;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                // The Color's ARGB value is encoded, cut to a nibble and placed at
                                // nibbleShift.
                                int nibble = encoder.eoiFd(pixels[srcIndex++].ToArgb());
                                nibble &= 15;
                                nibble <<= nibbleShift;
                                word |= nibble;
                                nibbleShift -= 4;
                                // A finished byte moves the target to the next byte's high nibble;
                                // a finished fourth byte stores the word at x / 8 * 4 and starts
                                // over at byte 0.
                                if (nibbleShift < byteShift)
                                {
                                    if (byteShift == 24)
                                    {
                                        *(int*)(scan + x / 8 * 4 + rowOffset) = word;
                                        word = 0;
                                        nibbleShift = 4;
                                        byteShift = 0;
                                        continue;
                                    }
                                    byteShift += 8;
                                    nibbleShift = byteShift + 4;
                                }
                            }
                            // The last partial word is stored, merged with the existing right
                            // nibbles only when keepRight was set under a read-write lock.
                            if (hasPartialWord)
                            {
                                int offset = lastWordOffset + rowOffset;
                                if (keepRight)
                                {
                                    int existing = *(int*)(scan + offset) & rightMask;
                                    word |= existing;
                                }
                                *(int*)(scan + offset) = word;
                            }
                        }
                        return;
                    }
                case PixelFormat.Format8bppIndexed:
                    {
                        PixelEncoder encoder = new PixelEncoder(profile);
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int srcStart = (y - region.B()) * region.c();
                            int rowOffset = y * bitmapData.Stride;
                            int srcIndex = srcStart;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                // Byte-sized indices need no masking or merging, which is why this
                                // format works under a write-only lock.
                                byte index = (byte)encoder.eoiFd(pixels[srcIndex++].ToArgb());
                                scan[x + rowOffset] = index;
                            }
                        }
                        return;
                    }
                case PixelFormat.Format16bppGrayScale:
                    {
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int srcStart = (y - region.B()) * region.c();
                            int rowOffset = y * bitmapData.Stride;
                            int srcIndex = srcStart;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                int pixel = pixels[srcIndex++].ToArgb();
                                int red = pixel >> 16 & 255;
                                int green = pixel >> 8 & 255;
                                int blue = pixel & 255;
                                // Same weights and 257 scaling as the int overload; gray 128 in
                                // every channel gives 128 * 257 + 0.5 = 32896.5, stored as 32896.
                                short gray = (short)(ushort)(((double)red * 0.299 + (double)green * 0.587 + (double)blue * 0.114) * 257.0 + 0.5);
                                *(short*)(scan + x * 2 + rowOffset) = gray;
                            }
                        }
                        return;
                    }
                case PixelFormat.Format16bppRgb555:
                    {
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int srcStart = (y - region.B()) * region.c();
                            int rowOffset = y * bitmapData.Stride;
                            int srcIndex = srcStart;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                int pixel = pixels[srcIndex++].ToArgb();
                                int red = pixel >> 16 & 255;
                                int green = pixel >> 8 & 255;
                                int blue = pixel & 255;
                                int value = 0;
                                // Channels are scaled to five bits by 31 / 255 with rounding; the
                                // Color's alpha is discarded.
                                value |= (int)((double)red * 0.1215686274509804 + 0.5) << 10;
                                value |= (int)((double)green * 0.1215686274509804 + 0.5) << 5;
                                value |= (int)((double)blue * 0.1215686274509804 + 0.5);
                                *(short*)(scan + x * 2 + rowOffset) = (short)value;
                            }
                        }
                        return;
                    }
                case PixelFormat.Format16bppRgb565:
                    {
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int srcStart = (y - region.B()) * region.c();
                            int rowOffset = y * bitmapData.Stride;
                            int srcIndex = srcStart;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                int pixel = pixels[srcIndex++].ToArgb();
                                int red = pixel >> 16 & 255;
                                int green = pixel >> 8 & 255;
                                int blue = pixel & 255;
                                int value = 0;
                                // Red and blue get five bits and green six, scaled by 63 / 255,
                                // packed as 5-6-5 from the top.
                                value |= (int)((double)red * 0.1215686274509804 + 0.5) << 11;
                                value |= (int)((double)green * 0.2470588235294117 + 0.5) << 5;
                                value |= (int)((double)blue * 0.1215686274509804 + 0.5);
                                *(short*)(scan + x * 2 + rowOffset) = (short)value;
                            }
                        }
                        return;
                    }
                case PixelFormat.Format16bppArgb1555:
                    {
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int srcStart = (y - region.B()) * region.c();
                            int rowOffset = y * bitmapData.Stride;
                            int srcIndex = srcStart;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                int pixel = pixels[srcIndex++].ToArgb();
                                int alpha = pixel >> 24;
                                int red = pixel >> 16 & 255;
                                int green = pixel >> 8 & 255;
                                int blue = pixel & 255;
                                // The Color's alpha survives only as one bit: any non-zero alpha
                                // sets 0x8000.
                                int value = (alpha == 0) ? 0 : 32768;
                                value |= (int)((double)red * 0.1215686274509804 + 0.5) << 10;
                                value |= (int)((double)green * 0.1215686274509804 + 0.5) << 5;
                                value |= (int)((double)blue * 0.1215686274509804 + 0.5);
                                *(short*)(scan + x * 2 + rowOffset) = (short)value;
                            }
                        }
                        return;
                    }
                case PixelFormat.Format24bppRgb:
                    {
                        // 24bpp always takes a read-write lock here, because each four-byte store
                        // writes back a byte it first read from the next pixel.
                        bool strideAligned = bitmapData.Stride % 3 == 0;
                        int bottom = region.m();
                        bool splitLastRow = false;
                        if (strideAligned && rectangle.Bottom == bitmap.Height && rectangle.Right == bitmap.Width)
                        {
                            splitLastRow = true;
                            bottom--;
                        }
                        for (int y = region.B(); y < bottom; y++)
                        {
                            int srcStart = (y - region.B()) * region.c();
                            int rowOffset = y * bitmapData.Stride;
                            int srcIndex = srcStart;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                int offset = x * 3 + rowOffset;
                                int pixel = pixels[srcIndex++].ToArgb();
                                pixel &= 16777215;
                                // The preserved top byte is the one just after this pixel's three
                                // bytes.
                                pixel |= scan[offset + 3] << 24;
                                *(int*)(scan + offset) = pixel;
                            }
                        }
                        if (splitLastRow)
                        {
                            int srcStart = (bottom - region.B()) * region.c();
                            int rowOffset = bottom * bitmapData.Stride;
                            int srcIndex = srcStart;
                            int lastX = region.b() - 1;
                            for (int x = region.n(); x < lastX; x++)
                            {
                                int offset = x * 3 + rowOffset;
                                int pixel = pixels[srcIndex++].ToArgb();
                                pixel &= 16777215;
                                pixel |= scan[offset + 3] << 24;
                                *(int*)(scan + offset) = pixel;
                            }
                            // The final row's last pixel is written as three single bytes, blue
                            // first.
                            int lastPixel = pixels[srcIndex].ToArgb();
                            byte red = (byte)(lastPixel >> 16);
                            byte green = (byte)(lastPixel >> 8);
                            byte blue = (byte)lastPixel;
                            int position = lastX * 3 + rowOffset;
                            scan[position++] = blue;
                            scan[position++] = green;
                            scan[position] = red;
                        }
                        return;
                    }
                case PixelFormat.Format32bppRgb:
                    {
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int srcStart = (y - region.B()) * region.c();
                            int rowOffset = y * bitmapData.Stride;
                            int srcIndex = srcStart;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                // The Color's alpha byte is written into the format's fourth byte
                                // unchanged.
                                int pixel = pixels[srcIndex++].ToArgb();
                                *(int*)(scan + x * 4 + rowOffset) = pixel;
                            }
                        }
                        return;
                    }
                case PixelFormat.Format32bppPArgb:
                case PixelFormat.Format32bppArgb:
                    {
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int srcStart = (y - region.B()) * region.c();
                            int rowOffset = y * bitmapData.Stride;
                            int srcIndex = srcStart;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                // Values are stored as ToArgb returns them, with no
                                // premultiplication for PArgb.
                                int pixel = pixels[srcIndex++].ToArgb();
                                *(int*)(scan + x * 4 + rowOffset) = pixel;
                            }
                        }
                        return;
                    }
                case PixelFormat.Format48bppRgb:
                    {
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int srcStart = (y - region.B()) * region.c();
                            int rowOffset = y * bitmapData.Stride;
                            int srcIndex = srcStart;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                int pixel = pixels[srcIndex++].ToArgb();
                                // Blue, green and red become 16-bit words at + 0, + 2 and + 4,
                                // each scaled by 257.
                                int offset = x * 6 + rowOffset;
                                int red = pixel >> 16 & 255;
                                int green = pixel >> 8 & 255;
                                int blue = pixel & 255;
                                *(short*)(scan + offset) = (short)(blue * 257);
                                *(short*)(scan + offset + 2) = (short)(green * 257);
                                *(short*)(scan + offset + 4) = (short)(red * 257);
                            }
                        }
                        return;
                    }
                case PixelFormat.Format64bppPArgb:
                case PixelFormat.Format64bppArgb:
                    {
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int srcStart = (y - region.B()) * region.c();
                            int rowOffset = y * bitmapData.Stride;
                            int srcIndex = srcStart;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                int pixel = pixels[srcIndex++].ToArgb();
                                int alpha = pixel >> 24 & 255;
                                int red = pixel >> 16 & 255;
                                int green = pixel >> 8 & 255;
                                int blue = pixel & 255;
                                // All four channels are widened by 257 into one 64-bit store, the
                                // same bits for PArgb and Argb; the break after it leaves the
                                // switch like a return, and formats without a case write nothing.
                                long value = (long)(alpha * 257) << 48 | (long)(red * 257) << 32 | (long)(green * 257) << 16 | (long)(blue * 257);
                                *(long*)(scan + x * 8 + rowOffset) = value;
                            }
                        }
                        break;
                    }
            }
        }
        finally
        {
            // The lock is released on every path.
            bitmap.UnlockBits(bitmapData);
        }
    }

    /// <summary>
    /// Returns bitmap rotated by angle degrees about its centre, drawn over a background fill. With
    /// expand the canvas is sized to hold the whole rotated image; otherwise it keeps the source
    /// size and the corners that fall outside are cut off. An angle that normalizes below
    /// float.Epsilon returns the input instance itself, so the result and the source may be the
    /// same object.
    /// </summary>
    [MarkerAttribute3("Remove this attribute when this method in use.")]
    internal static Bitmap RotateBitmap(Bitmap bitmap, float angle, bool expand, Color background)
    {
        // Normalizing first makes -90 and 270 behave alike and sends any whole multiple of 360 to
        // 0, which takes the early return below.
        angle = NormalizeAngle(angle);
        if (angle < float.Epsilon)
        {
            return bitmap;
        }
        Bitmap rotated = null;
        try
        {
            if (expand)
            {
                // With expand, a 100 x 50 source at 30 degrees gets a 111 x 93 canvas from
                // GetRotatedSize.
                Size size = GetRotatedSize(bitmap.Width, bitmap.Height, angle);
                rotated = new Bitmap(size.Width, size.Height);
            }
            else
            {
                // Without expand the canvas matches the source, so rotated parts beyond it are
                // clipped and uncovered corners keep the background.
                rotated = new Bitmap(bitmap.Width, bitmap.Height);
            }
            using Graphics graphics = Graphics.FromImage(rotated);
            // Clearing first gives every canvas pixel the rotated image does not cover the
            // background colour.
            graphics.Clear(background);
            // These transforms are prepended, so a drawn point is first moved by minus half the
            // source size, then rotated, then moved to the canvas centre; the net effect turns the
            // source about its own centre and places that centre at the canvas centre.
            graphics.TranslateTransform((float)rotated.Width / 2f, (float)rotated.Height / 2f);
            graphics.RotateTransform(angle);
            graphics.TranslateTransform((float)(-bitmap.Width) / 2f, (float)(-bitmap.Height) / 2f);
            // The interpolation mode must be set before DrawImage to affect it; drawing at
            // default(Point), the origin, works because the transform already positions the image.
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            graphics.DrawImage(bitmap, default(Point));
            return rotated;
        }
        catch
        {
            // On failure the partly built result is disposed and the exception rethrown, so no new
            // bitmap outlives a failed call; the source is not disposed here.
            if (rotated != null)
            {
                ((Image)rotated).Dispose();
            }
            throw;
        }
    }

    /// <summary>
    /// Returns a blank bitmap of width by height; source and format are not read by this body, so
    /// the pixel format is whatever the two-argument constructor chooses.
    /// </summary>
    [MarkerAttribute3("Remove this attribute when this method in use.")]
    internal static Bitmap CreateBitmap(DataSource source, int width, int height, ImageFormat format)
    {
        return new Bitmap(width, height);
    }

    /// <summary>
    /// Loads an image from source and returns a copy of it: oziFv is called on source first, a
    /// bitmap is built from what oziFd returns, and that bitmap is disposed when the method exits,
    /// so its pixels are redrawn into a new bitmap of the same size that the caller owns.
    /// </summary>
    internal static Bitmap ToBitmap(DataSource source)
    {
        source.oziFv();
        using Bitmap bitmap = new Bitmap(source.oziFd());
        // The copy is created with the constructor's default format, so its pixel format can
        // differ from the loaded image's.
        Bitmap copy = new Bitmap(bitmap.Width, bitmap.Height);
        // Should copying fail, the catch disposes the copy and rethrows, while the using
        // declaration still disposes the loaded bitmap.
        try
        {
            // The two-argument constructor takes only a size, so the resolution is carried over
            // explicitly.
            copy.SetResolution(bitmap.HorizontalResolution, bitmap.VerticalResolution);
            using Graphics graphics = Graphics.FromImage(copy);
            Rectangle rectangle = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            // Source and destination rectangles are identical and given in pixels, so each pixel
            // maps to the same position without scaling, whatever the two resolutions.
            graphics.DrawImage(bitmap, rectangle, rectangle, GraphicsUnit.Pixel);
            return copy;
        }
        catch
        {
            ((Image)copy).Dispose();
            throw;
        }
    }

    /// <summary>
    /// Casts image to BitmapProvider and passes what its d() returns to the DataSource overload;
    /// the cast throws InvalidCastException when image is not a BitmapProvider.
    /// </summary>
    internal static Bitmap ToBitmap(RasterImage2 image)
    {
        return ToBitmap(((BitmapProvider)image).d());
    }

    /// <summary>
    /// Brings angle into the range from 0 up to but not including 360 by adding or subtracting 360
    /// one step at a time: -30 becomes 330, 725 becomes 5 and 360 becomes 0.
    /// </summary>
    [MarkerAttribute3("Remove this attribute when this method in use.")]
    private static float NormalizeAngle(float angle)
    {
        if (angle < 0f)
        {
            do
            {
                angle += 360f;
            }
            while (angle < 0f);
        }
        else if (angle >= 360f)
        {
            do
            {
                angle -= 360f;
            }
            while (angle >= 360f);
        }
        return angle;
    }

    /// <summary>
    /// Reduces an angle in [0, 360) to one in [0, 90] with the same absolute sine and cosine, which
    /// is all the bounding-box formula needs: angles above 180 become 360 - angle, then those above
    /// 90 become 180 - angle. So 300 becomes 60, 120 becomes 60, and 200 becomes 160 and then 20.
    /// </summary>
    [MarkerAttribute3("Remove this attribute when this method in use.")]
    private static float FoldAngle(float angle)
    {
        float folded;
        if (angle <= 180f)
        {
            folded = angle;
        }
        else
        {
            folded = 360f - angle;
        }
        // After the first step the value lies in [0, 180]; angles past 90 are mirrored about 90.
        if (folded > 90f)
        {
            folded = 180f - folded;
        }
        return folded;
    }

    /// <summary>
    /// Computes the bounding box of a width by height rectangle turned by angle degrees: width *
    /// cos + height * sin across and width * sin + height * cos down, using the folded angle so
    /// both terms stay non-negative. The int casts truncate, so 100 x 50 at 30 degrees gives 111.6
    /// and 93.3, returned as 111 x 93.
    /// </summary>
    [MarkerAttribute3("Remove this attribute when this method in use.")]
    private static Size GetRotatedSize(int width, int height, float angle)
    {
        // Multiplying by 3.141592653589793 / 180 converts the folded degrees to radians; the
        // result is kept in the float parameter.
        angle = (float)((double)FoldAngle(angle) * 3.141592653589793 / 180.0);
        int rotatedHeight = (int)Math.Abs((double)width * Math.Sin((double)angle) + (double)height * Math.Cos((double)angle));
        return new Size((int)Math.Abs((double)width * Math.Cos((double)angle) + (double)height * Math.Sin((double)angle)), rotatedHeight);
    }
}
