/*
 * Reads, validates, edits and writes the headers at the start of a BMP stream: a 14-byte file
 * header plus one of several information-header layouts, chosen by the header's declared size.
 * Load (which throws on bad data) and CanLoad (which returns false instead) share the parser
 * LoadBmpHeader. Headers parsed there and headers about to be saved both go through the checks in
 * SaveImageHeaderInternal. Setters that change width, height, bits per pixel or the bits offset
 * mark the sizes dirty, and GetFileSize, GetImageSize and Save then recompute the image and file
 * size from row stride and height. Only the two headers and the dirty flag are serialized to JSON.
 */
using System;
using SelneNo;
using SelneNo.ExceptionHandling;
using SelneNo.FileFormats.Bmp;
using SelneNo.CoreExceptions.ImageFormats;
using Newtonsoft.Json;

/// <summary>
/// Holds the bitmap file header and information header.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class BitmapFile
{
    /// <summary>
    /// Holds the 14 file-header bytes read from and written to the start of the stream;
    /// AdditionalSize is set to 14 when a block with the 0x4142 marker was skipped on load.
    /// </summary>
    [JsonProperty]
    private BitmapFileHeader3 fileHeader;

    /// <summary>
    /// BITMAPINFOHEADER information
    /// </summary>
    [JsonProperty]
    private BitmapInfoHeader infoHeader;

    /// <summary>
    /// Set after width, height, bits per pixel or the bits offset change; CalculateBitmapSize
    /// clears it, and the size getters and Save call that method first while the flag is set.
    /// </summary>
    [JsonProperty]
    private bool isBitmapSizeDirty;

    /// <summary>
    /// Only the supplied header's size picks the layout, and none of its field values are copied:
    /// null or 40 gives a plain header, 108 a V4 header built with its bits per pixel, and 124 a V5
    /// header.
    /// </summary>
    public BitmapFile(BitmapInfoHeader infoHeader)
    {
        if (infoHeader == null || infoHeader.HeaderSize == 40)
        {
            this.infoHeader = new BitmapInfoHeader();
            return;
        }

        if (infoHeader.HeaderSize == 108)
        {
            this.infoHeader = new BitmapV4Header((int)infoHeader.BitsPerPixel);
        }
        if (infoHeader.HeaderSize == 124)
        {
            this.infoHeader = new BitmapV5Header();
        }
    }

    /// <summary>
    /// Creates a new instance of the BitmapFile object.
    /// </summary>
    /// <param name="compression">The compression value of the new image.</param>
    /// <param name="bitsPerPixel">The bits per pixel value of the new image.</param>
    public BitmapFile(BitmapInfoHeader infoHeader, BitmapCompression compression, int bitsPerPixel)
    {
        // For a missing or 40-byte header, bitfield compression at 16 or 32 bpp is upgraded to a
        // V4 header; Bitfields at 24 bpp still gets the plain header.
        if (infoHeader == null || infoHeader.HeaderSize == 40)
        {
            if (compression == BitmapCompression.Bitfields || compression == BitmapCompression.AlphaBitfields)
            {
                if (bitsPerPixel == 16 || bitsPerPixel == 32)
                {
                    this.infoHeader = new BitmapV4Header(bitsPerPixel);
                    return;
                }
            }
            this.infoHeader = new BitmapInfoHeader();
            return;
        }

        // Sizes 108 and 124 keep their layout whatever the compression is.
        if (infoHeader.HeaderSize == 108)
        {
            this.infoHeader = new BitmapV4Header(bitsPerPixel);
        }
        if (infoHeader.HeaderSize == 124)
        {
            this.infoHeader = new BitmapV5Header();
        }
    }

    /// <summary>
    /// Creates a new instance of the BitmapFile object.
    /// </summary>
    public BitmapFile()
    {
        // Only the info header is created here; InitializeDefaults fills in the signature, offset
        // and sizes.
        this.infoHeader = new BitmapInfoHeader();
    }

    /// <summary>
    /// Creates a new instance of the <see cref="BitmapFile"/> class.
    /// </summary>
    /// <param name="compression">Bitmap compression;</param>
    /// <param name="bitsPerPixel">Bits per pixel.</param>
    public BitmapFile(BitmapCompression compression, int bitsPerPixel)
    {
        // Same rule as the constructor that takes a header: bitfield compression at 16 or 32 bpp
        // needs a V4 header, and anything else gets a plain one.
        if (compression == BitmapCompression.Bitfields || compression == BitmapCompression.AlphaBitfields)
        {
            if (bitsPerPixel == 16 || bitsPerPixel == 32)
            {
                infoHeader = new BitmapV4Header(bitsPerPixel);
                return;
            }
        }

        this.infoHeader = new BitmapInfoHeader();
    }

    /// <summary>
    /// Creates a new instance of the <see cref="BitmapFile"/> class.
    /// </summary>
    /// <param name="other">Bmp header instance.</param>
    public BitmapFile(BitmapFile other)
    {
        this.fileHeader.BitmapBitsOffset = other.fileHeader.BitmapBitsOffset;
        this.fileHeader.BitmapFileSize = other.fileHeader.BitmapFileSize;
        this.fileHeader.BitmapReserved1 = other.fileHeader.BitmapReserved1;
        this.fileHeader.BitmapReserved2 = other.fileHeader.BitmapReserved2;
        this.fileHeader.BitmapType = other.fileHeader.BitmapType;
        // GetInfoHeader returns other's own object, so both instances share one info header, and
        // later setters on either one are seen by both.
        this.infoHeader = other.GetInfoHeader();
        // A fresh plain header is used only when other has none.
        if (this.infoHeader == null)
        {
            this.infoHeader = new BitmapInfoHeader();
        }
        if (other.infoHeader != null)
        {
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
        }

        // The dirty flag is carried over, so sizes still pending in other are recalculated here on
        // the next size read or Save.
        this.isBitmapSizeDirty = other.isBitmapSizeDirty;
    }

    /// <summary>
    /// Gets the bitmap file header.
    /// </summary>
    public BitmapFileHeader3 GetFileHeader()
    {
        return this.fileHeader;
    }

    /// <summary>
    /// Gets bitmap information header.
    /// </summary>
    /// <returns>Bitmap information.</returns>
    public BitmapInfoHeader GetInfoHeader()
    {
        return this.infoHeader;
    }

    /// <summary>
    /// Does not set the dirty flag, so stored sizes are not recomputed until a size-affecting
    /// setter runs.
    /// </summary>
    public void SetInfoHeader(BitmapInfoHeader infoHeader)
    {
        this.infoHeader = infoHeader;
    }

    /// <summary>
    /// Gets the BitmapType
    /// </summary>
    public BitmapSignature GetBitmapType()
    {
        // A plain enum cast of the raw 16-bit value; a value that matches no BitmapSignature
        // member comes back as that number.
        return (BitmapSignature)this.fileHeader.BitmapType;
    }

    public void SetBitmapType(BitmapSignature value)
    {
        this.fileHeader.BitmapType = (ushort)value;
    }

    /// <summary>
    /// Gets the BitmapFileSize
    /// </summary>
    public uint GetFileSize()
    {
        // Recomputes image size and file size first if width, height, bpp or offset changed since
        // the last calculation.
        if (isBitmapSizeDirty)
        {
            this.CalculateBitmapSize();
        }
        return this.fileHeader.BitmapFileSize;
    }

    public uint GetBitsOffset()
    {
        return this.fileHeader.BitmapBitsOffset;
    }

    public void SetBitsOffset(uint value)
    {
        this.fileHeader.BitmapBitsOffset = value;
        // The offset is part of the file size, so setting it always marks the sizes dirty, even
        // when the value is unchanged.
        this.isBitmapSizeDirty = true;
    }

    /// <summary>
    /// Gets the width of the image.
    /// </summary>
    public int GetWidth()
    {
        return this.infoHeader.BitmapWidth;
    }

    public void SetWidth(int value)
    {
        // Comparing first leaves the dirty flag untouched when the value is the same.
        if (infoHeader.BitmapWidth != value)
        {
            infoHeader.BitmapWidth = value;
            isBitmapSizeDirty = true;
        }
    }

    /// <summary>
    /// Gets the height of the image.
    /// </summary>
    public int GetHeight()
    {
        return this.infoHeader.BitmapHeight;
    }

    public void SetHeight(int value)
    {
        if (infoHeader.BitmapHeight != value)
        {
            infoHeader.BitmapHeight = value;
            isBitmapSizeDirty = true;
        }
    }

    /// <summary>
    /// Gets the number of bits per pixel.
    /// </summary>
    public ushort GetBitsPerPixel()
    {
        return this.infoHeader.BitsPerPixel;
    }

    public void SetBitsPerPixel(ushort value)
    {
        if (infoHeader.BitsPerPixel != value)
        {
            infoHeader.BitsPerPixel = value;
            isBitmapSizeDirty = true;
        }
    }

    /// <summary>
    /// Gets the wBitmapCompression
    /// </summary>
    public BitmapCompression GetCompression()
    {
        return (BitmapCompression)this.infoHeader.BitmapCompression;
    }

    public void SetCompression(BitmapCompression value)
    {
        // Changing compression does not mark the sizes dirty, because the computed size uses only
        // width, bits per pixel and height.
        this.infoHeader.BitmapCompression = (uint)value;
    }

    /// <summary>
    /// Gets the dwBitmapImageSize
    /// </summary>
    public uint GetImageSize()
    {
        // Uses the same lazy recalculation as GetFileSize, so both sizes come from one
        // calculation.
        if (this.isBitmapSizeDirty)
        {
            this.CalculateBitmapSize();
        }
        return this.infoHeader.BitmapImageSize;
    }

    /// <summary>
    /// Gets the horizontal resolution in pixels per meter.
    /// </summary>
    public int GetXPelsPerMeter()
    {
        return this.infoHeader.BitmapXPelsPerMeter;
    }

    public void SetXPelsPerMeter(int value)
    {
        this.infoHeader.BitmapXPelsPerMeter = value;
    }

    /// <summary>
    /// Gets the vertical resolution in pixels per meter.
    /// </summary>
    public int GetYPelsPerMeter()
    {
        return this.infoHeader.BitmapYPelsPerMeter;
    }

    public void SetYPelsPerMeter(int value)
    {
        this.infoHeader.BitmapYPelsPerMeter = value;
    }

    /// <summary>
    /// Gets the number of colors used by the image.
    /// </summary>
    public uint GetColorsUsed()
    {
        return this.infoHeader.BitmapColorsUsed;
    }

    public void SetColorsUsed(uint value)
    {
        this.infoHeader.BitmapColorsUsed = value;
    }

    /// <summary>
    /// Gets the number of colors that are important for displaying the image.
    /// </summary>
    public uint GetColorsImportant()
    {
        return this.infoHeader.BitmapColorsImportant;
    }

    public void SetColorsImportant(uint value)
    {
        this.infoHeader.BitmapColorsImportant = value;
    }

    /// <summary>
    /// Gets the number of bytes in a scan line.
    /// Evaluates as "bmWidthBytes" parameter of Windows "CreateBitmap" function.
    /// </summary>
    public int GetRowStride()
    {
        // Rows are padded to whole 32-bit words: width 3 at 24 bpp gives 72 bits, (72 + 31) / 32 =
        // 3 words, so 12 bytes.
        return CalculateWidthBytes(this.infoHeader);
    }

    public PixelDataFormat GetPixelFormat()
    {
        switch (this.GetBitsPerPixel())
        {
            case 1:
                return PixelDataFormat.RgbIndexed1Bpp;
            case 2:
                return PixelDataFormat.RgbIndexed2Bpp;
            case 4:
                return PixelDataFormat.RgbIndexed4Bpp;
            case 8:
                return PixelDataFormat.RgbIndexed8Bpp;

            // 16 bpp counts as 565 only when the masks match exactly; otherwise 555 is returned.
            case 16:
                return this.HasRgb565Masks()
                    ? PixelDataFormat.Rgb16Bpp565
                    : PixelDataFormat.Rgb16Bpp555;
            case 24:
                return PixelDataFormat.Rgb24Bpp;
            case 32:
                return PixelDataFormat.Rgb32Bpp;
            // Any other depth, such as 0 or 48, throws NotSupportedException with a localized
            // prefix.
            default:
                throw new NotSupportedException(
                    EnumHelper.GetLocalizedString(ExceptionType.NotSupportedException) + this.GetBitsPerPixel() +
                    @" is not a valid value for Bits Per Pixel.");
        }
    }

    public bool IsRunLengthEncoded()
    {
        // Compression and depth must match as a pair, so Rle4 with 8 bpp returns false.
        if ((this.GetCompression() == BitmapCompression.Rle4 && this.GetBitsPerPixel() == 4)
            || (this.GetCompression() == BitmapCompression.Rle8 && this.GetBitsPerPixel() == 8))
        {
            return true;
        }
        return false;
    }

    public bool HasValidCompression()
    {
        return Dxt1Helpers.IsDxt1Compression(this.GetCompression());
    }

    public void InitializeDefaults()
    {
        // Creates a plain 40-byte header when none exists, which makes the offset below 14 + 40 =
        // 54.
        if (this.infoHeader == null)
        {
            this.infoHeader = new BitmapInfoHeader();
        }
        this.SetBitmapType(BitmapSignature.MicrosoftDeviceIndependentBitmap);
        // Pixel data is placed directly after the two headers, with no palette space.
        this.fileHeader.BitmapBitsOffset = 14 + this.infoHeader.HeaderSize;
        this.infoHeader.BitmapWidth = 0;
        this.infoHeader.BitmapHeight = 0;
        this.infoHeader.BitsPerPixel = 32;
        this.SetCompression(BitmapCompression.Rgb);
        this.infoHeader.BitmapXPelsPerMeter = 0;
        this.infoHeader.BitmapYPelsPerMeter = 0;
        this.infoHeader.BitmapColorsImportant = 0;
        this.infoHeader.BitmapColorsUsed = 0;
        this.infoHeader.BitmapPlanes = 1;
        // Converts 96 dots per inch to dots per meter: 96 × 100 / 2.54 ≈ 3779.5, which rounds to
        // 3780.
        this.infoHeader.BitmapXPelsPerMeter = (int)Math.Round(96.0f * 100.0f / 2.54f);
        this.infoHeader.BitmapYPelsPerMeter = (int)Math.Round(96.0f * 100.0f / 2.54f);
        // With width and height 0 the image size is 0, so the file size equals the bits offset,
        // for example 54.
        this.CalculateBitmapSize();
    }

    public void Load(StreamContainer stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException("stream");
        }
        // Parsing always starts at position 0, wherever the caller left the stream.
        stream.Position = 0;
        // In throwing mode, bad data raises BmpImageException, so the returned pair is never null
        // here.
        HeaderPair param = LoadBmpHeader(stream, false);
        this.fileHeader = param.GetFileHeader();
        this.infoHeader = param.GetInfoHeader();
    }

    /// <summary>
    /// Saving image header 
    /// </summary>
    public void Save(StreamContainer stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException("stream");
        }
        // Sizes are recomputed before validation so that the image-size check sees current values.
        if (isBitmapSizeDirty)
        {
            CalculateBitmapSize();
        }
        // Validation runs in throwing mode, and it can also set compression to 0 when the three
        // extra masks equal the listed values.
        SaveImageHeaderInternal(this.fileHeader, this.infoHeader, false);
        // Locking SyncRoot keeps the position reset and the writes together with respect to other
        // code that locks the same object.
        lock (stream.SyncRoot)
        {
            stream.Position = 0;
            // Fields are written in the order LoadBmpHeader reads them, at offsets 0, 2, 6, 8 and
            // 10; both sides use BitConverter, so the byte order is the host's.
            stream.Write(BitConverter.GetBytes(this.fileHeader.BitmapType));
            stream.Write(BitConverter.GetBytes(this.fileHeader.BitmapFileSize));
            stream.Write(BitConverter.GetBytes(this.fileHeader.BitmapReserved1));
            stream.Write(BitConverter.GetBytes(this.fileHeader.BitmapReserved2));
            stream.Write(BitConverter.GetBytes(this.fileHeader.BitmapBitsOffset));
            this.infoHeader.WriteHeader(stream);
        }
    }

    public bool HasRgb565Masks()
    {
        // The masks are only consulted for the raw compression codes 3 and 6; any other code
        // returns false.
        if (this.infoHeader.BitmapCompression != 3
            && this.infoHeader.BitmapCompression != 6)
        {
            return false;
        }
        int redMask, greenMask, blueMask;
        // A V4 header holds the masks as fields, while a plain header carries them in
        // ExtraBitMasks.
        BitmapV4Header v4Header = this.infoHeader as BitmapV4Header;
        if (v4Header != null)
        {
            redMask = v4Header.RedMask;
            greenMask = v4Header.GreenMask;
            blueMask = v4Header.BlueMask;
        }
        else
        {
            int[] extraBitMasks = this.infoHeader.ExtraBitMasks;
            if (extraBitMasks != null && extraBitMasks.Length == 3)
            {
                redMask = extraBitMasks[0];
                greenMask = extraBitMasks[1];
                blueMask = extraBitMasks[2];
            }
            else
            {
                // A missing mask array, or one that is not exactly three long, counts as all-zero
                // masks and returns false.
                redMask = 0;
                greenMask = 0;
                blueMask = 0;
            }                
        }
        // In the 565 layout, red uses bits 11 to 15 (0xF800), green bits 5 to 10 (0x7E0) and blue
        // bits 0 to 4 (0x1F).
        return redMask == 0xF800 && greenMask == 0x7E0 && blueMask == 0x1F;
    }

    /// <summary>
    /// Determines whether the specified stream is bmp.
    /// </summary>
    /// <param name="stream">Source data stream.</param>
    /// <returns>True if stream is bmp format.</returns>
    internal static bool CanLoad(StreamContainer stream)
    {
        // Checks from the beginning and does not restore the stream position afterwards.
        stream.SeekBegin();

        // Non-throwing mode turns each failed read or check below into a null result.
        return LoadBmpHeader(stream, true) != null;
    }

    /// <summary>
    /// Loads the bitmap file header and information header.
    /// </summary>
    /// <param name="stream">The stream that contains the bitmap file.</param>
    /// <returns>Returns the loaded headers, or null when they are invalid and no exception is thrown.</returns>
    private static HeaderPair LoadBmpHeader(StreamContainer stream, bool noThrowException)
    {
        // Stays null unless every read succeeds and the headers pass validation.
        HeaderPair result = null;
        bool success = true;

        BitmapFileHeader3 fileHeader = new BitmapFileHeader3();
        byte[] tmp = new byte[2];
        int b;
        // Reads two bytes to test for the 0x4142 marker.
        b = stream.Read(tmp);
        if (b != 2)
        {
            if (noThrowException)
            {
                success = false;
            }
            else
            {
                throw new BmpImageException(string.Format(EnumHelper.GetLocalizedString(ExceptionType.StreamContainsNoData), 14, b));
            }
        }
        // After the marker, 12 more bytes are skipped and 14 is recorded in AdditionalSize, so the
        // offset check accounts for the block; otherwise the two bytes are pushed back.
        if (BitConverter.ToUInt16(tmp, 0) == 0x4142)
        {
            SkipOs2BitmapArray(stream);
            fileHeader.AdditionalSize = 14;
        }
        else
        {
            // Rewinds by the count actually read, which also covers a short read.
            stream.Position -= b;
        }
        tmp = new byte[14];
        // The file header is 14 bytes: signature at 0, file size at 2, two reserved words at 6 and
        // 8, and the pixel-data offset at 10.
        b = stream.Read(tmp);
        if (b != 14)
        {
            if (noThrowException)
            {
                success = false;
            }
            else
            {
                throw new BmpImageException(string.Format(EnumHelper.GetLocalizedString(ExceptionType.StreamContainsNoData), 14, b));
            }
        }
        if (success)
        {
            fileHeader.BitmapType = BitConverter.ToUInt16(tmp, 0);
            fileHeader.BitmapFileSize = BitConverter.ToUInt32(tmp, 2);
            fileHeader.BitmapReserved1 = BitConverter.ToUInt16(tmp, 6);
            fileHeader.BitmapReserved2 = BitConverter.ToUInt16(tmp, 8);
            fileHeader.BitmapBitsOffset = BitConverter.ToUInt32(tmp, 10);
            // Peeks the 4-byte header-size field and rewinds, so the full header, size field
            // included, is read into the buffer below.
            long oldPosition = stream.Position;
            tmp = new byte[4];
            stream.Read(tmp);
            uint headerSize = BitConverter.ToUInt32(tmp, 0);
            stream.Position = oldPosition;
            // Known sizes get a buffer of exactly that length; any other size reads 40 bytes.
            switch (headerSize)
            {
                case 52:
                    tmp = new byte[52];
                    break;
                case 56:
                    tmp = new byte[56];
                    break;
                case 108:
                    tmp = new byte[108];
                    break;
                case 124:
                    tmp = new byte[124];
                    break;  
                case 12:
                    tmp = new byte[12];
                    break;  
                case 64:
                    tmp = new byte[64];
                    break;
                case 16:
                    tmp = new byte[16];
                    break;
                default:
                    tmp = new byte[40];
                    break;
            }
            b = stream.Read(tmp);
            // An unknown size normally fails here: with size 20 and enough data, 40 bytes are read
            // and 40 ≠ 20. Anything that gets through is rejected by the header-size list in
            // SaveImageHeaderInternal.
            if (b != headerSize)
            {
                if (noThrowException)
                {
                    success = false;
                }
                else
                {
                    throw new BmpImageException(string.Format(EnumHelper.GetLocalizedString(ExceptionType.StreamContainsNoData), 40, b));
                }
            }

            if (success)
            {
                BitmapInfoHeader infoHeader;
                // Sizes 52, 56 and 108 share the V4 parser, and 16 and 64 use the Os22X parser.
                switch (headerSize)
                {
                    case 52:
                    case 56:
                    case 108: //BitmapV4Header
                        infoHeader = new BitmapV4Header(tmp);
                        break;
                    case 124:
                        infoHeader = new BitmapV5Header(tmp);
                        break;
                    case 12:
                        infoHeader = new BitmapInfoHeader(tmp);
                        break;
                    case 16:
                    case 64:
                        infoHeader = new Os22XBitmapHeader(tmp);
                        break;
                    default: //40 or unknown header size
                        infoHeader = new BitmapInfoHeader(tmp);
                        // Only the 40-byte layout reads extra masks after the header; fileHeader
                        // is passed by reference, so that call can update it.
                        BitmapInfoHeader.ReadExtraBitMasks(infoHeader, ref fileHeader, stream);
                        break;
                }

                // Validation runs in the same mode as the reads, so it either throws or returns
                // false.
                if (SaveImageHeaderInternal(fileHeader, infoHeader, noThrowException))
                {
                    result = new HeaderPair();
                    result.SetFileHeader(fileHeader);
                    result.SetInfoHeader(infoHeader);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Checks the validity of the bitmap.
    /// </summary>
    /// <exception cref="BmpImageException">Bitmap header is invalid.</exception>
    private static bool SaveImageHeaderInternal(BitmapFileHeader3 f_Header, BitmapInfoHeader i_Header, bool noThrowException)
    {
        // Checks run in this order and stop at the first failure: mask rewrite, width, row size,
        // data offset, signature, image size, header size. The method writes nothing to a stream;
        // its only change is possibly setting compression to 0.
        bool success = true;
        // A 40-byte header with compression 3 and exactly these three masks is treated as
        // compression 0 before the other checks run.
        if (i_Header.BitmapCompression == 3 && i_Header.HeaderSize == 40)
        {
            var fnd = i_Header.ExtraBitMasks;
            if (fnd != null && fnd.Length >= 3 && fnd[0] == unchecked((int)0xFFFF0000))
            {
                if (fnd[1] == unchecked((int)0xFF00FF00) && fnd[2] == unchecked((int)0xFF0000FF))
                {
                    i_Header.BitmapCompression = 0;
                }
            }
        }
        if (i_Header.BitmapWidth < 0)
        {
            if (noThrowException)
            {
                success = false;
            }
            else
            {
                throw new BmpImageException(EnumHelper.GetLocalizedString(ExceptionType.NegativeWidth));
            }
        }

        // Row bytes are computed in 64 bits so that the comparison itself cannot wrap; width
        // 600000000 at 32 bpp gives 2400000000 bytes, which fails.
        if (success && CalculateWidthBytesLong(i_Header) > int.MaxValue)
        {
            if (noThrowException)
            {
                success = false;
            }
            else
            {
                throw new BmpImageException(
                    string.Format(
                        EnumHelper.GetLocalizedString(ExceptionType.ImageSizeIsNotCorrect),
                        CalculateWidthBytesLong(i_Header) * Math.Abs((long)i_Header.BitmapHeight), i_Header.BitmapImageSize));
            }
        }

        if (success)
        {
            //checking offset and header size
            uint headerSize = i_Header.HeaderSize;
            // The gap between the headers and the pixel data must be a non-negative multiple of 4:
            // offset 1078 with a 40-byte header and no extra block leaves 1024, while 1080 leaves
            // 1026 and fails.
            int off_test = (int)f_Header.BitmapBitsOffset - (int)(14 + f_Header.AdditionalSize + (long)headerSize);
            if (off_test % 4 != 0 || off_test < 0)
            {
                if (noThrowException)
                {
                    success = false;
                }
                else
                {
                    throw new BmpImageException(string.Format(EnumHelper.GetLocalizedString(ExceptionType.DataSectionOffsetIsInvalid),
                        f_Header.BitmapBitsOffset - 14 + 40));
                }
            }
            // checking magic header
            if (success && (f_Header.BitmapType != 0x4D42 && f_Header.BitmapType != 0x4142 && f_Header.BitmapType != 0x4943
                && f_Header.BitmapType != 0x5043 && f_Header.BitmapType != 0x4349 && f_Header.BitmapType != 0x5450))
            {
                if (noThrowException)
                {
                    success = false;
                }
                else
                {
                    // The signature must be one of the six accepted values; the message names the
                    // value found and then each accepted one.
                    System.Text.StringBuilder message = new System.Text.StringBuilder();

                    message.Append(string.Format(EnumHelper.GetLocalizedString(ExceptionType.InvalidBitmapType), (ushort)f_Header.BitmapType));
                    message.Append(string.Format(EnumHelper.GetLocalizedString(ExceptionType.StandardValues), 0x4d42));
                    message.Append(string.Format(EnumHelper.GetLocalizedString(ExceptionType.SupplementaryBitmapStandardValues), 0x4142));
                    message.Append(string.Format(EnumHelper.GetLocalizedString(ExceptionType.ColorIccStandardValues), 0x4943));
                    message.Append(string.Format(EnumHelper.GetLocalizedString(ExceptionType.ColorIccData), 0x5043));
                    message.Append(string.Format(EnumHelper.GetLocalizedString(ExceptionType.StandardColorManagementStandardValues), 0x4349));
                    message.Append(string.Format(EnumHelper.GetLocalizedString(ExceptionType.IccProfileStandardValues), 0x5450));


                    throw new BmpImageException(message.ToString());
                }
            }
            // These two compression and depth pairs skip the size check; every other header is
            // compared with row bytes × |height|.
            if (success && !(i_Header.BitmapCompression == 0x2 && i_Header.BitsPerPixel == 4)
                && !(i_Header.BitmapCompression == 0x1 && i_Header.BitsPerPixel == 8))
            {
                // size checking
                long tSize = CalculateWidthBytesLong(i_Header) * Math.Abs((long)i_Header.BitmapHeight);
                // A stored size of 0 skips the comparison, and a mismatched size that is already a
                // multiple of 4 is accepted.
                if (i_Header.BitmapImageSize > 0 && tSize != i_Header.BitmapImageSize)
                {
                    // sometimes total size is not aligned fine
                    if ((i_Header.BitmapImageSize & 0x3) != 0)
                    {
                        // An unaligned size is rounded down to a multiple of 4 and compared again:
                        // with expected 24, stored 26 becomes 24 and passes, while stored 30
                        // becomes 28 and fails.
                        uint tmpSz = (i_Header.BitmapImageSize & ~0x3U);
                        if (tSize != tmpSz)
                        {
                            if (noThrowException)
                            {
                                success = false;
                            }
                            else
                            {
                                throw new BmpImageException(
                                    string.Format(
                                        EnumHelper.GetLocalizedString(ExceptionType.ImageSizeIsNotCorrect),
                                        tSize, i_Header.BitmapImageSize));
                            }
                        }
                    }
                }
            }

            // The header's own size must be one of the eight layouts that LoadBmpHeader reads.
            if (success && (
                i_Header.HeaderSize != 40
                && i_Header.HeaderSize != 52
                && i_Header.HeaderSize != 56
                && i_Header.HeaderSize != 108
                && i_Header.HeaderSize != 124
                && i_Header.HeaderSize != 12
                && i_Header.HeaderSize != 64
                && i_Header.HeaderSize != 16)
                )
            {
                if (noThrowException)
                {
                    success = false;
                }
                else
                {
                    throw new BmpImageException(string.Format(EnumHelper.GetLocalizedString(ExceptionType.WrongHeaderSize),
                        40, i_Header.HeaderSize));
                }
            }
        }

        return success;
    }

    /// <summary>
    /// Carries the two parsed headers out of LoadBmpHeader; failure is signalled by a null pair,
    /// not an empty one.
    /// </summary>
    private sealed class HeaderPair
    {
        private BitmapFileHeader3 bmpHeader;
        private BitmapInfoHeader bmpInfoHeader;

        public BitmapFileHeader3 GetFileHeader()
        {
            return bmpHeader;
        }

        public void SetFileHeader(BitmapFileHeader3 bmpHeader)
        {
            this.bmpHeader = bmpHeader;
        }

        public BitmapInfoHeader GetInfoHeader()
        {
            return bmpInfoHeader;
        }

        public void SetInfoHeader(BitmapInfoHeader bmpInfoHeader)
        {
            this.bmpInfoHeader = bmpInfoHeader;
        }
    }

    /// <summary>
    /// Calculates the number of bytes in a scan line.
    /// Gives the same value as "bmWidthBytes" parameter of Windows "CreateBitmap" function
    /// </summary>
    private static int CalculateWidthBytes(BitmapInfoHeader header)
    {
        // Counts whole 32-bit words per row and multiplies by 4 bytes; the product is computed in
        // int, unlike CalculateWidthBytesLong.
        return 4 * ((header.BitmapWidth * header.BitsPerPixel + 31) / 32);
    }

    private static long CalculateWidthBytesLong(BitmapInfoHeader header)
    {
        // A 64-bit version, used by validation and size calculation, so that products above
        // int.MaxValue can be detected.
        return 4L * (((long)header.BitmapWidth * header.BitsPerPixel + 31) / 32);
    }

    /// <summary>
    /// Recalculates bitmap's size and bit flags
    /// </summary>
    private void CalculateBitmapSize()
    {
        // Negative heights count by their magnitude: width 3, 24 bpp and height -2 give 12 × 2 =
        // 24 bytes, and with offset 54 a file size of 78.
        uint bitmap_size = (uint)(CalculateWidthBytesLong(this.infoHeader) * Math.Abs((long)this.GetHeight()));
        this.fileHeader.BitmapFileSize = bitmap_size + this.GetBitsOffset();
        this.infoHeader.BitmapImageSize = bitmap_size;
        // Clearing the flag stops the getters from recalculating until the next size-affecting
        // change.
        this.isBitmapSizeDirty = false;
    }

    private static void SkipOs2BitmapArray(StreamContainer stream)
    {
        // Moves past the remaining 12 bytes without reading them; with the 2-byte marker that
        // makes the 14 recorded in AdditionalSize.
        stream.Position += 12;
    }
}
