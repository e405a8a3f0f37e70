/// <summary>
/// Passes each HTML formatting callback for a presentation export on to a wrapped controller,
/// unchanged and with the same arguments. The document and slide callbacks are explicit interface
/// implementations, so they can be reached only through the interface. The shape callbacks are
/// public and can also be called directly on the wrapper. The wrapper adds no behaviour of its own,
/// so the output is whatever the inner controller writes.
/// </summary>
internal sealed class HtmlFormattingControllerWrapper : Aspose.Slides.Export.IHtmlFormattingController {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly Aspose.Slides.Export.IHtmlFormattingController inner;
    /// <summary>
    /// The inner controller is stored as given; every later call goes to it.
    /// </summary>
    public HtmlFormattingControllerWrapper(Aspose.Slides.Export.IHtmlFormattingController inner) {
        this.inner = inner;
    }
    void Aspose.Slides.Export.IHtmlFormattingController.WriteDocumentStart(Aspose.Slides.Export.IHtmlGenerator generator, Aspose.Slides.IPresentation presentation) {
        inner.WriteDocumentStart(generator, presentation);
    }
    void Aspose.Slides.Export.IHtmlFormattingController.WriteDocumentEnd(Aspose.Slides.Export.IHtmlGenerator generator, Aspose.Slides.IPresentation presentation) {
        inner.WriteDocumentEnd(generator, presentation);
    }
    void Aspose.Slides.Export.IHtmlFormattingController.WriteSlideStart(Aspose.Slides.Export.IHtmlGenerator generator, Aspose.Slides.ISlide slide) {
        inner.WriteSlideStart(generator, slide);
    }
    void Aspose.Slides.Export.IHtmlFormattingController.WriteSlideEnd(Aspose.Slides.Export.IHtmlGenerator generator, Aspose.Slides.ISlide slide) {
        inner.WriteSlideEnd(generator, slide);
    }
    public void WriteShapeStart(Aspose.Slides.Export.IHtmlGenerator generator, Aspose.Slides.IShape shape) {
        inner.WriteShapeStart(generator, shape);
    }
    public void WriteShapeEnd(Aspose.Slides.Export.IHtmlGenerator generator, Aspose.Slides.IShape shape) {
        inner.WriteShapeEnd(generator, shape);
    }
}
