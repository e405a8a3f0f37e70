/*
 * Image loader whose color table is always a new MonochromeBitPacker, regardless of the palette.
 */
using ZenviNor;

internal sealed class PaletteFactory6 : PsdImageLoaderBase
{
  protected override IPixelBlitter CreateColorTable(IColorPalette palette) => new MonochromeBitPacker();
}
