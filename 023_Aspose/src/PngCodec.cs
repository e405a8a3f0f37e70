/// <summary>
/// Constructing this handler registers PNG with a default SupportedInput, and APNG with a
/// SupportedInput passed TruecolorWithAlpha through d. CanEncode accepts only SupportedInput
/// options with a non-null image.
/// </summary>
internal sealed class PngCodec : IFormatHandler, IImageFormat
{
	internal PngCodec()
	{
		CodecRegistry.RegisterExtensions("'image/png'", new SupportedInput(), ImageFormat2.Png);
		SupportedInput qG = new SupportedInput();
		qG.d(ColorType.TruecolorWithAlpha);
		CodecRegistry.RegisterHandler(ImageFormat2.Apng, qG);
	}

	public ImageFormat2 Format
	{
		get
		{
			return ImageFormat2.Png;
		}
	}

	public bool CanEncode(ImageBase image, IImageData options)
	{
		if (options is SupportedInput && image != null)
		{
			return true;
		}
		return false;
	}

	public ICodecSession CreateEncoder()
	{
		return new ES();
	}
}
