using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.Metadata;
using Newtonsoft.Json;
using SelneNo.Exif;
using SelneNo.FileFormats.Png;
using SelneNo.Xmp;

/// <summary>
/// Holds the settings and metadata of a PNG image.
/// </summary>
internal sealed class PngImageState : IMetadataContainer, IHasExifData, IHasMetadata, IHasXmpData
{
    /// <summary>
    /// Default png color component order for greyscale types.
    /// </summary>
    public static readonly byte[] GrayscaleSampleTable = new byte[] { 0 };
    /// <summary>
    /// Default png color component order for greyscale with alpha types.
    /// </summary>
    public static readonly byte[] GrayscaleWithAlphaColorComponentOrder = new byte[] { 0, 1 };
    /// <summary>
    /// Default png color component order for rgb types.
    /// </summary>
    public static readonly byte[] TruecolorSampleTable = new byte[] { 2, 1, 0 };

    /// <summary>
    /// Cache for the padded palette built by GetPaletteForBitDepth. It is reused while its entry
    /// count equals 2^BitDepth and its leading entries match the palette.
    /// </summary>
    private IColorPalette alteredPalette;

    /// <summary>
    /// Gets or sets xmp metadata.
    /// </summary>
    public XmpPacketWrapper XmpData { get; set; }

    /// <summary>
    /// Gets or sets exif metadata.
    /// </summary>
    public ExifData ExifData { get; set; }


    /// <summary>
    /// Gets or sets the background color.
    /// </summary>
    public Color BackgroundColor { get; set; }

    /// <summary>
    /// Gets or sets the number of bits per each color component in one palette entry.
    /// </summary>
    public byte BitDepth { get; set; }

    /// <summary>
    /// Gets PNG color type
    /// </summary>
    public PngColorType ColorType { get; set; }

    /// <summary>
    /// Gets color components according to the <see cref="ColorType"/>.
    /// </summary>
    public int ChannelsCount
    {
        get
        {
            // Gives the samples per pixel. Indexed color counts as one, because each pixel is a
            // single palette index. An unknown color type throws, so BitsPerPixel,
            // GetRowByteCount, SampleLen, Equals and GetHashCode throw with it.
            switch (this.ColorType)
            {
                case PngColorType.Grayscale:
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
    }

    /// <summary>
    /// Indicates whether background color should be written to image when representing a PNG file.
    /// </summary>
    public bool HasBackgroundColor { get; set; }

    /// <summary>
    /// Gets the number of pixel rows.
    /// </summary>
    public uint Height { get; set; }

    /// <summary>
    /// Gets the horizontal resolution in pixels per inch.
    /// </summary>
    public double HorizontalResolution { get; set; }

    /// <summary>
    /// Gets the interlace type.
    /// </summary>
    public byte Interlace { get; set; }

    /// <summary>
    /// Gets or sets palette of the image. Can be null.
    /// </summary>
    public IColorPalette Palette { get; set; }

    /// <summary>
    /// Gets or sets a compression level.
    /// </summary>
    public SelneNo.ImageOptions.PngCompressionLevel PngCompressionLevel { get; set; } =
         SelneNo.ImageOptions.PngCompressionLevel.DeflateRecomended;

    /// <summary>
    /// Gets or sets the color that should be treated as transparent when representing a PNG file.
    /// </summary>
    public Color TransparentColor { get; set; }

    /// <summary>
    /// Gets the vertical resolution in pixels per inch.
    /// </summary>
    public double VerticalResolution { get; set; }

    /// <summary>
    /// Gets the width in pixels.
    /// </summary>
    public uint Width { get; set; }

    /// <summary>
    /// Gets or sets whether image resolution should be written.
    /// </summary>
    public bool WriteResolution { get; set; }

    /// <summary>
    /// Gets or sets whether transparent color should be written.
    /// </summary>
    public bool WriteTransparentColor { get; set; }

    /// <summary>
    /// Gets or sets the filter type.
    /// </summary>
    public PngFilterType FilterType { get; set; }

    private string label = string.Empty;

    [JsonConstructor]
    public PngImageState()
    {
    }

    ///<summary>Initializes a new instance of the <see cref="PngImageState"/> class from PNG options.</summary>
    public PngImageState(SelneNo.ImageOptions.PngOptions pngOptions)
    {
        // WriteResolution is true exactly when resolution settings are given. Without them both
        // resolutions keep their default of 0.
        this.ColorType = pngOptions.ColorType;
        this.PngCompressionLevel = pngOptions.PngCompressionLevel;
        this.WriteResolution = pngOptions.ResolutionSettings != null;
        if (pngOptions.ResolutionSettings != null)
        {
            this.VerticalResolution = pngOptions.ResolutionSettings.VerticalResolution;
            this.HorizontalResolution = pngOptions.ResolutionSettings.HorizontalResolution;
        }

        // In the PNG interlace field, 1 means Adam7 and 0 means no interlacing.
        this.Interlace = (byte)(pngOptions.Progressive ? 1 : 0);
        this.Palette = pngOptions.Palette;
        this.FilterType = pngOptions.FilterType;
        this.BitDepth = pngOptions.BitDepth;
        MetadataHelper.CopyMetaEx(pngOptions, this);
    }

    /// <summary>
    /// Gets the bits per pixel.
    /// </summary>
    /// <value>
    /// The bits per pixel.
    /// </value>
    public int BitsPerPixel
    {
        get
        {
            var sample = this.BitDepth;
            var channels = this.ChannelsCount;
            // For example, 8-bit truecolor with alpha gives 8 * 4 = 32 bits, and 1-bit grayscale
            // gives 1 bit.
            int bits_per_pixel = sample * channels;

            return bits_per_pixel;
        }
    }

    /// <summary>
    /// Gets a value indicating whether this <see cref="PngImageState"/> has alpha.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance has alpha; otherwise, <c>false</c>.
    /// </value>
    public bool HasAlpha
    {
        get
        {
            var colorType = this.ColorType;
            // An indexed image counts as having alpha only when its palette holds transparent
            // entries. A null palette means no alpha.
            var hasPalette = this.Palette != null && ColorPaletteHelper.HasTransparentColors(this.Palette);
            return colorType == PngColorType.TruecolorWithAlpha || colorType == PngColorType.GrayscaleWithAlpha || (colorType == PngColorType.IndexedColor && hasPalette);
        }
    }

    /// <summary>
    /// Gets default png color component order.
    /// </summary>
    /// <param name="colorType">Png <see cref="PngColorType"/> color type.</param>
    /// <returns>Png bytes array color component order.</returns>
    public static byte[] GetSampleTable(PngColorType colorType)
    {
        switch (colorType)
        {
            case PngColorType.Grayscale:
            case PngColorType.IndexedColor:
                return PngImageState.GrayscaleSampleTable;
            case PngColorType.GrayscaleWithAlpha:
                return PngImageState.GrayscaleWithAlphaColorComponentOrder;
            case PngColorType.Truecolor:
            case PngColorType.TruecolorWithAlpha:
                return PngImageState.TruecolorSampleTable;
            default:
                throw new ArgumentOutOfRangeException(
                    nameof(colorType),
                    $"Color types {colorType} is not supported.");
        }
    }

    /// <summary>
    /// Gets the number of bytes in a row of the given width.
    /// </summary>
    /// <param name="width">The width.</param>
    /// <returns>The row length in bytes.</returns>
    public int GetRowByteCount(int width)
    {
        var sample = this.BitDepth;
        var channels = this.ChannelsCount;
        var bitsPerPixel = sample * channels;
        // Rounds up to whole bytes. 1-bit grayscale at width 10 gives (10 + 7) / 8 = 2 bytes, and
        // 16-bit truecolor at width 3 gives 144 bits, which is 18 bytes. The count covers pixel
        // samples only; no per-row filter byte is added.
        int result = ((bitsPerPixel * width) + 7) / 8;

        return result;
    }

    /// <summary>
    /// Gets the palette padded to the size the bit depth allows.
    /// </summary>
    /// <returns>The palette, or null when the image is not indexed.</returns>
    public IColorPalette GetPaletteForBitDepth()
    {
        // Only indexed images use a palette here, so every other color type gets null.
        if (this.ColorType != PngColorType.IndexedColor)
        {
            return null;
        }

        // The index range the bit depth can address. Bit depth 4 gives 16 entries, and bit depth 8
        // gives 256.
        int entriesCount = (int)Math.Pow(2, this.BitDepth);
        if (this.Palette != null && this.Palette.EntriesCount < entriesCount)
        {
            // The padded copy is rebuilt when no cache exists, the cached size no longer
            // matches the bit depth, or the cached entries no longer match the palette.
            if (!this.AlteredPaletteMatches(entriesCount))
            {
                int[] entries = this.Palette.Argb32Entries;
                int[] entries32Bit = new int[entriesCount];
                entries.CopyTo(entries32Bit, 0);
                // Unused slots repeat entry 0. For example, 3 entries at bit depth 2 become 4, and
                // index 3 copies index 0. With an empty palette the padding stays 0.
                for (int index = entries.Length; index < entriesCount; index++)
                {
                    entries32Bit[index] = entries32Bit[0];
                }

                this.alteredPalette = new ColorPalette(entries32Bit);
            }

            return this.alteredPalette;
        }

        // A palette that already fills the range is returned as is, even when it has more entries
        // than the bit depth can address.
        return this.Palette;
    }

    private bool AlteredPaletteMatches(int entriesCount)
    {
        if ((this.alteredPalette == null) || (this.alteredPalette.EntriesCount != entriesCount))
        {
            return false;
        }

        int[] source = this.Palette.Argb32Entries;
        int[] cached = this.alteredPalette.Argb32Entries;
        for (int index = 0; index < source.Length; index++)
        {
            if (source[index] != cached[index])
            {
                return false;
            }
        }

        return true;
    }
    
    /// <summary>
    /// Gets the length of the sample.
    /// </summary>
    /// <value>
    /// The length of the sample.
    /// </value>
    public int SampleLen
    {
        // Whole bytes per pixel, truncated. 16-bit RGBA gives 64 >> 3 = 8, 8-bit RGB gives 3, and
        // any pixel under 8 bits gives 0.
        get { return (this.BitDepth * this.ChannelsCount) >> 3; }
    }

    /// <summary>
    /// Gets the <see cref="Rectangle"/> that represents the dimensions of the image.
    /// </summary>
    /// <value>The bounds.</value>
    public Rectangle Bounds
    {
        get
        {
            var left = 0;
            var top = 0;
            var width = this.Width;
            var height = this.Height;
            return new Rectangle(left, top, (int)width, (int)height);
        }
    }

    internal string GetLabel()
    {
        return this.label;
    }

    internal void SetLabel(string value)
    {
        this.label = value;
    }

    /// <summary>
    /// Initializing PixelDataFormat properties.
    /// </summary>
    /// <returns>Returns based on ColorType and BitDepth PixelDataFormat</returns>
    public PixelDataFormat GetPixelDataFormat()
    {
        PixelDataFormat format;
        switch (this.ColorType)
        {
                case PngColorType.Grayscale:
                    format = PixelDataFormat.GetGrayscale(this.BitDepth);
                    break;
                case PngColorType.Truecolor:
                    format = PixelDataFormat.GetRgb(this.BitDepth);
                    break;
                case PngColorType.IndexedColor:
                    // Indexed images always map to the 8 bpp indexed format, whatever their
                    // BitDepth.
                    format = PixelDataFormat.RgbIndexed8Bpp;
                    break;
                case PngColorType.GrayscaleWithAlpha:
                    format = PixelDataFormat.GetGrayscaleAlpha(this.BitDepth);
                    break;
                case PngColorType.TruecolorWithAlpha:
                    format = PixelDataFormat.GetRgba(this.BitDepth);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("Color type is invalid. Current PngColorType: ");
        }
        return format;
    }

    public object Clone()
    {
        // This is a shallow copy. Palette, ExifData, XmpData and the padded palette cache are
        // shared with the clone.
        return MemberwiseClone();
    }

    public override bool Equals(object obj)
    {
        PngImageState psi;
        if ((psi = obj as PngImageState) == null)
        {
            return false;
        }

        // Palette and XmpData are compared by reference, so equal-looking palettes in different
        // objects make states unequal. ExifData and the padded palette cache are not part of the
        // comparison.
        return BackgroundColor == psi.BackgroundColor && BitDepth == psi.BitDepth && ChannelsCount == psi.ChannelsCount && ColorType == psi.ColorType && PngCompressionLevel == psi.PngCompressionLevel && FilterType == psi.FilterType && HasBackgroundColor == psi.HasBackgroundColor && Height == psi.Height && HorizontalResolution == psi.HorizontalResolution && Interlace == psi.Interlace && Palette == psi.Palette && SampleLen == psi.SampleLen && GetLabel() == psi.GetLabel() && TransparentColor == psi.TransparentColor && VerticalResolution == psi.VerticalResolution && Width == psi.Width && WriteResolution == psi.WriteResolution && WriteTransparentColor == psi.WriteTransparentColor && (object)XmpData == (object)psi.XmpData;
    }

    public override int GetHashCode()
    {
        int hc = 91;
        hc = (hc + BackgroundColor.GetHashCode()) * 7;
        hc = (hc + BitDepth.GetHashCode()) * 7;
        hc = (hc + ChannelsCount.GetHashCode()) * 7;
        hc = (hc + ColorType.GetHashCode()) * 7;
        hc = (((((((hc + PngCompressionLevel.GetHashCode()) * 7 + FilterType.GetHashCode()) * 7 + HasBackgroundColor.GetHashCode()) * 7 + Height.GetHashCode()) * 7 + HorizontalResolution.GetHashCode()) * 7 + Interlace.GetHashCode()) * 7 + (Palette == null ? 0 : Palette.GetHashCode())) * 7;
        hc = (((((hc + SampleLen.GetHashCode()) * 7 + GetLabel().GetHashCode()) * 7 + TransparentColor.GetHashCode()) * 7 + VerticalResolution.GetHashCode()) * 7 + Width.GetHashCode()) * 7;
        hc = ((hc + WriteResolution.GetHashCode()) * 7 + WriteTransparentColor.GetHashCode()) * 7 + (XmpData == null ? 0 : XmpData.GetHashCode());
        return hc;
    }

    public bool TrySetMetadata(IImageMetadataFormat metadata)
    {
        return MetadataHelper.SetMetadataForKnownFormats(this, metadata, FileFormat.Png);
    }
}
