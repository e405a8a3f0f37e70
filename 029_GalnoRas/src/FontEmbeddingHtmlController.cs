/*
 * Combines font embedding with another HTML formatting controller. The base
 * EmbedAllFontsHtmlController receives the excluded font names as an array. The document and slide
 * start and end callbacks of IHtmlFormattingController are forwarded unchanged to the wrapped
 * controller.
 */
using System.Collections.Generic;
internal sealed class FontEmbeddingHtmlController : Aspose.Slides.Export.EmbedAllFontsHtmlController, Aspose.Slides.Export.IHtmlFormattingController
{
    private readonly Aspose.Slides.Export.IHtmlFormattingController inner;
    /// <summary>
    /// excludedFonts must not be null, because ToArray runs on it before the body. controller is
    /// stored without a null check, so a null one fails only when a callback is first invoked.
    /// </summary>
    public FontEmbeddingHtmlController(Aspose.Slides.Export.IHtmlFormattingController controller, List<string> excludedFonts) : base(excludedFonts.ToArray())
    {
        inner = controller;
    }
    void Aspose.Slides.Export.IHtmlFormattingController.WriteDocumentStart(Aspose.Slides.Export.IHtmlGenerator generator, Aspose.Slides.IPresentation presentation)
    {
        inner.WriteDocumentStart(generator, presentation);
    }
    void Aspose.Slides.Export.IHtmlFormattingController.WriteDocumentEnd(Aspose.Slides.Export.IHtmlGenerator generator, Aspose.Slides.IPresentation presentation)
    {
        inner.WriteDocumentEnd(generator, presentation);
    }
    void Aspose.Slides.Export.IHtmlFormattingController.WriteSlideStart(Aspose.Slides.Export.IHtmlGenerator generator, Aspose.Slides.ISlide slide)
    {
        inner.WriteSlideStart(generator, slide);
    }
    void Aspose.Slides.Export.IHtmlFormattingController.WriteSlideEnd(Aspose.Slides.Export.IHtmlGenerator generator, Aspose.Slides.ISlide slide)
    {
        inner.WriteSlideEnd(generator, slide);
    }
}
