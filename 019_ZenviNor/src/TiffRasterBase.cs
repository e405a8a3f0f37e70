/*
 * Chooses and configures a per-pixel decoder for a TIFF image and post-processes the decoded
 * pixels. The constructor reads the background color, compression, strip or tile offsets and byte
 * counts, and tile size from the options once. CreateDecoder then picks a concrete IBinaryEntry
 * from the photometric interpretation, sample format, bits per sample, alpha storage and
 * predictor. The decoder covers one tile when the image is tiled and the whole image otherwise.
 * Palette and grayscale decoders use the lookup tables from BuildColorLookup, whose layout follows
 * the same predictor and depth rules. BlendWithBackground and BlendWithBackground16 then composite
 * decoded pixels over the stored background, and the paletted, grayscale and float paths read
 * image data that must be set before CreateDecoder is called.
 */
using System;
using ZenviNor;
using ZenviNor.Sources;
using ZenviNor.FileFormats.Tiff;
using ZenviNor.FileFormats.Tiff.Enums;
using ZenviNor.CadExceptions.ImageFormats;

/// <summary>
/// Represents TIFF decoder abstraction.
/// </summary>
internal abstract partial class TiffRasterBase : IImageSourceHolder
{
    /// <summary>
    /// Red, green and blue bytes of the background, fixed in the constructor and used by both blend
    /// methods for partially transparent pixels.
    /// </summary>
    private readonly int _bgR;
    private readonly int _bgG;
    private readonly int _bgB;
    /// <summary>
    /// Set once at construction. SetDirectory later replaces _ifd but leaves this value, the
    /// offsets, the byte counts and the tile fields as they were.
    /// </summary>
    private readonly TiffCompressions _compression;
    /// <summary>
    /// Image size passed to the constructor rather than read from the options. It is used as the
    /// decoding width and height whenever the image is not tiled.
    /// </summary>
    private readonly int _prevWidth;
    private readonly int _prevHeight;
    /// <summary>
    /// Full ARGB background, including its own alpha, written unchanged into fully transparent
    /// pixels by BlendWithBackground.
    /// </summary>
    private readonly int _backgroundColor;
    private TiffImageOptions _ifd;
    private int _tileWidth;
    private int _tileLength;
    /// <summary>
    /// Set only when a TileLength tag with a non-empty ushort[] value is seen. The decoder
    /// factories then size their decoders to one tile instead of the image.
    /// </summary>
    private bool _isTiled;
    private StreamSource _stripStream;
    private StreamSource _tileStream;
    private bool _isStreamDefined;
    /// <summary>
    /// Strip offsets and byte counts from the options. They are replaced by the tile arrays when
    /// the directory carries TileOffsets or TileByteCounts tags.
    /// </summary>
    private uint[] _stripOffsets;
    private uint[] _stripByteCounts;

    protected TiffRasterBase(TiffImageOptions options, int width, int height)
    {
        // The options are required and must report a non-zero bit depth. Both checks run before
        // any field is assigned.
        if (options == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923766318));
        }

        if (options.GetBitsPerPixel() == 0)
        {
            throw new TiffImageException(ResourceStrings2.GetString(-923419774));
        }

        Color background = options.GetBackgroundColor();
        // ToArgb puts alpha in bits 24-31 with red, green and blue below it, so shifting by 16, 8
        // and 0 and masking with 0xFF gives each channel; e.g. 0xFF336699 gives 0x33, 0x66 and
        // 0x99.
        _backgroundColor = background.ToArgb();
        _bgR = _backgroundColor >> 16 & 0xFF;
        _bgG = _backgroundColor >> 8 & 0xFF;
        _bgB = _backgroundColor & 0xFF;
        _compression = options.GetCompression();
        // _ifd must be assigned before the tag loop, because GetDirectory inside the loop returns
        // it.
        _ifd = options;
        // The strip arrays are loaded first as defaults, and the loop below overwrites them for
        // tiled images.
        SetStripOffsets(options.GetCachedLongs(TiffTags.StripOffsets));
        SetStripByteCounts(options.GetCachedLongs(TiffTags.StripByteCounts));

        // Tile tags override the strip defaults. When a tag appears more than once, the last
        // occurrence read sets the field.
        foreach (TiffDataType tag in GetDirectory().GetTags())
        {
            if (tag.TagId == TiffTags.TileOffsets)
            {
                SetStripOffsets(GetDirectory().GetCachedLongs(TiffTags.TileOffsets));
            }

            if (tag.TagId == TiffTags.TileByteCounts)
            {
                SetStripByteCounts(GetDirectory().GetCachedLongs(TiffTags.TileByteCounts));
            }

            if (tag.TagId == TiffTags.TileWidth)
            {
                // The as cast yields null for a value not stored as ushort[], so a tile width held
                // in another array type is skipped and the width stays 0.
                ushort[] tileWidth = tag.Value as ushort[];
                if (tileWidth != null && tileWidth.Length != 0)
                {
                    SetTileWidth(tileWidth[0]);
                }
            }

            if (tag.TagId == TiffTags.TileLength)
            {
                ushort[] tileLength = tag.Value as ushort[];
                if (tileLength != null && tileLength.Length != 0)
                {
                    SetTileHeight(tileLength[0]);
                    // Only the tile length tag switches tiling on, so a TileWidth tag without a
                    // TileLength tag leaves the image treated as stripped.
                    SetTiled(true);
                }
            }
        }

        _prevWidth = width;
        _prevHeight = height;
    }

    /// <summary>
    /// Gets the raster canvas.
    /// </summary>
    /// <returns>The raster canvas.</returns>
    public RasterCanvas GetOptions()
    {
        // Returns the same object as GetImageData, typed as the base canvas.
        return GetImageData();
    }

    /// <summary>
    /// Sets the raster canvas.
    /// </summary>
    /// <param name="canvas">The raster canvas.</param>
    public void SetOptions(RasterCanvas canvas)
    {
        // The as cast stores null when the canvas is not a TiffRasterImage. Later calls that
        // dereference the image data, such as CreateDecoder, would then throw.
        SetImageData(canvas as TiffRasterImage);
    }

    /// <summary>
    /// Gets the strip stream.
    /// </summary>
    /// <returns>The strip stream.</returns>
    public StreamSource GetPrimarySource()
    {
        return _stripStream;
    }

    /// <summary>
    /// Sets the strip stream.
    /// </summary>
    /// <param name="source">The strip stream.</param>
    public void SetPrimarySource(StreamSource source)
    {
        _stripStream = source;
    }

    /// <summary>
    /// Gets the tile stream.
    /// </summary>
    /// <returns>The tile stream.</returns>
    public StreamSource GetFallbackSource()
    {
        return _tileStream;
    }

    /// <summary>
    /// Sets the tile stream.
    /// </summary>
    /// <param name="source">The tile stream.</param>
    public void SetFallbackSource(StreamSource source)
    {
        _tileStream = source;
    }

    /// <summary>
    /// Gets a value indicating whether this instance is stream defined.
    /// </summary>
    /// <returns><c>true</c> if this instance is stream defined; otherwise, <c>false</c>.</returns>
    public bool GetStreamDefined()
    {
        return _isStreamDefined;
    }

    /// <summary>
    /// Sets a value indicating whether this instance is stream defined.
    /// </summary>
    /// <param name="isStreamDefined">The value.</param>
    public void SetStreamDefined(bool isStreamDefined)
    {
        _isStreamDefined = isStreamDefined;
    }

    /// <summary>
    /// Gets the image data.
    /// </summary>
    /// <returns>The image data.</returns>
    public TiffRasterImage GetImageData()
    {
        return _imageData;
    }

    /// <summary>
    /// Sets the image data.
    /// </summary>
    /// <param name="imageData">The image data.</param>
    public void SetImageData(TiffRasterImage imageData)
    {
        _imageData = imageData;
    }

    /// <summary>
    /// Determines whether the current instance has associated alpha.
    /// </summary>
    /// <returns><c>true</c> if the current instance has associated alpha; otherwise, <c>false</c>.</returns>
    public bool HasAssociatedAlpha()
    {
        // True only for interleaved data that has an alpha channel stored as associated; every
        // other combination returns false.
        if (_ifd.GetInterleaved())
        {
            if (_ifd.HasAlphaChannel())
            {
                return _ifd.GetAlphaStorage() == TiffAlphaStorage.Associated;
            }
        }

        return false;
    }

    /// <summary>
    /// Gets the image width.
    /// </summary>
    /// <returns>The image width.</returns>
    public int GetImageWidth()
    {
        return _prevWidth;
    }

    /// <summary>
    /// Gets the image height.
    /// </summary>
    /// <returns>The image height.</returns>
    public int GetImageHeight()
    {
        return _prevHeight;
    }

    /// <summary>
    /// Gets the image options.
    /// </summary>
    /// <returns>The image options.</returns>
    public TiffImageOptions GetDirectory()
    {
        return _ifd;
    }

    /// <summary>
    /// Sets the image options.
    /// </summary>
    /// <param name="ifd">The image options.</param>
    public void SetDirectory(TiffImageOptions ifd)
    {
        _ifd = ifd;
    }

    /// <summary>
    /// Gets the compression.
    /// </summary>
    /// <returns>The compression.</returns>
    public TiffCompressions GetCompression()
    {
        return _compression;
    }

    /// <summary>
    /// Determines whether the image is tiled.
    /// </summary>
    /// <returns><c>true</c> if the image is tiled; otherwise, <c>false</c>.</returns>
    public bool IsTiled()
    {
        // Decides whether every decoder factory below sizes its decoder to GetTileWidth and
        // GetTileHeight or to the image size.
        return _isTiled;
    }

    private void SetTiled(bool isTiled)
    {
        _isTiled = isTiled;
    }

    /// <summary>
    /// Gets the width of the tile.
    /// </summary>
    /// <returns>Width of the tile.</returns>
    public int GetTileWidth()
    {
        // Zero unless a TileWidth tag with a ushort[] value was found during construction.
        return _tileWidth;
    }

    /// <summary>
    /// Sets the width of the tile.
    /// </summary>
    /// <param name="tileWidth">Width of the tile.</param>
    private void SetTileWidth(int tileWidth)
    {
        _tileWidth = tileWidth;
    }

    /// <summary>
    /// Gets the length of the tile.
    /// </summary>
    /// <returns>Length of the tile.</returns>
    public int GetTileHeight()
    {
        return _tileLength;
    }

    /// <summary>
    /// Sets the length of the tile.
    /// </summary>
    /// <param name="tileLength">Length of the tile.</param>
    private void SetTileHeight(int tileLength)
    {
        _tileLength = tileLength;
    }

    /// <summary>
    /// Gets the strip or tile offsets.
    /// </summary>
    /// <returns>Value of the property</returns>
    public uint[] GetStripOffsets()
    {
        // Holds tile offsets when the directory had TileOffsets and strip offsets otherwise. The
        // array reference is returned, not a copy.
        return _stripOffsets;
    }

    /// <summary>
    /// Sets the strip or tile offsets.
    /// </summary>
    /// <param name="stripOffsets">The offsets.</param>
    private void SetStripOffsets(uint[] stripOffsets)
    {
        _stripOffsets = stripOffsets;
    }

    /// <summary>
    /// Gets the strip or tile byte counts.
    /// </summary>
    /// <returns>Value of the property</returns>
    public uint[] GetStripByteCounts()
    {
        return _stripByteCounts;
    }

    /// <summary>
    /// Sets the strip or tile byte counts.
    /// </summary>
    /// <param name="stripByteCounts">The byte counts.</param>
    private void SetStripByteCounts(uint[] stripByteCounts)
    {
        _stripByteCounts = stripByteCounts;
    }

    /// <summary>
    /// Gets the rows per strip.
    /// </summary>
    /// <param name="ifd">The image options.</param>
    /// <returns>Rows per strip value</returns>
    public static int GetRowsPerStrip(TiffImageOptions ifd)
    {
        // Rows per strip is clamped into int range and then to the image length; e.g. for 100
        // rows, 0 and 0xFFFFFFFF (first clamped to int.MaxValue) both give 100, while 16 stays 16.
        int lengthLong = (int)ifd.GetImageLength();
        uint longResult = ifd.GetRowsPerStrip();

        int ret;

        if (longResult > int.MaxValue)
        {
            ret = int.MaxValue;
        }
        else
        {
            ret = (int)longResult;
        }

        // Defend against strip size being larger than entire image
        if (ret == 0 || ret > lengthLong)
        {
            // A zero rows-per-strip value also lands here, so the whole image is treated as a
            // single strip.
            ret = lengthLong;
        }

        return ret;
    }

    /// <summary>
    /// Gets the indexed pallete for current image.
    /// </summary>
    /// <param name="tiffImageFileDirectory">The image info.</param>
    /// <returns>Value of the indexed pallete</returns>
    public static int[][] BuildColorLookup(TiffInfo tiffImageFileDirectory)
    {
        // Returns null for floating-point samples and for photometric interpretations other than
        // the two grayscale ones and palette. CreateDecoder does not read the table on those
        // paths.
        int[][] val = null;

        if (tiffImageFileDirectory.SampleFormat[0] == TiffSampleFormats.IeeeFp)
        {
            return val;
        }

        // MinIsWhite and MinIsBlack share the ramp builder, which reads the photometric value
        // itself to choose the ramp direction.
        switch (tiffImageFileDirectory.PhotometricInterpretation)
        {
            case TiffPhotometrics.MinIsWhite:
            case TiffPhotometrics.MinIsBlack:
                val = GetPalletForBilevelAndGrayscaleTiff(tiffImageFileDirectory);
                break;
            case TiffPhotometrics.Palette:
                val = CreatePaletteLookup(tiffImageFileDirectory);
                break;
        }

        return val;
    }

    public int GetRowsPerStrip()
    {
        return GetRowsPerStrip(_ifd);
    }

    public IBinaryEntry CreateDecoder(TiffInfo tiffImageFileDirectory, int[][] indexedPallete, Rectangle rect, bool isHighBitDepth)
    {
        // Dispatches on photometric interpretation. Any path that leaves result null ends in the
        // exception below, including separated images with ink names and unsupported depth or
        // alpha layouts.
        IBinaryEntry result = null;
        switch (tiffImageFileDirectory.PhotometricInterpretation)
        {
            case TiffPhotometrics.MinIsWhite:
            case TiffPhotometrics.MinIsBlack:
            case TiffPhotometrics.Palette:
            {
                // Floating-point samples skip the lookup table, so indexedPallete may be null on
                // this path; only the first sample's format is checked.
                if (tiffImageFileDirectory.SampleFormat[0] == TiffSampleFormats.IeeeFp)
                {
                    result = CreateFloatDecoder(rect, tiffImageFileDirectory.PhotometricInterpretation);
                    break;
                }

                // The paletted factory throws on a null table, so BuildColorLookup's result must
                // be supplied for these interpretations.
                result = CreatePalettedDecoder(tiffImageFileDirectory, indexedPallete, rect, isHighBitDepth);
                // The sample count is read from the image data, which must have been set through
                // SetImageData or SetOptions before this call.
                result.SetIndex(GetImageData().GetDirectory().GetSamplesPerPixel());
                if (tiffImageFileDirectory.PhotometricInterpretation == TiffPhotometrics.MinIsBlack
                    || tiffImageFileDirectory.PhotometricInterpretation == TiffPhotometrics.MinIsWhite)
                {
                    // Only grayscale decoders also receive the row count as flags; palette
                    // decoders do not.
                    result.SetFlags(tiffImageFileDirectory.RowsCount);
                }

                break;
            }
            case TiffPhotometrics.Rgb:
            {
                // isHighBitDepth selects the 16-bit factory. That factory throws for any layout
                // other than three or four 16-bit samples rather than returning null.
                if (isHighBitDepth)
                {
                    result = CreateRgb16Decoder(tiffImageFileDirectory, rect);
                }
                else
                {
                    result = CreateRgbDecoder(tiffImageFileDirectory, rect);
                }

                break;
            }
            case TiffPhotometrics.Separated:
            {
                // Only separated images without ink names get a decoder. With ink names, result
                // stays null and the exception below is thrown.
                if (tiffImageFileDirectory.InkNames == null)
                {
                    result = CreateSeparatedDecoder(tiffImageFileDirectory, rect);
                }

                break;
            }
            case TiffPhotometrics.Cielab:
            {
                result = CreateLabDecoder(tiffImageFileDirectory, rect);
                break;
            }
            case TiffPhotometrics.Ycbcr:
            {
                result = CreateYCbCrDecoder(tiffImageFileDirectory, rect);
                break;
            }
        }

        if (result == null)
        {
            throw new TiffImageException(
                "Cannot decode image into the 32-bit integers.");
        }

        // A zero index is raised to 1, so every returned decoder has an index of at least 1; e.g.
        // a decoder reporting 0 ends at 1, while one reporting 4 keeps 4.
        result.SetIndex(result.GetIndex() == 0 ? 1 : result.GetIndex());
        return result;
    }

    /// <summary>
    /// Modifies the int values to eliminate premultiplied alpha.
    /// </summary>
    /// <param name="data">Data array.</param>
    /// <param name="offset">Offset of decoding area in data array.</param>
    /// <param name="numPixels">Decoding area in pixels.</param>
    public virtual void BlendWithBackground(int[] data, int offset, int numPixels)
    {
        // Composites each pixel in [offset, offset + numPixels) over the background, in place.
        // Alpha 0 pixels become the stored background ARGB, alpha 255 pixels stay as they are, and
        // the rest are mixed per channel and written back fully opaque.
        int i;
        int a; // alpha
        int r, g, b; // reds, greens and blue

        var last = offset + numPixels;

        for (i = offset; i < last; i++)
        {
            a = (data[i] >> 24) & 0xFF;
            switch (a)
            {
                case 0:
                    data[i] = _backgroundColor;
                    continue;
                case 0xff:
                    continue;
            }

            r = (data[i] >> 16) & 0xFF;
            g = (data[i] >> 8) & 0xFF;
            b = data[i] & 0xFF;

            // Linear mix using truncating integer division; e.g. r = 200, a = 128 over _bgR = 0
            // gives 200 * 128 / 255 = 100, and r = 0 over _bgR = 255 gives 255 * 127 / 255 = 127.
            r = (byte)((r * a / 0xff) + (_bgR * (0xff - a) / 0xff));
            g = (byte)((g * a / 0xff) + (_bgG * (0xff - a) / 0xff));
            b = (byte)((b * a / 0xff) + (_bgB * (0xff - a) / 0xff));

            if (r < 0)
            {
                r = 0;
            }
            else if (r > 0xff)
            {
                r = 0xff;
            }

            if (g < 0)
            {
                g = 0;
            }
            else if (g > 0xff)
            {
                g = 0xff;
            }

            if (b < 0)
            {
                b = 0;
            }
            else if (b > 0xff)
            {
                b = 0xff;
            }

            // Alpha is forced to 0xFF. The unchecked cast lets the 0xff000000 literal, which
            // exceeds int.MaxValue, become a negative int.
            data[i] = unchecked((int)0xff000000) | (r << 16) | (g << 8) | b;
        }
    }

    /// <summary>
    /// Modifies the long values to eliminate premultiplied alpha.
    /// </summary>
    /// <param name="data">Data array.</param>
    /// <param name="offset">Offset of decoding area in data array.</param>
    /// <param name="numPixels">Decoding area in pixels.</param>
    public virtual void BlendWithBackground16(Int64[] data, int offset, int numPixels)
    {
        // Applies the same compositing as BlendWithBackground to 64-bit pixels holding 16-bit
        // alpha, red, green and blue from the top bits down.
        int i;
        Int64 a, r, g, b;
        Int64 bg_R, bg_G, bg_B;

        var last = offset + numPixels;
        // Each 8-bit background channel is widened by repeating its byte, which equals multiplying
        // by 257; e.g. 0x33 becomes 0x3333 and 0xFF becomes 0xFFFF.
        bg_R = (_bgR << 8) | _bgR;
        bg_G = (_bgG << 8) | _bgG;
        bg_B = (_bgB << 8) | _bgB;
        // Fully transparent pixels are replaced by this 16-bit background with alpha 0xFFFF,
        // whatever alpha the stored background color has.
        var defaultVal = (Int64)(((Int64)0xFFFF) << 48) | (Int64)(bg_R << 32) | (Int64)(bg_G << 16) | bg_B;

        for (i = offset; i < last; i++)
        {
            // Masking with 0xFFFF after the shift removes the sign bits that an arithmetic right
            // shift copies in when alpha is above 0x7FFF and the Int64 is negative.
            a = ((data[i] >> 48) & 0xFFFF);

            switch (a)
            {
                case 0:
                    data[i] = defaultVal;
                    continue;
                case 0xffff:
                    continue;
            }

            r = ((data[i] >> 32) & 0xFFFF);
            g = ((data[i] >> 16) & 0xFFFF);
            b = (data[i] & 0xFFFF);

            // Products stay well inside Int64, at most 0xFFFF * 0xFFFF (about 4.3 billion); e.g. r
            // = 0x8000 and a = 0x8000 over bg_R = 0 give 0x8000 * 0x8000 / 0xFFFF = 16384.
            r = (r * a / 0xFFFF) + (bg_R * (0xFFFF - a) / 0xFFFF);
            g = (g * a / 0xFFFF) + (bg_G * (0xFFFF - a) / 0xFFFF);
            b = (b * a / 0xFFFF) + (bg_B * (0xFFFF - a) / 0xFFFF);

            if (r < 0)
            {
                r = 0;
            }
            else if (r > 0xFFFF)
            {
                r = 0xFFFF;
            }

            if (g < 0)
            {
                g = 0;
            }
            else if (g > 0xFFFF)
            {
                g = 0xFFFF;
            }

            if (b < 0)
            {
                b = 0;
            }
            else if (b > 0xFFFF)
            {
                b = 0xFFFF;
            }

            // Output alpha is 0xFFFF, so every blended pixel ends fully opaque.
            data[i] = (Int64)(((Int64)0xFFFF) << 48) | (r << 32) | (g << 16) | b;
        }
    }

    #region Private Helper Methods

    internal static void ApplyLookupTable(byte[] bits, int offset, int numBytes)
    {
        // Replaces each of numBytes bytes from offset by the table entry at that byte's value, in
        // place. The table must cover 256 entries because any byte can index it, and a count of
        // zero or less changes nothing.
        while (numBytes > 0)
        {
            bits[offset] = TiffJpegMapper.GetByteTable()[bits[offset]];
            offset++;
            numBytes--;
        }
    }

    /// <summary>
    /// Gets the pallet for pallete color TIFF.
    /// </summary>
    /// <param name="ifd">The image info.</param>
    /// <returns>Decoding result </returns>
    public static int[][] CreatePaletteLookup(TiffInfo ifd)
    {
        // The depth must be 1 to 16 bits, as checked by GetLookupBitsPerSample, so tableLength
        // below ranges from 2 to 65536.
        int bitsPerSample = GetLookupBitsPerSample(ifd);
        // Number of samples packed per byte: 8, 4, 2 or 1 for depths 1, 2, 4 or 8. Depths 9 to 15
        // give 0 here but take the single-table branch, and 16 is reset to 1 below.
        int entriesPerCharOrShortFactor = 8 / bitsPerSample;
        int numberOfEntries = 256;
        int tableLength;

        int charBits = 8;

        // Only 16 bits changes the layout, giving one entry per 16-bit value across 65536 rows.
        switch ((int)bitsPerSample)
        {
            case 16:
            {
                entriesPerCharOrShortFactor = 1;
                numberOfEntries = 65536;
                charBits = 16;
                break;
            }
            default:
            {
                break;
            }
        }

        tableLength = (int)Math.Pow(2, bitsPerSample);

        IColorPalette palette = ifd.Palette;

        if (palette == null)
        {
            throw new TiffImageException("Error. Color palette is not defined within this tiff!");
        }

        // The palette must hold exactly 2^bits entries; e.g. an 8-bit image needs 256 and a 4-bit
        // image needs 16.
        if (palette.EntriesCount != tableLength)
        {
            throw new TiffImageException("Error. Entries count in color palette is wrong!");
        }

        int[] argb32Entries = palette.Argb32Entries;

        // Only these depths fill a byte evenly or equal 16 bits, so no sample crosses the unit
        // being looked up.
        bool elementwiseLookup = bitsPerSample == 1 || bitsPerSample == 2 || bitsPerSample == 4 ||
                                      bitsPerSample == 8 || bitsPerSample == 16;

        int[][] retValue;
        // Predictor data and depths that do not pack evenly get one flat table indexed by sample
        // value. The decoders paired with these cases read only retValue[0].
        if (ifd.Predictor == TiffPredictor.Horizontal || !elementwiseLookup)
        {
            retValue = new int[1][];
            retValue[0] = new int[tableLength];

            for (int i = 0; i < tableLength; i++)
            {
                retValue[0][i] = argb32Entries[i];
            }
        }
        else
        {
            // Otherwise each possible byte (or 16-bit value) c maps to the colors of all samples
            // packed in it, most significant first; e.g. for 2 bits, c = 0xD2 (11 01 00 10) yields
            // palette entries 3, 1, 0 and 2.
            retValue = new int[numberOfEntries][];

            // shift is used as a mask of bitsPerSample ones; e.g. 3 for 2 bits and 0xFFFF for 16
            // bits.
            int shift = (1 << bitsPerSample) - 1;

            for (int c = 0; c < numberOfEntries; c++)
            {
                retValue[c] = new int[entriesPerCharOrShortFactor];

                for (int e = 0; e < entriesPerCharOrShortFactor; e++)
                {
                    // For 8 and 16 bits the shift amount is 0, so the single entry is simply
                    // argb32Entries[c].
                    int value = (c >> (charBits - (e + 1) * bitsPerSample)) & shift;

                    retValue[c][e] = argb32Entries[value];
                }
            }
        }

        return retValue;
    }

    private static int GetLookupBitsPerSample(TiffInfo ifd)
    {
        int bitsPerSample = ifd.BitsPerPixel;
        // Uses BitsPerPixel as the sample depth, which matches one-sample grayscale and palette
        // data. Depths outside 1 to 16 throw.
        if (bitsPerSample < 1 || bitsPerSample > 16)
        {
            throw new TiffImageException(string.Format("Unsupported TIFF with {0} bits per sample.", bitsPerSample));
        }

        return bitsPerSample;
    }

    /// <summary>
    /// Builds the same table layouts as CreatePaletteLookup, but from a computed gray ramp instead
    /// of a stored palette.
    /// </summary>
    private static int[][] GetPalletForBilevelAndGrayscaleTiff(TiffInfo ifd)
    {
        int bitsPerSample = GetLookupBitsPerSample(ifd);
        int tableLength = (int)Math.Pow(2, bitsPerSample);
        int entriesPerCharOrShortFactor = 8 / bitsPerSample;
        double factor = 1;
        int numberOfEntries = 256;
        double startval;
        int maxval;
        int charAsArgb;
        int charBits = 8;
        maxval = 255;

        switch ((int)bitsPerSample)
        {
            case 16:
            {
                // At 16 bits the ramp runs over 0 to 65535, and factor 257 scales each value back
                // to 0 to 255 when it is stored.
                factor = 257;
                entriesPerCharOrShortFactor = 1;
                numberOfEntries = 65536;

                charBits = 16;
                maxval = 65535;
                break;
            }
            default:
            {
                break;
            }
        }

        // Holds the ramp for both interpretations; only its direction differs.
        int[] whiteIsZeroValues = new int[tableLength];

        // The ramp falls from maxval for MinIsWhite, and MinIsBlack flips it to rise from 0; e.g.
        // for 2 bits, step = -85 gives 255, 170, 85, 0 for MinIsWhite and 0, 85, 170, 255 for
        // MinIsBlack.
        double step = -(255.0 * factor) / (tableLength - 1);

        if (ifd.PhotometricInterpretation == TiffPhotometrics.MinIsBlack)
        {
            maxval = 0;
            step *= -1;
        }

        startval = maxval;

        for (int i = 0; i < tableLength; i++)
        {
            // Adding 0.5 before the int cast rounds to the nearest gray; e.g. at 16 bits, 32768 /
            // 257 + 0.5 = 128.0 gives 128.
            charAsArgb = (int)((startval) / factor + .5);
            // The gray byte is copied into blue, green and red with alpha 0xFF; e.g. 0x55 becomes
            // 0xFF555555.
            charAsArgb = charAsArgb << 8 | charAsArgb << 16 | charAsArgb | unchecked((int)0xff000000);
            whiteIsZeroValues[i] = charAsArgb;

            startval += step;
        }

        bool elementwiseLookup = bitsPerSample == 1 || bitsPerSample == 2 || bitsPerSample == 4 ||
                                      bitsPerSample == 8 || bitsPerSample == 16;

        int[][] val;

        // The table layout follows the same predictor and depth rule as CreatePaletteLookup, so
        // the paletted decoders handle both tables alike.
        if (ifd.Predictor == TiffPredictor.Horizontal || !elementwiseLookup)
        {
            val = new int[1][];
            val[0] = whiteIsZeroValues;
        }
        else
        {
            val = new int[numberOfEntries][];

            int shift = (1 << bitsPerSample) - 1;

            for (int c = 0; c < numberOfEntries; c++)
            {
                val[c] = new int[entriesPerCharOrShortFactor];
                for (int e = 0; e < entriesPerCharOrShortFactor; e++)
                {
                    int index = (c >> (charBits - (e + 1) * bitsPerSample)) & shift;

                    val[c][e] = whiteIsZeroValues[index];
                }
            }
        }

        return val;
    }

    /// <summary>
    /// Gets the decoder for paletted, bilevel and grayscale images.
    /// </summary>
    /// <param name="tiffImageFileDirectory">The TIFF image info.</param>
    /// <param name="indexedPallete">The indexed pallete.</param>
    /// <param name="rect">The region to decode.</param>
    /// <param name="isHighBitDepth">Whether high bit depth output is requested.</param>
    /// <returns>Instance of the decoder.</returns>
    /// <exception cref="System.ArgumentNullException">IndexedPallete must not be null.</exception>
    private IBinaryEntry CreatePalettedDecoder(TiffInfo tiffImageFileDirectory, int[][] indexedPallete, Rectangle rect, bool isHighBitDepth)
    {
        if (indexedPallete == null)
        {
            throw new ArgumentNullException("indexedPallete");
        }

        // Decoders cover one tile when the image is tiled and the whole image otherwise. Every
        // factory below repeats this choice.
        int nbands = IsTiled() ? GetTileWidth() : _prevWidth;
        int nrows = IsTiled() ? GetTileHeight() : GetImageHeight();

        IBinaryEntry visitor;
        // Horizontal-predictor decoders take only indexedPallete[0], matching the single flat
        // table the lookup builders return for that predictor. The others take the full per-byte
        // table.
        switch (tiffImageFileDirectory.BitsPerPixel)
        {
            case 16:
                {
                    if (tiffImageFileDirectory.Predictor == TiffPredictor.Horizontal)
                    {
                        // At 16 bits the predictor decoder also receives the row count.
                        visitor = new PaletteDeltaDecoder(tiffImageFileDirectory.BitsPerPixel, tiffImageFileDirectory.RowsCount, nbands, nrows, indexedPallete[0], rect);
                    }
                    else
                    {
                        visitor = new TiffRowConverter(tiffImageFileDirectory.BitsPerPixel, nbands, nrows, indexedPallete, rect, tiffImageFileDirectory.FillOrder, isHighBitDepth);
                    }

                    break;
                }

            case 1:
            case 2:
            case 4:
            case 8:
                {
                    if (tiffImageFileDirectory.Predictor == TiffPredictor.Horizontal)
                    {
                        visitor = new PaletteBitUnpacker(tiffImageFileDirectory.BitsPerPixel, nbands, nrows, indexedPallete[0], rect);
                    }
                    else
                    {
                        visitor = new PaletteRowUnpacker(tiffImageFileDirectory.BitsPerPixel, nbands, nrows, indexedPallete, rect);
                    }
                    break;
                }
            default:
                {
                    ushort[] bitsPerSample = tiffImageFileDirectory.BitsPerSample;

                    // Depths other than 1, 2, 4, 8 and 16 are accepted only for single-component
                    // pixels. They are decoded through the flat table with a scale of 1.0.
                    if (bitsPerSample.Length != 1)
                    {
                        throw new TiffImageException(string.Format("Unsupported TIFF with {0} components per pixel.", bitsPerSample.Length));
                    }

                    visitor = new LookupDecoder(tiffImageFileDirectory.BitsPerPixel, nbands, nrows, indexedPallete[0], rect, GetBitDepthScaling(tiffImageFileDirectory, bitsPerSample, new[] { 1.0 }));

                    break;
                }
        }

        return visitor;
    }

    private IBinaryEntry CreateRgbDecoder(TiffInfo tiffImageFileDirectory, Rectangle rect)
    {
        // Returns null when fewer than three samples are given or the alpha storage matches
        // neither branch, and CreateDecoder turns that null into an exception.
        IBinaryEntry visitor = null;
        ushort[] bitsPerSample = tiffImageFileDirectory.BitsPerSample;
        int bitsPerPixel = tiffImageFileDirectory.BitsPerPixel;
        int nbands = IsTiled() ? GetTileWidth() : _prevWidth;
        int nrows = IsTiled() ? GetTileHeight() : GetImageHeight();

        // Four or more samples are read as color plus alpha, and the alpha storage picks the
        // associated or the unassociated decoder family.
        if (bitsPerSample.Length >= 4)
        {
            if (tiffImageFileDirectory.AlphaAssociated == TiffAlphaStorage.Associated)
            {
                // Requiring at least 32 bits in whole bytes lets extra samples beyond the first
                // four through, e.g. 40 bits with five samples. Only the first four depths are
                // checked.
                if (bitsPerPixel >= 32 && bitsPerPixel % 8 == 0 && bitsPerSample[0] == 8 && bitsPerSample[1] == 8 && bitsPerSample[2] == 8 && bitsPerSample[3] == 8)
                {
                    if (tiffImageFileDirectory.Predictor == TiffPredictor.Horizontal)
                    {
                        visitor = new ArgbAccumulator(bitsPerPixel, nbands, nrows, rect);
                    }
                    else
                    {
                        visitor = new ArgbDecoder(bitsPerPixel, nbands, nrows, rect);
                    }
                }
                else if (bitsPerPixel == 64 && bitsPerSample[0] == 16 && bitsPerSample[1] == 16 && bitsPerSample[2] == 16 && bitsPerSample[3] == 16)
                {
                    if (tiffImageFileDirectory.Predictor == TiffPredictor.Horizontal)
                    {
                        visitor = new TiffRgbDecoder(bitsPerPixel, nbands, nrows, rect, tiffImageFileDirectory.FillOrder);
                    }
                    else
                    {
                        visitor = new Rgba64Decoder(bitsPerPixel, nbands, nrows, rect, tiffImageFileDirectory.FillOrder);
                    }
                }
                else
                {
                    // 32- and 64-bit RGBA TIFFs are handled by the specific
                    // versions above.  The generic version handles other depths.
                    visitor = new ScaledPixelReader(bitsPerPixel, nbands, nrows, rect, GetBitDepthScaling(tiffImageFileDirectory, bitsPerSample, GetSampleScales(bitsPerSample)));
                }
            }
            else if (tiffImageFileDirectory.AlphaAssociated == TiffAlphaStorage.Unassociated || tiffImageFileDirectory.AlphaAssociated == TiffAlphaStorage.Unspecified)
            {
                if (bitsPerPixel >= 32 && bitsPerPixel % 8 == 0 && bitsPerSample[0] == 8 && bitsPerSample[1] == 8 && bitsPerSample[2] == 8 && bitsPerSample[3] == 8)
                {
                    if (tiffImageFileDirectory.Predictor == TiffPredictor.Horizontal)
                    {
                        visitor = new RgbaDeltaFilter(bitsPerPixel, nbands, nrows, rect);
                    }
                    else
                    {
                        visitor = new ArgbRowReader(bitsPerPixel, nbands, nrows, rect);
                    }
                }
                else if (bitsPerPixel == 64 && bitsPerSample[0] == 16 && bitsPerSample[1] == 16 && bitsPerSample[2] == 16 && bitsPerSample[3] == 16)
                {
                    if (tiffImageFileDirectory.Predictor == TiffPredictor.Horizontal)
                    {
                        visitor = new Predictor16BitRgba(bitsPerPixel, nbands, nrows, rect, tiffImageFileDirectory.FillOrder);
                    }
                    else
                    {
                        visitor = new BitmapRowDecoder(bitsPerPixel, nbands, nrows, rect, tiffImageFileDirectory.FillOrder);
                    }
                }
                else
                {
                    // Other depths go to a reader that rescales each sample to 8 bits with the
                    // factors from GetSampleScales.
                    visitor = new IntPixelReader(bitsPerPixel, nbands, nrows, rect, GetBitDepthScaling(tiffImageFileDirectory, bitsPerSample, GetSampleScales(bitsPerSample)));
                }
            }
        }
        else if (bitsPerSample.Length >= 3)
        {
            // Three-sample data at 8 bits per sample, in any whole-byte pixel width of at least 24
            // bits, gets dedicated decoders, as does exactly 48 bits of 16-bit samples. Other
            // depths are rescaled generically.
            if (bitsPerPixel >= 24 && bitsPerPixel % 8 == 0 && bitsPerSample[0] == 8 && bitsPerSample[1] == 8 && bitsPerSample[2] == 8)
            {
                if (tiffImageFileDirectory.Predictor == TiffPredictor.Horizontal)
                {
                    visitor = new RgbDeltaPredictor(bitsPerPixel, nbands, nrows, rect);
                }
                else
                {
                    visitor = new Rgb24ToArgbConverter(bitsPerPixel, nbands, nrows, rect);
                }
            }
            else if (bitsPerPixel == 48 && bitsPerSample[0] == 16 && bitsPerSample[1] == 16 && bitsPerSample[2] == 16)
            {
                if (tiffImageFileDirectory.Predictor == TiffPredictor.Horizontal)
                {
                    visitor = new Rgb48DeltaDecoder(bitsPerPixel, nbands, nrows, rect, tiffImageFileDirectory.FillOrder);
                }
                else
                {
                    visitor = new Rgb48ToArgbConverter(bitsPerPixel, nbands, nrows, rect, tiffImageFileDirectory.FillOrder);
                }
            }
            else
            {
                visitor = new Rgb24RowDecoder(bitsPerPixel, nbands, nrows, rect, GetBitDepthScaling(tiffImageFileDirectory, bitsPerSample, GetSampleScales(bitsPerSample)));
            }
        }

        return visitor;
    }

    /// <summary>
    /// Gets the 16-bit per sample RGB decoder.
    /// </summary>
    /// <param name="tiffImageFileDirectory">The TIFF image info.</param>
    /// <param name="rect">The rect.</param>
    /// <returns>Instance of the 16-bit per sample rgb decoder</returns>
    private IBinaryEntry CreateRgb16Decoder(TiffInfo tiffImageFileDirectory, Rectangle rect)
    {
        ushort[] bitsPerSample;
        // Accepts only exact layouts of four or three 16-bit samples. With four samples,
        // associated alpha and the predictor choose among four decoders, and unassociated and
        // unspecified alpha share the non-associated pair.
        IBinaryEntry visitor = null;
        bitsPerSample = tiffImageFileDirectory.BitsPerSample;
        string message;
        int bitsPerPixel = tiffImageFileDirectory.BitsPerPixel;
        int nbands = IsTiled() ? GetTileWidth() : _prevWidth;
        int nrows = IsTiled() ? GetTileHeight() : _prevHeight;

        if (bitsPerSample.Length == 4 && bitsPerSample[0] == 16 && bitsPerSample[1] == 16 && bitsPerSample[2] == 16 && bitsPerSample[3] == 16)
        {
            if (tiffImageFileDirectory.AlphaAssociated == TiffAlphaStorage.Associated)
            {
                if (tiffImageFileDirectory.Predictor == TiffPredictor.Horizontal)
                {
                    visitor = new HorizontalDifferencingPredictor(bitsPerPixel, nbands, nrows, rect, tiffImageFileDirectory.FillOrder);
                }
                else
                {
                    visitor = new Rgba16Decoder(bitsPerPixel, nbands, nrows, rect, tiffImageFileDirectory.FillOrder);
                }
            }
            else if (tiffImageFileDirectory.Predictor == TiffPredictor.Horizontal)
            {
                visitor = new HorizontalDifference16Predictor(bitsPerPixel, nbands, nrows, rect, tiffImageFileDirectory.FillOrder);
            }
            else
            {
                visitor = new Int64PixelReader(bitsPerPixel, nbands, nrows, rect, tiffImageFileDirectory.FillOrder);
            }
        }
        else if (bitsPerSample.Length == 3 && bitsPerSample[0] == 16 && bitsPerSample[1] == 16 && bitsPerSample[2] == 16)
        {
            if (tiffImageFileDirectory.Predictor == TiffPredictor.Horizontal)
            {
                visitor = new Rgb48DifferenceDecoder(bitsPerPixel, nbands, nrows, rect, tiffImageFileDirectory.FillOrder);
            }
            else
            {
                visitor = new Rgb48Decoder(bitsPerPixel, nbands, nrows, rect, tiffImageFileDirectory.FillOrder);
            }
        }

        if (visitor == null)
        {
            // The error text is assembled from resource strings, with each sample depth appended
            // in order and a separator between neighbors.
            message = ResourceStrings2.GetString(-923766148);
            for (int i = 0; i < bitsPerSample.Length; i++)
            {
                message += bitsPerSample[i].ToString();
                if (i < bitsPerSample.Length - 1)
                {
                    message += ResourceStrings2.GetString(-923333588);
                }
            }

            message += ResourceStrings2.GetString(-923766184);
            throw new TiffImageException(message);
        }

        return visitor;
    }

    /// <summary>
    /// Gets the separated (CMYK) decoder.
    /// </summary>
    /// <param name="tiffImageFileDirectory">The TIFF image info.</param>
    /// <param name="rect">The region to decode.</param>
    /// <returns>Instance of the decoder, or <c>null</c> if the layout is not supported.</returns>
    private IBinaryEntry CreateSeparatedDecoder(TiffInfo tiffImageFileDirectory, Rectangle rect)
    {
        // Every branch needs at least four samples. Associated alpha decodes only 8-bit samples,
        // unspecified alpha adds a rescaling fallback, unassociated alpha needs five 8-bit
        // samples, and other layouts return null.
        IBinaryEntry visitor = null;
        ushort[] bitsPerSample = tiffImageFileDirectory.BitsPerSample;
        int nbands = IsTiled() ? GetTileWidth() : _prevWidth;
        int nrows = IsTiled() ? GetTileHeight() : GetImageHeight();

        if (tiffImageFileDirectory.AlphaAssociated == TiffAlphaStorage.Associated && bitsPerSample.Length >= 4)
        {
            int bitsPerCMYKPixel = tiffImageFileDirectory.BitsPerPixel;
            if (
                bitsPerCMYKPixel >= 32 && bitsPerCMYKPixel % 8 == 0 && bitsPerSample[0] == 8 && bitsPerSample[1] == 8
                && bitsPerSample[2] == 8 && bitsPerSample[3] == 8)
            {
                if (tiffImageFileDirectory.Predictor == TiffPredictor.Horizontal)
                {
                    visitor = new PsdRowDecoder(
                        tiffImageFileDirectory.InkSet, tiffImageFileDirectory.BitsPerPixel, nbands, nrows, rect);
                }
                else
                {
                    visitor = new RawPixelDecoder(tiffImageFileDirectory.InkSet, tiffImageFileDirectory.BitsPerPixel, nbands, nrows, rect);
                }
            }
        }
        else if (tiffImageFileDirectory.AlphaAssociated == TiffAlphaStorage.Unspecified && bitsPerSample.Length >= 4)
        {
            int bitsPerPixel = tiffImageFileDirectory.BitsPerPixel;
            if (bitsPerPixel >= 32 && bitsPerPixel % 8 == 0 && bitsPerSample[0] == 8 && bitsPerSample[1] == 8
                && bitsPerSample[2] == 8 && bitsPerSample[3] == 8)
            {
                if (tiffImageFileDirectory.Predictor == TiffPredictor.Horizontal)
                {
                    visitor = new SeparatedRgbaPredictorDecoder(tiffImageFileDirectory.InkSet, tiffImageFileDirectory.BitsPerPixel, nbands, nrows, rect);
                }
                else
                {
                    visitor = new ArgbRowReader2(tiffImageFileDirectory.InkSet, tiffImageFileDirectory.BitsPerPixel, nbands, nrows, rect);
                }
            }
            else
            {
                // Non-8-bit samples with unspecified alpha are rescaled per sample using
                // GetSampleScales.
                visitor = new RowPixelDecoder(
                    tiffImageFileDirectory.InkSet,
                    tiffImageFileDirectory.BitsPerPixel,
                    nbands,
                    nrows,
                    rect,
                    GetBitDepthScaling(tiffImageFileDirectory, bitsPerSample, GetSampleScales(bitsPerSample)));
            }
        }
        else if (tiffImageFileDirectory.AlphaAssociated == TiffAlphaStorage.Unassociated && bitsPerSample.Length > 4
                 && bitsPerSample[0] == 8 && bitsPerSample[1] == 8 && bitsPerSample[2] == 8
                 && bitsPerSample[3] == 8 && bitsPerSample[4] == 8)
        {
            // CMYK TIFF with ignored 5th channel
            if (tiffImageFileDirectory.Predictor == TiffPredictor.Horizontal)
            {
                visitor = new SumFilterDecoder(tiffImageFileDirectory.InkSet, tiffImageFileDirectory.BitsPerPixel, nbands, nrows, rect);
            }
            else
            {
                visitor = new CmykPixelLoader(tiffImageFileDirectory.InkSet, tiffImageFileDirectory.BitsPerPixel, nbands, nrows, rect);
            }
        }

        return visitor;
    }

    private IBinaryEntry CreateLabDecoder(TiffInfo tiffImageFileDirectory, Rectangle rect)
    {
        // Lab decoding needs at least three samples and unspecified alpha storage. 8-bit samples
        // get dedicated decoders, other depths a rescaling one, and any other layout returns null.
        IBinaryEntry visitor = null;
        ushort[] bitsPerSample = tiffImageFileDirectory.BitsPerSample;
        int nbands = IsTiled() ? GetTileWidth() : _prevWidth;
        int nrows = IsTiled() ? GetTileHeight() : GetImageHeight();

        if (bitsPerSample.Length >= 3 && tiffImageFileDirectory.AlphaAssociated == TiffAlphaStorage.Unspecified)
        {
            int bitsPerPixel = tiffImageFileDirectory.BitsPerPixel;
            if (bitsPerPixel >= 24 && bitsPerPixel % 8 == 0 && bitsPerSample[0] == 8 && bitsPerSample[1] == 8 && bitsPerSample[2] == 8)
            {
                if (tiffImageFileDirectory.Predictor == TiffPredictor.Horizontal)
                {
                    visitor = new RgbDeltaDecoder(tiffImageFileDirectory.BitsPerPixel, nbands, nrows, rect);
                }
                else
                {
                    visitor = new CieLabPixelConverter(tiffImageFileDirectory.BitsPerPixel, nbands, nrows, rect);
                }
            }
            else
            {
                visitor = new LabImageDecoder(tiffImageFileDirectory.BitsPerPixel, nbands, nrows, rect, GetBitDepthScaling(tiffImageFileDirectory, bitsPerSample, GetSampleScales(bitsPerSample)));
            }
        }

        return visitor;
    }

    /// <summary>
    /// Gets the decoder for YCbCr.
    /// </summary>
    /// <param name="tiffImageFileDirectory">The TIFF image info.</param>
    /// <param name="rect">The region to decode.</param>
    /// <returns>Instance of the decoder, or <c>null</c> if the layout is not supported.</returns>
    private IBinaryEntry CreateYCbCrDecoder(TiffInfo tiffImageFileDirectory, Rectangle rect)
    {
        // Uses the same selection rules as the Lab factory, and each decoder here also receives
        // the full image info.
        IBinaryEntry visitor = null;
        ushort[] bitsPerSample = tiffImageFileDirectory.BitsPerSample;
        int nbands = IsTiled() ? GetTileWidth() : _prevWidth;
        int nrows = IsTiled() ? GetTileHeight() : GetImageHeight();

        if (bitsPerSample.Length >= 3 && tiffImageFileDirectory.AlphaAssociated == TiffAlphaStorage.Unspecified)
        {
            int bitsPerPixelPixel = tiffImageFileDirectory.BitsPerPixel;
            if (bitsPerPixelPixel >= 24 && bitsPerPixelPixel % 8 == 0 && bitsPerSample[0] == 8 && bitsPerSample[1] == 8 && bitsPerSample[2] == 8)
            {
                if (tiffImageFileDirectory.Predictor == TiffPredictor.Horizontal)
                {
                    visitor = new ChannelDeltaDecoder(tiffImageFileDirectory.BitsPerPixel, nbands, nrows, rect, tiffImageFileDirectory);
                }
                else
                {
                    visitor = new PaletteRowDecoder(tiffImageFileDirectory.BitsPerPixel, nbands, nrows, rect, tiffImageFileDirectory);
                }
            }
            else
            {
                visitor = new IndexedRowConverter(tiffImageFileDirectory.BitsPerPixel, nbands, nrows, rect, tiffImageFileDirectory, GetBitDepthScaling(tiffImageFileDirectory, bitsPerSample, GetSampleScales(bitsPerSample)));
            }
        }

        return visitor;
    }

    private IBinaryEntry CreateFloatDecoder(Rectangle rect, TiffPhotometrics photometric)
    {
        // Bit depth comes from the image data's directory and byte order from _ifd, not from the
        // TiffInfo argument. Only MinIsBlack sets the flag, so MinIsWhite and palette images pass
        // false.
        int nbands = IsTiled() ? GetTileWidth() : _prevWidth;
        int nrows = IsTiled() ? GetTileHeight() : _prevHeight;
        bool isMinIsBlack = photometric == TiffPhotometrics.MinIsBlack;

        return new FloatPixelDecoder(GetImageData().GetDirectory().GetBitsPerPixel(), nbands, nrows, rect, _ifd.GetByteOrder(), isMinIsBlack);
    }

    protected double[] GetSampleScales(ushort[] bitsPerSample)
    {
        // Maps each sample's maximum to 255 as 255 / (2^bits - 1); e.g. 8 bits gives 1.0, 4 bits
        // gives 17.0 and 16 bits about 0.00389.
        double[] scales = new double[bitsPerSample.Length];
        for (int i = 0; i < scales.Length; i++)
        {
            scales[i] = 255d / (Math.Pow(2d, bitsPerSample[i]) - 1d);
        }

        return scales;
    }

    private IDecompressor GetBitDepthScaling(TiffInfo tiffImageFileDirectory, ushort[] bitsPerSample, double[] scales)
    {
        IDecompressor decompressor;
        // The predictor test here matches the one the callers use to choose between their own
        // decoders. Both helpers receive the same depths and scales.
        if (tiffImageFileDirectory.Predictor == TiffPredictor.Horizontal)
        {
            decompressor = new IndexedBuffer(bitsPerSample, scales);
        }
        else
        {
            decompressor = new BitDepthReducer(bitsPerSample, scales);
        }

        return decompressor;
    }
    #endregion
}
