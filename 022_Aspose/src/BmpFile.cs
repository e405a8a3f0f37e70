/*
 * Models a bitmap file's 14-byte file header together with an info header of variable size,
 * reading and checking them from a StreamContainer and writing them back. Load and IsBmpStream
 * both go through ReadHeaders, which picks the info-header class from its declared size and then
 * runs ValidateHeaders; Load throws on bad data, while IsBmpStream only receives null. The setters
 * for width, height, bit count and pixel offset raise sizesOutdated, and UpdateSizes then lazily
 * recomputes the file length and image data size on the next GetFileSize, GetImageDataSize or
 * Save. Save validates before writing, so headers that fail a check throw before any byte is
 * written.
 */
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Bmp;
using System;
using System.Text;

internal sealed partial class BmpFile
{
    /// <summary>
    /// File header whose Version, Length and Reserved fields are exposed here as signature, file
    /// size and pixel-data offset; Channels and BitDepth are only copied, read and written.
    /// </summary>
    private ChannelHeader header;
    /// <summary>
    /// Info header; its concrete class follows the declared header size, and the headerInfo
    /// constructor leaves it null for sizes other than 40, 108 or 124.
    /// </summary>
    private BinaryHeaderBase infoHeader;
    /// <summary>
    /// Raised when a size-affecting value changes; GetFileSize, GetImageDataSize and Save call
    /// UpdateSizes first while it is set.
    /// </summary>
    private bool sizesOutdated;

    /// <summary>
    /// Picks the info-header class from headerInfo.tte(): null or 40 gives BinaryHeaderBase, 108
    /// gives ImageInfoBlock and 124 gives ExtendedHeader. Any other size leaves infoHeader null
    /// until SetInfoHeader or Load assigns one. Only the size is taken from headerInfo; none of its
    /// other values are copied.
    /// </summary>
    public BmpFile(BinaryHeaderBase headerInfo)
    {
        if (headerInfo == null || headerInfo.tte() == 40)
            infoHeader = new BinaryHeaderBase();
        else if (headerInfo.tte() == 108)
            infoHeader = new ImageInfoBlock();
        else if (headerInfo.tte() == 124)
            infoHeader = new ExtendedHeader();
    }

    public BmpFile()
    {
        infoHeader = new BinaryHeaderBase();
    }

    /// <summary>
    /// Copies the file-header fields one by one. The info header is taken from that by reference,
    /// so the new object and that share one instance, and the value calls below write onto that
    /// shared instance.
    /// </summary>
    public BmpFile(BmpFile that)
    {
        header.Reserved = that.header.Reserved;
        header.Length = that.header.Length;
        header.Channels = that.header.Channels;
        header.BitDepth = that.header.BitDepth;
        header.Version = that.header.Version;
        infoHeader = that.GetInfoHeader();
        // This fallback only runs when the source had no info header. In that case no values are
        // copied and the new header keeps its defaults.
        if (infoHeader == null)
            infoHeader = new BinaryHeaderBase();
        if (that.infoHeader != null)
        {
            infoHeader.phl(that.infoHeader.phl());
            infoHeader.phk(that.infoHeader.phk());
            infoHeader.phi(that.infoHeader.phi());
            infoHeader.ttf(that.infoHeader.ttf());
            infoHeader.phj(that.infoHeader.phj());
            infoHeader.tte(that.infoHeader.arms());
            infoHeader.tte(that.infoHeader.armr());
            infoHeader.phi(that.infoHeader.aqql());
            infoHeader.phj(that.infoHeader.aqqn());
            infoHeader.ttf(that.infoHeader.armt());
            infoHeader.tte(that.infoHeader.tte());
        }
        // Carries the pending-recompute flag across, so the copy still recomputes sizes on its
        // next size read or save.
        sizesOutdated = that.sizesOutdated;
    }

    public ChannelHeader GetFileHeader()
    {
        return header;
    }

    public BinaryHeaderBase GetInfoHeader()
    {
        return infoHeader;
    }

    public void SetInfoHeader(BinaryHeaderBase value)
    {
        infoHeader = value;
    }

    public BmpSignature GetSignature()
    {
        return ((BmpSignature) header.Version);
    }

    public void SetSignature(BmpSignature value)
    {
        header.Version = (ushort) (value);
    }

    /// <summary>
    /// Recomputes Length from the row stride, height and pixel offset first if a size-affecting
    /// setter ran since the last recompute.
    /// </summary>
    public uint GetFileSize()
    {
        if (sizesOutdated)
            UpdateSizes();
        return header.Length;
    }

    public uint GetPixelOffset()
    {
        return header.Reserved;
    }

    /// <summary>
    /// Length is computed as image data size plus this offset, so changing the offset marks sizes
    /// for recompute.
    /// </summary>
    public void SetPixelOffset(uint value)
    {
        header.Reserved = value;
        sizesOutdated = true;
    }

    public int GetWidth()
    {
        return infoHeader.armr();
    }

    /// <summary>
    /// Sizes are marked outdated only when the value differs from GetWidth(), so setting the same
    /// width again does not force a recompute.
    /// </summary>
    public void SetWidth(int value)
    {
        if (infoHeader.armr() != value)
        {
            infoHeader.tte(value);
            sizesOutdated = true;
        }
    }

    public int GetHeight()
    {
        return infoHeader.ttf();
    }

    public void SetHeight(int value)
    {
        if (infoHeader.ttf() != value)
        {
            infoHeader.ttf(value);
            sizesOutdated = true;
        }
    }

    public ushort GetBitsPerPixel()
    {
        return infoHeader.armt();
    }

    public void SetBitsPerPixel(ushort value)
    {
        if (infoHeader.armt() != value)
        {
            infoHeader.ttf(value);
            sizesOutdated = true;
        }
    }

    /// <summary>
    /// Casts the raw value from phi() straight to BitmapCompression; a value with no named member
    /// passes through unchanged.
    /// </summary>
    public BitmapCompression GetCompression()
    {
        return ((BitmapCompression) infoHeader.phi());
    }

    /// <summary>
    /// Does not mark sizes outdated, because the computed data size depends only on row stride and
    /// height.
    /// </summary>
    public void SetCompression(BitmapCompression value)
    {
        infoHeader.phi((uint) value);
    }

    /// <summary>
    /// After UpdateSizes this equals |row stride × height|; otherwise it is whatever value was
    /// loaded or set.
    /// </summary>
    public uint GetImageDataSize()
    {
        if (sizesOutdated)
            UpdateSizes();
        return infoHeader.phj();
    }

    public int GetXPixelsPerMeter()
    {
        return infoHeader.aqql();
    }

    public void SetXPixelsPerMeter(int value)
    {
        infoHeader.phi(value);
    }

    public int GetYPixelsPerMeter()
    {
        return infoHeader.aqqn();
    }

    public void SetYPixelsPerMeter(int value)
    {
        infoHeader.phj(value);
    }

    public uint GetColorsUsed()
    {
        return infoHeader.phk();
    }

    public void SetColorsUsed(uint value)
    {
        infoHeader.phk(value);
    }

    public uint GetColorsImportant()
    {
        return infoHeader.phl();
    }

    public void SetColorsImportant(uint value)
    {
        infoHeader.phl(value);
    }

    public int GetRowStride()
    {
        return ComputeRowStride(infoHeader);
    }

    /// <summary>
    /// Maps the bit count to a pixel format. 16 bits is split on IsRgb565Mask, and any count other
    /// than 1, 2, 4, 8, 16, 24 or 32 throws NotSupportedException.
    /// </summary>
    public PixelDataFormat GetPixelDataFormat()
    {
        PixelDataFormat format;
        switch (GetBitsPerPixel())
        {
            case 1:
                format = PixelDataFormat.RgbIndexed1Bpp;
                break;
            case 2:
                format = PixelDataFormat.RgbIndexed2Bpp;
                break;
            case 4:
                format = PixelDataFormat.RgbIndexed4Bpp;
                break;
            case 8:
                format = PixelDataFormat.RgbIndexed8Bpp;
                break;
            case 16:
                format = IsRgb565Mask() ? PixelDataFormat.Rgb16Bpp565 : PixelDataFormat.Rgb16Bpp555;
                break;
            case 24:
                format = PixelDataFormat.Rgb24Bpp;
                break;
            case 32:
                format = PixelDataFormat.Rgb32Bpp;
                break;
            default:
                throw new NotSupportedException("Can not get PixelDataFormat for image with bits per pixel=" + GetBitsPerPixel() + ".");
        }
        return format;
    }

    /// <summary>
    /// Because &amp;&amp; binds before ||, this is true only for Rle4 with 4 bits per pixel or Rle8
    /// with 8 bits; every other compression, Rgb included, gives false.
    /// </summary>
    public bool IsRleCompressionValid()
    {
        return GetCompression() == BitmapCompression.Rle4 && GetBitsPerPixel() == 4 || GetCompression() == BitmapCompression.Rle8 && GetBitsPerPixel() == 8;
    }

    public bool IsCompressionSupported()
    {
        return CompressionChecks.aign(GetCompression());
    }

    /// <summary>
    /// Creates an info header if none exists, writes default values and finishes with UpdateSizes,
    /// which recomputes Length and the data size and clears sizesOutdated.
    /// </summary>
    public void ResetToDefaults()
    {
        if (infoHeader == null)
            infoHeader = new BinaryHeaderBase();
        this.SetSignature((BmpSignature) 19778);
        // With an info-header size of 40 and a recorded extra value of 0, ValidateHeaders computes
        // 54 − (14 + 0 + 40) = 0, which passes its offset check.
        header.Reserved = 54;
        infoHeader.tte(0);
        infoHeader.ttf(0);
        infoHeader.ttf(((ushort) (32)));
        this.SetCompression(BitmapCompression.Rgb);
        infoHeader.phi(0);
        infoHeader.phj(0);
        infoHeader.phl(0u);
        infoHeader.phk(0u);
        infoHeader.tte(((ushort) (1)));
        // Math.Round turns the constant into 3780, and the same value is passed to both int
        // overloads.
        infoHeader.phi((int) (Math.Round(3779.527559055118)));
        infoHeader.phj((int) (Math.Round(3779.527559055118)));
        UpdateSizes();
    }

    /// <summary>
    /// Always reads from position 0 with allowError false, so a short read or a failed check throws
    /// BmpImageException rather than leaving partial headers. sizesOutdated is left as it was.
    /// </summary>
    public void Load(StreamContainer stream)
    {
        if (stream == null)
            throw new ArgumentNullException("stream");
        stream.Position = 0;
        LoadResult tmp = ReadHeaders(stream, false);
        header = tmp.iqw();
        infoHeader = tmp.aphd();
    }

    /// <summary>
    /// Sizes are brought up to date and validated before the lock, so a failing check throws before
    /// the stream is touched.
    /// </summary>
    public void Save(StreamContainer stream)
    {
        if (stream == null)
            throw new ArgumentNullException("stream");
        if (sizesOutdated)
            UpdateSizes();
        ValidateHeaders(header, infoHeader, false);
        // Locking SyncRoot keeps writers that also lock it from moving Position between these
        // writes.
        lock (stream.SyncRoot)
        {
            stream.Position = 0;
            // Writes the file-header fields in the same order ReadHeaders reads them, each through
            // BitConverter in the machine's byte order, so a file saved and read on the same
            // machine round-trips.
            stream.Write(BitConverter.GetBytes(header.Version));
            stream.Write(BitConverter.GetBytes(header.Length));
            stream.Write(BitConverter.GetBytes(header.Channels));
            stream.Write(BitConverter.GetBytes(header.BitDepth));
            stream.Write(BitConverter.GetBytes(header.Reserved));
            BinaryHeaderBase.phi(stream, infoHeader);
        }
    }

    /// <summary>
    /// Only compression values 3 or 6 can qualify. The three values are read from Left, Top and
    /// Right when the header is an ImageInfoBlock, and otherwise from the first three entries of
    /// aqqm().
    /// </summary>
    public bool IsRgb565Mask()
    {
        if (infoHeader.phi() != 3L && infoHeader.phi() != 6L)
            return false;
        ImageInfoBlock imageInfo = infoHeader as ImageInfoBlock;
        int num1;
        int num2;
        int num3;
        if (imageInfo != null)
        {
            num1 = imageInfo.Left();
            num2 = imageInfo.Top();
            num3 = imageInfo.Right();
        }
        else
        {
            num1 = infoHeader.aqqm()[0];
            num2 = infoHeader.aqqm()[1];
            num3 = infoHeader.aqqm()[2];
        }
        // All three must equal 63488, 2016 and 31 in that order; any difference gives false.
        if (num1 != 63488 || num2 != 2016 || num3 != 31)
            return false;
        return true;
    }

    /// <summary>
    /// Rewinds and reads with allowError true, so a short read or a failed check gives null and
    /// this returns false instead of throwing. The position is left where reading stopped.
    /// </summary>
    internal static bool IsBmpStream(StreamContainer stream)
    {
        stream.SeekBegin();
        return !(ReadHeaders(stream, true) == null);
    }

    /// <summary>
    /// Reads the optional array prefix, the 14-byte file header and then the info header. It
    /// returns a LoadResult only when ValidateHeaders accepts them, and null otherwise. With
    /// allowError false every failure throws BmpImageException; with it true, failures only clear
    /// valid, which is never set back.
    /// </summary>
    private static LoadResult ReadHeaders(StreamContainer stream, bool allowError)
    {
        byte[] array;
        int num1;
        LoadResult result = null;
        bool valid = true;
        ChannelHeader fileHeader = default(ChannelHeader);

        array = new byte[2];
        num1 = stream.Read(array);
        if (num1 != 2)
        {
            if (allowError)
                valid = false;
            else
            {
                string str = string.Format("Can not read {0} bytes. Only {1} bytes have been read.", 14, num1);
                throw new BmpImageException(str);
            }
        }
        // A leading 16706 marks an array container. Its 12 remaining array-header bytes are
        // skipped, and 14 is recorded so the validation offset math accounts for those extra
        // bytes. Otherwise the bytes read are rewound so they can be read as the file-header
        // signature.
        int value = BitConverter.ToUInt16(array, 0);
        if (value == 16706)
        {
            SkipArrayHeader(stream);
            fileHeader.SetValue(14);
        }
        else
        {
            stream.Position -= num1;
        }
        array = new byte[14];
        num1 = stream.Read(array);
        if (num1 != 14)
        {
            if (allowError)
                valid = false;
            else
            {
                string str = string.Format("Can not read {0} bytes. Only {1} bytes have been read.", 14, num1);
                throw new BmpImageException(str);
            }
        }
        if (valid)
        {
            fileHeader.Version = BitConverter.ToUInt16(array, 0);
            fileHeader.Length = BitConverter.ToUInt32(array, 2);
            fileHeader.Channels = BitConverter.ToUInt16(array, 6);
            fileHeader.BitDepth = BitConverter.ToUInt16(array, 8);
            fileHeader.Reserved = BitConverter.ToUInt32(array, 10);

            // Peeks at the 4-byte size field that opens the info header, then rewinds so the
            // buffer read next includes that field.
            long readPos = stream.Position;
            array = new byte[4];
            stream.Read(array);
            uint headerSize = BitConverter.ToUInt32(array, 0);
            stream.Position = readPos;
            // Sizes 108, 124, 12, 64 and 16 get a buffer of their own length; any other size reads
            // 40 bytes.
            switch (headerSize)
            {
                case 108:
                    array = new byte[108];
                    break;
                case 124:
                    array = new byte[124];
                    break;
                case 12:
                    array = new byte[12];
                    break;
                case 64:
                    array = new byte[64];
                    break;
                case 16:
                    array = new byte[16];
                    break;
                default:
                    array = new byte[40];
                    break;
            }
            num1 = stream.Read(array);
            // For an unlisted size, the 40-byte read matches only when the size is 40. For
            // example, a declared 56 reads 40 bytes and fails here.
            if (num1 != headerSize)
            {
                if (allowError)
                    valid = false;
                else
                {
                    string str = string.Format("Can not read {0} bytes. Only {1} bytes have been read.", 40, num1);
                    throw new BmpImageException(str);
                }
            }
            if (valid)
            {
                BinaryHeaderBase header;
                switch (headerSize)
                {
                    case 108:
                        header = new ImageInfoBlock(array);
                        break;
                    case 124:
                        header = new ExtendedHeader(array);
                        break;
                    case 12:
                        header = new BinaryHeaderBase(array);
                        break;
                    case 16:
                    case 64:
                        header = new FixedHeader(array);
                        break;
                    default:
                        header = new BinaryHeaderBase(array);
                        // fileHeader is passed by ref together with the stream, so this call can
                        // change the file header before validation.
                        BinaryHeaderBase.phi(header, ref fileHeader, stream);
                        break;
                }
                if (ValidateHeaders(fileHeader, header, allowError))
                {
                    result = new LoadResult();
                    result.iqw(fileHeader);
                    result.iqw(header);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Runs its checks in order and stops at the first failure: armr() not negative, pixel-offset
    /// alignment, file length at least the offset (skipped for sizes 12, 64 and 16), known
    /// signature, declared data size, and known header size. It returns false only when allowError
    /// is true; otherwise every failure throws BmpImageException.
    /// </summary>
    private static bool ValidateHeaders(ChannelHeader fileHeader, BinaryHeaderBase infoHeader, bool allowError)
    {
        bool flag1 = true;

        bool isCompactHeader = infoHeader.tte() == 12 || infoHeader.tte() == 64 || infoHeader.tte() == 16;
        if (infoHeader.armr() < 0)
        {
            if (allowError)
                flag1 = false;
            else
                throw new BmpImageException("The image height could not be negative.");
        }
        if (flag1)
        {
            long num1 = infoHeader.tte();
            // These are the bytes between the headers and the pixel data, and they must be a
            // non-negative multiple of 4. Example: offset 54, recorded value 0 and header size 40
            // give 0 and pass; offset 56 gives 2 and fails.
            int num2 = (int)fileHeader.Reserved - (int)(14 + fileHeader.GetValue() + num1);
            if (num2 % 4 != 0 || num2 < 0)
            {
                if (allowError)
                    flag1 = false;
                else
                {
                    string str = string.Format("The data block of the image file is shorter than expected. Should be at least {0} bytes.", fileHeader.Reserved - 14u + 40u);
                    throw new BmpImageException(str);
                }
            }
            if (flag1)
            {
                if (!isCompactHeader)
                {
                    if (fileHeader.Length < fileHeader.Reserved)
                    {
                        if (allowError)
                            flag1 = false;
                        else
                        {
                            string str = string.Format("The offset ({0}) to data block is less than length of headers. Should be more than {1}.", fileHeader.Length, fileHeader.Reserved);
                            throw new BmpImageException(str);
                        }
                    }
                }
                if (flag1)
                {
                    if (fileHeader.Version != 19778 && fileHeader.Version != 16706 && fileHeader.Version != 18755 && fileHeader.Version != 20547 && fileHeader.Version != 17225 && fileHeader.Version != 21584)
                    {
                        if (allowError)
                            flag1 = false;
                        else
                        {
                            StringBuilder stringBuilder = new StringBuilder();
                            stringBuilder.Append(string.Format("The image file type {0} is not supported. ", fileHeader.Version));
                            stringBuilder.Append(string.Format("Correct values are {0}, {1}, {2}, {3}, {4}, or {5}.", 19778, 16706, 18755, 20547, 17225, 21584));
                            throw new BmpImageException(stringBuilder.ToString());
                        }
                    }
                    if (flag1)
                    {
                        // The declared size is checked only when it is positive, differs from
                        // stride × |height| and is not a multiple of 4. It must then equal stride
                        // × |height| once rounded down to a multiple of 4. Example: stride 32 and
                        // height 10 expect 320, so 322 rounds to 320 and passes, while 330 rounds
                        // to 328 and fails. A declared multiple of 4 is never rejected here.
                        if (infoHeader.phj() > 0L && (long)(ComputeRowStride(infoHeader) * Math.Abs(infoHeader.ttf())) != infoHeader.phj() && ((int)infoHeader.phj() & 3) != 0)
                        {
                            long num3 = infoHeader.phj() - (infoHeader.phj() & 3L);
                            if ((long)(ComputeRowStride(infoHeader) * Math.Abs(infoHeader.ttf())) != num3)
                            {
                                if (allowError)
                                    flag1 = false;
                                else
                                    throw new BmpImageException(string.Format("Actual block size is {0}, while {1} bytes is declared.", ComputeRowStride(infoHeader) * Math.Abs(infoHeader.ttf()), infoHeader.phj()));
                            }
                        }
                        if (flag1 && infoHeader.tte() != 40 && infoHeader.tte() != 108 && infoHeader.tte() != 124 && infoHeader.tte() != 12 && infoHeader.tte() != 64 && infoHeader.tte() != 16)
                        {
                            if (allowError)
                                flag1 = false;
                            else
                            {
                                string str = string.Format("The info header declares the size of {1} bytes, but {0} bytes are expected.", 40, infoHeader.tte());
                                throw new BmpImageException(str);
                            }
                        }
                    }
                }
            }
        }
        return flag1;
    }

    /// <summary>
    /// Pads each row up to whole 32-bit words. Example: armr() 10 and armt() 24 give 4 × ((240 +
    /// 31) / 32) = 4 × 8 = 32 bytes.
    /// </summary>
    private static int ComputeRowStride(BinaryHeaderBase header)
    {
        return 4 * ((header.armr() * header.armt() + 31) / 32);
    }

    /// <summary>
    /// The absolute value keeps the size positive for a negative height. Example: stride 32, height
    /// −10 and offset 54 give a data size of 320 and Length 374.
    /// </summary>
    private void UpdateSizes()
    {
        long num = Math.Abs((long)GetRowStride() * GetHeight());
        header.Length = (uint)num + GetPixelOffset();
        infoHeader.phj((uint)num);
        sizesOutdated = false;
    }

    private static void SkipArrayHeader(StreamContainer stream)
    {
        stream.Position += 12;
    }

    private sealed partial class LoadResult
    {
        /// <summary>
        /// Holds the pair ReadHeaders built; Load reads them back through iqw() and aphd().
        /// </summary>
        private ChannelHeader fileHeader;
        private BinaryHeaderBase infoHeader;

        public LoadResult()
        {
        }
    }
}
