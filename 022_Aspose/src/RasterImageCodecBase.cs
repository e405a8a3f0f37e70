/// <summary>
/// Abstract base for pixel codecs bound to one raster image. The constructor splits a packed 32-bit
/// value into four bytes and decides once whether transparency applies. Subclasses supply the
/// transparency check, bounds and per-channel lookups through the abstract members.
/// </summary>
internal abstract class RasterImageCodecBase : BitmapImageBase, IPixelRegion, IMetadataHolder
{
    protected readonly bool hasTransparency;
    protected readonly Aspose.PSD.RasterImage image;
    protected readonly int packedValue;
    private readonly byte alpha;
    private readonly byte red;
    private readonly byte green;
    private readonly byte blue;
    private readonly bool flag;

    protected abstract bool HasTransparency();

    protected abstract void SetBounds(Aspose.PSD.Rectangle bounds);

    protected abstract bool TryGetChannelValue(int index, out byte value);

    internal RasterImageCodecBase(int value, Aspose.PSD.RasterImage rasterImage, bool flagValue)
    {
        this.packedValue = value;
        // Each shift moves one byte to the bottom, and the cast keeps only its low 8 bits, so
        // 0x80FF2040 gives 0x80, 0xFF, 0x20 and 0x40.
        this.alpha = (byte) (value >> 24);
        this.red = (byte) (value >> 16);
        this.green = (byte) (value >> 8);
        this.blue = (byte) value;
        this.image = rasterImage;
        this.flag = flagValue;
        // When the image sits inside a containing raster image, that container decides
        // transparency instead of the image itself.
        Aspose.PSD.RasterImage container = rasterImage.Container as Aspose.PSD.RasterImage;
        if (container != null)
        {
            this.hasTransparency = container.HasTransparentColor || container.HasAlpha;
            return;
        }
        this.hasTransparency = rasterImage.HasTransparentColor || rasterImage.HasAlpha;
    }
}
