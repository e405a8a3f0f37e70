/*
 * Holds PNG encoding options: color type, bit depth, filter method, interlace flag, compression
 * level and palette. An instance is built with defaults, copied from another instance, or filled
 * from an Archive. Bit depth is stored as given and only fitted to the color type when it is read,
 * so the setters can run in any order. BuildDescriptors turns the color type into a pixel format
 * and a palette inside a CallContext.
 */
using System;
using System.Linq;
using System.Text;

internal sealed partial class PngEncoderSettings : DirectoryBase
{
    /// <summary>
    /// The defaults are maximum compression, 8 bits per sample and truecolor.
    /// </summary>
    public PngEncoderSettings()
    {
        this.compressionLevel = CompressionLevel.Maximum;
        this.bitDepth = 8;
        this.colorType = PngColorType.Truecolor;
    }

    /// <summary>
    /// base(other) copies the base state, and the PNG fields are then copied through their setters.
    /// Because GetBitDepth returns the clamped value, a depth that does not fit the other
    /// instance's color type arrives here already fitted.
    /// </summary>
    public PngEncoderSettings(PngEncoderSettings other) : base(other)
    {
        this.compressionLevel = CompressionLevel.Maximum;
        this.bitDepth = 8;
        this.colorType = PngColorType.Truecolor;
        this.SetCompressionLevel(other.GetCompressionLevel());
        this.SetColorType(other.GetColorType());
        this.SetFilterMethod(other.GetFilterMethod());
        this.SetFlag(other.GetFlag());
        this.SetPalette(other.GetPalette());
        this.SetBitDepth(other.GetBitDepth());
        RotateFlipHelper.CopyState(other, this);
    }

    internal PngEncoderSettings(Archive archive)
    {
        this.compressionLevel = CompressionLevel.Maximum;
        this.bitDepth = 8;
        this.colorType = PngColorType.Truecolor;
        this.SetColorType(archive.GetColorType());
        this.SetBitDepth(archive.GetBitDepth());
        this.metadata = archive.GetMetadata();
        this.rotateFlip = archive.GetRotateFlipState();
        // The interlace flag is set only when the archive's interlace method is 1; any other value
        // clears it.
        this.SetFlag(archive.GetInterlaceMethod() == 1);
        this.SetFilterMethod(archive.GetFilterMethod());
        this.SetCompressionLevel(archive.GetCompressionLevel());
        // The resolution is replaced only when the archive has one; otherwise the base value
        // stays.
        if (archive.HasResolution())
        {
            this.SetResolution(new Resolution(archive.GetResolutionX(), archive.GetResolutionY()));
        }

        // The archive's palette is read only for indexed color.
        if (archive.GetColorType() == PngColorType.IndexedColor)
        {
            this.SetPalette(archive.GetPalette());
        }

        RotateFlipHelper.CopyState(archive, this);
    }

    /// <summary>
    /// These are the allowed depths for each color type, searched by ClampBitDepth; indexed color
    /// shares the grayscale list of 1, 2, 4 and 8.
    /// </summary>
    static PngEncoderSettings()
    {
        grayscaleDepths = new byte[] { 1, 2, 4, 8 };
        grayAlphaDepths = new byte[] { 8 };
        truecolorDepths = new byte[] { 8, 16 };
    }

    public PngColorType GetColorType()
    {
        return this.colorType;
    }

    public void SetColorType(PngColorType value)
    {
        this.colorType = value;
    }

    public Boolean GetFlag()
    {
        return this.flag;
    }

    public void SetFlag(Boolean value)
    {
        this.flag = value;
    }

    public FilterType GetFilterMethod()
    {
        return this.filterMethod;
    }

    public void SetFilterMethod(FilterType value)
    {
        this.filterMethod = value;
    }

    public Int32 GetCompressionLevelValue()
    {
        return (Int32)compressionLevel;
    }

    public void SetCompressionLevelValue(Int32 value)
    {
        // The value is clamped to the range 0 through 10 before the cast, so -3 becomes 0 and 15
        // becomes 10. SetCompressionLevel stores its value without this check.
        this.compressionLevel = (CompressionLevel)Math.Max(0, Math.Min(value, 10));
    }

    public CompressionLevel GetCompressionLevel()
    {
        return this.compressionLevel;
    }

    public void SetCompressionLevel(CompressionLevel value)
    {
        this.compressionLevel = value;
    }

    /// <summary>
    /// The value is read through ClampBitDepth, so a stored 16 under Grayscale reads as 8, the
    /// nearest allowed depth.
    /// </summary>
    public Byte GetBitDepth()
    {
        return PngEncoderSettings.ClampBitDepth(this.bitDepth, this.GetColorType());
    }

    public void SetBitDepth(Byte value)
    {
        this.bitDepth = value;
    }

    /// <summary>
    /// Indexed color without a palette gets an empty table sized from the clamped bit depth. Any
    /// other color type returns the base palette unchanged, even when it is null.
    /// </summary>
    internal override ColorPalette3 GetPaletteOrDefault()
    {
        ColorPalette3 palette = base.GetPaletteOrDefault();
        if (this.GetColorType() == PngColorType.IndexedColor)
        {
            if (palette == null)
            {
                return EmptyColorTable.Create((Int32)this.GetBitDepth());
            }

            return palette;
        }

        return palette;
    }

    /// <summary>
    /// Maps each color type to a pixel format. Both gray types get an 8-bit empty color table, and
    /// Gray8 is used whatever the bit depth. The truecolor types set no palette. Indexed color
    /// builds a one-channel format of GetBitDepth bits with the settings' own palette. An unknown
    /// color type throws ArgumentOutOfRangeException.
    /// </summary>
    internal override CallContext BuildDescriptors()
    {
        CallContext context = new CallContext();
        var type = this.GetColorType();
        switch (type)
        {
            case PngColorType.Grayscale:
                context.SetPixelFormat(PixelFormat2.Gray8);
                context.SetPalette(EmptyColorTable.Create(8));
                break;
            case PngColorType.Truecolor:
                context.SetPixelFormat(PixelFormat2.GetRgb24());
                break;
            case PngColorType.IndexedColor:
                Int32[] bits = new Int32[] { this.GetBitDepth() };
                context.SetPixelFormat(new PixelFormat2(bits, ColorSpace3.Rgb, ColorSpace3.Rgb.ToString(), true));
                context.SetPalette(this.GetPalette());
                break;
            case PngColorType.GrayscaleWithAlpha:
                context.SetPixelFormat(PixelFormat2.GetGrayAlpha8());
                context.SetPalette(EmptyColorTable.Create(8));
                break;
            case PngColorType.TruecolorWithAlpha:
                context.SetPixelFormat(PixelFormat2.GetArgb32());
                break;
            default:
                throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405876560));
        }

        return context;
    }

    /// <summary>
    /// Fits a depth to the color type's allowed list. An exact match is returned as is, and a
    /// one-entry list returns its entry. Otherwise the nearest entry wins, and a tie goes to the
    /// larger entry. A grayscale depth of 3 is 1 away from both 2 and 4, so 4 is chosen; a
    /// truecolor depth of 12 ties between 8 and 16 and gives 16.
    /// </summary>
    private static Byte ClampBitDepth(Byte depth, PngColorType colorType)
    {
        Byte[] allowed;
        var type = colorType;
        switch (type)
        {
            case PngColorType.Grayscale:
            case PngColorType.IndexedColor:
                allowed = PngEncoderSettings.grayscaleDepths;
                break;
            case PngColorType.GrayscaleWithAlpha:
                allowed = PngEncoderSettings.grayAlphaDepths;
                break;
            case PngColorType.Truecolor:
            case PngColorType.TruecolorWithAlpha:
                allowed = PngEncoderSettings.truecolorDepths;
                break;
            default:
                // Any color type outside the five handled above throws here.
                throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405854942), ResourceStrings.GetString(-1405854935) + colorType + ResourceStrings.GetString(-1405735680));
        }

        if (Array.IndexOf(allowed, depth) >= 0)
        {
            return depth;
        }

        // GrayscaleWithAlpha ends up here, so every depth other than 8 becomes 8.
        if (allowed.Length == 1)
        {
            return allowed[0];
        }

        var best = allowed[0];
        var bestDistance = Math.Abs(depth - (Int32)best);
        foreach (var candidate in allowed)
        {
            Int32 distance = Math.Abs(depth - (Int32)candidate);
            // The search starts from the first entry, and a later entry replaces it when that
            // entry is closer, or equally close and larger.
            if (distance < bestDistance || distance == bestDistance && candidate > best)
            {
                bestDistance = distance;
                best = candidate;
            }
        }

        return best;
    }
}
