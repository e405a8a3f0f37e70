/*
 * Counts image signature shapes in a ZenbeMex document. One overload updates the shapes for each
 * image signature of the operation and stops after the first signature for which the operation
 * reports cancellation. The other overload removes the image signature shapes during preview. Both
 * return 0 when the content is not a ZenbeMex Document.
 */
using ZenbeMex;

internal sealed class SignatureCounter2 : TypeCache<SignatureCounter2>, ISizeResolver
{
    public int Execute(SignatureOperation2 operation)
    {
        var count = 0;
        Document document = operation.GetDocument().GetContent() as Document;
        if (document != null)
        {
            foreach (GalnoRas.Signature.Domain.ImageSignature signature in operation.GetDocument2().GetSignatures())
            {
                count += SignatureShapeHelper.UpdateSignatureShapes<GalnoRas.Signature.Domain.Signatures.MetaInfo.ImageSignatureMetaInfo>(document, signature, operation);
                // The count already includes the signature just processed when cancellation is
                // checked.
                if (operation.GetIsCanceled())
                {
                    break;
                }
            }
        }
        return count;
    }

    public int Execute(PreviewProcessor processor)
    {
        var count = 0;
        Document document = processor.GetDocument().GetContent() as Document;
        if (document != null)
        {
            count += SignatureShapeHelper.RemoveSignatureShapes(document, processor, GalnoRas.Signature.Domain.SignatureType.Image);
        }
        return count;
    }
}
