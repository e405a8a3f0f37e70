/// <summary>
/// A PSD layer loader for the Grayscale color mode. Its decoder is always a new
/// GrayscaleConverter4, whatever palette is passed.
/// </summary>
[Label]
internal sealed class GrayscaleImageHandler : PsdLayerLoaderBase
{
	public GrayscaleImageHandler(IBlockDecoder decoder)
		: base(SelneNo.FileFormats.Psd.ColorModes.Grayscale, 32, decoder)
	{
	}

	protected override IPixelTransform CreateDecoder(SelneNo.IColorPalette palette)
	{
		return new GrayscaleConverter4();
	}
}
