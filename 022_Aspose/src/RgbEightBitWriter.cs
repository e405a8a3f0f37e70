/*
 * Configures the base for 8-bit RGB data, forwarding the supplied ICompressionHandler.
 */
using Aspose.PSD.FileFormats.Psd;

internal sealed class RgbEightBitWriter : ChannelLoaderBase
{
	public RgbEightBitWriter(ICompressionHandler imageOptions) : base(ColorModes.Rgb, 8, imageOptions)
	{
	}
}
