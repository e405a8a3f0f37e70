/*
 * Supplies a CmykPixelWriter as the block decoder and ignores the palette argument.
 */
using SelneNo;

internal sealed class ColorPaletteFactory4 : PaletteImageBase
{
    #region Methods

    protected override IBlockDecoder CreateBlockDecoder(IColorPalette palette)
    {
        return new CmykPixelWriter();
    }

    #endregion
}
