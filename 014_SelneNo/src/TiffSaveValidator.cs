/*
 * Decides whether a set of TIFF save options forms a combination the writer accepts. The
 * constructor reads the relevant option values into protected fields, and SetFlag runs three
 * stages: a planar-configuration check, a check chosen by the photometric model, and then a
 * compression check only if nothing has failed so far. Each failing check either throws or, when
 * silent is true, clears the result flag and lets the method go on. FormatValues is a standalone
 * helper that renders a bits-per-sample array as bracketed text.
 */
using SelneNo.ImageOptions;

using SelneNo.FileFormats.Tiff.Enums;

using SelneNo.CoreExceptions.ImageFormats;

using System;
using System.Text;

/// <summary>
/// Subclasses can override SetFlag and reach the option values through the protected fields filled
/// by the constructor.
/// </summary>
internal class TiffSaveValidator : IFlagSetter
{
    /// <summary>
    /// The number of entries is used as the samples-per-pixel count, and the first entry as the bit
    /// depth for palette and fax checks.
    /// </summary>
    protected ushort[] BitsPerSample;

    protected TiffPhotometrics Photometric;

    protected TiffAlphaStorage AlphaStorage;

    protected TiffCompressions Compression;

    protected bool ExtraSamplesPresent;

    protected ushort[] ColorMap;

    /// <summary>
    /// Kept for the values that are not copied into fields, such as BitsPerPixel, YCbCrSubsampling,
    /// image sizes, Predictor, RowsPerStrip and the tile tags.
    /// </summary>
    protected TiffOptions Options;

    /// <summary>
    /// A null options object throws ArgumentNullException; otherwise the photometric, compression,
    /// alpha, color map and extra-samples settings are read from it once here.
    /// </summary>
    public TiffSaveValidator(TiffOptions tiffOptions)
    {
        if (tiffOptions == null)
        {
            throw new ArgumentNullException("tiffOptions");
        }

        this.BitsPerSample = tiffOptions.BitsPerSample;
        this.Photometric = tiffOptions.Photometric;
        this.AlphaStorage = tiffOptions.AlphaStorage;
        this.Compression = tiffOptions.Compression;
        this.ColorMap = tiffOptions.ColorMap;
        this.ExtraSamplesPresent = tiffOptions.IsExtraSamplesPresent;
        this.Options = tiffOptions;
    }

    /// <summary>
    /// With silent false, every failing check throws, so a call that returns always returns true;
    /// with silent true, nothing in this method throws TiffImageException and the result is false
    /// whenever any check ran and failed.
    /// </summary>
    public virtual bool SetFlag(bool silent)
    {
        // The planar result seeds isValid, so a silent planar failure still lets the photometric
        // checks run but skips the compression checks further down.
        var isValid = ValidateIfSeparate(Options, silent);
        // For example BitsPerSample [8,8,8] gives 3 samples per pixel, and [8] gives 1.
        int samplesPerPixel = BitsPerSample.Length;
        switch (Photometric)
        {
            // Palette image, with components read from file by color map 
            case TiffPhotometrics.Palette:
                {
                    // A palette image must have exactly one sample, whose value indexes the color
                    // map.
                    if (samplesPerPixel != 1)
                    {
                        if (silent)
                        {
                            isValid = false;
                        }
                        else
                        {
                            throw new TiffImageException("Color map can be used only for 1 component data", TiffOptionsError.PhotometricSppMismatch);
                        }
                    }
                    else
                    {
                        // The map is checked only once the single-sample rule holds, so a bad
                        // sample count is the error reported.
                        var colorMap = this.ColorMap;
                        if (colorMap == null)
                        {
                            if (silent)
                            {
                                isValid = false;
                            }
                            else
                            {
                                throw new TiffImageException("Color map is not provided", TiffOptionsError.NoColorMap);
                            }
                        }
                        else
                        {
                            // The map holds a red, green and blue entry for each possible index, 3
                            // * 2^bits; for 8 bits that is 3 * 256 = 768 values, and for 4 bits
                            // 48.
                            int mapSize = (int)(3 * Math.Pow(2, this.BitsPerSample[0]));
                            if (colorMap.Length != mapSize)
                            {
                                if (silent)
                                {
                                    isValid = false;
                                }
                                else
                                {
                                    throw new TiffImageException("ColorMap's length is invalid", TiffOptionsError.ColorMapLengthInvalid);
                                }
                            }
                        }
                    }

                    break;
                }
            // Bilevel or gray scale image
            case TiffPhotometrics.MinIsWhite:
            case TiffPhotometrics.MinIsBlack:
                {
                    // Two samples are also accepted when half of BitsPerPixel is 16: BitsPerPixel
                    // 32 gives 16 and passes, while 16 gives 8 and fails.
                    bool isGrayScale16 = samplesPerPixel == 2 && Options.BitsPerPixel / 2 == 16;
                    if (samplesPerPixel != 1 && !isGrayScale16)
                    {
                        if (silent)
                        {
                            isValid = false;
                        }
                        else
                        {
                            throw new TiffImageException("Only 1 component is supported for MinIsWhite / MinIsBlack", TiffOptionsError.PhotometricSppMismatch);
                        }
                    }

                    break;
                }
            // RGB colour model(the most commonly used model)
            // A pixel is encoded by red, blue, green component values
            case TiffPhotometrics.Rgb:
                {
                    // Three or more samples pass, so an extra fourth sample such as alpha is
                    // accepted here.
                    if (samplesPerPixel < 3)
                    {
                        if (silent)
                        {
                            isValid = false;
                        }
                        else
                        {
                            throw new TiffImageException("RGB color model must contains 3 pixel per sample", TiffOptionsError.PhotometricSppMismatch);
                        }
                    }

                    break;
                }
            // YCbCr colour model
            // Pixel is encoded by a luminance component and two chroma components
            // Original RGB color model is represented and can be obtained from YCbCr color model
            case TiffPhotometrics.Ycbcr:
                {
                    // The subsampling, size, predictor, strip and tile rules below apply only when
                    // the compression is neither Jpeg nor Ojpeg; with either of those, three or
                    // more samples is the only requirement here.
                    if (samplesPerPixel < 3)
                    {
                        if (silent)
                        {
                            isValid = false;
                        }
                        else
                        {
                            throw new TiffImageException("YCbCr color model must contains 3 pixel per sample", TiffOptionsError.PhotometricSppMismatch);
                        }
                    }
                    else if (this.Compression != TiffCompressions.Jpeg && this.Compression != TiffCompressions.Ojpeg)
                    {
                        var yCbCrSubsamping = Options.YCbCrSubsampling;
                        // sampleLenght2 is true when the array has any length other than 2.
                        var sampleLenght2 = yCbCrSubsamping.Length != 2;
                        // Indexing happens only when the length is 2, guarded by the leading
                        // negation. Each factor must be 1, 2 or 4, and the second may not exceed
                        // the first: (2,2) and (2,1) pass, while (1,2) and (3,1) fail.
                        var incorrectSample = !sampleLenght2 && ((yCbCrSubsamping[0] != 1 && yCbCrSubsamping[0] != 2 && yCbCrSubsamping[0] != 4) || (yCbCrSubsamping[1] != 1 && yCbCrSubsamping[1] != 2 && yCbCrSubsamping[1] != 4) || yCbCrSubsamping[1] > yCbCrSubsamping[0]);
                        if (sampleLenght2 || incorrectSample)
                        {
                            if (silent)
                            {
                                isValid = false;
                            }
                            else
                            {
                                // The message lists every entry, so arrays of any length are
                                // reported.
                                throw new TiffImageException($"Invalid YCbCrSubsampling: ({string.Join(",", yCbCrSubsamping)})");
                            }
                        }
                        else
                        {
                            // Both factors are now known to be 1, 2 or 4, so the divisions below
                            // never use zero.
                            var w = (ushort)yCbCrSubsamping[0];
                            var h = (ushort)yCbCrSubsamping[1];
                            var imageWidth = Options.ImageWidth;
                            // For example subsampling (2,2) with a width of 101 fails, while a
                            // width of 100 passes.
                            if (imageWidth % w != 0)
                            {
                                if (silent)
                                {
                                    isValid = false;
                                }
                                else
                                {
                                    throw new TiffImageException($"Image's width '{imageWidth}' should be divisible by {w}");
                                }
                            }
                            else
                            {
                                // The length check runs only after the width passes, so at most
                                // one size error is reported per call.
                                var imageLength = Options.ImageLength;
                                if (imageLength % h != 0)
                                {
                                    if (silent)
                                    {
                                        isValid = false;
                                    }
                                    else
                                    {
                                        throw new TiffImageException($"Image's length '{imageLength}' should be divisible by {h}");
                                    }
                                }
                                else if (Options.Predictor == TiffPredictor.Horizontal)
                                {
                                    if (silent)
                                    {
                                        isValid = false;
                                    }
                                    else
                                    {
                                        throw new TiffImageException("Predictor not supported for YCbCr color model");
                                    }
                                }
                                else
                                {
                                    var rowsPerStrip = Options.RowsPerStrip;
                                    // A RowsPerStrip of uint.MaxValue is exempt from the
                                    // divisibility rule; any other value must be a multiple of the
                                    // vertical factor, so with factor 2, 16 passes and 15 fails.
                                    if (rowsPerStrip != uint.MaxValue && rowsPerStrip % h != 0)
                                    {
                                        if (silent)
                                        {
                                            isValid = false;
                                        }
                                        else
                                        {
                                            throw new TiffImageException($"rowsPerStrip '{rowsPerStrip}' should be divisible by {h}");
                                        }
                                    }
                                    else
                                    {
                                        // Only None, Lzw and Deflate reach the tile checks;
                                        // AdobeDeflate and Packbits fall to the default branch and
                                        // are rejected for YCbCr, while Jpeg and Ojpeg never get
                                        // this far.
                                        var localCompression = Compression;
                                        switch (localCompression)
                                        {
                                            case TiffCompressions.None:
                                            case TiffCompressions.Lzw:
                                            case TiffCompressions.Deflate:
                                                // Untiled images need no further check, since the
                                                // strip rule above already covered the row grouping.
                                                if (Options.IsTiled)
                                                {
                                                    // The first element of the TileWidth tag value must
                                                    // divide evenly by the horizontal factor, for
                                                    // example 16 with factor 4.
                                                    ushort tileWidth = (Options.GetTagByType(TiffTags.TileWidth).Value as ushort[])[0];
                                                    if (tileWidth % w != 0)
                                                    {
                                                        if (silent)
                                                        {
                                                            isValid = false;
                                                            // This break leaves only the inner compression
                                                            // switch; control then reaches the break that ends
                                                            // the YCbCr case, so the tile length is not checked
                                                            // after a silent tile-width failure.
                                                            break;
                                                        }
                                                        throw new TiffImageException($"tileWidth ({tileWidth}) should be divisible by {w}");
                                                    }

                                                    ushort tileLength = (Options.GetTagByType(TiffTags.TileLength).Value as ushort[])[0];
                                                    if (tileLength % h != 0)
                                                    {
                                                        if (silent)
                                                        {
                                                            isValid = false;
                                                            break;
                                                        }
                                                        throw new TiffImageException($"tileLength ({tileLength}) should be divisible by {h}");
                                                    }
                                                }

                                                break;
                                            // Any compression other than None, Lzw or Deflate ends
                                            // YCbCr validation with a failure.
                                            default:
                                                if (silent)
                                                {
                                                    isValid = false;
                                                    break;
                                                }
                                                throw new TiffImageException($"{localCompression } compression not supported for YCbCr color model");
                                        }
                                    }
                                }
                            }
                        }
                    }

                    break;
                }
            // CMYK color model.
            // A pixel is encoded by four color values: cyan, megenta, yellow and black
            case TiffPhotometrics.Separated:
                {
                    // In silent mode a separated image is reported as invalid; a non-silent call
                    // lets it pass on to the compression checks without an error.
                    if (silent)
                    {
                        isValid = false;
                    }

                    break;
                }
            // Any photometric value outside the six listed in the message fails.
            default:
                {
                    if (silent)
                    {
                        isValid = false;
                    }
                    else
                    {
                        throw new TiffImageException($"Photometric value should be either {TiffPhotometrics.Palette}, {TiffPhotometrics.MinIsWhite}, {TiffPhotometrics.MinIsBlack}, {TiffPhotometrics.Rgb}, {TiffPhotometrics.Ycbcr} or {TiffPhotometrics.Separated}");
                    }

                    break;
                }
        }

        // In silent mode this is skipped once any earlier check has failed; in non-silent mode
        // isValid is still true here because every failure so far has thrown.
        if (isValid)
        {
            // Check compression support
            switch (Compression)
            {
                // These compressions add no further conditions.
                case TiffCompressions.None:
                case TiffCompressions.Lzw:
                case TiffCompressions.AdobeDeflate:
                case TiffCompressions.Packbits:
                case TiffCompressions.Deflate:
                    break;
                // Fax compression. Bilevel binary image must have 1 BitsPerSample
                case TiffCompressions.CcittRle:
                case TiffCompressions.CcittFax3:
                case TiffCompressions.CcittFax4:
                case TiffCompressions.CcittRleW:
                    {
                        if (samplesPerPixel != 1)
                        {
                            if (silent)
                            {
                                isValid = false;
                            }
                            else
                            {
                                throw new TiffImageException($"Invalid SampleNumber for {Compression}", TiffOptionsError.CompressionSppMismatch);
                            }
                        }
                        else if (Photometric != TiffPhotometrics.MinIsBlack && Photometric != TiffPhotometrics.MinIsWhite)
                        {
                            if (silent)
                            {
                                isValid = false;
                            }
                            else
                            {
                                throw new TiffImageException($"Compression {Compression} supports Photometrics.MinIsBlack and Photometrics.MinIsWhite only", TiffOptionsError.PhotometricCompressionMismatch);
                            }
                        }
                        else if (BitsPerSample[0] != 1)
                        {
                            if (silent)
                            {
                                isValid = false;
                            }
                            else
                            {
                                throw new TiffImageException(
                                    $"Compression {Compression} supports BitsPerSample = 1 only",
                                    TiffOptionsError.CompressionSppMismatch);
                            }
                        }

                        break;
                    }

                // Jpeg and Ojpeg accept MinIsBlack, Rgb and Ycbcr only, so MinIsWhite and Palette
                // fail here.
                case TiffCompressions.Ojpeg:
                case TiffCompressions.Jpeg:
                    {
                        if (Photometric != TiffPhotometrics.MinIsBlack && Photometric != TiffPhotometrics.Rgb && Photometric != TiffPhotometrics.Ycbcr)
                        {
                            if (silent)
                            {
                                isValid = false;
                            }
                            else
                            {
                                throw new TiffImageException($"Compression {Compression} supports Photometrics.MinIsBlack, Photometrics.Rgb, and Photometrics.Ycbcr only", TiffOptionsError.PhotometricCompressionMismatch);
                            }
                        }
                        else if (this.ExtraSamplesPresent && this.AlphaStorage == 0)
                        {
                            if (silent)
                            {
                                isValid = false;
                            }
                            else
                            {
                                throw new TiffImageException($"Compression {Compression} does not support transparency", TiffOptionsError.NotSupportedAlphaStorage);
                            }
                        }

                        break;
                    }

                // Every compression not listed above fails.
                default:
                    {
                        if (silent)
                        {
                            isValid = false;
                        }
                        else
                        {
                            throw new TiffImageException($"{Compression} compression is not supported");
                        }

                        break;
                    }
            }
        }

        return isValid;
    }
    /// <summary>
    /// Produces text such as "[8,8,8]". An empty array gives "[]".
    /// </summary>
    public static string FormatValues(ushort[] bitsPerSample)
    {
        StringBuilder sb = new StringBuilder("[");
        foreach (ushort bitsPerSamplePart in bitsPerSample)
        {
            // The D1 format writes at least one digit, so a zero entry appears as "0".
            sb.Append(bitsPerSamplePart.ToString("D1"));
            sb.Append(',');
        }

        // Drops the trailing comma, if any, before the closing bracket.
        if (bitsPerSample.Length > 0)
        {
            sb.Length--;
        }

        sb.Append(']');
        return sb.ToString();
    }
    /// <summary>
    /// A contiguous layout always passes. For any other layout the whole image must fit in one tile
    /// (when tiled) or one strip: ImageLength 500 with RowsPerStrip 500 passes, while RowsPerStrip
    /// 64 fails. The strip test applies to tiled images as well.
    /// </summary>
    private static bool ValidateIfSeparate(TiffOptions tiffOptions, bool silent)
    {
        if (tiffOptions.PlanarConfiguration == TiffPlanarConfigs.Contiguous)
        {
            return true;
        }

        uint length = (tiffOptions.ImageLength);
        bool result = ((tiffOptions.IsTiled && (length <= tiffOptions.TileLength)) ||
                       (length <= tiffOptions.RowsPerStrip));
        // This stage throws NotSupportedException rather than TiffImageException, and only when
        // silent is false.
        if (!result && !silent)
        {
            throw new NotSupportedException("Separate planar configuration is not fully supported");
        }

        return result;
    }
}
