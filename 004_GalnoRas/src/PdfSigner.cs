/*
 * Signature handler that passes two instances from TypeCache and the settings to
 * StyleSourceBinding, then sets a PDF loader as its content handler; the Document is stored and
 * read through the PdfDocument method pair.
 */
using System.Diagnostics;
using DraneZo;
using GalnoRas.Signature;

internal sealed class PdfSigner : StyleSourceBinding, ISignatureHandler2
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Document document;

    internal PdfSigner(SignatureSettings settings)
        : base(TypeCache<ComparisonCacheHolder>.GetOrCreate(), TypeCache<PdfMetadataReader2>.GetOrCreate(), settings)
    {
        SetContentHandler(TypeCache<PdfDocumentLoader3>.GetOrCreate());
    }

    public Document PdfDocument()
    {
        return this.document;
    }

    public void PdfDocument(Document value)
    {
        this.document = value;
    }
}
