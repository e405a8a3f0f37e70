internal sealed class BarcodeSignatureHandler : TypeCache<BarcodeSignatureHandler>, ISigner {
    /// <summary>
    /// Applies every barcode sign option held by the processor to the PDF. The document is null
    /// when the native document is not an DraneZo.Document.
    /// </summary>
    public void Sign(SignedDocumentProcessor processor) {
        DraneZo.Document document = processor.GetDocument().GetNativeDocument() as DraneZo.Document;
        SignatureStampHelper.ApplySignatures<GalnoRas.Signature.Options.BarcodeSignOptions>(processor, document, processor.GetSignOptions().GetAll());
    }
    public void SignWithOptions(SignedDocumentProcessor processor, GalnoRas.Signature.Options.SignOptions options) {
    }
}
