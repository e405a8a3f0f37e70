/*
 * Ignores the given palette and always returns a new LabColorConverter writer.
 */
using ZenviNor;
[StringValue]
internal sealed class ColorPaletteFactory2 : ColorModeImage
{
    protected override IPixelWriter CreatePalette(IColorPalette palette)
    {
        return new LabColorConverter();
    }
}
