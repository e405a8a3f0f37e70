/*
 * Two entry points work on barcode signatures in a ZenbeMex document. The first walks every
 * barcode signature of the operation and adds up the counts returned by
 * SignatureShapeHelper.ProcessSignatureShapes. The second has
 * SignatureShapeHelper.RemoveSignatureShapes strip barcode shapes from a preview.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Signatures.MetaInfo;

internal sealed class BarcodeSignatureHandler2 : TypeCache<BarcodeSignatureHandler2>, ISizeResolver
{
    public int Process(SignatureOperation2 operation)
    {
        int count = 0;
        // Only ZenbeMex documents are processed; any other inner document returns 0.
        ZenbeMex.Document document = operation.GetDocument().GetInnerDocument() as ZenbeMex.Document;
        if (document != null)
        {
            foreach (BarcodeSignature signature in operation.GetDocument2().GetSignatures())
            {
                count += SignatureShapeHelper.ProcessSignatureShapes<BarcodeSignatureMetaInfo>(document, signature, operation);
                // Cancellation is checked only after a signature is handled, so the current
                // signature is fully counted before the loop stops.
                if (operation.GetIsCanceled())
                    break;
            }
        }
        return count;
    }

    public int Process(PreviewProcessor processor)
    {
        int count = 0;
        ZenbeMex.Document document = processor.GetDocument().GetInnerDocument() as ZenbeMex.Document;
        if (document != null)
            count += SignatureShapeHelper.RemoveSignatureShapes(document, processor, SignatureType.Barcode);
        return count;
    }
}
