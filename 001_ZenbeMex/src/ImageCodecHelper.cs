/*
 * Sniffs an image type from the leading bytes of a byte array or seekable stream, reads width,
 * height and resolution for each detected type, and builds or rewrites raw image byte blocks.
 * DetectFormat runs a fixed chain of header probes, rewinding to the caller's position after each
 * one, and the first probe that matches decides the ImageFormat3 value. LoadStreamAs then sends
 * the stream to a per-format metric reader and restores the position afterwards. Other helpers
 * assemble bitmap and metafile byte layouts, write a resolution into chunked or marker-segmented
 * streams, and classify pixel content. The only shared state is the lazily loaded profile byte
 * cache, which is guarded by a lock.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Xml;

/// <summary>
/// Содержит методы для работы с изображениями.
/// </summary>
internal static class ImageCodecHelper
{
    /// <summary>
    /// Cached resource bytes that LoadProfileBytes fills once. The field is volatile so its
    /// unlocked first null check sees a value published by another thread.
    /// </summary>
    private static volatile byte[] profileBytes;
    /// <summary>
    /// Used only by LoadProfileBytes to serialise the first load of profileBytes.
    /// </summary>
    private static readonly object profileLock = new object();

    /// <summary>
    /// Определяет тип изображения и возвращает его.
    /// </summary>
    /// <param name="data">Данные с начала файла изображения.</param>
    /// <returns>Тип изображения.</returns>
    public static ImageFormat3 DetectFormat(byte[] data)
    {
        // Null or empty input returns Unknown before any stream is created.
        if (data == null || data.Length == 0)
            return ImageFormat3.Unknown;

        MemoryStream stream = new MemoryStream(data);
        try
        {
            // The bytes pass through PayloadCodec.UnwrapStream before probing, and the finally
            // block disposes the wrapping MemoryStream once detection returns.
            return DetectFormat(PayloadCodec.UnwrapStream(stream));
        }
        finally
        {
            ((IDisposable)stream).Dispose();
        }
    }

    /// <summary>
    /// Определяет тип изображения и возвращает его.
    /// </summary>
    /// <param name="stream">Поток-источник изображения.</param>
    /// <returns>Тип изображения.</returns>
    public static ImageFormat3 DetectFormat(Stream stream)
    {
        // Reading Length needs a seekable stream, and so do the Position resets below.
        if (stream == null)
            return ImageFormat3.Unknown;
        // A zero-length stream returns Unknown without running any probe.
        if (stream.Length == 0L)
            return ImageFormat3.Unknown;

        // Saved so that every probe reads from the same starting offset. The probes consume bytes,
        // and several seek to absolute offsets.
        long position = stream.Position;

        try
        {
            // The probes run in a fixed order and the first match wins, so input that passes two
            // probes gets the earlier format. Each probe is followed by a Position reset because
            // probes consume bytes.
            bool isWmf = HasWmfHeader(stream);
            stream.Position = position;
            if (isWmf)
                return ImageFormat3.Wmf;

            bool isPlaceableWmf = HasPlaceableWmfKey(stream);
            stream.Position = position;
            if (isPlaceableWmf)
                return ImageFormat3.Wmf;

            bool isEmf = HasEmfHeader(stream);
            stream.Position = position;
            if (isEmf)
                return ImageFormat3.Emf;

            bool isJpeg = HasJpegStartMarker(stream);
            stream.Position = position;
            if (isJpeg)
                return ImageFormat3.Jpeg;

            bool isPng = HasPngSignature(stream);
            stream.Position = position;
            if (isPng)
                return ImageFormat3.Png;

            bool isBmp = HasBmpHeader(stream);
            stream.Position = position;
            if (isBmp)
                return ImageFormat3.Bmp;

            // The IsTiffLike probe maps to Pict here. The following probe repeats the same check
            // after a 512-byte prefix and maps to Pict too.
            bool isPict = IsTiffLike(stream);
            stream.Position = position;
            if (isPict)
                return ImageFormat3.Pict;

            bool isPictAtOffset = HasSignatureAtOffset512(stream);
            stream.Position = position;
            if (isPictAtOffset)
                return ImageFormat3.Pict;

            bool isGif = HasGifSignature(stream);
            stream.Position = position;
            if (isGif)
                return ImageFormat3.Gif;

            // The IsJpegStream probe delegates to JpegReader.IsJpeg, and in this chain its result
            // maps to ImageFormat3.Tiff. Input already matched by HasJpegStartMarker never gets
            // this far.
            bool isTiff = IsJpegStream(stream);
            stream.Position = position;
            if (isTiff)
                return ImageFormat3.Tiff;

            bool isPdf = HasPdfHeader(stream);
            stream.Position = position;
            if (isPdf)
                return ImageFormat3.Pdf;

            bool isSvg = IsSvgStream(stream);
            stream.Position = position;
            if (isSvg)
                return ImageFormat3.Svg;

            bool isHeif = HasFileTypeBox(stream);
            stream.Position = position;
            if (isHeif)
                return ImageFormat3.Heif;

            bool isIcon = HasIconHeader(stream);
            stream.Position = position;
            if (isIcon)
                return ImageFormat3.Icon;

            // This is the last probe in the chain. It compares the first four bytes with a lookup
            // string.
            bool isWebP = HasFourCcAtStart(stream);
            stream.Position = position;
            if (isWebP)
                return ImageFormat3.WebP;
        }
        catch
        {
        }

        // This is reached when no probe matched or when any probe threw, for example on a short
        // stream. Both cases rewind the stream and report Unknown.
        stream.Position = position;
        return ImageFormat3.Unknown;
    }

    public static ImageInfo2 LoadFile(string fileName)
    {
        // The file is opened read-only, and the finally block disposes it as soon as
        // LoadFromStream returns.
        FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
        try
        {
            return LoadFromStream((Stream)stream);
        }
        finally
        {
            ((IDisposable)stream).Dispose();
        }
    }

    public static ImageInfo2 LoadFromStream(Stream stream)
    {
        // DetectFormat restores the position it started from, so the loader reads from the same
        // offset that detection used.
        return LoadStreamAs(stream, DetectFormat(stream));
    }

    public static ImageInfo2 LoadFromBytes(byte[] data)
    {
        return LoadBytesAs(data, DetectFormat(data));
    }

    public static ImageInfo2 LoadBytesAs(byte[] data, ImageFormat3 format)
    {
        return LoadStreamAs(new MemoryStream(data), format);
    }

    public static ImageInfo2 LoadStreamAs(Stream stream, ImageFormat3 format)
    {
        // Each loader moves the stream, sometimes to absolute offsets. Restoring this position at
        // the end lets the caller reuse the stream.
        long position = stream.Position;

        ImageInfo2 temf;
        switch (format)
        {
            // Emf and Wmf both read their metrics through LoadTiffInfo, which uses GeometryBounds.
            // Pict goes to LoadDibInfo, which rechecks the 512-byte prefix case.
            case ImageFormat3.Emf:
            case ImageFormat3.Wmf:
                temf = LoadTiffInfo(stream);
                break;
            case ImageFormat3.Pict:
                temf = LoadDibInfo(stream);
                break;
            case ImageFormat3.Bmp:
                temf = LoadRasterInfo(stream);
                break;
            case ImageFormat3.Png:
                temf = LoadPngInfo(stream);
                break;
            case ImageFormat3.Jpeg:
                temf = LoadJpegInfo(stream);
                break;
            case ImageFormat3.Gif:
                temf = LoadGifInfo(stream);
                break;
            case ImageFormat3.Tiff:
                temf = LoadJpegMetadata(stream);
                break;
            case ImageFormat3.Icon:
                temf = LoadFrameAt(stream, 0);
                break;
            case ImageFormat3.WebP:
                temf = LoadBmpInfo(stream);
                break;
            default:
                // Svg, Pdf, Heif and Unknown have no case, so they all get a fixed 100 x 100
                // result at 96 dpi.
                temf = ImageInfo2.Create(100, 100, 96.0);
                break;
        }

        stream.Position = position;
        return temf;
    }

    public static bool IsJpegData(byte[] data)
    {
        return JpegReader.IsJpeg(data);
    }

    public static bool IsJpegStream(Stream stream)
    {
        return JpegReader.IsJpeg(stream);
    }

    public static bool IsJpegBytes(byte[] data)
    {
        MemoryStream stream = new MemoryStream(data);
        try
        {
            return HasJpegStartMarker(stream);
        }
        finally
        {
            ((IDisposable)stream).Dispose();
        }
    }

    public static bool HasJpegStartMarker(Stream stream)
    {
        // The reader is not disposed because disposing a BinaryReader closes its base stream,
        // which callers such as DetectFormat keep using.
        BinaryReader binaryReader = new BinaryReader(stream);
        try
        {
            // BinaryReader reads little-endian, so the first two bytes form one 16-bit value that
            // is compared with a fixed number. With fewer than two bytes, EndOfStreamException
            // makes the result false.
            return (int)binaryReader.ReadUInt16() == 55551;
        }
        catch (EndOfStreamException ex)
        {
            return false;
        }
    }

    public static bool HasJpegStartMarker(byte[] data)
    {
        MemoryStream stream = new MemoryStream(data);
        try
        {
            return HasPngSignature(stream);
        }
        finally
        {
            ((IDisposable)stream).Dispose();
        }
    }

    public static bool HasPngSignature(Stream stream)
    {
        BinaryReader binaryReader = new BinaryReader(stream);
        try
        {
            // Eight bytes are read as two little-endian uint32 values and compared in order.
            // Because of the short-circuit, the second value is read only when the first one
            // matches.
            if ((int)binaryReader.ReadUInt32() != 1196314761 || (int)binaryReader.ReadUInt32() != 169478669)
                return false;
        }
        catch (EndOfStreamException ex)
        {
            return false;
        }

        return true;
    }

    public static bool HasPngSignature(byte[] data)
    {
        MemoryStream stream = new MemoryStream(data);
        try
        {
            return HasBmpHeader(stream);
        }
        finally
        {
            ((IDisposable)stream).Dispose();
        }
    }

    public static bool HasBmpHeader(Stream stream)
    {
        BinaryReader binaryReader = new BinaryReader(stream);

        try
        {
            int magic = binaryReader.ReadUInt16(); // "BM"
            if (magic != 0x4D42)
                return false;

            // The file size and pixel-data offset are read here. The 4 reserved bytes between them
            // are skipped without a check.
            uint fileSize = binaryReader.ReadUInt32();
            binaryReader.ReadUInt32(); // reserved
            uint pixelDataOffset = binaryReader.ReadUInt32();

            // A file size of zero skips the bound check. Otherwise an offset past the stated size
            // rejects the header. Example: fileSize 1000 with offset 1078 returns false.
            if (fileSize > 0 && pixelDataOffset > fileSize)
                return false;

            // DIB header
            uint dibHeaderSize = binaryReader.ReadUInt32();
            // A 12-byte header stores width and height as two 16-bit values, which are consumed
            // together as one uint32. Any other size below 16 is rejected, and sizes of 16 or more
            // use two 32-bit fields.
            bool isCoreHeader = dibHeaderSize == 12;

            if (!isCoreHeader && dibHeaderSize < 16)
                return false;

            if (isCoreHeader)
            {
                binaryReader.ReadUInt32(); // Width and height
            }
            else
            {
                binaryReader.ReadInt32(); // Width
                binaryReader.ReadInt32(); // Height
            }

            // The plane count must be exactly 1 before the bit depth is examined.
            if (binaryReader.ReadUInt16() != 1)
                return false; // Number of color planes

            ushort bitsPerPixel = binaryReader.ReadUInt16();
            // A bit depth outside this list falls through to the false at the end. Example: 2 bits
            // per pixel returns false.
            List<ushort> validBmpBitDepths = new List<ushort> { 1, 4, 8, 16, 24, 32 };

            if (validBmpBitDepths.Contains(bitsPerPixel))
                return true;
        }
        catch (EndOfStreamException)
        {
            return false;
        }

        return false;
    }

    public static bool HasBmpHeader(byte[] data)
    {
        MemoryStream stream = new MemoryStream(data);
        try
        {
            return HasGifSignature(stream);
        }
        finally
        {
            ((IDisposable)stream).Dispose();
        }
    }

    public static bool HasGifSignature(Stream stream)
    {
        BinaryReader reader = new BinaryReader(stream);
        // CanRead checks that 4 bytes are available. This method has no EndOfStreamException
        // handler, so ReadInt32 must not run short.
        if (!StreamUtil.CanRead(reader, 4))
            return false;

        // The mask keeps the low 24 bits of a little-endian int32, which are the first three
        // bytes. The fourth byte is read but ignored.
        return (reader.ReadInt32() & 0xFFFFFF) == 4606279;
    }

    public static bool HasGifSignature(byte[] data)
    {
        MemoryStream stream = new MemoryStream(data);
        try
        {
            return IsTiffLike(stream);
        }
        finally
        {
            ((IDisposable)stream).Dispose();
        }
    }

    public static bool HasSignatureAtOffset512(byte[] data)
    {
        MemoryStream stream = new MemoryStream(data);
        try
        {
            return HasSignatureAtOffset512(stream);
        }
        finally
        {
            ((IDisposable)stream).Dispose();
        }
    }

    public static bool HasSignatureAtOffset512(Stream stream)
    {
        // Streams of 524 bytes or fewer are rejected. The seek that follows is absolute, whatever
        // the caller's position, and it leaves the stream moved.
        if (stream.Length <= 524L)
            return false;

        stream.Position = 512L;
        return IsTiffLike(stream);
    }

    public static bool IsTiffLike(Stream stream)
    {
        BinaryReader binaryReader = new BinaryReader(stream);

        try
        {
            // The first 10 bytes are skipped without any check.
            binaryReader.ReadUInt16();
            binaryReader.ReadUInt16();
            binaryReader.ReadUInt16();
            binaryReader.ReadUInt16();
            binaryReader.ReadUInt16();

            // The 16-bit value at offset 10 is passed through BitOperations2.ReverseBytes before
            // it is compared.
            int num = (int)BitOperations2.ReverseBytes(binaryReader.ReadUInt16());

            // With 17, the next reversed value at offset 12 must equal 767. With 273, ten more
            // bytes are skipped and the bytes at offsets 22 and 23 must be 17 and 1. Any other
            // value returns false.
            if (num != 17)
            {
                if (num == 273)
                {
                    binaryReader.ReadUInt16();
                    binaryReader.ReadUInt16();
                    binaryReader.ReadUInt16();
                    binaryReader.ReadUInt16();
                    binaryReader.ReadUInt16();
                    if ((int)binaryReader.ReadByte() == 17 && (int)binaryReader.ReadByte() == 1)
                        return true;
                }
            }
            else if (BitOperations2.ReverseBytes(binaryReader.ReadUInt16()) == 767)
                return true;
        }
        catch (EndOfStreamException ex)
        {
            return false;
        }

        return false;
    }

    public static bool IsTiffLike(byte[] data)
    {
        MemoryStream stream = new MemoryStream(data);
        try
        {
            return HasDibHeaderSize(stream);
        }
        finally
        {
            ((IDisposable)stream).Dispose();
        }
    }

    public static bool HasDibHeaderSize(Stream stream)
    {
        // The position is saved, but the check always reads the first two bytes of the stream,
        // wherever the caller was.
        long position = stream.Position;
        stream.Position = 0L;

        if (stream.Length < 2L)
            return false;

        byte[] bytes = new byte[2];
        StreamUtil.ReadExactly(stream, bytes, 0, 2);
        stream.Position = position;
        // The first two bytes, read little-endian, must equal 40, which means byte 40 followed by
        // byte 0.
        return BitConverter.ToUInt16(bytes, 0) == 40;
    }

    public static bool HasDibHeaderSize(byte[] data)
    {
        MemoryStream stream = new MemoryStream(data);
        try
        {
            return HasIconHeader(stream);
        }
        finally
        {
            ((IDisposable)stream).Dispose();
        }
    }

    public static bool HasIconHeader(Stream stream)
    {
        BinaryReader binaryReader = new BinaryReader(stream);

        try
        {
            // The header must be a 16-bit 0, then a 16-bit 1, then an entry count of at least 1.
            if ((int)binaryReader.ReadUInt16() != 0)
                return false;

            int num = (int)binaryReader.ReadUInt16();

            if (num != 1)
                return false;

            int num2 = (int)binaryReader.ReadUInt16();

            if (num2 < 1)
                return false;

            // Each entry is 16 bytes, and every entry is checked. In each one, 3 bytes are
            // skipped, the fourth must be 0, the next 16-bit value must be 0 or 1, and 10 bytes
            // follow. Example: 2 entries need 6 + 32 = 38 bytes, and a shorter stream returns
            // false through EndOfStreamException.
            for (int i = 0; i < num2; i++)
            {
                binaryReader.ReadByte();
                binaryReader.ReadByte();
                binaryReader.ReadByte();

                if ((int)binaryReader.ReadByte() != 0)
                    return false;

                int num3 = (int)binaryReader.ReadUInt16();

                if (num3 != 0 && num3 != 1)
                    return false;

                binaryReader.ReadUInt16();
                binaryReader.ReadUInt32();
                binaryReader.ReadUInt32();
            }
        }
        catch (EndOfStreamException ex)
        {
            return false;
        }

        return true;
    }

    public static bool HasIconHeader(byte[] data)
    {
        MemoryStream stream = new MemoryStream(data);
        try
        {
            return HasWmfHeader(stream);
        }
        finally
        {
            ((IDisposable)stream).Dispose();
        }
    }

    public static bool HasWmfHeader(Stream stream)
    {
        // The 18-byte minimum is measured against the whole stream, not against what remains after
        // Position. There is no exception handler, so a read error reaches the caller.
        // DetectFormat swallows it.
        if (stream.Length < 18L)
            return false;

        BinaryReader binaryReader = new BinaryReader(stream);

        // The first 16-bit value must be 1 or 2, and the second must be 9. Then 12 bytes are
        // skipped.
        int num = (int)binaryReader.ReadInt16();
        if (num != 1 && num != 2)
            return false;

        if ((int)binaryReader.ReadInt16() != 9)
            return false;

        binaryReader.ReadInt16();
        binaryReader.ReadInt32();
        binaryReader.ReadInt16();
        binaryReader.ReadInt32();

        // The value at offset 16 must be 0. The headers written by BuildWmfWrapper and
        // BuildSimpleHeader pass: they write 1, then 9, and a 0 at offset 16.
        return (int)binaryReader.ReadInt16() == 0;
    }

    public static bool HasWmfHeader(byte[] data)
    {
        MemoryStream stream = new MemoryStream(data);
        try
        {
            return HasPlaceableWmfKey(stream);
        }
        finally
        {
            ((IDisposable)stream).Dispose();
        }
    }

    public static bool HasPlaceableWmfKey(Stream stream)
    {
        BinaryReader binaryReader = new BinaryReader(stream);
        // Six bytes are needed: a uint32 followed by an int16.
        if (!StreamUtil.CanRead(binaryReader, 6))
            return false;

        // The constant equals the first two ushorts that BuildPlaceableHeader writes, read back as
        // one little-endian uint32: 39622 * 65536 + 52695 = 2596720087. The zero int16 that
        // BuildPlaceableHeader writes next is the value the following check expects.
        if (binaryReader.ReadUInt32() != 2596720087u)
            return false;

        return (int)binaryReader.ReadInt16() == 0;
    }

    public static bool IsIconOrWmf(byte[] data)
    {
        return HasIconHeader(data) || HasWmfHeader(data);
    }

    public static bool IsJpegFormat(ImageFormat3 format)
    {
        // Returns true only for Wmf or Emf. Every other format returns false.
        if (format != ImageFormat3.Wmf)
            return format == ImageFormat3.Emf;

        return true;
    }

    public static bool IsJpegFormatBytes(byte[] data)
    {
        return IsJpegFormat(DetectFormat(data));
    }

    public static StringCollection ReadMetadataBlock(byte[] data)
    {
        // Emf data goes to XmpReader and Wmf data goes to MetadataReader. Any other detected
        // format returns null.
        ImageFormat3 fmt = DetectFormat(data);
        if (fmt != ImageFormat3.Emf)
        {
            if (fmt == ImageFormat3.Wmf)
                return MetadataReader.ReadStrings(data);
        }
        else
            return XmpReader.ReadStrings(data);

        return null;
    }

    public static ExecutableKind DetectVectorOrExecutable(Stream st)
    {
        // The stream is rewound to 0, and up to 256 leading bytes are taken for the two byte-array
        // checks.
        st.Position = 0L;
        byte[] bytes = StreamUtil.ReadBytes(st, 256);

        // The first check that passes decides the ExecutableKind. If neither passes,
        // ClassifyExecutable continues from the stream's current position.
        if (HasIconHeader(bytes))
            return ExecutableKind.Wmf;

        if (HasWmfHeader(bytes))
            return ExecutableKind.PlaceableWmf;

        return ClassifyExecutable(st);
    }

    public static bool HasEmfHeader(byte[] data)
    {
        MemoryStream stream = new MemoryStream(data);
        try
        {
            return HasEmfHeader(stream);
        }
        finally
        {
            ((IDisposable)stream).Dispose();
        }
    }

    public static bool HasEmfHeader(Stream stream)
    {
        BinaryReader binaryReader = new BinaryReader(stream);
        // 44 bytes cover the first uint32 plus the uint32 at absolute offset 40.
        if (!StreamUtil.CanRead(binaryReader, 44))
            return false;

        if (binaryReader.ReadUInt32() != 1u)
            return false;

        // The jump is to absolute offset 40, not relative to where the stream started.
        binaryReader.BaseStream.Position = 40L;

        return binaryReader.ReadUInt32() == 1179469088u;
    }

    public static ExecutableKind ClassifyExecutable(Stream st)
    {
        // ClassifyExecutable returns None unless HasEmfHeader passes on the next 512 bytes read
        // from the stream.
        if (!HasEmfHeader(StreamUtil.ReadBytes(st, 512)))
            return ExecutableKind.None;

        BinaryReader binaryReader = new BinaryReader(st);
        binaryReader.ReadUInt32();
        // The second uint32 is used as an absolute offset, and the reader seeks straight to it.
        uint num = binaryReader.ReadUInt32();

        binaryReader.BaseStream.Position = (long)num;
        // The uint32 at that offset must be 70. Otherwise the result is plain Emf.
        if (binaryReader.ReadUInt32() != 70u)
            return ExecutableKind.Emf;

        // Two int32 values are skipped before a fixed int32 is compared. A mismatch ends in Emf.
        binaryReader.ReadInt32();
        binaryReader.ReadInt32();
        if (binaryReader.ReadInt32() == 726027589)
        {
            if ((int)binaryReader.ReadUInt16() != 16385)
                return ExecutableKind.Emf;

            // The next 16-bit value must be 16385 (0x4001). After it, the low bit of the following
            // 16-bit value picks the result: 1 gives EmfPlusDual and 0 gives EmfPlusOnly.
            return ((int)binaryReader.ReadUInt16() & 1) == 1 ? ExecutableKind.EmfPlusDual : ExecutableKind.EmfPlusOnly;
        }

        return ExecutableKind.Emf;
    }

    public static bool HasPdfHeader(Stream stream)
    {
        return HasPdfMagic(StreamUtil.ReadBytes(stream, 4));
    }

    public static bool HasPdfMagic(byte[] bytes)
    {
        // Four fixed byte values are compared at indices 0 through 3, and null input returns
        // false.
        if (bytes != null && (int)bytes[0] == 37 && (int)bytes[1] == 80 && ((int)bytes[2] == 68 && (int)bytes[3] == 70))
            return true;

        return false;
    }

    public static bool IsSvgBytes(byte[] data)
    {
        // HasItems rejects empty input before any stream is built. Any exception during the check
        // also yields false.
        if (!ArrayUtil2.HasItems(data))
            return false;

        try
        {
            MemoryStream stream = new MemoryStream(data);
            try
            {
                return IsSvgStream(stream);
            }
            finally
            {
                ((IDisposable)stream).Dispose();
            }
        }
        catch (Exception ex)
        {
            return false;
        }
    }

    public static bool IsSvgStream(Stream stream)
    {
        // LooksLikeXml rewinds the stream to 0, so XmlReaderWrapper parses from the very start.
        if (!LooksLikeXml(stream))
            return false;

        try
        {
            XmlReaderWrapper xmlReaderEx = new XmlReaderWrapper(stream);
            // The root element's local name is compared with a lookup string. Malformed XML raises
            // XmlException, which returns false.
            if (xmlReaderEx.GetLocalName() != StringTable2.Lookup(-2076875196))
                return false;
        }
        catch (XmlException ex)
        {
            return false;
        }

        return true;
    }

    public static bool HasFileTypeBox(byte[] data)
    {
        MemoryStream stream = new MemoryStream(data);
        try
        {
            return HasFileTypeBox(stream);
        }
        finally
        {
            ((IDisposable)stream).Dispose();
        }
    }

    public static bool HasFileTypeBox(Stream stream)
    {
        // At least 16 bytes must remain after the current position. Otherwise the check returns
        // false without reading.
        if (stream.Position + 16L > stream.Length)
            return false;

        BinaryReader reader = new BinaryReader(stream);
        // Six ASCII characters are taken from bytes 4 to 9 of the 16 bytes read. Rewinding by 16
        // leaves the caller's position unchanged.
        string temstr = Encoding.ASCII.GetString(reader.ReadBytes(16), 4, 6);
        stream.Position -= 16L;

        return temstr == StringTable2.Lookup(-2076917394);
    }

    public static bool HasFourCcAtStart(Stream stream)
    {
        // At least 4 bytes must remain after the current position. The tag is read and then
        // rewound, so the position is unchanged.
        if (stream.Position + 4L > stream.Length)
            return false;

        BinaryReader stmread = new BinaryReader(stream);
        string temstr = Encoding.ASCII.GetString(stmread.ReadBytes(4), 0, 4);
        stream.Position -= 4L;

        return temstr == StringTable2.Lookup(-2076917351);
    }

    public static byte[] ReadBlockBytes(BinaryReader stmread, int tecbBits)
    {
        // tecbBits is the total byte budget measured from this start position. The image length
        // passed on is whatever remains after the record and colour table. Example: a 1000-byte
        // budget with 48 bytes consumed leaves 952 image bytes.
        long fposStart = stmread.BaseStream.Position;
        ShapeRecord blic = DrawingRecord2.ReadRecord(stmread);
        byte[] colors = ReadColorTable(stmread, blic, tecbBits, fposStart);
        int num = (int)(stmread.BaseStream.Position - fposStart);
        return BuildImageBlock((DrawingRecord2)blic, colors, stmread, tecbBits - num);
    }

    private static byte[] ReadColorTable(
      BinaryReader stmread,
      ShapeRecord blic,
      int tecbBits,
      long fposStart)
    {
        byte[] buffer = new byte[0];
        // The table is read only if it fits strictly inside the budget. Otherwise it stays empty.
        // Example: 40 bytes consumed, GetKind 1024, budget 1000: 1064 is not below 1000, so
        // nothing is read.
        if (stmread.BaseStream.Position - fposStart + blic.GetKind() < tecbBits)
        {
            int num = blic.GetKind();
            buffer = stmread.ReadBytes(num);
        }
        return buffer;
    }

    internal static int ComputeRowBytes(ColorDepthKind Type, int bmBitsPixel, int bmClrUsed)
    {
        // 16 or 32 bits with Bitfields returns 12. Any other depth above 8 returns 0.
        if (bmBitsPixel == 32 || bmBitsPixel == 16)
        {
            if (Type == ColorDepthKind.Bitfields)
                return 12;
        }
        if (bmBitsPixel > 8)
            return 0;
        // The result is one 4-byte entry per colour, and a zero count means 2^bits entries.
        // Example: 8 bits with count 0 gives 256 * 4 = 1024, and 4 bits with count 10 gives 40.
        int num1 = bmClrUsed == 0 ? 1 << bmBitsPixel : bmClrUsed;
        int num2 = 4;
        return num1 * num2;
    }

    public static byte[] ReadBlockBytesSized(
      BinaryReader stmread,
      int tecbBits,
      int tecbInfh,
      int tecbImage)
    {
        long position = stmread.BaseStream.Position;
        ShapeRecord record = DrawingRecord2.ReadRecord(stmread);
        // The record's left and top values are replaced by the supplied values before the block is
        // built, so the header carries the caller's numbers.
        record.SetLeft(tecbInfh);
        record.SetTop(tecbImage);
        byte[] colors = ReadColorTable(stmread, record, tecbBits, position);
        int num = (int)(stmread.BaseStream.Position - position);
        return BuildImageBlock((DrawingRecord2)record, colors, stmread, tecbBits - num);
    }

    public static byte[] ReadBlockBytesAt(BinaryReader stmread, int tecbBits, int tecbImage)
    {
        int position = (int)stmread.BaseStream.Position;
        ShapeRecord record = DrawingRecord2.ReadRecord(stmread);
        // GetKind bytes are read here unconditionally, without the budget check that
        // ReadColorTable applies.
        int tecbInfh = record.GetKind();
        byte[] tepbbiColrs = stmread.ReadBytes(tecbInfh);
        // The reader jumps to start + tecbBits however much the record and table consumed, and
        // tecbImage bytes are then copied from there.
        stmread.BaseStream.Position = position + tecbBits;
        return BuildImageBlock((DrawingRecord2)record, tepbbiColrs, stmread, tecbImage);
    }

    internal static byte[] BuildImageBlock(
      DrawingRecord2 tpbbi,
      ColorValue2[] tepbbiColrs,
      BinaryReader stmread,
      int tecbImage)
    {
        return BuildImageBlock(tpbbi, ToPaletteBytes(tepbbiColrs), stmread, tecbImage);
    }

    private static byte[] ToPaletteBytes(ColorValue2[] colors)
    {
        // Each colour becomes 4 bytes in blue, green, red, 0 order. Example: a 2-colour array
        // yields 8 bytes.
        byte[] buffer = new byte[colors.Length * 4];
        for (int index = 0; index < colors.Length; ++index)
        {
            buffer[4 * index] = (byte)colors[index].GetBlue();
            buffer[4 * index + 1] = (byte)colors[index].GetGreen();
            buffer[4 * index + 2] = (byte)colors[index].GetRed();
            buffer[4 * index + 3] = 0;
        }
        return buffer;
    }

    internal static byte[] BuildImageBlock(
      DrawingRecord2 tpbbi,
      byte[] tepbbiColrs,
      BinaryReader stmread,
      int tecbImage)
    {
        // The header space is 14 bytes, plus the record size, plus the palette length, and it also
        // becomes DataOffset. Example: record 40 and palette 8 give 62, and 100 image bytes give a
        // 162-byte array.
        int tecbInfh = 14 + tpbbi.GetSize() + tepbbiColrs.Length;
        uint num1 = (uint)(tecbInfh + tecbImage);
        uint num2 = (uint)tecbInfh;
        byte[] data = new byte[(int)num1];
        MemoryStream memoryStream = new MemoryStream(data);
        try
        {
            BinaryWriter binaryWriter = new BinaryWriter((Stream)memoryStream);
            new BitmapFileHeader()
            {
                FileSize = num1,
                DataOffset = num2
            }.Write(binaryWriter);
            tpbbi.WriteTo(binaryWriter);
            binaryWriter.Write(tepbbiColrs);
            binaryWriter.Flush();
            // Image bytes are read from stmread straight into the array after the header space,
            // filling up to tecbImage bytes.
            stmread.Read(data, tecbInfh, tecbImage);
            return data;
        }
        finally
        {
            ((IDisposable)memoryStream).Dispose();
        }
    }

    public static byte[] BuildBitmapData(
      int bmptWeight,
      int bmptHeght,
      int tebmBitsWeight,
      int tebmBitsHeght,
      int tebmPlanes,
      int tebmBitDepth,
      int tebmRowBytesLwa,
      byte[] temdArrImageBits)
    {
        // This uses a two-entry palette, Black first and White second.
        return BuildBitmapDataWithPalette(bmptWeight, bmptHeght, tebmBitsWeight, tebmBitsHeght, tebmPlanes, tebmBitDepth, tebmRowBytesLwa, temdArrImageBits, new ColorValue2[2]
        {
      ColorValue2.Black,
      ColorValue2.White
        });
    }

    public static byte[] BuildBitmapDataWithPalette(
      int bmptWeight,
      int bmptHeght,
      int tebmBitsWeight,
      int tebmBitsHeght,
      int tebmPlanes,
      int tebmBitDepth,
      int tebmRowBytesLwa,
      byte[] temdArrImageBits,
      ColorValue2[] tepbbiColrs)
    {
        // A plane count other than 1 throws. A bit depth other than 1 returns null without
        // building anything.
        if (tebmPlanes != 1)
            throw new InvalidOperationException(StringTable2.Lookup(-2076917354));
        if (tebmBitDepth != 1)
            return (byte[])null;

        // The array is sized to 62 header bytes plus the larger of twice the input length and
        // padded row bytes times rows. Example: 3-byte rows padded to 4 with 10 rows and 30 input
        // bytes gives 62 + max(60, 40) = 122.
        int paddedRowBytes = MathUtil.AlignUp((long)tebmRowBytesLwa, 4);
        int num1 = 62 + Math.Max(temdArrImageBits.Length * 2, paddedRowBytes * bmptHeght);
        byte[] buffer = new byte[num1];
        MemoryStream stream = new MemoryStream(buffer);
        try
        {
            BinaryWriter binaryWriter = new BinaryWriter((Stream)stream);
            byte[] dibData = buffer;
            BitmapFileHeader header = new BitmapFileHeader()
            {
                FileSize = (uint)num1,
                DataOffset = 62u
            };
            header.Write(binaryWriter);
            ShapeRecord tpbbi = new ShapeRecord();
            tpbbi.SetLeft(bmptWeight);
            tpbbi.SetTop(bmptHeght);
            tpbbi.SetWidth((ushort)tebmPlanes);
            tpbbi.SetHeight((ushort)tebmBitDepth);
            tpbbi.SetX(tebmBitsWeight);
            tpbbi.SetY(tebmBitsHeght);
            tpbbi.WriteTo(binaryWriter);
            binaryWriter.Write(ToPaletteBytes(tepbbiColrs));
            binaryWriter.Flush();
            // The padding count is the difference between MathUtil.AlignUp's result and the raw
            // row length. Each row gets that many zero bytes.
            int num2 = MathUtil.AlignUp((long)tebmRowBytesLwa, 4) - tebmRowBytesLwa;
            var num3 = num2;
            int desIndex = (int)header.DataOffset;
            // Source rows are copied last row first, starting at offset 62, so the output stores
            // rows bottom-up.
            for (int index1 = bmptHeght - 1; index1 >= 0; --index1)
            {
                for (int index2 = 0; index2 < tebmRowBytesLwa; ++index2)
                {
                    int index3 = index1 * tebmRowBytesLwa + index2;
                    dibData[desIndex] = temdArrImageBits[index3];
                    ++desIndex;
                }
                for (int index = 0; index < num3; ++index)
                {
                    dibData[desIndex] = (byte)0;
                    ++desIndex;
                }
            }
            return dibData;
        }
        finally
        {
            ((IDisposable)stream).Dispose();
        }
    }

    public static ImageInfo2 LoadRasterInfo(byte[] data)
    {
        MemoryStream stream = new MemoryStream(data);
        try
        {
            return LoadRasterInfo(stream);
        }
        finally
        {
            ((IDisposable)stream).Dispose();
        }
    }

    public static ImageInfo2 LoadRasterInfo(Stream stream)
    {
        // The first 14 bytes are skipped, and the record is read from offset 14.
        stream.Position = 14L;
        BinaryReader reader = new BinaryReader(stream);
        ShapeRecord tpbbi = DrawingRecord2.ReadRecord(reader);
        // The height uses Math.Abs, so a negative stored height gives a positive result. Both
        // resolutions go through PixelsPerMeterToDpi.
        return ImageInfo2.Create(tpbbi.GetLeft(), Math.Abs(tpbbi.GetTop()), PixelsPerMeterToDpi((long)tpbbi.GetX()), PixelsPerMeterToDpi((long)tpbbi.GetY()));
    }

    public static ImageInfo2 LoadGifInfo(byte[] data)
    {
        MemoryStream stream = new MemoryStream(data);
        try
        {
            return LoadGifInfo(stream);
        }
        finally
        {
            ((IDisposable)stream).Dispose();
        }
    }

    public static ImageInfo2 LoadGifInfo(Stream stream)
    {
        // Width and height are the two little-endian 16-bit values at offsets 6 and 8. No
        // resolution is read, so it is 0.
        stream.Position = 6L;
        BinaryReader reader = new BinaryReader(stream);
        ushort width = reader.ReadUInt16();
        ushort height = reader.ReadUInt16();

        return ImageInfo2.Create((int)width, (int)height, 0.0);
    }

    public static ImageInfo2 LoadBmpInfo(Stream stream)
    {
        int width = 0;
        int height = 0;
        // The stream must supply 30 bytes. The 4-character tag at offsets 12 to 15 selects one of
        // three layouts, and an unmatched tag returns an empty ImageInfo2.
        var recordHeader = new BinaryReader(stream).ReadBytes(30);
        string format = Encoding.ASCII.GetString(recordHeader, 12, 4);

        if (format == StringTable2.Lookup(-2076917324))
        {
            // Only the low 14 bits of each 16-bit value at offsets 26 and 28 are kept. Example:
            // 0xC064 gives 100.
            width = ReadUInt16Le(recordHeader, 26) & 0x3FFF;
            height = ReadUInt16Le(recordHeader, 28) & 0x3FFF;
        }
        else if (format == StringTable2.Lookup(-2076917343))
        {
            // Each size is a 24-bit little-endian value plus 1. Example: bytes 0x63, 0x00, 0x00
            // give 100.
            width = 1 + ReadUInt24Le(recordHeader, 24);
            height = 1 + ReadUInt24Le(recordHeader, 27);
        }
        else
            if (format == StringTable2.Lookup(-2076917282))
        {
            // The width is 1 plus the low 14 bits of the value at offset 21. The height is 1 plus
            // the low 12 bits of the value at offset 23, shifted left by 2 and ORed with the top
            // two bits from offset 21. Example: 0xC063 and 24 give width 100 and height (96 | 3) +
            // 1 = 100.
            var packedUnits = ReadUInt16Le(recordHeader, 21);
            width = 1 + (packedUnits & 0x3FFF);
            var densityMask = (packedUnits & 0xC000) >> 14;
            height = 1 + ((ReadUInt16Le(recordHeader, 23) & 0xFFF) << 2 | densityMask);
        }
        else
            return ImageInfo2.Create();

        // Rewinding by 30 here restores the start position for the three matched layouts.
        stream.Position -= 30L;
        return ImageInfo2.Create(width, height, 96.0);
    }

    private static int ReadUInt16Le(byte[] data, int index)
    {
        // Little-endian: the low byte comes first. Example: bytes 0x34, 0x12 give 0x1234.
        return ((int)data[index] & (int)byte.MaxValue) + (((int)data[index + 1] & (int)byte.MaxValue) << 8);
    }

    private static int ReadUInt24Le(byte[] data, int index)
    {
        // The third byte supplies bits 16 to 23. Example: 0x01, 0x00, 0x02 give 0x020001.
        return ((int)data[index + 2] & (int)byte.MaxValue) << 16 | ReadUInt16Le(data, index);
    }

    public static ImageInfo2 LoadBmpInfo(byte[] data)
    {
        MemoryStream stream = new MemoryStream(data);
        try
        {
            return LoadPngInfo(stream);
        }
        finally
        {
            ((IDisposable)stream).Dispose();
        }
    }

    public static ImageInfo2 LoadPngInfo(Stream stream)
    {
        EndianBinaryReader reader = new EndianBinaryReader(stream);
        // The 8 leading bytes are skipped. Each loop pass then reads a length and a 4-character
        // tag.
        stream.Position = 8L;
        int num1 = 0;
        int num2 = 0;
        double tedblUnitsX = 0.0;
        double tedblUnitsY = 0.0;
        bool flag1 = false;
        bool flag2 = false;
        while (!flag1 && stream.Position < stream.Length)
        {
            uint num3 = reader.ReadUInt32();
            string temstrTag = new string(reader.ReadChars(4));
            if (temstrTag == StringTable2.Lookup(-2076917301))
            {
                num1 = reader.ReadInt32();
                num2 = reader.ReadInt32();
                flag2 = true;
                // After width and height are read, the reader seeks back 8 bytes so the shared
                // skip below still covers the whole data block.
                stream.Seek(-8L, SeekOrigin.Current);
            }
            else if (temstrTag == StringTable2.Lookup(-2076917312))
            {
                long enddata = (long)reader.ReadUInt32();
                long num4 = (long)reader.ReadUInt32();
                // Both values go through PixelsPerMeterToDpi only when the following byte is 1.
                // Either way, reaching this tag ends the loop.
                if ((int)reader.ReadUInt8() == 1)
                {
                    tedblUnitsX = PixelsPerMeterToDpi(enddata);
                    tedblUnitsY = PixelsPerMeterToDpi(num4);
                }
                flag1 = true;
            }
            else
                if (temstrTag == StringTable2.Lookup(-2076917251))
                flag1 = true;
            // The skip is the data length plus 4 trailing bytes. Example: length 13 skips 17 bytes
            // to reach the next length field.
            var num5 = num3 + 4U;
            // Once the size tag has been seen, the loop stops if the next skip would reach the end
            // of the stream.
            if (flag2 && stream.Position + (long)num5 + 8L >= stream.Length)
                break;
            stream.Seek((long)num5, SeekOrigin.Current);
        }
        // Resolutions stay 0 when the resolution tag is missing or its trailing byte is not 1.
        return ImageInfo2.Create(num1, num2, tedblUnitsX, tedblUnitsY);
    }

    public static ImageInfo2 LoadPngInfo(byte[] data)
    {
        MemoryStream stream = new MemoryStream(data);
        try
        {
            return LoadJpegInfo(stream);
        }
        finally
        {
            ((IDisposable)stream).Dispose();
        }
    }

    public static ImageOrientation ReadOrientation(byte[] data)
    {
        MemoryStream stream = new MemoryStream(data);
        try
        {
            return ReadOrientation(stream);
        }
        finally
        {
            ((IDisposable)stream).Dispose();
        }
    }

    public static ImageOrientation ReadOrientation(Stream stream)
    {
        // If no orientation is found, or the stream ends early, the result is TopLeft.
        ImageOrientation temmetr = ImageOrientation.TopLeft;

        try
        {
            EndianBinaryReader binaryReader = new EndianBinaryReader(stream);
            MarkerReader markers = new MarkerReader(binaryReader);
            // The first marker is consumed before the loop, so the loop starts with the second
            // one.
            markers.MoveNext();

            while (markers.MoveNext())
            {
                if (markers.IsEndMarker())
                {
                    break;
                }

                ushort segmentLength = binaryReader.ReadUInt16();
                // The segment length includes its own 2 bytes, so the segment ends length - 2
                // bytes after the length field.
                long position = stream.Position + segmentLength - 2L;

                // Only marker 65505 followed by the header that IsExifHeader checks is handed to
                // JpegReader for orientation. All other segments are skipped.
                if (markers.GetMarker() == 65505 && IsExifHeader(binaryReader))
                {
                    JpegReader exif = new JpegReader(binaryReader);
                    temmetr = exif.GetOrientation();
                    break;
                }

                stream.Position = position;
            }
        }
        catch (EndOfStreamException ex)
        {
        }

        return temmetr;
    }

    public static bool IsJpegProgressive(byte[] data)
    {
        MemoryStream stream = new MemoryStream(data);
        try
        {
            return IsJpegProgressive(stream);
        }
        finally
        {
            ((IDisposable)stream).Dispose();
        }
    }

    public static bool IsJpegProgressive(Stream stream)
    {
        // DetectFormat restores the position, so the saved position below is the caller's original
        // offset.
        if (DetectFormat(stream) != ImageFormat3.Jpeg)
            return false;

        bool temflag = false;
        byte tembPrecision = 8;
        byte tembBitsPixel = 8;
        long position = stream.Position;

        try
        {
            EndianBinaryReader reader = new EndianBinaryReader(stream);
            MarkerReader markers = new MarkerReader(reader);
            markers.MoveNext();
            markers.MoveNext();
            // The loop skips segments until it reaches a marker in the 0xFFC0 to 0xFFCF range
            // other than 0xFFC4 and 0xFFCC.
            while ((markers.GetMarker() & 65520) != 65472 || markers.GetMarker() == 65476 || markers.GetMarker() == 65484)
            {
                if (markers.GetMarker() == 65518)
                {
                    int num3 = (int)reader.ReadUInt16();
                    string str = Encoding.UTF8.GetString(reader.ReadBytes(5));
                    reader.ReadBytes(6);
                    tembPrecision = reader.ReadUInt8();
                    temflag = str == StringTable2.Lookup(-2076917270);
                    // The consumed bytes are the 2-byte length, 5 string bytes, 6 skipped bytes
                    // and 1 byte, which make 14. Seeking length - 14 reaches the segment end.
                    stream.Seek((long)(num3 - 14), SeekOrigin.Current);
                    markers.MoveNext();
                }
                else
                {
                    int num3 = (int)reader.ReadUInt16();
                    stream.Seek((long)(num3 - 2), SeekOrigin.Current);
                    markers.MoveNext();
                }
            }

            // For markers 65472 to 65474, 7 bytes are skipped and the next byte is kept. For other
            // markers the default of 8 stays.
            if (markers.GetMarker() == 65472 || markers.GetMarker() == 65473 || markers.GetMarker() == 65474)
            {
                reader.ReadUInt16();
                reader.ReadUInt8();
                reader.ReadUInt16();
                reader.ReadUInt16();
                tembBitsPixel = reader.ReadUInt8();
            }
        }
        catch
        {
            // Any exception during the scan returns false, and the finally block still restores
            // the position.
            return false;
        }
        finally
        {
            stream.Position = position;
        }

        // The result is true only when that byte is 4 and either the tag string did not match or
        // the precision byte is 0 or 2. Example: 4 with no 0xFFEE segment gives true.
        if ((int)tembBitsPixel == 4 && !temflag || (int)tembBitsPixel == 4 && temflag && ((int)tembPrecision == 0 || (int)tembPrecision == 2))
            return true;

        return false;
    }

    public static ImageInfo2 LoadJpegInfo(Stream stream)
    {
        try
        {
            var temerr = false;
            int width = 0;
            int height = 0;
            PointF unitMetrics = PointF.Empty;
            var reader = new EndianBinaryReader(stream);
            var markers = new MarkerReader(reader);

            // Two markers are consumed first. Each loop pass then reads a segment length and
            // computes where that segment ends.
            markers.MoveNext();
            markers.MoveNext();

            while (!temerr)
            {
                ushort lsegment = reader.ReadUInt16();
                long position = stream.Position + lsegment - 2L;

                // The same 0xFFC0 to 0xFFCF family test as in IsJpegProgressive. The precision
                // byte is skipped, then height is read before width, and the loop ends.
                if ((markers.GetMarker() & 65520) == 65472 && markers.GetMarker() != 65476 && markers.GetMarker() != 65484)
                {
                    reader.ReadUInt8();
                    height = (int)reader.ReadUInt16();
                    width = (int)reader.ReadUInt16();
                    temerr = true;
                }
                else if (markers.GetMarker() == 65504)
                    unitMetrics = ReadJfifDensity(reader, unitMetrics);
                else if (markers.GetMarker() == 65505)
                    unitMetrics = ReadExifDensity(reader, unitMetrics);
                else if (markers.GetMarker() == 65517 && position >= 48L)
                    unitMetrics = MetafileCoordinateReader.ReadPlacementPoint(reader, unitMetrics);

                // Whatever a branch consumed, the stream jumps to the computed segment end before
                // the next marker.
                stream.Position = position;
                markers.MoveNext();
            }

            return ImageInfo2.Create(width, height, unitMetrics.X, unitMetrics.Y);
        }
        catch (EndOfStreamException ex)
        {
            // A truncated stream returns an empty ImageInfo2 instead of throwing.
            return ImageInfo2.Create();
        }
    }

    public static byte[] ReencodeToBytes(MemoryStream stream)
    {
        // NeedsConversion is true only for data that passes IsJpegStream and that JpegReader
        // reports as having an alpha channel.
        bool containsAlpha = NeedsConversion(stream);
        Bitmap2 temimg = new Bitmap2(stream);
        try
        {
            MemoryStream memoryStream = new MemoryStream();
            try
            {
                if (containsAlpha)
                {
                    // Flagged images are first round-tripped through a Bmp encoding by ToBmpBitmap
                    // and then saved as Png. Other images are saved as Png directly.
                    using (Bitmap2 temiBlack = ToBmpBitmap(temimg))
                    {
                        temiBlack.Save((Stream)memoryStream, ImageFormat3.Png);
                        return StreamUtil.ReadAllBytes((Stream)memoryStream);
                    }
                }
                else
                {
                    temimg.Save((Stream)memoryStream, ImageFormat3.Png);
                    return StreamUtil.ReadAllBytes((Stream)memoryStream);
                }
            }
            finally
            {
                ((IDisposable)memoryStream).Dispose();
            }
        }
        finally
        {
            ((IDisposable)temimg).Dispose();
        }
    }

    public static byte[] ReencodeBytes(byte[] data)
    {
        MemoryStream data1 = new MemoryStream(data);
        try
        {
            return ReencodeToBytes(data1);
        }
        finally
        {
            ((IDisposable)data1).Dispose();
        }
    }

    private static Bitmap2 ToBmpBitmap(Bitmap2 temimg)
    {
        MemoryStream memoryStream = new MemoryStream();
        temimg.Save((Stream)memoryStream, ImageFormat3.Bmp);
        memoryStream.Position = 0L;
        // The Bmp bytes are rewound to 0 and decoded from that MemoryStream into a new Bitmap2.
        return new Bitmap2((Stream)memoryStream);
    }

    private static bool NeedsConversion(MemoryStream data)
    {
        bool containsAlpha = false;
        long position = data.Position;
        // The position is restored both before JpegReader reads and after the check, so the later
        // Bitmap2 load starts where the caller left it.
        if (IsJpegStream((Stream)data))
        {
            data.Position = position;
            JpegReader extendedMetadata = new JpegReader((Stream)data);
            containsAlpha = extendedMetadata.HasAlphaChannel();
        }

        data.Position = position;
        return containsAlpha;
    }

    private static PointF ReadJfifDensity(EndianBinaryReader reader, PointF unitMetrics)
    {
        // Seven bytes after the segment length are skipped to reach a units byte and two 16-bit
        // densities.
        reader.BaseStream.Seek(7L, SeekOrigin.Current);
        short @short = reader.ReadUInt8();
        ushort ushort1 = reader.ReadUInt16();
        ushort ushort2 = reader.ReadUInt16();

        // Unit 1 keeps the values as they are, and unit 2 multiplies them by 2.54. Unit 0 or any
        // other value returns the incoming point unchanged. Example: 118 with unit 2 gives 299.72.
        switch (@short)
        {
            case 1:
                unitMetrics = new PointF(ushort1, ushort2);
                break;
            case 2:
                unitMetrics = new PointF((float)(ushort1 * 2.54), (float)(ushort2 * 2.54));
                break;
            case 0:
                break;
        }

        return unitMetrics;
    }

    private static bool IsExifHeader(EndianBinaryReader reader)
    {
        // Six characters are consumed whether or not the prefix matches, so the reader ends up
        // past them in both cases.
        string str = new string(reader.ReadChars(6));
        return str.StartsWith(StringTable2.Lookup(-2076917274), StringComparison.Ordinal);
    }

    private static PointF ReadExifDensity(EndianBinaryReader reader, PointF unitMetrics)
    {
        if (IsExifHeader(reader))
        {
            JpegReader exif = new JpegReader(reader);
            // Resolution replaces the incoming point only when both axes are positive. With
            // Centimeter units, both axes go through UnitConverter.CentimetersToInches first.
            if (exif.GetHorizontalResolution() > 0.0 && exif.GetVerticalResolution() > 0.0)
            {
                double tedblUnitsX = exif.GetHorizontalResolution();
                double tedblUnitsY = exif.GetVerticalResolution();
                if (exif.GetResolutionUnit() == ResolutionUnit.Centimeter)
                {
                    tedblUnitsX = UnitConverter.CentimetersToInches(tedblUnitsX);
                    tedblUnitsY = UnitConverter.CentimetersToInches(tedblUnitsY);
                }

                unitMetrics = new PointF((float)tedblUnitsX, (float)tedblUnitsY);
            }
        }

        return unitMetrics;
    }

    /// <summary>
    /// Получает точные метрики для изображения базируясь на всех доступных метаданных и данных в изображении. 
    /// </summary>
    public static ImageInfo2 LoadJpegInfo(byte[] data)
    {
        return LoadJpegMetadata(new MemoryStream(data));
    }

    /// <summary>
    /// Получает точные метрики для изображения базируясь на всех доступных метаданных и данных в изображении. 
    /// </summary>
    public static ImageInfo2 LoadJpegMetadata(Stream ms)
    {
        // Width, height and both resolutions all come from JpegReader.
        JpegReader exif = new JpegReader(ms);
        int w = exif.GetWidth();
        int h = exif.GetHeight();
        double x = exif.GetHorizontalResolution();
        double y = exif.GetVerticalResolution();
        return ImageInfo2.Create(w, h, x, y);
    }

    public static ImageInfo2 LoadFrameAt(Stream stream, int page)
    {
        BinaryReader reader = new BinaryReader(stream);
        // Two 16-bit values are skipped, then the entry count is read. A page outside 0 to count -
        // 1 throws an ArgumentException that names the page and the count.
        reader.ReadUInt16();
        reader.ReadUInt16();
        int num = (int)reader.ReadUInt16();
        if (page < 0 || page >= num)
            throw new ArgumentException(StringTable2.Lookup(-2076917741) + page.ToString() + StringTable2.Lookup(-2076917718) + num.ToString() + StringTable2.Lookup(-2076917639));
        // Each entry is 16 bytes. Only the first two bytes, width and height, are kept, and the
        // entry at index page is returned at 96 dpi.
        for (int index = 0; index < num; ++index)
        {
            int temintWidth = (int)reader.ReadByte();
            int temintHeight = (int)reader.ReadByte();
            reader.ReadByte();
            reader.ReadByte();
            reader.ReadUInt16();
            reader.ReadUInt16();
            reader.ReadUInt32();
            reader.ReadUInt32();
            if (index == page)
                return ImageInfo2.Create(temintWidth, temintHeight, 96.0);
        }

        throw new InvalidOperationException(StringTable2.Lookup(-2076917656));
    }

    public static ImageInfo2 LoadJpegMetadata(byte[] data)
    {
        return LoadTiffInfo(new MemoryStream(data));
    }

    public static ImageInfo2 LoadTiffInfo(Stream stream)
    {
        // The bounds rectangle and the pixel width and height from GeometryBounds are passed
        // through to ImageInfo2 as they are.
        GeometryBounds bounds = new GeometryBounds(stream);
        Rectangle boundingBoxPt = bounds.GetBounds();
        return ImageInfo2.Create(boundingBoxPt.Left, boundingBoxPt.Top, boundingBoxPt.Right, boundingBoxPt.Bottom, (double)bounds.GetPixelWidth(), (double)bounds.GetPixelHeight());
    }

    public static ImageInfo2 LoadTiffInfo(byte[] data)
    {
        MemoryStream stream = new MemoryStream(data);
        try
        {
            return LoadDibInfo(stream);
        }
        finally
        {
            ((IDisposable)stream).Dispose();
        }
    }

    public static ImageInfo2 LoadDibInfo(Stream stream)
    {
        long start = stream.Position;
        // IsTiffLike is checked at the current position. Only when it fails and the 512-byte
        // prefix check passes does reading start at absolute offset 512.
        if (!IsTiffLike(stream) && HasSignatureAtOffset512(stream))
            start = 512L;
        stream.Position = start;
        BinaryReader binaryReader = new BinaryReader(stream);
        // After 2 skipped bytes, four byte-reversed int16 values are read in this order: top,
        // left, bottom, right.
        binaryReader.ReadUInt16();
        int coordinate1 = (int)BitOperations2.ReverseBytes(binaryReader.ReadInt16());
        int coordinate2 = (int)BitOperations2.ReverseBytes(binaryReader.ReadInt16());
        int bottom = (int)BitOperations2.ReverseBytes(binaryReader.ReadInt16());
        int right = (int)BitOperations2.ReverseBytes(binaryReader.ReadInt16());
        // The sizes are the coordinate spans converted by UnitConverter.PointsToPixels. Example:
        // left 0 and right 72 convert a span of 72.
        int width = UnitConverter.PointsToPixels(right - coordinate2);
        int height = UnitConverter.PointsToPixels(bottom - coordinate1);
        return ImageInfo2.Create(coordinate2, coordinate1, right, bottom, width, height);
    }

    public static byte[] PrependHeader(byte[] data, ImageInfo2 metrics)
    {
        // The header bytes come first, and the data is copied after them unchanged.
        byte[] header = BuildPlaceableHeader(metrics);
        byte[] numArray = new byte[header.Length + data.Length];
        Array.Copy((Array)header, (Array)numArray, header.Length);
        Array.Copy((Array)data, 0, (Array)numArray, header.Length, data.Length);
        return numArray;
    }

    public static byte[] PrependHeaderStream(Stream data, ImageInfo2 metrics)
    {
        byte[] header = BuildPlaceableHeader(metrics);
        byte[] numArray = new byte[(int)((long)header.Length + data.Length)];
        Array.Copy((Array)header, (Array)numArray, header.Length);
        // data.Length bytes are read from the stream's current position into the space after the
        // header.
        data.Read(numArray, header.Length, (int)data.Length);
        return numArray;
    }

    private static byte[] BuildPlaceableHeader(ImageInfo2 metrics)
    {
        MemoryStream stream = new MemoryStream();

        try
        {
            BinaryWriter binaryWriter = new BinaryWriter((Stream)stream, Encoding.Unicode);
            int num = 0;
            // The header is 22 bytes: 2 fixed ushorts, a zero, left, top, right, bottom, units per
            // inch, two zeros and a checksum. StripHeaderBytes removes exactly 22 bytes.
            binaryWriter.Write((ushort)52695);
            // The checksum XORs every 16-bit word written before it. Zero words do not change an
            // XOR, so they are left out. XORing the full ints still gives the correct low 16 bits
            // once the result is cast to ushort.
            num ^= 52695;
            binaryWriter.Write((ushort)39622);
            num ^= 39622;
            binaryWriter.Write((short)0);
            binaryWriter.Write((short)metrics.GetLeft());
            num ^= metrics.GetLeft();
            binaryWriter.Write((short)metrics.GetTop());
            num ^= metrics.GetTop();
            binaryWriter.Write((short)metrics.GetRight());
            num ^= metrics.GetRight();
            binaryWriter.Write((short)metrics.GetBottom());
            num ^= metrics.GetBottom();
            binaryWriter.Write((short)metrics.GetUnitsPerInch());
            num ^= (int)metrics.GetUnitsPerInch();
            binaryWriter.Write((short)0);
            binaryWriter.Write((short)0);
            binaryWriter.Write((ushort)num);
            return stream.ToArray();
        }
        finally
        {
            ((IDisposable)stream).Dispose();
        }
    }

    public static byte[] StripHeaderBytes(byte[] data)
    {
        if (HasWmfHeader(data))
        {
            // Exactly 22 leading bytes, the length of BuildPlaceableHeader's output, are dropped
            // when the byte-array HasWmfHeader check passes. Otherwise the original array is
            // returned.
            byte[] numArray = new byte[data.Length - 22];
            Array.Copy((Array)data, 22, (Array)numArray, 0, numArray.Length);
            return numArray;
        }
        return data;
    }

    public static byte[] BuildWmfWrapper(byte[] data)
    {
        MemoryStream stream1 = new MemoryStream(data);
        BinaryReader binaryReader = new BinaryReader((Stream)stream1);
        // The file header is consumed only to find where the record starts. The record is read for
        // its dimensions, and the stream is then rewound so the record stays in the copied buffer.
        new BitmapFileHeader().Read(binaryReader);
        long position = stream1.Position;
        ShapeRecord record = DrawingRecord2.ReadRecord(binaryReader);
        stream1.Position = position;
        // The buffer holds everything after the first 14 bytes, including the record, the colour
        // table and the pixel bytes.
        byte[] buffer = new byte[data.Length - 14];
        stream1.Read(buffer, 0, buffer.Length);
        // This is the bitmap record's size in 16-bit words: a 26-byte fixed part plus the buffer,
        // rounded up. Example: a 1000-byte buffer gives 1027 / 2 = 513.
        int num1 = (buffer.Length + 26 + 1) / 2;
        MemoryStream stream2 = new MemoryStream();
        BinaryWriter temibw = new BinaryWriter((Stream)stream2);
        temibw.Write((ushort)1);
        temibw.Write((ushort)9);
        temibw.Write((ushort)768);
        // This is the whole output length in 16-bit words. It counts 9 header words, records of 4,
        // 5, 5, 3 and 4 words, the bitmap record, then 4 and 3. That makes 30 + num1 + 4 + 3.
        temibw.Write((uint)(30 + num1 + 4 + 3));
        temibw.Write((ushort)0);
        temibw.Write((uint)num1);
        temibw.Write((ushort)0);
        temibw.Write(4u);
        temibw.Write((ushort)259);
        temibw.Write((ushort)8);
        temibw.Write(5u);
        temibw.Write((ushort)523);
        temibw.Write((ushort)0);
        temibw.Write((ushort)0);
        temibw.Write(5u);
        temibw.Write((ushort)524);
        // Both dimensions written into this 5-word record are one larger than the record's values.
        // The later records use the raw values.
        temibw.Write((ushort)(record.GetTop() + 1));
        temibw.Write((ushort)(record.GetLeft() + 1));
        temibw.Write(3u);
        temibw.Write((ushort)30);
        temibw.Write(4u);
        temibw.Write((ushort)263);
        temibw.Write((ushort)4);
        temibw.Write((uint)num1);
        temibw.Write((ushort)2881);
        temibw.Write(13369376u);
        temibw.Write((ushort)record.GetTop());
        temibw.Write((ushort)record.GetLeft());
        temibw.Write((ushort)0);
        temibw.Write((ushort)0);
        temibw.Write((ushort)record.GetTop());
        temibw.Write((ushort)record.GetLeft());
        temibw.Write((ushort)0);
        temibw.Write((ushort)0);
        temibw.Write(buffer);
        // The pad byte keeps an odd-length buffer aligned to the whole-word count that num1
        // promises.
        if (MathUtil.IsOdd((long)buffer.Length))
            temibw.Write((byte)0);
        temibw.Write((uint)4);
        temibw.Write((ushort)295);
        temibw.Write((ushort)65535);
        temibw.Write((uint)3);
        temibw.Write((ushort)0);
        temibw.Close();
        return stream2.ToArray();
    }

    public static byte[] BuildSimpleHeader(int width, int height)
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter temibw = new BinaryWriter((Stream)stream);
        temibw.Write((ushort)1);
        temibw.Write((ushort)9);
        temibw.Write((ushort)768);
        // Here the total is 9 + 4 + 5 + 5 + 3 = 26 words, and 5 is the largest record, matching
        // the fields written.
        temibw.Write(26u);
        temibw.Write((ushort)0);
        temibw.Write((uint)5);
        temibw.Write((ushort)0);
        temibw.Write(4u);
        temibw.Write((ushort)259);
        temibw.Write((ushort)8);
        temibw.Write(5u);
        temibw.Write((ushort)523);
        temibw.Write((ushort)0);
        temibw.Write((ushort)0);
        temibw.Write(5u);
        temibw.Write((ushort)524);
        // Height is written before width, and each is increased by 1.
        temibw.Write((ushort)(height + 1));
        temibw.Write((ushort)(width + 1));
        temibw.Write(3u);
        temibw.Write((ushort)0);
        temibw.Close();
        return stream.ToArray();
    }

    public static bool IsLargeImage(int width, int height)
    {
        // 20971520 is 20 * 1024 * 1024 pixels. Multiplying in long avoids int overflow. Example:
        // 50000 * 50000 = 2.5e9 does not fit in an int.
        return (long)width * (long)height > 20971520L;
    }

    internal static double PixelsPerMeterToDpi(long i)
    {
        // Dividing by inches per meter converts pixels per meter into dots per inch. Example: 3780
        // gives about 96.01.
        return i / 39.37007874015748;
    }

    internal static int DpiToPixelsPerMeter(double f)
    {
        // The cast truncates. Example: 96 gives 3779.53, which becomes 3779, while
        // ToPixelsPerMeter rounds the same input to 3780.
        return (int)(f * 39.37007874015748);
    }

    public static Stream OpenProfileStream()
    {
        // Each call wraps the cached array in a new MemoryStream, so callers get separate
        // positions over the same bytes.
        return (Stream)new MemoryStream(LoadProfileBytes());
    }

    public static byte[] LoadProfileBytes()
    {
        // Double-checked locking: the unlocked read skips the lock once the cache is set, and the
        // second check inside the lock stops two threads from both loading the resource.
        if (profileBytes == null)
        {
            lock (profileLock)
            {
                if (profileBytes == null)
                {
                    using (Stream stream = CultureLookup.OpenResource(StringTable2.Lookup(-2076917581)))
                    {
                        profileBytes = StreamUtil.ReadAllBytes(stream);
                        return profileBytes;
                    }
                }
            }
        }
        return profileBytes;
    }

    public static bool MatchesEmbeddedProfile(byte[] data)
    {
        byte[] eightBytesImage = LoadProfileBytes();
        // The length must match first. ArrayUtil2.AreEqual then compares all bytes.
        return data.Length == eightBytesImage.Length && ArrayUtil2.AreEqual(data, eightBytesImage, data.Length);
    }

    public static bool IsPackedBytes(byte[] data)
    {
        return Bitmap2.IsPacked(data);
    }

    public static bool IsSupportedFormat(ImageFormat3 format)
    {
        // Eleven formats count as supported. Pdf, Heif and Unknown return false.
        return format == ImageFormat3.Bmp || format == ImageFormat3.Emf || format == ImageFormat3.Gif || format == ImageFormat3.Jpeg || format == ImageFormat3.Png || format == ImageFormat3.Tiff || format == ImageFormat3.Wmf || format == ImageFormat3.Pict || format == ImageFormat3.Icon || format == ImageFormat3.WebP || format == ImageFormat3.Svg;
    }

    private static uint ToPixelsPerMeter(double tedblSize)
    {
        // Divides by 0.0254 and rounds to the nearest integer. Example: 300 dpi gives 11811.02,
        // which becomes 11811.
        return Convert.ToUInt32(Math.Round(tedblSize / 0.0254));
    }

    /// <summary>
    /// Записвает заданное физическое разрешение изображения в поток.
    /// </summary>
    internal static void RewriteWithDpi(Stream streamSource, Stream streamTarget, double dblUnitsX, double dblUnitsY)
    {
        // The source is read from position 0, and its first 8 bytes are copied to the target
        // unchanged.
        streamSource.Position = 0L;
        RecordWriter5 writer;
        EndianBinaryReader reader = new EndianBinaryReader(streamSource);
        writer = new RecordWriter5(streamTarget);
        byte[] bytes1 = reader.ReadBytes(8);
        writer.Write(bytes1, 0, 8);
        bool flag = false;
        while (true)
        {
            uint num1 = reader.ReadUInt32();
            // A length above int.MaxValue, or one whose data plus tag and trailing 4 bytes would
            // pass the end, throws EndOfStreamException before any allocation.
            if (num1 > int.MaxValue || (long)num1 + 8L > streamSource.Length - streamSource.Position)
                throw new EndOfStreamException();
            byte[] bytes2 = reader.ReadBytes(4);
            byte[] numArray = reader.ReadBytes((int)num1);
            uint num2 = reader.ReadUInt32();
            string str = Encoding.ASCII.GetString(bytes2);
            bool isPhys = str == StringTable2.Lookup(-2076917312);
            // A new resolution chunk is inserted once, before the first chunk whose tag matches
            // either of the two lookup strings.
            if ((isPhys || str == StringTable2.Lookup(-2076917552)) && !flag)
            {
                // The data length is 9: two uint32 values and one byte. The buffer that follows is
                // 13 bytes because it also holds the 4-byte tag.
                writer.Write(9U);
                MemoryStream memoryStream = new MemoryStream();
                try
                {
                    RecordWriter5 binaryWriter = new RecordWriter5((Stream)memoryStream);
                    binaryWriter.Write(new byte[4]
                    {
            112,
            72,
            89,
            115
                    }, 0, 4);
                    binaryWriter.Write(ToPixelsPerMeter(dblUnitsX));
                    binaryWriter.Write(ToPixelsPerMeter(dblUnitsY));
                    binaryWriter.Write((byte)1);
                    binaryWriter.Flush();
                    // GetBuffer can return spare capacity beyond the written data, so only the
                    // first Length bytes are written and passed to the checksum.
                    byte[] buffer = memoryStream.GetBuffer();
                    writer.Write(buffer, 0, (int)memoryStream.Length);
                    // Crc32Helper covers the 4-byte tag and the 9 data bytes. Example: 300 dpi
                    // writes 11811 for each axis.
                    writer.Write(Crc32Helper.Compute(buffer, 0, (int)memoryStream.Length));
                }
                finally
                {
                    ((IDisposable)memoryStream).Dispose();
                }
                flag = true;
            }
            // The old resolution chunk is dropped, so it is not copied after the inserted one.
            if (isPhys)
                continue;
            writer.Write(num1);
            writer.Write(bytes2, 0, 4);
            writer.Write(numArray, 0, (int)num1);
            writer.Write(num2);
            // Copying stops after the chunk whose tag matches the end lookup string. A source
            // without that tag runs out and throws EndOfStreamException.
            if (!(str == StringTable2.Lookup(-2076917251)))
                continue;
            break;
        }
        writer.Flush();
    }

    internal static void SetJpegDpi(Stream stream, double dblUnitsX, double dblUnitsY)
    {
        stream.Position = 0L;
        try
        {
            bool flag = false;
            EndianBinaryReader reader = new EndianBinaryReader(stream);
            MarkerReader markers = new MarkerReader(reader);
            // The reader and writer share one stream, so the bytes are overwritten in place at the
            // reader's current position.
            RecordWriter5 writer = new RecordWriter5(stream);
            markers.MoveNext();
            markers.MoveNext();
            while (!flag)
            {
                ushort ushort1 = reader.ReadUInt16();
                long position = stream.Position + ushort1 - 2L;
                // In the 65504 segment, 7 bytes are skipped, then unit byte 1 and two 16-bit
                // densities overwrite the existing values. The doubles are truncated. Example:
                // 299.7 becomes 299.
                if ((int)markers.GetMarker() == 65504)
                {
                    stream.Seek(7L, SeekOrigin.Current);
                    writer.Write((byte)1);
                    writer.WriteUInt16((ushort)dblUnitsX);
                    writer.WriteUInt16((ushort)dblUnitsY);
                    flag = true;
                }
                // After a write, the stream still jumps to the segment end computed from the
                // original length, so the segment size is not changed.
                stream.Position = position;
                markers.MoveNext();
            }
        }
        catch (EndOfStreamException ex)
        {
        }
    }

    internal static Bitmap LoadBitmapOrFallback(Stream stream)
    {
        try
        {
            return new Bitmap(stream);
        }
        catch (ArgumentException ex)
        {
            // Only an ArgumentException from the Bitmap constructor triggers the fallbacks.
            // HasDibHeaderSize checks the first two bytes of the stream.
            if (HasDibHeaderSize(stream))
            {
                stream.Position = 0L;
                // The whole stream length is used as the budget for ReadBlockBytes, which rebuilds
                // a file header in front of the data so Bitmap can decode it.
                return new Bitmap((Stream)new MemoryStream(ReadBlockBytes(new BinaryReader(stream), (int)stream.Length)));
            }
            stream.Position = 0L;
            // The fallback here goes to HeifBitmapLoader only when the 4-byte tag at the start
            // matches.
            if (HasFourCcAtStart(stream))
            {
                return HeifBitmapLoader.Load(stream);
            }
            // The bare rethrow keeps the original ArgumentException and its stack trace.
            throw;
        }
    }

    private static bool LooksLikeXml(Stream stream)
    {
        // At most 200 bytes are read, and the stream is then rewound to absolute 0, not to the
        // caller's position.
        int num = stream.Length > 200L ? 200 : (int)stream.Length;
        byte[] buffer = new byte[200];
        StreamUtil.ReadExactly(stream, buffer, 0, num);
        stream.Position = 0L;
        for (int index = 0; index < num; ++index)
        {
            byte d = buffer[index];
            // Bytes listed in IsSkippableByte are passed over. The first other byte decides the
            // result, which is true only if it is 60. Empty or all-skippable input returns false.
            if (!IsSkippableByte(d))
                return (int)d == 60;
        }
        return false;
    }

    private static bool IsSkippableByte(byte d)
    {
        byte[] numArray = new byte[10] { 254, 255, 239, 187, 191, 0, 13, 10, 9, 32 };
        for (int index = 0; index < numArray.Length; ++index)
        {
            if ((int)numArray[index] == (int)d)
                return true;
        }
        return false;
    }

    internal static bool IsColorImage(byte[] data)
    {
        using (Bitmap2 bitmap = new Bitmap2(data))
        {
            // A 16-bit grayscale pixel format is treated as not colour without reading any pixels.
            if (bitmap.GetPixelFormat() == PixelFormat.Format16bppGrayScale)
                return false;
            using (Bitmap2 temiBlack = bitmap.ToArgb())
            {
                PixelBuffer temiBlackData = temiBlack.GetPixelBuffer();

                byte r, g, b;
                // The pixel count assumes 4 bytes per pixel in the ARGB copy produced by ToArgb.
                int pixelCount = temiBlackData.GetBytes().Length / 4;
                for (int i = 0; i < pixelCount; ++i)
                {
                    r = temiBlackData.GetRed(i);
                    g = temiBlackData.GetGreen(i);
                    b = temiBlackData.GetBlue(i);

                    int rg = Math.Abs(r - g);
                    int gb = Math.Abs(g - b);
                    int br = Math.Abs(b - r);
                    // A pixel counts as colour when any two channels differ by more than 10.
                    // Example: (120, 125, 131) differs by 11 and returns true, while (100, 105,
                    // 110) differs by 10 and does not.
                    if (Math.Max(rg, Math.Max(gb, br)) > 10)
                    {
                        // Release is called on the pixel buffer both on the early return and after
                        // a full scan.
                        temiBlackData.Release();
                        return true;
                    }
                }
                temiBlackData.Release();
            }
        }

        return false;
    }

    internal static void SaveWithPalette(
      Bitmap2 tbmSource,
      Stream streamDestination,
      ColorValue2 backgroundColor,
      int outputBpp)
    {
        // The 32bpp ARGB target has the same size and resolution as the source, and it is filled
        // with backgroundColor before the source is copied over it.
        using (Bitmap2 bitmap = new Bitmap2(tbmSource.GetWidth(), tbmSource.GetHeight(), tbmSource.GetHorizontalDpi(), tbmSource.GetVerticalDpi(), PixelFormat.Format32bppArgb))
        {
            using (GraphicsCanvas canvas = new GraphicsCanvas((IGraphicsSurface)bitmap))
                canvas.FillRectangle(backgroundColor, 0.0f, 0.0f, (float)tbmSource.GetWidth(), (float)tbmSource.GetHeight());
            Rectangle recDestination = new Rectangle(0, 0, tbmSource.GetWidth(), tbmSource.GetHeight());
            tbmSource.CopyTo(recDestination, bitmap, recDestination);
            // outputBpp is passed to Bitmap2.Save to choose the saved bit depth.
            bitmap.Save(streamDestination, outputBpp);
        }
    }
}
