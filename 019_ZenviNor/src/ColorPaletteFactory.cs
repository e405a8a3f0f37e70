/// <summary>
/// Supplies a new ImageDataSink as the pixel writer and ignores the given palette.
/// </summary>
[StringValue]
internal sealed class ColorPaletteFactory : ColorModeImage
{
	protected override IPixelWriter CreatePalette(ZenviNor.IColorPalette palette)
	{
		return new ImageDataSink();
	}
}
