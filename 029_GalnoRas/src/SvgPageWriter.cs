/*
 * Writes Visio pages as SVG. When IsSinglePageEmpty reports true, the page goes straight through
 * the page renderer; otherwise the base class handles it, and OpenPageStream supplies the SVG
 * saved for that page into memory.
 */
using Aspose.Diagram;
using Aspose.Diagram.Saving;
using System.IO;

internal sealed class SvgPageWriter : SvgPageRenderer3
{
	private readonly VisioViewer viewable;

	protected override bool ShouldCleanPattern()
	{
		return false;
	}

	private VisioViewer Viewable
	{
		get { return viewable; }
	}

	protected internal override void WritePageStream(int pageNumber, Stream stream)
	{
		if (Viewable.IsSinglePageEmpty())
		{
			SVGSaveOptions options = CreateSvgSaveOptions(pageNumber);
			Viewable.PageRenderer().SaveAsSvg(pageNumber, stream, options);
		}
		else
		{
			base.WritePageStream(pageNumber, stream);
		}
	}

	protected override Stream OpenPageStream(int pageNumber)
	{
		var memoryStream = new MemoryStream();
		SVGSaveOptions options = CreateSvgSaveOptions(pageNumber);
		Viewable.Payload().Save(memoryStream, options);
		// Rewinds so readers start at the first byte, not at the end where Save left the position.
		memoryStream.Position = 0;
		return memoryStream;
	}

	private SVGSaveOptions CreateSvgSaveOptions(int pageNumber)
	{
		var saveOptions = new SVGSaveOptions();
		saveOptions.DefaultFont = ExportFlags.DefaultFontName;
		// MapPageNumber turns the viewer's page number into the index the save options expect.
		saveOptions.PageIndex = Viewable.MapPageNumber(pageNumber);
		return saveOptions;
	}
}
