/*
 * Loads a PSD layer set for RGB at 16, using the given block decoder and writing pixels through a
 * PaletteIndexWriter regardless of the palette passed in.
 */
using SelneNo;
using SelneNo.FileFormats.Psd;

[Label]
internal sealed class ColorPaletteLayer : PsdLayerLoaderBase
{
    public ColorPaletteLayer(IBlockDecoder decoder)
        : base(ColorModes.Rgb, 16, decoder)
    {
    }

    protected override IPixelTransform CreateDecoder(IColorPalette palette)
    {
        return new PaletteIndexWriter();
    }
}
