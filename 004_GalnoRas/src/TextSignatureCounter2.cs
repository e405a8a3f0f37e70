/*
 * Removes text signatures from PDF-backed operations or previews and returns how many removals
 * were reported. A remover is chosen for each signature by its implementation kind. Both entry
 * points do nothing and return 0 when the input is not of the PDF-specific type.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Signatures.MetaInfo;
using System.Runtime.CompilerServices;
internal sealed class TextSignatureCounter2 : TypeCache<TextSignatureCounter2>, ISizeResolver {
    /// <summary>
    /// Cancellation is checked after each signature, so the signature being handled is still
    /// processed before the loop stops.
    /// </summary>
    public int RemoveTextSignatures(SignatureOperation2 operation) {
        int count = 0;
        PdfSignatureHandler2 handler;
        if ((handler = operation as PdfSignatureHandler2) != null) {
            foreach (GalnoRas.Signature.Domain.TextSignature sig in operation.GetDocument2().GetTextSignatures()) {
                SignatureWriter processObject = this.GetRemover(sig);
                if (processObject != null) {
                    count += processObject.RemoveFreeTextAnnotation(handler, sig);
                }

                if (operation.GetIsCanceled()) {
                    break;
                }
            }
        }

        return count;
    }

    public int RemoveTextSignatures(PreviewProcessor processor) {
        int count = 0;
        if (processor is PdfPageSource2 source) {
            _ = source.PdfDocument;
            // Only metadata that has SignatureType.Text and is also a TextSignatureMetaInfo is
            // handled, and this path has no cancellation check.
            foreach (SignatureMetaInfo sig in processor.GetMetaInfos()) {
                if (sig.SignatureType == SignatureType.Text) {
                    var textSignature = sig as TextSignatureMetaInfo;
                    if (textSignature != null) {
                        SignatureWriter processObject = this.GetRemover(textSignature.SignatureImplementation);
                        if (processObject != null) {
                            // The remover's return value is added to the total, so one signature
                            // may count as zero or as several.
                            count += processObject.RemoveFreeTextAnnotation(source, textSignature);
                        }
                    }
                }
            }
        }

        return count;
    }

    private SignatureWriter GetRemover(TextSignature signature) => this.GetRemover(signature.SignatureImplementation);
    /// <summary>
    /// Removers come from TypeCache&lt;T&gt;.GetOrCreate. Native and Watermark share StampRemover.
    /// Image and any unlisted kind give null, which callers skip, so those signatures add nothing
    /// to the count.
    /// </summary>
    private SignatureWriter GetRemover(TextSignatureImplementation implementation) {
        SignatureWriter sh = null;
        switch (implementation) {
            case TextSignatureImplementation.Annotation:
                sh = TypeCache<FreeTextAnnotationCleaner>.GetOrCreate();
                break;
            case TextSignatureImplementation.Sticker:
                sh = TypeCache<StickerRemover>.GetOrCreate();
                break;
            case TextSignatureImplementation.FormField:
                sh = TypeCache<TextBoxClearer>.GetOrCreate();
                break;
            case TextSignatureImplementation.Native:
                sh = TypeCache<StampRemover>.GetOrCreate();
                break;
            case TextSignatureImplementation.Watermark:
                sh = TypeCache<StampRemover>.GetOrCreate();
                break;
            case TextSignatureImplementation.Image:
                break;
        }

        return sh;
    }
}
