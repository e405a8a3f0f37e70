/*
 * Saves the chosen pages by getting render settings from the handler, setting the page numbers on
 * them and saving the handler's session to the destination.
 */
using System.IO;

internal sealed class PageIndexExporter : PdfViewRenderer
{
	readonly MboxViewHandler handler;

	MboxViewHandler GetHandler()
	{
		return handler;
	}

	protected internal override void RenderPages(int[] pagesToSave, Stream destination)
	{
		var rendererSettings = GetHandler().BuildQuery();

		rendererSettings.SetPageNumbers(pagesToSave);
		GetHandler().Session().Save(destination, rendererSettings);
	}
}
