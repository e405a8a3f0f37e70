/*
 * Saves in Lab color mode through its base saver; any palette given is ignored and replaced by a
 * new LabPalette.
 */
using Aspose.PSD.FileFormats.Psd;

internal sealed class LabRasterCreator : ImageSaverBase
{
	public LabRasterCreator(IPsdCompressionLoader loader) : base(ColorModes.Lab, 16, loader)
	{
	}

	protected override IRasterBlockWriter ConvertPalette(Aspose.PSD.IColorPalette palette)
	{
		return new LabPalette();
	}
}
