internal sealed class PdfSignatureHandler2 : SignatureOperation2, ISignatureHandler2 {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    DraneZo.Document pdfDocument;

    internal PdfSignatureHandler2(GalnoRas.Signature.Domain.ProcessType processType, ChangeKind changeKind, GalnoRas.Signature.SignatureSettings settings) : base(processType, changeKind, TypeCache<ComparisonCacheHolder>.GetOrCreate(), TypeCache<MetadataSignatureHandler3>.GetOrCreate(), TypeCache<PdfMetadataReader2>.GetOrCreate(), settings) {
        SetContentHandler(TypeCache<PdfDocumentLoader3>.GetOrCreate());
        SetCallback(TypeCache<ConversionHandler>.GetOrCreate());
    }

    [System.Runtime.CompilerServices.SpecialName]
    public DraneZo.Document PdfDocument() {
        return pdfDocument;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void PdfDocument(DraneZo.Document value) {
        pdfDocument = value;
    }

    /// <summary>
    /// Returns null if no document is set or if index is null, below 1, or above the page count.
    /// DraneZo page collections are 1-based, so index 1 is the first page and index Count is the
    /// last.
    /// </summary>
    internal DraneZo.Page GetPage(System.Nullable<int> index) {
        DraneZo.Page result = null;
        if (PdfDocument() != null) {
            if (index.HasValue) {
                System.Nullable<int> nullable = index;
                if (nullable.GetValueOrDefault() > 0 && nullable.HasValue) {
                    if (index.Value <= PdfDocument().Pages.Count) {
                        result = PdfDocument().Pages[index.Value];
                    }
                }
            }
        }
        return result;
    }
}
