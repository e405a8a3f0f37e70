/*
 * Checks TIFF save options before writing. The constructor copies the photometric, compression,
 * sample, alpha and color map settings into fields. Check tests them in three stages: the planar
 * and strip layout, then the photometric type against sample counts, color map and YCbCr
 * subsampling, then the compression against the photometric type. The flag passed to Check picks
 * the mode: when true, failures turn the result false; when false, they throw TiffImageException
 * or, for the layout, NotSupportedException.
 */
using System;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;

internal class TiffOptionsValidator : IFlagQuery
{
    /// <summary>
    /// Its length is taken as samples per pixel and each entry as the bits of one sample; the
    /// palette and CCITT checks read the first entry.
    /// </summary>
    protected ushort[] BitsPerSample;
    protected TiffPhotometrics Photometric;
    protected TiffAlphaStorage m_alphaStorage;
    protected TiffCompressions m_compression;
    /// <summary>
    /// Used together with m_alphaStorage, and only in the JPEG check.
    /// </summary>
    protected bool m_isExtraSamplesPresent;
    protected ushort[] m_colorMap;
    /// <summary>
    /// Kept for the settings not copied into fields, such as dimensions, subsampling, predictor,
    /// rows per strip and tile tags.
    /// </summary>
    protected TiffOptions Options;

    /// <summary>
    /// Throws ArgumentNullException for null options. The other fields are read from options here,
    /// once, so Check uses their values as of construction rather than reading them again.
    /// </summary>
    public TiffOptionsValidator(TiffOptions options)
    {
        if (options == null)
        {
            throw new ArgumentNullException(nameof(options));
        }
        BitsPerSample = options.BitsPerSample;
        Photometric = options.Photometric;
        m_alphaStorage = options.AlphaStorage;
        m_compression = options.Compression;
        m_colorMap = options.ColorMap;
        m_isExtraSamplesPresent = options.IsExtraSamplesPresent;
        Options = options;
    }

    /// <summary>
    /// Performs validation of tags and settings from the image save options.
    /// </summary>
    /// <param name="originalMetadataValidation">If <see langword="true"/> most invalid settings make the result
    /// <see langword="false"/>, otherwise they raise exceptions.</param> 
    /// <exception cref="TiffImageException"/>
    /// <returns><see langword="true"/> if the settings are valid.</returns>
    public virtual bool Check(bool originalMetadataValidation)
    {
        // Starts from the layout check: true for contiguous planar data, and false only in the
        // result mode, since in the throwing mode a failing layout throws there.
        var result = IsTiledAndShouldThrowError(Options, originalMetadataValidation);
        // Each branch follows one pattern: in the result mode a failure sets result false and the
        // tests after it in the same chain are skipped; otherwise it throws, with an error code
        // where one is given.
        switch (Photometric)
        {
            case TiffPhotometrics.Palette:
                // Palette data needs exactly one sample per pixel before the color map is looked
                // at.
                if (BitsPerSample.Length != 1)
                {
                    if (originalMetadataValidation)
                    {
                        result = false;
                    }
                    else
                    {
                        throw new TiffImageException(
                            "Photometric 'Palette' require samples per pixel to be 1",
                            TiffOptionsError.PhotometricSppMismatch);
                    }
                }
                else
                {
                    var colormap = m_colorMap;
                    // A palette image needs a color map; without one the length test is not
                    // reached.
                    if (colormap == null)
                    {
                        if (originalMetadataValidation)
                        {
                            result = false;
                        }
                        else
                        {
                            throw new TiffImageException(
                                "ColorMap required for palette color",
                                TiffOptionsError.NoColorMap);
                        }
                    }
                    else
                    {
                        // The map holds red, green and blue tables of 2^bits entries each: 8 bits
                        // give 3 * 256 = 768 values, and 4 bits give 48.
                        int expectedColorMapLength = (int)(3 * Math.Pow(2, BitsPerSample[0]));
                        if (colormap.Length != expectedColorMapLength)
                        {
                            if (originalMetadataValidation)
                            {
                                result = false;
                            }
                            else
                            {
                                throw new TiffImageException(
                                    "The colormap length should be 3 * 2^(bits per sample)",
                                    TiffOptionsError.ColorMapLengthInvalid);
                            }
                        }
                    }
                }

                break;

            // MinIsWhite and MinIsBlack share the same sample rule.
            case TiffPhotometrics.MinIsWhite:
            case TiffPhotometrics.MinIsBlack:
                {
                    // Two samples are still allowed when half the bits per pixel is 16, for
                    // example 32 bits per pixel; any other count but one fails.
                    var minIsBlackIsWhite16GrayScale = 
                        BitsPerSample.Length == 2 && Options.BitsPerPixel / 2 == 16;
                    if (BitsPerSample.Length != 1 && !minIsBlackIsWhite16GrayScale)
                    {
                        if (originalMetadataValidation)
                        {
                            result = false;
                        }
                        else
                        {
                            throw new TiffImageException(
                                "Photometric 'MinIsWhite/Black' require samples count to be 1",
                                TiffOptionsError.PhotometricSppMismatch);
                        }
                    }
                }
                break;

            case TiffPhotometrics.Rgb:
                // At least three samples are needed; more, such as an extra alpha sample, pass.
                if (BitsPerSample.Length < 3)
                {
                    if (originalMetadataValidation)
                    {
                        result = false;
                    }
                    else
                    {
                        throw new TiffImageException(
                            "Photometric 'RGB' require samples count can not be less than 3",
                            TiffOptionsError.PhotometricSppMismatch);
                    }
                }
                break;

            case TiffPhotometrics.Ycbcr:
                // YCbCr needs three or more samples; with JPEG or old-style JPEG compression the
                // subsampling, size and strip tests below are skipped.
                if (BitsPerSample.Length < 3)
                {
                    if (originalMetadataValidation)
                    {
                        result = false;
                    }
                    else
                    {
                        throw new TiffImageException(
                            "Photometric 'YCbCr' require samples count can not be less than 3",
                            TiffOptionsError.PhotometricSppMismatch);
                    }
                }
                else if (m_compression != TiffCompressions.Jpeg && m_compression != TiffCompressions.Ojpeg)
                {
                    // From here each test runs only when the one before it passed, so only the
                    // first problem is reported or counted.
                    var samples = Options.YCbCrSubsampling;

                    // Length is tested first so the indexes stay in range. Each factor must be 1,
                    // 2 or 4, and the vertical one may not exceed the horizontal one: (2,1)
                    // passes, (1,2) fails.
                    if (samples.Length != 2 || samples[0] != 1 && samples[0] != 2 && samples[0] != 4 ||
                          (samples[1] != 1 && samples[1] != 2 && samples[1] != 4 || samples[1] > samples[0]))
                    {
                        if (originalMetadataValidation)
                        {
                            result = false;
                        }
                        else
                        {
                            throw new TiffImageException(
                                $"Subsampling ({string.Join(", ", samples)}) is not (1,1), (2,2), (4,1) or (2,1)");
                        }
                    }
                    else
                    {
                        ushort subSampleX = samples[0];
                        ushort subSampleY = samples[1];

                        // Width and length must divide by the horizontal and vertical factors:
                        // width 101 with factor 2 fails, while 100 passes.
                        if (Options.ImageWidth % subSampleX != 0)
                        {
                            if (originalMetadataValidation)
                            {
                                result = false;
                            }
                            else
                            {
                                throw new TiffImageException(
                                    $"Image width ({Options.ImageWidth}) must be multiple of subsampling X ({subSampleX})");
                            }
                        }
                        else if (Options.ImageLength % subSampleY != 0)
                        {
                            if (originalMetadataValidation)
                            {
                                result = false;
                            }
                            else
                            {
                                throw new TiffImageException(
                                    $"Image length ({Options.ImageLength}) must be multiple of subsampling Y ({subSampleY})");
                            }
                        }
                        else if (Options.Predictor == TiffPredictor.Horizontal)
                        {
                            // With YCbCr the horizontal predictor is rejected; other predictor
                            // values pass.
                            if (originalMetadataValidation)
                            {
                                result = false;
                            }
                            else
                            {
                                throw new TiffImageException(
                                    "Predictor != 'TiffPredictor.Horizontal' when photometric is 'YCbCr'");
                            }
                        }
                        else
                        {
                            uint rowsPerStrip = Options.RowsPerStrip;
                            // uint.MaxValue skips this test. Any other strip height must divide by
                            // the vertical factor: with factor 2, 16 rows pass and 15 fail.
                            if (rowsPerStrip != uint.MaxValue && rowsPerStrip % subSampleY != 0)
                            {
                                if (originalMetadataValidation)
                                {
                                    result = false;
                                }
                                else
                                {
                                    throw new TiffImageException(
                                        $"Rows per strip ({rowsPerStrip}) must be multiple of subsampling Y ({subSampleY})");
                                }
                            }
                            else
                            {
                                TiffCompressions compressionType = m_compression;

                                // YCbCr without JPEG accepts only no compression, LZW or Deflate;
                                // AdobeDeflate, Packbits and the rest go to the default branch and
                                // fail.
                                switch (compressionType)
                                {
                                    case TiffCompressions.None:
                                    case TiffCompressions.Lzw:
                                    case TiffCompressions.Deflate:
                                        // Strips need no further test here; tiled images have
                                        // their tile sizes checked against the factors.
                                        if (Options.IsTiled)
                                        {
                                            // Expects the TileWidth tag to hold a ushort array and
                                            // uses its first entry; the same holds for TileLength
                                            // below.
                                            ushort tileWidth = (Options.GetTagByType(TiffTags.TileWidth)
                                                .Value as ushort[])[0];
                                            if (tileWidth % subSampleX != 0)
                                            {
                                                if (originalMetadataValidation)
                                                {
                                                    result = false;
                                                }
                                                else
                                                {
                                                    throw new TiffImageException(
                                                        $"Tile width ({tileWidth}) must be multiple of subsampling X ({subSampleX})");
                                                }
                                            }
                                            else
                                            {
                                                // Tile height is only checked once the width has
                                                // passed.
                                                ushort tileHeight =
                                                    (Options.GetTagByType(TiffTags.TileLength).Value as ushort[])[0];
                                                if (tileHeight % subSampleY != 0)
                                                {
                                                    if (originalMetadataValidation)
                                                    {
                                                        result = false;
                                                    }
                                                    else
                                                    {
                                                        throw new TiffImageException(
                                                            $"Tile height ({tileHeight}) must be multiple of subsampling Y ({subSampleY})");
                                                    }
                                                }
                                            }
                                        }

                                        break;

                                    default:
                                        if (originalMetadataValidation)
                                        {
                                            result = false;
                                        }
                                        else
                                        {
                                            throw new TiffImageException(
                                                $"YCbCr not allowed for compression ({compressionType})");
                                        }
                                        break;
                                }
                            }
                        }
                    }
                }
                break;

            case TiffPhotometrics.Separated:
                // Separated data fails only in the result mode; in the throwing mode it passes on
                // to the compression check.
                if (originalMetadataValidation)
                {
                    result = false;
                }
                break;

            case TiffPhotometrics.Mask:
            default:
                // Mask and any other photometric value cannot be saved.
                if (originalMetadataValidation)
                {
                    result = false;
                }
                else
                {
                    throw new TiffImageException(
                        $"Photometric {Photometric} not supported for Save operations");
                }
                break;
        }

        // check that compression type is a valid combination with photometric type
        if (result)
        {
            // Skipped once result is false, so in the result mode only the first failing stage
            // decides.
            switch (m_compression)
            {
                // These compressions accept any photometric type and sample layout.
                case TiffCompressions.None:
                case TiffCompressions.Lzw:
                case TiffCompressions.AdobeDeflate:
                case TiffCompressions.Packbits:
                case TiffCompressions.Deflate:
                    break;

                case TiffCompressions.CcittRle:
                case TiffCompressions.CcittFax3:
                case TiffCompressions.CcittFax4:
                case TiffCompressions.CcittRleW:
                    // CCITT compressions need, in this order, one sample, a MinIsBlack or
                    // MinIsWhite photometric, and one bit per sample; the first unmet condition
                    // decides.
                    if (BitsPerSample.Length != 1)
                    {
                        if (originalMetadataValidation)
                        {
                            result = false;
                        }
                        else
                        {
                            throw new TiffImageException(
                                $"Compression {m_compression} can not have different value than 1 for samples per pixel",
                                TiffOptionsError.CompressionSppMismatch);
                        }
                    }
                    else if (Photometric != TiffPhotometrics.MinIsBlack && Photometric != TiffPhotometrics.MinIsWhite)
                    {
                        if (originalMetadataValidation)
                        {
                            result = false;
                        }
                        else
                        {
                            throw new TiffImageException(
                                $"Compression {m_compression} can not have different photometric value than {TiffPhotometrics.MinIsBlack}",
                                TiffOptionsError.PhotometricCompressionMismatch);
                        }
                    }
                    else if (BitsPerSample[0] != 1)
                    {
                        // A single sample wider than one bit still fails, for example 8-bit
                        // grayscale with CCITT.
                        if (originalMetadataValidation)
                        {
                            result = false;
                        }
                        else
                        {
                            throw new TiffImageException(
                                $"Compression {m_compression} can not have BitsPerSample different from 1.",
                                TiffOptionsError.CompressionSppMismatch);
                        }
                    }

                    break;

                case TiffCompressions.Ojpeg:
                case TiffCompressions.Jpeg:
                    // JPEG variants need MinIsBlack, RGB or YCbCr; MinIsWhite and Palette fail
                    // here.
                    if (Photometric != TiffPhotometrics.MinIsBlack && Photometric != TiffPhotometrics.Rgb &&
                          Photometric != TiffPhotometrics.Ycbcr)
                    {
                        if (originalMetadataValidation)
                        {
                            result = false;
                        }
                        else
                        {
                            throw new TiffImageException(
                                $"Compression {m_compression} only allowed with photometric '{TiffPhotometrics.MinIsBlack}' or '{TiffPhotometrics.Rgb}' or '{TiffPhotometrics.Ycbcr}'",
                                TiffOptionsError.PhotometricCompressionMismatch);
                        }
                    }
                    else if (m_isExtraSamplesPresent && m_alphaStorage == TiffAlphaStorage.Unspecified)
                    {
                        // Extra samples with unspecified alpha storage are rejected; extra samples
                        // with another alpha storage, or none at all, pass.
                        if (originalMetadataValidation)
                        {
                            result = false;
                        }
                        else
                        {
                            throw new TiffImageException(
                                $"Compression {m_compression} only allowed with no alpha storage",
                                TiffOptionsError.NotSupportedAlphaStorage);
                        }
                    }

                    break;

                default:
                    // Any other compression value is unsupported for saving.
                    if (originalMetadataValidation)
                    {
                        result = false;
                    }
                    else
                    {
                        throw new TiffImageException($"Compression type {m_compression} is not supported");
                    }
                    break;
            }
        }

        // In the throwing mode this is always true, as every failure throws instead.
        return result;
    }

    /// <summary>
    /// Writes the values in hexadecimal between brackets, separated by commas with no spaces: {1,
    /// 255} gives "[1,ff]" and an empty array gives "[]".
    /// </summary>
    public static string FormatSamples(ushort[] arr)
    {
        var result = new System.Text.StringBuilder("[");
        foreach (ushort num in arr)
        {
            result.Append(num.ToString("x"));
            result.Append(',');
        }
        // Removes the trailing comma, if any, then adds the closing bracket.
        if (arr.Length > 0)
        {
            result.Length--;
        }
        result.Append(']');
        return result.ToString();
    }

    /// <summary>
    /// Returns true for contiguous data. For planar data it returns true when the image fits in one
    /// strip, or is tiled and fits in one tile. Otherwise it throws NotSupportedException, unless
    /// the result mode is on, in which case it returns false.
    /// </summary>
    private static bool IsTiledAndShouldThrowError(TiffOptions to, bool originalMetadataValidation)
    {
        if (to.PlanarConfiguration == TiffPlanarConfigs.Contiguous)
        {
            return true;
        }
        
        uint imageLength = to.ImageLength;
        // Example: length 100 with 200 rows per strip passes; length 500 with 64 rows per strip
        // passes only if tiled with a tile length of at least 500.
        var useTile = to.IsTiled && imageLength <= to.TileLength || !(imageLength > to.RowsPerStrip);
        if (!useTile && !originalMetadataValidation)
        {
            throw new NotSupportedException(
                "PlanarConfig=Planar only supported for images that can still be tiled after scanlines split");
        }

        return useTile;
    }
}
