/// <summary>
/// Supplies a PaletteColorConverter built on the given palette as the pixel writer.
/// </summary>
[StringValue]
internal sealed class PaletteConverter3 : ColorModeImage
{
    protected override IPixelWriter CreatePalette(
        ZenviNor.IColorPalette palette)
    {
        return new PaletteColorConverter(palette);
    }
}
