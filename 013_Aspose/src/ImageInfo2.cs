/*
 * Describes one PNG-style image: colour type, bit depth, dimensions, palette, gamma, resolution,
 * transparency and related flags. It also derives values from these, such as channel count, bits
 * per pixel and bytes per row. It can be built empty or filled from encoder settings, pads short
 * indexed palettes on demand, and offers value-style equality, hashing and a shallow clone.
 * WriteTo hands the whole object to ObjectHelper.TryAttachValue tagged as PNG.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class ImageInfo2 : IFrameSource, INodeAccessor, IImageSource, IRenderSettingsHolder
{
    /// <summary>
    /// Cache for GetEffectivePalette; it is built on first need and reused while its size matches
    /// the bit depth.
    /// </summary>
    private ColorProfile2 paddedPalette;

    private MarkupDocument transparency;

    private ClipRegion node;

    private ColorMap2 chromaticity;

    private byte bitDepth;

    private PixelFormat2 colorType;

    private bool interlaced;

    private uint width;

    private double gamma;

    private byte renderingIntent;

    private ColorProfile2 palette;

    /// <summary>
    /// Defaults to vN.Fast, and the settings constructor sets the same value again.
    /// </summary>
    private vN compression = vN.Fast;

    private ColorMap2 background;

    private double resolution;

    private uint height;

    private bool hasTransparencyChunk;

    private bool isPacked;

    private Yt metadata;

    /// <summary>
    /// Starts as an empty string rather than null, which GetHashCode depends on.
    /// </summary>
    private string title = string.Empty;

    [Constructor]
    public ImageInfo2()
    {
    }

    public ImageInfo2(EncoderSettings settings)
    {
        compression = vN.Fast;
        title = string.Empty;
        SetColorType(settings.d());
        SetMetadata(settings.lha());
        // The transparency flag, resolution, gamma and palette all come from
        // settings.BuildComponents(); when that returns null, the flag is false and resolution and
        // gamma stay at 0.
        SetHasTransparencyChunk(settings.BuildComponents() != null);
        if (settings.BuildComponents() != null)
        {
            SetResolution(settings.BuildComponents().v());
            SetGamma(settings.BuildComponents().d());
        }
        // Rendering intent is stored as 1 when lgx() is true and as 0 otherwise.
        SetRenderingIntent((byte)(settings.lgx() ? 1 : 0));
        SetPalette(settings.BuildComponents());
        SetCompression(settings.lgy());
        SetBitDepth(settings.lhb());
        // Runs after every setter above, so any field it assigns ends up with its value.
        ObjectHelper.CopyValues(settings, this);
    }

    public int GetBitsPerPixel()
    {
        // Bits per sample times channels, e.g. 8-bit truecolour with alpha gives 8 * 4 = 32.
        return GetBitDepth() * GetChannelCount();
    }

    [SpecialName]
    public MarkupDocument GetTransparency()
    {
        return transparency;
    }

    [SpecialName]
    public void SetTransparency(MarkupDocument value)
    {
        transparency = value;
    }

    [SpecialName]
    public ClipRegion Node()
    {
        return node;
    }

    [SpecialName]
    public void Node(ClipRegion value)
    {
        node = value;
    }

    public ColorMap2 GetChromaticity()
    {
        return chromaticity;
    }

    public void SetChromaticity(ColorMap2 value)
    {
        chromaticity = value;
    }

    public byte GetBitDepth()
    {
        return bitDepth;
    }

    public void SetBitDepth(byte value)
    {
        bitDepth = value;
    }

    public PixelFormat2 GetColorType()
    {
        return colorType;
    }

    public void SetColorType(PixelFormat2 value)
    {
        colorType = value;
    }

    public int GetChannelCount()
    {
        // Maps each colour type to its number of samples per pixel. An undefined colour type
        // throws here, which also makes GetBitsPerPixel, GetRowByteCount, GetBytesPerPixelRounded,
        // Equals and GetHashCode throw.
        switch (GetColorType())
        {
            case PixelFormat2.Grayscale:
            case PixelFormat2.IndexedColor:
                return 1;
            case PixelFormat2.Truecolor:
                return 3;
            case PixelFormat2.GrayscaleWithAlpha:
                return 2;
            case PixelFormat2.TruecolorWithAlpha:
                return 4;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public bool GetInterlaced()
    {
        return interlaced;
    }

    public void SetInterlaced(bool value)
    {
        interlaced = value;
    }

    public uint GetWidth()
    {
        return width;
    }

    public void SetWidth(uint value)
    {
        width = value;
    }

    public double GetGamma()
    {
        return gamma;
    }

    public void SetGamma(double value)
    {
        gamma = value;
    }

    public byte GetRenderingIntent()
    {
        return renderingIntent;
    }

    public void SetRenderingIntent(byte value)
    {
        renderingIntent = value;
    }

    public ColorProfile2 GetPalette()
    {
        return palette;
    }

    public void SetPalette(ColorProfile2 value)
    {
        palette = value;
    }

    public vN GetCompression()
    {
        return compression;
    }

    public void SetCompression(vN value)
    {
        compression = value;
    }

    public ColorMap2 GetBackground()
    {
        return background;
    }

    public void SetBackground(ColorMap2 value)
    {
        background = value;
    }

    public double GetResolution()
    {
        return resolution;
    }

    public void SetResolution(double value)
    {
        resolution = value;
    }

    public uint GetHeight()
    {
        return height;
    }

    public void SetHeight(uint value)
    {
        height = value;
    }

    public bool GetHasTransparencyChunk()
    {
        return hasTransparencyChunk;
    }

    public void SetHasTransparencyChunk(bool value)
    {
        hasTransparencyChunk = value;
    }

    public bool IsPacked()
    {
        return isPacked;
    }

    public void SetIsPacked(bool value)
    {
        isPacked = value;
    }

    public Yt GetMetadata()
    {
        return metadata;
    }

    public void SetMetadata(Yt value)
    {
        metadata = value;
    }

    public bool HasAlpha()
    {
        PixelFormat2 type = GetColorType();
        bool hasTransparentEntries = GetPalette() != null && ColorTransforms.d(GetPalette());
        // Alpha comes either from the colour type itself or, for indexed images only, from
        // ColorTransforms.d reporting true for the palette; a null palette counts as no alpha.
        return type == PixelFormat2.TruecolorWithAlpha || type == PixelFormat2.GrayscaleWithAlpha || type == PixelFormat2.IndexedColor & hasTransparentEntries;
    }

    public int GetRowByteCount(int pixels)
    {
        // Rounds up to whole bytes: 1-bit greyscale over 10 pixels needs (10 + 7) / 8 = 2 bytes,
        // and 16-bit RGBA over 3 pixels needs (192 + 7) / 8 = 24.
        return (GetBitDepth() * GetChannelCount() * pixels + 7) / 8;
    }

    public ColorProfile2 GetEffectivePalette()
    {
        if (GetColorType() != PixelFormat2.IndexedColor)
        {
            return null;
        }
        // count is the number of indices the bit depth can address, e.g. 16 for 4 bits.
        int count = (int)Math.Pow(2.0, GetBitDepth());
        if (GetPalette().eoiFd() >= count)
        {
            return GetPalette();
        }
        if (paddedPalette?.eoiFd() == count)
        {
            return paddedPalette;
        }
        int[] entries = GetPalette().eoiFd();
        int[] padded = new int[count];
        entries.CopyTo(padded, 0);
        // Missing entries repeat entry 0: a 5-entry palette at 4 bits grows to 16 entries, with
        // entries 5 to 15 equal to entry 0, and the result is kept in paddedPalette.
        for (int i = entries.Length; i < count; i++)
        {
            padded[i] = padded[0];
        }
        paddedPalette = new ArrayPalette(padded);
        return paddedPalette;
    }

    public int GetBytesPerPixelRounded()
    {
        // Truncates instead of rounding up, so sub-byte formats such as 1-bit greyscale give 0,
        // while 16-bit RGB gives 48 >> 3 = 6.
        return GetBitDepth() * GetChannelCount() >> 3;
    }

    public BlockRegion GetBounds()
    {
        return new BlockRegion(0, 0, (int)GetHeight(), (int)GetWidth());
    }

    internal string GetTitle()
    {
        return title;
    }

    internal void SetTitle(string value)
    {
        title = value;
    }

    public ColorFormat CreatePixelFormat()
    {
        switch (GetColorType())
        {
            case PixelFormat2.Grayscale:
                return ColorFormat.Grayscale(GetBitDepth());
            case PixelFormat2.Truecolor:
                return ColorFormat.Rgb(GetBitDepth());
            case PixelFormat2.IndexedColor:
                // Indexed images map to the 8-bit indexed format whatever their bit depth.
                return ColorFormat.Indexed8Format();
            case PixelFormat2.GrayscaleWithAlpha:
                return ColorFormat.GrayAlpha(GetBitDepth());
            case PixelFormat2.TruecolorWithAlpha:
                return ColorFormat.Rgba(GetBitDepth());
            default:
                throw new ArgumentOutOfRangeException(StringTable.d(2013435501));
        }
    }

    public object Clone()
    {
        // The clone is shallow: the copy shares the palette, metadata, transparency and cached
        // padded palette objects with the original.
        return base.MemberwiseClone();
    }

    public override bool Equals(object obj)
    {
        ImageInfo2 other = obj as ImageInfo2;
        // Palette and transparency are compared by reference only and the title by string value;
        // derived values such as channel count and bytes per pixel are compared as well.
        if (other != null && GetChromaticity() == other.GetChromaticity() && GetBitDepth() == other.GetBitDepth() && GetChannelCount() == other.GetChannelCount() && GetColorType() == other.GetColorType() && GetCompression() == other.GetCompression() && GetMetadata() == other.GetMetadata() && GetInterlaced() == other.GetInterlaced() && GetWidth() == other.GetWidth() && GetGamma() == other.GetGamma() && GetRenderingIntent() == other.GetRenderingIntent() && ReferenceEquals(GetPalette(), other.GetPalette()) && GetBytesPerPixelRounded() == other.GetBytesPerPixelRounded() && GetTitle() == other.GetTitle() && GetBackground() == other.GetBackground() && GetResolution() == other.GetResolution() && GetHeight() == other.GetHeight() && GetHasTransparencyChunk() == other.GetHasTransparencyChunk() && IsPacked() == other.IsPacked())
        {
            return ReferenceEquals(GetTransparency(), other.GetTransparency());
        }
        return false;
    }

    public override int GetHashCode()
    {
        // Title is dereferenced without a null check, so this throws if it is null.
        return ((((((((((((((((((91 + GetChromaticity().GetHashCode()) * 7 + GetBitDepth().GetHashCode()) * 7 + GetChannelCount().GetHashCode()) * 7 + GetColorType().GetHashCode()) * 7 + GetCompression().GetHashCode()) * 7 + (GetMetadata()?.GetHashCode() ?? 0)) * 7 + GetInterlaced().GetHashCode()) * 7 + GetWidth().GetHashCode()) * 7 + GetGamma().GetHashCode()) * 7 + GetRenderingIntent().GetHashCode()) * 7 + (GetPalette()?.GetHashCode() ?? 0)) * 7 + GetBytesPerPixelRounded().GetHashCode()) * 7 + GetTitle().GetHashCode()) * 7 + GetBackground().GetHashCode()) * 7 + GetResolution().GetHashCode()) * 7 + GetHeight().GetHashCode()) * 7 + GetHasTransparencyChunk().GetHashCode()) * 7 + IsPacked().GetHashCode()) * 7 + (GetTransparency()?.GetHashCode() ?? 0);
    }

    public bool WriteTo(IPackage package)
    {
        // Returns whatever TryAttachValue reports.
        return ObjectHelper.TryAttachValue(this, package, ImageFormat2.Png);
    }
}
