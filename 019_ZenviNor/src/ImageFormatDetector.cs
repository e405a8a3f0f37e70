/*
 * Recognises image and metafile formats from leading bytes or from a file extension, reads each
 * format's pixel size and resolution into a RasterBounds, and builds or rewrites bitmap and
 * metafile byte arrays. DetectFormat probes signatures in a fixed order, and ReadImageInfo
 * dispatches on its result to one reader per format. RenderToPng builds on both: it fills in
 * missing resolution, then scales the drawing into a PNG of bounded size. Most probes wrap the
 * array in a fresh MemoryStream and read it with BinaryReader, which is little-endian, so
 * big-endian fields are byte-swapped by hand or read through BinaryStreamReader. The class is
 * static and keeps no state between calls.
 */
using System;
using System.IO;
using System.Text;

internal static class ImageFormatDetector
{
    /// <summary>
    /// Tries the probes in order and returns the first match. All probes share one try block, so a
    /// probe that reads past the end of a short array ends detection as Unknown. For the two bytes
    /// FF D8, IsIcon reads the word 0xD8FF, which is negative as a short, and returns false;
    /// IsWmf's four-byte read then throws, and the result is Unknown before IsJpeg runs.
    /// </summary>
    public static ImageFormat DetectFormat(byte[] data)
    {
        if (data == null || data.Length == 0)
        {
            return ImageFormat.Unknown;
        }

        try
        {
            // An IsIcon match is reported as Wmf, and both metafile probes run before any raster
            // probe.
            if (IsIcon(data))
            {
                return ImageFormat.Wmf;
            }

            if (IsWmf(data))
            {
                return ImageFormat.Wmf;
            }

            if (IsEmf(data))
            {
                return ImageFormat.Emf;
            }

            if (IsJpeg(data))
            {
                return ImageFormat.Jpeg;
            }

            if (IsPng(data))
            {
                return ImageFormat.Png;
            }

            if (IsBmp(data))
            {
                return ImageFormat.Bmp;
            }

            if (IsTiff(data))
            {
                return ImageFormat.Tiff;
            }

            if (IsGif(data))
            {
                return ImageFormat.Gif;
            }

            if (IsSvg(data))
            {
                return ImageFormat.Svg;
            }
        }
        catch (Exception)
        {
            // Malformed bytes are reported as unknown.
        }

        return ImageFormat.Unknown;
    }

    /// <summary>
    /// Maps each known format to a resource string, using the same resource ids that
    /// FormatFromExtension compares against, one id per format. Unknown, or any value not listed,
    /// throws InvalidOperationException.
    /// </summary>
    public static string GetFormatName(ImageFormat format)
    {
        switch (format)
        {
            case ImageFormat.Bmp:
                return ResourceStrings2.GetString(-923312065);
            case ImageFormat.Emf:
                return ResourceStrings2.GetString(-923312117);
            case ImageFormat.Jpeg:
                return ResourceStrings2.GetString(-923342043);
            case ImageFormat.Png:
                return ResourceStrings2.GetString(-923342287);
            case ImageFormat.Wmf:
                return ResourceStrings2.GetString(-923312123);
            case ImageFormat.Tiff:
                return ResourceStrings2.GetString(-923527682);
            case ImageFormat.Gif:
                return ResourceStrings2.GetString(-923527741);
            case ImageFormat.Svg:
                return ResourceStrings2.GetString(-923527735);
            default:
                throw new InvalidOperationException(ResourceStrings2.GetString(-923527713));
        }
    }

    /// <summary>
    /// Works only on the extension's text and never opens the file. When BinaryUtil.IsNonEmpty
    /// rejects what Path.GetExtension returned, the result is Unknown; Path.GetExtension gives an
    /// empty string for a path without an extension.
    /// </summary>
    public static ImageFormat FormatFromExtension(string path)
    {
        string extension = Path.GetExtension(path);
        if (!BinaryUtil.IsNonEmpty(extension))
        {
            return ImageFormat.Unknown;
        }

        // Substring(1) drops the leading dot that Path.GetExtension includes, and the comparisons
        // below use the lower-cased remainder.
        string name = extension.Substring(1).ToLower();

        if (name == ResourceStrings2.GetString(-923312065))
        {
            return ImageFormat.Bmp;
        }

        if (name == ResourceStrings2.GetString(-923312117))
        {
            return ImageFormat.Emf;
        }

        // Jpeg, Tiff and Svg each accept either of two resource strings; the other formats accept
        // one.
        if (name == ResourceStrings2.GetString(-923342329) || name == ResourceStrings2.GetString(-923342043))
        {
            return ImageFormat.Jpeg;
        }

        if (name == ResourceStrings2.GetString(-923342287))
        {
            return ImageFormat.Png;
        }

        if (name == ResourceStrings2.GetString(-923312123))
        {
            return ImageFormat.Wmf;
        }

        if (name == ResourceStrings2.GetString(-923527682) || name == ResourceStrings2.GetString(-923527804))
        {
            return ImageFormat.Tiff;
        }

        if (name == ResourceStrings2.GetString(-923527741))
        {
            return ImageFormat.Gif;
        }

        if (name == ResourceStrings2.GetString(-923527735) || name == ResourceStrings2.GetString(-923527798))
        {
            return ImageFormat.Svg;
        }

        return ImageFormat.Unknown;
    }

    public static RasterBounds ReadImageInfo(byte[] data)
    {
        // Detection and reading are two passes over the same array; pass a known format to the
        // other overload to skip detection.
        return ReadImageInfo(data, DetectFormat(data));
    }

    /// <summary>
    /// Each format has its own reader, and some of them throw on data they cannot parse.
    /// </summary>
    public static RasterBounds ReadImageInfo(byte[] data, ImageFormat format)
    {
        switch (format)
        {
            case ImageFormat.Wmf:
                return ReadMetafileInfo(data);
            case ImageFormat.Emf:
                return ReadEmfInfo(data);
            case ImageFormat.Tiff:
                return ReadTiffInfo(data);
            case ImageFormat.Bmp:
                return ReadBmpInfo(data);
            case ImageFormat.Png:
                return ReadPngInfo(data);
            case ImageFormat.Jpeg:
                return ReadJpegInfo(data);
            case ImageFormat.Gif:
                return ReadGifInfo(data);
            case ImageFormat.Svg:
                return ReadSvgInfo(data);
            default:
                // Unknown formats get a fixed 100 by 100 at 96 dpi instead of an exception, so an
                // undetected format still yields a size.
                return RasterBounds.CreateWithDpi(100, 100, 96d, 96d);
        }
    }

    public static bool IsSvg(byte[] data)
    {
        // No bytes are read here; the whole decision rests on TiffImageHeader.IsTiffSignature.
        return TiffImageHeader.IsTiffSignature(data);
    }

    public static bool IsJpeg(byte[] data)
    {
        using (MemoryStream memoryStream = new MemoryStream(data))
        {
            BinaryReader binaryReader = new BinaryReader(memoryStream);

            // BinaryReader is little-endian, so the leading bytes FF D8 arrive as 0xD8FF. Fewer
            // than two bytes throws EndOfStreamException.
            return binaryReader.ReadUInt16() == 0xD8FF;
        }
    }

    public static bool IsPng(byte[] data)
    {
        using (MemoryStream memoryStream = new MemoryStream(data))
        {
            BinaryReader binaryReader = new BinaryReader(memoryStream);

            // The eight-byte PNG signature 89 50 4E 47 0D 0A 1A 0A is compared as two
            // little-endian dwords. The && operator skips the second read when the first dword
            // differs.
            return binaryReader.ReadUInt32() == 0x474E5089 && binaryReader.ReadUInt32() == 0x0A1A0A0D;
        }
    }

    /// <summary>
    /// Walks the 14-byte file header and the start of the info header, rejecting on the first
    /// inconsistency. For example, "BM", a file size of 1000, a data offset of 54, a header size of
    /// 40, one plane and a bit count of 24 returns true.
    /// </summary>
    public static bool IsBmp(byte[] data)
    {
        using (MemoryStream memoryStream = new MemoryStream(data))
        {
            BinaryReader binaryReader = new BinaryReader(memoryStream);

            // 0x4D42 is the ASCII pair "BM" read little-endian.
            if (binaryReader.ReadUInt16() != 0x4D42)
            {
                return false;
            }

            uint fileSize = binaryReader.ReadUInt32();
            binaryReader.ReadUInt32(); // 4 bytes are reserved

            uint dataOffset = binaryReader.ReadUInt32();

            // A file size of zero is accepted, so the offset check runs only when a size is
            // present.
            if (fileSize != 0 && dataOffset > fileSize)
            {
                return false;
            }

            uint headerSize = binaryReader.ReadUInt32();

            // A 12-byte header stores width and height as 16-bit values; any other size below 16
            // is rejected.
            bool isCoreHeader = headerSize == 12;

            if (!isCoreHeader && headerSize < 16)
            {
                return false;
            }

            if (isCoreHeader)
            {
                // One four-byte read covers both 16-bit dimensions of the short header.
                binaryReader.ReadUInt32();
            }
            else
            {
                binaryReader.ReadInt32();
                binaryReader.ReadInt32();
            }

            // Planes must be exactly 1.
            if (binaryReader.ReadUInt16() != 1)
            {
                return false;
            }

            uint bitCount = binaryReader.ReadUInt16();
            switch (bitCount)
            {
                case 1:
                case 4:
                case 8:
                case 16:
                case 24:
                case 32:
                    return true;
            }

            return false;
        }
    }

    public static bool IsGif(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            BinaryReader reader = new BinaryReader(stream);

            // Four bytes are read but only the low three are compared with "GIF" (47 49 46), so an
            // array of exactly three bytes throws instead of matching.
            return (reader.ReadInt32() & 0xFFFFFF) == 0x464947;
        }
    }

    public static bool IsTiff(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            BinaryReader reader = new BinaryReader(stream);

            // Skips the first ten bytes without checking them.
            reader.ReadUInt16();
            reader.ReadUInt16();
            reader.ReadUInt16();
            reader.ReadUInt16();
            reader.ReadUInt16();

            // Swaps the word at offset 10 to read it as big-endian.
            int version = BitHelpers.SwapUInt16Bytes(reader.ReadUInt16());
            if (version == 0x1101)
            {
                return true;
            }

            // The other accepted pattern is 0x0011 at offset 10 followed by 0x02FF at offset 12.
            return version == 0x0011 && BitHelpers.SwapUInt16Bytes(reader.ReadUInt16()) == 0x02FF;
        }
    }

    public static bool HasDibHeader(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            BinaryReader reader = new BinaryReader(stream);

            // Only the low 16 bits of the first field are compared; 40 is the byte size of a
            // BITMAPINFOHEADER.
            return reader.ReadUInt16() == 40;
        }
    }

    public static bool IsIcon(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            BinaryReader reader = new BinaryReader(stream);

            // The first word must be 1 or 2 and the second must be 9; the word at offset 16 must
            // then be 0.
            int type = reader.ReadInt16();
            if (type != 1 && type != 2)
            {
                return false;
            }

            if (reader.ReadInt16() != 9)
            {
                return false;
            }

            // These skipped reads cover offsets 4 to 15, so the final read checks the word at
            // offset 16. At least 18 bytes are needed, or the read throws.
            reader.ReadInt16();
            reader.ReadInt32();
            reader.ReadInt16();
            reader.ReadInt32();

            return reader.ReadInt16() == 0;
        }
    }

    public static bool IsWmf(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            BinaryReader reader = new BinaryReader(stream);

            // The key D7 CD C6 9A at offset 0, read little-endian, is the placeable-metafile key;
            // the word at offset 4 must also be zero. At least six bytes are needed.
            return reader.ReadUInt32() == 0x9AC6CDD7 && reader.ReadInt16() == 0;
        }
    }

    public static bool IsMetafile(byte[] data)
    {
        // Matches either metafile layout that DetectFormat reports as Wmf.
        return IsIcon(data) || IsWmf(data);
    }

    public static bool IsEmf(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            BinaryReader reader = new BinaryReader(stream);

            // The first dword must be record type 1, the EMF header record.
            if (reader.ReadUInt32() != 1)
            {
                return false;
            }

            // Offset 40 holds the signature dword of the EMF header, the bytes 20 45 4D 46. Data
            // shorter than 44 bytes makes the read throw.
            reader.BaseStream.Position = 40;

            return reader.ReadUInt32() == 0x464D4520;
        }
    }

    public static bool IsEmfOrWmf(ImageFormat format)
    {
        return format == ImageFormat.Wmf || format == ImageFormat.Emf;
    }

    public static bool IsEmfOrWmf(byte[] data)
    {
        // Runs full detection, so an IsIcon match also counts as a metafile here.
        return IsEmfOrWmf(DetectFormat(data));
    }

    /// <summary>
    /// Separates plain EMF from EMF+ by looking at the record that follows the EMF header. Any
    /// mismatch along the way falls back to plain Emf. A non-EMF array returns Unknown before this
    /// method reads anything itself.
    /// </summary>
    public static CadFormat ReadEmfKind(byte[] data)
    {
        if (!IsEmf(data))
        {
            return CadFormat.Unknown;
        }

        using (MemoryStream stream = new MemoryStream(data))
        {
            BinaryReader reader = new BinaryReader(stream);

            reader.ReadUInt32();
            // The dword at offset 4 is the header record's size, so jumping there lands on the
            // first record after the header.
            uint headerSize = reader.ReadUInt32();
            reader.BaseStream.Position = headerSize;

            // The first record after the header must be a comment carrying the EMF+ header.
            if (reader.ReadUInt32() != 70)
            {
                // Record type 70 is the comment record that can carry EMF+ data.
                return CadFormat.Emf;
            }

            // Skips the comment record's size and its data size.
            reader.ReadInt32();
            reader.ReadInt32();

            // 0x2B464D45 is "EMF+" read little-endian.
            if (reader.ReadInt32() != 0x2B464D45)
            {
                return CadFormat.Emf;
            }

            // 0x4001 is the EMF+ header record type; the word after it holds that record's flags.
            if (reader.ReadUInt16() != 0x4001)
            {
                return CadFormat.Emf;
            }

            // Flag bit 0 marks a file that also carries the plain EMF records.
            if ((reader.ReadUInt16() & 1) == 1)
            {
                return CadFormat.EmfPlusDual;
            }

            return CadFormat.EmfPlus;
        }
    }

    /// <summary>
    /// The checks run in this order, and there is no try block here, so a read past the end of a
    /// short array propagates to the caller.
    /// </summary>
    public static CadFormat ClassifyMetafile(byte[] data)
    {
        if (IsIcon(data))
        {
            return CadFormat.Wmf;
        }

        if (IsWmf(data))
        {
            return CadFormat.PlaceableWmf;
        }

        return ReadEmfKind(data);
    }

    public static CadFormat ClassifyMetafile(Stream stream)
    {
        // Rewinds first, so the stream's position on entry does not matter.
        stream.Position = 0;

        // Classification sees only what BinaryUtil.PeekBytes returns for 512 bytes. If an EMF
        // header is larger than that, ReadEmfKind's jump lands past the end and its next read
        // throws.
        return ClassifyMetafile(BinaryUtil.PeekBytes(stream, 512));
    }

    /// <summary>
    /// Prepends a 14-byte file header to length bytes copied from the reader's current position,
    /// which must be the start of an info header. The info header is parsed only to learn the
    /// palette size.
    /// </summary>
    public static byte[] ReadBitmapBytes(BinaryReader reader, int length)
    {
        int position = (int)reader.BaseStream.Position;
        BitmapInfoHeader infoHeader = new BitmapInfoHeader();
        infoHeader.Read(reader);
        // Rewinds, so the copied bytes begin with the info header itself.
        reader.BaseStream.Position = position;

        byte[] result = new byte[14 + length];
        using (MemoryStream stream = new MemoryStream(result))
        {
            BinaryWriter writer = new BinaryWriter(stream);
            new BitmapFileHeader2
            {
                FileSize = (uint)(14 + length),
                PixelDataOffset = (uint)(54 + infoHeader.GetPaletteByteCount())
            }.WriteTo(writer);
            writer.Flush();

            // Bytes that the reader does not supply stay zero in the result.
            reader.Read(result, 14, length);

            return result;
        }
    }

    /// <summary>
    /// Rebuilds a complete BMP from an info header, its palette, and pixel data that starts
    /// headerLength bytes after the info header. The output is a file header, a 40-byte info
    /// header, the palette, then dataLength pixel bytes, so the data offset is 14 plus 40 plus the
    /// palette size.
    /// </summary>
    public static byte[] ReadBitmapBytesWithPalette(BinaryReader reader, int headerLength, int dataLength)
    {
        int position = (int)reader.BaseStream.Position;
        BitmapInfoHeader infoHeader = new BitmapInfoHeader();
        infoHeader.Read(reader);

        int infoSize = 40 + infoHeader.GetPaletteByteCount();
        byte[] palette = reader.ReadBytes(infoHeader.GetPaletteByteCount());
        // Jumps over whatever the source had between the info header and the pixels.
        reader.BaseStream.Position = position + headerLength;

        byte[] result = new byte[14 + infoSize + dataLength];
        using (MemoryStream stream = new MemoryStream(result))
        {
            BinaryWriter writer = new BinaryWriter(stream);
            new BitmapFileHeader2
            {
                FileSize = (uint)(14 + infoSize + dataLength),
                PixelDataOffset = (uint)(14 + infoSize)
            }.WriteTo(writer);
            // The parsed info header is written back out, so fields are rewritten in a 40-byte
            // layout whatever the source held.
            infoHeader.Write(writer);
            writer.Write(palette);
            writer.Flush();

            reader.Read(result, 14 + infoSize, dataLength);

            return result;
        }
    }

    /// <summary>
    /// Builds a one-plane, one-bit BMP from top-down pixel rows of rowLength bytes each. Any other
    /// plane count or bit depth throws InvalidOperationException before anything is written.
    /// </summary>
    public static byte[] BuildIconData(int width, int height, int xPelsPerMeter, int yPelsPerMeter, int planes, int bitCount, int rowLength, byte[] pixels)
    {
        if (planes != 1)
        {
            throw new InvalidOperationException(ResourceStrings2.GetString(-923527777));
        }

        if (bitCount != 1)
        {
            throw new InvalidOperationException(ResourceStrings2.GetString(-923527811));
        }

        // 62 is the 14-byte file header, the 40-byte info header and the 8-byte two-colour
        // palette. The pixel area is sized at twice the input. For rowLength 2, height 3 and six
        // input bytes, each row is padded by 2 bytes, so 12 bytes are written and the size is 74.
        int size = 62 + pixels.Length * 2;
        byte[] result = new byte[size];

        using (MemoryStream stream = new MemoryStream(result))
        {
            BinaryWriter writer = new BinaryWriter(stream);

            BitmapFileHeader2 fileHeader = new BitmapFileHeader2 { FileSize = (uint)size, PixelDataOffset = 62u };
            fileHeader.WriteTo(writer);

            BitmapInfoHeader infoHeader = new BitmapInfoHeader();
            infoHeader.Width = width;
            infoHeader.Height = height;
            infoHeader.Planes = (ushort)planes;
            infoHeader.BitCount = (ushort)bitCount;
            infoHeader.XPelsPerMeter = xPelsPerMeter;
            infoHeader.YPelsPerMeter = yPelsPerMeter;
            infoHeader.Write(writer);

            // Two-entry palette: black and white.
            writer.Write(0);
            writer.Write(0xFFFFFF);
            writer.Flush();

            // padding is the gap between rowLength and BinaryUtil.AlignToMultiple(rowLength, 4).
            int padding = BinaryUtil.AlignToMultiple(rowLength, 4) - rowLength;
            int index = (int)fileHeader.PixelDataOffset;

            // Bitmap rows are stored bottom-up.
            for (int row = height - 1; row >= 0; row--)
            {
                for (int column = 0; column < rowLength; column++)
                {
                    // The input is row-major and top-down, so input row height - 1 lands first in
                    // the file.
                    result[index] = pixels[row * rowLength + column];
                    index++;
                }

                for (int i = 0; i < padding; i++)
                {
                    result[index] = 0;
                    index++;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Skips the 14-byte file header and reads the info header directly after it. Height is made
    /// positive, since a negative height marks a top-down bitmap. Pixels per metre are converted to
    /// dpi.
    /// </summary>
    public static RasterBounds ReadBmpInfo(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            stream.Position = 14;

            BinaryReader reader = new BinaryReader(stream);
            BitmapInfoHeader infoHeader = new BitmapInfoHeader();
            infoHeader.Read(reader);

            return RasterBounds.CreateWithDpi(
                infoHeader.Width,
                Math.Abs(infoHeader.Height),
                PixelsPerMeterToDpi(infoHeader.XPelsPerMeter),
                PixelsPerMeterToDpi(infoHeader.YPelsPerMeter));
        }
    }

    /// <summary>
    /// Offset 6 follows the six-byte signature and version; the two little-endian words there are
    /// the logical screen width and height. The dpi is returned as zero, which RenderToPng later
    /// replaces with 96.
    /// </summary>
    public static RasterBounds ReadGifInfo(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            stream.Position = 6;

            BinaryReader reader = new BinaryReader(stream);
            ushort width = reader.ReadUInt16();
            ushort height = reader.ReadUInt16();

            return RasterBounds.CreateWithDpi(width, height, 0d, 0d);
        }
    }

    /// <summary>
    /// Walks the PNG chunks after the eight-byte signature. It takes the size from the first chunk
    /// type it recognises and the resolution from the second, and stops at the second or third
    /// recognised type or at the end of the data. The dpi stays zero when the resolution is absent
    /// or its unit byte is not 1.
    /// </summary>
    public static RasterBounds ReadPngInfo(byte[] data)
    {
        using (MemoryStream memoryStream = new MemoryStream(data))
        {
            BinaryStreamReader reader = new BinaryStreamReader(memoryStream);
            memoryStream.Position = 8; // Skip PNG signature bytes

            int width = 0;
            int height = 0;
            double dpiX = 0d;
            double dpiY = 0d;
            bool done = false;

            while (!done && memoryStream.Position < memoryStream.Length)
            {
                uint length = reader.ReadBigEndianUInt32();
                string type = new string(reader.ReadAsciiChars(4));

                // The first recognised type holds the big-endian width and height at the start of
                // its data.
                if (type == ResourceStrings2.GetString(-923527901))
                {
                    width = reader.ReadBigEndianInt32();
                    height = reader.ReadBigEndianInt32();
                    // Steps back over the eight bytes just read, so that the shared skip below
                    // lands on the next chunk. For a 13-byte chunk, the skip of 13 + 4 moves past
                    // the data and the CRC.
                    memoryStream.Seek(-8, SeekOrigin.Current);
                }
                else if (type == ResourceStrings2.GetString(-923527896))
                {
                    int xPelsPerUnit = (int)reader.ReadBigEndianUInt32();
                    int yPelsPerUnit = (int)reader.ReadBigEndianUInt32();

                    // Unit 1 means pixels per metre; any other unit leaves the dpi at zero.
                    if (reader.ReadByte() == 1)
                    {
                        dpiX = PixelsPerMeterToDpi(xPelsPerUnit);
                        dpiY = PixelsPerMeterToDpi(yPelsPerUnit);
                    }

                    done = true;
                }
                else if (type == ResourceStrings2.GetString(-923527875))
                {
                    done = true;
                }

                // Every chunk ends with a four-byte CRC after its data. This skip runs after the
                // final chunk too, but by then the loop condition has already ended the walk.
                memoryStream.Seek(length + 4u, SeekOrigin.Current);
            }

            return RasterBounds.CreateWithDpi(width, height, dpiX, dpiY);
        }
    }

    /// <summary>
    /// Skips segments from the start of the file until a start-of-frame marker is found. Along the
    /// way, APP0 and APP1 segments may set the resolution, and the frame header supplies the size.
    /// A file with no start-of-frame marker runs the reads past the end, which throws.
    /// </summary>
    public static RasterBounds ReadJpegInfo(byte[] data)
    {
        RasterBounds result;

        using (MemoryStream stream = new MemoryStream(data))
        {
            BinaryStreamReader reader = new BinaryStreamReader(stream);

            // Discards the FF D8 start-of-image marker.
            reader.ReadBigEndianUInt16();
            ushort marker = reader.ReadBigEndianUInt16();
            Offset2D resolution = Offset2D.Empty;

            // Walk the segments until a start-of-frame marker (DHT and DAC excluded).
            while ((marker & 0xFFF0) != 0xFFC0 || marker == 0xFFC4 || marker == 0xFFCC)
            {
                // For example, marker 0xFFDB masks to 0xFFD0 and is skipped by its length, while
                // marker 0xFFC2 masks to 0xFFC0 and ends the loop.
                if (!ReadResolutionSegment(marker, reader, ref resolution))
                {
                    ushort length = reader.ReadBigEndianUInt16();
                    // The stored length includes its own two bytes, which have just been read.
                    stream.Seek(length - 2, SeekOrigin.Current);
                }

                marker = reader.ReadBigEndianUInt16();
            }

            // Skips the frame header's two-byte length and one-byte sample precision.
            stream.Seek(3, SeekOrigin.Current);
            int height = reader.ReadBigEndianUInt16();
            // The frame header stores the height before the width, so the height is read first.
            result = RasterBounds.CreateWithDpi(reader.ReadBigEndianUInt16(), height, resolution.GetX(), resolution.GetY());
        }

        return result;
    }

    /// <summary>
    /// Returns true only when the segment was consumed here, which tells ReadJpegInfo not to skip
    /// it a second time.
    /// </summary>
    private static bool ReadResolutionSegment(ushort marker, BinaryStreamReader reader, ref Offset2D resolution)
    {
        if (marker == 0xFFE0)
        {
            ReadJfifResolution(reader, ref resolution);
            return true;
        }

        if (marker == 0xFFE1)
        {
            ReadExifResolution(reader, ref resolution);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Reads the density fields of an APP0 segment. Units 1 and 2 set the resolution; units 0 leave
    /// the resolution as it was.
    /// </summary>
    private static void ReadJfifResolution(BinaryStreamReader reader, ref Offset2D resolution)
    {
        ushort length = reader.ReadBigEndianUInt16();
        // Skips the five-byte identifier and the two-byte version to reach the units byte.
        reader.GetBaseStream().Seek(7, SeekOrigin.Current);

        short units = reader.ReadByte();
        ushort xDensity = reader.ReadBigEndianUInt16();
        ushort yDensity = reader.ReadBigEndianUInt16();

        switch (units)
        {
            case 1: // DPI
                resolution = new Offset2D(xDensity, yDensity);
                break;
            case 2: // dots per centimeter
                // Dots per centimetre become dots per inch; for example, 118 gives 299.72.
                resolution = new Offset2D((float)(xDensity * 2.54), (float)(yDensity * 2.54));
                break;
        }

        // The fourteen bytes consumed so far are the length, identifier, version, units and the
        // two densities. The rest of the segment, such as a thumbnail, is skipped.
        reader.GetBaseStream().Seek(length - 14, SeekOrigin.Current);
    }

    /// <summary>
    /// Takes the resolution from a TIFF header inside an APP1 segment, but only when both values
    /// are positive and the identifier matches.
    /// </summary>
    private static void ReadExifResolution(BinaryStreamReader reader, ref Offset2D resolution)
    {
        long position = reader.GetBaseStream().Position;
        ushort length = reader.ReadBigEndianUInt16();
        string identifier = new string(reader.ReadAsciiChars(6));

        if (identifier.StartsWith(ResourceStrings2.GetString(-923527934)))
        {
            TiffImageHeader header = new TiffImageHeader(reader);
            if (header.GetXResolution() > 0d && header.GetYResolution() > 0d)
            {
                resolution = new Offset2D((float)header.GetXResolution(), (float)header.GetYResolution());
            }
        }

        // Because the saved position is at the length field, and the length counts itself, this
        // lands on the next marker however far TiffImageHeader read.
        reader.GetBaseStream().Position = position + length;
    }

    public static RasterBounds ReadSvgInfo(byte[] data)
    {
        // Size and resolution all come from TiffImageHeader's fields.
        TiffImageHeader header = new TiffImageHeader(data);

        return RasterBounds.CreateWithDpi(header.GetImageWidth(), header.GetImageLength(), header.GetXResolution(), header.GetYResolution());
    }

    /// <summary>
    /// For an IsIcon match, the size comes from CadFileReader. Otherwise the data must be
    /// placeable, or InvalidOperationException is thrown.
    /// </summary>
    public static RasterBounds ReadMetafileInfo(byte[] data)
    {
        if (IsIcon(data))
        {
            return ReadStandardMetafileInfo(data);
        }

        if (!IsWmf(data))
        {
            throw new InvalidOperationException(ResourceStrings2.GetString(-923703932));
        }

        using (MemoryStream stream = new MemoryStream(data))
        {
            BinaryReader reader = new BinaryReader(stream);
            BlockHeader3 header = new BlockHeader3();
            header.Read(reader);

            // The bounds are read from the placeable header and truncated to whole numbers. The
            // header's GetCode value is passed as both of the last two arguments.
            FloatRect bounds = header.GetBounds();
            RasterBounds result = RasterBounds.CreateFromCorners(
                (int)bounds.GetLeft(),
                (int)bounds.GetTop(),
                (int)bounds.GetRight(),
                (int)bounds.GetBottom(),
                header.GetCode(),
                header.GetCode());

            // Falls back to CadFileReader when both width and height are not positive.
            if (result.GetWidth() > 0 || result.GetHeight() > 0)
            {
                return result;
            }

            return ReadStandardMetafileInfo(data);
        }
    }

    private static RasterBounds ReadStandardMetafileInfo(byte[] data)
    {
        CadFileReader reader = new CadFileReader(data);
        int width = (int)reader.GetSize().GetX();
        FloatPoint size = reader.GetSize();

        // GetSize is called twice; its X value gives the width and its Y value the height.
        return RasterBounds.CreateWithDpi(width, (int)size.GetY(), reader.GetDpiX(), reader.GetDpiY());
    }

    /// <summary>
    /// BinaryDocument parses the header, and its bounds become the four corners passed with its
    /// dpi.
    /// </summary>
    public static RasterBounds ReadEmfInfo(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            BinaryReader reader = new BinaryReader(stream);
            BinaryDocument document = new BinaryDocument();
            document.Read(reader);

            IntRectangle bounds = document.GetBounds();

            return RasterBounds.CreateFromCorners(bounds.GetX(), bounds.GetY(), bounds.GetRight(), bounds.GetBottom(), document.GetDpiX(), document.GetDpiY());
        }
    }

    /// <summary>
    /// Reads four big-endian words at offsets 2 to 9 as top, left, bottom and right. Width and
    /// height are passed through UnitConverter3.PointsToEmu.
    /// </summary>
    public static RasterBounds ReadTiffInfo(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            BinaryReader reader = new BinaryReader(stream);

            reader.ReadUInt16();
            int top = BitHelpers.SwapUInt16Bytes(reader.ReadUInt16());
            int left = BitHelpers.SwapUInt16Bytes(reader.ReadUInt16());
            int bottom = BitHelpers.SwapUInt16Bytes(reader.ReadUInt16());
            int right = BitHelpers.SwapUInt16Bytes(reader.ReadUInt16());

            int width = UnitConverter3.PointsToEmu(right - left);
            int height = UnitConverter3.PointsToEmu(bottom - top);

            return RasterBounds.CreateFromDpiInts(left, top, right, bottom, width, height);
        }
    }

    /// <summary>
    /// Prepends a 22-byte placeable header to data. The header holds the key, a zero handle, the
    /// four bounds words, the horizontal dpi as units per inch, a zero reserved dword and a
    /// checksum.
    /// </summary>
    public static byte[] WrapWmfPlaceable(byte[] data, RasterBounds bounds)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            BinaryWriter writer = new BinaryWriter(stream, Encoding.Unicode);
            int checksum = 0;

            writer.Write((ushort)0xCDD7);
            checksum ^= 0xCDD7;
            writer.Write((ushort)0x9AC6);
            checksum ^= 0x9AC6;
            writer.Write((short)0);
            writer.Write((short)bounds.GetX());
            checksum ^= bounds.GetX();
            writer.Write((short)bounds.GetY());
            checksum ^= bounds.GetY();
            writer.Write((short)bounds.GetRight());
            checksum ^= bounds.GetRight();
            writer.Write((short)bounds.GetBottom());
            checksum ^= bounds.GetBottom();
            writer.Write((short)bounds.GetDpiX());
            checksum ^= (int)bounds.GetDpiX();
            writer.Write((short)0);
            writer.Write((short)0);
            // The checksum is the XOR of the ten words before it. The zero words add nothing, and
            // keeping only the low 16 bits of the int XOR gives the same result as XOR-ing the
            // written words.
            writer.Write((ushort)checksum);
            writer.Write(data);

            return stream.ToArray();
        }
    }

    public static byte[] StripWmfHeader(byte[] data)
    {
        if (IsWmf(data))
        {
            // Removes the 22 bytes that WrapWmfPlaceable adds. Data that is not placeable is
            // returned unchanged, as the same array.
            byte[] result = new byte[data.Length - 22];
            Array.Copy(data, 22, result, 0, result.Length);
            return result;
        }

        return data;
    }

    /// <summary>
    /// Wraps a BMP file in a metafile made of a header, mode and window records, one StretchDIBits
    /// record holding the whole DIB, a RestoreDC and an end record. Both headers are parsed only
    /// for the width and height.
    /// </summary>
    public static byte[] ConvertDibToWmf(byte[] data)
    {
        MemoryStream stream = new MemoryStream(data);
        BinaryReader reader = new BinaryReader(stream);

        BitmapFileHeader2 fileHeader = new BitmapFileHeader2();
        fileHeader.ReadFrom(reader);
        BitmapInfoHeader infoHeader = new BitmapInfoHeader();
        infoHeader.Read(reader);
        // Goes back to the info header, whatever its size, so the copied DIB starts with it.
        stream.Seek(14, SeekOrigin.Begin);

        // The DIB is everything after the 14-byte file header.
        byte[] dib = new byte[data.Length - 14];
        stream.Read(dib, 0, dib.Length);

        // 26 is the fixed part of the StretchDIBits record: size, function, raster op and eight
        // words. A 1000-byte DIB gives (1027) / 2 = 513 words, and a 1001-byte DIB gives 514, with
        // one pad byte.
        int recordWords = (dib.Length + 26 + 1) / 2;

        MemoryStream output = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(output);

        // Metafile header.
        writer.Write((ushort)1);
        writer.Write((ushort)9);
        writer.Write((ushort)0x0300);
        // Total size in words: 9 for the header, 4, 5, 5, 3 and 4 for the records before
        // StretchDIBits, then 4 for RestoreDC and 3 for the end record.
        writer.Write((uint)(30 + recordWords + 4 + 3));
        writer.Write((ushort)0);
        // The StretchDIBits record is the largest record, so it sets the maximum record size.
        writer.Write((uint)recordWords);
        writer.Write((ushort)0);

        // SetMapMode.
        writer.Write(4u);
        writer.Write((ushort)0x0103);
        writer.Write((ushort)8);

        // SetWindowOrg.
        writer.Write(5u);
        writer.Write((ushort)0x020B);
        writer.Write((ushort)0);
        writer.Write((ushort)0);

        // SetWindowExt.
        writer.Write(5u);
        writer.Write((ushort)0x020C);
        // Metafile record parameters are stored in reverse order, so y comes before x.
        writer.Write((ushort)(infoHeader.Height + 1));
        writer.Write((ushort)(infoHeader.Width + 1));

        // SaveDC.
        writer.Write(3u);
        writer.Write((ushort)0x001E);

        // SetStretchBltMode.
        writer.Write(4u);
        writer.Write((ushort)0x0107);
        writer.Write((ushort)4);

        // StretchDIBits.
        writer.Write((uint)recordWords);
        writer.Write((ushort)0x0B41);
        // 0x00CC0020 is the SRCCOPY raster operation.
        writer.Write(0x00CC0020u);
        // The source and destination both use height, width and origin 0, 0, each written y first.
        writer.Write((ushort)infoHeader.Height);
        writer.Write((ushort)infoHeader.Width);
        writer.Write((ushort)0);
        writer.Write((ushort)0);
        writer.Write((ushort)infoHeader.Height);
        writer.Write((ushort)infoHeader.Width);
        writer.Write((ushort)0);
        writer.Write((ushort)0);
        writer.Write(dib);

        // Pads to a whole word, matching the rounding up in recordWords.
        if (BinaryUtil.IsOdd(dib.Length))
        {
            writer.Write((byte)0);
        }

        // RestoreDC.
        writer.Write(4u);
        writer.Write((ushort)0x0127);
        // A RestoreDC value of -1 restores the most recently saved state.
        writer.Write((ushort)0xFFFF);

        // End of file.
        writer.Write(3u);
        writer.Write((ushort)0);
        writer.Close();

        return output.ToArray();
    }

    /// <summary>
    /// Writes only the header, mode and window records and the end record. No drawing is included.
    /// </summary>
    public static byte[] BuildWmfHeader(int height, int width)
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);

        writer.Write((ushort)1);
        writer.Write((ushort)9);
        writer.Write((ushort)0x0300);
        // 26 words: a 9-word header plus records of 4, 5, 5 and 3 words.
        writer.Write(26u);
        writer.Write((ushort)0);
        // The largest record here is 5 words.
        writer.Write(5u);
        writer.Write((ushort)0);

        writer.Write(4u);
        writer.Write((ushort)0x0103);
        writer.Write((ushort)8);

        writer.Write(5u);
        writer.Write((ushort)0x020B);
        writer.Write((ushort)0);
        writer.Write((ushort)0);

        writer.Write(5u);
        writer.Write((ushort)0x020C);
        writer.Write((ushort)(height + 1));
        writer.Write((ushort)(width + 1));

        writer.Write(3u);
        writer.Write((ushort)0);
        writer.Close();

        return stream.ToArray();
    }

    /// <summary>
    /// When only one axis has a dpi, that value is used for both. When neither has one, 96 is used.
    /// A GIF, which reports 0 and 0, therefore renders at 96 by 96.
    /// </summary>
    public static byte[] RenderToPng(byte[] data)
    {
        RasterBounds bounds = ReadImageInfo(data);
        FloatPoint resolution = new FloatPoint((float)bounds.GetDpiX(), (float)bounds.GetDpiY());

        if (resolution.GetY() == 0f && resolution.GetX() != 0f)
        {
            resolution = new FloatPoint(resolution.GetX(), resolution.GetX());
        }
        else if (resolution.GetY() != 0f && resolution.GetX() == 0f)
        {
            resolution = new FloatPoint(resolution.GetY(), resolution.GetY());
        }
        else if (resolution.GetY() == 0f && resolution.GetX() == 0f)
        {
            resolution = new FloatPoint(96f, 96f);
        }

        return RenderToPng(data, resolution);
    }

    public static byte[] RenderToPng(byte[] data, FloatPoint resolution)
    {
        using (Canvas2 source = Canvas2.OpenStream(new MemoryStream(data)))
        {
            int dpi = 300;
            int width;
            int height;

            // Starts at 300 dpi and halves by integer division until the pixel count fits. For a
            // 4000 by 3000 source at 96 dpi, 300 gives 12500 by 9375, which is too large; 150
            // gives 6250 by 4687, still too large; 75 gives 3125 by 2343, which fits.
            while (true)
            {
                float scaleY = dpi / resolution.GetY();
                float scaleX = dpi / resolution.GetX();
                width = (int)(source.GetSize().GetWidth() * scaleX);
                height = (int)(source.GetSize().GetHeight() * scaleY);

                if (!IsBitmapTooLarge(width, height))
                {
                    break;
                }

                dpi /= 2;
            }

            using (RasterImage3 image = new RasterImage3(width, height))
            {
                // The output records the dpi that was finally chosen, not the source's resolution.
                image.SetResolution(dpi, dpi);

                using (RenderBridge renderer = CreateRenderer(image))
                {
                    // Bicubic quality is set before the source is drawn at the origin.
                    renderer.SetBounds(Clip.HighQualityBicubic);
                    renderer.Blit(source, 0, 0);
                }

                using (MemoryStream output = new MemoryStream())
                {
                    image.Write6(output, ImageFormatId.GetPng());
                    return BinaryUtil.ReadStreamBytes(output);
                }
            }
        }
    }

    public static RenderBridge CreateRenderer(Canvas2 canvas)
    {
        return RenderBridge.FromHandle(canvas);
    }

    public static bool IsBitmapTooLarge(int width, int height)
    {
        // The product is taken in long, so large dimensions cannot overflow int. The limit of
        // 20971520 is 20 times 1024 times 1024 pixels.
        return (long)width * height > 20971520;
    }

    internal static double PixelsPerMeterToDpi(int value)
    {
        // 39.37007874015748 is the number of inches in a metre; 3780 pixels per metre gives about
        // 96.01 dpi.
        return value / 39.37007874015748;
    }

    internal static int DpiToPixelsPerMeter(double value)
    {
        // The cast truncates, so 96 dpi gives 3779 rather than 3780.
        return (int)(value * 39.37007874015748);
    }
}
