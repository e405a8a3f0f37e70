/*
 * Adds each QR-code signature of an operation to the native document through SignatureShapeHelper
 * and sums the counts it returns. For previews it removes the QR-code signature shapes instead.
 */
using ZenbeMex;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Signatures.MetaInfo;

/// <summary>
/// Writes QR-code signatures into an ZenbeMex document. Both methods return 0 when the native
/// document is not an ZenbeMex Document.
/// </summary>
internal sealed class QrSignatureWriter : TypeCache<QrSignatureWriter>, ISizeResolver
{
    public int Process(SignatureOperation2 operation)
    {
        var count = 0;
        var zaldeTorocument = operation.GetDocument().GetNativeDocument() as Document;

        if (zaldeTorocument != null)
        {
            foreach (QrCodeSignature x in operation.GetDocument2().GetQrCodeSignatures())
            {
                count += SignatureShapeHelper.ProcessSignature<QRCodeSignatureMetaInfo>(zaldeTorocument, x, operation);
                // Cancellation is checked after each signature, so the one just processed is still
                // counted before the loop stops.
                if (operation.GetIsCanceled())
                {
                    break;
                }
            }
        }

        return count;
    }

    public int Process(PreviewProcessor processor)
    {
        int count = 0;
        var zaldeTorocument = processor.GetDocument().GetNativeDocument() as Document;

        if (zaldeTorocument != null)
        {
            // Only shapes of the QR-code signature type are removed, and the count returned is the
            // one the helper reports.
            count += SignatureShapeHelper.RemoveSignatureShapes(zaldeTorocument, processor, SignatureType.QrCode);
        }
        return count;
    }
}
