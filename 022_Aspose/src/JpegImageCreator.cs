/*
 * Creates a JPEG image writer of the given size when the options are JpegOptions; any other
 * options yield null, and the container is not read.
 */
using Aspose.PSD;

internal sealed class JpegImageCreator : IImageCreator
{
	public JpegImageCreator()
	{
	}

	public Image Create(StreamContainer container, ImageOptionsBase options, int width,
		int height)
	{
		Image result = null;
		if (options is Aspose.PSD.ImageOptions.JpegOptions jpegOptions)
		{
			result = new JpegImageWriter(jpegOptions, width, height);
		}

		return result;
	}
}
