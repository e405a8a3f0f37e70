/*
 * Decodes raw image bytes into pixel arrays and hands them to an IRegionFiller, with derived
 * classes supplying the decoding. A 16-bit setting with a filler that is also an IClipper uses
 * DecodeLongs and ClipSegment; every other case uses DecodeInts and FillRegion. The virtual
 * faceSelector overloads default to plain decoding.
 */
using ZenviNor;

internal abstract class RasterDrawerBase : IRenderOptions2
{
    #region private fields
    private readonly IRegionFiller filler;
    private readonly PngSaveSettings settings;
    #endregion

    public RasterDrawerBase(IRegionFiller filler, PngSaveSettings settings)
    {
        this.filler = filler;
        this.settings = settings;
    }

    public void Draw(Rectangle rectangle, byte[] p, Point p1, Point p2)
    {
        // With 16-bit depth but a filler that is not an IClipper, control falls through to the int
        // path.
        if (this.filler is IClipper && settings.GetBitDepth() == 16)
        {
            long[] pix64 = DecodeLongs(p);
            ((IClipper)this.filler).ClipSegment(rectangle, pix64, p1, p2);
            return;
        }
        var pix = DecodeInts(p);
        this.filler.FillRegion(rectangle, pix, p1, p2);
    }

    public void Draw(Rectangle rectangle, byte[] p, Point p1, Point p2, EntityAppearance faceSelector)
    {
        if (this.filler is IClipper && settings.GetBitDepth() == 16)
        {
            long[] pix64;
            // A null faceSelector uses plain decoding; otherwise the selector-aware overload
            // decodes, which a derived class may override.
            if (faceSelector == null)
            {
                pix64 = DecodeLongs(p);
            }
            else
            {
                pix64 = DecodeLongs(p, faceSelector);
            }

            ((IClipper)this.filler).ClipSegment(rectangle, pix64, p1, p2);
            return;
        }
        int[] pix;
        if (faceSelector == null)
        {
            pix = DecodeInts(p);
        }
        else
        {
            pix = MapPaletteColors(p, faceSelector);
        }
        this.filler.FillRegion(rectangle, pix, p1, p2);
    }

    #region private methods
    protected abstract int[] DecodeInts(byte[] imageRawData);

    /// <summary>
    /// By default this ignores faceSelector and decodes exactly as DecodeInts does.
    /// </summary>
    protected virtual int[] MapPaletteColors(byte[] imageRawData, EntityAppearance faceSelector)
    {
        return DecodeInts(imageRawData);
    }

    protected abstract long[] DecodeLongs(byte[] imageRawData);

    protected virtual long[] DecodeLongs(byte[] imageRawData, EntityAppearance faceSelector)
    {
        return DecodeLongs(imageRawData);
    }
    #endregion
}
