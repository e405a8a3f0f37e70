/*
 * Always returns a new BitChannelUnpacker and ignores the palette it is given.
 */
using ZenviNor;

[StringValue]
internal sealed class PaletteFactory5 : ColorModeImage
{
	protected override IPixelWriter CreatePalette(IColorPalette palette)
	{
		return new BitChannelUnpacker();
	}
}
