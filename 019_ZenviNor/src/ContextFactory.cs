/*
 * Supplies a new BitUnpacker as pixel writer, ignoring the palette argument.
 */
using System.Runtime.CompilerServices;
using ZenviNor;

[StringValue]
internal sealed class ContextFactory : ColorModeImage
{
	protected override IPixelWriter CreatePalette(IColorPalette palette)
	{
		return new BitUnpacker();
	}
}
