/*
 * Reads three kinds of bitmap file into a TiffImageState of separate byte planes: three bytes per
 * pixel, uncompressed one-byte palette indices, or run-length coded palette indices. Any other
 * layout, a wrong signature or header size, or data shorter than declared returns null. LoadBitmap
 * assembles the header fields byte by byte in little-endian order, then branches on the SecondHalf
 * and FourthWord fields. The palette branches call ReadPalette to choose between one gray plane
 * and three color planes. Stored rows run bottom-up, so each branch, and PutPixel for the
 * run-length path, flips row order. FitsInStream checks buffer sizes before they are allocated.
 */
using System.IO;
using System.Text;

/// <summary>
/// Загрузка изображений Bmp.
/// </summary>
internal static class BmpImageLoader2
{
    /// <summary>
    /// Загружает файл Bmp.
    /// </summary>
    /// <param name="path">Путь к файлу.</param>
    /// <param name="options">Параметры загрузки.</param>
    /// <param name="kind">Вид блока изображения.</param>
    /// <returns>Загруженное изображение или null, если формат не поддерживается.</returns>
    public static TiffImageState LoadBitmap(string path, EncoderParameters2 options, BlockKind kind)
    {
        // The region offsets are written into every plane descriptor and used in the tile-size
        // formulas below.
        int regionX = options.RegionX();
        int regionY = options.RegionY();
        HeaderFields2 infoHeader = new HeaderFields2();
        // FileShare.ReadWrite allows opening while another handle has the file open for writing.
        // The finally block disposes the stream, so every early null return still releases it.
        FileStream str2 = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        HeaderFields fileHeader = new HeaderFields();
        // Three slots cover the RGB case; the gray case fills only slot 0.
        OffsetTable[] planes = new OffsetTable[3];
        // True means one gray plane; the palette branches set it false when ReadPalette finds a
        // non-gray entry.
        bool isUsed = true;
        TiffImageState image = null;
        int numPlaines;
        PixelFormatKind colorType;

        try
        {
            using (BinaryReader binReader = new BinaryReader(str2, Encoding.GetEncoding(28591)))
            {
                // Заголовки
                fileHeader.ChannelCount((ushort)binReader.Read());
                // Each field is built from single Read() calls, low byte first: for bytes 0x34
                // 0x12 the first call stores 0x34 and this step adds 0x12 << 8, giving 0x1234.
                fileHeader.ChannelCount((ushort)((binReader.Read() << 8) + fileHeader.ChannelCount()));
                // The first two bytes must equal 19778, or the file is rejected before any other
                // field is read.
                if (fileHeader.ChannelCount() != 19778)
                {
                    return null;
                }
                // Four bytes go into Height, then two 16-bit values into Width and BitDepth. Of
                // these fields, only Length (the next four bytes) is used later, as the absolute
                // offset where pixel data starts.
                fileHeader.Height((uint)binReader.Read());
                fileHeader.Height((uint)(binReader.Read() << 8) + fileHeader.Height());
                fileHeader.Height((uint)(binReader.Read() << 16) + fileHeader.Height());
                fileHeader.Height((uint)(binReader.Read() << 24) + fileHeader.Height());
                fileHeader.Width((ushort)binReader.Read());
                fileHeader.Width((ushort)((binReader.Read() << 8) + fileHeader.Width()));
                fileHeader.BitDepth((ushort)binReader.Read());
                fileHeader.BitDepth((ushort)((binReader.Read() << 8) + fileHeader.BitDepth()));
                fileHeader.Length((uint)binReader.Read());
                fileHeader.Length((uint)(binReader.Read() << 8) + fileHeader.Length());
                fileHeader.Length((uint)(binReader.Read() << 16) + fileHeader.Length());
                fileHeader.Length((uint)(binReader.Read() << 24) + fileHeader.Length());
                infoHeader.FirstWord((uint)binReader.Read());
                infoHeader.FirstWord((uint)(binReader.Read() << 8) + infoHeader.FirstWord());
                infoHeader.FirstWord((uint)(binReader.Read() << 16) + infoHeader.FirstWord());
                infoHeader.FirstWord((uint)(binReader.Read() << 24) + infoHeader.FirstWord());
                // The next 32-bit field must be 40; any other value returns null, so only this
                // header layout is parsed.
                if (infoHeader.FirstWord() != 40)
                {
                    return null;
                }
                // SecondWord holds the width in pixels and ThirdWord the height; both are used as
                // unsigned values.
                infoHeader.SecondWord(binReader.ReadUInt32());
                uint width = infoHeader.SecondWord();
                infoHeader.ThirdWord((uint)binReader.ReadInt16());
                infoHeader.ThirdWord((uint)binReader.ReadInt16() + infoHeader.ThirdWord());
                uint height = infoHeader.ThirdWord();
                // SecondHalf picks the branch below: 24 means three bytes per pixel and 8 means
                // one palette index per pixel. FourthWord picks uncompressed (0) or run-length
                // coded (1) index data, and EighthWord gives the palette entry count.
                infoHeader.FirstHalf((ushort)binReader.Read());
                infoHeader.FirstHalf((ushort)((binReader.Read() << 8) + infoHeader.FirstHalf()));
                infoHeader.SecondHalf((ushort)binReader.Read());
                infoHeader.SecondHalf((ushort)((binReader.Read() << 8) + infoHeader.SecondHalf()));
                infoHeader.FourthWord((uint)binReader.Read());
                infoHeader.FourthWord((uint)(binReader.Read() << 8) + infoHeader.FourthWord());
                infoHeader.FourthWord((uint)(binReader.Read() << 16) + infoHeader.FourthWord());
                infoHeader.FourthWord((uint)(binReader.Read() << 24) + infoHeader.FourthWord());
                infoHeader.FifthWord((uint)binReader.Read());
                infoHeader.FifthWord((uint)(binReader.Read() << 8) + infoHeader.FifthWord());
                infoHeader.FifthWord((uint)(binReader.Read() << 16) + infoHeader.FifthWord());
                infoHeader.FifthWord((uint)(binReader.Read() << 24) + infoHeader.FifthWord());
                infoHeader.SixthWord((uint)binReader.Read());
                infoHeader.SixthWord((uint)(binReader.Read() << 8) + infoHeader.SixthWord());
                infoHeader.SixthWord((uint)(binReader.Read() << 16) + infoHeader.SixthWord());
                infoHeader.SixthWord((uint)(binReader.Read() << 24) + infoHeader.SixthWord());
                infoHeader.SeventhWord((uint)binReader.Read());
                infoHeader.SeventhWord((uint)(binReader.Read() << 8) + infoHeader.SeventhWord());
                infoHeader.SeventhWord((uint)(binReader.Read() << 16) + infoHeader.SeventhWord());
                infoHeader.SeventhWord((uint)(binReader.Read() << 24) + infoHeader.SeventhWord());
                infoHeader.EighthWord((uint)binReader.Read());
                infoHeader.EighthWord((uint)(binReader.Read() << 8) + infoHeader.EighthWord());
                infoHeader.EighthWord((uint)(binReader.Read() << 16) + infoHeader.EighthWord());
                infoHeader.EighthWord((uint)(binReader.Read() << 24) + infoHeader.EighthWord());
                infoHeader.NinthWord((uint)binReader.Read());
                infoHeader.NinthWord((uint)(binReader.Read() << 8) + infoHeader.NinthWord());
                infoHeader.NinthWord((uint)(binReader.Read() << 16) + infoHeader.NinthWord());
                infoHeader.NinthWord((uint)(binReader.Read() << 24) + infoHeader.NinthWord());
                // Растр
                if (infoHeader.SecondHalf() == 24)
                {
                    // Each stored row is padded to a multiple of 4 bytes; for width 5 a row holds
                    // 15 bytes, 15 % 4 = 3, so border is 1 and rows are 16 bytes apart.
                    uint border = (3 * width) % 4 == 0 ? (uint)0 : (uint)(4 - (3 * width) % 4);
                    // Rejects a file whose declared rows run past the end of the stream or exceed
                    // int range, before the buffer is allocated.
                    if (!FitsInStream(str2, (long)fileHeader.Length(), 3UL * width + border, height))
                    {
                        return null;
                    }
                    numPlaines = 3;
                    colorType = PixelFormatKind.Rgb;
                    for (int i = 0; i < numPlaines; i++)
                    {
                        var pl = new OffsetTable();
                        pl.SetSeventhOffset(8);
                        pl.SetEighthOffset(8);
                        pl.SetNinthOffset(0);
                        pl.SetFirstOffset((uint)regionX);
                        pl.SetSecondOffset((uint)regionY);
                        pl.SetThirdOffset(width);
                        pl.SetFourthOffset(height);
                        planes[i] = pl;
                    }
                    image = TiffImageState.Create((uint)numPlaines, planes, colorType, kind);
                    image.SetWidth((uint)options.Rows());
                    image.SetHeight((uint)options.Columns());
                    // The tile size adds the span covered by the region step: GetWidth 1, width 4
                    // and regionX 2 give 1 + 3 * 2 + 1 = 8.
                    image.SetTileWidth(image.GetWidth() + (width - 1) * (uint)regionX + 1);
                    image.SetTileHeight(image.GetHeight() + (height - 1) * (uint)regionY + 1);
                    // Pixel data is read from the offset in Length, not from the current position,
                    // so any bytes between the headers and the data are skipped.
                    str2.Seek((long)fileHeader.Length(), SeekOrigin.Begin);
                    byte[] buferArray = new byte[(3 * width + border) * height];
                    int count = binReader.Read(buferArray, 0, (int)(3 * width + border) * (int)(height));
                    if (count != (3 * width + border) * height)
                    {
                        return null;
                    }
                    var redPlane = image.GetStrips()[0].GetData().GetValues();
                    var greenPlane = image.GetStrips()[1].GetData().GetValues();
                    var bluePlane = image.GetStrips()[2].GetData().GetValues();
                    int index = 0;
                    uint row;
                    for (row = 0; row < height; row++)
                    {
                        // Output row 0 reads the last stored row. Within a pixel the bytes are in
                        // blue, green, red order, hence offsets 2, 1, 0.
                        var i = (3 * width + border) * (height - 1 - row);
                        for (uint col = 0; col < width; col++)
                        {
                            redPlane[index] = buferArray[i + 3 * col + 2];
                            greenPlane[index] = buferArray[i + 3 * col + 1];
                            bluePlane[index] = buferArray[i + 3 * col + 0];
                            index++;
                        }
                    }
                }
                else if (infoHeader.SecondHalf() == 8 && infoHeader.FourthWord() == 0)
                {
                    // A count of 0 or above 256 is treated as a full 256-entry palette, which also
                    // keeps ReadPalette inside its 256-byte arrays.
                    if (infoHeader.EighthWord() == 0 || infoHeader.EighthWord() > 256)
                        infoHeader.EighthWord(256);
                    byte[] red = new byte[256];
                    byte[] green = new byte[256];
                    byte[] blue = new byte[256];
                    // The palette is read from the current position, right after the header
                    // fields, before the seek to pixel data.
                    if (ReadPalette(binReader, infoHeader.EighthWord(), red, green, blue))
                    {
                        isUsed = false;
                    }
                    str2.Seek((long)fileHeader.Length(), SeekOrigin.Begin);
                    width = infoHeader.SecondWord();
                    height = infoHeader.ThirdWord();
                    // Rows of one-byte indices are padded to a multiple of 4, so width is rounded
                    // up (5 becomes 8); the planes keep the unpadded SecondWord as their width.
                    width = (width + 3) & ~3u;
                    if (!FitsInStream(str2, (long)fileHeader.Length(), width, height))
                    {
                        return null;
                    }
                    numPlaines = isUsed ? 1 : 3;
                    colorType = isUsed ? PixelFormatKind.Grayscale : PixelFormatKind.Rgb;
                    for (int i = 0; i < numPlaines; i++)
                    {
                        var pl = new OffsetTable();
                        pl.SetSeventhOffset(8);
                        pl.SetEighthOffset(8);
                        pl.SetNinthOffset(0);
                        pl.SetFirstOffset((uint)regionX);
                        pl.SetSecondOffset((uint)regionY);
                        pl.SetThirdOffset(infoHeader.SecondWord());
                        pl.SetFourthOffset(height);
                        planes[i] = pl;
                    }
                    image = TiffImageState.Create((uint)numPlaines, planes, colorType, kind);
                    image.SetWidth((uint)options.Rows());
                    image.SetHeight((uint)options.Columns());
                    image.SetTileWidth(image.GetWidth() + (infoHeader.SecondWord() - 1) * (uint)regionX + 1);
                    image.SetTileHeight(image.GetHeight() + (height - 1) * (uint)regionY + 1);
                    byte[] buferArray = new byte[width * height];
                    var readed = binReader.Read(buferArray, 0, (int)(width * height));
                    if (readed != width * height)
                    {
                        return null;
                    }
                    if (isUsed)
                    {
                        int indx = 0;
                        var pixelPlane = image.GetStrips()[0].GetData().GetValues();
                        // i walks the padded buffer in output order; columns at or beyond the real
                        // width are padding and are skipped, so indx advances only for real
                        // pixels.
                        for (int i = 0; i < width * height; i++)
                        {
                            if ((i % width) < infoHeader.SecondWord())
                            {
                                // The source row is flipped: for padded width 8 and height 2, i =
                                // 0 reads index 16 - 8 + 0 = 8, the start of the second stored
                                // row.
                                byte ch = buferArray[width * height - (i / width + 1) * width + (i % width)];
                                // The red table stands for all three channels here, because
                                // ReadPalette found red, green and blue equal in every entry.
                                pixelPlane[indx] = red[ch];
                                indx++;
                            }
                        }
                    }
                    else
                    {
                        int index = 0;
                        var redPlane = image.GetStrips()[0].GetData().GetValues();
                        var greenPlane = image.GetStrips()[1].GetData().GetValues();
                        var bluePlane = image.GetStrips()[2].GetData().GetValues();
                        for (int i = 0; i < width * height; i++)
                        {
                            if ((i % width) < infoHeader.SecondWord())
                            {
                                byte ch = buferArray[width * height - (i / width + 1) * width + (i % width)];
                                redPlane[index] = red[ch];
                                greenPlane[index] = green[ch];
                                bluePlane[index] = blue[ch];
                                index++;
                            }
                        }
                    }
                }
                else if (infoHeader.SecondHalf() == 8 && infoHeader.FourthWord() == 1)
                {
                    if (infoHeader.EighthWord() == 0 || infoHeader.EighthWord() > 256)
                        infoHeader.EighthWord(256);
                    byte[] red = new byte[256];
                    byte[] green = new byte[256];
                    byte[] blue = new byte[256];
                    if (ReadPalette(binReader, infoHeader.EighthWord(), red, green, blue))
                    {
                        isUsed = false;
                    }
                    // This branch allocates no read buffer, so only the total pixel count is
                    // checked against int range.
                    if ((ulong)width * height > int.MaxValue)
                    {
                        return null;
                    }
                    numPlaines = isUsed ? 1 : 3;
                    colorType = isUsed ? PixelFormatKind.Grayscale : PixelFormatKind.Rgb;
                    for (int i = 0; i < numPlaines; i++)
                    {
                        var pl = new OffsetTable();
                        pl.SetSeventhOffset(8);
                        pl.SetEighthOffset(8);
                        pl.SetNinthOffset(0);
                        pl.SetFirstOffset((uint)regionX);
                        pl.SetSecondOffset((uint)regionY);
                        pl.SetThirdOffset(width);
                        pl.SetFourthOffset(height);
                        planes[i] = pl;
                    }
                    image = TiffImageState.Create((uint)numPlaines, planes, colorType, kind);
                    image.SetWidth((uint)options.Rows());
                    image.SetHeight((uint)options.Columns());
                    image.SetTileWidth(image.GetWidth() + (width - 1) * (uint)regionX + 1);
                    image.SetTileHeight(image.GetHeight() + (height - 1) * (uint)regionY + 1);
                    str2.Seek((long)fileHeader.Length(), SeekOrigin.Begin);
                    width = infoHeader.SecondWord();
                    height = infoHeader.ThirdWord();
                    uint indexUnit = 0;
                    uint indexLine = 0;
                    // Decodes pairs of bytes. A positive count repeats the next byte that many
                    // times. A zero byte starts an escape: 0 ends the current row, 1 ends the
                    // image, 2 moves the position by the next two bytes, and any larger value
                    // copies that many literal bytes.
                    while (indexLine < height)
                    {
                        var bt1 = binReader.Read();
                        if (bt1 > 0)
                        {
                            var value = binReader.Read();
                            for (int k = 0; k < bt1; k++)
                            {
                                PutPixel(image, isUsed, red, green, blue, width, height, indexUnit, indexLine, value);
                                indexUnit++;
                            }
                        }
                        else
                        {
                            // At end of stream the first Read() returns -1 and lands here; the
                            // second read also returns -1 and breaks the loop, so truncated data
                            // stops decoding instead of looping.
                            bt1 = binReader.Read();
                            if (bt1 == 0)
                            {
                                indexUnit = 0;
                                indexLine++;
                            }
                            else
                            {
                                if (bt1 == 1 || bt1 < 0) break;
                                else
                                if (bt1 == 2)
                                {
                                    bt1 = binReader.Read();
                                    indexUnit += (uint)bt1;
                                    bt1 = binReader.Read();
                                    indexLine += (uint)bt1;
                                }
                                else
                                {
                                    for (int k = 0; k < bt1; k++)
                                    {
                                        PutPixel(image, isUsed, red, green, blue, width, height, indexUnit, indexLine, binReader.Read());
                                        indexUnit++;
                                    }
                                    // Literal runs are padded to an even byte count, so an odd run
                                    // skips one extra byte.
                                    if ((bt1 & 1) != 0)
                                    {
                                        binReader.Read();
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    return null;
                }
            }
        }
        finally
        {
            str2.Dispose();
        }
        return image;
    }

    /// <summary>
    /// Читает count элементов палитры (синий, зелёный, красный и резервный байт) и сообщает,
    /// есть ли среди них не серый цвет.
    /// </summary>
    private static bool ReadPalette(BinaryReader binReader, uint count, byte[] red, byte[] green, byte[] blue)
    {
        // Each entry takes four reads. count must not exceed 256, which callers ensure by clamping
        // EighthWord; entries past count stay 0.
        bool hasColorEntry = false;
        for (int i = 0; i < count; i++)
        {
            blue[i] = (byte)binReader.Read();
            green[i] = (byte)binReader.Read();
            red[i] = (byte)binReader.Read();
            binReader.Read();
            if (red[i] != green[i] || red[i] != blue[i])
            {
                hasColorEntry = true;
            }
        }
        return hasColorEntry;
    }

    private static void PutPixel(TiffImageState image, bool isUsed, byte[] red, byte[] green, byte[] blue,
        uint width, uint height, uint x, uint y, int value)
    {
        // Positions pushed out of range by delta moves or long runs, and the -1 a read returns at
        // end of stream, are dropped rather than written outside the planes.
        if (x >= width || y >= height || value < 0)
        {
            return;
        }
        // Rows are flipped as in the other branches: with height 10, decoded row 0 is written to
        // plane row 9.
        int pos = (int)((height - 1 - y) * width + x);
        // Plane 0 is the only plane in the gray case and takes the red table's value.
        image.GetStrips()[0].GetData().GetValues()[pos] = red[value];
        if (!isUsed)
        {
            image.GetStrips()[1].GetData().GetValues()[pos] = green[value];
            image.GetStrips()[2].GetData().GetValues()[pos] = blue[value];
        }
    }

    private static bool FitsInStream(Stream stream, long offset, ulong rowSize, ulong rows)
    {
        // Bytes left after the offset; an offset past the end counts as zero.
        long available = stream.Length - offset;
        if (available < 0)
        {
            available = 0;
        }
        // Dividing avoids overflow in rowSize * rows: with 1000 bytes available, 100 rows and
        // rowSize 12, 12 > 10, so the check fails.
        if (rows != 0 && rowSize > (ulong)available / rows)
        {
            return false;
        }
        // The product must also fit in an int because callers pass it to Read as an int count.
        return rowSize * rows <= int.MaxValue;
    }
}
