/*
 * Reads a bitmap file and copies its pixels into a ContainerHeader with either one gray channel or
 * three color sample channels. LoadBmp reads the file header and the info header field by field
 * with the little-endian helpers. It then picks one of three paths from the bit count and the
 * Register3 value: 24-bit rows, raw 8-bit palette indices, or run-length 8-bit data. The 8-bit
 * paths first call ReadPalette, whose result decides between one gray channel and three color
 * channels. Every path builds its target through CreateContainer before filling samples, and an
 * unexpected header value or a short read makes LoadBmp return null.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Loads 24-bit and 8-bit bitmap files into channel containers.
/// </summary>
internal static class BmpFileLoader
{
    public static ContainerHeader LoadBmp(string path, DecoderState11 state, MemoryTracker tracker)
    {
        // Both values come from the decoder state and are only passed on to CreateContainer, where
        // they go into each channel's header fields and into the container's offset and length.
        int step = state.GetCompressionScheme();
        int threshold = state.GetThresholdMode();
        BmpFileHeader fileHeader = new BmpFileHeader();
        ControlRegisters info = new ControlRegisters();
        // Stays true unless ReadPalette finds a palette entry whose red, green and blue differ;
        // the 24-bit path never reads it.
        bool isGray = true;

        // Disposing the reader closes the file on every return, including the early null returns.
        using (BinaryReader reader = new BinaryReader(File.Open(path, FileMode.Open, FileAccess.Read), Encoding.GetEncoding(28591)))
        {
            // Header fields must be read in this exact order, because each ReadUInt16 or
            // ReadUInt32 call consumes the next bytes of the stream.
            fileHeader.SetSignature(ReadUInt16(reader));
            // A file that does not start with this two-byte signature is not treated as a bitmap
            // and yields null.
            if (fileHeader.GetSignature() != 19778)
            {
                return null;
            }

            fileHeader.SetFileSize(ReadUInt32(reader));
            fileHeader.SetReserved1(ReadUInt16(reader));
            fileHeader.SetReserved2(ReadUInt16(reader));
            fileHeader.SetDataOffset(ReadUInt32(reader));

            info.SetRegister0(ReadUInt32(reader));
            // Only one info header size is accepted; any other layout returns null rather than
            // being read with the wrong field positions.
            if (info.GetRegister0() != 40u)
            {
                return null;
            }

            info.SetRegister1(ReadUInt32(reader));
            uint width = info.GetRegister1();
            info.SetRegister2(ReadUInt32(reader));
            // A height that is negative when read as a signed value marks rows stored top to
            // bottom; it is negated so that height is the positive row count, e.g. 0xFFFFFF9C is
            // -100 and becomes 100.
            bool topDown = (int)info.GetRegister2() < 0;
            if (topDown)
            {
                info.SetRegister2((uint)-(int)info.GetRegister2());
            }

            uint height = info.GetRegister2();
            info.SetShortRegister0(ReadUInt16(reader));
            info.SetShortRegister1(ReadUInt16(reader));
            // Register3 later chooses between raw (0) and run-length (1) 8-bit data, and Register7
            // is the palette entry count that ReadPalette clamps.
            info.SetRegister3(ReadUInt32(reader));
            info.SetRegister4(ReadUInt32(reader));
            info.SetRegister5(ReadUInt32(reader));
            info.SetRegister6(ReadUInt32(reader));
            info.SetRegister7(ReadUInt32(reader));
            info.SetRegister8(ReadUInt32(reader));

            ContainerHeader container;
            byte[] pixels;

            if (info.GetShortRegister1() == 24)
            {
                // Each stored row is padded to a multiple of four bytes: width 5 gives 15 bytes,
                // 15 & 3 is 3, so padding is 1 and rowSize is 16; width 4 gives 12 bytes and no
                // padding.
                uint padding = (3u * width & 3u) > 0u ? (uint)(4 - (3 * (int)width & 3)) : 0u;
                long rowSize = 3L * width + padding;
                long available = reader.BaseStream.Length - (long)fileHeader.GetDataOffset();
                // Comparing height with available / rowSize checks that all rows fit after the
                // data offset without multiplying first; with rowSize 16 and 100 bytes available,
                // at most 6 rows pass.
                if (rowSize != 0L && (long)height > available / rowSize)
                {
                    return null;
                }

                long totalSize = rowSize * height;
                // The pixel array below is sized with an int, so any total above int.MaxValue is
                // rejected.
                if (totalSize > int.MaxValue)
                {
                    return null;
                }

                container = CreateContainer(3, ArrowKind.Rgb, width, height, step, threshold, state, tracker);
                // The stream is positioned by the header's data offset, not by how many header
                // bytes were consumed, so any gap between the headers and the pixels is skipped.
                reader.BaseStream.Seek((long)fileHeader.GetDataOffset(), SeekOrigin.Begin);

                int size = (int)totalSize;
                pixels = new byte[size];
                // A short read means the file holds fewer pixel bytes than the header promises,
                // and the whole load fails.
                if (reader.Read(pixels, 0, size) != (long)((3u * width + padding) * height))
                {
                    return null;
                }

                IList<int> red = container.GetEntries()[0].GetChannel().GetSamples();
                IList<int> green = container.GetEntries()[1].GetChannel().GetSamples();
                IList<int> blue = container.GetEntries()[2].GetChannel().GetSamples();
                int sample = 0;
                for (uint row = 0u; row < height; row++)
                {
                    // Output samples always run top to bottom; for bottom-up files, output row 0
                    // is read from stored row height - 1.
                    uint rowStart = (3u * width + padding) * (topDown ? row : height - 1u - row);
                    for (uint column = 0u; column < width; column++)
                    {
                        // Each stored pixel is three bytes in blue, green, red order, so offset 2
                        // is red and offset 0 is blue.
                        red[sample] = pixels[(int)rowStart + 3 * (int)column + 2];
                        green[sample] = pixels[(int)rowStart + 3 * (int)column + 1];
                        blue[sample] = pixels[(int)rowStart + 3 * (int)column];
                        // sample covers width * height positions, and padding bytes are never
                        // copied.
                        sample++;
                    }
                }

                return container;
            }

            if (info.GetShortRegister1() == 8 && info.GetRegister3() == 0u)
            {
                byte[] paletteRed = new byte[256];
                byte[] paletteGreen = new byte[256];
                byte[] paletteBlue = new byte[256];
                // The palette is read straight after the info header, before the seek to the pixel
                // data, and any entry with unequal components switches the container to three
                // channels.
                if (ReadPalette(reader, info, paletteRed, paletteGreen, paletteBlue))
                {
                    isGray = false;
                }

                reader.BaseStream.Seek((long)fileHeader.GetDataOffset(), SeekOrigin.Begin);
                width = info.GetRegister1();
                height = info.GetRegister2();
                // Stored 8-bit rows are padded to a multiple of four bytes, so width now holds the
                // stored row length: 5 becomes 8, and 8 stays 8.
                width = (width + 3u) & ~3u;

                long available = reader.BaseStream.Length - (long)fileHeader.GetDataOffset();
                // This is the same overflow-free size check as in the 24-bit path, with the padded
                // width as the row size.
                if (width != 0u && (long)height > available / width)
                {
                    return null;
                }

                long total = (long)width * height;
                if (total > int.MaxValue)
                {
                    return null;
                }

                // The container gets the unpadded width from Register1, while the padded width is
                // still used to index the raw buffer.
                container = CreateContainer(isGray ? 1 : 3, isGray ? ArrowKind.Gray : ArrowKind.Rgb, info.GetRegister1(), height, step, threshold, state, tracker);

                pixels = new byte[(int)total];
                if (reader.Read(pixels, 0, (int)total) != total)
                {
                    return null;
                }

                if (isGray)
                {
                    IList<int> gray = container.GetEntries()[0].GetChannel().GetSamples();
                    int graySample = 0;
                    for (int i = 0; i < total; i++)
                    {
                        // Columns at or beyond the real image width are padding and produce no
                        // sample, so the sample count ends at the unpadded width times height.
                        if (i % width < info.GetRegister1())
                        {
                            // For bottom-up files the index mirrors the row: with padded width 8
                            // and total 16, i = 0 maps to 16 - 8 + 0 = 8, the first byte of the
                            // last stored row.
                            byte index = pixels[topDown ? i : total - (i / width + 1L) * width + i % width];
                            // In the gray case each palette entry has equal red, green and blue,
                            // so the red table alone gives the gray level.
                            gray[graySample] = paletteRed[index];
                            graySample++;
                        }
                    }

                    return container;
                }

                IList<int> channel0 = container.GetEntries()[0].GetChannel().GetSamples();
                IList<int> channel1 = container.GetEntries()[1].GetChannel().GetSamples();
                IList<int> channel2 = container.GetEntries()[2].GetChannel().GetSamples();
                int colorSample = 0;
                for (int i = 0; i < total; i++)
                {
                    if (i % width < info.GetRegister1())
                    {
                        byte index = pixels[topDown ? i : total - (i / width + 1L) * width + i % width];
                        channel0[colorSample] = paletteRed[index];
                        channel1[colorSample] = paletteGreen[index];
                        channel2[colorSample] = paletteBlue[index];
                        colorSample++;
                    }
                }

                return container;
            }

            if (info.GetShortRegister1() == 8 && info.GetRegister3() == 1u)
            {
                byte[] paletteRed = new byte[256];
                byte[] paletteGreen = new byte[256];
                byte[] paletteBlue = new byte[256];
                if (ReadPalette(reader, info, paletteRed, paletteGreen, paletteBlue))
                {
                    isGray = false;
                }

                // There is no buffer to size here, so this only rejects dimensions whose product
                // width * height would exceed int.MaxValue, since SetRlePixel computes sample
                // positions as int.
                if (width != 0u && height > (uint)int.MaxValue / width)
                {
                    return null;
                }

                container = CreateContainer(isGray ? 1 : 3, isGray ? ArrowKind.Gray : ArrowKind.Rgb, width, height, step, threshold, state, tracker);
                reader.BaseStream.Seek((long)fileHeader.GetDataOffset(), SeekOrigin.Begin);

                uint line = 0u;
                uint x = 0u;
                IList<int> rleRed = container.GetEntries()[0].GetChannel().GetSamples();
                IList<int> rleGreen = isGray ? null : container.GetEntries()[1].GetChannel().GetSamples();
                IList<int> rleBlue = isGray ? null : container.GetEntries()[2].GetChannel().GetSamples();
                while (line < height)
                {
                    // Each step reads a count byte; end of stream (a negative value) stops
                    // decoding and returns the container as filled so far.
                    int code = reader.Read();
                    if (code < 0)
                    {
                        break;
                    }

                    // A nonzero count is an encoded run: the next byte is one palette index
                    // repeated count times, e.g. 3 then 7 writes index 7 into three consecutive
                    // pixels.
                    if (code > 0)
                    {
                        byte value = (byte)reader.Read();
                        for (int k = 0; k < code; k++)
                        {
                            SetRlePixel(rleRed, rleGreen, rleBlue, paletteRed, paletteGreen, paletteBlue, width, height, line, x, value);
                            x++;
                        }
                    }
                    else
                    {
                        code = reader.Read();
                        // After a zero count byte, the second byte is an escape: 0 ends the line,
                        // 1 ends the bitmap, 2 moves the position, and larger values start a
                        // literal run of that many indices.
                        if (code == 0)
                        {
                            line++;
                            x = 0u;
                        }
                        else if (code == 1)
                        {
                            break;
                        }
                        else if (code == 2)
                        {
                            // The move reads two bytes, a column step and then a line step, and
                            // adds each to the current position.
                            x += (uint)reader.Read();
                            code = reader.Read();
                            line += (uint)code;
                        }
                        else if (code > 2)
                        {
                            for (int k = 0; k < code; k++)
                            {
                                SetRlePixel(rleRed, rleGreen, rleBlue, paletteRed, paletteGreen, paletteBlue, width, height, line, x, (byte)reader.Read());
                                x++;
                            }

                            // Literal runs are padded to an even byte count, so an odd run such as
                            // 3 indices is followed by one filler byte that is read and discarded.
                            if ((code & 1) != 0)
                            {
                                reader.Read();
                            }
                        }
                    }
                }

                // This loop writes no sample for a pixel that no run covers.
                return container;
            }

            // Any other bit count, or an 8-bit file with another Register3 value, is not handled
            // and yields null.
            return null;
        }
    }

    /// <summary>
    /// Builds a little-endian 16-bit value from two successive Read() calls, low byte first.
    /// </summary>
    private static ushort ReadUInt16(BinaryReader reader)
    {
        ushort low = (ushort)reader.Read();
        return (ushort)((reader.Read() << 8) + low);
    }

    /// <summary>
    /// Works like ReadUInt16 over four bytes, lowest byte first: bytes 01 02 03 04 give 0x04030201.
    /// </summary>
    private static uint ReadUInt32(BinaryReader reader)
    {
        uint value = (uint)reader.Read();
        value += (uint)(reader.Read() << 8);
        value += (uint)(reader.Read() << 16);
        value += (uint)(reader.Read() << 24);
        return value;
    }

    /// <summary>
    /// Reads Register7 palette entries of four bytes each (blue, green, red, then one ignored byte)
    /// into the three tables and reports whether any entry is not a gray shade.
    /// </summary>
    private static bool ReadPalette(BinaryReader reader, ControlRegisters info, byte[] red, byte[] green, byte[] blue)
    {
        // A count of zero or above 256 is replaced by 256, and the register itself is changed too,
        // so the loop never writes past the 256-entry tables.
        if (info.GetRegister7() == 0u || info.GetRegister7() > 256u)
        {
            info.SetRegister7(256u);
        }

        bool hasColorEntry = false;
        for (int i = 0; i < info.GetRegister7(); i++)
        {
            blue[i] = (byte)reader.Read();
            green[i] = (byte)reader.Read();
            red[i] = (byte)reader.Read();
            reader.Read();
            if (red[i] != green[i] || red[i] != blue[i])
            {
                hasColorEntry = true;
            }
        }

        return hasColorEntry;
    }

    private static void SetRlePixel(IList<int> r, IList<int> g, IList<int> b, byte[] red, byte[] green, byte[] blue, uint width, uint height, uint line, uint x, byte index)
    {
        if (x >= width || line >= height)
        {
            return;
        }

        int pos = (int)(((height - 1u - line) * width) + x);
        r[pos] = red[index];
        // Gray containers pass null green and blue lists, so only the first channel is written.
        if (g != null)
        {
            g[pos] = green[index];
            b[pos] = blue[index];
        }
    }

    /// <summary>
    /// Builds a container with channelCount channels of width by height; the fields array always
    /// has three slots, and slots past channelCount stay null.
    /// </summary>
    private static ContainerHeader CreateContainer(int channelCount, ArrowKind kind, uint width, uint height, int step, int threshold, DecoderState11 state, MemoryTracker tracker)
    {
        HeaderFields[] fields = new HeaderFields[3];
        for (int i = 0; i < channelCount; i++)
        {
            fields[i] = new HeaderFields();
            fields[i].SetSeventhValue(8u);
            fields[i].SetEighthValue(8u);
            fields[i].SetNinthValue(0u);
            fields[i].SetFirstValue((uint)step);
            fields[i].SetSecondValue((uint)threshold);
            fields[i].SetThirdValue(width);
            fields[i].SetFourthValue(height);
        }

        ContainerHeader container = ContainerHeader.Create((uint)channelCount, fields, kind, tracker);
        container.SetIdentifier((uint)state.GetOrientation());
        container.SetFlags((uint)state.GetPlanarConfig());
        // Offset and length follow from the state values and the step: with identifier 0, width
        // 100 and step 1 the offset is 0 + 99 * 1 + 1 = 100.
        container.SetOffset(container.GetIdentifier() + (width - 1u) * (uint)step + 1u);
        container.SetLength(container.GetFlags() + (height - 1u) * (uint)step + 1u);
        return container;
    }
}
