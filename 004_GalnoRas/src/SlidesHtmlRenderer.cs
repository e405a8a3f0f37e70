using System;
using System.IO;
using Aspose.Slides.Export;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Results;

/// <summary>
/// Presentation to HTML handler.
/// </summary>
internal sealed class SlidesHtmlRenderer : HtmlPageRenderer2
{
    #region Private Methods

    /// <summary>
    /// Gets the notes page renderer.
    /// </summary>
    /// <returns>The notes page renderer.</returns>
    private NotesPageRenderer GetNotesPageRenderer()
    {
        return this.notesPageRenderer;
    }

    /// <summary>
    /// Generates <see cref="HtmlOptions"/>.
    /// </summary>
    /// <returns>An instance of the <see cref="HtmlOptions"/>.</returns>
    private HtmlOptions GetHtmlOptions()
    {
        // Built once per renderer and reused for every page. The callbacks inside read pageNumber,
        // pageName and the per-page counter and holder when they run, so the cached options still
        // write to the current page. Option changes made after the first call are not picked up.
        if (exportOptions == null)
        {
            // Resource creation, link URLs and output streams are routed through CreateResource,
            // GetResourceUrl and CreateResourceStream on this instance.
            exportOptions = new HtmlOptions(CreateLinkEmbedController());
            exportOptions.HtmlFormatter = CreateHtmlFormatter();
            exportOptions.ShowHiddenSlides = true;
            exportOptions.DefaultRegularFont = htmlOptions.DefaultFontName;
            exportOptions.PicturesCompression = htmlOptions.PresentationOptions.Resolution.cqsb();

            if (htmlOptions.RenderComments)
            {
                exportOptions.NotesCommentsLayouting.CommentsPosition = CommentsPositions.Right;
                exportOptions.NotesCommentsLayouting.ShowCommentsByNoAuthor = true;
            }

            if (htmlOptions.RenderNotes)
            {
                exportOptions.NotesCommentsLayouting.NotesPosition = NotesPositions.BottomFull;
            }

            if (htmlOptions.RenderResponsive)
            {
                exportOptions.SvgResponsiveLayout = true;
            }
        }

        return exportOptions;
    }

    /// <summary>
    /// Creates link embedding controller.
    /// </summary>
    /// <returns>A new instance of the <see cref="LinkEmbedController"/>.</returns>
    private ILinkEmbedController CreateLinkEmbedController()
    {
        return new LinkEmbedController(
            new ResourceFactory3(CreateResource),
            new UrlResolver(GetResourceUrl),
            new StreamProvider(CreateResourceStream));
    }

    /// <summary>
    /// Creates HTML formatter.
    /// </summary>
    /// <returns>An instance of the <see cref="IHtmlFormatter"/>.</returns>
    private IHtmlFormatter CreateHtmlFormatter()
    {
        // Responsive output uses the formatter that takes the page-name callback, so the name read
        // during saving is the one set in WritePage.
        IHtmlFormattingController pagePerSvgController = !htmlOptions.RenderResponsive
            ? (IHtmlFormattingController)new HtmlSlideFormatter()
            : new SlideHtmlFormatter(new fhi(GetPageName));

        // Fonts are embedded, skipping those in FontsToExclude, unless ExcludeFonts is set.
        IHtmlFormattingController formattingController = !htmlOptions.ExcludeFonts
            ? (IHtmlFormattingController)new EmbeddedFontsFormattingWrapper(pagePerSvgController, htmlOptions.FontsToExclude)
            : new ale(pagePerSvgController);

        return HtmlFormatter.CreateCustomFormatter(formattingController);
    }

    /// <summary>
    /// Writes the slide page into the stream.
    /// </summary>
    protected internal override void WritePage(int page, Stream stream)
    {
        // Both fields must be set before saving, because the resource callbacks and the page-name
        // callback read them during Save.
        pageNumber = page;
        pageName = ResolveResourceName(page);

        // Adding 1 turns the zero-based index into the one-based slide number passed to Save.
        int slideNumber = GetNotesPageRenderer().GetPresentationPageIndex(page) + 1;

        // The counter and holder live only for this page and are disposed even if saving throws.
        // The callbacks dereference them, so they may only run inside this block.
        using (resourceNameCounter = new KeyOccurrenceCounter())
        using (resourceHolder = new ResourceHolder(new ReleaseResourceStream(ReleaseResource)))
        {
            this.SaveSlide(stream, slideNumber);
        }
    }

    /// <summary>
    /// Saves slide as HTML.
    /// </summary>
    /// <param name="stream">Stream where to save HTML.</param>
    /// <param name="slideNumber">Number of slide to save.</param>
    private void SaveSlide(Stream stream, int slideNumber)
    {
        HtmlOptions options = null;
        long startPosition = stream.CanSeek ? stream.Position : -1;
        int[] slides = new[] { slideNumber };
        // When this holds, every visible page is saved together instead of the single slide.
        if (htmlOptions.cqnc())
        {
            slides = GetNotesPageRenderer().GetVisiblePageNumbers();
        }
        // Any failure, including one while building the options, triggers a retry without custom
        // options, unless a failed save cannot be rewound on a non-seekable stream. That retry
        // bypasses the link embed controller, so no resources are registered
        // with resourceHolder.
        try
        {
            options = this.GetHtmlOptions();
            GetNotesPageRenderer().GetDocument().Save(stream, slides, SaveFormat.Html, options);
        }
        catch (Exception)
        {
            if (options != null)
            {
                if (startPosition < 0)
                {
                    throw;
                }

                stream.Position = startPosition;
                stream.SetLength(startPosition);
            }

            //// Save without the custom export options.
            GetNotesPageRenderer().GetDocument().Save(stream, slides, SaveFormat.Html);
        }
    }

    /// <summary>
    /// Creates the resource with the specified path.
    /// </summary>
    /// <param name="path">The input path.</param>
    /// <param name="nested">Whether the resource is nested.</param>
    /// <returns>The resource.</returns>
    private Resource CreateResource(string path, bool nested)
    {
        // Counting occurrences per path gives a repeated path a distinct number on each request.
        return this.LoadResourcePage(path, resourceNameCounter.Increment(path), nested);
    }

    /// <summary>
    /// Gets the output stream for the specified resource.
    /// </summary>
    /// <param name="resource">The resource.</param>
    /// <returns>The output stream.</returns>
    private Stream CreateResourceStream(Resource resource)
    {
        Stream outputStream = this.CreateStream(pageNumber, resource);

        // Registering the stream lets the holder release it through ReleaseResource when WritePage
        // disposes the holder.
        resourceHolder.AddResource(pageNumber, resource, outputStream);

        return outputStream;
    }

    /// <summary>
    /// Gets the link URL for the specified resource.
    /// </summary>
    /// <param name="resource">The resource.</param>
    /// <returns>The link URL.</returns>
    private string GetResourceUrl(Resource resource)
    {
        string outputPath = this.CreateResourceUrl(pageNumber, resource);

        //// Fix for nested resources.
        if (resource.Nested)
        {
            // For example, a path ending in "fonts/a.woff" becomes "a.woff".
            return Path.GetFileName(outputPath);
        }

        return outputPath;
    }

    /// <summary>
    /// An accessor for the pageName field.
    /// </summary>
    private string GetPageName()
    {
        return this.pageName;
    }

    #endregion Private Methods

    #region Fields

    /// <summary>
    /// Export options.
    /// </summary>
    private HtmlOptions exportOptions = null;

    /// <summary>
    /// Counter of resource names.
    /// </summary>
    private KeyOccurrenceCounter resourceNameCounter = null;

    /// <summary>
    /// Holder of the page resources.
    /// </summary>
    private ResourceHolder resourceHolder = null;

    /// <summary>
    /// Target page number.
    /// </summary>
    private int pageNumber = 0;

    /// <summary>
    /// The page name.
    /// </summary>
    private string pageName;

    /// <summary>
    /// The notes page renderer.
    /// </summary>
    private readonly NotesPageRenderer notesPageRenderer;

    #endregion Fields
}
