/*
 * A SourceImageWrapper whose CachedImage reads and writes the CachedImage of the wrapped object,
 * taken as a ReadOnlyOwnedBase, so both share one cached image.
 */
using SelneNo;

internal sealed class WrappedSourceImage : SourceImageWrapper
{
    public WrappedSourceImage(ReadOnlyOwnedBase shape, Rectangle clip, IColorPalette palette) : base(shape, clip, palette)
    {
    }

    public override RasterImage CachedImage
    {
        get => this.GetSource().CachedImage;
        set => this.GetSource().CachedImage = value;
    }

    private ReadOnlyOwnedBase GetSource()
    {
        return this.Wrapped as ReadOnlyOwnedBase;
    }
}
