/*
 * Returns a fresh BitPlaneDecoder from each CreatePalette call, whatever palette is passed.
 */
using ZenviNor;

[StringValue]
internal sealed class PaletteProvider : ColorModeImage
{
    protected override IPixelWriter CreatePalette(IColorPalette palette)
    {
        BitPlaneDecoder result = new BitPlaneDecoder();
        return result;
    }
}
