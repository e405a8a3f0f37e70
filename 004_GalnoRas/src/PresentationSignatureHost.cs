/*
 * Couples a PreviewProcessor, built from cached renderer, licence, search-options and shape-search
 * components plus the given settings, with a presentation slot.
 */
using GalnoRas.Signature;

internal sealed class PresentationSignatureHost : PreviewProcessor, IPresentationHolder
{
    /// <summary>
    /// Stays null until SetPresentation is called; Presentation returns whatever was last set.
    /// </summary>
    private Aspose.Slides.Presentation presentation;

    internal PresentationSignatureHost(SignatureSettings settings)
        : base(TypeCache<SlidePreviewRenderer2>.GetOrCreate(), TypeCache<LicenseActivator>.GetOrCreate(),
            TypeCache<SearchOptionsSource>.GetOrCreate(), settings)
    {
        SetContentHandler(TypeCache<ShapeSearchRule>.GetOrCreate());
    }

    public Aspose.Slides.Presentation Presentation()
    {
        return this.presentation;
    }

    public void SetPresentation(Aspose.Slides.Presentation presentation)
    {
        this.presentation = presentation;
    }
}
