/*
 * Holds the encoding parameters and metadata of a PNG image: color type, bit depth, size,
 * resolution, palette, transparency, compression and filter settings, plus XMP and EXIF data.
 * Channel count, bits and bytes per pixel, row size and pixel data format are computed on demand
 * from the color type and bit depth, so those two must be set before any of them is read. The
 * options constructor copies settings from PngOptions. Equals and GetHashCode cover almost every
 * stored and derived setting, while Clone makes a shallow copy.
 */
using System;
using SelneNo;
using SelneNo.Exif;
using SelneNo.ImageOptions;
using SelneNo.Metadata;
using SelneNo.Xmp;
using SelneNo.FileFormats.Png;
using Color = SelneNo.Color;
using PixelDataFormat = SelneNo.PixelDataFormat;
#pragma warning disable CS1591

internal sealed class PngImageData : IMetadataContainer, IHasExifData, IHasMetadata, IHasXmpData
{
    [DefaultConstructor]
    public PngImageData()
    {
    }

    /// <summary>
    /// Resolution values are copied only when ResolutionSettings is present, and hasResolution
    /// records whether they were; otherwise both resolutions stay 0. Progressive is stored as the
    /// byte 1 or 0, and metadata is copied last through the helper.
    /// </summary>
    public PngImageData(PngOptions options)
    {
        SetColorType(options.ColorType);
        SetCompressionLevel(options.PngCompressionLevel);
        SetHasResolution(options.ResolutionSettings != null);
        if (options.ResolutionSettings != null) { SetVerticalResolution(options.ResolutionSettings.VerticalResolution); SetHorizontalResolution(options.ResolutionSettings.HorizontalResolution); }
        SetProgressive(options.Progressive ? (byte)1 : (byte)0);
        SetPalette(options.Palette);
        SetFilterType(options.FilterType);
        SetBitDepth(options.BitDepth);
        ImageMetadataHelper.CopyMetadata(options, this);
    }

    /// <summary>
    /// For example, 16-bit truecolor with alpha gives 16 × 4 = 64 bits per pixel.
    /// </summary>
    public int GetBitsPerPixel()
    {
        return GetBitDepth() * GetChannelCount();
    }

    private IColorPalette expandedPalette;
    private SelneNo.Xmp.XmpPacketWrapper xmpData;
    public SelneNo.Xmp.XmpPacketWrapper XmpData { get { return xmpData; } set { xmpData = value; } }
    private SelneNo.Exif.ExifData exifData;
    public SelneNo.Exif.ExifData ExifData { get { return exifData; } set { exifData = value; } }

    private Color backgroundColor;
    public Color GetBackgroundColor()
    {
        return backgroundColor;
    }
    public void SetBackgroundColor(Color value) { backgroundColor = value; }

    private byte bitDepth;
    public byte GetBitDepth()
    {
        return bitDepth;
    }
    public void SetBitDepth(byte value)
    {
        bitDepth = value;
    }

    private PngColorType colorType;
    public PngColorType GetColorType()
    {
        return colorType;
    }
    public void SetColorType(PngColorType value)
    {
        colorType = value;
    }

    /// <summary>
    /// Indexed color counts as one channel because each pixel is a palette index. An unlisted color
    /// type throws, so every method that uses the channel count throws too.
    /// </summary>
    public int GetChannelCount()
    {
        switch (GetColorType())
        {
            case PngColorType.Grayscale:
                return 1;
            case PngColorType.IndexedColor:
                return 1;
            case PngColorType.Truecolor:
                return 3;
            case PngColorType.GrayscaleWithAlpha:
                return 2;
            case PngColorType.TruecolorWithAlpha:
                return 4;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private bool hasTransparency;
    public bool GetHasTransparency()
    {
        return hasTransparency;
    }
    public void SetHasTransparency(bool value) { hasTransparency = value; }

    private uint height;
    public uint GetHeight()
    {
        return height;
    }
    public void SetHeight(uint value)
    {
        height = value;
    }

    private double horizontalResolution;
    public double GetHorizontalResolution()
    {
        return horizontalResolution;
    }
    public void SetHorizontalResolution(double value)
    {
        horizontalResolution = value;
    }

    private byte progressive;
    public byte GetProgressive()
    {
        return progressive;
    }
    public void SetProgressive(byte value) { progressive = value; }

    private IColorPalette palette;
    public IColorPalette GetPalette()
    {
        return palette;
    }
    public void SetPalette(IColorPalette value)
    {
        palette = value;
    }

    /// <summary>
    /// Starts at the recommended deflate level unless the options constructor sets another.
    /// </summary>
    private PngCompressionLevel compressionLevel = PngCompressionLevel.DeflateRecomended;
    public PngCompressionLevel GetCompressionLevel()
    {
        return compressionLevel;
    }
    public void SetCompressionLevel(PngCompressionLevel value)
    {
        compressionLevel = value;
    }

    private Color transparentColor;
    public Color GetTransparentColor()
    {
        return transparentColor;
    }
    public void SetTransparentColor(Color value)
    {
        transparentColor = value;
    }

    private double verticalResolution;
    public double GetVerticalResolution()
    {
        return verticalResolution;
    }
    public void SetVerticalResolution(double value)
    {
        verticalResolution = value;
    }

    private uint width;
    public uint GetWidth()
    {
        return width;
    }
    public void SetWidth(uint value)
    {
        width = value;
    }

    private bool hasResolution;
    public bool GetHasResolution()
    {
        return hasResolution;
    }
    public void SetHasResolution(bool value)
    {
        hasResolution = value;
    }

    private bool isOptimized;
    public bool GetIsOptimized()
    {
        return isOptimized;
    }
    public void SetIsOptimized(bool value)
    {
        isOptimized = value;
    }

    private PngFilterType filterType;
    public PngFilterType GetFilterType()
    {
        return filterType;
    }
    public void SetFilterType(PngFilterType value)
    {
        filterType = value;
    }

    /// <summary>
    /// Decides from the color type and palette alone and does not consult the stored
    /// hasTransparency flag or transparent color. Alpha color types always count, and indexed color
    /// counts only when a palette exists and holds transparent entries.
    /// </summary>
    public bool HasAnyTransparency()
    {
        PngColorType currentColorType = GetColorType();
        bool paletteHasTransparency = GetPalette() != null && ColorPaletteHelper.HasTransparentColors(GetPalette());
        return currentColorType == PngColorType.TruecolorWithAlpha || currentColorType == PngColorType.GrayscaleWithAlpha ||
               (currentColorType == PngColorType.IndexedColor && paletteHasTransparency);
    }

    /// <summary>
    /// Rounds the row's bit count up to whole bytes. For example, 10 pixels of 1-bit grayscale give
    /// (10 + 7) / 8 = 2 bytes, and 3 pixels of 8-bit truecolor give (72 + 7) / 8 = 9 bytes.
    /// </summary>
    public int CalculateRowSize(int pixelCount)
    {
        return (GetBitDepth() * GetChannelCount() * pixelCount + 7) / 8;
    }

    /// <summary>
    /// Returns null for images that are not indexed. An indexed palette shorter than 2^bitDepth
    /// entries is padded with copies of its first entry; for example, bit depth 2 with three
    /// entries yields four, and the last one equals the first.
    /// </summary>
    public IColorPalette GetExpandedPalette()
    {
        if (GetColorType() != PngColorType.IndexedColor)
        {
            return null;
        }
        // Math.Pow returns a double that is cast to the entry count, so bit depth 8 gives 256.
        int entriesCount = (int)Math.Pow(2, GetBitDepth());
        if (GetPalette().EntriesCount < entriesCount)
        {
            if (expandedPalette?.EntriesCount != entriesCount)
            {
                var sourceEntries = GetPalette().Argb32Entries;
                var expandedEntries = new int[entriesCount];
                sourceEntries.CopyTo(expandedEntries, 0);
                for (int i = sourceEntries.Length; i < entriesCount; i++)
                {
                    expandedEntries[i] = expandedEntries[0];
                }
                expandedPalette = new ColorPalette(expandedEntries);
                return expandedPalette;
            }
        }
        return GetPalette();
    }

    /// <summary>
    /// The shift truncates to whole bytes, so depths below one byte give 0. For example, 1-bit
    /// grayscale gives 1 &gt;&gt; 3 = 0, while 16-bit RGBA gives 64 &gt;&gt; 3 = 8.
    /// </summary>
    public int GetBytesPerPixel()
    {
        return GetBitDepth() * GetChannelCount() >> 3;
    }

    /// <summary>
    /// Width and height are cast from uint to int to build the rectangle.
    /// </summary>
    public Rectangle GetBounds()
    {
        return new Rectangle(0, 0, (int)GetWidth(), (int)GetHeight());
    }

    /// <summary>
    /// GetHashCode calls GetHashCode on this value directly, so it must not be set to null.
    /// </summary>
    private string sourceTag = string.Empty;
    internal string GetSourceTag()
    {
        return sourceTag;
    }
    internal void SetSourceTag(string value)
    {
        sourceTag = value;
    }

    /// <summary>
    /// Indexed images always map to the 8-bit indexed format, whatever their bit depth. The other
    /// color types pass their bit depth to the matching format factory.
    /// </summary>
    public PixelDataFormat GetPixelDataFormat()
    {

        PngColorType currentColorType = GetColorType();
        PixelDataFormat pixelDataFormat;

        switch (currentColorType)
        {
            case PngColorType.Grayscale:
                pixelDataFormat = PixelDataFormat.GetGrayscale(GetBitDepth());
                break;
            case PngColorType.Truecolor:
                pixelDataFormat = PixelDataFormat.GetRgb(GetBitDepth());
                break;
            case PngColorType.IndexedColor:
                pixelDataFormat = PixelDataFormat.RgbIndexed8Bpp;
                break;
            case PngColorType.GrayscaleWithAlpha:
                pixelDataFormat = PixelDataFormat.GetGrayscaleAlpha(GetBitDepth());
                break;
            case PngColorType.TruecolorWithAlpha:
                pixelDataFormat = PixelDataFormat.GetRgba(GetBitDepth());
                break;
            default:
                throw new ArgumentOutOfRangeException(StringTable.GetString(1522717638));
        }

        return pixelDataFormat;
    }

    /// <summary>
    /// MemberwiseClone copies fields shallowly, so the clone shares the palette, expanded palette,
    /// XMP and EXIF objects with the original.
    /// </summary>
    public object Clone()
    {
        return MemberwiseClone();
    }

    /// <summary>
    /// Palette and XMP data compare by reference, doubles compare exactly, and ExifData is not
    /// compared at all. Channel count and bytes per pixel are derived values, so comparing them
    /// throws for an unknown color type, just as GetChannelCount does.
    /// </summary>
    public override bool Equals(object obj)
    {
        PngImageData other = obj as PngImageData;
        if (other == null)
        {
            return false;
        }

        return GetBackgroundColor() == other.GetBackgroundColor() && GetBitDepth() == other.GetBitDepth() && GetChannelCount() == other.GetChannelCount() &&
               GetColorType() == other.GetColorType() && GetCompressionLevel() == other.GetCompressionLevel() && GetFilterType() == other.GetFilterType() &&
               GetHasTransparency() == other.GetHasTransparency() && GetHeight() == other.GetHeight() && GetHorizontalResolution() == other.GetHorizontalResolution() &&
               GetProgressive() == other.GetProgressive() && GetPalette() == other.GetPalette() && GetBytesPerPixel() == other.GetBytesPerPixel() &&
               GetSourceTag() == other.GetSourceTag() && GetTransparentColor() == other.GetTransparentColor() && GetVerticalResolution() == other.GetVerticalResolution() &&
               GetWidth() == other.GetWidth() && GetHasResolution() == other.GetHasResolution() && GetIsOptimized() == other.GetIsOptimized() &&
               (object)XmpData == (object)other.XmpData;
    }

    /// <summary>
    /// Folds each value into the hash by adding it and then multiplying by 7 in unchecked
    /// arithmetic. It covers the same values as Equals, and a null palette or null XMP data adds 0.
    /// </summary>
    public override int GetHashCode()
    {
        unchecked  // Overflow is fine, just wrap
        {
            int hash = ((((((91 + GetBackgroundColor().GetHashCode()) * 7 + GetBitDepth().GetHashCode()) * 7 +
                       GetChannelCount().GetHashCode()) * 7 + GetColorType().GetHashCode()) * 7 +
                       GetCompressionLevel().GetHashCode()) * 7 + GetFilterType().GetHashCode()) * 7;
            hash = (hash + GetHasTransparency().GetHashCode()) * 7;
            hash = (hash + GetHeight().GetHashCode()) * 7;
            hash = (hash + GetHorizontalResolution().GetHashCode()) * 7;
            hash = (hash + GetProgressive().GetHashCode()) * 7;
            hash = (hash + (GetPalette() != null ? GetPalette().GetHashCode() : 0)) * 7;
            hash = (hash + GetBytesPerPixel().GetHashCode()) * 7;
            hash = (hash + GetSourceTag().GetHashCode()) * 7;
            hash = (hash + GetTransparentColor().GetHashCode()) * 7;
            hash = (hash + GetVerticalResolution().GetHashCode()) * 7;
            hash = (hash + GetWidth().GetHashCode()) * 7;
            hash = (hash + GetHasResolution().GetHashCode()) * 7;
            hash = (hash + GetIsOptimized().GetHashCode()) * 7;
            return hash + (XmpData != null ? XmpData.GetHashCode() : 0);
        }
    }

    /// <summary>
    /// Hands the metadata to the shared helper, passing the PNG file format.
    /// </summary>
    public bool TrySetMetadata(IImageMetadataFormat metadata)
    {
        return ImageMetadataHelper.TrySetMetadata(this, metadata, FileFormat.Png);
    }
}
