/*
 * Moves pixels between System.Drawing bitmaps and flat row-major arrays, and rotates, resizes and
 * loads bitmaps. The three pixel methods share one pattern. Each locks a rectangle with LockBits,
 * rebases the rectangle to the locked region, picks a branch by PixelFormat, walks rows by Stride
 * while packing or unpacking each pixel, and unlocks in a finally block. Writing to indexed
 * formats maps each colour to a palette index through a CachedColorPalette, while reading indexed
 * formats looks indices up in the bitmap's own palette. Resize chains them: it reads the whole
 * source into Color values, resamples with ImageResampler, and writes the result into a new bitmap
 * of the same pixel format. Rotate uses GDI+ transforms plus three angle helpers, and LoadBitmap
 * decodes a stream and copies it into a bitmap detached from that stream.
 */
using System;
using SelneNo;

#pragma warning disable CS1591

internal static partial class BitmapHelper
{
    #region Drawing

    /// <summary>
    /// Passes a rectangle that covers the whole bitmap, so result must hold Width × Height packed
    /// ARGB ints in row-major order, with row y starting at index y × Width.
    /// </summary>
    internal static void WritePixels(System.Drawing.Bitmap that, int[] result)
    {
        WritePixels(that, result, new SelneNo.Rectangle(0, 0, that.Width, that.Height));
    }

    /// <summary>
    /// Stores packed ARGB ints from data into the given rectangle of source, converting each value
    /// to the bitmap's native pixel format. Data is row-major for the rectangle alone: pixel (x, y)
    /// of the region comes from index y × Width + x. The palette is consulted only by the 1, 4 and
    /// 8 bpp indexed branches. A format with no branch below leaves the pixels untouched.
    /// </summary>
    internal static unsafe void WritePixels(System.Drawing.Bitmap source, int[] data, SelneNo.Rectangle rectangle, IColorPalette palette)
    {
        // This rectangle is in bitmap coordinates and is what LockBits receives; everything after
        // it works in the locked region's own coordinates.
        var sourceRect = new System.Drawing.Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        // LockBits returns Scan0 pointing at the region's top-left pixel, so the rectangle is
        // rebased to the origin. Left and Top are 0 from here on, while Right and Bottom equal the
        // region's width and height. Every offset below is relative to the locked buffer, not to
        // the whole bitmap.
        rectangle = new SelneNo.Rectangle(0, 0, sourceRect.Width, sourceRect.Height);
        // The lock must be readable as well as writable. The 24 bpp branch reads back the byte
        // after each pixel, and the 1 and 4 bpp branches read the words at a row's edges to merge
        // neighbouring pixels into them.
        var sourceMD = System.Drawing.Imaging.ImageLockMode.ReadWrite;
        if (source.PixelFormat == System.Drawing.Imaging.PixelFormat.Format24bppRgb
            || (source.PixelFormat == System.Drawing.Imaging.PixelFormat.Format1bppIndexed
                && (rectangle.Left % 32 != 0 || (rectangle.Right % 32 != 0 && rectangle.Right < source.Width)))
            || (source.PixelFormat == System.Drawing.Imaging.PixelFormat.Format4bppIndexed
                && (rectangle.Left % 8 != 0 || (rectangle.Right % 8 != 0 && rectangle.Right < source.Width))))
        {
            sourceMD = System.Drawing.Imaging.ImageLockMode.ReadWrite;
        }

        // Locking in the bitmap's own PixelFormat exposes the raw native layout that each branch
        // decodes, with no GDI+ conversion. Stride is the byte length of one row including
        // padding, which is why rows are found with y × Stride rather than width times pixel size.
        var sourceBits = source.LockBits(sourceRect, sourceMD, source.PixelFormat);

        // Each branch returns from inside the try, and the finally block still runs. The bitmap is
        // therefore unlocked on every return, and also when a palette lookup or an array index
        // throws.
        try
        {
            var sourcePtr = sourceBits.Scan0;
            {
                var scan0 = (byte*)sourcePtr.ToPointer();
                var format = source.PixelFormat;
                // 15-bit RGB uses two bytes per pixel: an unused top bit and 5 bits for each
                // channel. The short is stored in machine order, which on a little-endian CPU is
                // the byte order of the buffer.
                if (format == System.Drawing.Imaging.PixelFormat.Format16bppRgb555)
                {
                    for (int y = rectangle.Top; y < rectangle.Bottom; ++y)
                    {
                        // position is the first data index of this row inside the rectangle, and
                        // offset is the first byte of the same row in the locked buffer. The two
                        // advance independently because data has no padding while the buffer may.
                        int position = (y - rectangle.Top) * rectangle.Width;
                        int offset = y * sourceBits.Stride;
                        for (int x = rectangle.Left; x < rectangle.Right; ++x)
                        {
                            int argb = data[position++];
                            // The byte at bits 16–23 ends up in bits 10–14, bits 8–15 in bits 5–9,
                            // and the low byte in bits 0–4. The top byte of data is ignored
                            // because this format has no alpha.
                            int b = (argb >> 16) & 0xFF;
                            int g = (argb >> 8) & 0xFF;
                            int r = argb & 0xFF;
                            int rgb555 = 0x0000;
                            // Scales 0–255 down to 0–31 with rounding: multiplying by 31/255 and
                            // adding 0.5 before truncation maps 255 to 31, 128 to 15.56 + 0.5,
                            // which truncates to 16, and 0 to 0.
                            rgb555 |= ((int)(b * (1.0 / (0xFF / 31.0)) + 0.5)) << 10;
                            rgb555 |= ((int)(g * (1.0 / (0xFF / 31.0)) + 0.5)) << 5;
                            rgb555 |= (int)(r * (1.0 / (0xFF / 31.0)) + 0.5);
                            *((short*)(scan0 + x * 2 + offset)) = (short)rgb555;
                        }
                    }

                    return;
                }
                // 16-bit RGB with a 6-bit middle field: the top byte's channel goes to bits 11–15,
                // the middle byte's to bits 5–10, and the low byte's to bits 0–4.
                if (format == System.Drawing.Imaging.PixelFormat.Format16bppRgb565)
                {
                    for (int y = rectangle.Top; y < rectangle.Bottom; ++y)
                    {
                        int position = (y - rectangle.Top) * rectangle.Width;
                        int offset = y * sourceBits.Stride;
                        for (int x = rectangle.Left; x < rectangle.Right; ++x)
                        {
                            int argb = data[position++];
                            int b = (argb >> 16) & 0xFF;
                            int g = (argb >> 8) & 0xFF;
                            int r = argb & 0xFF;
                            int rgb565 = 0x0000;
                            rgb565 |= ((int)(b * (1.0 / (0xFF / 31.0)) + 0.5)) << 11;
                            // The middle channel is scaled to 0–63 instead of 0–31. For example,
                            // 128 becomes 128 × 63 / 255 = 31.62, plus 0.5, which truncates to 32.
                            rgb565 |= ((int)(g * (1.0 / (0xFF / 63.0)) + 0.5)) << 5;
                            rgb565 |= (int)(r * (1.0 / (0xFF / 31.0)) + 0.5);
                            *((short*)(scan0 + x * 2 + offset)) = (short)rgb565;
                        }
                    }

                    return;
                }
                // 24 bpp stores three bytes per pixel in blue, green, red order. Each pixel is
                // written as one 4-byte store whose fourth byte belongs to the next pixel or to
                // padding, so that byte is read first and put back unchanged.
                if (format == System.Drawing.Imaging.PixelFormat.Format24bppRgb)
                {
                    // When the stride is a multiple of 3 and the region reaches the bottom-right
                    // corner, the final pixel is written byte by byte below. In that case no
                    // 4-byte store starts at the region's last pixel.
                    bool strideAligned = sourceBits.Stride % 3 == 0;
                    int iMax = rectangle.Bottom;
                    bool handleLastPixel = false;
                    if (strideAligned)
                    {
                        // The special case applies only when the region includes the bitmap's
                        // bottom-right pixel. Then the final row is taken out of the main loop
                        // (iMax drops by one) and handled separately.
                        if ((sourceRect.Bottom == source.Height) && (sourceRect.Right == source.Width))
                        {
                            handleLastPixel = true;
                            iMax--;
                        }
                    }
                    for (int y = rectangle.Top; y < iMax; ++y)
                    {
                        int position = (y - rectangle.Top) * rectangle.Width;
                        int offset = y * sourceBits.Stride;
                        for (int x = rectangle.Left; x < rectangle.Right; ++x)
                        {
                            // position2 is the pixel's first byte, x × 3 plus the row offset. For
                            // example, x = 5 in a row starting at 0 writes bytes 15–17 and
                            // rewrites byte 18 with its old value.
                            int position2 = (x * 3) + offset;
                            int items = data[position++] & 0xFFFFFF;
                            // The low 24 bits carry the colour with blue as the lowest byte,
                            // matching B, G, R memory order on a little-endian CPU. The preserved
                            // byte goes into bits 24–31, so the store writes it back with its old
                            // value.
                            items |= *((byte*)(scan0 + position2 + 3)) << 24;
                            *((int*)(scan0 + position2)) = items;
                        }
                    }
                    // The last row gets the same 4-byte stores for all pixels except its final
                    // one. The final pixel's three bytes are then written one by one, so nothing
                    // past them is touched.
                    if (handleLastPixel)
                    {
                        // The data index for the final row is its row number inside the region
                        // times the region width, the same formula the main loop uses.
                        int position = (iMax - rectangle.Top) * rectangle.Width;
                        int lastRowOffset = iMax * sourceBits.Stride;
                        int lastX = rectangle.Right - 1;
                        for (int x = rectangle.Left; x < lastX; ++x)
                        {
                            int pixelOffset = (x * 3) + lastRowOffset;
                            int pixel = data[position++] & 0xFFFFFF;
                            pixel |= *((byte*)(scan0 + pixelOffset + 3)) << 24;
                            *((int*)(scan0 + pixelOffset)) = pixel;
                        }
                        // The final pixel's channels are split from the ARGB int by shifting, and
                        // casting to byte keeps the low 8 bits. They are stored in blue, green,
                        // red order to match the other pixels of this format.
                        int lastArgb = data[position];
                        byte red = (byte)(lastArgb >> 0x10);
                        byte green = (byte)(lastArgb >> 8);
                        byte blue = (byte)lastArgb;
                        int lastOffset = (lastX * 3) + lastRowOffset;
                        scan0[lastOffset++] = blue;
                        scan0[lastOffset++] = green;
                        scan0[lastOffset] = red;
                    }
                    return;
                }

                // The remaining formats are selected by a switch. A format with no case falls
                // through it and the method ends without writing anything, though the finally
                // block still unlocks.
                switch (format)
                {
                    // 1 bpp packs 8 pixels per byte, with the leftmost pixel in the byte's highest
                    // bit. The code works in 32-bit words. On a little-endian CPU, byte k of a
                    // word is bits 8k to 8k+7, so pixel p of a word sits at int bit 8 × (p / 8) +
                    // 7 − p % 8. Pixel 0 is bit 7, pixel 8 is bit 15, and pixel 31 is bit 24.
                    case System.Drawing.Imaging.PixelFormat.Format1bppIndexed:
                        {
                            int startMask = 0;
                            int endMask = 0;
                            int combinedMask = 0;
                            bool keepStart = false;
                            bool keepEnd = false;
                            // Edge masks keep the existing pixels in the first and last word of
                            // each row that lie outside the rectangle. They are built only when
                            // the lock allows reading, since using them means reading those words
                            // first.
                            if (sourceMD == System.Drawing.Imaging.ImageLockMode.ReadWrite)
                            {
                                int leftBits = rectangle.Left % 32;
                                int rightBits = rectangle.Right % 32;
                                if (leftBits != 0)
                                {
                                    // Sets the top leftBits bits of a big-endian view of the word,
                                    // that is, the pixels before the rectangle. For leftBits = 3,
                                    // (1 << 29) − 1 is 0x1FFFFFFF and its complement is
                                    // 0xE0000000.
                                    startMask = ~((1 << (32 - leftBits)) - 1);
                                    // Reverses the byte order so the mask matches the word as it
                                    // sits in memory when read as a little-endian int. For
                                    // example, 0xE0000000 becomes 0x000000E0, the top three bits
                                    // of the first byte, which are pixels 0–2.
                                    startMask = (startMask << 24) | ((startMask & 0xFF00) << 8) | ((startMask & 0xFF0000) >> 8) | ((startMask >> 24) & 0xFF);
                                }
                                if (rightBits != 0)
                                {
                                    // Sets the bits for the pixels from rightBits to the end of
                                    // the word. For a rectangle ending at Right = 37, rightBits is
                                    // 5 and (1 << 27) − 1 is 0x07FFFFFF. After the byte swap it
                                    // becomes 0xFFFFFF07, which keeps pixels 5–31 of the last
                                    // word.
                                    endMask = (1 << (32 - rightBits)) - 1;
                                    endMask = (endMask << 24) | ((endMask & 0xFF00) << 8) | ((endMask & 0xFF0000) >> 8) | ((endMask >> 24) & 0xFF);
                                }
                                // When the first and last pixel of the rectangle fall in the same
                                // word, both edges must be kept in that one word, so the two masks
                                // are joined. With Right = 20 and Left = 0, both (20 − 1) / 32 and
                                // 0 / 32 are 0.
                                if (((rectangle.Right - 1) / 32) == (rectangle.Left / 32))
                                {
                                    combinedMask = startMask | endMask;
                                }
                                keepStart = startMask != 0;
                                // Pixels after the rectangle are preserved only when the rectangle
                                // is narrower than the bitmap and the row ends partway through a
                                // word. Otherwise the tail word is overwritten with the new bits
                                // alone.
                                keepEnd = (source.Width - rectangle.Right) > 0 && endMask != 0;
                            }

                            // One lookup object serves the whole call, so every row's colours are
                            // matched against the palette through the same instance.
                            var colorCache = new CachedColorPalette(palette, 262144, false);
                            // These values give the start position of the first pixel.
                            // startByteShift is 8 times the byte the pixel lies in within its
                            // word, startBit is its int bit, and startOffset is the byte offset of
                            // its word. With Left = 0 these are 0, 7 and 0.
                            int startByteShift = (rectangle.Left % 32) / 8 * 8;
                            int startBit = startByteShift + 7 - (rectangle.Left % 8);
                            int startOffset = (rectangle.Left / 32) * 4;
                            // endOffset is the byte offset of the word holding the pixels after
                            // the last full word, and hasTail says such a partly filled word
                            // exists. For Right = 37, endOffset is 4 and hasTail is true, since
                            // pixels 32–36 fill only part of word 1.
                            int endOffset = (rectangle.Right / 32) * 4;
                            bool hasTail = (rectangle.Right % 32) != 0;
                            for (int y = rectangle.Top; y < rectangle.Bottom; ++y)
                            {
                                int position = (y - rectangle.Top) * rectangle.Width;
                                int offset = y * sourceBits.Stride;
                                int value = 0;
                                // When an edge must be kept, the row's first word is loaded and
                                // reduced to the bits outside the rectangle, so the new pixel bits
                                // can be ORed into it.
                                if ((combinedMask != 0) | keepStart)
                                {
                                    value = *((int*)(scan0 + startOffset + offset));
                                    value = (combinedMask != 0) ? (value & combinedMask) : (value & startMask);
                                }
                                int bit = startBit;
                                int byteShift = startByteShift;
                                for (int x = rectangle.Left; x < rectangle.Right; ++x)
                                {
                                    // The index of the nearest palette entry is what gets stored.
                                    // The mask below keeps only its lowest bit, so a larger index
                                    // cannot spill into a neighbouring pixel.
                                    int colorIndex = colorCache.GetNearestColorIndex(data[position++]);
                                    colorIndex &= 1;
                                    // Places the bit at the current position, then moves one pixel
                                    // to the right, which is one bit lower in the int.
                                    colorIndex <<= bit--;
                                    value |= colorIndex;
                                    // Dropping below byteShift means the current byte's eight
                                    // pixels are done, and the next byte starts at its bit
                                    // byteShift + 7 after byteShift grows by 8. After byte 3
                                    // (byteShift 24), the word is complete.
                                    if (bit < byteShift)
                                    {
                                        // A full word is stored at the word that holds pixel x,
                                        // which is (x / 32) × 4 bytes into the row; for x = 31
                                        // that is offset 0. The accumulator then restarts empty at
                                        // bit 7 for the next word.
                                        if (byteShift == 24)
                                        {
                                            *((int*)(scan0 + ((x / 32) * 4) + offset)) = value;
                                            value = 0;
                                            byteShift = 0;
                                            bit = 7;
                                        }
                                        else
                                        {
                                            byteShift += 8;
                                            bit = byteShift + 7;
                                        }
                                    }
                                }
                                // A row that ends partway through a word never reaches the
                                // full-word store, so its last partial word is written here. It is
                                // merged with the kept pixels after the rectangle when keepEnd is
                                // set. When Right is a multiple of 32, every word was already
                                // stored inside the loop.
                                if (hasTail)
                                {
                                    int tailOffset = endOffset + offset;
                                    if (keepEnd)
                                    {
                                        int kept = *((int*)(scan0 + tailOffset)) & endMask;
                                        value |= kept;
                                    }
                                    *((int*)(scan0 + tailOffset)) = value;
                                }
                            }
                            return;
                        }
                    // 4 bpp packs two pixels per byte, with the left pixel in the high nibble,
                    // giving eight pixels per 32-bit word. This branch follows the 1 bpp logic in
                    // 4-bit steps. The int shift of pixel p in a word is 8 × (p / 2) + 4 for even
                    // p and 8 × (p / 2) for odd p.
                    case System.Drawing.Imaging.PixelFormat.Format4bppIndexed:
                        {
                            int startMask = 0;
                            int endMask = 0;
                            int combinedMask = 0;
                            bool keepStart = false;
                            bool keepEnd = false;
                            if (sourceMD == System.Drawing.Imaging.ImageLockMode.ReadWrite)
                            {
                                int leftPixels = rectangle.Left % 8;
                                int rightPixels = rectangle.Right % 8;
                                if (leftPixels != 0)
                                {
                                    // For leftPixels = 3, 32 − 12 = 20, so (1 << 20) − 1 is
                                    // 0x000FFFFF and its complement is 0xFFF00000. After the byte
                                    // swap it is 0x0000F0FF, which keeps byte 0 (pixels 0 and 1)
                                    // and the high nibble of byte 1 (pixel 2).
                                    startMask = ~((1 << (32 - leftPixels * 4)) - 1);
                                    startMask = (startMask << 24) | ((startMask & 0xFF00) << 8) | ((startMask & 0xFF0000) >> 8) | ((startMask >> 24) & 0xFF);
                                }
                                if (rightPixels != 0)
                                {
                                    // For rightPixels = 5, (1 << 12) − 1 is 0x00000FFF, which
                                    // swaps to 0xFF0F0000. This keeps the low nibble of byte 2
                                    // (pixel 5) and all of byte 3 (pixels 6 and 7).
                                    endMask = (1 << (32 - rightPixels * 4)) - 1;
                                    endMask = (endMask << 24) | ((endMask & 0xFF00) << 8) | ((endMask & 0xFF0000) >> 8) | ((endMask >> 24) & 0xFF);
                                }
                                if (((rectangle.Right - 1) / 8) == (rectangle.Left / 8))
                                {
                                    combinedMask = startMask | endMask;
                                }
                                keepStart = startMask != 0;
                                keepEnd = (source.Width - rectangle.Right) > 0 && endMask != 0;
                            }

                            var colorCache = new CachedColorPalette(palette, 262144, false);
                            // For Left = 0, the first pixel lies in byte 0 at the high nibble, so
                            // startByteShift is 0 and startShift is 4. A left position of 3 would
                            // give byteShift 8 and shift 8, the low nibble of byte 1.
                            int startByteShift = (rectangle.Left % 8) / 2 * 8;
                            int startShift = startByteShift + ((1 - (rectangle.Left % 2)) * 4);
                            int startOffset = (rectangle.Left / 8) * 4;
                            int endOffset = (rectangle.Right / 8) * 4;
                            bool hasTail = (rectangle.Right % 8) != 0;
                            for (int y = rectangle.Top; y < rectangle.Bottom; ++y)
                            {
                                int position = (y - rectangle.Top) * rectangle.Width;
                                int offset = y * sourceBits.Stride;
                                int value = 0;
                                if ((combinedMask != 0) | keepStart)
                                {
                                    value = *((int*)(scan0 + startOffset + offset));
                                    value = (combinedMask != 0) ? (value & combinedMask) : (value & startMask);
                                }
                                int shift = startShift;
                                int byteShift = startByteShift;
                                for (int x = rectangle.Left; x < rectangle.Right; ++x)
                                {
                                    int nearestColorIndex = colorCache.GetNearestColorIndex(data[position++]);
                                    // Only the low 4 bits of the index are stored, so an index of
                                    // 16 or more cannot overwrite the next pixel's nibble.
                                    nearestColorIndex &= 15;
                                    nearestColorIndex = nearestColorIndex << shift;
                                    value |= nearestColorIndex;
                                    shift -= 4;
                                    // After the low nibble of a byte, the position moves to the
                                    // high nibble of the next byte (byteShift + 4). After byte 3,
                                    // the word is stored at (x / 8) × 4 and the accumulator
                                    // restarts at shift 4.
                                    if (shift < byteShift)
                                    {
                                        if (byteShift == 24)
                                        {
                                            *((int*)(scan0 + (((x / 8) * 4) + offset))) = value;
                                            value = 0;
                                            shift = 4;
                                            byteShift = 0;
                                        }
                                        else
                                        {
                                            byteShift += 8;
                                            shift = byteShift + 4;
                                        }
                                    }
                                }
                                // Tail handling matches the 1 bpp branch, with eight pixels per
                                // word. For example, Right = 13 leaves pixels 8–12 in the partial
                                // word at offset 4.
                                if (hasTail)
                                {
                                    int tailOffset = endOffset + offset;
                                    if (keepEnd)
                                    {
                                        int kept = *((int*)(scan0 + tailOffset)) & endMask;
                                        value |= kept;
                                    }
                                    *((int*)(scan0 + tailOffset)) = value;
                                }
                            }
                            return;
                        }
                    // 8 bpp stores one palette index per byte at x plus the row offset, so no
                    // masking or word handling is needed.
                    case System.Drawing.Imaging.PixelFormat.Format8bppIndexed:
                        {
                            var colorCache = new CachedColorPalette(palette, 262144, false);
                            for (int y = rectangle.Top; y < rectangle.Bottom; ++y)
                            {
                                int position = (y - rectangle.Top) * rectangle.Width;
                                int offset = y * sourceBits.Stride;
                                for (int x = rectangle.Left; x < rectangle.Right; ++x)
                                {
                                    // The nearest index is cast to byte, which keeps its low 8
                                    // bits.
                                    byte colorIndex = (byte)colorCache.GetNearestColorIndex(data[position++]);
                                    *(scan0 + x + offset) = colorIndex;
                                }
                            }
                            return;
                        }
                    // 32 bpp RGB keeps the ARGB int as is, top byte included, with one 4-byte
                    // store per pixel.
                    case System.Drawing.Imaging.PixelFormat.Format32bppRgb:
                        {
                            for (int y = rectangle.Top; y < rectangle.Bottom; ++y)
                            {
                                int position = (y - rectangle.Top) * rectangle.Width;
                                int offset = y * sourceBits.Stride;
                                for (int x = rectangle.Left; x < rectangle.Right; ++x)
                                {
                                    *((int*)(scan0 + (x * 4) + offset)) = data[position++];
                                }
                            }
                            return;
                        }
                    // Both 32-bit alpha formats receive the int unchanged. With PArgb, the colour
                    // channels are therefore stored exactly as given, without multiplying them by
                    // alpha.
                    case System.Drawing.Imaging.PixelFormat.Format32bppPArgb:
                    case System.Drawing.Imaging.PixelFormat.Format32bppArgb:
                        {
                            // Instead of being recomputed per row, rowStart advances by the region
                            // width through data and rowOffset by the stride through the buffer.
                            // This yields the same indices as the other branches.
                            int stride = sourceBits.Stride;
                            int rowStart = 0;
                            int rowOffset = rectangle.Top * stride;
                            for (int y = rectangle.Top; y < rectangle.Bottom; ++y)
                            {
                                int position = rowStart;
                                for (int x = rectangle.Left; x < rectangle.Right; ++x)
                                {
                                    *((int*)(scan0 + (x * 4) + rowOffset)) = data[position++];
                                }
                                rowStart += rectangle.Width;
                                rowOffset += stride;
                            }
                            return;
                        }
                    // 16-bit with a 1-bit alpha in bit 15 and 5 bits per colour channel, laid out
                    // like the 15-bit branch.
                    case System.Drawing.Imaging.PixelFormat.Format16bppArgb1555:
                        {
                            for (int y = rectangle.Top; y < rectangle.Bottom; ++y)
                            {
                                int position = (y - rectangle.Top) * rectangle.Width;
                                int offset = y * sourceBits.Stride;
                                for (int x = rectangle.Left; x < rectangle.Right; ++x)
                                {
                                    int argb = data[position++];
                                    // argb >> 24 is an arithmetic shift, so alpha values of 128
                                    // and above come out negative. Only the test against zero
                                    // matters: any alpha from 1 to 255 sets the alpha bit, and
                                    // only alpha 0 leaves it clear.
                                    int a = argb >> 24;
                                    int b = (argb >> 16) & 0xFF;
                                    int g = (argb >> 8) & 0xFF;
                                    int r = argb & 0xFF;
                                    int argb1555 = a == 0 ? 0 : 0x8000;
                                    argb1555 |= ((int)(b * (1.0 / (0xFF / 31.0)) + 0.5)) << 10;
                                    argb1555 |= ((int)(g * (1.0 / (0xFF / 31.0)) + 0.5)) << 5;
                                    argb1555 |= (int)(r * (1.0 / (0xFF / 31.0)) + 0.5);
                                    *((short*)(scan0 + x * 2 + offset)) = (short)argb1555;
                                }
                            }
                            return;
                        }
                    // 16-bit grayscale turns each pixel into one unsigned 16-bit luminance value.
                    case System.Drawing.Imaging.PixelFormat.Format16bppGrayScale:
                        {
                            for (int y = rectangle.Top; y < rectangle.Bottom; ++y)
                            {
                                int position = (y - rectangle.Top) * rectangle.Width;
                                int offset = y * sourceBits.Stride;
                                for (int x = rectangle.Left; x < rectangle.Right; ++x)
                                {
                                    int argb = data[position++];
                                    int r = (argb >> 16) & 0xFF;
                                    int g = (argb >> 8) & 0xFF;
                                    int b = argb & 0xFF;
                                    // Weights the channels by 0.299, 0.587 and 0.114, which add up
                                    // to 1, then multiplies by 257 to map 0–255 onto 0–65535.
                                    // White gives 255 × 257 = 65535. For r = 200 with g and b at
                                    // 0, the result is 59.8 × 257 + 0.5, which truncates to 15369.
                                    short gray = (short)(ushort)(((r * 0.299) + (g * 0.587) + (b * 0.114)) * 257.0 + 0.5);
                                    *((short*)(scan0 + x * 2 + offset)) = gray;
                                }
                            }
                            return;
                        }
                    // 48 bpp uses three 16-bit channels per pixel, six bytes in all, with blue at
                    // byte 0, green at byte 2 and red at byte 4.
                    case System.Drawing.Imaging.PixelFormat.Format48bppRgb:
                        {
                            for (int y = rectangle.Top; y < rectangle.Bottom; ++y)
                            {
                                int position = (y - rectangle.Top) * rectangle.Width;
                                int offset = y * sourceBits.Stride;
                                for (int x = rectangle.Left; x < rectangle.Right; ++x)
                                {
                                    int argb = data[position++];
                                    // Each 8-bit channel is widened by × 257, which copies the
                                    // byte into both halves. For example, 0xAB becomes 0xABAB, and
                                    // 255 becomes 65535, stored through short as 0xFFFF.
                                    int index = (x * 6) + offset;
                                    int red = (argb >> 0x10) & 0xFF;
                                    int green = (argb >> 8) & 0xFF;
                                    int blue = argb & 0xFF;
                                    *((short*)(scan0 + index)) = (short)(blue * 257);
                                    *((short*)(scan0 + index + 2)) = (short)(green * 257);
                                    *((short*)(scan0 + index + 4)) = (short)(red * 257);
                                }
                            }
                            return;
                        }
                    // 64 bpp holds four 16-bit channels per pixel in blue, green, red, alpha order
                    // from the lowest address, and each pixel is written as one long.
                    case System.Drawing.Imaging.PixelFormat.Format64bppPArgb:
                    case System.Drawing.Imaging.PixelFormat.Format64bppArgb:
                        {
                            for (int y = rectangle.Top; y < rectangle.Bottom; ++y)
                            {
                                int position = (y - rectangle.Top) * rectangle.Width;
                                int offset = y * sourceBits.Stride;
                                for (int x = rectangle.Left; x < rectangle.Right; ++x)
                                {
                                    int argb = data[position++];
                                    int alpha = (argb >> 24) & 0xFF;
                                    int red = (argb >> 16) & 0xFF;
                                    int green = (argb >> 8) & 0xFF;
                                    int blue = argb & 0xFF;
                                    // Each channel is widened × 257 and moved to its 16-bit lane.
                                    // For example, alpha 255 and red 128 give 0xFFFF in bits 48–63
                                    // and 0x8080 in bits 32–47. No premultiplication is applied
                                    // for PArgb.
                                    long value = ((alpha * 257L) << 48) | ((red * 257L) << 32) | ((green * 257L) << 16) | (blue * 257L);
                                    *((long*)(scan0 + (x * 8) + offset)) = value;
                                }
                            }
                            return;
                        }
                }
            }
        }
        finally
        {
            // Unlocking commits the buffer to the bitmap and ends the lock, which must happen
            // before the bitmap is locked again or drawn.
            source.UnlockBits(sourceBits);
        }
    }

    /// <summary>
    /// Reads the given rectangle of source into data as Color values, row-major for the rectangle,
    /// with pixel (x, y) at index y × Width + x. Non-indexed formats are decoded to 8 bits per
    /// channel, and indexed formats return the bitmap's own palette entries. A format without a
    /// branch leaves data unchanged.
    /// </summary>
    [TagAttribute("Remove this attribute when this method in use.")]
    internal static unsafe void ReadPixels(System.Drawing.Bitmap source, System.Drawing.Color[] data, SelneNo.Rectangle rectangle)
    {
        var sourceRect = new System.Drawing.Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        rectangle = new SelneNo.Rectangle(0, 0, sourceRect.Width, sourceRect.Height);

        // A read-only lock is enough because nothing in this method writes into the buffer.
        var sourceBits = source.LockBits(sourceRect, System.Drawing.Imaging.ImageLockMode.ReadOnly, source.PixelFormat);

        System.Drawing.Color[] colorArray = null;
        // Palette entries are fetched once, before the loops. Only the indexed branches use them;
        // for other formats colorArray stays null.
        if ((source.PixelFormat & System.Drawing.Imaging.PixelFormat.Indexed) == System.Drawing.Imaging.PixelFormat.Indexed)
        {
            colorArray = source.Palette.Entries;
        }

        try
        {
            var sourcePtr = sourceBits.Scan0;
            {
                var scan0 = (byte*)sourcePtr.ToPointer();
                var format = source.PixelFormat;
                // Decodes 15-bit RGB back to 8 bits per channel and sets alpha to 255.
                if (format == System.Drawing.Imaging.PixelFormat.Format16bppRgb555)
                {
                    for (int y = rectangle.Top; y < rectangle.Bottom; ++y)
                    {
                        int position = (y - rectangle.Top) * rectangle.Width;
                        int offset = y * sourceBits.Stride;
                        for (int x = rectangle.Left; x < rectangle.Right; ++x)
                        {
                            short pixel = *((short*)(scan0 + (x * 2) + offset));
                            // 8.2258… is 255 / 31, so a 5-bit value of 31 gives 255.5, which
                            // truncates to 255, and 16 gives 131.6 + 0.5, which truncates to 132.
                            // Bits 10–14 go to bits 16–23 of the result, mirroring the writer.
                            int b = (int)(((pixel >> 10) & 0x1F) * 8.225806451612902 + 0.5);
                            int g = (int)(((pixel >> 5) & 0x1F) * 8.225806451612902 + 0.5);
                            int r = (int)((pixel & 0x1F) * 8.225806451612902 + 0.5);
                            int argb = (unchecked((int)0xff000000) | (b << 0x10) | (g << 8) | r);
                            data[position++] = System.Drawing.Color.FromArgb(argb);
                        }
                    }

                    return;
                }
                if (format == System.Drawing.Imaging.PixelFormat.Format16bppRgb565)
                {
                    for (int y = rectangle.Top; y < rectangle.Bottom; ++y)
                    {
                        int position = (y - rectangle.Top) * rectangle.Width;
                        int offset = y * sourceBits.Stride;
                        for (int x = rectangle.Left; x < rectangle.Right; ++x)
                        {
                            short pixel = *((short*)(scan0 + (x * 2) + offset));
                            int b = (int)(((pixel >> 11) & 0x1F) * 8.225806451612902 + 0.5);
                            // The 6-bit middle field is scaled by 255 / 63 ≈ 4.0476. For example,
                            // 63 maps to 255, and 32 gives 129.5 + 0.5, which truncates to 130.
                            int g = (int)(((pixel >> 5) & 0x3F) * 4.047619047619048 + 0.5);
                            int r = (int)((pixel & 0x1F) * 8.225806451612902 + 0.5);
                            int argb = (unchecked((int)0xff000000) | (b << 0x10) | (g << 8) | r);
                            data[position++] = System.Drawing.Color.FromArgb(argb);
                        }
                    }

                    return;
                }
                // Reading 24 bpp uses 4-byte loads, so the final pixel of a bottom-right region
                // gets the same byte-wise treatment as in the writer, with no 4-byte load starting
                // at the region's last pixel.
                if (format == System.Drawing.Imaging.PixelFormat.Format24bppRgb)
                {
                    bool strideAligned = sourceBits.Stride % 3 == 0;
                    int imax = rectangle.Bottom;
                    bool handleLastPixel = false;
                    if (strideAligned)
                    {
                        if ((sourceRect.Bottom == source.Height) && (sourceRect.Right == source.Width))
                        {
                            handleLastPixel = true;
                            imax--;
                        }
                    }

                    for (int y = rectangle.Top; y < imax; ++y)
                    {
                        int position = (y - rectangle.Top) * rectangle.Width;
                        int offset = y * sourceBits.Stride;
                        for (int x = rectangle.Left; x < rectangle.Right; ++x)
                        {
                            // The load also picks up the next pixel's first byte in bits 24–31.
                            // ORing in 0xFF000000 replaces that byte with full alpha, leaving
                            // blue, green and red from the pixel's own three bytes.
                            int argb = (*((int*)(scan0 + (x * 3) + offset))) | unchecked((int)0xff000000);
                            data[position++] = System.Drawing.Color.FromArgb(argb);
                        }
                    }
                    // Every pixel of the last row except the final one uses the 4-byte load, and
                    // the final one is assembled from its three bytes.
                    if (handleLastPixel)
                    {
                        int position = ((imax - rectangle.Top) * rectangle.Width);
                        int lastRowOffset = imax * sourceBits.Stride;
                        int lastX = rectangle.Right - 1;
                        for (int x = rectangle.Left; x < lastX; ++x)
                        {
                            int pixel = (*((int*)(scan0 + (x * 3) + lastRowOffset))) | unchecked((int)0xff000000);
                            data[position++] = System.Drawing.Color.FromArgb(pixel);
                        }
                        // lastX becomes the byte offset of the final pixel, and red, green and
                        // blue are the bytes at +2, +1 and +0 from it. (scan0 +
                        // lastX)[lastRowOffset] addresses the same byte as scan0 + lastX +
                        // lastRowOffset.
                        lastX *= 3;
                        int red = (scan0 + lastX + lastRowOffset)[2];
                        int green = (scan0 + lastX + lastRowOffset)[1];
                        int blue = (scan0 + lastX)[lastRowOffset];
                        int argb = ((unchecked((int)0xff000000) | (red << 0x10) | (green << 8)) | blue);
                        data[position] = System.Drawing.Color.FromArgb(argb);
                    }
                    return;
                }

                switch (format)
                {
                    // Unpacks 1 bpp rows byte by byte. index is the byte within the row, and bit
                    // is the position within that byte, where 7 is the leftmost pixel. value holds
                    // the current 32-bit word, and byteShift places the byte inside it.
                    case System.Drawing.Imaging.PixelFormat.Format1bppIndexed:
                        {
                            // Start and stop are given as byte and bit pairs. Left = 0 starts at
                            // byte 0, bit 7; Right = 10 stops at byte 1, bit 5, which is the
                            // position just after pixel 9.
                            int startOffset = (rectangle.Left / 32) * 4;
                            int startIndex = rectangle.Left / 8;
                            int startBit = 7 - (rectangle.Left % 8);
                            int endIndex = rectangle.Right / 8;
                            int endBit = 7 - (rectangle.Right % 8);
                            for (int y = rectangle.Top; y < rectangle.Bottom; ++y)
                            {
                                int offset = y * sourceBits.Stride;
                                // The row's first word is loaded before the loop, and later words
                                // are loaded only when the walk crosses into them.
                                int value = *((int*)(scan0 + startOffset + offset));
                                int index = startIndex;
                                int bit = startBit;
                                int byteShift = (index % 4) * 8;
                                int position = (y - rectangle.Top) * rectangle.Width;
                                // The loop runs until it reaches the stop pair, so it reads
                                // exactly Right − Left pixels. With Right = 10, pixels 0–7 use
                                // byte 0, pixel 8 is byte 1 bit 7, pixel 9 is bit 6, and bit 5
                                // ends the row.
                                while ((index != endIndex) || (bit != endBit))
                                {
                                    // byteShift + bit is the pixel's int bit in the little-endian
                                    // word. Shifting it down to bit 0 and masking with 1 gives the
                                    // palette index, 0 or 1.
                                    int colorIndex = value >> (byteShift + bit);
                                    colorIndex &= 1;
                                    data[position++] = colorArray[colorIndex];
                                    bit--;
                                    if (bit < 0)
                                    {
                                        bit = 7;
                                        index++;
                                        byteShift = (index % 4) * 8;
                                        // Reaching byte index 4, 8 and so on means a new word
                                        // starts, and it is read from index bytes into the row.
                                        // The read is skipped once the walk has reached its stop,
                                        // so a row ending exactly on a word boundary loads no word
                                        // beyond it.
                                        if (byteShift == 0)
                                        {
                                            if ((bit != endBit) || (index != endIndex))
                                            {
                                                value = *((int*)(scan0 + index + offset));
                                            }
                                        }
                                    }
                                }
                            }
                            return;
                        }
                    // Unpacks 4 bpp rows the same way using nibbles. Shift 4 selects the high
                    // nibble (even pixel) and 0 the low nibble (odd pixel), while index counts
                    // bytes at two pixels per byte.
                    case System.Drawing.Imaging.PixelFormat.Format4bppIndexed:
                        {
                            int startOffset = (rectangle.Left / 8) * 4;
                            int startIndex = rectangle.Left / 2;
                            // Right = 5 gives endIndex 2 and endShift 0. Pixel 4 is the high
                            // nibble of byte 2, and the position after it, the low nibble of byte
                            // 2, ends the loop after 5 pixels.
                            int startShift = 4 - ((rectangle.Left % 2) * 4);
                            int endIndex = rectangle.Right / 2;
                            int endShift = 4 - ((rectangle.Right % 2) * 4);
                            for (int y = rectangle.Top; y < rectangle.Bottom; ++y)
                            {
                                int offset = y * sourceBits.Stride;
                                int value = *((int*)(scan0 + startOffset + offset));
                                int index = startIndex;
                                int shift = startShift;
                                int byteShift = (index % 4) * 8;
                                int position = (y - rectangle.Top) * rectangle.Width;
                                while ((index != endIndex) || (shift != endShift))
                                {
                                    // Masking with 15 keeps the nibble, which indexes the palette
                                    // entries. The palette must therefore have an entry for every
                                    // index that occurs, or the array access throws.
                                    int colorIndex = value >> (byteShift + shift);
                                    colorIndex &= 15;
                                    data[position++] = colorArray[colorIndex];
                                    shift -= 4;
                                    if (shift < 0)
                                    {
                                        shift = 4;
                                        index++;
                                        byteShift = (index % 4) * 8;
                                        if (byteShift == 0)
                                        {
                                            if ((shift != endShift) || (index != endIndex))
                                            {
                                                value = *((int*)(scan0 + index + offset));
                                            }
                                        }
                                    }
                                }
                            }
                            return;
                        }
                    // In 8 bpp, each byte is a direct index into the palette entries.
                    case System.Drawing.Imaging.PixelFormat.Format8bppIndexed:
                        {
                            for (int y = rectangle.Top; y < rectangle.Bottom; ++y)
                            {
                                int position = (y - rectangle.Top) * rectangle.Width;
                                int offset = y * sourceBits.Stride;
                                for (int x = rectangle.Left; x < rectangle.Right; ++x)
                                {
                                    byte colorIndex = *(scan0 + x + offset);
                                    data[position++] = colorArray[colorIndex];
                                }
                            }
                            return;
                        }
                    // Decodes the 1-bit alpha: alpha is 255 when bit 15 is set and 0 when it is
                    // clear. The colour channels are expanded as in the 15-bit branch either way.
                    case System.Drawing.Imaging.PixelFormat.Format16bppArgb1555:
                        {
                            for (int y = rectangle.Top; y < rectangle.Bottom; ++y)
                            {
                                int position = (y - rectangle.Top) * rectangle.Width;
                                int offset = y * sourceBits.Stride;
                                for (int x = rectangle.Left; x < rectangle.Right; ++x)
                                {
                                    short pixel = *((short*)(scan0 + (x * 2) + offset));
                                    int argb = unchecked((int)0xff000000);
                                    // pixel is a signed short, but & 0x8000 after promotion to int
                                    // still tests bit 15 alone, since sign extension only sets the
                                    // bits above it.
                                    if ((pixel & 0x8000) == 0)
                                    {
                                        argb = 0;
                                    }
                                    int b = (int)(((pixel >> 10) & 0x1F) * 8.225806451612902 + 0.5);
                                    int g = (int)(((pixel >> 5) & 0x1F) * 8.225806451612902 + 0.5);
                                    int r = (int)((pixel & 0x1F) * 8.225806451612902 + 0.5);
                                    argb |= (b << 0x10) | (g << 8) | r;
                                    data[position++] = System.Drawing.Color.FromArgb(argb);
                                }
                            }
                            return;
                        }
                    // 16-bit grayscale is brought down to 8 bits and copied into red, green and
                    // blue with full alpha.
                    case System.Drawing.Imaging.PixelFormat.Format16bppGrayScale:
                        {
                            for (int y = rectangle.Top; y < rectangle.Bottom; ++y)
                            {
                                int position = (y - rectangle.Top) * rectangle.Width;
                                int offset = y * sourceBits.Stride;
                                for (int x = rectangle.Left; x < rectangle.Right; ++x)
                                {
                                    // Dividing by 257 undoes the writer's scaling. For example,
                                    // 65535 maps to 255, and 15369 gives 59.8 + 0.5, which
                                    // truncates to 60.
                                    int gray = (int)(*((ushort*)(scan0 + (x * 2) + offset)) / 257.0 + 0.5);
                                    int argb = unchecked((int)0xff000000) | (gray << 0x10) | (gray << 8) | gray;
                                    data[position++] = System.Drawing.Color.FromArgb(argb);
                                }
                            }
                            return;
                        }
                    // The top byte of 32 bpp RGB is not treated as alpha, so it is replaced with
                    // 255.
                    case System.Drawing.Imaging.PixelFormat.Format32bppRgb:
                        {
                            for (int y = rectangle.Top; y < rectangle.Bottom; ++y)
                            {
                                int position = (y - rectangle.Top) * rectangle.Width;
                                int offset = y * sourceBits.Stride;
                                for (int x = rectangle.Left; x < rectangle.Right; ++x)
                                {
                                    int argb = *((int*)(scan0 + (x * 4) + offset));
                                    argb |= unchecked((int)0xff000000);
                                    data[position++] = System.Drawing.Color.FromArgb(argb);
                                }
                            }
                            return;
                        }
                    // The stored int goes to Color unchanged, so PArgb pixels come back with their
                    // channels exactly as stored, still premultiplied.
                    case System.Drawing.Imaging.PixelFormat.Format32bppPArgb:
                    case System.Drawing.Imaging.PixelFormat.Format32bppArgb:
                        {
                            for (int y = rectangle.Top; y < rectangle.Bottom; ++y)
                            {
                                int position = (y - rectangle.Top) * rectangle.Width;
                                int offset = y * sourceBits.Stride;
                                for (int x = rectangle.Left; x < rectangle.Right; ++x)
                                {
                                    int argb = *((int*)(scan0 + (x * 4) + offset));
                                    data[position++] = System.Drawing.Color.FromArgb(argb);
                                }
                            }
                            return;
                        }
                    // Each 16-bit channel is divided by 257 and rounded, with red at byte 4, green
                    // at byte 2 and blue at byte 0 of the six-byte pixel. For example, 0xABAB
                    // gives exactly 0xAB.
                    case System.Drawing.Imaging.PixelFormat.Format48bppRgb:
                        {
                            for (int y = rectangle.Top; y < rectangle.Bottom; ++y)
                            {
                                int position = (y - rectangle.Top) * rectangle.Width;
                                int offset = y * sourceBits.Stride;
                                for (int x = rectangle.Left; x < rectangle.Right; ++x)
                                {
                                    int red = (int)(*((ushort*)(scan0 + (x * 6) + offset + 4)) / 257.0 + 0.5);
                                    int green = (int)(*((ushort*)(scan0 + (x * 6) + offset + 2)) / 257.0 + 0.5);
                                    int blue = (int)(*((ushort*)(scan0 + (x * 6) + offset)) / 257.0 + 0.5);
                                    int argb = unchecked((int)0xff000000) | (red << 0x10) | (green << 8) | blue;
                                    data[position++] = System.Drawing.Color.FromArgb(argb);
                                }
                            }
                            return;
                        }
                    // In 64 bpp, alpha is the 16-bit word at byte 6. All four channels are reduced
                    // to 8 bits by dividing by 257 with rounding.
                    case System.Drawing.Imaging.PixelFormat.Format64bppPArgb:
                    case System.Drawing.Imaging.PixelFormat.Format64bppArgb:
                        {
                            for (int y = rectangle.Top; y < rectangle.Bottom; ++y)
                            {
                                int position = (y - rectangle.Top) * rectangle.Width;
                                int offset = y * sourceBits.Stride;
                                for (int x = rectangle.Left; x < rectangle.Right; ++x)
                                {
                                    int alpha = (int)(*((ushort*)(scan0 + (x * 8) + offset + 6)) / 257.0 + 0.5);
                                    int red = (int)(*((ushort*)(scan0 + (x * 8) + offset + 4)) / 257.0 + 0.5);
                                    int green = (int)(*((ushort*)(scan0 + (x * 8) + offset + 2)) / 257.0 + 0.5);
                                    int blue = (int)(*((ushort*)(scan0 + (x * 8) + offset)) / 257.0 + 0.5);
                                    int argb = ((((alpha << 0x18) | (red << 0x10)) | (green << 8)) | blue);
                                    data[position++] = System.Drawing.Color.FromArgb(argb);
                                }
                            }
                            return;
                        }
                }
            }
        }
        finally
        {
            // As in the writer, the finally block releases the lock on every return and on
            // exceptions.
            source.UnlockBits(sourceBits);
        }
    }

    /// <summary>
    /// Stores rgbValues into the given rectangle of source, turning each Color into a packed ARGB
    /// int with ToArgb and then using the same per-format packing as the int[] writer. Resize uses
    /// it to fill the resized bitmap.
    /// </summary>
    [TagAttribute("Remove this attribute when this method in use.")]
    internal static unsafe void ReadPixels(System.Drawing.Bitmap source, System.Drawing.Color[] rgbValues, SelneNo.Rectangle rectangle, IColorPalette palette)
    {
        var sourceRect = new System.Drawing.Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        rectangle = new SelneNo.Rectangle(0, 0, sourceRect.Width, sourceRect.Height);
        // The buffer is locked write-only unless a branch must read existing bytes. Only the
        // read-write case makes the 1 and 4 bpp branches build edge masks.
        var sourceMD = System.Drawing.Imaging.ImageLockMode.WriteOnly;
        // Reading is needed for 24 bpp, because of the fourth byte of each store, and for 1 or 4
        // bpp rows that end partway through a word before the bitmap's right edge. For example, at
        // 1 bpp a region 40 pixels wide in a bitmap 100 wide has Right % 32 = 8 and 40 < 100. It
        // is therefore locked read-write, and the pixels after the region in word 1 are kept.
        if (source.PixelFormat == System.Drawing.Imaging.PixelFormat.Format24bppRgb
            || (source.PixelFormat == System.Drawing.Imaging.PixelFormat.Format1bppIndexed
                && (rectangle.Left % 32 != 0 || (rectangle.Right % 32 != 0 && rectangle.Right < source.Width)))
            || (source.PixelFormat == System.Drawing.Imaging.PixelFormat.Format4bppIndexed
                && (rectangle.Left % 8 != 0 || (rectangle.Right % 8 != 0 && rectangle.Right < source.Width))))
        {
            sourceMD = System.Drawing.Imaging.ImageLockMode.ReadWrite;
        }

        var sourceBits = source.LockBits(sourceRect, sourceMD, source.PixelFormat);
        try
        {
            var sourcePtr = sourceBits.Scan0;
            {
                var scan0 = (byte*)sourcePtr.ToPointer();
                var format = source.PixelFormat;
                if (format == System.Drawing.Imaging.PixelFormat.Format16bppRgb555)
                {
                    for (int y = rectangle.Top; y < rectangle.Bottom; ++y)
                    {
                        int position = (y - rectangle.Top) * rectangle.Width;
                        int offset = y * sourceBits.Stride;
                        for (int x = rectangle.Left; x < rectangle.Right; ++x)
                        {
                            // ToArgb gives the colour as a packed 0xAARRGGBB int, after which the
                            // conversion matches the int[] writer: 255 maps to 31 and 128 to 16 in
                            // each 5-bit field.
                            int argb = rgbValues[position++].ToArgb();
                            int b = (argb >> 16) & 0xFF;
                            int g = (argb >> 8) & 0xFF;
                            int r = argb & 0xFF;
                            int rgb555 = 0x0000;
                            rgb555 |= ((int)(b * (1.0 / (0xFF / 31.0)) + 0.5)) << 10;
                            rgb555 |= ((int)(g * (1.0 / (0xFF / 31.0)) + 0.5)) << 5;
                            rgb555 |= (int)(r * (1.0 / (0xFF / 31.0)) + 0.5);
                            *((short*)(scan0 + x * 2 + offset)) = (short)rgb555;
                        }
                    }

                    return;
                }
                if (format == System.Drawing.Imaging.PixelFormat.Format16bppRgb565)
                {
                    for (int y = rectangle.Top; y < rectangle.Bottom; ++y)
                    {
                        int position = (y - rectangle.Top) * rectangle.Width;
                        int offset = y * sourceBits.Stride;
                        for (int x = rectangle.Left; x < rectangle.Right; ++x)
                        {
                            int argb = rgbValues[position++].ToArgb();
                            int b = (argb >> 16) & 0xFF;
                            int g = (argb >> 8) & 0xFF;
                            int r = argb & 0xFF;
                            int rgb565 = 0x0000;
                            rgb565 |= ((int)(b * (1.0 / (0xFF / 31.0)) + 0.5)) << 11;
                            rgb565 |= ((int)(g * (1.0 / (0xFF / 63.0)) + 0.5)) << 5;
                            rgb565 |= (int)(r * (1.0 / (0xFF / 31.0)) + 0.5);
                            *((short*)(scan0 + x * 2 + offset)) = (short)rgb565;
                        }
                    }

                    return;
                }
                // This branch reads the byte after each pixel, which is why 24 bpp always forces a
                // read-write lock above.
                if (format == System.Drawing.Imaging.PixelFormat.Format24bppRgb)
                {
                    bool strideAligned = sourceBits.Stride % 3 == 0;
                    int imax = rectangle.Bottom;
                    bool handleLastPixel = false;
                    if (strideAligned)
                    {
                        if ((sourceRect.Bottom == source.Height) && (sourceRect.Right == source.Width))
                        {
                            handleLastPixel = true;
                            imax--;
                        }
                    }

                    for (int y = rectangle.Top; y < imax; ++y)
                    {
                        int position = (y - rectangle.Top) * rectangle.Width;
                        int offset = y * sourceBits.Stride;
                        for (int x = rectangle.Left; x < rectangle.Right; ++x)
                        {
                            int position2 = (x * 3) + offset;
                            int items = rgbValues[position++].ToArgb() & 0xFFFFFF;
                            // The preserved byte is put back into bits 24–31, so the 4-byte store
                            // leaves the next pixel's first byte as it was.
                            items |= (*((byte*)(scan0 + position2 + 3))) << 24;
                            *((int*)(scan0 + position2)) = items;
                        }
                    }
                    if (handleLastPixel)
                    {
                        int position = ((imax - rectangle.Top) * rectangle.Width);
                        int lastRowOffset = imax * sourceBits.Stride;
                        int lastX = rectangle.Right - 1;
                        for (int x = rectangle.Left; x < lastX; ++x)
                        {
                            int pixelOffset = ((x * 3) + lastRowOffset);
                            int pixel = rgbValues[position++].ToArgb() & 0xFFFFFF;
                            pixel |= (*((byte*)(scan0 + pixelOffset + 3))) << 24;
                            *((int*)(scan0 + pixelOffset)) = pixel;
                        }
                        // The bottom-right pixel's colour is split into single bytes and written
                        // in blue, green, red order, touching only its own three bytes.
                        int lastArgb = rgbValues[position].ToArgb();
                        byte red = (byte)(lastArgb >> 0x10);
                        byte green = (byte)(lastArgb >> 8);
                        byte blue = (byte)lastArgb;
                        int lastOffset = (lastX * 3) + lastRowOffset;
                        scan0[lastOffset++] = blue;
                        scan0[lastOffset++] = green;
                        scan0[lastOffset] = red;
                    }
                    return;
                }

                switch (format)
                {
                    // With a write-only lock, the masks stay 0 and keepStart and keepEnd stay
                    // false. The first and last words of each row are then built from the new
                    // pixels alone, with the tail word's remaining bits written as zero.
                    case System.Drawing.Imaging.PixelFormat.Format1bppIndexed:
                        {
                            int startMask = 0;
                            int endMask = 0;
                            int combinedMask = 0;
                            bool keepStart = false;
                            bool keepEnd = false;
                            if (sourceMD == System.Drawing.Imaging.ImageLockMode.ReadWrite)
                            {
                                int leftBits = rectangle.Left % 32;
                                int rightBits = rectangle.Right % 32;
                                if (leftBits != 0)
                                {
                                    startMask = ~((1 << (32 - leftBits)) - 1);
                                    startMask = (startMask << 24) | ((startMask & 0xFF00) << 8) | ((startMask & 0xFF0000) >> 8) | ((startMask >> 24) & 0xFF);
                                }
                                if (rightBits != 0)
                                {
                                    endMask = (1 << (32 - rightBits)) - 1;
                                    endMask = (endMask << 24) | ((endMask & 0xFF00) << 8) | ((endMask & 0xFF0000) >> 8) | ((endMask >> 24) & 0xFF);
                                }
                                if (((rectangle.Right - 1) / 32) == (rectangle.Left / 32))
                                {
                                    combinedMask = startMask | endMask;
                                }
                                keepStart = startMask != 0;
                                keepEnd = (source.Width - rectangle.Right) > 0 && endMask != 0;
                            }

                            // Colours are matched against the palette passed in; the bitmap's own
                            // palette is not read here.
                            var colorCache = new CachedColorPalette(palette, 262144, false);
                            int startByteShift = (rectangle.Left % 32) / 8 * 8;
                            int startBit = startByteShift + 7 - (rectangle.Left % 8);
                            int startOffset = (rectangle.Left / 32) * 4;
                            int endOffset = (rectangle.Right / 32) * 4;
                            bool hasTail = (rectangle.Right % 32) != 0;
                            for (int y = rectangle.Top; y < rectangle.Bottom; ++y)
                            {
                                int position = (y - rectangle.Top) * rectangle.Width;
                                int offset = y * sourceBits.Stride;
                                int value = 0;
                                if ((combinedMask != 0) | keepStart)
                                {
                                    value = *((int*)(scan0 + startOffset + offset));
                                    value = (combinedMask != 0) ? (value & combinedMask) : (value & startMask);
                                }
                                int bit = startBit;
                                int byteShift = startByteShift;
                                for (int x = rectangle.Left; x < rectangle.Right; ++x)
                                {
                                    // Each Color is packed with ToArgb before the lookup, so the
                                    // lookup receives the full ARGB int, alpha included.
                                    int colorIndex = colorCache.GetNearestColorIndex(rgbValues[position++].ToArgb());
                                    colorIndex &= 1;
                                    colorIndex <<= bit--;
                                    value |= colorIndex;
                                    if (bit < byteShift)
                                    {
                                        if (byteShift == 24)
                                        {
                                            *((int*)(scan0 + ((x / 32) * 4) + offset)) = value;
                                            value = 0;
                                            byteShift = 0;
                                            bit = 7;
                                        }
                                        else
                                        {
                                            byteShift += 8;
                                            bit = byteShift + 7;
                                        }
                                    }
                                }
                                if (hasTail)
                                {
                                    int tailOffset = endOffset + offset;
                                    if (keepEnd)
                                    {
                                        int kept = *((int*)(scan0 + tailOffset)) & endMask;
                                        value |= kept;
                                    }
                                    *((int*)(scan0 + tailOffset)) = value;
                                }
                            }
                            return;
                        }
                    // Uses the same nibble packing as the int[] writer. For Right = 13, the loop
                    // stores word 0 after pixel 7, and pixels 8–12 go into the tail word at offset
                    // 4.
                    case System.Drawing.Imaging.PixelFormat.Format4bppIndexed:
                        {
                            int startMask = 0;
                            int endMask = 0;
                            int combinedMask = 0;
                            bool keepStart = false;
                            bool keepEnd = false;
                            // Masks for 4 bpp count 4-bit pixels. A rectangle ending at Right = 13
                            // has rightPixels 5 and, when reading is allowed, keeps pixels 5–7 of
                            // the tail word.
                            if (sourceMD == System.Drawing.Imaging.ImageLockMode.ReadWrite)
                            {
                                int leftPixels = rectangle.Left % 8;
                                int rightPixels = rectangle.Right % 8;
                                if (leftPixels != 0)
                                {
                                    startMask = ~((1 << (32 - leftPixels * 4)) - 1);
                                    startMask = (startMask << 24) | ((startMask & 0xFF00) << 8) | ((startMask & 0xFF0000) >> 8) | ((startMask >> 24) & 0xFF);
                                }
                                if (rightPixels != 0)
                                {
                                    endMask = (1 << (32 - rightPixels * 4)) - 1;
                                    endMask = (endMask << 24) | ((endMask & 0xFF00) << 8) | ((endMask & 0xFF0000) >> 8) | ((endMask >> 24) & 0xFF);
                                }
                                if (((rectangle.Right - 1) / 8) == (rectangle.Left / 8))
                                {
                                    combinedMask = startMask | endMask;
                                }
                                keepStart = startMask != 0;
                                keepEnd = (source.Width - rectangle.Right) > 0 && endMask != 0;
                            }

                            var colorCache = new CachedColorPalette(palette, 262144, false);
                            int startByteShift = (rectangle.Left % 8) / 2 * 8;
                            int startShift = startByteShift + ((1 - (rectangle.Left % 2)) * 4);
                            int startOffset = (rectangle.Left / 8) * 4;
                            int endOffset = (rectangle.Right / 8) * 4;
                            bool hasTail = (rectangle.Right % 8) != 0;
                            for (int y = rectangle.Top; y < rectangle.Bottom; ++y)
                            {
                                int position = (y - rectangle.Top) * rectangle.Width;
                                int offset = y * sourceBits.Stride;
                                int value = 0;
                                if ((combinedMask != 0) | keepStart)
                                {
                                    value = *((int*)(scan0 + startOffset + offset));
                                    value = (combinedMask != 0) ? (value & combinedMask) : (value & startMask);
                                }
                                int shift = startShift;
                                int byteShift = startByteShift;
                                for (int x = rectangle.Left; x < rectangle.Right; ++x)
                                {
                                    // Only the low nibble of the matched index is packed into the
                                    // word.
                                    int nearestColorIndex = colorCache.GetNearestColorIndex(rgbValues[position++].ToArgb());
                                    nearestColorIndex &= 15;
                                    nearestColorIndex = nearestColorIndex << shift;
                                    value |= nearestColorIndex;
                                    shift -= 4;
                                    if (shift < byteShift)
                                    {
                                        if (byteShift == 24)
                                        {
                                            *((int*)(scan0 + (((x / 8) * 4) + offset))) = value;
                                            value = 0;
                                            shift = 4;
                                            byteShift = 0;
                                        }
                                        else
                                        {
                                            byteShift += 8;
                                            shift = byteShift + 4;
                                        }
                                    }
                                }
                                if (hasTail)
                                {
                                    int tailOffset = endOffset + offset;
                                    if (keepEnd)
                                    {
                                        int kept = *((int*)(scan0 + tailOffset)) & endMask;
                                        value |= kept;
                                    }
                                    *((int*)(scan0 + tailOffset)) = value;
                                }
                            }
                            return;
                        }
                    // One index byte per pixel; a matched index above 255 keeps only its low byte
                    // after the cast.
                    case System.Drawing.Imaging.PixelFormat.Format8bppIndexed:
                        {
                            var colorCache = new CachedColorPalette(palette, 262144, false);
                            for (int y = rectangle.Top; y < rectangle.Bottom; ++y)
                            {
                                int position = (y - rectangle.Top) * rectangle.Width;
                                int offset = y * sourceBits.Stride;
                                for (int x = rectangle.Left; x < rectangle.Right; ++x)
                                {
                                    byte colorIndex = (byte)colorCache.GetNearestColorIndex(rgbValues[position++].ToArgb());
                                    *(scan0 + x + offset) = colorIndex;
                                }
                            }
                            return;
                        }
                    // The Color's alpha decides bit 15: 0 clears it, and anything from 1 to 255
                    // sets it.
                    case System.Drawing.Imaging.PixelFormat.Format16bppArgb1555:
                        {
                            for (int y = rectangle.Top; y < rectangle.Bottom; ++y)
                            {
                                int position = (y - rectangle.Top) * rectangle.Width;
                                int offset = y * sourceBits.Stride;
                                for (int x = rectangle.Left; x < rectangle.Right; ++x)
                                {
                                    int argb = rgbValues[position++].ToArgb();
                                    int a = argb >> 24;
                                    int b = (argb >> 16) & 0xFF;
                                    int g = (argb >> 8) & 0xFF;
                                    int r = argb & 0xFF;
                                    int argb1555 = a == 0 ? 0 : 0x8000;
                                    argb1555 |= ((int)(b * (1.0 / (0xFF / 31.0)) + 0.5)) << 10;
                                    argb1555 |= ((int)(g * (1.0 / (0xFF / 31.0)) + 0.5)) << 5;
                                    argb1555 |= (int)(r * (1.0 / (0xFF / 31.0)) + 0.5);
                                    *((short*)(scan0 + x * 2 + offset)) = (short)argb1555;
                                }
                            }
                            return;
                        }
                    // Uses the same weighting and × 257 scaling as the int[] writer, so black
                    // gives 0 and white gives 65535.
                    case System.Drawing.Imaging.PixelFormat.Format16bppGrayScale:
                        {
                            for (int y = rectangle.Top; y < rectangle.Bottom; ++y)
                            {
                                int position = (y - rectangle.Top) * rectangle.Width;
                                int offset = y * sourceBits.Stride;
                                for (int x = rectangle.Left; x < rectangle.Right; ++x)
                                {
                                    int argb = rgbValues[position++].ToArgb();
                                    int r = (argb >> 16) & 0xFF;
                                    int g = (argb >> 8) & 0xFF;
                                    int b = argb & 0xFF;
                                    short gray = (short)(ushort)(((r * 0.299) + (g * 0.587) + (b * 0.114)) * 257.0 + 0.5);
                                    *((short*)(scan0 + x * 2 + offset)) = gray;
                                }
                            }
                            return;
                        }
                    // Here 32 bpp RGB shares the raw store with the alpha formats, so the Color's
                    // alpha byte lands in the top byte unchanged.
                    case System.Drawing.Imaging.PixelFormat.Format32bppRgb:
                    case System.Drawing.Imaging.PixelFormat.Format32bppPArgb:
                    case System.Drawing.Imaging.PixelFormat.Format32bppArgb:
                        {
                            for (int y = rectangle.Top; y < rectangle.Bottom; ++y)
                            {
                                int position = (y - rectangle.Top) * rectangle.Width;
                                int offset = y * sourceBits.Stride;
                                for (int x = rectangle.Left; x < rectangle.Right; ++x)
                                {
                                    *((int*)(scan0 + (x * 4) + offset)) = rgbValues[position++].ToArgb();
                                }
                            }
                            return;
                        }
                    // Channels are widened × 257 into blue, green and red words at bytes 0, 2 and
                    // 4.
                    case System.Drawing.Imaging.PixelFormat.Format48bppRgb:
                        {
                            for (int y = rectangle.Top; y < rectangle.Bottom; ++y)
                            {
                                int position = (y - rectangle.Top) * rectangle.Width;
                                int offset = y * sourceBits.Stride;
                                for (int x = rectangle.Left; x < rectangle.Right; ++x)
                                {
                                    int argb = rgbValues[position++].ToArgb();
                                    int index = ((x * 6) + offset);
                                    int red = (argb >> 0x10) & 0xFF;
                                    int green = (argb >> 8) & 0xFF;
                                    int blue = argb & 0xFF;
                                    *((short*)(scan0 + index)) = (short)(blue * 257);
                                    *((short*)(scan0 + index + 2)) = (short)(green * 257);
                                    *((short*)(scan0 + index + 4)) = (short)(red * 257);
                                }
                            }
                            return;
                        }
                    // Alpha is included as the fourth 16-bit word of each pixel, with no
                    // premultiplication.
                    case System.Drawing.Imaging.PixelFormat.Format64bppPArgb:
                    case System.Drawing.Imaging.PixelFormat.Format64bppArgb:
                        {
                            for (int y = rectangle.Top; y < rectangle.Bottom; ++y)
                            {
                                int position = (y - rectangle.Top) * rectangle.Width;
                                int offset = y * sourceBits.Stride;
                                for (int x = rectangle.Left; x < rectangle.Right; ++x)
                                {
                                    int argb = rgbValues[position++].ToArgb();
                                    int alpha = (argb >> 24) & 0xFF;
                                    int red = (argb >> 16) & 0xFF;
                                    int green = (argb >> 8) & 0xFF;
                                    int blue = argb & 0xFF;
                                    long value = ((alpha * 257L) << 48) | ((red * 257L) << 32) | ((green * 257L) << 16) | (blue * 257L);
                                    *((long*)(scan0 + (x * 8) + offset)) = value;
                                }
                            }
                            return;
                        }
                }
            }
        }
        finally
        {
            // Unlocking commits the written pixels to the bitmap and ends the lock.
            source.UnlockBits(sourceBits);
        }
    }

    /// <summary>
    /// Returns a new bitmap with source drawn rotated by angle degrees about its centre, on a
    /// background of backgroundColor. With resize, the canvas grows to the rotated bounding box;
    /// otherwise it keeps the source size and the corners are cut off. The source is not disposed.
    /// </summary>
    [TagAttribute("Remove this attribute when this method in use.")]
    internal static System.Drawing.Bitmap Rotate(System.Drawing.Bitmap source, float angle, bool resize, System.Drawing.Color backgroundColor)
    {
        System.Drawing.Bitmap rotatedImage = null;
        // Brings the angle into 0 ≤ angle < 360 first, so the zero test and GetRotatedSize both
        // work in one range; for example, −90 becomes 270.
        angle = NormalizeAngle(angle);
        // An angle that normalizes to 0 returns the caller's own bitmap, not a copy. In that case
        // the result and the source are the same object, so only one of them may be disposed.
        if (angle < Single.Epsilon)
            return source;

        try
        {
            // For example, a 100 × 50 source at 30° with resize gets a 111 × 93 canvas, as traced
            // in GetRotatedSize.
            System.Drawing.Size newSize = resize ? GetRotatedSize(source.Width, source.Height, angle) : new System.Drawing.Size(source.Width, source.Height);
            // The Bitmap(width, height) constructor gives the default 32 bpp ARGB format, whatever
            // the source's format.
            rotatedImage = new System.Drawing.Bitmap(newSize.Width, newSize.Height);
            using (System.Drawing.Graphics gfx = System.Drawing.Graphics.FromImage(rotatedImage))
            {
                // Clearing first gives the corners the rotated image does not cover the background
                // colour.
                gfx.Clear(backgroundColor);
                // GDI+ applies these transforms to drawn points in reverse order of the calls. The
                // image is first shifted so its centre is at the origin, then rotated, then moved
                // to the canvas centre, which keeps the source and canvas centres together.
                gfx.TranslateTransform((float)rotatedImage.Width / 2, (float)rotatedImage.Height / 2);
                gfx.RotateTransform(angle);
                gfx.TranslateTransform(-(float)source.Width / 2, -(float)source.Height / 2);
                // Bicubic interpolation smooths the resampling that any rotation other than by
                // right angles requires.
                gfx.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                // Drawing at Point(0, 0) uses the image's physical size from its resolution, so a
                // source whose DPI differs from the canvas's can end up scaled.
                gfx.DrawImage(source, new System.Drawing.Point(0, 0));
            }

            return rotatedImage;
        }
        catch 
        {
            // On any failure, the partly made bitmap is disposed before the exception is rethrown
            // unchanged; the source is left to the caller.
            if (rotatedImage != null)
                rotatedImage.Dispose();

            throw;
        }
    }

    /// <summary>
    /// Resamples source to width × height in the same pixel format. Every source pixel is decoded
    /// to Color, ImageResampler builds the resized colours with the chosen ResizeType, and these
    /// are written into a new bitmap; for indexed formats they are mapped onto the source palette.
    /// On success source is disposed, so the caller hands over ownership and must not use it
    /// afterwards. On failure source stays alive and only the new bitmap is disposed.
    /// </summary>
    [TagAttribute("Remove this attribute when this method in use.")]
    internal static System.Drawing.Bitmap Resize(System.Drawing.Bitmap source, System.Drawing.Imaging.ImageFormat originalFormat, StreamContainer ms, int width, int height, ResizeType resizeType)
    {
        // The three reference arguments are checked for null up front. The parameter names passed
        // to the exceptions come from StringDecoder.
        if (source == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312984234));
        }
        if (ms == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312984225));
        }
        if (originalFormat == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312984244));
        }

        // Holds one Color per source pixel in row-major order, so a 100 × 50 source needs 5000
        // entries.
        var rgbValues = new System.Drawing.Color[source.Width * source.Height];
        // Reads the whole source through the read-only reader. A format that reader has no branch
        // for leaves every entry as the default Color.
        ReadPixels(source, rgbValues, new SelneNo.Rectangle(0, 0, source.Width, source.Height));

        // Created before the try, so if the constructor itself throws there is nothing to dispose.
        // From here on the catch block is responsible for cleanup.
        System.Drawing.Bitmap result = new System.Drawing.Bitmap(width, height, source.PixelFormat);

        try
        {
            int[] index;
            // The resampler's output is passed below as the Color values written into result. It
            // must hold at least width × height colours, since the writer reads that many.
            var indexTable = ImageResampler.ResizeColors(rgbValues, source.Width, source.Height, width, height, resizeType);

            IColorPalette palette = null;
            // A source with no palette entries leaves palette null; only the indexed branches of
            // the writer use it.
            var entries = source.Palette.Entries;
            if (entries.Length != 0)
            {
                // Converts each palette Color to its packed ARGB int, in the same order as the
                // palette that is copied onto result.
                index = new int[entries.Length];
                for (int i = 0; i < index.Length; i++)
                {
                    index[i] = entries[i].ToArgb();
                }

                palette = new SelneNo.ColorPalette(index);
                // Assigning the source palette gives the indices written below the same colours in
                // result that they had in source.
                result.Palette = source.Palette;
            }
            // Writes the resampled colours into the full area of result, matching each one to the
            // palette for indexed formats.
            ReadPixels(result, indexTable, new SelneNo.Rectangle(0, 0, width, height), palette);
            // Source is disposed only after the write has succeeded; an exception from any earlier
            // step leaves it to the caller.
            source.Dispose();
        }
        catch 
        {
            // The new bitmap is disposed, and the exception is rethrown with its stack trace
            // intact.
            result.Dispose();
            throw;
        }
        return result;
    }

    /// <summary>
    /// Returns a new blank width × height bitmap in the constructor's default 32 bpp ARGB format.
    /// ms and originalFormat do not affect the result.
    /// </summary>
    [TagAttribute("Remove this attribute when this method in use.")]
    internal static System.Drawing.Bitmap CreateBitmap(StreamContainer ms, int width, int height, System.Drawing.Imaging.ImageFormat originalFormat)
    {
        var result = new System.Drawing.Bitmap(width, height);
        return result;
    }

    /// <summary>
    /// Decodes an image from the stream and returns a copy of its pixels in a bitmap that no longer
    /// depends on the stream, so the stream can be reused or closed afterwards.
    /// </summary>
    internal static System.Drawing.Bitmap LoadBitmap(StreamContainer stream)
    {
        // Rewinds first, so whatever position earlier reads left does not matter.
        stream.SeekBegin();
        // A bitmap decoded from a stream relies on that stream for its lifetime. The decoded
        // bitmap is therefore used only as a drawing source and is disposed at the end of the
        // using block.
        using (var source = new System.Drawing.Bitmap(stream.Stream))
        {
            // The copy uses the default 32 bpp ARGB format, so indexed or other formats in the
            // stream come back as 32 bpp ARGB.
            var result = new System.Drawing.Bitmap(source.Width, source.Height);
            try
            {
                // Copies the horizontal and vertical DPI, so the copy reports the same physical
                // size as the decoded image.
                result.SetResolution(source.HorizontalResolution, source.VerticalResolution);
                using (var g = System.Drawing.Graphics.FromImage(result))
                {
                    var rectangle = new System.Drawing.Rectangle(0, 0, source.Width, source.Height);
                    // Giving both rectangles in GraphicsUnit.Pixel copies pixel for pixel, without
                    // any DPI-based scaling.
                    g.DrawImage(source, rectangle, rectangle, System.Drawing.GraphicsUnit.Pixel);
                }
            }
            catch
            {
                // If setting the resolution or drawing fails, the copy is disposed before
                // rethrowing, and the using block still disposes the decoded source.
                result.Dispose();
                throw;
            }

            return result;
        }
    }

    /// <summary>
    /// Decodes the image's data stream through LoadBitmap, so the result is a 32 bpp ARGB bitmap
    /// independent of that stream.
    /// </summary>
    internal static System.Drawing.Bitmap RenderToBitmap(Image image)
    {
        return LoadBitmap(image.DataStreamContainer);
    }

    /// <summary>
    /// Folds any angle into 0 ≤ angle &lt; 360 by adding or subtracting whole turns. For example,
    /// −30 becomes 330, and 725 becomes 365 and then 5. Each pass moves 360°, so very large
    /// magnitudes take many passes.
    /// </summary>
    [TagAttribute("Remove this attribute when this method in use.")]
    private static float NormalizeAngle(float angle)
    {
        if (angle < 0)
        {
            do
            {
                angle += 360;
            }
            while (angle < 0);
        }
        else if (angle >= 360)
        {
            do
            {
                angle -= 360;
            }
            while (angle >= 360);
        }
        return angle;
    }

    /// <summary>
    /// Maps an angle in 0–360 onto 0–90, the acute angle between the rotated and original axes,
    /// which is all the bounding-box formula needs. For example, 120 becomes 60, 200 becomes 160
    /// and then 20, and 300 becomes 60.
    /// </summary>
    [TagAttribute("Remove this attribute when this method in use.")]
    private static float GetInnerAngle(float angle)
    {
        float innerAngle;
        if (angle <= 180)
            innerAngle = angle;
        else
            innerAngle = 360 - angle;

        if (innerAngle > 90)
            innerAngle = 180 - innerAngle;
        return innerAngle;
    }

    /// <summary>
    /// Computes the axis-aligned box that holds a width × height rectangle rotated by angle
    /// degrees.
    /// </summary>
    [TagAttribute("Remove this attribute when this method in use.")]
    private static System.Drawing.Size GetRotatedSize(int width, int height, float angle)
    {
        // Converts the folded 0–90° angle to radians, where sine and cosine are both non-negative.
        angle = (float)(GetInnerAngle(angle) * Math.PI / 180);
        // Height is w·sin + h·cos and width is w·cos + h·sin. For 100 × 50 at 30°, height is 50 +
        // 43.3, giving 93, and width is 86.6 + 25, giving 111. The int casts truncate, so a
        // fractional edge is dropped rather than rounded up.
        int newHeight = (int)Math.Abs(width * Math.Sin(angle) + height * Math.Cos(angle));
        return new System.Drawing.Size((int)Math.Abs(width * Math.Cos(angle) + height * Math.Sin(angle)), newHeight);
    }

    #endregion
}

#pragma warning restore CS1591
