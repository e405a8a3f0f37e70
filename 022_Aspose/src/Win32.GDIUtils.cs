/*
 * Moves pixels between System.Drawing bitmaps and flat row-major arrays of packed 0xAARRGGBB
 * integers or Color values, and adds a few whole-bitmap helpers built on that. Each reader or
 * writer turns the caller's rectangle into a System.Drawing rectangle and locks it in the bitmap's
 * own pixel format. It then resets its loop bounds to the origin and runs a format-specific loop
 * over the raw bytes, and a finally block unlocks the bits afterwards. Readers expand 16-bit,
 * 24-bit, 32-bit, 48-bit, 64-bit and 1-, 4- and 8-bit indexed layouts to 8-bit ARGB. Writers go
 * the other way: they pick palette indices through CachedColorPalette and merge with existing
 * bytes where a store covers more than the rectangle. Resize chains ReadColors, ColorResampler.olq
 * and WriteColors; Rotate sizes its output with NormalizeAngle, CorrectAngle and CalcNewSize;
 * LoadBitmap copies a stream-decoded image into a standalone bitmap.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Security;

/// <summary>
/// The attribute lets security-transparent callers reach the pointer code below. The class has no
/// fields, so each call depends only on its arguments.
/// </summary>
[SecuritySafeCritical]
internal static class BitmapUtilities
{
    #region Import bitmap data
    /// <summary>
    /// Reads every pixel of the bitmap into data as packed ARGB, row by row from the top-left. data
    /// must hold at least Width × Height values, because ReadPixelsInRect writes through a raw
    /// pointer with no bounds checks.
    /// </summary>
    internal static void ReadPixels(Bitmap sourceBitmap, Int32[] data)
    {
        // A rectangle at the origin with the bitmap's own size makes ReadPixelsInRect lock and
        // decode the whole image.
        ReadPixelsInRect(sourceBitmap, data, new Aspose.PSD.Rectangle(0, 0, sourceBitmap.Width, sourceBitmap.Height));
    }

    /// <summary>
    /// Copies the pixels inside rect into data as packed ARGB, with alpha in the top byte and blue
    /// in the low byte. Each row holds rect.Width values with no padding, so pixel (x, y) of the
    /// rectangle lands at index y × rect.Width + x. Each supported pixel format has its own loop,
    /// and formats without a case leave data unchanged. The rectangle must lie inside the bitmap
    /// for LockBits. data needs rect.Width × rect.Height entries because stores go through a pinned
    /// pointer.
    /// </summary>
    internal static unsafe void ReadPixelsInRect(Bitmap sourceBitmap, Int32[] data, Aspose.PSD.Rectangle rect)
    {
        // The caller's rectangle, converted to the System.Drawing type, is what gets locked; rect
        // itself is reused below only as loop bounds.
        Rectangle sourceRectangle = new Rectangle(rect.X, rect.Y, rect.Width, rect.Height);
        // LockBits returns Scan0 at the locked area's top-left pixel, so the loops count from
        // zero. For a caller rectangle (10, 20, 5, 3), y runs 0..2 and x runs 0..4, while every
        // memory offset stays relative to Scan0.
        rect = new Aspose.PSD.Rectangle(0, 0, sourceRectangle.Width, sourceRectangle.Height);
        // Locking in the bitmap's own format hands back the stored bytes without conversion, which
        // is why the switch below decodes each layout itself. Stride is the byte length of one
        // locked row, padding included.
        BitmapData bitmapData = sourceBitmap.LockBits(
            sourceRectangle,
            ImageLockMode.ReadOnly,
            sourceBitmap.PixelFormat);

        Int32[] colors = null;
        // Palette colors are packed to ARGB once here, so the indexed loops can turn an index into
        // a pixel value with a plain array lookup.
        if ((sourceBitmap.PixelFormat & PixelFormat.Indexed) == PixelFormat.Indexed)
        {
            Color[] colorPalette = sourceBitmap.Palette.Entries;
            colors = new Int32[colorPalette.Length];

            for (int i = 0; i < colorPalette.Length; i++)
            {
                colors[i] = colorPalette[i].ToArgb();
            }
        }

        try
        {
            // Pinning data lets the loops store through sourcePointer; the garbage collector
            // cannot move the array while the fixed block runs.
            fixed (Int32* sourcePointer = data)
            {
                Byte* pointer = (Byte*)bitmapData.Scan0.ToPointer();
                PixelFormat pixelFormat = sourceBitmap.PixelFormat;
                // Only the listed formats are decoded; any other pixel format matches no case and
                // data is left as it was.
                switch (pixelFormat)
                {
                    // Format16bppArgb1555 uses two bytes per pixel: one alpha bit (bit 15) and
                    // five bits each of red (10–14), green (5–9) and blue (0–4).
                    case PixelFormat.Format16bppArgb1555:
                        {
                            for (Int32 y = rect.Top; y < rect.Bottom; y++)
                            {
                                // line is the index in data where this output row starts. cur is
                                // the byte offset of the same row in locked memory, taken from
                                // Stride so that row padding is skipped.
                                Int32 line = (y - rect.Top) * rect.Width;
                                Int32 cur = y * bitmapData.Stride;
                                Int32 i = line;
                                for (Int32 x = rect.Left; x < rect.Right; x++)
                                {
                                    // The two bytes are read as a signed value, so a set alpha bit
                                    // makes it negative. Bit 15 still survives the test below, and
                                    // each shifted channel is masked to five bits, so sign
                                    // extension does not reach the colors.
                                    Int16 pixel = *(Int16*)((Byte*)pointer + x * 2 + cur);
                                    Int32 argb = unchecked((Int32)0xff000000);
                                    // The single alpha bit decides opacity: clear gives alpha 0,
                                    // set gives 255. The RGB bits are decoded even for transparent
                                    // pixels.
                                    if ((pixel & 0x8000) == 0)
                                        argb = 0;
                                    // Multiplying by 255/31 and rounding spreads five bits over
                                    // 0–255: 31 becomes 255, 16 becomes 131.6 + 0.5 → 132, and 0
                                    // stays 0.
                                    Int32 r = (Int32)(((pixel >> 10) & 0x1f) * 8.225806451612902 + 0.5);
                                    Int32 g = (Int32)(((pixel >> 5) & 0x1f) * 8.225806451612902 + 0.5);
                                    Int32 b = (Int32)(((pixel >> 0) & 0x1f) * 8.225806451612902 + 0.5);
                                    argb |= (r << 16) | (g << 8) | b;
                                    sourcePointer[i++] = argb;
                                }
                            }

                            break;
                        }
                    // Same channel layout as 1555, but bit 15 is not alpha here, so every decoded
                    // pixel is made fully opaque.
                    case PixelFormat.Format16bppRgb555:
                        {
                            for (Int32 y = rect.Top; y < rect.Bottom; y++)
                            {
                                Int32 line = (y - rect.Top) * rect.Width;
                                Int32 cur = y * bitmapData.Stride;
                                Int32 i = line;
                                for (Int32 x = rect.Left; x < rect.Right; x++)
                                {
                                    Int16 pixel = *(Int16*)((Byte*)pointer + x * 2 + cur);
                                    Int32 r = (Int32)(((pixel >> 10) & 0x1f) * 8.225806451612902 + 0.5);
                                    Int32 g = (Int32)(((pixel >> 5) & 0x1f) * 8.225806451612902 + 0.5);
                                    Int32 b = (Int32)(((pixel >> 0) & 0x1f) * 8.225806451612902 + 0.5);
                                    Int32 argb = unchecked((Int32)0xff000000) | (r << 16) | (g << 8) | b;
                                    sourcePointer[i++] = argb;
                                }
                            }

                            break;
                        }
                    // Format16bppRgb565 gives green six bits (5–10) and moves red up to bits
                    // 11–15.
                    case PixelFormat.Format16bppRgb565:
                        {
                            for (Int32 y = rect.Top; y < rect.Bottom; y++)
                            {
                                Int32 line = (y - rect.Top) * rect.Width;
                                Int32 cur = y * bitmapData.Stride;
                                Int32 i = line;
                                for (Int32 x = rect.Left; x < rect.Right; x++)
                                {
                                    Int16 pixel = *(Int16*)((Byte*)pointer + x * 2 + cur);
                                    Int32 r = (Int32)(((pixel >> 11) & 0x1f) * 8.225806451612902 + 0.5);
                                    // Green uses 255/63 because it has six bits: 63 maps to 255,
                                    // and 32 maps to 129.5 + 0.5 → 130.
                                    Int32 g = (Int32)(((pixel >> 5) & 0x3f) * 4.047619047619048 + 0.5);
                                    Int32 b = (Int32)(((pixel >> 0) & 0x1f) * 8.225806451612902 + 0.5);
                                    Int32 argb = unchecked((Int32)0xff000000) | (r << 16) | (g << 8) | b;
                                    sourcePointer[i++] = argb;
                                }
                            }

                            break;
                        }
                    // Sixteen-bit gray is read unsigned, so levels above 32767 stay positive
                    // before scaling.
                    case PixelFormat.Format16bppGrayScale:
                        {
                            for (Int32 y = rect.Top; y < rect.Bottom; y++)
                            {
                                Int32 line = (y - rect.Top) * rect.Width;
                                Int32 cur = y * bitmapData.Stride;
                                Int32 i = line;
                                for (Int32 x = rect.Left; x < rect.Right; x++)
                                {
                                    UInt16 pixel = *(UInt16*)((Byte*)pointer + x * 2 + cur);
                                    // Dividing by 257 maps 0–65535 onto 0–255, since 65535 / 257 =
                                    // 255; 32896 gives 128.0 + 0.5 → 128. The one level fills red,
                                    // green and blue alike, and the pixel is opaque.
                                    Int32 gray = (Int32)(pixel / 257.0 + 0.5);
                                    Int32 argb = unchecked((Int32)0xff000000) | (gray << 16) | (gray << 8) | (gray << 0);
                                    sourcePointer[i++] = argb;
                                }
                            }

                            break;
                        }
                    // Format48bppRgb stores three 16-bit channels in 6 bytes per pixel: blue at
                    // offset 0, green at 2 and red at 4. Each is reduced to 8 bits with the same
                    // divide-by-257 rounding, and alpha is set to 255.
                    case PixelFormat.Format48bppRgb:
                        {
                            for (Int32 y = rect.Top; y < rect.Bottom; y++)
                            {
                                Int32 line = (y - rect.Top) * rect.Width;
                                Int32 cur = y * bitmapData.Stride;
                                Int32 i = line;
                                for (Int32 x = rect.Left; x < rect.Right; x++)
                                {
                                    Int32 r = (Int32)(*(UInt16*)((Byte*)pointer + x * 6 + cur + 4) / 257.0 + 0.5);
                                    Int32 g = (Int32)(*(UInt16*)((Byte*)pointer + x * 6 + cur + 2) / 257.0 + 0.5);
                                    Int32 b = (Int32)(*(UInt16*)((Byte*)pointer + x * 6 + cur + 0) / 257.0 + 0.5);
                                    Int32 argb = unchecked((Int32)0xff000000) | (r << 16) | (g << 8) | (b << 0);
                                    sourcePointer[i++] = argb;
                                }
                            }

                            break;
                        }
                    // The 64-bit formats add a 16-bit alpha at offset 6, giving eight bytes per
                    // pixel. The premultiplied variant runs the same code, so its channels come
                    // out without un-premultiplying.
                    case PixelFormat.Format64bppArgb:
                    case PixelFormat.Format64bppPArgb:
                        {
                            for (Int32 y = rect.Top; y < rect.Bottom; y++)
                            {
                                Int32 line = (y - rect.Top) * rect.Width;
                                Int32 cur = y * bitmapData.Stride;
                                Int32 i = line;
                                for (Int32 x = rect.Left; x < rect.Right; x++)
                                {
                                    Int32 a = (Int32)(*(UInt16*)((Byte*)pointer + x * 8 + cur + 6) / 257.0 + 0.5);
                                    Int32 r = (Int32)(*(UInt16*)((Byte*)pointer + x * 8 + cur + 4) / 257.0 + 0.5);
                                    Int32 g = (Int32)(*(UInt16*)((Byte*)pointer + x * 8 + cur + 2) / 257.0 + 0.5);
                                    Int32 b = (Int32)(*(UInt16*)((Byte*)pointer + x * 8 + cur + 0) / 257.0 + 0.5);
                                    // With alpha 255 the shift sets the sign bit of the Int32; the
                                    // bit pattern is still the expected 0xFFRRGGBB.
                                    Int32 argb = (a << 24) | (r << 16) | (g << 8) | (b << 0);
                                    sourcePointer[i++] = argb;
                                }
                            }

                            break;
                        }
                    // One bit per pixel, with the leftmost pixel in the most significant bit of
                    // each byte. Four bytes are read at a time as a little-endian Int32, so byte k
                    // occupies bits (k % 4) × 8 to (k % 4) × 8 + 7. Bit l of that byte therefore
                    // sits at shift z + l.
                    case PixelFormat.Format1bppIndexed:
                        {
                            // startX is the byte offset of the 32-pixel word holding the first
                            // pixel, and startByte and startBit locate that pixel. With rect at
                            // the origin, these are 0, 0 and 7.
                            Int32 startX = (rect.Left / 32) * 4;
                            Int32 startByte = rect.Left / 8;
                            Int32 startBit = 7 - rect.Left % 8;
                            // The walk stops when (k, l) reaches the position just past the last
                            // pixel. For a width of 10, endByte is 1 and endBit is 5, so bits 7..0
                            // of byte 0 and bits 7 and 6 of byte 1 are read: ten pixels.
                            Int32 endByte = rect.Right / 8;
                            Int32 endBit = 7 - rect.Right % 8;
                            for (Int32 y = rect.Top; y < rect.Bottom; y++)
                            {
                                Int32 curY = y * bitmapData.Stride;
                                // The first word of the row is loaded before the walk; later words
                                // are loaded only when k crosses a four-byte boundary.
                                Int32 pixel = *(Int32*)(pointer + startX + curY);
                                Int32 k = startByte;
                                Int32 l = startBit;
                                Int32 z = (k % 4) * 8; // count shift
                                Int32 i = (y - rect.Top) * rect.Width;
                                while (k != endByte || l != endBit)
                                {
                                    // The extracted bit, 0 or 1, indexes the packed copy of the
                                    // palette.
                                    Int32 index = (pixel >> (z + l)) & 1;
                                    sourcePointer[i++] = colors[index];
                                    // Stepping below bit 0 moves to bit 7 of the next byte and
                                    // recomputes that byte's shift inside the current word.
                                    l--;
                                    if (l < 0)
                                    {
                                        l = 7;
                                        k++;
                                        z = (k % 4) * 8;
                                        // z returning to 0 means byte k starts a new word, which
                                        // has to be fetched from memory before the next bit is
                                        // read.
                                        if (z == 0)
                                        {
                                            // If the new position is already the end marker, the
                                            // load is skipped and continue ends the walk, so no
                                            // word after the row's last pixel is read. This
                                            // happens at a width of exactly 32, where k = 4 and l
                                            // = 7.
                                            if (l == endBit && k == endByte)
                                                continue;
                                            else
                                                pixel = *(Int32*)((Byte*)pointer + k + curY);
                                        }
                                    }
                                }
                            }

                            break;
                        }
                    // Four bits per pixel, with the left pixel of each byte in the high nibble. l
                    // therefore alternates between 4 and 0, and each index is masked to 15.
                    case PixelFormat.Format4bppIndexed:
                        {
                            Int32 startX = (rect.Left / 8) * 4;
                            Int32 startByte = rect.Left / 2;
                            // startBit is 4 for an even starting column and 0 for an odd one, and
                            // endBit marks the nibble just past the last pixel. For a width of 3,
                            // endByte is 1 and endBit is 0, so nibbles (0, 4), (0, 0) and (1, 4)
                            // are read: three pixels.
                            Int32 startBit = 4 - (rect.Left % 2) * 4;
                            Int32 endByte = rect.Right / 2;
                            Int32 endBit = 4 - (rect.Right % 2) * 4;
                            for (Int32 y = rect.Top; y < rect.Bottom; y++)
                            {
                                Int32 curY = y * bitmapData.Stride;
                                Int32 pixel = *(Int32*)(pointer + startX + curY);
                                Int32 k = startByte;
                                Int32 l = startBit;
                                Int32 z = (k % 4) * 8; // count shift
                                Int32 i = (y - rect.Top) * rect.Width;
                                while (k != endByte || l != endBit)
                                {
                                    Int32 index = (pixel >> (z + l)) & 15;
                                    sourcePointer[i++] = colors[index];
                                    // After a low nibble the walk moves to the high nibble of the
                                    // next byte; crossing a word boundary triggers a fresh
                                    // four-byte load, as in the 1-bit case.
                                    l += -4;
                                    if (l < 0)
                                    {
                                        l = 4;
                                        k++;
                                        z = (k % 4) * 8;
                                        if (z == 0)
                                        {
                                            if (l == endBit && k == endByte)
                                                continue;
                                            else
                                                pixel = *(Int32*)((Byte*)pointer + k + curY);
                                        }
                                    }
                                }
                            }

                            break;
                        }
                    // Eight-bit indexed pixels hold one palette index per byte, so no bit walk is
                    // needed.
                    case PixelFormat.Format8bppIndexed:
                        {
                            for (Int32 y = rect.Top; y < rect.Bottom; y++)
                            {
                                Int32 line = (y - rect.Top) * rect.Width;
                                Int32 cur = y * bitmapData.Stride;
                                Int32 i = line;
                                for (Int32 x = rect.Left; x < rect.Right; x++)
                                {
                                    // (pointer + x)[cur] reads the byte at offset x + cur from
                                    // Scan0.
                                    Byte index = (pointer + x)[cur];
                                    sourcePointer[i++] = colors[index];
                                }
                            }

                            break;
                        }
                    // Stored bytes are blue, green, red, alpha, so a little-endian Int32 read
                    // already yields 0xAARRGGBB and is copied unchanged. Premultiplied data stays
                    // premultiplied.
                    case PixelFormat.Format32bppArgb:
                    case PixelFormat.Format32bppPArgb:
                        {
                            // Rather than multiplying per row, i tracks the start of the output
                            // row and start the byte offset of the memory row. They advance by
                            // rect.Width and stride after each row.
                            Int32 stride = bitmapData.Stride;
                            Int32 i = 0;
                            var start = rect.Top * stride;
                            for (Int32 y = rect.Top; y < rect.Bottom; y++)
                            {
                                Int32 j = i;
                                for (Int32 x = rect.Left; x < rect.Right; x++)
                                {
                                    Int32 argb = *(Int32*)((Byte*)pointer + x * 4 + start);
                                    sourcePointer[j++] = argb;
                                }

                                i += rect.Width;
                                start += stride;
                            }

                            break;
                        }
                    case PixelFormat.Format32bppRgb:
                        {
                            for (Int32 y = rect.Top; y < rect.Bottom; y++)
                            {
                                Int32 line = (y - rect.Top) * rect.Width;
                                Int32 cur = y * bitmapData.Stride;
                                Int32 i = line;
                                for (Int32 x = rect.Left; x < rect.Right; x++)
                                {
                                    // Format32bppRgb leaves its fourth byte unused, so that byte
                                    // is overwritten with 0xFF to make every pixel opaque.
                                    Int32 argb = *(Int32*)((Byte*)pointer + x * 4 + cur) | unchecked((Int32)0xff000000);
                                    sourcePointer[i++] = argb;
                                }
                            }

                            break;
                        }
                    // Each pixel is three bytes in blue, green, red order. Reading an Int32 at x ×
                    // 3 pulls in one extra byte, the next pixel's blue or row padding, and the OR
                    // with 0xFF000000 replaces it with full alpha.
                    case PixelFormat.Format24bppRgb:
                        {
                            // A stride divisible by 3 is treated as a row whose pixel bytes may
                            // end exactly at the row's end. If the rectangle also reaches the
                            // bitmap's bottom-right corner, a four-byte read of the final pixel
                            // could run one byte past the locked buffer. For example, a
                            // 4-pixel-wide image has stride 12, and reading its last pixel's bytes
                            // 9–11 as an Int32 would also touch byte 12.
                            bool shiftNeeded = bitmapData.Stride % 3 == 0;
                            int bitmapHeight = rect.Bottom;
                            bool lastPixelProcessNeeded = false;

                            if (shiftNeeded && sourceRectangle.Bottom == sourceBitmap.Height && sourceRectangle.Right == sourceBitmap.Width)
                            {
                                lastPixelProcessNeeded = true;
                                // The last row is dropped from the main loop and handled below,
                                // where its final pixel is read byte by byte.
                                bitmapHeight--;
                            }

                            // read each pixel and convert it to an opaque ARGB value
                            for (Int32 y = rect.Top; y < bitmapHeight; y++)
                            {
                                Int32 line = (y - rect.Top) * rect.Width;
                                Int32 cur = y * bitmapData.Stride;
                                Int32 i = line;
                                for (Int32 x = rect.Left; x < rect.Right; x++)
                                {
                                    Int32 bgrIndex = x * 3 + cur;
                                    Int32 rgbPixel = *(Int32*)(pointer + bgrIndex) | unchecked((Int32)0xff000000);
                                    sourcePointer[i++] = rgbPixel;
                                }
                            }

                            if (lastPixelProcessNeeded)
                            {
                                // For the last row, four-byte reads still cover every pixel but
                                // the final one; their extra byte is the following pixel's blue,
                                // which is still inside the row.
                                Int32 lastLine = (bitmapHeight - rect.Top) * rect.Width;
                                Int32 lastCur = bitmapHeight * bitmapData.Stride;
                                Int32 lastI = lastLine;
                                Int32 n = rect.Right - 1;
                                for (Int32 m = rect.Left; m < n; m++)
                                {
                                    Int32 bgrIndex = m * 3 + lastCur;
                                    Int32 rgbPixel = *(Int32*)(pointer + bgrIndex) | unchecked((Int32)0xff000000);
                                    sourcePointer[lastI++] = rgbPixel;
                                }

                                // The final pixel is built from its own three bytes, red at +2,
                                // green at +1 and blue at +0, so nothing past it is read.
                                Int32 bgrLastIndex = n * 3 + lastCur;
                                Byte r = pointer[bgrLastIndex + 2];
                                Byte g = pointer[bgrLastIndex + 1];
                                Byte b = pointer[bgrLastIndex];
                                sourcePointer[lastI] = unchecked((Int32)0xff000000) | (r << 16) | (g << 8) | b;
                            }

                            break;
                        }
                }
            }
        }
        finally
        {
            // Runs even if a loop throws, so the bitmap is never left locked after this method
            // returns.
            sourceBitmap.UnlockBits(bitmapData);
        }
    }

    /// <summary>
    /// Decodes pixels the same way as ReadPixelsInRect, but stores each one as a Color, and indexed
    /// formats take the palette's Color entries directly. data is written through the array
    /// indexer, so an array shorter than rect.Width × rect.Height raises IndexOutOfRangeException
    /// inside the try block. The finally block still releases the lock in that case.
    /// </summary>
    [LabelAttribute3("Remove this attribute when this method in use.")]
    internal static unsafe void ReadColors(Bitmap sourceBitmap, Color[] data, Aspose.PSD.Rectangle rect)
    {
        Rectangle sourceRectangle = new Rectangle(rect.X, rect.Y, rect.Width, rect.Height);
        // Loop bounds start at the origin because Scan0 already points at the locked rectangle's
        // first pixel.
        rect = new Aspose.PSD.Rectangle(0, 0, sourceRectangle.Width, sourceRectangle.Height);
        BitmapData bitmapData = sourceBitmap.LockBits(
            sourceRectangle,
            ImageLockMode.ReadOnly,
            sourceBitmap.PixelFormat);

        Color[] colors = null;
        // Only indexed formats need the palette; for the others colors stays null and no case
        // reads it.
        if ((sourceBitmap.PixelFormat & PixelFormat.Indexed) == PixelFormat.Indexed)
        {
            colors = sourceBitmap.Palette.Entries;
        }

        try
        {
            // No fixed block is needed: the output is a managed Color array assigned by index, and
            // only the locked bitmap memory is reached through a pointer.
            Byte* pointer = (Byte*)bitmapData.Scan0.ToPointer();
            PixelFormat pixelFormat = sourceBitmap.PixelFormat;
            switch (pixelFormat)
            {
                case PixelFormat.Format16bppArgb1555:
                    {
                        for (Int32 y = rect.Top; y < rect.Bottom; y++)
                        {
                            Int32 line = (y - rect.Top) * rect.Width;
                            Int32 cur = y * bitmapData.Stride;
                            Int32 i = line;
                            for (Int32 x = rect.Left; x < rect.Right; x++)
                            {
                                Int16 pixel = *(Int16*)((Byte*)pointer + x * 2 + cur);
                                Int32 argb = unchecked((Int32)0xff000000);
                                // A clear alpha bit gives alpha 0, while the five-bit channels
                                // below are still decoded.
                                if ((pixel & 0x8000) == 0)
                                    argb = 0;
                                Int32 r = (Int32)(((pixel >> 10) & 0x1f) * 8.225806451612902 + 0.5);
                                Int32 g = (Int32)(((pixel >> 5) & 0x1f) * 8.225806451612902 + 0.5);
                                Int32 b = (Int32)(((pixel >> 0) & 0x1f) * 8.225806451612902 + 0.5);
                                argb |= (r << 16) | (g << 8) | b;
                                // Color.FromArgb(Int32) unpacks the same 0xAARRGGBB layout
                                // assembled above.
                                data[i++] = Color.FromArgb(argb);
                            }
                        }

                        break;
                    }
                case PixelFormat.Format16bppRgb555:
                    {
                        for (Int32 y = rect.Top; y < rect.Bottom; y++)
                        {
                            Int32 line = (y - rect.Top) * rect.Width;
                            Int32 cur = y * bitmapData.Stride;
                            Int32 i = line;
                            for (Int32 x = rect.Left; x < rect.Right; x++)
                            {
                                Int16 pixel = *(Int16*)((Byte*)pointer + x * 2 + cur);
                                Int32 r = (Int32)(((pixel >> 10) & 0x1f) * 8.225806451612902 + 0.5);
                                Int32 g = (Int32)(((pixel >> 5) & 0x1f) * 8.225806451612902 + 0.5);
                                Int32 b = (Int32)(((pixel >> 0) & 0x1f) * 8.225806451612902 + 0.5);
                                Int32 argb = unchecked((Int32)0xff000000) | (r << 16) | (g << 8) | b;
                                data[i++] = Color.FromArgb(argb);
                            }
                        }

                        break;
                    }
                case PixelFormat.Format16bppRgb565:
                    {
                        for (Int32 y = rect.Top; y < rect.Bottom; y++)
                        {
                            Int32 line = (y - rect.Top) * rect.Width;
                            Int32 cur = y * bitmapData.Stride;
                            Int32 i = line;
                            for (Int32 x = rect.Left; x < rect.Right; x++)
                            {
                                Int16 pixel = *(Int16*)((Byte*)pointer + x * 2 + cur);
                                Int32 r = (Int32)(((pixel >> 11) & 0x1f) * 8.225806451612902 + 0.5);
                                // Six-bit green is scaled by 255/63 so that 0–63 spans 0–255.
                                Int32 g = (Int32)(((pixel >> 5) & 0x3f) * 4.047619047619048 + 0.5);
                                Int32 b = (Int32)(((pixel >> 0) & 0x1f) * 8.225806451612902 + 0.5);
                                Int32 argb = unchecked((Int32)0xff000000) | (r << 16) | (g << 8) | b;
                                data[i++] = Color.FromArgb(argb);
                            }
                        }

                        break;
                    }
                case PixelFormat.Format16bppGrayScale:
                    {
                        for (Int32 y = rect.Top; y < rect.Bottom; y++)
                        {
                            Int32 line = (y - rect.Top) * rect.Width;
                            Int32 cur = y * bitmapData.Stride;
                            Int32 i = line;
                            for (Int32 x = rect.Left; x < rect.Right; x++)
                            {
                                UInt16 pixel = *(UInt16*)((Byte*)pointer + x * 2 + cur);
                                // 16-bit gray scaled down by 257 with rounding; 65535 becomes 255.
                                Int32 gray = (Int32)(pixel / 257.0 + 0.5);
                                Int32 argb = unchecked((Int32)0xff000000) | (gray << 16) | (gray << 8) | (gray << 0);
                                data[i++] = Color.FromArgb(argb);
                            }
                        }

                        break;
                    }
                case PixelFormat.Format48bppRgb:
                    {
                        for (Int32 y = rect.Top; y < rect.Bottom; y++)
                        {
                            Int32 line = (y - rect.Top) * rect.Width;
                            Int32 cur = y * bitmapData.Stride;
                            Int32 i = line;
                            for (Int32 x = rect.Left; x < rect.Right; x++)
                            {
                                // Channels sit at offsets 4, 2 and 0 for red, green and blue
                                // inside each 6-byte pixel.
                                Int32 r = (Int32)(*(UInt16*)((Byte*)pointer + x * 6 + cur + 4) / 257.0 + 0.5);
                                Int32 g = (Int32)(*(UInt16*)((Byte*)pointer + x * 6 + cur + 2) / 257.0 + 0.5);
                                Int32 b = (Int32)(*(UInt16*)((Byte*)pointer + x * 6 + cur + 0) / 257.0 + 0.5);
                                Int32 argb = unchecked((Int32)0xff000000) | (r << 16) | (g << 8) | (b << 0);
                                data[i++] = Color.FromArgb(argb);
                            }
                        }

                        break;
                    }
                // Alpha is taken from offset 6 and scaled like the color channels; the
                // premultiplied variant is read the same way.
                case PixelFormat.Format64bppArgb:
                case PixelFormat.Format64bppPArgb:
                    {
                        for (Int32 y = rect.Top; y < rect.Bottom; y++)
                        {
                            Int32 line = (y - rect.Top) * rect.Width;
                            Int32 cur = y * bitmapData.Stride;
                            Int32 i = line;
                            for (Int32 x = rect.Left; x < rect.Right; x++)
                            {
                                Int32 a = (Int32)(*(UInt16*)((Byte*)pointer + x * 8 + cur + 6) / 257.0 + 0.5);
                                Int32 r = (Int32)(*(UInt16*)((Byte*)pointer + x * 8 + cur + 4) / 257.0 + 0.5);
                                Int32 g = (Int32)(*(UInt16*)((Byte*)pointer + x * 8 + cur + 2) / 257.0 + 0.5);
                                Int32 b = (Int32)(*(UInt16*)((Byte*)pointer + x * 8 + cur + 0) / 257.0 + 0.5);
                                Int32 argb = (a << 24) | (r << 16) | (g << 8) | (b << 0);
                                data[i++] = Color.FromArgb(argb);
                            }
                        }

                        break;
                    }
                // Same bit walk as in ReadPixelsInRect, with each bit indexing the palette's Color
                // entries.
                case PixelFormat.Format1bppIndexed:
                    {
                        Int32 startX = (rect.Left / 32) * 4;
                        Int32 startByte = rect.Left / 8;
                        Int32 startBit = 7 - rect.Left % 8;
                        Int32 endByte = rect.Right / 8;
                        Int32 endBit = 7 - rect.Right % 8;
                        for (Int32 y = rect.Top; y < rect.Bottom; y++)
                        {
                            Int32 curY = y * bitmapData.Stride;
                            Int32 pixel = *(Int32*)(pointer + startX + curY);
                            Int32 k = startByte;
                            Int32 l = startBit;
                            Int32 z = (k % 4) * 8; // count shift
                            Int32 i = (y - rect.Top) * rect.Width;
                            // The loop ends one position past the last pixel. For a width of 17,
                            // endByte is 2 and endBit is 6, giving 8 + 8 + 1 pixels.
                            while (k != endByte || l != endBit)
                            {
                                Int32 index = (pixel >> (z + l)) & 1;
                                data[i++] = colors[index];
                                l--;
                                if (l < 0)
                                {
                                    l = 7;
                                    k++;
                                    z = (k % 4) * 8;
                                    if (z == 0)
                                    {
                                        // Skips loading a word that would begin exactly at the end
                                        // position.
                                        if (l == endBit && k == endByte)
                                            continue;
                                        else
                                            pixel = *(Int32*)((Byte*)pointer + k + curY);
                                    }
                                }
                            }
                        }

                        break;
                    }
                // Nibble walk: high nibble first, then low, with indexes masked to 15.
                case PixelFormat.Format4bppIndexed:
                    {
                        Int32 startX = (rect.Left / 8) * 4;
                        Int32 startByte = rect.Left / 2;
                        Int32 startBit = 4 - (rect.Left % 2) * 4;
                        Int32 endByte = rect.Right / 2;
                        Int32 endBit = 4 - (rect.Right % 2) * 4;
                        for (Int32 y = rect.Top; y < rect.Bottom; y++)
                        {
                            Int32 curY = y * bitmapData.Stride;
                            Int32 pixel = *(Int32*)(pointer + startX + curY);
                            Int32 k = startByte;
                            Int32 l = startBit;
                            Int32 z = (k % 4) * 8; // count shift
                            Int32 i = (y - rect.Top) * rect.Width;
                            // For a width of 5, endByte is 2 and endBit is 4 − 4 = 0, so the walk
                            // visits (0,4), (0,0), (1,4), (1,0) and (2,4): five pixels.
                            while (k != endByte || l != endBit)
                            {
                                Int32 index = (pixel >> (z + l)) & 15;
                                data[i++] = colors[index];
                                l += -4;
                                if (l < 0)
                                {
                                    l = 4;
                                    k++;
                                    z = (k % 4) * 8;
                                    if (z == 0)
                                    {
                                        if (l == endBit && k == endByte)
                                            continue;
                                        else
                                            pixel = *(Int32*)((Byte*)pointer + k + curY);
                                    }
                                }
                            }
                        }

                        break;
                    }
                case PixelFormat.Format8bppIndexed:
                    {
                        for (Int32 y = rect.Top; y < rect.Bottom; y++)
                        {
                            Int32 line = (y - rect.Top) * rect.Width;
                            Int32 cur = y * bitmapData.Stride;
                            Int32 i = line;
                            for (Int32 x = rect.Left; x < rect.Right; x++)
                            {
                                // One palette index per byte, used directly as the index into
                                // colors.
                                Byte index = (pointer + x)[cur];
                                data[i++] = colors[index];
                            }
                        }

                        break;
                    }
                // Read as a little-endian Int32, the stored bytes are already in 0xAARRGGBB order.
                case PixelFormat.Format32bppArgb:
                case PixelFormat.Format32bppPArgb:
                    {
                        for (Int32 y = rect.Top; y < rect.Bottom; y++)
                        {
                            Int32 line = (y - rect.Top) * rect.Width;
                            Int32 cur = y * bitmapData.Stride;
                            Int32 i = line;
                            for (Int32 x = rect.Left; x < rect.Right; x++)
                            {
                                Int32 argb = *(Int32*)((Byte*)pointer + x * 4 + cur);
                                data[i++] = Color.FromArgb(argb);
                            }
                        }

                        break;
                    }
                case PixelFormat.Format32bppRgb:
                    {
                        for (Int32 y = rect.Top; y < rect.Bottom; y++)
                        {
                            Int32 line = (y - rect.Top) * rect.Width;
                            Int32 cur = y * bitmapData.Stride;
                            Int32 i = line;
                            for (Int32 x = rect.Left; x < rect.Right; x++)
                            {
                                // The unused fourth byte is forced to 0xFF so the resulting Color
                                // is opaque.
                                Int32 argb = *(Int32*)((Byte*)pointer + x * 4 + cur) | unchecked((Int32)0xff000000);
                                data[i++] = Color.FromArgb(argb);
                            }
                        }

                        break;
                    }
                case PixelFormat.Format24bppRgb:
                    {
                        // Same end-of-buffer guard as in ReadPixelsInRect: for a rectangle
                        // reaching the bottom-right corner with a stride divisible by 3, the last
                        // row is read separately.
                        bool shiftNeeded = bitmapData.Stride % 3 == 0;
                        int bitmapHeight = rect.Bottom;
                        bool lastPixelProcessNeeded = false;

                        if (shiftNeeded && sourceRectangle.Bottom == sourceBitmap.Height && sourceRectangle.Right == sourceBitmap.Width)
                        {
                            lastPixelProcessNeeded = true;
                            bitmapHeight--;
                        }

                        for (Int32 y = rect.Top; y < bitmapHeight; y++)
                        {
                            Int32 line = (y - rect.Top) * rect.Width;
                            Int32 cur = y * bitmapData.Stride;
                            Int32 i = line;
                            for (Int32 x = rect.Left; x < rect.Right; x++)
                            {
                                Int32 bgrIndex = x * 3 + cur;
                                Int32 rgbPixel = *(Int32*)(pointer + bgrIndex) | unchecked((Int32)0xff000000);
                                data[i++] = Color.FromArgb(rgbPixel);
                            }
                        }

                        if (lastPixelProcessNeeded)
                        {
                            Int32 lastLine = (bitmapHeight - rect.Top) * rect.Width;
                            Int32 lastCur = bitmapHeight * bitmapData.Stride;
                            Int32 lastI = lastLine;
                            Int32 n = rect.Right - 1;
                            // The four-byte reads stop one pixel short, so the final pixel's read
                            // cannot extend past its own three bytes.
                            for (Int32 m = rect.Left; m < n; m++)
                            {
                                Int32 bgrIndex = m * 3 + lastCur;
                                Int32 rgbPixel = *(Int32*)(pointer + bgrIndex) | unchecked((Int32)0xff000000);
                                data[lastI++] = Color.FromArgb(rgbPixel);
                            }

                            // Blue, green and red are taken one byte at a time from offsets 0, 1
                            // and 2 of the last pixel.
                            Int32 bgrLastIndex = n * 3 + lastCur;
                            Byte r = pointer[bgrLastIndex + 2];
                            Byte g = pointer[bgrLastIndex + 1];
                            Byte b = pointer[bgrLastIndex];
                            data[lastI] = Color.FromArgb(unchecked((Int32)0xff000000) | (r << 16) | (g << 8) | b);
                        }

                        break;
                    }
            }
        }
        finally
        {
            // Unlocks whether decoding finished or threw.
            sourceBitmap.UnlockBits(bitmapData);
        }
    }
    #endregion

    #region Export bitmap data
    /// <summary>
    /// Writes data, packed ARGB with rect.Width values per row, into rect of destBitmap, converting
    /// each value to the bitmap's pixel format. Indexed formats choose the nearest entry of palette
    /// through a CachedColorPalette; the other formats never read palette. Stores go through raw
    /// pointers, so the rectangle must lie inside the bitmap and data must hold rect.Width ×
    /// rect.Height values. Formats with no case are left untouched.
    /// </summary>
    internal static unsafe void WritePixels(Bitmap destBitmap, Int32[] data, Aspose.PSD.Rectangle rect, Aspose.PSD.IColorPalette palette)
    {
        Rectangle destRectangle = new Rectangle(rect.X, rect.Y, rect.Width, rect.Height);
        // rect is moved to the origin, so every offset below, and the alignment tests that choose
        // the lock mode, are relative to the locked area rather than the whole bitmap.
        rect = new Aspose.PSD.Rectangle(0, 0, destRectangle.Width, destRectangle.Height);
        // WriteOnly is enough when every locked byte is overwritten. ReadWrite is requested when
        // existing bytes must be kept: always for 24bpp, whose four-byte stores carry a
        // neighbouring byte. It is also requested for the 1- and 4-bit indexed formats when the
        // left edge is not word-aligned (32 pixels at 1bpp, 8 at 4bpp), or when the right edge is
        // not aligned and stops short of the bitmap's width.
        ImageLockMode imgLockMode = ImageLockMode.WriteOnly;
        if (destBitmap.PixelFormat == PixelFormat.Format24bppRgb
            || (destBitmap.PixelFormat == PixelFormat.Format1bppIndexed
                 && ((rect.Left % 32 != 0)
                    || (((rect.Right % 32 != 0) && (rect.Right < destBitmap.Width)))))
            || (destBitmap.PixelFormat == PixelFormat.Format4bppIndexed
                 && ((rect.Left % 8 != 0)
                    || (((rect.Right % 8 != 0) && (rect.Right < destBitmap.Width))))))
            imgLockMode = ImageLockMode.ReadWrite;
        // Locking in the bitmap's own format means the loops write stored bytes directly, which
        // the bit masks below depend on.
        BitmapData bitmapData = destBitmap.LockBits(destRectangle, imgLockMode, destBitmap.PixelFormat);

        try
        {
            Byte* pointer = (Byte*)bitmapData.Scan0.ToPointer();
            PixelFormat pixelFormat = destBitmap.PixelFormat;
            switch (pixelFormat)
            {
                // Encodes one alpha bit and five bits per color channel into each 16-bit pixel.
                case PixelFormat.Format16bppArgb1555:
                    {
                        for (Int32 y = rect.Top; y < rect.Bottom; y++)
                        {
                            Int32 line = (y - rect.Top) * rect.Width;
                            Int32 cur = y * bitmapData.Stride;
                            Int32 i = line;
                            for (Int32 x = rect.Left; x < rect.Right; x++)
                            {
                                Int32 argb = data[i++];
                                // The arithmetic shift gives a negative value for alphas of 128
                                // and above, but the value is only compared with 0. Any nonzero
                                // alpha, even 1, sets the opacity bit, and only alpha 0 clears it.
                                Int32 a = argb >> 24;
                                Int32 r = (argb >> 16) & 0xff;
                                Int32 g = (argb >> 8) & 0xff;
                                Int32 b = (argb >> 0) & 0xff;

                                Int32 pixel = 0;
                                pixel |= (a == 0) ? 0 : 0x8000;
                                // 31/255 rescales 8 bits to 5 with rounding: 255 → 31.0 + 0.5 →
                                // 31, and 128 → 15.56 + 0.5 → 16.
                                pixel |= (Int32)(r * 0.1215686274509804 + 0.5) << 10;
                                pixel |= (Int32)(g * 0.1215686274509804 + 0.5) << 5;
                                pixel |= (Int32)(b * 0.1215686274509804 + 0.5);
                                *(Int16*)((Byte*)pointer + x * 2 + cur) = (Int16)pixel;
                            }
                        }

                        break;
                    }
                // Like 1555 without the alpha bit; the input alpha is dropped.
                case PixelFormat.Format16bppRgb555:
                    {
                        for (Int32 y = rect.Top; y < rect.Bottom; y++)
                        {
                            Int32 line = (y - rect.Top) * rect.Width;
                            Int32 cur = y * bitmapData.Stride;
                            Int32 i = line;
                            for (Int32 x = rect.Left; x < rect.Right; x++)
                            {
                                Int32 argb = data[i++];
                                Int32 r = (argb >> 16) & 0xff;
                                Int32 g = (argb >> 8) & 0xff;
                                Int32 b = (argb >> 0) & 0xff;

                                Int32 pixel = 0;
                                pixel |= (Int32)(r * 0.1215686274509804 + 0.5) << 10;
                                pixel |= (Int32)(g * 0.1215686274509804 + 0.5) << 5;
                                pixel |= (Int32)(b * 0.1215686274509804 + 0.5);
                                *(Int16*)((Byte*)pointer + x * 2 + cur) = (Int16)pixel;
                            }
                        }

                        break;
                    }
                case PixelFormat.Format16bppRgb565:
                    {
                        for (Int32 y = rect.Top; y < rect.Bottom; y++)
                        {
                            Int32 line = (y - rect.Top) * rect.Width;
                            Int32 cur = y * bitmapData.Stride;
                            Int32 i = line;
                            for (Int32 x = rect.Left; x < rect.Right; x++)
                            {
                                Int32 argb = data[i++];
                                Int32 r = (argb >> 16) & 0xff;
                                Int32 g = (argb >> 8) & 0xff;
                                Int32 b = (argb >> 0) & 0xff;

                                Int32 pixel = 0;
                                pixel |= (Int32)(r * 0.1215686274509804 + 0.5) << 11;
                                // Green is rescaled to six bits with 63/255: 255 → 63, and 128 →
                                // 31.6 + 0.5 → 32.
                                pixel |= (Int32)(g * 0.2470588235294117 + 0.5) << 5;
                                pixel |= (Int32)(b * 0.1215686274509804 + 0.5);
                                *(Int16*)((Byte*)pointer + x * 2 + cur) = (Int16)pixel;
                            }
                        }

                        break;
                    }
                case PixelFormat.Format16bppGrayScale:
                    {
                        for (Int32 y = rect.Top; y < rect.Bottom; y++)
                        {
                            Int32 line = (y - rect.Top) * rect.Width;
                            Int32 cur = y * bitmapData.Stride;
                            Int32 i = line;
                            for (Int32 x = rect.Left; x < rect.Right; x++)
                            {
                                Int32 argb = data[i++];
                                Int32 r = (argb >> 16) & 0xff;
                                Int32 g = (argb >> 8) & 0xff;
                                Int32 b = (argb >> 0) & 0xff;

                                // Gray uses the ITU-R BT.601 luma weights 0.299, 0.587 and 0.114,
                                // which sum to 1, so white stays white. Multiplying by 257 spreads
                                // 0–255 over 0–65535, so 255 → 65535. Alpha is not stored.
                                UInt16 gray = (UInt16)((r * 0.299 + g * 0.587 + b * 0.114) * 257.0 + 0.5);
                                *(UInt16*)((Byte*)pointer + x * 2 + cur) = gray;
                            }
                        }

                        break;
                    }
                // The packed value already matches the stored byte order, so it is written
                // unchanged, alpha included. For the premultiplied format the caller's values are
                // stored exactly as given.
                case PixelFormat.Format32bppArgb:
                case PixelFormat.Format32bppPArgb:
                    {
                        Int32 stride = bitmapData.Stride;
                        Int32 i = 0;
                        var start = rect.Top * stride;
                        for (Int32 y = rect.Top; y < rect.Bottom; y++)
                        {
                            Int32 j = i;
                            for (Int32 x = rect.Left; x < rect.Right; x++)
                            {
                                Int32 pixel = data[j++];
                                *(Int32*)((Byte*)pointer + x * 4 + start) = pixel;
                            }

                            i += rect.Width;
                            start += stride;
                        }

                        break;
                    }
                // The whole value is stored, including the alpha byte that this format does not
                // use.
                case PixelFormat.Format32bppRgb:
                    {
                        for (Int32 y = rect.Top; y < rect.Bottom; y++)
                        {
                            Int32 line = (y - rect.Top) * rect.Width;
                            Int32 cur = y * bitmapData.Stride;
                            Int32 i = line;
                            for (Int32 x = rect.Left; x < rect.Right; x++)
                            {
                                Int32 pixel = data[i++];
                                *(Int32*)((Byte*)pointer + x * 4 + cur) = pixel;
                            }
                        }

                        break;
                    }
                // Each 8-bit channel becomes 16 bits by multiplying by 257 (128 → 32896, 255 →
                // 65535). The channels are written as blue, green and red at byte offsets 0, 2 and
                // 4, and alpha is dropped.
                case PixelFormat.Format48bppRgb:
                    {
                        for (Int32 y = rect.Top; y < rect.Bottom; y++)
                        {
                            Int32 line = (y - rect.Top) * rect.Width;
                            Int32 cur = y * bitmapData.Stride;
                            Int32 i = line;
                            for (Int32 x = rect.Left; x < rect.Right; x++)
                            {
                                Int32 argb = data[i++];
                                Int32 halfPixel = x * 6 + cur;
                                Int32 r = (argb >> 16) & 0xff;
                                Int32 g = (argb >> 8) & 0xff;
                                Int32 b = (argb >> 0) & 0xff;

                                *(UInt16*)(pointer + halfPixel) = (UInt16)(b * 257);
                                *(UInt16*)(pointer + halfPixel + 2) = (UInt16)(g * 257);
                                *(UInt16*)(pointer + halfPixel + 4) = (UInt16)(r * 257);
                            }
                        }

                        break;
                    }
                case PixelFormat.Format64bppArgb:
                case PixelFormat.Format64bppPArgb:
                    {
                        for (Int32 y = rect.Top; y < rect.Bottom; y++)
                        {
                            Int32 line = (y - rect.Top) * rect.Width;
                            Int32 cur = y * bitmapData.Stride;
                            Int32 i = line;
                            for (Int32 x = rect.Left; x < rect.Right; x++)
                            {
                                Int32 argb = data[i++];
                                Int32 a = (argb >> 24) & 0xff;
                                Int32 r = (argb >> 16) & 0xff;
                                Int32 g = (argb >> 8) & 0xff;
                                Int32 b = (argb >> 0) & 0xff;
                                // Casting to Int64 before shifting keeps the 16-bit alpha at bits
                                // 48–63; with a = 255, 65535 << 48 fills the top two bytes.
                                Int64 val = ((Int64)(a * 257) << 48) | ((Int64)(r * 257) << 32) | ((Int64)(g * 257) << 16) | ((Int64)(b * 257) << 0);
                                *(Int64*)((Byte*)pointer + x * 8 + cur) = val;
                            }
                        }

                        break;
                    }
                // Packs 32 one-bit pixels into each little-endian four-byte word, with the
                // leftmost pixel in the high bit of its byte. pixel accumulates the current word,
                // and full words are stored as soon as they fill. A trailing partial word is
                // stored after the row, merged with the existing bits it has to keep.
                case PixelFormat.Format1bppIndexed:
                    {
                        Int32 pixel = 0, leftMask = 0, rightMask = 0, edgeMask = 0;
                        bool cleanRight = false, cleanLeft = false;
                        if (imgLockMode == ImageLockMode.ReadWrite)
                        {
                            // The fractures count the pixels between a word boundary and each edge
                            // of the rectangle.
                            Int32 startXFracture = rect.Left % 32;
                            Int32 endXFracture = rect.Right % 32;
                            if (startXFracture != 0)
                            {
                                // ~((1 << (32 − f)) − 1) sets the top f bits, which in big-endian
                                // bit order are the f pixels left of the rectangle in its first
                                // word. The byte swap on the next line moves them into memory byte
                                // order. For f = 8, 0xFF000000 becomes 0x000000FF, keeping byte 0.
                                leftMask = ~((1 << (32 - startXFracture)) - 1);
                                leftMask = (leftMask << 24) | ((leftMask & 0xff00) << 8) | ((leftMask & 0xff0000) >> 8) | ((leftMask >> 24) & 0xff);
                            }

                            if (endXFracture != 0)
                            {
                                // (1 << (32 − e)) − 1 sets the low 32 − e bits, the pixels after
                                // the rectangle's last column in its final word, and the same byte
                                // swap follows. For e = 8, 0x00FFFFFF becomes 0xFFFFFF00, keeping
                                // bytes 1 to 3.
                                rightMask = (1 << (32 - endXFracture)) - 1;
                                rightMask = (rightMask << 24) | ((rightMask & 0xff00) << 8) | ((rightMask & 0xff0000) >> 8) | ((rightMask >> 24) & 0xff);
                            }

                            // When the first and last pixel share one word, bits outside both
                            // edges of that word must survive, so the two masks are combined.
                            if (((rect.Right - 1) / 32) == (rect.Left / 32))
                                edgeMask = leftMask | rightMask;

                            // cleanRight stays false when the rectangle ends at the bitmap's right
                            // edge, because the bits after it in that word are row padding, not
                            // pixels.
                            cleanLeft = (leftMask != 0);
                            cleanRight = (destBitmap.Width - rect.Right) > 0 && (rightMask != 0);
                        }
                        // One CachedColorPalette is built per call and reused for every pixel's
                        // nearest-color lookup.
                        CachedColorPalette sourceImportColorPalette = new CachedColorPalette(palette);
                        // puffer is the bit offset of the first pixel's byte inside its word, and
                        // startByte is that pixel's bit position. For a left edge of 10, puffer is
                        // 8 and startByte is 8 + 5 = 13.
                        Int32 puffer = ((rect.Left % 32) / 8) * 8;
                        Int32 startByte = puffer + (7 - rect.Left % 8);
                        // startX and endX are the byte offsets of the words holding the first
                        // pixel and the column just past the last one.
                        Int32 startX = (rect.Left / 32) * 4;
                        Int32 endX = (rect.Right / 32) * 4;
                        // A right edge that is not a multiple of 32 leaves a partly filled word
                        // that the pixel loop never stores.
                        bool lastByteProcessNeeded = ((rect.Right & 31) != 0);
                        for (Int32 y = rect.Top; y < rect.Bottom; y++)
                        {
                            Int32 line = (y - rect.Top) * rect.Width;
                            Int32 cur = y * bitmapData.Stride;
                            pixel = 0;
                            // When bits before the rectangle must be kept, the row starts from the
                            // existing word masked down to those bits. New pixels are then ORed in
                            // next to them.
                            if ((edgeMask != 0) || cleanLeft)
                            {
                                pixel = *(Int32*)(pointer + startX + cur);
                                if (edgeMask != 0)
                                    pixel &= edgeMask;
                                else
                                    pixel &= leftMask;
                            }

                            Int32 l = startByte;
                            Int32 z = puffer;
                            Int32 i = line;
                            for (Int32 x = rect.Left; x < rect.Right; x++)
                            {
                                // The nearest palette index is masked to one bit and shifted to
                                // bit l, and l then steps to the next pixel's bit.
                                Int32 index = sourceImportColorPalette.GetNearestColorIndex(data[i++]) & 1;
                                index <<= l--;
                                pixel |= index;
                                // l dropping below z means the current byte is full. At z = 24 the
                                // whole word is full, so it is stored at column x's word (x / 32 ×
                                // 4) and the accumulator restarts at byte 0, bit 7. Otherwise the
                                // walk moves to bit 7 of the next byte. For a width of 10 from
                                // column 0, columns 0–7 fill bits 7..0 and columns 8 and 9 land on
                                // bits 15 and 14.
                                if (l < z)
                                {
                                    if (z == 24)
                                    {
                                        *(Int32*)((byte*)pointer + x / 32 * 4 + cur) = pixel;

                                        pixel = 0;
                                        z = 0;
                                        l = 7;
                                        continue;
                                    }
                                    else
                                    {
                                        z += 8;
                                        l = z + 7;
                                    }
                                }
                            }

                            // The partial last word is written at endX. When pixels follow the
                            // rectangle inside that word, their existing bits are masked with
                            // rightMask and merged so they survive the four-byte store.
                            if (lastByteProcessNeeded)
                            {
                                Int32 better = endX + cur;
                                if (cleanRight)
                                {
                                    Int32 pixel2 = *(Int32*)(pointer + better) & rightMask;
                                    pixel |= pixel2;
                                }

                                *(Int32*)(pointer + better) = pixel;
                            }
                        }

                        break;
                    }
                // Same scheme as the 1-bit case with eight 4-bit pixels per word. The left pixel
                // of each byte is in the high nibble, the masks are sized in nibbles, and indexes
                // are masked to 15.
                case PixelFormat.Format4bppIndexed:
                    {
                        Int32 pixel = 0, leftMask = 0, rightMask = 0, edgeMask = 0;
                        bool cleanRight = false, cleanLeft = false;
                        if (imgLockMode == ImageLockMode.ReadWrite)
                        {
                            Int32 startXFracture = rect.Left % 8;
                            Int32 endXFracture = rect.Right % 8;
                            if (startXFracture != 0)
                            {
                                // With f pixels before the left edge, the top 4 × f bits are kept.
                                // For f = 3, 0xFFF00000 becomes 0x0000F0FF after the swap, keeping
                                // byte 0 and the high nibble of byte 1.
                                leftMask = ~((1 << (32 - startXFracture * 4)) - 1);
                                leftMask = (leftMask << 24) | ((leftMask & 0xff00) << 8) | ((leftMask & 0xff0000) >> 8) | ((leftMask >> 24) & 0xff);
                            }

                            if (endXFracture != 0)
                            {
                                // For e = 3, 0x000FFFFF becomes 0xFFFF0F00 after the swap, keeping
                                // the low nibble of byte 1 (pixel 3) and bytes 2–3 (pixels 4–7).
                                rightMask = (1 << (32 - endXFracture * 4)) - 1;
                                rightMask = (rightMask << 24) | ((rightMask & 0xff00) << 8) | ((rightMask & 0xff0000) >> 8) | ((rightMask >> 24) & 0xff);
                            }

                            if (((rect.Right - 1) / 8) == (rect.Left / 8))
                                edgeMask = leftMask | rightMask;

                            cleanLeft = (leftMask != 0);
                            cleanRight = (destBitmap.Width - rect.Right) > 0 && (rightMask != 0);
                        }
                        CachedColorPalette sourceImportColorPalette = new CachedColorPalette(palette);
                        // For a left edge of 3, puffer is (3 / 2) × 8 = 8 and startByte is 8 + 0 =
                        // 8, the low nibble of byte 1. An even left edge starts 4 bits higher, in
                        // the high nibble.
                        Int32 puffer = ((rect.Left % 8) / 2) * 8;
                        Int32 startByte = puffer + (1 - rect.Left % 2) * 4;
                        Int32 startX = (rect.Left / 8) * 4;
                        Int32 endX = (rect.Right / 8) * 4;
                        // A right edge that is not a multiple of 8 leaves a partial word to be
                        // stored after the row.
                        bool lastByteProcessNeeded = ((rect.Right & 7) != 0);
                        for (Int32 y = rect.Top; y < rect.Bottom; y++)
                        {
                            Int32 line = (y - rect.Top) * rect.Width;
                            Int32 cur = y * bitmapData.Stride;
                            pixel = 0;
                            if ((edgeMask != 0) || cleanLeft)
                            {
                                pixel = *(Int32*)(pointer + startX + cur);
                                if (edgeMask != 0)
                                    pixel &= edgeMask;
                                else
                                    pixel &= leftMask;
                            }

                            Int32 l = startByte;
                            Int32 z = puffer;
                            Int32 i = line;
                            for (Int32 x = rect.Left; x < rect.Right; x++)
                            {
                                // The index is masked to four bits and placed at nibble position
                                // l, after which l steps down by 4.
                                Int32 index = sourceImportColorPalette.GetNearestColorIndex(data[i++]) & 15;
                                index <<= l;
                                pixel |= index;
                                l += -4;
                                // l below z closes the byte. At z = 24 the whole word for column x
                                // (x / 8 × 4) is stored and the walk restarts at the high nibble
                                // of byte 0. Otherwise it moves to the high nibble of the next
                                // byte.
                                if (l < z)
                                {
                                    if (z == 24)
                                    {
                                        *(Int32*)((byte*)pointer + x / 8 * 4 + cur) = pixel;

                                        pixel = 0;
                                        z = 0;
                                        l = 4;
                                        continue;
                                    }
                                    else
                                    {
                                        z += 8;
                                        l = z + 4;
                                    }
                                }
                            }

                            // The trailing word keeps the nibbles after the right edge by merging
                            // them through rightMask before the store.
                            if (lastByteProcessNeeded)
                            {
                                Int32 better = endX + cur;
                                if (cleanRight)
                                {
                                    Int32 pixel2 = *(Int32*)(pointer + better) & rightMask;
                                    pixel |= pixel2;
                                }

                                *(Int32*)(pointer + better) = pixel;
                            }
                        }

                        break;
                    }
                // One palette index per byte; the nearest index is truncated to a Byte before it
                // is stored.
                case PixelFormat.Format8bppIndexed:
                    {
                        CachedColorPalette sourceImportColorPalette = new CachedColorPalette(palette);
                        for (Int32 y = rect.Top; y < rect.Bottom; y++)
                        {
                            Int32 line = (y - rect.Top) * rect.Width;
                            Int32 cur = y * bitmapData.Stride;
                            Int32 i = line;
                            for (Int32 x = rect.Left; x < rect.Right; x++)
                            {
                                Byte index = (Byte)sourceImportColorPalette.GetNearestColorIndex(data[i++]);
                                (pointer + x)[cur] = index;
                            }
                        }

                        break;
                    }
                // Each pixel is written with one four-byte store at x × 3. The low three bytes
                // carry blue, green and red, and the top byte is whatever is already in memory,
                // which is why this format is always locked ReadWrite.
                case PixelFormat.Format24bppRgb:
                    {
                        // writing four bytes per pixel would run past the buffer at the very last pixel when rows have no padding
                        bool shiftNeeded = bitmapData.Stride % 3 == 0;

                        int bitmapHeight = rect.Bottom;
                        bool lastPixelProcessNeeded = false;
                        if (shiftNeeded && destRectangle.Bottom == destBitmap.Height && destRectangle.Right == destBitmap.Width)
                        {
                            lastPixelProcessNeeded = true;
                            // For a lock that reaches the bottom-right corner, the final row goes
                            // to the block below so that no store reaches past the buffer.
                            bitmapHeight--;
                        }

                        for (Int32 y = rect.Top; y < bitmapHeight; y++)
                        {
                            Int32 line = (y - rect.Top) * rect.Width;
                            Int32 cur = y * bitmapData.Stride;
                            Int32 i = line;
                            for (int x = rect.Left; x < rect.Right; x++)
                            {
                                // Stores run left to right, so the extra byte written with pixel
                                // x, the next pixel's blue, is replaced with the correct value
                                // when pixel x + 1 is stored.
                                var imgPixel = x * 3 + cur;
                                var rgbPixel = data[i++];
                                rgbPixel = rgbPixel & 0xffffff; // a clear of the alpha-channel

                                rgbPixel |= *((Byte*)(pointer + imgPixel) + 3) << 24; // keep the byte that follows the pixel
                                *(Int32*)(pointer + imgPixel) = rgbPixel;
                            }
                        }

                        if (lastPixelProcessNeeded)
                        {
                            // All pixels of the final row except the last use the same four-byte
                            // store; their extra byte still lies inside the row.
                            Int32 line = (bitmapHeight - rect.Top) * rect.Width;
                            Int32 cur = bitmapHeight * bitmapData.Stride;
                            Int32 i = line;
                            Int32 lastRight = rect.Right - 1;
                            for (Int32 x = rect.Left; x < lastRight; x++)
                            {
                                var imgPixel = x * 3 + cur;
                                var rgbPixel = data[i++];
                                rgbPixel = rgbPixel & 0xffffff; // a clear of the alpha-channel
                                rgbPixel |= *((Byte*)(pointer + imgPixel) + 3) << 24;
                                *(Int32*)(pointer + imgPixel) = rgbPixel;
                            }
                            // a last pixel processing - out of loops
                            Int32 rgbPixel2 = data[i];
                            // The last pixel is written byte by byte in blue, green, red order, so
                            // nothing after it is touched.
                            Byte r = (Byte)(rgbPixel2 >> 16);
                            Byte g = (Byte)(rgbPixel2 >> 8);
                            Byte b = (Byte)(rgbPixel2 >> 0);
                            Int32 lastImgPixel = lastRight * 3 + cur;
                            pointer[lastImgPixel++] = b;
                            pointer[lastImgPixel++] = g;
                            pointer[lastImgPixel] = r;
                        }

                        break;
                    }
            }
        }
        finally
        {
            // Releases the lock even when a conversion throws part-way through.
            destBitmap.UnlockBits(bitmapData);
        }
    }

    /// <summary>
    /// Encodes a Color array the same way WritePixels encodes packed values. Each Color is packed
    /// with ToArgb first and then takes the same lock-mode rules, masks and nearest-palette lookup.
    /// data is read by index, so a short array raises IndexOutOfRangeException inside the try
    /// block, and the bits are still unlocked.
    /// </summary>
    [LabelAttribute3("Remove this attribute when this method in use.")]
    internal static unsafe void WriteColors(Bitmap destBitmap, Color[] data, Aspose.PSD.Rectangle rect, Aspose.PSD.IColorPalette palette)
    {
        Rectangle destRectangle = new Rectangle(rect.X, rect.Y, rect.Width, rect.Height);
        rect = new Aspose.PSD.Rectangle(0, 0, destRectangle.Width, destRectangle.Height);
        ImageLockMode imgLockMode = ImageLockMode.WriteOnly;
        // Same rule as WritePixels: neighbouring bytes are preserved for 24bpp and for 1- and
        // 4-bit rectangles whose edges fall inside a word.
        if (destBitmap.PixelFormat == PixelFormat.Format24bppRgb
            || (destBitmap.PixelFormat == PixelFormat.Format1bppIndexed
                 && ((rect.Left % 32 != 0)
                    || (((rect.Right % 32 != 0) && (rect.Right < destBitmap.Width)))))
            || (destBitmap.PixelFormat == PixelFormat.Format4bppIndexed
                 && ((rect.Left % 8 != 0)
                    || (((rect.Right % 8 != 0) && (rect.Right < destBitmap.Width))))))
            imgLockMode = ImageLockMode.ReadWrite;
        BitmapData bitmapData = destBitmap.LockBits(destRectangle, imgLockMode, destBitmap.PixelFormat);

        try
        {
            Byte* pointer = (Byte*)bitmapData.Scan0.ToPointer();
            PixelFormat pixelFormat = destBitmap.PixelFormat;
            switch (pixelFormat)
            {
                case PixelFormat.Format16bppArgb1555:
                {
                    for (Int32 y = rect.Top; y < rect.Bottom; y++)
                    {
                        Int32 line = (y - rect.Top) * rect.Width;
                        Int32 cur = y * bitmapData.Stride;
                        Int32 i = line;
                        for (Int32 x = rect.Left; x < rect.Right; x++)
                        {
                            // ToArgb packs the Color as 0xAARRGGBB, the layout the rest of this
                            // case expects.
                            Int32 argb = data[i++].ToArgb();
                            Int32 a = argb >> 24;
                            Int32 r = (argb >> 16) & 0xff;
                            Int32 g = (argb >> 8) & 0xff;
                            Int32 b = (argb >> 0) & 0xff;

                            Int32 pixel = 0;
                            // Only alpha 0 clears the opacity bit; any other alpha sets it.
                            pixel |= (a == 0) ? 0 : 0x8000;
                            pixel |= (Int32)(r * 0.1215686274509804 + 0.5) << 10;
                            pixel |= (Int32)(g * 0.1215686274509804 + 0.5) << 5;
                            pixel |= (Int32)(b * 0.1215686274509804 + 0.5);
                            *(Int16*)((Byte*)pointer + x * 2 + cur) = (Int16)pixel;
                        }
                    }

                    break;
                }
                case PixelFormat.Format16bppRgb555:
                {
                    for (Int32 y = rect.Top; y < rect.Bottom; y++)
                    {
                        Int32 line = (y - rect.Top) * rect.Width;
                        Int32 cur = y * bitmapData.Stride;
                        Int32 i = line;
                        for (Int32 x = rect.Left; x < rect.Right; x++)
                        {
                            Int32 argb = data[i++].ToArgb();
                            Int32 r = (argb >> 16) & 0xff;
                            Int32 g = (argb >> 8) & 0xff;
                            Int32 b = (argb >> 0) & 0xff;

                            Int32 pixel = 0;
                            pixel |= (Int32)(r * 0.1215686274509804 + 0.5) << 10;
                            pixel |= (Int32)(g * 0.1215686274509804 + 0.5) << 5;
                            pixel |= (Int32)(b * 0.1215686274509804 + 0.5);
                            *(Int16*)((Byte*)pointer + x * 2 + cur) = (Int16)pixel;
                        }
                    }

                    break;
                }
                case PixelFormat.Format16bppRgb565:
                {
                    for (Int32 y = rect.Top; y < rect.Bottom; y++)
                    {
                        Int32 line = (y - rect.Top) * rect.Width;
                        Int32 cur = y * bitmapData.Stride;
                        Int32 i = line;
                        for (Int32 x = rect.Left; x < rect.Right; x++)
                        {
                            Int32 argb = data[i++].ToArgb();
                            Int32 r = (argb >> 16) & 0xff;
                            Int32 g = (argb >> 8) & 0xff;
                            Int32 b = (argb >> 0) & 0xff;

                            Int32 pixel = 0;
                            pixel |= (Int32)(r * 0.1215686274509804 + 0.5) << 11;
                            // Green gets six bits, so it is scaled with 63/255 instead of 31/255.
                            pixel |= (Int32)(g * 0.2470588235294117 + 0.5) << 5;
                            pixel |= (Int32)(b * 0.1215686274509804 + 0.5);
                            *(Int16*)((Byte*)pointer + x * 2 + cur) = (Int16)pixel;
                        }
                    }

                    break;
                }
                case PixelFormat.Format16bppGrayScale:
                {
                    for (Int32 y = rect.Top; y < rect.Bottom; y++)
                    {
                        Int32 line = (y - rect.Top) * rect.Width;
                        Int32 cur = y * bitmapData.Stride;
                        Int32 i = line;
                        for (Int32 x = rect.Left; x < rect.Right; x++)
                        {
                            Int32 argb = data[i++].ToArgb();
                            Int32 r = (argb >> 16) & 0xff;
                            Int32 g = (argb >> 8) & 0xff;
                            Int32 b = (argb >> 0) & 0xff;

                            // BT.601 luma, scaled by 257 from 8-bit to 16-bit gray.
                            UInt16 gray = (UInt16)((r * 0.299 + g * 0.587 + b * 0.114) * 257.0 + 0.5);
                            *(UInt16*)((Byte*)pointer + x * 2 + cur) = gray;
                        }
                    }

                    break;
                }
                case PixelFormat.Format32bppArgb:
                case PixelFormat.Format32bppPArgb:
                {
                    Int32 stride = bitmapData.Stride;
                    Int32 i = 0;
                    var start = rect.Top * stride;
                    for (Int32 y = rect.Top; y < rect.Bottom; y++)
                    {
                        Int32 j = i;
                        for (Int32 x = rect.Left; x < rect.Right; x++)
                        {
                            // The packed Color goes straight to memory, since its byte order
                            // matches the 32-bit layout.
                            Int32 pixel = data[j++].ToArgb();
                            *(Int32*)((Byte*)pointer + x * 4 + start) = pixel;
                        }

                        i += rect.Width;
                        start += stride;
                    }

                    break;
                }
                case PixelFormat.Format32bppRgb:
                {
                    for (Int32 y = rect.Top; y < rect.Bottom; y++)
                    {
                        Int32 line = (y - rect.Top) * rect.Width;
                        Int32 cur = y * bitmapData.Stride;
                        Int32 i = line;
                        for (Int32 x = rect.Left; x < rect.Right; x++)
                        {
                            Int32 pixel = data[i++].ToArgb();
                            *(Int32*)((Byte*)pointer + x * 4 + cur) = pixel;
                        }
                    }

                    break;
                }
                case PixelFormat.Format48bppRgb:
                {
                    for (Int32 y = rect.Top; y < rect.Bottom; y++)
                    {
                        Int32 line = (y - rect.Top) * rect.Width;
                        Int32 cur = y * bitmapData.Stride;
                        Int32 i = line;
                        for (Int32 x = rect.Left; x < rect.Right; x++)
                        {
                            Int32 argb = data[i++].ToArgb();
                            // halfPixel is the byte offset of this pixel's 6-byte group, which
                            // holds blue, green and red at offsets 0, 2 and 4.
                            Int32 halfPixel = x * 6 + cur;
                            Int32 r = (argb >> 16) & 0xff;
                            Int32 g = (argb >> 8) & 0xff;
                            Int32 b = (argb >> 0) & 0xff;

                            *(UInt16*)(pointer + halfPixel) = (UInt16)(b * 257);
                            *(UInt16*)(pointer + halfPixel + 2) = (UInt16)(g * 257);
                            *(UInt16*)(pointer + halfPixel + 4) = (UInt16)(r * 257);
                        }
                    }

                    break;
                }
                case PixelFormat.Format64bppArgb:
                case PixelFormat.Format64bppPArgb:
                {
                    for (Int32 y = rect.Top; y < rect.Bottom; y++)
                    {
                        Int32 line = (y - rect.Top) * rect.Width;
                        Int32 cur = y * bitmapData.Stride;
                        Int32 i = line;
                        for (Int32 x = rect.Left; x < rect.Right; x++)
                        {
                            Int32 argb = data[i++].ToArgb();
                            Int32 a = (argb >> 24) & 0xff;
                            Int32 r = (argb >> 16) & 0xff;
                            Int32 g = (argb >> 8) & 0xff;
                            Int32 b = (argb >> 0) & 0xff;
                            // Each channel is widened by 257 and placed in its own 16-bit lane,
                            // alpha in the top one.
                            Int64 val = ((Int64)(a * 257) << 48) | ((Int64)(r * 257) << 32) | ((Int64)(g * 257) << 16) | ((Int64)(b * 257) << 0);
                            *(Int64*)((Byte*)pointer + x * 8 + cur) = val;
                        }
                    }

                    break;
                }
                // Packs 32 one-bit pixels per word using the same masks, bit walk and
                // trailing-word merge as WritePixels.
                case PixelFormat.Format1bppIndexed:
                {
                    Int32 pixel = 0, leftMask = 0, rightMask = 0, edgeMask = 0;
                    bool cleanRight = false, cleanLeft = false;
                    if (imgLockMode == ImageLockMode.ReadWrite)
                    {
                        Int32 startXFracture = rect.Left % 32;
                        Int32 endXFracture = rect.Right % 32;
                        if (startXFracture != 0)
                        {
                            // Top f bits in big-endian order, byte-swapped into memory order:
                            // these are the pixels before the left edge.
                            leftMask = ~((1 << (32 - startXFracture)) - 1);
                            leftMask = (leftMask << 24) | ((leftMask & 0xff00) << 8) | ((leftMask & 0xff0000) >> 8) | ((leftMask >> 24) & 0xff);
                        }

                        if (endXFracture != 0)
                        {
                            // Low 32 − e bits, byte-swapped: these are the pixels after the right
                            // edge in the last word.
                            rightMask = (1 << (32 - endXFracture)) - 1;
                            rightMask = (rightMask << 24) | ((rightMask & 0xff00) << 8) | ((rightMask & 0xff0000) >> 8) | ((rightMask >> 24) & 0xff);
                        }

                        if (((rect.Right - 1) / 32) == (rect.Left / 32))
                            edgeMask = leftMask | rightMask;

                        cleanLeft = (leftMask != 0);
                        cleanRight = (destBitmap.Width - rect.Right) > 0 && (rightMask != 0);
                    }
                    CachedColorPalette sourceImportColorPalette = new CachedColorPalette(palette);
                    Int32 puffer = ((rect.Left % 32) / 8) * 8;
                    Int32 startByte = puffer + (7 - rect.Left % 8);
                    Int32 startX = (rect.Left / 32) * 4;
                    Int32 endX = (rect.Right / 32) * 4;
                    bool lastByteProcessNeeded = ((rect.Right & 31) != 0);
                    for (Int32 y = rect.Top; y < rect.Bottom; y++)
                    {
                        Int32 line = (y - rect.Top) * rect.Width;
                        Int32 cur = y * bitmapData.Stride;
                        pixel = 0;
                        if ((edgeMask != 0) || cleanLeft)
                        {
                            pixel = *(Int32*)(pointer + startX + cur);
                            if (edgeMask != 0)
                                pixel &= edgeMask;
                            else
                                pixel &= leftMask;
                        }

                        Int32 l = startByte;
                        Int32 z = puffer;
                        Int32 i = line;
                        for (Int32 x = rect.Left; x < rect.Right; x++)
                        {
                            // The Color is packed before the nearest-index lookup, and only the
                            // low bit of the index is stored.
                            Int32 index = sourceImportColorPalette.GetNearestColorIndex(data[i++].ToArgb()) & 1;
                            index <<= l--;
                            pixel |= index;
                            // A full byte either completes the word, at z = 24, which is stored at
                            // x / 32 × 4, or advances the walk to the next byte.
                            if (l < z)
                            {
                                if (z == 24)
                                {
                                    *(Int32*)((byte*)pointer + x / 32 * 4 + cur) = pixel;

                                    pixel = 0;
                                    z = 0;
                                    l = 7;
                                    continue;
                                }
                                else
                                {
                                    z += 8;
                                    l = z + 7;
                                }
                            }
                        }

                        // A partial last word is merged with the preserved right-hand bits when
                        // pixels follow it in the row.
                        if (lastByteProcessNeeded)
                        {
                            Int32 better = endX + cur;
                            if (cleanRight)
                            {
                                Int32 pixel2 = *(Int32*)(pointer + better) & rightMask;
                                pixel |= pixel2;
                            }

                            *(Int32*)(pointer + better) = pixel;
                        }
                    }

                    break;
                }
                // Eight nibble-wide pixels per word, with the high nibble first in each byte.
                case PixelFormat.Format4bppIndexed:
                {
                    Int32 pixel = 0, leftMask = 0, rightMask = 0, edgeMask = 0;
                    bool cleanRight = false, cleanLeft = false;
                    if (imgLockMode == ImageLockMode.ReadWrite)
                    {
                        Int32 startXFracture = rect.Left % 8;
                        Int32 endXFracture = rect.Right % 8;
                        if (startXFracture != 0)
                        {
                            // Top 4 × f bits mark the f pixels before the left edge; they are
                            // swapped into memory byte order.
                            leftMask = ~((1 << (32 - startXFracture * 4)) - 1);
                            leftMask = (leftMask << 24) | ((leftMask & 0xff00) << 8) | ((leftMask & 0xff0000) >> 8) | ((leftMask >> 24) & 0xff);
                        }

                        if (endXFracture != 0)
                        {
                            // Low bits past the right edge, in nibbles, swapped the same way.
                            rightMask = (1 << (32 - endXFracture * 4)) - 1;
                            rightMask = (rightMask << 24) | ((rightMask & 0xff00) << 8) | ((rightMask & 0xff0000) >> 8) | ((rightMask >> 24) & 0xff);
                        }

                        if (((rect.Right - 1) / 8) == (rect.Left / 8))
                            edgeMask = leftMask | rightMask;

                        cleanLeft = (leftMask != 0);
                        cleanRight = (destBitmap.Width - rect.Right) > 0 && (rightMask != 0);
                    }
                    CachedColorPalette sourceImportColorPalette = new CachedColorPalette(palette);
                    Int32 puffer = ((rect.Left % 8) / 2) * 8;
                    Int32 startByte = puffer + (1 - rect.Left % 2) * 4;
                    Int32 startX = (rect.Left / 8) * 4;
                    Int32 endX = (rect.Right / 8) * 4;
                    bool lastByteProcessNeeded = ((rect.Right & 7) != 0);
                    for (Int32 y = rect.Top; y < rect.Bottom; y++)
                    {
                        Int32 line = (y - rect.Top) * rect.Width;
                        Int32 cur = y * bitmapData.Stride;
                        pixel = 0;
                        if ((edgeMask != 0) || cleanLeft)
                        {
                            pixel = *(Int32*)(pointer + startX + cur);
                            if (edgeMask != 0)
                                pixel &= edgeMask;
                            else
                                pixel &= leftMask;
                        }

                        Int32 l = startByte;
                        Int32 z = puffer;
                        Int32 i = line;
                        for (Int32 x = rect.Left; x < rect.Right; x++)
                        {
                            // The nearest palette index is masked to 15 and placed in nibble
                            // position l.
                            Int32 index = sourceImportColorPalette.GetNearestColorIndex(data[i++].ToArgb()) & 15;
                            index <<= l;
                            pixel |= index;
                            l += -4;
                            // Crossing below z finishes a byte; at z = 24 the whole word is stored
                            // at x / 8 × 4 and the walk restarts.
                            if (l < z)
                            {
                                if (z == 24)
                                {
                                    *(Int32*)((byte*)pointer + x / 8 * 4 + cur) = pixel;

                                    pixel = 0;
                                    z = 0;
                                    l = 4;
                                    continue;
                                }
                                else
                                {
                                    z += 8;
                                    l = z + 4;
                                }
                            }
                        }

                        // The trailing partial word is stored after the row, keeping any pixels
                        // right of the rectangle.
                        if (lastByteProcessNeeded)
                        {
                            Int32 better = endX + cur;
                            if (cleanRight)
                            {
                                Int32 pixel2 = *(Int32*)(pointer + better) & rightMask;
                                pixel |= pixel2;
                            }

                            *(Int32*)(pointer + better) = pixel;
                        }
                    }

                    break;
                }
                case PixelFormat.Format8bppIndexed:
                {
                    // One palette index per byte, chosen as the nearest color to the packed Color.
                    CachedColorPalette sourceImportColorPalette = new CachedColorPalette(palette);
                    for (Int32 y = rect.Top; y < rect.Bottom; y++)
                    {
                        Int32 line = (y - rect.Top) * rect.Width;
                        Int32 cur = y * bitmapData.Stride;
                        Int32 i = line;
                        for (Int32 x = rect.Left; x < rect.Right; x++)
                        {
                            Byte index = (Byte)sourceImportColorPalette.GetNearestColorIndex(data[i++].ToArgb());
                            (pointer + x)[cur] = index;
                        }
                    }

                    break;
                }
                // The four-byte stores need the existing following byte, hence the ReadWrite lock
                // for this format.
                case PixelFormat.Format24bppRgb:
                {
                    // writing four bytes per pixel would run past the buffer at the very last pixel when rows have no padding
                    bool shiftNeeded = bitmapData.Stride % 3 == 0;

                    int bitmapHeight = rect.Bottom;
                    bool lastPixelProcessNeeded = false;
                    if (shiftNeeded && destRectangle.Bottom == destBitmap.Height && destRectangle.Right == destBitmap.Width)
                    {
                        lastPixelProcessNeeded = true;
                        bitmapHeight--;
                    }

                    for (Int32 y = rect.Top; y < bitmapHeight; y++)
                    {
                        Int32 line = (y - rect.Top) * rect.Width;
                        Int32 cur = y * bitmapData.Stride;
                        Int32 i = line;
                        for (int x = rect.Left; x < rect.Right; x++)
                        {
                            var imgPixel = x * 3 + cur;
                            // The Color is packed first; the next lines keep only its RGB bytes.
                            Int32 rgbPixel = data[i++].ToArgb();
                            rgbPixel = rgbPixel & 0xffffff; // a clear of the alpha-channel

                            rgbPixel |= *((Byte*)(pointer + imgPixel) + 3) << 24; // keep the byte that follows the pixel
                            *(Int32*)(pointer + imgPixel) = rgbPixel;
                        }
                    }

                    if (lastPixelProcessNeeded)
                    {
                        Int32 line = (bitmapHeight - rect.Top) * rect.Width;
                        Int32 cur = bitmapHeight * bitmapData.Stride;
                        Int32 i = line;
                        // The final row uses four-byte stores for all but its last pixel, which is
                        // written separately.
                        Int32 lastRight = rect.Right - 1;
                        for (Int32 x = rect.Left; x < lastRight; x++)
                        {
                            var imgPixel = x * 3 + cur;
                            Int32 rgbPixel = data[i++].ToArgb();
                            rgbPixel = rgbPixel & 0xffffff; // a clear of the alpha-channel
                            rgbPixel |= *((Byte*)(pointer + imgPixel) + 3) << 24;
                            *(Int32*)(pointer + imgPixel) = rgbPixel;
                        }
                        // a last pixel processing - out of loops
                        Int32 rgbPixel2 = data[i].ToArgb();
                        // The last pixel's channels are split out so they can be written one byte
                        // at a time.
                        Byte r = (Byte)(rgbPixel2 >> 16);
                        Byte g = (Byte)(rgbPixel2 >> 8);
                        Byte b = (Byte)(rgbPixel2 >> 0);
                        Int32 lastImgPixel = lastRight * 3 + cur;
                        pointer[lastImgPixel++] = b;
                        pointer[lastImgPixel++] = g;
                        pointer[lastImgPixel] = r;
                    }

                    break;
                }
            }
        }
        finally
        {
            // Unlock happens whether or not encoding succeeded.
            destBitmap.UnlockBits(bitmapData);
        }
    }
    #endregion

    /// <summary>
    /// Rotates bmp by angle degrees about its center, painting uncovered areas with
    /// backgroundColor. When the normalized angle is 0, the input bitmap itself is returned;
    /// otherwise a new bitmap is returned that the caller owns, and the input is not disposed. With
    /// cropImage, the output grows to the rotated bounding box from CalcNewSize. Without it, the
    /// output keeps the source size and the rotated corners are clipped.
    /// </summary>
    [LabelAttribute3("Remove this attribute when this method in use.")]
    internal static Bitmap Rotate(Bitmap bmp, float angle, bool cropImage, System.Drawing.Color backgroundColor)
    {
        // NormalizeAngle brings any angle into [0, 360), so −90 and 270 rotate alike and 360
        // counts as no rotation.
        angle = NormalizeAngle(angle);
        // Only an angle of effectively zero short-circuits, and the caller then gets the same
        // instance back, not a copy.
        if (angle < Single.Epsilon) return bmp;

        // Rotate the image...
        Bitmap rotatedBitmap = null;
        try
        {
            if (cropImage)
            {
                var newSize = CalcNewSize(bmp.Width, bmp.Height, angle);
                // The two-argument Bitmap constructor uses 32-bit ARGB, so a translucent
                // background color keeps its alpha.
                rotatedBitmap = new Bitmap(newSize.Width, newSize.Height);
            }
            else
            {
                rotatedBitmap = new Bitmap(bmp.Width, bmp.Height);
            }
            using (Graphics graphics = Graphics.FromImage(rotatedBitmap))
            {
                // Clearing first fills the areas that the rotated image will not cover.
                graphics.Clear(backgroundColor);
                // The three transforms act on drawn points in reverse order: the source is shifted
                // so its center sits at the origin, rotated, then moved to the output's center.
                // For a 100 × 50 source in a 111 × 93 output, the source center (50, 25) ends at
                // (55.5, 46.5).
                graphics.TranslateTransform((Single)rotatedBitmap.Width / 2, (Single)rotatedBitmap.Height / 2);
                graphics.RotateTransform(angle);
                graphics.TranslateTransform(-(Single)bmp.Width / 2, -(Single)bmp.Height / 2);
                // Bicubic sampling smooths the resampled edges of the rotated pixels.
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graphics.DrawImage(bmp, new Point(0, 0));
            }

            return rotatedBitmap;
        }
        catch
        {
            // If anything fails after the output was created, it is disposed before the exception
            // propagates, so the partial bitmap does not leak.
            if (rotatedBitmap != null) rotatedBitmap.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Builds a newWidth × newHeight bitmap in the source's pixel format. All pixels are read as
    /// Colors, resampled by ColorResampler.olq with resizeType, and written back with WriteColors.
    /// On success the source bitmap is disposed, so the caller must not use it afterwards. On
    /// failure the new bitmap is disposed and the source is left alive.
    /// </summary>
    [LabelAttribute3("Remove this attribute when this method in use.")]
    internal static Bitmap Resize(Bitmap sourceBitmap, System.Drawing.Imaging.ImageFormat format, Aspose.PSD.StreamContainer streamContainer, Int32 newWidth, Int32 newHeight, Aspose.PSD.ResizeType resizeType)
    {
        // Arguments are checked before any pixel memory is allocated; the messages come from the
        // string table.
        if (sourceBitmap == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109620981));
        }

        if (streamContainer == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109620960));
        }

        if (format == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109620975));
        }

        // One Color per source pixel in row-major order, sized so ReadColors can fill the whole
        // image.
        Color[] npixels = new Color[sourceBitmap.Width * sourceBitmap.Height];

        ReadColors(sourceBitmap, npixels, new Aspose.PSD.Rectangle(0, 0, sourceBitmap.Width, sourceBitmap.Height));

        // Creating the output in the same pixel format makes WriteColors take the same format case
        // that ReadColors used on the source.
        Bitmap resizedBitmap = new Bitmap(newWidth, newHeight, sourceBitmap.PixelFormat);
        try
        {
            // The result is written to a newWidth × newHeight rectangle, so it has to hold that
            // many colors in row order.
            var pixels = ColorResampler.olq(npixels, sourceBitmap.Width, sourceBitmap.Height, newWidth, newHeight, resizeType);
            Aspose.PSD.IColorPalette colorPalette = null;
            // Palette entries are packed to ARGB for the palette that WriteColors uses for
            // nearest-index matching. With no entries, null is passed, and only the indexed cases
            // of WriteColors would read it.
            var colors = sourceBitmap.Palette.Entries;
            if (colors.Length > 0)
            {
                var packedColorPalette = new int[colors.Length];
                for (int i=0;i< packedColorPalette.Length;i++)
                {
                    packedColorPalette[i] = colors[i].ToArgb();
                }

                colorPalette = new Aspose.PSD.ColorPalette(packedColorPalette);
                // Copying the source palette keeps the indexes chosen by WriteColors pointing at
                // the colors they were matched against.
                resizedBitmap.Palette = sourceBitmap.Palette;
            }

            WriteColors(resizedBitmap, pixels, new Aspose.PSD.Rectangle(0, 0, newWidth, newHeight), colorPalette);

            // Reached only after every step succeeded; an exception skips it, and the catch
            // releases the new bitmap instead.
            sourceBitmap.Dispose();
        }
        catch
        {
            resizedBitmap.Dispose();
            throw;
        }

        return resizedBitmap;
    }

    /// <summary>
    /// Creates a blank bitmap of width × height in the Bitmap constructor's default 32-bit ARGB
    /// format.
    /// </summary>
    [LabelAttribute3("Remove this attribute when this method in use.")]
    internal static Bitmap CreateBitmap(Aspose.PSD.StreamContainer container, Int32 width, Int32 height, System.Drawing.Imaging.ImageFormat format)
    {
        Bitmap resultImage = new Bitmap(width, height);
        return resultImage;
    }

    /// <summary>
    /// Decodes the container's stream into a bitmap and returns an independent copy, so the copy
    /// does not rely on the stream staying open. The copy keeps the source's size and resolution.
    /// </summary>
    internal static Bitmap LoadBitmap(Aspose.PSD.StreamContainer container)
    {
        // Decoding starts at position 0, wherever earlier reads left the stream.
        container.SeekBegin();

        // A bitmap built from a stream depends on that stream while it exists. It is therefore
        // kept only inside this using block and disposed once its pixels are copied.
        using (Bitmap sourceBitmap = new Bitmap(container.Stream))
        {
            // The copy uses the default 32-bit ARGB format, so indexed or lower-depth sources come
            // back converted.
            Bitmap result = new Bitmap(sourceBitmap.Width, sourceBitmap.Height);
            try
            {
                // Matching resolution keeps the copy's physical size equal to the source's,
                // alongside the pixel-for-pixel draw below.
                result.SetResolution(sourceBitmap.HorizontalResolution, sourceBitmap.VerticalResolution);
                using (Graphics graphics = Graphics.FromImage(result))
                {
                    Rectangle rectangle = new Rectangle(0, 0, sourceBitmap.Width, sourceBitmap.Height);
                    // Source and destination rectangles are equal and measured in pixels, so each
                    // pixel lands at the same position without scaling.
                    graphics.DrawImage(sourceBitmap, rectangle, rectangle, GraphicsUnit.Pixel);
                }
            }
            catch
            {
                // On failure the half-built copy is disposed before rethrowing; the decoded source
                // is disposed by the using block either way.
                result.Dispose();
                throw;
            }

            return result;
        }
    }

    /// <summary>
    /// Loads the image's data stream through LoadBitmap, which rewinds the stream and returns a
    /// standalone copy.
    /// </summary>
    internal static Bitmap LoadBitmapFromImage(Aspose.PSD.Image image)
    {
        Bitmap result = LoadBitmap(image.DataStreamContainer);
        return result;
    }

    #region Private Methods

    #region CorrectAngle
    /// <summary>
    /// Wraps an angle in degrees into [0, 360) by repeatedly adding or subtracting a full turn: −30
    /// becomes 330, 725 becomes 5, and 360 becomes 0. Each step moves by one turn, so the number of
    /// iterations grows with the size of the input.
    /// </summary>
    [LabelAttribute3("Remove this attribute when this method in use.")]
    private static float NormalizeAngle(Single angle)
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
    /// Folds an angle in [0, 360) into the angle between 0 and 90 that gives the same rotated
    /// bounding box: 120 → 60, 200 → 160 → 20, 300 → 60. CalcNewSize uses it so that its sine and
    /// cosine are both non-negative.
    /// </summary>
    [LabelAttribute3("Remove this attribute when this method in use.")]
    private static float CorrectAngle(Single angle)
    {
        Single alpha;
        if (angle <= 180)
        {
            alpha = angle;
        }
        else
        {
            // Angles past 180 are mirrored across the horizontal axis; for example, 200 becomes
            // 160.
            alpha = 360 - angle;
        }

        if (alpha > 90)
        {
            // Obtuse angles are replaced by their supplement, so 160 becomes 20.
            alpha = 180 - alpha;
        }

        return alpha;
    }
    #endregion

    #region CalcNewSize
    /// <summary>
    /// Returns the size of the box enclosing a width × height rectangle rotated by angle. With the
    /// folded angle α, the new width is w·cos α + h·sin α and the new height is w·sin α + h·cos α,
    /// both truncated to integers. For example, 100 × 50 at 30° gives 86.6 + 25 → 111 wide and 50 +
    /// 43.3 → 93 high.
    /// </summary>
    [LabelAttribute3("Remove this attribute when this method in use.")]
    private static System.Drawing.Size CalcNewSize(Int32 width, Int32 height, float angle)
    {
        // The folded angle is converted from degrees to radians, so 30° becomes about 0.5236.
        angle = (Single)(CorrectAngle(angle) * Math.PI / 180.0);
        Int32 outHeight = (Int32)Math.Abs(width * Math.Sin(angle) + height * Math.Cos(angle));
        Int32 outWidth = (Int32)Math.Abs(width * Math.Cos(angle) + height * Math.Sin(angle));
        return new System.Drawing.Size(outWidth, outHeight);
    }

    #endregion
    #endregion
}
