/*
 * Saves single pages of the loader's document as JPEG, building one ImageSaveOptions per instance
 * and reusing it for every page.
 */
using System.IO;
using ZenbeMex;
using ZenbeMex.Saving;

internal sealed class WordImageSaver : JpgViewHandlerBase
{
	private ImageSaveOptions saveOptions;

	private readonly EmailDocumentLoader loader;

	private EmailDocumentLoader GetLoader()
	{
		return this.loader;
	}

	protected internal override void WritePageStream(int pageNumber, Stream output)
	{
		ImageSaveOptions imageSaveOptions = this.GetSaveOptions(pageNumber);
		this.GetLoader().Payload().Save(output, imageSaveOptions);
	}

	private ImageSaveOptions GetSaveOptions(int pageNumber)
	{
		if (this.saveOptions == null)
		{
			this.saveOptions = new ImageSaveOptions(SaveFormat.Jpeg);
			// Quality is read only when the options are first built; later changes to
			// options.Quality do not reach them.
			this.saveOptions.JpegQuality = (int)this.options.Quality;
		}
		// One is subtracted on every call, so page 3 gives PageSet(2); the shared options always
		// hold the last page requested.
		this.saveOptions.PageSet = new PageSet(pageNumber - 1);
		return this.saveOptions;
	}
}
