/*
 * Writes the HTML that Aspose.Slides places around each slide: a head with a style block sized
 * from the slide aspect ratio, then a body and a div for each slide, while the shape hooks write
 * nothing. The CSS class is requested from the injected provider every time it is needed, so the
 * style block and the slide divs share a class only if the provider returns the same value each
 * time.
 */
using System;
using System.Drawing;

using Aspose.Slides;
using Aspose.Slides.Export;

/// <summary>
/// Pptx output formatter.
/// </summary>
internal sealed class SlideHtmlFormatter : IHtmlFormattingController
{
    /// <summary>
    /// Invoked as a delegate; its result gets the suffix "slide" in GetSlideClass.
    /// </summary>
    private readonly SlideClassProvider slideClassProvider;

    /// <summary>
    /// Initializing output formatter instance.
    /// </summary>
    /// <param name="slideClassProvider">Provides slide default class, for generated HTMLs and for generated stylesheets.</param>
    public SlideHtmlFormatter(SlideClassProvider slideClassProvider)
    {
        this.slideClassProvider = slideClassProvider;
    }

    void IHtmlFormattingController.WriteDocumentStart(IHtmlGenerator generator, IPresentation presentation)
    {
        string slideRatioContext = GetHtmlSlideRatio(presentation);
        string slideClass = GetSlideClass();

        // A relative div with percentage top padding reserves a height that is proportional to its
        // width, and the embedded object is pinned absolutely to its top-left corner; both
        // placeholders are replaced below.
        string documentStartTag =
            "<!DOCTYPE html>\n" +
            "<html>\n" +
            "<head>\n" +
            " <meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\">\n" +
            " <meta http-equiv=\"X-UA-Compatible\" content=\"IE=9\">\n" +
            "</head>\n" +
            "<style type=\"text/css\">\n" +
            " .{DIV-CCS-CLASS} { position: relative; overflow: hidden; padding-top: {PAGE_RATIO}%; }\n" +
            " .{DIV-CCS-CLASS} object { position: absolute; top: 0; left: 0; }\n" +
            "</style>\n";

        documentStartTag = documentStartTag.Replace("{PAGE_RATIO}", slideRatioContext);
        documentStartTag = documentStartTag.Replace("{DIV-CCS-CLASS}", slideClass);

        generator.AddHtml(documentStartTag);
    }

    void IHtmlFormattingController.WriteDocumentEnd(IHtmlGenerator generator, IPresentation presentation)
    {
        generator.AddHtml("</html>");
    }

    void IHtmlFormattingController.WriteSlideStart(IHtmlGenerator generator, ISlide slide)
    {
        string slideClass = GetSlideClass();

        // Each slide opens its own body element, closed in WriteSlideEnd, so a presentation with
        // several slides produces several body elements.
        generator.AddHtml(
            "<body>\n" +
            $"<div class=\"{slideClass}\">\n");
    }

    void IHtmlFormattingController.WriteSlideEnd(IHtmlGenerator generator, ISlide slide)
    {
        generator.AddHtml("</div>\n</body>\n");
    }

    void IHtmlFormattingController.WriteShapeStart(IHtmlGenerator generator, IShape shape)
    {
    }

    void IHtmlFormattingController.WriteShapeEnd(IHtmlGenerator generator, IShape shape)
    {
    }

    private string GetHtmlSlideRatio(IPresentation presentation)
    {
        SizeF slideSize = presentation.SlideSize.Size;
        // Height over width times 100, formatted with "F" under TextFormats.Culture; a 960 by 540
        // slide gives 56.25, so the padding is 56.25% of the width.
        return ((slideSize.Height / slideSize.Width) * 100d).ToString("F", TextFormats.Culture);
    }

    private string GetSlideClass()
    {
        string className = slideClassProvider();
        // A provider returning "main-" yields the class "main-slide".
        return $"{className}slide";
    }
}
