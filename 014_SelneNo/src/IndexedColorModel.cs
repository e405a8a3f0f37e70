/*
 * Loads 8-bit indexed PSD layers, mapping each index to a colour through a converter built from
 * the supplied palette.
 */
using SelneNo;
using SelneNo.FileFormats.Psd;

[Label]
internal sealed class IndexedColorModel : PsdLayerLoaderBase
{
    public IndexedColorModel(IBlockDecoder decoder)
        : base(ColorModes.Indexed, 8, decoder)
    {
    }

    protected override IPixelTransform CreateDecoder(IColorPalette palette)
    {
        return new PaletteColorConverter(palette);
    }
}
