/*
 * Holds the 14-byte file header record and a variable-size info header of a bitmap, and reads,
 * checks and writes them on a StreamContainer. Parse picks the info header class from the size
 * word peeked after the file header. Validate either throws or returns false, which lets
 * IsValidBmp probe a stream. Setters that change width, height, bit depth or pixel offset set
 * isDirty, and GetFileSize, GetImageSize and WriteTo call UpdateSizes first so stored sizes track
 * those values. ArrayBinarySerializer writes an array as an Int32 length followed by its elements,
 * with -1 for a null or non-array value.
 */
using System;
using System.Text;
using SelneNo;
using SelneNo.FileFormats.Bmp;

/// <summary>
/// In fileHeader the code treats daiv as the signature, offset as the total file size (UpdateSizes
/// stores stride × |height| plus the pixel offset there) and daiz as the pixel data offset. daix
/// and daiy are read, copied and written but never interpreted here.
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class BmpImageHeader
{
    #region Fields

    /// <summary>
    /// The bitmap file header
    /// </summary>
    [Serialized]
    private ColorMetricsRecord fileHeader;

    /// <summary>
    /// The bitmap info header
    /// </summary>
    [Serialized]
    private BitmapInfoHeader infoHeader;

    /// <summary>
    /// This is true if file header is dirty, false otherwise.
    /// </summary>
    [Serialized]
    private bool isDirty;
    #endregion

    #region Constructor

    /// <summary>
    /// Chooses the info header class from an existing header's size: null or 40 gives a plain
    /// BitmapInfoHeader, 108 a BitmapV4Header built from its bit depth, and 124 a BitmapV5Header.
    /// Apart from that bit depth, no values are taken from info, and any other size leaves
    /// infoHeader null.
    /// </summary>
    public BmpImageHeader(BitmapInfoHeader info)
    {
        if (info == null || info.HeaderSize == 40)
        {
            this.infoHeader = new BitmapInfoHeader();
            return;
        }
        if (info.HeaderSize == 108)
        {
            this.infoHeader = new BitmapV4Header((int)info.BitsPerPixel);
        }
        if (info.HeaderSize == 124)
        {
            this.infoHeader = new BitmapV5Header();
        }
    }

    public BmpImageHeader(
      BitmapInfoHeader info,
      BitmapCompression compression,
      int bitCount)
    {
        if (info == null || info.HeaderSize == 40)
        {
            // With a missing or 40-byte source header, bitfields compression at 16 or 32 bits per
            // pixel gets a BitmapV4Header, which is where UsesRgb565Masks reads masks from; every
            // other combination keeps the plain header.
            if ((compression == BitmapCompression.Bitfields || compression == BitmapCompression.AlphaBitfields) && (bitCount == 16 || bitCount == 32))
                this.infoHeader = new BitmapV4Header(bitCount);
            else
                this.infoHeader = new BitmapInfoHeader();
            return;
        }
        else if (info.HeaderSize == 108)
            this.infoHeader = new BitmapV4Header(bitCount);
        // Reached only for a non-null header whose size isn't 40. A size of 108 has already built
        // a BitmapV4Header and returns here, 124 builds a BitmapV5Header, and any other size
        // leaves infoHeader null.
        if (info.HeaderSize != 124)
            return;
        this.infoHeader = new BitmapV5Header();
    }

    public BmpImageHeader()
    {
        this.infoHeader = new BitmapInfoHeader();
    }

    /// <summary>
    /// Makes the same choice as the bitfields branch of the three-argument constructor, without a
    /// source header.
    /// </summary>
    public BmpImageHeader(BitmapCompression compression, int bitCount)
    {
        if ((compression == BitmapCompression.Bitfields || compression == BitmapCompression.AlphaBitfields) && (bitCount == 16 || bitCount == 32))
            this.infoHeader = new BitmapV4Header(bitCount);
        else
            this.infoHeader = new BitmapInfoHeader();
    }

    public BmpImageHeader(BmpImageHeader other)
    {
        this.fileHeader.daiz = other.fileHeader.daiz;
        this.fileHeader.offset = other.fileHeader.offset;
        this.fileHeader.daix = other.fileHeader.daix;
        this.fileHeader.daiy = other.fileHeader.daiy;
        this.fileHeader.daiv = other.fileHeader.daiv;
        this.infoHeader = other.GetInfoHeader();
        if (this.infoHeader == null)
            this.infoHeader = new BitmapInfoHeader();
        this.infoHeader.BitmapColorsImportant = other.infoHeader.BitmapColorsImportant;
        this.infoHeader.BitmapColorsUsed = other.infoHeader.BitmapColorsUsed;
        this.infoHeader.BitmapCompression = other.infoHeader.BitmapCompression;
        this.infoHeader.BitmapHeight = other.infoHeader.BitmapHeight;
        this.infoHeader.BitmapImageSize = other.infoHeader.BitmapImageSize;
        this.infoHeader.BitmapPlanes = other.infoHeader.BitmapPlanes;
        this.infoHeader.BitmapWidth = other.infoHeader.BitmapWidth;
        this.infoHeader.BitmapXPelsPerMeter = other.infoHeader.BitmapXPelsPerMeter;
        this.infoHeader.BitmapYPelsPerMeter = other.infoHeader.BitmapYPelsPerMeter;
        this.infoHeader.BitsPerPixel = other.infoHeader.BitsPerPixel;
        this.infoHeader.HeaderSize = other.infoHeader.HeaderSize;
        // The dirty flag is carried over, so a pending size recalculation stays pending in the
        // copy.
        this.isDirty = other.isDirty;
    }
    #endregion
    #region Public Methods

    public ColorMetricsRecord GetFileHeader()
    {
        return this.fileHeader;
    }

    public BitmapInfoHeader GetInfoHeader()
    {
        return this.infoHeader;
    }
    public void SetInfoHeader(BitmapInfoHeader value)
    {
        this.infoHeader = value;
    }
    public BmpSignature GetSignature()
    {
        return (BmpSignature)this.fileHeader.daiv;
    }
    public void SetSignature(BmpSignature value)
    {
        this.fileHeader.daiv = (ushort)value;
    }

    /// <summary>
    /// Returns the total file size kept in offset, recomputing it first if a geometry setter or
    /// SetPixelDataOffset has changed something since the last UpdateSizes.
    /// </summary>
    public uint GetFileSize()
    {
        if (this.isDirty)
            this.UpdateSizes();
        return this.fileHeader.offset;
    }

    public uint GetPixelDataOffset()
    {
        return this.fileHeader.daiz;
    }

    /// <summary>
    /// Marks sizes dirty even when the value is unchanged, because the file size is derived from
    /// the pixel offset.
    /// </summary>
    public void SetPixelDataOffset(uint value)
    {
        this.fileHeader.daiz = value;
        this.isDirty = true;
    }

    public int GetWidth()
    {
        return this.infoHeader.BitmapWidth;
    }

    public void SetWidth(int value)
    {
        // Setting the same width again does nothing and leaves isDirty alone; a real change makes
        // the next size query recompute. Height and bit depth follow the same rule.
        if (this.infoHeader.BitmapWidth == value)
            return;
        this.infoHeader.BitmapWidth = value;
        this.isDirty = true;
    }

    public int GetHeight()
    {
        return this.infoHeader.BitmapHeight;
    }

    public void SetHeight(int value)
    {
        if (this.infoHeader.BitmapHeight == value)
            return;
        this.infoHeader.BitmapHeight = value;
        this.isDirty = true;
    }

    public ushort GetBitsPerPixel()
    {
        return this.infoHeader.BitsPerPixel;
    }

    public void SetBitsPerPixel(ushort value)
    {
        if ((int)this.infoHeader.BitsPerPixel == (int)value)
            return;
        this.infoHeader.BitsPerPixel = value;
        this.isDirty = true;
    }

    public BitmapCompression GetCompression()
    {
        return (BitmapCompression)this.infoHeader.BitmapCompression;
    }

    /// <summary>
    /// Changing compression doesn't set isDirty, because UpdateSizes uses only width, height, bit
    /// depth and pixel offset.
    /// </summary>
    public void SetCompression(BitmapCompression value)
    {
        this.infoHeader.BitmapCompression = (uint)value;
    }

    /// <summary>
    /// ReadFrom doesn't touch isDirty, so an image size loaded from a file is returned as is until
    /// a setter changes the geometry.
    /// </summary>
    public uint GetImageSize()
    {
        if (this.isDirty)
            this.UpdateSizes();
        return this.infoHeader.BitmapImageSize;
    }

    public int GetXPelsPerMeter()
    {
        return this.infoHeader.BitmapXPelsPerMeter;
    }

    public void SetXPelsPerMeter(int value)
    {
        this.infoHeader.BitmapXPelsPerMeter = value;
    }

    public int GetYPelsPerMeter()
    {
        return this.infoHeader.BitmapYPelsPerMeter;
    }

    public void SetYPelsPerMeter(int value)
    {
        this.infoHeader.BitmapYPelsPerMeter = value;
    }

    public uint GetColorsUsed()
    {
        return this.infoHeader.BitmapColorsUsed;
    }

    public void SetColorsUsed(uint value)
    {
        this.infoHeader.BitmapColorsUsed = value;
    }

    public uint GetColorsImportant()
    {
        return this.infoHeader.BitmapColorsImportant;
    }

    public void SetColorsImportant(uint value)
    {
        this.infoHeader.BitmapColorsImportant = value;
    }

    public int GetRowStride()
    {
        return CalculateRowStride(this.infoHeader);
    }

    public SelneNo.PixelDataFormat GetPixelDataFormat()
    {
        ushort num = this.GetBitsPerPixel();
        switch (num)
        {
            case 1:
                return SelneNo.PixelDataFormat.RgbIndexed1Bpp;
            case 2:
                return SelneNo.PixelDataFormat.RgbIndexed2Bpp;
            case 4:
                return SelneNo.PixelDataFormat.RgbIndexed4Bpp;
            case 8:
                return SelneNo.PixelDataFormat.RgbIndexed8Bpp;
            case 16:
                // Only the exact RGB565 masks give Rgb16Bpp565. Anything else at 16 bits,
                // including headers without bitfields compression, is reported as Rgb16Bpp555.
                return this.UsesRgb565Masks() ? SelneNo.PixelDataFormat.Rgb16Bpp565 : SelneNo.PixelDataFormat.Rgb16Bpp555;
            case 24:
                return SelneNo.PixelDataFormat.Rgb24Bpp;
            case 32:
                return SelneNo.PixelDataFormat.Rgb32Bpp;
            // Bit depths other than 1, 2, 4, 8, 16, 24 and 32, including 0, throw
            // NotSupportedException.
            default:
                throw new NotSupportedException(StringTable.GetString(1523012183) + this.GetBitsPerPixel().ToString() + StringTable.GetString(1522901024));
        }
    }

    /// <summary>
    /// True only for Rle4 at 4 bits per pixel or Rle8 at 8 bits per pixel; an RLE code paired with
    /// any other depth is reported as not RLE.
    /// </summary>
    public bool IsRle()
    {
        if (this.GetCompression() == BitmapCompression.Rle4 && this.GetBitsPerPixel() == (ushort)4)
            return true;
        if (this.GetCompression() == BitmapCompression.Rle8)
            return (int)this.GetBitsPerPixel() == 8;
        return false;
    }

    /// <summary>
    /// Only the DXT1 test on the compression value counts here, so RLE data is not reported as
    /// compressed by this method.
    /// </summary>
    public bool IsCompressed()
    {
        return BitmapDxtCodec.IsDxt1(this.GetCompression());
    }

    /// <summary>
    /// Resets the header to an empty 32-bit uncompressed image. With a 40-byte info header the
    /// pixel offset becomes 14 + 40 = 54. Because width and height are 0, UpdateSizes then gives an
    /// image size of 0 and a file size of 54.
    /// </summary>
    public void InitializeDefault()
    {
        if (this.infoHeader == null)
            this.infoHeader = new BitmapInfoHeader();
        this.SetSignature((BmpSignature)19778);
        this.fileHeader.daiz = 14U + this.infoHeader.HeaderSize;
        this.infoHeader.BitmapWidth = 0;
        this.infoHeader.BitmapHeight = 0;
        this.infoHeader.BitsPerPixel = (ushort)32;
        this.SetCompression(BitmapCompression.Rgb);
        this.infoHeader.BitmapXPelsPerMeter = 0;
        this.infoHeader.BitmapYPelsPerMeter = 0;
        this.infoHeader.BitmapColorsImportant = 0U;
        this.infoHeader.BitmapColorsUsed = 0U;
        this.infoHeader.BitmapPlanes = (ushort)1;
        // These overwrite the zeros set just above; Math.Round turns 3779.527559055118 into 3780
        // for both axes.
        this.infoHeader.BitmapXPelsPerMeter = (int)Math.Round(3779.527559055118);
        this.infoHeader.BitmapYPelsPerMeter = (int)Math.Round(3779.527559055118);
        this.UpdateSizes();
    }

    /// <summary>
    /// Parses from the start of the stream with exceptions enabled, so a failed read or check
    /// throws BmpImageException. On success both headers are replaced and isDirty keeps its
    /// previous value.
    /// </summary>
    public void ReadFrom(StreamContainer stream)
    {
        if (stream == null)
            throw new ArgumentNullException(StringTable.GetString(1522901019));
        stream.Position = 0L;
        ParseResult parseResult = Parse(stream, false);
        this.fileHeader = parseResult.GetFileHeader();
        this.infoHeader = parseResult.GetInfoHeader();
    }

    public void WriteTo(StreamContainer stream)
    {
        if (stream == null)
            throw new ArgumentNullException(StringTable.GetString(1522901004));
        // Sizes are refreshed before Validate so its image-size check sees the current geometry.
        // Validate may also switch a 40-byte header whose masks match its fixed list to
        // compression 0 before that header is written.
        if (this.isDirty)
            this.UpdateSizes();
        Validate(this.fileHeader, this.infoHeader, false);
        // Holding SyncRoot keeps the 14 file header bytes and the info header together at position
        // 0 against other code that locks the same object.
        lock (stream.SyncRoot)
        {
            stream.Position = 0L;
            // Field order and widths (2, 4, 2, 2 and 4 bytes) match the offsets Parse decodes, and
            // BitConverter uses the machine byte order on both sides.
            stream.Write(BitConverter.GetBytes(this.fileHeader.daiv));
            stream.Write(BitConverter.GetBytes(this.fileHeader.offset));
            stream.Write(BitConverter.GetBytes(this.fileHeader.daix));
            stream.Write(BitConverter.GetBytes(this.fileHeader.daiy));
            stream.Write(BitConverter.GetBytes(this.fileHeader.daiz));
            this.infoHeader.WriteHeader(stream);
        }
    }

    /// <summary>
    /// Bitfields compression is recognised by the raw codes 3 and 6. Masks come from a
    /// BitmapV4Header when present, otherwise from exactly three ExtraBitMasks; with neither source
    /// all masks stay 0 and the result is false.
    /// </summary>
    public bool UsesRgb565Masks()
    {
        SelneNo.FileFormats.Bmp.BitmapInfoHeader info = this.infoHeader;
        if (info.BitmapCompression != 3U && info.BitmapCompression != 6U)
        {
            return false;
        }
        int num = 0;
        int num2 = 0;
        int num3 = 0;

        BitmapV4Header bitmapV5Header = info as BitmapV4Header;
        if (bitmapV5Header != null)
        {
            num = bitmapV5Header.RedMask;
            num2 = bitmapV5Header.GreenMask;
            num3 = bitmapV5Header.BlueMask;
        }
        else
        {
            int[] extraBitMasks = info.ExtraBitMasks;
            if (extraBitMasks != null && extraBitMasks.Length == 3)
            {
                num = extraBitMasks[0];
                num2 = extraBitMasks[1];
                num3 = extraBitMasks[2];
            }
        }
        // Only the exact triple 63488, 2016, 31 for red, green and blue counts; any differing bit
        // returns false.
        return num == 63488 && num2 == 2016 && num3 == 31;
    }
    #endregion
    #region Private functions

    /// <summary>
    /// Probes with exceptions suppressed, so a short read or failed check gives false instead of
    /// throwing. The stream is left wherever Parse stopped.
    /// </summary>
    internal static bool IsValidBmp(StreamContainer stream)
    {
        stream.SeekBegin();
        return Parse(stream, true) != null;
    }

    /// <summary>
    /// Returns null only when suppressException is true and a read or check fails; with it false,
    /// every such failure throws.
    /// </summary>
    private static ParseResult Parse(StreamContainer stream, bool suppressException)
    {
        ParseResult result = null;
        bool flag = true;
        ColorMetricsRecord @struct = new ColorMetricsRecord();
        byte[] src = new byte[2];
        int num = (int)stream.Read(src);
        if (num != 2)
        {
            if (suppressException)
                flag = false;
            else
                throw new SelneNo.CoreExceptions.ImageFormats.BmpImageException(string.Format(StringTable.GetString(1522901233), (object)14, (object)num));
        }
        // A leading 16706 word makes Parse skip 12 more bytes before the real file header and
        // calls SetPosition(14) on the record; Validate adds GetPosition to the expected header
        // length. Any other word is unread by moving the position back by the bytes just read.
        if (BitConverter.ToUInt16(src, 0) == 16706)
        {
            SkipArrayHeader(stream);
            @struct.SetPosition(14);
        }
        else
            stream.Position -= num;
        src = new byte[14];
        int count = stream.Read(src);
        if (count != 14)
        {
            if (suppressException)
                flag = false;
            else
                throw new SelneNo.CoreExceptions.ImageFormats.BmpImageException(string.Format(StringTable.GetString(1522901233), (object)14, (object)count));
        }
        if (flag)
        {
            // The 14 bytes are decoded in machine byte order at offsets 0, 2, 6, 8 and 10 into
            // daiv, offset, daix, daiy and daiz.
            @struct.daiv = BitConverter.ToUInt16(src, 0);
            @struct.offset = BitConverter.ToUInt32(src, 2);
            @struct.daix = BitConverter.ToUInt16(src, 6);
            @struct.daiy = BitConverter.ToUInt16(src, 8);
            @struct.daiz = BitConverter.ToUInt32(src, 10);
            // The info header's first four bytes give its size; they are peeked and the position
            // restored so the whole header, size word included, lands in one buffer.
            long position = stream.Position;
            src = new byte[4];
            stream.Read(src);
            uint num2 = BitConverter.ToUInt32(src, 0);
            stream.Position = position;
            switch (num2)
            {
                case 12:
                    src = new byte[12];
                    break;
                case 16:
                    src = new byte[16];
                    break;
                case 52:
                    src = new byte[52];
                    break;
                case 56:
                    src = new byte[56];
                    break;
                case 64:
                    src = new byte[64];
                    break;
                case 108:
                    src = new byte[108];
                    break;
                case 124:
                    src = new byte[124];
                    break;
                // Sizes outside the listed set get a 40-byte buffer. For any declared size other
                // than 40, a read of at most 40 bytes can't match it, so the header is rejected at
                // the next check.
                default:
                    src = new byte[40];
                    break;
            }
            int num3 = stream.Read(src);
            if ((long)num3 != (long)num2)
            {
                if (suppressException)
                    flag = false;
                else
                    throw new SelneNo.CoreExceptions.ImageFormats.BmpImageException(string.Format(StringTable.GetString(1522901233), (object)40, (object)num3));
            }
            if (flag)
            {
                SelneNo.FileFormats.Bmp.BitmapInfoHeader info;
                switch (num2)
                {
                    case 12:
                        info = new BitmapInfoHeader(src);
                        break;
                    case 16:
                    case 64:
                        info = new Os22XBitmapHeader(src);
                        break;
                    case 52:
                    case 56:
                    case 108:
                        info = new BitmapV4Header(src);
                        break;
                    case 124:
                        info = new BitmapV5Header(src);
                        break;
                    // Only the 40-byte path reads trailing bit masks from the stream, passing the
                    // file header record by reference.
                    default:
                        info = new BitmapInfoHeader(src);
                        BitmapInfoHeader.ReadExtraBitMasks(info, ref @struct, stream);
                        break;
                }
                // Validate runs on the freshly built headers and may change the info header's
                // compression before the result is stored.
                if (Validate(@struct, info, suppressException))
                {
                    ParseResult parseResult = new ParseResult();
                    parseResult.SetFileHeader(@struct);
                    parseResult.SetInfoHeader(info);
                    result = parseResult;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Checks run in a fixed order and stop at the first failure: mask rewrite, width sign, pixel
    /// offset gap, signature, image size, header size.
    /// </summary>
    private static bool Validate(ColorMetricsRecord header, BitmapInfoHeader info, bool suppressException)
    {
        bool flag = true;
        // A 40-byte header with compression 3 whose first three extra masks are -65536, -16711936
        // and -16776961 is changed in place to compression 0. This branch requires ExtraBitMasks
        // to hold at least three entries.
        if (info.BitmapCompression == 3U && info.HeaderSize == 40U)
        {
            int[] extraBitMasks = info.ExtraBitMasks;
            if (extraBitMasks[0] == -65536 && extraBitMasks[1] == -16711936 && extraBitMasks[2] == -16776961)
                info.BitmapCompression = 0U;
        }
        // Negative width is rejected; negative height is allowed, and the size checks use its
        // absolute value.
        if (info.BitmapWidth < 0)
        {
            if (suppressException)
            {
                flag = false;
            }
            else
            {
                throw new SelneNo.CoreExceptions.ImageFormats.BmpImageException(StringTable.GetString(1522901875));
            }
        }
        if (flag)
        {
            uint headerSize = info.HeaderSize;
            // The gap between the end of the info header and the pixel data must be a non-negative
            // multiple of 4. Offset 54 with record position 0 and a 40-byte header gives 0, offset
            // 1078 gives 1024, and both pass; offset 1077 gives 1023 and fails.
            int remainedForPixels = (int)header.daiz - (int)((long)14 + header.GetPosition() + (long)headerSize);
            if (remainedForPixels % 4 != 0 || remainedForPixels < 0)
            {
                if (suppressException)
                {
                    flag = false;
                }
                else
                {
                    throw new SelneNo.CoreExceptions.ImageFormats.BmpImageException(string.Format(StringTable.GetString(1522901853), (object)(header.daiz - 14U + 40U)));
                }
            }
            if (flag)
            {
                // The signature must be one of six fixed 16-bit values; the thrown message lists
                // all of them.
                if (header.daiv != 19778 && header.daiv != 16706 && header.daiv != 18755 && header.daiv != 20547 && header.daiv != 17225 && header.daiv != 21584)
                {
                    if (suppressException)
                    {
                        flag = false;
                    }
                    else
                    {
                        StringBuilder stringBuilder = new StringBuilder();
                        stringBuilder.Append(string.Format(StringTable.GetString(1522901998), (object)header.daiv));
                        stringBuilder.Append(string.Format(StringTable.GetString(1522901914), (object)(ushort)19778));
                        stringBuilder.Append(string.Format(StringTable.GetString(1522901589), (object)(ushort)16706));
                        stringBuilder.Append(string.Format(StringTable.GetString(1522901538), (object)(ushort)18755));
                        stringBuilder.Append(string.Format(StringTable.GetString(1522901753), (object)(ushort)20547));
                        stringBuilder.Append(string.Format(StringTable.GetString(1522901681), (object)(ushort)17225));
                        stringBuilder.Append(string.Format(StringTable.GetString(1522901638), (object)(ushort)21584));
                        throw new SelneNo.CoreExceptions.ImageFormats.BmpImageException(stringBuilder.ToString());
                    }
                }
                if (flag)
                {
                    // The image-size check is skipped for compression 2 at 4 bits per pixel and
                    // compression 1 at 8 bits per pixel.
                    if (!((int)info.BitmapCompression == 2 && (int)info.BitsPerPixel == 4 || (int)info.BitmapCompression == 1 && (int)info.BitsPerPixel == 8))
                    {
                        int num = CalculateRowStride(info) * Math.Abs(info.BitmapHeight);
                        // A declared size passes if it is 0, equals stride × |height|, or is a
                        // multiple of 4. Otherwise it passes only when rounding it down to a
                        // multiple of 4 gives the computed size. Example: width 3 at 24 bits has
                        // stride 12, and with height 2 the computed size is 24. Then 26 passes
                        // (rounds to 24) but 30 fails (rounds to 28).
                        if (info.BitmapImageSize > 0U && (long)info.BitmapImageSize != (long)num && (info.BitmapImageSize & 3U) != 0U)
                        {
                            uint num2 = info.BitmapImageSize - (info.BitmapImageSize & 3U);
                            if ((long)num != (long)num2)
                            {
                                if (suppressException)
                                {
                                    flag = false;
                                }
                                else
                                {
                                    throw new SelneNo.CoreExceptions.ImageFormats.BmpImageException(string.Format(StringTable.GetString(1522916688), (object)num, (object)info.BitmapImageSize));
                                }
                            }
                        }
                    }
                    // Accepted header sizes are 12, 16, 40, 52, 56, 64, 108 and 124, the same
                    // sizes Parse builds classes for.
                    if (flag && (int)info.HeaderSize != 12 && (int)info.HeaderSize != 16 && (int)info.HeaderSize != 40 && (int)info.HeaderSize != 52 && (int)info.HeaderSize != 56 && (int)info.HeaderSize != 64 && (int)info.HeaderSize != 108 && (int)info.HeaderSize != 124)
                    {
                        if (suppressException)
                        {
                            flag = false;
                        }
                        else
                        {
                            throw new SelneNo.CoreExceptions.ImageFormats.BmpImageException(string.Format(StringTable.GetString(1522916816), (object)40, (object)info.HeaderSize));
                        }
                    }
                }
            }
        }
        return flag;
    }

    /// <summary>
    /// Each row is padded to whole 32-bit words. Width 3 at 24 bits gives (72 + 31) / 32 = 3 words,
    /// which is 12 bytes; width 5 at 1 bit gives 1 word, 4 bytes.
    /// </summary>
    private static int CalculateRowStride(BitmapInfoHeader bih)
    {
        return 4 * ((bih.BitmapWidth * (int)bih.BitsPerPixel + 31) / 32);
    }

    /// <summary>
    /// Advances 12 bytes; with the 2 bytes Parse has already read, this skips 14 bytes in all.
    /// </summary>
    private static void SkipArrayHeader(StreamContainer stream)
    {
        stream.Position += 12L;
    }

    /// <summary>
    /// Taking the absolute value makes negative heights give the same size as positive ones. Width
    /// 3, height -2 at 24 bits gives 24 bytes, and with pixel offset 54 the file size becomes 78.
    /// Both casts to uint keep only the low 32 bits.
    /// </summary>
    private void UpdateSizes()
    {
        long imageSize = Math.Abs((long)this.GetRowStride() * this.GetHeight());
        this.fileHeader.offset = (uint)imageSize + this.GetPixelDataOffset();
        this.infoHeader.BitmapImageSize = (uint)imageSize;
        this.isDirty = false;
    }

    /// <summary>
    /// Carries the two headers out of Parse, which creates one only after Validate has passed.
    /// </summary>
    private sealed class ParseResult
    {
        private ColorMetricsRecord fileHeader;
        private BitmapInfoHeader infoHeader;

        ///<summary>
        ///<para>Default constructor.</para>
        ///</summary>
        public ParseResult()
        {
        }

        ///<summary>
        ///<para>File header property</para>
        ///</summary>
        public ColorMetricsRecord GetFileHeader()
        {
            return this.fileHeader;
        }

        ///<summary>
        ///<para>File header property</para>
        ///</summary>
        public void SetFileHeader(ColorMetricsRecord value)
        {
            this.fileHeader = value;
        }

        ///<summary>
        ///<para>Info header property</para>
        ///</summary>
        public BitmapInfoHeader GetInfoHeader()
        {
            return this.infoHeader;
        }

        ///<summary>
        ///<para>Info header property</para>
        ///</summary>
        public void SetInfoHeader(BitmapInfoHeader value)
        {
            this.infoHeader = value;
        }
    }
    #endregion
}

/// <summary>
/// The array serializer.
/// </summary>
internal sealed class ArrayBinarySerializer : ISerializer
{
    /// <summary>
    /// The element type of this array type decides how each element is written and read, whatever
    /// the runtime type of the array handed to Serialize.
    /// </summary>
    private readonly System.Type arrayType;

    /// <summary>
    /// Initializes a new instance of the <see cref="ArrayBinarySerializer" /> class.
    /// </summary>
    /// <param name="type">The type of array.</param>
    public ArrayBinarySerializer(System.Type type)
    {
        this.arrayType = type;
    }

    /// <summary>
    /// Writes object to the binary stream.
    /// </summary>
    /// <param name="value">The value to write.</param>
    /// <param name="writer">The binary stream.</param>
    public void Serialize(object value, System.IO.BinaryWriter writer)
    {
        // Anything that isn't an array, null included, is written as length -1, which Deserialize
        // turns back into null.
        System.Array array = value as System.Array;
        if (array == null)
        {
            writer.Write(-1);
            return;
        }

        int length = array.Length;

        writer.Write(length);
        if (length > 0)
        {
            System.Type elementType = this.arrayType.GetElementType();
            for (int i = 0; i < length; i++)
                TypedObjectSerializer.Serialize(array.GetValue(i), elementType, writer);
        }
    }

    /// <summary>
    /// Reads object from the binary stream.
    /// </summary>
    /// <param name="reader">The binary stream.</param>
    /// <returns>An instance of the array.</returns>
    public object Deserialize(System.IO.BinaryReader reader)
    {
        // Any negative length, not just -1, yields null.
        int num = reader.ReadInt32();
        if (num < 0)
            return null;
        System.IO.Stream baseStream = reader.BaseStream;
        // On seekable streams a length larger than the bytes remaining throws EndOfStreamException
        // before any array is allocated; non-seekable streams skip this check.
        if (baseStream != null && baseStream.CanSeek && num > baseStream.Length - baseStream.Position)
            throw new System.IO.EndOfStreamException();
        // Builds an array of arrayType with num elements through its length constructor, then
        // fills it element by element.
        System.Array instance = (System.Array)System.Activator.CreateInstance(this.arrayType, new object[]
        {
          num
        });
        if (num > 0)
        {
            System.Type elementType = this.arrayType.GetElementType();
            for (int index = 0; index < num; ++index)
            {
                object element = TypedObjectSerializer.Deserialize(elementType, reader);
                instance.SetValue(element, index);
            }
        }
        return instance;
    }
}
