using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.Tiff;
using ZenviNor.FileFormats.Tiff.Enums;
using ZenviNor.FileFormats.Tiff.InstanceFactory;
using ZenviNor.FileFormats.Tiff.TiffTagTypes;

/// <summary>
/// Represents Tiff file settings
/// </summary>
internal sealed class TiffImageOptions : ImageBase
{
    /// <summary>
    /// Tiff data types keyed by <see cref="TiffTags"/>.
    /// </summary>
    private readonly Dictionary<TiffTags, TiffDataType> _tiffDataTypes = new Dictionary<TiffTags, TiffDataType>();

    /// <summary>
    /// Tiff data types in the order they were added.
    /// </summary>
    private readonly List<TiffDataType> _tiffDataTypesQueue = new List<TiffDataType>();

    /// <summary>
    /// Caches uint arrays read by GetCachedLongs, keyed by tag. It is cleared on every AddTag.
    /// </summary>
    private readonly Dictionary<TiffTags, uint[]> _tiffTags = new Dictionary<TiffTags, uint[]>();

    /// <summary>
    /// Little-endian is the default until a constructor or SetByteOrder changes it.
    /// </summary>
    private TiffByteOrder _byteOrder = TiffByteOrder.LittleEndian;
    private bool _colorMapCompactFlag;
    private bool _interleaved;
    private bool _hasTiffTags;
    private bool _preserveIfdOrder;

    /// <summary>
    /// Background colour used for the first scan line's alpha. It defaults to white.
    /// </summary>
    private Color _firstScanLineBackgroundAlphaColor = Color.White;
    private int _maxBufferSize = 104857600;
    private TiffFileStandards _standard = TiffFileStandards.Extended;

    private int _tiffQuality;

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffImageOptions"/> class.
    /// </summary>
    /// <param name="expectedFormat"><see cref="TiffExpectedFormat"/> enum value.</param>
    /// <param name="byteOrder"><see cref="TiffByteOrder"/> value.</param>
    public TiffImageOptions(TiffExpectedFormat expectedFormat, TiffByteOrder byteOrder)
    {
        // MinIsWhite is the starting photometric for every format. Colour cases override it below,
        // and the bilevel cases keep it.
        SetPhotometric(TiffPhotometrics.MinIsWhite);

        switch (expectedFormat)
        {
            case TiffExpectedFormat.TiffCcitRle:
                SetCompression(TiffCompressions.CcittRle);

                break;

            case TiffExpectedFormat.TiffCcittFax3:
                SetCompression(TiffCompressions.CcittFax3);

                break;

            case TiffExpectedFormat.TiffCcittFax4:
                SetCompression(TiffCompressions.CcittFax4);

                break;

            case TiffExpectedFormat.TiffDeflateBw:
                SetCompression(TiffCompressions.AdobeDeflate);

                break;

            case TiffExpectedFormat.TiffDeflateRgb:
                SetCompression(TiffCompressions.AdobeDeflate);
                SetPhotometric(TiffPhotometrics.Rgb);
                SetBitsPerSample(new ushort[] { 8, 8, 8 });

                break;

            case TiffExpectedFormat.TiffJpegRgb:
                SetCompression(TiffCompressions.Jpeg);
                SetPhotometric(TiffPhotometrics.Rgb);
                SetBitsPerSample(new ushort[] { 8, 8, 8 });

                break;

            case TiffExpectedFormat.TiffJpegYCbCr:
                SetCompression(TiffCompressions.Jpeg);
                SetPhotometric(TiffPhotometrics.Ycbcr);
                SetBitsPerSample(new ushort[] { 8, 8, 8 });

                break;

            case TiffExpectedFormat.TiffLzwBw:
                SetCompression(TiffCompressions.Lzw);

                break;

            case TiffExpectedFormat.TiffLzwRgb:
                SetCompression(TiffCompressions.Lzw);
                SetPhotometric(TiffPhotometrics.Rgb);
                SetBitsPerSample(new ushort[] { 8, 8, 8 });

                break;

            case TiffExpectedFormat.TiffLzwRgba:
                SetCompression(TiffCompressions.Lzw);
                SetPhotometric(TiffPhotometrics.Rgb);
                // Four 8-bit samples, one more than RGB. SetAlphaStorage writes the ExtraSamples
                // tag that marks the fourth sample.
                SetBitsPerSample(new ushort[] { 8, 8, 8, 8 });
                SetAlphaStorage(TiffAlphaStorage.Unassociated);
                break;

            case TiffExpectedFormat.TiffLzwCmyk:
                SetCompression(TiffCompressions.Lzw);
                SetPhotometric(TiffPhotometrics.Separated);
                SetBitsPerSample(new ushort[] { 8, 8, 8, 8 });

                break;

            case TiffExpectedFormat.TiffNoCompressionRgb:
                //Compression stays None
                SetPhotometric(TiffPhotometrics.Rgb);
                SetBitsPerSample(new ushort[] { 8, 8, 8 });

                break;

            case TiffExpectedFormat.TiffNoCompressionRgba:
                //Compression stays None
                SetPhotometric(TiffPhotometrics.Rgb);
                SetBitsPerSample(new ushort[] { 8, 8, 8, 8 });
                SetAlphaStorage(TiffAlphaStorage.Unassociated);
                break;

            case TiffExpectedFormat.TiffDeflateRgba:
                SetCompression(TiffCompressions.AdobeDeflate);
                SetPhotometric(TiffPhotometrics.Rgb);
                SetBitsPerSample(new ushort[] { 8, 8, 8, 8 });
                SetAlphaStorage(TiffAlphaStorage.Unassociated);
                break;

            case TiffExpectedFormat.TiffNoCompressionBw:
                //Compression stays None
                //Photometric stays MinIsWhite
                break;
        }

        //set byte order
        _byteOrder = byteOrder;

        //set default quality
        SetCompressionQuality(75);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffImageOptions"/> class.
    /// copy constructor
    /// </summary>
    /// <param name="tiffCreateOptions">Another instance of <see cref="TiffImageOptions"/> class to copy data from.</param>
    public TiffImageOptions(TiffImageOptions tiffCreateOptions)
        : base(tiffCreateOptions)
    {
        // This check runs after the base constructor has already received the argument, so a null
        // source reaches the base class first.
        if (tiffCreateOptions == null)
        {
            throw new ArgumentNullException("tiffCreateOptions");
        }

        if (tiffCreateOptions._tiffDataTypesQueue != null)
        {
            // Tags are copied from the source's insertion queue and not from its dictionary, so
            // their order is kept.
            this.AddTagCopies(tiffCreateOptions._tiffDataTypesQueue.ToArray());
        }

        _byteOrder = tiffCreateOptions._byteOrder;

        _colorMapCompactFlag = tiffCreateOptions._colorMapCompactFlag;
        // Read through the getter rather than the field. The result is the same value.
        _interleaved = tiffCreateOptions.GetInterleaved();

        _firstScanLineBackgroundAlphaColor = tiffCreateOptions._firstScanLineBackgroundAlphaColor;

        _maxBufferSize = tiffCreateOptions._maxBufferSize;
        _standard = tiffCreateOptions._standard;

        if (tiffCreateOptions.GetSource() != null)
        {
            SetSource(tiffCreateOptions.GetSource());
        }

        if (tiffCreateOptions.GetResolutionSetting() != null)
        {
            SetResolutionSetting(tiffCreateOptions.GetResolutionSetting());
        }

        if (tiffCreateOptions.GetLoader() != null)
        {
            SetLoader(tiffCreateOptions.GetLoader());
        }

        if (tiffCreateOptions.GetMultiPageOptions() != null)
        {
            SetMultiPageOptions(tiffCreateOptions.GetMultiPageOptions());
        }

        // The XMP wrapper reference is shared with the source and not cloned.
        _xmp = tiffCreateOptions._xmp;

        // Quality goes through the range-checked setter, so a copied value is always in the range
        // 1 to 100.
        SetCompressionQuality(tiffCreateOptions.GetCompressionQuality());
        SetPreserveIfdOrder(tiffCreateOptions.GetPreserveIfdOrder());
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffImageOptions"/> class with default setting
    /// </summary>
    /// <param name="tiffDataTypes">Array of <see cref="TiffDataType"/> elements.</param>
    public TiffImageOptions(TiffDataType[] tiffDataTypes)
    {
        if (tiffDataTypes == null)
        {
            throw new ArgumentNullException("tiffDataTypes");
        }

        //distill the ifd
        AddTagCopies(tiffDataTypes);

        //set default quality
        SetCompressionQuality(75);
    }

    /// <summary>
    /// Gets tags count
    /// </summary>
    /// <returns>Tags count</returns>
    public int GetTagCount()
    {
        // Locks the queue so the count is not read mid-update.
        lock (_tiffDataTypesQueue)
        {
            return _tiffDataTypesQueue.Count;
        }
    }

    /// <summary>
    /// Returns how tiff will be processed.
    /// </summary>
    /// <returns>Tiff file standard</returns>
    public TiffFileStandards GetFileStandard()
    {
        return _standard;
    }

    /// <summary>
    /// Sets how tiff will be processed.
    /// </summary>
    /// <param name="standard">Tiff file standard</param>
    public void SetFileStandard(TiffFileStandards standard)
    {
        _standard = standard;
    }

    /// <summary>
    /// Returns the maximum buffer size.
    /// </summary>
    /// <returns>Maximum buffer size</returns>
    public int GetMaxBufferSize()
    {
        return _maxBufferSize;
    }

    /// <summary>
    /// Sets the maximum buffer size. A value that is not positive keeps the current one.
    /// </summary>
    /// <param name="value">Maximum buffer size</param>
    public void SetMaxBufferSize(int value)
    {
        // Zero and negative values are ignored. The default buffer limit is 100 MiB, or 104857600
        // bytes.
        _maxBufferSize = value > 0 ? value : _maxBufferSize;
    }

    /// <summary>
    /// Gets the interleaved flag.
    /// </summary>
    /// <returns>The interleaved flag</returns>
    public bool GetInterleaved()
    {
        return _interleaved;
    }

    /// <summary>
    /// Sets the interleaved flag.
    /// </summary>
    /// <param name="value">The interleaved flag</param>
    public void SetInterleaved(bool value)
    {
        _interleaved = value;
    }

    /// <summary>
    /// Returns the background color.
    /// </summary>
    /// <remarks>Default value is <see cref="Color.White"/>.</remarks>
    internal Color GetBackgroundColor()
    {
        return _firstScanLineBackgroundAlphaColor;
    }

    /// <summary>
    /// Sets the background color.
    /// </summary>
    /// <param name="value">Background color.</param>
    internal void SetBackgroundColor(Color value)
    {
        _firstScanLineBackgroundAlphaColor = value;
    }

    /// <summary>
    /// Gets the XMP packet.
    /// </summary>
    /// <returns>The XMP packet.</returns>
    public override XmpPacketWrapper GetXmpPacket()
    {
        return _xmp;
    }

    /// <summary>
    /// Sets the XMP packet.
    /// </summary>
    /// <param name="value">The XMP packet.</param>
    public override void SetXmpPacket(XmpPacketWrapper value)
    {
        _xmp = value;
    }

    /// <summary>
    /// Checks whether the options are valid.
    /// </summary>
    /// <returns>True if the options are valid</returns>
    public bool IsValid()
    {
        return Check(true);
    }

    /// <summary>
    /// Gets Tiff.YcbcrSubSampling value
    /// </summary>
    /// <returns>Tiff.YcbcrSubSampling value. Default value is {2, 2}.</returns>
    public ushort[] GetYcbcrSubSampling()
    {
        // With no tag, the default { 2, 2 } is returned. A stored value must have exactly two
        // entries, each 1, 2 or 4, and the vertical factor must not exceed the horizontal one. For
        // example, { 4, 2 } is accepted and { 2, 4 } throws. The checks run on read, so
        // SetYcbcrSubSampling stores any non-null array unvalidated.
        ushort[] subSampling = GetUShortArrayPropertyValue(TiffTags.YcbcrSubSampling) ?? new ushort[] { 2, 2 };
        if (subSampling.Length != 2)
        {
            throw new TiffImageException(ResourceStrings2.GetString(-923754317));
        }

        if ((subSampling[0] != 1 && subSampling[0] != 2 && subSampling[0] != 4)
            || (subSampling[1] != 1 && subSampling[1] != 2 && subSampling[1] != 4))
        {
            throw new TiffImageException(String.Format(ResourceStrings2.GetString(-923754428), subSampling[0], subSampling[1]));
        }

        if (subSampling[1] > subSampling[0])
        {
            throw new TiffImageException(String.Format(ResourceStrings2.GetString(-923754443), subSampling[1], subSampling[0]));
        }

        return subSampling;
    }

    /// <summary>
    /// Sets Tiff.YcbcrSubSampling value
    /// </summary>
    /// <param name="value">Tiff.YcbcrSubSampling value</param>
    public void SetYcbcrSubSampling(ushort[] value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923754038));
        }

        SetUShortArrayPropertyValue(TiffTags.YcbcrSubSampling, value);
    }

    /// <summary>
    /// Gets Tiff.YcbcrCoefficients value
    /// </summary>
    /// <returns>Tiff.YcbcrCoefficients value, or null when photometric is not YCbCr</returns>
    public TiffRational[] GetYcbcrCoefficients()
    {
        // Coefficients apply only to YCbCr. Under any other photometric, null is returned even
        // when the tag is stored.
        if (GetPhotometric() == TiffPhotometrics.Ycbcr)
        {
            TiffRational[] coefficients = GetTiffRationalArrayPropertyValue(TiffTags.YcbcrCoefficients);
            if (coefficients != null)
            {
                if (coefficients.Length != 3)
                {
                    throw new TiffImageException(ResourceStrings2.GetString(-923754017));
                }

                return coefficients;
            }

            // Default luma weights 0.299, 0.587 and 0.114, stored as thousandths. A new array is
            // returned on each call.
            return new TiffRational[]
            {
                new TiffRational(299u, 1000u),
                new TiffRational(587u, 1000u),
                new TiffRational(114u, 1000u)
            };
        }

        return null;
    }

    /// <summary>
    /// Sets Tiff.YcbcrCoefficients value
    /// </summary>
    /// <param name="value">Tiff.YcbcrCoefficients value</param>
    public void SetYcbcrCoefficients(TiffRational[] value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923754137));
        }

        if (value.Length != 3)
        {
            throw new TiffImageException(ResourceStrings2.GetString(-923754017));
        }

        SetTiffRationalPropertyValue(TiffTags.YcbcrCoefficients, value);
    }

    /// <summary>
    /// Checks whether all tile tags are present.
    /// </summary>
    /// <returns>True if tile offsets, byte counts, width and length are set</returns>
    public bool HasTileData()
    {
        // All four tile tags must exist, and the width and length tags must hold a non-empty short
        // array. A width or length stored as Long fails the cast to ushort[] and is reported as no
        // tile data.
        if (!HasTag(TiffTags.TileOffsets) || !HasTag(TiffTags.TileByteCounts)
            || !HasTag(TiffTags.TileWidth) || !HasTag(TiffTags.TileLength))
        {
            return false;
        }

        ushort[] tileWidth = FindTag(TiffTags.TileWidth).Value as ushort[];
        if (tileWidth == null || tileWidth.Length == 0)
        {
            return false;
        }

        ushort[] tileLength = FindTag(TiffTags.TileLength).Value as ushort[];
        if (tileLength == null || tileLength.Length == 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Gets Tiff.Artist value
    /// </summary>
    /// <returns>Value of Tiff.Artist</returns>
    public string GetArtist()
    {
        return GetStringPropertyValue(TiffTags.Artist);
    }

    /// <summary>
    /// Sets Tiff.Artist value
    /// </summary>
    /// <param name="value">Value of artist</param>
    public void SetArtist(string value)
    {
        SetStringPropertyValue(TiffTags.Artist, value);
    }

    /// <summary>
    /// Checks As Tiff tags, syntax is established in the specification.
    /// </summary>
    /// <param name="tiffTag">Tiff tag to be checked</param>
    /// <returns>true if tiffTag exists in this, false otherwise</returns>
    public bool HasTag(TiffTags tiffTag)
    {
        // The dictionary is the authority for tag presence. The queue only records order.
        lock (_tiffDataTypes)
        {
            return _tiffDataTypes.ContainsKey(tiffTag);
        }
    }

    /// <summary>
    /// Gets byte ordering in which tiff file is held
    /// </summary>
    /// <returns><see cref="TiffByteOrder"/> value</returns>
    public TiffByteOrder GetByteOrder()
    {
        return _byteOrder;
    }

    /// <summary>
    /// Sets byte ordering in which tiff file is held
    /// </summary>
    /// <param name="value"><see cref="TiffByteOrder"/> value</param>
    public void SetByteOrder(TiffByteOrder value)
    {
        _byteOrder = value;
    }

    /// <summary>
    /// Gets Tiff.IccProfile value
    /// </summary>
    /// <returns>Stream of Tiff.IccProfile</returns>
    public MemoryStream GetIccProfile()
    {
        // Returns a new stream over a copy of the bytes, or null when no profile is stored.
        MemoryStream valueStream = null;
        var value = GetBytesPropertyValue(TiffTags.IccProfile);
        if (value != null)
        {
            valueStream = new MemoryStream(value);
        }

        return valueStream;
    }

    /// <summary>
    /// Sets Tiff.IccProfile value
    /// </summary>
    /// <param name="value">Stream of Tiff.IccProfile</param>
    public void SetIccProfile(MemoryStream value)
    {
        // A null stream leaves any stored profile in place instead of removing it.
        if (value != null)
        {
            SetByteArrayPropertyValue(TiffTags.IccProfile, value.ToArray());
        }
    }

    /// <summary>
    /// Gets whether the IFD order is preserved.
    /// </summary>
    /// <returns>true if the IFD order is preserved, false otherwise</returns>
    public bool GetPreserveIfdOrder()
    {
        return _preserveIfdOrder;
    }

    /// <summary>
    /// Sets whether the IFD order is preserved.
    /// </summary>
    /// <param name="value">true if the IFD order is preserved, false otherwise</param>
    public void SetPreserveIfdOrder(bool value)
    {
        _preserveIfdOrder = value;
    }

    /// <summary>
    /// Gets Tiff.BitsPerSample value
    /// </summary>
    /// <returns>Tiff.BitsPerSample value. Default value is 1.</returns>
    public ushort[] GetBitsPerSample()
    {
        // With no BitsPerSample tag, a single 1-bit sample is assumed, which describes a bilevel
        // image.
        ushort[] values = GetUShortArrayPropertyValue(TiffTags.BitsPerSample);
        if (values == null)
        {
            values = new ushort[] { 1 };
        }
        else
        {
            // When fewer bit counts are stored than SamplesPerPixel, RGB and YCbCr arrays are
            // widened to SamplesPerPixel entries. Any other photometric returns the stored short
            // array unchanged. Without a Photometric tag its default is taken from the stored
            // array, as GetPhotometricDefaultValue would, since calling it here would recurse.
            if (values.Length < GetSamplesPerPixel())
            {
                ushort storedPhotometric = GetUShortPropertyValue(TiffTags.Photometric, 65535);
                TiffPhotometrics photometric = storedPhotometric == 65535
                    ? (values.Length > 1 ? TiffPhotometrics.Rgb : TiffPhotometrics.MinIsWhite)
                    : (TiffPhotometrics)storedPhotometric;
                if (photometric == TiffPhotometrics.Rgb || photometric == TiffPhotometrics.Ycbcr)
                {
                    // Array.Copy keeps the stored values at the front. Slots that are not filled
                    // afterwards remain 0.
                    var newValues = new ushort[GetSamplesPerPixel()];
                    Array.Copy(values, newValues, values.Length);
                    int extraSamplesValuesCount = 0;
                    TiffShortType extraSamples = FindTag(TiffTags.ExtraSamples) as TiffShortType;
                    if (extraSamples != null && extraSamples.Values != null)
                    {
                        extraSamplesValuesCount = extraSamples.Values.Length;
                    }

                    // Trailing slots, one for each ExtraSamples value, are set to 8 bits. For
                    // example, stored { 8, 8, 8 } with SamplesPerPixel 4 and one extra sample
                    // becomes { 8, 8, 8, 8 }.
                    for (int i = extraSamplesValuesCount; i > 0; i--)
                    {
                        newValues[newValues.Length - i] = 8;
                    }
                    values = newValues;
                }
            }
        }
        return values;
    }

    /// <summary>
    /// Sets Tiff.BitsPerSample value
    /// </summary>
    /// <param name="value">Please set ushort[] with at least 1 element.</param>
    public void SetBitsPerSample(ushort[] value)
    {
        if (value == null)
        {
            throw new ArgumentNullException("value");
        }

        if (value.Length == 0)
        {
            throw new ArgumentOutOfRangeException("value", "Zero length array is not allowed here.");
        }

        //set bits per sample
        SetUShortArrayPropertyValue(TiffTags.BitsPerSample, value);

        //set samples per pixel
        SetUShortPropertyValue(TiffTags.SamplesPerPixel, null, (ushort)value.Length);
    }

    internal ushort[] GetExtraSamples()
    {
        // The count of ExtraSamples entries may not exceed either the BitsPerSample length or
        // SamplesPerPixel. The comparison reads BitsPerSample as stored, so an absent tag is
        // reported with the same error.
        ushort[] extraSamples = GetUShortArrayPropertyValue(TiffTags.ExtraSamples);
        if (extraSamples != null)
        {
            ushort[] bitsPerSampleValues = GetUShortArrayPropertyValue(TiffTags.BitsPerSample);
            int extraSamplesValuesCount = extraSamples.Length;
            if (bitsPerSampleValues == null || extraSamplesValuesCount > bitsPerSampleValues.Length
               || extraSamplesValuesCount > GetSamplesPerPixel())
            {
                throw new TiffImageException(String.Format("TiffTag_ExtraSamples contains too many entries; expecting up to {0}", extraSamplesValuesCount));
            }
        }

        return extraSamples;
    }

    /// <summary>
    /// Null removes the tag rather than storing an empty value. An empty array is rejected.
    /// </summary>
    internal void SetExtraSamples(ushort[] value)
    {
        if (value == null)
        {
            RemoveTag(TiffTags.ExtraSamples);
            return;
        }
        if (value.Length == 0)
        {
            throw new ArgumentOutOfRangeException("value", "Zero length array is not allowed here.");
        }

        this.SetUShortArrayPropertyValue(TiffTags.ExtraSamples, value);
    }

    internal uint GetExtraSamplesCount()
    {
        return GetArrayLength(TiffTags.ExtraSamples);
    }

    /// <summary>
    /// Gets Tiff.Compression value
    /// </summary>
    /// <returns>Tiff.Compression value. Default value is <see cref="TiffCompressions.None"/>.</returns>
    public TiffCompressions GetCompression()
    {
        // A missing Compression tag reads as 1, the None compression.
        TiffCompressions compression = (TiffCompressions)GetUShortPropertyValue(TiffTags.Compression, 1);
        CheckPropSetEnumValue(TiffTags.Compression, compression, "TiffCompressions");
        return compression;
    }

    /// <summary>
    /// Sets Tiff.Compression value
    /// </summary>
    /// <param name="value">Tiff.Compression value</param>
    public void SetCompression(TiffCompressions value)
    {
        this.CheckPropSetEnumValue(TiffTags.Compression, value, "TiffCompressions");
        this.SetUShortPropertyValue(TiffTags.Compression, typeof(TiffCompressions), (ushort)value);
    }

    /// <summary>
    /// Runs on both get and set, but has no body, so it accepts every value.
    /// </summary>
    private void CheckPropSetEnumValue(TiffTags tag, object value, string propertyName)
    {
    }

    /// <summary>
    /// Gets the compression quality.
    /// </summary>
    /// <returns>Compression quality</returns>
    public int GetCompressionQuality()
    {
        return _tiffQuality;
    }

    /// <summary>
    /// Sets the compression quality.
    /// </summary>
    /// <param name="value">Compression quality from 1 to 100</param>
    public void SetCompressionQuality(int value)
    {
        // Accepted range is 1 to 100 inclusive. 0 and 101 both throw.
        if (value > 100 || value < 1)
        {
            throw new ArgumentOutOfRangeException("JpegQuality setting must be in range from 1 to 100.");
        }
        _tiffQuality = value;
    }

    /// <summary>
    /// Gets Tiff.Copyright value
    /// </summary>
    /// <returns>Tiff.Copyright value</returns>
    public string GetCopyright()
    {
        return this.GetStringPropertyValue(TiffTags.Copyright);
    }

    /// <summary>
    /// Sets Tiff.Copyright value
    /// </summary>
    /// <param name="value">Tiff.Copyright value</param>
    public void SetCopyright(string value)
    {
        this.SetStringPropertyValue(TiffTags.Copyright, value);
    }

    /// <summary>
    /// Gets Tiff.ColorMap value
    /// </summary>
    /// <returns>Tiff.ColorMap value</returns>
    public ushort[] GetColorMap()
    {
        ushort[] value = this.GetUShortArrayPropertyValue(TiffTags.ColorMap);

        return value;
    }

    /// <summary>
    /// Sets Tiff.ColorMap value
    /// This value will be overwritten if you set ColorPalette.
    /// </summary>
    /// <param name="value">Tiff.ColorMap value</param>
    public void SetColorMap(ushort[] value)
    {
        if (value == null)
        {
            throw new ArgumentNullException("value");
        }

        // A colour map indexes a single sample, so it only applies when every pixel is one sample.
        if (GetSamplesPerPixel() != 1)
        {
            throw new TiffImageException("ColorPalette can be set for SamplesPerPixel = 1 only.");
        }

        // Under Palette photometric this is the first BitsPerSample element. Otherwise it is the
        // sum over all samples, and with more than one sample the check above has already rejected
        // the call.
        int bitsPerSample = GetBitsPerPixel();
        if (bitsPerSample == 0)
        {
            throw new TiffImageException("Not enough BitsPerSample values to calculate ColorMap array size.");
        }

        // A palette has one entry per possible pixel value, stored as three planes: all reds, then
        // all greens, then all blues. With 4 bits per sample that is 3 * 2^4 = 48 values. With 8
        // bits it is 3 * 256 = 768 values.
        int expectedValuesCount = 3 * (int)Math.Pow(2, bitsPerSample);
        if (value.Length != expectedValuesCount)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923753758), "Array size of the ColorMap must be 3 * 2^n.");
        }

        //set Color Map
        SetUShortArrayPropertyValue(TiffTags.ColorMap, value);
    }

    /// <summary>
    /// Gets the color palette built from the color map.
    /// </summary>
    /// <returns>The color palette.</returns>
    public override IColorPalette GetColorPalette()
    {
        return CreateColorPalette();
    }

    /// <summary>
    /// Sets the color palette and stores it as the color map.
    /// </summary>
    /// <param name="value">The color palette.</param>
    public override void SetColorPalette(IColorPalette value)
    {
        if ((value == null) || (value.EntriesCount == 0))
        {
            RemoveTag(TiffTags.ColorMap);
            return;
        }
        var colors = value.Argb32Entries;
        var entriesCount = value.EntriesCount;

        var bitsPerSample = GetBitsPerPixel();
        if (bitsPerSample == 0)
        {
            throw new TiffImageException("Not enough BitsPerSample values to calculate ColorMap array size.");
        }
        // Every slot up to 2^bits is written. Palette entries beyond that count are dropped by the
        // Min below, and slots beyond the palette's size stay zero, which is black.
        var entriesPerColor = (int)Math.Pow(2, bitsPerSample);
        var rgbEntries = new ushort[3 * entriesPerColor];
        // For example, a 300-entry palette with 8-bit samples keeps only the first 256 entries.
        entriesCount = Math.Min(entriesCount, entriesPerColor);
        for (var i = 0; i < entriesCount; i++)
        {
            var color = colors[i];
            // Splits the ARGB32 entry into its red, green and blue bytes. Alpha is discarded
            // because the colour map has no alpha plane.
            var r = (color >> 16) & 0xff;
            var g = (color >> 8) & 0xff;
            var b = (color >> 0) & 0xff;

            // The ColorMap is an indexed array where the index of the array is the pixel value.
            // TIFF 6.0 Specification, ColorMap, page 25
            rgbEntries[i] = (byte)r;
            rgbEntries[i + entriesPerColor] = (byte)g;
            rgbEntries[i + entriesPerColor * 2] = (byte)b;
        }

        // This goes through SetColorMap, so the samples-per-pixel check and the length check apply
        // to palettes as well.
        SetColorMap(rgbEntries);
        // The flag is stored only after SetColorMap succeeds, so a rejected palette leaves the
        // previous flag in place.
        _colorMapCompactFlag = value.IsCompactPalette;
    }

    /// <summary>
    /// Gets Tiff.DateTime value
    /// </summary>
    /// <returns>Tiff.DateTime value</returns>
    public string GetDateTime()
    {
        return this.GetStringPropertyValue(TiffTags.DateTime);
    }

    /// <summary>
    /// Sets Tiff.DateTime value
    /// </summary>
    /// <param name="value">Tiff.DateTime value</param>
    public void SetDateTime(string value)
    {
        this.SetStringPropertyValue(TiffTags.DateTime, value);
    }

    /// <summary>
    /// Gets Tiff.DocumentName value
    /// </summary>
    /// <returns>Tiff.DocumentName value</returns>
    public string GetDocumentName()
    {
        return this.GetStringPropertyValue(TiffTags.DocumentName);
    }

    /// <summary>
    /// Sets Tiff.DocumentName value
    /// </summary>
    /// <param name="value">Tiff.DocumentName value</param>
    public void SetDocumentName(string value)
    {
        this.SetStringPropertyValue(TiffTags.DocumentName, value);
    }

    /// <summary>
    /// Gets alpha storage properties
    /// </summary>
    /// <returns>Alpha storage properties</returns>
    public TiffAlphaStorage GetAlphaStorage()
    {
        // Reads the first ExtraSamples value as the alpha kind. A missing tag reads as 0, which is
        // indistinguishable from a stored 0. HasAlphaChannel is the way to tell the two apart.
        ushort value = this.GetUShortPropertyValue(TiffTags.ExtraSamples, 0);

        return (TiffAlphaStorage)value;
    }

    /// <summary>
    /// Sets alpha storage properties
    /// </summary>
    /// <param name="value">Alpha storage properties</param>
    public void SetAlphaStorage(TiffAlphaStorage value)
    {
        // The value is written as a single-element ExtraSamples array, replacing any multi-entry
        // array set through SetExtraSamples.
        this.SetUShortPropertyValue(TiffTags.ExtraSamples, typeof(TiffAlphaStorage), (ushort)value);
    }

    /// <summary>
    /// Checks whether Tiff.ExtraSamples holds a value
    /// </summary>
    /// <returns>True if the value is set</returns>
    public bool HasAlphaChannel()
    {
        // ushort.MaxValue is used as the missing-tag sentinel. A stored 65535 would therefore also
        // read as no alpha.
        return ushort.MaxValue != GetUShortPropertyValue(TiffTags.ExtraSamples, ushort.MaxValue);
    }

    /// <summary>
    /// Gets Tiff.FillOrder value
    /// </summary>
    /// <returns>Tiff.FillOrder value. Default value is <see cref="TiffFillOrders.Msb2Lsb"/></returns>
    public TiffFillOrders GetFillOrder()
    {
        ushort defaultValue = (ushort)TiffFillOrders.Msb2Lsb;
        ushort fillOrder = this.GetUShortPropertyValue(TiffTags.FillOrder, defaultValue);

        return (TiffFillOrders)fillOrder;
    }

    /// <summary>
    /// Sets Tiff.FillOrder value
    /// </summary>
    /// <param name="value">Tiff.FillOrder value</param>
    public void SetFillOrder(TiffFillOrders value)
    {
        this.SetUShortPropertyValue(TiffTags.FillOrder, typeof(TiffFillOrders), (ushort)value);
    }

    /// <summary>
    /// Gets Tiff.HalftoneHints value
    /// </summary>
    /// <returns>Tiff.HalftoneHints value</returns>
    public ushort[] GetHalftoneHints()
    {
        ushort[] value = this.GetUShortArrayPropertyValue(TiffTags.HalftoneHints);

        return value;
    }

    /// <summary>
    /// Sets Tiff.HalftoneHints value
    /// </summary>
    /// <param name="value">Tiff.HalftoneHints value</param>
    public void SetHalftoneHints(ushort[] value)
    {
        if (value == null)
        {
            throw new ArgumentNullException("value");
        }

        if (value.Length != 2)
        {
            throw new ArgumentOutOfRangeException("value", "Tiff.HalftoneHints array must have only 2 elements");
        }

        this.SetUShortArrayPropertyValue(TiffTags.HalftoneHints, value);
    }

    /// <summary>
    /// Gets Tiff.ImageDescription value
    /// </summary>
    /// <returns>Tiff.ImageDescription value</returns>
    public string GetImageDescription()
    {
        return this.GetStringPropertyValue(TiffTags.ImageDescription);
    }

    /// <summary>
    /// Sets Tiff.ImageDescription value
    /// </summary>
    /// <param name="value">Tiff.ImageDescription value</param>
    public void SetImageDescription(string value)
    {
        this.SetStringPropertyValue(TiffTags.ImageDescription, value);
    }

    /// <summary>
    /// Gets Tiff.InkNames value
    /// </summary>
    /// <returns>Tiff.InkNames value</returns>
    public string GetInkNames()
    {
        return this.GetStringPropertyValue(TiffTags.InkNames);
    }

    /// <summary>
    /// Sets Tiff.InkNames value
    /// </summary>
    /// <param name="value">Tiff.InkNames value</param>
    public void SetInkNames(string value)
    {
        this.SetStringPropertyValue(TiffTags.InkNames, value);
    }

    /// <summary>
    /// Gets Tiff.Make value
    /// </summary>
    /// <returns>Tiff.Make value</returns>
    public string GetMake()
    {
        return this.GetStringPropertyValue(TiffTags.Make);
    }

    /// <summary>
    /// Sets Tiff.Make value
    /// </summary>
    /// <param name="value">Tiff.Make value</param>
    public void SetMake(string value)
    {
        this.SetStringPropertyValue(TiffTags.Make, value);
    }

    /// <summary>
    /// Gets Tiff.MaxSampleValue value
    /// </summary>
    /// <returns>
    /// Tiff.MaxSampleValue value. Default value is calculated as 2^Tiff.BitsPerSample - 1
    /// </returns>
    public ushort[] GetMaxSampleValue()
    {
        ushort[] maxSampleValue = this.GetUShortArrayPropertyValue(TiffTags.MaxSampleValue);
        if (maxSampleValue == null)
        {
            // The default maximum is derived per sample as 2^bits - 1. For example, { 8, 8, 8 }
            // gives { 255, 255, 255 } and 1 bit gives { 1 }. With 16 bits, 65535 fits exactly.
            // Wider samples overflow the ushort cast.
            ushort[] bitsPerSample = this.GetBitsPerSample();
            maxSampleValue = new ushort[bitsPerSample.Length];
            for (int i = 0; i < bitsPerSample.Length; i++)
            {
                ushort itemValue = (ushort)((int)Math.Pow(2, bitsPerSample[i]) - 1);
                maxSampleValue[i] = itemValue;
            }
        }

        return maxSampleValue;
    }

    /// <summary>
    /// Sets Tiff.MaxSampleValue value
    /// </summary>
    /// <param name="value">Tiff.MaxSampleValue value</param>
    public void SetMaxSampleValue(ushort[] value)
    {
        if (value == null)
        {
            throw new ArgumentNullException("value");
        }

        // The array length must equal SamplesPerPixel, so BitsPerSample, which drives
        // SamplesPerPixel, must be set before this.
        if (value.Length != this.GetSamplesPerPixel())
        {
            throw new ArgumentOutOfRangeException("value", "Array size of the Tiff.MinSampleValue must be equal to Tiff.SamplesPerPixel value");
        }

        this.SetUShortArrayPropertyValue(TiffTags.MaxSampleValue, value);
    }

    /// <summary>
    /// Gets Tiff.MinSampleValue value
    /// </summary>
    /// <returns>Tiff.MinSampleValue value. Default value is 0.</returns>
    public ushort[] GetMinSampleValue()
    {
        ushort[] minSampleValue = this.GetUShortArrayPropertyValue(TiffTags.MinSampleValue);
        if (minSampleValue == null)
        {
            // The default is one zero per sample, as a new array on each call.
            minSampleValue = new ushort[this.GetSamplesPerPixel()];
        }

        return minSampleValue;
    }

    /// <summary>
    /// Sets Tiff.MinSampleValue value
    /// </summary>
    /// <param name="value">Tiff.MinSampleValue value</param>
    public void SetMinSampleValue(ushort[] value)
    {
        if (value == null)
        {
            throw new ArgumentNullException("value");
        }

        if (value.Length != this.GetSamplesPerPixel())
        {
            throw new ArgumentOutOfRangeException("value", "Array size of the Tiff.MinSampleValue must be equal to Tiff.SamplesPerPixel value");
        }

        this.SetUShortArrayPropertyValue(TiffTags.MinSampleValue, value);
    }

    /// <summary>
    /// Gets Tiff.Model value
    /// </summary>
    /// <returns>Tiff.Model value</returns>
    public string GetModel()
    {
        return this.GetStringPropertyValue(TiffTags.Model);
    }

    /// <summary>
    /// Sets Tiff.Model value
    /// </summary>
    /// <param name="value">Tiff.Model value</param>
    public void SetModel(string value)
    {
        this.SetStringPropertyValue(TiffTags.Model, value);
    }

    /// <summary>
    /// Gets Tiff.Orientation value
    /// </summary>
    /// <returns>Tiff.Orientation value. Default value is <see cref="TiffOrientations.TopLeft"/>.</returns>
    public TiffOrientations GetOrientation()
    {
        ushort defaultOrientationValue = (ushort)TiffOrientations.TopLeft;
        ushort orientation = this.GetUShortPropertyValue(TiffTags.Orientation, defaultOrientationValue);

        return (TiffOrientations)orientation;
    }

    /// <summary>
    /// Sets Tiff.Orientation value
    /// </summary>
    /// <param name="value">Tiff.Orientation value</param>
    public void SetOrientation(TiffOrientations value)
    {
        this.SetUShortPropertyValue(TiffTags.Orientation, typeof(TiffOrientations), (ushort)value);
    }

    /// <summary>
    /// Gets Tiff.PageName value
    /// </summary>
    /// <returns>Tiff.PageName value</returns>
    public string GetPageName()
    {
        return this.GetStringPropertyValue(TiffTags.PageName);
    }

    /// <summary>
    /// Sets Tiff.PageName value
    /// </summary>
    /// <param name="value">Tiff.PageName value</param>
    public void SetPageName(string value)
    {
        this.SetStringPropertyValue(TiffTags.PageName, value);
    }

    /// <summary>
    /// Gets Tiff.PageNumber value
    /// </summary>
    /// <returns>Tiff.PageNumber value</returns>
    public ushort[] GetPageNumber()
    {
        ushort[] pageValue = this.GetUShortArrayPropertyValue(TiffTags.PageNumber);

        return pageValue;
    }

    /// <summary>
    /// Sets Tiff.PageNumber value
    /// </summary>
    /// <param name="value">Tiff.PageNumber value</param>
    public void SetPageNumber(ushort[] value)
    {
        if (value == null)
        {
            throw new ArgumentNullException("value");
        }

        if (value.Length != 2)
        {
            throw new ArgumentOutOfRangeException("value", "TiffTag_PageNumber array can contain only 2 values");
        }

        this.SetUShortArrayPropertyValue(TiffTags.PageNumber, value);
    }

    /// <summary>
    /// Gets Tiff.Photometric value
    /// </summary>
    /// <returns>Tiff.Photometric value</returns>
    public TiffPhotometrics GetPhotometric()
    {
        TiffPhotometrics photometric;
        // 65535 serves as the not-set sentinel, so a stored 65535 also falls back to the derived
        // default.
        ushort value = this.GetUShortPropertyValue(TiffTags.Photometric, 65535);
        if (value == 65535)
        {
            // Photometric property is not set, make default value according to documentation
            photometric = this.GetPhotometricDefaultValue();
        }
        else
        {
            photometric = (TiffPhotometrics)value;
        }

        return photometric;
    }

    /// <summary>
    /// Sets Tiff.Photometric value
    /// </summary>
    /// <param name="value">Tiff.Photometric value</param>
    public void SetPhotometric(TiffPhotometrics value)
    {
        this.SetUShortPropertyValue(TiffTags.Photometric, typeof(TiffPhotometrics), (ushort)value);
    }

    /// <summary>
    /// Gets Tiff.PlanarConfig value
    /// </summary>
    /// <returns>Tiff.PlanarConfig value</returns>
    public TiffPlanarConfigs GetPlanarConfig()
    {
        // Default value for the tag is = 1
        ushort value = this.GetUShortPropertyValue(TiffTags.PlanarConfig, 1);

        return (TiffPlanarConfigs)value;
    }

    /// <summary>
    /// Sets Tiff.PlanarConfig value
    /// </summary>
    /// <param name="value">Tiff.PlanarConfig value</param>
    public void SetPlanarConfig(TiffPlanarConfigs value)
    {
        this.SetUShortPropertyValue(TiffTags.PlanarConfig, typeof(TiffPlanarConfigs), (ushort)value);
    }

    /// <summary>
    /// Gets Tiff.ResolutionUnit value
    /// </summary>
    /// <returns>Tiff.ResolutionUnit value</returns>
    public TiffResolutionUnits GetResolutionUnit()
    {
        // A missing ResolutionUnit reads as 2.
        ushort value = this.GetUShortPropertyValue(TiffTags.ResolutionUnit, 2);

        return (TiffResolutionUnits)value;
    }

    /// <summary>
    /// Sets Tiff.ResolutionUnit value
    /// </summary>
    /// <param name="value">Tiff.ResolutionUnit value</param>
    public void SetResolutionUnit(TiffResolutionUnits value)
    {
        this.SetUShortPropertyValue(TiffTags.ResolutionUnit, typeof(TiffResolutionUnits), (ushort)value);
    }

    /// <summary>
    /// Gets Tiff.RowsPerStrip value
    /// </summary>
    /// <returns>Tiff.RowsPerStrip value</returns>
    public uint GetRowsPerStrip()
    {
        // uint.MaxValue means no RowsPerStrip tag, which the caller can treat as one strip for the
        // whole image.
        uint value = this.GetUIntPropertyValue(TiffTags.RowsPerStrip, uint.MaxValue);

        return value;
    }

    /// <summary>
    /// Sets Tiff.RowsPerStrip value
    /// </summary>
    /// <param name="value">Tiff.RowsPerStrip value</param>
    public void SetRowsPerStrip(uint value)
    {
        // allowBytes is false, so the value is stored as Short when it is at most 65535, and as
        // Long otherwise.
        this.SetUInt32ArrayOrUnknownPropertyValue(TiffTags.RowsPerStrip, new uint[] { value }, false);
    }

    /// <summary>
    /// Gets Tiff.TileWidth value
    /// </summary>
    /// <returns>Tiff.TileWidth value</returns>
    public uint GetTileWidth()
    {
        // uint.MaxValue is returned when the tile width is not set.
        uint value = this.GetUIntPropertyValue(TiffTags.TileWidth, uint.MaxValue);

        return value;
    }

    /// <summary>
    /// Sets Tiff.TileWidth value
    /// </summary>
    /// <param name="value">Tiff.TileWidth value</param>
    public void SetTileWidth(uint value)
    {
        this.SetUInt32ArrayOrUnknownPropertyValue(TiffTags.TileWidth, new uint[] { value }, false);
    }

    /// <summary>
    /// Gets Tiff.TileLength value
    /// </summary>
    /// <returns>Tiff.TileLength value</returns>
    public uint GetTileLength()
    {
        uint value = this.GetUIntPropertyValue(TiffTags.TileLength, uint.MaxValue);

        return value;
    }

    /// <summary>
    /// Sets Tiff.TileLength value
    /// </summary>
    /// <param name="value">Tiff.TileLength value</param>
    public void SetTileLength(uint value)
    {
        this.SetUInt32ArrayOrUnknownPropertyValue(TiffTags.TileLength, new uint[] { value }, false);
    }

    /// <summary>
    /// Gets Tiff.SampleFormat value
    /// </summary>
    /// <returns>Tiff.SampleFormat value</returns>
    public TiffSampleFormats[] GetSampleFormats()
    {
        ushort[] sampleFormatValues = GetUShortArrayPropertyValue(TiffTags.SampleFormat);
        TiffSampleFormats[] tiffSampleFormats;
        if (sampleFormatValues == null)
        {
            //set default value for byte length = SamplesPerPixel
            tiffSampleFormats = new TiffSampleFormats[this.GetSamplesPerPixel()];
            for (int i = 0; i < tiffSampleFormats.Length; i++)
            {
                tiffSampleFormats[i] = TiffSampleFormats.Uint;
            }
        }
        else
        {
            tiffSampleFormats = new TiffSampleFormats[sampleFormatValues.Length];
            for (int i = 0; i < sampleFormatValues.Length; i++)
            {
                tiffSampleFormats[i] = (TiffSampleFormats)sampleFormatValues[i];
            }
        }

        return tiffSampleFormats;
    }

    /// <summary>
    /// Sets Tiff.SampleFormat value
    /// </summary>
    /// <param name="value">Tiff.SampleFormat value</param>
    public void SetSampleFormats(TiffSampleFormats[] value)
    {
        // A null array or a length other than SamplesPerPixel throws before anything is stored.
        CheckArrayOnNullSizeOrLength(value, GetSamplesPerPixel(), "value");
        ushort[] sampleFormatUShortValues = new ushort[value.Length];
        for (int i = 0; i < value.Length; i++)
        {
            sampleFormatUShortValues[i] = (ushort)value[i];
        }

        SetUShortArrayPropertyValue(TiffTags.SampleFormat, sampleFormatUShortValues);
    }

    /// <summary>
    /// Gets Tiff.SamplesPerPixel value
    /// </summary>
    /// <returns>Tiff.SamplesPerPixel value</returns>
    public ushort GetSamplesPerPixel()
    {
        ushort defaultValue = 1;
        ushort samplesPerPixel = this.GetUShortPropertyValue(TiffTags.SamplesPerPixel, defaultValue);

        return samplesPerPixel;
    }

    /// <summary>
    /// Gets Tiff.SmaxSampleValue value
    /// </summary>
    /// <returns>Tiff.SmaxSampleValue value</returns>
    public uint[] GetSmaxSampleValues()
    {
        // Missing values default to uint.MaxValue for the maximum, one per sample.
        return GetUInt32ArrayOrUnknownPropertyValue(TiffTags.SmaxSampleValue, uint.MaxValue, this.GetSamplesPerPixel());
    }

    /// <summary>
    /// Sets Tiff.SmaxSampleValue value
    /// </summary>
    /// <param name="value">Tiff.SmaxSampleValue value</param>
    public void SetSmaxSampleValues(uint[] value)
    {
        this.CheckArrayOnNullSizeOrLength(value, this.GetSamplesPerPixel(), "value");

        // allowBytes is true, so small sample limits can be stored as Byte.
        SetUInt32ArrayOrUnknownPropertyValue(TiffTags.SmaxSampleValue, value, true);
    }

    /// <summary>
    /// Gets Tiff.SminSampleValue value
    /// </summary>
    /// <returns>Tiff.SminSampleValue value</returns>
    public uint[] GetSminSampleValues()
    {
        // Missing minimum values default to 0, one per sample.
        return GetUInt32ArrayOrUnknownPropertyValue(TiffTags.SminSampleValue, 0, this.GetSamplesPerPixel());
    }

    /// <summary>
    /// Sets Tiff.SminSampleValue value
    /// </summary>
    /// <param name="value">Tiff.SminSampleValue value</param>
    public void SetSminSampleValues(uint[] value)
    {
        this.CheckArrayOnNullSizeOrLength(value, this.GetSamplesPerPixel(), "value");

        SetUInt32ArrayOrUnknownPropertyValue(TiffTags.SminSampleValue, value, true);
    }

    /// <summary>
    /// Gets Tiff.Software value
    /// </summary>
    /// <returns>Tiff.Software value</returns>
    public string GetSoftware()
    {
        return this.GetStringPropertyValue(TiffTags.Software);
    }

    /// <summary>
    /// Sets Tiff.Software value
    /// </summary>
    /// <param name="value">Tiff.Software value</param>
    public void SetSoftware(string value)
    {
        this.SetStringPropertyValue(TiffTags.Software, value);
    }

    /// <summary>
    /// Gets Tiff.StripByteCounts value
    /// </summary>
    /// <returns>Tiff.StripByteCounts value</returns>
    public uint[] GetStripByteCounts()
    {
        return this.GetUInt32ArrayPropertyValue(TiffTags.StripByteCounts);
    }

    /// <summary>
    /// Sets Tiff.StripByteCounts value
    /// </summary>
    /// <param name="value">Tiff.StripByteCounts value</param>
    public void SetStripByteCounts(uint[] value)
    {
        // Offsets and byte counts get Short or Long storage depending on their largest value. Byte
        // storage is never used.
        this.SetUInt32ArrayOrUnknownPropertyValue(TiffTags.StripByteCounts, value, false);
    }

    /// <summary>
    /// Gets Tiff.StripOffsets value
    /// </summary>
    /// <returns>Tiff.StripOffsets value</returns>
    public uint[] GetStripOffsets()
    {
        return this.GetUInt32ArrayPropertyValue(TiffTags.StripOffsets);
    }

    /// <summary>
    /// Sets Tiff.StripOffsets value
    /// </summary>
    /// <param name="value">Tiff.StripOffsets value</param>
    public void SetStripOffsets(uint[] value)
    {
        this.SetUInt32ArrayOrUnknownPropertyValue(TiffTags.StripOffsets, value, false);
    }

    /// <summary>
    /// Gets Tiff.TileByteCounts value
    /// </summary>
    /// <returns>Tiff.TileByteCounts value</returns>
    public uint[] GetTileByteCounts()
    {
        return this.GetUInt32ArrayPropertyValue(TiffTags.TileByteCounts);
    }

    /// <summary>
    /// Sets Tiff.TileByteCounts value
    /// </summary>
    /// <param name="value">Tiff.TileByteCounts value</param>
    public void SetTileByteCounts(uint[] value)
    {
        this.SetUInt32ArrayOrUnknownPropertyValue(TiffTags.TileByteCounts, value, false);
    }

    /// <summary>
    /// Gets Tiff.TileOffsets value
    /// </summary>
    /// <returns>Tiff.TileOffsets value</returns>
    public uint[] GetTileOffsets()
    {
        return this.GetUInt32ArrayPropertyValue(TiffTags.TileOffsets);
    }

    /// <summary>
    /// Sets Tiff.TileOffsets value
    /// </summary>
    /// <param name="value">Tiff.TileOffsets value</param>
    public void SetTileOffsets(uint[] value)
    {
        this.SetUInt32ArrayOrUnknownPropertyValue(TiffTags.TileOffsets, value, false);
    }

    /// <summary>
    /// Gets Tiff.SubFileType value
    /// </summary>
    /// <returns>Tiff.SubFileType</returns>
    public TiffNewSubFileTypes GetSubFileType()
    {
        // Only a Long-typed tag is read here. A SubFileType stored as Short reads as 0.
        uint value = this.GetUInt32PropertyValue(TiffTags.SubFileType, 0);

        return (TiffNewSubFileTypes)value;
    }

    /// <summary>
    /// Sets Tiff.SubFileType value
    /// </summary>
    /// <param name="value">Tiff.SubFileType</param>
    public void SetSubFileType(TiffNewSubFileTypes value)
    {
        this.SetUInt32PropertyValue(TiffTags.SubFileType, typeof(TiffNewSubFileTypes), (uint)value);
    }

    /// <summary>
    /// Gets Tiff.TargetPrinter value
    /// </summary>
    /// <returns>Tiff.TargetPrinter value</returns>
    public string GetTargetPrinter()
    {
        return this.GetStringPropertyValue(TiffTags.TargetPrinter);
    }

    /// <summary>
    /// Sets Tiff.TargetPrinter value
    /// </summary>
    /// <param name="value">Tiff.TargetPrinter value</param>
    public void SetTargetPrinter(string value)
    {
        this.SetStringPropertyValue(TiffTags.TargetPrinter, value);
    }

    /// <summary>
    /// Gets Tiff.Thresholding value
    /// </summary>
    /// <returns>Tiff.Thresholding value</returns>
    public TiffThresholds GetThresholding()
    {
        ushort value = this.GetUShortPropertyValue(TiffTags.Thresholding, 1);

        return (TiffThresholds)value;
    }

    /// <summary>
    /// Sets Tiff.Thresholding value
    /// </summary>
    /// <param name="value">Tiff.Thresholding value</param>
    public void SetThresholding(TiffThresholds value)
    {
        this.SetUShortPropertyValue(TiffTags.Thresholding, typeof(TiffThresholds), (ushort)value);
    }

    /// <summary>
    /// Gets element[1] of Tiff.PageNumber property.
    /// </summary>
    public ushort GetSecondPageNumber()
    {
        ushort value = 0;
        TiffShortType baseVal = FindTag(TiffTags.PageNumber) as TiffShortType;
        // Returns 0 when the tag is missing or holds fewer than two values.
        if (baseVal != null && baseVal.Values != null && baseVal.Values.Length > 1)
        {
            value = baseVal.Values[1];
        }

        return value;
    }

    /// <summary>
    /// Gets Tiff.Xposition value
    /// </summary>
    /// <returns>Tiff.Xposition value</returns>
    public TiffRational GetXposition()
    {
        TiffRational value = this.GetTiffRationalPropertyValue(TiffTags.Xposition);

        return value;
    }

    /// <summary>
    /// Sets Tiff.Xposition value
    /// </summary>
    /// <param name="value">Tiff.Xposition value</param>
    public void SetXposition(TiffRational value)
    {
        this.SetTiffRationalPropertyValue(TiffTags.Xposition, null, value);
    }

    /// <summary>
    /// Gets resolution setting of these options.
    /// </summary>
    /// <returns>The resolution setting.</returns>
    public override ResolutionSetting GetResolutionSetting()
    {
        return base.GetResolutionSetting();
    }

    /// <summary>
    /// Sets resolution setting of these options.
    /// </summary>
    /// <param name="value">The resolution setting.</param>
    public override void SetResolutionSetting(ResolutionSetting value)
    {
        // The base setting is stored first. The Xresolution and Yresolution setters below then
        // call UpdateSettingDpi, which writes the rational values back into this same setting
        // object. As a result, after this call the setting's resolution equals the rational
        // approximation and not the exact value that was passed in.
        base.SetResolutionSetting(value);
        if (value != null)
        {
            // ApproximateFraction converts the double resolution into a numerator/denominator pair
            // for the RATIONAL tag type.
            this.SetXresolution(TiffRational.ApproximateFraction(value.HorizontalResolution));
            this.SetYresolution(TiffRational.ApproximateFraction(value.VerticalResolution));
        }
        else
        {
            // A null setting removes both resolution tags.
            this.RemoveTag(TiffTags.Xresolution);
            this.RemoveTag(TiffTags.Yresolution);
        }
    }

    /// <summary>
    /// Gets Tiff.XResolution value
    /// </summary>
    /// <returns>Tiff.XResolution value</returns>
    public TiffRational GetXresolution()
    {
        TiffRational value = this.GetTiffRationalPropertyValue(TiffTags.Xresolution);

        return value;
    }

    /// <summary>
    /// Sets Tiff.XResolution value
    /// </summary>
    /// <param name="value">Tiff.XResolution value</param>
    public void SetXresolution(TiffRational value)
    {
        this.SetTiffRationalPropertyValue(TiffTags.Xresolution, null, value);
        // The other axis is read from the stored tag, so the setting is updated only once both
        // tags exist.
        this.UpdateSettingDpi(value, this.GetYresolution());
    }

    /// <summary>
    /// Gets Tiff.YPosition value
    /// </summary>
    /// <returns>Tiff.YPosition value</returns>
    public TiffRational GetYposition()
    {
        TiffRational value = this.GetTiffRationalPropertyValue(TiffTags.Yposition);

        return value;
    }

    /// <summary>
    /// Sets Tiff.YPosition value
    /// </summary>
    /// <param name="value">Tiff.YPosition value</param>
    public void SetYposition(TiffRational value)
    {
        this.SetTiffRationalPropertyValue(TiffTags.Yposition, null, value);
    }

    /// <summary>
    /// Gets Tiff.YResolution value
    /// </summary>
    /// <returns>Tiff.YResolution value</returns>
    public TiffRational GetYresolution()
    {
        TiffRational value = this.GetTiffRationalPropertyValue(TiffTags.Yresolution);

        return value;
    }

    /// <summary>
    /// Sets Tiff.YResolution value
    /// </summary>
    /// <param name="value">Tiff.YResolution value</param>
    public void SetYresolution(TiffRational value)
    {
        this.SetTiffRationalPropertyValue(TiffTags.Yresolution, null, value);
        this.UpdateSettingDpi(this.GetXresolution(), value);
    }

    /// <summary>
    /// Gets Tiff.T4Options value
    /// </summary>
    /// <returns>Tiff.T4Options value</returns>
    public Group3Options GetGroup3Options()
    {
        // Only a Long-typed tag is read here. Anything else reads as 0, meaning no options.
        uint value = this.GetUInt32PropertyValue(TiffTags.T4Options, 0);
        return (Group3Options)value;
    }

    /// <summary>
    /// Sets Tiff.T4Options value
    /// </summary>
    /// <param name="value">Tiff.T4Options value</param>
    public void SetGroup3Options(Group3Options value)
    {
        this.SetUInt32ArrayPropertyValue(TiffTags.T4Options, new uint[] { (uint)value });
    }

    /// <summary>
    /// Gets Tiff.Predictor value
    /// </summary>
    /// <returns>Tiff.Predictor value</returns>
    public TiffPredictor GetPredictor()
    {
        // Default value for the tag is = 1
        ushort value = this.GetUShortPropertyValue(TiffTags.Predictor, 1);

        return (TiffPredictor)value;
    }

    /// <summary>
    /// Sets Tiff.Predictor value
    /// </summary>
    /// <param name="value">Tiff.Predictor value</param>
    public void SetPredictor(TiffPredictor value)
    {
        this.SetUShortPropertyValue(TiffTags.Predictor, typeof(TiffPredictor), (ushort)value);
    }

    /// <summary>
    /// Gets Tiff.ImageLength value
    /// </summary>
    /// <returns>Tiff.ImageLength value</returns>
    public uint GetImageLength()
    {
        // A missing ImageLength reads as 0.
        uint value = this.GetUIntPropertyValue(TiffTags.ImageLength, 0);

        return value;
    }

    /// <summary>
    /// Sets Tiff.ImageLength value
    /// </summary>
    /// <param name="value">Tiff.ImageLength value</param>
    public void SetImageLength(uint value)
    {
        this.SetUInt32ArrayOrUnknownPropertyValue(TiffTags.ImageLength, new uint[] { value }, false);
    }

    /// <summary>
    /// Gets Tiff.ImageWidth value
    /// </summary>
    /// <returns>Tiff.ImageWidth value</returns>
    public uint GetImageWidth()
    {
        uint value = this.GetUIntPropertyValue(TiffTags.ImageWidth, 0);

        return value;
    }

    /// <summary>
    /// Sets Tiff.ImageWidth value
    /// </summary>
    /// <param name="value">Tiff.ImageWidth value</param>
    public void SetImageWidth(uint value)
    {
        this.SetUInt32ArrayOrUnknownPropertyValue(TiffTags.ImageWidth, new uint[] { value }, false);
    }

    /// <summary>
    /// Gets Tiff.ExifIfdPointer value
    /// </summary>
    /// <returns>Tiff.ExifIfdPointer value</returns>
    public TiffExifIfd GetExifIfd()
    {
        // uint.MaxValue stands for no pointer and yields an empty TiffExifIfd.
        uint value = this.GetUIntPropertyValue(TiffTags.ExifIfdPointer, uint.MaxValue);
        return (uint.MaxValue == value) ? new TiffExifIfd() : new TiffExifIfd(value);
    }

    /// <summary>
    /// Sets Tiff.ExifIfdPointer value
    /// </summary>
    /// <param name="value">Tiff.ExifIfdPointer value</param>
    internal void SetExifIfd(TiffExifIfd value)
    {
        TiffExifIfd ifd = value;
        // A null IFD, or one without a value, leaves any existing pointer tag in place.
        if (ifd == null || !ifd.HasValue)
        {
            return;
        }

        this.SetTiffExifIfdArrayPropertyValue(TiffTags.ExifIfdPointer, ifd);
    }

    /// <summary>
    /// Gets custom set of the tags.
    /// </summary>
    /// <returns>An array of tags.</returns>
    public TiffDataType[] GetTags()
    {
        TiffDataType[] tiffTags = null;
        lock (this._tiffDataTypesQueue)
        {
            // A snapshot taken under the lock, so later changes do not affect the returned array.
            tiffTags = this._tiffDataTypesQueue.ToArray();
        }

        return tiffTags;
    }

    /// <summary>
    /// Sets custom set of the tags.
    /// </summary>
    /// <param name="value">An array of tags.</param>
    public void SetTags(TiffDataType[] value)
    {
        // Both locks are taken in queue-then-dictionary order, the same order AddTag uses, so the
        // clear-and-refill is seen as one step by the other locked readers. Null clears all tags.
        // The array's own instances are stored, not copies.
        lock (this._tiffDataTypesQueue)
        {
            lock (this._tiffDataTypes)
            {
                this._tiffDataTypesQueue.Clear();
                this._tiffDataTypes.Clear();
                if (value != null)
                {
                    for (int i = 0; i < value.Length; i++)
                    {
                        // AddTag locks the same objects again. Monitor locks are re-entrant, so
                        // this does not deadlock.
                        this.AddTag(value[i]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Gets the count of valid tags.
    /// </summary>
    /// <returns>Count of valid tags.</returns>
    public int GetValidTagCount()
    {
        TiffDataType[] tiffTags = null;
        lock (this._tiffDataTypesQueue)
        {
            // Counting runs on a snapshot outside the lock.
            tiffTags = this._tiffDataTypesQueue.ToArray();
        }

        return CountValidTags(tiffTags);
    }

    /// <summary>
    /// Gets colormap index bits count
    /// </summary>
    /// <returns>Colormap index bits count</returns>
    public int GetBitsPerPixel()
    {
        ushort[] bitsPerSample = this.GetBitsPerSample();
        int bitsPerSampleSum = 0;
        if (bitsPerSample != null)
        {
            // A palette image has a single index sample, so only its width counts. For other
            // photometrics, all sample widths are summed. For example, RGBA { 8, 8, 8, 8 } gives
            // 32.
            if (this.GetPhotometric() == TiffPhotometrics.Palette)
            {
                // the only one component bits value.
                return bitsPerSample[0];
            }

            for (int i = 0; i < bitsPerSample.Length; i++)
            {
                bitsPerSampleSum += bitsPerSample[i];
            }
        }

        return bitsPerSampleSum;
    }

    /// <summary>
    /// Gets Tiff.XPTitle value
    /// </summary>
    /// <returns>Tiff.XPTitle value</returns>
    public string GetXPTitle()
    {
        return this.GetXpStringPropertyValue(TiffTags.XPTitle);
    }

    /// <summary>
    /// Sets Tiff.XPTitle value
    /// </summary>
    /// <param name="value">Tiff.XPTitle value</param>
    public void SetXPTitle(string value)
    {
        this.SetXpStringPropertyValue(TiffTags.XPTitle, value);
    }

    /// <summary>
    /// Gets Tiff.XPComment value
    /// </summary>
    /// <returns>Tiff.XPComment value</returns>
    public string GetXPComment()
    {
        return this.GetXpStringPropertyValue(TiffTags.XPComment);
    }

    /// <summary>
    /// Sets Tiff.XPComment value
    /// </summary>
    /// <param name="value">Tiff.XPComment value</param>
    public void SetXPComment(string value)
    {
        this.SetXpStringPropertyValue(TiffTags.XPComment, value);
    }

    /// <summary>
    /// Gets Tiff.XPAuthor value
    /// </summary>
    /// <returns>Tiff.XPAuthor value</returns>
    public string GetXPAuthor()
    {
        return this.GetXpStringPropertyValue(TiffTags.XPAuthor);
    }

    /// <summary>
    /// Sets Tiff.XPAuthor value
    /// </summary>
    /// <param name="value">Tiff.XPAuthor value</param>
    public void SetXPAuthor(string value)
    {
        this.SetXpStringPropertyValue(TiffTags.XPAuthor, value);
    }

    /// <summary>
    /// Gets Tiff.XPKeywords value
    /// </summary>
    /// <returns>Tiff.XPKeywords value</returns>
    public string GetXPKeywords()
    {
        return this.GetXpStringPropertyValue(TiffTags.XPKeywords);
    }

    /// <summary>
    /// Sets Tiff.XPKeywords value
    /// </summary>
    /// <param name="value">Tiff.XPKeywords value</param>
    public void SetXPKeywords(string value)
    {
        this.SetXpStringPropertyValue(TiffTags.XPKeywords, value);
    }

    /// <summary>
    /// Gets Tiff.XPSubject value
    /// </summary>
    /// <returns>Tiff.XPSubject value</returns>
    public string GetXPSubject()
    {
        return this.GetXpStringPropertyValue(TiffTags.XPSubject);
    }

    /// <summary>
    /// Sets Tiff.XPSubject value
    /// </summary>
    /// <param name="value">Tiff.XPSubject value</param>
    public void SetXPSubject(string value)
    {
        this.SetXpStringPropertyValue(TiffTags.XPSubject, value);
    }

    /// <summary>
    /// Null entries, unknown-type tags and tags reporting IsValid as false are excluded. A null
    /// array counts as 0.
    /// </summary>
    public static int CountValidTags(TiffDataType[] tiffTags)
    {
        int tiffTagsLength = 0;

        if (tiffTags != null)
        {
            foreach (var tiffData in tiffTags)
            {
                if (tiffData != null && !(tiffData is TiffUnknownType) && tiffData.IsValid)
                {
                    tiffTagsLength++;
                }
            }
        }

        return tiffTagsLength;
    }

    /// <summary>
    /// Removes tag from collection if present
    /// </summary>
    /// <param name="tiffTag">Tag to remove</param>
    /// <returns>True if tag has been removed, otherwise - False</returns>
    public bool RemoveTag(TiffTags tiffTag)
    {
        bool isRemoved = false;
        lock (this._tiffDataTypesQueue)
        {
            lock (this._tiffDataTypes)
            {
                // The queue entry is removed by reference.
                if (this._tiffDataTypes.ContainsKey(tiffTag))
                {
                    var tiffType = this._tiffDataTypes[tiffTag];
                    this._tiffDataTypes.Remove(tiffTag);
                    this._tiffDataTypesQueue.Remove(tiffType);
                    isRemoved = true;
                }
            }
        }

        return isRemoved;
    }

    /// <summary>
    /// Checks the options.
    /// </summary>
    public void Check()
    {
        this.Check(false);
    }

    /// <summary>
    /// Sets a range of elements in the collection.
    /// </summary>
    /// <param name="value">An array of the elements.</param>
    public void AddTags(TiffDataType[] value)
    {
        if (value == null)
        {
            throw new ArgumentNullException("value");
        }

        for (int i = 0; i < value.Length; i++)
        {
            this.AddTag(value[i]);
        }
    }

    /// <summary>
    /// Sets a elements in the collection.
    /// </summary>
    /// <param name="value">Added item.</param>
    public void AddTag(TiffDataType value)
    {
        // The cached uint arrays read through GetCachedLongs are dropped on every add or replace,
        // so a later read never returns values from before this change. This runs even when value
        // is null and the call then throws.
        this.ClearTileLengthArrays();
        if (value == null)
        {
            throw new ArgumentNullException("value");
        }

        lock (this._tiffDataTypesQueue)
        {
            lock (this._tiffDataTypes)
            {
                // A tag id that is already present is not queued again; it keeps its original
                // slot in the queue, and that slot is given the new instance.
                if (!this._tiffDataTypes.ContainsKey(value.TagId))
                {
                    this._tiffDataTypesQueue.Add(value);
                }
                else
                {
                    this._tiffDataTypesQueue[this._tiffDataTypesQueue.IndexOf(this._tiffDataTypes[value.TagId])] = value;
                }

                this._tiffDataTypes[value.TagId] = value;
            }
        }

        // Cleared again after the update, so a value cached by another thread between the first
        // clear and the update is not kept.
        this.ClearTileLengthArrays();
    }

    /// <summary>
    /// Gets the item with the specified id.
    /// </summary>
    /// <param name="tiffTag">Id of the TIFF data type.</param>
    /// <returns>TIFF data type with the specified id.</returns>
    public TiffDataType FindTag(TiffTags tiffTag)
    {
        TiffDataType val = null;

        lock (this._tiffDataTypes)
        {
            if (this._tiffDataTypes.ContainsKey(tiffTag))
            {
                val = this._tiffDataTypes[tiffTag];
            }
        }

        return val;
    }

    /// <summary>
    /// Caches the uint view of a tag until the next AddTag clears it. A missing tag, including one
    /// removed since it was cached, gives null without using the cache.
    /// </summary>
    internal uint[] GetCachedLongs(TiffTags tiffTag)
    {
        if (this.FindTag(tiffTag) == null)
        {
            return null;
        }

        lock (this._tiffTags)
        {
            uint[] tileLengthValues = null;
            // _hasTiffTags is set after the first fill and cleared by ClearTileLengthArrays, so a
            // cache left behind from before the last AddTag is never consulted.
            if (this._hasTiffTags && this._tiffTags.ContainsKey(tiffTag))
            {
                tileLengthValues = this._tiffTags[tiffTag];
            }
            else
            {
                tileLengthValues = this.GetUInt32ArrayPropertyValue(tiffTag);
                _hasTiffTags = true;
                this._tiffTags[tiffTag] = tileLengthValues;
            }

            return tileLengthValues;
        }
    }

    /// <summary>
    /// Enumerates the tags in the order they were added.
    /// </summary>
    /// <returns>Tags in order.</returns>
    internal IEnumerable<TiffDataType> EnumerateTags()
    {
        // Iterates a snapshot taken under the queue lock, so adding or removing tags while the
        // caller is still enumerating does not affect the enumeration.
        foreach (TiffDataType val in this.GetTags())
        {
            yield return val;
        }
    }

    private void ClearTileLengthArrays()
    {
        lock (this._tiffTags)
        {
            this._hasTiffTags = false;
            this._tiffTags.Clear();
        }
    }

    /// <summary>
    /// Rebuilds a palette from the three-plane colour map on every call, so a returned palette is
    /// not linked to the stored tag.
    /// </summary>
    private IColorPalette CreateColorPalette()
    {
        IColorPalette palette = null;
        ushort[] colorMap = this.GetColorMap();
        if (colorMap != null)
        {
            // If any value exceeds 255, the map is treated as 16-bit per channel and every value
            // is reduced to its high byte. For example, 0xFF00 becomes 0xFF and 0x8080 becomes
            // 0x80. A map whose values all fall within 0..255 is used unchanged as 8-bit.
            bool isWide = false;
            for (int i = 0; i < colorMap.Length; i++)
            {
                if (colorMap[i] > 255)
                {
                    isWide = true;
                    break;
                }
            }

            ushort[] entries;
            if (isWide)
            {
                ushort[] narrowed = new ushort[colorMap.Length];
                for (int i = 0; i < narrowed.Length; i++)
                {
                    narrowed[i] = (ushort)((colorMap[i] >> 8) & 0xff);
                }

                entries = narrowed;
            }
            else
            {
                entries = colorMap;
            }

            // The length is divided by three for the three planes. A map shorter than 3 values
            // yields no palette, and null is returned.
            int entriesPerColor = entries.Length / 3;
            if (entriesPerColor > 0)
            {
                int[] argb = new int[entriesPerColor];
                for (int i = 0; i < argb.Length; i++)
                {
                    // Each entry is built as opaque ARGB. For example, red 0x12, green 0x34, blue
                    // 0x56 gives 0xFF123456.
                    argb[i] = unchecked((int)0xFF000000)
                        | ((byte)entries[i] << 16)
                        | ((byte)entries[i + entriesPerColor] << 8)
                        | (byte)entries[i + (entriesPerColor << 1)];
                }

                palette = new ColorPalette(argb, _colorMapCompactFlag);
            }
        }

        return palette;
    }

    /// <summary>
    /// A null array and a wrong length are reported with distinct exception types. The message for
    /// a wrong length includes propertyName.
    /// </summary>
    private void CheckArrayOnNullSizeOrLength(Array array, int expectedLength, string propertyName)
    {
        if (array == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923753831));
        }

        if (array.Length != expectedLength)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923753874), ResourceStrings2.GetString(-923419377) + propertyName);
        }
    }

    private uint[] GetUInt32ArrayPropertyValue(TiffTags tag)
    {
        uint[] values = null;
        TiffDataType tiffData = this.FindTag(tag);
        // Any stored array type is accepted. Each element goes through Convert.ToUInt32, so Byte,
        // Short and Long tags all read the same way. A negative or non-numeric element throws.
        if (tiffData != null && tiffData.Value is Array)
        {
            Array array = (Array)tiffData.Value;
            values = new uint[array.Length];
            for (int i = 0; i < array.Length; i++)
            {
                values[i] = Convert.ToUInt32(array.GetValue(i));
            }
        }

        return values;
    }

    private byte[] GetBytesPropertyValue(TiffTags tag)
    {
        byte[] values = null;
        TiffDataType tiffData = this.FindTag(tag);
        if (tiffData != null && tiffData.Value is Array)
        {
            Array array = (Array)tiffData.Value;
            values = new byte[array.Length];
            for (int i = 0; i < array.Length; i++)
            {
                // Convert.ToByte throws OverflowException for any element above 255.
                values[i] = Convert.ToByte(array.GetValue(i));
            }
        }

        return values;
    }

    private uint[] GetUInt32ArrayOrUnknownPropertyValue(TiffTags tag, uint defaultValue, int count)
    {
        uint[] values = this.GetUInt32ArrayPropertyValue(tag);
        if (values == null)
        {
            // Used when the tag is missing. The array is filled with count copies of the default.
            values = new uint[count];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = defaultValue;
            }
        }

        return values;
    }

    private uint GetArrayLength(TiffTags tag)
    {
        TiffDataType tiffData = this.FindTag(tag);
        if (tiffData != null)
        {
            // This returns the tag's own Count, not the length of its value array.
            return tiffData.Count;
        }

        return 0;
    }

    /// <summary>
    /// Picks the narrowest storage type that holds every value. Byte storage is used only when
    /// allowBytes is set and the largest value is at most 255, Short when it is at most 65535, and
    /// Long otherwise. For example, { 300 } becomes Short, and { 70000 } becomes Long. A tag
    /// already stored under a different type is removed first, so the type-matched instance from
    /// GetTiffDataTypeInstanceByType is created fresh and not reused. A null array throws at the
    /// first loop.
    /// </summary>
    private void SetUInt32ArrayOrUnknownPropertyValue(TiffTags tag, uint[] value, bool allowBytes)
    {
        // Starting at zero means an empty array counts as byte-sized or short-sized, and it is
        // stored as an empty array of that type.
        uint maxValue = 0;
        for (int i = 0; i < value.Length; i++)
        {
            if (value[i] > maxValue)
            {
                maxValue = value[i];
            }
        }

        if (allowBytes && maxValue <= byte.MaxValue)
        {
            byte[] byteValues = new byte[value.Length];
            for (int i = 0; i < value.Length; i++)
            {
                byteValues[i] = (byte)value[i];
            }

            TiffDataType existing = this.FindTag(tag);
            if (existing != null && existing.TagType != TiffDataTypes.Byte)
            {
                this.RemoveTag(tag);
            }

            this.SetByteArrayPropertyValue(tag, byteValues);
            return;
        }

        if (maxValue <= ushort.MaxValue)
        {
            ushort[] shortValues = new ushort[value.Length];
            for (int i = 0; i < value.Length; i++)
            {
                shortValues[i] = (ushort)value[i];
            }

            TiffDataType existing = this.FindTag(tag);
            if (existing != null && existing.TagType != TiffDataTypes.Short)
            {
                this.RemoveTag(tag);
            }

            this.SetUShortArrayPropertyValue(tag, shortValues);
            return;
        }

        TiffDataType existingLong = this.FindTag(tag);
        if (existingLong != null && existingLong.TagType != TiffDataTypes.Long)
        {
            this.RemoveTag(tag);
        }

        this.SetUInt32ArrayPropertyValue(tag, value);
    }

    /// <summary>
    /// Deep-clones every tag so that edits through this instance never reach the source's tag
    /// objects. A null element throws NullReferenceException here.
    /// </summary>
    private void AddTagCopies(TiffDataType[] value)
    {
        foreach (TiffDataType tiffData in value)
        {
            // DeepClone runs before AddTag, so the stored tag is never the caller's instance.
            this.AddTag(tiffData.DeepClone());
        }
    }

    private void SetByteArrayPropertyValue(TiffTags tag, byte[] value)
    {
        TiffByteType tiffType = (TiffByteType)this.GetTiffDataTypeInstanceByType(tag, new TiffByteTagCreator());
        tiffType.Values = value;
        this.AddTag(tiffType);
    }

    private void SetUShortArrayPropertyValue(TiffTags tag, ushort[] value)
    {
        TiffShortType tiffType = (TiffShortType)this.GetTiffDataTypeInstanceByType(tag, new TiffShortTagCreator());
        tiffType.Values = value;
        this.AddTag(tiffType);
    }

    private void SetUInt32ArrayPropertyValue(TiffTags tag, uint[] value)
    {
        TiffLongType tiffType = (TiffLongType)this.GetTiffDataTypeInstanceByType(tag, new TiffLongTagCreator());
        tiffType.Values = value;
        this.AddTag(tiffType);
    }

    private void SetTiffExifIfdArrayPropertyValue(TiffTags tag, TiffExifIfd[] value)
    {
        List<uint> offsetList = new List<uint>();
        // offsetList is allocated before the null check, so a null input returns without adding a
        // tag.
        if (value == null)
        {
            return;
        }

        foreach (TiffExifIfd exif in value)
        {
            if (exif.HasValue)
            {
                offsetList.Add(exif.Offset);
            }
        }

        // If none of the IFDs has a value, no tag is written and an existing tag is left
        // unchanged.
        if (offsetList.Count > 0)
        {
            var tiffType =
                (TiffIfdType)this.GetTiffDataTypeInstanceByType(tag, new TiffIfdTypeTagCreator());
            tiffType.Values = offsetList.ToArray();
            this.AddTag(tiffType);
        }
    }

    private void SetTiffRationalPropertyValue(TiffTags tag, TiffRational[] value)
    {
        var tiffType = (TiffRationalType)this.GetTiffDataTypeInstanceByType(tag, new RationalTagCreator());
        tiffType.Values = value;

        this.AddTag(tiffType);
    }

    private void SetUShortPropertyValue(TiffTags tag, Type enumType, ushort value)
    {
        // Enum.IsDefined needs the value to match the enum's underlying type. A ushort checked
        // against an int-based enum throws ArgumentException rather than returning false.
        if (enumType != null && !Enum.IsDefined(enumType, value))
        {
            throw new ArgumentOutOfRangeException("PropertyValue", "Value is undefined");
        }

        SetUShortArrayPropertyValue(tag, new ushort[] { value });
    }

    private void SetUInt32PropertyValue(TiffTags tag, Type enumType, uint value)
    {
        if (enumType != null && !Enum.IsDefined(enumType, value))
        {
            throw new ArgumentOutOfRangeException("PropertyValue", "Value is undefined");
        }

        SetUInt32ArrayPropertyValue(tag, new uint[] { value });
    }

    private void SetTiffExifIfdArrayPropertyValue(TiffTags tag, TiffExifIfd value)
    {
        this.SetTiffExifIfdArrayPropertyValue(tag, new TiffExifIfd[] { value });
    }

    private void SetTiffRationalPropertyValue(TiffTags tag, Type enumType, TiffRational value)
    {
        if (enumType != null && !Enum.IsDefined(enumType, value))
        {
            throw new ArgumentOutOfRangeException("PropertyValue", "Value is undefined");
        }

        this.SetTiffRationalPropertyValue(tag, new TiffRational[] { value });
    }

    private ushort[] GetUShortArrayPropertyValue(TiffTags tag)
    {
        TiffShortType shortType = this.FindTag(tag) as TiffShortType;
        ushort[] value = null;
        if (shortType != null)
        {
            value = shortType.Values;
        }

        return value;
    }

    private ushort GetUShortPropertyValue(TiffTags tag, ushort defaultValue)
    {
        TiffShortType shortType = this.FindTag(tag) as TiffShortType;
        ushort value = defaultValue;
        // Falls back to the default when the tag is missing, has no values, or is stored under a
        // different type than Short.
        if (shortType != null && shortType.Values != null && shortType.Values.Length > 0)
        {
            value = shortType.Values[0];
        }

        return value;
    }

    private uint GetUInt32PropertyValue(TiffTags tag, uint defaultValue)
    {
        TiffLongType uintType = this.FindTag(tag) as TiffLongType;
        uint value = defaultValue;
        if (uintType != null && uintType.Values != null && uintType.Values.Length > 0)
        {
            value = uintType.Values[0];
        }

        return value;
    }

    private uint GetUIntPropertyValue(TiffTags tag, uint defaultValue)
    {
        uint value = defaultValue;
        TiffDataType tiffData = this.FindTag(tag);
        // Accepts any numeric array type and reads only its first element.
        if (tiffData != null && tiffData.Value != null && tiffData.Value is Array && ((Array)tiffData.Value).Length > 0)
        {
            value = Convert.ToUInt32(((Array)tiffData.Value).GetValue(0));
        }

        return value;
    }

    private void SetStringPropertyValue(TiffTags tag, string value)
    {
        // A null string removes the tag, which differs from an empty string. An empty string keeps
        // the tag.
        if (value == null)
        {
            this.RemoveTag(tag);
            return;
        }

        TiffASCIIType tiffType = (TiffASCIIType)this.GetTiffDataTypeInstanceByType(tag, new AsciiTagCreator());
        tiffType.Text = value;
        this.AddTag(tiffType);
    }

    private void SetXpStringPropertyValue(TiffTags tag, string value)
    {
        if (value == null)
        {
            this.RemoveTag(tag);
            return;
        }

        TiffByteType tiffType = (TiffByteType)this.GetTiffDataTypeInstanceByType(tag, new TiffByteTagCreator());
        // XP strings are stored as UTF-16LE bytes in a Byte tag, with a fixed suffix appended
        // before encoding.
        tiffType.Values = Encoding.Unicode.GetBytes(value + ResourceStrings2.GetString(-923292694));
        this.AddTag(tiffType);
    }

    private TiffRational GetTiffRationalPropertyValue(TiffTags tag)
    {
        TiffRationalType rationalType = this.FindTag(tag) as TiffRationalType;
        TiffRational value = null;
        if (rationalType != null && rationalType.Values != null && rationalType.Values.Length > 0)
        {
            value = rationalType.Values[0];
        }

        return value;
    }

    private TiffRational[] GetTiffRationalArrayPropertyValue(TiffTags tag)
    {
        TiffRationalType rationalType = this.FindTag(tag) as TiffRationalType;
        TiffRational[] value = null;
        if (rationalType != null && rationalType.Values != null && rationalType.Values.Length > 0)
        {
            value = new TiffRational[rationalType.Values.Length];
            // A copy is returned, so changing the array does not change the stored tag.
            Array.Copy(rationalType.Values, value, rationalType.Values.Length);
        }

        return value;
    }

    private string GetStringPropertyValue(TiffTags tag)
    {
        TiffASCIIType stringType = this.FindTag(tag) as TiffASCIIType;
        string value = null;
        if (stringType != null)
        {
            value = stringType.Text;
        }

        return value;
    }

    private string GetXpStringPropertyValue(TiffTags tag)
    {
        TiffByteType stringType = this.FindTag(tag) as TiffByteType;
        string value = null;
        if (stringType != null)
        {
            // The bytes are decoded as UTF-16LE, and trailing and leading NUL characters are
            // trimmed.
            value = Encoding.Unicode.GetString(stringType.Values).Trim('\0');
        }

        return value;
    }

    /// <summary>
    /// Returns the stored tag instance when its TIFF type matches the requested creator, so callers
    /// update the existing entry in place and keep its position in the insertion queue. On a type
    /// mismatch the old tag is removed and a fresh instance is returned, so re-adding it puts the
    /// tag at the end of the queue.
    /// </summary>
    private TiffDataType GetTiffDataTypeInstanceByType(TiffTags tag, ITiffTagCreator creator)
    {
        // A fresh instance is always created, even when an existing one is reused, because it is
        // needed to compare TagType.
        TiffDataType value = creator.CreateInstance((ushort)tag);
        TiffDataType tempVal = null;
        lock (this._tiffDataTypesQueue)
        lock (this._tiffDataTypes)
        {
            if (this._tiffDataTypes.ContainsKey(tag))
            {
                tempVal = this._tiffDataTypes[tag];
                if (tempVal.TagType != value.TagType)
                {
                    // Both locks are already held in the order queue then dictionary, so
                    // RemoveTag re-enters them in the same order used elsewhere.
                    this.RemoveTag(tag);
                    tempVal = null;
                }
            }
        }

        if (tempVal == null)
        {
            tempVal = value;
        }

        return tempVal;
    }

    /// <summary>
    /// Baseline standard takes priority over everything else. Only JPEG compression picks a
    /// validator based on photometric. Any other case, including JPEG with any other photometric,
    /// uses the general validator.
    /// </summary>
    internal static IFlagProvider CreateTiffHandler(TiffImageOptions options)
    {
        if (options.GetFileStandard() == TiffFileStandards.Baseline)
        {
            return new BaselineTiffImage(options);
        }

        if (options.GetCompression() == TiffCompressions.Jpeg)
        {
            switch (options.GetPhotometric())
            {
                case TiffPhotometrics.MinIsBlack:
                    return new JpegPhotometricValidator(options);

                case TiffPhotometrics.Rgb:
                    return new JpegPhotometricChecker(options);

                case TiffPhotometrics.Ycbcr:
                    return new TiffPhotometricChecker(options);
            }
        }

        return new PhotometricBase(options);
    }

    private bool Check(bool flag)
    {
        // IsValid passes true and Check passes false. The chosen validator interprets the flag.
        return CreateTiffHandler(this).HasFlag(flag);
    }

    /// <summary>
    /// Is called by photometric interpretation to get default value for it in case of Photometric property is not set.
    /// </summary>
    /// <returns>Tiff.Photometric value</returns>
    private TiffPhotometrics GetPhotometricDefaultValue()
    {
        // Default value for the tag and SamplesPerPixel value equals to a count of elements in BPP
        if (this.GetBitsPerSample().Length > 1)
        {
            return TiffPhotometrics.Rgb;
        }

        return TiffPhotometrics.MinIsWhite;
    }

    /// <summary>
    /// Keeps the base ResolutionSetting in step with the rational tags. It runs only when both axes
    /// are known, so setting X alone on fresh options creates no setting until Y is set too.
    /// </summary>
    private void UpdateSettingDpi(TiffRational x, TiffRational y)
    {
        if (x != null && y != null)
        {
            if (this.GetResolutionSetting() == null)
            {
                // Need to make a resolution setting.
                base.SetResolutionSetting(new ResolutionSetting(x.ValueD, y.ValueD));
            }
            else
            {
                // Update the values.
                this.GetResolutionSetting().HorizontalResolution = x.ValueD;
                this.GetResolutionSetting().VerticalResolution = y.ValueD;
            }
        }
    }
}
