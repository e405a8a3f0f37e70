/*
 * Copies pixels between locked image memory and flat 32-bit ARGB buffers, as int values or as
 * Color2, for a range of stored formats, and builds rotated, resized and freshly loaded images on
 * top of those copies. Each of the four copy methods locks the whole image, switches on the format
 * returned by GetHandle(), walks the rows and columns inside the given bounds, and unlocks in a
 * finally block. Buffers hold one entry per pixel of bounds in row order, so pixel (x, y) sits at
 * (y - Top) * Width + (x - Left). Reads widen narrow channels to 8 bits and look indexed values up
 * in the image's palette, while writes narrow them again and store the nearest index in a
 * caller-supplied palette. ResizeImage chains ReadPackedPixels, a resampler and WritePackedPixels;
 * RotateImage and LoadImage draw through RenderBridge instead.
 */
using System;
using ZenviNor;

[System.Security.SecuritySafeCritical]
internal static class PixelConverter
{
    /// <summary>
    /// Reads the whole image by passing bounds from (0, 0) to its width and height, so buffer must
    /// hold at least width * height ints.
    /// </summary>
    internal static void ReadPixels(RasterImage3 image, int[] buffer)
    {
        ReadPixels(image, buffer, new Rectangle(0, 0, image.GetWidth(), image.GetHeight()));
    }

    /// <summary>
    /// Fills buffer with one ARGB int per pixel of bounds, row by row. Neither the bounds nor the
    /// buffer length is checked here: bounds must lie inside the image and buffer must hold at
    /// least bounds.Width * bounds.Height entries. Any format not listed in the switch leaves
    /// buffer untouched.
    /// </summary>
    internal static unsafe void ReadPixels(RasterImage3 image, int[] buffer, Rectangle bounds)
    {
        byte* ptr = null;
        PixelFormat3 format = default(PixelFormat3);

        int argb, a, r, g, b, i, x, y;

        // The lock always spans the full image, so the pointer arithmetic below uses absolute x
        // and y, while buffer indexes are relative to the top-left corner of bounds.
        IntRectangle rect = new IntRectangle(0, 0, image.GetWidth(), image.GetHeight());

        // LockBits is asked for the image's own format, so the bytes under the pointer keep their
        // stored layout, and each case below decodes that layout itself.
        IndexRecord2 data = image.LockBits(rect, LockMode.ReadOnly, image.GetHandle());
        int[] palette = null;
        // Only formats carrying the Indexed flag get a palette; for the rest it stays null, and
        // only the three indexed cases read it. Entries are turned into ARGB ints up front so that
        // a lookup can be stored straight into buffer.
        if ((image.GetHandle() & PixelFormat3.Indexed) == PixelFormat3.Indexed)
        {
            var pal = image.GetTransform().GetEntries();
            palette = new int[pal.Length];
            for (i = 0; i < pal.Length; i++)
            {
                palette[i] = pal[i].ToArgb();
            }
        }

        // The copy runs inside try so that UnlockBits in the finally block releases the lock even
        // when a read throws partway through.
        try
        {
            IntPtr scan = data.Handle();
            // ptr is treated as the start of row 0; every access below adds y * data.ThirdIndex()
            // for the row and the byte offset of column x within it.
            ptr = (byte*)scan.ToPointer();
            format = image.GetHandle();

            switch (format)
            {
                // Each pixel is one 16-bit word: bit 15 is a one-bit alpha, then 5 bits each of
                // red, green and blue. 8.2258... equals 255 / 31, so a 5-bit value stretches onto
                // 0..255: 31 gives 255.0 + 0.5, truncated to 255, and 16 gives 131.6 + 0.5,
                // truncated to 132.
                case PixelFormat3.Format16bppArgb1555:
                    for (y = bounds.Top; y < bounds.Bottom; y++)
                    {
                        // l0 is the buffer index of the first pixel of this row of bounds, and pix
                        // is the byte offset of row y in the locked memory.
                        int l0 = (y - bounds.Top) * bounds.Width;
                        int pix = y * data.ThirdIndex();
                        int pos = l0;

                        for (x = bounds.Left; x < bounds.Right; x++, pos++)
                        {
                            // The short is sign-extended when widened to int, but every channel is
                            // masked to 5 bits after shifting, and bit 15 survives the widening,
                            // so the 0x8000 test still sees the alpha bit.
                            short color = *((short*)(ptr + x * 2 + pix));
                            // The alpha bit picks between fully transparent 0 and fully opaque
                            // 0xFF000000; this format has no partial alpha values.
                            argb = (color & 0x8000) == 0 ? 0 : unchecked((int)0xFF000000);
                            r = (int)(((color >> 0xA) & 0x1F) * 8.225806451612902 + 0.5);
                            g = (int)(((color >> 5) & 0x1F) * 8.225806451612902 + 0.5);
                            b = (int)(((color) & 0x1F) * 8.225806451612902 + 0.5);
                            argb |= r << 16 | g << 8 | b;
                            buffer[pos] = argb;
                        }
                    }
                    break;

                // Same 5-5-5 channel layout as above, with bit 15 ignored and alpha forced to 0xFF
                // for every pixel.
                case PixelFormat3.Format16bppRgb555:
                    for (y = bounds.Top; y < bounds.Bottom; y++)
                    {
                        int l0 = (y - bounds.Top) * bounds.Width;
                        int pix = y * data.ThirdIndex();
                        int pos = l0;

                        for (x = bounds.Left; x < bounds.Right; x++, pos++)
                        {
                            short color = *((short*)(ptr + x * 2 + pix));
                            r = (int)(((color >> 0xA) & 0x1F) * 8.225806451612902 + 0.5);
                            g = (int)(((color >> 5) & 0x1F) * 8.225806451612902 + 0.5);
                            b = (int)(((color) & 0x1F) * 8.225806451612902 + 0.5);
                            argb = unchecked((int)0xFF000000) | r << 16 | g << 8 | b;
                            buffer[pos] = argb;
                        }
                    }
                    break;

                // Red takes the top 5 bits and green has 6 bits here, scaled by 4.0476..., which
                // equals 255 / 63: 63 gives 255 and 32 gives 129.5 + 0.5, truncated to 130.
                case PixelFormat3.Format16bppRgb565:
                    for (y = bounds.Top; y < bounds.Bottom; y++)
                    {
                        int l0 = (y - bounds.Top) * bounds.Width;
                        int pix = y * data.ThirdIndex();
                        int pos = l0;

                        for (x = bounds.Left; x < bounds.Right; x++, pos++)
                        {
                            short color = *((short*)(ptr + x * 2 + pix));
                            r = (int)(((color >> 0xB) & 0x1F) * 8.225806451612902 + 0.5);
                            g = (int)(((color >> 5) & 0x3F) * 4.047619047619048 + 0.5);
                            b = (int)(((color) & 0x1F) * 8.225806451612902 + 0.5);
                            argb = unchecked((int)0xFF000000) | r << 16 | g << 8 | b;
                            buffer[pos] = argb;
                        }
                    }
                    break;

                // needCorrect holds when the row byte length is a multiple of 3, the case in which
                // a row can end right after the last pixel's third byte with no padding behind it.
                case PixelFormat3.Format24bppRgb:
                    bool needCorrect = (data.ThirdIndex() % 3) == 0;
                    int bottomToRender = bounds.Bottom;
                    bool drawLastScanLine = false;
                    // The bottom-right pixel is only at risk when bounds reach both the bottom
                    // edge and the right edge of the image; then the bottom row is taken out of
                    // the main loop and copied separately below.
                    if (needCorrect && (bottomToRender == image.GetHeight()) && (bounds.Right == image.GetWidth()))
                    {
                        // bottom scan line requires special processing
                        drawLastScanLine = true;
                        bottomToRender--;
                    }

                    for (y = bounds.Top; y < bottomToRender; y++)
                    {
                        int dptr0 = (y - bounds.Top) * bounds.Width;
                        int sptr = y * data.ThirdIndex();
                        int dp = dptr0;

                        for (x = bounds.Left; x < bounds.Right; x++, dp++)
                        {
                            // A 4-byte read at x * 3 picks up the pixel's three colour bytes in
                            // its low 24 bits plus the first byte of the next pixel, which the OR
                            // with 0xFF000000 overwrites as opaque alpha.
                            argb = (*((int*)(ptr + x * 3 + sptr)) | unchecked((int)0xFF000000));
                            buffer[dp] = argb;
                        }
                    }

                    // Draw bottom scanline
                    if (drawLastScanLine)
                    {
                        // These offsets mirror the main loop for the single bottom row, whose
                        // index is bottomToRender after the decrement above.
                        int dptrbot0 = (bottomToRender - bounds.Top) * bounds.Width;
                        int sptrbot = bottomToRender * data.ThirdIndex();
                        int dpbot = dptrbot0;
                        // endx is the last column; every column before it still uses the 4-byte
                        // read because its fourth byte lies inside the row.
                        int endx = bounds.Right - 1;
                        for (x = bounds.Left; x < endx; x++, dpbot++)
                        {
                            argb = (*((int*)(ptr + x * 3 + sptrbot)) | unchecked((int)0xFF000000));
                            buffer[dpbot] = argb;
                        }
                        // Don't go over 4 byte boundary
                        endx *= 3; // it surve now as shift
                        // The last pixel is read one byte at a time so nothing past its third byte
                        // is touched. The byte at +2 lands in bits 16-23 and the byte at +0 in
                        // bits 0-7, the same places the 4-byte read puts them.
                        b = ptr[endx + sptrbot + 2];
                        g = ptr[endx + sptrbot + 1];
                        r = ptr[endx + sptrbot + 0];
                        argb = unchecked((int)0xFF000000) | (b << 16) | (g << 8) | r;
                        // dpbot was advanced by the loop and now indexes the last pixel of the
                        // bottom row in buffer.
                        buffer[dpbot] = argb;
                    }

                    break;

                // The top byte of each stored word is not treated as alpha here; the OR with
                // 0xFF000000 makes every pixel opaque whatever that byte holds.
                case PixelFormat3.Format32bppRgb:
                    for (y = bounds.Top; y < bounds.Bottom; y++)
                    {
                        int l0 = (y - bounds.Top) * bounds.Width;
                        int pix = y * data.ThirdIndex();
                        int pos = l0;

                        for (x = bounds.Left; x < bounds.Right; x++, pos++)
                        {
                            argb = *((int*)(ptr + x * 4 + pix));
                            argb |= unchecked((int)0xFF000000);
                            buffer[pos] = argb;
                        }
                    }
                    break;

                // Stored words are copied as they are, so premultiplied pixels stay premultiplied
                // in buffer, and alpha comes through unchanged.
                case PixelFormat3.Format32bppArgb:
                case PixelFormat3.Format32bppPArgb:
                    for (y = bounds.Top; y < bounds.Bottom; y++)
                    {
                        int l0 = (y - bounds.Top) * bounds.Width;
                        int pix = y * data.ThirdIndex();
                        int pos = l0;

                        for (x = bounds.Left; x < bounds.Right; x++, pos++)
                        {
                            argb = *((int*)(ptr + x * 4 + pix));
                            buffer[pos] = argb;
                        }
                    }
                    break;

                // Each pixel is three 16-bit samples, blue at +0, green at +2 and red at +4.
                // Dividing by 257 maps 0..65535 onto 0..255: 65535 gives 255 and 32896 gives 128.
                case PixelFormat3.Format48bppRgb:
                    for (y = bounds.Top; y < bounds.Bottom; y++)
                    {
                        int l0 = (y - bounds.Top) * bounds.Width;
                        int pix = y * data.ThirdIndex();
                        int pos = l0;
                        for (x = bounds.Left; x < bounds.Right; x++, pos++)
                        {
                            r = (int)(*((ushort*)(ptr + x * 6 + pix + 4)) / 257.0 + 0.5);
                            g = (int)(*((ushort*)(ptr + x * 6 + pix + 2)) / 257.0 + 0.5);
                            b = (int)(*((ushort*)(ptr + x * 6 + pix + 0)) / 257.0 + 0.5);
                            argb = unchecked((int)0xFF000000) | r << 16 | g << 8 | b;
                            buffer[pos] = argb;
                        }
                    }
                    break;

                // Same 16-to-8-bit scaling as the 48-bit case, with alpha taken from the fourth
                // sample at +6 and placed in the top byte instead of being forced opaque.
                case PixelFormat3.Format64bppPArgb:
                case PixelFormat3.Format64bppArgb:
                    for (y = bounds.Top; y < bounds.Bottom; y++)
                    {
                        int l0 = (y - bounds.Top) * bounds.Width;
                        int pix = y * data.ThirdIndex();
                        int pos = l0;
                        for (x = bounds.Left; x < bounds.Right; x++, pos++)
                        {
                            a = (int)(*((ushort*)(ptr + x * 8 + pix + 6)) / 257.0 + 0.5);
                            r = (int)(*((ushort*)(ptr + x * 8 + pix + 4)) / 257.0 + 0.5);
                            g = (int)(*((ushort*)(ptr + x * 8 + pix + 2)) / 257.0 + 0.5);
                            b = (int)(*((ushort*)(ptr + x * 8 + pix + 0)) / 257.0 + 0.5);
                            argb = a << 24 | r << 16 | g << 8 | b;
                            buffer[pos] = argb;
                        }
                    }
                    break;

                // One 16-bit sample is scaled to 8 bits and copied into red, green and blue: 32896
                // gives 128, so the pixel becomes 0xFF808080.
                case PixelFormat3.Format16bppGrayScale:
                    for (y = bounds.Top; y < bounds.Bottom; y++)
                    {
                        int l0 = (y - bounds.Top) * bounds.Width;
                        int pix = y * data.ThirdIndex();
                        int pos = l0;

                        for (x = bounds.Left; x < bounds.Right; x++, pos++)
                        {
                            int v = (int)(*((ushort*)(ptr + x * 2 + pix)) / 257.0 + .5);
                            r = v;  g = v;  b = v;
                            argb = unchecked((int)0xFF000000) | r << 16 | g << 8 | b;
                            buffer[pos] = argb;
                        }
                    }
                    break;

                case PixelFormat3.Format1bppIndexed:

                    {
                        // align is the byte offset of the 32-bit word holding bounds.Left; si_j
                        // and si_p are the start byte and bit, bit 7 being the leftmost pixel of a
                        // byte, and si_end_j and si_end_p the same position for bounds.Right.
                        // Example: Left 3 and Right 10 start at byte 0, bit 4 and end at byte 1,
                        // bit 5, so x 3..7 come from bits 4..0 of byte 0 and x 8, 9 from bits 7, 6
                        // of byte 1.
                        int align = bounds.Left / 32 * 4;
                        int si_j = bounds.Left / 8;
                        int si_p = 7 - bounds.Left % 8;
                        int si_end_j = bounds.Right / 8;
                        int si_end_p = 7 - bounds.Right % 8;

                        for (y = bounds.Top; y < bounds.Bottom; y++)
                        {
                            int pix = y * data.ThirdIndex();
                            // Pixels are fetched a 32-bit word at a time; within that word, read
                            // little-endian, byte j starts at bit j % 4 * 8, which is what bit
                            // holds.
                            int bits = *(int*)(ptr + align + pix);
                            int j = si_j;
                            int p = si_p;

                            int di = (y - bounds.Top) * bounds.Width;

                            int bit = j % 4 * 8;         // bit index in dword for src

                            // The walk stops once byte and bit reach the end position, so each row
                            // yields exactly Right - Left pixels, seven in the example above.
                            while (j != si_end_j || p != si_end_p)
                            {
                                // The + binds tighter than >>, so this shifts by bit + p, bringing
                                // the wanted pixel to bit 0 before the mask.
                                int v = bits >> bit + p;
                                v &= 0x1;

                                // The 0 or 1 value is an index into the ARGB palette built before
                                // the lock.
                                buffer[di++] = palette[v];

                                // Stepping past bit 0 moves to bit 7 of the next byte. When that
                                // byte opens a new word (bit == 0) the word is loaded, except when
                                // the end position has just been reached, so the word after the
                                // row's last pixel is never read.
                                p--;
                                if (p < 0)
                                {
                                    p = 7;
                                    j++;
                                    bit = j % 4 * 8;
                                    if (bit == 0)
                                    {
                                        if (p != si_end_p || j != si_end_j)
                                            bits = *(int*)(ptr + j + pix);
                                    }
                                }
                            }
                        }
                    }

                    break;

                case PixelFormat3.Format4bppIndexed:

                    {
                        // Two pixels share a byte: an even column sits in the high nibble (p = 4)
                        // and an odd one in the low nibble (p = 0), and a 32-bit word covers 8
                        // pixels. Example: Left 3 starts at byte 1, p 0, and Right 6 ends at byte
                        // 3, p 4, yielding x 3, 4, 5.
                        int align = bounds.Left / 8 * 4;
                        int si_j = bounds.Left / 2;
                        int si_p = 4 - bounds.Left % 2 * 4;
                        int si_end_j = bounds.Right / 2;
                        int si_end_p = 4 - bounds.Right % 2 * 4;

                        for (y = bounds.Top; y < bounds.Bottom; y++)
                        {
                            int pix = y * data.ThirdIndex();
                            int bits = *(int*)(ptr + align + pix);
                            int j = si_j;
                            int p = si_p;
                            int bit = j % 4 * 8;

                            int di = (y - bounds.Top) * bounds.Width;

                            while (j != si_end_j || p != si_end_p)
                            {
                                // Shifting by bit + p brings the wanted nibble to the bottom, and
                                // the 0xF mask keeps the 0..15 palette index.
                                int v = bits >> bit + p;
                                v &= 0xF;

                                buffer[di++] = palette[v];

                                // Nibbles step 4 bits at a time; a new word is loaded under the
                                // same rule as in the 1-bit case.
                                p -= 4;
                                if (p < 0)
                                {
                                    p = 4;
                                    j++;
                                    bit = j % 4 * 8;
                                    if (bit == 0)
                                    {
                                        if (p != si_end_p || j != si_end_j)
                                            bits = *(int*)(ptr + j + pix);
                                    }
                                }
                            }
                        }
                    }
                    break;

                // One byte per pixel, used directly as an index into the palette.
                case PixelFormat3.Format8bppIndexed:
                    {
                        for (y = bounds.Top; y < bounds.Bottom; y++)
                        {
                            int l0 = (y - bounds.Top) * bounds.Width;
                            int pix = y * data.ThirdIndex();
                            int pos = l0;

                            for (x = bounds.Left; x < bounds.Right; x++, pos++)
                            {
                                byte v = ptr[pix + x];
                                buffer[pos] = palette[v];
                            }
                        }
                    }
                    break;

                // Any other format leaves buffer as it was and still reaches the unlock.
                default:
                    break;
            }
        }
        finally
        {
            // Releases the lock taken above on every path out of the try block.
            image.UnlockBits(data);
        }
    }

    /// <summary>
    /// Decodes the same formats in the same way as ReadPixels, but stores each result as a Color2
    /// through Color2.FromArgb, and indexed pixels copy Color2 entries straight from the palette.
    /// buffer must hold bounds.Width * bounds.Height entries, and bounds must lie inside the image.
    /// </summary>
    internal static unsafe void ReadPackedPixels(RasterImage3 image, Color2[] buffer, Rectangle bounds)
    {
        byte* ptr = null;
        PixelFormat3 format = default(PixelFormat3);

        int argb, a, r, g, b, x, y;

        // As in ReadPixels, the whole image is locked and bounds only limit which pixels are
        // visited.
        IntRectangle rect = new IntRectangle(0, 0, image.GetWidth(), image.GetHeight());

        IndexRecord2 data = image.LockBits(rect, LockMode.ReadOnly, image.GetHandle());

        // Here the palette is the Color2 entry array itself, with no ARGB conversion, since buffer
        // holds Color2 values too.
        Color2[] palette = null;
        if ((image.GetHandle() & PixelFormat3.Indexed) == PixelFormat3.Indexed)
        {
            palette = image.GetTransform().GetEntries();
        }

        try
        {
            // ptr again serves as the base of row 0 for all the offsets below.
            IntPtr scan = data.Handle();
            ptr = (byte*)scan.ToPointer();
            format = image.GetHandle();

            switch (format)
            {
                // One-bit alpha plus 5-5-5 colour, widened with the factor 255 / 31 exactly as in
                // ReadPixels, then wrapped with Color2.FromArgb.
                case PixelFormat3.Format16bppArgb1555:
                    for (y = bounds.Top; y < bounds.Bottom; y++)
                    {
                        int l0 = (y - bounds.Top) * bounds.Width;
                        int pix = y * data.ThirdIndex();
                        int pos = l0;

                        for (x = bounds.Left; x < bounds.Right; x++, pos++)
                        {
                            short color = *((short*)(ptr + x * 2 + pix));
                            argb = (color & 0x8000) == 0 ? 0 : unchecked((int)0xFF000000);
                            r = (int)(((color >> 0xA) & 0x1F) * 8.225806451612902 + 0.5);
                            g = (int)(((color >> 5) & 0x1F) * 8.225806451612902 + 0.5);
                            b = (int)(((color) & 0x1F) * 8.225806451612902 + 0.5);
                            argb |= r << 16 | g << 8 | b;
                            buffer[pos] = Color2.FromArgb(argb);
                        }
                    }
                    break;

                // 5-5-5 colour with the top bit ignored; every pixel becomes opaque.
                case PixelFormat3.Format16bppRgb555:
                    for (y = bounds.Top; y < bounds.Bottom; y++)
                    {
                        int l0 = (y - bounds.Top) * bounds.Width;
                        int pix = y * data.ThirdIndex();
                        int pos = l0;

                        for (x = bounds.Left; x < bounds.Right; x++, pos++)
                        {
                            short color = *((short*)(ptr + x * 2 + pix));
                            r = (int)(((color >> 0xA) & 0x1F) * 8.225806451612902 + 0.5);
                            g = (int)(((color >> 5) & 0x1F) * 8.225806451612902 + 0.5);
                            b = (int)(((color) & 0x1F) * 8.225806451612902 + 0.5);
                            argb = unchecked((int)0xFF000000) | r << 16 | g << 8 | b;
                            buffer[pos] = Color2.FromArgb(argb);
                        }
                    }
                    break;

                // 5-6-5 colour, green widened with 255 / 63, as in the int version.
                case PixelFormat3.Format16bppRgb565:
                    for (y = bounds.Top; y < bounds.Bottom; y++)
                    {
                        int l0 = (y - bounds.Top) * bounds.Width;
                        int pix = y * data.ThirdIndex();
                        int pos = l0;

                        for (x = bounds.Left; x < bounds.Right; x++, pos++)
                        {
                            short color = *((short*)(ptr + x * 2 + pix));
                            r = (int)(((color >> 0xB) & 0x1F) * 8.225806451612902 + 0.5);
                            g = (int)(((color >> 5) & 0x3F) * 4.047619047619048 + 0.5);
                            b = (int)(((color) & 0x1F) * 8.225806451612902 + 0.5);
                            argb = unchecked((int)0xFF000000) | r << 16 | g << 8 | b;
                            buffer[pos] = Color2.FromArgb(argb);
                        }
                    }
                    break;

                // The bottom-right pixel of an unpadded 24-bit image is again read byte by byte to
                // stay inside the locked memory.
                case PixelFormat3.Format24bppRgb:
                    bool needCorrect = (data.ThirdIndex() % 3) == 0;
                    int bottomToRender = bounds.Bottom;
                    bool drawLastScanLine = false;
                    if (needCorrect && (bottomToRender == image.GetHeight()) && (bounds.Right == image.GetWidth()))
                    {
                        // bottom scan line requires special processing
                        drawLastScanLine = true;
                        bottomToRender--;
                    }

                    for (y = bounds.Top; y < bottomToRender; y++)
                    {
                        int dptr0 = (y - bounds.Top) * bounds.Width;
                        int sptr = y * data.ThirdIndex();
                        int dp = dptr0;

                        for (x = bounds.Left; x < bounds.Right; x++, dp++)
                        {
                            // The fourth byte of the 4-byte read belongs to the next pixel and is
                            // replaced by opaque alpha.
                            argb = (*((int*)(ptr + x * 3 + sptr)) | unchecked((int)0xFF000000));
                            buffer[dp] = Color2.FromArgb(argb);
                        }
                    }

                    // Draw bottom scanline
                    if (drawLastScanLine)
                    {
                        int dptrbot0 = (bottomToRender - bounds.Top) * bounds.Width;
                        int sptrbot = bottomToRender * data.ThirdIndex();
                        int dpbot = dptrbot0;
                        // All but the last column of the bottom row still use 4-byte reads.
                        int endx = bounds.Right - 1;
                        for (x = bounds.Left; x < endx; x++, dpbot++)
                        {
                            argb = (*((int*)(ptr + x * 3 + sptrbot)) | unchecked((int)0xFF000000));
                            buffer[dpbot] = Color2.FromArgb(argb);
                        }
                        // Don't go over 4 byte boundary
                        endx *= 3; // it surve now as shift
                        // The byte at +2 goes to bits 16-23 and the byte at +0 to bits 0-7,
                        // matching the packing of the 4-byte reads.
                        b = ptr[endx + sptrbot + 2];
                        g = ptr[endx + sptrbot + 1];
                        r = ptr[endx + sptrbot + 0];
                        argb = unchecked((int)0xFF000000) | (b << 16) | (g << 8) | r;
                        buffer[dpbot] = Color2.FromArgb(argb);
                    }

                    break;

                // Stored top byte ignored, alpha forced opaque.
                case PixelFormat3.Format32bppRgb:
                    for (y = bounds.Top; y < bounds.Bottom; y++)
                    {
                        int l0 = (y - bounds.Top) * bounds.Width;
                        int pix = y * data.ThirdIndex();
                        int pos = l0;

                        for (x = bounds.Left; x < bounds.Right; x++, pos++)
                        {
                            argb = *((int*)(ptr + x * 4 + pix));
                            argb |= unchecked((int)0xFF000000);
                            buffer[pos] = Color2.FromArgb(argb);
                        }
                    }
                    break;

                // Stored words pass through unchanged, premultiplied or not.
                case PixelFormat3.Format32bppArgb:
                case PixelFormat3.Format32bppPArgb:
                    for (y = bounds.Top; y < bounds.Bottom; y++)
                    {
                        int l0 = (y - bounds.Top) * bounds.Width;
                        int pix = y * data.ThirdIndex();
                        int pos = l0;

                        for (x = bounds.Left; x < bounds.Right; x++, pos++)
                        {
                            argb = *((int*)(ptr + x * 4 + pix));
                            buffer[pos] = Color2.FromArgb(argb);
                        }
                    }
                    break;

                // Three 16-bit samples, each divided by 257 and rounded to 8 bits.
                case PixelFormat3.Format48bppRgb:
                    for (y = bounds.Top; y < bounds.Bottom; y++)
                    {
                        int l0 = (y - bounds.Top) * bounds.Width;
                        int pix = y * data.ThirdIndex();
                        int pos = l0;
                        for (x = bounds.Left; x < bounds.Right; x++, pos++)
                        {
                            r = (int)(*((ushort*)(ptr + x * 6 + pix + 4)) / 257.0 + 0.5);
                            g = (int)(*((ushort*)(ptr + x * 6 + pix + 2)) / 257.0 + 0.5);
                            b = (int)(*((ushort*)(ptr + x * 6 + pix + 0)) / 257.0 + 0.5);
                            argb = unchecked((int)0xFF000000) | r << 16 | g << 8 | b;
                            buffer[pos] = Color2.FromArgb(argb);
                        }
                    }
                    break;

                // Four 16-bit samples, alpha included, each scaled down by 257.
                case PixelFormat3.Format64bppPArgb:
                case PixelFormat3.Format64bppArgb:
                    for (y = bounds.Top; y < bounds.Bottom; y++)
                    {
                        int l0 = (y - bounds.Top) * bounds.Width;
                        int pix = y * data.ThirdIndex();
                        int pos = l0;
                        for (x = bounds.Left; x < bounds.Right; x++, pos++)
                        {
                            a = (int)(*((ushort*)(ptr + x * 8 + pix + 6)) / 257.0 + 0.5);
                            r = (int)(*((ushort*)(ptr + x * 8 + pix + 4)) / 257.0 + 0.5);
                            g = (int)(*((ushort*)(ptr + x * 8 + pix + 2)) / 257.0 + 0.5);
                            b = (int)(*((ushort*)(ptr + x * 8 + pix + 0)) / 257.0 + 0.5);
                            argb = a << 24 | r << 16 | g << 8 | b;
                            buffer[pos] = Color2.FromArgb(argb);
                        }
                    }
                    break;

                // A single 16-bit sample, scaled down and repeated in all three colour channels.
                case PixelFormat3.Format16bppGrayScale:
                    for (y = bounds.Top; y < bounds.Bottom; y++)
                    {
                        int l0 = (y - bounds.Top) * bounds.Width;
                        int pix = y * data.ThirdIndex();
                        int pos = l0;

                        for (x = bounds.Left; x < bounds.Right; x++, pos++)
                        {
                            int v = (int)(*((ushort*)(ptr + x * 2 + pix)) / 257.0 + .5);
                            r = v;  g = v;  b = v;
                            argb = unchecked((int)0xFF000000) | r << 16 | g << 8 | b;
                            buffer[pos] = Color2.FromArgb(argb);
                        }
                    }
                    break;

                case PixelFormat3.Format1bppIndexed:

                    {
                        // Same start and end byte and bit positions as the 1-bit walk in
                        // ReadPixels; only the stored type differs.
                        int align = bounds.Left / 32 * 4;
                        int si_j = bounds.Left / 8;
                        int si_p = 7 - bounds.Left % 8;
                        int si_end_j = bounds.Right / 8;
                        int si_end_p = 7 - bounds.Right % 8;

                        for (y = bounds.Top; y < bounds.Bottom; y++)
                        {
                            int pix = y * data.ThirdIndex();
                            int bits = *(int*)(ptr + align + pix);
                            int j = si_j;
                            int p = si_p;

                            int di = (y - bounds.Top) * bounds.Width;

                            int bit = j % 4 * 8;         // bit index in dword for src

                            while (j != si_end_j || p != si_end_p)
                            {
                                int v = bits >> bit + p;
                                v &= 0x1;

                                // The bit indexes the Color2 palette directly.
                                buffer[di++] = palette[v];

                                // Crossing into a new word loads it, except at the end position.
                                p--;
                                if (p < 0)
                                {
                                    p = 7;
                                    j++;
                                    bit = j % 4 * 8;
                                    if (bit == 0)
                                    {
                                        if (p != si_end_p || j != si_end_j)
                                            bits = *(int*)(ptr + j + pix);
                                    }
                                }
                            }
                        }
                    }

                    break;

                case PixelFormat3.Format4bppIndexed:

                    {
                        // Same nibble walk as in ReadPixels, with even columns in the high nibble.
                        int align = bounds.Left / 8 * 4;
                        int si_j = bounds.Left / 2;
                        int si_p = 4 - bounds.Left % 2 * 4;
                        int si_end_j = bounds.Right / 2;
                        int si_end_p = 4 - bounds.Right % 2 * 4;

                        for (y = bounds.Top; y < bounds.Bottom; y++)
                        {
                            int pix = y * data.ThirdIndex();
                            int bits = *(int*)(ptr + align + pix);
                            int j = si_j;
                            int p = si_p;
                            int bit = j % 4 * 8;

                            int di = (y - bounds.Top) * bounds.Width;

                            while (j != si_end_j || p != si_end_p)
                            {
                                // The nibble is shifted down and masked to a 0..15 index.
                                int v = bits >> bit + p;
                                v &= 0xF;

                                buffer[di++] = palette[v];

                                p -= 4;
                                if (p < 0)
                                {
                                    p = 4;
                                    j++;
                                    bit = j % 4 * 8;
                                    if (bit == 0)
                                    {
                                        if (p != si_end_p || j != si_end_j)
                                            bits = *(int*)(ptr + j + pix);
                                    }
                                }
                            }
                        }
                    }
                    break;

                // Each byte indexes the Color2 palette.
                case PixelFormat3.Format8bppIndexed:
                    {
                        for (y = bounds.Top; y < bounds.Bottom; y++)
                        {
                            int l0 = (y - bounds.Top) * bounds.Width;
                            int pix = y * data.ThirdIndex();
                            int pos = l0;

                            for (x = bounds.Left; x < bounds.Right; x++, pos++)
                            {
                                byte v = ptr[pix + x];
                                buffer[pos] = palette[v];
                            }
                        }
                    }
                    break;

                // Unlisted formats leave buffer unchanged.
                default:
                    break;
            }
        }
        finally
        {
            // Unlocks on every exit from the try block.
            image.UnlockBits(data);
        }
    }

    /// <summary>
    /// Writes buffer, one ARGB int per pixel of bounds in row order, into image, narrowing each
    /// value to the stored format. Indexed formats store the index that a CachedColorPalette built
    /// from palette reports as nearest; the other formats never read palette. bounds must lie
    /// inside the image and buffer must hold bounds.Width * bounds.Height entries.
    /// </summary>
    internal static unsafe void WritePixels(RasterImage3 image, int[] buffer, Rectangle bounds, IColorPalette palette)
    {
        byte* ptr = null;
        PixelFormat3 format = default(PixelFormat3);
        PixelFormat3 format2;

        int argb, a, r, g, b, x, y;
        byte[] pixel;
        IntRectangle rect = new IntRectangle(0, 0, image.GetWidth(), image.GetHeight());
        // The lock is write-only by default; the test below switches it to read-write wherever
        // existing bytes in a row must be kept.
        LockMode flags = LockMode.WriteOnly;
        format2 = image.GetHandle();
        // 24-bit pixels are written with 4-byte stores that copy back the next pixel's first byte.
        // 1-bit and 4-bit rows are written as whole 32-bit words of 32 or 8 pixels, so a left edge
        // off a word boundary, or a right edge off one that is not the image's right edge, shares
        // a word with pixels outside bounds. Example: 1-bit with Left 40 is 8 pixels into a word,
        // so read-write is needed.
        if (format2 == PixelFormat3.Format24bppRgb || (format2 == PixelFormat3.Format1bppIndexed && ((bounds.Left % 32 != 0 || (bounds.Right % 32 != 0 && bounds.Right < image.GetWidth()))) || (format2 == PixelFormat3.Format4bppIndexed && (bounds.Left % 8 != 0 || (bounds.Right % 8 != 0 && bounds.Right < image.GetWidth())))))
        {
            flags = LockMode.ReadWrite;
        }

        // The whole image is locked in its own format, as in the read methods, with the mode
        // chosen above.
        IndexRecord2 data = image.LockBits(rect, flags, image.GetHandle());

        try
        {
            IntPtr scan = data.Handle();
            ptr = (byte*)scan.ToPointer();

            format = image.GetHandle();

            switch (format)
            {
                // 0.12156... equals 31 / 255, so 255 gives 31.0 + 0.5, truncated to 31, and 128
                // gives 15.56 + 0.5, truncated to 16. a comes from an arithmetic shift, so alphas
                // 128..255 turn negative, but only 0 clears bit 15: any non-zero alpha is stored
                // as opaque. Example: 0x80FF0000 gives 0x8000 | 31 << 10 = 0xFC00.
                case PixelFormat3.Format16bppArgb1555:
                    for (y = bounds.Top; y < bounds.Bottom; y++)
                    {
                        int sptr0 = (y - bounds.Top) * bounds.Width;
                        int bpix = y * data.ThirdIndex();
                        int spos = sptr0;

                        for (x = bounds.Left; x < bounds.Right; x++, spos++)
                        {
                            argb = buffer[spos];
                            a = argb >> 24;
                            r = (argb >> 16) & 0xFF;
                            g = (argb >> 8) & 0xFF;
                            b = (argb) & 0xFF;
                            int color = a == 0 ? 0 : 0x8000;
                            color |= ((int)(r * 0.1215686274509804 + 0.5)) << 10;
                            color |= ((int)(g * 0.1215686274509804 + 0.5)) << 5;
                            color |= (int)(b * 0.1215686274509804 + 0.5);
                            *((short*)(ptr + x * 2 + bpix)) = unchecked((short)color);
                        }
                    }
                    break;

                // Same 5-bit narrowing with bit 15 left at 0; the alpha byte of the source is
                // ignored.
                case PixelFormat3.Format16bppRgb555:
                    for (y = bounds.Top; y < bounds.Bottom; y++)
                    {
                        int l0 = (y - bounds.Top) * bounds.Width;
                        int pix = y * data.ThirdIndex();
                        int pos = l0;

                        for (x = bounds.Left; x < bounds.Right; x++, pos++)
                        {
                            argb = buffer[pos];
                            r = (argb >> 16) & 0xFF;
                            g = (argb >> 8) & 0xFF;
                            b = (argb) & 0xFF;
                            short color = 0;
                            color |= (short)(((short)(r * 0.1215686274509804 + 0.5)) << 10);
                            color |= (short)(((short)(g * 0.1215686274509804 + 0.5)) << 5);
                            color |= ((short)(b * 0.1215686274509804 + 0.5));
                            *((short*)(ptr + x * 2 + pix)) = unchecked(color);
                        }
                    }
                    break;

                // Red goes to the top 5 bits and green narrows to 6 bits with 0.2470..., which
                // equals 63 / 255: 255 gives 63 and 128 gives 31.6 + 0.5, truncated to 32.
                case PixelFormat3.Format16bppRgb565:
                    for (y = bounds.Top; y < bounds.Bottom; y++)
                    {
                        int sptr0 = (y - bounds.Top) * bounds.Width;
                        int bpix = y * data.ThirdIndex();
                        int spos = sptr0;

                        for (x = bounds.Left; x < bounds.Right; x++, spos++)
                        {
                            argb = buffer[spos];
                            r = (argb >> 16) & 0xFF;
                            g = (argb >> 8) & 0xFF;
                            b = (argb) & 0xFF;
                            short color = 0;
                            color |= (short)(((short)(r * 0.1215686274509804 + 0.5)) << 0xB);
                            color |= (short)(((short)(g * 0.2470588235294117 + 0.5)) << 5);
                            color |= ((short)(b * 0.1215686274509804 + 0.5));
                            *((short*)(ptr + x * 2 + bpix)) = unchecked(color);
                        }
                    }
                    break;

                // The bottom row is split off on the same condition as in the read path, since a
                // 4-byte store at the bottom-right pixel of an unpadded image would reach one byte
                // past the locked memory.
                case PixelFormat3.Format24bppRgb:
                    bool needCorrect = (data.ThirdIndex() % 3) == 0;
                    int bottomToRender = bounds.Bottom;
                    bool drawLastScanLine = false;
                    if (needCorrect && (bottomToRender == image.GetHeight()) && (bounds.Right == image.GetWidth()))
                    {
                        // bottom scan line requires special processing
                        drawLastScanLine = true;
                        bottomToRender--;
                    }

                    for (y = bounds.Top; y < bottomToRender; y++)
                    {
                        int l0 = (y - bounds.Top) * bounds.Width;
                        int pix = y * data.ThirdIndex();
                        int pos = l0;

                        for (x = bounds.Left; x < bounds.Right; x++, pos++)
                        {
                            // Only the low 24 bits of the source are kept; the top byte of the
                            // store is refilled from ptr at +3, the next pixel's first byte, so
                            // that pixel is left as it was. That byte has to be read first, hence
                            // the read-write lock for this format.
                            argb = (buffer[pos] & 0x00FFFFFF);
                            *((int*)(ptr + x * 3 + pix)) = argb | (ptr[(x * 3 + pix) + 3] << 24);
                        }
                    }

                    // Draw bottom scanline
                    if (drawLastScanLine)
                    {
                        int sptr0 = (bottomToRender - bounds.Top) * bounds.Width;
                        int pix = bottomToRender * data.ThirdIndex();
                        int spos = sptr0;
                        // endx is the last column of the bottom row; every column before it uses
                        // the 4-byte store, and the last one gets three single-byte stores.
                        int endx = bounds.Right - 1;
                        for (x = bounds.Left; x < endx; x++, spos++)
                        {
                            argb = (buffer[spos] & 0x00FFFFFF);
                            *((int*)(ptr + x * 3 + pix)) = argb | (ptr[(x * 3 + pix) + 3] << 24);
                        }
                        // After the loop spos indexes the last pixel. Its bits 0-7 go to offset +0
                        // and bits 16-23 to +2, the same byte order the 4-byte stores produce.
                        argb = buffer[spos];
                        byte b1 = unchecked((byte)(argb >> 16));
                        byte g1 = unchecked((byte)(argb >> 8));
                        byte r1 = unchecked((byte)(argb));
                        endx *= 3;
                        ptr[endx + pix + 0] = r1;
                        ptr[endx + pix + 1] = g1;
                        ptr[endx + pix + 2] = b1;
                    }

                    break;

                // The ARGB int is stored as is, its alpha byte included.
                case PixelFormat3.Format32bppRgb:
                    for (y = bounds.Top; y < bounds.Bottom; y++)
                    {
                        int sptr0 = (y - bounds.Top) * bounds.Width;
                        int bpix = y * data.ThirdIndex();
                        int spos = sptr0;

                        for (x = bounds.Left; x < bounds.Right; x++, spos++)
                        {
                            argb = buffer[spos];
                            *((int*)(ptr + x * 4 + bpix)) = argb;
                        }
                    }
                    break;

                // Values are stored unchanged and no premultiplying is done, so for the PArgb
                // format buffer must already hold premultiplied values.
                case PixelFormat3.Format32bppArgb:
                case PixelFormat3.Format32bppPArgb:
                    for (y = bounds.Top; y < bounds.Bottom; y++)
                    {
                        int sptr0 = (y - bounds.Top) * bounds.Width;
                        int bpix = y * data.ThirdIndex();
                        int spos = sptr0;

                        for (x = bounds.Left; x < bounds.Right; x++, spos++)
                        {
                            argb = buffer[spos];
                            *((int*)(ptr + x * 4 + bpix)) = argb;
                        }
                    }
                    break;

                // BitConverter.GetBytes returns the int's bytes in machine order, so on a
                // little-endian machine pixel[0] is blue and pixel[2] red. Multiplying by 257
                // widens 8 bits to 16: 255 becomes 65535 and 128 becomes 32896. Alpha is dropped.
                case PixelFormat3.Format48bppRgb:
                    for (y = bounds.Top; y < bounds.Bottom; y++)
                    {
                        int sptr0 = (y - bounds.Top) * bounds.Width;
                        int bpix = y * data.ThirdIndex();
                        int spos = sptr0;
                        for (x = bounds.Left; x < bounds.Right; x++, spos++)
                        {
                            argb = buffer[spos];
                            pixel = BitConverter.GetBytes(argb);
                            int pp = x * 6 + bpix;
                            r = pixel[2];
                            g = pixel[1];
                            b = pixel[0];
                            *((short*)(ptr + pp)) = (short)(b * 257);
                            *((short*)(ptr + pp + 2)) = (short)(g * 257);
                            *((short*)(ptr + pp + 4)) = (short)(r * 257);
                        }
                    }
                    break;

                // All four channels widen by 257 and go out in one 64-bit store: blue in bits
                // 0-15, green in 16-31, red in 32-47 and alpha in 48-63.
                case PixelFormat3.Format64bppPArgb:
                case PixelFormat3.Format64bppArgb:
                    for (y = bounds.Top; y < bounds.Bottom; y++)
                    {
                        int sptr0 = (y - bounds.Top) * bounds.Width;
                        int bpix = y * data.ThirdIndex();
                        int spos = sptr0;
                        for (x = bounds.Left; x < bounds.Right; x++, spos++)
                        {
                            argb = buffer[spos];
                            pixel = BitConverter.GetBytes(argb);
                            int pp = x * 8 + bpix;
                            a = pixel[3];
                            r = pixel[2];
                            g = pixel[1];
                            b = pixel[0];
                            *((long*)(ptr + pp)) = (b * 257L) | (g * 257L << 16) | (r * 257L << 32) | (a * 257L << 48);
                        }
                    }
                    break;

                // Red, green and blue are weighted 0.299, 0.587 and 0.114, which sum to 1, and the
                // 0..255 result is scaled by 0x101 (257) to 16 bits. Example: pure red 255 gives
                // 76.245 * 257 + 0.5, truncated to 19595.
                case PixelFormat3.Format16bppGrayScale:
                    for (y = bounds.Top; y < bounds.Bottom; y++)
                    {
                        int sptr0 = (y - bounds.Top) * bounds.Width;
                        int bpix = y * data.ThirdIndex();
                        int spos = sptr0;

                        for (x = bounds.Left; x < bounds.Right; x++, spos++)
                        {
                            argb = buffer[spos];
                            r = (argb >> 16) & 0xFF;
                            g = (argb >> 8) & 0xFF;
                            b = (argb) & 0xFF;
                            var sample = (short)(((r * 0.299) + (g * 0.587) + (b * 0.114)) * 0x101 + 0.5);
                            *((short*)(ptr + x * 2 + bpix)) = sample;
                        }
                    }
                    break;

                case PixelFormat3.Format1bppIndexed:

                    // bl marks pixels left of Left to keep in the first word, br pixels right of
                    // Right to keep in the last word, and bt both when one word holds the whole
                    // span; mbl and mtr say whether the left and right merges run. Under a
                    // write-only lock all stay zero or false and rows start from empty words.
                    int bl = 0;
                    int br = 0;
                    int bt = 0;
                    bool mbl = false;
                    bool mtr = false;
                    if (flags == LockMode.ReadWrite)
                    {
                        int mleft = bounds.Left % 32;
                        int mright = bounds.Right % 32;

                        if (mleft != 0)
                        {
                            // ~((1 << (32 - mleft)) - 1) sets the top mleft bits, the first mleft
                            // pixels of the word counted most significant first. The next line
                            // swaps byte order to match the word as read little-endian from
                            // memory. Example: mleft 3 gives 0xE0000000, then 0x000000E0, the top
                            // three bits of byte 0.
                            bl = (int)(~((1 << 32 - mleft) - 1));
                            bl = (int)((bl << 24) | ((bl & 0xff00) << 8) | ((bl & 0xff0000) >> 8) | ((bl >> 24) & 0xff));
                        }

                        if (mright != 0)
                        {
                            // (1 << (32 - mright)) - 1 sets the bits for pixels mright..31, then
                            // the same byte swap follows. Example: mright 10 gives 0x003FFFFF,
                            // then 0xFFFF3F00: byte 0 is cleared, byte 1 keeps pixels 10-15, and
                            // bytes 2 and 3 are kept whole.
                            br = (1 << 32 - mright) - 1;
                            br = (int)((br << 24) | ((br & 0xff00) << 8) | ((br & 0xff0000) >> 8) | ((br >> 24) & 0xff));
                        }

                        // When the first and last pixel of bounds share one word, both outer sides
                        // must be kept from that one word, so the two masks are combined.
                        if (((bounds.Right - 1) / 32) == (bounds.Left / 32))
                            bt = bl | br;

                        mbl = bl != 0;
                        // The right merge applies only when pixels exist to the right of bounds;
                        // at the image's right edge the trailing bits are written as computed.
                        mtr = (image.GetWidth() - bounds.Right) > 0 && br != 0;
                    }

                    // Built once per call and reused for every pixel of this case.
                    CachedColorPalette nnp = new CachedColorPalette(palette);
                    // al is the bit offset, within its word, of the byte holding Left, aptri the
                    // bit position of Left itself, and pali and paj1 the byte offsets of the words
                    // holding Left and Right. Example: Left 11 gives al 8 and aptri 12, bit 4 of
                    // byte 1.
                    int al = (bounds.Left % 32 / 8) * 8;        // align rate
                    int aptri = al + 7 - bounds.Left % 8;       // pointer
                    int pali = bounds.Left / 32 * 4;
                    int paj1 = bounds.Right / 32 * 4;
                    // part1 says Right falls inside a word, so that last partial word is stored
                    // after the loop rather than inside it.
                    bool part1 = bounds.Right % 32 != 0;

                    for (y = bounds.Top; y < bounds.Bottom; y++)
                    {
                        int l0 = (y - bounds.Top) * bounds.Width;
                        int pix = y * data.ThirdIndex();

                        // bits gathers one 32-bit output word; it is seeded with the kept pixels
                        // of the first word, masked by bt when one word spans the row and by bl
                        // otherwise.
                        int bits = 0;

                        if (bt != 0 | mbl)
                        {
                            bits = *(int*)(ptr + pali + pix);
                            if (bt != 0)
                                bits &= bt;
                            else
                                bits &= bl;
                        }

                        int pi = aptri;
                        int jj = al;

                        int pos = l0;

                        for (x = bounds.Left; x < bounds.Right; x++, pos++)
                        {
                            // Each colour becomes its nearest palette index, masked to one bit and
                            // placed at bit pi; pi then steps down toward the start of the current
                            // byte.
                            int value = nnp.GetNearestColorIndex(buffer[pos]);

                            value &= 0x1;
                            value <<= pi--;
                            bits |= value;

                            // pi below jj means the current byte is full. After the fourth byte
                            // (jj 24) the word is stored at the offset of the word holding x and
                            // bits restarts empty; otherwise pi moves to bit 7 of the next byte.
                            if (pi < jj)
                            {
                                if (jj == 24)
                                {
                                    *(int*)(ptr + x / 32 * 4 + pix) = bits;
                                    bits = 0;
                                    jj = 0;
                                    pi = 7;
                                }
                                else
                                {
                                    jj += 8;
                                    pi = jj + 7;
                                }
                            }
                        }

                        // Stores the unfinished last word, first ORing in the existing pixels
                        // right of bounds when mtr is set.
                        if (part1)
                        {
                            int p4 = paj1 + pix;
                            if (mtr)
                            {
                                int t = *(int*)(ptr + p4) & br;
                                bits |= t;
                            }
                            *(int*)(ptr + p4) = bits;
                        }
                    };

                    break;

                // Same word-at-a-time scheme as the 1-bit case but with 4-bit nibbles: 8 pixels
                // per word, so the masks cover mleft * 4 and mright * 4 bits.
                case PixelFormat3.Format4bppIndexed:

                    int bl2 = 0;
                    int br2 = 0;
                    int bt2 = 0;
                    bool mbl2 = false;
                    bool mtr2 = false;
                    if (flags == LockMode.ReadWrite)
                    {
                        int mleft = bounds.Left % 8;
                        int mright = bounds.Right % 8;

                        if (mleft != 0)
                        {
                            // Example: Left 3 sets the top 12 bits, 0xFFF00000, swapped to
                            // 0x0000F0FF: byte 0 and the high nibble of byte 1, that is pixels
                            // 0-2, are kept.
                            bl2 = (int)(~((1 << 32 - mleft * 4) - 1));
                            bl2 = (int)((bl2 << 24) | ((bl2 & 0xff00) << 8) | ((bl2 & 0xff0000) >> 8) | ((bl2 >> 24) & 0xff));
                        }

                        if (mright != 0)
                        {
                            // Example: mright 5 sets 0x00000FFF, swapped to 0xFF0F0000: the low
                            // nibble of byte 2 and all of byte 3, that is pixels 5-7, are kept.
                            br2 = (1 << 32 - mright * 4) - 1;
                            br2 = (int)((br2 << 24) | ((br2 & 0xff00) << 8) | ((br2 & 0xff0000) >> 8) | ((br2 >> 24) & 0xff));
                        }

                        // Left and Right - 1 in the same 8-pixel word means both sides are merged
                        // from that word.
                        if (((bounds.Right - 1) / 8) == (bounds.Left / 8))
                            bt2 = bl2 | br2;

                        mbl2 = bl2 != 0;
                        mtr2 = (image.GetWidth() - bounds.Right) > 0 && br2 != 0;
                    }

                    CachedColorPalette nnp2 = new CachedColorPalette(palette);
                    // al2 is the bit offset of Left's byte within its word; aptri2 adds 4 for an
                    // even column, whose nibble is the high one. Example: Left 5 gives al2 16 and
                    // aptri2 16, the low nibble of byte 2.
                    int al2 = (bounds.Left % 8 / 2) * 8;            // align rate
                    int aptri2 = al2 + ((int)((0x1 - bounds.Left % 2)) * 4);     // pointer shift, equals 0 or 4
                    int pali2 = bounds.Left / 8 * 4;
                    int paj12 = bounds.Right / 8 * 4;
                    // part12 says the row ends inside a word, which is then stored after the loop.
                    bool part12 = bounds.Right % 8 != 0;

                    for (y = bounds.Top; y < bounds.Bottom; y++)
                    {
                        int l0 = (y - bounds.Top) * bounds.Width;
                        int pix = y * data.ThirdIndex();
                        int bits = 0;

                        // The first word is seeded with its kept nibbles only when a left or
                        // combined mask exists.
                        if (bt2 != 0 | mbl2)
                        {
                            bits = *(int*)(ptr + pali2 + pix);
                            if (bt2 != 0)
                                bits &= bt2;
                            else
                                bits &= bl2;
                        }

                        int pi = aptri2;
                        int jj = al2;

                        int pos = l0;

                        for (x = bounds.Left; x < bounds.Right; x++, pos++)
                        {
                            // The nearest index is masked to 4 bits and placed at nibble position
                            // pi.
                            int value = nnp2.GetNearestColorIndex(buffer[pos]);

                            value &= 0xF;
                            value <<= pi;
                            bits |= value;

                            pi -= 4;
                            // A full byte either completes the word, which is stored at x / 8 * 4
                            // before restarting at nibble 4, or moves pi to the high nibble of the
                            // next byte.
                            if (pi < jj)
                            {
                                if (jj == (8 * 3))
                                {
                                    *(int*)(ptr + (x / 8 * 4) + pix) = bits;
                                    bits = 0;
                                    pi = 4;
                                    jj = 0;
                                }
                                else
                                {
                                    jj += 8;
                                    pi = jj + 4;
                                }
                            }
                        }

                        // Stores the last partial word, merged with the nibbles right of bounds
                        // when mtr2 is set.
                        if (part12)
                        {
                            int rm2 = paj12 + pix;
                            if (mtr2)
                            {
                                int t = *(int*)(ptr + rm2) & br2;
                                bits |= t;
                            }
                            *(int*)(ptr + rm2) = bits;
                        }
                    };

                    break;

                case PixelFormat3.Format8bppIndexed:
                    {
                        // One byte per pixel, so no masking or merging is needed and a write-only
                        // lock suffices.
                        var nnp3 = new CachedColorPalette(palette);
                        for (y = bounds.Top; y < bounds.Bottom; y++)
                        {
                            int l0 = (y - bounds.Top) * bounds.Width;
                            int dpix = y * data.ThirdIndex();
                            int spos = l0;

                            for (x = bounds.Left; x < bounds.Right; x++, spos++)
                            {
                                // The nearest index is cast to a byte; the unchecked cast keeps
                                // only its low 8 bits.
                                byte value = unchecked((byte)nnp3.GetNearestColorIndex(buffer[spos]));
                                ptr[x + dpix] = value;
                            }
                        }
                    }
                    break;

                // Unlisted formats write nothing and still unlock.
                default:
                    break;
            }
        }
        finally
        {
            // Releases the lock on every exit from the try block.
            image.UnlockBits(data);
        }
    }

    /// <summary>
    /// Works like WritePixels, but each source pixel is a Color2 turned into an ARGB int with
    /// ToArgb() before narrowing; the lock-mode choice and the word merging for 1-bit and 4-bit
    /// rows are the same. bounds must lie inside the image and buffer must hold bounds.Width *
    /// bounds.Height entries.
    /// </summary>
    internal static unsafe void WritePackedPixels(RasterImage3 image, Color2[] buffer, Rectangle bounds, IColorPalette palette)
    {
        byte* ptr = null;
        PixelFormat3 format = default(PixelFormat3);
        PixelFormat3 format2;

        int argb, a, r, g, b, x, y;
        byte[] pixel;
        IntRectangle rect = new IntRectangle(0, 0, image.GetWidth(), image.GetHeight());
        LockMode flags = LockMode.WriteOnly;
        format2 = image.GetHandle();
        // Read-write is needed for 24-bit stores and for 1-bit or 4-bit rows whose edges fall
        // inside a 32-bit word that also holds pixels outside bounds.
        if (format2 == PixelFormat3.Format24bppRgb || (format2 == PixelFormat3.Format1bppIndexed && ((bounds.Left % 32 != 0 || (bounds.Right % 32 != 0 && bounds.Right < image.GetWidth()))) || (format2 == PixelFormat3.Format4bppIndexed && (bounds.Left % 8 != 0 || (bounds.Right % 8 != 0 && bounds.Right < image.GetWidth())))))
        {
            flags = LockMode.ReadWrite;
        }

        IndexRecord2 data = image.LockBits(rect, flags, image.GetHandle());

        try
        {
            IntPtr scan = data.Handle();
            ptr = (byte*)scan.ToPointer();

            format = image.GetHandle();

            switch (format)
            {
                // Alpha 0 clears bit 15 and any other alpha sets it; each colour narrows by 31 /
                // 255.
                case PixelFormat3.Format16bppArgb1555:
                    for (y = bounds.Top; y < bounds.Bottom; y++)
                    {
                        int sptr0 = (y - bounds.Top) * bounds.Width;
                        int bpix = y * data.ThirdIndex();
                        int spos = sptr0;

                        for (x = bounds.Left; x < bounds.Right; x++, spos++)
                        {
                            argb = buffer[spos].ToArgb();
                            a = argb >> 24;
                            r = (argb >> 16) & 0xFF;
                            g = (argb >> 8) & 0xFF;
                            b = (argb) & 0xFF;
                            int color = a == 0 ? 0 : 0x8000;
                            color |= ((int)(r * 0.1215686274509804 + 0.5)) << 10;
                            color |= ((int)(g * 0.1215686274509804 + 0.5)) << 5;
                            color |= (int)(b * 0.1215686274509804 + 0.5);
                            *((short*)(ptr + x * 2 + bpix)) = unchecked((short)color);
                        }
                    }
                    break;

                // 5-5-5 narrowing with bit 15 left clear and alpha ignored.
                case PixelFormat3.Format16bppRgb555:
                    for (y = bounds.Top; y < bounds.Bottom; y++)
                    {
                        int l0 = (y - bounds.Top) * bounds.Width;
                        int pix = y * data.ThirdIndex();
                        int pos = l0;

                        for (x = bounds.Left; x < bounds.Right; x++, pos++)
                        {
                            argb = buffer[pos].ToArgb();
                            r = (argb >> 16) & 0xFF;
                            g = (argb >> 8) & 0xFF;
                            b = (argb) & 0xFF;
                            short color = 0;
                            color |= (short)(((short)(r * 0.1215686274509804 + 0.5)) << 10);
                            color |= (short)(((short)(g * 0.1215686274509804 + 0.5)) << 5);
                            color |= ((short)(b * 0.1215686274509804 + 0.5));
                            *((short*)(ptr + x * 2 + pix)) = unchecked(color);
                        }
                    }
                    break;

                // 5-6-5 narrowing, green by 63 / 255.
                case PixelFormat3.Format16bppRgb565:
                    for (y = bounds.Top; y < bounds.Bottom; y++)
                    {
                        int sptr0 = (y - bounds.Top) * bounds.Width;
                        int bpix = y * data.ThirdIndex();
                        int spos = sptr0;

                        for (x = bounds.Left; x < bounds.Right; x++, spos++)
                        {
                            argb = buffer[spos].ToArgb();
                            r = (argb >> 16) & 0xFF;
                            g = (argb >> 8) & 0xFF;
                            b = (argb) & 0xFF;
                            short color = 0;
                            color |= (short)(((short)(r * 0.1215686274509804 + 0.5)) << 0xB);
                            color |= (short)(((short)(g * 0.2470588235294117 + 0.5)) << 5);
                            color |= ((short)(b * 0.1215686274509804 + 0.5));
                            *((short*)(ptr + x * 2 + bpix)) = unchecked(color);
                        }
                    }
                    break;

                // Bottom-right pixel of an unpadded image is again written with single-byte
                // stores.
                case PixelFormat3.Format24bppRgb:
                    bool needCorrect = (data.ThirdIndex() % 3) == 0;
                    int bottomToRender = bounds.Bottom;
                    bool drawLastScanLine = false;
                    if (needCorrect && (bottomToRender == image.GetHeight()) && (bounds.Right == image.GetWidth()))
                    {
                        // bottom scan line requires special processing
                        drawLastScanLine = true;
                        bottomToRender--;
                    }

                    for (y = bounds.Top; y < bottomToRender; y++)
                    {
                        int l0 = (y - bounds.Top) * bounds.Width;
                        int pix = y * data.ThirdIndex();
                        int pos = l0;

                        for (x = bounds.Left; x < bounds.Right; x++, pos++)
                        {
                            // The top byte of the store is copied back from the next pixel's first
                            // byte, which needs the read-write lock.
                            argb = (buffer[pos].ToArgb() & 0x00FFFFFF);
                            *((int*)(ptr + x * 3 + pix)) = argb | (ptr[(x * 3 + pix) + 3] << 24);
                        }
                    }

                    // Draw bottom scanline
                    if (drawLastScanLine)
                    {
                        int sptr0 = (bottomToRender - bounds.Top) * bounds.Width;
                        int pix = bottomToRender * data.ThirdIndex();
                        int spos = sptr0;
                        int endx = bounds.Right - 1;
                        for (x = bounds.Left; x < endx; x++, spos++)
                        {
                            argb = (buffer[spos].ToArgb() & 0x00FFFFFF);
                            *((int*)(ptr + x * 3 + pix)) = argb | (ptr[(x * 3 + pix) + 3] << 24);
                        }
                        // spos now indexes the last pixel of the bottom row, written byte by byte
                        // in the same order as the 4-byte stores.
                        argb = buffer[spos].ToArgb();
                        byte b1 = unchecked((byte)(argb >> 16));
                        byte g1 = unchecked((byte)(argb >> 8));
                        byte r1 = unchecked((byte)(argb));
                        endx *= 3;
                        ptr[endx + pix + 0] = r1;
                        ptr[endx + pix + 1] = g1;
                        ptr[endx + pix + 2] = b1;
                    }

                    break;

                // The ARGB value, alpha byte included, is stored unchanged.
                case PixelFormat3.Format32bppRgb:
                    for (y = bounds.Top; y < bounds.Bottom; y++)
                    {
                        int sptr0 = (y - bounds.Top) * bounds.Width;
                        int bpix = y * data.ThirdIndex();
                        int spos = sptr0;

                        for (x = bounds.Left; x < bounds.Right; x++, spos++)
                        {
                            argb = buffer[spos].ToArgb();
                            *((int*)(ptr + x * 4 + bpix)) = argb;
                        }
                    }
                    break;

                // No premultiplying: PArgb targets must receive premultiplied colours.
                case PixelFormat3.Format32bppArgb:
                case PixelFormat3.Format32bppPArgb:
                    for (y = bounds.Top; y < bounds.Bottom; y++)
                    {
                        int sptr0 = (y - bounds.Top) * bounds.Width;
                        int bpix = y * data.ThirdIndex();
                        int spos = sptr0;

                        for (x = bounds.Left; x < bounds.Right; x++, spos++)
                        {
                            argb = buffer[spos].ToArgb();
                            *((int*)(ptr + x * 4 + bpix)) = argb;
                        }
                    }
                    break;

                // Each 8-bit channel times 257 fills a 16-bit sample; alpha is dropped.
                case PixelFormat3.Format48bppRgb:
                    for (y = bounds.Top; y < bounds.Bottom; y++)
                    {
                        int sptr0 = (y - bounds.Top) * bounds.Width;
                        int bpix = y * data.ThirdIndex();
                        int spos = sptr0;
                        for (x = bounds.Left; x < bounds.Right; x++, spos++)
                        {
                            argb = buffer[spos].ToArgb();
                            pixel = BitConverter.GetBytes(argb);
                            int pp = x * 6 + bpix;
                            r = pixel[2];
                            g = pixel[1];
                            b = pixel[0];
                            *((short*)(ptr + pp)) = (short)(b * 257);
                            *((short*)(ptr + pp + 2)) = (short)(g * 257);
                            *((short*)(ptr + pp + 4)) = (short)(r * 257);
                        }
                    }
                    break;

                // Four 16-bit samples packed into one 64-bit store, alpha in the top 16 bits.
                case PixelFormat3.Format64bppPArgb:
                case PixelFormat3.Format64bppArgb:
                    for (y = bounds.Top; y < bounds.Bottom; y++)
                    {
                        int sptr0 = (y - bounds.Top) * bounds.Width;
                        int bpix = y * data.ThirdIndex();
                        int spos = sptr0;
                        for (x = bounds.Left; x < bounds.Right; x++, spos++)
                        {
                            argb = buffer[spos].ToArgb();
                            pixel = BitConverter.GetBytes(argb);
                            int pp = x * 8 + bpix;
                            a = pixel[3];
                            r = pixel[2];
                            g = pixel[1];
                            b = pixel[0];
                            *((long*)(ptr + pp)) = (b * 257L) | (g * 257L << 16) | (r * 257L << 32) | (a * 257L << 48);
                        }
                    }
                    break;

                // Weighted sum of the channels, scaled by 257 to a 16-bit grey sample.
                case PixelFormat3.Format16bppGrayScale:
                    for (y = bounds.Top; y < bounds.Bottom; y++)
                    {
                        int sptr0 = (y - bounds.Top) * bounds.Width;
                        int bpix = y * data.ThirdIndex();
                        int spos = sptr0;

                        for (x = bounds.Left; x < bounds.Right; x++, spos++)
                        {
                            argb = buffer[spos].ToArgb();
                            r = (argb >> 16) & 0xFF;
                            g = (argb >> 8) & 0xFF;
                            b = (argb) & 0xFF;
                            var sample = (short)(((r * 0.299) + (g * 0.587) + (b * 0.114)) * 0x101 + 0.5);
                            *((short*)(ptr + x * 2 + bpix)) = sample;
                        }
                    }
                    break;

                case PixelFormat3.Format1bppIndexed:

                    // Masks keep pixels outside bounds that share the first or last 32-bit word;
                    // they stay zero under a write-only lock.
                    int bl = 0;
                    int br = 0;
                    int bt = 0;
                    bool mbl = false;
                    bool mtr = false;
                    if (flags == LockMode.ReadWrite)
                    {
                        int mleft = bounds.Left % 32;
                        int mright = bounds.Right % 32;

                        if (mleft != 0)
                        {
                            // Top mleft bits, byte-swapped to match the word's memory order.
                            bl = (int)(~((1 << 32 - mleft) - 1));
                            bl = (int)((bl << 24) | ((bl & 0xff00) << 8) | ((bl & 0xff0000) >> 8) | ((bl >> 24) & 0xff));
                        }

                        if (mright != 0)
                        {
                            // Bits for pixels mright..31, byte-swapped the same way.
                            br = (1 << 32 - mright) - 1;
                            br = (int)((br << 24) | ((br & 0xff00) << 8) | ((br & 0xff0000) >> 8) | ((br >> 24) & 0xff));
                        }

                        if (((bounds.Right - 1) / 32) == (bounds.Left / 32))
                            bt = bl | br;

                        mbl = bl != 0;
                        mtr = (image.GetWidth() - bounds.Right) > 0 && br != 0;
                    }

                    // Nearest-index lookups run against the caller's palette, which must be
                    // non-null for this case.
                    CachedColorPalette nnp = new CachedColorPalette(palette);
                    int al = (bounds.Left % 32 / 8) * 8;        // align rate
                    int aptri = al + 7 - bounds.Left % 8;       // pointer
                    int pali = bounds.Left / 32 * 4;
                    int paj1 = bounds.Right / 32 * 4;
                    bool part1 = bounds.Right % 32 != 0;

                    for (y = bounds.Top; y < bounds.Bottom; y++)
                    {
                        int l0 = (y - bounds.Top) * bounds.Width;
                        int pix = y * data.ThirdIndex();

                        int bits = 0;

                        // Seeds the first word with its kept left-side pixels, or both sides when
                        // one word spans the row.
                        if (bt != 0 | mbl)
                        {
                            bits = *(int*)(ptr + pali + pix);
                            if (bt != 0)
                                bits &= bt;
                            else
                                bits &= bl;
                        }

                        int pi = aptri;
                        int jj = al;

                        int pos = l0;

                        for (x = bounds.Left; x < bounds.Right; x++, pos++)
                        {
                            // Colour to nearest index, one bit, placed at pi.
                            int value = nnp.GetNearestColorIndex(buffer[pos].ToArgb());

                            value &= 0x1;
                            value <<= pi--;
                            bits |= value;

                            // A full byte either ends the word, which is stored, or moves to bit 7
                            // of the next byte.
                            if (pi < jj)
                            {
                                if (jj == 24)
                                {
                                    *(int*)(ptr + x / 32 * 4 + pix) = bits;
                                    bits = 0;
                                    jj = 0;
                                    pi = 7;
                                }
                                else
                                {
                                    jj += 8;
                                    pi = jj + 7;
                                }
                            }
                        }

                        // Writes the trailing partial word, merged with kept pixels on the right
                        // when needed.
                        if (part1)
                        {
                            int p4 = paj1 + pix;
                            if (mtr)
                            {
                                int t = *(int*)(ptr + p4) & br;
                                bits |= t;
                            }
                            *(int*)(ptr + p4) = bits;
                        }
                    };

                    break;

                case PixelFormat3.Format4bppIndexed:

                    // Nibble masks, built on multiples of 4 bits for 8 pixels per word.
                    int bl2 = 0;
                    int br2 = 0;
                    int bt2 = 0;
                    bool mbl2 = false;
                    bool mtr2 = false;
                    if (flags == LockMode.ReadWrite)
                    {
                        int mleft = bounds.Left % 8;
                        int mright = bounds.Right % 8;

                        if (mleft != 0)
                        {
                            bl2 = (int)(~((1 << 32 - mleft * 4) - 1));
                            bl2 = (int)((bl2 << 24) | ((bl2 & 0xff00) << 8) | ((bl2 & 0xff0000) >> 8) | ((bl2 >> 24) & 0xff));
                        }

                        if (mright != 0)
                        {
                            br2 = (1 << 32 - mright * 4) - 1;
                            br2 = (int)((br2 << 24) | ((br2 & 0xff00) << 8) | ((br2 & 0xff0000) >> 8) | ((br2 >> 24) & 0xff));
                        }

                        if (((bounds.Right - 1) / 8) == (bounds.Left / 8))
                            bt2 = bl2 | br2;

                        mbl2 = bl2 != 0;
                        mtr2 = (image.GetWidth() - bounds.Right) > 0 && br2 != 0;
                    }

                    // The palette lookup is shared by every pixel of this case.
                    CachedColorPalette nnp2 = new CachedColorPalette(palette);
                    int al2 = (bounds.Left % 8 / 2) * 8;            // align rate
                    int aptri2 = al2 + ((int)((0x1 - bounds.Left % 2)) * 4);     // pointer shift, equals 0 or 4
                    int pali2 = bounds.Left / 8 * 4;
                    int paj12 = bounds.Right / 8 * 4;
                    bool part12 = bounds.Right % 8 != 0;

                    for (y = bounds.Top; y < bounds.Bottom; y++)
                    {
                        int l0 = (y - bounds.Top) * bounds.Width;
                        int pix = y * data.ThirdIndex();
                        int bits = 0;

                        // Seeds the first word with its kept nibbles when a left or combined mask
                        // applies.
                        if (bt2 != 0 | mbl2)
                        {
                            bits = *(int*)(ptr + pali2 + pix);
                            if (bt2 != 0)
                                bits &= bt2;
                            else
                                bits &= bl2;
                        }

                        int pi = aptri2;
                        int jj = al2;

                        int pos = l0;

                        for (x = bounds.Left; x < bounds.Right; x++, pos++)
                        {
                            // Colour to nearest index, 4 bits, placed at nibble pi.
                            int value = nnp2.GetNearestColorIndex(buffer[pos].ToArgb());

                            value &= 0xF;
                            value <<= pi;
                            bits |= value;

                            pi -= 4;
                            // A full byte either ends the word or moves to the next byte's high
                            // nibble.
                            if (pi < jj)
                            {
                                if (jj == (8 * 3))
                                {
                                    *(int*)(ptr + (x / 8 * 4) + pix) = bits;
                                    bits = 0;
                                    pi = 4;
                                    jj = 0;
                                }
                                else
                                {
                                    jj += 8;
                                    pi = jj + 4;
                                }
                            }
                        }

                        // Writes the trailing partial word, merged on the right when needed.
                        if (part12)
                        {
                            int rm2 = paj12 + pix;
                            if (mtr2)
                            {
                                int t = *(int*)(ptr + rm2) & br2;
                                bits |= t;
                            }
                            *(int*)(ptr + rm2) = bits;
                        }
                    };

                    break;

                case PixelFormat3.Format8bppIndexed:
                    {
                        // Each index is truncated to one byte and stored directly.
                        var nnp3 = new CachedColorPalette(palette);
                        for (y = bounds.Top; y < bounds.Bottom; y++)
                        {
                            int l0 = (y - bounds.Top) * bounds.Width;
                            int dpix = y * data.ThirdIndex();
                            int spos = l0;

                            for (x = bounds.Left; x < bounds.Right; x++, spos++)
                            {
                                byte value = unchecked((byte)nnp3.GetNearestColorIndex(buffer[spos].ToArgb()));
                                ptr[x + dpix] = value;
                            }
                        }
                    }
                    break;

                // Unlisted formats write nothing.
                default:
                    break;
            }
        }
        finally
        {
            // Unlocks on every exit from the try block.
            image.UnlockBits(data);
        }
    }

    /// <summary>
    /// Returns a new image holding image drawn through RenderBridge at the normalized angle over
    /// backColor, sized to the rotated bounding box when expandToFit is set and to the source size
    /// otherwise. When the angle normalizes to 0 the same instance comes back, so a caller that
    /// disposes both must check for that; the source image is never disposed here.
    /// </summary>
    internal static RasterImage3 RotateImage(RasterImage3 image, float angle, bool expandToFit, Color2 backColor)
    {
        angle = NormalizeAngle(angle);
        // After normalizing, angle lies in [0, 360), so only 0 and values below float.Epsilon
        // return early; 360 and -720 both normalize to 0.
        if (angle < float.Epsilon)
        {
            return image;
        }
        RasterImage3 result = null;
        try
        {
            if (expandToFit)
            {
                // Example: a 100 x 50 source at 30 degrees gets a 111 x 93 result.
                PixelPoint size = GetRotatedSize(image.GetWidth(), image.GetHeight(), angle);
                result = new RasterImage3(size.GetX(), size.GetY());
            }
            else
            {
                result = new RasterImage3(image.GetWidth(), image.GetHeight());
            }
            // Attach receives backColor before any drawing. The two Pan calls use half the result
            // size and then minus half the source size, so for a 100 x 50 source in a 111 x 93
            // result they receive (55.5, 46.5) and (-50, -25), with Hide given the angle between
            // them.
            using (RenderBridge sph = RenderBridge.FromHandle(result))
            {
                sph.Attach(backColor);
                sph.Pan((float)result.GetWidth() / 2f, (float)result.GetHeight() / 2f);
                sph.Hide(angle);
                sph.Pan((0f - (float)image.GetWidth()) / 2f, (0f - (float)image.GetHeight()) / 2f);
                sph.SetBounds(Clip.HighQualityBicubic);
                sph.Blit(image, new IntPoint(0, 0));
            }
            return result;
        }
        catch
        {
            // result is still null when the RasterImage3 constructor itself threw.
            if (result != null)
            {
                result.Dispose();
            }
            // The partly built result is disposed before the exception is rethrown, so only a
            // finished image leaves this method.
            throw;
        }
    }

    /// <summary>
    /// Resamples image to newWidth x newHeight in the same pixel format and returns the new image;
    /// the source is disposed only when every step succeeded, and on failure the caller still owns
    /// it.
    /// </summary>
    internal static RasterImage3 ResizeImage(RasterImage3 image, ImageFormatId transform, ZenviNor.StreamContainer resultStream, int newWidth, int newHeight, ResizeType resizeType)
    {
        if (image == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923338872));
        }
        if (resultStream == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923338851));
        }
        if (transform == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923338910));
        }
        int num;
        // The whole source is read into one Color2 per pixel, width * height entries, before the
        // result is created.
        Color2[] array = new Color2[image.GetWidth() * image.GetHeight()];
        ReadPackedPixels(image, array, new Rectangle(0, 0, image.GetWidth(), image.GetHeight()));
        // The result takes the source's format, so WritePackedPixels below runs the same case the
        // read used.
        RasterImage3 finalImage = new RasterImage3(newWidth, newHeight, image.GetHandle());
        try
        {
            Color2[] resized = ImageResizer2.Resize(array, image.GetWidth(), image.GetHeight(), newWidth, newHeight, resizeType);
            IColorPalette colorPalette = null;
            // A palette is built only when the source has entries: its ARGB ints feed a
            // ColorPalette for the nearest-index lookup, and the source's transform is copied onto
            // the result. With no entries colorPalette stays null, which WritePackedPixels reads
            // only for indexed formats.
            Color2[] entries = image.GetTransform().GetEntries();
            if (entries.Length != 0)
            {
                int[] array2 = new int[entries.Length];
                for (num = 0; num < array2.Length; num++)
                {
                    array2[num] = entries[num].ToArgb();
                }
                colorPalette = new ColorPalette(array2);
                finalImage.SetTransform(image.GetTransform());
            }
            WritePackedPixels(finalImage, resized, new Rectangle(0, 0, newWidth, newHeight), colorPalette);
            // The source is disposed after the write has succeeded, and the caller now owns only
            // finalImage.
            image.Dispose();
        }
        catch
        {
            // The new image is disposed on any failure; the source is left alive.
            finalImage.Dispose();
            throw;
        }
        return finalImage;
    }

    /// <summary>
    /// Returns a new image of the given width and height.
    /// </summary>
    internal static RasterImage3 CreateImage(ZenviNor.StreamContainer sc, int width, int height, ImageFormatId transform)
    {
        int w = width;
        int h = height;
        RasterImage3 result = new RasterImage3(w, h);
        return result;
    }

    /// <summary>
    /// Decodes the container's stream from its start and returns a new image of the same size and
    /// resolution with the decoded pixels drawn onto it; the decoded image itself is disposed on
    /// leaving the using block.
    /// </summary>
    internal static RasterImage3 LoadImage(ZenviNor.StreamContainer streamContainer)
    {
        // Rewinding first lets a container whose stream has already been read be decoded again.
        streamContainer.SeekBegin();
        using (var bitmap = new RasterImage3(streamContainer.Stream))
        {
            var newImage = new RasterImage3(bitmap.GetWidth(), bitmap.GetHeight());
            try
            {
                newImage.SetResolution(bitmap.GetDpiX(), bitmap.GetDpiY());
                using (var gr = RenderBridge.FromHandle(newImage))
                {
                    var destRect = new IntRectangle(0, 0, bitmap.GetWidth(), bitmap.GetHeight());
                    // Source and destination are the same full-size rectangle in pixel units, so
                    // the drawing is one to one.
                    gr.Blit(bitmap, destRect, destRect, UnitKind.Pixel);
                }
            }
            catch
            {
                // The new image is disposed if the resolution copy or the drawing throws, and the
                // exception moves on.
                newImage.Dispose();
                throw;
            }
            return newImage;
        }
    }

    /// <summary>
    /// Passes the stream container of sourceImage to LoadImage, which rewinds it before decoding.
    /// </summary>
    internal static RasterImage3 LoadFromImage(Image sourceImage)
    {
        Image source = sourceImage;
        return LoadImage(source.DataStreamContainer);
    }

    /// <summary>
    /// bestColorFormat always gets a new ProbeResult before probing, so it is assigned even when
    /// false is returned; any exception from TryProbe also becomes false.
    /// </summary>
    internal static bool TryValidate(out ColorFormatProbe.ProbeResult bestColorFormat)
    {
        bestColorFormat = new ColorFormatProbe.ProbeResult();
        try
        {
            return ColorFormatProbe.TryProbe(bestColorFormat);
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Scales dimension down, keeping its aspect ratio, so that width * height * 4 bytes fit within
    /// memoryAllocationLimit; sizes already within the limit come back as given.
    /// </summary>
    internal static FloatPoint FitToPixelCount(FloatPoint dimension, ulong memoryAllocationLimit)
    {
        // ratio is the allocation limit over the bytes needed at 4 per pixel. Both axes are
        // multiplied by its square root: for 1000 x 1000 with a limit of 2,000,000, ratio is 0.5
        // and the result is about 707 x 707. A zero dimension makes the ratio infinite, so the
        // input is returned.
        double ratio = (double)memoryAllocationLimit / (double)(dimension.GetY() * dimension.GetX() * 4f);//4 bytes per pixel
        // A ratio of exactly 1 takes the scaling branch, where the square root of 1 leaves both
        // axes as they are.
        if (ratio > 1)
            return dimension;
        else
            return new FloatPoint((float)(dimension.GetX() * System.Math.Sqrt(ratio)), (float)(dimension.GetY() * System.Math.Sqrt(ratio)));
    }

    /// <summary>
    /// Shifts angle by whole turns into [0, 360): -30 becomes 330 and 725 becomes 5. NaN fails both
    /// tests and is returned unchanged.
    /// </summary>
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
    /// Folds an angle in [0, 360) into [0, 90], the only part that changes the size of the bounding
    /// box: 300 gives 60, 135 gives 45, and 200 gives 160 and then 20.
    /// </summary>
    private static float GetAcuteAngle(float angle)
    {
        float num;
        if (angle <= 180f)
        {
            num = angle;
        }
        else
        {
            num = 360f - angle;
        }
        if (num > 90f)
        {
            num = 180f - num;
        }
        return num;
    }

    /// <summary>
    /// Width is |w cos a + h sin a| and height |w sin a + h cos a| for the folded angle a in
    /// radians, both truncated to ints. Example: 100 x 50 at 30 degrees gives 86.6 + 25 = 111.6,
    /// truncated to 111, and 50 + 43.3 = 93.3, truncated to 93.
    /// </summary>
    private static PixelPoint GetRotatedSize(int width, int height, float angle)
    {
        angle = (float)(GetAcuteAngle(angle) * System.Math.PI / 180.0);
        int v = (int)System.Math.Abs(width * System.Math.Sin(angle) + height * System.Math.Cos(angle));
        return new PixelPoint((int)System.Math.Abs(width * System.Math.Cos(angle) + height * System.Math.Sin(angle)), v);
    }
}
