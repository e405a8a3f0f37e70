/*
 * Builds a JpegImage of the requested size only when the settings are JpegOptions; any other
 * settings, or null, yield null.
 */
using SelneNo;
using SelneNo.ImageOptions;
using SelneNo.FileFormats.Jpeg;

internal sealed class JpegImageCreator : IImageCreator
{
	public Image Create(StreamContainer streamContainer, ImageOptionsBase settings, int width, int height)
	{
		JpegOptions jpegSettings = settings as JpegOptions;
		if (jpegSettings != null)
		{
			return new JpegImage(jpegSettings, width, height);
		}

		return null;
	}
}
