/*
 * Carries an Aspose.Slides Presentation through a document-info process. The constructor passes
 * collaborators taken from TypeCache, plus the settings, to the base class, and then registers a
 * shape search rule as an extra loader.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Aspose.Slides;
using GalnoRas.Signature;

internal sealed class PresentationInfoProcess
 : DocumentInfoProcess, IPresentationHolder
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Presentation presentation;

    internal PresentationInfoProcess(SignatureSettings settings)
        : base(TypeCache<LicenseActivator>.GetOrCreate(), TypeCache<PresentationInfoLoader>.GetOrCreate(), TypeCache<SearchOptionsSource>.GetOrCreate(), settings)
    {
        this.RegisterLoader((IDocumentLoader2)TypeCache<ShapeSearchRule>.GetOrCreate());
    }

    [SpecialName]
    public Presentation Presentation()
    {
        PresentationInfoProcess process = this;
        return process.presentation;
    }

    [SpecialName]
    public void SetPresentation(Presentation value)
    {
        this.presentation = value;
    }
}
