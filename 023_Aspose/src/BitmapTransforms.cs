/*
 * Moves pixel data between System.Drawing bitmaps and flat arrays of 32-bit ARGB ints or Color
 * values, and adds small helpers that rotate a bitmap or copy one built from a source object. Each
 * transfer method turns the region into a Rectangle, locks that rectangle in the bitmap's own
 * pixel format, rebases the region to the locked area, switches on PixelFormat to pack or unpack
 * every row, and unlocks in a finally block. Writers map colors to palette indices with
 * ColorIndexMapper for indexed formats and can keep neighbouring pixels that share a 32-bit word;
 * readers expand indices through the bitmap's own palette. RotateBitmap normalizes its angle with
 * NormalizeAngle and, when expanding, sizes its canvas with GetRotatedSize, which folds the angle
 * through GetAcuteAngle.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

/// <summary>
/// Holds no state, so every method is self-contained. The transfer methods share one layout for the
/// caller's array: row-major, region.c() entries per row, with the region's first row starting at
/// index 0.
/// </summary>
internal static class BitmapTransforms
{
    /// <summary>
    /// Fills pixels from the bitmap by calling ReadArgbPixels over a region built from 0, 0,
    /// bitmap.Width and bitmap.Height, so the bitmap is read, not changed.
    /// </summary>
    internal static void SetBitmapPixels(Bitmap bitmap, int[] pixels)
    {
        BitmapTransforms.ReadArgbPixels(bitmap, pixels, new ImageRegion(0, 0, bitmap.Width, bitmap.Height));
    }

    /// <summary>
    /// Packs pixels into the bitmap area named by region, converting each ARGB int to the bitmap's
    /// native layout. Indexed formats get their indices from a ColorIndexMapper built over palette.
    /// Formats the switch does not list leave the bitmap unchanged, though it is still locked and
    /// unlocked.
    /// </summary>
    internal unsafe static void WriteArgbPixels(Bitmap bitmap, int[] pixels, ImageRegion region, ColorPalette3 palette)
    {
        // The rectangle takes its corner from GetLeft and GetTop, its width from region.c() and
        // its height from region.t(); it must lie inside the bitmap for LockBits to succeed.
        Rectangle rect = new Rectangle(region.GetLeft(), region.GetTop(), region.c(), region.t());
        // Scan0 of the locked data points at the rectangle's top-left pixel, so the region is
        // rebuilt at 0, 0 with the rectangle's size and every x and y below is relative to the
        // locked area.
        region = new ImageRegion(0, 0, rect.Width, rect.Height);
        // Both assignments in this method use ReadWrite, so the 1bpp and 4bpp masks below are
        // computed on every call and the bits beside the region are read back.
        ImageLockMode lockMode = ImageLockMode.ReadWrite;
        // The condition picks the cases that must read before writing: 24bpp, whose four-byte
        // stores keep one foreign byte, and 1bpp or 4bpp when the first column does not start a
        // 32-bit word, or the end column stops inside a word short of the bitmap's width. && binds
        // tighter than ||.
        if (bitmap.PixelFormat == PixelFormat.Format24bppRgb || bitmap.PixelFormat == PixelFormat.Format1bppIndexed && (region.n() % 32 != 0 || region.b() % 32 != 0 && region.b() < bitmap.Width) || bitmap.PixelFormat == PixelFormat.Format4bppIndexed && (region.n() % 8 != 0 || region.b() % 8 != 0 && region.b() < bitmap.Width))
        {
            lockMode = ImageLockMode.ReadWrite;
        }

        // Locking in the bitmap's own format means GDI+ does no conversion; each case below reads
        // or writes the raw bytes of that format.
        BitmapData data = bitmap.LockBits(rect, lockMode, bitmap.PixelFormat);
        try
        {
            // Row y of the locked area starts at scan + y * data.Stride; Stride can exceed the
            // bytes the pixels need because rows are padded.
            byte* scan = (byte*)data.Scan0.ToPointer();
            switch (bitmap.PixelFormat)
            {
                // 1bpp stores eight pixels per byte, most significant bit first. Pixels are
                // gathered into a 32-bit int that is stored whole, so partial first and last words
                // need masks to keep the pixels outside the region.
                case PixelFormat.Format1bppIndexed:
                {
                    int leadMask = 0;
                    int trailMask = 0;
                    int singleWordMask = 0;
                    bool hasLead = false;
                    bool hasTrail = false;
                    if (lockMode == ImageLockMode.ReadWrite)
                    {
                        // leadBits counts the pixels of the first word that lie before the region;
                        // trailBits counts the pixels of the last word that the region covers.
                        int leadBits = region.n() % 32;
                        int trailBits = region.b() % 32;
                        if (leadBits != 0)
                        {
                            // Example with leadBits 3: (1 << 29) - 1 is 0x1FFFFFFF, and its
                            // complement 0xE0000000 marks the first three pixels in reading order.
                            leadMask = ~((1 << (32 - leadBits)) - 1);
                            // Reverses the byte order so the mask matches an int loaded from
                            // little-endian memory; 0xE0000000 becomes 0x000000E0, the top three
                            // bits of the word's first byte. The last term masks with 0xFF because
                            // >> on a negative int fills with sign bits.
                            leadMask = (leadMask << 24) | ((leadMask & 0xFF00) << 8) | ((leadMask & 0xFF0000) >> 8) | ((leadMask >> 24) & 0xFF);
                        }

                        if (trailBits != 0)
                        {
                            // Example with trailBits 3: (1 << 29) - 1 is 0x1FFFFFFF, which after
                            // the swap below becomes 0xFFFFFF1F, keeping the low five bits of the
                            // first byte and all three later bytes, i.e. every pixel after the
                            // region in that word.
                            trailMask = (1 << (32 - trailBits)) - 1;
                            trailMask = (trailMask << 24) | ((trailMask & 0xFF00) << 8) | ((trailMask & 0xFF0000) >> 8) | ((trailMask >> 24) & 0xFF);
                        }

                        // True when the region starts and ends in the same word, e.g. n() 3 and
                        // b() 10 give 9 / 32 = 0 and 3 / 32 = 0; then one word needs both masks at
                        // once.
                        if ((region.b() - 1) / 32 == region.n() / 32)
                        {
                            singleWordMask = leadMask | trailMask;
                        }

                        hasLead = leadMask != 0;
                        // Trailing pixels are read back only when bitmap.Width exceeds region.b();
                        // otherwise the bits after the region come from word, which holds zeros
                        // there unless the single-word mask kept them.
                        hasTrail = bitmap.Width - region.b() > 0 && trailMask != 0;
                    }

                    // One mapper serves the whole call; only the low bit of each w0iFd result is
                    // kept below.
                    ColorIndexMapper mapper = new ColorIndexMapper(palette);
                    // Example for n() 10: firstByteBase is 10 % 32 / 8 * 8 = 8 and firstShift is 8
                    // + 7 - 2 = 13, because pixel 10 is bit 5 of byte 1, which is bit 13 of the
                    // little-endian int.
                    int firstByteBase = region.n() % 32 / 8 * 8;
                    int firstShift = firstByteBase + 7 - region.n() % 8;
                    // Byte offsets of the word holding the first column and of the word holding
                    // column region.b(); partialLastWord means that last word is still pending in
                    // word when a row's loop ends.
                    int firstWordOffset = region.n() / 32 * 4;
                    int lastWordOffset = region.b() / 32 * 4;
                    bool partialLastWord = region.b() % 32 != 0;
                    for (int y = region.B(); y < region.m(); y++)
                    {
                        // Each row of the source array starts region.c() entries after the
                        // previous one, counted from the region's first row.
                        int sourceIndex = (y - region.B()) * region.c();
                        int rowOffset = y * data.Stride;
                        int word = 0;
                        // Seeds word with the kept neighbour bits of the first word; when no mask
                        // applies the word starts at zero and is overwritten whole.
                        if (singleWordMask != 0 || hasLead)
                        {
                            word = *(int*)(scan + firstWordOffset + rowOffset);
                            // The single-word mask wins because it keeps pixels on both sides of a
                            // region that fits inside one word.
                            if (singleWordMask != 0)
                            {
                                word &= singleWordMask;
                            }
                            else
                            {
                                word &= leadMask;
                            }
                        }

                        int shift = firstShift;
                        int byteBase = firstByteBase;
                        for (int x = region.n(); x < region.b(); x++)
                        {
                            // The mapped index is cut to one bit and placed at shift; the postfix
                            // decrement moves shift to the next pixel's bit afterwards.
                            int index = mapper.w0iFd(pixels[sourceIndex++]);
                            index &= 1;
                            index <<= shift--;
                            word |= index;
                            // shift below byteBase means the current byte is full. After byte 3
                            // (byteBase 24) the word is complete and x is its last pixel (x % 32
                            // is 31), so x / 32 * 4 is that word's offset; otherwise shift moves
                            // to bit 7 of the next byte.
                            if (shift < byteBase)
                            {
                                if (byteBase == 24)
                                {
                                    *(int*)(scan + x / 32 * 4 + rowOffset) = word;
                                    // Middle words start from zero, so they are overwritten
                                    // without being read.
                                    word = 0;
                                    byteBase = 0;
                                    shift = 7;
                                }
                                else
                                {
                                    byteBase += 8;
                                    shift = byteBase + 7;
                                }
                            }
                        }

                        // A row ending inside a word leaves that word unstored, so it is written
                        // here, with the kept trailing pixels ORed in first; when region.b() is a
                        // multiple of 32 the loop has already stored the last word.
                        if (partialLastWord)
                        {
                            int lastOffset = lastWordOffset + rowOffset;
                            if (hasTrail)
                            {
                                // Reads the old word before overwriting it so pixels after the
                                // region keep their values.
                                int preserved = *(int*)(scan + lastOffset) & trailMask;
                                word |= preserved;
                            }

                            *(int*)(scan + lastOffset) = word;
                        }
                    }

                    break;
                }
                // 4bpp packs two pixels per byte, high nibble first, eight pixels per 32-bit word,
                // using the same word-building scheme as the 1bpp case with four bits per pixel.
                case PixelFormat.Format4bppIndexed:
                {
                    int leadMask = 0;
                    int trailMask = 0;
                    int singleWordMask = 0;
                    bool hasLead = false;
                    bool hasTrail = false;
                    if (lockMode == ImageLockMode.ReadWrite)
                    {
                        // leadPixels and trailPixels are counted in pixels, so the masks below
                        // shift by four bits per pixel.
                        int leadPixels = region.n() % 8;
                        int trailPixels = region.b() % 8;
                        if (leadPixels != 0)
                        {
                            // Example with leadPixels 3: ~((1 << 20) - 1) is 0xFFF00000, which the
                            // next line swaps to 0x0000F0FF, keeping byte 0 (pixels 0 and 1) and
                            // the high nibble of byte 1 (pixel 2).
                            leadMask = ~((1 << (32 - leadPixels * 4)) - 1);
                            leadMask = (leadMask << 24) | ((leadMask & 0xFF00) << 8) | ((leadMask & 0xFF0000) >> 8) | ((leadMask >> 24) & 0xFF);
                        }

                        if (trailPixels != 0)
                        {
                            // Example with trailPixels 3: (1 << 20) - 1 is 0x000FFFFF, swapped
                            // below to 0xFFFF0F00, keeping the low nibble of byte 1 (pixel 3) and
                            // bytes 2 and 3 (pixels 4 to 7).
                            trailMask = (1 << (32 - trailPixels * 4)) - 1;
                            trailMask = (trailMask << 24) | ((trailMask & 0xFF00) << 8) | ((trailMask & 0xFF0000) >> 8) | ((trailMask >> 24) & 0xFF);
                        }

                        // Same test as for 1bpp with eight pixels per word: the first and last
                        // column share one word.
                        if ((region.b() - 1) / 8 == region.n() / 8)
                        {
                            singleWordMask = leadMask | trailMask;
                        }

                        hasLead = leadMask != 0;
                        hasTrail = bitmap.Width - region.b() > 0 && trailMask != 0;
                    }

                    ColorIndexMapper mapper = new ColorIndexMapper(palette);
                    // Example for n() 3: firstByteBase is 3 / 2 * 8 = 8 and firstShift is 8 + 0 =
                    // 8, the low nibble of byte 1; for n() 2 the shift would be 12, the high
                    // nibble.
                    int firstByteBase = region.n() % 8 / 2 * 8;
                    int firstShift = firstByteBase + (1 - region.n() % 2) * 4;
                    int firstWordOffset = region.n() / 8 * 4;
                    int lastWordOffset = region.b() / 8 * 4;
                    // Eight pixels fill a word, so any region.b() that is not a multiple of 8
                    // leaves a partial last word.
                    bool partialLastWord = region.b() % 8 != 0;
                    for (int y = region.B(); y < region.m(); y++)
                    {
                        int sourceIndex = (y - region.B()) * region.c();
                        int rowOffset = y * data.Stride;
                        int word = 0;
                        if (singleWordMask != 0 || hasLead)
                        {
                            word = *(int*)(scan + firstWordOffset + rowOffset);
                            if (singleWordMask != 0)
                            {
                                word &= singleWordMask;
                            }
                            else
                            {
                                word &= leadMask;
                            }
                        }

                        int shift = firstShift;
                        int byteBase = firstByteBase;
                        for (int x = region.n(); x < region.b(); x++)
                        {
                            // Only the low four bits of the mapped index are stored.
                            int index = mapper.w0iFd(pixels[sourceIndex++]);
                            index &= 0xF;
                            index <<= shift;
                            word |= index;
                            shift -= 4;
                            // After a low nibble shift is byteBase - 4, below byteBase, so the
                            // next pixel moves to the high nibble of the next byte at byteBase +
                            // 4.
                            if (shift < byteBase)
                            {
                                // Byte 3 done means x % 8 is 7, so x / 8 * 4 is the offset of the
                                // word just filled.
                                if (byteBase == 24)
                                {
                                    *(int*)(scan + x / 8 * 4 + rowOffset) = word;
                                    word = 0;
                                    shift = 4;
                                    byteBase = 0;
                                }
                                else
                                {
                                    byteBase += 8;
                                    shift = byteBase + 4;
                                }
                            }
                        }

                        // Same final store as for 1bpp: a partial last word gets the kept trailing
                        // nibbles ORed in, then is written.
                        if (partialLastWord)
                        {
                            int lastOffset = lastWordOffset + rowOffset;
                            if (hasTrail)
                            {
                                int preserved = *(int*)(scan + lastOffset) & trailMask;
                                word |= preserved;
                            }

                            *(int*)(scan + lastOffset) = word;
                        }
                    }

                    break;
                }
                // One byte per pixel needs no masks; the cast keeps the low eight bits of the
                // mapped index.
                case PixelFormat.Format8bppIndexed:
                {
                    ColorIndexMapper mapper = new ColorIndexMapper(palette);
                    for (int y = region.B(); y < region.m(); y++)
                    {
                        int sourceIndex = (y - region.B()) * region.c();
                        int rowOffset = y * data.Stride;
                        for (int x = region.n(); x < region.b(); x++)
                        {
                            byte index = (byte)mapper.w0iFd(pixels[sourceIndex++]);
                            scan[x + rowOffset] = index;
                        }
                    }

                    break;
                }
                // 1555 puts a one-bit alpha at bit 15 and five bits per channel. The factor is 31
                // / 255, so 255 maps to 31 and 128 to 15.56 + 0.5, truncated to 16.
                case PixelFormat.Format16bppArgb1555:
                    for (int y = region.B(); y < region.m(); y++)
                    {
                        int sourceIndex = (y - region.B()) * region.c();
                        int rowOffset = y * data.Stride;
                        for (int x = region.n(); x < region.b(); x++)
                        {
                            int argb = pixels[sourceIndex++];
                            // >> on the int keeps the sign, so alphas of 128 and up give negative
                            // values, but only zero versus nonzero matters: any alpha but 0 sets
                            // bit 15.
                            int alpha = argb >> 24;
                            int red = (argb >> 16) & 0xFF;
                            int green = (argb >> 8) & 0xFF;
                            int blue = argb & 0xFF;
                            int value = (alpha == 0) ? 0 : 0x8000;
                            value |= (int)(red * 0.1215686274509804 + 0.5) << 10;
                            value |= (int)(green * 0.1215686274509804 + 0.5) << 5;
                            value |= (int)(blue * 0.1215686274509804 + 0.5);
                            *(short*)(scan + x * 2 + rowOffset) = (short)value;
                        }
                    }

                    break;
                // Gray uses the 0.299, 0.587, 0.114 luma weights, which sum to 1, then multiplies
                // by 257 to stretch 0..255 to 0..65535; alpha is dropped. Pure green 255 gives
                // 149.685 * 257 + 0.5, truncated to 38469.
                case PixelFormat.Format16bppGrayScale:
                    for (int y = region.B(); y < region.m(); y++)
                    {
                        int sourceIndex = (y - region.B()) * region.c();
                        int rowOffset = y * data.Stride;
                        for (int x = region.n(); x < region.b(); x++)
                        {
                            int argb = pixels[sourceIndex++];
                            int red = (argb >> 16) & 0xFF;
                            int green = (argb >> 8) & 0xFF;
                            int blue = argb & 0xFF;
                            short gray = (short)(ushort)((red * 0.299 + green * 0.587 + blue * 0.114) * 257d + 0.5);
                            *(short*)(scan + x * 2 + rowOffset) = gray;
                        }
                    }

                    break;
                // 555 uses the same 31 / 255 scaling as 1555 with bit 15 left at zero, so alpha is
                // dropped.
                case PixelFormat.Format16bppRgb555:
                    for (int y = region.B(); y < region.m(); y++)
                    {
                        int sourceIndex = (y - region.B()) * region.c();
                        int rowOffset = y * data.Stride;
                        for (int x = region.n(); x < region.b(); x++)
                        {
                            int argb = pixels[sourceIndex++];
                            int red = (argb >> 16) & 0xFF;
                            int green = (argb >> 8) & 0xFF;
                            int blue = argb & 0xFF;
                            int value = 0;
                            value |= (int)(red * 0.1215686274509804 + 0.5) << 10;
                            value |= (int)(green * 0.1215686274509804 + 0.5) << 5;
                            value |= (int)(blue * 0.1215686274509804 + 0.5);
                            *(short*)(scan + x * 2 + rowOffset) = (short)value;
                        }
                    }

                    break;
                // 565 gives green six bits, scaled by 63 / 255: green 128 becomes 31.62 + 0.5,
                // truncated to 32, stored at bits 5 to 10, with red moved up to bit 11.
                case PixelFormat.Format16bppRgb565:
                    for (int y = region.B(); y < region.m(); y++)
                    {
                        int sourceIndex = (y - region.B()) * region.c();
                        int rowOffset = y * data.Stride;
                        for (int x = region.n(); x < region.b(); x++)
                        {
                            int argb = pixels[sourceIndex++];
                            int red = (argb >> 16) & 0xFF;
                            int green = (argb >> 8) & 0xFF;
                            int blue = argb & 0xFF;
                            int value = 0;
                            value |= (int)(red * 0.1215686274509804 + 0.5) << 11;
                            value |= (int)(green * 0.2470588235294117 + 0.5) << 5;
                            value |= (int)(blue * 0.1215686274509804 + 0.5);
                            *(short*)(scan + x * 2 + rowOffset) = (short)value;
                        }
                    }

                    break;
                // 24bpp stores each pixel as three bytes, blue, green, red, and writes them with
                // four-byte stores that must not change the fourth byte.
                case PixelFormat.Format24bppRgb:
                {
                    // A row's pixels take width * 3 bytes, a multiple of 3, so a Stride that is
                    // not a multiple of 3 proves at least one spare byte after each row; when
                    // Stride % 3 is 0 no such byte can be assumed.
                    bool noPadding = data.Stride % 3 == 0;
                    int bottom = region.m();
                    bool lastRowSeparate = false;
                    // Only when the locked rectangle reaches the bitmap's right and bottom edges
                    // is the final row split off, so the final pixel there gets byte-sized writes
                    // and no four-byte access.
                    if (noPadding && rect.Bottom == bitmap.Height && rect.Right == bitmap.Width)
                    {
                        lastRowSeparate = true;
                        bottom--;
                    }

                    for (int y = region.B(); y < bottom; y++)
                    {
                        int sourceIndex = (y - region.B()) * region.c();
                        int rowOffset = y * data.Stride;
                        for (int x = region.n(); x < region.b(); x++)
                        {
                            // The low three bytes of the ARGB int are blue, green and red in
                            // memory order; the fourth byte is read back from scan[offset + 3] so
                            // whatever follows the pixel is stored unchanged.
                            int offset = x * 3 + rowOffset;
                            int value = pixels[sourceIndex++] & 0xFFFFFF;
                            // Pixels go left to right, so the byte kept for pixel x is overwritten
                            // with correct data when pixel x + 1 is written.
                            value |= scan[offset + 3] << 24;
                            *(int*)(scan + offset) = value;
                        }
                    }

                    if (lastRowSeparate)
                    {
                        // The final row writes all but its last pixel with four-byte stores, then
                        // the last pixel one byte at a time.
                        int sourceIndex = (bottom - region.B()) * region.c();
                        int rowOffset = bottom * data.Stride;
                        int lastX = region.b() - 1;
                        for (int x = region.n(); x < lastX; x++)
                        {
                            int offset = x * 3 + rowOffset;
                            int value = pixels[sourceIndex++] & 0xFFFFFF;
                            value |= scan[offset + 3] << 24;
                            *(int*)(scan + offset) = value;
                        }

                        // The last pixel is split into bytes and stored blue, green, red, touching
                        // only its own three bytes.
                        int lastPixel = pixels[sourceIndex];
                        byte red = (byte)(lastPixel >> 16);
                        byte green = (byte)(lastPixel >> 8);
                        byte blue = (byte)lastPixel;
                        int lastOffset = lastX * 3 + rowOffset;
                        scan[lastOffset++] = blue;
                        scan[lastOffset++] = green;
                        scan[lastOffset] = red;
                    }

                    break;
                }
                // 32bppRgb stores the int unchanged, so the caller's alpha byte lands in the byte
                // this format does not use for color.
                case PixelFormat.Format32bppRgb:
                    for (int y = region.B(); y < region.m(); y++)
                    {
                        int sourceIndex = (y - region.B()) * region.c();
                        int rowOffset = y * data.Stride;
                        for (int x = region.n(); x < region.b(); x++)
                        {
                            int argb = pixels[sourceIndex++];
                            *(int*)(scan + x * 4 + rowOffset) = argb;
                        }
                    }

                    break;
                // Values are stored without premultiplying, for PArgb as well as Argb. Running
                // offsets replace the per-row multiplications of the other cases and reach the
                // same addresses.
                case PixelFormat.Format32bppPArgb:
                case PixelFormat.Format32bppArgb:
                {
                    int stride = data.Stride;
                    int sourceRow = 0;
                    int rowOffset = region.B() * stride;
                    for (int y = region.B(); y < region.m(); y++)
                    {
                        int sourceIndex = sourceRow;
                        for (int x = region.n(); x < region.b(); x++)
                        {
                            int argb = pixels[sourceIndex++];
                            *(int*)(scan + x * 4 + rowOffset) = argb;
                        }

                        sourceRow += region.c();
                        rowOffset += stride;
                    }

                    break;
                }
                // Each eight-bit channel times 257 spans 0..65535 (255 * 257 = 65535), stored as
                // blue, green, red 16-bit words; alpha is dropped.
                case PixelFormat.Format48bppRgb:
                    for (int y = region.B(); y < region.m(); y++)
                    {
                        int sourceIndex = (y - region.B()) * region.c();
                        int rowOffset = y * data.Stride;
                        for (int x = region.n(); x < region.b(); x++)
                        {
                            int argb = pixels[sourceIndex++];
                            int offset = x * 6 + rowOffset;
                            int red = (argb >> 16) & 0xFF;
                            int green = (argb >> 8) & 0xFF;
                            int blue = argb & 0xFF;
                            *(short*)(scan + offset) = (short)(blue * 257);
                            *(short*)(scan + offset + 2) = (short)(green * 257);
                            *(short*)(scan + offset + 4) = (short)(red * 257);
                        }
                    }

                    break;
                // Each channel, alpha included, is widened by 257 like the 48bpp case; values are
                // stored without premultiplying for PArgb too.
                case PixelFormat.Format64bppPArgb:
                case PixelFormat.Format64bppArgb:
                    for (int y = region.B(); y < region.m(); y++)
                    {
                        int sourceIndex = (y - region.B()) * region.c();
                        int rowOffset = y * data.Stride;
                        for (int x = region.n(); x < region.b(); x++)
                        {
                            int argb = pixels[sourceIndex++];
                            int alpha = (argb >> 24) & 0xFF;
                            int red = (argb >> 16) & 0xFF;
                            int green = (argb >> 8) & 0xFF;
                            int blue = argb & 0xFF;
                            // Operator precedence applies * first, then <<, then |, so each 64-bit
                            // product lands in its own 16-bit slot with alpha at bits 48 to 63.
                            long value = alpha * 257L << 48 | red * 257L << 32 | green * 257L << 16 | blue * 257L;
                            *(long*)(scan + x * 8 + rowOffset) = value;
                        }
                    }

                    break;
                // Formats not listed above leave the locked area unchanged.
                default:
                    break;
            }
        }
        finally
        {
            // Runs even if a conversion throws, so the bitmap is never left locked by this method.
            bitmap.UnlockBits(data);
        }
    }

    /// <summary>
    /// Unpacks the bitmap area named by region into pixels as ARGB ints, row-major with region.c()
    /// entries per row. Writes go through a raw pointer with no bounds check, so pixels must have
    /// room for every pixel of the region; formats not listed leave pixels unchanged.
    /// </summary>
    internal unsafe static void ReadArgbPixels(Bitmap bitmap, int[] pixels, ImageRegion region)
    {
        Rectangle rect = new Rectangle(region.GetLeft(), region.GetTop(), region.c(), region.t());
        region = new ImageRegion(0, 0, rect.Width, rect.Height);
        // A read-only lock is enough because nothing is written back to the bitmap.
        BitmapData data = bitmap.LockBits(rect, ImageLockMode.ReadOnly, bitmap.PixelFormat);
        int[] paletteArgb = null;
        // For indexed formats the palette is turned into ints once, so each pixel costs one array
        // lookup; that array is bounds-checked, so an index past the palette's length throws.
        if ((bitmap.PixelFormat & PixelFormat.Indexed) == PixelFormat.Indexed)
        {
            Color[] palEntries = bitmap.Palette.Entries;
            paletteArgb = new int[palEntries.Length];
            for (int i = 0; i < palEntries.Length; i++)
            {
                paletteArgb[i] = palEntries[i].ToArgb();
            }
        }

        try
        {
            // Pins pixels so the garbage collector cannot move it while rgbValues is used as a raw
            // pointer.
            fixed (int* rgbValues = pixels)
            {
                byte* scan = (byte*)data.Scan0.ToPointer();
                switch (bitmap.PixelFormat)
                {
                    // Walks each row bit by bit, most significant bit first within a byte, loading
                    // one little-endian 32-bit word at a time.
                    case PixelFormat.Format1bppIndexed:
                    {
                        // Example for n() 10 and b() 13: firstByte 1, firstBit 5, endByte 1,
                        // endBit 2; the row yields bits 5, 4 and 3 of byte 1, i.e. pixels 10, 11
                        // and 12.
                        int firstWordOffset = region.n() / 32 * 4;
                        int firstByte = region.n() / 8;
                        int firstBit = 7 - region.n() % 8;
                        int endByte = region.b() / 8;
                        int endBit = 7 - region.b() % 8;
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int rowOffset = y * data.Stride;
                            // Each row starts by loading the word that holds its first column;
                            // later words are loaded only as the walk crosses into them.
                            int word = *(int*)(scan + firstWordOffset + rowOffset);
                            int byteIndex = firstByte;
                            int bit = firstBit;
                            int byteShift = byteIndex % 4 * 8;
                            int targetIndex = (y - region.B()) * region.c();
                            // The walk stops on reaching the byte and bit position of column
                            // region.b(), not on a pixel count.
                            while (byteIndex != endByte || bit != endBit)
                            {
                                // + binds tighter than >>, so the word is shifted by byteShift +
                                // bit; byteShift places the byte inside the little-endian int.
                                int index = word >> byteShift + bit;
                                index &= 1;
                                rgbValues[targetIndex++] = paletteArgb[index];
                                bit--;
                                if (bit < 0)
                                {
                                    bit = 7;
                                    byteIndex++;
                                    byteShift = byteIndex % 4 * 8;
                                    // byteShift 0 means a new word has begun, and byteIndex is
                                    // then its byte offset; the load is skipped at the end
                                    // position so no word past the last pixel is read.
                                    if (byteShift == 0 && (bit != endBit || byteIndex != endByte))
                                    {
                                        word = *(int*)(scan + byteIndex + rowOffset);
                                    }
                                }
                            }
                        }

                        break;
                    }
                    // Walks each row a nibble at a time, high nibble first, with the same
                    // word-loading scheme as the 1bpp case.
                    case PixelFormat.Format4bppIndexed:
                    {
                        int firstWordOffset = region.n() / 8 * 4;
                        int firstByte = region.n() / 2;
                        // An even column starts at shift 4, the high nibble; an odd one at shift
                        // 0, the low nibble; endShift follows the same rule for region.b().
                        int firstShift = 4 - region.n() % 2 * 4;
                        int endByte = region.b() / 2;
                        int endShift = 4 - region.b() % 2 * 4;
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int rowOffset = y * data.Stride;
                            int word = *(int*)(scan + firstWordOffset + rowOffset);
                            int byteIndex = firstByte;
                            int shift = firstShift;
                            int byteShift = byteIndex % 4 * 8;
                            int targetIndex = (y - region.B()) * region.c();
                            // Example for n() 3 and b() 6: start byte 1 shift 0, end byte 3 shift
                            // 4, yielding pixels 3, 4 and 5.
                            while (byteIndex != endByte || shift != endShift)
                            {
                                int index = word >> byteShift + shift;
                                index &= 15;
                                rgbValues[targetIndex++] = paletteArgb[index];
                                shift -= 4;
                                if (shift < 0)
                                {
                                    shift = 4;
                                    byteIndex++;
                                    byteShift = byteIndex % 4 * 8;
                                    if (byteShift == 0 && (shift != endShift || byteIndex != endByte))
                                    {
                                        word = *(int*)(scan + byteIndex + rowOffset);
                                    }
                                }
                            }
                        }

                        break;
                    }
                    // Each byte is a palette index looked up in paletteArgb.
                    case PixelFormat.Format8bppIndexed:
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int targetIndex = (y - region.B()) * region.c();
                            int rowOffset = y * data.Stride;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                byte index = scan[x + rowOffset];
                                rgbValues[targetIndex++] = paletteArgb[index];
                            }
                        }

                        break;
                    // Alpha comes out as 0 or 255 only, from bit 15. Channels scale by 255 / 31
                    // with rounding, so 31 gives 255 and 16 gives 131.6 + 0.5, truncated to 132.
                    case PixelFormat.Format16bppArgb1555:
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int targetIndex = (y - region.B()) * region.c();
                            int rowOffset = y * data.Stride;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                // value is signed, so >> copies the sign bit, but each & 0x1F
                                // keeps only the five channel bits.
                                short value = *(short*)(scan + x * 2 + rowOffset);
                                // -16777216 is 0xFF000000, an opaque alpha with all color bits
                                // clear.
                                int argb = -16777216;
                                if ((value & 0x8000) == 0)
                                {
                                    argb = 0;
                                }

                                int red = (int)(((value >> 10) & 0x1F) * 8.225806451612902 + 0.5);
                                int green = (int)(((value >> 5) & 0x1F) * 8.225806451612902 + 0.5);
                                int blue = (int)((value & 0x1F) * 8.225806451612902 + 0.5);
                                argb |= (red << 16) | (green << 8) | blue;
                                rgbValues[targetIndex++] = argb;
                            }
                        }

                        break;
                    // Dividing by 257 and rounding maps 0..65535 back to 0..255: 38469 gives
                    // 149.68 + 0.5, truncated to 150; the result is opaque gray.
                    case PixelFormat.Format16bppGrayScale:
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int targetIndex = (y - region.B()) * region.c();
                            int rowOffset = y * data.Stride;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                int gray = (int)(*(ushort*)(scan + x * 2 + rowOffset) / 257d + 0.5);
                                int argb = -16777216 | (gray << 16) | (gray << 8) | gray;
                                rgbValues[targetIndex++] = argb;
                            }
                        }

                        break;
                    // Same five-bit scaling as 1555, with alpha forced to 255 because this format
                    // stores none.
                    case PixelFormat.Format16bppRgb555:
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int targetIndex = (y - region.B()) * region.c();
                            int rowOffset = y * data.Stride;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                short value = *(short*)(scan + x * 2 + rowOffset);
                                int red = (int)(((value >> 10) & 0x1F) * 8.225806451612902 + 0.5);
                                int green = (int)(((value >> 5) & 0x1F) * 8.225806451612902 + 0.5);
                                int blue = (int)((value & 0x1F) * 8.225806451612902 + 0.5);
                                int argb = -16777216 | (red << 16) | (green << 8) | blue;
                                rgbValues[targetIndex++] = argb;
                            }
                        }

                        break;
                    // Green uses six bits scaled by 255 / 63: 32 gives 129.52 + 0.5, truncated to
                    // 130; red sits at bit 11.
                    case PixelFormat.Format16bppRgb565:
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int targetIndex = (y - region.B()) * region.c();
                            int rowOffset = y * data.Stride;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                short value = *(short*)(scan + x * 2 + rowOffset);
                                int red = (int)(((value >> 11) & 0x1F) * 8.225806451612902 + 0.5);
                                int green = (int)(((value >> 5) & 0x3F) * 4.047619047619048 + 0.5);
                                int blue = (int)((value & 0x1F) * 8.225806451612902 + 0.5);
                                int argb = -16777216 | (red << 16) | (green << 8) | blue;
                                rgbValues[targetIndex++] = argb;
                            }
                        }

                        break;
                    // Loads four bytes per pixel and the OR with 0xFF000000 replaces the foreign
                    // fourth byte with opaque alpha; the same last-pixel split as the writer keeps
                    // the final load within the pixel's own three bytes.
                    case PixelFormat.Format24bppRgb:
                    {
                        bool noPadding = data.Stride % 3 == 0;
                        int bottom = region.m();
                        bool lastRowSeparate = false;
                        if (noPadding && rect.Bottom == bitmap.Height && rect.Right == bitmap.Width)
                        {
                            lastRowSeparate = true;
                            bottom--;
                        }

                        for (int y = region.B(); y < bottom; y++)
                        {
                            int targetIndex = (y - region.B()) * region.c();
                            int rowOffset = y * data.Stride;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                int argb = *(int*)(scan + x * 3 + rowOffset) | -16777216;
                                rgbValues[targetIndex++] = argb;
                            }
                        }

                        if (lastRowSeparate)
                        {
                            int targetIndex = (bottom - region.B()) * region.c();
                            int rowOffset = bottom * data.Stride;
                            int lastX = region.b() - 1;
                            for (int x = region.n(); x < lastX; x++)
                            {
                                int argb = *(int*)(scan + x * 3 + rowOffset) | -16777216;
                                rgbValues[targetIndex++] = argb;
                            }

                            // The final pixel's three bytes are read separately and assembled as
                            // blue, green and red.
                            int lastOffset = lastX * 3;
                            byte red = scan[lastOffset + rowOffset + 2];
                            byte green = scan[lastOffset + rowOffset + 1];
                            byte blue = scan[lastOffset + rowOffset];
                            int lastArgb = -16777216 | (red << 16) | (green << 8) | blue;
                            rgbValues[targetIndex] = lastArgb;
                        }

                        break;
                    }
                    // Alpha is forced to 255 because this format's fourth byte carries no alpha.
                    case PixelFormat.Format32bppRgb:
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int targetIndex = (y - region.B()) * region.c();
                            int rowOffset = y * data.Stride;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                int argb = *(int*)(scan + x * 4 + rowOffset);
                                argb |= -16777216;
                                rgbValues[targetIndex++] = argb;
                            }
                        }

                        break;
                    // Values are copied as stored; premultiplied data is not divided back out.
                    case PixelFormat.Format32bppPArgb:
                    case PixelFormat.Format32bppArgb:
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int targetIndex = (y - region.B()) * region.c();
                            int rowOffset = y * data.Stride;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                int argb = *(int*)(scan + x * 4 + rowOffset);
                                rgbValues[targetIndex++] = argb;
                            }
                        }

                        break;
                    // Each 16-bit channel is divided by 257 and rounded back to eight bits; the
                    // result is opaque.
                    case PixelFormat.Format48bppRgb:
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int targetIndex = (y - region.B()) * region.c();
                            int rowOffset = y * data.Stride;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                int red = (int)(*(ushort*)(scan + x * 6 + rowOffset + 4) / 257d + 0.5);
                                int green = (int)(*(ushort*)(scan + x * 6 + rowOffset + 2) / 257d + 0.5);
                                int blue = (int)(*(ushort*)(scan + x * 6 + rowOffset) / 257d + 0.5);
                                int argb = -16777216 | (red << 16) | (green << 8) | blue;
                                rgbValues[targetIndex++] = argb;
                            }
                        }

                        break;
                    // Like 48bpp but with alpha read from the word at byte offset 6 and kept.
                    case PixelFormat.Format64bppPArgb:
                    case PixelFormat.Format64bppArgb:
                        for (int y = region.B(); y < region.m(); y++)
                        {
                            int targetIndex = (y - region.B()) * region.c();
                            int rowOffset = y * data.Stride;
                            for (int x = region.n(); x < region.b(); x++)
                            {
                                int alpha = (int)(*(ushort*)(scan + x * 8 + rowOffset + 6) / 257d + 0.5);
                                int red = (int)(*(ushort*)(scan + x * 8 + rowOffset + 4) / 257d + 0.5);
                                int green = (int)(*(ushort*)(scan + x * 8 + rowOffset + 2) / 257d + 0.5);
                                int blue = (int)(*(ushort*)(scan + x * 8 + rowOffset) / 257d + 0.5);
                                int argb = (alpha << 24) | (red << 16) | (green << 8) | blue;
                                rgbValues[targetIndex++] = argb;
                            }
                        }

                        break;
                    // Formats not listed leave pixels unchanged.
                    default:
                        break;
                }
            }
        }
        finally
        {
            bitmap.UnlockBits(data);
        }
    }

    /// <summary>
    /// Same unpacking as ReadArgbPixels but fills a Color array: palette entries are copied as they
    /// are and other formats go through Color.FromArgb. colors is a managed array, so an undersized
    /// array throws instead of being written past its end.
    /// </summary>
    [MarkerAttribute("Remove this attribute when this method in use.")]
    internal unsafe static void ReadBitmapColors(Bitmap bitmap, Color[] colors, ImageRegion region)
    {
        Rectangle rect = new Rectangle(region.GetLeft(), region.GetTop(), region.c(), region.t());
        region = new ImageRegion(0, 0, rect.Width, rect.Height);
        BitmapData data = bitmap.LockBits(rect, ImageLockMode.ReadOnly, bitmap.PixelFormat);
        Color[] palEntries = null;
        // Only indexed formats read palEntries; for others it stays null and is never touched.
        if ((bitmap.PixelFormat & PixelFormat.Indexed) == PixelFormat.Indexed)
        {
            palEntries = bitmap.Palette.Entries;
        }

        try
        {
            byte* scan = (byte*)data.Scan0.ToPointer();
            switch (bitmap.PixelFormat)
            {
                // Same bit walk as the 1bpp case in ReadArgbPixels, producing palette Colors.
                case PixelFormat.Format1bppIndexed:
                {
                    int firstWordOffset = region.n() / 32 * 4;
                    int firstByte = region.n() / 8;
                    int firstBit = 7 - region.n() % 8;
                    int endByte = region.b() / 8;
                    int endBit = 7 - region.b() % 8;
                    for (int y = region.B(); y < region.m(); y++)
                    {
                        int rowOffset = y * data.Stride;
                        int word = *(int*)(scan + firstWordOffset + rowOffset);
                        int byteIndex = firstByte;
                        int bit = firstBit;
                        int byteShift = byteIndex % 4 * 8;
                        int targetIndex = (y - region.B()) * region.c();
                        while (byteIndex != endByte || bit != endBit)
                        {
                            int index = word >> byteShift + bit;
                            index &= 1;
                            colors[targetIndex++] = palEntries[index];
                            bit--;
                            if (bit < 0)
                            {
                                bit = 7;
                                byteIndex++;
                                byteShift = byteIndex % 4 * 8;
                                // A new word is loaded only on entering it before the end
                                // position, as in ReadArgbPixels.
                                if (byteShift == 0 && (bit != endBit || byteIndex != endByte))
                                {
                                    word = *(int*)(scan + byteIndex + rowOffset);
                                }
                            }
                        }
                    }

                    break;
                }
                // Same nibble walk as ReadArgbPixels, high nibble first.
                case PixelFormat.Format4bppIndexed:
                {
                    int firstWordOffset = region.n() / 8 * 4;
                    int firstByte = region.n() / 2;
                    int firstShift = 4 - region.n() % 2 * 4;
                    int endByte = region.b() / 2;
                    int endShift = 4 - region.b() % 2 * 4;
                    for (int y = region.B(); y < region.m(); y++)
                    {
                        int rowOffset = y * data.Stride;
                        int word = *(int*)(scan + firstWordOffset + rowOffset);
                        int byteIndex = firstByte;
                        int shift = firstShift;
                        int byteShift = byteIndex % 4 * 8;
                        int targetIndex = (y - region.B()) * region.c();
                        while (byteIndex != endByte || shift != endShift)
                        {
                            int index = word >> byteShift + shift;
                            index &= 0xF;
                            colors[targetIndex++] = palEntries[index];
                            shift -= 4;
                            if (shift < 0)
                            {
                                shift = 4;
                                byteIndex++;
                                byteShift = byteIndex % 4 * 8;
                                if (byteShift == 0 && (shift != endShift || byteIndex != endByte))
                                {
                                    word = *(int*)(scan + byteIndex + rowOffset);
                                }
                            }
                        }
                    }

                    break;
                }
                // An index past the palette's length throws from the array access.
                case PixelFormat.Format8bppIndexed:
                    for (int y = region.B(); y < region.m(); y++)
                    {
                        int targetIndex = (y - region.B()) * region.c();
                        int rowOffset = y * data.Stride;
                        for (int x = region.n(); x < region.b(); x++)
                        {
                            byte index = scan[x + rowOffset];
                            colors[targetIndex++] = palEntries[index];
                        }
                    }

                    break;
                // Alpha is 0 or 255 from bit 15; channels scale by 255 / 31 with rounding.
                case PixelFormat.Format16bppArgb1555:
                    for (int y = region.B(); y < region.m(); y++)
                    {
                        int targetIndex = (y - region.B()) * region.c();
                        int rowOffset = y * data.Stride;
                        for (int x = region.n(); x < region.b(); x++)
                        {
                            short value = *(short*)(scan + x * 2 + rowOffset);
                            int argb = -16777216;
                            if ((value & 0x8000) == 0)
                            {
                                argb = 0;
                            }

                            int red = (int)(((value >> 10) & 0x1F) * 8.225806451612902 + 0.5);
                            int green = (int)(((value >> 5) & 0x1F) * 8.225806451612902 + 0.5);
                            int blue = (int)((value & 0x1F) * 8.225806451612902 + 0.5);
                            argb |= (red << 16) | (green << 8) | blue;
                            colors[targetIndex++] = Color.FromArgb(argb);
                        }
                    }

                    break;
                // 16-bit gray divided by 257 with rounding gives an opaque gray Color.
                case PixelFormat.Format16bppGrayScale:
                    for (int y = region.B(); y < region.m(); y++)
                    {
                        int targetIndex = (y - region.B()) * region.c();
                        int rowOffset = y * data.Stride;
                        for (int x = region.n(); x < region.b(); x++)
                        {
                            int gray = (int)(*(ushort*)(scan + x * 2 + rowOffset) / 257d + 0.5);
                            int argb = -16777216 | (gray << 16) | (gray << 8) | gray;
                            colors[targetIndex++] = Color.FromArgb(argb);
                        }
                    }

                    break;
                // Five bits per channel scaled by 255 / 31; alpha forced to 255.
                case PixelFormat.Format16bppRgb555:
                    for (int y = region.B(); y < region.m(); y++)
                    {
                        int targetIndex = (y - region.B()) * region.c();
                        int rowOffset = y * data.Stride;
                        for (int x = region.n(); x < region.b(); x++)
                        {
                            short value = *(short*)(scan + x * 2 + rowOffset);
                            int red = (int)(((value >> 10) & 0x1F) * 8.225806451612902 + 0.5);
                            int green = (int)(((value >> 5) & 0x1F) * 8.225806451612902 + 0.5);
                            int blue = (int)((value & 0x1F) * 8.225806451612902 + 0.5);
                            int argb = -16777216 | (red << 16) | (green << 8) | blue;
                            colors[targetIndex++] = Color.FromArgb(argb);
                        }
                    }

                    break;
                // Six-bit green scaled by 255 / 63; red sits at bit 11.
                case PixelFormat.Format16bppRgb565:
                    for (int y = region.B(); y < region.m(); y++)
                    {
                        int targetIndex = (y - region.B()) * region.c();
                        int rowOffset = y * data.Stride;
                        for (int x = region.n(); x < region.b(); x++)
                        {
                            short value = *(short*)(scan + x * 2 + rowOffset);
                            int red = (int)(((value >> 11) & 0x1F) * 8.225806451612902 + 0.5);
                            int green = (int)(((value >> 5) & 0x3F) * 4.047619047619048 + 0.5);
                            int blue = (int)((value & 0x1F) * 8.225806451612902 + 0.5);
                            int argb = -16777216 | (red << 16) | (green << 8) | blue;
                            colors[targetIndex++] = Color.FromArgb(argb);
                        }
                    }

                    break;
                // Same split as ReadArgbPixels: the final pixel of a final row at the bitmap's
                // bottom-right corner is read byte by byte.
                case PixelFormat.Format24bppRgb:
                {
                    bool noPadding = data.Stride % 3 == 0;
                    int bottom = region.m();
                    bool lastRowSeparate = false;
                    if (noPadding && rect.Bottom == bitmap.Height && rect.Right == bitmap.Width)
                    {
                        lastRowSeparate = true;
                        bottom--;
                    }

                    for (int y = region.B(); y < bottom; y++)
                    {
                        int targetIndex = (y - region.B()) * region.c();
                        int rowOffset = y * data.Stride;
                        for (int x = region.n(); x < region.b(); x++)
                        {
                            // OR with 0xFF000000 replaces the foreign fourth byte with opaque
                            // alpha.
                            int argb = *(int*)(scan + x * 3 + rowOffset) | -16777216;
                            colors[targetIndex++] = Color.FromArgb(argb);
                        }
                    }

                    if (lastRowSeparate)
                    {
                        int targetIndex = (bottom - region.B()) * region.c();
                        int rowOffset = bottom * data.Stride;
                        int lastX = region.b() - 1;
                        for (int x = region.n(); x < lastX; x++)
                        {
                            int argb = *(int*)(scan + x * 3 + rowOffset) | -16777216;
                            colors[targetIndex++] = Color.FromArgb(argb);
                        }

                        // The last pixel's bytes are blue, green, red at offsets 0, 1, 2.
                        int lastOffset = lastX * 3;
                        byte red = scan[lastOffset + rowOffset + 2];
                        byte green = scan[lastOffset + rowOffset + 1];
                        byte blue = scan[lastOffset + rowOffset];
                        int lastArgb = -16777216 | (red << 16) | (green << 8) | blue;
                        colors[targetIndex] = Color.FromArgb(lastArgb);
                    }

                    break;
                }
                // Alpha forced to 255.
                case PixelFormat.Format32bppRgb:
                    for (int y = region.B(); y < region.m(); y++)
                    {
                        int targetIndex = (y - region.B()) * region.c();
                        int rowOffset = y * data.Stride;
                        for (int x = region.n(); x < region.b(); x++)
                        {
                            int argb = *(int*)(scan + x * 4 + rowOffset);
                            argb |= -16777216;
                            colors[targetIndex++] = Color.FromArgb(argb);
                        }
                    }

                    break;
                // Stored values become Colors unchanged, without undoing premultiplication.
                case PixelFormat.Format32bppPArgb:
                case PixelFormat.Format32bppArgb:
                    for (int y = region.B(); y < region.m(); y++)
                    {
                        int targetIndex = (y - region.B()) * region.c();
                        int rowOffset = y * data.Stride;
                        for (int x = region.n(); x < region.b(); x++)
                        {
                            int argb = *(int*)(scan + x * 4 + rowOffset);
                            colors[targetIndex++] = Color.FromArgb(argb);
                        }
                    }

                    break;
                // Each 16-bit channel is rounded back to eight bits; the Color is opaque.
                case PixelFormat.Format48bppRgb:
                    for (int y = region.B(); y < region.m(); y++)
                    {
                        int targetIndex = (y - region.B()) * region.c();
                        int rowOffset = y * data.Stride;
                        for (int x = region.n(); x < region.b(); x++)
                        {
                            int red = (int)(*(ushort*)(scan + x * 6 + rowOffset + 4) / 257d + 0.5);
                            int green = (int)(*(ushort*)(scan + x * 6 + rowOffset + 2) / 257d + 0.5);
                            int blue = (int)(*(ushort*)(scan + x * 6 + rowOffset) / 257d + 0.5);
                            int argb = -16777216 | (red << 16) | (green << 8) | blue;
                            colors[targetIndex++] = Color.FromArgb(argb);
                        }
                    }

                    break;
                // All four 16-bit channels, alpha included, are rounded back to eight bits.
                case PixelFormat.Format64bppPArgb:
                case PixelFormat.Format64bppArgb:
                    for (int y = region.B(); y < region.m(); y++)
                    {
                        int targetIndex = (y - region.B()) * region.c();
                        int rowOffset = y * data.Stride;
                        for (int x = region.n(); x < region.b(); x++)
                        {
                            int alpha = (int)(*(ushort*)(scan + x * 8 + rowOffset + 6) / 257d + 0.5);
                            int red = (int)(*(ushort*)(scan + x * 8 + rowOffset + 4) / 257d + 0.5);
                            int green = (int)(*(ushort*)(scan + x * 8 + rowOffset + 2) / 257d + 0.5);
                            int blue = (int)(*(ushort*)(scan + x * 8 + rowOffset) / 257d + 0.5);
                            int argb = (alpha << 24) | (red << 16) | (green << 8) | blue;
                            colors[targetIndex++] = Color.FromArgb(argb);
                        }
                    }

                    break;
                // Formats not listed leave colors unchanged.
                default:
                    break;
            }
        }
        finally
        {
            bitmap.UnlockBits(data);
        }
    }

    /// <summary>
    /// Same packing as WriteArgbPixels but reads each source value with Color.ToArgb, and starts
    /// from a write-only lock, switching to read-write only when bytes beside the region must be
    /// kept.
    /// </summary>
    [MarkerAttribute("Remove this attribute when this method in use.")]
    internal unsafe static void WriteBitmapColors(Bitmap bitmap, Color[] colors, ImageRegion region, ColorPalette3 palette)
    {
        Rectangle rect = new Rectangle(region.GetLeft(), region.GetTop(), region.c(), region.t());
        region = new ImageRegion(0, 0, rect.Width, rect.Height);
        // WriteOnly lets GDI+ skip copying the old pixels in; the condition below switches to
        // ReadWrite where old bytes are needed.
        ImageLockMode lockMode = ImageLockMode.WriteOnly;
        // ReadWrite is chosen for 24bpp, and for 1bpp or 4bpp when the first column does not start
        // a 32-bit word, or the end column stops inside one short of the bitmap's width.
        if (bitmap.PixelFormat == PixelFormat.Format24bppRgb || bitmap.PixelFormat == PixelFormat.Format1bppIndexed && (region.n() % 32 != 0 || region.b() % 32 != 0 && region.b() < bitmap.Width) || bitmap.PixelFormat == PixelFormat.Format4bppIndexed && (region.n() % 8 != 0 || region.b() % 8 != 0 && region.b() < bitmap.Width))
        {
            lockMode = ImageLockMode.ReadWrite;
        }

        BitmapData data = bitmap.LockBits(rect, lockMode, bitmap.PixelFormat);
        try
        {
            byte* scan = (byte*)data.Scan0.ToPointer();
            switch (bitmap.PixelFormat)
            {
                case PixelFormat.Format1bppIndexed:
                {
                    int leadMask = 0;
                    int trailMask = 0;
                    int singleWordMask = 0;
                    bool hasLead = false;
                    bool hasTrail = false;
                    // With WriteOnly every mask stays zero: for 1bpp that lock means the first
                    // column starts a word and the end column is word-aligned or at the bitmap's
                    // width, so no pixels beside the region need keeping.
                    if (lockMode == ImageLockMode.ReadWrite)
                    {
                        int leadBits = region.n() % 32;
                        int trailBits = region.b() % 32;
                        if (leadBits != 0)
                        {
                            // Example with leadBits 3: 0xE0000000, byte-swapped to 0x000000E0,
                            // keeps the three pixels before the region in the first word.
                            leadMask = ~((1 << (32 - leadBits)) - 1);
                            leadMask = (leadMask << 24) | ((leadMask & 0xFF00) << 8) | ((leadMask & 0xFF0000) >> 8) | ((leadMask >> 24) & 0xFF);
                        }

                        if (trailBits != 0)
                        {
                            trailMask = (1 << (32 - trailBits)) - 1;
                            // Example with trailBits 3: 0x1FFFFFFF becomes 0xFFFFFF1F, keeping
                            // every pixel after the region in the last word.
                            trailMask = (trailMask << 24) | ((trailMask & 0xFF00) << 8) | ((trailMask & 0xFF0000) >> 8) | ((trailMask >> 24) & 0xFF);
                        }

                        // The region fits in one word, so that word needs both masks.
                        if ((region.b() - 1) / 32 == region.n() / 32)
                        {
                            singleWordMask = leadMask | trailMask;
                        }

                        hasLead = leadMask != 0;
                        // Trailing pixels are kept only when the bitmap extends past region.b().
                        hasTrail = bitmap.Width - region.b() > 0 && trailMask != 0;
                    }

                    ColorIndexMapper mapper = new ColorIndexMapper(palette);
                    int firstByteBase = region.n() % 32 / 8 * 8;
                    // Bit position of the first pixel inside the little-endian int; n() 10 gives 8
                    // + 7 - 2 = 13.
                    int firstShift = firstByteBase + 7 - region.n() % 8;
                    int firstWordOffset = region.n() / 32 * 4;
                    int lastWordOffset = region.b() / 32 * 4;
                    bool partialLastWord = region.b() % 32 != 0;
                    for (int y = region.B(); y < region.m(); y++)
                    {
                        int sourceIndex = (y - region.B()) * region.c();
                        int rowOffset = y * data.Stride;
                        int word = 0;
                        // Seeds the first word with kept neighbour bits, or starts from zero when
                        // no mask applies.
                        if (singleWordMask != 0 || hasLead)
                        {
                            word = *(int*)(scan + firstWordOffset + rowOffset);
                            if (singleWordMask != 0)
                            {
                                word &= singleWordMask;
                            }
                            else
                            {
                                word &= leadMask;
                            }
                        }

                        int shift = firstShift;
                        int byteBase = firstByteBase;
                        for (int x = region.n(); x < region.b(); x++)
                        {
                            // Only the low bit of the mapped index is placed at shift.
                            int index = mapper.w0iFd(colors[sourceIndex++].ToArgb());
                            index &= 1;
                            index <<= shift--;
                            word |= index;
                            // A full byte moves to the next one; after byte 3 the word is stored
                            // at the offset of the word holding x.
                            if (shift < byteBase)
                            {
                                if (byteBase == 24)
                                {
                                    *(int*)(scan + x / 32 * 4 + rowOffset) = word;
                                    word = 0;
                                    byteBase = 0;
                                    shift = 7;
                                }
                                else
                                {
                                    byteBase += 8;
                                    shift = byteBase + 7;
                                }
                            }
                        }

                        // A row ending inside a word stores that word here, with kept trailing
                        // pixels ORed in.
                        if (partialLastWord)
                        {
                            int lastOffset = lastWordOffset + rowOffset;
                            if (hasTrail)
                            {
                                int preserved = *(int*)(scan + lastOffset) & trailMask;
                                word |= preserved;
                            }

                            *(int*)(scan + lastOffset) = word;
                        }
                    }

                    break;
                }
                // Same nibble packing as the 4bpp case in WriteArgbPixels, eight pixels per word.
                case PixelFormat.Format4bppIndexed:
                {
                    int leadMask = 0;
                    int trailMask = 0;
                    int singleWordMask = 0;
                    bool hasLead = false;
                    bool hasTrail = false;
                    // Masks are built only under ReadWrite; otherwise whole words are written from
                    // zero.
                    if (lockMode == ImageLockMode.ReadWrite)
                    {
                        int leadPixels = region.n() % 8;
                        int trailPixels = region.b() % 8;
                        if (leadPixels != 0)
                        {
                            // Example with leadPixels 3: 0xFFF00000 swaps to 0x0000F0FF, keeping
                            // pixels 0 to 2.
                            leadMask = ~((1 << (32 - leadPixels * 4)) - 1);
                            leadMask = (leadMask << 24) | ((leadMask & 0xFF00) << 8) | ((leadMask & 0xFF0000) >> 8) | ((leadMask >> 24) & 0xFF);
                        }

                        if (trailPixels != 0)
                        {
                            trailMask = (1 << (32 - trailPixels * 4)) - 1;
                            // Example with trailPixels 3: 0x000FFFFF swaps to 0xFFFF0F00, keeping
                            // pixels 3 to 7.
                            trailMask = (trailMask << 24) | ((trailMask & 0xFF00) << 8) | ((trailMask & 0xFF0000) >> 8) | ((trailMask >> 24) & 0xFF);
                        }

                        if ((region.b() - 1) / 8 == region.n() / 8)
                        {
                            singleWordMask = leadMask | trailMask;
                        }

                        hasLead = leadMask != 0;
                        hasTrail = bitmap.Width - region.b() > 0 && trailMask != 0;
                    }

                    ColorIndexMapper mapper = new ColorIndexMapper(palette);
                    int firstByteBase = region.n() % 8 / 2 * 8;
                    // Even columns start in the high nibble (+4), odd ones in the low nibble; n()
                    // 3 gives shift 8.
                    int firstShift = firstByteBase + (1 - region.n() % 2) * 4;
                    int firstWordOffset = region.n() / 8 * 4;
                    int lastWordOffset = region.b() / 8 * 4;
                    bool partialLastWord = region.b() % 8 != 0;
                    for (int y = region.B(); y < region.m(); y++)
                    {
                        int sourceIndex = (y - region.B()) * region.c();
                        int rowOffset = y * data.Stride;
                        int word = 0;
                        if (singleWordMask != 0 || hasLead)
                        {
                            word = *(int*)(scan + firstWordOffset + rowOffset);
                            if (singleWordMask != 0)
                            {
                                word &= singleWordMask;
                            }
                            else
                            {
                                word &= leadMask;
                            }
                        }

                        int shift = firstShift;
                        int byteBase = firstByteBase;
                        for (int x = region.n(); x < region.b(); x++)
                        {
                            // Only the low four bits of the mapped index are stored.
                            int index = mapper.w0iFd(colors[sourceIndex++].ToArgb());
                            index &= 0xF;
                            index <<= shift;
                            word |= index;
                            shift -= 4;
                            // After a low nibble the next byte begins at its high nibble; after
                            // byte 3 the word holding x is stored.
                            if (shift < byteBase)
                            {
                                if (byteBase == 24)
                                {
                                    *(int*)(scan + x / 8 * 4 + rowOffset) = word;
                                    word = 0;
                                    shift = 4;
                                    byteBase = 0;
                                }
                                else
                                {
                                    byteBase += 8;
                                    shift = byteBase + 4;
                                }
                            }
                        }

                        // The pending partial last word is stored with its kept trailing nibbles.
                        if (partialLastWord)
                        {
                            int lastOffset = lastWordOffset + rowOffset;
                            if (hasTrail)
                            {
                                int preserved = *(int*)(scan + lastOffset) & trailMask;
                                word |= preserved;
                            }

                            *(int*)(scan + lastOffset) = word;
                        }
                    }

                    break;
                }
                // One byte per pixel; the cast keeps the low eight bits of the mapped index.
                case PixelFormat.Format8bppIndexed:
                {
                    ColorIndexMapper mapper = new ColorIndexMapper(palette);
                    for (int y = region.B(); y < region.m(); y++)
                    {
                        int sourceIndex = (y - region.B()) * region.c();
                        int rowOffset = y * data.Stride;
                        for (int x = region.n(); x < region.b(); x++)
                        {
                            byte index = (byte)mapper.w0iFd(colors[sourceIndex++].ToArgb());
                            scan[x + rowOffset] = index;
                        }
                    }

                    break;
                }
                // Bit 15 is set for any nonzero alpha; channels scale by 31 / 255 with rounding.
                case PixelFormat.Format16bppArgb1555:
                    for (int y = region.B(); y < region.m(); y++)
                    {
                        int sourceIndex = (y - region.B()) * region.c();
                        int rowOffset = y * data.Stride;
                        for (int x = region.n(); x < region.b(); x++)
                        {
                            int argb = colors[sourceIndex++].ToArgb();
                            int alpha = argb >> 24;
                            int red = (argb >> 16) & 0xFF;
                            int green = (argb >> 8) & 0xFF;
                            int blue = argb & 0xFF;
                            int value = (alpha == 0) ? 0 : 0x8000;
                            value |= (int)(red * 0.1215686274509804 + 0.5) << 10;
                            value |= (int)(green * 0.1215686274509804 + 0.5) << 5;
                            value |= (int)(blue * 0.1215686274509804 + 0.5);
                            *(short*)(scan + x * 2 + rowOffset) = (short)value;
                        }
                    }

                    break;
                // Luma weights times 257 give 0..65535; alpha is dropped.
                case PixelFormat.Format16bppGrayScale:
                    for (int y = region.B(); y < region.m(); y++)
                    {
                        int sourceIndex = (y - region.B()) * region.c();
                        int rowOffset = y * data.Stride;
                        for (int x = region.n(); x < region.b(); x++)
                        {
                            int argb = colors[sourceIndex++].ToArgb();
                            int red = (argb >> 16) & 0xFF;
                            int green = (argb >> 8) & 0xFF;
                            int blue = argb & 0xFF;
                            short gray = (short)(ushort)((red * 0.299 + green * 0.587 + blue * 0.114) * 257d + 0.5);
                            *(short*)(scan + x * 2 + rowOffset) = gray;
                        }
                    }

                    break;
                // Five bits per channel with bit 15 left at zero.
                case PixelFormat.Format16bppRgb555:
                    for (int y = region.B(); y < region.m(); y++)
                    {
                        int sourceIndex = (y - region.B()) * region.c();
                        int rowOffset = y * data.Stride;
                        for (int x = region.n(); x < region.b(); x++)
                        {
                            int argb = colors[sourceIndex++].ToArgb();
                            int red = (argb >> 16) & 0xFF;
                            int green = (argb >> 8) & 0xFF;
                            int blue = argb & 0xFF;
                            int value = 0;
                            value |= (int)(red * 0.1215686274509804 + 0.5) << 10;
                            value |= (int)(green * 0.1215686274509804 + 0.5) << 5;
                            value |= (int)(blue * 0.1215686274509804 + 0.5);
                            *(short*)(scan + x * 2 + rowOffset) = (short)value;
                        }
                    }

                    break;
                // Six-bit green scaled by 63 / 255; red moves to bit 11.
                case PixelFormat.Format16bppRgb565:
                    for (int y = region.B(); y < region.m(); y++)
                    {
                        int sourceIndex = (y - region.B()) * region.c();
                        int rowOffset = y * data.Stride;
                        for (int x = region.n(); x < region.b(); x++)
                        {
                            int argb = colors[sourceIndex++].ToArgb();
                            int red = (argb >> 16) & 0xFF;
                            int green = (argb >> 8) & 0xFF;
                            int blue = argb & 0xFF;
                            int value = 0;
                            value |= (int)(red * 0.1215686274509804 + 0.5) << 11;
                            value |= (int)(green * 0.2470588235294117 + 0.5) << 5;
                            value |= (int)(blue * 0.1215686274509804 + 0.5);
                            *(short*)(scan + x * 2 + rowOffset) = (short)value;
                        }
                    }

                    break;
                // Four-byte stores that read back the fourth byte, with the final pixel at the
                // bitmap's bottom-right corner written byte by byte.
                case PixelFormat.Format24bppRgb:
                {
                    bool noPadding = data.Stride % 3 == 0;
                    int bottom = region.m();
                    bool lastRowSeparate = false;
                    if (noPadding && rect.Bottom == bitmap.Height && rect.Right == bitmap.Width)
                    {
                        lastRowSeparate = true;
                        bottom--;
                    }

                    for (int y = region.B(); y < bottom; y++)
                    {
                        int sourceIndex = (y - region.B()) * region.c();
                        int rowOffset = y * data.Stride;
                        for (int x = region.n(); x < region.b(); x++)
                        {
                            int offset = x * 3 + rowOffset;
                            // The low three bytes hold blue, green, red; the fourth byte keeps its
                            // old value via scan[offset + 3].
                            int value = colors[sourceIndex++].ToArgb() & 0xFFFFFF;
                            value |= scan[offset + 3] << 24;
                            *(int*)(scan + offset) = value;
                        }
                    }

                    if (lastRowSeparate)
                    {
                        int sourceIndex = (bottom - region.B()) * region.c();
                        int rowOffset = bottom * data.Stride;
                        int lastX = region.b() - 1;
                        for (int x = region.n(); x < lastX; x++)
                        {
                            int offset = x * 3 + rowOffset;
                            int value = colors[sourceIndex++].ToArgb() & 0xFFFFFF;
                            value |= scan[offset + 3] << 24;
                            *(int*)(scan + offset) = value;
                        }

                        // The final pixel is stored as three single bytes so nothing past it is
                        // touched.
                        int lastPixel = colors[sourceIndex].ToArgb();
                        byte red = (byte)(lastPixel >> 16);
                        byte green = (byte)(lastPixel >> 8);
                        byte blue = (byte)lastPixel;
                        int lastOffset = lastX * 3 + rowOffset;
                        scan[lastOffset++] = blue;
                        scan[lastOffset++] = green;
                        scan[lastOffset] = red;
                    }

                    break;
                }
                // The int is stored unchanged, alpha byte included.
                case PixelFormat.Format32bppRgb:
                    for (int y = region.B(); y < region.m(); y++)
                    {
                        int sourceIndex = (y - region.B()) * region.c();
                        int rowOffset = y * data.Stride;
                        for (int x = region.n(); x < region.b(); x++)
                        {
                            int argb = colors[sourceIndex++].ToArgb();
                            *(int*)(scan + x * 4 + rowOffset) = argb;
                        }
                    }

                    break;
                // Values are stored without premultiplying, for PArgb as well.
                case PixelFormat.Format32bppPArgb:
                case PixelFormat.Format32bppArgb:
                    for (int y = region.B(); y < region.m(); y++)
                    {
                        int sourceIndex = (y - region.B()) * region.c();
                        int rowOffset = y * data.Stride;
                        for (int x = region.n(); x < region.b(); x++)
                        {
                            int argb = colors[sourceIndex++].ToArgb();
                            *(int*)(scan + x * 4 + rowOffset) = argb;
                        }
                    }

                    break;
                // Channels times 257 fill 16-bit words in blue, green, red order; alpha is
                // dropped.
                case PixelFormat.Format48bppRgb:
                    for (int y = region.B(); y < region.m(); y++)
                    {
                        int sourceIndex = (y - region.B()) * region.c();
                        int rowOffset = y * data.Stride;
                        for (int x = region.n(); x < region.b(); x++)
                        {
                            int argb = colors[sourceIndex++].ToArgb();
                            int offset = x * 6 + rowOffset;
                            int red = (argb >> 16) & 0xFF;
                            int green = (argb >> 8) & 0xFF;
                            int blue = argb & 0xFF;
                            *(short*)(scan + offset) = (short)(blue * 257);
                            *(short*)(scan + offset + 2) = (short)(green * 257);
                            *(short*)(scan + offset + 4) = (short)(red * 257);
                        }
                    }

                    break;
                // All four channels times 257; alpha sits at bits 48 to 63.
                case PixelFormat.Format64bppPArgb:
                case PixelFormat.Format64bppArgb:
                    for (int y = region.B(); y < region.m(); y++)
                    {
                        int sourceIndex = (y - region.B()) * region.c();
                        int rowOffset = y * data.Stride;
                        for (int x = region.n(); x < region.b(); x++)
                        {
                            int argb = colors[sourceIndex++].ToArgb();
                            int alpha = (argb >> 24) & 0xFF;
                            int red = (argb >> 16) & 0xFF;
                            int green = (argb >> 8) & 0xFF;
                            int blue = argb & 0xFF;
                            long value = alpha * 257L << 48 | red * 257L << 32 | green * 257L << 16 | blue * 257L;
                            *(long*)(scan + x * 8 + rowOffset) = value;
                        }
                    }

                    break;
                // Formats not listed leave the bitmap unchanged.
                default:
                    break;
            }
        }
        finally
        {
            // Unlocks even when a conversion throws.
            bitmap.UnlockBits(data);
        }
    }

    /// <summary>
    /// Draws bitmap rotated about its centre onto a new canvas filled with background, either the
    /// source's size or, when expand is set, the bounding box of the rotated image. The caller owns
    /// the returned bitmap; on failure the new canvas is disposed before the exception moves on.
    /// </summary>
    [MarkerAttribute("Remove this attribute when this method in use.")]
    internal static Bitmap RotateBitmap(Bitmap bitmap, float angle, bool expand, Color background)
    {
        // Brings the angle into 0..360 so 0 and 360, or -90 and 270, are treated alike.
        angle = BitmapTransforms.NormalizeAngle(angle);
        // A near-zero angle returns the input instance itself, not a copy, so a caller that
        // disposes both would dispose it twice.
        if (angle < float.Epsilon)
        {
            return bitmap;
        }

        Bitmap rotated = null;
        try
        {
            if (expand)
            {
                // Expanding sizes the canvas to the rotated image's bounding box, e.g. a 100 by 50
                // image at 30 degrees gets 111 by 93.
                Size size = BitmapTransforms.GetRotatedSize(bitmap.Width, bitmap.Height, angle);
                rotated = new Bitmap(size.Width, size.Height);
            }
            else
            {
                rotated = new Bitmap(bitmap.Width, bitmap.Height);
            }

            using (Graphics graphics = Graphics.FromImage(rotated))
            {
                graphics.Clear(background);
                // GDI+ applies these transforms to points in reverse order: each point is first
                // shifted by half the source size so the source centre sits at the origin, then
                // rotated, then moved to the canvas centre.
                graphics.TranslateTransform((float)rotated.Width / 2f, (float)rotated.Height / 2f);
                graphics.RotateTransform(angle);
                graphics.TranslateTransform((float)(-bitmap.Width) / 2f, (float)(-bitmap.Height) / 2f);
                // Bicubic sampling smooths the edges produced by the non-axis-aligned draw.
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.DrawImage(bitmap, new Point(0, 0));
            }

            return rotated;
        }
        catch
        {
            // Disposes the half-built canvas so a failed rotation does not hold its memory; the
            // exception is rethrown unchanged.
            if (rotated != null)
            {
                rotated.Dispose();
            }

            throw;
        }
    }

    /// <summary>
    /// Returns a blank bitmap of width by height in the default 32bpp ARGB format.
    /// </summary>
    [MarkerAttribute("Remove this attribute when this method in use.")]
    internal static Bitmap CreateBitmap(ByteSource source, int width, int height, ImageFormat format)
    {
        return new Bitmap(width, height);
    }

    /// <summary>
    /// Builds a Bitmap from the result of source.KziFd() after calling source.KziFv(), copies it
    /// pixel for pixel onto a new bitmap of the same size and resolution, disposes the first one,
    /// and returns the copy, which the caller owns.
    /// </summary>
    internal static Bitmap CloneToBitmap(ByteSource source)
    {
        source.KziFv();
        Bitmap original = new Bitmap(source.KziFd());
        Bitmap copy;
        try
        {
            // The copy uses the Bitmap(int, int) default of 32bpp ARGB, whatever format the
            // original had.
            copy = new Bitmap(original.Width, original.Height);
            try
            {
                // Copying the resolution keeps the DPI of the original on the copy.
                copy.SetResolution(
                    original.HorizontalResolution,
                    original.VerticalResolution);
                using (Graphics graphics = Graphics.FromImage(copy))
                {
                    Rectangle rectangle = new Rectangle(0, 0, original.Width, original.Height);
                    // Source and destination rectangles in pixel units give a one-to-one copy that
                    // ignores the two images' DPI.
                    graphics.DrawImage(original, rectangle, rectangle, GraphicsUnit.Pixel);
                }
            }
            catch
            {
                // A failed copy is disposed before rethrowing, so only a finished copy leaves this
                // method.
                copy.Dispose();
                throw;
            }
        }
        finally
        {
            // Runs on success and failure, so the original never outlives the call.
            original.Dispose();
        }

        return copy;
    }

    /// <summary>
    /// Casts source to DocumentBase, which throws InvalidCastException for any other type, and
    /// clones its GetContent() result through CloneToBitmap.
    /// </summary>
    internal static Bitmap ToBitmap(BindingSource source)
    {
        return BitmapTransforms.CloneToBitmap(((DocumentBase)source).GetContent());
    }

    /// <summary>
    /// Adds or subtracts whole turns until the angle lies in 0 inclusive to 360 exclusive, e.g.
    /// -450 becomes -90 then 270. NaN fails both tests and comes back unchanged.
    /// </summary>
    [MarkerAttribute("Remove this attribute when this method in use.")]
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
    /// Folds a 0..360 angle to the 0..90 angle it makes with the nearest horizontal, so sines and
    /// cosines below are never negative. Examples: 300 gives 60, 150 gives 30, 200 gives 160 and
    /// then 20.
    /// </summary>
    [MarkerAttribute("Remove this attribute when this method in use.")]
    private static float GetAcuteAngle(float angle)
    {
        float result;
        if (angle <= 180f)
        {
            result = angle;
        }
        else
        {
            result = 360f - angle;
        }

        if (result > 90f)
        {
            result = 180f - result;
        }

        return result;
    }

    /// <summary>
    /// Returns the bounding box of a width by height rectangle rotated by angle degrees, with each
    /// side truncated to an int.
    /// </summary>
    [MarkerAttribute("Remove this attribute when this method in use.")]
    private static Size GetRotatedSize(int width, int height, float angle)
    {
        // Degrees become radians after folding, e.g. 30 becomes about 0.5236.
        angle = (float)(BitmapTransforms.GetAcuteAngle(angle) * Math.PI / 180d);
        // The bounding box is w·sin + h·cos high and w·cos + h·sin wide; for 100 by 50 at 30
        // degrees the height is 50 + 43.3 = 93.3, truncated to 93, and the width is 86.6 + 25 =
        // 111.6, truncated to 111.
        int rotatedHeight = (int)Math.Abs(width * Math.Sin(angle) + height * Math.Cos(angle));
        return new Size((int)Math.Abs(width * Math.Cos(angle) + height * Math.Sin(angle)), rotatedHeight);
    }
}
