/*
 * Supplies a PackedPixelWriter as the block writer and ignores the palette it receives.
 */
using SelneNo;

[Tag]
internal sealed class PaletteBrushFactory : PsdImageLoaderBase
{
  protected override IIntBlockWriter CreateWriter(IColorPalette palette)
  {
    return new PackedPixelWriter();
  }
}
