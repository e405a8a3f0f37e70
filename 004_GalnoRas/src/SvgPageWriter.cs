/*
 * Renders one page of a document to SVG and routes each resource the save emits through
 * ResourceSaving. RenderPage sets per-page fields (page number, CSS buffer, extension counter,
 * resource holder) before Save, because the callback reads them during the save. CSS is captured
 * in memory; after Save returns, its font names are rewritten and it is stored as a page resource.
 * The counter and holder are disposed when the page ends, so the callback only works inside
 * RenderPage.
 */
using System.Diagnostics;
using System.IO;
using ZenbeMex.Saving;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Results;

internal sealed class SvgPageWriter : SvgPageRenderer3, IResourceSavingCallback
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int currentPage;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private KeyOccurrenceCounter extensionCounter;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ResourceHolder resourceHolder;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Stream cssStream;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly WordsDocumentViewer viewer;

	private WordsDocumentViewer GetViewer()
	{
		return viewer;
	}

	protected override void RenderPage(int page, Stream stream)
	{
		currentPage = page;
		cssStream = new MemoryStream();
		KeyOccurrenceCounter counter = (extensionCounter = new KeyOccurrenceCounter());
		using (counter)
		{
			using (resourceHolder = new ResourceHolder(new ReleaseResourceStream(ReleaseResource)))
			{
				SvgSaveOptions svgSaveOptions = CreateSaveOptions(page);
				GetViewer().GetDocument().Save(stream, svgSaveOptions);
				ProcessCss();
			}
		}
	}

	private SvgSaveOptions CreateSaveOptions(int page)
	{
		SvgSaveOptions svgSaveOptions = new SvgSaveOptions
		{
			OptimizeOutput = true,
			FitToViewPort = false,
			ResourceSavingCallback = this,
			UseHighQualityRendering = true,
			ShowPageBorder = false,
			ExportEmbeddedImages = false
		};
		svgSaveOptions.MetafileRenderingOptions.RenderingMode = MetafileRenderingMode.Bitmap;
		// page is passed one-based here: page 1 selects PageSet index 0.
		svgSaveOptions.PageSet = new PageSet(page - 1);
		return svgSaveOptions;
	}

	public void ResourceSaving(ResourceSavingArgs e)
	{
		string extension = Path.GetExtension(e.ResourceFileName);
		if (extension == ".css")
		{
			// CSS goes to the in-memory buffer and stays open so ProcessCss can read it after
			// Save.
			e.KeepResourceStreamOpen = true;
			e.ResourceStream = cssStream;
			return;
		}
		Resource resource;
		Stream stream;
		// The comparisons are case-sensitive, so an extension such as ".TTF" is not marked as a
		// font.
		bool isFont = extension == ".woff" || extension == ".eot" || extension == ".ttf";
		int type = extensionCounter.Increment(extension);
		resource = LoadResourcePage(extension, type, isFont);
		string imageUri = CreateResourceUrl(currentPage, resource);
		stream = CreateStream(currentPage, resource);
		resourceHolder.AddResource(currentPage, resource, stream);
		e.ResourceFileUri = imageUri;
		e.ResourceStream = stream;
		// Left open because the holder keeps the stream after the save finishes.
		e.KeepResourceStreamOpen = true;
		e.ResourceFileName = resource.FileName;
	}

	/// <summary>
	/// Runs after Save, so the buffer holds the whole stylesheet before fonts are renamed.
	/// </summary>
	private void ProcessCss()
	{
		string resourceName = ResolveResourceName(currentPage);
		string cssContent = StreamHelpers2.ReadAllText(cssStream, null);
		cssContent = new FontNameRewriter().ReplaceFontNames(cssContent, resourceName);
		SaveCss(cssContent);
		cssStream.Dispose();
	}

	private void SaveCss(string cssContent)
	{
		// The stylesheet is always loaded with number 0 and the non-font flag.
		Resource resource = LoadResourcePage(".css", 0, false);
		Stream stream = CreateStream(currentPage, resource);
		Utf8Writer.WriteUtf8(cssContent, stream);
		resourceHolder.AddResource(currentPage, resource, stream);
	}
}
