/// <summary>
/// RGB color-mode handler built with 16 and the given writer; its color model is a ChannelExpander.
/// </summary>
internal sealed class RgbFormatHandler : PsdColorModeImage
{
	public RgbFormatHandler(ICompressionWriter writer): base(Aspose.PSD.FileFormats.Psd.ColorModes.Rgb, 16, writer){}
	protected override IBlockReader CreateColorModel(Aspose.PSD.IColorPalette palette)
	{
		return new ChannelExpander();
	}
}
