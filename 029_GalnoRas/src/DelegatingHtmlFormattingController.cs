/*
 * DelegatingHtmlFormattingController is an IHtmlFormattingController that passes every document,
 * slide and shape start or end call straight to a wrapped controller with the same arguments. It
 * adds no behaviour of its own.
 */
using Aspose.Slides;
using Aspose.Slides.Export;

internal sealed class DelegatingHtmlFormattingController : IHtmlFormattingController
{
    private readonly IHtmlFormattingController inner;

    /// <summary>
    /// The wrapped controller is stored without a null check, so a null only fails on the first
    /// forwarded call.
    /// </summary>
    public DelegatingHtmlFormattingController(IHtmlFormattingController innerController)
    {
        inner = innerController;
    }

    /// <summary>
    /// The document and slide hooks are explicit interface implementations and can be reached only
    /// through IHtmlFormattingController. The shape hooks are public.
    /// </summary>
    void IHtmlFormattingController.WriteDocumentStart(IHtmlGenerator generator, IPresentation presentation)
    {
        inner.WriteDocumentStart(generator, presentation);
    }

    void IHtmlFormattingController.WriteDocumentEnd(IHtmlGenerator generator, IPresentation presentation)
    {
        inner.WriteDocumentEnd(generator, presentation);
    }

    void IHtmlFormattingController.WriteSlideStart(IHtmlGenerator generator, ISlide slide)
    {
        inner.WriteSlideStart(generator, slide);
    }

    void IHtmlFormattingController.WriteSlideEnd(IHtmlGenerator generator, ISlide slide)
    {
        inner.WriteSlideEnd(generator, slide);
    }

    public void WriteShapeStart(IHtmlGenerator generator, IShape shape)
    {
        inner.WriteShapeStart(generator, shape);
    }

    public void WriteShapeEnd(IHtmlGenerator generator, IShape shape)
    {
        inner.WriteShapeEnd(generator, shape);
    }
}
