/*
 * Converts a locked bitmap of many pixel formats into 32-bit ARGB ints, either for the whole image
 * or for a rectangle of it. The image is locked read-only in its own format. Indexed formats look
 * their entries up in a palette table built up front. Every other format is decoded per pixel from
 * its bit layout, with narrow channels scaled up to 0 to 255. Formats with no case write nothing
 * and leave the output array unchanged.
 */
using System.Runtime.InteropServices;

internal static class PixelConverter2
{
    /// <summary>
    /// Whole-image overload: the bounds are the full width and height, so pixels must hold width *
    /// height entries.
    /// </summary>
    internal static void ConvertPixels(RasterImage3 image, int[] pixels)
    {
        ConvertPixels(image, pixels, new IntRectangle(0, 0, image.GetWidth(), image.GetHeight()));
    }

    /// <summary>
    /// Writes row by row: image pixel (x, y) goes to pixels[(y - bounds.Y) * bounds.Width + (x -
    /// bounds.X)]. The output therefore needs bounds.Width * bounds.Height entries, and bounds must
    /// lie inside the image. An empty rectangle writes nothing.
    /// </summary>
    internal static void ConvertPixels(RasterImage3 image, int[] pixels, IntRectangle bounds)
    {
        // The whole image is locked, not only bounds, so rowOffset below can use the absolute y
        // times the row step.
        IndexRecord2 data = image.LockBits(new IntRectangle(0, 0, image.GetWidth(), image.GetHeight()), LockMode.ReadOnly, image.GetHandle());
        int[] palette=null;
        // The palette is built only for indexed formats; the other branches never read it. A pixel
        // index beyond the palette length throws IndexOutOfRangeException.
        if ((image.GetHandle() & PixelFormat3.Indexed) == PixelFormat3.Indexed)
        {
            Color2[] entries = image.GetTransform().egvx();
            palette = new int[entries.Length];
            for (int i = 0; i < entries.Length; i++)
            {
                palette[i] = entries[i].fgnh();
            }
        }

        try
        {
            PixelFormat3 format = image.GetHandle();
            switch (format)
            {
                // In 555 each 16-bit pixel holds red in bits 10 to 14, green in bits 5 to 9 and
                // blue in bits 0 to 4; bit 15 is ignored.
                case PixelFormat3.Format16bppRgb555:
                    for (int y = bounds.GetY(); y < bounds.GetBottom(); y++)
                    {
                        int index = ((y - (bounds.GetY())) * (bounds.GetWidth()));
                        int rowOffset=(y * (data.ThirdIndex()));
                        for (int x = bounds.GetX(); x < bounds.GetRight(); x++)
                        {
                            short value = (System.Runtime.InteropServices.Marshal.ReadInt16((data.Handle()), ((x * 2) + rowOffset)));
                            // 8.2258... is 255 / 31, with 0.5 added so the truncation rounds. For
                            // example, 31 gives 255.5, which becomes 255, and 16 gives 132.1,
                            // which becomes 132.
                            int red = ((int)((((value >> 10) & 31)) * 8.225806451612902d + 0.5));
                            int green = ((int)((((value >> 5) & 31)) * 8.225806451612902d + 0.5));
                            int blue = ((int)(((value & 31)) * 8.225806451612902d + 0.5));
                            // -16777216 is 0xFF000000, a fully opaque alpha byte over the three
                            // color bytes.
                            int argb = ((((((-16777216) | (red << 16))) | (green << 8))) | blue);
                            pixels[index++] = argb;
                        }
                    }

                    return;

                case PixelFormat3.Format16bppRgb565:
                    for (int y = bounds.GetY(); y < bounds.GetBottom(); y++)
                    {
                        int index = ((y - (bounds.GetY())) * (bounds.GetWidth()));
                        int rowOffset=(y * (data.ThirdIndex()));
                        for (int x = bounds.GetX(); x < bounds.GetRight(); x++)
                        {
                            short value = (System.Runtime.InteropServices.Marshal.ReadInt16((data.Handle()), ((x * 2) + rowOffset)));
                            // The shift sees the sign bit of the short, but & 31 keeps only the
                            // five red bits, so pixels with bit 15 set still decode correctly.
                            int red=((int)((((value >> 11) & 31)) * 8.225806451612902d + 0.5));
                            // Green has six bits here, so it is scaled by 255 / 63: 63 gives 255
                            // and 32 gives 130.
                            int green = ((int)((((value >> 5) & 63)) * 4.047619047619048d + 0.5));
                            int blue = ((int)(((value & 31)) * 8.225806451612902d + 0.5));
                            int argb = ((((((-16777216) | (red << 16))) | (green << 8))) | blue);
                            pixels[index++] = argb;
                        }
                    }

                    return;

                // A 24-bit pixel is read with one 4-byte ReadInt32. That reaches one byte past the
                // pixel, which only matters for the final pixel of the image's last row.
                case PixelFormat3.Format24bppRgb:
                {
                    // If the row step is not a multiple of 3, it is longer than the row's pixel
                    // bytes, so at least one spare byte follows the last pixel. Only a multiple of
                    // 3 leaves room for no spare byte at all.
                    bool noPadding = ((data.ThirdIndex() % 3) == 0);
                    int lastRow=(bounds.GetBottom());
                    bool readLastRowByBytes=false;
                    // Only when bounds reach both the bottom row and the right edge is the last
                    // row moved to the byte-by-byte path below.
                    if (noPadding && lastRow == image.GetHeight() && bounds.GetRight() == image.GetWidth())
                    {
                        readLastRowByBytes = true;
                        lastRow--;
                    }
                    for (int y = bounds.GetY(); y < lastRow; y++)
                    {
                        int index = ((y - (bounds.GetY())) * (bounds.GetWidth()));
                        int rowOffset=(y * (data.ThirdIndex()));
                        for (int x = bounds.GetX(); x < bounds.GetRight(); x++)
                        {
                            // Little-endian bytes B, G, R then the next byte land as next, R, G,
                            // B; OR-ing in 0xFF000000 overwrites the borrowed top byte with opaque
                            // alpha.
                            int argb = ((System.Runtime.InteropServices.Marshal.ReadInt32((data.Handle()), ((x * 3) + rowOffset))) | (-16777216));
                            pixels[index++] = argb;
                        }
                    }

                    // The last row uses 4-byte reads for every pixel except its final one, which
                    // is assembled from three single bytes so no read passes the end of the data.
                    if (readLastRowByBytes)
                    {
                        int index = ((lastRow - (bounds.GetY())) * (bounds.GetWidth()));
                        int rowOffset=(lastRow * (data.ThirdIndex()));
                        int lastColumn=(bounds.GetRight() - 1);
                        for (int x = bounds.GetX(); x < lastColumn; x++)
                        {
                            int argb = ((System.Runtime.InteropServices.Marshal.ReadInt32((data.Handle()), ((x * 3) + rowOffset))) | (-16777216));
                            pixels[index++] = argb;
                        }

                        // The column becomes a byte offset. Memory holds blue, green, red, so red
                        // is at +2 and blue at +0.
                        lastColumn *= 3;
                        byte red=(System.Runtime.InteropServices.Marshal.ReadByte((data.Handle()), ((((lastColumn + rowOffset) + 2)))));
                        byte green=(System.Runtime.InteropServices.Marshal.ReadByte((data.Handle()), ((((lastColumn + rowOffset) + 1)))));
                        byte blue=(System.Runtime.InteropServices.Marshal.ReadByte((data.Handle()), ((lastColumn + rowOffset))));
                        int lastArgb=(((((-16777216) | (red << 16))) | (green << 8))) | blue;
                        pixels[index] = lastArgb;
                    }

                    return;
                }

                // 1-bit pixels are read a 32-bit word at a time. The pixel's bit is located by its
                // byte within the word and then its bit within that byte, with the leftmost pixel
                // in the high bit. End byte and end bit mark the first pixel past the rectangle,
                // which is exclusive.
                case PixelFormat3.Format1bppIndexed:
                {
                    // Worked example: for X 10 and Right 13, the word offset is 0, the start is
                    // byte 1 bit 5 and the end is byte 1 bit 2. The loop therefore emits bits 5, 4
                    // and 3 of byte 1, which are pixels 10, 11 and 12.
                    int startWordOffset = (((bounds.GetX() / 32) * 4));
                    int startByte=((bounds.GetX() / 8));
                    int startBit = (7 - ((bounds.GetX() % 8)));
                    int endByte = ((bounds.GetRight() / 8));
                    int endBit = (7 - ((bounds.GetRight() % 8)));
                    for (int y = bounds.GetY(); y < bounds.GetBottom(); y++)
                    {
                        int rowOffset = y * data.ThirdIndex();
                        int word = (System.Runtime.InteropServices.Marshal.ReadInt32((data.Handle()), (startWordOffset + rowOffset)));
                        int byteIndex = startByte;
                        int bit = startBit;
                        // A little-endian word puts byte k of its four bytes at bits (k % 4) * 8
                        // and up, so shift + bit picks the pixel's bit in the word.
                        int shift = (((int)((byteIndex % 4) * 8)));
                        int index = ((y - (bounds.GetY())) * bounds.GetWidth());
                        while (byteIndex != endByte || bit != endBit)
                        {
                            // For bit 31, the shift is arithmetic and can give -1, but & 1 still
                            // yields 0 or 1.
                            int paletteIndex = ((word >> (shift + bit)));
                            paletteIndex &= 1;
                            pixels[index++] = palette[paletteIndex];
                            bit--;
                            if (bit < 0)
                            {
                                bit = 7;
                                byteIndex++;
                                shift = ((int)((byteIndex % 4) * 8));
                                // A shift of 0 means byteIndex has crossed into the next 4-byte
                                // word, which starts at byteIndex itself and must be read before
                                // the next pixel.
                                if (shift == 0)
                                {
                                    // The new word is not read when the position has already
                                    // reached the end, so the last word read never goes beyond the
                                    // rectangle's end byte.
                                    if (bit != endBit || (byteIndex) != endByte)
                                    {
                                        word = (System.Runtime.InteropServices.Marshal.ReadInt32((data.Handle()), (byteIndex + rowOffset)));
                                    }
                                }
                            }
                        }
                    }

                    return;
                }

                // 4-bit pixels follow the same word-by-word walk, with two pixels per byte: the
                // even pixel is in the high nibble (shift 4) and the odd pixel in the low nibble
                // (shift 0).
                case PixelFormat3.Format4bppIndexed:
                {
                    int startWordOffset = ((((bounds.GetX() / 8)) * 4));
                    int startByte=((bounds.GetX() / 2));
                    // Worked example: for X 3 and Right 6, the walk starts at byte 1 shift 0 and
                    // stops at byte 3 shift 4. It emits byte 1's low nibble and then byte 2's high
                    // and low nibbles, which are pixels 3, 4 and 5.
                    int startShift = (4 - ((bounds.GetX() % 2)) * 4);
                    int endByte=((bounds.GetRight() / 2));
                    int endShift = (4 - ((bounds.GetRight() % 2)) * 4);
                    for (int y = bounds.GetY(); y < bounds.GetBottom(); y++)
                    {
                        int rowOffset = y * data.ThirdIndex();
                        int word = (System.Runtime.InteropServices.Marshal.ReadInt32((data.Handle()), (startWordOffset + rowOffset)));
                        int byteIndex = startByte;
                        int nibbleShift=startShift;
                        int shift = (((int)((byteIndex % 4) * 8)));
                        int index = ((y - (bounds.GetY())) * (bounds.GetWidth()));
                        while (byteIndex != endByte || nibbleShift != endShift)
                        {
                            int paletteIndex = ((word >> (shift + nibbleShift)));
                            paletteIndex &= 15;
                            pixels[index++] = palette[paletteIndex];
                            nibbleShift -= 4;
                            if (nibbleShift < 0)
                            {
                                nibbleShift = 4;
                                byteIndex++;
                                shift = (((int)((byteIndex % 4) * 8)));
                                if (shift == 0)
                                {
                                    if (nibbleShift != endShift || (byteIndex) != endByte)
                                    {
                                        word = (System.Runtime.InteropServices.Marshal.ReadInt32((data.Handle()), (byteIndex + rowOffset)));
                                    }
                                }
                            }
                        }
                    }

                    return;
                }

                // One byte per pixel, used directly as a palette index.
                case PixelFormat3.Format8bppIndexed:
                    for (int y = bounds.GetY(); y < bounds.GetBottom(); y++)
                    {
                        int index = (((y - (bounds.GetY())) * (bounds.GetWidth())));
                        int rowOffset=(y * (data.ThirdIndex()));
                        for (int x = bounds.GetX(); x < bounds.GetRight(); x++)
                        {
                            byte paletteIndex = (System.Runtime.InteropServices.Marshal.ReadByte((data.Handle()), (x + rowOffset)));
                            pixels[index++] = palette[paletteIndex];
                        }
                    }

                    return;

                case PixelFormat3.Format16bppArgb1555:
                    for (int y = bounds.GetY(); y < bounds.GetBottom(); y++)
                    {
                        int index = (((y - (bounds.GetY())) * (bounds.GetWidth())));
                        int rowOffset=(y * (data.ThirdIndex()));
                        for (int x = bounds.GetX(); x < bounds.GetRight(); x++)
                        {
                            short value = (System.Runtime.InteropServices.Marshal.ReadInt16((data.Handle()), ((x * 2) + rowOffset)));
                            // Bit 15 sets the alpha to either fully opaque or fully transparent;
                            // the color bits are still decoded when it is clear.
                            int argb = ((int)((((value & 32768)) == 0) ? 0 : -16777216));
                            int red = ((int)((((value >> 10) & 31)) * 8.225806451612902d + 0.5));
                            int green = ((int)((((value >> 5) & 31)) * 8.225806451612902d + 0.5));
                            int blue = ((int)(((value & 31)) * 8.225806451612902d + 0.5));
                            argb |= ((((red << 16)) | (green << 8))) | blue;
                            pixels[index++] = argb;
                        }
                    }

                    return;

                case PixelFormat3.Format16bppGrayScale:
                    for (int y = bounds.GetY(); y < bounds.GetBottom(); y++)
                    {
                        int index = (((y - (bounds.GetY())) * (bounds.GetWidth())));
                        int rowOffset=(y * (data.ThirdIndex()));
                        for (int x = bounds.GetX(); x < bounds.GetRight(); x++)
                        {
                            // 16-bit gray is divided by 257 so that 65535 maps to 255; for
                            // example, 32768 gives 127.5 + 0.5, which becomes 128. The same value
                            // fills red, green and blue.
                            int gray = ((int)(((ushort)System.Runtime.InteropServices.Marshal.ReadInt16((data.Handle()), ((x * 2) + rowOffset))) / 257d + 0.5));
                            int argb = (((((-16777216) | (gray << 16))) | (gray << 8))) | gray;
                            pixels[index++] = argb;
                        }
                    }

                    return;

                case PixelFormat3.Format32bppRgb:
                    for (int y = bounds.GetY(); y < bounds.GetBottom(); y++)
                    {
                        int index = (((y - (bounds.GetY())) * (bounds.GetWidth())));
                        int rowOffset=(y * (data.ThirdIndex()));
                        for (int x = bounds.GetX(); x < bounds.GetRight(); x++)
                        {
                            int argb = (System.Runtime.InteropServices.Marshal.ReadInt32((data.Handle()), ((x * 4) + rowOffset)));
                            // The top byte of a 32-bit RGB pixel is unused, so it is forced to
                            // opaque alpha.
                            argb |= (-16777216);
                            pixels[index++] = argb;
                        }
                    }

                    return;

                // Both 32-bit alpha formats are copied as is, so premultiplied pixels stay
                // premultiplied in the output.
                case PixelFormat3.Format32bppPArgb:

                case PixelFormat3.Format32bppArgb:
                    for (int y = bounds.GetY(); y < bounds.GetBottom(); y++)
                    {
                        int index = (((y - (bounds.GetY())) * (bounds.GetWidth())));
                        int rowOffset=(y * (data.ThirdIndex()));
                        for (int x = bounds.GetX(); x < bounds.GetRight(); x++)
                        {
                            int argb = (System.Runtime.InteropServices.Marshal.ReadInt32((data.Handle()), ((x * 4) + rowOffset)));
                            pixels[index++] = argb;
                        }
                    }

                    return;

                // Each pixel is 6 bytes, with blue at +0, green at +2 and red at +4; each 16-bit
                // channel is divided by 257 to fit 0 to 255.
                case PixelFormat3.Format48bppRgb:
                    for (int y = bounds.GetY(); y < bounds.GetBottom(); y++)
                    {
                        int index = (((y - (bounds.GetY())) * (bounds.GetWidth())));
                        int rowOffset=(y * (data.ThirdIndex()));
                        for (int x = bounds.GetX(); x < bounds.GetRight(); x++)
                        {
                            // Channels are read as unsigned shorts, so values above 32767 stay
                            // positive before scaling.
                            int red = ((int)(((ushort)System.Runtime.InteropServices.Marshal.ReadInt16((data.Handle()), (((x * 6) + rowOffset) + 4))) / 257d + 0.5));
                            int green = ((int)(((ushort)System.Runtime.InteropServices.Marshal.ReadInt16((data.Handle()), (((x * 6) + rowOffset) + 2))) / 257d + 0.5));
                            int blue = ((int)(((ushort)System.Runtime.InteropServices.Marshal.ReadInt16((data.Handle()), ((x * 6) + rowOffset))) / 257d + 0.5));
                            int argb = (((((-16777216) | (red << 16))) | (green << 8))) | blue;
                            pixels[index++] = argb;
                        }
                    }

                    return;

                // Each pixel is 8 bytes, with alpha at +6 above the 48-bit layout; premultiplied
                // input is again copied without being unpremultiplied.
                case PixelFormat3.Format64bppPArgb:

                case PixelFormat3.Format64bppArgb:
                    for (int y = bounds.GetY(); y < bounds.GetBottom(); y++)
                    {
                        int index = (((y - (bounds.GetY())) * (bounds.GetWidth())));
                        int rowOffset=(y * (data.ThirdIndex()));
                        for (int x = bounds.GetX(); x < bounds.GetRight(); x++)
                        {
                            int alpha = ((int)(((ushort)System.Runtime.InteropServices.Marshal.ReadInt16((data.Handle()), (((x * 8) + rowOffset) + 6))) / 257d + 0.5));
                            int red = ((int)(((ushort)System.Runtime.InteropServices.Marshal.ReadInt16((data.Handle()), (((x * 8) + rowOffset) + 4))) / 257d + 0.5));
                            int green = ((int)(((ushort)System.Runtime.InteropServices.Marshal.ReadInt16((data.Handle()), (((x * 8) + rowOffset) + 2))) / 257d + 0.5));
                            int blue = ((int)(((ushort)System.Runtime.InteropServices.Marshal.ReadInt16((data.Handle()), ((x * 8) + rowOffset))) / 257d + 0.5));
                            // Alpha up to 255 shifted by 24 can set the sign bit; the int wraps in
                            // the default unchecked context, giving the same bits as ARGB.
                            int argb = ((((alpha << 24)) | (red << 16))) | (green << 8) | blue;
                            pixels[index++] = argb;
                        }
                    }
                    // Ends the switch just as the other cases' return statements do; the unlock in
                    // finally runs either way.
                    break;
            }

        }
        finally
        {
            // Runs after every case and after any exception in the loops, releasing the lock taken
            // before the try.
            image.UnlockBits(data);
        }

    }
}
