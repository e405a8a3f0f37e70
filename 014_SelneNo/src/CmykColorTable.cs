/*
 * Binds the base loader to CMYK mode and the given decoder; CreateDecoder returns a new
 * RowUnpacker and ignores the palette.
 */
using SelneNo;
using SelneNo.FileFormats.Psd;

[Label]
internal sealed class CmykColorTable : PsdLayerLoaderBase
{
    public CmykColorTable(IBlockDecoder decoder)
        : base(ColorModes.Cmyk, 16, decoder)
    {
    }

    protected override IPixelTransform CreateDecoder(IColorPalette palette)
    {
        return new RowUnpacker();
    }
}
