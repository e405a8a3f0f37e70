/*
 * Reads the sample layout, photometric interpretation, compression, alpha and color map of a
 * TiffDirectory when constructed. Filter then decides whether that combination can be handled, in
 * three stages: the strip or tile layout check, checks chosen by the photometric interpretation,
 * and checks chosen by the compression. The compression checks run only if nothing has failed yet.
 * A failed check sets the result to false when lenient is true. Otherwise it throws a
 * ResultException, or a NotSupportedException from the layout check, so strict callers get the
 * first reason. FormatValues renders a ushort array as a comma list closed by a bracket.
 */
using System;
using System.Numerics;

/// <summary>
/// Implements the standard checks for any TIFF reader or converter.
/// </summary>
internal partial class DirectoryValidator : IFlagFilter
{
    /// <summary>
    /// Filter takes the length of this array as the samples-per-pixel count, and entry 0 as the bit
    /// depth for the palette and CCITT checks.
    /// </summary>
    protected ushort[] bitsPerSample;

    protected PhotometricInterpretation photometric;

    /// <summary>
    /// Used only under JPEG or OJPEG compression: when hasAlpha is set, the default FillMode2 value
    /// is rejected.
    /// </summary>
    protected FillMode2 alphaKind;

    protected TiffCompression compression;

    protected bool hasAlpha;

    /// <summary>
    /// For palette images this must be non-null and hold exactly 3 * 2^bits entries.
    /// </summary>
    protected ushort[] colorMap;

    /// <summary>
    /// A null directory throws ArgumentNullException. Otherwise the values Filter tests are read
    /// here, and the directory is kept in b for the later subsampling, size, strip and tile
    /// lookups.
    /// </summary>
    public DirectoryValidator(TiffDirectory directory)
    {
        if (directory == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405833384));
        }

        bitsPerSample = directory.GetBitsPerSample();
        this.photometric = directory.GetPhotometric();
        this.alphaKind = directory.GetAlphaKind();
        this.compression = directory.GetCompression();
        this.colorMap = directory.GetColorMap();
        this.hasAlpha = directory.HasAlpha();
        this.b = directory;
    }

    /// <summary>
    /// The layout result seeds result. In lenient mode the photometric checks still run after a
    /// layout failure, but they can only lower result, never raise it. With lenient false, the
    /// first failing check throws instead.
    /// </summary>
    public virtual bool Filter(bool lenient)
    {
        bool result = DirectoryValidator.IsLayoutSupported(this.b, lenient);
        ushort[] subSampling;
        int samplesPerPixel = bitsPerSample.Length;
        ushort vertSub, horizSub;
        TiffCompression tileCompression;
        uint rowsPerStrip;
        ushort[] colorMapValues;
        ushort tileWidth, tileLength;
        PhotometricInterpretation photometricValue = this.photometric;
        switch (photometricValue)
        {
            // A palette image needs exactly one sample and a color map of the expected length. A
            // lenient failure breaks out early, skipping the later palette tests.
            case PhotometricInterpretation.Palette:
                if (samplesPerPixel != 1)
                {
                    if (lenient)
                    {
                        result = false;
                        break;
                    }
                    else
                    {
                        throw new ResultException(ResourceStrings.GetString(-1405833361), TiffStatus.PhotometricSppMismatch);
                    }
                }
                else
                {
                    colorMapValues = this.colorMap;
                    if (colorMapValues == null)
                    {
                        if (lenient)
                        {
                            result = false;
                            break;
                        }
                        else
                        {
                            throw new ResultException(ResourceStrings.GetString(-1405835081), TiffStatus.NoColorMap);
                        }
                    }
                    else
                    {
                        // With 8 bits per sample this is 3 * 256 = 768 entries, one block of 256
                        // for each of the three color components.
                        int expectedLength = (int)(3 * Math.Pow(2, bitsPerSample[0]));
                        if (colorMapValues.Length != expectedLength)
                        {
                            if (lenient)
                            {
                                result = false;
                                break;
                            }
                            else
                            {
                                throw new ResultException(ResourceStrings.GetString(-1405835217), TiffStatus.ColorMapLengthInvalid);
                            }
                        }
                        break;
                    }
                }
            case PhotometricInterpretation.MinIsWhite:
            case PhotometricInterpretation.MinIsBlack:
                {
                    // Two samples pass only when GetBitsTotal() / 2 equals 16. For example, a
                    // total of 32 passes, while a total of 16 is rejected.
                    bool isTwoChannel = (samplesPerPixel == 2 && this.b.GetBitsTotal() / 2 == 16 ? true : false);
                    if (samplesPerPixel != 1 && !isTwoChannel)
                    {
                        if (lenient)
                        {
                            result = false;
                        }
                        else
                        {
                            throw new ResultException(ResourceStrings.GetString(-1405857391), TiffStatus.PhotometricSppMismatch);
                        }
                    }
                    break;
                }
            // RGB needs at least three samples; more than three are not rejected here.
            case PhotometricInterpretation.Rgb:
                if (samplesPerPixel < 3)
                {
                    if (lenient)
                    {
                        result = false;
                    }
                    else
                    {
                        throw new ResultException(ResourceStrings.GetString(-1405834855), TiffStatus.PhotometricSppMismatch);
                    }
                }
                break;
            // YCbCr needs at least three samples. Subsampling and size checks apply only when the
            // compression is neither Jpeg nor Ojpeg.
            case PhotometricInterpretation.Ycbcr:
                if (samplesPerPixel < 3)
                {
                    if (lenient)
                    {
                        result = false;
                    }
                    else
                    {
                        throw new ResultException(ResourceStrings.GetString(-1405835002), TiffStatus.PhotometricSppMismatch);
                    }
                }
                else if (this.compression != TiffCompression.Jpeg && this.compression != TiffCompression.Ojpeg)
                {
                    subSampling = this.b.GetYcbcrSubSampling();
                    // Fails unless there are exactly two factors, each is 1, 2 or 4, and the
                    // vertical factor does not exceed the horizontal one. For example, [2, 1] and
                    // [4, 4] pass, while [1, 2] and [3, 1] fail.
                    if (subSampling.Length != 2 || (subSampling[0] != 1 && subSampling[0] != 2 && subSampling[0] != 4 || (subSampling[1] != 1 && subSampling[1] != 2 && subSampling[1] != 4 || subSampling[1] > subSampling[0])))
                    {
                        if (lenient)
                        {
                            result = false;
                            break;
                        }
                        else
                        {
                            throw new ResultException(string.Format(ResourceStrings.GetString(-1405834907), subSampling[0], subSampling[1]));
                        }
                    }
                    else
                    {
                        horizSub = subSampling[0];
                        vertSub = subSampling[1];
                        // The image width must be a whole multiple of the horizontal factor. For
                        // example, a width of 101 fails with a factor of 2.
                        if (this.b.GetImageWidth() % horizSub != 0)
                        {
                            if (lenient)
                            {
                                result = false;
                            }
                            else
                            {
                                throw new ResultException(string.Format(ResourceStrings.GetString(-1405834530), this.b.GetImageWidth(), horizSub));
                            }
                        }
                        else if (this.b.GetImageLength() % vertSub != 0)
                        {
                            if (lenient)
                            {
                                result = false;
                            }
                            else
                            {
                                throw new ResultException(string.Format(ResourceStrings.GetString(-1405834693), this.b.GetImageLength(), vertSub));
                            }
                        }
                        else if (this.b.GetPredictor() == PlanarConfig.v)
                        {
                            if (lenient)
                            {
                                result = false;
                            }
                            else
                            {
                                throw new ResultException(ResourceStrings.GetString(-1405834331));
                            }
                        }
                        else
                        {
                            // Reached only after the width, length and GetPredictor tests have
                            // passed.
                            rowsPerStrip = this.b.GetRowsPerStrip();
                            // uint.MaxValue skips this test. Any other strip height must be a
                            // multiple of the vertical factor, so 16 passes with a factor of 2 and
                            // 15 fails.
                            if (rowsPerStrip != uint.MaxValue && rowsPerStrip % vertSub != 0)
                            {
                                if (lenient)
                                {
                                    result = false;
                                }
                                else
                                {
                                    throw new ResultException(string.Format(ResourceStrings.GetString(-1405834271), rowsPerStrip, vertSub));
                                }
                            }
                            else
                            {
                                tileCompression = this.compression;
                                // Only None, Lzw2 and Deflate are accepted for subsampled YCbCr,
                                // even though AdobeDeflate and Packbits pass the later compression
                                // stage.
                                switch (tileCompression)
                                {
                                    case TiffCompression.None:
                                    case TiffCompression.Lzw2:
                                    case TiffCompression.Deflate:
                                        if (this.b.HasTiles())
                                        {
                                            // For tiled images, the tile width and then the tile
                                            // length must be multiples of the horizontal and
                                            // vertical factors. Both values are taken from entry 0
                                            // of the tag's ushort array.
                                            tileWidth = (this.b.FindEntry(FieldKind2.TileWidth).bliFd() as ushort[])[0];
                                            if (tileWidth % horizSub != 0)
                                            {
                                                if (lenient)
                                                {
                                                    result = false;
                                                }
                                                else
                                                {
                                                    throw new ResultException(string.Format(ResourceStrings.GetString(-1405836122), tileWidth, horizSub));
                                                }
                                            }
                                            else
                                            {
                                                tileLength = (this.b.FindEntry(FieldKind2.TileLength).bliFd() as ushort[])[0];
                                                if (tileLength % vertSub != 0)
                                                {
                                                    if (lenient)
                                                    {
                                                        result = false;
                                                    }
                                                    else
                                                    {
                                                        throw new ResultException(string.Format(ResourceStrings.GetString(-1405836279), tileLength, vertSub));
                                                    }
                                                }
                                            }
                                        }
                                        break;
                                    // Any other compression of subsampled YCbCr is rejected.
                                    default:
                                        if (lenient)
                                        {
                                            result = false;
                                        }
                                        else
                                        {
                                            throw new ResultException(string.Format(ResourceStrings.GetString(-1405834395), tileCompression));
                                        }
                                        break;
                                }
                            }
                        }
                    }
                }
                break;
            // Separated data fails only in lenient mode. Otherwise the switch exits with result
            // unchanged, and the compression checks still apply.
            case PhotometricInterpretation.Separated:
                if (lenient)
                {
                    result = false;
                    break;
                }
                break;
            // Any photometric value not handled above is rejected.
            default:
                if (lenient)
                {
                    result = false;
                    break;
                }
                else
                {
                    throw new ResultException(string.Format(ResourceStrings.GetString(-1405836167), this.photometric));
                }
        }
        // Skipped once any earlier check has failed, so a lenient call reports only false, not
        // which check failed.
        if (result)
        {
            switch (this.compression)
            {
                // These compressions need no further checks here.
                case TiffCompression.None:
                case TiffCompression.Lzw2:
                case TiffCompression.AdobeDeflate:
                case TiffCompression.Packbits:
                case TiffCompression.Deflate:
                    break;
                // CCITT compressions require one sample, MinIsBlack or MinIsWhite data, and 1 bit
                // per sample, tested in that order.
                case TiffCompression.CcittRle:
                case TiffCompression.CcittFax3:
                case TiffCompression.CcittFax4:
                case TiffCompression.CcittRleW:
                    if (samplesPerPixel != 1)
                    {
                        if (lenient)
                        {
                            result = false;
                            break;
                        }
                        else
                        {
                            throw new ResultException(string.Format(ResourceStrings.GetString(-1405835834), this.compression), TiffStatus.CompressionSppMismatch);
                        }
                    }
                    else if (this.photometric != PhotometricInterpretation.MinIsBlack && this.photometric != PhotometricInterpretation.MinIsWhite)
                    {
                        if (lenient)
                        {
                            result = false;
                            break;
                        }
                        else
                        {
                            throw new ResultException(string.Format(ResourceStrings.GetString(-1405835791), this.compression), TiffStatus.PhotometricCompressionMismatch);
                        }
                    }
                    else if (bitsPerSample[0] != 1)
                    {
                        if (lenient)
                        {
                            result = false;
                            break;
                        }
                        else
                        {
                            throw new ResultException(string.Format(ResourceStrings.GetString(-1405835956), this.compression), TiffStatus.CompressionSppMismatch);
                        }
                    }
                    break;
                // JPEG and OJPEG accept MinIsBlack, Rgb or Ycbcr but not MinIsWhite. Image data
                // that has alpha must also have a non-default alpha kind.
                case TiffCompression.Ojpeg:
                case TiffCompression.Jpeg:
                    if (this.photometric != PhotometricInterpretation.MinIsBlack && this.photometric != PhotometricInterpretation.Rgb && this.photometric != PhotometricInterpretation.Ycbcr)
                    {
                        if (lenient)
                        {
                            result = false;
                        }
                        else
                        {
                            throw new ResultException(string.Format(ResourceStrings.GetString(-1405835911), this.compression), TiffStatus.PhotometricCompressionMismatch);
                        }
                    }
                    else if (this.hasAlpha && this.alphaKind == default(FillMode2))
                    {
                        if (lenient)
                        {
                            result = false;
                        }
                        else
                        {
                            throw new ResultException(string.Format(ResourceStrings.GetString(-1405835564), this.compression), TiffStatus.NotSupportedAlphaStorage);
                        }
                    }
                    break;
                // Any compression not listed above is rejected.
                default:
                    if (lenient)
                    {
                        result = false;
                        break;
                    }
                    else
                    {
                        throw new ResultException(string.Format(ResourceStrings.GetString(-1405835753), this.compression));
                    }
            }
        }
        return result;
    }

    /// <summary>
    /// Starts with a resource-string prefix and appends each value, formatted with a resource
    /// format string, followed by a comma.
    /// </summary>
    public static string FormatValues(ushort[] values)
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder(ResourceStrings.GetString(-1405648694));
        foreach (ushort value in values)
        {
            builder.Append(value.ToString(ResourceStrings.GetString(-1405730868)));
            builder.Append(',');
        }
        // Overwrites the trailing comma, so two values give prefix + "1,2]". With an empty array,
        // the last character of the prefix is overwritten instead.
        builder[builder.Length - 1] = ']';
        return builder.ToString();
    }

    /// <summary>
    /// Planar mode First is always accepted. Any other planar mode is accepted only when the whole
    /// image fits in one tile or one strip. Otherwise it throws, unless lenient.
    /// </summary>
    private static bool IsLayoutSupported(TiffDirectory directory, bool lenient)
    {
        if (directory.GetPlanarConfig() == PlanarMode.First)
        {
            return true;
        }
        uint imageLength = directory.GetImageLength();
        // The && binds before the ||. For example, a 100-row image passes with rowsPerStrip 100
        // but fails with 99, unless it is tiled with a tile length of at least 100.
        bool supported = directory.HasTiles() && imageLength <= directory.GetTileLength() || !(imageLength > directory.GetRowsPerStrip());
        if (!supported && !lenient)
        {
            throw new NotSupportedException(ResourceStrings.GetString(-1405835699));
        }
        return supported;
    }
}
