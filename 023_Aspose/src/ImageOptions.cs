/*
 * Holds image encoding options, three of them range-checked: SetSampleCount accepts 0 to 65535,
 * SetFilterType 0 to 7 and SetBitDepth 2 to 8, and each throws ArgumentOutOfRangeException
 * otherwise. The copy constructor takes the base state and most fields from another instance. The
 * detector constructor reads mask, palette index, interlacing and filter type from an
 * ImageFormatDetector and takes the rest from an optional template. tGiFd describes a
 * single-channel Rgb pixel format of the current bit depth, placed ahead of the base's context.
 */
using System;

[Category(CategoryKind.Serializable)]
internal sealed class ImageOptions : DirectoryBase
{
    private static readonly Color2 DefaultColor = Color2.u();

    private byte FilterType;
    private int SampleCount = 1;
    private int BitDepth;
    private bool compressed = true;
    private bool alphaEnabled = true;
    private bool interlaced;
    private byte paletteIndex;
    private byte channelMask;
    private bool transparent;
    private int width;

    [ConstructorMarker]
    public ImageOptions()
    {
    }

    /// <summary>
    /// compressed, SampleCount, BitDepth, width and Palette are not copied and keep their defaults
    /// on the new instance.
    /// </summary>
    public ImageOptions(ImageOptions other) : base(other)
    {
        SetAlphaEnabled(other.GetAlphaEnabled());
        SetChannelMask(other.GetChannelMask());
        SetPaletteIndex(other.GetPaletteIndex());
        SetInterlaced(other.GetInterlaced());
        FilterType = other.FilterType;
        base.d = other.d;
        ColorProfile = other.ColorProfile;
        ReverseFlag = other?.ReverseFlag;
        SetTransparent(other.GetTransparent());
    }

    internal ImageOptions(ImageFormatDetector detector, ImageOptions template = null)
    {
        SetChannelMask(detector.jez());
        SetPaletteIndex(detector.jfe());
        SetInterlaced(detector.c());
        // This goes through the setter, so a detector value above 7 makes construction throw.
        SetFilterType(detector.jfg());
        SetChannelMask(detector.jez());
        ReverseFlag = template?.ReverseFlag;
        // Without a template these match the field initializers: not transparent, alpha on, one
        // sample.
        SetTransparent(template?.GetTransparent() ?? false);
        SetAlphaEnabled(template?.GetAlphaEnabled() ?? true);
        SetSampleCount(template?.GetSampleCount() ?? 1);
    }

    public bool GetCompressed()
    {
        return compressed;
    }

    public void SetCompressed(bool value)
    {
        compressed = value;
    }

    public int GetSampleCount()
    {
        return SampleCount;
    }

    public void SetSampleCount(int value)
    {
        // Both bounds are inclusive: 65535 passes, while 65536 and -1 throw.
        if (value < 0 || value > 65535)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405855671));
        }

        SampleCount = value;
    }

    public byte GetFilterType()
    {
        return FilterType;
    }

    public void SetFilterType(byte value)
    {
        // A byte is never negative, so only 8 to 255 are rejected.
        if (value > 7)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405855354), ResourceStrings.GetString(-1405855347));
        }

        FilterType = value;
    }

    public bool GetInterlaced()
    {
        return interlaced;
    }

    public void SetInterlaced(bool value)
    {
        interlaced = value;
    }

    public byte GetPaletteIndex()
    {
        return paletteIndex;
    }

    public void SetPaletteIndex(byte value)
    {
        paletteIndex = value;
    }

    public byte GetChannelMask()
    {
        return channelMask;
    }

    public void SetChannelMask(byte value)
    {
        channelMask = value;
    }

    public bool GetAlphaEnabled()
    {
        return alphaEnabled;
    }

    public void SetAlphaEnabled(bool value)
    {
        alphaEnabled = value;
    }

    public bool GetTransparent()
    {
        return transparent;
    }

    public void SetTransparent(bool value)
    {
        transparent = value;
    }

    public int GetWidth()
    {
        return width;
    }

    public void SetWidth(int value)
    {
        width = value;
    }

    [ArrayProperty]
    public Color2 ColorProfile { get; set; }

    [ArrayProperty]
    public bool? ReverseFlag { get; set; }

    internal int GetBitDepth()
    {
        return BitDepth;
    }

    internal void SetBitDepth(int value)
    {
        // 1 and 9 throw, while 2 through 8 are stored.
        if (value < 2 || value > 8)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405855304));
        }

        BitDepth = value;
    }

    [ArrayProperty]
    internal ImageRegion? Palette { get; set; }

    internal override ColorPalette3 tGiFv()
    {
        // When the base returns null, EmptyColorTable.d() supplies the table instead.
        return base.tGiFv() ?? EmptyColorTable.d();
    }

    internal override CallContext tGiFd()
    {
        CallContext context = new CallContext();
        // This is a single channel of GetBitDepth() bits, such as {8} for depth 8, with the space
        // name given as the string "Rgb".
        context.d(new PixelFormat2(new int[] { GetBitDepth() }, ColorSpace3.Rgb, ColorSpace3.Rgb.ToString(), false));
        context.d(base.tGiFd());
        return context;
    }
}
