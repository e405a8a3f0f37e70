/*
 * Supplies a new BitSampleUnpacker as the pixel writer, whatever palette is passed.
 */
using ZenviNor;

[StringValue]
internal sealed class ColorPaletteFactory3 : ColorModeImage
{
    protected override IPixelWriter CreatePalette(IColorPalette palette)
    {
        return new BitSampleUnpacker();
    }
}
