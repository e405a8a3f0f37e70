/*
 * Raster image that only reports its cached state, bit depth and size from read-only fields. Each
 * operation that would cache, rotate, dither, resize or save pixel data throws
 * NotImplementedException.
 */
using System;
using System.IO;

using SelneNo;

internal sealed class UnsupportedRasterImage : RasterImage
{
    /// <summary>
    /// No code in this class assigns these read-only fields, so each property reports its type's
    /// default.
    /// </summary>
    private readonly bool isCached;

    private readonly int bitsPerPixel;

    private readonly int width;

    private readonly int height;

    public override bool IsCached
    {
        get
        {
            return this.isCached;
        }
    }

    public override int BitsPerPixel
    {
        get
        {
            return this.bitsPerPixel;
        }
    }

    public override int Width
    {
        get
        {
            return this.width;
        }
    }

    public override int Height
    {
        get
        {
            return this.height;
        }
    }

    /// <summary>
    /// Callers must not invoke any of these five operations on this image, because each one throws.
    /// </summary>
    public override void CacheData()
    {
        throw new NotImplementedException();
    }

    public override void RotateFlip(SelneNo.RotateFlipType rotateFlipType)
    {
        throw new NotImplementedException();
    }

    public override void Dither(SelneNo.DitheringMethod ditheringMethod, int bitsCount, SelneNo.IColorPalette customPalette)
    {
        throw new NotImplementedException();
    }

    protected override void UpdateDimensions(int newWidth, int newHeight)
    {
        throw new NotImplementedException();
    }

    protected override void SaveData(Stream stream)
    {
        throw new NotImplementedException();
    }
}
