/*
 * Carries PNG encoding settings on top of the shared image options: color type, interlacing,
 * filter type, compression level and bit depth. The copy constructor duplicates another instance's
 * settings together with its palette and XMP packet. ValidateColorDepth checks that the bit depth
 * is one this code permits for the chosen color type.
 */
using System;
using ZenviNor;
using ZenviNor.CadExceptions;
using ZenviNor.Extensions;
using ZenviNor.FileFormats.Png;

internal sealed class PngOptions : ImageBase
{
    /// <summary>
    /// Defaults are truecolor at 8 bits with compression level 6, a combination that passes
    /// ValidateColorDepth.
    /// </summary>
    private PngColorType colorType = PngColorType.Truecolor;
    private bool interlaced;
    private PngFilterType filterType;
    private int compressionLevel = 6;
    private byte bitDepth = 8;

    public PngOptions()
    {
    }

    public PngOptions(PngOptions other)
        : base(other)
    {
        // The level is copied straight into the field, skipping SetCompressionLevel's range check.
        compressionLevel = other.compressionLevel;
        colorType = other.GetColorType();
        SetFilterType(other.filterType);
        interlaced = other.interlaced;
        SetColorPalette(other.GetColorPalette());
        SetBitDepth(other.GetBitDepth());
        xmpPacket = other.xmpPacket;
    }

    public override XmpPacketWrapper GetXmpPacket()
    {
        return xmpPacket;
    }

    public override void SetXmpPacket(XmpPacketWrapper value)
    {
        xmpPacket = value;
    }

    public PngColorType GetColorType()
    {
        return colorType;
    }

    public void SetColorType(PngColorType value)
    {
        colorType = value;
    }

    public bool GetInterlaced()
    {
        return interlaced;
    }

    public void SetInterlaced(bool value)
    {
        interlaced = value;
    }

    public PngFilterType GetFilterType()
    {
        return filterType;
    }

    public void SetFilterType(PngFilterType value)
    {
        filterType = value;
    }

    public int GetCompressionLevel()
    {
        return compressionLevel;
    }

    public void SetCompressionLevel(int value)
    {
        // Accepts 0 through 9 inclusive; for example 10 or -1 throws and leaves the current level
        // unchanged.
        if (value > 9 || value < 0)
        {
            throw new ArgumentOutOfRangeException("value", "Must be in [0;9] range.");
        }
        compressionLevel = value;
    }

    public byte GetBitDepth()
    {
        return bitDepth;
    }

    /// <summary>
    /// There is no range check here, so an unsupported depth is only caught by ValidateColorDepth.
    /// </summary>
    public void SetBitDepth(byte value)
    {
        bitDepth = value;
    }

    /// <summary>
    /// Grayscale and indexed color accept 1, 2, 4 or 8 bits, and the other three color types accept
    /// only 8. For example, indexed color at 4 bits passes, while truecolor at 16 throws
    /// FrameworkException.
    /// </summary>
    internal void ValidateColorDepth()
    {
        switch (GetColorType())
        {
            case PngColorType.Grayscale:
                if ((bitDepth != 1) && (bitDepth != 2) && (bitDepth != 4) && (bitDepth != 8))
                {
                    throw new FrameworkException("bitDepth");
                }
                break;
            case PngColorType.Truecolor:
                if (bitDepth != 8)
                {
                    throw new FrameworkException("bitDepth");
                }
                break;
            case PngColorType.IndexedColor:
                if ((bitDepth != 1) && (bitDepth != 2) && (bitDepth != 4) && (bitDepth != 8))
                {
                    throw new FrameworkException("bitDepth");
                }
                break;
            case PngColorType.GrayscaleWithAlpha:
                if (bitDepth != 8)
                {
                    throw new FrameworkException("bitDepth");
                }
                break;
            case PngColorType.TruecolorWithAlpha:
                if (bitDepth != 8)
                {
                    throw new FrameworkException("bitDepth");
                }
                break;
            default:
                // A color type outside the five handled cases throws ArgumentOutOfRangeException.
                throw new ArgumentOutOfRangeException();
        }
    }
}
