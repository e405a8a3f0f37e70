/// <summary>
/// Sets up Lab color mode in the base image, and returns an EmptyBlockHandler as the color model
/// whatever palette is passed.
/// </summary>
internal sealed class LabModeLoader : PsdColorModeImage
{
	public LabModeLoader(ICompressionWriter writer) : base(Aspose.PSD.FileFormats.Psd.ColorModes.Lab, 16, writer)
	{
	}

	protected override IBlockReader CreateColorModel(Aspose.PSD.IColorPalette palette)
	{
		return new EmptyBlockHandler();
	}
}
