/*
 * Prepares a Slides signing step by setting a shape search rule as the content handler and a
 * presentation saver as the observer. When saving to images, an image exporter is also set as the
 * observer, after the saver.
 */
using Aspose.Slides;
using GalnoRas.Signature.Options;

internal sealed class SlidesSignatureRegistrar : SignedDocumentProcessor, IPresentationHolder
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Presentation presentation;

    public Presentation Presentation() => this.presentation;

    public void SetPresentation(Presentation value) => this.presentation = value;

    internal override void OnPrepare()
    {
        this.SetContentHandler((IDocumentLoader2) TypeCache<ShapeSearchRule>.GetOrCreate());
        this.SetObserver((IDocumentReader) TypeCache<PresentationSaver2>.GetOrCreate());
        if (this.GetSaveOptions() is ExportImageSaveOptions)
            this.SetObserver((IDocumentReader) TypeCache<ImageExporter>.GetOrCreate());
    }
}
