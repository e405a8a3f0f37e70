/*
 * Converts presentation slides to HTML. WritePageStream maps a viewer page to a 1-based slide
 * number. ConvertPage saves through a memory buffer with options built once and cached in
 * _htmlOptions, and falls back to a plain save if that throws. CreateOptions picks the HTML
 * formatter from the printing and font-exclusion settings.
 */
using System.IO;
using System.Linq;
using Aspose.Slides;
using Aspose.Slides.Export;

internal sealed class SlideHtmlConverter : HtmlViewerBase
{
    private HtmlOptions _htmlOptions;

    private readonly PresentationPageSource _metadataProvider;
    private PresentationPageSource MetadataProvider
    {
        get { return _metadataProvider; }
    }

    protected internal override void WritePageStream(int page, Stream stream)
    {
        // GetSlideIndex gives a zero-based index, while the save API takes 1-based slide numbers.
        var slideNumber = MetadataProvider.GetSlideIndex(page) + 1;
        ConvertPage(stream, slideNumber);
    }
    private void ConvertPage(Stream stream, int slideNumber)
    {
        var slideNumbers = new int[] { slideNumber };
        // When enabled, the single requested slide is replaced with every visible slide number.
        if(HtmlOptions.IsEnabled())
        {
            slideNumbers = MetadataProvider.GetVisibleSlideNumbers();
        }

        // Buffering keeps a failed save's partial output out of the caller's stream, because the
        // buffer is truncated before the retry and copied only at the end.
        var buffer = new MemoryStream();
        try
        {
            var hasCommentPaths = false;
            if(HtmlOptions.RenderComments)
            {
                // Only the requested slide's comments are checked, at zero-based position
                // slideNumber - 1.
                hasCommentPaths = !EnumerableExtensions.IsEmptySequence<IComment>(MetadataProvider.Payload.Slides[slideNumber - 1].GetSlideComments(null));
            }
            var htmlOptions = GetHtmlOptions(hasCommentPaths);
            MetadataProvider.Payload.Save(buffer, slideNumbers, Aspose.Slides.Export.SaveFormat.Html, htmlOptions);
        }
        catch
        {
            buffer.SetLength(0);
            MetadataProvider.Payload.Save(buffer, slideNumbers, Aspose.Slides.Export.SaveFormat.Html);
        }
        buffer.WriteTo(stream);
    }

    /// <summary>
    /// Options are built on the first call and reused. The first page's hasCommentPaths therefore
    /// fixes the comment layout for every later page: if the first slide has no comments, later
    /// slides get no comment layout.
    /// </summary>
    private HtmlOptions GetHtmlOptions(bool hasCommentPaths)
    {
        if (_htmlOptions == null)
        {
            _htmlOptions = GenerateHtmlOptions(hasCommentPaths);
        }
        return _htmlOptions;
    }
    private HtmlOptions GenerateHtmlOptions(bool hasCommentPaths)
    {
        HtmlOptions htmlOptions = CreateOptions();

        // Hidden slides are included so that slide numbers taken from the visible list or from
        // page indexes still resolve.
        htmlOptions.ShowHiddenSlides = true;

        htmlOptions.PicturesCompression = HtmlOptions.PresentationOptions.Resolution.ToPicturesCompression();

        htmlOptions.DefaultRegularFont = HtmlOptions.DefaultFontName;

        // Layout options are created only when comments or notes need placing. Comments go to the
        // right, and notes take the full bottom area.
        if (hasCommentPaths || HtmlOptions.RenderNotes)
        {
            NotesCommentsLayoutingOptions slidesLayoutOptions = new NotesCommentsLayoutingOptions();
            if (hasCommentPaths)
            {
                slidesLayoutOptions.CommentsPosition = CommentsPositions.Right;
                slidesLayoutOptions.ShowCommentsByNoAuthor = true;
            }
            if (HtmlOptions.RenderNotes)
            {
                slidesLayoutOptions.NotesPosition = NotesPositions.BottomFull;
            }
            htmlOptions.SlidesLayoutOptions = slidesLayoutOptions;
        }
        if (HtmlOptions.RenderResponsive)
        {
            htmlOptions.SvgResponsiveLayout = true;
        }
        htmlOptions.DisableFontLigatures = true;
        htmlOptions.SkipJavaScriptLinks = HtmlOptions.RemoveJavaScript;

        return htmlOptions;
    }
           /// <summary>
           /// Checks settings in a fixed order: printing first, then font exclusion, then an empty
           /// FontsToExclude list, and otherwise the formatter receives the listed fonts to
           /// exclude.
           /// </summary>
           private HtmlOptions CreateOptions()
    {
        HtmlOptions htmlOptions;
        if (HtmlOptions.ForPrinting)
        {
            htmlOptions = new HtmlOptions();
            htmlOptions.HtmlFormatter = HtmlFormatter.CreateCustomFormatter(new NoOpHtmlFormatter());
            return htmlOptions;
        }
        else if (HtmlOptions.ExcludeFonts)
        {
            htmlOptions = new HtmlOptions();
            htmlOptions.HtmlFormatter = HtmlFormatter.CreateCustomFormatter(new EmbedFontsSlideController());
            return htmlOptions;
        }
        else if (Enumerables.IsEmpty<string>(HtmlOptions.FontsToExclude))
        {
            htmlOptions =  new HtmlOptions();
            htmlOptions.HtmlFormatter = HtmlFormatter.CreateCustomFormatter(new SlideNumberHtmlController());
            return htmlOptions;
        }
        htmlOptions = new HtmlOptions();
        htmlOptions.HtmlFormatter = HtmlFormatter.CreateCustomFormatter(new SlideNumberHtmlController(HtmlOptions.FontsToExclude.ToArray()));
        return htmlOptions;
    }
}
