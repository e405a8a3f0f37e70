/*
 * Loader for Bitmap color-mode layers that passes 1 to its base. It always decodes through a new
 * BitPatternExpander and ignores the palette it is given.
 */
using SelneNo;
using SelneNo.FileFormats.Psd;

[LabelAttribute]
internal sealed class BitmapPaletteHandler : PsdLayerLoaderBase
{
    public BitmapPaletteHandler(IBlockDecoder decoder) : base(ColorModes.Bitmap, 1, decoder)
    {
    }

    protected override IPixelTransform CreateDecoder(IColorPalette palette)
    {
        return new BitPatternExpander();
    }
}
