/*
 * Renders one presentation slide as HTML into a caller-supplied stream. The page number is mapped
 * to a slide index through the page source, and that slide is loaded into an HtmlExportDocument.
 * RenderOptions, RenderSettings and LayoutState are then configured, and the document is formatted
 * through a UTF-8 writer. The writer leaves the output stream open for the caller.
 */
using GalnoRas.Viewer;
using GalnoRas.Viewer.Options;
using System.IO;
using System.Text;

internal sealed class PageStreamWriter : HtmlViewerBase
{
  private readonly PresentationPageSource source;

  public PageStreamWriter(PresentationPageSource source)
    : base(source)
  {
    this.source = source;
  }

  private PresentationPageSource GetSource() => this.source;

  protected internal override void WritePageStream(int pageNumber, Stream output)
  {
    // GetSlideIndex returns a zero-based index; the +1 here and the -1 in the call cancel, so
    // LoadSlides receives that same index.
    int slideNumber = this.GetSource().GetSlideIndex(pageNumber) + 1;
    HtmlExportDocument document = PresentationLoader2.LoadSlides(this.GetSource().Payload(), slideNumber - 1, true, ResourceLoader.ReadFlagOne(), this.HtmlOptions.RemoveJavaScript);
    RenderOptions options = new RenderOptions();
    options.SetRightBorder((IDescriber) new TextValue(null));
    options.SetLeftBorder((IDescriber) new DefaultResourceUrl());
    options.SetFillStyle(StyleFlag.Enabled);
    options.SetResolution(LetterCase.Lower);
    // layoutTarget and commentTarget alias options, so every setter below configures the same
    // RenderOptions object.
    RenderOptions layoutTarget = options;
    RenderSettings settings = new RenderSettings();
    settings.SetPageFilter(QuoteStyle.DoubleQuote);
    layoutTarget.SetLayout(settings);
    options.SetRenderNotes(true);
    RenderOptions commentTarget = options;
    LayoutState layout = new LayoutState();
    layout.SetCachedFormat(QuoteStyle.SingleQuote);
    layout.SetIsCompact(true);
    layout.SetHeaderLayout((IDescriber) new DefaultResourceUrl());
    LayoutState footerTarget = layout;
    // When fonts are excluded, the footer gets an empty TextValue instead of a resource URL.
    IDescriber footer = !this.HtmlOptions.ExcludeFonts ? (IDescriber) new DefaultResourceUrl() : new TextValue(null);
    footerTarget.SetFooterLayout(footer);
    commentTarget.SetCommentStyle(layout);
    // leaveOpen is true, so disposing the writer flushes its 2048-character buffer into output
    // without closing it.
    StreamWriter streamWriter = new StreamWriter(output, Encoding.UTF8, 2048, true);
    try
    {
      document.Format(options, (TextWriter) streamWriter);
    }
    finally
    {
      // Disposal in finally ensures buffered text is flushed even if Format throws partway
      // through.
      streamWriter.Dispose();
    }
  }
}
