/*
 * Checks whether a TIFF image's options describe data that can be decoded. The constructor copies
 * bits per sample, photometric interpretation, alpha storage, compression, colour map and alpha
 * presence into fields. HasFlag then validates them in two stages: first the photometric
 * interpretation against the sample count, colour map and YCbCr subsampling, then the compression
 * against the photometric interpretation and sample layout. When silent is true a failed rule
 * returns false; otherwise it throws TiffImageException, mostly with a TiffOptionsError code. The
 * YCbCr and tile checks read the options object at call time rather than the copied fields.
 */
using ZenviNor.FileFormats.Tiff;
using System;
using ZenviNor.FileFormats.Tiff.Enums;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.ImageOptions;
using ZenviNor.FileFormats.Tiff.Blocks;

internal class PhotometricBase : IFlagProvider
{
    /// <summary>
    /// The bits per sample
    /// </summary>
    protected ushort[] bitsPerSample;

    /// <summary>
    /// The photometric
    /// </summary>
    protected TiffPhotometrics photometric;

    /// <summary>
    /// The AlphaStorage
    /// </summary>
    protected TiffAlphaStorage alphaStorage;

    /// <summary>
    /// The compression
    /// </summary>
    protected TiffCompressions compression;

    /// <summary>
    /// The has alpha
    /// </summary>
    protected bool hasAlpha;

    /// <summary>
    /// The color map
    /// </summary>
    protected ushort[] colorMap;

    /// <summary>
    /// The parent block
    /// </summary>
    protected TiffImageOptions tiffDirectory;

    /// <summary>
    /// Initializes a new instance of the <see cref="PhotometricBase"/> class.
    /// </summary>
    /// <exception cref="ArgumentNullException">options</exception>
    public PhotometricBase(TiffImageOptions options)
    {
        // A null options object is rejected up front, because every field below and the later
        // YCbCr checks read from it.
        if (options == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923748005));
        }

        // HasFlag treats the array's length as the number of samples per pixel and each element as
        // that sample's bit depth.
        this.bitsPerSample = options.GetBitsPerSample();
        this.photometric = options.GetPhotometric();
        this.alphaStorage = options.GetAlphaStorage();
        this.compression = options.GetCompression();
        this.colorMap = options.GetColorMap();
        this.hasAlpha = options.HasAlphaChannel();
        // Kept so HasFlag can read subsampling, dimensions, predictor, strip and tile values, none
        // of which are stored in fields.
        this.tiffDirectory = options;
    }

    /// <summary>
    /// Verifies this block.
    /// </summary>
    /// <returns>
    /// true in case block data fit to rgba image; otherwise, false
    /// </returns>
    /// <exception cref="TiffImageException">Thrown if block verification failed.</exception>
    public virtual bool HasFlag(bool silent)
    {
        // First stage: the sample layout must fit the photometric interpretation. A case that
        // breaks out moves on to the compression stage.
        switch (this.photometric)
        {
            case TiffPhotometrics.MinIsWhite:
            case TiffPhotometrics.MinIsBlack:
                // Grayscale in either polarity needs exactly one sample, so a two-sample
                // gray-plus-alpha layout fails here.
                if (this.bitsPerSample.Length != 1)
                {
                    if (silent)
                    {
                        return false;
                    }

                    throw new TiffImageException(ResourceStrings2.GetString(-923753966), TiffOptionsError.PhotometricSppMismatch);
                }

                break;
            case TiffPhotometrics.Rgb:
                // Three or more samples pass, so RGB with an extra alpha sample (length 4) is
                // accepted.
                if (this.bitsPerSample.Length < 3)
                {
                    if (silent)
                    {
                        return false;
                    }

                    throw new TiffImageException(ResourceStrings2.GetString(-923747814), TiffOptionsError.PhotometricSppMismatch);
                }

                break;
            case TiffPhotometrics.Palette:
                if (this.bitsPerSample.Length != 1)
                {
                    if (silent)
                    {
                        return false;
                    }

                    throw new TiffImageException(ResourceStrings2.GetString(-923748064), TiffOptionsError.PhotometricSppMismatch);
                }

                {
                    var palette = this.colorMap;
                    // A palette image fails without a colour map, and the map's length must match
                    // the index bit depth.
                    if (palette == null)
                    {
                        if (silent)
                        {
                            return false;
                        }

                        throw new TiffImageException(ResourceStrings2.GetString(-923747608), TiffOptionsError.NoColorMap);
                    }

                    // For 8-bit indices this is 3 * 256 = 768 entries; for 4-bit indices it is 3 *
                    // 16 = 48.
                    var expectedLength = (int)(3 * Math.Pow(2, this.bitsPerSample[0]));
                    if (palette.Length != expectedLength)
                    {
                        if (silent)
                        {
                            return false;
                        }

                        throw new TiffImageException(ResourceStrings2.GetString(-923747744), TiffOptionsError.ColorMapLengthInvalid);
                    }
                }

                break;
            case TiffPhotometrics.Ycbcr:
                // YCbCr requires exactly three samples, so an added alpha sample makes it fail.
                if (this.bitsPerSample.Length != 3)
                {
                    if (silent)
                    {
                        return false;
                    }

                    throw new TiffImageException(ResourceStrings2.GetString(-923747399), TiffOptionsError.PhotometricSppMismatch);
                }

                // The subsampling, dimension, predictor and strip checks apply only outside JPEG
                // and OJPEG. Those two go straight to the compression stage.
                if (this.compression != TiffCompressions.Jpeg && this.compression != TiffCompressions.Ojpeg)
                {
                    var subSampling = this.tiffDirectory.GetYcbcrSubSampling();
                    // Requires exactly two factors, each 1, 2 or 4, with the vertical factor not
                    // above the horizontal one. For example, (2,1) and (4,4) pass, while (1,2) and
                    // (3,1) fail.
                    if (subSampling.Length != 2
                        || (subSampling[0] != 1 && subSampling[0] != 2 && subSampling[0] != 4)
                        || (subSampling[1] != 1 && subSampling[1] != 2 && subSampling[1] != 4)
                        || subSampling[1] > subSampling[0])
                    {
                        if (silent)
                        {
                            return false;
                        }

                        throw new TiffImageException(string.Format(ResourceStrings2.GetString(-923747546), subSampling[0], subSampling[1]));
                    }

                    var horizontal = subSampling[0];
                    var vertical = subSampling[1];
                    // The width must divide evenly by the horizontal factor: width 100 with factor
                    // 2 passes, and 101 fails.
                    if (this.tiffDirectory.GetImageWidth() % horizontal != 0)
                    {
                        if (silent)
                        {
                            return false;
                        }

                        throw new TiffImageException(string.Format(ResourceStrings2.GetString(-923747119), this.tiffDirectory.GetImageWidth(), horizontal));
                    }

                    // The same rule applies to the image length and the vertical factor.
                    if (this.tiffDirectory.GetImageLength() % vertical != 0)
                    {
                        if (silent)
                        {
                            return false;
                        }

                        throw new TiffImageException(string.Format(ResourceStrings2.GetString(-923747204), this.tiffDirectory.GetImageLength(), vertical));
                    }

                    // The horizontal predictor is refused for YCbCr data in this branch.
                    if (this.tiffDirectory.GetPredictor() == TiffPredictor.Horizontal)
                    {
                        if (silent)
                        {
                            return false;
                        }

                        throw new TiffImageException(ResourceStrings2.GetString(-923746842));
                    }

                    {
                        var rowsPerStrip = this.tiffDirectory.GetRowsPerStrip();
                        // Rows per strip must be a multiple of the vertical factor: 16 with factor
                        // 2 passes and 15 fails. A value of uint.MaxValue skips this test.
                        if (rowsPerStrip != uint.MaxValue && rowsPerStrip % vertical != 0)
                        {
                            if (silent)
                            {
                                return false;
                            }

                            throw new TiffImageException(string.Format(ResourceStrings2.GetString(-923746910), rowsPerStrip, vertical));
                        }

                        // Only None, Lzw and Deflate are allowed here. YCbCr data compressed with
                        // AdobeDeflate or Packbits is therefore rejected, even though the second
                        // stage accepts those codecs.
                        switch (this.compression)
                        {
                            case TiffCompressions.None:
                            case TiffCompressions.Lzw:
                            case TiffCompressions.Deflate:
                                // Untiled data needs no tile checks.
                                var hasTiles = this.tiffDirectory.HasTileData();
                                if (!hasTiles)
                                {
                                    break;
                                }

                                {
                                    // Each tile size is taken from the first ushort of its tag
                                    // value and must be a multiple of the matching factor; for
                                    // example, tile width 16 with factor 4 passes.
                                    var tileWidth = (this.tiffDirectory.FindTag(TiffTags.TileWidth).Value as ushort[])[0];
                                    if ((tileWidth % horizontal) != 0)
                                    {
                                        if (silent)
                                        {
                                            return false;
                                        }

                                        throw new TiffImageException(string.Format(ResourceStrings2.GetString(-923747047), tileWidth, horizontal));
                                    }

                                    var tileLength = (this.tiffDirectory.FindTag(TiffTags.TileLength).Value as ushort[])[0];
                                    if ((tileLength % vertical) != 0)
                                    {
                                        if (silent)
                                        {
                                            return false;
                                        }

                                        throw new TiffImageException(string.Format(ResourceStrings2.GetString(-923746678), tileLength, vertical));
                                    }
                                }

                                break;
                            default:
                                if (silent)
                                {
                                    return false;
                                }

                                throw new TiffImageException(string.Format(ResourceStrings2.GetString(-923747034), this.compression));
                        }
                    }
                }

                break;
            case TiffPhotometrics.Separated:
                // Separated data counts as unfit in silent mode. Without silent it is not rejected
                // here, and only the compression stage judges it.
                if (silent)
                {
                    return false;
                }

                break;
            case TiffPhotometrics.Mask:
                // Mask and any unlisted photometric value are rejected in both modes: silent
                // returns false, otherwise an exception names the value.
                if (silent)
                {
                    return false;
                }

                throw new TiffImageException(string.Format(ResourceStrings2.GetString(-923746758), this.photometric));
            default:
                if (silent)
                {
                    return false;
                }

                throw new TiffImageException(string.Format(ResourceStrings2.GetString(-923746758), this.photometric));
        }

        // Second stage: the compression must suit the photometric interpretation and sample layout
        // that passed the first stage.
        switch (this.compression)
        {
            // These codecs add no constraints of their own.
            case TiffCompressions.None:
            case TiffCompressions.Lzw:
            case TiffCompressions.AdobeDeflate:
            case TiffCompressions.Packbits:
            case TiffCompressions.Deflate:
                break;

            case TiffCompressions.CcittRle:
            case TiffCompressions.CcittRleW:
            case TiffCompressions.CcittFax3:
            case TiffCompressions.CcittFax4:
                // The CCITT codecs need one sample, a grayscale photometric interpretation and a
                // bit depth of exactly 1. For example, MinIsWhite with 8 bits fails at the depth
                // check.
                if (this.bitsPerSample.Length != 1)
                {
                    if (silent)
                    {
                        return false;
                    }

                    throw new TiffImageException(string.Format(ResourceStrings2.GetString(-923746311), this.compression), TiffOptionsError.CompressionSppMismatch);
                }

                if (this.photometric != TiffPhotometrics.MinIsBlack && this.photometric != TiffPhotometrics.MinIsWhite)
                {
                    if (silent)
                    {
                        return false;
                    }

                    throw new TiffImageException(string.Format(ResourceStrings2.GetString(-923746382), this.compression), TiffOptionsError.PhotometricCompressionMismatch);
                }

                if (this.bitsPerSample[0] != 1)
                {
                    if (silent)
                    {
                        return false;
                    }

                    throw new TiffImageException(string.Format(ResourceStrings2.GetString(-923746481), this.compression), TiffOptionsError.CompressionSppMismatch);
                }

                break;
            case TiffCompressions.Jpeg:
            case TiffCompressions.Ojpeg:
                // The JPEG variants accept MinIsBlack, RGB and YCbCr, so MinIsWhite or Palette
                // data fails here.
                if (this.photometric != TiffPhotometrics.MinIsBlack && this.photometric != TiffPhotometrics.Rgb && this.photometric != TiffPhotometrics.Ycbcr)
                {
                    if (silent)
                    {
                        return false;
                    }

                    throw new TiffImageException(string.Format(ResourceStrings2.GetString(-923746502), this.compression), TiffOptionsError.PhotometricCompressionMismatch);
                }

                // Unspecified alpha storage is not supported under JPEG.
                if (this.hasAlpha && this.alphaStorage == TiffAlphaStorage.Unspecified)
                {
                    if (silent)
                    {
                        return false;
                    }

                    throw new TiffImageException(string.Format(ResourceStrings2.GetString(-923750185), this.compression), TiffOptionsError.NotSupportedAlphaStorage);
                }

                break;

            default:
                // Any compression outside the cases above is rejected.
                if (silent)
                {
                    return false;
                }

                throw new TiffImageException(string.Format(ResourceStrings2.GetString(-923750264), this.compression));
        }

        // Reached only when neither stage returned false or threw.
        return true;
    }

    /// <summary>
    /// Test function to check PredictorColumnFilter
    /// </summary>
    public static string FormatUshortArray(ushort[] values)
    {
        // Builds a bracketed list. The builder starts with a resource prefix, and each value is
        // formatted with a resource format string and followed by a comma.
        var builder = new System.Text.StringBuilder(ResourceStrings2.GetString(-923276259));
        foreach (var value in values)
        {
            builder.Append(value.ToString(ResourceStrings2.GetString(-923316585)));
            builder.Append(',');
        }

        // The trailing comma is overwritten, so for two values the text ends with the first value,
        // a comma, the second value and ']'.
        builder[builder.Length - 1] = ']';
        return builder.ToString();
    }
}
