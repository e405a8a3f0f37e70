/*
 * Holds a BMP file header (the 14-byte block kept in a TiffIfdEntry value) and a variable-size
 * info header, and reads, checks and writes them. Read and IsBmp both go through ReadHeaders,
 * which skips an optional array prefix, reads the file header, peeks at the info header size to
 * pick the header class, and then runs ValidateHeaders. IsBmp runs that path silently, so failures
 * give null instead of an exception. Setters for width, height, bits per pixel and pixel offset
 * set isDirty. GetFileSize, GetImageSize and Write then recompute both sizes from the row stride
 * before they return or write.
 */
using System;
using System.Text;

internal sealed class BmpImageHeader
{
    private TiffIfdEntry fileHeader;
    private ExtendedHeaderBlock infoHeader;
    private bool isDirty;

    /// <summary>
    /// The header class follows the size that GetChecksum reports: null or 40 gives the basic
    /// block, 108 gives BitmapV4Header and 124 gives ImageHeaderReader6.
    /// </summary>
    public BmpImageHeader(ExtendedHeaderBlock header)
    {
        if (header == null || header.GetChecksum() == 40u)
        {
            this.infoHeader = new ExtendedHeaderBlock();
        }
        else if (header.GetChecksum() == 108u)
        {
            this.infoHeader = new BitmapV4Header();
        }
        else
        {
            // Any other size returns with infoHeader still null, until SetInfoHeader, Read or
            // InitializeDefaults assigns one.
            if (header.GetChecksum() != 124u)
                return;
            this.infoHeader = new ImageHeaderReader6();
        }
    }

    public BmpImageHeader()
    {
        this.infoHeader = new ExtendedHeaderBlock();
    }

    /// <summary>
    /// Only uncompressed 32-bit images get the larger V4 header. Every other combination uses the
    /// basic block.
    /// </summary>
    public BmpImageHeader(ZenviNor.FileFormats.Bmp.BitmapCompression compression, int bitsPerPixel)
    {
        if (compression == ZenviNor.FileFormats.Bmp.BitmapCompression.Rgb && bitsPerPixel == 32)
            this.infoHeader = new BitmapV4Header();
        else
            this.infoHeader = new ExtendedHeaderBlock();
    }

    public BmpImageHeader(BmpImageHeader other)
    {
        // fileHeader is a value type, so it is filled field by field from other's copy.
        this.fileHeader.ValueOffset = other.fileHeader.ValueOffset;
        this.fileHeader.ValueCount = other.fileHeader.ValueCount;
        this.fileHeader.Type = other.fileHeader.Type;
        this.fileHeader.Reserved = other.fileHeader.Reserved;
        this.fileHeader.Tag = other.fileHeader.Tag;
        // infoHeader refers to the same object as other's, so later changes made through either
        // instance show in both. A new basic block is made only when other has none.
        this.infoHeader = other.GetInfoHeader();
        if (this.infoHeader == null)
            this.infoHeader = new ExtendedHeaderBlock();
        if (other.infoHeader != null)
        {
            this.infoHeader.SetDataSize(other.infoHeader.GetDataSize());
            this.infoHeader.SetChecksum2(other.infoHeader.GetChecksum2());
            this.infoHeader.SetFlags(other.infoHeader.GetFlags());
            this.infoHeader.SetLength(other.infoHeader.GetLength());
            this.infoHeader.SetCount(other.infoHeader.GetCount());
            this.infoHeader.SetWidthCode(other.infoHeader.GetWidthCode());
            this.infoHeader.SetKind(other.infoHeader.GetKind());
            this.infoHeader.SetOffsetX(other.infoHeader.GetOffsetX());
            this.infoHeader.SetOffsetY(other.infoHeader.GetOffsetY());
            this.infoHeader.SetHeightCode(other.infoHeader.GetHeightCode());
            this.infoHeader.SetChecksum(other.infoHeader.GetChecksum());
        }
        // Copying the flag carries a pending size recompute over to the new instance.
        this.isDirty = other.isDirty;
    }

    /// <summary>
    /// Returns a copy of the struct, so changing the result does not change this header.
    /// </summary>
    public TiffIfdEntry GetFileHeader()
    {
        return this.fileHeader;
    }

    public ExtendedHeaderBlock GetInfoHeader()
    {
        return this.infoHeader;
    }

    public void SetInfoHeader(ExtendedHeaderBlock header)
    {
        this.infoHeader = header;
    }

    public BmpSignature GetSignature()
    {
        // Tag holds the first two bytes of the file, read as a little-endian ushort.
        return (BmpSignature)this.fileHeader.Tag;
    }

    public void SetSignature(BmpSignature value)
    {
        this.fileHeader.Tag = (ushort)(int)value;
    }

    /// <summary>
    /// The stored file size can be stale after a setter, so it is recomputed first when isDirty is
    /// set.
    /// </summary>
    public uint GetFileSize()
    {
        if (this.isDirty)
            this.UpdateSizes();
        return this.fileHeader.ValueCount;
    }

    public uint GetPixelDataOffset()
    {
        return this.fileHeader.ValueOffset;
    }

    /// <summary>
    /// Always marks dirty, because the file size is the image size plus this offset.
    /// </summary>
    public void SetPixelDataOffset(uint value)
    {
        this.fileHeader.ValueOffset = value;
        this.isDirty = true;
    }

    /// <summary>
    /// Width lives in the info header's Kind field, height in its Length field and bits per pixel
    /// in its HeightCode field.
    /// </summary>
    public int GetWidth()
    {
        return this.infoHeader.GetKind();
    }

    public void SetWidth(int value)
    {
        // Setting an unchanged value returns early, so no recompute is scheduled.
        if (this.infoHeader.GetKind() == value)
            return;
        this.infoHeader.SetKind(value);
        this.isDirty = true;
    }

    public int GetHeight()
    {
        return this.infoHeader.GetLength();
    }

    public void SetHeight(int value)
    {
        if (this.infoHeader.GetLength() == value)
            return;
        this.infoHeader.SetLength(value);
        this.isDirty = true;
    }

    public ushort GetBitsPerPixel()
    {
        return this.infoHeader.GetHeightCode();
    }

    public void SetBitsPerPixel(ushort value)
    {
        if (this.infoHeader.GetHeightCode() == value)
            return;
        this.infoHeader.SetHeightCode(value);
        this.isDirty = true;
    }

    public ZenviNor.FileFormats.Bmp.BitmapCompression GetCompression()
    {
        return (ZenviNor.FileFormats.Bmp.BitmapCompression)this.infoHeader.GetFlags();
    }

    /// <summary>
    /// Compression, resolution and colour counts do not feed the size calculation, so their setters
    /// leave isDirty alone.
    /// </summary>
    public void SetCompression(ZenviNor.FileFormats.Bmp.BitmapCompression value)
    {
        this.infoHeader.SetFlags((uint)value);
    }

    public uint GetImageSize()
    {
        if (this.isDirty)
            this.UpdateSizes();
        return this.infoHeader.GetCount();
    }

    public int GetXPixelsPerMeter()
    {
        return this.infoHeader.GetOffsetX();
    }

    public void SetXPixelsPerMeter(int value)
    {
        this.infoHeader.SetOffsetX(value);
    }

    public int GetYPixelsPerMeter()
    {
        return this.infoHeader.GetOffsetY();
    }

    public void SetYPixelsPerMeter(int value)
    {
        this.infoHeader.SetOffsetY(value);
    }

    public uint GetColorsUsed()
    {
        return this.infoHeader.GetChecksum2();
    }

    public void SetColorsUsed(uint value)
    {
        this.infoHeader.SetChecksum2(value);
    }

    public uint GetImportantColors()
    {
        return this.infoHeader.GetDataSize();
    }

    public void SetImportantColors(uint value)
    {
        this.infoHeader.SetDataSize(value);
    }

    /// <summary>
    /// Each row is padded to a multiple of 4 bytes. For example, width 10 at 24 bits per pixel
    /// gives 4 × ((240 + 31) / 32) = 4 × 8 = 32 bytes.
    /// </summary>
    public int GetRowStride()
    {
        return ComputeRowStride(this.infoHeader);
    }

    public ColorValue GetPixelFormat()
    {
        ushort bitsPerPixel = this.GetBitsPerPixel();
        switch (bitsPerPixel)
        {
            case 1:
                return ColorValue.GetPixel1();
            case 2:
                return ColorValue.GetPixel2();
            case 4:
                return ColorValue.GetPixel4();
            case 8:
                return ColorValue.GetPixel0();
            case 16:
                // At 16 bits per pixel the format depends on the colour masks: exact 5-6-5 masks
                // give preset T, and anything else gives preset S.
                return this.HasRgb565Masks() ? ColorValue.GetPresetT() : ColorValue.GetPresetS();
            case 24:
                return ColorValue.GetBgrTriple();
            case 32:
                return ColorValue.GetBgrDefault();
        }
        // Any bit depth not listed, such as 0 or 12, throws NotSupportedException.
        throw new NotSupportedException(ResourceStrings2.GetString(-923695469) + this.GetBitsPerPixel().ToString() + ResourceStrings2.GetString(-923690997));
    }

    /// <summary>
    /// Run-length coding counts only when compression and depth agree: Rle4 with 4 bits or Rle8
    /// with 8 bits. Rle8 at 24 bits, for example, reports false.
    /// </summary>
    public bool IsRunLengthCompressed()
    {
        if (this.GetCompression() == ZenviNor.FileFormats.Bmp.BitmapCompression.Rle4 && this.GetBitsPerPixel() == 4)
            return true;
        if (this.GetCompression() == ZenviNor.FileFormats.Bmp.BitmapCompression.Rle8)
            return this.GetBitsPerPixel() == 8;
        return false;
    }

    public bool IsCompressed()
    {
        return BitmapCompressionHelper.IsDxt1(this.GetCompression());
    }

    public void InitializeDefaults()
    {
        if (this.infoHeader == null)
            this.infoHeader = new ExtendedHeaderBlock();
        this.SetSignature(BmpSignature.Bm);
        // The pixel data starts right after both headers. With a 40-byte info header this gives 14
        // + 40 = 54.
        this.fileHeader.ValueOffset = 14U + this.infoHeader.GetChecksum();
        this.infoHeader.SetKind(0);
        this.infoHeader.SetLength(0);
        this.infoHeader.SetHeightCode(32);
        this.SetCompression(ZenviNor.FileFormats.Bmp.BitmapCompression.Rgb);
        this.infoHeader.SetOffsetX(0);
        this.infoHeader.SetOffsetY(0);
        this.infoHeader.SetDataSize(0U);
        this.infoHeader.SetChecksum2(0U);
        this.infoHeader.SetWidthCode(1);
        // Both resolution fields end up as the rounded value 3780, replacing the zeros set just
        // above.
        this.infoHeader.SetOffsetX((int)Math.Round(3779.527559055118));
        this.infoHeader.SetOffsetY((int)Math.Round(3779.527559055118));
        // With width and height 0 the image size comes out 0, so the file size equals the pixel
        // data offset.
        this.UpdateSizes();
    }

    public void Read(ZenviNor.StreamContainer stream)
    {
        if (stream == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923690526));
        // Reading always starts at the beginning of the stream, whatever its current position.
        stream.Position = 0L;
        // In non-silent mode every failure throws, so the returned pair is not null here.
        BmpImageHeader.HeaderPair headers = ReadHeaders(stream, false);
        this.fileHeader = headers.GetFileHeader();
        this.infoHeader = headers.GetInfoHeader();
    }

    public void Write(ZenviNor.StreamContainer stream)
    {
        if (stream == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923690505));
        // Sizes are refreshed before validation, so the file-size and image-size checks see
        // current values.
        if (this.isDirty)
            this.UpdateSizes();
        // Validation is non-silent, so invalid headers throw before any byte is written.
        ValidateHeaders(this.fileHeader, this.infoHeader, false);
        // Locking SyncRoot keeps the position reset and the field writes together, away from other
        // code that locks the same root.
        lock (stream.SyncRoot)
        {
            stream.Position = 0L;
            stream.Write(BitConverter.GetBytes(this.fileHeader.Tag));
            stream.Write(BitConverter.GetBytes(this.fileHeader.ValueCount));
            stream.Write(BitConverter.GetBytes(this.fileHeader.Type));
            stream.Write(BitConverter.GetBytes(this.fileHeader.Reserved));
            // The five file-header fields make 2 + 4 + 2 + 2 + 4 = 14 bytes. The info header
            // follows at offset 14.
            stream.Write(BitConverter.GetBytes(this.fileHeader.ValueOffset));
            this.infoHeader.WriteFields(stream);
        }
    }

    public bool HasRgb565Masks()
    {
        // Masks are read only when the compression value is 3 or 6. Any other compression returns
        // false.
        if (this.infoHeader.GetFlags() != 3u && this.infoHeader.GetFlags() != 6u)
            return false;
        BitmapV4Header v4Header = this.infoHeader as BitmapV4Header;
        int redMask;
        int greenMask;
        int blueMask;
        // A V4 header keeps its masks in dedicated fields. Other headers keep them in the first
        // three index values.
        if (v4Header != null)
        {
            redMask = v4Header.GetRedMask();
            greenMask = v4Header.GetGreenMask();
            blueMask = v4Header.GetBlueMask();
        }
        else
        {
            redMask = this.infoHeader.GetIndexValues()[0];
            greenMask = this.infoHeader.GetIndexValues()[1];
            blueMask = this.infoHeader.GetIndexValues()[2];
        }
        // The values are 0xF800, 0x07E0 and 0x001F, which are 5 red bits, 6 green bits and 5 blue
        // bits.
        return redMask == 63488 && greenMask == 2016 && blueMask == 31;
    }

    internal static bool IsBmp(ZenviNor.StreamContainer stream)
    {
        // The check runs silently from the stream start, so malformed data returns false instead
        // of throwing. The stream position is left wherever reading stopped.
        stream.SeekBegin();
        return ReadHeaders(stream, true) != null;
    }

    private static BmpImageHeader.HeaderPair ReadHeaders(ZenviNor.StreamContainer stream, bool silent)
    {
        BmpImageHeader.HeaderPair result = null;
        bool isValid = true;
        TiffIfdEntry fileHeader = default(TiffIfdEntry);
        byte[] buffer = new byte[2];
        int bytesRead = stream.Read(buffer);
        if (bytesRead != 2)
        {
            if (!silent)
                throw new ZenviNor.CadExceptions.ImageFormats.BmpImageException(string.Format(ResourceStrings2.GetString(-923690500), 14, bytesRead));
            isValid = false;
        }
        // The value 16706 is the "BA" array signature. A 12-byte array entry is skipped and
        // recorded in the cached value so the pixel-offset check allows for it. Otherwise the bytes
        // read are put back.
        if (BitConverter.ToUInt16(buffer, 0) == 16706)
        {
            SkipArrayHeader(stream);
            fileHeader.SetCachedValue(14);
        }
        else
            stream.Position -= bytesRead;
        // The 14-byte file header is read next, either from the stream start or after the skipped
        // array entry.
        buffer = new byte[14];
        bytesRead = stream.Read(buffer);
        if (bytesRead != 14)
        {
            if (!silent)
                throw new ZenviNor.CadExceptions.ImageFormats.BmpImageException(string.Format(ResourceStrings2.GetString(-923690500), 14, bytesRead));
            isValid = false;
        }
        if (isValid)
        {
            // Little-endian layout: tag at byte 0, file size at 2, two reserved words at 6 and 8,
            // and pixel data offset at 10.
            fileHeader.Tag = BitConverter.ToUInt16(buffer, 0);
            fileHeader.ValueCount = BitConverter.ToUInt32(buffer, 2);
            fileHeader.Type = BitConverter.ToUInt16(buffer, 6);
            fileHeader.Reserved = BitConverter.ToUInt16(buffer, 8);
            fileHeader.ValueOffset = BitConverter.ToUInt32(buffer, 10);
            // The 4-byte header size is peeked and the position restored, so the full info header
            // read below includes the size field itself.
            long position = stream.Position;
            buffer = new byte[4];
            bytesRead = stream.Read(buffer);
            uint headerSize = BitConverter.ToUInt32(buffer, 0);
            stream.Position = position;
            // The six known sizes get a buffer of matching length. Any other size reads 40 bytes.
            switch (headerSize)
            {
                case 12:
                    buffer = new byte[12];
                    break;
                case 16:
                    buffer = new byte[16];
                    break;
                case 40:
                    buffer = new byte[40];
                    break;
                case 64:
                    buffer = new byte[64];
                    break;
                case 108:
                    buffer = new byte[108];
                    break;
                case 124:
                    buffer = new byte[124];
                    break;
                default:
                    buffer = new byte[40];
                    break;
            }
            bytesRead = stream.Read(buffer);
            // For a known size this comparison catches a truncated stream. For an unknown size the
            // 40-byte read must return exactly headerSize bytes to pass.
            if (bytesRead != headerSize)
            {
                if (!silent)
                    throw new ZenviNor.CadExceptions.ImageFormats.BmpImageException(string.Format(ResourceStrings2.GetString(-923690500), 40, bytesRead));
                isValid = false;
            }
            if (isValid)
            {
                ExtendedHeaderBlock infoHeader = null;
                // Sizes 16 and 64 share FixedHeader, and size 12 uses the basic class directly.
                // Size 40 and unknown sizes take the default branch.
                switch (headerSize)
                {
                    case 12:
                        infoHeader = new ExtendedHeaderBlock(buffer);
                        break;
                    case 16:
                    case 64:
                        infoHeader = new FixedHeader(buffer);
                        break;
                    case 108:
                        infoHeader = new BitmapV4Header(buffer);
                        break;
                    case 124:
                        infoHeader = new ImageHeaderReader6(buffer);
                        break;
                    default:
                        infoHeader = new ExtendedHeaderBlock(buffer);
                        // Only this branch reads index values. fileHeader is passed by ref, so
                        // this call can change it before validation.
                        ExtendedHeaderBlock.ReadIndexValues(infoHeader, ref fileHeader, stream);
                        break;
                }
                // A pair is returned only when validation passes. In silent mode a failure leaves
                // the result null.
                if (ValidateHeaders(fileHeader, infoHeader, silent))
                {
                    result = new BmpImageHeader.HeaderPair();
                    result.SetFileHeader(fileHeader);
                    result.SetInfoHeader(infoHeader);
                }
            }
        }
        return result;
    }

    private static bool ValidateHeaders(
      TiffIfdEntry fileHeader,
      ExtendedHeaderBlock infoHeader,
      bool silent)
    {
        bool isValid = true;
        // These short header sizes (12, 16 and 64) skip the file-size check below.
        bool isShortHeader = infoHeader.GetChecksum() == 12U || infoHeader.GetChecksum() == 64U || infoHeader.GetChecksum() == 16U;
        // A negative width is rejected. Height may be negative, because later size calculations
        // take its absolute value.
        if (infoHeader.GetKind() < 0)
        {
            if (!silent)
                throw new ZenviNor.CadExceptions.ImageFormats.BmpImageException(ResourceStrings2.GetString(-923690630));
            isValid = false;
        }
        if (isValid)
        {
            uint headerSize = infoHeader.GetChecksum();
            // The gap between both headers and the pixel data must be a non-negative multiple of
            // 4. With offset 54, no array prefix and size 40 the gap is 0. Offset 1078 gives 1024,
            // which passes, and offset 55 gives 1, which fails.
            int gap = (int)fileHeader.ValueOffset - (int)(14 + fileHeader.GetCachedValue() + (long)headerSize);
            if (gap % 4 != 0 || gap < 0)
            {
                if (!silent)
                    throw new ZenviNor.CadExceptions.ImageFormats.BmpImageException(string.Format(ResourceStrings2.GetString(-923690714), fileHeader.ValueOffset - 14U + 40U));
                isValid = false;
            }
            if (isValid)
            {
                // The declared file size must reach at least the pixel data offset.
                if (!isShortHeader && fileHeader.ValueCount < fileHeader.ValueOffset)
                {
                    if (!silent)
                        throw new ZenviNor.CadExceptions.ImageFormats.BmpImageException(string.Format(ResourceStrings2.GetString(-923690291), fileHeader.ValueCount, fileHeader.ValueOffset));
                    isValid = false;
                }
                if (isValid)
                {
                    // Six tag values are accepted, including the array value that ReadHeaders
                    // skips.
                    switch (fileHeader.Tag)
                    {
                        case 16706:
                        case 17225:
                        case 18755:
                        case 19778:
                        case 20547:
                        case 21584:
                            // The two run-length pairs skip the image-size check, since their
                            // stored size need not equal stride × height.
                            bool isRle = (infoHeader.GetFlags() == 2U && infoHeader.GetHeightCode() == 4) || (infoHeader.GetFlags() == 1U && infoHeader.GetHeightCode() == 8);
                            if (!isRle)
                            {
                                int imageSize = ComputeRowStride(infoHeader) * Math.Abs(infoHeader.GetLength());
                                // A stored size passes when it is 0, equals stride × |height|, or
                                // is a multiple of 4. Otherwise its low two bits are dropped and
                                // compared again. With stride 32 and height 10 (320), a stored 322
                                // aligns to 320 and passes, while 330 aligns to 328 and fails.
                                if (infoHeader.GetCount() > 0U && imageSize != infoHeader.GetCount() && (infoHeader.GetCount() & 3U) != 0U)
                                {
                                    uint alignedSize = infoHeader.GetCount() - (infoHeader.GetCount() & 3U);
                                    if (imageSize != alignedSize)
                                    {
                                        if (!silent)
                                            throw new ZenviNor.CadExceptions.ImageFormats.BmpImageException(string.Format(ResourceStrings2.GetString(-923689816), imageSize, infoHeader.GetCount()));
                                        isValid = false;
                                    }
                                }
                            }
                            // Even with a valid signature, the info header size must be one of the
                            // six known values.
                            if (isValid && infoHeader.GetChecksum() != 40U && infoHeader.GetChecksum() != 108U && infoHeader.GetChecksum() != 124U && infoHeader.GetChecksum() != 12U && infoHeader.GetChecksum() != 64U && infoHeader.GetChecksum() != 16U)
                            {
                                if (!silent)
                                    throw new ZenviNor.CadExceptions.ImageFormats.BmpImageException(string.Format(ResourceStrings2.GetString(-923689944), 40, infoHeader.GetChecksum()));
                                isValid = false;
                            }
                            break;
                        // An unknown tag fails. In non-silent mode the message lists the found tag
                        // and each accepted value.
                        default:
                            if (!silent)
                            {
                                StringBuilder stringBuilder = new StringBuilder();
                                stringBuilder.Append(string.Format(ResourceStrings2.GetString(-923690462), fileHeader.Tag));
                                stringBuilder.Append(string.Format(ResourceStrings2.GetString(-923689986), (ushort)19778));
                                stringBuilder.Append(string.Format(ResourceStrings2.GetString(-923690067), (ushort)16706));
                                stringBuilder.Append(string.Format(ResourceStrings2.GetString(-923690138), (ushort)18755));
                                stringBuilder.Append(string.Format(ResourceStrings2.GetString(-923690159), (ushort)20547));
                                stringBuilder.Append(string.Format(ResourceStrings2.GetString(-923690231), (ushort)17225));
                                stringBuilder.Append(string.Format(ResourceStrings2.GetString(-923689734), (ushort)21584));
                                throw new ZenviNor.CadExceptions.ImageFormats.BmpImageException(stringBuilder.ToString());
                            }
                            isValid = false;
                            break;
                    }
                }
            }
        }
        return isValid;
    }

    /// <summary>
    /// Width times bits per pixel is rounded up to whole 32-bit words, then turned into bytes.
    /// </summary>
    private static int ComputeRowStride(ExtendedHeaderBlock header)
    {
        return 4 * ((header.GetKind() * header.GetHeightCode() + 31) / 32);
    }

    private void UpdateSizes()
    {
        // The absolute value covers negative heights. Stride 32 and height −10 give 320, so with
        // offset 54 the file size is 374.
        long imageSize = Math.Abs((long)this.GetRowStride() * this.GetHeight());
        this.fileHeader.ValueCount = (uint)imageSize + this.GetPixelDataOffset();
        this.infoHeader.SetCount((uint)imageSize);
        this.isDirty = false;
    }

    private static void SkipArrayHeader(ZenviNor.StreamContainer stream)
    {
        stream.Position = stream.Position + 12L;
    }

    /// <summary>
    /// Carries both headers out of the static ReadHeaders, so a failed read can be signalled by
    /// returning null.
    /// </summary>
    private sealed class HeaderPair
    {
        private TiffIfdEntry fileHeader;
        private ExtendedHeaderBlock infoHeader;

        public TiffIfdEntry GetFileHeader()
        {
            return this.fileHeader;
        }

        public void SetFileHeader(TiffIfdEntry value)
        {
            this.fileHeader = value;
        }

        public ExtendedHeaderBlock GetInfoHeader()
        {
            return this.infoHeader;
        }

        public void SetInfoHeader(ExtendedHeaderBlock value)
        {
            this.infoHeader = value;
        }
    }
}
