/// <summary>
/// Signature operation for slide presentations that keeps an Aspose.Slides presentation, read and
/// replaced through Presentation and SetPresentation. The constructor passes TypeCache instances to
/// the base class and then registers a ShapeSearchRule as the content handler and a
/// PresentationSignatureSaver as the callback.
/// </summary>
internal sealed class PresentationSignatureHandler2 : SignatureOperation2, IPresentationHolder
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Aspose.Slides.Presentation presentation;
    internal PresentationSignatureHandler2(GalnoRas.Signature.Domain.ProcessType processType, ChangeKind changeKind, GalnoRas.Signature.SignatureSettings settings)
        : base(processType, changeKind, TypeCache<LicenseActivator>.GetOrCreate(), TypeCache<OperationSupport>.GetOrCreate(), TypeCache<SearchOptionsSource>.GetOrCreate(), settings)
    {
        SetContentHandler((IDocumentLoader2)TypeCache<ShapeSearchRule>.GetOrCreate());
        SetCallback((IDocumentReader)TypeCache<PresentationSignatureSaver>.GetOrCreate());
    }
    public Aspose.Slides.Presentation Presentation()
    {
        return presentation;
    }
    public void SetPresentation(Aspose.Slides.Presentation value)
    {
        presentation = value;
    }
    internal override void CleanupDigitalSignatures()
    {
        // Existing digital signatures are deleted only when what GetDocument2 returns does not
        // contain SignatureType.Digital.
        if (!GetDocument2().Contains(GalnoRas.Signature.Domain.SignatureType.Digital))
        {
            DeleteOldDigitalSignatures();
        }
    }
}
