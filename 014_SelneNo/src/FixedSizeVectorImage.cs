/*
 * A vector image with a fixed size and no pixel data. The constructor turns a width and height
 * given in a unit into pixels at 96 DPI, and rendering hands the image to a
 * VectorRasterizationRenderer. Palette, bit depth and saving are refused with
 * NotSupportedException. Caching is a no-op that reports the image as cached.
 */
using System;
using System.IO;
using Rectangle = SelneNo.Rectangle;

using SelneNo;
using Aspose.Rendering;

internal sealed class FixedSizeVectorImage : VectorImage
{
    public FixedSizeVectorImage(float a, float b, GraphicsUnit c = GraphicsUnit.Pixel)
    {
        // Zero or negative sizes are rejected before any state is set.
        if (a <= 0f)
        {
            throw new ArgumentException(StringTable.GetString(1523011686), StringTable.GetString(1523011660));
        }
        if (b <= 0f)
        {
            throw new ArgumentException(StringTable.GetString(1523011633), StringTable.GetString(1523011614));
        }
        // num is the pixel count for one unit of c, and width and height are scaled by it; a
        // factor of 2 turns a width of 10 into 20.
        float num = (float)RasterRenderer.ConvertUnits((System.Drawing.GraphicsUnit)c, System.Drawing.GraphicsUnit.Pixel, 1.0, 96f, 96f);
        this.dpiz = a * num;
        this.dpja = b * num;
        this.dpiy = 1f;
        this.dpjf().akwv(null);
    }
    public override int BitsPerPixel
    {
        get
        {
            throw new NotSupportedException(StringTable.GetString(1523011587));
        }
    }
    public override bool IsCached
    {
        get
        {
            return true;
        }
    }
    public override void CacheData()
    {
    }
    public override void SetPalette(IColorPalette a, bool b)
    {
        throw new NotSupportedException(StringTable.GetString(1523011587));
    }
    internal override GarmenixPage RenderToPage(ImageOptionsBase a, ExportMode b, Rectangle c)
    {
        VectorRasterizationRenderer renderer = new VectorRasterizationRenderer(this, b);
        return renderer.CreatePage(a, c, this.dpjf());
    }
    protected override void SaveData(Stream a)
    {
        throw new NotSupportedException(StringTable.GetString(1523011799));
    }
}
