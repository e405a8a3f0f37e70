/*
 * Chooses and configures a per-row pixel decoder for a TIFF frame, and keeps the frame-level state
 * those decoders need. The constructor reads the background color and the strip or tile layout
 * from TiffOptions once. GetColorMap builds the grayscale or palette lookup tables that the
 * indexed path of CreateDecoder requires. CreateDecoder then dispatches on photometric
 * interpretation, sample bit depths, alpha storage and predictor to one of the private factory
 * methods. The two ApplyBackground methods composite partly transparent pixels over the cached
 * background, and the color profiles are serialized to JSON as byte arrays rebuilt into temporary
 * streams.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;
using SelneNo.Sources;
using Newtonsoft.Json;

/// <summary>
/// Base class for decoders of uncompressed tiff frame data.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal abstract class TiffBaseDecoder : IColorProfileSource
{
    #region Fields

    /// <summary>
    /// Background red, green and blue are cached as 0..255 values at construction so the blending
    /// loops do not unpack the ARGB value again for each pixel.
    /// </summary>
    [JsonProperty]
    private int backgroundRed;

    [JsonProperty]
    private int backgroundGreen;

    [JsonProperty]
    private int backgroundBlue;

    /// <summary>
    /// The packed ARGB background. ApplyBackgroundToArgb32 writes it unchanged, alpha included,
    /// into fully transparent pixels.
    /// </summary>
    [JsonProperty]
    private int backgroundColor;

    /// <summary>
    /// The frame is held through a TypedWeakReference instead of a direct field. The Frame getter
    /// returns null when no reference has been set, and otherwise returns whatever the reference's
    /// Target yields.
    /// </summary>
    private TypedWeakReference<TiffFrame> frameReference;

    private StreamSource rgbColorProfile;

    private StreamSource cmykColorProfile;

    private bool ignoreEmbeddedColorProfile;

    /// <summary>
    /// Frame width and height are the decode size for strip data. Every factory method switches to
    /// TileWidth and TileHeight when IsTiled is set.
    /// </summary>
    private readonly int width;

    private readonly int height;

    private TiffOptions options;

    /// <summary>
    /// Copied from the options once in the constructor. Assigning a different Options object later
    /// does not change Compression.
    /// </summary>
    private readonly TiffCompressions compression;

    /// <summary>
    /// Set only by the constructor, and true only when both tile dimension tags gave positive
    /// values.
    /// </summary>
    private bool isTiled;

    private int tileWidth;

    private int tileHeight;

    /// <summary>
    /// Start as the strip values and are replaced by the tile values when the tile offset or byte
    /// count tags are present.
    /// </summary>
    private ulong[] offsets;

    private ulong[] byteCounts;

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffBaseDecoder"/> class.
    /// </summary>
    /// <param name="options">The tiff options.</param>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    protected TiffBaseDecoder(TiffOptions options, int width, int height)
    {
        // Checked before anything reads the options, so a null argument fails here instead of
        // inside GetBackgroundColor.
        if (options == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312883145));
        }

        // Rejects a zero pixel depth up front, before any decoder is configured with it.
        if (options.BitsPerPixel == 0)
        {
            throw new TiffImageException(StringDecoder.DecodeString(312883164));
        }

        Color background = options.GetBackgroundColor();
        // For a background of 0xFF336699 the lines below give red 0x33 (51), green 0x66 (102) and
        // blue 0x99 (153). Shift binds tighter than &, and the 255 mask removes the sign bits that
        // an arithmetic shift copies down from a negative ARGB value.
        this.backgroundColor = background.ToArgb();
        this.backgroundRed = this.backgroundColor >> 16 & 255;
        this.backgroundGreen = this.backgroundColor >> 8 & 255;
        this.backgroundBlue = this.backgroundColor & 255;
        this.compression = options.Compression;
        this.Options = options;
        // Strip tags are read first as defaults. The loop below overwrites them only if tile tags
        // exist, so the order of the tags in the file does not affect the result.
        this.Offsets = options.GetULongTagValues(TiffTags.StripOffsets);
        this.ByteCounts = options.GetULongTagValues(TiffTags.StripByteCounts);

        foreach (TiffDataType tag in this.Options.Tags)
        {
            if (tag.TagId == TiffTags.TileOffsets)
            {
                this.Offsets = this.Options.GetULongTagValues(TiffTags.TileOffsets);
            }
            else if (tag.TagId == TiffTags.TileByteCounts)
            {
                this.ByteCounts = this.Options.GetULongTagValues(TiffTags.TileByteCounts);
            }
            else if (tag.TagId == TiffTags.TileWidth)
            {
                // Only the first element of an array tag value is used. A tag whose value is not
                // an array, or is empty, leaves the tile size at 0, which keeps the frame untiled.
                Array values = tag.Value as Array;
                if (values != null && values.Length > 0)
                {
                    this.TileWidth = Convert.ToInt32(values.GetValue(0));
                }
            }
            else if (tag.TagId == TiffTags.TileLength)
            {
                Array values = tag.Value as Array;
                if (values != null && values.Length > 0)
                {
                    this.TileHeight = Convert.ToInt32(values.GetValue(0));
                }
            }
        }

        // Evaluated after the loop so that both tile dimensions are known. A single tile dimension
        // tag on its own is ignored.
        this.IsTiled = this.TileWidth > 0 && this.TileHeight > 0;
        this.width = width;
        this.height = height;
    }

    #region Properties

    /// <summary>
    /// Gets the RGB color profile.
    /// </summary>
    public StreamSource RgbColorProfile
    {
        get
        {
            return this.rgbColorProfile;
        }
    }

    /// <summary>
    /// Gets or sets the RGB color profile as bytes for serialization.
    /// </summary>
    [JsonProperty]
    private protected byte[] SerializableRgbColorProfile
    {
        get
        {
            // Returns null when no profile is set, otherwise a full copy of the stream's bytes.
            return ReadProfileBytes(this.RgbColorProfile);
        }

        set
        {
            // A null value leaves any existing profile in place. A non-null value replaces it with
            // a new temporary stream holding exactly these bytes. The write leaves that stream
            // positioned after its last byte, so readers must seek before reading;
            // ReadProfileBytes seeks on its own.
            if (value != null)
            {
                this.SetRgbColorProfile(new StreamSource((Stream)new TempFileStream()));
                this.RgbColorProfile.Stream.Write(value, 0, value.Length);
            }
        }
    }

    /// <summary>
    /// Gets the CMYK color profile.
    /// </summary>
    public StreamSource CmykColorProfile
    {
        get
        {
            return this.cmykColorProfile;
        }
    }

    /// <summary>
    /// Gets or sets the CMYK color profile as bytes for serialization.
    /// </summary>
    [JsonProperty]
    private protected byte[] SerializableCmykColorProfile
    {
        get
        {
            // Returns null when no CMYK profile is set, otherwise a full copy of its stream's
            // bytes.
            return ReadProfileBytes(this.CmykColorProfile);
        }

        set
        {
            // Mirrors the RGB setter: null keeps the current profile, and anything else becomes a
            // new temporary stream left positioned at its end.
            if (value != null)
            {
                this.SetCmykColorProfile(new StreamSource((Stream)new TempFileStream()));
                this.CmykColorProfile.Stream.Write(value, 0, value.Length);
            }
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the embedded color profile is ignored.
    /// </summary>
    [JsonProperty]
    public bool IgnoreEmbeddedColorProfile
    {
        get
        {
            return this.ignoreEmbeddedColorProfile;
        }

        set
        {
            this.ignoreEmbeddedColorProfile = value;
        }
    }

    /// <summary>
    /// Gets or sets the frame.
    /// </summary>
    [JsonProperty]
    public TiffFrame Frame
    {
        get
        {
            // The field is read once into a local, so the null check and the Target read use the
            // same reference object.
            TypedWeakReference<TiffFrame> reference = this.frameReference;
            if (reference == null)
            {
                return null;
            }

            return reference.Target;
        }

        set
        {
            // Every assignment, including null, creates a new reference wrapper, which makes
            // frameReference non-null from then on.
            this.frameReference = new TypedWeakReference<TiffFrame>(value);
        }
    }

    /// <summary>
    /// Gets the width.
    /// </summary>
    [JsonProperty]
    public int Width
    {
        get
        {
            return this.width;
        }
    }

    /// <summary>
    /// Gets the height.
    /// </summary>
    [JsonProperty]
    public int Height
    {
        get
        {
            return this.height;
        }
    }

    /// <summary>
    /// Gets or sets the options.
    /// </summary>
    [JsonProperty]
    public TiffOptions Options
    {
        get
        {
            return this.options;
        }

        set
        {
            this.options = value;
        }
    }

    /// <summary>
    /// Gets the compression.
    /// </summary>
    [JsonProperty]
    public TiffCompressions Compression
    {
        get
        {
            return this.compression;
        }
    }

    /// <summary>
    /// Gets a value indicating whether the data is tiled.
    /// </summary>
    [JsonProperty]
    public bool IsTiled
    {
        get
        {
            return this.isTiled;
        }

        // Only the constructor assigns IsTiled, TileWidth, TileHeight, Offsets and ByteCounts. The
        // arrays are returned directly, so callers share one instance.
        private set
        {
            this.isTiled = value;
        }
    }

    /// <summary>
    /// Gets the tile width.
    /// </summary>
    [JsonProperty]
    public int TileWidth
    {
        get
        {
            return this.tileWidth;
        }

        private set
        {
            this.tileWidth = value;
        }
    }

    /// <summary>
    /// Gets the tile height.
    /// </summary>
    [JsonProperty]
    public int TileHeight
    {
        get
        {
            return this.tileHeight;
        }

        private set
        {
            this.tileHeight = value;
        }
    }

    /// <summary>
    /// Gets the strip or tile offsets.
    /// </summary>
    [JsonProperty]
    public ulong[] Offsets
    {
        get
        {
            return this.offsets;
        }

        private set
        {
            this.offsets = value;
        }
    }

    /// <summary>
    /// Gets the strip or tile byte counts.
    /// </summary>
    [JsonProperty]
    public ulong[] ByteCounts
    {
        get
        {
            return this.byteCounts;
        }

        private set
        {
            this.byteCounts = value;
        }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Sets the RGB color profile.
    /// </summary>
    public void SetRgbColorProfile(StreamSource profile)
    {
        this.rgbColorProfile = profile;
    }

    /// <summary>
    /// Sets the CMYK color profile.
    /// </summary>
    public void SetCmykColorProfile(StreamSource profile)
    {
        this.cmykColorProfile = profile;
    }

    /// <summary>
    /// Determines whether the alpha channel is associated (premultiplied).
    /// </summary>
    public bool IsAlphaAssociated()
    {
        // All three conditions must hold: premultiplication requested, extra samples present, and
        // associated alpha storage. Any one failing gives false.
        if (!this.Options.PremultiplyComponents)
        {
            return false;
        }

        if (!this.Options.IsExtraSamplesPresent)
        {
            return false;
        }

        return this.Options.AlphaStorage == TiffAlphaStorage.Associated;
    }

    /// <summary>
    /// Computes the rows per strip for the given options.
    /// </summary>
    public static int ComputeRowsPerStrip(TiffOptions options)
    {
        // Tiled data uses the tile length as the row count. For strips, RowsPerStrip is used only
        // when it lies in 1..ImageLength after the int cast. With ImageLength 100, RowsPerStrip 16
        // gives 16, while 0 or 200 gives 100.
        if (options.IsTiled)
        {
            return (int)options.TileLength;
        }

        int imageLength = (int)options.ImageLength;
        int rowsPerStrip = (int)options.RowsPerStrip;
        if (rowsPerStrip > 0 && rowsPerStrip <= imageLength)
        {
            return rowsPerStrip;
        }

        return imageLength;
    }

    /// <summary>
    /// Gets the color map for the given options.
    /// </summary>
    public static int[][] GetColorMap(TiffOptionsSnapshot options)
    {
        // Floating point samples get no map and return null. Only the two grayscale photometrics
        // and palette produce a map; every other photometric also returns null. SampleFormats must
        // have at least one element.
        int[][] colorMap = null;
        if (options.SampleFormats[0] == TiffSampleFormats.IeeeFp)
        {
            return colorMap;
        }

        TiffPhotometrics photometric = options.Photometric;
        if (photometric == TiffPhotometrics.MinIsWhite || photometric == TiffPhotometrics.MinIsBlack)
        {
            colorMap = BuildGrayscalePixelMap(options);
        }
        else if (photometric == TiffPhotometrics.Palette)
        {
            colorMap = BuildPalettePixelMap(options);
        }

        return colorMap;
    }

    /// <summary>
    /// Gets the rows per strip.
    /// </summary>
    public int GetRowsPerStrip()
    {
        // Uses the options held by this instance rather than a snapshot passed in.
        return ComputeRowsPerStrip(this.Options);
    }

    /// <summary>
    /// Creates the decoder for the given options.
    /// </summary>
    public IGraphicsState CreateDecoder(TiffOptionsSnapshot options, int[][] colorMap, Rectangle rectangle, bool use16BitChannels)
    {
        // Any path that leaves decoder null reaches the exception below. This covers Mask,
        // Separated data with ink names, photometrics not listed, and factory methods that return
        // null for a layout they do not handle.
        IGraphicsState decoder = null;
        switch (options.Photometric)
        {
            case TiffPhotometrics.MinIsWhite:
            case TiffPhotometrics.MinIsBlack:
            case TiffPhotometrics.Palette:
                // Floating point grayscale and palette data bypass the color map completely, so a
                // null colorMap is acceptable on this path.
                if (options.SampleFormats[0] == TiffSampleFormats.IeeeFp)
                {
                    decoder = this.CreateFloatDecoder(rectangle, options.Photometric);
                    break;
                }

                // colorMap must be the non-null result of GetColorMap for these options.
                // CreateIndexedDecoder throws when it is null.
                decoder = this.CreateIndexedDecoder(options, colorMap, rectangle, use16BitChannels);
                break;
            case TiffPhotometrics.Rgb:
                if (use16BitChannels)
                {
                    // The 16-bit RGB factory throws its own exception for unsupported layouts
                    // instead of returning null.
                    decoder = this.CreateRgb16Decoder(options, rectangle);
                    break;
                }

                decoder = this.CreateRgbDecoder(options, rectangle);
                break;
            case TiffPhotometrics.Separated:
                if (options.InkNames != null)
                {
                    break;
                }

                decoder = this.CreateSeparatedDecoder(options, rectangle);
                break;
            case TiffPhotometrics.Cielab:
                decoder = this.CreateCielabDecoder(options, rectangle);
                break;
            case TiffPhotometrics.Ycbcr:
                decoder = this.CreateYCbCrDecoder(options, rectangle);
                break;
            case TiffPhotometrics.Mask:
                break;
        }

        if (decoder == null)
        {
            throw new TiffImageException(StringDecoder.DecodeString(312883187));
        }

        // Both setters are applied to whichever decoder was chosen, after construction. StripRows
        // and SamplesPerPixel therefore come from the snapshot, not from the constructor
        // arguments.
        decoder.SetColorBits(options.StripRows);
        decoder.SetLevel(options.SamplesPerPixel);
        return decoder;
    }

    /// <summary>
    /// Blends semi-transparent 32-bit ARGB pixels over the background color.
    /// </summary>
    public virtual void ApplyBackgroundToArgb32(int[] pixels, int start, int count)
    {
        // Processes pixels[start] to pixels[start + count - 1]. A count of zero or less changes
        // nothing, and the caller must keep the range inside the array. Fully opaque pixels are
        // left untouched.
        int end = start + count;
        for (int i = start; i < end; i++)
        {
            int alpha = pixels[i] >> 24 & 255;
            if (alpha == 0)
            {
                pixels[i] = this.backgroundColor;
            }
            else if (alpha != 255)
            {
                // Each channel is blended linearly with integer division: c*a/255 +
                // bg*(255-a)/255. For red 200, alpha 128 and background red 255, this gives 100 +
                // 127 = 227. The two weights sum to 255, so the sum stays within a byte.
                int red = pixels[i] >> 16 & 255;
                int green = pixels[i] >> 8 & 255;
                int blue = pixels[i] & 255;
                red = (byte)(red * alpha / 255 + this.backgroundRed * (255 - alpha) / 255);
                green = (byte)(green * alpha / 255 + this.backgroundGreen * (255 - alpha) / 255);
                blue = (byte)(blue * alpha / 255 + this.backgroundBlue * (255 - alpha) / 255);

                if (red < 0)
                {
                    red = 0;
                }
                else if (red > 255)
                {
                    red = 255;
                }

                if (green < 0)
                {
                    green = 0;
                }
                else if (green > 255)
                {
                    green = 255;
                }

                if (blue < 0)
                {
                    blue = 0;
                }
                else if (blue > 255)
                {
                    blue = 255;
                }

                // ORing with 0xFF000000 makes every blended pixel fully opaque, whatever its
                // source alpha was.
                pixels[i] = -16777216 | red << 16 | green << 8 | blue;
            }
        }
    }

    /// <summary>
    /// Blends semi-transparent 64-bit ARGB pixels over the background color.
    /// </summary>
    public virtual void ApplyBackgroundToArgb64(long[] pixels, int start, int count)
    {
        int end = start + count;
        // Widens each 8-bit background channel to 16 bits by repeating the byte, which equals
        // x*257. For example, 0x33 becomes 0x3333 (13107), so 255 maps to 65535.
        long backRed = this.backgroundRed << 8 | this.backgroundRed;
        long backGreen = this.backgroundGreen << 8 | this.backgroundGreen;
        long backBlue = this.backgroundBlue << 8 | this.backgroundBlue;
        // The 64-bit background always carries alpha 0xFFFF. Fully transparent 64-bit pixels
        // therefore become opaque, unlike the 32-bit path, which copies the background's own
        // alpha.
        long background64 = -281474976710656L | backRed << 32 | backGreen << 16 | backBlue;

        for (int i = start; i < end; i++)
        {
            // The arithmetic shift copies the sign bit down for opaque pixels, and the 65535 mask
            // removes it. Alpha 0xFFFF pixels are skipped.
            long alpha = pixels[i] >> 48 & 65535L;
            if (alpha == 0L)
            {
                pixels[i] = background64;
            }
            else if (alpha != 65535L)
            {
                long red = pixels[i] >> 32 & 65535L;
                long green = pixels[i] >> 16 & 65535L;
                long blue = pixels[i] & 65535L;
                // Same linear blend as the 32-bit path, at 16-bit scale. Red 65535 at alpha 32768
                // over a black background gives 32768. Long arithmetic keeps the 65535 * 65535
                // products from overflowing.
                red = red * alpha / 65535L + backRed * (65535L - alpha) / 65535L;
                green = green * alpha / 65535L + backGreen * (65535L - alpha) / 65535L;
                blue = blue * alpha / 65535L + backBlue * (65535L - alpha) / 65535L;

                if (red < 0L)
                {
                    red = 0L;
                }
                else if (red > 65535L)
                {
                    red = 65535L;
                }

                if (green < 0L)
                {
                    green = 0L;
                }
                else if (green > 65535L)
                {
                    green = 65535L;
                }

                if (blue < 0L)
                {
                    blue = 0L;
                }
                else if (blue > 65535L)
                {
                    blue = 65535L;
                }

                pixels[i] = -281474976710656L | red << 32 | green << 16 | blue;
            }
        }
    }

    /// <summary>
    /// Builds the pixel map for palette images.
    /// </summary>
    public static int[][] BuildPalettePixelMap(TiffOptionsSnapshot options)
    {
        // bitsPerIndex is validated to 1..30 before the map size is derived from it.
        int bitsPerIndex = GetMapBitsPerIndex(options);
        int[][] pixelMap;
        int pixelsPerByte = 8 / bitsPerIndex;
        int mapSize = 256;
        int shiftBase = 8;
        // The 8 / bitsPerIndex above gives 0 for 16 bits, so this override to one pixel per 16-bit
        // value must come after it.
        if (bitsPerIndex == 16)
        {
            pixelsPerByte = 1;
            mapSize = 65536;
            shiftBase = 16;
        }

        // 2^bitsPerIndex is exact as a double for the allowed range, so the cast loses nothing.
        // The palette must have exactly this many entries.
        int entriesCount = (int)Math.Pow(2d, (double)bitsPerIndex);
        IColorPalette palette = options.Palette;
        if (palette == null)
        {
            throw new TiffImageException(StringDecoder.DecodeString(312883043));
        }

        if (palette.EntriesCount != entriesCount)
        {
            throw new TiffImageException(StringDecoder.DecodeString(312882983));
        }

        int[] entries = palette.Argb32Entries;
        bool isSupportedDepth = bitsPerIndex == 1 || bitsPerIndex == 2 || bitsPerIndex == 4 || bitsPerIndex == 8 || bitsPerIndex == 16;
        // With a horizontal predictor, or an unusual depth, the map is a single flat row from
        // index to color, which CreateIndexedDecoder passes as colorMap[0]. Otherwise each packed
        // byte value (or 16-bit value) gets a row holding the colors of every index packed inside
        // it.
        if (options.Predictor == TiffPredictor.Horizontal || !isSupportedDepth)
        {
            pixelMap = new int[1][];
            pixelMap[0] = new int[entriesCount];
            for (int i = 0; i < entriesCount; i++)
            {
                pixelMap[0][i] = entries[i];
            }
        }
        else
        {
            pixelMap = new int[mapSize][];
            int mask = (1 << bitsPerIndex) - 1;
            for (int value = 0; value < mapSize; value++)
            {
                pixelMap[value] = new int[pixelsPerByte];
                for (int k = 0; k < pixelsPerByte; k++)
                {
                    // Parses as (value >> (shiftBase - (k+1)*bitsPerIndex)) & mask, so k = 0 is
                    // the most significant index. For 2 bits, value 228 (binary 11100100) yields
                    // indices 3, 2, 1, 0 in that order. For 16 bits the shift is 0, so each row
                    // holds entries[value].
                    int index = value >> shiftBase - (k + 1) * bitsPerIndex & mask;
                    pixelMap[value][k] = entries[index];
                }
            }
        }

        return pixelMap;
    }

    #endregion

    #region Internal Methods

    /// <summary>
    /// Reverses the bits in each byte of the given range.
    /// </summary>
    internal static void ReverseBitsInBytes(byte[] buffer, int offset, int count)
    {
        // Rewrites each byte in place through the lookup returned by BitMasks.ReverseBitsTable().
        // The offset and count must stay within the buffer.
        while (count-- > 0)
        {
            buffer[offset] = BitMasks.ReverseBitsTable()[(int)buffer[offset]];
            offset++;
        }
    }

    /// <summary>
    /// Reverses the bits in the given range when the fill order requires it.
    /// </summary>
    internal static bool ReverseBitsIfNeeded(TiffFillOrders fillOrder, byte[] buffer, int offset, int count)
    {
        // Msb2Lsb data is left unchanged and gives false. Every other fill order value rewrites
        // the range and gives true, so callers can tell whether the buffer was modified.
        if (fillOrder == TiffFillOrders.Msb2Lsb)
        {
            return false;
        }

        ReverseBitsInBytes(buffer, offset, count);
        return true;
    }

    /// <summary>
    /// Reverses the bits of the given byte when the fill order requires it.
    /// </summary>
    internal static byte ReverseBits(TiffFillOrders fillOrder, byte value)
    {
        // Returns the byte unchanged for Msb2Lsb, and otherwise returns its entry in the same
        // lookup table used by ReverseBitsInBytes.
        if (fillOrder == TiffFillOrders.Msb2Lsb)
        {
            return value;
        }

        return BitMasks.ReverseBitsTable()[(int)value];
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Gets the scales which bring each sample to 8 bits.
    /// </summary>
    protected double[] GetSampleScales(ushort[] bitsPerSample)
    {
        double[] scales = new double[bitsPerSample.Length];
        for (int i = 0; i < scales.Length; i++)
        {
            // Scale is 255 / (2^bits - 1). Four bits gives 17, eight bits gives 1, and sixteen
            // bits gives about 0.00389. A zero bit count divides by zero in doubles and yields
            // positive infinity.
            scales[i] = 255d / (Math.Pow(2d, (double)bitsPerSample[i]) - 1d);
        }

        return scales;
    }

    #endregion

    #region Private Methods

    private static int GetMapBitsPerIndex(TiffOptionsSnapshot options)
    {
        // When StripRows is nonzero, the first sample's bits times StripRows are taken off the
        // pixel depth. BitsPerPixel 16, BitsPerSample[0] 8 and StripRows 1 give 8 bits per index.
        // CreateIndexedDecoder repeats this formula, so both must change together.
        int bitsPerIndex = options.StripRows == 0u ? options.BitsPerPixel : options.BitsPerPixel - options.BitsPerSample[0] * (int)options.StripRows;

        // The lookup map holds 2^bitsPerIndex entries, which must fit into an int-indexed array.
        if (bitsPerIndex <= 0 || bitsPerIndex > 30)
        {
            throw new TiffImageException("Unsupported bits per index value: " + bitsPerIndex.ToString() + ".");
        }

        return bitsPerIndex;
    }

    private static byte[] ReadProfileBytes(StreamSource profile)
    {
        if (profile == null)
        {
            return null;
        }

        // Saves the current position, reads from offset 0, then restores the position, so copying
        // a profile for serialization leaves other readers of the stream where they were.
        byte[] data = new byte[profile.Stream.Length];
        long position = profile.Stream.Position;
        profile.Stream.Position = 0L;
        profile.Stream.Read(data, 0, (int)profile.Stream.Length);
        profile.Stream.Position = position;
        return data;
    }

    private static int[][] BuildGrayscalePixelMap(TiffOptionsSnapshot options)
    {
        // For depths below 16 the gray ramp is stepped in 0..255 units. Two bits give 4 entries
        // with step -85: MinIsWhite yields 255, 170, 85, 0 and MinIsBlack yields 0, 85, 170, 255.
        // The minimum depth of 1 keeps entriesCount - 1 nonzero.
        int bitsPerIndex = GetMapBitsPerIndex(options);
        int[][] pixelMap;
        int entriesCount = (int)Math.Pow(2d, (double)bitsPerIndex);
        int pixelsPerByte = 8 / bitsPerIndex;
        double divider = 1d;
        int mapSize = 256;
        int shiftBase = 8;
        int startValue = 255;
        // In 16-bit mode the ramp runs in 0..65535 units and is divided by 257 back to a byte.
        // MinIsWhite starts at 65535 and steps by -1, so entry i maps to (65535 - i) / 257 rounded,
        // from 255 down to 0. MinIsBlack gives i / 257 rounded, ending at 65535 / 257 = 255.
        if (bitsPerIndex == 16)
        {
            divider = 257d;
            pixelsPerByte = 1;
            mapSize = 65536;
            shiftBase = 16;
            startValue = 65535;
        }

        int[] grays = new int[entriesCount];
        double step = -(255d * divider) / (entriesCount - 1);
        if (options.Photometric == TiffPhotometrics.MinIsBlack)
        {
            startValue = 0;
            step *= -1d;
        }

        double current = startValue;
        for (int i = 0; i < entriesCount; i++)
        {
            // Adding 0.5 before truncation rounds each non-negative ramp value to the nearest
            // integer.
            int gray = (int)(current / divider + 0.5);
            // Copies the gray level into red, green and blue, with alpha forced to 255.
            grays[i] = gray << 8 | gray << 16 | gray | -16777216;
            current += step;
        }

        bool isSupportedDepth = bitsPerIndex == 1 || bitsPerIndex == 2 || bitsPerIndex == 4 || bitsPerIndex == 8 || bitsPerIndex == 16;
        // The same choice between a flat map and a packed-byte table as in the palette map, with
        // the computed gray ramp as the entries.
        if (options.Predictor == TiffPredictor.Horizontal || !isSupportedDepth)
        {
            pixelMap = new int[1][];
            pixelMap[0] = grays;
        }
        else
        {
            pixelMap = new int[mapSize][];
            int mask = (1 << bitsPerIndex) - 1;
            for (int value = 0; value < mapSize; value++)
            {
                pixelMap[value] = new int[pixelsPerByte];
                for (int k = 0; k < pixelsPerByte; k++)
                {
                    int index = value >> shiftBase - (k + 1) * bitsPerIndex & mask;
                    pixelMap[value][k] = grays[index];
                }
            }
        }

        return pixelMap;
    }

    private IGraphicsState CreateIndexedDecoder(TiffOptionsSnapshot options, int[][] colorMap, Rectangle rectangle, bool use16BitChannels)
    {
        // The indexed decoders all read from the map, so a missing map is rejected here rather
        // than failing inside a decoder.
        if (colorMap == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312882917));
        }

        int decodeWidth = this.IsTiled ? this.TileWidth : this.Width;
        int decodeHeight = this.IsTiled ? this.TileHeight : this.Height;
        int bitsPerPixel = options.BitsPerPixel;
        int bitsPerIndex = options.StripRows == 0u ? bitsPerPixel : bitsPerPixel - options.BitsPerSample[0] * (int)options.StripRows;
        IGraphicsState decoder;
        // Decoders given colorMap[0] expect the flat map that GetColorMap builds when the
        // predictor is horizontal. The others expect the packed-byte table built for depths 1, 2,
        // 4, 8 and 16 without a predictor.
        if (bitsPerIndex == 16)
        {
            if (options.Predictor == TiffPredictor.Horizontal)
            {
                decoder = new IndexedPredictor(bitsPerPixel, options.StripRows, decodeWidth, decodeHeight, colorMap[0], rectangle);
            }
            else
            {
                decoder = new TiffPaletteDecoder(bitsPerPixel, decodeWidth, decodeHeight, colorMap, rectangle, options.ByteOrder, use16BitChannels);
            }
        }
        else if (bitsPerIndex == 1 || bitsPerIndex == 2 || bitsPerIndex == 4 || bitsPerIndex == 8)
        {
            if (options.Predictor == TiffPredictor.Horizontal)
            {
                decoder = new BitPackedDecoder(bitsPerPixel, decodeWidth, decodeHeight, colorMap[0], rectangle);
            }
            else
            {
                decoder = new PaletteRowDecoder(bitsPerPixel, decodeWidth, decodeHeight, colorMap, rectangle);
            }
        }
        else
        {
            // Other index depths are handled only for single-sample data, using the flat map and a
            // color transform with scale 1, so sample values are not rescaled.
            ushort[] bitsPerSample = options.BitsPerSample;
            if (bitsPerSample.Length != 1)
            {
                throw new TiffImageException(StringDecoder.DecodeString(312882936) + bitsPerSample.Length.ToString() + StringDecoder.DecodeString(312882865));
            }

            decoder = new TiffPaletteDecoder2(bitsPerPixel, decodeWidth, decodeHeight, colorMap[0], rectangle, this.CreateColorTransform(options, bitsPerSample, new double[] { 1d }));
        }

        return decoder;
    }

    private IGraphicsState CreateRgbDecoder(TiffOptionsSnapshot options, Rectangle rectangle)
    {
        IGraphicsState decoder = null;
        ushort[] bitsPerSample = options.BitsPerSample;
        int bitsPerPixel = options.BitsPerPixel;
        int decodeWidth = this.IsTiled ? this.TileWidth : this.Width;
        int decodeHeight = this.IsTiled ? this.TileHeight : this.Height;
        // With four or more samples, the 8-bit check comes first. It accepts any byte-aligned
        // depth of 32 or more, so extra 8-bit samples are tolerated. The 16-bit case needs exactly
        // 64 bits, and anything else falls back to a generic decoder scaled to 8 bits per sample.
        if (bitsPerSample.Length >= 4)
        {
            if (options.AlphaStorage == TiffAlphaStorage.Associated)
            {
                if (bitsPerPixel >= 32 && bitsPerPixel % 8 == 0 && bitsPerSample[0] == 8 && bitsPerSample[1] == 8 && bitsPerSample[2] == 8 && bitsPerSample[3] == 8)
                {
                    if (options.Predictor == TiffPredictor.Horizontal)
                    {
                        decoder = new PremultipliedArgbDecoder(bitsPerPixel, decodeWidth, decodeHeight, rectangle);
                    }
                    else
                    {
                        decoder = new ArgbPixelLoader3(bitsPerPixel, decodeWidth, decodeHeight, rectangle);
                    }
                }
                else if (bitsPerPixel == 64 && bitsPerSample[0] == 16 && bitsPerSample[1] == 16 && bitsPerSample[2] == 16 && bitsPerSample[3] == 16)
                {
                    if (options.Predictor == TiffPredictor.Horizontal)
                    {
                        decoder = new DeltaRgbaDecoder(bitsPerPixel, decodeWidth, decodeHeight, rectangle, options.ByteOrder);
                    }
                    else
                    {
                        decoder = new Rgb16Decoder(bitsPerPixel, decodeWidth, decodeHeight, rectangle, options.ByteOrder);
                    }
                }
                else
                {
                    decoder = new AssociatedAlphaRgbaDecoder(bitsPerPixel, decodeWidth, decodeHeight, rectangle, this.CreateColorTransform(options, bitsPerSample, this.GetSampleScales(bitsPerSample)));
                }
            }
            else if (options.AlphaStorage == TiffAlphaStorage.Unassociated || options.AlphaStorage == TiffAlphaStorage.Unspecified)
            {
                if (bitsPerPixel >= 32 && bitsPerPixel % 8 == 0 && bitsPerSample[0] == 8 && bitsPerSample[1] == 8 && bitsPerSample[2] == 8 && bitsPerSample[3] == 8)
                {
                    if (options.Predictor == TiffPredictor.Horizontal)
                    {
                        decoder = new HorizontalPredictorDecoder(bitsPerPixel, decodeWidth, decodeHeight, rectangle);
                    }
                    else
                    {
                        decoder = new Rgba32Decoder(bitsPerPixel, decodeWidth, decodeHeight, rectangle);
                    }
                }
                else if (bitsPerPixel == 64 && bitsPerSample[0] == 16 && bitsPerSample[1] == 16 && bitsPerSample[2] == 16 && bitsPerSample[3] == 16)
                {
                    if (options.Predictor == TiffPredictor.Horizontal)
                    {
                        decoder = new TiffRgbPredictor(bitsPerPixel, decodeWidth, decodeHeight, rectangle, options.ByteOrder);
                    }
                    else
                    {
                        decoder = new SixteenBitRgbaDecoder(bitsPerPixel, decodeWidth, decodeHeight, rectangle, options.ByteOrder);
                    }
                }
                else
                {
                    decoder = new Argb32RawDataDecoder(bitsPerPixel, decodeWidth, decodeHeight, rectangle, this.CreateColorTransform(options, bitsPerSample, this.GetSampleScales(bitsPerSample)));
                }
            }
        }
        else if (bitsPerSample.Length >= 3)
        {
            // Three-sample data follows the same 8-bit, exact 48-bit, then generic order. Fewer
            // than three samples return null.
            if (bitsPerPixel >= 24 && bitsPerPixel % 8 == 0 && bitsPerSample[0] == 8 && bitsPerSample[1] == 8 && bitsPerSample[2] == 8)
            {
                if (options.Predictor == TiffPredictor.Horizontal)
                {
                    decoder = new DeltaRowDecoder(bitsPerPixel, decodeWidth, decodeHeight, rectangle);
                }
                else
                {
                    decoder = new Rgb24Decoder(bitsPerPixel, decodeWidth, decodeHeight, rectangle);
                }
            }
            else if (bitsPerPixel == 48 && bitsPerSample[0] == 16 && bitsPerSample[1] == 16 && bitsPerSample[2] == 16)
            {
                if (options.Predictor == TiffPredictor.Horizontal)
                {
                    decoder = new PredictorRgb48Decoder(bitsPerPixel, decodeWidth, decodeHeight, rectangle, options.ByteOrder);
                }
                else
                {
                    decoder = new Rgb48Decoder(bitsPerPixel, decodeWidth, decodeHeight, rectangle, options.ByteOrder);
                }
            }
            else
            {
                decoder = new IndexedRowDecoder(bitsPerPixel, decodeWidth, decodeHeight, rectangle, this.CreateColorTransform(options, bitsPerSample, this.GetSampleScales(bitsPerSample)));
            }
        }

        return decoder;
    }

    private IGraphicsState CreateRgb16Decoder(TiffOptionsSnapshot options, Rectangle rectangle)
    {
        IGraphicsState decoder = null;
        ushort[] bitsPerSample = options.BitsPerSample;
        string message;
        int bitsPerPixel = options.BitsPerPixel;
        int decodeWidth = this.IsTiled ? this.TileWidth : this.Width;
        int decodeHeight = this.IsTiled ? this.TileHeight : this.Height;
        // Requires exactly three or four samples, all 16 bits wide. Non-associated four-sample
        // data, whatever its storage value, takes the second pair of decoders.
        if (bitsPerSample.Length == 4 && (bitsPerSample[0] == 16 && bitsPerSample[1] == 16 && bitsPerSample[2] == 16 && bitsPerSample[3] == 16))
        {
            if (options.AlphaStorage == TiffAlphaStorage.Associated)
            {
                if (options.Predictor == TiffPredictor.Horizontal)
                {
                    decoder = new Tiff16BitPredictor(bitsPerPixel, decodeWidth, decodeHeight, rectangle, options.ByteOrder);
                }
                else
                {
                    decoder = new TiffRgba64Decoder(bitsPerPixel, decodeWidth, decodeHeight, rectangle, options.ByteOrder);
                }
            }
            else if (options.Predictor == TiffPredictor.Horizontal)
            {
                decoder = new SixteenBitDeltaDecoder(bitsPerPixel, decodeWidth, decodeHeight, rectangle, options.ByteOrder);
            }
            else
            {
                decoder = new Int64TiffDecoder(bitsPerPixel, decodeWidth, decodeHeight, rectangle, options.ByteOrder);
            }
        }
        else if (bitsPerSample.Length == 3 && bitsPerSample[0] == 16 && bitsPerSample[1] == 16 && bitsPerSample[2] == 16)
        {
            if (options.Predictor == TiffPredictor.Horizontal)
            {
                decoder = new RgbDeltaDecoder(bitsPerPixel, decodeWidth, decodeHeight, rectangle, options.ByteOrder);
            }
            else
            {
                decoder = new Rgb48ScanlineReader(bitsPerPixel, decodeWidth, decodeHeight, rectangle, options.ByteOrder);
            }
        }

        if (decoder == null)
        {
            // The error message lists every sample width joined by a separator string, so the
            // exception shows the layout that was rejected.
            message = StringDecoder.DecodeString(312882774);
            for (int i = 0; i < bitsPerSample.Length; i++)
            {
                message += bitsPerSample[i].ToString();
                if (i < bitsPerSample.Length - 1)
                {
                    message += StringDecoder.DecodeString(312690111);
                }
            }

            message += StringDecoder.DecodeString(312882802);
            throw new TiffImageException(message);
        }

        return decoder;
    }

    private IGraphicsState CreateSeparatedDecoder(TiffOptionsSnapshot options, Rectangle rectangle)
    {
        IGraphicsState decoder = null;
        ushort[] bitsPerSample = options.BitsPerSample;
        int decodeWidth = this.IsTiled ? this.TileWidth : this.Width;
        int decodeHeight = this.IsTiled ? this.TileHeight : this.Height;
        // Every separated decoder receives the embedded ICC profile. Associated data that is not 8
        // bits per sample returns null, while unspecified alpha falls back to the generic scaled
        // decoder.
        if (options.AlphaStorage == TiffAlphaStorage.Associated && bitsPerSample.Length >= 4)
        {
            int bitsPerPixel = options.BitsPerPixel;
            if (bitsPerPixel >= 32 && (bitsPerPixel % 8 == 0 && bitsPerSample[0] == 8 && bitsPerSample[1] == 8 && bitsPerSample[2] == 8 && bitsPerSample[3] == 8))
            {
                if (options.Predictor == TiffPredictor.Horizontal)
                {
                    decoder = new ColorDecoder(options.IccProfile, options.BitsPerPixel, decodeWidth, decodeHeight, rectangle);
                }
                else
                {
                    decoder = new ArgbPixelReader(options.IccProfile, options.BitsPerPixel, decodeWidth, decodeHeight, rectangle);
                }
            }
        }
        else if (options.AlphaStorage == TiffAlphaStorage.Unspecified && bitsPerSample.Length >= 4)
        {
            int bitsPerPixel = options.BitsPerPixel;
            if (bitsPerPixel >= 32 && bitsPerPixel % 8 == 0 && bitsPerSample[0] == 8 && bitsPerSample[1] == 8 && bitsPerSample[2] == 8 && bitsPerSample[3] == 8)
            {
                if (options.Predictor == TiffPredictor.Horizontal)
                {
                    decoder = new DeltaPixelDecoder(options.IccProfile, options.BitsPerPixel, decodeWidth, decodeHeight, rectangle);
                }
                else
                {
                    decoder = new AlphaRowDecoder(options.IccProfile, options.BitsPerPixel, decodeWidth, decodeHeight, rectangle);
                }
            }
            else
            {
                decoder = new RasterDataDecoder(options.IccProfile, options.BitsPerPixel, decodeWidth, decodeHeight, rectangle, this.CreateColorTransform(options, bitsPerSample, this.GetSampleScales(bitsPerSample)));
            }
        }
        else if (options.AlphaStorage == TiffAlphaStorage.Unassociated && bitsPerSample.Length > 4 && bitsPerSample[0] == 8 && bitsPerSample[1] == 8 && bitsPerSample[2] == 8 && bitsPerSample[3] == 8 && bitsPerSample[4] == 8)
        {
            if (options.Predictor == TiffPredictor.Horizontal)
            {
                decoder = new ChannelAccumulatorDecoder(options.IccProfile, options.BitsPerPixel, decodeWidth, decodeHeight, rectangle);
            }
            else
            {
                decoder = new ArgbPixelLoader2(options.IccProfile, options.BitsPerPixel, decodeWidth, decodeHeight, rectangle);
            }
        }

        return decoder;
    }

    private IGraphicsState CreateCielabDecoder(TiffOptionsSnapshot options, Rectangle rectangle)
    {
        IGraphicsState decoder = null;
        ushort[] bitsPerSample = options.BitsPerSample;
        int decodeWidth = this.IsTiled ? this.TileWidth : this.Width;
        int decodeHeight = this.IsTiled ? this.TileHeight : this.Height;
        // Only data with unspecified alpha and at least three samples is decoded. The 8-bit layout
        // takes a dedicated path, and other depths use a scaled color transform.
        if (bitsPerSample.Length >= 3 && options.AlphaStorage == TiffAlphaStorage.Unspecified)
        {
            int bitsPerPixel = options.BitsPerPixel;
            if (bitsPerPixel >= 24 && bitsPerPixel % 8 == 0 && bitsPerSample[0] == 8 && bitsPerSample[1] == 8 && bitsPerSample[2] == 8)
            {
                if (options.Predictor == TiffPredictor.Horizontal)
                {
                    decoder = new DeltaRgbDecoder(options.BitsPerPixel, decodeWidth, decodeHeight, rectangle);
                }
                else
                {
                    decoder = new LabColorConverter2(options.BitsPerPixel, decodeWidth, decodeHeight, rectangle);
                }
            }
            else
            {
                decoder = new LabColorConverter(options.BitsPerPixel, decodeWidth, decodeHeight, rectangle, this.CreateColorTransform(options, bitsPerSample, this.GetSampleScales(bitsPerSample)));
            }
        }

        return decoder;
    }

    private IGraphicsState CreateYCbCrDecoder(TiffOptionsSnapshot options, Rectangle rectangle)
    {
        IGraphicsState decoder = null;
        ushort[] bitsPerSample = options.BitsPerSample;
        int decodeWidth = this.IsTiled ? this.TileWidth : this.Width;
        int decodeHeight = this.IsTiled ? this.TileHeight : this.Height;
        // Same conditions as the Lab path. Every decoder here also receives the full options
        // snapshot.
        if (bitsPerSample.Length >= 3 && options.AlphaStorage == TiffAlphaStorage.Unspecified)
        {
            int bitsPerPixel = options.BitsPerPixel;
            if (bitsPerPixel >= 24 && bitsPerPixel % 8 == 0 && bitsPerSample[0] == 8 && bitsPerSample[1] == 8 && bitsPerSample[2] == 8)
            {
                if (options.Predictor == TiffPredictor.Horizontal)
                {
                    decoder = new Rgb24Decoder2(options.BitsPerPixel, decodeWidth, decodeHeight, rectangle, options);
                }
                else
                {
                    decoder = new RgbToArgbRowConverter(options.BitsPerPixel, decodeWidth, decodeHeight, rectangle, options);
                }
            }
            else
            {
                decoder = new YuvDecoder(options.BitsPerPixel, decodeWidth, decodeHeight, rectangle, options, this.CreateColorTransform(options, bitsPerSample, this.GetSampleScales(bitsPerSample)));
            }
        }

        return decoder;
    }

    private IGraphicsState CreateFloatDecoder(Rectangle rectangle, TiffPhotometrics photometric)
    {
        int decodeWidth = this.IsTiled ? this.TileWidth : this.Width;
        int decodeHeight = this.IsTiled ? this.TileHeight : this.Height;
        bool isMinIsBlack = photometric == TiffPhotometrics.MinIsBlack;
        // Bit depth comes from the frame's own options and byte order from this instance, not from
        // the snapshot passed to CreateDecoder. Frame must therefore be set and reachable before
        // float data is decoded. MinIsWhite and Palette both pass false.
        return new TiffSampleReader(this.Frame.FrameOptions.BitsPerPixel, decodeWidth, decodeHeight, rectangle, this.Options.ByteOrder, isMinIsBlack);
    }

    private ColorTransform CreateColorTransform(TiffOptionsSnapshot options, ushort[] bitsPerSample, double[] scales)
    {
        ColorTransform transform;
        // The predictor alone decides which transform class is used. Both receive the same sample
        // widths and per-sample scales.
        if (options.Predictor == TiffPredictor.Horizontal)
        {
            transform = new ByteBufferStorage(bitsPerSample, scales);
        }
        else
        {
            transform = new WeightedBitPacker(bitsPerSample, scales);
        }

        return transform;
    }

    #endregion
}
