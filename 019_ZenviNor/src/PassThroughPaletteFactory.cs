using ZenviNor;

/// <summary>
/// Creates a grayscale pixel writer regardless of the palette.
/// </summary>
[StringValue]
internal sealed class PassThroughPaletteFactory : ColorModeImage
{
	/// <summary>
	/// Creates the pixel writer for the specified palette.
	/// </summary>
	/// <param name="palette">The palette.</param>
	/// <returns>A grayscale row converter.</returns>
	protected override IPixelWriter CreatePalette(IColorPalette palette)
	{
		// The palette is never used, and every row is written as grayscale.
		return new GrayscaleRowConverter();
	}
}
