/// <summary>
/// Ignores the palette and returns a new BitPackedRowDecoder each call.
/// </summary>
[StringValue]
internal sealed class PaletteFactory9 : ColorModeImage
{
  protected override IPixelWriter CreatePalette(ZenviNor.IColorPalette palette) => new BitPackedRowDecoder();
}
