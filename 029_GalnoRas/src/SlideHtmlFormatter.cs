/*
 * Supplies fixed HTML fragments to a slide HTML export: one at the start and end of the document,
 * and one at the start and end of each slide. All fragments come from StringTable. The class holds
 * no state and uses neither the presentation nor the slide.
 */
using Aspose.Slides.Export;

internal sealed class SlideHtmlFormatter : IHtmlFormattingController {

    public SlideHtmlFormatter()
    {
    }

    void IHtmlFormattingController.WriteDocumentStart(IHtmlGenerator generator, 
        Aspose.Slides.IPresentation presentation)
    {
        generator.AddHtml(StringTable.Lookup(678676702));
    }

    void IHtmlFormattingController.WriteDocumentEnd(IHtmlGenerator generator, 
        Aspose.Slides.IPresentation presentation)
    {
        generator.AddHtml(StringTable.Lookup(678678448));
    }

    void IHtmlFormattingController.WriteSlideStart(IHtmlGenerator generator, Aspose.Slides.ISlide slide)
    {
        generator.AddHtml(StringTable.Lookup(678678402)); 
    }

    void IHtmlFormattingController.WriteSlideEnd(IHtmlGenerator generator, Aspose.Slides.ISlide slide)
    {
        generator.AddHtml(StringTable.Lookup(678678428));
    }

    /// <summary>
    /// The shape callbacks add nothing, so no extra markup wraps individual shapes.
    /// </summary>
    void IHtmlFormattingController.WriteShapeStart(IHtmlGenerator generator, Aspose.Slides.IShape shape) {
    }

    void IHtmlFormattingController.WriteShapeEnd(IHtmlGenerator generator, Aspose.Slides.IShape shape) {
    }
}
