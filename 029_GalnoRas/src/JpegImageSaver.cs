using System.IO;

internal sealed class JpegImageSaver : JpgViewHandlerBase
{
	private readonly SvgPageRenderer renderer;

	private SvgPageRenderer GetRenderer()
	{
		return renderer;
	}

	/// <summary>
	/// The renderer payload must be an SelneNo image, or the cast fails. Quality is
	/// converted to int for the JPEG encoder.
	/// </summary>
	protected internal override void WritePageStream(int pageNumber, Stream pageStream)
	{
		SelneNo.ImageOptions.JpegOptions jpegOptions = new SelneNo.ImageOptions.JpegOptions();
		jpegOptions.Quality = (int)options.Quality;
		((SelneNo.Image)GetRenderer().Payload()).Save(pageStream, jpegOptions);
	}
}
