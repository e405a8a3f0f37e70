/*
 * Detects image and metafile formats from raw bytes, reads their pixel size and resolution, and
 * builds or rewraps bitmap and metafile byte layouts. DetectFormat tries the header checks in a
 * fixed order, and ReadInfoByFormat sends the result to a per-format reader that returns a
 * ResolutionRect; ReadImageInfo chains the two. The BinaryReader-based checks each open their own
 * MemoryStream, read little-endian, and throw when the data is shorter than the header they walk.
 * The only shared state is the extension table that ExtensionToFormat builds on first use.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

internal static class ImageFileHelper
{
    /// <summary>
    /// Keyed by extension without its dot; filled on the first ExtensionToFormat call and reused
    /// afterwards.
    /// </summary>
    private static Dictionary<string, CompressionKind> extensionKinds;

    [PortingNoteAttribute4]
    public static CompressionKind DetectFormat(byte[] data)
    {
        // Null or empty input is Unknown without running any check.
        if (data == null || data.Length == 0)
        {
            return CompressionKind.Unknown;
        }

        // Order matters here. A check that throws on short data jumps to the catch and ends
        // detection with Unknown, so later checks never run. For example, a 3-byte array fails the
        // 4-byte read in IsPlaceableWmf before IsJpeg is tried.
        try
        {
            // Both metafile header shapes report Wmf; DetectMetafileKind is what tells them apart.
            if (IsTypeOneHeader(data))
            {
                return CompressionKind.Wmf;
            }

            if (IsPlaceableWmf(data))
            {
                return CompressionKind.Wmf;
            }

            if (IsEmf(data))
            {
                return CompressionKind.Emf;
            }

            if (IsJpeg(data))
            {
                return CompressionKind.Jpeg;
            }

            if (IsPng(data))
            {
                return CompressionKind.Png;
            }

            if (IsBmp(data))
            {
                return CompressionKind.Bmp;
            }

            if (IsTagBasedImage(data))
            {
                return CompressionKind.Pict;
            }

            if (IsGif(data))
            {
                return CompressionKind.Gif;
            }

            if (IsMetadataFormat(data))
            {
                return CompressionKind.Tiff;
            }
        }
        catch (Exception)
        {
        }

        return CompressionKind.Unknown;
    }

    public static string FormatToExtension(CompressionKind kind)
    {
        // Each kind uses the same string id as its entry in ExtensionToFormat's table. Unknown, or
        // any unlisted value, throws.
        switch (kind)
        {
            case CompressionKind.Bmp:
                return StringTable.DecodeString(2109575085);
            case CompressionKind.Emf:
                return StringTable.DecodeString(2109575131);
            case CompressionKind.Jpeg:
                return StringTable.DecodeString(2109575105);
            case CompressionKind.Png:
                return StringTable.DecodeString(2109575116);
            case CompressionKind.Wmf:
                return StringTable.DecodeString(2109575162);
            case CompressionKind.Pict:
                return StringTable.DecodeString(2109575136);
            case CompressionKind.Gif:
                return StringTable.DecodeString(2109575151);
            case CompressionKind.Tiff:
                return StringTable.DecodeString(2109574933);
            default:
                throw new InvalidOperationException(StringTable.DecodeString(2109574915));
        }
    }

    public static CompressionKind ExtensionToFormat(string fileName)
    {
        string extension = Path.GetExtension(fileName);
        // A name with no extension gives Unknown.
        if (!StringUtil.IsNotEmpty(extension))
        {
            return CompressionKind.Unknown;
        }

        // Path.GetExtension keeps the leading dot, which Substring(1) drops. ToLower uses the
        // current culture.
        string key = extension.Substring(1).ToLower();

        // Built once on the first call. Three kinds have two extensions each, so 11 entries map to
        // 8 kinds, and Add would throw on a repeated string.
        if (extensionKinds == null)
        {
            Dictionary<string, CompressionKind> kinds = new Dictionary<string, CompressionKind>(11);
            kinds.Add(StringTable.DecodeString(2109575085), CompressionKind.Bmp);
            kinds.Add(StringTable.DecodeString(2109575131), CompressionKind.Emf);
            kinds.Add(StringTable.DecodeString(2109574958), CompressionKind.Jpeg);
            kinds.Add(StringTable.DecodeString(2109575105), CompressionKind.Jpeg);
            kinds.Add(StringTable.DecodeString(2109575116), CompressionKind.Png);
            kinds.Add(StringTable.DecodeString(2109575162), CompressionKind.Wmf);
            kinds.Add(StringTable.DecodeString(2109575136), CompressionKind.Pict);
            kinds.Add(StringTable.DecodeString(2109574996), CompressionKind.Pict);
            kinds.Add(StringTable.DecodeString(2109575151), CompressionKind.Gif);
            kinds.Add(StringTable.DecodeString(2109574933), CompressionKind.Tiff);
            kinds.Add(StringTable.DecodeString(2109574978), CompressionKind.Tiff);
            extensionKinds = kinds;
        }

        CompressionKind kind;
        if (extensionKinds.TryGetValue(key, out kind))
        {
            return kind;
        }

        return CompressionKind.Unknown;
    }

    public static ResolutionRect ReadImageInfo(byte[] data)
    {
        // Detects the format and then reads it, so undetectable data gets the default from
        // ReadInfoByFormat.
        return ReadInfoByFormat(data, DetectFormat(data));
    }

    [PortingNoteAttribute4]
    public static ResolutionRect ReadInfoByFormat(byte[] data, CompressionKind kind)
    {
        // Unknown, or any unlisted kind, gets a fixed 100 by 100 size at 96 dpi instead of an
        // error.
        switch (kind)
        {
            case CompressionKind.Wmf:
                return ReadWmfInfo(data);
            case CompressionKind.Emf:
                return ReadRectangleInfo(data);
            case CompressionKind.Pict:
                return ReadBoundsInfo(data);
            case CompressionKind.Bmp:
                return ReadDibInfo(data);
            case CompressionKind.Png:
                return ReadChunkInfo(data);
            case CompressionKind.Jpeg:
                return ReadJpegInfo(data);
            case CompressionKind.Gif:
                return ReadSmallHeaderInfo(data);
            case CompressionKind.Tiff:
                return ReadMetadataInfo(data);
            default:
                return ResolutionRect.FromSizeAndResolution(100, 100, 96d, 96d);
        }
    }

    public static bool IsMetadataFormat(byte[] data)
    {
        return MetadataReader.CanRead(data);
    }

    public static bool IsJpeg(byte[] data)
    {
        // Null data makes MemoryStream throw, and fewer than 2 bytes makes ReadUInt16 throw.
        // Because the read is little-endian, the constant holds the first two bytes in reverse
        // order.
        using (MemoryStream stream = new MemoryStream(data))
        {
            BinaryReader reader = new BinaryReader(stream);
            return reader.ReadUInt16() == 0xD8FF;
        }
    }

    public static bool IsPng(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            BinaryReader reader = new BinaryReader(stream);
            // Two little-endian UInt32 values cover the first 8 bytes; the second is read only if
            // the first matches.
            if (reader.ReadUInt32() != 0x474E5089)
            {
                return false;
            }

            return reader.ReadUInt32() == 0x0A1A0A0D;
        }
    }

    public static bool IsBmp(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            BinaryReader reader = new BinaryReader(stream);
            // Walks the file header in order: signature, file size, a skipped 4-byte field, then
            // the data offset, which must not exceed a nonzero file size.
            if (reader.ReadUInt16() != 0x4D42)
            {
                return false;
            }

            uint fileSize = reader.ReadUInt32();
            reader.ReadUInt32();
            uint dataOffset = reader.ReadUInt32();
            if (fileSize != 0 && dataOffset > fileSize)
            {
                return false;
            }

            uint headerSize = reader.ReadUInt32();
            // A header size of 12 skips one UInt32 and any other size skips two Int32, so the
            // plane count is read next in both layouts. Any size under 16 other than 12 is
            // rejected.
            bool isCoreHeader = headerSize == 12;
            if (!isCoreHeader && headerSize < 16)
            {
                return false;
            }

            if (isCoreHeader)
            {
                reader.ReadUInt32();
            }
            else
            {
                reader.ReadInt32();
                reader.ReadInt32();
            }

            // The plane count must be 1 and the bit count one of 1, 4, 8, 16, 24 or 32; for
            // example, 2 bits per pixel returns false.
            if (reader.ReadUInt16() != 1)
            {
                return false;
            }

            switch (reader.ReadUInt16())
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
            // Reads four bytes but keeps the low 24 bits, which are the first three bytes. So 4
            // bytes are needed even though only 3 are compared.
            int signature = reader.ReadInt32() & 0xFFFFFF;
            return signature == 0x464947;
        }
    }

    public static bool IsTagBasedImage(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            BinaryReader reader = new BinaryReader(stream);
            // Skips 10 bytes, then reads a big-endian word at offset 10. The check passes if that
            // word equals the first value, or if it equals the second and the next big-endian word
            // matches. ReadBoundsInfo reads these same 10 bytes as one skipped word and four
            // bounds.
            reader.ReadUInt16();
            reader.ReadUInt16();
            reader.ReadUInt16();
            reader.ReadUInt16();
            reader.ReadUInt16();
            int opcode = BitOperations.SwapUShort(reader.ReadUInt16());
            if (opcode == 0x1101)
            {
                return true;
            }

            if (opcode == 0x0011)
            {
                int version = BitOperations.SwapUShort(reader.ReadUInt16());
                if (version == 0x02FF)
                {
                    return true;
                }
            }

            return false;
        }
    }

    public static bool IsDibHeader(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            BinaryReader reader = new BinaryReader(stream);
            // Only the first little-endian word is compared with 40, the info header size that
            // ReadBitmapWithPalette assumes.
            return reader.ReadUInt16() == 40;
        }
    }

    public static bool IsTypeOneHeader(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            BinaryReader reader = new BinaryReader(stream);
            // The file type must be 1 or 2 and the header size in words must be 9.
            int fileType = reader.ReadInt16();
            if (fileType != 1 && fileType != 2)
            {
                return false;
            }

            if (reader.ReadInt16() != 9)
            {
                return false;
            }

            // Skips the fields at offsets 4 to 15 and requires the Int16 at offset 16 to be zero,
            // so 18 bytes are needed. WrapBitmapAsIcon and BuildPlaceholderIcon write headers that
            // pass this check.
            reader.ReadInt16();
            reader.ReadInt32();
            reader.ReadInt16();
            reader.ReadInt32();
            return reader.ReadInt16() == 0;
        }
    }

    public static bool IsPlaceableWmf(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            BinaryReader reader = new BinaryReader(stream);
            // Matches the first 6 bytes that WrapWithPlaceableHeader writes: the words 0xCDD7 and
            // 0x9AC6 read together as one little-endian UInt32, then a zero Int16.
            if (reader.ReadUInt32() != 0x9AC6CDD7)
            {
                return false;
            }

            return reader.ReadInt16() == 0;
        }
    }

    public static bool IsAnyBinaryHeader(byte[] data)
    {
        return IsTypeOneHeader(data) || IsPlaceableWmf(data);
    }

    public static bool IsEmf(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            BinaryReader reader = new BinaryReader(stream);
            // Needs at least 44 bytes: a first UInt32 of 1, and a signature UInt32 at byte 40
            // reached by setting the position directly.
            if (reader.ReadUInt32() != 1)
            {
                return false;
            }

            reader.BaseStream.Position = 40;
            return reader.ReadUInt32() == 0x464D4520;
        }
    }

    public static bool IsMetafile(CompressionKind kind)
    {
        return kind == CompressionKind.Wmf || kind == CompressionKind.Emf;
    }

    public static bool IsMetafileData(byte[] data)
    {
        return IsMetafile(DetectFormat(data));
    }

    public static MetafileKind DetectEmfKind(byte[] data)
    {
        if (!IsEmf(data))
        {
            return MetafileKind.Invalid;
        }

        using (MemoryStream stream = new MemoryStream(data))
        {
            BinaryReader reader = new BinaryReader(stream);
            reader.ReadUInt32();
            // The UInt32 at offset 4 is used as the header's byte length, so the next read is the
            // first record after the header.
            uint headerSize = reader.ReadUInt32();
            reader.BaseStream.Position = headerSize;
            // Any mismatch gives plain Emf: the record type, the identifier after two skipped
            // Int32 fields, or the word after it. Only a full match looks at the flags, where bit
            // 0 set means EmfPlusDual. Nothing here catches reads past the end, so those throw.
            if (reader.ReadUInt32() != 70)
            {
                return MetafileKind.Emf;
            }

            reader.ReadInt32();
            reader.ReadInt32();
            if (reader.ReadInt32() != 0x2B464D45)
            {
                return MetafileKind.Emf;
            }

            if (reader.ReadUInt16() != 0x4001)
            {
                return MetafileKind.Emf;
            }

            int flags = reader.ReadUInt16();
            if ((flags & 1) == 1)
            {
                return MetafileKind.EmfPlusDual;
            }

            return MetafileKind.EmfPlusOnly;
        }
    }

    public static MetafileKind DetectMetafileKind(byte[] data)
    {
        // Same order as DetectFormat: type-one header first, then placeable, then the EMF checks,
        // which return Invalid when nothing matches.
        if (IsTypeOneHeader(data))
        {
            return MetafileKind.Wmf;
        }

        if (IsPlaceableWmf(data))
        {
            return MetafileKind.WmfPlaceable;
        }

        return DetectEmfKind(data);
    }

    public static MetafileKind DetectKindFromStream(Stream stream)
    {
        // Rewinds the stream, so it must be seekable. Only the bytes StringUtil.ReadBytes returns
        // for a count of 512 are examined, and an EMF header longer than that sends DetectEmfKind
        // past their end.
        stream.Position = 0;
        return DetectMetafileKind(StringUtil.ReadBytes(stream, 512));
    }

    public static byte[] ReadBitmapWithHeader(BinaryReader reader, int length)
    {
        // The info header is read only to size the file header; then the position is restored so
        // the copy below includes it.
        int start = (int)reader.BaseStream.Position;
        BitmapInfoHeader infoHeader = new BitmapInfoHeader();
        infoHeader.Read(reader);
        reader.BaseStream.Position = start;

        // The result is a 14-byte file header followed by length bytes from the reader. dataOffset
        // is 14 + 40 plus GetStride(), so it is 62 when GetStride() returns 8.
        byte[] result = new byte[14 + length];
        using (MemoryStream stream = new MemoryStream(result))
        {
            BinaryWriter writer = new BinaryWriter(stream);
            BitmapFileHeader2 fileHeader = new BitmapFileHeader2();
            fileHeader.fileSize = (uint)(14 + length);
            fileHeader.dataOffset = (uint)(54 + infoHeader.GetStride());
            fileHeader.WriteHeader(writer);
            writer.Flush();
            // Only as many bytes as Read returns are copied; any remaining bytes stay zero.
            reader.Read(result, 14, length);
            return result;
        }
    }

    public static byte[] ReadBitmapWithPalette(BinaryReader reader, int offset, int length)
    {
        int start = (int)reader.BaseStream.Position;
        BitmapInfoHeader infoHeader = new BitmapInfoHeader();
        infoHeader.Read(reader);
        // The header part is the 40-byte info header plus GetStride() bytes read as the palette;
        // pixel data is then read from start + offset. For example, GetStride() 8 and length 100
        // give a 162-byte result with dataOffset 62.
        int headerSize = 40 + infoHeader.GetStride();
        byte[] palette = reader.ReadBytes(infoHeader.GetStride());
        reader.BaseStream.Position = start + offset;

        byte[] result = new byte[14 + headerSize + length];
        using (MemoryStream stream = new MemoryStream(result))
        {
            BinaryWriter writer = new BinaryWriter(stream);
            BitmapFileHeader2 fileHeader = new BitmapFileHeader2();
            fileHeader.fileSize = (uint)(14 + headerSize + length);
            fileHeader.dataOffset = (uint)(14 + headerSize);
            fileHeader.WriteHeader(writer);
            infoHeader.Write(writer);
            writer.Write(palette);
            writer.Flush();
            reader.Read(result, 14 + headerSize, length);
            return result;
        }
    }

    public static byte[] BuildBitmapFromPixels(int width, int height, int xPixelsPerMeter, int yPixelsPerMeter, int planes, int bitCount, int rowLength, byte[] pixels)
    {
        // Only single-plane, 1-bit images are accepted; anything else throws before any output is
        // built.
        if (planes != 1)
        {
            throw new InvalidOperationException(StringTable.DecodeString(2109574985));
        }

        if (bitCount != 1)
        {
            throw new InvalidOperationException(StringTable.DecodeString(2109575023));
        }

        // Rows are padded to a multiple of 4 bytes, so rowLength 5 becomes 8 with 3 padding bytes.
        int paddedRowLength = StringUtil.AlignUp(rowLength, 4);
        int padding = paddedRowLength - rowLength;
        // 62 bytes come before the pixels: the 14-byte file header, the 40-byte info header and
        // two 4-byte palette entries. The buffer is the larger of twice the input length and the
        // padded pixel area, and bytes not written stay zero.
        int totalSize = 62 + Math.Max(pixels.Length * 2, paddedRowLength * height);
        byte[] result = new byte[totalSize];
        using (MemoryStream stream = new MemoryStream(result))
        {
            BinaryWriter writer = new BinaryWriter(stream);
            BitmapFileHeader2 fileHeader = new BitmapFileHeader2();
            fileHeader.fileSize = (uint)totalSize;
            fileHeader.dataOffset = 62;
            fileHeader.WriteHeader(writer);

            BitmapInfoHeader infoHeader = new BitmapInfoHeader();
            infoHeader.width = width;
            infoHeader.height = height;
            infoHeader.planes = (ushort)planes;
            infoHeader.bitCount = (ushort)bitCount;
            infoHeader.xPixelsPerMeter = xPixelsPerMeter;
            infoHeader.yPixelsPerMeter = yPixelsPerMeter;
            infoHeader.Write(writer);

            writer.Write(0);
            writer.Write(0xFFFFFF);
            writer.Flush();

            int position = (int)fileHeader.dataOffset;
            // Rows are written last to first, the bottom-up order that a positive height implies,
            // and pixels must hold at least rowLength × height bytes. For example, height 2 and
            // rowLength 5 write source bytes 5 to 9 and 3 zeros, then bytes 0 to 4 and 3 zeros.
            for (int row = height - 1; row >= 0; row--)
            {
                for (int column = 0; column < rowLength; column++)
                {
                    result[position] = pixels[row * rowLength + column];
                    position++;
                }

                for (int i = 0; i < padding; i++)
                {
                    result[position] = 0;
                    position++;
                }
            }
        }

        return result;
    }

    public static ResolutionRect ReadDibInfo(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            // Skips the 14-byte file header. A negative height is made positive, and pixels per
            // meter are converted to dpi.
            stream.Position = 14;
            BinaryReader reader = new BinaryReader(stream);
            BitmapInfoHeader infoHeader = new BitmapInfoHeader();
            infoHeader.Read(reader);
            return ResolutionRect.FromSizeAndResolution(
                infoHeader.width,
                Math.Abs(infoHeader.height),
                DotsPerMeterToDpi(infoHeader.xPixelsPerMeter),
                DotsPerMeterToDpi(infoHeader.yPixelsPerMeter));
        }
    }

    public static ResolutionRect ReadSmallHeaderInfo(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            // Width and height are little-endian words at offsets 6 and 8. No resolution is read,
            // so both dpi values are 0.
            stream.Position = 6;
            BinaryReader reader = new BinaryReader(stream);
            ushort width = reader.ReadUInt16();
            ushort height = reader.ReadUInt16();
            return ResolutionRect.FromSizeAndResolution(width, height, 0d, 0d);
        }
    }

    public static ResolutionRect ReadChunkInfo(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            FontReader reader = new FontReader(stream);
            // Skips the 8-byte signature, then walks chunks laid out as length, 4-character type,
            // data and a 4-byte trailer. The walk stops when one of two types is found or the data
            // runs out. Width and height stay 0 if their chunk never appears.
            stream.Position = 8;
            int width = 0;
            int height = 0;
            double horizontalResolution = 0d;
            double verticalResolution = 0d;
            bool done = false;
            while (!done && stream.Position < stream.Length)
            {
                uint chunkLength = reader.ReadUInt32();
                string chunkType = new string(reader.ReadChars(4));
                if (chunkType == StringTable.DecodeString(2109574837))
                {
                    width = reader.ReadInt32();
                    height = reader.ReadInt32();
                    // Steps back over the 8 bytes just read, so the skip below is measured from
                    // the start of the chunk's data.
                    stream.Seek(-8, SeekOrigin.Current);
                }
                else if (chunkType == StringTable.DecodeString(2109574816))
                {
                    int xPixelsPerUnit = (int)reader.ReadUInt32();
                    int yPixelsPerUnit = (int)reader.ReadUInt32();
                    short unit = reader.ReadInt8();
                    // Only unit 1 converts per-meter values to dpi, so 3780 gives about 96.01;
                    // other units leave both at 0. No rewind is needed in this branch because done
                    // ends the loop.
                    if (unit == 1)
                    {
                        horizontalResolution = DotsPerMeterToDpi(xPixelsPerUnit);
                        verticalResolution = DotsPerMeterToDpi(yPixelsPerUnit);
                    }

                    done = true;
                }
                else if (chunkType == StringTable.DecodeString(2109574831))
                {
                    done = true;
                }

                // Jumps over the data and the 4-byte field after it.
                stream.Seek(chunkLength + 4, SeekOrigin.Current);
            }

            return ResolutionRect.FromSizeAndResolution(width, height, horizontalResolution, verticalResolution);
        }
    }

    public static ResolutionRect ReadJpegInfo(byte[] data)
    {
        ResolutionRect result;
        using (MemoryStream stream = new MemoryStream(data))
        {
            FontReader reader = new FontReader(stream);
            // Skips the first 2-byte marker, then walks segments until it reaches a marker from
            // 0xFFC0 to 0xFFCF other than 0xFFC4 and 0xFFCC. Segments other than the two
            // resolution kinds are skipped by their length, which counts its own 2 bytes.
            reader.ReadUInt16();
            ushort marker = reader.ReadUInt16();
            PointF resolution = PointF.Empty;
            while ((marker & 0xFFF0) != 0xFFC0 || marker == 0xFFC4 || marker == 0xFFCC)
            {
                if (!TryReadResolutionSegment(marker, reader, ref resolution))
                {
                    ushort segmentLength = reader.ReadUInt16();
                    stream.Seek(segmentLength - 2, SeekOrigin.Current);
                }

                marker = reader.ReadUInt16();
            }

            // From that marker, skips three bytes so the next two words are height and then width.
            // Resolution stays 0 if no resolution segment came earlier, and a later segment
            // overwrites an earlier one.
            stream.Seek(3, SeekOrigin.Current);
            int height = reader.ReadUInt16();
            int width = reader.ReadUInt16();
            result = ResolutionRect.FromSizeAndResolution(width, height, resolution.X, resolution.Y);
        }

        return result;
    }

    private static bool TryReadResolutionSegment(ushort marker, FontReader reader, ref PointF resolution)
    {
        // Returns true only when the segment was fully consumed here, so the caller must not skip
        // it again.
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

    private static void ReadJfifResolution(FontReader reader, ref PointF resolution)
    {
        // Consumes 2 length bytes, 7 skipped bytes, 1 unit byte and two 2-byte densities, 14 bytes
        // in all, so the final seek lands at the segment's end; a length of 16 leaves 2 more
        // bytes.
        ushort segmentLength = reader.ReadUInt16();
        reader.GetStream().Seek(7, SeekOrigin.Current);
        short units = reader.ReadInt8();
        ushort xDensity = reader.ReadUInt16();
        ushort yDensity = reader.ReadUInt16();
        // Unit 1 is taken as dots per inch, and unit 2 is scaled by 2.54, so 118 becomes 299.72.
        // Any other unit leaves the resolution unchanged.
        switch (units)
        {
            case 1:
                resolution = new PointF(xDensity, yDensity);
                break;
            case 2:
                resolution = new PointF((float)(xDensity * 2.54), (float)(yDensity * 2.54));
                break;
        }

        reader.GetStream().Seek(segmentLength - 14, SeekOrigin.Current);
    }

    private static void ReadExifResolution(FontReader reader, ref PointF resolution)
    {
        // The position is taken before the length word, because the length includes those 2 bytes.
        // The final jump to start + length does not depend on how far MetadataReader read.
        long start = reader.GetStream().Position;
        ushort segmentLength = reader.ReadUInt16();
        string identifier = new string(reader.ReadChars(6));
        if (identifier.StartsWith(StringTable.DecodeString(2109574874)))
        {
            MetadataReader metadata = new MetadataReader(reader);
            // Both resolutions must be positive, or the earlier value is kept.
            if (metadata.GetHorizontalResolution() > 0d && metadata.GetVerticalResolution() > 0d)
            {
                resolution = new PointF((float)metadata.GetHorizontalResolution(), (float)metadata.GetVerticalResolution());
            }
        }

        reader.GetStream().Position = start + segmentLength;
    }

    public static ResolutionRect ReadMetadataInfo(byte[] data)
    {
        MetadataReader metadata = new MetadataReader(data);
        return ResolutionRect.FromSizeAndResolution(
            metadata.GetWidth(),
            metadata.GetHeight(),
            metadata.GetHorizontalResolution(),
            metadata.GetVerticalResolution());
    }

    public static ResolutionRect ReadWmfInfo(byte[] data)
    {
        // Type-one headers go straight to VectorDocument. A placeable header is read for its
        // bounds, with GetDepth used as both dpi, and falls back to the vector reader when neither
        // width nor height is positive. Anything else throws.
        if (IsTypeOneHeader(data))
        {
            return ReadVectorInfo(data);
        }

        if (!IsPlaceableWmf(data))
        {
            throw new InvalidOperationException(StringTable.DecodeString(2109574849));
        }

        using (MemoryStream stream = new MemoryStream(data))
        {
            BinaryReader reader = new BinaryReader(stream);
            TextBoundsHeader header = new TextBoundsHeader();
            header.Read(reader);
            RectangleF bounds = header.GetBounds();
            ResolutionRect rect = ResolutionRect.FromBoundsAndResolution(
                (int)bounds.Left,
                (int)bounds.Top,
                (int)bounds.Right,
                (int)bounds.Bottom,
                header.GetDepth(),
                header.GetDepth());
            if (rect.GetWidth() > 0 || rect.GetHeight() > 0)
            {
                return rect;
            }

            return ReadVectorInfo(data);
        }
    }

    private static ResolutionRect ReadVectorInfo(byte[] data)
    {
        VectorDocument document = new VectorDocument(data);
        SizeF size = document.GetSize();
        return ResolutionRect.FromSizeAndResolution(
            (int)size.Width,
            (int)size.Height,
            document.GetHorizontalResolution(),
            document.GetVerticalResolution());
    }

    public static ResolutionRect ReadRectangleInfo(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            BinaryReader reader = new BinaryReader(stream);
            // The bounds and both dpi values come from a PrintResolutionHeader read from the start
            // of the data.
            PrintResolutionHeader header = new PrintResolutionHeader();
            header.Read(reader);
            Rectangle bounds = header.GetBounds();
            return ResolutionRect.FromBoundsAndResolution(
                bounds.Left,
                bounds.Top,
                bounds.Right,
                bounds.Bottom,
                header.GetHorizontalDpi(),
                header.GetVerticalDpi());
        }
    }

    public static ResolutionRect ReadBoundsInfo(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            BinaryReader reader = new BinaryReader(stream);
            // Skips the first word, then reads top, left, bottom and right as big-endian words
            // from offsets 2 to 9.
            reader.ReadUInt16();
            int top = BitOperations.SwapUShort(reader.ReadUInt16());
            int left = BitOperations.SwapUShort(reader.ReadUInt16());
            int bottom = BitOperations.SwapUShort(reader.ReadUInt16());
            int right = BitOperations.SwapUShort(reader.ReadUInt16());
            int horizontal = UnitConverter2.ToPixels(right - left);
            int vertical = UnitConverter2.ToPixels(bottom - top);
            return ResolutionRect.FromBoundsAndPixelCounts(left, top, right, bottom, horizontal, vertical);
        }
    }

    public static byte[] WrapWithPlaceableHeader(byte[] data, ResolutionRect bounds)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            // Writes the 22-byte header that StripPlaceableHeader removes and IsPlaceableWmf
            // recognizes, then copies the data unchanged.
            BinaryWriter writer = new BinaryWriter(stream, Encoding.Unicode);
            int checksum = 0;
            writer.Write((ushort)0xCDD7);
            // The ints XORed here have the same low 16 bits as the shorts written (for a dpi in
            // short range), so the stored word is the XOR of the ten words before it.
            checksum ^= 0xCDD7;
            writer.Write((ushort)0x9AC6);
            checksum ^= 0x9AC6;
            writer.Write((short)0);
            writer.Write((short)bounds.GetLeft());
            checksum ^= bounds.GetLeft();
            writer.Write((short)bounds.GetTop());
            checksum ^= bounds.GetTop();
            writer.Write((short)bounds.GetRight());
            checksum ^= bounds.GetRight();
            writer.Write((short)bounds.GetBottom());
            checksum ^= bounds.GetBottom();
            writer.Write((short)bounds.GetHorizontalDpi());
            checksum ^= (int)bounds.GetHorizontalDpi();
            writer.Write((short)0);
            writer.Write((short)0);
            writer.Write((ushort)checksum);
            writer.Write(data);
            return stream.ToArray();
        }
    }

    public static byte[] StripPlaceableHeader(byte[] data)
    {
        // Drops exactly the 22 bytes that WrapWithPlaceableHeader adds; any other data is returned
        // as the same array.
        if (IsPlaceableWmf(data))
        {
            byte[] result = new byte[data.Length - 22];
            Array.Copy(data, 22, result, 0, result.Length);
            return result;
        }

        return data;
    }

    public static byte[] WrapBitmapAsIcon(byte[] data)
    {
        MemoryStream input = new MemoryStream(data);
        BinaryReader reader = new BinaryReader(input);
        BitmapFileHeader2 fileHeader = new BitmapFileHeader2();
        fileHeader.ReadHeader(reader);
        BitmapInfoHeader infoHeader = new BitmapInfoHeader();
        infoHeader.Read(reader);
        // Both headers are read for width and height. The position then backs up 40 bytes, so the
        // copied block runs from the info header to the end of the data.
        input.Seek(-40, SeekOrigin.Current);

        byte[] dib = new byte[data.Length - 14];
        input.Read(dib, 0, dib.Length);
        // Size in 16-bit words of the record that carries the block: 26 fixed bytes plus the
        // block, rounded up. A 41-byte block gives 34 words, which is 68 bytes including one pad
        // byte.
        int recordWords = (dib.Length + 26 + 1) / 2;

        MemoryStream output = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(output);
        writer.Write((ushort)1);
        writer.Write((ushort)9);
        writer.Write((ushort)0x300);
        // Total size in words: the 9-word header and the fixed records of 4, 5, 5, 3 and 4 words
        // make 30, plus the block record and the closing 4- and 3-word records. The 41-byte
        // example gives 71.
        writer.Write((uint)(30 + recordWords + 4 + 3));
        writer.Write((ushort)0);
        writer.Write((uint)recordWords);
        writer.Write((ushort)0);

        // Each record starts with its size in words and a function word. Here 4u covers the 4-byte
        // size, the 2-byte function and one 2-byte argument.
        writer.Write(4u);
        writer.Write((ushort)0x103);
        writer.Write((ushort)8);

        writer.Write(5u);
        writer.Write((ushort)0x20B);
        writer.Write((ushort)0);
        writer.Write((ushort)0);

        writer.Write(5u);
        writer.Write((ushort)0x20C);
        writer.Write((ushort)(infoHeader.height + 1));
        writer.Write((ushort)(infoHeader.width + 1));

        writer.Write(3u);
        writer.Write((ushort)0x1E);

        writer.Write(4u);
        writer.Write((ushort)0x107);
        writer.Write((ushort)4);

        writer.Write((uint)recordWords);
        writer.Write((ushort)0xB41);
        writer.Write(0xCC0020u);
        writer.Write((ushort)infoHeader.height);
        writer.Write((ushort)infoHeader.width);
        writer.Write((ushort)0);
        writer.Write((ushort)0);
        writer.Write((ushort)infoHeader.height);
        writer.Write((ushort)infoHeader.width);
        writer.Write((ushort)0);
        writer.Write((ushort)0);
        writer.Write(dib);
        // An odd-length block gets one zero byte so the record ends on a word boundary, matching
        // the rounding in recordWords.
        if (StringUtil.IsOdd(dib.Length))
        {
            writer.Write((byte)0);
        }

        writer.Write(4u);
        writer.Write((ushort)0x127);
        writer.Write((ushort)0xFFFF);

        writer.Write(3u);
        writer.Write((ushort)0);
        writer.Close();

        return output.ToArray();
    }

    public static byte[] BuildPlaceholderIcon(int height, int width)
    {
        MemoryStream output = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(output);
        // Same header and first three records as WrapBitmapAsIcon, followed directly by the 3-word
        // closing record, so the total is 9 + 4 + 5 + 5 + 3 = 26 words.
        writer.Write((ushort)1);
        writer.Write((ushort)9);
        writer.Write((ushort)0x300);
        writer.Write(26u);
        writer.Write((ushort)0);
        writer.Write(5u);
        writer.Write((ushort)0);

        writer.Write(4u);
        writer.Write((ushort)0x103);
        writer.Write((ushort)8);

        writer.Write(5u);
        writer.Write((ushort)0x20B);
        writer.Write((ushort)0);
        writer.Write((ushort)0);

        writer.Write(5u);
        writer.Write((ushort)0x20C);
        writer.Write((ushort)(height + 1));
        writer.Write((ushort)(width + 1));

        writer.Write(3u);
        writer.Write((ushort)0);
        writer.Close();

        return output.ToArray();
    }

    public static byte[] NormalizeImageSize(byte[] data)
    {
        ResolutionRect info = ReadImageInfo(data);
        SizeF resolution = new SizeF((float)info.GetHorizontalDpi(), (float)info.GetVerticalDpi());
        // If one axis has no dpi, it copies the other, and if both are missing the value is 96.
        // For example, (0, 150) becomes (150, 150).
        if (resolution.Height == 0f && resolution.Width != 0f)
        {
            resolution = new SizeF(resolution.Width, resolution.Width);
        }
        else if (resolution.Height != 0f && resolution.Width == 0f)
        {
            resolution = new SizeF(resolution.Height, resolution.Height);
        }
        else if (resolution.Height == 0f && resolution.Width == 0f)
        {
            resolution = new SizeF(96f, 96f);
        }

        return ScaleImageToPng(data, resolution);
    }

    public static byte[] ScaleImageToPng(byte[] data, SizeF resolution)
    {
        using (Image image = Image.FromStream(new MemoryStream(data)))
        {
            // Starts at 300 dpi and halves with integer division until the scaled size passes
            // ExceedsPixelLimit. A 4000 × 3000 image at 72 dpi fails at 300 and 150, then settles
            // at 75 with a size of 4166 × 3125.
            int dpi = 300;
            int width;
            int height;
            while (true)
            {
                float scaleY = dpi / resolution.Height;
                float scaleX = dpi / resolution.Width;
                width = (int)(image.Size.Width * scaleX);
                height = (int)(image.Size.Height * scaleY);
                if (!ExceedsPixelLimit(width, height))
                {
                    break;
                }

                dpi /= 2;
            }

            using (Bitmap bitmap = new Bitmap(width, height))
            {
                // The new bitmap gets the chosen dpi. The source is drawn at the origin with
                // bicubic interpolation, and the result is encoded as PNG.
                bitmap.SetResolution(dpi, dpi);
                using (Graphics graphics = CreateGraphics(bitmap))
                {
                    graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    graphics.DrawImage(image, 0, 0);
                }

                using (MemoryStream output = new MemoryStream())
                {
                    bitmap.Save(output, ImageFormat.Png);
                    return StringUtil.ToByteArray(output);
                }
            }
        }
    }

    public static Graphics CreateGraphics(Image image)
    {
        return Graphics.FromImage(image);
    }

    public static bool ExceedsPixelLimit(int width, int height)
    {
        // The limit is 20 × 1024 × 1024 = 20,971,520 pixels.
        return width * height > 20971520;
    }

    internal static double DotsPerMeterToDpi(int dotsPerMeter)
    {
        // 39.37007874015748 is the number of inches in a meter, so 3780 dots per meter is about
        // 96.01 dpi.
        return dotsPerMeter / 39.37007874015748;
    }

    internal static int DpiToDotsPerMeter(double dpi)
    {
        // Truncates, so 96 dpi gives 3779, not 3780.
        return (int)(dpi * 39.37007874015748);
    }
}
