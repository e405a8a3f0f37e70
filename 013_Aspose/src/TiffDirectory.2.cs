/*
 * Holds a TIFF image file directory as an ordered list of tag entries plus a dictionary from tag
 * to entry, and exposes typed getters and setters over them. Most setters turn a value into a
 * short, long, rational, ASCII or byte array and get an entry of the matching type from
 * PrepareEntry. They then hand it to AddEntry, which either replaces a same-tag entry in its slot
 * or appends a new one, and clears the cached offset arrays. Getters read the entry back and fall
 * back to fixed or derived defaults when a tag is absent or stored as another type. Constructors
 * preset compression, photometric interpretation and sample layout per image kind, or copy another
 * directory; validation and frame encoding pick their helpers from these tags. Code that changes
 * both collections locks entries before tagLookup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed partial class TiffDirectory : EncoderBase
{
    /// <summary>
    /// Starts from MinIsWhite with no BitsPerSample tag, then the switch overrides compression,
    /// photometric and sample layout per kind. Kinds that only pick a compression, such as
    /// CcittFax4, Lzw or Deflate, keep MinIsWhite and read back as one 1-bit sample through
    /// GetBitsPerSample's default. Every SetBitsPerSample call also writes SamplesPerPixel, so
    /// DeflateCmyka ends with five 8-bit samples, SamplesPerPixel 5 and 40 bits per pixel.
    /// </summary>
    public TiffDirectory(ImageKind kind, ByteOrder order)
    {
        tagLookup = new Dictionary<TiffTag, TiffEntry>();
        entries = new List<TiffEntry>();
        cachedOffsets = new Dictionary<TiffTag, ulong[]>();
        byteOrder = ByteOrder.LittleEndian;
        colorProfile = defaultColorProfile;
        // 104857600 bytes is 100 × 1024 × 1024; every constructor starts from this value, and
        // SetMaxMemory only replaces it with a positive number.
        maxMemoryBytes = 104857600;
        memoryPolicy = MemoryPolicy.Extended;
        // Set before the switch so that kinds which only choose a compression still carry an
        // explicit Photometric tag instead of relying on GuessPhotometric.
        SetPhotometric(PhotometricInterpretation.MinIsWhite);
        switch (kind)
        {
            case ImageKind.CcittRle:
                SetCompression(CompressionType.CcittRle);
                break;
            case ImageKind.CcittFax3:
                SetCompression(CompressionType.CcittFax3);
                break;
            case ImageKind.CcittFax4:
                SetCompression(CompressionType.CcittFax4);
                break;
            case ImageKind.Deflate:
                SetCompression(CompressionType.AdobeDeflate);
                break;
            case ImageKind.DeflateRgb:
                SetCompression(CompressionType.AdobeDeflate);
                SetPhotometric(PhotometricInterpretation.Rgb);
                SetBitsPerSample(new ushort[] { 8, 8, 8 });
                break;
            case ImageKind.DeflateRgba:
                SetCompression(CompressionType.AdobeDeflate);
                SetPhotometric(PhotometricInterpretation.Rgb);
                SetBitsPerSample(new ushort[] { 8, 8, 8, 8 });
                // Each RGBA kind writes four BitsPerSample entries plus one ExtraSamples value,
                // which GetExtraSamples accepts because one does not exceed four entries or a
                // SamplesPerPixel of 4.
                SetExtraSamplesType(ExtraSamplesType.UnassociatedAlpha);
                break;
            case ImageKind.DeflateCmyk:
                SetCompression(CompressionType.AdobeDeflate);
                SetPhotometric(PhotometricInterpretation.Separated);
                SetBitsPerSample(new ushort[] { 8, 8, 8, 8 });
                break;
            case ImageKind.DeflateCmyka:
                SetCompression(CompressionType.AdobeDeflate);
                SetPhotometric(PhotometricInterpretation.Separated);
                SetBitsPerSample(new ushort[] { 8, 8, 8, 8, 8 });
                SetExtraSamplesType(ExtraSamplesType.UnassociatedAlpha);
                break;
            case ImageKind.JpegRgb:
                SetCompression(CompressionType.Jpeg);
                SetPhotometric(PhotometricInterpretation.Rgb);
                SetBitsPerSample(new ushort[] { 8, 8, 8 });
                break;
            case ImageKind.JpegYcbcr:
                SetCompression(CompressionType.Jpeg);
                SetPhotometric(PhotometricInterpretation.Ycbcr);
                SetBitsPerSample(new ushort[] { 8, 8, 8 });
                break;
            case ImageKind.Lzw:
                SetCompression(CompressionType.Lzw);
                break;
            case ImageKind.LzwRgb:
                SetCompression(CompressionType.Lzw);
                SetPhotometric(PhotometricInterpretation.Rgb);
                SetBitsPerSample(new ushort[] { 8, 8, 8 });
                break;
            case ImageKind.LzwRgba:
                SetCompression(CompressionType.Lzw);
                SetPhotometric(PhotometricInterpretation.Rgb);
                SetBitsPerSample(new ushort[] { 8, 8, 8, 8 });
                SetExtraSamplesType(ExtraSamplesType.UnassociatedAlpha);
                break;
            case ImageKind.LzwCmyk:
                SetCompression(CompressionType.Lzw);
                SetPhotometric(PhotometricInterpretation.Separated);
                SetBitsPerSample(new ushort[] { 8, 8, 8, 8 });
                break;
            case ImageKind.LzwCmyka:
                SetCompression(CompressionType.Lzw);
                SetPhotometric(PhotometricInterpretation.Separated);
                SetBitsPerSample(new ushort[] { 8, 8, 8, 8, 8 });
                SetExtraSamplesType(ExtraSamplesType.UnassociatedAlpha);
                break;
            case ImageKind.Rgb:
                SetPhotometric(PhotometricInterpretation.Rgb);
                SetBitsPerSample(new ushort[] { 8, 8, 8 });
                break;
            case ImageKind.Rgba:
                SetPhotometric(PhotometricInterpretation.Rgb);
                SetBitsPerSample(new ushort[] { 8, 8, 8, 8 });
                SetExtraSamplesType(ExtraSamplesType.UnassociatedAlpha);
                break;
            case ImageKind.Cmyk:
                SetPhotometric(PhotometricInterpretation.Separated);
                SetBitsPerSample(new ushort[] { 8, 8, 8, 8 });
                break;
            case ImageKind.Cmyka:
                SetPhotometric(PhotometricInterpretation.Separated);
                SetBitsPerSample(new ushort[] { 8, 8, 8, 8, 8 });
                SetExtraSamplesType(ExtraSamplesType.UnassociatedAlpha);
                break;
        }
        // Runs after the switch, so it covers Cmyk, Cmyka and the Deflate and Lzw CMYK kinds
        // alike, because all of them set Separated.
        if (GetPhotometric() == PhotometricInterpretation.Separated && GetIccProfileStream() == null)
        {
            using (Hz profileSource = qM.d().rTiFd())
            {
                // If either cast yields null, SetIccProfile receives null and removes the tag
                // instead of storing one. SetIccProfile copies the bytes with ToArray, so the
                // stored tag no longer depends on profileSource once the using block disposes it.
                MemoryStream profileStream = ((profileSource.HziFd() as qT).qTiFd() as MemoryStream);
                SetIccProfile(profileStream);
            }
        }
        // The requested order is applied last; the LittleEndian assignment above is the field
        // default that every constructor repeats.
        byteOrder = order;
        // 75 lies inside the 1 to 100 range that SetJpegQuality enforces, so this call cannot
        // throw.
        SetJpegQuality(75);
    }
    public TiffDirectory(ImageKind kind)
        : this(kind, ByteOrder.LittleEndian)
    {
    }
    /// <summary>
    /// Re-adds each source entry through CopyEntries, so the list and lookup are rebuilt in the
    /// source's list order, then copies the scalar settings, palette mode, resolution pair and
    /// base-class state. Adding or removing tags on the copy later leaves the source's list
    /// untouched, since the list and dictionary are new objects.
    /// </summary>
    public TiffDirectory(TiffDirectory source)
        : base(source)
    {
        tagLookup = new Dictionary<TiffTag, TiffEntry>();
        entries = new List<TiffEntry>();
        cachedOffsets = new Dictionary<TiffTag, ulong[]>();
        byteOrder = ByteOrder.LittleEndian;
        colorProfile = defaultColorProfile;
        maxMemoryBytes = 104857600;
        memoryPolicy = MemoryPolicy.Extended;
        if (source == null)
        {
            throw new ArgumentNullException(ResourceDecoder.GetString(-1300547201));
        }
        if (source.entries.Count > 0)
        {
            // Entries are copied before the resolution pair below, so the pair's values take the
            // last word on the resolution tags.
            CopyEntries(source.entries);
        }
        byteOrder = source.byteOrder;
        paletteColorMode = source.paletteColorMode;
        IsStreaming = source.IsStreaming;
        colorProfile = source.colorProfile;
        maxMemoryBytes = source.maxMemoryBytes;
        memoryPolicy = source.memoryPolicy;
        if (source.nmt() != null)
        {
            base.d(source.nmt());
        }
        // SetResolutionPair is the override here, so the XResolution and YResolution tags copied
        // from source are rewritten with values built from the pair.
        if (source.GetResolutionPair() != null)
        {
            SetResolutionPair(source.GetResolutionPair());
        }
        if (source.c != null)
        {
            base.c = source.c;
        }
        if (source.n != null)
        {
            base.n = source.n;
        }
        this.d = source.d;
        this.v = source.v;
        // Goes through the setter, so the copied quality is checked against the 1 to 100 range
        // again.
        SetJpegQuality(source.GetJpegQuality());
        AllowOverwrite = source.AllowOverwrite;
        base.d(source.nms());
    }
    /// <summary>
    /// Builds a directory holding only the given entries: the private constructor sets no
    /// Photometric, Compression or BitsPerSample, so anything missing from newEntries falls back to
    /// the getters' defaults, for example GetPhotometric guessing from the sample count.
    /// </summary>
    public TiffDirectory(TiffEntry[] newEntries)
        : this()
    {
        if (newEntries == null)
        {
            throw new ArgumentNullException(ResourceDecoder.GetString(-1300547216));
        }
        // Duplicate tags in newEntries collapse to one entry, because AddEntry puts the later
        // entry into the earlier one's slot.
        CopyEntries(newEntries);
        SetJpegQuality(75);
    }
    /// <summary>
    /// Sets only the field defaults that every constructor shares and leaves the directory with no
    /// entries.
    /// </summary>
    private TiffDirectory()
    {
        tagLookup = new Dictionary<TiffTag, TiffEntry>();
        entries = new List<TiffEntry>();
        cachedOffsets = new Dictionary<TiffTag, ulong[]>();
        byteOrder = ByteOrder.LittleEndian;
        colorProfile = defaultColorProfile;
        maxMemoryBytes = 104857600;
        memoryPolicy = MemoryPolicy.Extended;
    }
    /// <summary>
    /// Runs once before any instance constructor, so defaultColorProfile is ready when constructors
    /// assign it to colorProfile.
    /// </summary>
    static TiffDirectory()
    {
        defaultColorProfile = ColorProfile.wK();
    }
    /// <summary>
    /// Locks entries because SetEntries, AddEntry, RemoveTag and RemoveTags change the list under
    /// that lock.
    /// </summary>
    public int GetEntryCount()
    {
        lock (entries)
        {
            return entries.Count;
        }
    }
    public MemoryPolicy GetMemoryPolicy()
    {
        return memoryPolicy;
    }
    public void SetMemoryPolicy(MemoryPolicy policy)
    {
        memoryPolicy = policy;
    }
    public int GetMaxMemory()
    {
        return maxMemoryBytes;
    }
    /// <summary>
    /// Non-positive values are ignored: SetMaxMemory(0) or SetMaxMemory(-5) leaves the previous
    /// limit, for example the initial 104857600.
    /// </summary>
    public void SetMaxMemory(int value)
    {
        maxMemoryBytes = value > 0 ? value : maxMemoryBytes;
    }
    public bool IsStreaming
    {
        get { return isStreaming; }
        set { isStreaming = value; }
    }
    /// <summary>
    /// Returns the stored profile unchanged when an ExtraSamples tag exists. Without one, a profile
    /// equal to ColorProfile.d() is swapped for defaultColorProfile. Any other profile is rebuilt
    /// from profile.mep() with the top byte forced on by OR-ing -16777216 (0xFF000000), so a mep()
    /// of 0x00123456 becomes 0xFF123456.
    /// </summary>
    internal ColorProfile GetColorProfile()
    {
        ColorProfile profile = colorProfile;
        if (!HasExtraSamplesTag())
        {
            if (profile == ColorProfile.d())
            {
                profile = defaultColorProfile;
            }
            else
            {
                profile = ColorProfile.d(-16777216 | profile.mep());
            }
        }
        return profile;
    }
    internal void SetColorProfile(ColorProfile profile)
    {
        colorProfile = profile;
    }
    /// <summary>
    /// Runs the validator chosen by CreateReader with full set to true; Reset runs the same
    /// validator with false.
    /// </summary>
    public bool IsValid()
    {
        return RunValidator(true);
    }
    /// <summary>
    /// Falls back to {2, 2} when the tag is absent or not short-typed, and a stored array of any
    /// other length than two throws first. Each value must be 1, 2 or 4 and the second must not
    /// exceed the first: {4, 2} and {2, 2} pass, {2, 4} fails the ordering check and {3, 1} fails
    /// the range check.
    /// </summary>
    public ushort[] GetYcbcrSubSampling()
    {
        ushort[] values = GetUShortArray(TiffTag.YcbcrSubSampling) ?? new ushort[] { 2, 2 };
        if (values.Length != 2)
        {
            throw new TiffException(ResourceDecoder.GetString(-1300547227));
        }
        if (values[0] != 1 && values[0] != 2 && values[0] != 4 || values[1] != 1 && values[1] != 2 && values[1] != 4)
        {
            throw new TiffException(string.Format(ResourceDecoder.GetString(-1300547174), (object)values[0], (object)values[1]));
        }
        if (values[1] > values[0])
        {
            throw new TiffException(string.Format(ResourceDecoder.GetString(-1300547093), (object)values[1], (object)values[0]));
        }
        return values;
    }
    /// <summary>
    /// Stores the array as given; length and values are checked only when GetYcbcrSubSampling reads
    /// them back.
    /// </summary>
    public void SetYcbcrSubSampling(ushort[] values)
    {
        if (values == null)
        {
            throw new ArgumentNullException(ResourceDecoder.GetString(-1300547572));
        }
        SetUShortArray(TiffTag.YcbcrSubSampling, values);
    }
    /// <summary>
    /// Returns null unless Photometric reads as Ycbcr, even when the tag exists. For Ycbcr it
    /// returns a copy of the three stored values, or 299/1000, 587/1000 and 114/1000 when the tag
    /// is absent; any other stored count throws TiffException.
    /// </summary>
    public Rational[] GetYcbcrCoefficients()
    {
        Rational[] coefficients = null;
        if (GetPhotometric() == PhotometricInterpretation.Ycbcr)
        {
            coefficients = GetRationalArray(TiffTag.YcbcrCoefficients);
            if (coefficients != null)
            {
                if (coefficients.Length != 3)
                {
                    throw new TiffException(ResourceDecoder.GetString(-1300547583));
                }
            }
            else
            {
                coefficients = new Rational[]{
                        new Rational(299u, 1000u),
                        new Rational(587u, 1000u),
                        new Rational(114u, 1000u)
                    };
            }
        }
        return coefficients;
    }
    /// <summary>
    /// Checks the count but not Photometric, so the tag can be stored on a non-Ycbcr directory
    /// while GetYcbcrCoefficients still returns null there.
    /// </summary>
    public void SetYcbcrCoefficients(Rational[] coefficients)
    {
        if (coefficients == null)
        {
            throw new ArgumentNullException(ResourceDecoder.GetString(-1300547399));
        }
        if (coefficients.Length != 3)
        {
            throw new TiffException(ResourceDecoder.GetString(-1300547583));
        }
        SetRationalArray(TiffTag.YcbcrCoefficients, coefficients);
    }
    /// <summary>
    /// True only when both tile dimension tags exist; the strip and tile offset setters use it to
    /// decide which layout is active, so setting only TileWidth is not enough for tile offsets to
    /// be accepted.
    /// </summary>
    public bool HasTileSize()
    {
        if (ContainsTag(TiffTag.TileWidth))
        {
            return ContainsTag(TiffTag.TileLength);
        }
        return false;
    }
    public string GetArtist()
    {
        return GetAsciiString(TiffTag.Artist);
    }
    public void SetArtist(string value)
    {
        SetAsciiString(TiffTag.Artist, value);
    }
    public bool ContainsTag(TiffTag tag)
    {
        lock (tagLookup)
        {
            return tagLookup.ContainsKey(tag);
        }
    }
    public ByteOrder GetByteOrder()
    {
        return byteOrder;
    }
    public void SetByteOrder(ByteOrder order)
    {
        byteOrder = order;
    }
    /// <summary>
    /// Each call builds a new MemoryStream over a fresh byte array made by GetByteValues, so
    /// callers may read or dispose it without touching the stored tag. Returns null when the tag is
    /// absent.
    /// </summary>
    public MemoryStream GetIccProfileStream()
    {
        MemoryStream stream = null;
        byte[] data = GetByteValues(TiffTag.IccProfile);
        if (data != null)
        {
            stream = new MemoryStream(data);
        }
        return stream;
    }
    /// <summary>
    /// A non-null stream is copied whole with ToArray, whatever its current position; null removes
    /// the IccProfile tag.
    /// </summary>
    public void SetIccProfile(MemoryStream stream)
    {
        if (stream != null)
        {
            SetByteArray(TiffTag.IccProfile, stream.ToArray());
        }
        else
        {
            RemoveTags(new TiffTag[] {
                TiffTag.IccProfile
            });
        }
    }
    public bool AllowOverwrite
    {
        get { return allowOverwrite; }
        set { allowOverwrite = value; }
    }
    /// <summary>
    /// With no tag, one 1-bit sample is reported. When the stored array is shorter than
    /// SamplesPerPixel, Array.Resize makes a new array and every slot gets the first stored value:
    /// {8} with SamplesPerPixel 3 yields {8, 8, 8}. The stored entry keeps its own array, and an
    /// array at least as long as SamplesPerPixel is returned as stored.
    /// </summary>
    public ushort[] GetBitsPerSample()
    {
        ushort[] values = GetUShortArray(TiffTag.BitsPerSample);
        if (values == null)
        {
            return new ushort[] { 1 };
        }
        ushort samplesPerPixel = GetSamplesPerPixel();
        if (values.Length < samplesPerPixel)
        {
            Array.Resize<ushort>(ref values, samplesPerPixel);
            for (int i = 0; i < samplesPerPixel; i++)
            {
                values[i] = values[0];
            }
        }
        return values;
    }
    /// <summary>
    /// Also writes SamplesPerPixel from the array length, so {8, 8, 8, 8} sets four samples per
    /// pixel. Setters that check a length against SamplesPerPixel (max and min sample values,
    /// sample formats, Smax and Smin) must run after this one when both change.
    /// </summary>
    public void SetBitsPerSample(ushort[] values)
    {
        if (values == null)
        {
            throw new ArgumentNullException(ResourceDecoder.GetString(-1300547406));
        }
        if (values.Length == 0)
        {
            throw new ArgumentOutOfRangeException(ResourceDecoder.GetString(-1300547417), ResourceDecoder.GetString(-1300547432));
        }
        SetUShortArray(TiffTag.BitsPerSample, values);
        SetUShortValue(TiffTag.SamplesPerPixel, null, (ushort)values.Length);
    }
    /// <summary>
    /// Validates only when the tag exists: its count must not exceed the BitsPerSample entries or
    /// SamplesPerPixel. ExtraSamples {2} with BitsPerSample {8, 8, 8, 8} and SamplesPerPixel 4
    /// passes; the same tag with BitsPerSample {8, 8, 8} throws.
    /// </summary>
    public ushort[] GetExtraSamples()
    {
        ushort[] values = GetUShortArray(TiffTag.ExtraSamples);
        if (values != null)
        {
            // ExtraSamples without a BitsPerSample tag is reported with the same error.
            ushort[] bitsPerSample = GetUShortArray(TiffTag.BitsPerSample);
            int count = values.Length;
            if (bitsPerSample == null || bitsPerSample.Length < count || count > GetSamplesPerPixel())
            {
                throw new TiffException(string.Format(ResourceDecoder.GetString(-1300547353), (object)count));
            }
        }
        return values;
    }
    /// <summary>
    /// Null removes the tag and an empty array throws; the cross-check against BitsPerSample
    /// happens only later in GetExtraSamples.
    /// </summary>
    internal void SetExtraSamples(ushort[] values)
    {
        if (values == null)
        {
            RemoveTag(TiffTag.ExtraSamples);
            return;
        }
        if (values.Length == 0)
        {
            throw new ArgumentOutOfRangeException(ResourceDecoder.GetString(-1300551901), ResourceDecoder.GetString(-1300547432));
        }
        SetUShortArray(TiffTag.ExtraSamples, values);
    }
    /// <summary>
    /// Reports 0 when the tag is absent, through GetValueCount.
    /// </summary>
    internal uint GetExtraSamplesCount()
    {
        return (uint)GetValueCount(TiffTag.ExtraSamples);
    }
    /// <summary>
    /// Defaults to 1 when the tag is absent or not short-typed; SetCompression rejects values not
    /// defined in CompressionType before anything is written.
    /// </summary>
    public CompressionType GetCompression()
    {
        return (CompressionType)GetUShortValue(TiffTag.Compression, (ushort)1);
    }
    public void SetCompression(CompressionType compression)
    {
        SetUShortValue(TiffTag.Compression, typeof(CompressionType), (ushort)compression);
    }
    public int GetJpegQuality()
    {
        return jpegQuality;
    }
    /// <summary>
    /// Accepts 1 through 100 inclusive. The quality lives in a field rather than a tag, so it never
    /// appears in the entry list and is carried over only by the copy constructor.
    /// </summary>
    public void SetJpegQuality(int quality)
    {
        if (quality > 100 || quality < 1)
        {
            throw new ArgumentOutOfRangeException(ResourceDecoder.GetString(-1300547059));
        }
        jpegQuality = quality;
    }
    public string GetCopyright()
    {
        return GetAsciiString(TiffTag.Copyright);
    }
    public void SetCopyright(string value)
    {
        SetAsciiString(TiffTag.Copyright, value);
    }
    public ushort[] GetColorMap()
    {
        return GetUShortArray(TiffTag.ColorMap);
    }
    /// <summary>
    /// Only single-sample directories accept a color map, and the length must be three times two to
    /// the power of the summed bits per sample. 8 bits needs 768 values, 4 bits needs 48, and with
    /// no BitsPerSample tag the 1-bit default needs 6.
    /// </summary>
    public void SetColorMap(ushort[] colorMap)
    {
        if (colorMap == null)
        {
            throw new ArgumentNullException(ResourceDecoder.GetString(-1300551916));
        }
        if (GetSamplesPerPixel() != 1)
        {
            throw new TiffException(ResourceDecoder.GetString(-1300551927));
        }
        int bitsPerPixel = GetTotalBitsPerPixel();
        if (bitsPerPixel == 0)
        {
            throw new TiffException(ResourceDecoder.GetString(-1300556378));
        }
        int expectedLength = (int)(3 * Math.Pow(2d, (double)bitsPerPixel));
        if (colorMap.Length != expectedLength)
        {
            throw new ArgumentOutOfRangeException(ResourceDecoder.GetString(-1300551869), ResourceDecoder.GetString(-1300551756));
        }
        SetUShortArray(TiffTag.ColorMap, colorMap);
    }
    public override ColorPalette GetPalette()
    {
        return BuildPalette();
    }
    /// <summary>
    /// Null, or a palette whose voiFd() is 0, removes ColorMap. Otherwise each color's red, green
    /// and blue bytes go into three planes of 2^bits entries each; colors past the plane size are
    /// dropped and unfilled slots stay 0. With 4 bits the size is 16, and color 0x00FF8040 at index
    /// 0 writes 255 at [0], 128 at [16] and 64 at [32].
    /// </summary>
    public override void SetPalette(ColorPalette palette)
    {
        if (palette == null || palette.voiFd() == 0)
        {
            RemoveTag(TiffTag.ColorMap);
        }
        else
        {
            int[] colors = palette.voiFd();
            int count = palette.voiFd();
            int bitsPerPixel = GetTotalBitsPerPixel();
            if (bitsPerPixel == 0)
            {
                throw new TiffException(ResourceDecoder.GetString(-1300551713));
            }
            int size = (int)Math.Pow(2d, (double)bitsPerPixel);
            ushort[] colorMap = new ushort[3 * size];
            count = Math.Min(count, size);
            for (int i = 0; i < count; i++)
            {
                int color = colors[i];
                int red = color >> 16 & 255;
                int green = color >> 8 & 255;
                int blue = color & 255;
                colorMap[i] = (byte)red;
                colorMap[i + size] = (byte)green;
                colorMap[i + size * 2] = (byte)blue;
            }
            // SetColorMap repeats its own checks, so a directory with more than one sample per
            // pixel throws here after the map has been built.
            SetColorMap(colorMap);
            // Kept for BuildPalette, which passes it along when it rebuilds a palette from
            // ColorMap.
            paletteColorMode = palette.voiFd();
        }
    }
    public string GetDateTime()
    {
        return GetAsciiString(TiffTag.DateTime);
    }
    public void SetDateTime(string value)
    {
        SetAsciiString(TiffTag.DateTime, value);
    }
    public string GetDocumentName()
    {
        return GetAsciiString(TiffTag.DocumentName);
    }
    public void SetDocumentName(string value)
    {
        SetAsciiString(TiffTag.DocumentName, value);
    }
    /// <summary>
    /// Reads only the first ExtraSamples value, defaulting to 0 when the tag is absent or not
    /// short-typed.
    /// </summary>
    public ExtraSamplesType GetExtraSamplesType()
    {
        return (ExtraSamplesType)GetUShortValue(TiffTag.ExtraSamples, (ushort)0);
    }
    /// <summary>
    /// Replaces the whole ExtraSamples tag with a single value, dropping any further values set
    /// through SetExtraSamples.
    /// </summary>
    public void SetExtraSamplesType(ExtraSamplesType type)
    {
        SetUShortValue(TiffTag.ExtraSamples, typeof(ExtraSamplesType), (ushort)type);
    }
    /// <summary>
    /// 65535 serves as the absent marker: the tag counts as present only when its first short value
    /// reads as anything else, so an empty or non-short entry also reads as absent.
    /// </summary>
    public bool HasExtraSamples()
    {
        return 65535 != GetUShortValue(TiffTag.ExtraSamples, (ushort)65535);
    }
    public FillOrderType GetFillOrder()
    {
        return (FillOrderType)GetUShortValue(TiffTag.FillOrder, (ushort)1);
    }
    public void SetFillOrder(FillOrderType fillOrder)
    {
        SetUShortValue(TiffTag.FillOrder, typeof(FillOrderType), (ushort)fillOrder);
    }
    public ushort[] GetHalftoneHints()
    {
        return GetUShortArray(TiffTag.HalftoneHints);
    }
    public void SetHalftoneHints(ushort[] values)
    {
        if (values == null)
        {
            throw new ArgumentNullException(ResourceDecoder.GetString(-1300552184));
        }
        if (values.Length != 2)
        {
            throw new ArgumentOutOfRangeException(ResourceDecoder.GetString(-1300552067), ResourceDecoder.GetString(-1300552074));
        }
        SetUShortArray(TiffTag.HalftoneHints, values);
    }
    public string GetImageDescription()
    {
        return GetAsciiString(TiffTag.ImageDescription);
    }
    public void SetImageDescription(string value)
    {
        SetAsciiString(TiffTag.ImageDescription, value);
    }
    public string GetInkNames()
    {
        return GetAsciiString(TiffTag.InkNames);
    }
    public void SetInkNames(string value)
    {
        SetAsciiString(TiffTag.InkNames, value);
    }
    public string GetMake()
    {
        return GetAsciiString(TiffTag.Make);
    }
    public void SetMake(string value)
    {
        SetAsciiString(TiffTag.Make, value);
    }
    /// <summary>
    /// Without the tag, each sample's maximum is 2^bits − 1 from GetBitsPerSample: {8, 8, 8} gives
    /// {255, 255, 255} and the 1-bit default gives {1}.
    /// </summary>
    public ushort[] GetMaxSampleValues()
    {
        ushort[] values = GetUShortArray(TiffTag.MaxSampleValue);
        if (values == null)
        {
            ushort[] bitsPerSample = GetBitsPerSample();
            values = new ushort[bitsPerSample.Length];
            for (int i = 0; i < bitsPerSample.Length; i++)
            {
                ushort maxValue = (ushort)((int)Math.Pow(2d, (double)bitsPerSample[i]) - 1);
                values[i] = maxValue;
            }
        }
        return values;
    }
    /// <summary>
    /// The length is checked against SamplesPerPixel at the time of the call, so SetBitsPerSample
    /// must come first when the sample count changes.
    /// </summary>
    public void SetMaxSampleValues(ushort[] values)
    {
        if (values == null)
        {
            throw new ArgumentNullException(ResourceDecoder.GetString(-1300552004));
        }
        if (values.Length != GetSamplesPerPixel())
        {
            throw new ArgumentOutOfRangeException(ResourceDecoder.GetString(-1300552015), ResourceDecoder.GetString(-1300552022));
        }
        SetUShortArray(TiffTag.MaxSampleValue, values);
    }
    /// <summary>
    /// An absent tag yields zeros, one per SamplesPerPixel.
    /// </summary>
    public ushort[] GetMinSampleValues()
    {
        ushort[] values = GetUShortArray(TiffTag.MinSampleValue);
        if (values == null)
        {
            values = new ushort[GetSamplesPerPixel()];
        }
        return values;
    }
    public void SetMinSampleValues(ushort[] values)
    {
        if (values == null)
        {
            throw new ArgumentNullException(ResourceDecoder.GetString(-1300551965));
        }
        if (values.Length != GetSamplesPerPixel())
        {
            throw new ArgumentOutOfRangeException(ResourceDecoder.GetString(-1300551980), ResourceDecoder.GetString(-1300552022));
        }
        SetUShortArray(TiffTag.MinSampleValue, values);
    }
    public string GetModel()
    {
        return GetAsciiString(TiffTag.Model);
    }
    public void SetModel(string value)
    {
        SetAsciiString(TiffTag.Model, value);
    }
    /// <summary>
    /// A value returned through v's MSiFd takes precedence. Only when v is null or yields no value
    /// does the stored Orientation tag apply, and TopLeft is the result when neither exists.
    /// </summary>
    public OrientationType GetOrientation()
    {
        OrientationValue? ownerValue = v?.MSiFd();
        OrientationValue storedValue;
        TryGetOrientation(this, out storedValue);
        return (OrientationType)ownerValue.GetValueOrDefault(storedValue);
    }
    public void SetOrientation(OrientationType orientation)
    {
        // When v is null, the value goes to the Orientation tag through SetOrientationValue;
        // otherwise it goes to the wrapper and the tag is left alone.
        SetOrientationWithOwner(this, (OwnerWrapper)v, (OrientationValue)orientation);
    }
    public string GetPageName()
    {
        return GetAsciiString(TiffTag.PageName);
    }
    public void SetPageName(string value)
    {
        SetAsciiString(TiffTag.PageName, value);
    }
    public ushort[] GetPageNumber()
    {
        return GetUShortArray(TiffTag.PageNumber);
    }
    /// <summary>
    /// PageNumber must hold exactly two values; GetPageIndex later reads the second of them.
    /// </summary>
    public void SetPageNumber(ushort[] values)
    {
        if (values == null)
        {
            throw new ArgumentNullException(ResourceDecoder.GetString(-1300551991));
        }
        if (values.Length != 2)
        {
            throw new ArgumentOutOfRangeException(ResourceDecoder.GetString(-1300551998), ResourceDecoder.GetString(-1300552393));
        }
        SetUShortArray(TiffTag.PageNumber, values);
    }
    /// <summary>
    /// 65535 marks an absent or non-short tag, in which case GuessPhotometric decides from the
    /// sample count instead of returning a stored value.
    /// </summary>
    public PhotometricInterpretation GetPhotometric()
    {
        ushort value = GetUShortValue(TiffTag.Photometric, (ushort)65535);
        if (value == 65535)
        {
            return GuessPhotometric();
        }
        return (PhotometricInterpretation)value;
    }
    public void SetPhotometric(PhotometricInterpretation photometric)
    {
        SetUShortValue(TiffTag.Photometric, typeof(PhotometricInterpretation), (ushort)photometric);
    }
    public PlanarConfigType GetPlanarConfig()
    {
        return (PlanarConfigType)GetUShortValue(TiffTag.PlanarConfig, (ushort)1);
    }
    public void SetPlanarConfig(PlanarConfigType planarConfig)
    {
        SetUShortValue(TiffTag.PlanarConfig, typeof(PlanarConfigType), (ushort)planarConfig);
    }
    public ResolutionUnitType GetResolutionUnit()
    {
        // Defaults when the tag is absent or not short-typed: ResolutionUnit 2, and just above,
        // PlanarConfig 1.
        return (ResolutionUnitType)GetUShortValue(TiffTag.ResolutionUnit, (ushort)2);
    }
    public void SetResolutionUnit(ResolutionUnitType unit)
    {
        SetUShortValue(TiffTag.ResolutionUnit, typeof(ResolutionUnitType), (ushort)unit);
    }
    /// <summary>
    /// GetNumericValue accepts byte, short or long storage. That matters because SetUIntValues
    /// picks the storage type from the value's size. Defaults to 0.
    /// </summary>
    public uint GetRowsPerStrip()
    {
        return GetNumericValue(TiffTag.RowsPerStrip, 0u);
    }
    /// <summary>
    /// Switching to strips removes all four tile tags first, keeping strip and tile layouts
    /// exclusive. A row count up to 65535 is stored as a short, and a larger one such as 70000 as a
    /// long.
    /// </summary>
    public void SetRowsPerStrip(uint rows)
    {
        RemoveTags(new TiffTag[] {
                TiffTag.TileWidth,
                TiffTag.TileLength,
                TiffTag.TileOffsets,
                TiffTag.TileByteCounts
            });
        SetUIntValues(TiffTag.RowsPerStrip, new uint[] {
                rows
            }, false);
    }
    public uint GetTileWidth()
    {
        return GetNumericValue(TiffTag.TileWidth, 0u);
    }
    /// <summary>
    /// Setting either tile dimension drops RowsPerStrip and the strip offset and count tags; tile
    /// offsets are accepted only once both dimensions exist.
    /// </summary>
    public void SetTileWidth(uint width)
    {
        RemoveTags(new TiffTag[] {
                TiffTag.RowsPerStrip,
                TiffTag.StripOffsets,
                TiffTag.StripByteCounts
            });
        SetUIntValues(TiffTag.TileWidth, new uint[] {
                width
            }, false);
    }
    public uint GetTileLength()
    {
        return GetNumericValue(TiffTag.TileLength, 0u);
    }
    public void SetTileLength(uint length)
    {
        RemoveTags(new TiffTag[] {
                TiffTag.RowsPerStrip,
                TiffTag.StripOffsets,
                TiffTag.StripByteCounts
            });
        SetUIntValues(TiffTag.TileLength, new uint[] {
                length
            }, false);
    }
    /// <summary>
    /// Without the tag, every sample is reported as UnsignedInteger, one per SamplesPerPixel. A
    /// stored tag is returned at its own length, which need not match SamplesPerPixel.
    /// </summary>
    public SampleFormatType[] GetSampleFormats()
    {
        ushort[] values = GetUShortArray(TiffTag.SampleFormat);
        SampleFormatType[] formats;
        if (values == null)
        {
            formats = new SampleFormatType[GetSamplesPerPixel()];
            for (int i = 0; i < formats.Length; i++)
            {
                formats[i] = SampleFormatType.UnsignedInteger;
            }
        }
        else
        {
            formats = new SampleFormatType[values.Length];
            for (int i2 = 0; i2 < values.Length; i2++)
            {
                formats[i2] = (SampleFormatType)values[i2];
            }
        }
        return formats;
    }
    public void SetSampleFormats(SampleFormatType[] formats)
    {
        // Throws for null or a length other than SamplesPerPixel before any conversion takes
        // place.
        ValidateArrayLength(formats, GetSamplesPerPixel(), ResourceDecoder.GetString(-1300552276));
        ushort[] values = new ushort[formats.Length];
        for (int i = 0; i < formats.Length; i++)
        {
            values[i] = (ushort)formats[i];
        }
        SetUShortArray(TiffTag.SampleFormat, values);
    }
    public ushort GetSamplesPerPixel()
    {
        return GetUShortValue(TiffTag.SamplesPerPixel, (ushort)1);
    }
    /// <summary>
    /// Defaults to uint.MaxValue per sample when absent. The stored tag may be byte, short or long,
    /// since GetUIntValues converts each element.
    /// </summary>
    public uint[] GetSmaxSampleValues()
    {
        return GetUIntValuesOrDefault(TiffTag.SmaxSampleValue, uint.MaxValue, (int)GetSamplesPerPixel());
    }
    /// <summary>
    /// allowByte is true here, so values that are all at most 255 are stored as a byte array,
    /// values up to 65535 as shorts and larger ones as longs: {255, 10} becomes bytes and {256}
    /// becomes a short.
    /// </summary>
    public void SetSmaxSampleValues(uint[] values)
    {
        ValidateArrayLength(values, (int)GetSamplesPerPixel(), ResourceDecoder.GetString(-1300552276));
        SetUIntValues(TiffTag.SmaxSampleValue, values, true);
    }
    public uint[] GetSminSampleValues()
    {
        return GetUIntValuesOrDefault(TiffTag.SminSampleValue, 0u, (int)GetSamplesPerPixel());
    }
    public void SetSminSampleValues(uint[] values)
    {
        ValidateArrayLength(values, (int)GetSamplesPerPixel(), ResourceDecoder.GetString(-1300552276));
        SetUIntValues(TiffTag.SminSampleValue, values, true);
    }
    /// <summary>
    /// Throws ArgumentNullException for null and ArgumentOutOfRangeException for a length mismatch,
    /// with name appended to the message.
    /// </summary>
    private void ValidateArrayLength(Array values, int expectedLength, string name)
    {
        if (values == null)
        {
            throw new ArgumentNullException(ResourceDecoder.GetString(-1300552195));
        }
        if (values.Length != expectedLength)
        {
            throw new ArgumentOutOfRangeException(ResourceDecoder.GetString(-1300552202), string.Concat(ResourceDecoder.GetString(-1300552213), name));
        }
    }
    public string GetSoftware()
    {
        return GetAsciiString(TiffTag.Software);
    }
    public void SetSoftware(string value)
    {
        SetAsciiString(TiffTag.Software, value);
    }
    public ulong[] GetStripByteCounts()
    {
        return GetULongValues(TiffTag.StripByteCounts);
    }
    /// <summary>
    /// Does nothing while both tile dimensions exist, so strips must be chosen with
    /// SetRowsPerStrip, which drops the tile tags, before strip offsets and counts take effect.
    /// When accepted, the tile offset and count tags are removed and the narrowest of short, long
    /// or Long8 storage is chosen.
    /// </summary>
    public void SetStripByteCounts(ulong[] values)
    {
        if (!HasTileSize())
        {
            RemoveTags(new TiffTag[] {
                TiffTag.TileOffsets,
                TiffTag.TileByteCounts
            });
            SetULongValues(TiffTag.StripByteCounts, values, false);
        }
    }
    public ulong[] GetStripOffsets()
    {
        return GetULongValues(TiffTag.StripOffsets);
    }
    public void SetStripOffsets(ulong[] values)
    {
        if (!HasTileSize())
        {
            RemoveTags(new TiffTag[] {
                TiffTag.TileOffsets,
                TiffTag.TileByteCounts
            });
            SetULongValues(TiffTag.StripOffsets, values, false);
        }
    }
    public ulong[] GetTileByteCounts()
    {
        return GetULongValues(TiffTag.TileByteCounts);
    }
    /// <summary>
    /// Mirrors the strip setters: ignored unless both tile dimensions exist, and strip offsets and
    /// counts are removed when accepted.
    /// </summary>
    public void SetTileByteCounts(ulong[] values)
    {
        if (HasTileSize())
        {
            RemoveTags(new TiffTag[] {
                TiffTag.StripOffsets,
                TiffTag.StripByteCounts
            });
            SetULongValues(TiffTag.TileByteCounts, values, false);
        }
    }
    public ulong[] GetTileOffsets()
    {
        return GetULongValues(TiffTag.TileOffsets);
    }
    public void SetTileOffsets(ulong[] values)
    {
        if (HasTileSize())
        {
            RemoveTags(new TiffTag[] {
                TiffTag.StripOffsets,
                TiffTag.StripByteCounts
            });
            SetULongValues(TiffTag.TileOffsets, values, false);
        }
    }
    /// <summary>
    /// SubFileType and T4Options are read only from long-typed entries; any other storage type
    /// yields the default 0.
    /// </summary>
    public SubFileTypeFlags GetSubFileType()
    {
        return (SubFileTypeFlags)GetUIntValue(TiffTag.SubFileType, 0u);
    }
    public void SetSubFileType(SubFileTypeFlags subFileType)
    {
        SetUIntValue(TiffTag.SubFileType, typeof(SubFileTypeFlags), (uint)subFileType);
    }
    public string GetTargetPrinter()
    {
        return GetAsciiString(TiffTag.TargetPrinter);
    }
    public void SetTargetPrinter(string value)
    {
        SetAsciiString(TiffTag.TargetPrinter, value);
    }
    public ThresholdingType GetThresholding()
    {
        return (ThresholdingType)GetUShortValue(TiffTag.Thresholding, (ushort)1);
    }
    public void SetThresholding(ThresholdingType thresholding)
    {
        SetUShortValue(TiffTag.Thresholding, typeof(ThresholdingType), (ushort)thresholding);
    }
    /// <summary>
    /// Returns the second PageNumber value, or 0 when the tag is absent, not short-typed, or holds
    /// fewer than two values.
    /// </summary>
    public ushort GetPageIndex()
    {
        ushort pageIndex = 0;
        ShortArrayEntry entry = GetEntry(TiffTag.PageNumber) as ShortArrayEntry;
        if (entry != null && entry.d != null && entry.d.Length > 1)
        {
            pageIndex = entry.d[1];
        }
        return pageIndex;
    }
    public Rational GetXPosition()
    {
        return GetRational(TiffTag.Xposition);
    }
    public void SetXPosition(Rational value)
    {
        SetRationalValue(TiffTag.Xposition, null, value);
    }
    public override ResolutionPair GetResolutionPair()
    {
        return base.GetResolutionPair();
    }
    /// <summary>
    /// Stores the pair in the base class, then writes both resolution tags. Each tag setter calls
    /// SyncResolution, which pushes the tag values back into the stored pair. Null is passed to the
    /// base as well and removes both tags.
    /// </summary>
    public override void SetResolutionPair(ResolutionPair resolution)
    {
        base.SetResolutionPair(resolution);
        if (resolution != null)
        {
            // X is written first, so SyncResolution briefly sees the new X with the old Y; when no
            // old Y exists, nothing syncs until SetYResolution runs.
            SetXResolution(Rational.d(resolution.d()));
            SetYResolution(Rational.d(resolution.v()));
        }
        else
        {
            RemoveTags(new TiffTag[] {
                TiffTag.Xresolution,
                TiffTag.Yresolution
            });
        }
    }
    public Rational GetXResolution()
    {
        return GetRational(TiffTag.Xresolution);
    }
    /// <summary>
    /// Writing X also pushes X and the current Y into the resolution pair through SyncResolution,
    /// so the tags and the pair stay aligned whichever side is set.
    /// </summary>
    public void SetXResolution(Rational value)
    {
        SetRationalValue(TiffTag.Xresolution, null, value);
        SyncResolution(value, GetYResolution());
    }
    public Rational GetYPosition()
    {
        return GetRational(TiffTag.Yposition);
    }
    public void SetYPosition(Rational value)
    {
        SetRationalValue(TiffTag.Yposition, null, value);
    }
    public Rational GetYResolution()
    {
        return GetRational(TiffTag.Yresolution);
    }
    public void SetYResolution(Rational value)
    {
        SetRationalValue(TiffTag.Yresolution, null, value);
        SyncResolution(GetXResolution(), value);
    }
    public T4OptionsFlags GetT4Options()
    {
        return (T4OptionsFlags)GetUIntValue(TiffTag.T4Options, 0u);
    }
    public void SetT4Options(T4OptionsFlags options)
    {
        // Stored as a one-element long array, matching the long-typed entry that GetT4Options
        // reads through GetUIntValue.
        SetUIntArray(TiffTag.T4Options, new uint[] {
                (uint)options
            });
    }
    public PredictorType GetPredictor()
    {
        return (PredictorType)GetUShortValue(TiffTag.Predictor, (ushort)1);
    }
    public void SetPredictor(PredictorType predictor)
    {
        SetUShortValue(TiffTag.Predictor, typeof(PredictorType), (ushort)predictor);
    }
    public uint GetImageLength()
    {
        return GetNumericValue(TiffTag.ImageLength, 0u);
    }
    /// <summary>
    /// Width and length up to 65535 are stored as shorts and larger ones as longs, through
    /// SetUIntValues with allowByte false.
    /// </summary>
    public void SetImageLength(uint length)
    {
        SetUIntValues(TiffTag.ImageLength, new uint[] {
                length
            }, false);
    }
    public uint GetImageWidth()
    {
        return GetNumericValue(TiffTag.ImageWidth, 0u);
    }
    public void SetImageWidth(uint width)
    {
        SetUIntValues(TiffTag.ImageWidth, new uint[] {
                width
            }, false);
    }
    /// <summary>
    /// uint.MaxValue marks an absent tag and yields an IfdPointer built with no offset; any other
    /// stored value becomes the pointer's offset.
    /// </summary>
    public IfdPointer GetExifIfdPointer()
    {
        uint offset = GetNumericValue(TiffTag.ExifIfdPointer, uint.MaxValue);
        if (uint.MaxValue == offset)
        {
            return new IfdPointer();
        }
        return new IfdPointer(offset);
    }
    /// <summary>
    /// A null pointer, or one whose d() returns false, leaves any existing tag in place rather than
    /// removing it.
    /// </summary>
    internal void SetExifIfdPointer(IfdPointer pointer)
    {
        IfdPointer value = pointer;
        if (value == null || !value.d())
        {
            return;
        }
        SetIfdPointer(TiffTag.ExifIfdPointer, value);
    }
    /// <summary>
    /// Returns a copy of the list taken under the lock, so callers can enumerate while other
    /// threads add or remove entries.
    /// </summary>
    public TiffEntry[] GetEntries()
    {
        TiffEntry[] result = null;
        lock (entries)
        {
            result = entries.ToArray();
        }
        return result;
    }
    /// <summary>
    /// Locks entries and then tagLookup, the same order as the other writers, and AddEntry
    /// re-enters both locks on the same thread, which .NET monitors allow. Null just clears
    /// everything; duplicate tags end as one entry in the first one's position.
    /// </summary>
    public void SetEntries(TiffEntry[] newEntries)
    {
        lock (entries)
        {
            lock (tagLookup)
            {
                entries.Clear();
                tagLookup.Clear();
                if (newEntries != null)
                {
                    for (int i = 0; i < newEntries.Length; i++)
                    {
                        AddEntry(newEntries[i]);
                    }
                }
            }
        }
    }
    public int GetEntriesByteSize()
    {
        lock (entries)
        {
            return TiffEntry.d((System.Collections.IList)entries);
        }
    }
    /// <summary>
    /// Sums GetBitsPerSample, so {8, 8, 8, 8} gives 32 and a directory without the tag gives 1.
    /// </summary>
    public int GetTotalBitsPerPixel()
    {
        ushort[] bitsPerSample = GetBitsPerSample();
        int total = 0;
        if (bitsPerSample != null)
        {
            foreach (ushort bits in bitsPerSample)
            {
                total += bits;
            }
        }
        return total;
    }
    public string GetXPTitle()
    {
        return GetUnicodeString(TiffTag.XPTitle);
    }
    public void SetXPTitle(string value)
    {
        SetUnicodeString(TiffTag.XPTitle, value);
    }
    public string GetXPComment()
    {
        return GetUnicodeString(TiffTag.XPComment);
    }
    public void SetXPComment(string value)
    {
        SetUnicodeString(TiffTag.XPComment, value);
    }
    public string GetXPAuthor()
    {
        return GetUnicodeString(TiffTag.XPAuthor);
    }
    public void SetXPAuthor(string value)
    {
        SetUnicodeString(TiffTag.XPAuthor, value);
    }
    public string GetXPKeywords()
    {
        return GetUnicodeString(TiffTag.XPKeywords);
    }
    public void SetXPKeywords(string value)
    {
        SetUnicodeString(TiffTag.XPKeywords, value);
    }
    public string GetXPSubject()
    {
        return GetUnicodeString(TiffTag.XPSubject);
    }
    public void SetXPSubject(string value)
    {
        SetUnicodeString(TiffTag.XPSubject, value);
    }
    /// <summary>
    /// Returns the first element of the entry's array cast to vp, or null when the entry is absent
    /// or its aliFd() result is not an array.
    /// </summary>
    internal vp? GetT6Options()
    {
        Array values = GetEntry(TiffTag.T6Options)?.aliFd() as Array;
        if (values != null)
        {
            return new vp?((vp)values.GetValue(0));
        }
        return default(vp?);
    }
    internal bool HasExtraSamplesTag()
    {
        return HasTag(TiffTag.ExtraSamples);
    }
    /// <summary>
    /// Getting returns base.v directly. Setting wraps any non-null value in a new OwnerWrapper
    /// bound to this directory, so reading c back gives the wrapper rather than the object
    /// assigned.
    /// </summary>
    public override MS c
    {
        get { return base.v; }
        set { base.v = (MS)(value == null ? null : new OwnerWrapper(this, value)); }
    }
    public static int CountEntries(TiffEntry[] items)
    {
        return TiffEntry.d((System.Collections.IList)items);
    }
    /// <summary>
    /// Returns true only when the tag was present. Both locks are taken in the
    /// entries-then-tagLookup order shared with AddEntry and SetEntries.
    /// </summary>
    public bool RemoveTag(TiffTag tag)
    {
        bool removed = false;
        lock (entries)
        {
            lock (tagLookup)
            {
                if (tagLookup.ContainsKey(tag))
                {
                    TiffEntry entry = tagLookup[tag];
                    tagLookup.Remove(tag);
                    entries.Remove(entry);
                    removed = true;
                }
            }
        }
        return removed;
    }
    /// <summary>
    /// Returns true when at least one listed tag was removed, judged by the lookup count shrinking;
    /// tags that are not present are skipped.
    /// </summary>
    public bool RemoveTags(TiffTag[] tags)
    {
        lock (entries)
        {
            lock (tagLookup)
            {
                int count = tagLookup.Count;
                foreach (TiffTag tag in tags)
                {
                    if (tagLookup.ContainsKey(tag))
                    {
                        TiffEntry entry = tagLookup[tag];
                        tagLookup.Remove(tag);
                        entries.Remove(entry);
                    }
                }
                return tagLookup.Count < count;
            }
        }
    }
    /// <summary>
    /// Runs the same validator as IsValid with full set to false and discards its result.
    /// </summary>
    public void Reset()
    {
        RunValidator(false);
    }
    public void AddEntries(TiffEntry[] newEntries)
    {
        if (newEntries == null)
        {
            throw new ArgumentNullException(ResourceDecoder.GetString(-1300552297));
        }
        for (int i = 0; i < newEntries.Length; i++)
        {
            AddEntry(newEntries[i]);
        }
    }
    public void AddEntry(TiffEntry entry)
    {
        // Runs before the null check, so even a rejected null entry clears the cached offset
        // arrays.
        InvalidateCache();
        if (entry == null)
        {
            throw new ArgumentNullException(ResourceDecoder.GetString(-1300552312));
        }
        lock (entries)
        {
            lock (tagLookup)
            {
                // A replaced tag keeps its original position in the ordered list, and the new
                // entry takes that slot.
                if (!tagLookup.ContainsKey(entry.leh()))
                {
                    entries.Add(entry);
                }
                else
                {
                    entries[entries.IndexOf(tagLookup[entry.leh()])] = entry;
                }
                tagLookup[entry.leh()] = entry;
            }
        }
        // Invalidated again after the update, so offsets cached by another thread between the
        // first invalidation and the update are not kept.
        InvalidateCache();
    }
    /// <summary>
    /// Takes only the tagLookup lock and returns null for an absent tag.
    /// </summary>
    public TiffEntry GetEntry(TiffTag tag)
    {
        TiffEntry entry = null;
        lock (tagLookup)
        {
            if (tagLookup.ContainsKey(tag))
            {
                entry = tagLookup[tag];
            }
        }
        return entry;
    }
    /// <summary>
    /// Reports TopLeft and false when the Orientation tag is absent, empty or not short-typed;
    /// otherwise it reports the first value and true.
    /// </summary>
    internal static bool TryGetOrientation(TiffDirectory directory, out OrientationValue value)
    {
        bool found = false;
        value = OrientationValue.TopLeft;
        ushort[] values = directory.GetEntry<ShortArrayEntry>(TiffTag.Orientation)?.d;
        if (values != null && values.Length >= 1)
        {
            found = true;
            value = (OrientationValue)values[0];
        }
        return found;
    }
    internal static void SetOrientationWithOwner(TiffDirectory directory, OwnerWrapper owner, OrientationValue value)
    {
        if (owner != null)
        {
            owner.MSiFd(value);
        }
        else
        {
            SetOrientationValue(directory, value);
        }
    }
    /// <summary>
    /// TopLeft and anything below it remove the tag instead of storing it, so a directory with no
    /// Orientation tag reads back as TopLeft. Larger values reuse the existing entry or create one,
    /// then replace its values with a single element.
    /// </summary>
    internal static void SetOrientationValue(TiffDirectory directory, OrientationValue value)
    {
        if (value <= OrientationValue.TopLeft)
        {
            directory?.RemoveTag(TiffTag.Orientation);
        }
        else if (directory != null)
        {
            directory.GetOrCreateEntry<ShortArrayEntry>(TiffTag.Orientation).d = new ushort[] {
                 (ushort)value
            };
        }
    }
    /// <summary>
    /// Casts directly, so an entry of another type under this tag throws InvalidCastException
    /// instead of returning null.
    /// </summary>
    internal T GetEntry<T>(TiffTag tag)
        where T : TiffEntry
    {
        TiffEntry entry = GetEntry(tag);
        if (entry != null)
        {
            return (T)entry;
        }
        return default(T);
    }
    /// <summary>
    /// A missing tag is created as a ShortArrayEntry and added to the directory before the cast.
    /// </summary>
    internal T GetOrCreateEntry<T>(TiffTag tag)
        where T : TiffEntry
    {
        TiffEntry entry = GetEntry(tag);
        if (entry == null)
        {
            entry = new ShortArrayEntry(tag);
            AddEntry(entry);
        }
        return (T)entry;
    }
    internal bool HasTag(TiffTag tag)
    {
        lock (tagLookup)
        {
            return tagLookup.ContainsKey(tag);
        }
    }
    /// <summary>
    /// Any interpretation at or below MinIsBlack in the enum always takes Bo.d(). Other
    /// interpretations use the base result, falling back to Bo.d() only when that is null and the
    /// pixel has fewer than 24 bits. An 8-bit palette image without a base palette falls back,
    /// while 24-bit RGB returns null.
    /// </summary>
    internal override ColorPalette GetPhotometricPalette()
    {
        PhotometricInterpretation photometric = GetPhotometric();
        if (photometric <= PhotometricInterpretation.MinIsBlack)
        {
            return Bo.d();
        }
        ColorPalette palette = base.GetPhotometricPalette();
        if (palette == null && GetTotalBitsPerPixel() < 24)
        {
            palette = Bo.d();
        }
        return palette;
    }
    /// <summary>
    /// Chooses palette and color space from the photometric interpretation. MinIsWhite and
    /// MinIsBlack use Bo.d(). Palette uses the ColorMap-derived palette, unless it is missing or
    /// its voiFd() is below 2; then Bo.d receives the total bit count. Separated maps to Cmyk and
    /// Ycbcr to YCbCr, and all others keep Rgb with no palette.
    /// </summary>
    internal override FrameEncoder CreateFrameEncoder()
    {
        FrameEncoder encoder = new FrameEncoder();
        ColorPalette palette = null;
        ColorSpaceKind colorSpace = ColorSpaceKind.Rgb;
        switch (GetPhotometric())
        {
            case PhotometricInterpretation.MinIsWhite:
            case PhotometricInterpretation.MinIsBlack:
                palette = Bo.d();
                break;
            case PhotometricInterpretation.Palette:
                palette = GetPalette();
                // GetPalette rebuilds the palette from ColorMap on every call, so this condition
                // can build it two more times.
                if (GetPalette() == null || GetPalette().voiFd() < 2)
                {
                    palette = Bo.d(GetTotalBitsPerPixel());
                }
                break;
            case PhotometricInterpretation.Separated:
                colorSpace = ColorSpaceKind.Cmyk;
                break;
            case PhotometricInterpretation.Ycbcr:
                colorSpace = ColorSpaceKind.YCbCr;
                break;
        }
        // Comes from GetBitsPerSample, so a stored array shorter than SamplesPerPixel is already
        // widened here.
        int[] bitsPerSample = Array.ConvertAll<ushort, int>(GetBitsPerSample(), value => value);
        encoder.d(new TU(bitsPerSample, colorSpace, null, false));
        encoder.d(palette);
        return encoder;
    }
    /// <summary>
    /// An absent tag returns null without touching the cache. Otherwise the first read after any
    /// AddEntry converts the entry with GetULongValues and caches it. Later reads return the same
    /// array instance until the next invalidation, so all callers share it.
    /// </summary>
    internal ulong[] GetCachedStripOffsets(TiffTag tag)
    {
        if (!HasTag(tag))
        {
            return null;
        }
        lock (cachedOffsets)
        {
            ulong[] offsets = null;
            if (!cacheValid || !cachedOffsets.ContainsKey(tag))
            {
                offsets = GetULongValues(tag);
                cacheValid = true;
                cachedOffsets[tag] = offsets;
            }
            else
            {
                offsets = cachedOffsets[tag];
            }
            return offsets;
        }
    }
    /// <summary>
    /// The snapshot is taken when enumeration starts rather than when this method is called,
    /// because an iterator body runs lazily on the first MoveNext.
    /// </summary>
    internal IEnumerable<TiffEntry> GetEntriesEnumerable()
    {
        foreach (TiffEntry entry in GetEntries())
        {
            yield return entry;
        }
    }
    /// <summary>
    /// Clears the validity flag and the stored arrays together under the cache lock, so
    /// GetCachedStripOffsets reloads each tag on its next read.
    /// </summary>
    private void InvalidateCache()
    {
        lock (cachedOffsets)
        {
            cacheValid = false;
            cachedOffsets.Clear();
        }
    }
    /// <summary>
    /// Builds a palette from ColorMap, or returns null when the tag is absent or holds fewer than
    /// three values. If any entry exceeds 255, the map is treated as 16-bit and only each value's
    /// high byte is kept; otherwise the values are used as 8-bit already.
    /// </summary>
    private ColorPalette BuildPalette()
    {
        ColorPalette palette = null;
        ushort[] colorMap = GetColorMap();
        if (colorMap != null)
        {
            bool isSixteenBit = false;
            for (int i = 0; i < colorMap.Length; i++)
            {
                if (colorMap[i] > 255)
                {
                    isSixteenBit = true;
                    break;
                }
            }
            ushort[] values;
            if (isSixteenBit)
            {
                values = new ushort[colorMap.Length];
                for (int i = 0; i < values.Length; i++)
                {
                    // Keeps the high byte: 0xFFFF becomes 255 and 0x8000 becomes 128.
                    values[i] = (ushort)(colorMap[i] >> 8 & 255);
                }
            }
            else
            {
                values = colorMap;
            }
            int count = values.Length / 3;
            if (count > 0)
            {
                int[] colors = new int[count];
                for (int i2 = 0; i2 < colors.Length; i2++)
                {
                    // Reads red at [i], green at [i + count] and blue at [i + 2·count], and packs
                    // the color as 0xFFRRGGBB, the top byte coming from -16777216. With count 2
                    // and values {255, 0, 128, 0, 64, 0}, color 0 is 0xFFFF8040.
                    colors[i2] = (-16777216 | (byte)values[i2] << 16 | (byte)values[i2 + count] << 8 | (byte)values[i2 + (count << 1)]);
                }
                palette = new co(colors, paletteColorMode);
            }
        }
        return palette;
    }
    /// <summary>
    /// Returns null when the tag is absent or the entry's aliFd() result is not an array. Otherwise
    /// every element, whatever its stored integer type, goes through Convert.ToUInt64 into a new
    /// array.
    /// </summary>
    private ulong[] GetULongValues(TiffTag tag)
    {
        ulong[] result = null;
        TiffEntry entry = GetEntry(tag);
        if (entry != null && entry.aliFd() is Array)
        {
            Array values = entry.aliFd() as Array;
            result = new ulong[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                result[i] = Convert.ToUInt64(values.GetValue(i));
            }
        }
        return result;
    }
    private uint[] GetUIntValues(TiffTag tag)
    {
        uint[] result = null;
        TiffEntry entry = GetEntry(tag);
        if (entry != null && entry.aliFd() is Array)
        {
            Array values = entry.aliFd() as Array;
            result = new uint[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                result[i] = Convert.ToUInt32(values.GetValue(i));
            }
        }
        return result;
    }
    /// <summary>
    /// Convert.ToByte throws OverflowException for an element above 255, so reading a short-typed
    /// tag that holds 300 here would throw.
    /// </summary>
    private byte[] GetByteValues(TiffTag tag)
    {
        byte[] result = null;
        TiffEntry entry = GetEntry(tag);
        if (entry != null && entry.aliFd() is Array)
        {
            Array values = entry.aliFd() as Array;
            result = new byte[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                result[i] = Convert.ToByte(values.GetValue(i));
            }
        }
        return result;
    }
    private uint[] GetUIntValuesOrDefault(TiffTag tag, uint defaultValue, int count)
    {
        uint[] values = GetUIntValues(tag);
        if (values == null)
        {
            values = new uint[count];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = defaultValue;
            }
        }
        return values;
    }
    private ulong GetValueCount(TiffTag tag)
    {
        TiffEntry entry = GetEntry(tag);
        if (entry != null)
        {
            return entry.aliFv();
        }
        return 0;
    }
    /// <summary>
    /// Scans for the largest value and stores the whole array in the narrowest type that holds it:
    /// bytes when allowByte is set and the maximum is at most 255, shorts up to 65535, longs
    /// otherwise. An existing entry of another storage type is removed first, so a tag that changes
    /// type moves to the end of the entry list.
    /// </summary>
    private void SetUIntValues(TiffTag tag, uint[] values, bool allowByte)
    {
        uint maxValue = 0;
        for (int i = 0; i < values.Length; i++)
        {
            if (values[i] > maxValue)
            {
                maxValue = values[i];
            }
        }
        if (allowByte && maxValue <= 255)
        {
            byte[] byteValues = new byte[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                byteValues[i] = (byte)values[i];
            }
            TiffEntry existing = GetEntry(tag);
            if (existing != null && existing.aliFd() != bp.Byte)
            {
                RemoveTag(tag);
            }
            SetByteArray(tag, byteValues);
        }
        else if (maxValue <= 65535)
        {
            ushort[] shortValues = new ushort[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                shortValues[i] = (ushort)values[i];
            }
            TiffEntry existing = GetEntry(tag);
            if (existing != null && existing.aliFd() != bp.Short)
            {
                RemoveTag(tag);
            }
            SetUShortArray(tag, shortValues);
        }
        else
        {
            TiffEntry existing = GetEntry(tag);
            if (existing != null && existing.aliFd() != bp.Long)
            {
                RemoveTag(tag);
            }
            SetUIntArray(tag, values);
        }
    }
    /// <summary>
    /// Narrows like SetUIntValues with one more step: values above 4294967295 get Long8 storage,
    /// for example an offset of 5000000000. Each element is cast to the chosen type, which keeps
    /// every value since none exceeds the maximum just checked.
    /// </summary>
    private void SetULongValues(TiffTag tag, ulong[] values, bool allowByte)
    {
        ulong maxValue = 0;
        for (int i = 0; i < values.Length; i++)
        {
            if (values[i] > maxValue)
            {
                maxValue = values[i];
            }
        }
        if (allowByte && maxValue <= 255)
        {
            byte[] byteValues = Array.ConvertAll<ulong, byte>(values, value => (byte)value);
            TiffEntry existing = GetEntry(tag);
            if (existing != null && existing.aliFd() != bp.Byte)
            {
                RemoveTag(tag);
            }
            SetByteArray(tag, byteValues);
        }
        else if (maxValue <= 65535)
        {
            ushort[] shortValues = Array.ConvertAll<ulong, ushort>(values, value => (ushort)value);
            TiffEntry existing = GetEntry(tag);
            if (existing != null && existing.aliFd() != bp.Short)
            {
                RemoveTag(tag);
            }
            SetUShortArray(tag, shortValues);
        }
        else if (maxValue <= 4294967295)
        {
            uint[] intValues = Array.ConvertAll<ulong, uint>(values, value => (uint)value);
            TiffEntry existing = GetEntry(tag);
            if (existing != null && existing.aliFd() != bp.Long)
            {
                RemoveTag(tag);
            }
            SetUIntArray(tag, intValues);
        }
        else
        {
            TiffEntry existing = GetEntry(tag);
            if (existing != null && existing.aliFd() != bp.Long8)
            {
                RemoveTag(tag);
            }
            SetULongArray(tag, values);
        }
    }
    /// <summary>
    /// Each entry goes in through AddEntry via entry.aliFd(), so list and lookup are filled
    /// together and later duplicates replace earlier ones.
    /// </summary>
    private void CopyEntries(IEnumerable<TiffEntry> source)
    {
        foreach (TiffEntry entry in source)
        {
            AddEntry(entry.aliFd());
        }
    }
    /// <summary>
    /// PrepareEntry hands back the existing entry when its type matches, so the values are written
    /// into that object and AddEntry keeps its slot; otherwise the new entry from the factory is
    /// appended.
    /// </summary>
    private void SetByteArray(TiffTag tag, byte[] values)
    {
        ByteArrayEntry entry = (ByteArrayEntry)PrepareEntry(tag, new hp());
        entry.d = values;
        AddEntry(entry);
    }
    private void SetUShortArray(TiffTag tag, ushort[] values)
    {
        ShortArrayEntry entry = (ShortArrayEntry)PrepareEntry(tag, new bl());
        entry.d = values;
        AddEntry(entry);
    }
    private void SetUIntArray(TiffTag tag, uint[] values)
    {
        LongArrayEntry entry = (LongArrayEntry)PrepareEntry(tag, new Zp());
        entry.d = values;
        AddEntry(entry);
    }
    private void SetULongArray(TiffTag tag, ulong[] values)
    {
        Long8ArrayEntry entry = PrepareEntry(tag, new Gp()) as Long8ArrayEntry;
        entry.d(values);
        AddEntry(entry);
    }
    /// <summary>
    /// Keeps only pointers whose d() is true, collecting nqv() from each. When none qualify, or the
    /// array is null, nothing is written and any existing tag stays as it was.
    /// </summary>
    private void SetIfdPointers(TiffTag tag, IfdPointer[] pointers)
    {
        List<uint> offsets = new List<uint>();
        if (pointers == null)
        {
            return;
        }
        foreach (IfdPointer pointer in pointers)
        {
            if (pointer.d())
            {
                offsets.Add(pointer.nqv());
            }
        }
        if (offsets.Count > 0)
        {
            ol entry = (ol)PrepareEntry(tag, new Jp());
            entry.d = offsets.ToArray();
            AddEntry(entry);
        }
    }
    private void SetRationalArray(TiffTag tag, Rational[] values)
    {
        RationalArrayEntry entry = (RationalArrayEntry)PrepareEntry(tag, new dl());
        entry.g_ = values;
        AddEntry(entry);
    }
    /// <summary>
    /// Checks enumType first, so an undefined enum value throws before any entry is touched; a null
    /// enumType skips the check, as the numeric setters rely on.
    /// </summary>
    private void SetUShortValue(TiffTag tag, Type enumType, ushort value)
    {
        if (enumType != null && !Enum.IsDefined(enumType, (object)value))
        {
            throw new ArgumentOutOfRangeException(ResourceDecoder.GetString(-1300552664), ResourceDecoder.GetString(-1300552675));
        }
        SetUShortArray(tag, new ushort[] {
                value
            });
    }
    private void SetUIntValue(TiffTag tag, Type enumType, uint value)
    {
        if (enumType != null && !Enum.IsDefined(enumType, (object)value))
        {
            throw new ArgumentOutOfRangeException(ResourceDecoder.GetString(-1300552579), ResourceDecoder.GetString(-1300552675));
        }
        SetUIntArray(tag, new uint[] {
                value
            });
    }
    private void SetIfdPointer(TiffTag tag, IfdPointer pointer)
    {
        SetIfdPointers(tag, new IfdPointer[] {
                pointer
            });
    }
    private void SetRationalValue(TiffTag tag, Type enumType, Rational value)
    {
        if (enumType != null && !Enum.IsDefined(enumType, (object)value))
        {
            throw new ArgumentOutOfRangeException(ResourceDecoder.GetString(-1300552586), ResourceDecoder.GetString(-1300552675));
        }
        SetRationalArray(tag, new Rational[] {
                value
            });
    }
    private ushort[] GetUShortArray(TiffTag tag)
    {
        ushort[] values = null;
        ShortArrayEntry entry = GetEntry(tag) as ShortArrayEntry;
        if (entry != null)
        {
            values = entry.d;
        }
        return values;
    }
    /// <summary>
    /// Returns defaultValue when the tag is missing, holds no values, or is stored as another entry
    /// type such as a long array.
    /// </summary>
    private ushort GetUShortValue(TiffTag tag, ushort defaultValue)
    {
        ushort value = defaultValue;
        ShortArrayEntry entry = GetEntry(tag) as ShortArrayEntry;
        if (entry != null && entry.d != null && entry.d.Length != 0)
        {
            value = entry.d[0];
        }
        return value;
    }
    private uint GetUIntValue(TiffTag tag, uint defaultValue)
    {
        uint value = defaultValue;
        LongArrayEntry entry = GetEntry(tag) as LongArrayEntry;
        if (entry != null && entry.d != null && entry.d.Length != 0)
        {
            value = entry.d[0];
        }
        return value;
    }
    /// <summary>
    /// Unlike GetUShortValue, accepts any array-valued entry and converts its first element with
    /// Convert.ToUInt32, so byte, short and long storage all read back.
    /// </summary>
    private uint GetNumericValue(TiffTag tag, uint defaultValue)
    {
        uint value = defaultValue;
        TiffEntry entry = GetEntry(tag);
        if (entry != null && entry.aliFd() != null && entry.aliFd() is Array && (entry.aliFd() as Array).Length > 0)
        {
            value = Convert.ToUInt32((entry.aliFd() as Array).GetValue(0));
        }
        return value;
    }
    /// <summary>
    /// Null removes the tag; any other string is stored as given in an AsciiEntry of the matching
    /// type.
    /// </summary>
    private void SetAsciiString(TiffTag tag, string value)
    {
        if ((object)value == null)
        {
            RemoveTag(tag);
        }
        else
        {
            AsciiEntry entry = (AsciiEntry)PrepareEntry(tag, new Dp());
            entry.y_ = value;
            AddEntry(entry);
        }
    }
    /// <summary>
    /// Null removes the tag; otherwise the value plus a fixed suffix from ResourceDecoder is
    /// encoded as UTF-16 little-endian bytes (Encoding.Unicode) and stored in a byte entry.
    /// </summary>
    private void SetUnicodeString(TiffTag tag, string value)
    {
        if ((object)value == null)
        {
            RemoveTag(tag);
        }
        else
        {
            ByteArrayEntry entry = (ByteArrayEntry)PrepareEntry(tag, new hp());
            entry.d = Encoding.Unicode.GetBytes(string.Concat(value, ResourceDecoder.GetString(-1300523591)));
            AddEntry(entry);
        }
    }
    private Rational GetRational(TiffTag tag)
    {
        Rational value = null;
        RationalArrayEntry entry = GetEntry(tag) as RationalArrayEntry;
        if (entry != null && entry.g_ != null && entry.g_.Length != 0)
        {
            value = entry.g_[0];
        }
        return value;
    }
    /// <summary>
    /// Returns a copy, so changing the result leaves the stored entry alone; an empty stored array
    /// is reported as null.
    /// </summary>
    private Rational[] GetRationalArray(TiffTag tag)
    {
        Rational[] values = null;
        RationalArrayEntry entry = GetEntry(tag) as RationalArrayEntry;
        if (entry != null && entry.g_ != null && entry.g_.Length != 0)
        {
            values = new Rational[entry.g_.Length];
            Array.Copy(entry.g_, values, entry.g_.Length);
        }
        return values;
    }
    private string GetAsciiString(TiffTag tag)
    {
        string value = null;
        AsciiEntry entry = GetEntry(tag) as AsciiEntry;
        if (entry != null)
        {
            value = entry.y_;
        }
        return value;
    }
    /// <summary>
    /// Decodes with Encoding.Unicode and trims NUL characters from both ends, because new char[1]
    /// holds a single '\0'.
    /// </summary>
    private string GetUnicodeString(TiffTag tag)
    {
        string value = null;
        ByteArrayEntry entry = GetEntry(tag) as ByteArrayEntry;
        if (entry != null)
        {
            value = Encoding.Unicode.GetString(entry.d).Trim(new char[1]);
        }
        return value;
    }
    /// <summary>
    /// Always builds a candidate entry from the factory for the tag, then compares the aliFd()
    /// results of the existing entry and the candidate. A match returns the existing entry for an
    /// in-place update. A mismatch removes the old entry and returns the candidate, which the
    /// caller then adds.
    /// </summary>
    private TiffEntry PrepareEntry(TiffTag tag, EntryFactory factory)
    {
        TiffEntry created = factory.qpiFd((ushort)tag);
        TiffEntry entry = null;
        lock (entries)
        lock (tagLookup)
        {
            if (tagLookup.ContainsKey(tag))
            {
                entry = tagLookup[tag];
                if (entry.aliFd() != created.aliFd())
                {
                    // Both locks are already held in the order entries then tagLookup, so
                    // RemoveTag re-enters them in the same order used elsewhere.
                    RemoveTag(tag);
                    entry = null;
                }
            }
        }
        if (entry == null)
        {
            entry = created;
        }
        return entry;
    }
    /// <summary>
    /// A MemoryPolicy equal to 0 selects PhotometricValidator. Otherwise JPEG-compressed
    /// directories with MinIsBlack, Rgb or Ycbcr photometric each get their own validator type, and
    /// everything else gets PhotometricBase; a JPEG directory with Separated photometric, for
    /// example, falls through to PhotometricBase.
    /// </summary>
    internal static IPhotometricValidator CreateReader(TiffDirectory directory)
    {
        if (directory.GetMemoryPolicy() == 0)
        {
            return new PhotometricValidator(directory);
        }
        if (directory.GetCompression() == CompressionType.Jpeg)
        {
            switch (directory.GetPhotometric())
            {
                case PhotometricInterpretation.MinIsBlack:
                    return new ON(directory);
                case PhotometricInterpretation.Rgb:
                    return new JpegPhotometricValidator(directory);
                case PhotometricInterpretation.Ycbcr:
                    return new gN(directory);
            }
        }
        return new PhotometricBase(directory);
    }
    private bool RunValidator(bool full)
    {
        return CreateReader(this).Validate(full);
    }
    /// <summary>
    /// Takes the larger of the BitsPerSample count, or 1 when that tag is absent, and
    /// SamplesPerPixel. One sample gives MinIsWhite and anything more gives Rgb, so four samples
    /// with no Photometric tag read as Rgb rather than Separated.
    /// </summary>
    private PhotometricInterpretation GuessPhotometric()
    {
        ushort[] bitsPerSample = GetUShortArray(TiffTag.BitsPerSample);
        int sampleCount = ((bitsPerSample == null) ? 1 : bitsPerSample.Length);
        ushort samplesPerPixel = GetSamplesPerPixel();
        sampleCount = ((sampleCount < samplesPerPixel) ? samplesPerPixel : sampleCount);
        if (sampleCount <= 1)
        {
            return PhotometricInterpretation.MinIsWhite;
        }
        return PhotometricInterpretation.Rgb;
    }
    /// <summary>
    /// Does nothing unless both resolutions exist. A missing pair is created through
    /// base.SetResolutionPair rather than the override, so the resolution tags are not rewritten
    /// from the pair while one of them is being set. An existing pair gets each rational's mfl()
    /// value through its d and v methods.
    /// </summary>
    private void SyncResolution(Rational xResolution, Rational yResolution)
    {
        if (xResolution != null && yResolution != null)
        {
            if (GetResolutionPair() == null)
            {
                base.SetResolutionPair(new ResolutionPair(xResolution.mfl(), yResolution.mfl()));
            }
            else
            {
                GetResolutionPair().d(xResolution.mfl());
                GetResolutionPair().v(yResolution.mfl());
            }
        }
    }
    /// <summary>
    /// Builds the clone through the copy constructor, which re-adds the source's entries into new
    /// collections, so adding or removing tags on the clone leaves the source's list unchanged.
    /// </summary>
    public override EncoderBase Clone()
    {
        return new TiffDirectory(this);
    }
}
