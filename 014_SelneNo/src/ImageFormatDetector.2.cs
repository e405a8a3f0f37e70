/*
 * Recognises raster and metafile image formats from their leading bytes, reads each format's pixel
 * size and resolution into ImageMetrics, and builds or rewraps small BMP and WMF byte layouts.
 * DetectFormat runs a fixed sequence of signature probes, and ReadImageInfo dispatches on the
 * resulting ContentKind to one per-format header reader. Most probes and readers come in two
 * forms: one wraps a byte array in a fresh MemoryStream, and the other works on the caller's
 * Stream. The Stream forms share that stream's position, so each sets the position it needs and
 * leaves it wherever its reads stop. A further group writes BMP file headers around DIB data, adds
 * or strips a 22-byte placeable header, and emits metafiles with a fixed record list. The last
 * group redraws an image through System.Drawing into a PNG at a resolution chosen to keep the
 * pixel count under a cap.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

/// <summary>
/// Every member is static and the class has no fields, so calls share nothing but the arrays and
/// streams passed to them.
/// </summary>
internal static class ImageFormatDetector
{
    [Dispatch]
    public static ContentKind DetectFormat(byte[] bytes)
    {
        // A null or empty buffer returns Unknown before any probe runs, because every probe would
        // fail on its first read.
        if (bytes == null || bytes.Length == 0)
        {
            return ContentKind.Unknown;
        }

        // The order of the probes decides the result. Any exception from a probe ends the whole
        // chain and yields Unknown, and later probes are not tried. An EndOfStreamException is
        // thrown, for example, when a buffer is shorter than a probe reads after a partial header
        // match.
        try
        {
            if (IsWmf(bytes))
            {
                return ContentKind.Wmf;
            }

            // Plain and placeable metafiles both report Wmf; use GetMetafileKind to tell them
            // apart.
            if (IsPlaceableWmf(bytes))
            {
                return ContentKind.Wmf;
            }

            if (IsEmf(bytes))
            {
                return ContentKind.Emf;
            }

            if (IsJpeg(bytes))
            {
                return ContentKind.Jpeg;
            }

            if (IsPng(bytes))
            {
                return ContentKind.Png;
            }

            if (IsBmp(bytes))
            {
                return ContentKind.Bmp;
            }

            // IsTiff maps to Pict, and IsExtendedFormat below maps to Tiff; these pairings must
            // stay matched with the cases in ReadImageInfo.
            if (IsTiff(bytes))
            {
                return ContentKind.Pict;
            }

            if (IsGif(bytes))
            {
                return ContentKind.Gif;
            }

            if (IsExtendedFormat(bytes))
            {
                return ContentKind.Tiff;
            }
        }
        catch (Exception)
        {
            // Used only to detect image format, not to provide any valuable image. 
        }

        return ContentKind.Unknown;
    }

    /// <summary>
    /// Each kind maps to one StringTable entry. The ids used here are also the first ids
    /// FormatFromExtension checks for each kind. Unknown, or any value not listed, throws
    /// InvalidOperationException.
    /// </summary>
    public static string FormatToName(ContentKind format)
    {
        switch (format)
        {
            case ContentKind.Bmp:
                return StringTable.GetString(1522884715);

            case ContentKind.Emf:
                return StringTable.GetString(1522884701);

            case ContentKind.Jpeg:
                return StringTable.GetString(1522884679);

            case ContentKind.Png:
                return StringTable.GetString(1522884680);

            case ContentKind.Wmf:
                return StringTable.GetString(1522884658);

            case ContentKind.Pict:
                return StringTable.GetString(1522884644);

            case ContentKind.Gif:
                return StringTable.GetString(1522884649);

            case ContentKind.Tiff:
                return StringTable.GetString(1522884627);

            default:
                throw new InvalidOperationException(StringTable.GetString(1522884613));
        }
    }

    public static ContentKind FormatFromExtension(string filename)
    {
        // Path.GetExtension returns the extension with its leading dot, or an empty string when
        // there is none, and HasText filters out that case.
        var ext = Path.GetExtension(filename);
        if (!GeneralUtils.HasText(ext))
        {
            return ContentKind.Unknown;
        }

        // Substring(1) drops the dot, and ToLower uses the current culture. For example, "a.B.Jpg"
        // gives ".Jpg" and then "jpg" before the table comparisons.
        var lowerExt = ext.Substring(1).ToLower();
        if (lowerExt == StringTable.GetString(1522884715))
        {
            return ContentKind.Bmp;
        }

        if (lowerExt == StringTable.GetString(1522884701))
        {
            return ContentKind.Emf;
        }

        // Jpeg, Pict and Tiff each accept two table strings, so several extensions collapse onto
        // one kind. Every other kind accepts only the id that FormatToName returns for it.
        if (lowerExt == StringTable.GetString(1522884846))
        {
            return ContentKind.Jpeg;
        }

        if (lowerExt == StringTable.GetString(1522884679))
        {
            return ContentKind.Jpeg;
        }

        if (lowerExt == StringTable.GetString(1522884680))
        {
            return ContentKind.Png;
        }

        if (lowerExt == StringTable.GetString(1522884816))
        {
            return ContentKind.Pict;
        }

        if (lowerExt == StringTable.GetString(1522884644))
        {
            return ContentKind.Pict;
        }

        if (lowerExt == StringTable.GetString(1522884658))
        {
            return ContentKind.Wmf;
        }

        if (lowerExt == StringTable.GetString(1522884649))
        {
            return ContentKind.Gif;
        }

        if (lowerExt == StringTable.GetString(1522884627))
        {
            return ContentKind.Tiff;
        }

        if (lowerExt == StringTable.GetString(1522884826))
        {
            return ContentKind.Tiff;
        }

        return ContentKind.Unknown;
    }

    /// <summary>
    /// Detection and reading are chained, so a buffer that DetectFormat cannot classify falls
    /// through to the default 100x100 metrics.
    /// </summary>
    public static ImageMetrics ReadImageInfo(byte[] imageBytes)
    {
        return ReadImageInfo(imageBytes, DetectFormat(imageBytes));
    }

    /// <summary>
    /// Bmp is read by ReadPlaceableMetafileInfo, which parses the bitmap info header at offset 14.
    /// Pict goes to ReadTiffInfo and Tiff to ReadExtendedInfo, matching the probe pairings in
    /// DetectFormat.
    /// </summary>
    [Dispatch]
    public static ImageMetrics ReadImageInfo(byte[] bytes, ContentKind imageFormat)
    {
        switch (imageFormat)
        {
            case ContentKind.Wmf:
                return ReadWmfInfo(bytes);

            case ContentKind.Emf:
                return ReadEmfInfo(bytes);

            case ContentKind.Pict:
                return ReadTiffInfo(bytes);

            case ContentKind.Bmp:
                return ReadPlaceableMetafileInfo(bytes);

            case ContentKind.Png:
                return ReadPngInfo(bytes);

            case ContentKind.Jpeg:
                return ReadJpegInfo(bytes);

            case ContentKind.Gif:
                return ReadGifInfo(bytes);

            case ContentKind.Tiff:
                return ReadExtendedInfo(bytes);

            // Unknown and any unlisted kind land here instead of throwing.
            default:
                // Default image is 100x100 pixels at 96 dpi
                return ImageMetrics.Create(100, 100, 96d, 96d);
        }
    }

    /// <summary>
    /// Header parsing is delegated to TiffImageInfo; this wrapper exists so DetectFormat can call
    /// it like the other probes.
    /// </summary>
    public static bool IsExtendedFormat(byte[] data)
    {
        return TiffImageInfo.IsTiff(data);
    }

    /// <summary>
    /// BinaryReader is little-endian, so the bytes FF D8 arrive as 0xD8FF. A buffer shorter than
    /// two bytes throws instead of returning false.
    /// </summary>
    public static bool IsJpeg(byte[] data)
    {
        using (var streamIn = new MemoryStream(data))
        { // read header
            // JPEG file header is: FF D8
            if (new BinaryReader(streamIn).ReadUInt16() != 0xD8FF)
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// The first eight bytes are read as two little-endian 32-bit words and compared to fixed
    /// values, so at least eight bytes are needed to avoid an exception.
    /// </summary>
    public static bool IsPng(byte[] data)
    {
        using (var streamIn = new MemoryStream(data))
        { // read header
            var reader = new BinaryReader(streamIn);
            if (reader.ReadUInt32() != 0x474E5089)
            {
                return false;
            }

            if (reader.ReadUInt32() != 0x0A1A0A0D)
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Walks the 14-byte file header and the start of the DIB header, reading up to 30 bytes, and
    /// accepts only when every field it checks is plausible.
    /// </summary>
    public static bool IsBmp(byte[] data)
    {
        using (var streamIn = new MemoryStream(data))
        { // read header
            var backingStore = new BinaryReader(streamIn);

            // bitmap file header is: 42 4D
            if (backingStore.ReadUInt16() != 0x4D42)
            {
                return false;
            }

            // This is the 32-bit value right after the signature. The check below rejects the file
            // when this value is nonzero and pixelDataOffset exceeds it. For example, 1000 with
            // offset 1078 fails, while 0 skips the check.
            var bmpHeaderLength = backingStore.ReadUInt32();

            backingStore.ReadUInt32(); // skip 4 bytes
            var pixelDataOffset = backingStore.ReadUInt32();
            if (bmpHeaderLength != 0 && pixelDataOffset > bmpHeaderLength)
            {
                return false;
            }

            // A size of 12 selects the core header layout; any other size below 16 is rejected.
            var dibHeaderLength = backingStore.ReadUInt32();
            var isBitmapCoreHeader = dibHeaderLength == 12;
            if (!isBitmapCoreHeader && dibHeaderLength < 16)
            {
                return false;
            }

            // The core header stores width and height as 16-bit fields, so one 32-bit read skips
            // both. Larger headers store them as two 32-bit fields.
            if (isBitmapCoreHeader) // check if DIB header is BitmapCoreHeader
            {
                backingStore.ReadUInt32();
            }
            else
            {
                backingStore.ReadInt32();
                backingStore.ReadInt32();
            }

            // The plane count must be exactly 1.
            if (backingStore.ReadUInt16() != 1)
            {
                return false;
            }

            // Only the six listed bit depths are accepted; any other value falls out of the switch
            // and returns false.
            var bpp = backingStore.ReadUInt16();
            switch (bpp)
            {
                case 1:
                case 4:
                case 8:
                case 16:
                case 24:
                case 32:
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The low three bytes are compared after a four-byte read, so a buffer of exactly three bytes
    /// throws even if it matches.
    /// </summary>
    public static bool IsGif(byte[] data)
    {
        using (var streamIn = new MemoryStream(data))
        { // read header
            // GIF file header is: 47 49 46 ("GIF")
            return (new BinaryReader(streamIn).ReadInt32() & 0xFFFFFF) == 0x464947;
        }
    }

    /// <summary>
    /// Skips ten bytes and passes the word at offset 10 through ReverseUInt16Bytes. It accepts one
    /// fixed value outright, or a second value that must be followed by a fixed word at offset 12.
    /// </summary>
    public static bool IsTiff(byte[] data)
    {
        using (var streamIn = new MemoryStream(data))
        { // read header
            var backingStore = new BinaryReader(streamIn);
            backingStore.ReadUInt16();
            backingStore.ReadUInt16();
            backingStore.ReadUInt16();
            backingStore.ReadUInt16();
            backingStore.ReadUInt16();
            int version = BitUtilities.ReverseUInt16Bytes(backingStore.ReadUInt16());
            if (version == 0x1101)
            {
                return true;
            }

            if (version == 0x0011 && BitUtilities.ReverseUInt16Bytes(backingStore.ReadUInt16()) == 0x02FF)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Looks only at the first little-endian word and accepts 0x0028, which is 40. A buffer shorter
    /// than two bytes throws.
    /// </summary>
    public static bool IsBitmapInfoHeader(byte[] data)
    {
        using (var streamIn = new MemoryStream(data))
        { // read header
            var backingStore = new BinaryReader(streamIn);
            return backingStore.ReadUInt16() == 0x0028;
        }
    }

    public static bool IsWmf(byte[] data)
    {
        using (var streamIn = new MemoryStream(data))
        { // read header
            var backingStore = new BinaryReader(streamIn);
            // The first word is the metafile type, which is 1 or 2, and the second is the header
            // size in words, which is 9.
            var reservedValue = backingStore.ReadInt16();
            if (reservedValue != 1 && reservedValue != 2)
            {
                return false;
            }
            if (backingStore.ReadInt16() != 9)
            {
                return false;
            }
            // These reads skip the fields between the header-size word and the last header word,
            // so the zero check below reads offset 16. Eighteen bytes are needed in all.
            backingStore.ReadInt16();
            backingStore.ReadInt32();
            backingStore.ReadInt16();
            backingStore.ReadInt32();
            if (backingStore.ReadInt16() != 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The first 32 bits must equal the key that AddPlaceableHeader writes as 0xCDD7 followed by
    /// 0x9AC6; read back little-endian, those words give 0x9AC6CDD7. The next 16-bit field must be
    /// zero, which AddPlaceableHeader also writes.
    /// </summary>
    public static bool IsPlaceableWmf(byte[] data)
    {
        using (var streamIn = new MemoryStream(data))
        {
            var backingStore = new BinaryReader(streamIn);
            var keyField = backingStore.ReadUInt32();
            if (keyField != 0x9AC6CDD7)
            {
                return false;
            }
            var hf = backingStore.ReadInt16();
            if (hf != 0)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Plain form first, then placeable, the same order DetectFormat and GetMetafileKind use.
    /// </summary>
    public static bool IsWindowsMetafile(byte[] data)
    {
        return IsWmf(data) || IsPlaceableWmf(data);
    }

    /// <summary>
    /// Requires the first 32-bit word to equal 1 and the word at absolute offset 40 to match a
    /// fixed value, so at least 44 bytes are read.
    /// </summary>
    public static bool IsEmf(byte[] data)
    {
        using (var streamIn = new MemoryStream(data))
        { // read header
            var backingStore = new BinaryReader(streamIn);
            if (backingStore.ReadUInt32() != 0x00000001)
            {
                return false;
            }

            backingStore.BaseStream.Position = 40;
            if (backingStore.ReadUInt32() != 0x464D4520)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Only Wmf and Emf count, so Pict and the raster kinds return false.
    /// </summary>
    public static bool IsMetafile(ContentKind format)
    {
        return format == ContentKind.Wmf || format == ContentKind.Emf;
    }

    /// <summary>
    /// Inherits DetectFormat's probe order and exception handling, so an unreadable buffer is
    /// simply not a metafile.
    /// </summary>
    public static bool IsMetafile(byte[] data)
    {
        return IsMetafile(DetectFormat(data));
    }

    /// <summary>
    /// Classifies an EMF by the first record after its header, which must be a comment carrying an
    /// EMF+ header. Any mismatch along the way returns plain Emf, and only data failing IsEmf
    /// returns None.
    /// </summary>
    public static MetafileKind DetectEmfPlusKind(byte[] data)
    {
        if (!IsEmf(data))
        {
            return MetafileKind.None;
        }

        using (var streamIn = new MemoryStream(data))
        {
            var backingStore = new BinaryReader(streamIn);
            // skip record type
            backingStore.ReadUInt32();

            // skip header record to the first record after it
            var emfHeaderSize = backingStore.ReadUInt32();
            backingStore.BaseStream.Position = emfHeaderSize;

            // the first record must be a comment record
            if (backingStore.ReadUInt32() != 0x00000046)
            {
                return MetafileKind.Emf;
            }

            // skip record size
            backingStore.ReadInt32();

            // skip data size
            backingStore.ReadInt32();

            // comment identifier "EMF+"
            if (backingStore.ReadInt32() == 0x2B464D45)
            {
                // EMF+ header record type
                if (backingStore.ReadUInt16() != 0x4001)
                {
                    return MetafileKind.Emf;
                }

                // Bit 0 of the flags word selects the kind. Flags 0x0001 give EmfPlusOnly and
                // flags 0x0000 give EmfPlusDual.
                if ((backingStore.ReadUInt16() & 0x1) == 0x1)
                {
                    return MetafileKind.EmfPlusOnly;
                }

                return MetafileKind.EmfPlusDual;
            }

            return MetafileKind.Emf;
        }
    }

    /// <summary>
    /// Unlike DetectFormat, nothing here catches exceptions, so a truncated header propagates
    /// EndOfStreamException to the caller.
    /// </summary>
    public static MetafileKind GetMetafileKind(byte[] data)
    {
        if (IsWmf(data))
        {
            return MetafileKind.Wmf;
        }

        if (IsPlaceableWmf(data))
        {
            return MetafileKind.PlaceableWmf;
        }

        return DetectEmfPlusKind(data);
    }

    /// <summary>
    /// Rewinds, then classifies only the bytes that PeekBytes returns for the first 512. A record
    /// located beyond that prefix therefore cannot be read.
    /// </summary>
    public static MetafileKind GetMetafileKind(Stream stream)
    {
        stream.Position = 0;
        return GetMetafileKind(GeneralUtils.PeekBytes(stream, 512));
    }

    #region Windows Bitmap

    /// <summary>
    /// The reader must sit at the start of a DIB, and bitmapSize counts every DIB byte (info
    /// header, palette and pixels) that is copied after the new 14-byte file header.
    /// </summary>
    public static byte[] WrapDibAsBitmap(BinaryReader reader, int bitmapSize)
    {
        var currentPosition = (int)reader.BaseStream.Position;

        var bitmapInfo = new BitmapInfoHeader2();
        // The info header is parsed only to learn the palette size for the pixel offset.
        bitmapInfo.ReadFrom(reader);

        // restore position not to shift bitmap content
        reader.BaseStream.Position = currentPosition;

        var bmpData = new byte[14 + bitmapSize];
        var outputBmpStream = new MemoryStream(bmpData);

        using (outputBmpStream)
        {
            var output = new BinaryWriter(outputBmpStream);

            // The offset counts 14 bytes of file header plus 40 bytes of info header plus the
            // palette. A palette of 8 bytes, for example, gives pixelDataOffset 62.
            var bmpFileHeader = new BitmapFileHeader()
            {
                fileSize = (uint)(14 + bitmapSize),
                pixelDataOffset = (uint)(54 + bitmapInfo.CalculatePaletteSize()),
            };

            bmpFileHeader.WriteHeader(output);

            output.Flush();

            // read full BMP content
            reader.Read(bmpData, 14, bitmapSize);

            return bmpData;
        }
    }

    /// <summary>
    /// For DIBs whose pixel data does not follow the palette directly: pixelDataOffset is measured
    /// from the DIB start, and the output packs header, palette and pixels contiguously.
    /// </summary>
    public static byte[] WrapDibWithExtraData(BinaryReader reader, int pixelDataOffset, int pixelDataSize)
    {
        var currentPosition = (int)reader.BaseStream.Position;

        var bitmapInfo = new BitmapInfoHeader2();
        bitmapInfo.ReadFrom(reader);

        // If the palette is 1024 bytes, headerSize is 1064, the written pixel offset is 1078, and
        // the buffer holds 1078 plus pixelDataSize bytes.
        var headerSize = 40 + bitmapInfo.CalculatePaletteSize();

        // read color data
        byte[] colorsData = reader.ReadBytes(bitmapInfo.CalculatePaletteSize());

        // move to the pixel data
        reader.BaseStream.Position = currentPosition + pixelDataOffset;

        var bmpData = new byte[14 + headerSize + pixelDataSize];
        var outputBmpStream = new MemoryStream(bmpData);

        using (outputBmpStream)
        {
            var output = new BinaryWriter(outputBmpStream);

            var bmpFileHeader = new BitmapFileHeader()
            {
                fileSize = (uint)(14 + headerSize + pixelDataSize),
                pixelDataOffset = (uint)(14 + headerSize),
            };

            bmpFileHeader.WriteHeader(output);

            bitmapInfo.WriteTo(output);

            // write color data
            output.Write(colorsData);

            output.Flush();

            reader.Read(bmpData, 14 + headerSize, pixelDataSize);

            return bmpData;
        }
    }

    /// <summary>
    /// Builds a bottom-up BMP from top-down rows of bytesPerRow bytes each. The data is written
    /// with two palette entries, and the method throws for anything but one plane at one bit per
    /// pixel.
    /// </summary>
    public static byte[] BuildBitmapFromRows(int width, int height, int xPelsPerMeter, int yPelsPerMeter, int planes, int bitCount, int bytesPerRow, byte[] data)
    {
        if (planes != 1)
        {
            throw new InvalidOperationException(StringTable.GetString(1522884815));
        }

        if (bitCount != 1)
        {
            throw new InvalidOperationException(StringTable.GetString(1522884777));
        }

        // 62 is 14 bytes of file header, 40 of info header and two 4-byte palette entries. The
        // buffer adds twice the source length, and fileSize records the full buffer length.
        var bitmapContentSize = 62 + (data.Length * 2);
        var bitmapData = new byte[bitmapContentSize];
        var outputBmpStream = new MemoryStream(bitmapData);

        using (outputBmpStream)
        {
            var output = new BinaryWriter(outputBmpStream);

            var header = new BitmapFileHeader()
            {
                fileSize = (uint)bitmapContentSize,
                pixelDataOffset = 62,
            };
            header.WriteHeader(output);

            var infoHeader = new BitmapInfoHeader2()
            {
                Width = width,
                Height = height,
                Planes = (ushort)planes,
                BitCount = (ushort)bitCount,
                XPelsPerMeter = xPelsPerMeter,
                YPelsPerMeter = yPelsPerMeter,
            };

            infoHeader.WriteTo(output);

            // These two ints are the palette entries, 0 first and 0x00FFFFFF second, written right
            // after the info header so pixels start at offset 62.
            output.Write(0);
            output.Write(0x00FFFFFF);
            output.Flush();

            // Each row is padded to a multiple of 4 bytes. For example, bytesPerRow 3 rounds to 4,
            // giving 1 padding byte, while bytesPerRow 8 needs none.
            var offset = GeneralUtils.RoundUpToMultiple(bytesPerRow, 4) - bytesPerRow;
            var index = (int)header.pixelDataOffset;

            // The last source row is written first because the positive Height in the header means
            // rows are stored bottom-up.
            for (int h = height - 1; h >= 0; h--)
            {
                for (int w = 0; w < bytesPerRow; w++)
                {
                    // With bytesPerRow 3, row h = 2 reads source bytes 6 to 8.
                    int srcIndex = (h * bytesPerRow) + w;
                    bitmapData[index] = data[srcIndex];
                    index++;
                }

                for (int idx = 0; idx < offset; idx++)
                {
                    bitmapData[index] = 0;
                    index++;
                }
            }
        }

        return bitmapData;
    }

    /// <summary>
    /// Gets Bitmap image size and resolution using raw image header information
    /// </summary>        
    public static ImageMetrics ReadPlaceableMetafileInfo(byte[] bytes)
    {
        using (var streamIn = new MemoryStream(bytes))
        {
            streamIn.Position = 14; // bmp header length
            var backingStore = new BinaryReader(streamIn);
            var bmpInfo = new BitmapInfoHeader2();
            bmpInfo.ReadFrom(backingStore);
            // Math.Abs covers headers whose negative height marks top-down rows. Pixels per metre
            // become dpi, so 3780 gives about 96.01.
            return ImageMetrics.Create(bmpInfo.Width,
                Math.Abs(bmpInfo.Height),
                PixelsPerMeterToDpi(bmpInfo.XPelsPerMeter),
                PixelsPerMeterToDpi(bmpInfo.YPelsPerMeter));
        }
    }

    #endregion

    /// <summary>
    /// Width and height are little-endian 16-bit fields at offsets 6 and 8. The format carries no
    /// resolution here, so both are reported as 0.
    /// </summary>
    public static ImageMetrics ReadGifInfo(byte[] bytes)
    {
        using (var streamIn = new MemoryStream(bytes))
        {
            streamIn.Position = 6; // gif signature length

            var backingStore = new BinaryReader(streamIn);

            var width = backingStore.ReadUInt16();
            var height = backingStore.ReadUInt16();
            return ImageMetrics.Create(width, height, 0d, 0d);
        }
    }

    /// <summary>
    /// Walks chunks from offset 8. Each chunk has a big-endian data length, a four-character type,
    /// the data and a 4-byte CRC, and the walk stops at the resolution chunk, at a terminating
    /// type, or at the end of the buffer.
    /// </summary>
    public static ImageMetrics ReadPngInfo(byte[] bytes)
    {
        using (var streamIn = new MemoryStream(bytes))
        {
            var reader = new BigEndianReader3(streamIn);
            streamIn.Position = 8;
            bool ended;
            int imageWidth = 0, imageHeight = 0;
            double hres = 0, vres = 0;
            ended = false;
            while (!ended && streamIn.Position < streamIn.Length)
            {
                // The length excludes the type and CRC. That is why the skip after each chunk is
                // length + 4 from the position after the type.
                var length = reader.ReadBigUInt32();
                var type = new string(reader.ReadAnsiChars(4));

                if (type == StringTable.GetString(1522885491))
                {
                    imageWidth = reader.ReadBigInt32();
                    imageHeight = reader.ReadBigInt32();
                    // Seeking back over the 8 bytes just read puts the stream where the common
                    // skip expects it, so the walk continues to the next chunk.
                    streamIn.Seek(-8, SeekOrigin.Current);
                }
                else if (type == StringTable.GetString(1522885476))
                {
                    var x = (int)reader.ReadBigUInt32();
                    var y = (int)reader.ReadBigUInt32();

                    // Only unit 1 converts pixels per metre to dpi; 2835, for example, gives about
                    // 72. Any other unit leaves both resolutions at 0.
                    if (reader.ReadUInt8() == 1) // meters
                    {
                        hres = PixelsPerMeterToDpi(x);
                        vres = PixelsPerMeterToDpi(y);
                    }

                    ended = true;
                }
                else if (type == StringTable.GetString(1522885481))
                {
                    // Reaching this type ends the walk; width and height stay 0 if no size chunk
                    // came before it.
                    ended = true;
                }

                // 4 bytes used for CRC check
                streamIn.Seek(length + 4, SeekOrigin.Current);
            }

            // Any value the walk never found is passed on as 0.
            return ImageMetrics.Create(imageWidth, imageHeight, hres, vres);
        }
    }

    #region Jpeg

    public static ImageMetrics ReadJpegInfo(byte[] bytes)
    {
        using (var streamIn = new MemoryStream(bytes))
        {
            var reader = new BigEndianReader3(streamIn);
            // The first two bytes are skipped unchecked; DetectFormat has already matched them.
            reader.ReadBigUInt16();
            ushort marker = reader.ReadBigUInt16();
            var resolution = PointF.Empty;

            // skip segments up to the start of frame
            while ((marker & 0xFFF0) != 0xFFC0 || (marker == 0xFFC4 || marker == 0xFFCC))
            {
                // The loop ends at the first marker in the FFC0 to FFCF range other than FFC4 and
                // FFCC. FFDB therefore keeps looping and FFC2 exits. FFE0 and FFE1 segments are
                // consumed by their resolution readers, and every other segment is skipped.
                if (!TryReadResolutionSegment(marker, reader, ref resolution))
                {
                    var length = reader.ReadBigUInt16();
                    // A segment length counts its own two bytes, so a length of 67 skips 65 more
                    // bytes.
                    streamIn.Seek(length - 2, SeekOrigin.Current);
                }

                marker = reader.ReadBigUInt16();
            }

            // Skips the frame header's 2-byte length and 1-byte precision; height comes before
            // width in the frame header.
            streamIn.Seek(3, SeekOrigin.Current);
            int height = reader.ReadBigUInt16();
            // The width is read inside the call after height, and resolution stays 0 unless a JFIF
            // or Exif segment supplied one.
            return ImageMetrics.Create(reader.ReadBigUInt16(), height, resolution.X, resolution.Y);
        }
    }

    /// <summary>
    /// Returns true only when a reader consumed the whole segment, so the caller must not skip it
    /// again.
    /// </summary>
    private static bool TryReadResolutionSegment(ushort marker, BigEndianReader3 reader, ref PointF resolution)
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

    private static void ReadJfifResolution(BigEndianReader3 reader, ref PointF resolution)
    {
        // The seven skipped bytes are the segment's identifier and version, leaving the stream at
        // the units byte.
        var length = reader.ReadBigUInt16();
        reader.GetBaseStream().Seek(7, SeekOrigin.Current);
        short units = reader.ReadUInt8();
        var xDensity = reader.ReadBigUInt16();
        var yDensity = reader.ReadBigUInt16();
        switch (units)
        {
            case 1: // dots per inch
                resolution = new PointF(xDensity, yDensity);
                break;

            case 2: // dots per centimeter
                // Dots per centimetre become dots per inch by multiplying by 2.54, so 118 gives
                // 299.72.
                resolution = new PointF((float)(xDensity * 2.54), (float)(yDensity * 2.54));
                break;

            // Unit 0, and any undefined unit, leaves the resolution unchanged.
            case 0: // aspect ratio
                break;
        }

        // 14 is the 2-byte length plus 7 skipped bytes, the units byte and two 2-byte densities,
        // so this seek lands on the segment end.
        reader.GetBaseStream().Seek(length - 14, SeekOrigin.Current);
    }

    private static void ReadExifResolution(BigEndianReader3 reader, ref PointF resolution)
    {
        // The start is taken before the length field, so start + length is the segment end because
        // the length counts itself.
        long start = reader.GetBaseStream().Position;
        var length = reader.ReadBigUInt16();
        var identifier = new string(reader.ReadAnsiChars(6));
        if (identifier.StartsWith(StringTable.GetString(1522885458)))
        {
            // TiffImageInfo parses from the reader's current position, and only positive X and Y
            // resolutions replace the current value.
            var tiffInfo = new TiffImageInfo(reader);
            if (tiffInfo.GetXResolution() > 0d && tiffInfo.GetYResolution() > 0d)
            {
                resolution = new PointF((float)tiffInfo.GetXResolution(), (float)tiffInfo.GetYResolution());
            }
        }

        // The position is reset from the segment length, however far TiffImageInfo read.
        reader.GetBaseStream().Position = start + length;
    }

    #endregion

    /// <summary>
    /// Size and resolution come entirely from TiffImageInfo's parse of the buffer.
    /// </summary>
    public static ImageMetrics ReadExtendedInfo(byte[] bytes)
    {
        var tiffInfo = new TiffImageInfo(bytes);
        return ImageMetrics.Create(tiffInfo.GetImageWidth(), tiffInfo.GetImageLength(), tiffInfo.GetXResolution(), tiffInfo.GetYResolution());
    }

    #region MetaFormat

    /// <summary>
    /// A plain metafile is measured by DrawingFileReader and a placeable one from its header.
    /// Anything else throws InvalidOperationException.
    /// </summary>
    public static ImageMetrics ReadWmfInfo(byte[] data)
    {
        if (IsWmf(data))
        {
            return ReadDrawingFileInfo(data);
        }

        if (!IsPlaceableWmf(data))
        {
            throw new InvalidOperationException(StringTable.GetString(1522885447));
        }

        using (var streamIn = new MemoryStream(data))
        {
            var backingStore = new BinaryReader(streamIn);
            var header = new WmfPlaceableHeader();
            header.Read(backingStore);
            RectangleF bounds = header.GetBounds();
            // The header's GetInch value serves as both the horizontal and vertical resolution.
            var metrics = ImageMetrics.Create((int)bounds.Left, (int)bounds.Top, (int)bounds.Right, (int)bounds.Bottom, (double)header.GetInch(), (double)header.GetInch());
            // The header bounds are used when either dimension is positive. When both are zero or
            // negative, as with all-zero bounds, the drawing itself is measured instead.
            if (metrics.GetWidth() > 0 || metrics.GetHeight() > 0)
            {
                return metrics;
            }

            return ReadDrawingFileInfo(data);
        }
    }

    /// <summary>
    /// Size is truncated to int and the dpi values come from the reader, which parses the whole
    /// buffer.
    /// </summary>
    private static ImageMetrics ReadDrawingFileInfo(byte[] data)
    {
        var reader = new DrawingFileReader(data);
        return ImageMetrics.Create((int)reader.GetSize().Width, (int)reader.GetSize().Height, (double)reader.GetHorizontalDpi(), (double)reader.GetVerticalDpi());
    }

    /// <summary>
    /// The header bounds give the rectangle, and its millimetre width and height are passed as
    /// Create's last two arguments.
    /// </summary>
    public static ImageMetrics ReadEmfInfo(byte[] data)
    {
        using (var streamIn = new MemoryStream(data))
        {
            var backingStore = new BinaryReader(streamIn);
            var header = new MetafileHeader();
            header.ReadHeader(backingStore);
            Rectangle bounds = header.GetBounds();
            return ImageMetrics.Create(bounds.Left, bounds.Top, bounds.Right, bounds.Bottom, (double)header.GetWidthMillimeters(), (double)header.GetHeightMillimeters());
        }
    }

    #endregion

    /// <summary>
    /// Skips one word, then reads four words through ReverseUInt16Bytes in the order top, left,
    /// bottom, right. The width and height in points are converted to EMU; left 0 and right 72, for
    /// example, give PointsToEmu(72).
    /// </summary>
    public static ImageMetrics ReadTiffInfo(byte[] data)
    {
        using (var streamIn = new MemoryStream(data))
        {
            var backingStore = new BinaryReader(streamIn);
            backingStore.ReadUInt16();
            int top = BitUtilities.ReverseUInt16Bytes(backingStore.ReadUInt16());
            int left = BitUtilities.ReverseUInt16Bytes(backingStore.ReadUInt16());
            int bottom = BitUtilities.ReverseUInt16Bytes(backingStore.ReadUInt16());
            int right = BitUtilities.ReverseUInt16Bytes(backingStore.ReadUInt16());
            int widthEmu = UnitConverter2.PointsToEmu((double)(right - left));
            int heightEmu = UnitConverter2.PointsToEmu((double)(bottom - top));
            return ImageMetrics.CreateFromEmu(left, top, right, bottom, widthEmu, heightEmu);
        }
    }

    /// <summary>
    /// Prepends 22 bytes: key, zero handle, four bounds, resolution, 4 reserved bytes and a
    /// checksum. The checksum is the XOR of the ten words before it, truncated to 16 bits. Bounds
    /// 0, 0, 100, 50 at 96 give 0x5711 ^ 0x64 ^ 0x32 ^ 0x60 = 0x5727. The encoding only affects
    /// text writes, and none are made.
    /// </summary>
    public static byte[] AddPlaceableHeader(byte[] data, ImageMetrics metrics)
    {
        using (var result = new MemoryStream())
        {
            var writer = new BinaryWriter(result, Encoding.Unicode);
            int checksum = 0;
            writer.Write((ushort)0xCDD7);
            checksum ^= 0xCDD7;
            writer.Write((ushort)0x9AC6);
            checksum ^= 0x9AC6;
            writer.Write((short)0);
            writer.Write((short)metrics.GetLeft());
            checksum ^= metrics.GetLeft();
            writer.Write((short)metrics.GetTop());
            checksum ^= metrics.GetTop();
            writer.Write((short)metrics.GetRight());
            checksum ^= metrics.GetRight();
            writer.Write((short)metrics.GetBottom());
            checksum ^= metrics.GetBottom();
            // The resolution is truncated to a short here and to an int for the checksum; their
            // low 16 bits agree, so the checksum stays consistent.
            writer.Write((short)metrics.GetHorizontalResolution());
            checksum ^= (int)metrics.GetHorizontalResolution();
            writer.Write((short)0);
            writer.Write((short)0);
            writer.Write((ushort)checksum);
            writer.Write(data);
            return result.ToArray();
        }
    }

    /// <summary>
    /// Removes exactly the 22 bytes AddPlaceableHeader adds. Data without the key is returned as
    /// the same array, not a copy.
    /// </summary>
    public static byte[] StripPlaceableHeader(byte[] data)
    {
        if (IsPlaceableWmf(data))
        {
            var result = new byte[data.Length - 22];
            Array.Copy(data, 22, result, 0, result.Length);
            return result;
        }

        return data;
    }

    /// <summary>
    /// Turns a BMP file into a metafile that draws it through one stretched-bitmap record between
    /// fixed setup and restore records. The 16-bit fields are cast without range checks.
    /// </summary>
    public static byte[] WrapInArchiveEntry(byte[] data)
    {
        var input = new MemoryStream(data);
        var reader = new BinaryReader(input);
        var fileHeader = new BitmapFileHeader();
        // Both headers are parsed only to get width and height; the reads move the stream past
        // them.
        fileHeader.ReadHeader(reader);
        var infoHeader = new BitmapInfoHeader2();
        infoHeader.ReadFrom(reader);
        // Goes back to the info header just read, whatever its size, so the copied DIB begins
        // with it. The 14-byte file header is the only part dropped.
        input.Seek(14, SeekOrigin.Begin);
        var dib = new byte[data.Length - 14];
        input.Read(dib, 0, dib.Length);
        // The record holds 26 fixed bytes plus the DIB, rounded up to 16-bit words. A 1001-byte
        // DIB gives (1001 + 27) / 2 = 514 words, which is 1028 bytes including one pad byte.
        int recordSize = (dib.Length + 26 + 1) / 2;

        var output = new MemoryStream();
        var writer = new BinaryWriter(output);
        // Header words: type 1, header size of 9 words, version 0x0300, then total size, object
        // count 0, largest record size in words, and a final 0.
        writer.Write((ushort)1);
        writer.Write((ushort)9);
        writer.Write((ushort)0x0300);
        // The total size in words is the 9 header words plus 4 + 5 + 5 + 3 + 4 for the records
        // before the bitmap (30 so far), then the bitmap record, 4 for restore and 3 for end of
        // file.
        writer.Write((uint)(30 + recordSize + 4 + 3));
        writer.Write((ushort)0);
        writer.Write((uint)recordSize);
        writer.Write((ushort)0);

        // map mode
        writer.Write(4u);
        writer.Write((ushort)0x0103);
        writer.Write((ushort)8);

        // window origin
        writer.Write(5u);
        writer.Write((ushort)0x020B);
        writer.Write((ushort)0);
        writer.Write((ushort)0);

        // window extent
        writer.Write(5u);
        writer.Write((ushort)0x020C);
        // The extent is one unit larger than the pixel size, and height is written before width.
        writer.Write((ushort)(infoHeader.Height + 1));
        writer.Write((ushort)(infoHeader.Width + 1));

        // save device context
        writer.Write(3u);
        writer.Write((ushort)0x001E);

        // stretch mode
        writer.Write(4u);
        writer.Write((ushort)0x0107);
        writer.Write((ushort)4);

        // stretched device independent bitmap
        writer.Write((uint)recordSize);
        writer.Write((ushort)0x0B41);
        // A fixed raster value is followed by eight 16-bit fields: two height and width pairs,
        // each followed by two zero offsets.
        writer.Write(0x00CC0020u);
        writer.Write((ushort)infoHeader.Height);
        writer.Write((ushort)infoHeader.Width);
        writer.Write((ushort)0);
        writer.Write((ushort)0);
        writer.Write((ushort)infoHeader.Height);
        writer.Write((ushort)infoHeader.Width);
        writer.Write((ushort)0);
        writer.Write((ushort)0);
        writer.Write(dib);
        // One zero byte keeps the record a whole number of words, matching the rounding in
        // recordSize.
        if (GeneralUtils.IsOdd(dib.Length))
        {
            writer.Write((byte)0);
        }

        // restore device context
        writer.Write(4u);
        writer.Write((ushort)0x0127);
        // 0xFFFF is -1 as a signed 16-bit value, pairing this restore with the single save written
        // earlier.
        writer.Write((ushort)0xFFFF);

        // end of file
        writer.Write(3u);
        writer.Write((ushort)0);
        // Close flushes the writer, and MemoryStream.ToArray still works after the stream is
        // closed.
        writer.Close();
        return output.ToArray();
    }

    /// <summary>
    /// Emits only the metafile header plus map mode, window origin, window extent and end records.
    /// That totals 26 words, and the largest record is 5 words, as written into the header.
    /// </summary>
    public static byte[] CreateEmptyContainer(int height, int width)
    {
        var output = new MemoryStream();
        var writer = new BinaryWriter(output);
        writer.Write((ushort)1);
        writer.Write((ushort)9);
        writer.Write((ushort)0x0300);
        writer.Write(26u);
        writer.Write((ushort)0);
        writer.Write(5u);
        writer.Write((ushort)0);

        // map mode
        writer.Write(4u);
        writer.Write((ushort)0x0103);
        writer.Write((ushort)8);

        // window origin
        writer.Write(5u);
        writer.Write((ushort)0x020B);
        writer.Write((ushort)0);
        writer.Write((ushort)0);

        // window extent
        writer.Write(5u);
        writer.Write((ushort)0x020C);
        // As in WrapInArchiveEntry, height precedes width and both are one larger than requested.
        writer.Write((ushort)(height + 1));
        writer.Write((ushort)(width + 1));

        // end of file
        writer.Write(3u);
        writer.Write((ushort)0);
        writer.Close();
        return output.ToArray();
    }

    #region Metafile to raster render exts

    #region Png render

    /// <summary>
    /// Save png image at the image's own resolution
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static byte[] ResizeToPreferredSize(byte[] data)
    {
        // The resolutions double as the requested size. A missing one copies the other, and both
        // missing gives 96 by 96. Undetectable data already arrives as 96 dpi from the default
        // metrics.
        var metrics = ReadImageInfo(data);
        var resize = new SizeF((float)metrics.GetHorizontalResolution(), (float)metrics.GetVerticalResolution());
        if (resize.Height == 0f && resize.Width != 0f)
        {
            resize = new SizeF(resize.Width, resize.Width);
        }
        else if (resize.Height != 0f && resize.Width == 0f)
        {
            resize = new SizeF(resize.Height, resize.Height);
        }
        else if (resize.Height == 0f && resize.Width == 0f)
        {
            resize = new SizeF(96f, 96f);
        }

        return ResizeToSize(data, resize);
    }

    /// <summary>
    /// Save png image at specific resolution
    /// </summary>
    /// <param name="data"></param>
    /// <param name="requestedSize"></param>
    /// <returns></returns>
    public static byte[] ResizeToSize(byte[] data, SizeF requestedSize)
    {
        using (var src = Image.FromStream(new MemoryStream(data)))
        {
            int dpi;
            var size = new Size();
            // Starts at 300 dpi and halves until the scaled pixel count passes IsTooLarge. A 1000
            // by 800 image at 96 by 96 scales by 3.125 to 3125 by 2500, which passes at the first
            // try.
            for (dpi = 300; true; dpi /= 2)
            {
                // kw comes from the requested Height and scales the height, and kh comes from the
                // requested Width and scales the width.
                var kw = dpi / requestedSize.Height;
                var kh = dpi / requestedSize.Width;

                size.Width = (int)(src.Size.Width * kh);
                size.Height = (int)(src.Size.Height * kw);

                // check maximum size of result image
                if (!IsTooLarge(size.Width, size.Height))
                {
                    break;
                }
            }

            using (var dst = new Bitmap(size.Width, size.Height))
            {
                // The destination is tagged with the dpi the loop settled on before the source is
                // drawn at its origin.
                dst.SetResolution(dpi, dpi);
                using (var graph = CreateGraphics(dst))
                {
                    graph.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    graph.DrawImage(src, 0, 0);
                }

                using (var result = new MemoryStream())
                {
                    dst.Save(result, ImageFormat.Png);
                    return GeneralUtils.ReadAllBytes(result);
                }
            }
        }
    }

    /// <summary>
    /// Creates graphics for bitmap
    /// </summary>
    /// <param name="canvas">Bitmap canvas</param>
    /// <returns></returns>
    public static Graphics CreateGraphics(Image canvas)
    {
        return Graphics.FromImage(canvas);
    }

    /// <summary>
    /// Checks whether too much memory would be used
    /// </summary>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <returns></returns>
    public static bool IsTooLarge(int width, int height)
    {
        // The cap is 20 * 1024 * 1024 = 20,971,520 pixels. The long product avoids overflow, since
        // 50000 by 50000 would exceed int.
        var maxBitmapSize = 20L * 1024 * 1024;
        return (((long)width * height) > maxBitmapSize);
    }

    #endregion
    #endregion

    internal static double PixelsPerMeterToDpi(int pixelsPerMeter)
    {
        // 39.37007874015748 is the number of inches in a metre, so 3780 pixels per metre gives
        // about 96.01 dpi.
        return pixelsPerMeter / 39.37007874015748;
    }

    internal static int DpiToPixelsPerMeter(double dpi)
    {
        // The result is truncated, so 96 dpi gives 3779, and a round trip through
        // PixelsPerMeterToDpi does not return exactly 96.
        return (int)(dpi * 39.37007874015748);
    }

    /// <summary>
    /// Same probe order and exception handling as the byte overload. Reading Length requires a
    /// seekable stream, and the position is left wherever the last probe stopped.
    /// </summary>
    [Dispatch]
    public static ContentKind DetectFormat(Stream stream)
    {
        if (stream == null || stream.Length == 0)
        {
            return ContentKind.Unknown;
        }

        try
        {
            if (IsWmf(stream))
            {
                return ContentKind.Wmf;
            }

            if (IsPlaceableWmf(stream))
            {
                return ContentKind.Wmf;
            }

            if (IsEmf(stream))
            {
                return ContentKind.Emf;
            }

            if (IsJpeg(stream))
            {
                return ContentKind.Jpeg;
            }

            if (IsPng(stream))
            {
                return ContentKind.Png;
            }

            if (IsBmp(stream))
            {
                return ContentKind.Bmp;
            }

            if (IsTiff(stream))
            {
                return ContentKind.Pict;
            }

            if (IsGif(stream))
            {
                return ContentKind.Gif;
            }

            if (IsExtendedFormat(stream))
            {
                return ContentKind.Tiff;
            }
        }
        catch (Exception)
        {
            // Used only to detect image format, not to provide any valuable image. 
        }

        return ContentKind.Unknown;
    }

    public static byte[] ToByteArray(Stream stream)
    {
        // A MemoryStream returns a copy of its whole content whatever its current position.
        var memoryStream = stream as MemoryStream;
        if (memoryStream != null)
        {
            return memoryStream.ToArray();
        }

        // Other streams are rewound and filled with a single Read call sized to Length.
        stream.Position = 0;
        var result = new byte[stream.Length];
        stream.Read(result, 0, result.Length);
        return result;
    }

    /// <summary>
    /// GetBuffer hands back the stream's own array, which can be longer than Length and is shared
    /// with the stream. A buffer that cannot be exposed raises UnauthorizedAccessException, and the
    /// method falls back to a copy.
    /// </summary>
    public static byte[] GetBufferOrBytes(Stream stream)
    {
        var memoryStream = stream as MemoryStream;
        if (memoryStream != null)
        {
            try
            {
                return memoryStream.GetBuffer();
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        return ToByteArray(stream);
    }

    public static ImageMetrics ReadImageInfo(Stream stream)
    {
        // Detection moves the position, and each reader then sets the position it needs itself.
        stream.Position = 0;
        return ReadImageInfo(stream, DetectFormat(stream));
    }

    /// <summary>
    /// Same mapping as the byte overload, so the two dispatch tables must change together.
    /// </summary>
    [Dispatch]
    public static ImageMetrics ReadImageInfo(Stream stream, ContentKind imageFormat)
    {
        switch (imageFormat)
        {
            case ContentKind.Wmf:
                return ReadWmfInfo(stream);

            case ContentKind.Emf:
                return ReadEmfInfo(stream);

            case ContentKind.Pict:
                return ReadTiffInfo(stream);

            case ContentKind.Bmp:
                return ReadPlaceableMetafileInfo(stream);

            case ContentKind.Png:
                return ReadPngInfo(stream);

            case ContentKind.Jpeg:
                return ReadJpegInfo(stream);

            case ContentKind.Gif:
                return ReadGifInfo(stream);

            case ContentKind.Tiff:
                return ReadExtendedInfo(stream);

            default:
                // Default image is 100x100 pixels at 96 dpi
                return ImageMetrics.Create(100, 100, 96d, 96d);
        }
    }

    public static bool IsExtendedFormat(Stream stream)
    {
        // Rewinds before handing the stream to TiffImageInfo.
        stream.Position = 0;
        return TiffImageInfo.IsTiff(stream);
    }

    /// <summary>
    /// Each stream probe rewinds to 0 first, so results do not depend on the incoming position. A
    /// short stream throws, as the byte probes do.
    /// </summary>
    public static bool IsJpeg(Stream stream)
    {
        stream.Position = 0;
        if (new BinaryReader(stream).ReadUInt16() != 0xD8FF)
        {
            return false;
        }

        return true;
    }

    public static bool IsPng(Stream stream)
    {
        stream.Position = 0;
        var reader = new BinaryReader(stream);
        if (reader.ReadUInt32() != 0x474E5089)
        {
            return false;
        }

        if (reader.ReadUInt32() != 0x0A1A0A0D)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Same layout checks as the byte-array IsBmp, reading up to 30 bytes from the start of the
    /// stream.
    /// </summary>
    public static bool IsBmp(Stream stream)
    {
        stream.Position = 0;
        var backingStore = new BinaryReader(stream);

        // bitmap file header is: 42 4D
        if (backingStore.ReadUInt16() != 0x4D42)
        {
            return false;
        }

        var bmpHeaderLength = backingStore.ReadUInt32();

        backingStore.ReadUInt32(); // skip 4 bytes
        var pixelDataOffset = backingStore.ReadUInt32();
        if (bmpHeaderLength != 0 && pixelDataOffset > bmpHeaderLength)
        {
            return false;
        }

        var dibHeaderLength = backingStore.ReadUInt32();
        var isBitmapCoreHeader = dibHeaderLength == 12;
        if (!isBitmapCoreHeader && dibHeaderLength < 16)
        {
            return false;
        }

        if (isBitmapCoreHeader) // check if DIB header is BitmapCoreHeader
        {
            backingStore.ReadUInt32();
        }
        else
        {
            backingStore.ReadInt32();
            backingStore.ReadInt32();
        }

        if (backingStore.ReadUInt16() != 1)
        {
            return false;
        }

        var bpp = backingStore.ReadUInt16();
        switch (bpp)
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

    public static bool IsGif(Stream stream)
    {
        stream.Position = 0;
        // Needs four readable bytes although only three are compared.
        return (new BinaryReader(stream).ReadInt32() & 0xFFFFFF) == 0x464947;
    }

    /// <summary>
    /// Same offsets and values as the byte-array IsTiff: the word at offset 10, optionally followed
    /// by the word at offset 12.
    /// </summary>
    public static bool IsTiff(Stream stream)
    {
        stream.Position = 0;
        var backingStore = new BinaryReader(stream);
        backingStore.ReadUInt16();
        backingStore.ReadUInt16();
        backingStore.ReadUInt16();
        backingStore.ReadUInt16();
        backingStore.ReadUInt16();
        int version = BitUtilities.ReverseUInt16Bytes(backingStore.ReadUInt16());
        if (version == 0x1101)
        {
            return true;
        }

        if (version == 0x0011 && BitUtilities.ReverseUInt16Bytes(backingStore.ReadUInt16()) == 0x02FF)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Same 18-byte check as the byte-array IsWmf, ending with the zero word at offset 16.
    /// </summary>
    public static bool IsWmf(Stream stream)
    {
        stream.Position = 0;
        var backingStore = new BinaryReader(stream);
        var reservedValue = backingStore.ReadInt16();
        if (reservedValue != 1 && reservedValue != 2)
        {
            return false;
        }
        if (backingStore.ReadInt16() != 9)
        {
            return false;
        }
        backingStore.ReadInt16();
        backingStore.ReadInt32();
        backingStore.ReadInt16();
        backingStore.ReadInt32();
        if (backingStore.ReadInt16() != 0)
        {
            return false;
        }
        return true;
    }

    public static bool IsPlaceableWmf(Stream stream)
    {
        stream.Position = 0;
        var backingStore = new BinaryReader(stream);
        if (backingStore.ReadUInt32() != 0x9AC6CDD7)
        {
            return false;
        }
        if (backingStore.ReadInt16() != 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Jumps to absolute offset 40, as the byte version does, so the stream must hold at least 44
    /// bytes.
    /// </summary>
    public static bool IsEmf(Stream stream)
    {
        stream.Position = 0;
        var backingStore = new BinaryReader(stream);
        if (backingStore.ReadUInt32() != 0x00000001)
        {
            return false;
        }

        backingStore.BaseStream.Position = 40;
        if (backingStore.ReadUInt32() != 0x464D4520)
        {
            return false;
        }

        return true;
    }

    public static bool IsMetafile(Stream stream)
    {
        return IsMetafile(DetectFormat(stream));
    }

    public static ImageMetrics ReadPlaceableMetafileInfo(Stream stream)
    {
        stream.Position = 0;
        // Offset 14 skips the bitmap file header; the info header is read from there.
        stream.Position = 14; // bmp header length
        var backingStore = new BinaryReader(stream);
        var bmpInfo = new BitmapInfoHeader2();
        bmpInfo.ReadFrom(backingStore);
        return ImageMetrics.Create(bmpInfo.Width,
            Math.Abs(bmpInfo.Height),
            PixelsPerMeterToDpi(bmpInfo.XPelsPerMeter),
            PixelsPerMeterToDpi(bmpInfo.YPelsPerMeter));
    }

    public static ImageMetrics ReadGifInfo(Stream stream)
    {
        // An absolute position, so no rewind is needed first.
        stream.Position = 6; // gif signature length
        var backingStore = new BinaryReader(stream);
        var width = backingStore.ReadUInt16();
        var height = backingStore.ReadUInt16();
        return ImageMetrics.Create(width, height, 0d, 0d);
    }

    public static ImageMetrics ReadPngInfo(Stream stream)
    {
        var reader = new BigEndianReader3(stream);
        // The reader is created before the position is set; both share the stream, so the walk
        // still starts at offset 8.
        stream.Position = 8;
        bool ended;
        int imageWidth = 0, imageHeight = 0;
        double hres = 0, vres = 0;
        ended = false;
        while (!ended && stream.Position < stream.Length)
        {
            var length = reader.ReadBigUInt32();
            var type = new string(reader.ReadAnsiChars(4));

            if (type == StringTable.GetString(1522885491))
            {
                imageWidth = reader.ReadBigInt32();
                imageHeight = reader.ReadBigInt32();
                stream.Seek(-8, SeekOrigin.Current);
            }
            else if (type == StringTable.GetString(1522885476))
            {
                var x = (int)reader.ReadBigUInt32();
                var y = (int)reader.ReadBigUInt32();

                if (reader.ReadUInt8() == 1) // meters
                {
                    hres = PixelsPerMeterToDpi(x);
                    vres = PixelsPerMeterToDpi(y);
                }

                ended = true;
            }
            else if (type == StringTable.GetString(1522885481))
            {
                ended = true;
            }

            // 4 bytes used for CRC check
            stream.Seek(length + 4, SeekOrigin.Current);
        }

        return ImageMetrics.Create(imageWidth, imageHeight, hres, vres);
    }

    /// <summary>
    /// Same marker walk as the byte overload; the resolution readers seek within the caller's
    /// stream.
    /// </summary>
    public static ImageMetrics ReadJpegInfo(Stream stream)
    {
        stream.Position = 0;
        var reader = new BigEndianReader3(stream);
        reader.ReadBigUInt16();
        ushort marker = reader.ReadBigUInt16();
        var resolution = PointF.Empty;

        // skip segments up to the start of frame
        while ((marker & 0xFFF0) != 0xFFC0 || (marker == 0xFFC4 || marker == 0xFFCC))
        {
            if (!TryReadResolutionSegment(marker, reader, ref resolution))
            {
                var length = reader.ReadBigUInt16();
                stream.Seek(length - 2, SeekOrigin.Current);
            }

            marker = reader.ReadBigUInt16();
        }

        stream.Seek(3, SeekOrigin.Current);
        int height = reader.ReadBigUInt16();
        return ImageMetrics.Create(reader.ReadBigUInt16(), height, resolution.X, resolution.Y);
    }

    public static ImageMetrics ReadExtendedInfo(Stream stream)
    {
        stream.Position = 0;
        // Parses through a BigEndianReader3 positioned at 0 rather than from a byte array.
        var tiffInfo = new TiffImageInfo(new BigEndianReader3(stream));
        return ImageMetrics.Create(tiffInfo.GetImageWidth(), tiffInfo.GetImageLength(), tiffInfo.GetXResolution(), tiffInfo.GetYResolution());
    }

    public static ImageMetrics ReadWmfInfo(Stream stream)
    {
        // The probes move the position, so the placeable branch rewinds before reading the header.
        if (IsWmf(stream))
        {
            return ReadDrawingFileInfo(stream);
        }

        if (IsPlaceableWmf(stream))
        {
            stream.Position = 0;
            var backingStore = new BinaryReader(stream);
            var header = new WmfPlaceableHeader();
            header.Read(backingStore);
            RectangleF bounds = header.GetBounds();
            var metrics = ImageMetrics.Create((int)bounds.Left, (int)bounds.Top, (int)bounds.Right, (int)bounds.Bottom, (double)header.GetInch(), (double)header.GetInch());
            if (metrics.GetWidth() > 0 || metrics.GetHeight() > 0)
            {
                return metrics;
            }

            // ReadDrawingFileInfo rewinds the stream itself.
            return ReadDrawingFileInfo(stream);
        }

        throw new InvalidOperationException(StringTable.GetString(1522885447));
    }

    private static ImageMetrics ReadDrawingFileInfo(Stream stream)
    {
        stream.Position = 0;
        var reader = new DrawingFileReader(stream);
        return ImageMetrics.Create((int)reader.GetSize().Width, (int)reader.GetSize().Height, (double)reader.GetHorizontalDpi(), (double)reader.GetVerticalDpi());
    }

    /// <summary>
    /// Rewinds and reads the header from offset 0, reporting the same fields as the byte overload.
    /// </summary>
    public static ImageMetrics ReadEmfInfo(Stream stream)
    {
        stream.Position = 0;
        var backingStore = new BinaryReader(stream);
        var header = new MetafileHeader();
        header.ReadHeader(backingStore);
        Rectangle bounds = header.GetBounds();
        return ImageMetrics.Create(bounds.Left, bounds.Top, bounds.Right, bounds.Bottom, (double)header.GetWidthMillimeters(), (double)header.GetHeightMillimeters());
    }

    /// <summary>
    /// Same word order and EMU conversion as the byte-array ReadTiffInfo.
    /// </summary>
    public static ImageMetrics ReadTiffInfo(Stream stream)
    {
        stream.Position = 0;
        var backingStore = new BinaryReader(stream);
        backingStore.ReadUInt16();
        int top = BitUtilities.ReverseUInt16Bytes(backingStore.ReadUInt16());
        int left = BitUtilities.ReverseUInt16Bytes(backingStore.ReadUInt16());
        int bottom = BitUtilities.ReverseUInt16Bytes(backingStore.ReadUInt16());
        int right = BitUtilities.ReverseUInt16Bytes(backingStore.ReadUInt16());
        int widthEmu = UnitConverter2.PointsToEmu((double)(right - left));
        int heightEmu = UnitConverter2.PointsToEmu((double)(bottom - top));
        return ImageMetrics.CreateFromEmu(left, top, right, bottom, widthEmu, heightEmu);
    }

    /// <summary>
    /// Save png image at the image's own resolution
    /// </summary>
    /// <param name="fileReadStream"></param>
    /// <returns></returns>
    public static Stream ResizeToPreferredSize(Stream fileReadStream)
    {
        // ReadImageInfo rewinds the stream for detection, and the same stream is then handed to
        // ResizeToSize for decoding.
        var metrics = ReadImageInfo(fileReadStream);
        var resize = new SizeF((float)metrics.GetHorizontalResolution(), (float)metrics.GetVerticalResolution());
        if (resize.Height == 0f && resize.Width != 0f)
        {
            resize = new SizeF(resize.Width, resize.Width);
        }
        else if (resize.Height != 0f && resize.Width == 0f)
        {
            resize = new SizeF(resize.Height, resize.Height);
        }
        else if (resize.Height == 0f && resize.Width == 0f)
        {
            resize = new SizeF(96f, 96f);
        }

        return ResizeToSize(fileReadStream, resize);
    }

    /// <summary>
    /// Save png image at specific resolution
    /// </summary>
    /// <param name="sourceStream"></param>
    /// <param name="requestedSize"></param>
    /// <returns></returns>
    public static Stream ResizeToSize(Stream sourceStream, SizeF requestedSize)
    {
        using (var src = Image.FromStream(sourceStream))
        {
            int dpi;
            var size = new Size();
            // Same halving search as the byte overload, starting at 300 dpi.
            for (dpi = 300; true; dpi /= 2)
            {
                var kw = dpi / requestedSize.Height;
                var kh = dpi / requestedSize.Width;

                size.Width = (int)(src.Size.Width * kh);
                size.Height = (int)(src.Size.Height * kw);

                // check maximum size of result image
                if (!IsTooLarge(size.Width, size.Height))
                {
                    break;
                }
            }

            using (var dst = new Bitmap(size.Width, size.Height))
            {
                dst.SetResolution(dpi, dpi);
                using (var graph = CreateGraphics(dst))
                {
                    graph.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    graph.DrawImage(src, 0, 0);
                }

                // The PNG goes to a new TempFileStream, which is not disposed here, so the caller
                // owns it.
                var result = new TempFileStream();
                dst.Save(result, ImageFormat.Png);
                return result;
            }
        }
    }
}
