/*
 * Writes the HTML wrapper around an Aspose.Slides export. The document start carries a script
 * built from the slide aspect ratio and a size style. Each slide is opened with the same size
 * style and closed again, and shapes get no extra markup. The size text comes from the supplied
 * delegate, which is called anew every time it is needed.
 */
using Aspose.Slides.Export;
using Aspose.Slides;

internal sealed class HtmlFormattingController : IHtmlFormattingController
{
    private readonly TextSupplier _slideSizeSupplier;

    public HtmlFormattingController(TextSupplier functions)
    {
        _slideSizeSupplier = functions;
    }

    void IHtmlFormattingController.WriteDocumentStart(IHtmlGenerator writer, IPresentation presentation)
    {
        string addSlideWidthValue = GetSlideRatio(presentation);
        string addSlideHeightValue = GetSlideSizeStyle();
        // Both values go into a script template by plain string replacement, so every occurrence
        // of each placeholder is substituted.
        string addSlideSizeJS = StringTable.Lookup(678678509).Replace(StringTable.Lookup(678678028), addSlideWidthValue).Replace(StringTable.Lookup(678678033), addSlideHeightValue);
        writer.AddHtml(addSlideSizeJS);
    }

    void IHtmlFormattingController.WriteDocumentEnd(IHtmlGenerator writer, IPresentation presentation)
    {
        writer.AddHtml(StringTable.Lookup(678678448));
    }

    void IHtmlFormattingController.WriteSlideStart(IHtmlGenerator writer, ISlide slide)
    {
        string addSlideHeightValue = GetSlideSizeStyle();
        writer.AddHtml(StringTable.Lookup(678678402) + string.Format(StringTable.Lookup(678678139), addSlideHeightValue));
    }

    void IHtmlFormattingController.WriteSlideEnd(IHtmlGenerator writer, ISlide slide)
    {
        writer.AddHtml(StringTable.Lookup(678678082));
    }

    void IHtmlFormattingController.WriteShapeStart(IHtmlGenerator writer, IShape shape)
    {
    }

    void IHtmlFormattingController.WriteShapeEnd(IHtmlGenerator writer, IShape shape)
    {
    }

    /// <summary>
    /// Height divided by width times 100: a 720 by 540 slide gives 75, which is then formatted with
    /// the table's pattern and FormatSettings.NumberFormat.
    /// </summary>
    private string GetSlideRatio(IPresentation presentation)
    {
        return (presentation.SlideSize.Size.Height / presentation.SlideSize.Size.Width * 100.0).ToString(StringTable.Lookup(678664434), FormatSettings.NumberFormat);
    }

    private string GetSlideSizeStyle()
    {
        string slideSize = _slideSizeSupplier();
        return string.Format(StringTable.Lookup(678678100), slideSize);
    }
}
