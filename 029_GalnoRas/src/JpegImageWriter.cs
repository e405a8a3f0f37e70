/*
 * Writes one page of the loaded content to a stream as a JPEG image. The save options are created
 * once, on first use, with the JPEG format, the quality from options and a page count of one.
 * Later calls reuse them and change only the page index.
 */
using GalnoRas.Viewer.Drawing;
using System.IO;

internal sealed class JpegImageWriter : JpgViewHandlerBase
{
	private QuavaLioptions quavaLioptions;

	private readonly TextPageLoader pageLoader;

	private TextPageLoader GetPageLoader()
	{
		return pageLoader;
	}

	protected internal override void WritePageStream(int pageNumber, Stream output)
	{
		QuavaLioptions pageOptions = GetQuavaLioptions(pageNumber);
		GetPageLoader().Payload().Save(output, pageOptions);
	}

	private QuavaLioptions GetQuavaLioptions(int pageNumber)
	{
		if (quavaLioptions == null)
		{
			quavaLioptions = GetPageLoader().CreateQuavaLioptions();
			quavaLioptions.Set(Image2DFormat.Jpeg);
			quavaLioptions.Set(options.Quality);
			quavaLioptions.SetPageCount(1);
		}
		// Pages are 1-based here and 0-based in the options, so page 1 sets index 0.
		quavaLioptions.Set(pageNumber - 1);
		return quavaLioptions;
	}
}
