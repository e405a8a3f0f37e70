/*
 * Represents a vector image of a given size that has no content of its own. The constructor
 * rejects non-positive sizes and stores the size in pixels. Pixel depth, palettes and saving raise
 * NotSupportedException, and caching does nothing while reporting the data as cached. Rasterising
 * goes through VectorRasterizationAdapter with the base transform.
 */
using System;
using System.IO;
using SelneNo;


internal sealed class EmptyVectorImage : VectorImage
{
    public EmptyVectorImage(float width, float height, GraphicsUnit unit = GraphicsUnit.Pixel)
    {
        if (width <= 0.0f)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312609941), StringDecoder.DecodeString(312609871));
        }
        if (height <= 0.0f)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312609858), StringDecoder.DecodeString(312609917));
        }

        // Pixels per one source unit, with 96 passed for both trailing arguments; width and height
        // are multiplied by it to give the stored content size.
        float pixels = (float)RenderSurfaceBase.ConvertUnits(unit, System.Drawing.GraphicsUnit.Pixel, 1d, 96, 96);

        this.contentWidth = width * pixels;
        this.contentHeight = height * pixels;
        this.scaleRatio = 1;

        this.GetBaseTransform().ampy(null);
    }

    public override int BitsPerPixel
    {
        get
        {
            throw new NotSupportedException(StringDecoder.DecodeString(312609904));
        }
    }

    public override bool IsCached { get { return true; } }

    public override void CacheData()
    {
    }

    public override void SetPalette(IColorPalette palette, bool update)
    {
        throw new NotSupportedException(StringDecoder.DecodeString(312609904));
    }

    internal override PaperSettings RenderRaster(ImageOptionsBase options, RasterMode source, 
        Rectangle area)
    {
        return new VectorRasterizationAdapter(this, source).RasterizeImage(options, area, GetBaseTransform());
    }
    protected override void SaveData(Stream stream)
    {
        throw new NotSupportedException(StringDecoder.DecodeString(312609828));
    }
}
