/*
 * Saves the view handler's document as JPEG into the given stream at the configured quality.
 */
using System.IO;
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class JpegPageWriter4 : JpgViewBase
{
	private readonly ImageViewHandler viewHandler;

	private ImageViewHandler ViewHandler()
	{
		return this.viewHandler;
	}

	protected internal override void WritePage(int pageNumber, Stream output)
	{
		JpegOptions options = new JpegOptions();
		options.Quality = (int)RenderSettings3.Quality;
		// Rasterization options are attached only when the handler reports that vector content
		// needs them.
		if (ViewHandler().RequiresVectorRasterization())
		{
			options.VectorRasterizationOptions = ViewHandler().CreateRasterizationOptions();
		}
		ViewHandler().GetDocument().Save(output, options);
	}
}
