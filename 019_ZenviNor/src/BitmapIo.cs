/*
 * Converts pixels between raster images and flat ARGB arrays, and builds rotated, resampled or
 * stream-loaded images. The rectangle overload of ReadPixels and the two WritePixels overloads
 * lock the whole image in its own format and switch on that format. They walk a rectangle row by
 * row, using data.ThirdIndex() as the byte distance between rows, and unlock in a finally block.
 * The flat array holds the rectangle row-major with rect.Width entries per row; indexed formats
 * map through the image's entry list on read and through ColorPaletteAdapter.GetNearestColorIndex
 * on write. ConvertImage chains ReadPixels, ImageResampler3.ResampleImage and WritePixels,
 * RotateImage relies on NormalizeAngle and GetRotatedSize, and LoadFromSource goes through
 * LoadFromStream.
 */
using System.Security;

using System;
using ZenviNor;

[SecuritySafeCritical]
internal static partial class BitmapIo
{
    /// <summary>
    /// Reads the whole image by handing the rectangle overload a Rectangle from (0,0) spanning
    /// GetWidth() by GetHeight(), so pixels needs width × height entries in row-major order.
    /// </summary>
    internal static void ReadPixels(RasterImage3 image, int[] pixels)
    {
        ReadPixels(image, pixels, new Rectangle(0, 0, image.GetWidth(), image.GetHeight()));
    }

    /// <summary>
    /// Copies the pixels inside rect into pixels as 32-bit ARGB colors, row-major with rect.Width
    /// entries per row: image pixel (x, y) lands at (y − rect.Top) × rect.Width + (x − rect.Left).
    /// rect is in image coordinates and has to lie inside the image, because every offset is
    /// measured from the start of the fully locked buffer. Narrow channels are widened to 8 bits
    /// with rounding, 16-bit channels are narrowed by dividing by 257, and indexed values are
    /// looked up in the image's entry list.
    /// </summary>
    [StringValue("Remove this attribute when this method in use.")]
    internal unsafe static void ReadPixels(RasterImage3 image, Color2[] pixels, Rectangle rect)
    {
        // The lock always covers the whole image rather than just rect, so row y begins y ×
        // data.ThirdIndex() bytes from the buffer start and x, y can be used directly as image
        // coordinates.
        IntRectangle bounds = new IntRectangle(0, 0, image.GetWidth(), image.GetHeight());
        // Passing the image's own format from GetHandle() keeps the buffer in the native layout
        // that each case of the switch below decodes.
        IndexRecord2 data = image.LockBits(bounds, LockMode.ReadOnly, image.GetHandle());
        Color2[] palette = null;
        // Only formats carrying the Indexed flag fetch the entry list; for all others palette
        // stays null, and only the 1, 4 and 8 bpp cases read it, using the raw stored value as the
        // index.
        if ((image.GetHandle() & PixelFormat3.Indexed) == PixelFormat3.Indexed)
        {
            palette = image.GetTransform().GetEntries();
        }

        try
        {
            // Every pixel address below is this base pointer plus x times the bytes per pixel plus
            // y × data.ThirdIndex().
            byte* ptr = (byte*)(void*)data.Handle();
            PixelFormat3 format = image.GetHandle();
            // The switch has no default branch, so a format not listed here leaves pixels
            // untouched and the method just unlocks the image.
            switch (format)
            {
                case PixelFormat3.Format16bppRgb555:
                    {
                        for (int y = rect.Top; y < rect.Bottom; y++)
                        {
                            // start is where row y begins in pixels; for rect.Top = 2 and
                            // rect.Width = 10, row y = 4 starts at entry 20.
                            int start = (y - rect.Top) * rect.Width;
                            int rowOffset = y * data.ThirdIndex();
                            int index = start;
                            for (int x = rect.Left; x < rect.Right; x++)
                            {
                                // Each 16-bit pixel holds 5 bits per channel with red in bits
                                // 10–14; every channel is masked after shifting, so the sign of
                                // the short read does not leak into the result.
                                short pixel = *(short*)(ptr + x * 2 + rowOffset);
                                // Multiplying by 8.2258… (which equals 255/31) and adding 0.5
                                // before truncating stretches 0–31 onto 0–255 with rounding: 31
                                // gives 255, and 16 gives 131.6 + 0.5 → 132.
                                int red = (int)(((pixel >> 10) & 0x1F) * 8.225806451612902 + 0.5);
                                int green = (int)(((pixel >> 5) & 0x1F) * 8.225806451612902 + 0.5);
                                int blue = (int)(((pixel >> 0) & 0x1F) * 8.225806451612902 + 0.5);
                                // Alpha is forced to 0xFF because this format stores none;
                                // unchecked lets the 0xFF000000 constant be converted to int,
                                // which would otherwise be rejected as an overflow at compile
                                // time.
                                int argb = unchecked((int)0xFF000000u) | (red << 16) | (green << 8) | blue;
                                pixels[index++] = Color2.FromArgb(argb);
                            }
                        }

                        break;
                    }
                case PixelFormat3.Format16bppRgb565:
                    {
                        for (int y = rect.Top; y < rect.Bottom; y++)
                        {
                            int start = (y - rect.Top) * rect.Width;
                            int rowOffset = y * data.ThirdIndex();
                            int index = start;
                            for (int x = rect.Left; x < rect.Right; x++)
                            {
                                short pixel = *(short*)(ptr + x * 2 + rowOffset);
                                // In 5-6-5 the red field sits in bits 11–15 and blue in bits 0–4,
                                // each with the same 255/31 stretch as the 5-5-5 case.
                                int red = (int)(((pixel >> 11) & 0x1F) * 8.225806451612902 + 0.5);
                                // Green has 6 bits here, so it is scaled by 4.0476… (255/63): 63
                                // gives 255, and 32 gives 129.5 + 0.5 → 130.
                                int green = (int)(((pixel >> 5) & 0x3F) * 4.047619047619048 + 0.5);
                                int blue = (int)(((pixel >> 0) & 0x1F) * 8.225806451612902 + 0.5);
                                int argb = unchecked((int)0xFF000000u) | (red << 16) | (green << 8) | blue;
                                pixels[index++] = Color2.FromArgb(argb);
                            }
                        }

                        break;
                    }
                case PixelFormat3.Format24bppRgb:
                    {
                        // When the row step is a multiple of 3 there are no slack bytes after a
                        // row's last pixel, so the 4-byte read used below would run one byte past
                        // the end of the locked buffer at the image's final pixel.
                        bool noPadding = data.ThirdIndex() % 3 == 0;
                        int lastRow = rect.Bottom;
                        bool handleLastRow = false;
                        // That case only arises when rect reaches both the bottom row and the
                        // right edge; the main loop then stops one row early and that row is
                        // finished separately, reading its final pixel byte by byte.
                        if (noPadding && lastRow == image.GetHeight() && rect.Right == image.GetWidth())
                        {
                            handleLastRow = true;
                            lastRow--;
                        }

                        for (int y = rect.Top; y < lastRow; y++)
                        {
                            int start = (y - rect.Top) * rect.Width;
                            int rowOffset = y * data.ThirdIndex();
                            int index = start;
                            for (int x = rect.Left; x < rect.Right; x++)
                            {
                                // Each pixel is read as a 4-byte int starting at its blue byte;
                                // the fourth byte belongs to the next pixel, the next row or row
                                // padding, and OR-ing in 0xFF000000 overwrites it with opaque
                                // alpha.
                                int argb = *(int*)(ptr + x * 3 + rowOffset) | unchecked((int)0xFF000000u);
                                pixels[index++] = Color2.FromArgb(argb);
                            }
                        }

                        if (!handleLastRow)
                        {
                            break;
                        }

                        // The held-back last row repeats the same int reads for every pixel except
                        // the rightmost one.
                        int lastStart = (lastRow - rect.Top) * rect.Width;
                        int lastRowOffset = lastRow * data.ThirdIndex();
                        int lastIndex = lastStart;
                        int lastX = rect.Right - 1;
                        for (int x = rect.Left; x < lastX; x++)
                        {
                            int argb = *(int*)(ptr + x * 3 + lastRowOffset) | unchecked((int)0xFF000000u);
                            pixels[lastIndex++] = Color2.FromArgb(argb);
                        }

                        // lastX turns from a pixel column into a byte offset within the row; for
                        // rect.Right = 100 the last pixel starts at byte 297.
                        lastX *= 3;
                        // The three bytes are stored blue, green, red, so red comes from offset
                        // +2, green from +1 and blue from the pixel's first byte, and no byte
                        // beyond the pixel is touched.
                        byte lastRed = (ptr + lastX + lastRowOffset)[2];
                        byte lastGreen = (ptr + lastX + lastRowOffset)[1];
                        byte lastBlue = (ptr + lastX)[lastRowOffset];
                        int lastArgb = unchecked((int)0xFF000000u) | (lastRed << 16) | (lastGreen << 8) | lastBlue;
                        pixels[lastIndex] = Color2.FromArgb(lastArgb);
                        break;
                    }
                case PixelFormat3.Format1bppIndexed:
                    {
                        // For 1 bpp, 8 pixels share a byte with the leftmost pixel in bit 7, and
                        // the code reads 32-bit words in which byte k occupies bits 8k to 8k+7.
                        // For rect.Left = 10 and rect.Right = 21: firstWord 0, firstByte 1,
                        // firstBit 5, lastByte 2, lastBit 2.
                        int firstWord = rect.Left / 32 * 4;
                        int firstByte = rect.Left / 8;
                        int firstBit = 7 - rect.Left % 8;
                        int lastByte = rect.Right / 8;
                        int lastBit = 7 - rect.Right % 8;
                        for (int y = rect.Top; y < rect.Bottom; y++)
                        {
                            int rowOffset = y * data.ThirdIndex();
                            // Each row reloads the word that holds rect.Left, because the cursor
                            // restarts at firstByte and firstBit on every row.
                            int word = *(int*)(ptr + firstWord + rowOffset);
                            int byteIndex = firstByte;
                            int bit = firstBit;
                            // shift selects the byte inside the current word; with byteIndex = 1
                            // it is 8, so pixel bits are taken from bits 8–15.
                            int shift = byteIndex % 4 * 8;
                            int index = (y - rect.Top) * rect.Width;
                            // The cursor walks bit by bit until it reaches the position of
                            // rect.Right; in the example above it runs from byte 1 bit 5 to byte 2
                            // bit 2, decoding pixels 10 to 20, exactly rect.Width entries.
                            while (byteIndex != lastByte || bit != lastBit)
                            {
                                // + binds tighter than >>, so the word is shifted right by shift +
                                // bit and the lowest bit of the result is the pixel's value.
                                int value = (word >> shift + bit) & 1;
                                pixels[index++] = palette[value];
                                bit--;
                                if (bit < 0)
                                {
                                    bit = 7;
                                    byteIndex++;
                                    shift = byteIndex % 4 * 8;
                                    // A new word is fetched only when the cursor wraps into the
                                    // first byte of the next 4-byte group and that position is not
                                    // the stopping point; for rect.Right = 32 the cursor lands on
                                    // byte 4 bit 7, which equals lastByte and lastBit, so no word
                                    // past the row's pixels is read.
                                    if (shift == 0 && (bit != lastBit || byteIndex != lastByte))
                                    {
                                        word = *(int*)(ptr + byteIndex + rowOffset);
                                    }
                                }
                            }
                        }

                        break;
                    }
                case PixelFormat3.Format4bppIndexed:
                    {
                        // For 4 bpp two pixels share a byte, the even column in the high nibble
                        // (shift 4) and the odd one in the low nibble (shift 0). For rect.Left = 3
                        // and rect.Right = 6: firstWord 0, firstByte 1, firstShift 0, lastByte 3,
                        // lastShift 4.
                        int firstWord = rect.Left / 8 * 4;
                        int firstByte = rect.Left / 2;
                        int firstShift = 4 - (rect.Left % 2) * 4;
                        int lastByte = rect.Right / 2;
                        int lastShift = 4 - (rect.Right % 2) * 4;
                        for (int y = rect.Top; y < rect.Bottom; y++)
                        {
                            int rowOffset = y * data.ThirdIndex();
                            int word = *(int*)(ptr + firstWord + rowOffset);
                            int byteIndex = firstByte;
                            int nibbleShift = firstShift;
                            int shift = byteIndex % 4 * 8;
                            int index = (y - rect.Top) * rect.Width;
                            // In that example the cursor visits byte 1's low nibble, then byte 2's
                            // high and low nibbles, and stops at byte 3 shift 4, yielding pixels
                            // 3, 4 and 5.
                            while (byteIndex != lastByte || nibbleShift != lastShift)
                            {
                                // The masked value, 0 to 15, is the entry index for this pixel.
                                int value = (word >> shift + nibbleShift) & 0xF;
                                pixels[index++] = palette[value];
                                nibbleShift -= 4;
                                if (nibbleShift < 0)
                                {
                                    nibbleShift = 4;
                                    byteIndex++;
                                    shift = byteIndex % 4 * 8;
                                    // As in the 1 bpp case, the next word is fetched only on
                                    // entering a new 4-byte group that is not the stopping
                                    // position.
                                    if (shift == 0 && (nibbleShift != lastShift || byteIndex != lastByte))
                                    {
                                        word = *(int*)(ptr + byteIndex + rowOffset);
                                    }
                                }
                            }
                        }

                        break;
                    }
                case PixelFormat3.Format8bppIndexed:
                    {
                        for (int y = rect.Top; y < rect.Bottom; y++)
                        {
                            int start = (y - rect.Top) * rect.Width;
                            int rowOffset = y * data.ThirdIndex();
                            int index = start;
                            for (int x = rect.Left; x < rect.Right; x++)
                            {
                                // One byte per pixel, used directly as an index (0–255) into the
                                // entry list.
                                byte value = (ptr + x)[rowOffset];
                                pixels[index++] = palette[value];
                            }
                        }

                        break;
                    }
                case PixelFormat3.Format16bppArgb1555:
                    {
                        for (int y = rect.Top; y < rect.Bottom; y++)
                        {
                            int start = (y - rect.Top) * rect.Width;
                            int rowOffset = y * data.ThirdIndex();
                            int index = start;
                            for (int x = rect.Left; x < rect.Right; x++)
                            {
                                short pixel = *(short*)(ptr + x * 2 + rowOffset);
                                int argb = unchecked((int)0xFF000000u);
                                // Bit 15 is the single alpha bit: when set alpha is 0xFF, when
                                // clear alpha is 0, while the color channels are still decoded and
                                // kept.
                                if ((pixel & 0x8000) == 0)
                                {
                                    argb = 0;
                                }

                                int red = (int)(((pixel >> 10) & 0x1F) * 8.225806451612902 + 0.5);
                                int green = (int)(((pixel >> 5) & 0x1F) * 8.225806451612902 + 0.5);
                                int blue = (int)(((pixel >> 0) & 0x1F) * 8.225806451612902 + 0.5);
                                argb |= (red << 16) | (green << 8) | blue;
                                pixels[index++] = Color2.FromArgb(argb);
                            }
                        }

                        break;
                    }
                case PixelFormat3.Format16bppGrayScale:
                    {
                        for (int y = rect.Top; y < rect.Bottom; y++)
                        {
                            int start = (y - rect.Top) * rect.Width;
                            int rowOffset = y * data.ThirdIndex();
                            int index = start;
                            for (int x = rect.Left; x < rect.Right; x++)
                            {
                                // 16-bit gray is narrowed by dividing by 257 with rounding (65535
                                // → 255, 32896 → 128) and copied into all three color channels.
                                int gray = (int)(*(ushort*)(ptr + x * 2 + rowOffset) / 257.0 + 0.5);
                                int argb = unchecked((int)0xFF000000u) | (gray << 16) | (gray << 8) | gray;
                                pixels[index++] = Color2.FromArgb(argb);
                            }
                        }

                        break;
                    }
                case PixelFormat3.Format32bppRgb:
                    {
                        for (int y = rect.Top; y < rect.Bottom; y++)
                        {
                            int start = (y - rect.Top) * rect.Width;
                            int rowOffset = y * data.ThirdIndex();
                            int index = start;
                            for (int x = rect.Left; x < rect.Right; x++)
                            {
                                int argb = *(int*)(ptr + x * 4 + rowOffset);
                                // Whatever is in the stored fourth byte is replaced by opaque
                                // alpha.
                                argb |= unchecked((int)0xFF000000u);
                                pixels[index++] = Color2.FromArgb(argb);
                            }
                        }
                        break;
                    }
                case PixelFormat3.Format32bppArgb:
                case PixelFormat3.Format32bppPArgb:
                    {
                        for (int y = rect.Top; y < rect.Bottom; y++)
                        {
                            int start = (y - rect.Top) * rect.Width;
                            int rowOffset = y * data.ThirdIndex();
                            int index = start;
                            for (int x = rect.Left; x < rect.Right; x++)
                            {
                                // Both straight and premultiplied 32-bit formats copy the stored
                                // int unchanged, so premultiplied data comes out still
                                // premultiplied.
                                int argb = *(int*)(ptr + x * 4 + rowOffset);
                                pixels[index++] = Color2.FromArgb(argb);
                            }
                        }

                        break;
                    }
                case PixelFormat3.Format48bppRgb:
                    {
                        for (int y = rect.Top; y < rect.Bottom; y++)
                        {
                            int start = (y - rect.Top) * rect.Width;
                            int rowOffset = y * data.ThirdIndex();
                            int index = start;
                            for (int x = rect.Left; x < rect.Right; x++)
                            {
                                // Channels are 16-bit values in blue, green, red order at byte
                                // offsets 0, 2 and 4, each narrowed by dividing by 257 with
                                // rounding.
                                int red = (int)(*(ushort*)(ptr + x * 6 + rowOffset + 4) / 257.0 + 0.5);
                                int green = (int)(*(ushort*)(ptr + x * 6 + rowOffset + 2) / 257.0 + 0.5);
                                int blue = (int)(*(ushort*)(ptr + x * 6 + rowOffset) / 257.0 + 0.5);
                                int argb = unchecked((int)0xFF000000u) | (red << 16) | (green << 8) | blue;
                                pixels[index++] = Color2.FromArgb(argb);
                            }
                        }

                        break;
                    }
                case PixelFormat3.Format64bppPArgb:
                case PixelFormat3.Format64bppArgb:
                    {
                        for (int y = rect.Top; y < rect.Bottom; y++)
                        {
                            int start = (y - rect.Top) * rect.Width;
                            int rowOffset = y * data.ThirdIndex();
                            int index = start;
                            for (int x = rect.Left; x < rect.Right; x++)
                            {
                                // The 64-bit layout adds alpha at offset 6; straight and
                                // premultiplied variants share this path with no conversion
                                // between them.
                                int alpha = (int)(*(ushort*)(ptr + x * 8 + rowOffset + 6) / 257.0 + 0.5);
                                int red = (int)(*(ushort*)(ptr + x * 8 + rowOffset + 4) / 257.0 + 0.5);
                                int green = (int)(*(ushort*)(ptr + x * 8 + rowOffset + 2) / 257.0 + 0.5);
                                int blue = (int)(*(ushort*)(ptr + x * 8 + rowOffset) / 257.0 + 0.5);
                                int argb = (alpha << 24) | (red << 16) | (green << 8) | blue;
                                pixels[index++] = Color2.FromArgb(argb);
                            }
                        }

                        break;
                    }
            }
        }
        finally
        {
            // Unlocking in finally releases the lock even when an entry lookup or array index
            // throws inside the loops.
            image.UnlockBits(data);
        }
    }


    /// <summary>
    /// Writes pixels, ARGB ints laid out like ReadPixels output (rect.Width entries per row from
    /// rect's top-left), into rect of the image. High-color formats pack each 8-bit channel down or
    /// widen it; indexed formats store the nearest index that ColorPaletteAdapter finds in palette.
    /// Paths that must keep bytes outside rect read them back before storing, and that need decides
    /// the lock mode below.
    /// </summary>
    internal unsafe static void WritePixels(RasterImage3 image, int[] pixels, Rectangle rect, IColorPalette palette)
    {
        IntRectangle bounds = new IntRectangle(0, 0, image.GetWidth(), image.GetHeight());
        LockMode lockMode = LockMode.WriteOnly;
        // ReadWrite is chosen where existing bytes are merged: 24 bpp always, and 1 or 4 bpp when
        // rect.Left is off a 32- or 8-pixel word boundary, or rect.Right is off one and stops
        // short of the image width. For a 100-pixel-wide 1 bpp image, Left 0 and Right 40 needs
        // ReadWrite (40 % 32 = 8), while Left 0 and Right 100 stays WriteOnly.
        if (image.GetHandle() == PixelFormat3.Format24bppRgb || (image.GetHandle() == PixelFormat3.Format1bppIndexed && (rect.Left % 32 != 0 || (rect.Right % 32 != 0 && rect.Right < image.GetWidth()))) || (image.GetHandle() == PixelFormat3.Format4bppIndexed && (rect.Left % 8 != 0 || (rect.Right % 8 != 0 && rect.Right < image.GetWidth()))))
        {
            lockMode = LockMode.ReadWrite;
        }

        // As in ReadPixels, the whole image is locked in its own format, so row y starts at y ×
        // data.ThirdIndex().
        IndexRecord2 data = image.LockBits(bounds, lockMode, image.GetHandle());
        try
        {
            byte* ptr = (byte*)(void*)data.Handle();
            PixelFormat3 format = image.GetHandle();
            switch (format)
            {
                case PixelFormat3.Format16bppRgb555:
                    {
                        for (int y = rect.Top; y < rect.Bottom; y++)
                        {
                            int start = (y - rect.Top) * rect.Width;
                            int rowOffset = y * data.ThirdIndex();
                            int index = start;
                            for (int x = rect.Left; x < rect.Right; x++)
                            {
                                int argb = pixels[index++];
                                int red = (argb >> 16) & 0xFF;
                                int green = (argb >> 8) & 0xFF;
                                int blue = (argb >> 0) & 0xFF;
                                int value = 0;
                                // Scaling by 0.12156… (31/255) with +0.5 rounding maps 0–255 onto
                                // 0–31: 255 gives 31, and 200 gives 24.31 + 0.5 → 24. Alpha is not
                                // stored.
                                value |= (int)(red * 0.1215686274509804 + 0.5) << 10;
                                value |= (int)(green * 0.1215686274509804 + 0.5) << 5;
                                value |= (int)(blue * 0.1215686274509804 + 0.5);
                                *(short*)(ptr + x * 2 + rowOffset) = (short)value;
                            }
                        }

                        break;
                    }
                case PixelFormat3.Format16bppRgb565:
                    {
                        for (int y = rect.Top; y < rect.Bottom; y++)
                        {
                            int start = (y - rect.Top) * rect.Width;
                            int rowOffset = y * data.ThirdIndex();
                            int index = start;
                            for (int x = rect.Left; x < rect.Right; x++)
                            {
                                int argb = pixels[index++];
                                int red = (argb >> 16) & 0xFF;
                                int green = (argb >> 8) & 0xFF;
                                int blue = (argb >> 0) & 0xFF;
                                int value = 0;
                                value |= (int)(red * 0.1215686274509804 + 0.5) << 11;
                                // Green gets 6 bits via 0.2470… (63/255): 255 gives 63, and 128
                                // gives 31.62 + 0.5 → 32.
                                value |= (int)(green * 0.2470588235294117 + 0.5) << 5;
                                value |= (int)(blue * 0.1215686274509804 + 0.5);
                                *(short*)(ptr + x * 2 + rowOffset) = (short)value;
                            }
                        }

                        break;
                    }
                case PixelFormat3.Format24bppRgb:
                    {
                        // Same no-padding test as in ReadPixels: with a row step that is a
                        // multiple of 3, a 4-byte store at the image's very last pixel would reach
                        // one byte past the buffer, so that pixel is written byte by byte.
                        bool noPadding = data.ThirdIndex() % 3 == 0;
                        int lastRow = rect.Bottom;
                        bool handleLastRow = false;
                        if (noPadding && lastRow == image.GetHeight() && rect.Right == image.GetWidth())
                        {
                            handleLastRow = true;
                            lastRow--;
                        }

                        for (int y = rect.Top; y < lastRow; y++)
                        {
                            int start = (y - rect.Top) * rect.Width;
                            int rowOffset = y * data.ThirdIndex();
                            int index = start;
                            for (int x = rect.Left; x < rect.Right; x++)
                            {
                                // offset points at the pixel's blue byte.
                                int offset = x * 3 + rowOffset;
                                // Only the low 24 bits come from the input; the byte at offset + 3
                                // is read back into the top byte so the 4-byte store rewrites the
                                // following byte with its own value. This read-back is why 24 bpp
                                // always locks ReadWrite.
                                int value = pixels[index++] & 0xFFFFFF;
                                value |= (ptr + offset)[3] << 24;
                                *(int*)(ptr + offset) = value;
                            }
                        }

                        if (!handleLastRow)
                        {
                            break;
                        }

                        int lastStart = (lastRow - rect.Top) * rect.Width;
                        int lastRowOffset = lastRow * data.ThirdIndex();
                        int lastIndex = lastStart;
                        int lastX = rect.Right - 1;
                        for (int x = rect.Left; x < lastX; x++)
                        {
                            int offset = x * 3 + lastRowOffset;
                            int value = pixels[lastIndex++] & 0xFFFFFF;
                            value |= (ptr + offset)[3] << 24;
                            *(int*)(ptr + offset) = value;
                        }

                        int lastArgb = pixels[lastIndex];
                        byte lastRed = (byte)(lastArgb >> 16);
                        byte lastGreen = (byte)(lastArgb >> 8);
                        byte lastBlue = (byte)lastArgb;
                        int lastOffset = lastX * 3 + lastRowOffset;
                        // The last pixel goes out as three separate bytes in blue, green, red
                        // order, touching nothing after it.
                        ptr[lastOffset++] = lastBlue;
                        ptr[lastOffset++] = lastGreen;
                        ptr[lastOffset] = lastRed;
                        break;
                    }
                case PixelFormat3.Format1bppIndexed:
                    {
                        int leftMask = 0;
                        int rightMask = 0;
                        int singleMask = 0;
                        bool keepLeft = false;
                        bool keepRight = false;
                        // Masks are built only under ReadWrite; under WriteOnly they all stay 0,
                        // so each row's first word starts empty and no bits beyond rect.Right are
                        // merged back.
                        if (lockMode == LockMode.ReadWrite)
                        {
                            int leftBits = rect.Left % 32;
                            int rightBits = rect.Right % 32;
                            if (leftBits != 0)
                            {
                                // Counting pixels from the most significant bit of a big-endian
                                // word, the top leftBits bits mark pixels left of rect.Left; the
                                // byte swap on the next line turns that into the int layout the
                                // buffer uses. For rect.Left % 32 = 3: ~((1 << 29) − 1) =
                                // 0xE0000000, swapped to 0x000000E0, bits 7–5 of byte 0, pixels
                                // 0–2.
                                leftMask = ~((1 << 32 - leftBits) - 1);
                                leftMask = (int)(((uint)leftMask << 24) | ((uint)(leftMask & 0xFF00) << 8) | ((uint)(leftMask & 0xFF0000) >> 8) | (((uint)leftMask >> 24) & 0xFF));
                            }

                            if (rightBits != 0)
                            {
                                // The low 32 − rightBits bits mark pixels at and after rect.Right
                                // in that word. For rect.Right % 32 = 5: (1 << 27) − 1 =
                                // 0x07FFFFFF, swapped to 0xFFFFFF07, covering bits 2–0 of byte 0
                                // (pixels 5–7) and bytes 1–3 (pixels 8–31).
                                rightMask = (1 << 32 - rightBits) - 1;
                                rightMask = (int)(((uint)rightMask << 24) | ((uint)(rightMask & 0xFF00) << 8) | ((uint)(rightMask & 0xFF0000) >> 8) | (((uint)rightMask >> 24) & 0xFF));
                            }

                            // When rect starts and ends inside the same 32-pixel word, the bits to
                            // keep are the union of both masks, applied once when that word is
                            // seeded.
                            if ((rect.Right - 1) / 32 == rect.Left / 32)
                            {
                                singleMask = leftMask | rightMask;
                            }

                            keepLeft = leftMask != 0;
                            // Trailing bits are OR-ed back from the buffer only if image pixels
                            // exist to the right of rect.Right; at the image edge the tail store
                            // does not merge them.
                            keepRight = image.GetWidth() - rect.Right > 0 && rightMask != 0;
                        }

                        // The adapter is built once per call and reused for every pixel's
                        // nearest-index lookup.
                        ColorPaletteAdapter adapter = new ColorPaletteAdapter(palette);
                        // firstByteBase is the bit offset of the byte holding rect.Left within its
                        // word, and firstBit the bit for that pixel: for rect.Left = 10, byte 1
                        // gives 8 and 7 − 2 = 5, so firstBit is 13.
                        int firstByteBase = rect.Left % 32 / 8 * 8;
                        int firstBit = firstByteBase + (7 - rect.Left % 8);
                        int firstWord = rect.Left / 32 * 4;
                        int lastWord = rect.Right / 32 * 4;
                        bool hasTail = rect.Right % 32 != 0;
                        for (int y = rect.Top; y < rect.Bottom; y++)
                        {
                            int start = (y - rect.Top) * rect.Width;
                            int rowOffset = y * data.ThirdIndex();
                            int word = 0;
                            // The word is seeded from the buffer only when bits left of rect.Left,
                            // or on both sides within one word, must survive; otherwise it starts
                            // at 0.
                            if (singleMask != 0 | keepLeft)
                            {
                                word = *(int*)(ptr + firstWord + rowOffset);
                                if (singleMask != 0)
                                {
                                    word &= singleMask;
                                }
                                else
                                {
                                    word &= leftMask;
                                }
                            }

                            int bit = firstBit;
                            int byteBase = firstByteBase;
                            int index = start;
                            for (int x = rect.Left; x < rect.Right; x++)
                            {
                                // Only the lowest bit of the nearest index is stored, so an index
                                // of 2 writes 0.
                                int value = adapter.GetNearestColorIndex(pixels[index++]);
                                value &= 1;
                                // The bit is placed at the current position and the cursor steps
                                // down; once it falls below the current byte's base it moves on to
                                // the next byte.
                                value <<= bit--;
                                word |= value;
                                if (bit < byteBase)
                                {
                                    // After bit 0 of byte 3 the word is full and is stored at the
                                    // word containing x; for x = 31 that is byte offset 0 of the
                                    // row, and the next pixel starts a fresh word at byte 0 bit 7.
                                    if (byteBase == 24)
                                    {
                                        *(int*)(ptr + x / 32 * 4 + rowOffset) = word;
                                        word = 0;
                                        byteBase = 0;
                                        bit = 7;
                                    }
                                    else
                                    {
                                        byteBase += 8;
                                        bit = byteBase + 7;
                                    }
                                }
                            }

                            // When rect.Right is not on a 32-pixel boundary the last partial word
                            // was never stored inside the loop, so it is written here at lastWord;
                            // on a boundary it was already stored.
                            if (hasTail)
                            {
                                int tailOffset = lastWord + rowOffset;
                                if (keepRight)
                                {
                                    // Bits at and after rect.Right are taken from the buffer so
                                    // pixels beyond rect survive the whole-word store.
                                    int kept = *(int*)(ptr + tailOffset) & rightMask;
                                    word |= kept;
                                }

                                *(int*)(ptr + tailOffset) = word;
                            }
                        }

                        break;
                    }
                case PixelFormat3.Format4bppIndexed:
                    {
                        int leftMask = 0;
                        int rightMask = 0;
                        int singleMask = 0;
                        bool keepLeft = false;
                        bool keepRight = false;
                        if (lockMode == LockMode.ReadWrite)
                        {
                            // Same scheme as the 1 bpp case with 8 four-bit pixels per word, so
                            // leftPixels × 4 bits must be kept on the left.
                            int leftPixels = rect.Left % 8;
                            int rightPixels = rect.Right % 8;
                            if (leftPixels != 0)
                            {
                                // For rect.Left % 8 = 3: ~((1 << 20) − 1) = 0xFFF00000, swapped to
                                // 0x0000F0FF, which keeps byte 0 (pixels 0 and 1) and the high
                                // nibble of byte 1 (pixel 2).
                                leftMask = ~((1 << 32 - leftPixels * 4) - 1);
                                leftMask = (int)(((uint)leftMask << 24) | ((uint)(leftMask & 0xFF00) << 8) | ((uint)(leftMask & 0xFF0000) >> 8) | (((uint)leftMask >> 24) & 0xFF));
                            }

                            if (rightPixels != 0)
                            {
                                // For rect.Right % 8 = 6: (1 << 8) − 1 = 0xFF, swapped to
                                // 0xFF000000, which keeps byte 3, pixels 6 and 7.
                                rightMask = (1 << 32 - rightPixels * 4) - 1;
                                rightMask = (int)(((uint)rightMask << 24) | ((uint)(rightMask & 0xFF00) << 8) | ((uint)(rightMask & 0xFF0000) >> 8) | (((uint)rightMask >> 24) & 0xFF));
                            }

                            if ((rect.Right - 1) / 8 == rect.Left / 8)
                            {
                                singleMask = leftMask | rightMask;
                            }

                            keepLeft = leftMask != 0;
                            keepRight = image.GetWidth() - rect.Right > 0 && rightMask != 0;
                        }

                        ColorPaletteAdapter adapter = new ColorPaletteAdapter(palette);
                        // For rect.Left = 5: the pixel sits in byte 2, giving firstByteBase 16,
                        // and as an odd column it takes the low nibble, so firstShift is 16.
                        int firstByteBase = rect.Left % 8 / 2 * 8;
                        int firstShift = firstByteBase + (1 - rect.Left % 2) * 4;
                        int firstWord = rect.Left / 8 * 4;
                        int lastWord = rect.Right / 8 * 4;
                        bool hasTail = rect.Right % 8 != 0;
                        for (int y = rect.Top; y < rect.Bottom; y++)
                        {
                            int start = (y - rect.Top) * rect.Width;
                            int rowOffset = y * data.ThirdIndex();
                            int word = 0;
                            if (singleMask != 0 | keepLeft)
                            {
                                word = *(int*)(ptr + firstWord + rowOffset);
                                if (singleMask != 0)
                                {
                                    word &= singleMask;
                                }
                                else
                                {
                                    word &= leftMask;
                                }
                            }

                            int shift = firstShift;
                            int byteBase = firstByteBase;
                            int index = start;
                            for (int x = rect.Left; x < rect.Right; x++)
                            {
                                // Only the low 4 bits of the nearest index are stored.
                                int value = adapter.GetNearestColorIndex(pixels[index++]);
                                value &= 15;
                                value <<= shift;
                                word |= value;
                                // The shift drops by 4 per pixel; below the byte's base it moves
                                // to the next byte's high nibble.
                                shift -= 4;
                                if (shift < byteBase)
                                {
                                    // After the low nibble of byte 3 the word is complete and
                                    // stored at the word containing x (for x = 7, byte offset 0),
                                    // then a fresh word starts at byte 0's high nibble.
                                    if (byteBase == 24)
                                    {
                                        *(int*)(ptr + x / 8 * 4 + rowOffset) = word;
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

                            // A partial final word exists only when rect.Right is not a multiple
                            // of 8.
                            if (hasTail)
                            {
                                int tailOffset = lastWord + rowOffset;
                                if (keepRight)
                                {
                                    int kept = *(int*)(ptr + tailOffset) & rightMask;
                                    word |= kept;
                                }

                                *(int*)(ptr + tailOffset) = word;
                            }
                        }

                        break;
                    }
                case PixelFormat3.Format8bppIndexed:
                    {
                        // Each pixel becomes one byte; the (byte) cast keeps only the low 8 bits
                        // of the nearest index.
                        ColorPaletteAdapter adapter = new ColorPaletteAdapter(palette);
                        for (int y = rect.Top; y < rect.Bottom; y++)
                        {
                            int start = (y - rect.Top) * rect.Width;
                            int rowOffset = y * data.ThirdIndex();
                            int index = start;
                            for (int x = rect.Left; x < rect.Right; x++)
                            {
                                byte value = (byte)adapter.GetNearestColorIndex(pixels[index++]);
                                (ptr + x)[rowOffset] = value;
                            }
                        }

                        break;
                    }
                case PixelFormat3.Format16bppArgb1555:
                    {
                        for (int y = rect.Top; y < rect.Bottom; y++)
                        {
                            int start = (y - rect.Top) * rect.Width;
                            int rowOffset = y * data.ThirdIndex();
                            int index = start;
                            for (int x = rect.Left; x < rect.Right; x++)
                            {
                                int argb = pixels[index++];
                                // The arithmetic shift makes alpha negative for values 128–255,
                                // but the test below only checks for zero, so any nonzero alpha
                                // sets bit 15.
                                int alpha = argb >> 24;
                                int red = (argb >> 16) & 0xFF;
                                int green = (argb >> 8) & 0xFF;
                                int blue = (argb >> 0) & 0xFF;
                                int value = alpha == 0 ? 0 : 0x8000;
                                value |= (int)(red * 0.1215686274509804 + 0.5) << 10;
                                value |= (int)(green * 0.1215686274509804 + 0.5) << 5;
                                value |= (int)(blue * 0.1215686274509804 + 0.5);
                                *(short*)(ptr + x * 2 + rowOffset) = (short)value;
                            }
                        }

                        break;
                    }
                case PixelFormat3.Format16bppGrayScale:
                    {
                        for (int y = rect.Top; y < rect.Bottom; y++)
                        {
                            int start = (y - rect.Top) * rect.Width;
                            int rowOffset = y * data.ThirdIndex();
                            int index = start;
                            for (int x = rect.Left; x < rect.Right; x++)
                            {
                                int argb = pixels[index++];
                                int red = (argb >> 16) & 0xFF;
                                int green = (argb >> 8) & 0xFF;
                                int blue = argb & 0xFF;
                                // Gray is a weighted sum with weights 0.299, 0.587 and 0.114,
                                // which total 1, widened to 16 bits by 257: white gives 255 × 257
                                // = 65535 and black 0.
                                short gray = (short)(ushort)((red * 0.299 + green * 0.587 + blue * 0.114) * 257.0 + 0.5);
                                *(short*)(ptr + x * 2 + rowOffset) = gray;
                            }
                        }

                        break;
                    }
                case PixelFormat3.Format32bppRgb:
                    {
                        for (int y = rect.Top; y < rect.Bottom; y++)
                        {
                            int start = (y - rect.Top) * rect.Width;
                            int rowOffset = y * data.ThirdIndex();
                            int index = start;
                            for (int x = rect.Left; x < rect.Right; x++)
                            {
                                // The int is stored as it is, alpha byte included.
                                int argb = pixels[index++];
                                *(int*)(ptr + x * 4 + rowOffset) = argb;
                            }
                        }
                        break;
                    }
                case PixelFormat3.Format32bppArgb:
                case PixelFormat3.Format32bppPArgb:
                    {
                        for (int y = rect.Top; y < rect.Bottom; y++)
                        {
                            int start = (y - rect.Top) * rect.Width;
                            int rowOffset = y * data.ThirdIndex();
                            int index = start;
                            for (int x = rect.Left; x < rect.Right; x++)
                            {
                                // Straight and premultiplied 32-bit targets receive the int
                                // unchanged; no premultiplication is applied.
                                int argb = pixels[index++];
                                *(int*)(ptr + x * 4 + rowOffset) = argb;
                            }
                        }

                        break;
                    }
                case PixelFormat3.Format48bppRgb:
                    {
                        for (int y = rect.Top; y < rect.Bottom; y++)
                        {
                            int start = (y - rect.Top) * rect.Width;
                            int rowOffset = y * data.ThirdIndex();
                            int index = start;
                            for (int x = rect.Left; x < rect.Right; x++)
                            {
                                int argb = pixels[index++];
                                // Each 8-bit channel is widened by 257 (255 → 65535) and stored at
                                // offsets 0, 2 and 4 in blue, green, red order; alpha is not
                                // stored.
                                int offset = x * 6 + rowOffset;
                                int red = (argb >> 16) & 0xFF;
                                int green = (argb >> 8) & 0xFF;
                                int blue = (argb >> 0) & 0xFF;
                                *(short*)(ptr + offset) = (short)(blue * 257);
                                *(short*)(ptr + offset + 2) = (short)(green * 257);
                                *(short*)(ptr + offset + 4) = (short)(red * 257);
                            }
                        }

                        break;
                    }
                case PixelFormat3.Format64bppPArgb:
                case PixelFormat3.Format64bppArgb:
                    {
                        for (int y = rect.Top; y < rect.Bottom; y++)
                        {
                            int start = (y - rect.Top) * rect.Width;
                            int rowOffset = y * data.ThirdIndex();
                            int index = start;
                            for (int x = rect.Left; x < rect.Right; x++)
                            {
                                int argb = pixels[index++];
                                int alpha = (argb >> 24) & 0xFF;
                                int red = (argb >> 16) & 0xFF;
                                int green = (argb >> 8) & 0xFF;
                                int blue = argb & 0xFF;
                                // Each channel times 257 fills 16 bits, and the four fields form
                                // one long with alpha in the top 16 bits, matching offset 6 in
                                // ReadPixels. The 257L literals make the arithmetic long, so the
                                // 48-bit shift does not wrap.
                                long value = ((alpha * 257L) << 48) | ((red * 257L) << 32) | ((green * 257L) << 16) | (blue * 257L);
                                *(long*)(ptr + x * 8 + rowOffset) = value;
                            }
                        }
                        break;
                    }
            }
        }
        finally
        {
            // The unlock runs even if a conversion or nearest-index lookup throws.
            image.UnlockBits(data);
        }
    }


    /// <summary>
    /// Same conversions as the int[] overload, taking each input color through ToArgb(); the lock
    /// mode, masks and 24 bpp tail handling follow identical rules, so both overloads produce the
    /// same bytes for the same ARGB values.
    /// </summary>
    [StringValue("Remove this attribute when this method in use.")]
    internal unsafe static void WritePixels(RasterImage3 image, Color2[] pixels, Rectangle rect, IColorPalette palette)
    {
        IntRectangle bounds = new IntRectangle(0, 0, image.GetWidth(), image.GetHeight());
        LockMode lockMode = LockMode.WriteOnly;
        // ReadWrite again for 24 bpp and for 1 or 4 bpp rectangles whose edges fall off word
        // boundaries inside the image.
        if (image.GetHandle() == PixelFormat3.Format24bppRgb || (image.GetHandle() == PixelFormat3.Format1bppIndexed && (rect.Left % 32 != 0 || (rect.Right % 32 != 0 && rect.Right < image.GetWidth()))) || (image.GetHandle() == PixelFormat3.Format4bppIndexed && (rect.Left % 8 != 0 || (rect.Right % 8 != 0 && rect.Right < image.GetWidth()))))
        {
            lockMode = LockMode.ReadWrite;
        }

        IndexRecord2 data = image.LockBits(bounds, lockMode, image.GetHandle());
        try
        {
            byte* ptr = (byte*)(void*)data.Handle();
            PixelFormat3 format = image.GetHandle();
            switch (format)
            {
                case PixelFormat3.Format16bppRgb555:
                    {
                        for (int y = rect.Top; y < rect.Bottom; y++)
                        {
                            int start = (y - rect.Top) * rect.Width;
                            int rowOffset = y * data.ThirdIndex();
                            int index = start;
                            for (int x = rect.Left; x < rect.Right; x++)
                            {
                                // ToArgb gives the packed 32-bit value, after which red, green and
                                // blue are cut to 5 bits each as in the int[] path.
                                int argb = pixels[index++].ToArgb();
                                int red = (argb >> 16) & 0xFF;
                                int green = (argb >> 8) & 0xFF;
                                int blue = (argb >> 0) & 0xFF;
                                int value = 0;
                                value |= (int)(red * 0.1215686274509804 + 0.5) << 10;
                                value |= (int)(green * 0.1215686274509804 + 0.5) << 5;
                                value |= (int)(blue * 0.1215686274509804 + 0.5);
                                *(short*)(ptr + x * 2 + rowOffset) = (short)value;
                            }
                        }

                        break;
                    }
                case PixelFormat3.Format16bppRgb565:
                    {
                        for (int y = rect.Top; y < rect.Bottom; y++)
                        {
                            int start = (y - rect.Top) * rect.Width;
                            int rowOffset = y * data.ThirdIndex();
                            int index = start;
                            for (int x = rect.Left; x < rect.Right; x++)
                            {
                                int argb = pixels[index++].ToArgb();
                                int red = (argb >> 16) & 0xFF;
                                int green = (argb >> 8) & 0xFF;
                                int blue = (argb >> 0) & 0xFF;
                                int value = 0;
                                value |= (int)(red * 0.1215686274509804 + 0.5) << 11;
                                value |= (int)(green * 0.2470588235294117 + 0.5) << 5;
                                value |= (int)(blue * 0.1215686274509804 + 0.5);
                                *(short*)(ptr + x * 2 + rowOffset) = (short)value;
                            }
                        }

                        break;
                    }
                case PixelFormat3.Format24bppRgb:
                    {
                        // The no-padding test decides whether the last pixel of the last row needs
                        // byte-wise stores.
                        bool noPadding = data.ThirdIndex() % 3 == 0;
                        int lastRow = rect.Bottom;
                        bool handleLastRow = false;
                        if (noPadding && lastRow == image.GetHeight() && rect.Right == image.GetWidth())
                        {
                            handleLastRow = true;
                            lastRow--;
                        }

                        for (int y = rect.Top; y < lastRow; y++)
                        {
                            int start = (y - rect.Top) * rect.Width;
                            int rowOffset = y * data.ThirdIndex();
                            int index = start;
                            for (int x = rect.Left; x < rect.Right; x++)
                            {
                                int offset = x * 3 + rowOffset;
                                // The existing fourth byte is kept as before, so the 4-byte store
                                // leaves the next pixel or padding unchanged.
                                int value = pixels[index++].ToArgb() & 0xFFFFFF;
                                value |= (ptr + offset)[3] << 24;
                                *(int*)(ptr + offset) = value;
                            }
                        }

                        if (!handleLastRow)
                        {
                            break;
                        }

                        int lastStart = (lastRow - rect.Top) * rect.Width;
                        int lastRowOffset = lastRow * data.ThirdIndex();
                        int lastIndex = lastStart;
                        int lastX = rect.Right - 1;
                        for (int x = rect.Left; x < lastX; x++)
                        {
                            int offset = x * 3 + lastRowOffset;
                            int value = pixels[lastIndex++].ToArgb() & 0xFFFFFF;
                            value |= (ptr + offset)[3] << 24;
                            *(int*)(ptr + offset) = value;
                        }

                        // The image's final pixel is split into blue, green and red bytes and
                        // stored one by one.
                        int lastArgb = pixels[lastIndex].ToArgb();
                        byte lastRed = (byte)(lastArgb >> 16);
                        byte lastGreen = (byte)(lastArgb >> 8);
                        byte lastBlue = (byte)lastArgb;
                        int lastOffset = lastX * 3 + lastRowOffset;
                        ptr[lastOffset++] = lastBlue;
                        ptr[lastOffset++] = lastGreen;
                        ptr[lastOffset] = lastRed;
                        break;
                    }
                case PixelFormat3.Format1bppIndexed:
                    {
                        int leftMask = 0;
                        int rightMask = 0;
                        int singleMask = 0;
                        bool keepLeft = false;
                        bool keepRight = false;
                        // Masks exist only for ReadWrite locks; the int[] overload carries the
                        // worked mask values.
                        if (lockMode == LockMode.ReadWrite)
                        {
                            int leftBits = rect.Left % 32;
                            int rightBits = rect.Right % 32;
                            if (leftBits != 0)
                            {
                                leftMask = ~((1 << 32 - leftBits) - 1);
                                leftMask = (int)(((uint)leftMask << 24) | ((uint)(leftMask & 0xFF00) << 8) | ((uint)(leftMask & 0xFF0000) >> 8) | (((uint)leftMask >> 24) & 0xFF));
                            }

                            if (rightBits != 0)
                            {
                                rightMask = (1 << 32 - rightBits) - 1;
                                rightMask = (int)(((uint)rightMask << 24) | ((uint)(rightMask & 0xFF00) << 8) | ((uint)(rightMask & 0xFF0000) >> 8) | (((uint)rightMask >> 24) & 0xFF));
                            }

                            if ((rect.Right - 1) / 32 == rect.Left / 32)
                            {
                                singleMask = leftMask | rightMask;
                            }

                            keepLeft = leftMask != 0;
                            keepRight = image.GetWidth() - rect.Right > 0 && rightMask != 0;
                        }

                        ColorPaletteAdapter adapter = new ColorPaletteAdapter(palette);
                        int firstByteBase = rect.Left % 32 / 8 * 8;
                        int firstBit = firstByteBase + (7 - rect.Left % 8);
                        int firstWord = rect.Left / 32 * 4;
                        int lastWord = rect.Right / 32 * 4;
                        bool hasTail = rect.Right % 32 != 0;
                        for (int y = rect.Top; y < rect.Bottom; y++)
                        {
                            int start = (y - rect.Top) * rect.Width;
                            int rowOffset = y * data.ThirdIndex();
                            int word = 0;
                            if (singleMask != 0 | keepLeft)
                            {
                                word = *(int*)(ptr + firstWord + rowOffset);
                                if (singleMask != 0)
                                {
                                    word &= singleMask;
                                }
                                else
                                {
                                    word &= leftMask;
                                }
                            }

                            int bit = firstBit;
                            int byteBase = firstByteBase;
                            int index = start;
                            for (int x = rect.Left; x < rect.Right; x++)
                            {
                                // Nearest index for the color, of which only bit 0 is written.
                                int value = adapter.GetNearestColorIndex(pixels[index++].ToArgb());
                                value &= 1;
                                value <<= bit--;
                                word |= value;
                                if (bit < byteBase)
                                {
                                    if (byteBase == 24)
                                    {
                                        *(int*)(ptr + x / 32 * 4 + rowOffset) = word;
                                        word = 0;
                                        byteBase = 0;
                                        bit = 7;
                                    }
                                    else
                                    {
                                        byteBase += 8;
                                        bit = byteBase + 7;
                                    }
                                }
                            }

                            if (hasTail)
                            {
                                int tailOffset = lastWord + rowOffset;
                                if (keepRight)
                                {
                                    int kept = *(int*)(ptr + tailOffset) & rightMask;
                                    word |= kept;
                                }

                                *(int*)(ptr + tailOffset) = word;
                            }
                        }

                        break;
                    }
                case PixelFormat3.Format4bppIndexed:
                    {
                        int leftMask = 0;
                        int rightMask = 0;
                        int singleMask = 0;
                        bool keepLeft = false;
                        bool keepRight = false;
                        if (lockMode == LockMode.ReadWrite)
                        {
                            int leftPixels = rect.Left % 8;
                            int rightPixels = rect.Right % 8;
                            if (leftPixels != 0)
                            {
                                leftMask = ~((1 << 32 - leftPixels * 4) - 1);
                                leftMask = (int)(((uint)leftMask << 24) | ((uint)(leftMask & 0xFF00) << 8) | ((uint)(leftMask & 0xFF0000) >> 8) | (((uint)leftMask >> 24) & 0xFF));
                            }

                            if (rightPixels != 0)
                            {
                                rightMask = (1 << 32 - rightPixels * 4) - 1;
                                rightMask = (int)(((uint)rightMask << 24) | ((uint)(rightMask & 0xFF00) << 8) | ((uint)(rightMask & 0xFF0000) >> 8) | (((uint)rightMask >> 24) & 0xFF));
                            }

                            if ((rect.Right - 1) / 8 == rect.Left / 8)
                            {
                                singleMask = leftMask | rightMask;
                            }

                            keepLeft = leftMask != 0;
                            keepRight = image.GetWidth() - rect.Right > 0 && rightMask != 0;
                        }

                        // The 4 bpp packing mirrors the int[] path: high nibble for even columns,
                        // low nibble for odd ones, a word stored every 8 pixels.
                        ColorPaletteAdapter adapter = new ColorPaletteAdapter(palette);
                        int firstByteBase = rect.Left % 8 / 2 * 8;
                        int firstShift = firstByteBase + (1 - rect.Left % 2) * 4;
                        int firstWord = rect.Left / 8 * 4;
                        int lastWord = rect.Right / 8 * 4;
                        bool hasTail = rect.Right % 8 != 0;
                        for (int y = rect.Top; y < rect.Bottom; y++)
                        {
                            int start = (y - rect.Top) * rect.Width;
                            int rowOffset = y * data.ThirdIndex();
                            int word = 0;
                            if (singleMask != 0 | keepLeft)
                            {
                                word = *(int*)(ptr + firstWord + rowOffset);
                                if (singleMask != 0)
                                {
                                    word &= singleMask;
                                }
                                else
                                {
                                    word &= leftMask;
                                }
                            }

                            int shift = firstShift;
                            int byteBase = firstByteBase;
                            int index = start;
                            for (int x = rect.Left; x < rect.Right; x++)
                            {
                                int value = adapter.GetNearestColorIndex(pixels[index++].ToArgb());
                                value &= 15;
                                value <<= shift;
                                word |= value;
                                shift -= 4;
                                if (shift < byteBase)
                                {
                                    if (byteBase == 24)
                                    {
                                        *(int*)(ptr + x / 8 * 4 + rowOffset) = word;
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

                            if (hasTail)
                            {
                                int tailOffset = lastWord + rowOffset;
                                if (keepRight)
                                {
                                    int kept = *(int*)(ptr + tailOffset) & rightMask;
                                    word |= kept;
                                }

                                *(int*)(ptr + tailOffset) = word;
                            }
                        }

                        break;
                    }
                case PixelFormat3.Format8bppIndexed:
                    {
                        // One adapter serves every pixel of the call.
                        ColorPaletteAdapter adapter = new ColorPaletteAdapter(palette);
                        for (int y = rect.Top; y < rect.Bottom; y++)
                        {
                            int start = (y - rect.Top) * rect.Width;
                            int rowOffset = y * data.ThirdIndex();
                            int index = start;
                            for (int x = rect.Left; x < rect.Right; x++)
                            {
                                // The low 8 bits of the nearest index become the stored byte.
                                byte value = (byte)adapter.GetNearestColorIndex(pixels[index++].ToArgb());
                                (ptr + x)[rowOffset] = value;
                            }
                        }

                        break;
                    }
                case PixelFormat3.Format16bppArgb1555:
                    {
                        for (int y = rect.Top; y < rect.Bottom; y++)
                        {
                            int start = (y - rect.Top) * rect.Width;
                            int rowOffset = y * data.ThirdIndex();
                            int index = start;
                            for (int x = rect.Left; x < rect.Right; x++)
                            {
                                // alpha keeps its sign from the arithmetic shift; only zero versus
                                // nonzero matters below.
                                int argb = pixels[index++].ToArgb();
                                int alpha = argb >> 24;
                                int red = (argb >> 16) & 0xFF;
                                int green = (argb >> 8) & 0xFF;
                                int blue = (argb >> 0) & 0xFF;
                                int value = alpha == 0 ? 0 : 0x8000;
                                value |= (int)(red * 0.1215686274509804 + 0.5) << 10;
                                value |= (int)(green * 0.1215686274509804 + 0.5) << 5;
                                value |= (int)(blue * 0.1215686274509804 + 0.5);
                                *(short*)(ptr + x * 2 + rowOffset) = (short)value;
                            }
                        }

                        break;
                    }
                case PixelFormat3.Format16bppGrayScale:
                    {
                        for (int y = rect.Top; y < rect.Bottom; y++)
                        {
                            int start = (y - rect.Top) * rect.Width;
                            int rowOffset = y * data.ThirdIndex();
                            int index = start;
                            for (int x = rect.Left; x < rect.Right; x++)
                            {
                                int argb = pixels[index++].ToArgb();
                                int red = (argb >> 16) & 0xFF;
                                int green = (argb >> 8) & 0xFF;
                                int blue = argb & 0xFF;
                                // Same weighted gray as the int[] path, 0–255 widened to 0–65535.
                                short gray = (short)(ushort)((red * 0.299 + green * 0.587 + blue * 0.114) * 257.0 + 0.5);
                                *(short*)(ptr + x * 2 + rowOffset) = gray;
                            }
                        }

                        break;
                    }
                case PixelFormat3.Format32bppRgb:
                    {
                        for (int y = rect.Top; y < rect.Bottom; y++)
                        {
                            int start = (y - rect.Top) * rect.Width;
                            int rowOffset = y * data.ThirdIndex();
                            int index = start;
                            for (int x = rect.Left; x < rect.Right; x++)
                            {
                                // The full ARGB value, alpha included, is stored.
                                int argb = pixels[index++].ToArgb();
                                *(int*)(ptr + x * 4 + rowOffset) = argb;
                            }
                        }
                        break;
                    }
                case PixelFormat3.Format32bppArgb:
                case PixelFormat3.Format32bppPArgb:
                    {
                        for (int y = rect.Top; y < rect.Bottom; y++)
                        {
                            int start = (y - rect.Top) * rect.Width;
                            int rowOffset = y * data.ThirdIndex();
                            int index = start;
                            for (int x = rect.Left; x < rect.Right; x++)
                            {
                                // Stored as is for both straight and premultiplied targets.
                                int argb = pixels[index++].ToArgb();
                                *(int*)(ptr + x * 4 + rowOffset) = argb;
                            }
                        }

                        break;
                    }
                case PixelFormat3.Format48bppRgb:
                    {
                        for (int y = rect.Top; y < rect.Bottom; y++)
                        {
                            int start = (y - rect.Top) * rect.Width;
                            int rowOffset = y * data.ThirdIndex();
                            int index = start;
                            for (int x = rect.Left; x < rect.Right; x++)
                            {
                                // Channels are widened by 257 and stored blue, green, red.
                                int argb = pixels[index++].ToArgb();
                                int offset = x * 6 + rowOffset;
                                int red = (argb >> 16) & 0xFF;
                                int green = (argb >> 8) & 0xFF;
                                int blue = (argb >> 0) & 0xFF;
                                *(short*)(ptr + offset) = (short)(blue * 257);
                                *(short*)(ptr + offset + 2) = (short)(green * 257);
                                *(short*)(ptr + offset + 4) = (short)(red * 257);
                            }
                        }

                        break;
                    }
                case PixelFormat3.Format64bppPArgb:
                case PixelFormat3.Format64bppArgb:
                    {
                        for (int y = rect.Top; y < rect.Bottom; y++)
                        {
                            int start = (y - rect.Top) * rect.Width;
                            int rowOffset = y * data.ThirdIndex();
                            int index = start;
                            for (int x = rect.Left; x < rect.Right; x++)
                            {
                                // All four channels are widened by 257 into one 64-bit store.
                                int argb = pixels[index++].ToArgb();
                                int alpha = (argb >> 24) & 0xFF;
                                int red = (argb >> 16) & 0xFF;
                                int green = (argb >> 8) & 0xFF;
                                int blue = argb & 0xFF;
                                long value = ((alpha * 257L) << 48) | ((red * 257L) << 32) | ((green * 257L) << 16) | (blue * 257L);
                                *(long*)(ptr + x * 8 + rowOffset) = value;
                            }
                        }
                        break;
                    }
            }
        }
        finally
        {
            // The lock is released in finally whatever happens in the loops.
            image.UnlockBits(data);
        }
    }


    /// <summary>
    /// Draws image rotated by angle onto a new image prepared with bridge.Attach(background), sized
    /// to the rotated bounds when resize is true and to the source size otherwise. The source is
    /// never disposed here, and when the normalized angle is 0 the very same instance is returned,
    /// so a caller must not dispose both input and result in that case.
    /// </summary>
    [StringValue("Remove this attribute when this method in use.")]
    internal static RasterImage3 RotateImage(RasterImage3 image, float angle, bool resize, Color2 background)
    {
        // Normalizing first means 360, −720 and 0 all end up as 0 and are treated as no rotation.
        angle = NormalizeAngle(angle);
        // After normalization angle lies in [0, 360), so this only catches 0 and values below
        // float.Epsilon.
        if (angle < float.Epsilon)
        {
            return image;
        }

        RasterImage3 result = null;
        try
        {
            if (resize)
            {
                // With resize the new size comes from GetRotatedSize: a 100 × 50 image at 30°
                // becomes 111 × 93.
                Size size = GetRotatedSize(image.GetWidth(), image.GetHeight(), angle);
                result = new RasterImage3(size.Width, size.Height);
            }
            else
            {
                result = new RasterImage3(image.GetWidth(), image.GetHeight());
            }

            // The bridge is disposed by the using block before result is returned.
            using (RenderBridge bridge = RenderBridge.FromHandle(result))
            {
                bridge.Attach(background);
                // The calls run in a fixed order: Pan by half the result size, Hide with the
                // angle, Pan by minus half the source size, then the draw at (0,0); the two Pan
                // amounts differ whenever resize changes the size.
                bridge.Pan((float)result.GetWidth() / 2f, (float)result.GetHeight() / 2f);
                bridge.Hide(angle);
                bridge.Pan((float)(-image.GetWidth()) / 2f, (float)(-image.GetHeight()) / 2f);
                bridge.SetBounds(Clip.HighQualityBicubic);
                bridge.Blit((Canvas2)image, new IntPoint(0, 0));
            }

            return result;
        }
        catch
        {
            // On any failure the partly built result is disposed and the exception rethrown,
            // leaving the source as it was.
            result?.Dispose();
            throw;
        }
    }


    /// <summary>
    /// Resamples image to width × height into a new image of the same pixel format, carrying over
    /// the entry list when it has any. On success the input image is disposed, so callers must not
    /// use it afterwards; on failure only the new image is disposed and the input remains.
    /// </summary>
    [StringValue("Remove this attribute when this method in use.")]
    internal static RasterImage3 ConvertImage(RasterImage3 image, ImageFormatId format, StreamContainer stream, int width, int height, ImageTransform transform)
    {
        // image, stream and format are each checked for null before any pixel work; the exception
        // messages come from ResourceStrings2.
        if (image == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923688527));
        }

        if (stream == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923688570));
        }

        if (format == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923688565));
        }

        RasterImage3 result = null;
        // The source is read in full into a row-major Color2 array of width × height entries.
        Color2[] source = new Color2[image.GetWidth() * image.GetHeight()];
        ReadPixels(image, source, new Rectangle(0, 0, image.GetWidth(), image.GetHeight()));
        // The new image takes the source's pixel format from GetHandle() but the requested width
        // and height.
        result = new RasterImage3(width, height, image.GetHandle());
        try
        {
            IColorPalette colorPalette = null;
            // ImageResampler3.ResampleImage takes the source and target sizes plus transform and
            // returns the colors that WritePixels then stores over the whole new image.
            Color2[] resampled = ImageResampler3.ResampleImage(source, image.GetWidth(), image.GetHeight(), width, height, transform);
            // When the entry list is non-empty its colors become ARGB ints in a ColorPalette that
            // guides WritePixels' nearest-index lookups, and the source's transform object is set
            // on result; otherwise colorPalette stays null.
            Color2[] entries = image.GetTransform().GetEntries();
            if (entries.Length != 0)
            {
                int[] argbEntries = new int[entries.Length];
                for (int k = 0; k < argbEntries.Length; k++)
                {
                    argbEntries[k] = entries[k].ToArgb();
                }

                colorPalette = new ColorPalette(argbEntries);
                result.SetTransform(image.GetTransform());
            }

            WritePixels(result, resampled, new Rectangle(0, 0, width, height), colorPalette);
            // image is disposed only after its pixels were read and its transform handed to
            // result, since both steps use it.
            image.Dispose();
        }
        catch
        {
            // The failure path disposes only the new image; the input is left undisposed.
            result.Dispose();
            throw;
        }

        return result;
    }

    /// <summary>
    /// Builds a blank width × height image; stream and format are not consulted.
    /// </summary>
    [StringValue("Remove this attribute when this method in use.")]
    internal static RasterImage3 CreateImage(StreamContainer stream, int width, int height, ImageFormatId format)
    {
        return new RasterImage3(width, height);
    }

    /// <summary>
    /// Decodes an image from stream and returns a copy drawn onto a fresh image of the same size
    /// and resolution; the decoded image is disposed when the using block ends, so only the copy
    /// outlives this call.
    /// </summary>
    internal static RasterImage3 LoadFromStream(StreamContainer stream)
    {
        RasterImage3 result;
        // Rewinding first lets the same container be decoded even after earlier reads moved its
        // position.
        stream.SeekBegin();
        using (RasterImage3 source = new RasterImage3(stream.Stream))
        {
            result = new RasterImage3(source.GetWidth(), source.GetHeight());
            try
            {
                result.SetResolution(source.GetDpiX(), source.GetDpiY());
                using (RenderBridge bridge = RenderBridge.FromHandle(result))
                {
                    IntRectangle bounds = new IntRectangle(0, 0, source.GetWidth(), source.GetHeight());
                    // The same bounds serve as source and target rectangles with UnitKind.Pixel,
                    // so the whole decoded image maps onto the same pixel area of the copy.
                    bridge.Blit((Canvas2)source, bounds, bounds, UnitKind.Pixel);
                }
            }
            catch
            {
                // If drawing fails the new image is disposed before the exception propagates; the
                // decoded source is still disposed by the using block.
                result.Dispose();
                throw;
            }
        }

        return result;
    }

    /// <summary>
    /// Loads from the source's DataStreamContainer, which LoadFromStream rewinds before decoding.
    /// </summary>
    internal static RasterImage3 LoadFromSource(CadRasterImage2 source)
    {
        return LoadFromStream(source.DataStreamContainer);
    }

    /// <summary>
    /// Brings angle into [0, 360) by adding or subtracting whole turns: −30 becomes 330 and 725
    /// becomes 5. NaN fails both comparisons and comes back unchanged.
    /// </summary>
    [StringValue("Remove this attribute when this method in use.")]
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
    /// Maps an angle in [0, 360) onto [0, 90] with the same bounding-box size: 300 → 60, 120 → 60,
    /// 200 → 160 → 20.
    /// </summary>
    [StringValue("Remove this attribute when this method in use.")]
    private static float FoldAngle(float angle)
    {
        float folded = ((!(angle <= 180f)) ? (360f - angle) : angle);
        if (folded > 90f)
        {
            folded = 180f - folded;
        }

        return folded;
    }

    /// <summary>
    /// Computes the bounding box of a width × height rectangle rotated by angle, truncating each
    /// side to int.
    /// </summary>
    [StringValue("Remove this attribute when this method in use.")]
    private static Size GetRotatedSize(int width, int height, float angle)
    {
        // Folding first keeps sine and cosine non-negative, so the sums below are the box sides;
        // the folded degrees are then converted to radians.
        angle = (float)((double)FoldAngle(angle) * Math.PI / 180.0);
        // Height is width·sin + height·cos and width is width·cos + height·sin; for 100 × 50 at
        // 30°: 100·0.5 + 50·0.866 = 93.3 → 93, and 100·0.866 + 50·0.5 = 111.6 → 111.
        int rotatedHeight = (int)Math.Abs((double)width * Math.Sin(angle) + (double)height * Math.Cos(angle));
        return new Size((int)Math.Abs((double)width * Math.Cos(angle) + (double)height * Math.Sin(angle)), rotatedHeight);
    }
}
