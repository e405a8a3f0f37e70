using Aspose.PSD;
using Aspose.PSD.FileFormats.Png;
using Aspose.PSD.ImageOptions;
using System;

internal sealed class PngEncoderSettings
{
    /// <summary>
    /// Background color.
    /// </summary>
    private Color backgroundColor;
    /// <summary>
    /// Bit depth
    /// </summary>
    private byte bitDepth;
    /// <summary>
    /// Color type.
    /// </summary>
    PngColorType colorType;
    private bool hasTransparency;
    private uint transparencyValue;
    /// <summary>
    /// The horizontal resolution
    /// </summary>
    private double horizontalResolution;
    /// <summary>
    /// The progressive
    /// </summary>
    private byte progressive;
    /// <summary>
    /// Color palette.
    /// </summary>
    private IColorPalette palette;
    private Color transparentColor;
    /// <summary>
    /// The resolution
    /// </summary>
    private double verticalResolution;
    private uint gammaValue;
    private bool hasGamma;
    /// <summary>
    /// if set to <c>true</c> [interlaced].
    /// </summary>
    private bool isInterlaced;
    /// <summary>
    /// Last used filter type.
    /// </summary>
    private PngFilterType filterType;
    /// <summary>
    /// Compression level.
    /// </summary>
    private int compressionLevel = 6;
    private string label = string.Empty;
    /// <summary>
    /// XMP info.
    /// </summary>
    private Aspose.PSD.Xmp.XmpPacketWrapper xmpData;

    public PngEncoderSettings()
    {
    }

    public PngEncoderSettings(PngOptions pngOptions)
    {
        this.ColorType(pngOptions.ColorType);
        this.compressionLevel = pngOptions.CompressionLevel;
        this.HasGamma(pngOptions.ResolutionSettings != null);
        if (pngOptions.ResolutionSettings != null)
        {
            this.verticalResolution = pngOptions.ResolutionSettings.VerticalResolution;
            this.horizontalResolution = pngOptions.ResolutionSettings.HorizontalResolution;
        }

        this.progressive = pngOptions.Progressive ? (byte)1 : (byte)0;
        this.palette = pngOptions.Palette;
        this.filterType = pngOptions.FilterType;
        this.BitDepth(pngOptions.BitDepth);
        this.xmpData = pngOptions.XmpData;
    }

    public Aspose.PSD.Xmp.XmpPacketWrapper XmpData()
    {
        return this.xmpData;
    }

    public void XmpData(Aspose.PSD.Xmp.XmpPacketWrapper value)
    {
        this.xmpData = value;
    }

    /// <summary>
    /// Gets or sets the background.
    /// </summary>
    /// <value>
    /// The background.
    /// </value>
    public Color BackgroundColor()
    {
        return this.backgroundColor;
    }

    public void BackgroundColor(Color value)
    {
        this.backgroundColor = value;
    }

    /// <summary>
    /// Gets or sets the depth.
    /// </summary>
    /// <value>
    /// The depth.
    /// </value>
    public byte BitDepth()
    {
        return this.bitDepth;
    }

    public void BitDepth(byte value)
    {
        this.bitDepth = value;
    }

    /// <summary>
    /// Gets or sets the type of the color.
    /// </summary>
    /// <value>
    /// The type of the color.
    /// </value>
    public PngColorType ColorType()
    {
        return this.colorType;
    }

    public void ColorType(PngColorType value)
    {
        this.colorType = value;
    }

    public int ChannelCount()
    {
        switch (this.ColorType())
        {
            case PngColorType.Grayscale:
            case PngColorType.IndexedColor:
                {
                    return 1;
                }
            case PngColorType.Truecolor:
                {
                    return 3;
                }
            case PngColorType.GrayscaleWithAlpha:
                {
                    return 2;
                }
            case PngColorType.TruecolorWithAlpha:
                {
                    return 4;
                }
            default:
                {
                    throw new ArgumentOutOfRangeException();
                }
        }
    }

    public bool HasTransparency()
    {
        return this.hasTransparency;
    }

    public void HasTransparency(bool value)
    {
        this.hasTransparency = value;
    }

    public uint TransparencyValue()
    {
        return this.transparencyValue;
    }

    public void TransparencyValue(uint value)
    {
        this.transparencyValue = value;
    }

    /// <summary>
    /// Gets or sets the horizontal resolution.
    /// </summary>
    /// <value>
    /// The horizontal resolution.
    /// </value>
    public double HorizontalResolution()
    {
        return this.horizontalResolution;
    }

    public void HorizontalResolution(double value)
    {
        this.horizontalResolution = value;
    }

    /// <summary>
    /// Gets or sets the progressive level.
    /// </summary>
    /// <value>
    /// The progressive level.
    /// </value>
    public byte Progressive()
    {
        return this.progressive;
    }

    public void Progressive(byte value)
    {
        this.progressive = value;
    }

    /// <summary>
    /// Gets or sets the palette.
    /// </summary>
    /// <value>
    /// The palette.
    /// </value>
    public IColorPalette Palette()
    {
        return this.palette;
    }

    public void Palette(IColorPalette value)
    {
        this.palette = value;
    }

    /// <summary>
    /// Gets or sets the compression level.
    /// </summary>
    /// <value>
    /// Compression level.
    /// </value>
    public int CompressionLevel()
    {
        return this.compressionLevel;
    }

    public void CompressionLevel(int value)
    {
        this.compressionLevel = value;
    }

    /// <summary>
    /// Gets or sets the transparent color.
    /// </summary>
    /// <value>
    /// The transparent color.
    /// </value>
    public Color TransparentColor()
    {
        return this.transparentColor;
    }

    public void TransparentColor(Color value)
    {
        this.transparentColor = value;
    }

    /// <summary>
    /// Gets or sets the resolution.
    /// </summary>
    /// <value>
    /// The vertical resolution.
    /// </value>
    public double VerticalResolution()
    {
        return this.verticalResolution;
    }

    public void VerticalResolution(double value)
    {
        this.verticalResolution = value;
    }

    /// <summary>
    /// Gets or sets the gamma.
    /// </summary>
    /// <value>
    /// The gamma.
    /// </value>
    public uint GammaValue()
    {
        return this.gammaValue;
    }

    public void GammaValue(uint value)
    {
        this.gammaValue = value;
    }

    public bool HasGamma()
    {
        return this.hasGamma;
    }

    public void HasGamma(bool value)
    {
        this.hasGamma = value;
    }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="PngEncoderSettings"/> is interlaced.
    /// </summary>
    /// <value>
    ///   <c>true</c> if interlaced; otherwise, <c>false</c>.
    /// </value>
    public bool IsInterlaced()
    {
        return this.isInterlaced;
    }

    public void IsInterlaced(bool value)
    {
        this.isInterlaced = value;
    }

    /// <summary>
    /// Gets or sets the last filter type.
    /// </summary>
    /// <value>
    /// The last used filter type.
    /// </value>
    public PngFilterType FilterType()
    {
        return this.filterType;
    }

    public void FilterType(PngFilterType value)
    {
        this.filterType = value;
    }

    /// <summary>
    /// Gets the size of a scanline in bytes.
    /// </summary>
    /// <param name="width">The width</param>
    /// <returns>
    /// The scan line size
    /// </returns>
    public int ComputeRowSize(int width)
    {
        return ((this.BitDepth() * this.ChannelCount()) * width + 7) / 8;
    }

    /// <summary>
    /// Gets the minimum number of bytes per pixel.
    /// </summary>
    /// <returns>The number of bytes per pixel</returns>
    public int BytesPerPixel()
    {
        return this.BitDepth() * this.ChannelCount() >> 3;
    }

    internal string Label()
    {
        return this.label;
    }

    internal void Label(string value)
    {
        this.label = value;
    }

    public object Duplicate()
    {
        return this.MemberwiseClone();
    }
}
