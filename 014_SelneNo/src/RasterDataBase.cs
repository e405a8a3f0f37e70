/*
 * Base holder for raster image metadata: raw data settings, a pixel format, a transparency flag
 * and a JpegDecodeState exposed as the palette, each read and written through paired methods.
 */
using System;
using SelneNo;

#nullable disable

internal abstract class RasterDataBase : ICloneable
{
    protected JpegDecodeState CurrentFrame;
    private RawDataSettings rawDataSettings;
    private PixelFormat pixelFormat;
    private bool isTransparent;

    public RawDataSettings GetRawDataSettings()
    {
        return rawDataSettings;
    }

    public void SetRawDataSettings(RawDataSettings settings)
    {
        rawDataSettings = settings;
    }

    /// <summary>
    /// The palette accessors read and write the protected CurrentFrame field, so derived classes
    /// see the same object directly.
    /// </summary>
    public JpegDecodeState GetPalette()
    {
        return CurrentFrame;
    }

    public void SetPalette(JpegDecodeState palette)
    {
        CurrentFrame = palette;
    }

    public PixelFormat GetPixelFormat()
    {
        return pixelFormat;
    }

    public void SetPixelFormat(PixelFormat format)
    {
        pixelFormat = format;
    }

    public bool GetIsTransparent()
    {
        return isTransparent;
    }

    public void SetIsTransparent(bool transparent)
    {
        isTransparent = transparent;
    }

    /// <summary>
    /// MemberwiseClone copies every field, including those of derived classes, and keeps the
    /// runtime type. Reference fields such as CurrentFrame end up shared by the original and the
    /// clone.
    /// </summary>
    public RasterDataBase CloneShallow()
    {
        return (RasterDataBase)MemberwiseClone();
    }

    object ICloneable.Clone()
    {
        return CloneShallow();
    }
}
