/*
 * Reads a bitmap file from disk and converts its pixels into the per-plane integer lists of a
 * DecoderState2 built from the given buffer pool. LoadBmp parses the file header and a 40-byte
 * info header, then handles three layouts: 24-bit uncompressed, 8-bit palettized uncompressed, and
 * 8-bit RLE (compression 1). An 8-bit image whose palette entries all have equal red, green and
 * blue values gets one plane; otherwise it gets three planes filled in red, green, blue order.
 * SetRlePixel writes one decoded RLE pixel and drops any that fall outside the image. Any
 * unsupported or inconsistent input returns null instead of a result.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// The <see cref="BmpLoader"/>
/// </summary>
internal static class BmpLoader
{
    /// <summary>
    /// Load the bitmap
    /// </summary>
    public static DecoderState2 LoadBmp(string bmpFileName, ImageContext context, BufferPool2 bufferPool)
    {
        // Per-unit byte sizes from the context. Each plane stores them, and they scale the width
        // and height when the result's extents are computed.
        int bbB = context.GetWidthBytesB();
        int bbH = context.GetHeightBytesB();
        // Holds up to three planes; the grayscale 8-bit paths fill only the first slot.
        var planes = new RegisterBank[3];
        // Starts true and is cleared only by the 8-bit paths when a palette entry has differing
        // channels, so the 24-bit path ignores it.
        bool grayscale = true;

        // Code page 28591 maps each byte to one character, so BinaryReader.Read() returns the raw
        // byte value, or -1 at end of stream; every header field below depends on that.
        using (var fs = new BinaryReader(File.Open(bmpFileName, FileMode.Open, FileAccess.Read), Encoding.GetEncoding(28591)))
        {
            // BITMAPFILEHEADER
            var bitmapFile = new PlaceableHeader();
            // Multi-byte fields are rebuilt little-endian: the first byte is the low byte, and
            // each later byte is shifted up by 8, 16 or 24 and added.
            bitmapFile.SetHandle((ushort)fs.Read());
            bitmapFile.SetHandle((ushort)((fs.Read() << 8) + bitmapFile.GetHandle()));

            // Anything other than the two-byte bitmap file signature is rejected before further
            // reading.
            if (bitmapFile.GetHandle() != 0x4D42)
            {
                return null;
            }

            // Four bytes assembled into the file-size field; nothing below reads it back.
            bitmapFile.SetLeft((uint)fs.Read());
            bitmapFile.SetLeft((uint)(fs.Read() << 8) + bitmapFile.GetLeft());
            bitmapFile.SetLeft((uint)(fs.Read() << 16) + bitmapFile.GetLeft());
            bitmapFile.SetLeft((uint)(fs.Read() << 24) + bitmapFile.GetLeft());
            bitmapFile.SetInch((ushort)fs.Read());
            bitmapFile.SetInch((ushort)((fs.Read() << 8) + bitmapFile.GetInch()));
            bitmapFile.SetReserved((ushort)fs.Read());
            bitmapFile.SetReserved((ushort)((fs.Read() << 8) + bitmapFile.GetReserved()));
            // The value stored through SetChecksum is used as the absolute offset where pixel data
            // starts, both for the Seek calls and for the space check.
            bitmapFile.SetChecksum((uint)fs.Read());
            bitmapFile.SetChecksum((uint)(fs.Read() << 8) + bitmapFile.GetChecksum());
            bitmapFile.SetChecksum((uint)(fs.Read() << 16) + bitmapFile.GetChecksum());
            bitmapFile.SetChecksum((uint)(fs.Read() << 24) + bitmapFile.GetChecksum());

            // BITMAPINFO
            // BITMAPINFOHEADER
            var bitmapInfoV1Data = new BitmapHeaderFields();
            bitmapInfoV1Data.SetHeaderSize((uint)fs.Read());
            bitmapInfoV1Data.SetHeaderSize((uint)(fs.Read() << 8) + bitmapInfoV1Data.GetHeaderSize());
            bitmapInfoV1Data.SetHeaderSize((uint)(fs.Read() << 16) + bitmapInfoV1Data.GetHeaderSize());
            bitmapInfoV1Data.SetHeaderSize((uint)(fs.Read() << 24) + bitmapInfoV1Data.GetHeaderSize());

            // Only the 40-byte info header is accepted; any other size returns null before the
            // rest is parsed.
            if (bitmapInfoV1Data.GetHeaderSize() != 40U)
            {
                return null;
            }

            // ReadUInt16 also reads little-endian, so two 16-bit halves give the same 32-bit value
            // as four single-byte reads.
            bitmapInfoV1Data.SetImageWidth((uint)fs.ReadUInt16());
            bitmapInfoV1Data.SetImageWidth(((uint)fs.ReadUInt16() << 16) + bitmapInfoV1Data.GetImageWidth());
            uint width = bitmapInfoV1Data.GetImageWidth();
            bitmapInfoV1Data.SetImageHeight((uint)fs.ReadUInt16());
            bitmapInfoV1Data.SetImageHeight(((uint)fs.ReadUInt16() << 16) + bitmapInfoV1Data.GetImageHeight());
            // The sign bit of the height marks top-down row order. For example, 0xFFFFFF80 reads
            // as -128, so topDown is true and the stored height becomes 128.
            bool topDown = (int)bitmapInfoV1Data.GetImageHeight() < 0;
            if (topDown)
            {
                bitmapInfoV1Data.SetImageHeight((uint)-(int)bitmapInfoV1Data.GetImageHeight());
            }

            uint height = bitmapInfoV1Data.GetImageHeight();
            bitmapInfoV1Data.SetPlaneCount((ushort)fs.Read());
            bitmapInfoV1Data.SetPlaneCount((ushort)((fs.Read() << 8) + bitmapInfoV1Data.GetPlaneCount()));
            bitmapInfoV1Data.SetBitCount((ushort)fs.Read());
            bitmapInfoV1Data.SetBitCount((ushort)((fs.Read() << 8) + bitmapInfoV1Data.GetBitCount()));
            bitmapInfoV1Data.SetCompression((uint)fs.Read());
            bitmapInfoV1Data.SetCompression((uint)(fs.Read() << 8) + bitmapInfoV1Data.GetCompression());
            bitmapInfoV1Data.SetCompression((uint)(fs.Read() << 16) + bitmapInfoV1Data.GetCompression());
            bitmapInfoV1Data.SetCompression((uint)(fs.Read() << 24) + bitmapInfoV1Data.GetCompression());
            bitmapInfoV1Data.SetImageByteSize((uint)fs.Read());
            bitmapInfoV1Data.SetImageByteSize((uint)(fs.Read() << 8) + bitmapInfoV1Data.GetImageByteSize());
            bitmapInfoV1Data.SetImageByteSize((uint)(fs.Read() << 16) + bitmapInfoV1Data.GetImageByteSize());
            bitmapInfoV1Data.SetImageByteSize((uint)(fs.Read() << 24) + bitmapInfoV1Data.GetImageByteSize());
            bitmapInfoV1Data.SetXPixelsPerMeter((uint)fs.Read());
            bitmapInfoV1Data.SetXPixelsPerMeter((uint)(fs.Read() << 8) + bitmapInfoV1Data.GetXPixelsPerMeter());
            bitmapInfoV1Data.SetXPixelsPerMeter((uint)(fs.Read() << 16) + bitmapInfoV1Data.GetXPixelsPerMeter());
            bitmapInfoV1Data.SetXPixelsPerMeter((uint)(fs.Read() << 24) + bitmapInfoV1Data.GetXPixelsPerMeter());
            bitmapInfoV1Data.SetYPixelsPerMeter((uint)fs.Read());
            bitmapInfoV1Data.SetYPixelsPerMeter((uint)(fs.Read() << 8) + bitmapInfoV1Data.GetYPixelsPerMeter());
            bitmapInfoV1Data.SetYPixelsPerMeter((uint)(fs.Read() << 16) + bitmapInfoV1Data.GetYPixelsPerMeter());
            bitmapInfoV1Data.SetYPixelsPerMeter((uint)(fs.Read() << 24) + bitmapInfoV1Data.GetYPixelsPerMeter());
            bitmapInfoV1Data.SetColorsUsed((uint)fs.Read());
            bitmapInfoV1Data.SetColorsUsed((uint)(fs.Read() << 8) + bitmapInfoV1Data.GetColorsUsed());
            bitmapInfoV1Data.SetColorsUsed((uint)(fs.Read() << 16) + bitmapInfoV1Data.GetColorsUsed());
            bitmapInfoV1Data.SetColorsUsed((uint)(fs.Read() << 24) + bitmapInfoV1Data.GetColorsUsed());
            bitmapInfoV1Data.SetColorsImportant((uint)fs.Read());
            bitmapInfoV1Data.SetColorsImportant((uint)(fs.Read() << 8) + bitmapInfoV1Data.GetColorsImportant());
            bitmapInfoV1Data.SetColorsImportant((uint)(fs.Read() << 16) + bitmapInfoV1Data.GetColorsImportant());
            bitmapInfoV1Data.SetColorsImportant((uint)(fs.Read() << 24) + bitmapInfoV1Data.GetColorsImportant());

            // Zero sizes are rejected, as are pixel counts above int.MaxValue, because the loops
            // below index lists and arrays with int.
            if (width == 0U || height == 0U || (ulong)width * height > int.MaxValue)
            {
                return null;
            }

            // Bytes left in the file from the pixel-data offset to the end, used to reject sizes
            // the file cannot hold.
            long available = fs.BaseStream.Length - bitmapFile.GetChecksum();

            DecoderState2 result;
            if (bitmapInfoV1Data.GetBitCount() == 24)
            {
                // Each stored row is padded to a multiple of 4 bytes. For example, width 5 gives
                // 15 data bytes, and (15 + 3) & ~3 = 16.
                long rowBytes = (3L * width + 3L) & ~3L;
                if (rowBytes * height > int.MaxValue || rowBytes * height > available)
                {
                    return null;
                }

                // Three 8-bit planes, all the same size as the image.
                int num = 3;
                var mode = ColorMode2.Rgb;
                for (int i = 0; i < num; i++)
                {
                    planes[i] = new RegisterBank();
                    planes[i].SetWord6(8u);
                    planes[i].SetWord7(8u);
                    planes[i].SetWord8(0u);
                    planes[i].SetWord0((uint)bbB);
                    planes[i].SetWord1((uint)bbH);
                    planes[i].SetWord2(width);
                    planes[i].SetWord3(height);
                }

                result = DecoderState2.Create(
                    (uint)num,
                    planes,
                    mode,
                    bufferPool);

                // The context offsets become the start values. Flags and Length are the start plus
                // the scaled extent, e.g. offset 0, width 100 and bbB 1 give 0 + 99·1 + 1 = 100.
                result.SetTag((uint)context.GetOffsetLeft());
                result.SetVersion((uint)context.GetOffsetTop());
                result.SetFlags(result.GetTag() + (width - 1U) * (uint)bbB + 1U);
                result.SetLength(result.GetVersion() + (height - 1U) * (uint)bbH + 1U);

                // BITMAPINFO
                // COLORREF
                fs.BaseStream.Seek(bitmapFile.GetChecksum(), SeekOrigin.Begin);
                // Padding bytes per row, the same amount rowBytes adds. For example, width 5 gives
                // 15 & 3 = 3, so 1 padding byte.
                uint num2 = (uint)((3U * width & 3U) > 0U ? 4 - (3 * (int)width & 3) : 0);
                var colors = new byte[(3 * (int)width + (int)num2) * (int)height];
                // A short read means the file ended early, so null is returned rather than partly
                // filled planes.
                if (fs.Read(colors, 0, (3 * (int)width + (int)num2) * (int)height) != (3U * width + num2) * height)
                {
                    return null;
                }

                // Planes 0, 1 and 2 receive red, green and blue.
                IList<int> list = result.GetEntries()[0].GetValues().GetYValues();
                IList<int> list2 = result.GetEntries()[1].GetValues().GetYValues();
                IList<int> list3 = result.GetEntries()[2].GetValues().GetYValues();
                int num3 = 0;
                // num3 walks the output lists in row order; padding bytes are never copied.
                for (uint num4 = 0U; num4 < height; num4++)
                {
                    // Unless the height is negative, rows are stored bottom-up, so output row 0
                    // comes from the last stored row. For example, with height 4, output row 0
                    // reads stored row 3.
                    uint num5 = (3U * width + num2) * (topDown ? num4 : height - 1U - num4);
                    for (uint num6 = 0U; num6 < width; num6++)
                    {
                        // Each pixel is stored blue, green, red, so red is at offset +2 and blue
                        // at +0.
                        list[num3] = colors[num5 + (3 * num6) + 2];
                        list2[num3] = colors[num5 + (3 * num6) + 1];
                        list3[num3] = colors[num5 + (3 * num6)];
                        num3++;
                    }
                }
            }
            else if (bitmapInfoV1Data.GetBitCount() == 8 && bitmapInfoV1Data.GetCompression() == 0U)
            {
                // If we don't have a valid value of the ClrUsed, we must calculate it manually.
                // It is necessaty to load the color table correctly next
                // (we've met the bmp files with the wrong values of ClrUsed header's field).
                if ((bitmapInfoV1Data.GetColorsUsed() == 0) || (bitmapInfoV1Data.GetColorsUsed() > 256))
                {
                    // The table is then always read with 1 to 256 entries, so the 256-byte arrays
                    // below cannot overflow.
                    bitmapInfoV1Data.SetColorsUsed(256);
                }

                byte[] array3 = new byte[256];
                byte[] array4 = new byte[256];
                byte[] array5 = new byte[256];
                // Set when any palette entry has unequal channels; it decides between one gray
                // plane and three color planes.
                bool hasColor = false;

                // The palette follows the 40-byte header directly, with no seek. Each entry is
                // blue, green, red and one ignored byte. Entries beyond ColorsUsed stay 0.
                for (int i = 0; i < bitmapInfoV1Data.GetColorsUsed(); i++)
                {
                    array5[i] = (byte)fs.Read();
                    array4[i] = (byte)fs.Read();
                    array3[i] = (byte)fs.Read();
                    fs.Read();

                    if (array3[i] != array4[i] || array3[i] != array5[i])
                    {
                        hasColor = true;
                    }
                }

                if (hasColor)
                {
                    grayscale = false;
                }

                // Pixel data starts at the header offset, which is not necessarily right after the
                // palette.
                fs.BaseStream.Seek(bitmapFile.GetChecksum(), SeekOrigin.Begin);
                width = bitmapInfoV1Data.GetImageWidth();
                height = bitmapInfoV1Data.GetImageHeight();
                // Width now holds the padded row stride, e.g. 10 becomes 12. The header width
                // remains the visible width and sets the plane size.
                width = (width + 3U) & ~3U;

                // One byte per pixel, so the padded byte count must fit in an int and in the
                // remaining file.
                if ((long)width * height > int.MaxValue || (long)width * height > available)
                {
                    return null;
                }

                int num7 = grayscale ? 1 : 3;
                var mode = grayscale ? ColorMode2.Grayscale : ColorMode2.Rgb;
                for (int i = 0; i < num7; i++)
                {
                    planes[i] = new RegisterBank();
                    planes[i].SetWord6(8U);
                    planes[i].SetWord7(8U);
                    planes[i].SetWord8(0U);
                    planes[i].SetWord0((uint)bbB);
                    planes[i].SetWord1((uint)bbH);
                    planes[i].SetWord2(bitmapInfoV1Data.GetImageWidth());
                    planes[i].SetWord3(height);
                }

                result = DecoderState2.Create(
                    (uint)num7,
                    planes,
                    mode,
                    bufferPool);
                result.SetTag((uint)context.GetOffsetLeft());
                result.SetVersion((uint)context.GetOffsetTop());
                // Uses the header width, not the padded stride, so the extent matches the visible
                // pixels.
                result.SetFlags(result.GetTag() + (bitmapInfoV1Data.GetImageWidth() - 1U) * (uint)bbB + 1U);
                result.SetLength(result.GetVersion() + (height - 1U) * (uint)bbH + 1U);

                var bytes = new byte[width * height];
                // The whole padded pixel block is read at once; a short read returns null.
                if (fs.Read(bytes, 0, (int)(width * height)) != width * height)
                {
                    return null;
                }

                if (grayscale)
                {
                    // y counts only visible pixels, so the output stays densely packed.
                    int y = 0;
                    IList<int> list4 = result.GetEntries()[0].GetValues().GetYValues();
                    for (int i = 0; i < width * height; i++)
                    {
                        // Columns at or beyond the header width are row padding and are skipped.
                        if ((uint)(i % (int)width) < bitmapInfoV1Data.GetImageWidth())
                        {
                            // For bottom-up files, output row r = i / width reads stored row
                            // height-1-r. For example, width 4, height 3 and i = 1 give 12 - 4 + 1
                            // = 9, which is stored row 2, column 1.
                            byte b = bytes[topDown ? i : (width * height) - ((i / (int)width + 1) * (int)width) + (i % (int)width)];
                            // In the gray case all three channel tables are equal, so the red
                            // table alone gives the gray level.
                            list4[y] = array3[(int)b];
                            y++;
                        }
                    }
                }
                else
                {
                    // Same traversal as the gray case, but each palette index is looked up in
                    // three tables.
                    int num8 = 0;
                    IList<int> list5 = result.GetEntries()[0].GetValues().GetYValues();
                    IList<int> list6 = result.GetEntries()[1].GetValues().GetYValues();
                    IList<int> list7 = result.GetEntries()[2].GetValues().GetYValues();
                    for (int i = 0; i < width * height; i++)
                    {
                        if ((uint)(i % (int)width) < bitmapInfoV1Data.GetImageWidth())
                        {
                            byte b = bytes[topDown ? i : (width * height) - ((i / (int)width + 1) * (int)width) + (i % (int)width)];
                            list5[num8] = array3[(int)b];
                            list6[num8] = array4[(int)b];
                            list7[num8] = array5[(int)b];
                            num8++;
                        }
                    }
                }
            }
            else if (bitmapInfoV1Data.GetBitCount() == 8 && bitmapInfoV1Data.GetCompression() == 1U)
            {
                // Same clamp as the uncompressed 8-bit path, so at most 256 palette entries are
                // read.
                if ((bitmapInfoV1Data.GetColorsUsed() == 0) || (bitmapInfoV1Data.GetColorsUsed() > 256))
                {
                    bitmapInfoV1Data.SetColorsUsed(256);
                }

                byte[] red = new byte[256];
                byte[] green = new byte[256];
                byte[] blue = new byte[256];
                bool hasColor = false;

                // The palette is read straight after the header, in blue, green, red, ignored byte
                // order.
                for (int i = 0; i < bitmapInfoV1Data.GetColorsUsed(); i++)
                {
                    blue[i] = (byte)fs.Read();
                    green[i] = (byte)fs.Read();
                    red[i] = (byte)fs.Read();
                    fs.Read();

                    if (red[i] != green[i] || red[i] != blue[i])
                    {
                        hasColor = true;
                    }
                }

                if (hasColor)
                {
                    grayscale = false;
                }

                // Planes use the unpadded width because RLE rows carry no stride padding.
                int planeCount = grayscale ? 1 : 3;
                var mode = grayscale ? ColorMode2.Grayscale : ColorMode2.Rgb;
                for (int i = 0; i < planeCount; i++)
                {
                    planes[i] = new RegisterBank();
                    planes[i].SetWord6(8U);
                    planes[i].SetWord7(8U);
                    planes[i].SetWord8(0U);
                    planes[i].SetWord0((uint)bbB);
                    planes[i].SetWord1((uint)bbH);
                    planes[i].SetWord2(width);
                    planes[i].SetWord3(height);
                }

                result = DecoderState2.Create(
                    (uint)planeCount,
                    planes,
                    mode,
                    bufferPool);
                result.SetTag((uint)context.GetOffsetLeft());
                result.SetVersion((uint)context.GetOffsetTop());
                result.SetFlags(result.GetTag() + (width - 1U) * (uint)bbB + 1U);
                result.SetLength(result.GetVersion() + (height - 1U) * (uint)bbH + 1U);

                // The RLE stream is read from the pixel-data offset. Pixels that no record covers
                // keep whatever values the pool's lists start with.
                fs.BaseStream.Seek(bitmapFile.GetChecksum(), SeekOrigin.Begin);
                height = bitmapInfoV1Data.GetImageHeight();

                // Walk the RLE8 records line by line
                uint line = 0U;
                uint x = 0U;
                IList<int> rleRed = result.GetEntries()[0].GetValues().GetYValues();
                IList<int> rleGreen = grayscale ? null : result.GetEntries()[1].GetValues().GetYValues();
                IList<int> rleBlue = grayscale ? null : result.GetEntries()[2].GetValues().GetYValues();
                while (line < height)
                {
                    // Read() returns -1 at end of stream, which ends decoding instead of throwing.
                    int code = fs.Read();
                    if (code < 0)
                    {
                        break;
                    }

                    // An encoded run: the count byte is followed by one palette index, which is
                    // repeated count times along the current line.
                    if (code > 0)
                    {
                        byte value = (byte)fs.Read();
                        for (int k = 0; k < code; k++)
                        {
                            SetRlePixel(rleRed, rleGreen, rleBlue, red, green, blue, width, height, line, x, value);
                            x++;
                        }
                    }
                    else
                    {
                        // Escape records: 0 ends the line, 1 ends the bitmap, 2 is a delta, and 3
                        // or more is a literal run of that many indexes.
                        code = fs.Read();
                        if (code == 0)
                        {
                            line++;
                            x = 0U;
                        }
                        else
                        {
                            if (code == 1)
                            {
                                break;
                            }

                            if (code == 2)
                            {
                                // A delta moves right by the first byte and forward by the second
                                // number of lines, without resetting x.
                                x += (uint)fs.Read();
                                code = fs.Read();
                                line += (uint)code;
                            }
                            else if (code > 2)
                            {
                                // Literal indexes are read one per pixel. Positions past the width
                                // or height are consumed but discarded by SetRlePixel.
                                for (int k = 0; k < code; k++)
                                {
                                    SetRlePixel(rleRed, rleGreen, rleBlue, red, green, blue, width, height, line, x, (byte)fs.Read());
                                    x++;
                                }

                                // Literal runs are padded to an even byte count, so an odd run has
                                // one filler byte to skip.
                                if ((code & 1) != 0)
                                {
                                    fs.Read();
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Every other bit depth or compression returns null.
                return null;
            }

            return result;
        }
    }

    private static void SetRlePixel(IList<int> r, IList<int> g, IList<int> b, byte[] red, byte[] green, byte[] blue, uint width, uint height, uint line, uint x, byte index)
    {
        // Out-of-range coordinates from runs or deltas are dropped silently, which keeps pos
        // inside the lists.
        if (x >= width || line >= height)
        {
            return;
        }

        int pos = (int)(((height - 1U - line) * width) + x);
        r[pos] = red[index];
        if (g != null)
        {
            g[pos] = green[index];
            b[pos] = blue[index];
        }
    }
}
